namespace quadaTro.Core.Cabin.Passengers;

/// <summary>A cabin crew member: name, role (purser or attendant), where they are and what they do.</summary>
public sealed class CabinCrewMember
{
    public string Name { get; set; } = "";
    public string Role { get; set; } = "attendant";
    /// <summary>seated, galley, aisle, door or intercom.</summary>
    public string Position { get; set; } = "seated";
    /// <summary>standby, boarding, safety, service, sales, interphone, pa, cleaning ….</summary>
    public string Task { get; set; } = "standby";
    public bool Male { get; set; }
}
