namespace quadaTro.Functions.Pa;

/// <summary>An audio or video file offered to the broadcast editor.</summary>
public sealed class PaMediaFile
{
    public PaMediaFile(string path) => Path = path;

    public string Path { get; }
    public string Name => System.IO.Path.GetFileName(Path);
}
