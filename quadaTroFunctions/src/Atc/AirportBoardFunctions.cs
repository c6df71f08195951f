using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using quadaTro.Core.Nav;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using Serilog;

namespace quadaTro.Functions.Atc;

/// <summary>
/// The departures and arrivals board of an airport: its schedule from the back end
/// (https://{BackendHost}/board/{ICAO}), with the places named from the navigation data and the
/// clock taken from the simulator while connected.
/// </summary>
public sealed class AirportBoardFunctions
{
    private static readonly ILogger log = Log.ForContext<AirportBoardFunctions>();
    private static readonly JsonSerializerOptions Json = new() { PropertyNameCaseInsensitive = true, Converters = { new JsonStringEnumConverter() } };
    private readonly SettingsStore settings;
    private readonly INavData nav;
    private readonly ISimHost host;
    private readonly HttpClient http;
    private readonly ISimVar localTime;

    public AirportBoardFunctions(SettingsStore settings, INavData nav, ISimHost host, HttpClient http)
    {
        this.settings = settings;
        this.nav = nav;
        this.host = host;
        this.http = http;
        localTime = host.Var("S:LOCAL TIME|seconds");
    }

    public async Task<AirportBoardData> LoadAsync(string airport, bool arrivals)
    {
        var icao = (airport ?? "").Trim().ToUpperInvariant();
        var simClock = host.State == SimConnectionState.Connected && localTime.HasValue;
        // The simulator's local time is reduced modulo 86400, so a value past midnight still falls
        // within one day. Without it, the machine's own clock is used.
        var seconds = simClock ? (int)localTime.Value % 86400 : (int)DateTime.Now.TimeOfDay.TotalSeconds;
        var place = icao.Length == 4 ? nav.Airport(icao) : null;
        AirportBoardData Board(AirportBoardProblem problem, IReadOnlyList<AirportBoardFlight> flights) => new()
        {
            Icao = icao,
            AirportName = place?.Name ?? "",
            AirportCity = place?.City ?? "",
            Arrivals = arrivals,
            Problem = problem,
            LocalSeconds = seconds,
            SimClock = simClock,
            Flights = flights,
        };
        // `&&` binds tighter than `||`. A code that is not four letters is always refused. One the
        // navigation data does not know is refused only while that data is available; without it,
        // any four-letter code goes to the back end.
        if (icao.Length != 4 || nav.IsAvailable && place == null) return Board(AirportBoardProblem.NoAirport, []);
        try
        {
            var url = new Uri("https://" + settings.Current.BackendHost + "/board/" + Uri.EscapeDataString(icao) + "?arrivals=" + (arrivals ? "1" : "0"));
            using var response = await http.GetAsync(url).ConfigureAwait(false);
            // A 404 shows as Missing, a board that does not exist. Every other failure shows as
            // Load.
            if (response.StatusCode == HttpStatusCode.NotFound) return Board(AirportBoardProblem.Missing, []);
            if (!response.IsSuccessStatusCode) return Board(AirportBoardProblem.Load, []);
            var flights = JsonSerializer.Deserialize<List<AirportBoardFlight>>(await response.Content.ReadAsStringAsync().ConfigureAwait(false), Json) ?? [];
            foreach (var f in flights)
                if (f.PeerName.Length == 0 && f.PeerCity.Length == 0 && nav.Airport(f.PeerIcao) is { } peer)
                {
                    f.PeerName = peer.Name;
                    f.PeerCity = peer.City;
                }
            // An empty list also counts as Missing. The sort key starts the board an hour back and
            // wraps across midnight. At 10:00 (36000), a 09:30 flight keys 1800, 10:30 keys 5400,
            // and 08:00 keys 82800, so it goes last.
            return Board(flights.Count == 0 ? AirportBoardProblem.Missing : AirportBoardProblem.None,
                [.. flights.OrderBy(f => (f.ScheduledLocalSeconds - seconds + 86400 + 3600) % 86400)]);
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or JsonException or UriFormatException)
        {
            log.Warning(e, "Board of {Icao} unavailable", icao);
            return Board(AirportBoardProblem.Load, []);
        }
    }
}
