using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using quadaTro.Core.Apron;
using quadaTro.Core.Data;
using quadaTro.Functions.Apron.Engine;

namespace quadaTro.Functions.Apron.Profiles;

/// <summary>
/// The apron's profiles as JSON files under <c>apron/</c> in the application-data folder:
/// <c>aircraft/{TYPE}.json</c>, <c>airports/{ICAO}.json</c>, the stand maps the apron loaded in
/// <c>maps/{ICAO}.json</c>, the types it saw in <c>seen.json</c> and the jetway model corrections
/// in <c>rotundas.json</c>. The live preview goes to the apron module, when there is one.
/// </summary>
public sealed class ApronProfiles : IApronProfiles
{
    /// <summary>
    /// Type ids are 2–6 and airport ids 3–8 letters or digits, matched after Key has upper-cased
    /// and trimmed them.
    /// </summary>
    private static readonly Regex TypeId = new("^[A-Z0-9]{2,6}$"), AirportId = new("^[A-Z0-9]{3,8}$");

    /// <summary>
    /// Reading ignores property-name case; null properties are left out when writing.
    /// </summary>
    internal static readonly JsonSerializerOptions Json = new()
    {
        WriteIndented = true,
        PropertyNameCaseInsensitive = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    };

    private static readonly string[] SettingKeys =
    [
        "ApronBubbleMode", "ApronMaxAircraft", "ApronMaxVehicles", "ApronVehiclesPerAircraft", "ApronPatrolAuto",
        "ApronPatrolCount", "ApronServiceRadius", "ApronCarsRadius", "ApronSpawnDistance", "ApronPreload",
        "ApronHideSimVehicles", "ApronVehiclesAvoidAll", "ApronTimeOfDay", "ApronSimpleServiceBeyond",
        "ApronMaxGroundCrew", "ApronMaxPassengersWalking", "ApronPassengersPerFlight", "ApronDefaultJetwayPath",
        "ApronUseGsxModels", "ApronGsxVehiclesOnly", "ApronJetwayMaxDistance", "ApronFreeStandDuringSearch",
        "ApronNeighbourJetways", "ApronRemoteStands", "ApronJetwayFailStairs", "ApronTurnaroundPercent",
        "ApronHelicopter", "ApronHelicopterMaxAltFt", "ApronJetways", "ApronPassengersInJetway",
        "ApronPassengersAtStairs", "ApronBarriers", "ApronCones", "ApronCrew", "ApronGroundStaff",
        "ApronMarshallers", "ApronPushbackTug", "ApronOpsCars", "ApronSvGpu", "ApronSvFuel", "ApronSvCatering",
        "ApronSvLavatory", "ApronSvWater", "ApronSvBaggage", "ApronContainers", "ApronSvStairs", "ApronSvBus", "ApronDeice",
    ];

    /// <summary>
    /// Makes the read-modify-write of airport files, seen.json and rotundas.json one step for this
    /// instance.
    /// </summary>
    private readonly object gate = new();
    private readonly ApronModule? module;

    public ApronProfiles(string? folder = null, ApronModule? module = null)
    {
        Folder = folder ?? DefaultFolder;
        this.module = module;
    }

    public string Folder { get; }

    /// <summary>Where the apron keeps its files.</summary>
    internal static string DefaultFolder { get; set; } = Path.Combine(AppData.Root, "apron");

    public event Action<string?>? AircraftChanged;
    public event Action<string>? AirportChanged;
    public event Action? LiveChanged;

    public IReadOnlyList<string> AirportSettingKeys => SettingKeys;

    /// <summary>
    /// True when a vehicle list loads with at least one Ok entry.
    /// </summary>
    public bool AircraftReady => DetectedVehicles.Load() is { Ok.Count: > 0 };

    // ---- aircraft -------------------------------------------------------------------------

    public List<ApronAircraftType> AircraftTypes()
    {
        var rows = new Dictionary<string, ApronAircraftType>(StringComparer.Ordinal);
        // Types with a profile file come first; seen types without a profile are added with
        // UserProfile false.
        foreach (var type in Ids("aircraft", TypeId)) rows[type] = new ApronAircraftType { Type = type, UserProfile = true };
        foreach (var seen in Seen())
        {
            if (!rows.TryGetValue(seen.Key, out var row)) rows[seen.Key] = row = new ApronAircraftType { Type = seen.Key };
            row.Seen = seen.Value.Count;
        }
        return rows.Values.OrderBy(r => r.Type, StringComparer.Ordinal).ToList();
    }

    public ApronAircraftProfile? GetAircraft(string type) => Read<ApronAircraftProfile>(AircraftPath(type));

    public bool HasUserAircraft(string type) => File.Exists(AircraftPath(type));

    /// <summary>
    /// SeenSpan stays null until a span above 0 was recorded.
    /// </summary>
    public ApronAircraftDefaults AircraftDefaults(string type) =>
        new() { SeenSpan = Seen().TryGetValue(Key(type), out var s) && s.Span > 0 ? s.Span : null };

    public ApronAircraftFrame? Frame(string type) => module?.LiveFrame(Key(type));

    public IReadOnlyList<ApronServicePointInfo> ServicePoints(string type, ApronAircraftProfile? profile) =>
        module?.LivePoints(Key(type)) ?? [];

    public IReadOnlyList<string> VehicleChoices(string service) => DetectedVehicles.Load()?.For(service) ?? [];

    public void SaveAircraft(ApronAircraftProfile profile)
    {
        // The type is stored normalised, so the file name and the Type inside agree.
        var type = Key(profile.Type);
        if (!TypeId.IsMatch(type)) throw new ArgumentException("Not an aircraft type: " + profile.Type);
        profile.Type = type;
        Write(AircraftPath(type), profile);
        AircraftChanged?.Invoke(type);
    }

    public void ResetAircraft(string type)
    {
        Delete(AircraftPath(type));
        AircraftChanged?.Invoke(Key(type));
    }

    /// <summary>
    /// A type with no profile exports as an empty profile that carries only the type.
    /// </summary>
    public string ExportAircraft(string type) =>
        Export("aircraft", GetAircraft(type) ?? new ApronAircraftProfile { Type = Key(type) });

    // ---- airports -------------------------------------------------------------------------

    public IReadOnlyList<ApronAirportEntry> Airports()
    {
        var profiles = new HashSet<string>(Ids("airports", AirportId), StringComparer.Ordinal);
        // An airport is listed if it has a profile, a map or both; LastVisit comes from its map
        // file.
        var maps = Ids("maps", AirportId).ToDictionary(i => i, i => Read<ApronStandMap>(MapPath(i))?.LastVisit, StringComparer.Ordinal);
        return profiles.Union(maps.Keys).OrderBy(i => i, StringComparer.Ordinal)
            .Select(i => new ApronAirportEntry
            {
                Icao = i, HasProfile = profiles.Contains(i), HasMap = maps.ContainsKey(i),
                LastVisit = maps.TryGetValue(i, out var visit) ? visit : null,
            }).ToList();
    }

    public ApronAirportProfile? GetAirport(string icao) => Read<ApronAirportProfile>(AirportPath(icao));

    public bool HasAirportProfile(string icao) => File.Exists(AirportPath(icao));

    public ApronStandMap? StandMap(string icao) => Read<ApronStandMap>(MapPath(icao));

    public void SaveAirport(ApronAirportProfile profile)
    {
        var icao = Key(profile.Icao);
        if (!AirportId.IsMatch(icao)) throw new ArgumentException("Not an airport code: " + profile.Icao);
        profile.Icao = icao;
        // The stored profile is read and written under the lock, so a SetRotunda running at the
        // same time is not lost.
        lock (gate)
        {
            // The rotunda corrections are SetRotunda's: the copy on disk wins over the window's.
            if (GetAirport(icao) is { } stored) profile.Rotundas = stored.Rotundas;
            Write(AirportPath(icao), profile);
        }
        AirportChanged?.Invoke(icao);
    }

    public void ResetAirport(string icao)
    {
        Delete(AirportPath(icao));
        AirportChanged?.Invoke(Key(icao));
    }

    public string ExportAirport(string icao) =>
        Export("airport", GetAirport(icao) ?? new ApronAirportProfile { Icao = Key(icao) });

    /// <summary>
    /// A stand without a bridge model, or with an empty one, gives null.
    /// </summary>
    public string? BridgeModel(string icao, int stand) =>
        StandMap(icao)?.Stands.FirstOrDefault(s => s.Index == stand)?.Bridge is { Length: > 0 } model ? model : null;

    public ApronRotunda? GetRotunda(string icao, int stand, bool model)
    {
        // A model correction is shared by every stand with that bridge model, via rotundas.json.
        // Otherwise the correction belongs to one stand in the airport profile, keyed by the stand
        // number in invariant form.
        if (model) return BridgeModel(icao, stand) is { } m && ModelRotundas().TryGetValue(m, out var r) ? r : null;
        return GetAirport(icao)?.Rotundas.TryGetValue(stand.ToString(System.Globalization.CultureInfo.InvariantCulture), out var s) == true ? s : null;
    }

    public void SetRotunda(string icao, int stand, bool model, ApronRotunda? rotunda)
    {
        lock (gate)
        {
            if (model)
            {
                // A stand without a bridge model stores nothing and raises no event.
                if (BridgeModel(icao, stand) is not { } m) return;
                var all = ModelRotundas();
                if (rotunda is null) all.Remove(m); else all[m] = rotunda;
                Write(Path.Combine(Folder, "rotundas.json"), all);
            }
            else
            {
                // A missing airport profile is created to hold the correction.
                var profile = GetAirport(icao) ?? new ApronAirportProfile { Icao = Key(icao) };
                var key = stand.ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (rotunda is null) profile.Rotundas.Remove(key); else profile.Rotundas[key] = rotunda;
                Write(AirportPath(profile.Icao), profile);
            }
        }
        AirportChanged?.Invoke(Key(icao));
    }

    public ApronImportResult Import(string json)
    {
        JsonObject? root;
        try { root = JsonNode.Parse(json) as JsonObject; }
        catch (JsonException e) { return new ApronImportResult { Kind = ApronImportKind.Invalid, Error = e.Message }; }
        var kind = root?["kind"]?.GetValue<string>();
        var body = root?["profile"]?.ToJsonString();
        try
        {
            switch (kind)
            {
                // The type is checked here, so SaveAircraft's ArgumentException cannot be reached
                // from an import.
                case "aircraft" when body != null && JsonSerializer.Deserialize<ApronAircraftProfile>(body, Json) is { } a && TypeId.IsMatch(Key(a.Type)):
                    SaveAircraft(a);
                    return new ApronImportResult { Kind = ApronImportKind.Aircraft, Id = a.Type };
                case "airport" when body != null && JsonSerializer.Deserialize<ApronAirportProfile>(body, Json) is { } p && AirportId.IsMatch(Key(p.Icao)):
                    // Imported whole, with its rotunda corrections.
                    p.Icao = Key(p.Icao);
                    // Written directly rather than through SaveAirport, which would keep the
                    // stored rotunda corrections instead.
                    lock (gate) Write(AirportPath(p.Icao), p);
                    AirportChanged?.Invoke(p.Icao);
                    return new ApronImportResult { Kind = ApronImportKind.Airport, Id = p.Icao };
                default:
                    return new ApronImportResult { Kind = ApronImportKind.Invalid, Error = "not an apron profile" };
            }
        }
        catch (JsonException e) { return new ApronImportResult { Kind = ApronImportKind.Invalid, Error = e.Message }; }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            // Problems with the files give Error, while problems with the JSON give Invalid.
            return new ApronImportResult { Kind = ApronImportKind.Error, Error = e.Message };
        }
    }

    // ---- live preview ---------------------------------------------------------------------

    public ApronLiveState? Live => module?.Live;

    public bool LiveStart(string type) => module?.LiveStart(Key(type), GetAircraft(type)) ?? false;

    public void LiveStop() => module?.LiveStop();

    /// <summary>The preview places every point alike: the pick changes nothing in the simulator.</summary>
    public void LiveSelect(string id) { }

    internal void RaiseLive() => LiveChanged?.Invoke();

    // ---- what the apron records -----------------------------------------------------------

    /// <summary>Counts a sighting of the type, with the wingspan read from the simulator.</summary>
    internal void NoteSeen(string type, double span)
    {
        type = Key(type);
        // Ids that are not valid types are not recorded.
        if (!TypeId.IsMatch(type)) return;
        lock (gate)
        {
            var seen = Seen();
            if (!seen.TryGetValue(type, out var s)) seen[type] = s = new SeenType();
            s.Count++;
            // A span of 5 or less keeps the last value. Example: 34.1234 is stored as 34.12.
            if (span > 5) s.Span = Math.Round(span, 2);
            Write(Path.Combine(Folder, "seen.json"), seen);
        }
        AircraftChanged?.Invoke(type);
    }

    internal void SaveMap(ApronStandMap map)
    {
        Write(MapPath(map.Icao), map);
        AirportChanged?.Invoke(Key(map.Icao));
    }

    // ---- files ----------------------------------------------------------------------------

    private static string Key(string? id) => (id ?? "").Trim().ToUpperInvariant();

    /// <summary>
    /// Safe removes every character but letters and digits, so "../a320" becomes the file
    /// "A320.json" inside the folder.
    /// </summary>
    private string AircraftPath(string type) => Path.Combine(Folder, "aircraft", Safe(type) + ".json");
    private string AirportPath(string icao) => Path.Combine(Folder, "airports", Safe(icao) + ".json");
    private string MapPath(string icao) => Path.Combine(Folder, "maps", Safe(icao) + ".json");

    /// <summary>The id as a file name; anything but letters and digits is dropped.</summary>
    private static string Safe(string id) => new(Key(id).Where(char.IsLetterOrDigit).ToArray());

    private IEnumerable<string> Ids(string sub, Regex valid)
    {
        var dir = Path.Combine(Folder, sub);
        if (!Directory.Exists(dir)) return [];
        // File names that fail the id pattern, such as lower-case ones, are skipped.
        return Directory.GetFiles(dir, "*.json").Select(f => Path.GetFileNameWithoutExtension(f)).Where(i => valid.IsMatch(i)).ToList();
    }

    /// <summary>
    /// A fresh empty table is used when Read gives null.
    /// </summary>
    private Dictionary<string, SeenType> Seen() =>
        Read<Dictionary<string, SeenType>>(Path.Combine(Folder, "seen.json")) ?? new(StringComparer.Ordinal);

    private Dictionary<string, ApronRotunda> ModelRotundas() =>
        Read<Dictionary<string, ApronRotunda>>(Path.Combine(Folder, "rotundas.json")) ?? new(StringComparer.Ordinal);

    private static string Export<T>(string kind, T profile) =>
        new JsonObject { ["kind"] = kind, ["version"] = 1, ["profile"] = JsonSerializer.SerializeToNode(profile, Json) }.ToJsonString(Json);

    private static T? Read<T>(string path) where T : class => JsonFiles.Read<T>(path, Json);

    private static void Write<T>(string path, T value) => JsonFiles.Write(path, value, Json);

    private static void Delete(string path)
    {
        if (File.Exists(path)) File.Delete(path);
    }

    /// <summary>
    /// One entry of seen.json: the number of sightings and the last span above 5.
    /// </summary>
    private sealed class SeenType
    {
        public int Count { get; set; }
        public double Span { get; set; }
    }
}
