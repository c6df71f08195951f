namespace quadaTro.Core.Plan;

/// <summary>The departure and arrival procedures a plan files; empty where it files none.</summary>
public sealed class FlightProcedures
{
    public string DepartureRunway { get; set; } = "";
    public string Sid { get; set; } = "";
    public string SidTransition { get; set; } = "";
    public string ArrivalRunway { get; set; } = "";
    public string Star { get; set; } = "";
    public string StarTransition { get; set; } = "";
    public string Approach { get; set; } = "";
    public string Via { get; set; } = "";
}
