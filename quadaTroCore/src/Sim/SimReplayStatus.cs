namespace quadaTro.Core.Sim;

/// <summary>A replay playing in the simulator: its frames (FrameIndex counts from 1), seconds, speed and what it plays (Tag).</summary>
public sealed record SimReplayStatus
{
    public static readonly SimReplayStatus Idle = new();

    public SimReplayState State { get; init; }
    public bool Active => State != SimReplayState.Idle;
    public int FrameIndex { get; init; }
    public int FrameCount { get; init; }
    public double PositionSeconds { get; init; }
    public double DurationSeconds { get; init; }
    /// <summary>1 is normal speed.</summary>
    public double Speed { get; init; } = 1;
    public string Tag { get; init; } = "";
}
