namespace quadaTro.Core.Career;

/// <summary>One flight of an airline's timetable.</summary>
public sealed class CareerFlight
{
    public string FlightNumber { get; set; } = "";
    public string Departure { get; set; } = "";
    public string Arrival { get; set; } = "";
    /// <summary>ICAO aircraft type.</summary>
    public string AircraftType { get; set; } = "";
    public double DistanceNm { get; set; }
}
