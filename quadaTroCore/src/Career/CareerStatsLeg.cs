namespace quadaTro.Core.Career;

/// <summary>One settled leg as the career history keeps it.</summary>
public sealed class CareerStatsLeg
{
    public int Index { get; set; }
    public string FlightNo { get; set; } = "";
    public string Dep { get; set; } = "";
    public string Arr { get; set; } = "";
    public string Aircraft { get; set; } = "";
    /// <summary>
    /// Nautical miles, like CareerStats.TotalDistanceNm.
    /// </summary>
    public int DistanceNm { get; set; }
    public int Score { get; set; }
    public int LandingScore { get; set; }
    public double Net { get; set; }
    public double Hours { get; set; }
    public bool Qualified { get; set; }
    /// <summary>
    /// Milliseconds since the Unix epoch.
    /// </summary>
    public long AtUnixMs { get; set; }
}
