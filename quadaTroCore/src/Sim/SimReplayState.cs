namespace quadaTro.Core.Sim;

/// <summary>Where a replay in the simulator stands.</summary>
public enum SimReplayState
{
    Idle,
    Starting,
    Playing,
    Paused,
    Stopping,
}
