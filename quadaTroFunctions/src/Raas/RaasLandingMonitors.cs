using quadaTro.Functions.Raas.Config;
using quadaTro.Functions.Raas.Messages;

namespace quadaTro.Functions.Raas;

/// <summary>
/// The approach and landing monitors of <see cref="SmartLandingConfig"/> and the runway overrun
/// protection of <see cref="RopConfig"/>, on the runway <see cref="RaasRunwayCallouts"/> found in the
/// same reading. On final to a runway: FLAPS below each flap height with the lever short of its last
/// two positions (a caution at the lower); between 1000 and 300 ft TOO HIGH above a 4° path to the
/// point 300 m past the threshold, and TOO FAST above the reference speed (1.3 times the stall speed
/// with landing flaps) plus 20 knots. Below 100 ft over the runway past its touchdown zone (the
/// first third, at most 3000 ft): LONG LANDING, or DEEP LANDING. Airborne 500 ft above the transition
/// altitude with the altimeter off standard, or 500 ft below it still on standard where the sea
/// level pressure is not: ALTIMETER SETTING. Rolling out faster than 40 knots, with the autobrake
/// set or the config allowing it off: when the runway left is shorter than the stopping distance at
/// the config's deceleration (15 % longer on a condition 5 runway than a dry one), the variant's
/// warning. Each call is made once, again after climbing above 1500 ft or, for the altimeter, after
/// crossing to the other side.
/// </summary>
public sealed class RaasLandingMonitors
{
    private const double TopFt = 1000, BottomFt = 300, ResetFt = 1500, AimM = 300, SteepDeg = 4, MarginKt = 20, FlareFt = 100,
        ZoneM = 3000 * 0.3048, BandFt = 500, Standard = 1013.25, RopKt = 40, Knot = 1852 / 3600.0;

    private readonly HashSet<string> made = new();

    public IReadOnlyList<RaasMessage> Step(RaasSample now, RaasRunwayCallouts runways, AircraftConfig config, int transitionAltitude)
    {
        var l = config.SmartLanding ?? new SmartLandingConfig();
        var rop = config.ROP ?? new RopConfig();
        var calls = new List<RaasMessage>();
        var air = new MessageHideConditions(null, true, false, false, false);
        if (!now.OnGround)
        {
            made.Remove("rop");
            if (now.Agl > ResetFt) made.RemoveWhere(k => !k.StartsWith("alt", StringComparison.Ordinal));
            if (runways.Lined is { Along: < 0 } final)
            {
                var landingFlaps = now.FlapPositions <= 0 || now.Flaps >= now.FlapPositions - 1;
                if (!landingFlaps && l.LandingFlapMonitorUpperEnabled == true && now.Agl <= (l.LandingFlapMonitorUpper ?? 0) && made.Add("flaps-upper"))
                    calls.Add(Message(MessageEnum.Mm07, MessageType.Advisory, air));
                if (!landingFlaps && l.LandingFlapMonitorLowerEnabled == true && now.Agl <= (l.LandingFlapMonitorLower ?? 0) && made.Add("flaps-lower"))
                    calls.Add(Message(MessageEnum.Mm07, MessageType.Caution, air));
                var gate = now.Agl <= TopFt && now.Agl >= BottomFt;
                var angle = Math.Atan2(now.Agl * 0.3048, AimM - final.Along) * 180 / Math.PI;
                if (gate && l.ApproachAngleMonitor == true && angle > SteepDeg && made.Add("high"))
                    calls.Add(Message(MessageEnum.Mm08, MessageType.Caution, air));
                if (gate && l.ApproachSpeedMonitorEnabled == true && now.StallSpeed > 0 && now.Indicated > 1.3 * now.StallSpeed + MarginKt && made.Add("fast"))
                    calls.Add(Message(MessageEnum.Mm09, MessageType.Caution, air));
            }
            if (runways.Lined is { Along: >= 0 } over && now.Agl < FlareFt && l.LongLandingEnabled == true
                && over.Along > Math.Min(over.Runway.Length / 3, ZoneM) && made.Add("long"))
                calls.Add(Message(l.DeepLandingCall == true ? MessageEnum.Mm12 : MessageEnum.Mm11, MessageType.Caution, air));
            var standard = Math.Abs(now.Altimeter - Standard) < 0.5;
            if (transitionAltitude > 0 && now.Altitude > transitionAltitude + BandFt)
            {
                made.Remove("alt-below");
                if (!standard && l.AltimeterMonitorAboveTA == true && made.Add("alt-above")) calls.Add(Message(MessageEnum.Mm10, MessageType.Caution, air));
            }
            if (transitionAltitude > 0 && now.Altitude < transitionAltitude - BandFt)
            {
                made.Remove("alt-above");
                if (standard && Math.Abs(now.SeaLevel - Standard) >= 1 && l.AltimeterMonitorBelowTA == true && made.Add("alt-below"))
                    calls.Add(Message(MessageEnum.Mm10, MessageType.Caution, air));
            }
        }
        else if (runways.Landed && runways.On is { } on && now.GroundSpeed > RopKt && rop.Enabled == true && (now.Autobrake || rop.AutobrakeOffEnabled == true))
        {
            var deceleration = (rop.DryDecelerationRate ?? 3.2) / (rop.RunwayCondition == 5 ? 1.15 : 1);
            var speed = now.GroundSpeed * Knot;
            if (speed * speed / (2 * deceleration) > on.Remaining && made.Add("rop"))
                calls.Add(Message(rop.Variant == 1 ? MessageEnum.Mm05 : MessageEnum.Mm13, MessageType.Warning,
                    new MessageHideConditions(null, false, true, false, true)));
        }
        return calls;
    }

    private static RaasMessage Message(MessageEnum message, MessageType type, MessageHideConditions hide) =>
        new(new MessageConstructor { MessageEnum = message, Type = type }, hide);
}
