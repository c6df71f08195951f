namespace quadaTro.Core.State;

/// <summary>The answer to a cloud backup request; <see cref="Code"/> names a failure.</summary>
public sealed class CareerCloudResult
{
    public bool Ok { get; set; }
    /// <summary>"not_signed_in", "not_subscribed", "network_error", "bad_response", "no_local_save", "regression", … or the server's own.</summary>
    public string Code { get; set; } = "";
    public string Message { get; set; } = "";
    /// <summary>The save check code behind an "invalid_save".</summary>
    public string Reason { get; set; } = "";
    public IReadOnlyList<CareerCloudEntry> Entries { get; set; } = [];
    public int KeepManual { get; set; }
    public int KeepAuto { get; set; }
    /// <summary>Where a restore kept the save it replaced.</summary>
    public string RollbackPath { get; set; } = "";
    public int Deleted { get; set; }

    public static CareerCloudResult Fail(string code, string message = "") => new() { Code = code, Message = message };
}
