namespace quadaTro.Core.State;

/// <summary>
/// A flight's score: the total (0–100) is the points of the checks passed plus the bonus less the
/// penalty; the rows it is made of and the time airborne.
/// </summary>
public sealed class FlightScoreReport
{
    public int Total { get; set; }
    public int Positive { get; set; }
    public int Bonus { get; set; }
    public int Penalty { get; set; }
    public int AirTimeSeconds { get; set; }
    /// <summary>The passengers' score, -1 without passengers.</summary>
    public int CabinScore { get; set; } = -1;
    public IReadOnlyList<ScoreRow> Rows { get; set; } = [];
}
