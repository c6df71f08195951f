using System.Globalization;
using System.Net.Http;
using System.Text.Json.Nodes;
using quadaTro.Core.State;

namespace quadaTro.Functions.Weather.Strata.Frame;

/// <summary>
/// Client of the weather feed: <c>GET https://{BackendHost}/strata?lat=…&amp;lon=…</c> answers the
/// frame at that place as JSON (<c>wind</c> [dir, kt], <c>visibility</c> m, <c>qnh</c>, <c>temp</c>,
/// <c>dew</c>, <c>clouds</c> [[base ft, cover]], <c>precip</c>, <c>turbulence</c> {channel: 0–1}).
/// </summary>
public sealed class StrataFeed
{
    private readonly SettingsStore store;
    private readonly HttpClient http;

    public StrataFeed(SettingsStore store, HttpClient http)
    {
        this.store = store;
        this.http = http;
    }

    /// <summary>The frame at the place; null when the feed has none or cannot be reached.</summary>
    public async Task<WeatherFrame?> FrameAtAsync(double lat, double lon)
    {
        var inv = CultureInfo.InvariantCulture;
        try
        {
            using var response = await http.GetAsync($"https://{store.Current.BackendHost}/strata?lat={lat.ToString("0.###", inv)}&lon={lon.ToString("0.###", inv)}").ConfigureAwait(false);
            if (!response.IsSuccessStatusCode) return null;
            return Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or System.Text.Json.JsonException or InvalidOperationException)
        {
            return null;
        }
    }

    internal static WeatherFrame? Parse(string json)
    {
        if (JsonNode.Parse(json) is not JsonObject o) return null;
        double D(JsonNode? n, double fallback = 0) => n is null ? fallback : (double)n;
        var wind = o["wind"]?.AsArray();
        var clouds = (o["clouds"]?.AsArray() ?? new JsonArray()).OfType<JsonArray>()
            .Select(l => new CloudLayer(D(l[0]), Math.Max(0, Math.Min(1, D(l[1]))))).ToList();
        var turbulence = (o["turbulence"]?.AsObject() ?? new JsonObject())
            .ToDictionary(p => p.Key, p => Math.Max(0, Math.Min(1, D(p.Value))));
        return new WeatherFrame(D(wind?[0]), D(wind?[1]), D(o["visibility"], 9999), D(o["qnh"], 1013.25),
            D(o["temp"], 15), D(o["dew"], 5), clouds, (string?)o["precip"] ?? "", turbulence);
    }
}
