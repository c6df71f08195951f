// Small working stand-in for the weather feed, whose world weather cannot be had. The feed client
// (Functions.Weather.Strata.Frame.StrataFeed) asks https://{BackendHost}/strata?lat=…&lon=…
// through an HttpClient over this handler. The frames are placed in its folder as strata.json, a
// JSON array of frames, each as the feed answers one with its place beside it ("lat", "lon"); the
// request is answered with the frame nearest the place asked for. With no frame placed there is
// none (503), so the weather module injects nothing and reports "no-data".
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;

namespace quadaTro.Backend;

public sealed class WeatherFeedStandIn(string folder) : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        double lat = 0, lon = 0;
        foreach (var pair in (request.RequestUri?.Query ?? "").TrimStart('?').Split('&'))
        {
            if (pair.StartsWith("lat=", StringComparison.Ordinal)) lat = double.Parse(pair.Substring(4), CultureInfo.InvariantCulture);
            if (pair.StartsWith("lon=", StringComparison.Ordinal)) lon = double.Parse(pair.Substring(4), CultureInfo.InvariantCulture);
        }
        var file = Path.Combine(folder, "strata.json");
        var nearest = (File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) as JsonArray : null)?.OfType<JsonObject>()
            .OrderBy(f => Angle(lat, lon, (double)f["lat"]!, (double)f["lon"]!)).FirstOrDefault();
        return Task.FromResult(nearest != null
            ? new HttpResponseMessage(HttpStatusCode.OK)
            {
                RequestMessage = request,
                Content = new StringContent(nearest.ToJsonString(), Encoding.UTF8, "application/json"),
            }
            : new HttpResponseMessage(HttpStatusCode.ServiceUnavailable) { RequestMessage = request });
    }

    /// <summary>The angle between two places seen from the earth's centre (haversine), in radians.</summary>
    private static double Angle(double lat1, double lon1, double lat2, double lon2)
    {
        const double rad = Math.PI / 180;
        var h = Math.Pow(Math.Sin((lat2 - lat1) * rad / 2), 2)
            + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Pow(Math.Sin((lon2 - lon1) * rad / 2), 2);
        return 2 * Math.Asin(Math.Sqrt(Math.Min(1, h)));
    }
}
