namespace quadaTro.Core.Pa;

/// <summary>The files of an accepted wish-list request still to go up; an upload resumes with the first not done.</summary>
public sealed class OfficialPaPending
{
    public string RequestId { get; set; } = "";
    public List<PendingFile> Files { get; set; } = [];

    public double DoneFraction => Files.Count == 0 ? 0 : (double)Files.Count(f => f.Done) / Files.Count;

    public sealed class PendingFile
    {
        public string Kind { get; set; } = "";
        public string Path { get; set; } = "";
        public string FileName => System.IO.Path.GetFileName(Path);
        public bool Done { get; set; }
    }
}
