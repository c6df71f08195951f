using System.Text.Json.Nodes;

namespace quadaTro.Functions.GroundComms;

/// <summary>What ground comms knows of an aircraft type: named properties (engine start order, calls, features).</summary>
public sealed class GroundProfile
{
    public GroundProfile(string name, JsonObject properties)
    {
        Name = name;
        Properties = properties;
    }

    public string Name { get; }
    public JsonObject Properties { get; }

    public JsonNode? Property(string name) => Properties.TryGetPropertyValue(name, out var value) ? value : null;
}
