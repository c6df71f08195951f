using System.Text.Json;
using quadaTro.Core.Data;
using Serilog;
using quadaTro.Core.Settings;

namespace quadaTro.Core.Nav;

/// <summary>
/// The navigation data read from navdata/airports.json in the data folder (an array of
/// <see cref="NavAirport"/>, as the resource download installs it). Read once, on first use.
/// </summary>
public sealed class NavData : INavData
{
    private static readonly ILogger log = Log.ForContext<NavData>();
    private readonly string path;
    private readonly object gate = new();
    private IReadOnlyList<NavAirport>? airports;
    private Dictionary<string, NavAirport> byIcao = new(StringComparer.OrdinalIgnoreCase);

    public NavData() : this(Path.Combine(AppData.Directory, "navdata", "airports.json")) { }

    public NavData(string path) => this.path = path;

    /// <summary>
    /// False when the file is missing, unreadable or holds no airports.
    /// </summary>
    public bool IsAvailable => Airports.Count > 0;

    public IReadOnlyList<NavAirport> Airports
    {
        get
        {
            // The lock makes concurrent first uses load only once, and every later read still
            // takes it.
            lock (gate) return airports ??= Load();
        }
    }

    public NavAirport? Airport(string icao)
    {
        // Reading Airports fills byIcao before the lookup.
        _ = Airports;
        return byIcao.TryGetValue((icao ?? "").Trim(), out var airport) ? airport : null;
    }

    private IReadOnlyList<NavAirport> Load()
    {
        List<NavAirport> list = [];
        try
        {
            if (File.Exists(path))
                list = JsonSerializer.Deserialize<List<NavAirport>>(File.ReadAllText(path), SettingsJson.Options) ?? [];
        }
        catch (Exception e) when (e is IOException or JsonException or UnauthorizedAccessException)
        {
            log.Warning(e, "Navigation data {Path} unreadable", path);
        }
        // Records with a blank code are dropped. Codes are trimmed and upper-cased so that lookups
        // match.
        list = [.. list.Where(a => !string.IsNullOrWhiteSpace(a.Icao))];
        foreach (var a in list)
        {
            a.Icao = a.Icao.Trim().ToUpperInvariant();
            a.Iata ??= "";
            a.Name ??= "";
            a.City ??= "";
            a.Country ??= "";
            // Null lists become empty, so callers need not check for null.
            a.Runways ??= [];
            a.Procedures ??= [];
            a.Frequencies ??= [];
            a.Parking ??= [];
            a.Paths ??= [];
        }
        // For repeated codes the first record wins in lookups, while Airports keeps them all.
        byIcao = list.GroupBy(a => a.Icao).ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
        return list;
    }
}
