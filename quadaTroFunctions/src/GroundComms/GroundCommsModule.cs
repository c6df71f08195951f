using System.Text.Json;
using System.Text.Json.Nodes;
using quadaTro.Core.Data;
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
/// <see cref="Transcript"/>, one after another with the time it takes to say. Holding GSX's remote
/// control keeps the pushback at "release parking brake" until the brake is off; on a slippery
/// surface the engine start can wait until the pushback is done.
/// </summary>
public sealed class GroundCommsModule : IDisposable
{
    /// <summary>The pause between two lines of an exchange.</summary>
    internal static TimeSpan LineGap = TimeSpan.FromMilliseconds(1500);
    /// <summary>How often a held pushback looks at the parking brake.</summary>
    private static readonly TimeSpan HoldPoll = TimeSpan.FromMilliseconds(250);

    /// <summary>Where the aircraft profiles (profiles/*.json), the pilot's overrides and the patch guards are kept.</summary>
    internal static string Folder = Path.Combine(AppData.Directory, "groundcomms");

    private readonly SettingsStore settings;
    private readonly ISimHost host;
    private readonly IGsxState gsx;
    private readonly ISimVar onGround, parkingBrake, surface;
    private readonly System.Threading.Timer timer;
    private readonly Dictionary<string, int?> services = new();
    private GroundScenario? last;
    private int speaking;
    private GroundCommsStatus status;
    private List<(GroundProfile Profile, string[] Match)>? profiles;
    private string? profileKey;
    private bool engineStartDelayed;

    public GroundCommsModule(SettingsStore settings, ISimHost host, IGsxState gsx)
    {
        this.settings = settings;
        this.host = host;
        this.gsx = gsx;
        onGround = host.Var("S:SIM ON GROUND|Bool");
        parkingBrake = host.Var("S:BRAKE PARKING POSITION|Bool");
        // 0 dry, 1 wet, 2 icy, 3 snow.
        surface = host.Var("S:SURFACE CONDITION|Enum");
        ActionPrompt = new GsxActionPromptWatcher(host);
        AircraftOverrides = new AircraftOverrides(Path.Combine(Folder, "overrides.json"));
        FilePatch = new GsxFilePatch(Path.Combine(Folder, "patch"));
        Bounce = new GsxVerbosityBounce(gsx);
        gsx.Changed += (_, _) => OnGsxChanged();
        host.StateChanged += (_, _) => CheckStatus();
        settings.Current.PropertyChanged += (_, _) => CheckStatus();
        timer = new System.Threading.Timer(_ => CheckStatus(), null, 1000, 1000);
    }

    public GroundTranscript Transcript { get; } = new();

    /// <summary>GSX menus waiting for the pilot.</summary>
    public GsxActionPromptWatcher ActionPrompt { get; }

    public AircraftOverrides AircraftOverrides { get; }
    public GroundAlertGate AlertGate { get; } = new();
    public GsxVerbosityBounce Bounce { get; }
    public GsxFilePatch FilePatch { get; }
    public GsxMessageSuppressor Suppressor { get; } = new();

    /// <summary>The loaded aircraft, as the simulator names it; empty while none.</summary>
    public string AircraftFolder => host.AircraftTitle;

    /// <summary>The key the pilot's overrides are kept under: the aircraft's ICAO type; null while no aircraft is loaded.</summary>
    public string? OverrideKey => host.State == SimConnectionState.Connected && host.AtcModel.Length > 0 ? host.AtcModel : null;

    /// <summary>The profile for the loaded aircraft: the first whose "match" names its type or a word of its title.</summary>
    public GroundProfile? BaseProfile
    {
        get
        {
            if (OverrideKey is not { } type) return null;
            var title = host.AircraftTitle;
            return Profiles().FirstOrDefault(p => p.Match.Any(m => m.Equals(type, StringComparison.OrdinalIgnoreCase)
                || title.IndexOf(m, StringComparison.OrdinalIgnoreCase) >= 0)).Profile;
        }
    }

    /// <summary>The base profile with the pilot's overrides on top; null while no aircraft is loaded.</summary>
    public GroundProfile? Profile
    {
        get
        {
            if (OverrideKey is not { } key) return null;
            var baseProfile = BaseProfile;
            var merged = baseProfile?.Properties.DeepClone() as JsonObject ?? new JsonObject();
            foreach (var pair in AircraftOverrides.Properties(key)) merged[pair.Key] = pair.Value?.DeepClone();
            return new GroundProfile(baseProfile?.Name ?? AircraftFolder, merged);
        }
    }

    /// <summary>Raised when another aircraft is loaded.</summary>
    public event Action<GroundProfile?>? ProfileChanged;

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

    private List<(GroundProfile Profile, string[] Match)> Profiles()
    {
        if (profiles != null) return profiles;
        var list = new List<(GroundProfile, string[])>();
        var folder = Path.Combine(Folder, "profiles");
        if (Directory.Exists(folder))
            foreach (var file in Directory.GetFiles(folder, "*.json").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    if (JsonNode.Parse(File.ReadAllText(file)) is not JsonObject o) continue;
                    var match = (o["match"] as JsonArray)?.Select(m => m?.ToString() ?? "").Where(m => m.Length > 0).ToArray() ?? [];
                    list.Add((new GroundProfile(o["name"]?.ToString() ?? Path.GetFileNameWithoutExtension(file), o["properties"] as JsonObject ?? new JsonObject()), match));
                }
                catch (Exception e) when (e is IOException or JsonException) { }
            }
        return profiles = list;
    }

    private void CheckStatus()
    {
        var key = OverrideKey;
        if (key != profileKey)
        {
            profileKey = key;
            ProfileChanged?.Invoke(Profile);
        }
        Suppressor.Set(settings.Current.C2gSuppressGsxMessages && Status == GroundCommsStatus.Active);
        var now = Status;
        if (now == status) return;
        status = now;
        StatusChanged?.Invoke();
    }

    /// <summary>
    /// A service entering a state that starts an exchange plays it, once per state. With the delay
    /// on a slippery surface, the engine start waits for the pushback to be done and comes before the disconnect.
    /// </summary>
    private void OnGsxChanged()
    {
        var current = gsx.Current;
        foreach (var (id, _) in GsxState.Services)
        {
            var state = current.Service(id)?.StateRaw;
            services.TryGetValue(id, out var before);
            services[id] = state;
            if (state == before || state is not { } raw) continue;
            if (GroundScenario.For(id, (GsxCore.ServiceState)raw, SingleEngineTaxi) is not { } scenario) continue;
            if (scenario == GroundScenario.EngineStart || scenario == GroundScenario.EngineStartSingle)
            {
                engineStartDelayed = settings.Current.C2gDelayEngineStartWhenSlippery && surface.HasValue && surface.Value != 0;
                if (engineStartDelayed) continue;
            }
            if (scenario == GroundScenario.Disconnect && engineStartDelayed)
            {
                engineStartDelayed = false;
                Play(SingleEngineTaxi ? GroundScenario.EngineStartSingle : GroundScenario.EngineStart, scenario);
            }
            else Play(scenario);
        }
    }

    /// <summary>Starts exchanges, one after another; false when the crew is not on the line or another exchange is being said.</summary>
    private bool Play(params GroundScenario[] scenarios)
    {
        if (Status != GroundCommsStatus.Active || Interlocked.Exchange(ref speaking, 1) == 1) return false;
        last = scenarios[scenarios.Length - 1];
        _ = Task.Run(async () =>
        {
            try
            {
                foreach (var scenario in scenarios)
                {
                    Transcript.Add(new TranscriptEntry(DateTime.UtcNow, SpeakerRole.Ground, Tr.T("c2g.scenario." + scenario.Id), true));
                    for (var i = 0; i < scenario.Lines.Count; i++)
                    {
                        if (i > 0 || scenario != scenarios[0]) await Task.Delay(LineGap).ConfigureAwait(false);
                        // A held remote control: the cockpit's "parking brake released" waits for the brake.
                        if (scenario == GroundScenario.Pushback && i == 1 && settings.Current.C2gGsxRemoteControlHold)
                            while (Status == GroundCommsStatus.Active && parkingBrake.HasValue && parkingBrake.Value != 0)
                                await Task.Delay(HoldPoll).ConfigureAwait(false);
                        Transcript.Add(new TranscriptEntry(DateTime.UtcNow, scenario.Lines[i], Tr.T($"c2g.scenario.{scenario.Id}.{i + 1}")));
                    }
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
