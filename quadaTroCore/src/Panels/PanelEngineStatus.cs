namespace quadaTro.Core.Panels;

/// <summary>A snapshot of the panel capture, taken at <see cref="SnapshotAt"/>.</summary>
public sealed class PanelEngineStatus
{
    /// <summary>No capture session: the switch is off or no simulator was found.</summary>
    public static readonly PanelEngineStatus Stopped = new();

    /// <summary>True while a simulator process is found and the capture is on.</summary>
    public bool Running { get; init; }
    public PanelEngineIssue Issue { get; init; }
    /// <summary>The simulator's Direct3D version (11 or 12); 0 while unknown.</summary>
    public int GraphicsApi { get; init; }
    public bool DllInjected { get; init; }
    public bool IsInFlight { get; init; }
    public bool IsAdmin { get; init; }
    public bool HasScanned { get; init; }
    public bool Scanning { get; init; }
    public bool LastScanOk { get; init; }
    public int LastScanPanelCount { get; init; }
    /// <summary>Time left to the next scan when the snapshot was taken.</summary>
    public double NextScanInMs { get; init; }
    public DateTime SnapshotAt { get; init; } = DateTime.UtcNow;
}
