namespace quadaTro.Core.Backend;

/// <summary>
/// The outcome of a request to an outside service: success with its data, or a failure with a
/// machine reason ("network", "busy", "user_not_found", …) the caller maps to a message.
/// </summary>
public sealed class BackendResult<T>
{
    public bool Success { get; init; }
    /// <summary>Empty on success.</summary>
    public string Reason { get; init; } = "";
    /// <summary>The server's own text, shown where no reason has a message of its own.</summary>
    public string Message { get; init; } = "";
    public T? Data { get; init; }

    public static BackendResult<T> Ok(T data) => new() { Success = true, Data = data };

    public static BackendResult<T> Fail(string reason, string message = "") => new() { Reason = reason, Message = message };
}
