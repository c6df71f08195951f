namespace quadaTro.Core.State;

/// <summary>One career backup kept in the cloud.</summary>
public sealed class CareerCloudEntry
{
    public string BackupId { get; set; } = "";
    /// <summary>
    /// Milliseconds since the Unix epoch, from the answer's createdAt; 0 when absent.
    /// </summary>
    public long CreatedAtUnixMs { get; set; }
    public bool IsAuto { get; set; }
    public string PilotName { get; set; } = "";
    public string CareerRankName { get; set; } = "";
    public int TotalLegs { get; set; }
    public double Balance { get; set; }
    public string CurrentLocation { get; set; } = "";
    /// <summary>
    /// From the answer's bytes field; 0 when absent.
    /// </summary>
    public int StateBytes { get; set; }
}
