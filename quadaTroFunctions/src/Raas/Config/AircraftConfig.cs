using System.Reflection;
using System.Text.Json;

namespace quadaTro.Functions.Raas.Config;

/// <summary>
/// One layer of RAAS configuration: an aircraft's user file, the global file or the built-in
/// <see cref="Default"/>. Unset (null) values fall through to the next layer with <see cref="FillNulls"/>.
/// </summary>
public sealed class AircraftConfig
{
    public RaasGeneralConfig? General { get; set; }
    public SmartRunwayConfig? SmartRunway { get; set; }
    public SmartLandingConfig? SmartLanding { get; set; }
    public RopConfig? ROP { get; set; }
    public DisplayConfig? DisplayConfig { get; set; }

    /// <summary>The built-in values, under every other layer.</summary>
    public static AircraftConfig Default => new()
    {
        General = new() { Enabled = true, UnitMetric = false, PowerOnDelay = 5, PositionShiftMeters = 20, LinkTerrainSwitch = false },
        SmartRunway = new()
        {
            ApproachingRunwayAir = true, ApproachingRunwayGround = true, OnRunwayGround = true,
            TodaCallMaxLength = 2000, TaxiwayTakeoff = true, CautionTaxiwayTakeoff = false,
            TakeoffShortRunwayEnabled = true, TakeoffShortRunwayLength = 2000, TaxiwayLanding = true,
            ApproachShortRunwayCautionEnabled = true, ApproachShortRunwayCautionM = 2000,
            LandingDistanceAvailableMaxM = 2000, ExtendedHoldingOnRunwayInitial = 120, ExtendedHoldingOnRunwayRepeat = 180,
            RtoDistanceRemaining = true, LdgDistanceRemaining = true,
            DistanceRemaining_5000 = false, DistanceRemaining_4000 = false, DistanceRemaining_3000 = true,
            DistanceRemaining_2000 = true, DistanceRemaining_1000 = true, DistanceRemaining_500 = true,
            RunwayEnd = true, AnnounceUnit = false,
        },
        SmartLanding = new()
        {
            LandingFlapMonitorUpperEnabled = true, LandingFlapMonitorUpper = 950,
            LandingFlapMonitorLowerEnabled = true, LandingFlapMonitorLower = 600,
            ApproachAngleMonitor = true, ApproachSpeedMonitorEnabled = true,
            AltimeterMonitorAboveTA = true, AltimeterMonitorBelowTA = true,
            LongLandingEnabled = true, DeepLandingCall = false,
        },
        ROP = new() { Enabled = false, Variant = 0, RunwayCondition = 0, DryDecelerationRate = 3.2, AutobrakeOffEnabled = false },
        DisplayConfig = new() { Enabled = true, MessageLevel = Messages.MessageType.Normal, Displays = new() },
    };

    /// <summary>
    /// Takes every value this layer leaves unset from <paramref name="below"/>: a missing group is
    /// copied whole, a present group value by value. Returns this layer.
    /// </summary>
    public AircraftConfig FillNulls(AircraftConfig? below)
    {
        if (below is null) return this;
        foreach (var group in typeof(AircraftConfig).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite))
        {
            var from = group.GetValue(below);
            if (from is null) continue;
            var into = group.GetValue(this);
            if (into is null) { group.SetValue(this, Copy(from, group.PropertyType)); continue; }
            foreach (var value in group.PropertyType.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite))
                if (value.GetValue(into) is null && value.GetValue(from) is { } v)
                    value.SetValue(into, Copy(v, value.PropertyType));
        }
        return this;
    }

    /// <summary>A copy that shares nothing with the layer it came from.</summary>
    private static object? Copy(object value, Type type) =>
        value is string || type.IsValueType || Nullable.GetUnderlyingType(type) != null
            ? value
            : JsonSerializer.Deserialize(JsonSerializer.Serialize(value, type, RaasConfigs.Json), type, RaasConfigs.Json);
}
