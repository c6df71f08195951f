namespace quadaTro.Core.Apron;

/// <summary>An airport the apron has a stand map or a profile for.</summary>
public sealed class ApronAirportEntry
{
    public string Icao { get; init; } = "";
    public bool HasMap { get; init; }
    public bool HasProfile { get; init; }
    /// <summary>When the apron last loaded the airport; null when never.</summary>
    public DateTime? LastVisit { get; init; }
}
