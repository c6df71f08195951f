namespace quadaTro.Core.State;

/// <summary>A flight's score: the total (0–100), the rows it is made of and the time airborne.</summary>
public sealed class FlightScoreReport
{
    public int Total { get; set; }
    public int AirTimeSeconds { get; set; }
    /// <summary>The passengers' score, -1 without passengers.</summary>
    public int CabinScore { get; set; } = -1;
    public IReadOnlyList<ScoreRow> Rows { get; set; } = [];
}
