namespace quadaTro.Core.Apron;

/// <summary>An aircraft type the apron knows: with a user profile, or seen in the simulator.</summary>
public sealed class ApronAircraftType
{
    public string Type { get; set; } = "";
    public bool UserProfile { get; set; }
    public int Seen { get; set; }
}
