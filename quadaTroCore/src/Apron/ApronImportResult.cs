namespace quadaTro.Core.Apron;

public sealed class ApronImportResult
{
    public ApronImportKind Kind { get; init; }
    /// <summary>The aircraft type or airport code imported.</summary>
    public string Id { get; init; } = "";
    public string Error { get; init; } = "";
}
