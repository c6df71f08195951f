using quadaTro.Core.Gsx;
using quadaTro.Core.I18n;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.GroundComms.Gsx;
using quadaTro.Functions.GroundComms.Scenarios;

namespace quadaTro.Functions.GroundComms;

/// <summary>
/// The cockpit-to-ground crew conversation: on the ground with the simulator connected, the GSX
/// services start the exchanges (boarding done, pushback, engine start, disconnect), and the
/// pilot can call for a radio check or hear the last exchange again. Each line goes into the
/// <see cref="Transcript"/>, one after another with the time it takes to say.
/// </summary>
public sealed class GroundCommsModule : IDisposable
{
    /// <summary>The pause between two lines of an exchange.</summary>
    internal static TimeSpan LineGap = TimeSpan.FromMilliseconds(1500);

    private readonly SettingsStore settings;
    private readonly ISimHost host;
    private readonly IGsxState gsx;
    private readonly ISimVar onGround;
    private readonly System.Threading.Timer timer;
    private readonly Dictionary<string, int?> services = new();
    private GroundScenario? last;
    private int speaking;
    private GroundCommsStatus status;

    public GroundCommsModule(SettingsStore settings, ISimHost host, IGsxState gsx)
    {
        this.settings = settings;
        this.host = host;
        this.gsx = gsx;
        onGround = host.Var("S:SIM ON GROUND|Bool");
        ActionPrompt = new GsxActionPromptWatcher(host);
        gsx.Changed += (_, _) => OnGsxChanged();
        host.StateChanged += (_, _) => CheckStatus();
        settings.Current.PropertyChanged += (_, _) => CheckStatus();
        timer = new System.Threading.Timer(_ => CheckStatus(), null, 1000, 1000);
    }

    public GroundTranscript Transcript { get; } = new();

    /// <summary>GSX menus waiting for the pilot.</summary>
    public GsxActionPromptWatcher ActionPrompt { get; }

    /// <summary>The crew is told to start one engine only for the taxi.</summary>
    public bool SingleEngineTaxi { get; set; }

    public GroundCommsStatus Status
    {
        get
        {
            if (!settings.Current.C2gEnabled || host.State != SimConnectionState.Connected) return GroundCommsStatus.Off;
            return !onGround.HasValue || onGround.Value != 0 ? GroundCommsStatus.Active : GroundCommsStatus.Paused;
        }
    }

    /// <summary>Raised when <see cref="Status"/> changes, on the thread that saw it.</summary>
    public event Action? StatusChanged;

    /// <summary>Calls the ground crew for a radio check; false while the crew is not on the line or still talking.</summary>
    public bool RadioCheck() => Play(GroundScenario.RadioCheck);

    /// <summary>Says the last exchange again; false when there is none or the crew cannot talk now.</summary>
    public bool ReplayLastScenario() => last != null && Play(last);

    private void CheckStatus()
    {
        var now = Status;
        if (now == status) return;
        status = now;
        StatusChanged?.Invoke();
    }

    /// <summary>A service entering a state that starts an exchange plays it, once per state.</summary>
    private void OnGsxChanged()
    {
        var current = gsx.Current;
        foreach (var (id, _) in GsxState.Services)
        {
            var state = current.Service(id)?.StateRaw;
            services.TryGetValue(id, out var before);
            services[id] = state;
            if (state == before || state is not { } raw) continue;
            if (GroundScenario.For(id, (GsxCore.ServiceState)raw, SingleEngineTaxi) is { } scenario) Play(scenario);
        }
    }

    /// <summary>Starts an exchange; false when the crew is not on the line or another exchange is being said.</summary>
    private bool Play(GroundScenario scenario)
    {
        if (Status != GroundCommsStatus.Active || Interlocked.Exchange(ref speaking, 1) == 1) return false;
        last = scenario;
        _ = Task.Run(async () =>
        {
            try
            {
                Transcript.Add(new TranscriptEntry(DateTime.UtcNow, SpeakerRole.Ground, Tr.T("c2g.scenario." + scenario.Id), true));
                for (var i = 0; i < scenario.Lines.Count; i++)
                {
                    if (i > 0) await Task.Delay(LineGap).ConfigureAwait(false);
                    Transcript.Add(new TranscriptEntry(DateTime.UtcNow, scenario.Lines[i], Tr.T($"c2g.scenario.{scenario.Id}.{i + 1}")));
                }
            }
            finally
            {
                Volatile.Write(ref speaking, 0);
            }
        });
        return true;
    }

    public void Dispose()
    {
        timer.Dispose();
        ActionPrompt.Dispose();
    }
}
