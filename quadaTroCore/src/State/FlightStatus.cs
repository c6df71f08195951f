namespace quadaTro.Core.State;

/// <summary>The rows of the Status page, each a text with its unit; "--" when not known.</summary>
public sealed record FlightStatus
{
    /// <summary>
    /// The text every row shows while its value is not known.
    /// </summary>
    public const string None = "--";
    /// <summary>
    /// One shared instance; its properties are init-only, so it cannot be changed after
    /// construction.
    /// </summary>
    public static readonly FlightStatus Empty = new();

    public string AircraftType { get; init; } = None;
    public string Manufacturer { get; init; } = None;
    public string Creator { get; init; } = None;
    public string AircraftName { get; init; } = None;

    public string GroundSpeed { get; init; } = None;
    public string Airspeed { get; init; } = None;
    public string TrueAirspeed { get; init; } = None;
    public string VerticalSpeed { get; init; } = None;
    public string Altitude { get; init; } = None;
    public string RadioAltitude { get; init; } = None;
    public string Pitch { get; init; } = None;
    public string Bank { get; init; } = None;
    public string Sideslip { get; init; } = None;
    public string GForce { get; init; } = None;
    public string GroundState { get; init; } = None;
    public string GlideSlopeAngle { get; init; } = None;

    public string Latitude { get; init; } = None;
    public string Longitude { get; init; } = None;
    public string Wind { get; init; } = None;
    public string TrueHeading { get; init; } = None;
    public string MagneticHeading { get; init; } = None;
    public string MagneticVariation { get; init; } = None;
    public string NearbyAirport { get; init; } = None;
    public string NearbyRunway { get; init; } = None;
    public string RunwayLatitude { get; init; } = None;
    public string RunwayLongitude { get; init; } = None;
    public string RunwayAltitude { get; init; } = None;
    public string Pressure { get; init; } = None;

    public string Flaps { get; init; } = None;
    public string Autopilot { get; init; } = None;
    public string LandingGear { get; init; } = None;
    public string GsxState { get; init; } = None;
    public string PaxPercent { get; init; } = None;
    public string CargoPercent { get; init; } = None;
    public string Spoilers { get; init; } = None;
    public string Chocks { get; init; } = None;
    public string Gpu { get; init; } = None;
    public string LeftDoor { get; init; } = None;
    public string RightDoor { get; init; } = None;
    public string CargoDoor { get; init; } = None;

    /// <summary>
    /// Stays 0 until set, while every text row starts at None.
    /// </summary>
    public int EngineCount { get; init; }
    /// <summary>Per engine, "84.6 %".</summary>
    public string[] N1 { get; init; } = [];
    /// <summary>
    /// Per engine, in the same form as N1.
    /// </summary>
    public string[] N2 { get; init; } = [];
    public string Apu { get; init; } = None;
    public string ApuRpm { get; init; } = None;
}
