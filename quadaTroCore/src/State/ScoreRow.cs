namespace quadaTro.Core.State;

/// <summary>One line of a flight score (flightScore.{Key}).</summary>
public sealed class ScoreRow
{
    public string Key { get; set; } = "";
    public ScoreRowKind Kind { get; set; }
    /// <summary>Points earned; for a penalty the points it takes off.</summary>
    public int Score { get; set; }
    /// <summary>The points a section can earn.</summary>
    public int Total { get; set; }
    /// <summary>A check's outcome: "ok", "notRecorded" or the value that failed it.</summary>
    public string Status { get; set; } = "";
}
