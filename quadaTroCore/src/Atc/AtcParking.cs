namespace quadaTro.Core.Atc;

/// <summary>A parking position of an ATC airport.</summary>
public sealed class AtcParking
{
    public int Index { get; init; }
    /// <summary>Its name as the airport gives it, such as "GATE A 12".</summary>
    public string Name { get; init; } = "";
    /// <summary>Its kind, such as "GATE_MEDIUM" or "RAMP_GA_SMALL".</summary>
    public string Type { get; init; } = "";
    public double Latitude { get; init; }
    public double Longitude { get; init; }
    public double Heading { get; init; }
    public double RadiusMeters { get; init; }
    public bool Jetway { get; init; }
}
