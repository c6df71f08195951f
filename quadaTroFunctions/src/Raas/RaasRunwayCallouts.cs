using quadaTro.Core.Nav;
using quadaTro.Functions.Landing;
using quadaTro.Functions.Raas.Config;
using quadaTro.Functions.Raas.Messages;

namespace quadaTro.Functions.Raas;

/// <summary>
/// Decides the runway callouts of <see cref="SmartRunwayConfig"/> from successive readings against the
/// runways of the airport nearby. On the ground below 40 knots: APPROACHING the nearer end of a runway
/// within 50 m of its edge and heading for it; ON RUNWAY on entering one (a caution when the runway
/// ahead is shorter than the takeoff limit; then the distance ahead, when within the TODA limit), again
/// after the extended holding times; RUNWAY END lined up within 30 m of the end ahead. ON TAXIWAY when
/// taking off off any runway above 40 knots, or below 150 ft descending lined up with none. Airborne
/// between 750 and 300 ft: APPROACHING the runway lined up with (a caution when shorter than the approach
/// limit; then its length, when within the LDA limit). Rolling out after a landing or in a rejected
/// takeoff: each chosen distance REMAINING as it is passed. Distances are metres or feet as the config
/// says, rounded down to 100, followed by the unit when the config announces it. A call is made once until the aircraft leaves what it was made for.
/// </summary>
public sealed class RaasRunwayCallouts
{
    private const double TaxiKt = 40, NearEdgeM = 50, EndM = 30, AlignedDeg = 20, LinedUpM = 100, FinalM = 3 * 1852, Foot = 0.3048;
    private static readonly int[] StepsFeet = [5000, 4000, 3000, 2000, 1000, 500];
    private static readonly int[] StepsMeters = [1500, 1200, 900, 600, 300];

    private readonly HashSet<string> made = new();
    private string? strip;
    private DateTime slowSince;
    private int holdingCalls;
    private bool wasOnGround = true, landed, rejected;
    private double rollTop;
    private double? lastRemaining;

    /// <summary>True while the aircraft is on a runway, as of the last reading.</summary>
    public bool OnRunway => strip != null;

    /// <summary>As of the last reading: the runway end lined up with in the air, the runway under the wheels on the ground, and whether it is a landing's roll-out.</summary>
    internal Place? Lined { get; private set; }
    internal Place? On { get; private set; }
    internal bool Landed => landed;

    public IReadOnlyList<RaasMessage> Step(RaasSample now, NavAirport? airport, AircraftConfig config)
    {
        var c = config.SmartRunway ?? new SmartRunwayConfig();
        var metric = config.General?.UnitMetric == true;
        var calls = new List<RaasMessage>();
        var places = airport is null ? [] : Runway.Of(airport).Select(r => r.Place(now)).ToList();
        var on = places.Where(p => p.OnStrip).OrderBy(p => Math.Abs(p.Turn)).FirstOrDefault();
        On = now.OnGround ? on : null;
        Lined = null;
        var slow = now.GroundSpeed < TaxiKt;
        if (now.OnGround)
        {
            if (!wasOnGround) landed = true;
            made.RemoveWhere(k => k.StartsWith("air", StringComparison.Ordinal));
            if (on != null) OnRunwayGround(now, on, c, metric, slow, calls);
            else
            {
                strip = null;
                if (slow && c.ApproachingRunwayGround == true)
                    foreach (var p in places.Where(p => p.Along >= 0 && p.Along <= p.Runway.Length / 2 && p.Edge > 0 && p.Edge <= NearEdgeM
                                 && Math.Sin(p.Turn * Math.PI / 180) * Math.Sign(p.Cross) < -Math.Sin(AlignedDeg * Math.PI / 180)))
                        if (made.Add("app:" + p.Runway.Strip))
                            calls.Add(Message(MessageEnum.Mm03, MessageType.Advisory, Number(p.Runway.Id), new(null, false, true, true, false)));
                // Taking off from anything but a runway; after a landing a fast turn-off is no takeoff.
                if (!slow && !landed && c.TaxiwayTakeoff == true && airport != null && made.Add("taxiway"))
                    calls.Add(Message(MessageEnum.Mm04, c.CautionTaxiwayTakeoff == true ? MessageType.Caution : MessageType.Advisory, 0,
                        new(null, false, true, true, false)));
            }
            var near = places.Where(p => p.Along >= 0 && p.Along <= p.Runway.Length && p.Edge <= 2 * NearEdgeM).Select(p => "app:" + p.Runway.Strip).ToList();
            made.RemoveWhere(k => k.StartsWith("app:", StringComparison.Ordinal) && !near.Contains(k));
            if (slow)
            {
                landed = rejected = false;
                rollTop = 0;
                made.Remove("taxiway");
            }
        }
        else
        {
            strip = null;
            landed = rejected = false;
            rollTop = 0;
            lastRemaining = null;
            made.RemoveWhere(k => !k.StartsWith("air", StringComparison.Ordinal));
            if (now.Agl > 1000) made.Clear();
            var lined = places.Where(p => Math.Abs(p.Turn) <= AlignedDeg && Math.Abs(p.Cross) <= LinedUpM && p.Along >= -FinalM && p.Along <= p.Runway.Length)
                .OrderBy(p => Math.Abs(p.Cross)).FirstOrDefault();
            Lined = lined;
            if (c.ApproachingRunwayAir == true && lined is { Along: < 0 } && now.Agl >= 300 && now.Agl <= 750 && made.Add("air:" + lined.Runway.Id))
            {
                var length = lined.Runway.Length;
                var caution = c.ApproachShortRunwayCautionEnabled == true && length < (c.ApproachShortRunwayCautionM ?? 0);
                calls.Add(Message(MessageEnum.Mm03, caution ? MessageType.Caution : MessageType.Advisory, Number(lined.Runway.Id), new(null, true, false, false, false)));
                if (c.LandingDistanceAvailableEnabled != false && length <= (c.LandingDistanceAvailableMaxM ?? 0))
                    calls.Add(Message(MessageEnum.Mm06, MessageType.Advisory, Distance(length, metric), new(null, true, false, false, false)));
            }
            if (c.TaxiwayLanding == true && airport != null && lined is null && now.Agl < 150 && now.VerticalSpeed < 0 && !slow && made.Add("air-taxiway"))
                calls.Add(Message(MessageEnum.Mm04, MessageType.Caution, 0, new(null, true, false, false, false)));
        }
        wasOnGround = now.OnGround;
        if (c.AnnounceUnit == true)
            foreach (var m in calls.Where(m => m.Constructor.MessageEnum == MessageEnum.Mm06)) m.Constructor.Unit = metric ? "METERS" : "FEET";
        return calls;
    }

    private void OnRunwayGround(RaasSample now, Place on, SmartRunwayConfig c, bool metric, bool slow, List<RaasMessage> calls)
    {
        var aligned = Math.Abs(on.Turn) <= AlignedDeg;
        var entered = strip != on.Runway.Strip;
        if (entered)
        {
            strip = on.Runway.Strip;
            holdingCalls = 0;
            slowSince = now.Time;
            lastRemaining = null;
            made.RemoveWhere(k => k.StartsWith("rwy", StringComparison.Ordinal));
        }
        if (!slow)
        {
            slowSince = now.Time;
            holdingCalls = 0;
        }
        var offRunway = new MessageHideConditions(null, false, true, false, true);
        if (slow && c.OnRunwayGround == true)
        {
            var initial = c.ExtendedHoldingOnRunwayInitial ?? 0;
            var repeat = c.ExtendedHoldingOnRunwayRepeat ?? 0;
            // Held on the runway: again after the initial time, then after each repeat time.
            var holding = initial > 0 && (holdingCalls == 0 || repeat > 0)
                && (now.Time - slowSince).TotalSeconds >= initial + holdingCalls * (double)repeat;
            if (entered || holding)
            {
                if (!entered) holdingCalls++;
                var shortAhead = aligned && c.TakeoffShortRunwayEnabled == true && on.Remaining < (c.TakeoffShortRunwayLength ?? 0);
                calls.Add(Message(MessageEnum.Mm02, shortAhead ? MessageType.Caution : MessageType.Advisory, Number(on.Runway.Id), offRunway));
                var ahead = Distance(on.Remaining, metric);
                if (entered && aligned && c.TodaCallEnabled != false && on.Remaining <= (c.TodaCallMaxLength ?? 0) && ahead > 0)
                    calls.Add(Message(MessageEnum.Mm06, MessageType.Advisory, ahead, offRunway));
            }
        }
        if (slow && aligned && c.RunwayEnd == true && on.Remaining <= EndM && made.Add("rwy:end"))
            calls.Add(Message(MessageEnum.Mm05, MessageType.Advisory, 0, offRunway));
        if (!aligned) return;
        rollTop = Math.Max(rollTop, now.GroundSpeed);
        // A takeoff roll that slows by 5 knots is being rejected.
        if (!slow && !landed && rollTop - now.GroundSpeed >= 5) rejected = true;
        if (!slow && lastRemaining is { } before && (landed && c.LdgDistanceRemaining == true || rejected && c.RtoDistanceRemaining == true))
        {
            var passed = Steps(c, metric).Where(s => before > s.Meters && on.Remaining <= s.Meters).Select(s => (int?)s.Number).LastOrDefault();
            if (passed is { } n) calls.Add(Message(MessageEnum.Mm06, MessageType.Advisory, n, offRunway));
        }
        lastRemaining = on.Remaining;
    }

    /// <summary>The distance calls chosen, longest first: the number said and its metres.</summary>
    private static IEnumerable<(int Number, double Meters)> Steps(SmartRunwayConfig c, bool metric)
    {
        var chosen = new[] { c.DistanceRemaining_5000, c.DistanceRemaining_4000, c.DistanceRemaining_3000, c.DistanceRemaining_2000,
            c.DistanceRemaining_1000, c.DistanceRemaining_500 };
        var steps = metric ? StepsMeters : StepsFeet;
        for (var i = 0; i < steps.Length; i++)
            if (chosen[i] == true) yield return (steps[i], metric ? steps[i] : steps[i] * Foot);
    }

    private static int Distance(double meters, bool metric) => (int)Math.Floor((metric ? meters : meters / Foot) / 100) * 100;

    /// <summary>The runway's number: 9 for "09", 34 for "34R".</summary>
    private static int Number(string id) => int.TryParse(new string(id.TakeWhile(char.IsDigit).ToArray()), out var n) ? n : 0;

    private static RaasMessage Message(MessageEnum message, MessageType type, int number, MessageHideConditions hide) =>
        new(new MessageConstructor { MessageEnum = message, Type = type, AppendNumber = number }, hide);

    /// <summary>A runway end in metres: threshold, true course, length to the far end and width; Strip names the runway both ends share.</summary>
    internal sealed record Runway(string Id, string Strip, double Latitude, double Longitude, double Course, double Length, double Width)
    {
        public static IEnumerable<Runway> Of(NavAirport airport)
        {
            foreach (var end in airport.Runways)
            {
                var other = airport.Runways.FirstOrDefault(o => o.Id == LandingAnalyzer.Opposite(end.Id));
                var length = other != null ? Geo.Meters(end.Latitude, end.Longitude, other.Latitude, other.Longitude) : end.LengthFeet * Foot;
                if (LandingAnalyzer.Course(airport, end) is not { } course || length is not > 0) continue;
                var strip = string.Join("/", new[] { end.Id, LandingAnalyzer.Opposite(end.Id) }.OrderBy(x => x, StringComparer.Ordinal));
                yield return new Runway(end.Id, strip, end.Latitude, end.Longitude, course, length.Value, (end.WidthFeet ?? 150) * Foot);
            }
        }

        public Place Place(RaasSample at)
        {
            var (along, cross) = Geo.Offset(Latitude, Longitude, Course, at.Latitude, at.Longitude);
            return new Place(this, along, cross, Geo.Turn(Course, at.TrueHeading));
        }
    }

    /// <summary>The aircraft against one runway end: metres past its threshold and right of its centre line, and its heading off the runway's.</summary>
    internal sealed record Place(Runway Runway, double Along, double Cross, double Turn)
    {
        public double Remaining => Runway.Length - Along;
        public double Edge => Math.Abs(Cross) - Runway.Width / 2;
        public bool OnStrip => Along >= 0 && Along <= Runway.Length && Edge <= 0;
    }
}
