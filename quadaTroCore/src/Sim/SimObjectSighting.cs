namespace quadaTro.Core.Sim;

/// <summary>One simulation object a scan found, where it was and what it is.</summary>
public sealed class SimObjectSighting
{
    public uint ObjectId { get; init; }
    public string Title { get; init; } = "";
    public string AtcModel { get; init; } = "";
    public string AtcId { get; init; } = "";
    public double Latitude { get; init; }
    public double Longitude { get; init; }
    public double AltitudeFeet { get; init; }
    /// <summary>True heading, degrees.</summary>
    public double Heading { get; init; }
    /// <summary>Knots.</summary>
    public double GroundSpeed { get; init; }
    public bool OnGround { get; init; }
}
