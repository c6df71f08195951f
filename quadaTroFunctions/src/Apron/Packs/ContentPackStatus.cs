namespace quadaTro.Functions.Apron.Packs;

/// <summary>Where one content pack stands.</summary>
public sealed class ContentPackStatus
{
    public string Pack { get; set; } = "";
    public ContentPackState State { get; set; }
    /// <summary>The installed size.</summary>
    public long TotalBytes { get; set; }
    /// <summary>While downloading: the size to fetch, and how much has come.</summary>
    public long DownloadBytes { get; set; }
    public long DownloadedBytes { get; set; }
    /// <summary>Installed while the simulator ran: it loads the pack at its next start.</summary>
    public bool RestartNeeded { get; set; }
    public string Error { get; set; } = "";
}
