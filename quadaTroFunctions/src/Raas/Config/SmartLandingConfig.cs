namespace quadaTro.Functions.Raas.Config;

/// <summary>Approach and landing monitors of one config layer; null inherits.</summary>
public sealed class SmartLandingConfig
{
    public bool? LandingFlapMonitorUpperEnabled { get; set; }
    public int? LandingFlapMonitorUpper { get; set; }
    public bool? LandingFlapMonitorLowerEnabled { get; set; }
    public int? LandingFlapMonitorLower { get; set; }
    public bool? ApproachAngleMonitor { get; set; }
    public bool? ApproachSpeedMonitorEnabled { get; set; }
    public bool? AltimeterMonitorAboveTA { get; set; }
    public bool? AltimeterMonitorBelowTA { get; set; }
    public bool? LongLandingEnabled { get; set; }
    /// <summary>Says "DEEP LANDING" instead of "LONG LANDING".</summary>
    public bool? DeepLandingCall { get; set; }
}
