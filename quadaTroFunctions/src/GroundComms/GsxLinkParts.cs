using quadaTro.Core.Gsx;
using quadaTro.Core.I18n;
using quadaTro.Functions.GroundComms.Gsx;
using Serilog;

namespace quadaTro.Functions.GroundComms;

/// <summary>The ground crew's alert tone, played to test it.</summary>
public sealed class GroundAlertGate
{
    private static readonly ILogger log = Log.ForContext<GroundAlertGate>();

    public event Action? AlertStarted;

    public Task StartAlertAsync(CancellationToken token)
    {
        log.Information("Ground call alert");
        AlertStarted?.Invoke();
        return Task.CompletedTask;
    }
}

/// <summary>Silencing GSX's own messages while ground comms speaks.</summary>
public sealed class GsxMessageSuppressor
{
    public event Action? StatusChanged;

    public bool Active { get; private set; }

    internal void Set(bool active)
    {
        if (active == Active) return;
        Active = active;
        StatusChanged?.Invoke();
    }
}

/// <summary>The guard files ground comms leaves beside GSX's files it patches, so GSX's updates leave the patch alone.</summary>
public sealed class GsxFilePatch
{
    private readonly string folder;

    public GsxFilePatch(string folder) => this.folder = folder;

    public event Action? StatusChanged;

    /// <summary>Removes the guard files; the count removed.</summary>
    public int RemoveGuard()
    {
        if (!Directory.Exists(folder)) return 0;
        var files = Directory.GetFiles(folder, "*.guard");
        foreach (var file in files) File.Delete(file);
        if (files.Length > 0) StatusChanged?.Invoke();
        return files.Length;
    }
}

/// <summary>Turns GSX's interface verbosity off and on again over its link, so GSX stops talking over the crew.</summary>
public sealed class GsxVerbosityBounce
{
    private readonly IGsxState gsx;

    public GsxVerbosityBounce(IGsxState gsx) => this.gsx = gsx;

    public Task<GsxVerbosityBounceResult> BounceAsync()
        => Task.FromResult(gsx.Link == GsxLinkState.Detected && gsx.GsxRunning == true
            ? new GsxVerbosityBounceResult(GsxVerbosityBounceOutcome.Failed, Tr.T("c2g.settings.bounceNoLink"), true)
            : new GsxVerbosityBounceResult(GsxVerbosityBounceOutcome.NotRunning, Tr.T("c2g.settings.bounceNotRunning"), false));
}
