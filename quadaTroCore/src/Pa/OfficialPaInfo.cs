using System.Text.Json;

namespace quadaTro.Core.Pa;

/// <summary>An installed official pack: its languages and, per broadcast, who speaks it.</summary>
public sealed class OfficialPaInfo
{
    public List<string> Languages { get; set; } = [];
    public Dictionary<string, Voice> Broadcasts { get; set; } = new(StringComparer.OrdinalIgnoreCase);

    public sealed class Voice
    {
        public bool? Male { get; set; }
        /// <summary>"captain" or "purser".</summary>
        public string Speaker { get; set; } = "purser";
    }

    public Voice? Broadcast(string? name) => name != null && Broadcasts.TryGetValue(name, out var v) ? v : null;

    /// <summary>The pack.json of an installed pack, or null when it is not installed.</summary>
    public static OfficialPaInfo? Read(string folder)
    {
        var file = Path.Combine(folder, "pack.json");
        try
        {
            if (!File.Exists(file)) return null;
            var info = JsonSerializer.Deserialize<OfficialPaInfo>(File.ReadAllText(file), Settings.SettingsJson.Options);
            if (info != null) info.Broadcasts = new(info.Broadcasts, StringComparer.OrdinalIgnoreCase);
            return info;
        }
        catch (Exception e) when (e is IOException or JsonException or UnauthorizedAccessException) { return null; }
    }
}
