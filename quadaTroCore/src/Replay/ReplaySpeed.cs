namespace quadaTro.Core.Replay;

/// <summary>
/// Playback speed. The replay service names them after its modes (Pause is the normal speed it
/// starts in), the replay page after the speed strip; both names stand for the same value.
/// </summary>
public enum ReplaySpeed
{
    Normal,
    Pause = Normal,
    Quarter,
    QuarterSpeed = Quarter,
    Half,
    HalfSpeed = Half,
    Double,
    DoubleSpeed = Double,
    Quadruple,
    QuadSpeed = Quadruple,
}
