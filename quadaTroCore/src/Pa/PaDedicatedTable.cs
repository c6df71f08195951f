namespace quadaTro.Core.Pa;

/// <summary>An airline's own announcement texts: one per broadcast and voice language, tokens such as {FlightNo} left in.</summary>
public sealed class PaDedicatedTable
{
    private readonly Dictionary<(string, string), string> cells = [];

    public PaDedicatedTable(IEnumerable<string> broadcasts, IEnumerable<string> languages)
    {
        Broadcasts = broadcasts.ToList();
        Languages = languages.ToList();
    }

    public IReadOnlyList<string> Broadcasts { get; }
    public IReadOnlyList<string> Languages { get; }

    public static PaDedicatedTable Empty(IEnumerable<string> broadcasts, IEnumerable<string> languages) => new(broadcasts, languages);

    private static (string, string) Key(string? broadcast, string? language) => ((broadcast ?? "").ToUpperInvariant(), (language ?? "").ToUpperInvariant());

    /// <summary>The text of a cell; null when empty or when either name is missing.</summary>
    public string? Get(string? broadcast, string? language)
        => broadcast == null || language == null ? null : cells.TryGetValue(Key(broadcast, language), out var t) ? t : null;

    /// <summary>Sets a cell; blank text empties it. Names match without case.</summary>
    public void Set(string broadcast, string language, string? text)
    {
        if (string.IsNullOrWhiteSpace(text)) cells.Remove(Key(broadcast, language));
        else cells[Key(broadcast, language)] = text!.Trim();
    }

    /// <summary>How many languages of a broadcast have text.</summary>
    public int CountFilled(string? broadcast) => Languages.Count(l => Get(broadcast, l) != null);
}
