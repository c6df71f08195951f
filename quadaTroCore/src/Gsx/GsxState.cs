using quadaTro.Core.Sim;
using quadaTro.Core.State;

namespace quadaTro.Core.Gsx;

/// <summary>
/// Reads GSX's simulator variables (L:FSDT_GSX_…) once a second on the UI thread: whether GSX
/// runs, and the state of each service.
/// </summary>
public sealed class GsxState : IGsxState, IDisposable
{
    /// <summary>The services by id, with the variable each one's state is read from.</summary>
    public static readonly IReadOnlyList<(string Id, string Var)> Services =
    [
        ("OperateJetways", "L:FSDT_GSX_JETWAY|number"),
        ("OperateStairs", "L:FSDT_GSX_STAIRS|number"),
        ("Catering", "L:FSDT_GSX_CATERING_STATE|number"),
        ("Refueling", "L:FSDT_GSX_REFUELING_STATE|number"),
        ("GPU", "L:FSDT_GSX_GPU_STATE|number"),
        ("DeIce", "L:FSDT_GSX_DEICING_STATE|number"),
        ("Departure", "L:FSDT_GSX_DEPARTURE_STATE|number"),
        ("Boarding", "L:FSDT_GSX_BOARDING_STATE|number"),
        ("Deboarding", "L:FSDT_GSX_DEBOARDING_STATE|number"),
    ];

    private readonly ISimHost host;
    private readonly SettingsStore settings;
    private readonly ISimVar started;
    private readonly ISimVar[] vars;
    private readonly Timer timer = new() { Interval = 1000 };

    public GsxState(ISimHost host, SettingsStore settings)
    {
        this.host = host;
        this.settings = settings;
        started = host.Var("L:FSDT_GSX_COUATL_STARTED|number");
        vars = [.. Services.Select(s => host.Var(s.Var))];
        timer.Tick += (_, _) => Poll();
        timer.Start();
    }

    public GsxLinkState Link { get; private set; } = GsxLinkState.Off;
    public bool? GsxRunning { get; private set; }
    public GsxServices Current { get; private set; } = GsxServices.Empty;
    public event EventHandler? Changed;
    public event EventHandler? LinkChanged;

    /// <summary>Takes the variables' current values; raises the events for what changed.</summary>
    public void Poll()
    {
        var connected = host.State == SimConnectionState.Connected;
        bool? running = connected && started.HasValue ? started.Value != 0 : null;
        // GSX shows itself by its own variables: running, or any service it has given a state.
        var seen = running == true || vars.Any(v => v.HasValue && v.Value != 0);
        var link = !settings.Current.EnableGsx ? GsxLinkState.Off
            : !connected || !started.HasValue ? GsxLinkState.Requested
            : seen ? GsxLinkState.Detected : GsxLinkState.NotDetected;
        var states = new Dictionary<string, int?>();
        for (var i = 0; i < vars.Length; i++)
            states[Services[i].Id] = link == GsxLinkState.Detected && vars[i].HasValue && vars[i].Value != 0 ? (int)vars[i].Value : null;
        var current = new GsxServices(link == GsxLinkState.Detected, states);

        var linkChanged = link != Link || running != GsxRunning;
        var changed = linkChanged || Services.Any(s => current.Service(s.Id)?.StateRaw != Current.Service(s.Id)?.StateRaw);
        Link = link;
        GsxRunning = running;
        Current = current;
        if (linkChanged) LinkChanged?.Invoke(this, EventArgs.Empty);
        if (changed) Changed?.Invoke(this, EventArgs.Empty);
    }

    public void Dispose() => timer.Dispose();
}
