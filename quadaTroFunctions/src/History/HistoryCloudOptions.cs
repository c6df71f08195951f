namespace quadaTro.Functions.History;

/// <summary>The logbook backup's settings and how the last automatic backup went ("ok" or "failed").</summary>
public sealed class HistoryCloudOptions
{
    public bool AutoBackupEnabled { get; set; }
    public int AutoBackupMinIntervalMinutes { get; set; } = 180;
    public long LastAutoBackupUnixMs { get; set; }
    public long LastAutoAttemptUnixMs { get; set; }
    public string LastAutoBackupStatus { get; set; } = "";
    public string LastAutoBackupCode { get; set; } = "";
    public string LastAutoBackupMessage { get; set; } = "";
}
