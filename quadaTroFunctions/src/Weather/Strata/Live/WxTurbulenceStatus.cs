namespace quadaTro.Functions.Weather.Strata.Live;

/// <summary>The turbulence the weather module feels now, for the settings page.</summary>
public sealed class WxTurbulenceStatus
{
    /// <summary>Module state: "no-sim", "off", "no-data" or "running".</summary>
    public sealed record ModuleState(string State);

    /// <summary>The ride ("smooth", "light", "moderate", "severe") and its strongest channel.</summary>
    public sealed record RideNow(string Ride, string? Dominant);

    /// <summary>Who drives a channel: "own" (this module), "topup" (on top of the simulator's own, With naming it) or "yield".</summary>
    public sealed record ChannelOwner(string Channel, string Owner, string? With);

    public ModuleState? Module { get; init; }
    public RideNow? Now { get; init; }
    public IReadOnlyList<ChannelOwner>? Ownership { get; init; }
}
