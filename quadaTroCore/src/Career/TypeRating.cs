namespace quadaTro.Core.Career;

/// <summary>An aircraft type rating the pilot can train for, with its prices.</summary>
public sealed class TypeRating
{
    public string Code { get; init; } = "";
    public string Name { get; init; } = "";
    /// <summary>The aircraft the rating covers, as shown to the pilot.</summary>
    public string Aircraft { get; init; } = "";
    public double TrainingCost { get; init; }
    public double ExamFee { get; init; }
    /// <summary>The ICAO type a SimBrief or MyBrief plan is made for.</summary>
    public string SimbriefType { get; init; } = "";
    /// <summary>Parts of an aircraft text (ICAO type or title) that name this rating.</summary>
    public IReadOnlyList<string> Match { get; init; } = [];
    /// <summary>Wide-body ratings need an active subscription.</summary>
    public bool SubscriptionOnly { get; init; }
}
