namespace quadaTro.Core.State;

/// <summary>A video to play: its file, the broadcast it belongs to, and whether it plays inside the PA page.</summary>
public sealed class VideoRequest
{
    public string Path { get; init; } = "";
    public string BroadcastName { get; init; } = "";
    /// <summary>True plays in the PA page; false opens the video page.</summary>
    public bool Inline { get; init; }
}
