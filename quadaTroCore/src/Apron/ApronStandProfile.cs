using System.Text.Json.Serialization;

namespace quadaTro.Core.Apron;

/// <summary>
/// Settings for one stand, or the airport's default for every stand. A null or <c>"auto"</c>
/// option follows the default (or the global setting for the default itself).
/// </summary>
public sealed class ApronStandProfile
{
    public string? Jetway { get; set; }
    public string? Bus { get; set; }
    public string? Fuel { get; set; }
    public string? OwnBridge { get; set; }
    public string? BridgeStyle { get; set; }
    /// <summary>"auto", or the 0-based advertising slot ("0" = none).</summary>
    public string? Ad { get; set; }
    public string? BaggageCart { get; set; }
    public Dictionary<string, bool> Services { get; set; } = new(StringComparer.Ordinal);
    public Dictionary<string, string> Vehicles { get; set; } = new(StringComparer.Ordinal);

    /// <summary>True when nothing here differs from the default.</summary>
    [JsonIgnore]
    public bool IsEmpty =>
        new[] { Jetway, Bus, Fuel, OwnBridge, BridgeStyle, Ad, BaggageCart }.All(v => v is null or "auto")
        && Services.Count == 0 && Vehicles.Count == 0;
}
