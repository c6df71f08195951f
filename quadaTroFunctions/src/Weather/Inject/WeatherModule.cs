using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Core.Auth;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Engine.Sim;
using quadaTro.Functions.Weather.Strata.Frame;
using quadaTro.Functions.Weather.Strata.Live;
using Serilog;

namespace quadaTro.Functions.Weather.Inject;

/// <summary>
/// Weather injection (DLC "weather"): every minute, or on <see cref="RefreshNow"/>, while
/// injection is on and the simulator connected, takes the feed's frame at the aircraft (or the
/// lookahead point along its track) and hands it to the simulator as a custom-weather METAR
/// observation, blended over the transition time. Nothing new goes in while the aircraft is below
/// the auto-freeze height in the air. Also keeps the turbulence and SayIntentions status.
/// </summary>
public sealed class WeatherModule : ISimClientSink, IDisposable
{
    private static readonly ILogger log = Log.ForContext<WeatherModule>();
    private readonly ISimHost sim;
    private readonly SettingsStore store;
    private readonly StrataFeed feed;
    private readonly SimClient client;
    private readonly System.Threading.Timer timer;
    private readonly ISimVar lat, lon, agl, onGround, track;
    private int running;

    public WeatherModule(ISimHost sim, SimClientHub hub, SettingsStore store, StrataFeed feed)
    {
        this.sim = sim;
        this.store = store;
        this.feed = feed;
        client = hub.Open("Weather", this);
        lat = sim.Var("S:PLANE LATITUDE|degrees");
        lon = sim.Var("S:PLANE LONGITUDE|degrees");
        agl = sim.Var("S:PLANE ALT ABOVE GROUND|feet");
        onGround = sim.Var("S:SIM ON GROUND|bool");
        track = sim.Var("S:GPS GROUND TRUE TRACK|degrees");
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
            if (sim.State != SimConnectionState.Connected || !client.Connected || !lat.HasValue) { TurbulenceStatus = Status("no-sim"); return; }
            var (la, lo) = Ahead(lat.Value, lon.Value, track.Value, s.WeatherLookaheadNm);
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
            var seconds = MetarBuilder.TransitionSeconds(s.WeatherTransition);
            client.Post(sc =>
            {
                sc.WeatherSetModeCustom();
                sc.WeatherSetObservation(seconds, metar);
            });
            LastObservation = metar;
        }
        catch (Exception e) { log.Warning(e, "Weather refresh failed"); }
        finally { Interlocked.Exchange(ref running, 0); }
    }

    private static WxTurbulenceStatus Status(string state) => new() { Module = new(state) };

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

    public void OnConnected(SIMCONNECT_RECV_OPEN open) { }
    public void OnDisconnected() { }
    public void OnMessage(SIMCONNECT_RECV data) { }

    public void Dispose()
    {
        timer.Dispose();
        client.Dispose();
    }
}
