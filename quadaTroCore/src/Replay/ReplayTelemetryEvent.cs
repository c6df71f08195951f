namespace quadaTro.Core.Replay;

/// <summary>An event marked on the telemetry charts, <see cref="T"/> seconds into the recording.</summary>
public sealed class ReplayTelemetryEvent
{
    public double T { get; set; }
    public string Label { get; set; } = "";
}
