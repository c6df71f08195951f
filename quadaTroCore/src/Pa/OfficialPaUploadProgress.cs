namespace quadaTro.Core.Pa;

/// <summary>Where an upload stands: the stage ("hash", "upload", "complete"), the file, and the fractions done.</summary>
public sealed class OfficialPaUploadProgress
{
    public string Stage { get; set; } = "";
    public string Kind { get; set; } = "";
    public string FileName { get; set; } = "";
    public int FileIndex { get; set; }
    public int FileCount { get; set; }
    /// <summary>Of all files.</summary>
    public double Fraction { get; set; }
    /// <summary>Of the current stage of the current file.</summary>
    public double StageFraction { get; set; }
    public double BytesPerSecond { get; set; }
}
