namespace quadaTro.Core.Career;

/// <summary>What the pilot built up at one airline.</summary>
public sealed class CompanyProgress
{
    public double Hours { get; set; }
    /// <summary>0 to 5, from the hours flown for the airline.</summary>
    public int RankLevel { get; set; }
}
