namespace quadaTro.Core.Atc;

/// <summary>An aircraft of ATC's traffic.</summary>
public sealed class AtcTrafficAircraft
{
    public string TypeCode { get; init; } = "";
    public double Latitude { get; init; }
    public double Longitude { get; init; }
    public float Heading { get; init; }
    public bool OnGround { get; init; }
    /// <summary>The parking position it stands on; -1 when none.</summary>
    public int ParkingIndex { get; init; } = -1;
    public string Callsign { get; init; } = "";
    public string TailNumber { get; init; } = "";
    /// <summary>The simulator's object for it; 0 when it has none.</summary>
    public int SimObjectId { get; init; }
    /// <summary>It is placed in the simulator.</summary>
    public bool InSim { get; init; }
    public double AltitudeFeet { get; init; }
    public double GroundSpeed { get; init; }
    public double LengthMeters { get; init; }
    public string From { get; init; } = "";
    public string To { get; init; } = "";
    public string Status { get; init; } = "";
    public string State { get; init; } = "";
    public IReadOnlyList<string> StatusDetails { get; init; } = [];
    public string Frequency { get; init; } = "";
    public string FrequencyName { get; init; } = "";
}
