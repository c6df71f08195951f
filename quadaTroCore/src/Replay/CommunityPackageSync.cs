namespace quadaTro.Core.Replay;

/// <summary>How a package sync ended, as text for the log.</summary>
public sealed class CommunityPackageSync
{
    public string Status { get; set; } = "";
}
