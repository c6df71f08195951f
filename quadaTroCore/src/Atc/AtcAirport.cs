namespace quadaTro.Core.Atc;

/// <summary>An airport as ATC loaded it: its reference point, parking positions and paths.</summary>
public sealed class AtcAirport
{
    public string Icao { get; init; } = "";
    public double Latitude { get; init; }
    public double Longitude { get; init; }
    public IReadOnlyList<AtcParking> Parking { get; init; } = [];
    public IReadOnlyList<AtcTaxiPath> Paths { get; init; } = [];
}
