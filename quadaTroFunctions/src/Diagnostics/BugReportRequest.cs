namespace quadaTro.Functions.Diagnostics;

/// <summary>What the user reports: text, how to reach them, whether to attach this session's log, screenshots (name → JPEG).</summary>
public sealed class BugReportRequest
{
    public string Description { get; set; } = "";
    public string Contact { get; set; } = "";
    public bool IncludeLog { get; set; }
    public List<KeyValuePair<string, byte[]>> Screenshots { get; } = new();
}
