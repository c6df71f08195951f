namespace quadaTro.Core.Career;

/// <summary>One challenge of the week (template "legs", "hours", "landings", "airports" or "distance").</summary>
public sealed class WeeklyChallenge
{
    public string Template { get; set; } = "";
    public double Target { get; set; }
    public double Progress { get; set; }
    public bool Completed { get; set; }
    public bool Claimed { get; set; }
    public string? Param { get; set; }
    public string RewardType { get; set; } = "";
    public double RewardValue { get; set; }
}
