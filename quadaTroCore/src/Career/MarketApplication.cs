namespace quadaTro.Core.Career;

/// <summary>An application to an airline: pending, then accepted or rejected, then signed or left.</summary>
public sealed class MarketApplication
{
    public string Id { get; set; } = "";
    public string AirlineId { get; set; } = "";
    public string AirlineName { get; set; } = "";
    public double HireChance { get; set; }
    public double AgencyFee { get; set; }
    /// <summary>"pending", "accepted", "rejected", "signed" or "left".</summary>
    public string Status { get; set; } = "";
    public long AppliedAt { get; set; }
    /// <summary>When the airline answers, Unix ms.</summary>
    public long DecideAtUnixMs { get; set; }
    public bool WithdrawnBySigning { get; set; }
}
