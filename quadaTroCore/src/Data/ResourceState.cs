namespace quadaTro.Core.Data;

/// <summary>Where a downloadable resource stands on this machine.</summary>
public enum ResourceState
{
    NotInstalled,
    /// <summary>The name the settings page's action column uses for <see cref="NotInstalled"/>.</summary>
    Missing = NotInstalled,
    Downloading,
    Downloaded,
    UpdateAvailable,
    /// <summary>Some of its files are on disk, not all.</summary>
    Partial,
    Failed,
    /// <summary>Installed; takes effect after the program restarts.</summary>
    PendingRestart,
    /// <summary>The server does not offer it now.</summary>
    Unavailable,
}
