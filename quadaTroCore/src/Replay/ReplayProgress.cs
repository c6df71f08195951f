namespace quadaTro.Core.Replay;

/// <summary>A snapshot of the replay, readable from any thread.</summary>
public sealed class ReplayProgress
{
    public static readonly ReplayProgress Idle = new(false, false, 0, 0, "", 0);

    public ReplayProgress(bool connected, bool playing, int frameIndex, int frameCount, string loadedFile, int fps)
    {
        Connected = connected;
        Playing = playing;
        FrameIndex = frameIndex;
        FrameCount = frameCount;
        LoadedFile = loadedFile;
        Fps = fps;
    }

    public bool Connected { get; }
    public bool Playing { get; }
    public int FrameIndex { get; }
    public int FrameCount { get; }
    /// <summary>The loaded recording's path without its extension; "" when none.</summary>
    public string LoadedFile { get; }
    public int Fps { get; }
}
