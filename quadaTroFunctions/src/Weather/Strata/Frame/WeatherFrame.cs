namespace quadaTro.Functions.Weather.Strata.Frame;

/// <summary>A cloud layer: its base above sea level and how much of the sky it covers (0–1).</summary>
public sealed record CloudLayer(double BaseFt, double Coverage);

/// <summary>
/// The weather at one place from the weather feed: surface wind, visibility, pressure,
/// temperatures, cloud layers, precipitation (METAR code) and the turbulence severity (0–1) of
/// each channel (cat, mtw, cloud, conv, low, chop).
/// </summary>
public sealed record WeatherFrame(
    double WindDirection, double WindKnots, double VisibilityMeters, double QnhHpa,
    double TemperatureC, double DewPointC, IReadOnlyList<CloudLayer> Clouds, string Precipitation,
    IReadOnlyDictionary<string, double> Turbulence);
