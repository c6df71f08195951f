namespace quadaTro.Core.Atc;

public enum AtcPathKind { Runway = 1, Taxiway = 2, Road = 3 }

/// <summary>One segment of an ATC airport's paths.</summary>
public sealed class AtcTaxiPath
{
    public AtcPathKind Kind { get; init; }
    public double Latitude1 { get; init; }
    public double Longitude1 { get; init; }
    public double Latitude2 { get; init; }
    public double Longitude2 { get; init; }
    public double WidthMeters { get; init; }
}
