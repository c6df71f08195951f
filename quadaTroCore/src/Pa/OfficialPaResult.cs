namespace quadaTro.Core.Pa;

/// <summary>The answer to a store request: ok, or a code (and the server's reason and words).</summary>
public sealed class OfficialPaResult
{
    public bool Ok { get; set; }
    public string Code { get; set; } = "";
    public string Reason { get; set; } = "";
    public string Message { get; set; } = "";
    /// <summary>A count or a name that goes with the answer.</summary>
    public string Detail { get; set; } = "";

    public static OfficialPaResult Success(string detail = "") => new() { Ok = true, Detail = detail };

    public static OfficialPaResult Fail(string code, string message, string detail) => new() { Code = code, Message = message, Detail = detail };
}
