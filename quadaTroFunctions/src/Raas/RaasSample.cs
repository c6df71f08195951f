namespace quadaTro.Functions.Raas;

/// <summary>
/// One reading of the aircraft RAAS watches: the point it measures from, true heading, ground speed
/// (knots), height above ground and vertical speed (feet, feet a minute); for the landing monitors
/// also indicated speed and the stall speed with landing flaps (knots), indicated altitude (feet),
/// the flap lever's index and number of positions, the altimeter setting and the sea level pressure
/// (hPa) and whether an autobrake is set.
/// </summary>
public readonly record struct RaasSample(double Latitude, double Longitude, double TrueHeading, double GroundSpeed, bool OnGround,
    double Agl, double VerticalSpeed, DateTime Time, double Indicated = 0, double StallSpeed = 0, double Altitude = 0,
    double Flaps = 0, double FlapPositions = 0, double Altimeter = 1013.25, double SeaLevel = 1013.25, bool Autobrake = false);
