namespace quadaTro.Core.State;

/// <summary>One line of a flight score (flightScore.{Key}).</summary>
public sealed class ScoreRow
{
    public string Key { get; set; } = "";
    public ScoreRowKind Kind { get; set; }
    /// <summary>Points; a penalty's are negative.</summary>
    public int Score { get; set; }
}
