namespace quadaTro.Core.Career;

/// <summary>One achievement: progress 0–100, unlocked at 100, then claimed once for its reward.</summary>
public sealed class Achievement
{
    public string Id { get; set; } = "";
    public bool Unlocked { get; set; }
    public int Progress { get; set; }
    public bool Claimed { get; set; }
    /// <summary>"cash", "skip" or "energy".</summary>
    public string RewardType { get; set; } = "";
    public double RewardValue { get; set; }
}
