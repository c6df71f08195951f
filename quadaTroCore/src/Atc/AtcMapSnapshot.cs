namespace quadaTro.Core.Atc;

/// <summary>What ATC shows on the map.</summary>
public sealed class AtcMapSnapshot
{
    public AtcTrafficAircraft[] Traffic { get; init; } = [];
    /// <summary>The cleared taxi route; null when none.</summary>
    public IReadOnlyList<(double Lat, double Lon)>? TaxiRoute { get; init; }
}
