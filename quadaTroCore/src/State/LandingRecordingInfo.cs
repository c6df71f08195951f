namespace quadaTro.Core.State;

/// <summary>A recorded landing, as its .json beside the recording keeps it: where, how hard, how long, and the exported video.</summary>
public sealed class LandingRecordingInfo
{
    /// <summary>The recording's file name without extension.</summary>
    public string Id { get; set; } = "";
    /// <summary>Local time the recording began, "2025-03-01 14:05".</summary>
    public string StartedAt { get; set; } = "";
    public string AircraftTitle { get; set; } = "";
    public string AirportIcao { get; set; } = "";
    public string Runway { get; set; } = "";
    /// <summary>Feet per minute, negative down.</summary>
    public double TouchdownVerticalSpeed { get; set; }
    public double TouchdownGForce { get; set; }
    public int BounceCount { get; set; }
    public double DurationSeconds { get; set; }
    /// <summary>The exported MP4; empty before an export.</summary>
    public string VideoFile { get; set; } = "";
}
