namespace quadaTro.Core.Data;

/// <summary>The airlines the program knows, by ICAO code.</summary>
public interface IAirlineDirectory
{
    IReadOnlyList<AirlineRecord> All { get; }

    /// <summary>The airline with this ICAO code (any case), or null.</summary>
    AirlineRecord? Find(string? icao);
}
