using quadaTro.Core.Data;
using quadaTro.Core.Sim;
using quadaTro.Core.Speech;
using quadaTro.Core.State;
using quadaTro.Functions.Raas.Config;
using quadaTro.Functions.Raas.Display;
using quadaTro.Functions.Raas.Messages;
using Serilog;

namespace quadaTro.Functions.Raas;

/// <summary>
/// RAAS (runway awareness and advisory): per-aircraft config, its messages on the cockpit
/// displays and spoken in the crew voice. Follows the loaded aircraft while the simulator is
/// connected, and draws the displays while the screen option is on or the display window is open.
/// </summary>
public sealed class RaasModule : IDisposable
{
    private static readonly ILogger log = Log.ForContext<RaasModule>();
    private readonly ISimHost sim;
    private readonly SettingsStore store;
    private readonly ISpeechSynthesizer speech;
    private readonly System.Threading.Timer timer;
    private readonly Dictionary<string, ISimVar> vars = new(StringComparer.OrdinalIgnoreCase);

    public RaasModule(ISimHost sim, SettingsStore store, ISpeechSynthesizer speech, string? folder = null)
    {
        this.sim = sim;
        this.store = store;
        this.speech = speech;
        Configs = new RaasConfigs(folder);
        Options = RaasOptions.Load(Path.Combine(Configs.Folder, "options.json"));
        Filter = Options.AudioFilter;
        Displays = new RaasDisplays(DisplayServer);
        sim.StateChanged += (_, _) => Follow();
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

    /// <summary>Shows and speaks the self-test.</summary>
    public void SelfTest()
    {
        var test = new RaasMessage(new MessageConstructor { MessageEnum = MessageEnum.Mm01, Type = MessageType.Advisory },
            new MessageHideConditions(null, false, false, false, false));
        Messages.DisplayMessage(test);
        _ = Say(test.Text);
    }

    /// <summary>Speaks a RAAS line at the RAAS volume; false when no voice could speak it.</summary>
    public async Task<bool> Say(string text)
    {
        var settings = store.Current;
        var ok = await speech.SpeakAsync(new SpeechRequest
        {
            Language = "en-US",
            Text = text,
            Volume = settings.RaasVolume * Options.VolumeNormal / 100,
        }).ConfigureAwait(false);
        if (!ok) log.Information("RAAS could not speak {Text}", text);
        return ok;
    }

    private void Tick()
    {
        try
        {
            Follow();
            if (Aircraft is not { } aircraft || !(store.Current.EnableRaasScreen || Displays.Awake)) return;
            Displays.Render(aircraft.Config, Messages.Current(), Variable);
        }
        catch (Exception e) { log.Warning(e, "RAAS display tick failed"); }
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
