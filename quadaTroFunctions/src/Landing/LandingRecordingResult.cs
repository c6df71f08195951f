namespace quadaTro.Functions.Landing;

/// <summary>How a landing recording action ended; each failure has its text under flight.rec.error.{name}.</summary>
public enum LandingRecordingResult
{
    Ok,
    /// <summary>A replay began; the page opens the replay tab.</summary>
    Started,
    Failed,
    NotConnected,
    NotLoaded,
    Busy,
    SubscriptionRequired,
    NoFfmpeg,
    NotFound,
}
