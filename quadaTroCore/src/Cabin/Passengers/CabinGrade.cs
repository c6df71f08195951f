namespace quadaTro.Core.Cabin.Passengers;

/// <summary>The letter grade of a cabin score.</summary>
public static class CabinGrade
{
    /// <summary>90 and up S, 80 A, 70 B, 60 C, 45 D, below E; a negative score has no grade ("").</summary>
    public static string Of(int score) => score < 0 ? "" : score >= 90 ? "S" : score >= 80 ? "A" : score >= 70 ? "B" : score >= 60 ? "C" : score >= 45 ? "D" : "E";

    /// <summary>The grade of a report's final average; an empty report has none.</summary>
    public static string Of(CabinFlightReport report) => report.Passengers > 0 ? Of(report.Average) : "";
}
