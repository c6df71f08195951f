namespace quadaTro.Core.Data;

/// <summary>One carrier of the airline directory.</summary>
public sealed class AirlineRecord
{
    public string Icao { get; set; } = "";
    /// <summary>Two characters, or empty when the airline has none.</summary>
    public string Iata { get; set; } = "";
    /// <summary>The radio callsign ("SPEEDBIRD"); empty for carriers that have none.</summary>
    public string Callsign { get; set; } = "";
    /// <summary>ISO country code.</summary>
    public string Country { get; set; } = "";
    /// <summary>The name per voice language ("en", "zh", "ja", …).</summary>
    public Dictionary<string, string> Names { get; set; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The name in a voice language, else in English, else the ICAO code.</summary>
    public string Name(string language)
        => Names.TryGetValue(language ?? "", out var name) && name.Length > 0 ? name
            : Names.TryGetValue("en", out var english) && english.Length > 0 ? english
            : Icao;
}
