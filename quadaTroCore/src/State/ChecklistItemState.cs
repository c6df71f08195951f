namespace quadaTro.Core.State;

/// <summary>One line of a checklist section: an item to tick or a note.</summary>
public sealed class ChecklistItemState
{
    public string Id { get; init; } = "";
    public ChecklistText Title { get; init; } = new(new Dictionary<string, string>());
    /// <summary>The state to set, "ON", "SET"; empty for none.</summary>
    public ChecklistText Action { get; init; } = new(new Dictionary<string, string>());
    public bool IsNote { get; init; }
    /// <summary>Its section's phase has come, so it can be ticked.</summary>
    public bool Armed { get; init; }
    public bool Checked { get; init; }
    /// <summary>Ticked because the simulator showed it done.</summary>
    public bool AutoChecked { get; init; }
    /// <summary>It is checked against the simulator, which does not give the value for this aircraft.</summary>
    public bool Unavailable { get; init; }
}
