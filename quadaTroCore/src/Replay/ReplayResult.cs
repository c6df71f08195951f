namespace quadaTro.Core.Replay;

/// <summary>How a replay operation ended.</summary>
public enum ReplayResult
{
    Ok,
    Failed,
    /// <summary>The replay engine has no simulator connection (or recording is off, or not purchased).</summary>
    NotConnected,
    /// <summary>Another mode (recording, instant replay, playing) is in the way.</summary>
    Busy,
    /// <summary>Nothing loaded, or the file or frame asked for is not there.</summary>
    NotLoaded,
    SubscriptionRequired,
    NotInReplay,
}
