using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace quadaTro.Core.Settings;

/// <summary>The JSON form of settings files (enums by name, names matched without case).</summary>
public static class SettingsJson
{
    public static readonly JsonSerializerOptions Options = new()
    {
        PropertyNameCaseInsensitive = true,
        Converters = { new JsonStringEnumConverter() },
    };

    public static readonly JsonSerializerOptions Indented = new(Options) { WriteIndented = true };

    /// <summary>
    /// Copies the values found in <paramref name="json"/> onto <paramref name="target"/>, so what
    /// the file omits keeps its default. A value that does not fit its property is skipped.
    /// </summary>
    public static void Populate<T>(string json, T target) where T : class
    {
        if (JsonNode.Parse(json) is not JsonObject root)
            throw new JsonException("A settings file must hold a JSON object.");
        foreach (var pair in root)
        {
            var property = typeof(T).GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property is not { CanWrite: true } || property.GetCustomAttribute<JsonIgnoreAttribute>() != null) continue;
            try { property.SetValue(target, pair.Value?.Deserialize(property.PropertyType, Options)); }
            catch (Exception e) when (e is JsonException or ArgumentException or InvalidOperationException or NotSupportedException) { }
        }
    }
}
