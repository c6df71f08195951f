using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using quadaTro.Core.Settings;

namespace quadaTro.Core.Plan;

/// <summary>How the resume parts turn their objects into JSON and back (the settings' JSON form).</summary>
public sealed class ResumeCodec
{
    internal static readonly ResumeCodec Instance = new();

    public JsonNode? CaptureValue(object? value, Type type) => JsonSerializer.SerializeToNode(value, type, SettingsJson.Options);

    /// <summary>The value in <paramref name="node"/>; <paramref name="fallback"/> when there is none or it does not fit <paramref name="type"/>.</summary>
    public object? RestoreValue(JsonNode? node, Type type, object? fallback)
    {
        if (node == null)
        {
            return fallback;
        }
        try
        {
            return node.Deserialize(type, SettingsJson.Options) ?? fallback;
        }
        catch (Exception e) when (e is JsonException or NotSupportedException or InvalidOperationException)
        {
            return fallback;
        }
    }

    /// <summary>The public settable properties of <paramref name="target"/>.</summary>
    public JsonNode Capture(object target)
    {
        var node = new JsonObject();
        foreach (var property in Settable(target.GetType()))
        {
            node[property.Name] = CaptureValue(property.GetValue(target), property.PropertyType);
        }
        return node;
    }

    /// <summary>Puts the captured properties back onto <paramref name="target"/> in place; what does not fit is skipped.</summary>
    public void Restore(object target, JsonObject? node)
    {
        if (node == null)
        {
            return;
        }
        foreach (var property in Settable(target.GetType()))
        {
            if (node.TryGetPropertyValue(property.Name, out var value)
                && RestoreValue(value, property.PropertyType, Missing) is var restored && restored != Missing)
            {
                property.SetValue(target, restored);
            }
        }
    }

    private static readonly object Missing = new();

    private static IEnumerable<PropertyInfo> Settable(Type type) => type
        .GetProperties(BindingFlags.Public | BindingFlags.Instance)
        .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<JsonIgnoreAttribute>() == null);
}
