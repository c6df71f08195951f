using System.Text.Json;
using quadaTro.Core.Pa;

namespace quadaTro.Functions.Pa;

/// <summary>
/// Airport and city names as announcements say them, per voice language, from texts/airports.json in
/// the PA folder ({"ZBAA": {"zh-CN": {"name": "…", "city": "…"}}}); null where the table has none.
/// </summary>
public sealed class PaTexts
{
    private Dictionary<string, Dictionary<string, Dictionary<string, string>>>? table;
    private string? loadedFrom;

    private string? Lookup(string? icao, string? language, string field)
    {
        if (string.IsNullOrEmpty(icao) || string.IsNullOrEmpty(language)) return null;
        var file = Path.Combine(PaPaths.Root, "texts", "airports.json");
        // Loaded again only when the path changes. A missing or broken file is kept as an empty
        // table and not retried until the path changes.
        if (table == null || loadedFrom != file)
        {
            loadedFrom = file;
            try
            {
                table = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(File.ReadAllText(file))
                    : null;
            }
            catch (Exception e) when (e is IOException or JsonException) { table = null; }
            // Rebuilt so that ICAO codes match ignoring case.
            table = table == null ? new(StringComparer.OrdinalIgnoreCase) : new(table, StringComparer.OrdinalIgnoreCase);
        }
        if (!table.TryGetValue(icao!, out var byLanguage)) return null;
        // Tries the exact language first, then the first entry in file order that starts with the
        // primary subtag. So "zh-TW" falls back to "zh-CN" when only that one exists.
        var entry = byLanguage.FirstOrDefault(l => string.Equals(l.Key, language, StringComparison.OrdinalIgnoreCase)).Value
            ?? byLanguage.FirstOrDefault(l => l.Key.StartsWith(language!.Split('-')[0], StringComparison.OrdinalIgnoreCase)).Value;
        return entry != null && entry.TryGetValue(field, out var text) ? text : null;
    }

    public string? AirportName(string? icao, string? language) => Lookup(icao, language, "name");

    public string? CityName(string? icao, string? language) => Lookup(icao, language, "city");
}
