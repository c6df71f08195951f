using System.Text.Json;
using System.Text.Json.Serialization;
using quadaTro.Core.Data;
using Serilog;

namespace quadaTro.Functions.Raas.Config;

/// <summary>
/// The RAAS config files: <c>global.json</c> and one <c>aircraft/{name}.json</c> per aircraft
/// under ApplicationData/quadaTro/raas. An aircraft's effective config is its file over the
/// global file over <see cref="AircraftConfig.Default"/>.
/// </summary>
public sealed class RaasConfigs
{
    private static readonly ILogger log = Log.ForContext<RaasConfigs>();

    internal static readonly JsonSerializerOptions Json = new()
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Converters = { new JsonStringEnumConverter() },
    };

    public RaasConfigs(string? folder = null) => Folder = folder ?? Path.Combine(AppData.Root, "raas");

    public string Folder { get; }

    private string GlobalPath => Path.Combine(Folder, "global.json");

    /// <summary>The aircraft's file; characters a file name cannot hold become '_'.</summary>
    public string UserPath(string aircraft)
    {
        var name = new string(aircraft.Trim().Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
        return Path.Combine(Folder, "aircraft", name + ".json");
    }

    public AircraftConfig LoadGlobal() => Load(GlobalPath);
    public void SaveGlobal(AircraftConfig config) => Save(GlobalPath, config);
    public AircraftConfig LoadUser(string aircraft) => Load(UserPath(aircraft));
    public void SaveUser(string aircraft, AircraftConfig config) => Save(UserPath(aircraft), config);

    /// <summary>Drops every value of one layer: the aircraft's, or the global one for null.</summary>
    public void Reset(string? aircraft)
    {
        var path = aircraft is null ? GlobalPath : UserPath(aircraft);
        if (File.Exists(path)) File.Delete(path);
    }

    public AircraftConfig Effective(string aircraft) =>
        LoadUser(aircraft).FillNulls(LoadGlobal()).FillNulls(AircraftConfig.Default);

    private static AircraftConfig Load(string path)
    {
        try
        {
            if (File.Exists(path)) return JsonSerializer.Deserialize<AircraftConfig>(File.ReadAllText(path), Json) ?? new();
        }
        catch (Exception e) when (e is JsonException or IOException or FormatException)
        {
            log.Warning(e, "RAAS config {Path} unreadable; its values are left unset", path);
        }
        return new();
    }

    private static void Save(string path, AircraftConfig config) => JsonFiles.Write(path, config, Json);
}
