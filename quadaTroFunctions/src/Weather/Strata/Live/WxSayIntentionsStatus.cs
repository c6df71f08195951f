namespace quadaTro.Functions.Weather.Strata.Live;

/// <summary>Following the SayIntentions ATC add-on: whether it is followed and found, its phase and flight.</summary>
public sealed class WxSayIntentionsStatus
{
    public sealed record SiFlight(string Origin, string Destination);

    public bool Follow { get; init; }
    public bool Detected { get; init; }
    /// <summary>"off" or "waiting" (for its flight).</summary>
    public string Phase { get; init; } = "off";
    public SiFlight? Flight { get; init; }
    /// <summary>What following waits for ("flight"); null when nothing.</summary>
    public string? WaitingFor { get; init; }
}
