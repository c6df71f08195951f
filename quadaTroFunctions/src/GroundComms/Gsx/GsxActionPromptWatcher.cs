using quadaTro.Core.Sim;

namespace quadaTro.Functions.GroundComms.Gsx;

/// <summary>Whether GSX shows a menu waiting for the pilot's choice (L:FSDT_GSX_MENU_OPEN), checked once a second.</summary>
public sealed class GsxActionPromptWatcher : IDisposable
{
    private readonly ISimHost host;
    private readonly ISimVar menuOpen;
    private readonly System.Threading.Timer timer;

    public GsxActionPromptWatcher(ISimHost host)
    {
        this.host = host;
        menuOpen = host.Var("L:FSDT_GSX_MENU_OPEN|number");
        timer = new System.Threading.Timer(_ => Check(), null, 1000, 1000);
    }

    public GsxPromptStatus Status { get; private set; } = new(false);

    /// <summary>Raised on a timer thread when a prompt appears or goes.</summary>
    public event Action<GsxPromptStatus>? Changed;

    internal void Check()
    {
        var active = host.State == SimConnectionState.Connected && menuOpen.HasValue && menuOpen.Value != 0;
        if (active == Status.IsActive) return;
        Status = new GsxPromptStatus(active);
        Changed?.Invoke(Status);
    }

    public void Dispose() => timer.Dispose();
}

public sealed record GsxPromptStatus(bool IsActive);
