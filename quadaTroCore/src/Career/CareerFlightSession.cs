namespace quadaTro.Core.Career;

/// <summary>The career leg being flown: opened by the start, closed by the settlement or a cancel.</summary>
public sealed class CareerFlightSession
{
    public bool Active { get; set; }
    public string FlightNo { get; set; } = "";
    public bool Simple { get; set; }
    public long StartedUnixMs { get; set; }
}
