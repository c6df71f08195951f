namespace quadaTro.Core.Career;

/// <summary>A one-off flight the airline asks for by mail, with a bonus and a deadline.</summary>
public sealed class CareerMission
{
    public string Id { get; set; } = "";
    /// <summary>career.mission.{Kind}: "charter" or "ferry".</summary>
    public string Kind { get; set; } = "";
    public string FlightNo { get; set; } = "";
    public string Dep { get; set; } = "";
    public string Arr { get; set; } = "";
    public string Aircraft { get; set; } = "";
    public string AircraftType { get; set; } = "";
    public int DistanceNm { get; set; }
    public double Bonus { get; set; }
    /// <summary>"offered", "accepted", "declined", "expired", "succeeded" or "failed".</summary>
    public string Status { get; set; } = "";
    public long DeadlineUnixMs { get; set; }
}
