namespace quadaTro.Core.Replay;

/// <summary>A custom local variable recorded with the flight ("L:NAME"); the unit defaults to "Number".</summary>
public sealed class ReplayLVar
{
    public string Name { get; set; } = "";
    public string Unit { get; set; } = "";
}
