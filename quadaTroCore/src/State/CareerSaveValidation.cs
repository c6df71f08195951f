namespace quadaTro.Core.State;

/// <summary>Whether a career save file can be read; <see cref="Code"/> names what is wrong.</summary>
public sealed class CareerSaveValidation
{
    /// <summary>Empty when the save is fine: "missing", "unreadable", "corrupted" or "incomplete".</summary>
    public string Code { get; set; } = "";

    public bool Valid => Code.Length == 0;

    public string ReasonKey => "career.saveCheck." + (Code.Length == 0 ? "ok" : Code);
}
