namespace quadaTro.Functions.Raas;

/// <summary>
/// One reading of the aircraft RAAS watches: the point it measures from, true heading, ground speed
/// (knots), height above ground and vertical speed (feet, feet a minute).
/// </summary>
public readonly record struct RaasSample(double Latitude, double Longitude, double TrueHeading, double GroundSpeed, bool OnGround,
    double Agl, double VerticalSpeed, DateTime Time);
