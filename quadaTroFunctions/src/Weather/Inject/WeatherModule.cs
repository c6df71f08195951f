using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Core.Auth;
using quadaTro.Core.Nav;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Engine.Sim;
using quadaTro.Functions.Landing;
using quadaTro.Functions.Weather.Strata.Frame;
using quadaTro.Functions.Weather.Strata.Live;
using Serilog;

namespace quadaTro.Functions.Weather.Inject;

/// <summary>
/// Weather injection (DLC "weather"): every minute, or on <see cref="RefreshNow"/>, while
/// injection is on and the target simulator connected, takes the feed's frame at the lookahead
/// point along the plan's route (or the aircraft's track), at the departure airport while the
/// departure hold keeps its weather, or at the arrival airport within the arrival hold, and hands
/// it to the simulator as a METAR observation with its turbulence (custom weather with preset
/// clouds; the simulator's own clouds when passive), blended over the transition time when changes
/// are smooth. Nothing new goes in while the aircraft is below the auto-freeze height in the air,
/// nor again within the arrival hold once its weather is in. Also keeps the turbulence and
/// SayIntentions status.
/// </summary>
public sealed class WeatherModule : ISimClientSink, IDisposable
{
    private static readonly ILogger log = Log.ForContext<WeatherModule>();
    private readonly ISimHost sim;
    private readonly SettingsStore store;
    private readonly StrataFeed feed;
    private readonly SimClient client;
    private readonly System.Threading.Timer timer;
    private readonly INavData? nav;
    private readonly ISimVar lat, lon, agl, onGround, track, altitude;
    private int running;
    /// <summary>The connected simulator's major version: 11 for MSFS 2020, 12 for MSFS 2024.</summary>
    private uint version;
    private bool arrivalHeld;

    public WeatherModule(ISimHost sim, SimClientHub hub, SettingsStore store, StrataFeed feed, INavData? nav = null)
    {
        this.sim = sim;
        this.store = store;
        this.feed = feed;
        this.nav = nav;
        client = hub.Open("Weather", this);
        lat = sim.Var("S:PLANE LATITUDE|degrees");
        lon = sim.Var("S:PLANE LONGITUDE|degrees");
        agl = sim.Var("S:PLANE ALT ABOVE GROUND|feet");
        onGround = sim.Var("S:SIM ON GROUND|bool");
        track = sim.Var("S:GPS GROUND TRUE TRACK|degrees");
        altitude = sim.Var("S:PLANE ALTITUDE|feet");
        timer = new System.Threading.Timer(_ => RefreshNow(), null, TimeSpan.FromSeconds(5), TimeSpan.FromMinutes(1));
    }

    public WxTurbulenceStatus? TurbulenceStatus { get; private set; }
    public WxSayIntentionsStatus? SayIntentionsStatus { get; private set; }
    /// <summary>The last observation handed to the simulator.</summary>
    public string? LastObservation { get; private set; }

    public void RefreshNow() => _ = RefreshAsync();

    public async Task RefreshAsync()
    {
        if (Interlocked.Exchange(ref running, 1) == 1) return;
        try
        {
            var s = store.Current;
            SayIntentionsStatus = SayIntentions(s.WeatherFollowSayIntentions);
            if (!Dlc.Owns("weather") || !s.WeatherInjectEnabled) { TurbulenceStatus = Status("off"); return; }
            if (sim.State != SimConnectionState.Connected || !client.Connected || !lat.HasValue || !Targeted(s.WeatherTargetSim))
            {
                TurbulenceStatus = Status("no-sim");
                return;
            }
            var (hold, la, lo) = Source(s);
            if (hold == Hold.Arrival && arrivalHeld) return;
            arrivalHeld = false;
            var frame = await feed.FrameAtAsync(la, lo).ConfigureAwait(false);
            if (frame is null) { TurbulenceStatus = Status("no-data"); return; }
            TurbulenceStatus = new WxTurbulenceStatus
            {
                Module = new("running"),
                Now = TurbulenceModel.Ride(frame.Turbulence, s),
                Ownership = TurbulenceModel.Ownership(s, sim.SimName),
            };
            var frozen = s.WeatherAutoFreeze && onGround.Value == 0 && agl.Value < s.WeatherAutoFreezeFt;
            if (frozen) return;
            var metar = MetarBuilder.Build(frame, s, DateTime.UtcNow);
            var seconds = s.WeatherMorph ? MetarBuilder.TransitionSeconds(s.WeatherTransition) : 0;
            var preset = s.WeatherDepiction == WeatherDepiction.Preset;
            client.Post(sc =>
            {
                if (preset) sc.WeatherSetModeCustom();
                sc.WeatherSetObservation(seconds, metar);
            });
            LastObservation = metar;
            arrivalHeld = hold == Hold.Arrival;
        }
        catch (Exception e) { log.Warning(e, "Weather refresh failed"); }
        finally { Interlocked.Exchange(ref running, 0); }
    }

    private static WxTurbulenceStatus Status(string state) => new() { Module = new(state) };

    /// <summary>The target simulator is the one connected (on automatic, whichever is).</summary>
    private bool Targeted(WeatherTargetSim target) => target switch
    {
        WeatherTargetSim.Msfs2024 => version >= 12,
        WeatherTargetSim.Msfs2020 => version == 11,
        _ => true,
    };

    private enum Hold { None, Departure, Arrival }

    /// <summary>
    /// Where the weather is taken: the departure airport while the aircraft is below the departure
    /// hold and nearer it than the arrival; the arrival airport within the arrival hold; else the
    /// lookahead point along the plan's route when following it, or along the track.
    /// </summary>
    private (Hold Hold, double Lat, double Lon) Source(UserSettings s)
    {
        var plan = SimBrief.Current;
        var dep = nav?.Airport(FlightPlan.IcaoOf(plan?.Origin));
        var arr = nav?.Airport(FlightPlan.IcaoOf(plan?.Arrival));
        double Dist(NavAirport a) => Geo.Meters(lat.Value, lon.Value, a.Latitude, a.Longitude);
        if (dep != null && s.WeatherDepartureHoldFt > 0 && altitude.Value < s.WeatherDepartureHoldFt && (arr == null || Dist(dep) < Dist(arr)))
            return (Hold.Departure, dep.Latitude, dep.Longitude);
        if (arr != null && s.WeatherArrivalHoldNm > 0 && Dist(arr) <= s.WeatherArrivalHoldNm * 1852)
            return (Hold.Arrival, arr.Latitude, arr.Longitude);
        var (la, lo) = s.WeatherRouteArmed && plan?.RoutePoints is { Count: >= 2 } route
            ? AlongRoute(lat.Value, lon.Value, route, s.WeatherLookaheadNm)
            : Ahead(lat.Value, lon.Value, track.Value, s.WeatherLookaheadNm);
        return (Hold.None, la, lo);
    }

    /// <summary>
    /// The point <paramref name="nm"/> nautical miles ahead along the route: on from the aircraft
    /// to the route point it flies to (the nearest, or the one after it once that is passed), then
    /// leg by leg; the route's end when it is nearer.
    /// </summary>
    internal static (double Lat, double Lon) AlongRoute(double lat, double lon, IReadOnlyList<RoutePoint> route, double nm)
    {
        var next = Enumerable.Range(0, route.Count).OrderBy(i => Geo.Meters(lat, lon, route[i].Lat, route[i].Lon)).First();
        if (next + 1 < route.Count && Geo.Meters(lat, lon, route[next + 1].Lat, route[next + 1].Lon)
            < Geo.Meters(route[next].Lat, route[next].Lon, route[next + 1].Lat, route[next + 1].Lon)) next++;
        double left = nm * 1852, pLat = lat, pLon = lon;
        for (var i = next; i < route.Count; i++)
        {
            var d = Geo.Meters(pLat, pLon, route[i].Lat, route[i].Lon);
            if (d >= left) return (pLat + (route[i].Lat - pLat) * left / d, pLon + (route[i].Lon - pLon) * left / d);
            left -= d;
            (pLat, pLon) = (route[i].Lat, route[i].Lon);
        }
        return (pLat, pLon);
    }

    /// <summary>The point <paramref name="nm"/> nautical miles ahead along the track (flat-earth step).</summary>
    internal static (double Lat, double Lon) Ahead(double lat, double lon, double trackDeg, double nm)
    {
        var rad = trackDeg * Math.PI / 180;
        var dLat = nm / 60 * Math.Cos(rad);
        var dLon = nm / 60 * Math.Sin(rad) / Math.Max(0.01, Math.Cos(lat * Math.PI / 180));
        return (lat + dLat, lon + dLon);
    }

    /// <summary>SayIntentions is found by its running program; its flight is not read here, so following waits for it.</summary>
    private static WxSayIntentionsStatus SayIntentions(bool follow)
    {
        if (!follow) return new WxSayIntentionsStatus();
        bool detected;
        try { detected = System.Diagnostics.Process.GetProcessesByName("SayIntentionsAI").Length > 0; }
        catch (InvalidOperationException) { detected = false; }
        return new WxSayIntentionsStatus { Follow = true, Detected = detected, Phase = "waiting", WaitingFor = "flight" };
    }

    public void OnConnected(SIMCONNECT_RECV_OPEN open) => version = open.dwApplicationVersionMajor;
    public void OnDisconnected() { }
    public void OnMessage(SIMCONNECT_RECV data) { }

    public void Dispose()
    {
        timer.Dispose();
        client.Dispose();
    }
}
