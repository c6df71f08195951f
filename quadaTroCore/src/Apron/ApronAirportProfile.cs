namespace quadaTro.Core.Apron;

/// <summary>The user's apron settings for one airport, saved as JSON.</summary>
public sealed class ApronAirportProfile
{
    public string Icao { get; set; } = "";
    /// <summary>Used for every stand without an entry of its own.</summary>
    public ApronStandProfile Default { get; set; } = new();
    /// <summary>Stand key → that stand's settings.</summary>
    public Dictionary<string, ApronStandProfile> Stands { get; set; } = new(StringComparer.Ordinal);
    /// <summary>UserSettings property name → the value used at this airport, as text.</summary>
    public Dictionary<string, string> Overrides { get; set; } = new(StringComparer.Ordinal);
    /// <summary>Stand index → the rotunda correction of its jetway.</summary>
    public Dictionary<string, ApronRotunda> Rotundas { get; set; } = new(StringComparer.Ordinal);
}
