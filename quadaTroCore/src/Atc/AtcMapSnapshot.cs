namespace quadaTro.Core.Atc;

/// <summary>What ATC shows on the map.</summary>
public sealed class AtcMapSnapshot
{
    public AtcTrafficAircraft[] Traffic { get; init; } = [];
}
