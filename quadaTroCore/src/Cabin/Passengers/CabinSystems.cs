namespace quadaTro.Core.Cabin.Passengers;

/// <summary>The aircraft's cabin systems as the simulator reports them.</summary>
public sealed class CabinSystems
{
    /// <summary>False until the simulator has answered.</summary>
    public bool HasData { get; set; }
    public bool LeftDoorOpen { get; set; }
    public bool RightDoorOpen { get; set; }
    public bool SeatbeltSign { get; set; }
}
