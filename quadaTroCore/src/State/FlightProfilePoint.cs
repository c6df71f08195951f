namespace quadaTro.Core.State;

/// <summary>One point of the flight profile: minutes since the flight began, feet and knots.</summary>
public sealed record FlightProfilePoint(double Minute, double Altitude, double GroundAltitude, double GroundSpeed,
    double IndicatedAirspeed, double TrueAirspeed);
