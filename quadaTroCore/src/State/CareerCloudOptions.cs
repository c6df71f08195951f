namespace quadaTro.Core.State;

/// <summary>The automatic cloud backup settings and how the last one went.</summary>
public sealed class CareerCloudOptions
{
    public bool AutoBackupEnabled { get; set; }
    public int AutoBackupMinIntervalMinutes { get; set; } = 180;
    /// <summary>"ok", "skipped", "failed" or empty.</summary>
    public string LastAutoBackupStatus { get; set; } = "";
    public long LastAutoBackupUnixMs { get; set; }
    public long LastAutoAttemptUnixMs { get; set; }
}
