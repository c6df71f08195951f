namespace quadaTro.Core.Career;

/// <summary>A flight the exam for a rating may be flown on.</summary>
public sealed class ExamFlightOption
{
    /// <summary>FlightNumber|Dep|Arr.</summary>
    public string Key => FlightNumber + "|" + Dep + "|" + Arr;
    public string FlightNumber { get; set; } = "";
    public string Airline { get; set; } = "";
    public string Dep { get; set; } = "";
    public string Arr { get; set; } = "";
    public int DistanceNm { get; set; }
    /// <summary>No timetable flight uses the rating, so any type may be flown.</summary>
    public bool Universal { get; set; }
}
