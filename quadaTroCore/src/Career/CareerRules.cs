using quadaTro.Core.Settings;

namespace quadaTro.Core.Career;

/// <summary>The fixed rules of the career: type ratings, ranks, contracts and proficiency.</summary>
public static class CareerRules
{
    public static IReadOnlyList<TypeRating> Ratings { get; } =
    [
        new() { Code = "ATR72", Name = "ATR 72", Aircraft = "ATR 42 / 72", TrainingCost = 8000, ExamFee = 1000, SimbriefType = "AT76", Match = ["AT4", "AT7", "ATR"] },
        new() { Code = "E175", Name = "Embraer E-Jet", Aircraft = "E170 / E175 / E190", TrainingCost = 10000, ExamFee = 1200, SimbriefType = "E75L", Match = ["E17", "E75", "E19", "E29", "EMBRAER"] },
        new() { Code = "A320", Name = "Airbus A320 family", Aircraft = "A319 / A320 / A321", TrainingCost = 12000, ExamFee = 1500, SimbriefType = "A320", Match = ["A318", "A319", "A32", "A19N", "A20N", "A21N"] },
        new() { Code = "B737", Name = "Boeing 737", Aircraft = "737-700 / 800 / 900 / MAX", TrainingCost = 12000, ExamFee = 1500, SimbriefType = "B738", Match = ["B73", "B37M", "B38M", "B39M", "737"] },
        new() { Code = "A330", Name = "Airbus A330", Aircraft = "A330-200 / 300 / 900", TrainingCost = 30000, ExamFee = 3000, SimbriefType = "A333", Match = ["A33"], SubscriptionOnly = true },
        new() { Code = "A350", Name = "Airbus A350", Aircraft = "A350-900 / 1000", TrainingCost = 40000, ExamFee = 4000, SimbriefType = "A359", Match = ["A35"], SubscriptionOnly = true },
        new() { Code = "B787", Name = "Boeing 787", Aircraft = "787-8 / 9 / 10", TrainingCost = 35000, ExamFee = 3500, SimbriefType = "B789", Match = ["B78", "787"], SubscriptionOnly = true },
        new() { Code = "B777", Name = "Boeing 777", Aircraft = "777-200 / 300ER", TrainingCost = 40000, ExamFee = 4000, SimbriefType = "B77W", Match = ["B77", "777"], SubscriptionOnly = true },
    ];

    /// <summary>The ratings a new pilot's first airline may sponsor.</summary>
    public static IReadOnlyList<string> StarterRatings { get; } = ["ATR72", "E175", "A320", "B737"];

    /// <summary>Hours that reach each proficiency level on a type; past the last, the level is full.</summary>
    public static double[] ProficiencyHours { get; } = [10, 30, 60, 100, 200];

    /// <summary>Total hours each career level (1–7) needs.</summary>
    private static readonly int[] LevelHours = [0, 0, 50, 150, 400, 800, 1500, 3000];

    /// <summary>Company rank 0–5 by hours flown for the airline.</summary>
    private static readonly double[] RankHours = [0, 20, 60, 150, 300, 600];

    /// <summary>The average score a promotion needs.</summary>
    public const double PromotionScore = 75;

    public const int MonthlySkips = 5;

    public static TypeRating? Rating(string? code) => Ratings.FirstOrDefault(r => string.Equals(r.Code, code, StringComparison.OrdinalIgnoreCase));

    /// <summary>Wide-body ratings stay locked without an active subscription.</summary>
    public static bool IsRatingAvailable(string? code) => Rating(code) is { } r && (!r.SubscriptionOnly || SubscriptionStatus.IsActive());

    /// <summary>The rating an aircraft text (ICAO type such as "B38M" or a title) falls under, or null.</summary>
    public static string? RatingFromAircraftText(string? text)
    {
        var norm = new string((text ?? "").ToUpperInvariant().Where(char.IsLetterOrDigit).ToArray());
        if (norm.Length == 0) return null;
        return Ratings.FirstOrDefault(r => r.Code == norm || r.Match.Any(norm.Contains))?.Code;
    }

    public static string SimbriefType(string code) => Rating(code)?.SimbriefType is { Length: > 0 } t ? t : code;

    public static int HoursForLevel(int level) => LevelHours[Math.Max(1, Math.Min(7, level))];

    public static int CareerLevelFromHours(double hours)
    {
        var level = 1;
        while (level < 7 && hours >= LevelHours[level + 1]) level++;
        return level;
    }

    public static int CompanyRankFromHours(double hours) => RankHours.Count(h => hours >= h) - 1;

    /// <summary>Legs of a contract when the airline names none: 10 at tier 1, five more per tier.</summary>
    public static int ContractLegsForTier(int tier) => 10 + 5 * (Math.Max(1, Math.Min(5, tier)) - 1);

    /// <summary>Level 1 below the first cap, one more per cap reached.</summary>
    public static int ProficiencyLevel(double hours) => 1 + ProficiencyHours.Count(h => hours >= h);

    /// <summary>Share of the full contract fine due when leaving at <paramref name="completion"/> (0–1) done.</summary>
    public static double BreakFineFactor(double completion) => Math.Max(0, 1 - Math.Max(0, completion));
}
