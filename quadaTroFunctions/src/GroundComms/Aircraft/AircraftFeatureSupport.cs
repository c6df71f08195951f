using System.Text.Json.Nodes;
using quadaTro.Core.Settings;

namespace quadaTro.Functions.GroundComms.Aircraft;

public enum FeatureLevel
{
    NotSupported,
    Partial,
    Supported,
}

/// <summary>One feature of ground comms on the loaded aircraft: how well the profile supports it and the text explaining it.</summary>
public sealed class FeatureRow
{
    public string Id { get; init; } = "";
    public FeatureLevel Level { get; init; }
    /// <summary>The string table key of the explanation; its arguments may be keys themselves ("key:…").</summary>
    public string DetailKey { get; init; } = "";
    public List<KeyValuePair<string, string>> Args { get; init; } = [];
    /// <summary>Set when the feature is switched off in the settings: what switching it on would change.</summary>
    public string? OffHintKey { get; init; }
}

/// <summary>What an aircraft profile says ground comms can do on that aircraft.</summary>
public static class AircraftFeatureSupport
{
    /// <summary>The features, with the setting that switches each on.</summary>
    private static readonly (string Id, Func<UserSettings, bool> On)[] Features =
    [
        ("audioControl", s => s.C2gRealisticAudioControl),
        ("gpu", s => s.C2gAutoDisconnectGpu),
        ("arrivalServices", s => s.C2gAutoArrivalGroundServices),
        ("callAlerts", s => s.C2gGroundCallAlerts),
    ];

    /// <summary>An engine start order as text: [[1,2],[3,4]] gives "1+2 → 3+4".</summary>
    public static string Describe(JsonArray order)
        => string.Join(" → ", order.OfType<JsonArray>().Select(step => string.Join("+", step.Select(e => e?.ToString()))));

    /// <summary>
    /// The features for a profile: its "features" object names each one's level ("supported",
    /// "partial", else not supported); the seat row follows the chosen seat.
    /// </summary>
    public static IEnumerable<FeatureRow> Describe(GroundProfile? profile, UserSettings settings)
    {
        var declared = profile?.Property("features") as JsonObject;
        foreach (var (id, on) in Features)
        {
            var level = declared?[id]?.ToString() switch
            {
                "supported" => FeatureLevel.Supported,
                "partial" => FeatureLevel.Partial,
                _ => FeatureLevel.NotSupported,
            };
            yield return new FeatureRow
            {
                Id = id,
                Level = level,
                DetailKey = "c2g.feature." + id + ".detail",
                Args = [new("aircraft", profile?.Name ?? "key:c2g.overrides.noAircraft")],
                OffHintKey = level != FeatureLevel.NotSupported && !on(settings) ? "c2g.feature.offHint" : null,
            };
        }
        yield return new FeatureRow
        {
            Id = "seat",
            Level = FeatureLevel.Supported,
            DetailKey = "c2g.feature.seat.detail",
            Args = [new("seat", settings.C2gSeat == C2gCockpitSeat.Captain ? "key:c2g.settings.seatCaptain" : "key:c2g.settings.seatFirstOfficer")],
        };
    }
}

/// <summary>Reads a profile's yes/no property, which may be given as true/false, 1/0 or "yes"/"no".</summary>
public static class ProfileFlag
{
    public static bool Read(JsonNode? value, bool fallback)
    {
        if (value is not JsonValue v) return fallback;
        if (v.TryGetValue<bool>(out var b)) return b;
        if (v.TryGetValue<double>(out var n)) return n != 0;
        return v.TryGetValue<string>(out var s)
            ? s.Trim().ToLowerInvariant() switch { "true" or "yes" or "1" or "on" => true, "false" or "no" or "0" or "off" => false, _ => fallback }
            : fallback;
    }
}
