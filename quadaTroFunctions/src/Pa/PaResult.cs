namespace quadaTro.Functions.Pa;

/// <summary>How a PA request went: success, or a reason code ("busy", "empty", "device" …) and words.</summary>
public class PaResult
{
    public bool Success { get; init; }
    public string Reason { get; init; } = "";
    public string Message { get; init; } = "";

    public static PaResult Ok(string message = "") => new() { Success = true, Message = message };

    public static PaResult Fail(string reason, string message = "") => new() { Reason = reason, Message = message };
}

/// <summary>A PA result that carries data.</summary>
public sealed class PaResult<T> : PaResult
{
    public T Data { get; init; } = default!;
}
