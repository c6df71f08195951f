using System.ComponentModel;
using quadaTro.Core.Nav;
using quadaTro.Core.Sim;
using quadaTro.Core.State;

namespace quadaTro.Functions.Landing;

/// <summary>
/// Watches each landing from the simulator's readouts: the steepest descent on final, every
/// touchdown (vertical speed, G, attitude) and bounce, where it touched down and in what wind. Once
/// the aircraft has slowed to taxi speed, or climbed away again, the landing is analysed against
/// the runway it used and published on the <see cref="LandingStore"/>; the next take-off clears it.
/// </summary>
public sealed class LandingAnalyzer
{
    /// <summary>How many readouts after a touchdown its G load is looked for in (a second at four a second).</summary>
    private const int GWindow = 4;

    private readonly FlightRuntimeStore runtime;
    private readonly LandingStore store;
    private readonly INavData nav;
    private readonly ISimVar onGround, latitude, longitude, altitude, trueHeading, windDirection, windSpeed, surface, autopilot;
    private readonly List<TouchdownSample> touchdowns = [];
    private LandingFacts? facts;
    private FlightReadouts lastAirborne = FlightReadouts.Empty;
    private bool? wasOnGround;
    private double maxGlide;
    private int gSamples;

    public LandingAnalyzer(FlightRuntimeStore runtime, ISimHost sim, LandingStore store, INavData nav)
    {
        this.runtime = runtime;
        this.store = store;
        this.nav = nav;
        onGround = sim.Var("S:SIM ON GROUND|Bool");
        latitude = sim.Var("S:PLANE LATITUDE|degrees");
        longitude = sim.Var("S:PLANE LONGITUDE|degrees");
        altitude = sim.Var("S:PLANE ALTITUDE|feet");
        trueHeading = sim.Var("S:PLANE HEADING DEGREES TRUE|degrees");
        windDirection = sim.Var("S:AMBIENT WIND DIRECTION|degrees");
        windSpeed = sim.Var("S:AMBIENT WIND VELOCITY|knots");
        surface = sim.Var("S:SURFACE TYPE|Enum");
        autopilot = sim.Var("S:AUTOPILOT MASTER|Bool");
        runtime.PropertyChanged += OnRuntimeChanged;
    }

    private static double Value(ISimVar v) => v.HasValue ? v.Value : 0;

    private void OnRuntimeChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(FlightRuntimeStore.Readouts) || !runtime.Readouts.Connected || !onGround.HasValue) return;
        var r = runtime.Readouts;
        var ground = onGround.Value != 0;
        if (!ground)
        {
            if (wasOnGround == true && touchdowns.Count == 0)
            {
                // A take-off: the last landing is done with.
                maxGlide = 0;
                store.Analysis = null;
            }
            var agl = r.Agl ?? 0;
            var gs = r.GroundSpeed ?? 0;
            if (agl < 1000 && gs > 30 && (r.VerticalSpeed ?? 0) < 0)
                maxGlide = Math.Max(maxGlide, Math.Atan2(-(r.VerticalSpeed ?? 0), gs * 6076.12 / 60) * 180 / Math.PI);
            lastAirborne = r;
            // Climbing away after touching down ends the landing there (a touch and go).
            if (touchdowns.Count > 0 && agl > 200) Finish();
        }
        else if (wasOnGround == false)
        {
            touchdowns.Add(new TouchdownSample
            {
                VerticalSpeedFpm = Math.Min(lastAirborne.VerticalSpeed ?? 0, r.VerticalSpeed ?? 0),
                GForce = r.GForce ?? 1, Pitch = r.Pitch ?? 0, Bank = r.Bank ?? 0, Sideslip = r.Sideslip ?? 0,
            });
            gSamples = GWindow;
            facts ??= new LandingFacts(Value(latitude), Value(longitude), Value(altitude), Value(trueHeading), Value(windDirection),
                Value(windSpeed), (int)Value(surface), Value(autopilot) != 0, r.GroundSpeed ?? 0, r.IndicatedAirspeed ?? 0,
                maxGlide > 0 ? maxGlide : null, runtime.Readouts.Arrival);
        }
        else if (touchdowns.Count > 0)
        {
            if (gSamples-- > 0) touchdowns[touchdowns.Count - 1].GForce = Math.Max(touchdowns[touchdowns.Count - 1].GForce, r.GForce ?? 1);
            else if ((r.GroundSpeed ?? 0) < 40) Finish();
        }
        wasOnGround = ground;
    }

    private void Finish()
    {
        if (facts != null) store.Analysis = Analyze(facts, touchdowns.ToList(), nav.IsAvailable ? Nearest(nav, facts.Latitude, facts.Longitude) : null);
        touchdowns.Clear();
        facts = null;
        maxGlide = 0;
    }

    /// <summary>The airport within 5 NM of the point, nearest first.</summary>
    internal static NavAirport? Nearest(INavData nav, double lat, double lon)
        => nav.Airports.Select(a => (a, d: Geo.Meters(lat, lon, a.Latitude, a.Longitude)))
            .Where(x => x.d < 5 * 1852).OrderBy(x => x.d).Select(x => x.a).FirstOrDefault();

    /// <summary>
    /// The analysis of one landing. Scores: descent 100 down to 100 fpm, less a point per 5 fpm
    /// beyond; G 100 to 1.2 G, less a point per 0.01 G beyond; attitude 100 less 10 a degree of
    /// bank beyond 2°, 10 a degree of pitch beyond 8°, 15 a degree nose down, 5 a degree of sideslip
    /// beyond 5°; touchdown point 100 within 150 m of the aiming point, less a point per 5 m
    /// beyond. Combined: 35 % descent, 25 % G, 20 % attitude and 20 % point (the first three share
    /// all of it without a runway), less 10 a bounce. Every score stays within 0–100.
    /// </summary>
    internal static LandingAnalysis Analyze(LandingFacts f, List<TouchdownSample> touchdowns, NavAirport? airport)
    {
        var first = touchdowns[0];
        var a = new LandingAnalysis
        {
            Airport = airport?.Icao ?? f.PlannedArrival, Bounces = touchdowns.Count - 1, Touchdowns = touchdowns,
            TouchdownLatitude = f.Latitude, TouchdownLongitude = f.Longitude, TouchdownAltitudeFeet = f.AltitudeFeet,
            WindDirection = f.WindDirection, WindSpeed = f.WindSpeed, Autopilot = f.Autopilot, MaxGlideAngle = f.MaxGlideAngle,
            GroundSpeed = f.GroundSpeed, IndicatedAirspeed = f.IndicatedAirspeed,
            RunwaySurface = f.Surface switch { 2 => 2, 8 or 9 => 3, 1 or 3 or 5 or 6 or 7 or 12 or 14 or 21 or 22 => 1, _ => 0 },
        };
        var course = f.TrueHeading;
        if (airport != null && Runway(airport, f) is { } rw)
        {
            a.Runway = rw.Id;
            course = rw.Course;
            a.DistanceFromAimingPoint = Math.Round(rw.Along - 305);
            a.CenterlineOffset = Math.Round(rw.Cross, 1);
        }
        var angle = (f.WindDirection - course) * Math.PI / 180;
        a.Headwind = Math.Round(f.WindSpeed * Math.Cos(angle));
        a.Crosswind = Math.Round(f.WindSpeed * Math.Sin(angle));

        static int Clamp(double v) => (int)Math.Round(Math.Max(0, Math.Min(100, v)));
        a.DescentRateScore = Clamp(100 - Math.Max(0, Math.Abs(first.VerticalSpeedFpm) - 100) / 5);
        a.GForceScore = Clamp(100 - Math.Max(0, touchdowns.Max(t => t.GForce) - 1.2) * 100);
        a.AttitudeScore = Clamp(100 - 10 * Math.Max(0, Math.Abs(first.Bank) - 2) - 10 * Math.Max(0, first.Pitch - 8)
            - 15 * Math.Max(0, -first.Pitch) - 5 * Math.Max(0, Math.Abs(first.Sideslip) - 5));
        double combined;
        if (a.DistanceFromAimingPoint is { } d)
        {
            a.TouchdownPointScore = Clamp(100 - Math.Max(0, Math.Abs(d) - 150) / 5);
            combined = 0.35 * a.DescentRateScore + 0.25 * a.GForceScore + 0.2 * a.AttitudeScore + 0.2 * a.TouchdownPointScore;
        }
        else combined = (0.35 * a.DescentRateScore + 0.25 * a.GForceScore + 0.2 * a.AttitudeScore) / 0.8;
        a.CombinedScore = Clamp(combined - 10 * a.Bounces);
        return a;
    }

    /// <summary>
    /// The runway end landed on: its heading within 30° of the aircraft's and the touchdown within
    /// 100 m of its centre line, the closest to it. Along is metres past the threshold, Cross
    /// metres right of the centre line.
    /// </summary>
    private static (string Id, double Course, double Along, double Cross)? Runway(NavAirport airport, LandingFacts f)
    {
        (string, double, double, double)? best = null;
        foreach (var end in airport.Runways)
        {
            if (Course(airport, end) is not { } c || Math.Abs(Geo.Turn(c, f.TrueHeading)) > 30) continue;
            var (along, cross) = Geo.Offset(end.Latitude, end.Longitude, c, f.Latitude, f.Longitude);
            if (Math.Abs(cross) > 100 || best is { } b && Math.Abs(b.Item4) <= Math.Abs(cross)) continue;
            best = (end.Id, c, along, cross);
        }
        return best;
    }

    /// <summary>Degrees true along a runway end: towards its other end, else its heading; null when neither is known.</summary>
    internal static double? Course(NavAirport airport, NavRunway end)
    {
        var other = airport.Runways.FirstOrDefault(o => o.Id == Opposite(end.Id));
        return other != null ? Geo.Bearing(end.Latitude, end.Longitude, other.Latitude, other.Longitude)
            : end.MagneticHeading + (airport.MagneticVariation ?? 0);
    }

    /// <summary>The other end of a runway: 34R for 16L.</summary>
    internal static string Opposite(string id)
    {
        var digits = new string(id.TakeWhile(char.IsDigit).ToArray());
        if (!int.TryParse(digits, out var n)) return "";
        var side = id.Substring(digits.Length) switch { "L" => "R", "R" => "L", var s => s };
        return ((n + 17) % 36 + 1).ToString("00") + side;
    }
}

/// <summary>The aircraft and the weather at the first touchdown.</summary>
internal sealed record LandingFacts(double Latitude, double Longitude, double AltitudeFeet, double TrueHeading, double WindDirection,
    double WindSpeed, int Surface, bool Autopilot, double GroundSpeed, double IndicatedAirspeed, double? MaxGlideAngle, string PlannedArrival);
