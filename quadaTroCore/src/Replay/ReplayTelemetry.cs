namespace quadaTro.Core.Replay;

/// <summary>The loaded recording as chart series, one value per sample at the times in <see cref="T"/> (seconds).</summary>
public sealed class ReplayTelemetry
{
    public static readonly ReplayTelemetry Empty = new();

    public double[] T { get; set; } = [];
    public double[] AltitudeFt { get; set; } = [];
    public double[] AltitudeSmoothFt { get; set; } = [];
    public double[] GroundAltitudeFt { get; set; } = [];
    public double[] TasKt { get; set; } = [];
    public double[] GroundSpeedKt { get; set; } = [];
    public double[] VsFpm { get; set; } = [];
    public double[] Pitch { get; set; } = [];
    public double[] Bank { get; set; } = [];
    public double[] Heading { get; set; } = [];
    public double[] G { get; set; } = [];
    /// <summary>One series per engine (four).</summary>
    public double[][] Engines { get; set; } = [];
    public double[] Latitude { get; set; } = [];
    public double[] Longitude { get; set; } = [];
    public IReadOnlyList<ReplayTelemetryEvent> Events { get; set; } = [];
    public double DurationSeconds { get; set; }
}
