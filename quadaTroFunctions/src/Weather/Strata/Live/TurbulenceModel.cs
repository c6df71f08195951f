using quadaTro.Core.Settings;

namespace quadaTro.Functions.Weather.Strata.Live;

/// <summary>
/// The ride a frame's turbulence gives under the turbulence settings: the enabled channels only,
/// scaled by the intensity (100 % = as the feed says), capped below severe unless severe is
/// allowed. Bands: under 0.15 smooth, under 0.35 light, under 0.6 moderate, else severe.
/// </summary>
public static class TurbulenceModel
{
    public static readonly string[] Channels = { "cat", "mtw", "cloud", "conv", "low", "chop" };

    public static bool Enabled(UserSettings s, string channel) => channel switch
    {
        "cat" => s.WeatherTurbCat, "mtw" => s.WeatherTurbMtw, "cloud" => s.WeatherTurbCloud,
        "conv" => s.WeatherTurbConv, "low" => s.WeatherTurbLow, "chop" => s.WeatherTurbChop, _ => false,
    };

    public static WxTurbulenceStatus.RideNow Ride(IReadOnlyDictionary<string, double> turbulence, UserSettings s)
    {
        if (!s.WeatherTurbFelt) return new("smooth", null);
        var felt = Channels.Where(c => Enabled(s, c) && turbulence.ContainsKey(c))
            .Select(c => (Channel: c, Value: turbulence[c] * s.WeatherTurbulence / 100.0))
            .OrderByDescending(x => x.Value).FirstOrDefault();
        if (felt.Channel is null) return new("smooth", null);
        var value = s.WeatherTurbSevere ? felt.Value : Math.Min(felt.Value, 0.59);
        var ride = value < 0.15 ? "smooth" : value < 0.35 ? "light" : value < 0.6 ? "moderate" : "severe";
        return new(ride, felt.Channel);
    }

    /// <summary>Who drives each enabled channel under the coexist setting, next to the simulator's own turbulence.</summary>
    public static IReadOnlyList<WxTurbulenceStatus.ChannelOwner> Ownership(UserSettings s, string simName) =>
        Channels.Where(c => Enabled(s, c)).Select(c => s.WeatherTurbCoexist switch
        {
            WeatherTurbCoexist.Yield => new WxTurbulenceStatus.ChannelOwner(c, "yield", null),
            WeatherTurbCoexist.Add => new WxTurbulenceStatus.ChannelOwner(c, "topup", simName),
            _ => new WxTurbulenceStatus.ChannelOwner(c, "own", null),
        }).ToList();
}
