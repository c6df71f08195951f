namespace quadaTro.Core.State;

/// <summary>One snapshot of the flight's readouts; a null value is one the simulator has not given.</summary>
public sealed record FlightReadouts
{
    public static readonly FlightReadouts Empty = new();

    public bool Connected { get; init; }
    /// <summary>From the flight plan, so it shows before the simulator connects.</summary>
    public string FlightNumber { get; init; } = "";
    public string Departure { get; init; } = "";
    public string Arrival { get; init; } = "";
    /// <summary>0..1 from departure to arrival.</summary>
    public double? Progress { get; init; }
    /// <summary>Knots.</summary>
    public double? GroundSpeed { get; init; }
    public double? IndicatedAirspeed { get; init; }
    public double? TrueAirspeed { get; init; }
    /// <summary>Feet.</summary>
    public double? Altitude { get; init; }
    public double? Agl { get; init; }
    /// <summary>Feet per minute.</summary>
    public double? VerticalSpeed { get; init; }
    /// <summary>Magnetic, degrees.</summary>
    public double? Heading { get; init; }
    /// <summary>Degrees, nose up positive.</summary>
    public double? Pitch { get; init; }
    public double? Bank { get; init; }
    public double? Sideslip { get; init; }
    public double? GForce { get; init; }
    public int? Squawk { get; init; }
    public double? Com1Mhz { get; init; }
    /// <summary>Seconds since midnight, simulator time.</summary>
    public double? LocalTimeSeconds { get; init; }
    public double? UtcTimeSeconds { get; init; }
    /// <summary>Seconds to destination; null when there is none.</summary>
    public double? EteSeconds { get; init; }
}
