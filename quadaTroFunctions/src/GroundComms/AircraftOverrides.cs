using System.Text.Json.Nodes;
using Serilog;

namespace quadaTro.Functions.GroundComms;

/// <summary>
/// The pilot's own changes to aircraft profiles, per aircraft key, kept in a JSON file:
/// { key: { "name": profile name, "properties": { … } } }.
/// </summary>
public sealed class AircraftOverrides
{
    private static readonly ILogger log = Log.ForContext<AircraftOverrides>();
    private readonly string path;
    private readonly object gate = new();
    /// <summary>
    /// Loaded on first use and then kept; edits to the file afterwards are not seen.
    /// </summary>
    private JsonObject? all;

    public AircraftOverrides(string path) => this.path = path;

    /// <summary>Raised with the aircraft key whose overrides changed.</summary>
    public event Action<string>? OverrideChanged;

    public JsonNode? Get(string key, string property)
    {
        // Clones so callers cannot change the kept tree.
        lock (gate) return Entry(key, false)?["properties"]?[property]?.DeepClone();
    }

    /// <summary>All of an aircraft's overrides; empty when none.</summary>
    public JsonObject Properties(string key)
    {
        lock (gate) return Entry(key, false)?["properties"]?.DeepClone() as JsonObject ?? new JsonObject();
    }

    public void SetProperty(string key, string property, JsonNode? value, string? name)
    {
        lock (gate)
        {
            var entry = Entry(key, true)!;
            if (!string.IsNullOrEmpty(name)) entry["name"] = name;
            if (entry["properties"] is not JsonObject properties) entry["properties"] = properties = new JsonObject();
            // Cloned because a JsonNode can have only one parent. A null value stores JSON null;
            // it does not remove the property.
            properties[property] = value?.DeepClone();
            Save();
        }
        // Raised outside the lock, so handlers can call back into this class.
        OverrideChanged?.Invoke(key);
    }

    public void RemoveProperty(string key, string property)
    {
        lock (gate)
        {
            // Nothing is saved or raised when the property was not there.
            if ((Entry(key, false)?["properties"] as JsonObject)?.Remove(property) != true) return;
            Save();
        }
        OverrideChanged?.Invoke(key);
    }

    public void RemoveKey(string key)
    {
        lock (gate)
        {
            if (!Load().Remove(key)) return;
            Save();
        }
        OverrideChanged?.Invoke(key);
    }

    private JsonObject? Entry(string key, bool create)
    {
        var root = Load();
        if (root[key] is JsonObject entry) return entry;
        if (!create) return null;
        root[key] = entry = new JsonObject();
        return entry;
    }

    private JsonObject Load()
    {
        if (all != null) return all;
        // An unreadable file or one that isn't an object starts empty, and the next Save
        // overwrites it.
        try { all = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject : null; }
        catch (Exception e) when (e is IOException or System.Text.Json.JsonException) { log.Warning(e, "Aircraft overrides {Path} unreadable", path); }
        return all ??= new JsonObject();
    }

    private void Save()
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            // The whole file is rewritten on every change. A failed write is only logged, and the
            // change stays in memory.
            File.WriteAllText(path, Load().ToJsonString());
        }
        catch (IOException e) { log.Warning(e, "Aircraft overrides {Path} not saved", path); }
    }
}
