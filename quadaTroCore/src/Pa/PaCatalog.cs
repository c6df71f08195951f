using quadaTro.Core.Flight;
using quadaTro.Core.I18n;

namespace quadaTro.Core.Pa;

/// <summary>
/// The announcements on offer: the standard set with the moment each is played, the airlines that
/// have their own, the standard voice's languages and the background music.
/// </summary>
public sealed class PaCatalog
{
    /// <summary>The standard announcements in the order of a flight, with the phase that starts them (null: by hand).</summary>
    public static readonly IReadOnlyList<(string Name, FlightPhase? Phase)> Standard =
    [
        ("Boarding Start", null),
        ("Boarding Welcome", null),
        ("Boarding End", null),
        ("Safety Demonstration", FlightPhase.TaxiOut),
        ("Before Takeoff", FlightPhase.Takeoff),
        ("After Takeoff", FlightPhase.Climb),
        ("Cruise", FlightPhase.Cruise),
        ("Top of Descent", FlightPhase.Descent),
        ("Approach", FlightPhase.Approach),
        ("After Landing", FlightPhase.TaxiIn),
        ("Arrival", FlightPhase.Parked),
    ];

    public List<PaAirline> Airlines { get; } = [];

    /// <summary>Voice languages of the standard voice.</summary>
    public List<string> Languages { get; } = [];

    /// <summary>Music tracks found in the bgm folder, by file name.</summary>
    public static List<string> BgmNames
    {
        get
        {
            try
            {
                return Directory.Exists(PaPaths.Bgm)
                    ? Directory.GetFiles(PaPaths.Bgm).Where(f => PaPaths.Playable.Contains(Path.GetExtension(f).ToLowerInvariant()))
                        .Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.OrdinalIgnoreCase).ToList()
                    : [];
            }
            catch (IOException) { return []; }
        }
    }

    public PaAirline? FindAirline(string? key) => Airlines.FirstOrDefault(a => string.Equals(a.Key, key, StringComparison.OrdinalIgnoreCase));

    /// <summary>When an announcement plays, in a language; null for one the program does not know.</summary>
    public string? ConditionOf(string? name, AppLanguage language)
    {
        var key = "pa.condition." + (name ?? "").Replace(" ", "");
        var text = Tr.T(key, language);
        return text == key ? null : text;
    }

    /// <summary>A new airline with the standard announcements, all on.</summary>
    public static PaAirline NewAirline(string key) => new()
    {
        Key = key,
        Broadcasts = Standard.Select(s => new PaBroadcast { Name = s.Name }).ToList(),
    };

    /// <summary>
    /// The announcements a phase change plays, in flight order: those of every phase passed on the
    /// way forward, up to the new one. Going back plays nothing.
    /// </summary>
    public static IEnumerable<string> ForPhaseChange(int from, int to)
        => Standard.Where(s => s.Phase is { } p && (int)p > from && (int)p <= to).Select(s => s.Name);
}
