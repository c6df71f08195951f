using System.Globalization;
using quadaTro.Core.Settings;
using quadaTro.Functions.Weather.Strata.Frame;
using quadaTro.Functions.Weather.Strata.Live;

namespace quadaTro.Functions.Weather.Inject;

/// <summary>
/// Writes a frame as the METAR observation the simulator takes: wind (with the turbulence the
/// settings let through in the extended wind group, "&amp;D980" and L, M or S for light, moderate or
/// severe; none while other add-ons are left the turbulence), visibility, precipitation, cloud
/// layers (cover scaled by the density setting and capped by the coverage cap, in eighths: 1–2 FEW,
/// 3–4 SCT, 5–7 BKN, 8 OVC; none with passive depiction, which leaves the simulator's own clouds),
/// temperature/dew point and QNH.
/// </summary>
public static class MetarBuilder
{
    public static string Build(WeatherFrame f, UserSettings s, DateTime utc, string station = "QWX1")
    {
        var inv = CultureInfo.InvariantCulture;
        var parts = new List<string>
        {
            station,
            utc.ToString("ddHHmm", inv) + "Z",
            ((int)Math.Round(f.WindDirection) % 360).ToString("000", inv) + Math.Min(99, (int)Math.Round(f.WindKnots)).ToString("00", inv) + "KT"
                + (s.WeatherTurbCoexist == WeatherTurbCoexist.Yield ? "" : TurbulenceModel.Ride(f.Turbulence, s).Ride switch
                {
                    "light" => "&D980LG", "moderate" => "&D980MG", "severe" => "&D980SG", _ => "",
                }),
            Math.Max(0, Math.Min(9999, (int)Math.Round(f.VisibilityMeters))).ToString("0000", inv),
        };
        if (f.Precipitation.Length > 0) parts.Add(f.Precipitation);
        var clouds = f.Clouds
            .Select(c => (c.BaseFt, Eighths: (int)Math.Round(Math.Min(c.Coverage * s.WeatherCloudDensity / 100.0, s.WeatherCloudCoverCap / 100.0) * 8)))
            .Where(c => c.Eighths > 0).OrderBy(c => c.BaseFt).ToList();
        if (s.WeatherDepiction == WeatherDepiction.Passive) clouds.Clear();
        foreach (var c in clouds)
        {
            var cover = c.Eighths <= 2 ? "FEW" : c.Eighths <= 4 ? "SCT" : c.Eighths <= 7 ? "BKN" : "OVC";
            parts.Add(cover + Math.Max(0, Math.Min(999, (int)Math.Round(c.BaseFt / 100))).ToString("000", inv));
        }
        if (clouds.Count == 0 && s.WeatherDepiction == WeatherDepiction.Preset) parts.Add("SKC");
        parts.Add(Temp(f.TemperatureC) + "/" + Temp(f.DewPointC));
        parts.Add("Q" + ((int)Math.Round(f.QnhHpa)).ToString("0000", inv));
        return string.Join(" ", parts);

        static string Temp(double c) => (c < 0 ? "M" : "") + ((int)Math.Round(Math.Abs(c))).ToString("00", CultureInfo.InvariantCulture);
    }

    /// <summary>Seconds the simulator blends into new weather, by the transition setting.</summary>
    public static uint TransitionSeconds(WeatherTransition t) => t switch
    {
        WeatherTransition.Glacial => 600,
        WeatherTransition.Cinematic => 180,
        WeatherTransition.Smooth => 60,
        _ => 10,
    };
}
