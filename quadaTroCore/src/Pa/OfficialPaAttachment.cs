namespace quadaTro.Core.Pa;

/// <summary>A file sent with a wish-list request: its kind, where it is, its size and how many recordings a zip holds.</summary>
public sealed class OfficialPaAttachment
{
    public string Kind { get; set; } = "";
    public string Path { get; set; } = "";
    public long Size { get; set; }
    public int Recordings { get; set; }
    public string FileName => System.IO.Path.GetFileName(Path);
}
