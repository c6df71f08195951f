using quadaTro.Core.Apron;
using quadaTro.Core.Data;
using quadaTro.Core.Nav;
using quadaTro.Core.Panels;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.Speech;
using quadaTro.Core.State;
using quadaTro.Functions.Landing;
using quadaTro.Functions.Raas.Config;
using quadaTro.Functions.Raas.Display;
using quadaTro.Functions.Raas.Messages;
using Serilog;

namespace quadaTro.Functions.Raas;

/// <summary>
/// RAAS (runway awareness and advisory): per-aircraft config, its messages on the cockpit
/// displays and spoken in the crew voice. Follows the loaded aircraft while the simulator is
/// connected, and draws the displays while the screen option is on or the display window is open.
/// Switched on (and subscribed), it powers up with the aircraft: after the config's power-on delay
/// it makes the runway callouts of <see cref="RaasRunwayCallouts"/> against the airport within 5 NM
/// and the monitors of <see cref="RaasLandingMonitors"/>, measured from the point the config's position shift puts ahead of the aircraft. The cockpit
/// panels the panel capture finds join the display server.
/// </summary>
public sealed class RaasModule : IDisposable
{
    private static readonly ILogger log = Log.ForContext<RaasModule>();
    private readonly ISimHost sim;
    private readonly SettingsStore store;
    private readonly ISpeechSynthesizer speech;
    private readonly INavData nav;
    private readonly FlightPlanStore plan;
    private readonly System.Threading.Timer timer;
    private readonly Dictionary<string, ISimVar> vars = new(StringComparer.OrdinalIgnoreCase);
    private RaasRunwayCallouts runways = new();
    private RaasLandingMonitors monitors = new();
    private NavAirport? airport;
    private DateTime airportAt, poweredAt;
    private string powered = "";
    private bool tested;
    private int ticking;
    private readonly object speakGate = new();
    private Task speaking = Task.CompletedTask;

    public RaasModule(ISimHost sim, SettingsStore store, ISpeechSynthesizer speech, INavData nav, IPanelStream panels, FlightPlanStore plan, string? folder = null)
    {
        this.sim = sim;
        this.store = store;
        this.speech = speech;
        this.nav = nav;
        this.plan = plan;
        Configs = new RaasConfigs(folder);
        Options = RaasOptions.Load(Path.Combine(Configs.Folder, "options.json"));
        Filter = Options.AudioFilter;
        Displays = new RaasDisplays(DisplayServer);
        sim.StateChanged += (_, _) => Follow();
        panels.PanelsChanged += (_, _) => Join(panels);
        Join(panels);
        timer = new System.Threading.Timer(_ => Tick(), null, 250, 250);
    }

    public RaasConfigs Configs { get; }
    public RaasOptions Options { get; }
    public RaasDisplayServer DisplayServer { get; } = new();
    public RaasDisplays Displays { get; }
    public RaasMessages Messages { get; } = new();

    /// <summary>The loaded aircraft; null while none is loaded.</summary>
    public RaasAircraft? Aircraft { get; private set; }

    /// <summary>The speaker filter the voice is played through.</summary>
    public SpeakerFilter Filter { get; private set; }

    /// <summary>Raised when the aircraft or its config changes, off the UI thread.</summary>
    public event EventHandler? DataChanged;

    public void ApplyFilter() => Filter = Options.AudioFilter;

    /// <summary>Reads the config files again for the loaded aircraft.</summary>
    public void ReloadAircraft()
    {
        var title = sim.State == SimConnectionState.Connected ? sim.AircraftTitle : "";
        Aircraft = string.IsNullOrEmpty(title) ? null : new RaasAircraft(title, Configs.Effective(title));
        DataChanged?.Invoke(this, EventArgs.Empty);
    }

    private void Follow()
    {
        var title = sim.State == SimConnectionState.Connected ? sim.AircraftTitle : "";
        if (title != (Aircraft?.AircraftName ?? "")) ReloadAircraft();
    }

    /// <summary>
    /// Connects the captured panels to the display server and disconnects those gone. The capture
    /// reports no instrument files and no clicks, so a panel joins by its name alone; its frames go
    /// back to its page over the capture.
    /// </summary>
    private void Join(IPanelStream panels)
    {
        var captured = panels.Panels;
        foreach (var gone in DisplayServer.Panels.Where(p => captured.All(c => c.Id != p.Id))) DisplayServer.Disconnect(gone.Id);
        foreach (var panel in captured.Where(c => DisplayServer.Panels.All(p => p.Id != c.Id)))
            DisplayServer.Connect(new RaasPanelConnection(panel.Id, panel.Name, [], false, frame => panels.SendRaasFrame(panel.Id, frame)));
    }

    /// <summary>Shows and speaks the self-test.</summary>
    public void SelfTest()
    {
        var test = new RaasMessage(new MessageConstructor { MessageEnum = MessageEnum.Mm01, Type = MessageType.Advisory },
            new MessageHideConditions(null, false, false, false, false));
        Post(test);
    }

    /// <summary>
    /// Shows a message and speaks it after what is being said, as a speaker says one line after the other: cautions and
    /// warnings at the normal volume, the rest at the low one.
    /// </summary>
    private void Post(RaasMessage message)
    {
        log.Information("RAAS {Text} ({Type})", message.Text, message.Type);
        Messages.DisplayMessage(message);
        var volume = message.Type >= MessageType.Caution ? Options.VolumeNormal : Options.VolumeLow;
        lock (speakGate) speaking = speaking.ContinueWith(_ => Say(message.Text, volume)).Unwrap();
    }

    /// <summary>Speaks a RAAS line at the RAAS volume (times the normal or the given callout volume) through the speaker filter; false when no voice or device could speak it.</summary>
    public async Task<bool> Say(string text, int? volume = null)
    {
        var settings = store.Current;
        var filter = Filter;
        var wav = Path.Combine(Path.GetTempPath(), "quadaTro-raas-" + Guid.NewGuid().ToString("N") + ".wav");
        var ok = false;
        try
        {
            ok = await speech.SpeakToFileAsync(new SpeechRequest
            {
                Language = "en-US",
                Text = text,
                Volume = settings.RaasVolume * (volume ?? Options.VolumeNormal) / 100,
            }, wav).ConfigureAwait(false);
            if (ok) await Task.Run(() => RaasSpeaker.Play(wav, filter)).ConfigureAwait(false);
        }
        // Without an output device the line ends here, as the speech does without a voice.
        catch (Exception e)
        {
            log.Warning(e, "RAAS audio output failed");
            ok = false;
        }
        finally
        {
            try { File.Delete(wav); } catch (IOException) { }
        }
        if (!ok) log.Information("RAAS could not speak {Text} through the {Filter} speaker", text, filter);
        return ok;
    }

    private void Tick()
    {
        // A tick that outlasts the period (the first read of the navigation data) is not overlapped.
        if (Interlocked.Exchange(ref ticking, 1) == 1) return;
        try
        {
            Follow();
            Callouts();
            if (Aircraft is not { } aircraft || !(store.Current.EnableRaasScreen || Displays.Awake)) return;
            Displays.Render(aircraft.Config, Messages.Current(Hidden), Variable);
        }
        catch (Exception e) { log.Warning(e, "RAAS tick failed"); }
        finally { Interlocked.Exchange(ref ticking, 0); }
    }

    /// <summary>Powers up with the aircraft, says the power-on test once the delay has passed, then posts the runway callouts.</summary>
    private void Callouts()
    {
        var aircraft = Aircraft;
        if (!store.Current.EnableRaas || !SubscriptionStatus.IsActive() || aircraft is null || aircraft.Config.General?.Enabled == false)
        {
            powered = "";
            return;
        }
        var now = DateTime.UtcNow;
        if (powered != aircraft.AircraftName)
        {
            powered = aircraft.AircraftName;
            poweredAt = now;
            tested = false;
            runways = new RaasRunwayCallouts();
            monitors = new RaasLandingMonitors();
        }
        if ((now - poweredAt).TotalSeconds < (aircraft.Config.General?.PowerOnDelay ?? 0)) return;
        if (!tested)
        {
            tested = true;
            if (Options.PlayTestOnStartup) SelfTest();
        }
        var heading = Variable("S:PLANE HEADING DEGREES TRUE|degrees");
        var shift = aircraft.Config.General?.PositionShiftMeters ?? 0;
        var (lat, lon) = ApronGeo.Move(Variable("S:PLANE LATITUDE|degrees"), Variable("S:PLANE LONGITUDE|degrees"),
            shift * Math.Sin(heading * Math.PI / 180), shift * Math.Cos(heading * Math.PI / 180));
        if (now - airportAt > TimeSpan.FromSeconds(5))
        {
            airport = nav.IsAvailable ? LandingAnalyzer.Nearest(nav, lat, lon) : null;
            airportAt = now;
        }
        var sample = new RaasSample(lat, lon, heading, Variable("S:GROUND VELOCITY|knots"), Variable("S:SIM ON GROUND|bool") != 0,
            Variable("S:PLANE ALT ABOVE GROUND|feet"), Variable("S:VERTICAL SPEED|feet per minute"), now,
            Variable("S:AIRSPEED INDICATED|knots"), Variable("S:DESIGN SPEED VS0|knots"), Variable("S:INDICATED ALTITUDE|feet"),
            Variable("S:FLAPS HANDLE INDEX|number"), Variable("S:FLAPS NUM HANDLE POSITIONS|number"), Variable("S:KOHLSMAN SETTING MB:1|millibars"),
            Variable("S:SEA LEVEL PRESSURE|millibars"), Variable("S:AUTO BRAKE SWITCH CB|number") > 0);
        foreach (var message in runways.Step(sample, airport, aircraft.Config)) Post(message);
        // The transition altitude of the airport nearby, else the plan's.
        foreach (var message in monitors.Step(sample, runways, aircraft.Config, airport?.TransitionAltitude ?? plan.TransitionAltitude)) Post(message);
    }

    /// <summary>Whether a shown message's hide conditions hold now.</summary>
    private bool Hidden(MessageHideConditions hide)
    {
        var onGround = Variable("S:SIM ON GROUND|bool") != 0;
        return hide.OnGround && onGround || hide.Airborne && !onGround || hide.OnRunway && runways.OnRunway
               || hide.OffRunway && !runways.OnRunway || hide.When?.IsTrue(Variable) == true;
    }

    /// <summary>A simulator variable's value; 0 until the simulator sends one.</summary>
    private double Variable(string name)
    {
        lock (vars)
        {
            if (!vars.TryGetValue(name, out var v)) vars[name] = v = sim.Var(name);
            return v.HasValue ? v.Value : 0;
        }
    }

    public void Dispose() => timer.Dispose();
}
