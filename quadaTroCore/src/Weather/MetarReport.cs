namespace quadaTro.Core.Weather;

/// <summary>A METAR as received, and its groups decoded into readable texts (null where absent).</summary>
public sealed class MetarReport
{
    public string Raw { get; init; } = "";
    /// <summary>False when the report did not decode; only <see cref="Raw"/> is then set.</summary>
    public bool Decoded { get; init; }
    /// <summary>Where it came from.</summary>
    public string Source { get; init; } = "";
    public string? Type { get; init; }
    public string? Station { get; init; }
    public string? Time { get; init; }
    public string? Wind { get; init; }
    public string? WindVariable { get; init; }
    public string? Visibility { get; init; }
    public string? Clouds { get; init; }
    /// <summary>Present weather; null when the report gives none.</summary>
    public string? Weather { get; init; }
    public string? Temperature { get; init; }
    public string? DewPoint { get; init; }
    public string? Humidity { get; init; }
    public string? Pressure { get; init; }
    public bool Nosig { get; init; }
    public string? Remarks { get; init; }
}
