namespace quadaTro.Core.Career;

/// <summary>Figures derived from the career history; nothing here is stored.</summary>
public sealed class CareerStats
{
    /// <summary>
    /// Six two-letter continent codes; Antarctica (AN) is not among them.
    /// </summary>
    public static List<string> AllContinents { get; } = ["AF", "AS", "EU", "NA", "OC", "SA"];

    public List<CareerStatsLeg> Legs { get; set; } = [];
    public int TotalDistanceNm { get; set; }
    public double TotalNet { get; set; }
    /// <summary>Airports visited, with how often.</summary>
    public List<KeyValuePair<string, int>> Airports { get; set; } = [];
    public List<string> Countries { get; set; } = [];
    public List<string> Continents { get; set; } = [];
    public int QualifiedLegs { get; set; }
    public int BestQualifiedStreak { get; set; }
    /// <summary>
    /// The best and longest entries start as empty legs, so they are never null even when there are
    /// no legs.
    /// </summary>
    public CareerStatsLeg BestScore { get; set; } = new();
    public CareerStatsLeg BestLanding { get; set; } = new();
    public CareerStatsLeg LongestLeg { get; set; } = new();
    public CareerStatsLeg BestPay { get; set; } = new();
    /// <summary>
    /// Empty with a count of 0 until set.
    /// </summary>
    public string TopRoute { get; set; } = "";
    public int TopRouteCount { get; set; }
    public string TopAirport { get; set; } = "";
    public int TopAirportCount { get; set; }
}
