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
}
