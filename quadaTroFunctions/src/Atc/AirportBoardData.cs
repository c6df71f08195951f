namespace quadaTro.Functions.Atc;

/// <summary>Why a board has no flights.</summary>
public enum AirportBoardProblem
{
    None,
    /// <summary>No airport was given or the code is not an airport.</summary>
    NoAirport,
    /// <summary>No schedule is there for the airport.</summary>
    Missing,
    /// <summary>The schedule did not load.</summary>
    Load,
}

/// <summary>The state a flight shows on the board.</summary>
public enum AirportBoardStatus
{
    Scheduled,
    Boarding,
    /// <summary>Departing or landing now.</summary>
    Now,
    /// <summary>Departed.</summary>
    Dep,
    Arrived,
    Delayed,
    Cancelled,
}

/// <summary>A departures or arrivals board.</summary>
public sealed class AirportBoardData
{
    public string Icao { get; init; } = "";
    public string AirportName { get; init; } = "";
    public string AirportCity { get; init; } = "";
    public bool Arrivals { get; init; }
    public AirportBoardProblem Problem { get; init; }
    /// <summary>The airport's local time of day, seconds; from the simulator when <see cref="SimClock"/>.</summary>
    public int LocalSeconds { get; init; }
    public bool SimClock { get; init; }
    public IReadOnlyList<AirportBoardFlight> Flights { get; init; } = [];
}

public sealed class AirportBoardFlight
{
    public string Callsign { get; set; } = "";
    public string AirlineIcao { get; set; } = "";
    /// <summary>The other end of the flight.</summary>
    public string PeerIcao { get; set; } = "";
    public string PeerName { get; set; } = "";
    public string PeerCity { get; set; } = "";
    /// <summary>Local time of day, seconds.</summary>
    public int ScheduledLocalSeconds { get; set; }
    public AirportBoardStatus Status { get; set; }
    public bool Cargo { get; set; }
}
