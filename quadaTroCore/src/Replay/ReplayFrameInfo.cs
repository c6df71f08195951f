namespace quadaTro.Core.Replay;

/// <summary>The readouts of the replay frame shown.</summary>
public sealed class ReplayFrameInfo
{
    /// <summary>
    /// One shared instance with every readout at its default: zeros, default(DateTime) and an empty
    /// DynamicText.
    /// </summary>
    public static readonly ReplayFrameInfo Empty = new();

    public DateTime Time { get; set; }
    public double AltitudeFeet { get; set; }
    public double Pitch { get; set; }
    public double Bank { get; set; }
    public double Heading { get; set; }
    public double VerticalSpeed { get; set; }
    public double IndicatedAirspeed { get; set; }
    public string DynamicText { get; set; } = "";
}
