namespace quadaTro.Core.Replay;

/// <summary>How often a recording takes a sample, in the order the recording settings list them: every frame, six times a second, every second, every four seconds.</summary>
public enum ReplaySampleRate
{
    Frame,
    PerSecond2,
    PerSecond1,
    PerSecond4,
}
