namespace quadaTro.Core.State;

/// <summary>A checklist section, done in one flight phase.</summary>
public sealed class ChecklistSectionState
{
    public string Id { get; init; } = "";
    public ChecklistText Title { get; init; } = new(new Dictionary<string, string>());
    /// <summary>Index of the flight phase it belongs to, ready (0) to parked (9).</summary>
    public int Phase { get; init; }
    public bool Armed { get; init; }
    /// <summary>The flight went past its phase before it was done.</summary>
    public bool Skipped { get; init; }
    /// <summary>Items ticked and items to tick; notes count in neither.</summary>
    public int Done { get; init; }
    public int Total { get; init; }
    public IReadOnlyList<ChecklistItemState> Items { get; init; } = [];
}
