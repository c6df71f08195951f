namespace quadaTro.Functions.Career;

/// <summary>The outcome of a career action: success, or a failure code (career.err.{Code}) with detail.</summary>
public sealed class CareerResult
{
    public bool Success { get; private init; }
    /// <summary>On success a career.msg.{Code} key (may be empty), on failure a career.err.{Code} key.</summary>
    public string Code { get; private init; } = "";
    public string Detail { get; private init; } = "";

    public static CareerResult Ok(string code = "") => new() { Success = true, Code = code };

    public static CareerResult Fail(string code, string detail = "") => new() { Code = code, Detail = detail ?? "" };
}
