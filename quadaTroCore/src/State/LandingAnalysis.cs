namespace quadaTro.Core.State;

/// <summary>How a landing went: where, and its combined score (0–100).</summary>
public sealed class LandingAnalysis
{
    public string Airport { get; set; } = "";
    public int CombinedScore { get; set; }
}
