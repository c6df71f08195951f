namespace quadaTro.Functions.History;

/// <summary>The logbook here and in the cloud; the cloud's numbers mean something only when CloudOk.</summary>
public sealed class HistoryCloudStatus
{
    public int LocalCount { get; set; }
    public bool CloudOk { get; set; }
    public string CloudCode { get; set; } = "";
    public string CloudMessage { get; set; } = "";
    public int CloudCount { get; set; }
    /// <summary>How many flights the cloud keeps at most; 0 for no limit.</summary>
    public int CloudMaxRecords { get; set; }
    public long CloudTotalBytes { get; set; }
    public long CloudLastUploadUnixMs { get; set; }
    public int PendingUpload { get; set; }
    public int PendingDownload { get; set; }
    internal HashSet<string> CloudIds { get; set; } = [];
}
