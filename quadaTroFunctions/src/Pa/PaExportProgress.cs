namespace quadaTro.Functions.Pa;

/// <summary>Export progress: the file index (from 0), how many there are, and the file's name.</summary>
public sealed record PaExportProgress(int Current, int Total, string File);

/// <summary>What an export did: its folder, files written and files skipped.</summary>
public sealed record PaExportSummary(string Folder, int Copied, int Skipped);
