using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using quadaTro.Core.Airport;
using quadaTro.Core.Backend;
using quadaTro.Core.Data;
using quadaTro.Core.I18n;
using quadaTro.Core.Nav;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Core.Weather;
using Serilog;
using License = quadaTro.Core.Auth.License;

namespace quadaTro.Functions.Airport;

/// <summary>
/// Airports for the pages: the plan's departure and arrival, suggestions and details from the
/// navigation data, the METAR, and charts from the offline chart folder or, with MyBrief, online
/// from the back end (https://{BackendHost}/charts/…, /metar/…).
/// </summary>
public sealed class AirportFunctions
{
    private static readonly ILogger log = Log.ForContext<AirportFunctions>();
    private static readonly string[] ImageExtensions = [".png", ".jpg", ".jpeg"];
    private static readonly string[] Categories = ["ARR", "APP", "APT", "TAXI", "GND", "DEP", "REF"];
    private readonly INavData nav;
    private readonly SettingsStore store;
    private readonly HttpClient http;

    public AirportFunctions(INavData nav, SettingsStore store, HttpClient http)
    {
        this.nav = nav;
        this.store = store;
        this.http = http;
    }

    /// <summary>The ICAO code of the plan's departure; empty without one.</summary>
    public string Departure => FlightPlan.IcaoOf(SimBrief.Current?.Origin);

    public string Arrival => FlightPlan.IcaoOf(SimBrief.Current?.Arrival);

    /// <summary>Where offline charts are looked for: the chosen folder, else data/charts.</summary>
    public string ChartFolder => store.Current.OfflineChartDirectory is { Length: > 0 } dir ? dir : Path.Combine(AppData.Directory, "charts");

    /// <summary>Reads the navigation data ahead of the first search.</summary>
    public Task WarmUpAsync() => Task.Run(() => _ = nav.Airports);

    /// <summary>
    /// Airports matching what was typed: ICAO codes starting with it, then an IATA code equal to it,
    /// then names and cities containing it. With <paramref name="planFirst"/> the plan's departure
    /// and arrival that match (all of them for empty input) lead, tagged DEP and ARR.
    /// </summary>
    public IReadOnlyList<AirportSuggestion> Suggest(string? input, int max = 20, bool planFirst = true)
    {
        var query = (input ?? "").Trim().ToUpperInvariant();
        var result = new List<AirportSuggestion>();
        var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        void Add(NavAirport? a, string tag)
        {
            if (a != null && result.Count < max && seen.Add(a.Icao)) result.Add(new AirportSuggestion(a.Icao, tag, a.Name));
        }
        if (planFirst)
            foreach (var (code, tag) in new[] { (Departure, "DEP"), (Arrival, "ARR") })
                if (code.Length > 0 && code.StartsWith(query, StringComparison.Ordinal))
                    Add(nav.Airport(code) ?? new NavAirport { Icao = code }, tag);
        if (query.Length == 0) return result;
        var airports = nav.Airports;
        foreach (var a in airports.Where(a => a.Icao.StartsWith(query, StringComparison.Ordinal)).OrderBy(a => a.Icao, StringComparer.Ordinal)) Add(a, a.Iata);
        foreach (var a in airports.Where(a => a.Iata.Equals(query, StringComparison.OrdinalIgnoreCase))) Add(a, a.Iata);
        if (query.Length >= 3)
            foreach (var a in airports.Where(a => a.Name.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0
                                                 || a.City.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0))
                Add(a, a.Iata);
        return result;
    }

    /// <summary>The airport's name in the interface language where the string table has one ("airport.name.ICAO").</summary>
    public string DisplayName(string icao, string name)
    {
        var key = "airport.name." + (icao ?? "").ToUpperInvariant();
        return Tr.Has(key) ? Tr.T(key) : name;
    }

    /// <summary>The airport's details; fails with "navdata" when no navigation data is installed, "not_found" when it lacks the code.</summary>
    public Task<BackendResult<AirportDetails>> LoadAsync(string icao) => Task.Run(() =>
    {
        if (!nav.IsAvailable) return BackendResult<AirportDetails>.Fail("navdata");
        var airport = nav.Airport(icao);
        return airport == null ? BackendResult<AirportDetails>.Fail("not_found") : BackendResult<AirportDetails>.Ok(new AirportDetails(airport));
    });

    /// <summary>The current METAR of an airport, decoded.</summary>
    public async Task<BackendResult<MetarReport>> WeatherAsync(string icao)
    {
        var code = (icao ?? "").Trim().ToUpperInvariant();
        try
        {
            using var response = await http.GetAsync(Url("metar/" + Uri.EscapeDataString(code))).ConfigureAwait(false);
            var text = (await response.Content.ReadAsStringAsync().ConfigureAwait(false)).Trim();
            if (!response.IsSuccessStatusCode || text.Length == 0) return BackendResult<MetarReport>.Fail("not_found");
            return BackendResult<MetarReport>.Ok(MetarDecoder.Decode(text, store.Current.BackendHost));
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or UriFormatException)
        {
            log.Warning(e, "METAR for {Icao} unavailable", code);
            return BackendResult<MetarReport>.Fail("network");
        }
    }

    /// <summary>The airport's charts from the chosen chart source.</summary>
    public async Task<(ChartListStatus Status, IReadOnlyList<AirportChart> Charts)> ChartsAsync(string icao)
    {
        var code = (icao ?? "").Trim().ToUpperInvariant();
        if (store.Current.ChartSource == ChartSource.Offline) return await Task.Run(() => OfflineCharts(code)).ConfigureAwait(false);
        if (!License.Current.MyBriefActive) return (ChartListStatus.NoKey, []);
        try
        {
            using var response = await http.GetAsync(Url("charts/" + Uri.EscapeDataString(code))).ConfigureAwait(false);
            var status = Status(response.StatusCode);
            if (status != ChartListStatus.Ok) return (status, []);
            var charts = JsonSerializer.Deserialize<List<AirportChart>>(await response.Content.ReadAsStringAsync().ConfigureAwait(false),
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true }) ?? [];
            return (charts.Count > 0 ? ChartListStatus.Ok : ChartListStatus.NotFound, charts);
        }
        catch (JsonException) { return (ChartListStatus.Error, []); }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or UriFormatException)
        {
            log.Warning(e, "Charts for {Icao} unavailable", code);
            return (ChartListStatus.Offline, []);
        }
    }

    /// <summary>The picture of a chart (<see cref="AirportChart.ImageDay"/> or <see cref="AirportChart.ImageNight"/>).</summary>
    public async Task<(byte[]? Bytes, ChartListStatus Status)> ChartImageAsync(string icao, string image)
    {
        if (string.IsNullOrEmpty(image)) return (null, ChartListStatus.NotFound);
        if (store.Current.ChartSource == ChartSource.Offline)
            return await Task.Run(() =>
            {
                // Offline images are files of the airport's folder; nothing outside it is read.
                var folder = Path.GetFullPath(Path.Combine(ChartFolder, (icao ?? "").ToUpperInvariant()));
                var path = Path.GetFullPath(Path.Combine(folder, image));
                if (!path.StartsWith(folder + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase) || !File.Exists(path))
                    return ((byte[]?)null, ChartListStatus.NotFound);
                try { return (File.ReadAllBytes(path), ChartListStatus.Ok); }
                catch (IOException) { return (null, ChartListStatus.Error); }
            }).ConfigureAwait(false);
        if (!License.Current.MyBriefActive) return (null, ChartListStatus.NoKey);
        try
        {
            using var response = await http.GetAsync(Url("charts/" + Uri.EscapeDataString((icao ?? "").ToUpperInvariant()) + "/" + Uri.EscapeDataString(image))).ConfigureAwait(false);
            var status = Status(response.StatusCode);
            return status == ChartListStatus.Ok ? (await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false), status) : (null, status);
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or UriFormatException)
        {
            return (null, ChartListStatus.Offline);
        }
    }

    private Uri Url(string path) => new("https://" + store.Current.BackendHost + "/" + path);

    private static ChartListStatus Status(HttpStatusCode code) => code switch
    {
        HttpStatusCode.OK => ChartListStatus.Ok,
        HttpStatusCode.NotFound => ChartListStatus.NotFound,
        (HttpStatusCode)429 => ChartListStatus.Limit,
        HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden => ChartListStatus.NoKey,
        _ => ChartListStatus.Offline,
    };

    /// <summary>
    /// The offline charts of an airport: the pictures in ChartFolder/ICAO, named
    /// "CATEGORY title.png" (a category the tabs know, else REF); "name.night.png" is the night
    /// picture of "name.png", and "name.geo.json" places it (north, south, west, east, left, top,
    /// right, bottom).
    /// </summary>
    private (ChartListStatus, IReadOnlyList<AirportChart>) OfflineCharts(string icao)
    {
        if (!Directory.Exists(ChartFolder)) return (ChartListStatus.NoPackage, []);
        var folder = Path.Combine(ChartFolder, icao);
        if (icao.Length == 0 || !Directory.Exists(folder)) return (ChartListStatus.NotFound, []);
        try
        {
            var files = Directory.GetFiles(folder).Where(f => ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).ToList();
            var charts = new List<AirportChart>();
            foreach (var file in files.Where(f => !Path.GetFileNameWithoutExtension(f).EndsWith(".night", StringComparison.OrdinalIgnoreCase))
                         .OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                var night = files.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name + ".night", StringComparison.OrdinalIgnoreCase));
                var first = name.Split([' ', '_'], 2);
                var category = Categories.FirstOrDefault(c => c.Equals(first[0], StringComparison.OrdinalIgnoreCase));
                var title = category != null && first.Length > 1 ? first[1].Trim() : name;
                var size = ImageSize(file);
                charts.Add(new AirportChart
                {
                    Id = Path.GetFileName(file),
                    Title = title,
                    Category = category ?? "REF",
                    Runways = [.. Regex.Matches(title, @"\b(?:RWY|RW)\s*(\d{2}[LRC]?)", RegexOptions.IgnoreCase).Cast<Match>().Select(m => m.Groups[1].Value.ToUpperInvariant()).Distinct()],
                    ImageDay = Path.GetFileName(file),
                    ImageNight = night != null ? Path.GetFileName(night) : "",
                    Width = size.Width,
                    Height = size.Height,
                    Planview = Planview(Path.Combine(folder, name + ".geo.json")),
                });
            }
            return (charts.Count > 0 ? ChartListStatus.Ok : ChartListStatus.NotFound, charts);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            log.Warning(e, "Offline charts of {Icao} unreadable", icao);
            return (ChartListStatus.Error, []);
        }
    }

    private static Size ImageSize(string file)
    {
        try
        {
            using var stream = File.OpenRead(file);
            using var image = Image.FromStream(stream, false, false);
            return image.Size;
        }
        catch (Exception e) when (e is IOException or ArgumentException or OutOfMemoryException)
        {
            return Size.Empty;
        }
    }

    private static ChartPlanview? Planview(string path)
    {
        try
        {
            return File.Exists(path)
                ? JsonSerializer.Deserialize<ChartPlanview>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true })
                : null;
        }
        catch (Exception e) when (e is IOException or JsonException)
        {
            return null;
        }
    }
}
