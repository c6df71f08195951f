namespace quadaTro.Functions.History;

/// <summary>What a cloud backup request came to: Code (a history.backup.error.* key) and the server's Message when it failed.</summary>
public sealed class HistoryCloudResult
{
    public bool Ok { get; set; }
    public string Code { get; set; } = "";
    public string Message { get; set; } = "";
    public int Uploaded { get; set; }
    public int Restored { get; set; }
    public int Corrupted { get; set; }

    public static HistoryCloudResult Fail(string code, string message = "") => new() { Code = code, Message = message };
}
