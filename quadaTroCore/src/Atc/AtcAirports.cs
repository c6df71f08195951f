using quadaTro.Core.Apron;

namespace quadaTro.Core.Atc;

/// <summary>The airports ATC has loaded, by ICAO code.</summary>
public static class AtcAirports
{
    private static readonly object gate = new();
    private static readonly Dictionary<string, AtcAirport> loaded = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Raised with the code after an airport was loaded.</summary>
    public static event Action<string>? Changed;

    public static AtcAirport? Get(string? icao)
    {
        if (string.IsNullOrEmpty(icao)) return null;
        lock (gate) return loaded.TryGetValue(icao!, out var a) ? a : null;
    }

    public static void Put(AtcAirport airport)
    {
        lock (gate) loaded[airport.Icao] = airport;
        Changed?.Invoke(airport.Icao);
    }

    /// <summary>The loaded airport whose reference point is nearest, within <paramref name="maxMeters"/>; null when none is.</summary>
    public static AtcAirport? Nearest(double latitude, double longitude, double maxMeters)
    {
        lock (gate)
            return loaded.Values
                .Select(a => (a, d: ApronGeo.Meters(latitude, longitude, a.Latitude, a.Longitude)))
                .Where(x => x.d <= maxMeters).OrderBy(x => x.d).Select(x => x.a).FirstOrDefault();
    }
}
