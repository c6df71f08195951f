namespace quadaTro.Core.Cabin.Passengers;

/// <summary>One seat layout on offer: its aircraft code, its name and where its text comes from.</summary>
public sealed class LayoutEntry
{
    public LayoutSource Source { get; init; }
    /// <summary>The ICAO aircraft code the layout is for, upper case.</summary>
    public string Code { get; init; } = "";
    public string Name { get; init; } = "";
    /// <summary>"CODE · Name".</summary>
    public string Display => Code + " · " + Name;
    /// <summary>Unique across sources: "custom:A320/Name", "library:A320/Name.txt", "builtin:A320".</summary>
    public string Key { get; init; } = "";
    /// <summary>Where the text is read from: a file path, a library file name, or empty for a built one.</summary>
    internal string Path { get; init; } = "";
}
