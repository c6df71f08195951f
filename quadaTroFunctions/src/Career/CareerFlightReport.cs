using quadaTro.Core.State;

namespace quadaTro.Functions.Career;

/// <summary>How a flight went, as the settlement and the exam grading read it.</summary>
public sealed class CareerFlightReport
{
    /// <summary>Flight score 0–100.</summary>
    public int Score { get; init; }
    public int LandingScore { get; init; }
    /// <summary>Seconds airborne as the simulator measured; 0 when unknown.</summary>
    public double AirTimeSeconds { get; init; }
    /// <summary>The airport the flight landed at; empty when unknown.</summary>
    public string Arrival { get; init; } = "";
    /// <summary>The loaded aircraft's type as the simulator names it.</summary>
    public string AircraftType { get; init; } = "";
    /// <summary>Passenger score 0–100, -1 without passengers.</summary>
    public int CabinScore { get; init; } = -1;
    public int Satisfaction { get; init; } = -1;
    public double SalesRevenue { get; init; }
    public double FuelPlanned { get; init; }
    public double FuelBurned { get; init; }
    public string FuelUnit { get; init; } = "";
    /// <summary>Weather the flight was flown in (career.weather.{reason}).</summary>
    public List<string> WeatherReasons { get; init; } = [];
    /// <summary>Mistakes the flight score recorded, each with its fine.</summary>
    public List<CareerSettlement.Item> Fines { get; init; } = [];
}
