// Stand-in for the program's own back end where it serves flight data, which cannot be had. It
// answers from the files placed in its folder (AppData/quadaTro/backend/flightdata), each in the
// form its client reads:
//   GET /metar/ICAO                 metar/ICAO.txt, the METAR as text (Functions.Airport.AirportFunctions)
//   GET /charts/ICAO                charts/ICAO.json, a JSON array of charts (Core.Airport.AirportChart)
//   GET /charts/ICAO/IMAGE          charts/ICAO/IMAGE, a chart's picture as its ImageDay/ImageNight name it
//   GET /board/ICAO?arrivals=1|0    board/ICAO-arrivals.json or board/ICAO-departures.json, a JSON
//                                   array of flights (Functions.Atc.AirportBoardFlight)
//   GET /mybrief/plan, /plan/summary   mybrief/plan.json, the plan MyBrief holds (Core.Plan.FlightPlan)
// MyBrief (Core.Plan.MyBriefLink) keeps the flight last posted to /mybrief/flight and, without a placed
// plan, holds it as a plan with the flight's fields; the summary is {"summary":"CALLSIGN ORIG → DEST"}.
// A path with no file is answered 404 Not Found (for MyBrief: no plan), live traffic (/live/…, a
// multiplayer server) too.
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;

namespace quadaTro.Backend;

public sealed class FlightDataServerStandIn(string folder) : HttpMessageHandler
{
    private static readonly JsonNodeOptions AnyCase = new() { PropertyNameCaseInsensitive = true };
    /// <summary>The plan made of the flight last pushed to MyBrief, as JSON; null before one.</summary>
    private string? pushed;

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var uri = request.RequestUri!;
        var parts = uri.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
        if (request.Method == HttpMethod.Post && parts is ["mybrief", "flight"])
        {
            pushed = PlanOf(await request.Content!.ReadAsStringAsync().ConfigureAwait(false));
            return Answer(request, HttpStatusCode.OK, "{\"ok\":true}", "application/json");
        }
        if (parts is ["mybrief", "plan"] or ["mybrief", "plan", "summary"])
        {
            var file = Placed("mybrief", "plan.json");
            var plan = file != null ? File.ReadAllText(file) : pushed;
            if (plan == null) return NotFound(request);
            return Answer(request, HttpStatusCode.OK, parts.Length == 2 ? plan : SummaryOf(plan), "application/json");
        }
        var arrivals = uri.Query.TrimStart('?').Split('&').Contains("arrivals=1");
        var placed = parts switch
        {
            ["metar", var icao] => Placed("metar", icao + ".txt"),
            ["charts", var icao] => Placed("charts", icao + ".json"),
            ["charts", var icao, var image] => Placed("charts", icao, image),
            ["board", var icao] => Placed("board", icao + (arrivals ? "-arrivals.json" : "-departures.json")),
            _ => null,
        };
        if (placed == null) return NotFound(request);
        return new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = request, Content = new ByteArrayContent(File.ReadAllBytes(placed)) };
    }

    /// <summary>The placed file at these names under the folder; null when one is not a plain file name or no file is there.</summary>
    private string? Placed(params string[] names)
    {
        if (!names.All(ServerFiles.Plain)) return null;
        var file = Path.Combine([folder, .. names]);
        return File.Exists(file) ? file : null;
    }

    /// <summary>A plan with the fields of a pushed flight (MyBriefLink.Request), as JSON.</summary>
    private static string PlanOf(string flight)
    {
        var request = JsonNode.Parse(flight, AnyCase)!;
        string Text(string name) => (string?)request[name] ?? "";
        var cruise = (int?)request["CruiseFeet"] ?? 0;
        return new JsonObject
        {
            ["Airline"] = Text("Airline"),
            ["FlightNumber"] = Text("FlightNumber"),
            ["Callsign"] = Text("Callsign"),
            ["AircraftType"] = Text("Aircraft"),
            ["Origin"] = Text("Origin"),
            ["Arrival"] = Text("Destination"),
            ["InitialAltitude"] = cruise > 0 ? cruise.ToString(CultureInfo.InvariantCulture) : "",
        }.ToJsonString();
    }

    /// <summary>The summary of a plan, "CALLSIGN ORIG → DEST", as MyBrief's summary answer.</summary>
    private static string SummaryOf(string plan)
    {
        var p = JsonNode.Parse(plan, AnyCase)!;
        return new JsonObject { ["summary"] = $"{(string?)p["Callsign"]} {(string?)p["Origin"]} → {(string?)p["Arrival"]}" }.ToJsonString();
    }

    private static HttpResponseMessage NotFound(HttpRequestMessage request) =>
        Answer(request, HttpStatusCode.NotFound, "{\"ok\":false,\"reason\":\"not_found\"}", "application/json");

    private static HttpResponseMessage Answer(HttpRequestMessage request, HttpStatusCode status, string body, string type) =>
        new(status) { RequestMessage = request, Content = new StringContent(body, Encoding.UTF8, type) };
}
