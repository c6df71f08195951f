using System.Text.Json;
using Serilog;
using quadaTro.Core.Settings;

namespace quadaTro.Core.Data;

/// <summary>
/// The airline directory read from airlines.json in the data folder (an array of airline
/// records, as the resource download puts it there); empty while the file is missing.
/// </summary>
public sealed class AirlineDirectory : IAirlineDirectory
{
    private static readonly ILogger log = Log.ForContext<AirlineDirectory>();
    private readonly string path;
    private IReadOnlyList<AirlineRecord>? all;
    private Dictionary<string, AirlineRecord> byIcao = new(StringComparer.OrdinalIgnoreCase);

    public AirlineDirectory() : this(Path.Combine(AppData.Directory, "airlines.json")) { }

    public AirlineDirectory(string path) => this.path = path;

    /// <summary>
    /// Loaded once, on first use. A missing file gives an empty list and logs no warning.
    /// </summary>
    public IReadOnlyList<AirlineRecord> All => all ??= Load();

    public AirlineRecord? Find(string? icao)
    {
        // Reading All fills byIcao before the lookup.
        _ = All;
        // The code is trimmed and matched without regard to case; null finds nothing.
        return byIcao.TryGetValue((icao ?? "").Trim(), out var record) ? record : null;
    }

    private IReadOnlyList<AirlineRecord> Load()
    {
        List<AirlineRecord> list = [];
        try
        {
            if (File.Exists(path))
                list = JsonSerializer.Deserialize<List<AirlineRecord>>(File.ReadAllText(path), SettingsJson.Options) ?? [];
        }
        catch (Exception e) when (e is IOException or JsonException or UnauthorizedAccessException)
        {
            log.Warning(e, "Airline directory {Path} unreadable", path);
        }
        list = [.. list.Where(a => a.Icao.Length > 0)];
        foreach (var a in list)
        {
            a.Icao = a.Icao.ToUpperInvariant();
            a.Iata ??= "";
            a.Callsign ??= "";
            a.Country ??= "";
            // Copied into a case-insensitive dictionary, so name keys ignore case; null becomes
            // empty.
            a.Names = new Dictionary<string, string>(a.Names ?? [], StringComparer.OrdinalIgnoreCase);
        }
        // For repeated codes the first record wins here, while All still lists each one.
        byIcao = list.GroupBy(a => a.Icao).ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
        return list;
    }
}
