namespace quadaTro.Core.Pa;

/// <summary>An airline's announcements and how they are spoken; the default airline stands for every other.</summary>
public sealed class PaAirline
{
    public const string DefaultKey = "default";

    /// <summary>The airline's ICAO code, or "default".</summary>
    public string Key { get; set; } = DefaultKey;
    public bool IsDefault => Key == DefaultKey;
    public PaVoiceSource VoiceSource { get; set; }
    /// <summary>Voice language code; empty for automatic.</summary>
    public string? Language { get; set; }
    public List<PaBroadcast> Broadcasts { get; set; } = [];

    public PaBroadcast? Find(string? name) => Broadcasts.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));
}
