namespace quadaTro.Core.State;

/// <summary>
/// How a landing went: where (airport, runway, touchdown point), the conditions, each touchdown,
/// and the scores (0–100) of its attitude, descent rate, G load and touchdown point, combined.
/// </summary>
public sealed class LandingAnalysis
{
    public string Airport { get; set; } = "";
    public string Runway { get; set; } = "";
    public int Bounces { get; set; }
    public double TouchdownLatitude { get; set; }
    public double TouchdownLongitude { get; set; }
    public double TouchdownAltitudeFeet { get; set; }
    /// <summary>Degrees true the wind blows from, and knots.</summary>
    public double WindDirection { get; set; }
    public double WindSpeed { get; set; }
    /// <summary>Knots from the right (negative from the left).</summary>
    public double? Crosswind { get; set; }
    /// <summary>Knots on the nose (negative from behind).</summary>
    public double? Headwind { get; set; }
    /// <summary>0 hard, 1 soft (grass, dirt), 2 water, 3 snow or ice.</summary>
    public int RunwaySurface { get; set; }
    public bool Autopilot { get; set; }
    /// <summary>The steepest descent below 1,000 ft, degrees.</summary>
    public double? MaxGlideAngle { get; set; }
    public double GroundSpeed { get; set; }
    public double IndicatedAirspeed { get; set; }
    /// <summary>Metres past (positive) or short of the aiming point, 1,000 ft beyond the threshold.</summary>
    public double? DistanceFromAimingPoint { get; set; }
    /// <summary>Metres right (negative left) of the centre line.</summary>
    public double? CenterlineOffset { get; set; }
    public int AttitudeScore { get; set; }
    public int DescentRateScore { get; set; }
    public int GForceScore { get; set; }
    public int TouchdownPointScore { get; set; }
    public int CombinedScore { get; set; }
    public List<TouchdownSample> Touchdowns { get; set; } = [];
}
