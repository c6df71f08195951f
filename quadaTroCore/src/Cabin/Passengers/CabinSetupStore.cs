using System.Text.Json;
using System.Text.Json.Nodes;
using quadaTro.Core.Data;
using quadaTro.Core.Settings;

namespace quadaTro.Core.Cabin.Passengers;

/// <summary>Keeps the cabin preferences and the sales catalogue between flights (ApplicationData/quadaTro/cabin/setup.json).</summary>
public static class CabinSetupStore
{
    internal static string FilePath = Path.Combine(AppData.Root, "cabin", "setup.json");

    /// <summary>The setup properties that are preferences; the plan's fields are not kept.</summary>
    private static readonly string[] Preferences =
    {
        nameof(CabinSetup.Tier), nameof(CabinSetup.Menus), nameof(CabinSetup.WaterRounds), nameof(CabinSetup.CrewMeals),
        nameof(CabinSetup.SpecialMeals), nameof(CabinSetup.LimitStock), nameof(CabinSetup.MealStock), nameof(CabinSetup.Currency),
        nameof(CabinSetup.TrackRevenue), nameof(CabinSetup.Wifi), nameof(CabinSetup.WifiPaid), nameof(CabinSetup.Ife),
        nameof(CabinSetup.Usb), nameof(CabinSetup.SafetyCards), nameof(CabinSetup.Magazines), nameof(CabinSetup.Protocol),
        nameof(CabinSetup.CrewBoard), nameof(CabinSetup.IntervalSeconds), nameof(CabinSetup.FixedInterval),
    };

    /// <summary>Puts the stored preferences and catalogue onto the setup; without a file nothing changes.</summary>
    public static void Load(CabinSetup setup)
    {
        JsonObject? root;
        // A file whose top level is not a JSON object counts as no file.
        try { root = File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject : null; }
        catch (Exception e) when (e is IOException or JsonException or UnauthorizedAccessException) { root = null; }
        if (root == null) return;
        foreach (var name in Preferences)
        {
            // A preference absent from the file keeps the value the setup already has.
            if (root[name] is not { } node) continue;
            var p = typeof(CabinSetup).GetProperty(name)!;
            // A value that fails to parse is skipped without stopping the others.
            try { p.SetValue(setup, node.Deserialize(p.PropertyType, SettingsJson.Options)); }
            catch (JsonException) { }
        }
        try
        {
            if (root["Catalog"]?.Deserialize<List<CabinProduct>>(SettingsJson.Options) is { } catalog)
            {
                // The list is refilled in place rather than replaced, so anyone holding
                // CabinManifest.Catalog sees the loaded entries. A missing or null Catalog leaves
                // it as it was.
                CabinManifest.Catalog.Clear();
                CabinManifest.Catalog.AddRange(catalog);
            }
        }
        catch (JsonException) { }
    }

    public static void Save(CabinSetup setup)
    {
        // Built from scratch, so keys in the file that are not listed in Preferences are not
        // carried over.
        var root = new JsonObject();
        foreach (var name in Preferences)
            root[name] = JsonSerializer.SerializeToNode(typeof(CabinSetup).GetProperty(name)!.GetValue(setup), SettingsJson.Options);
        root["Catalog"] = JsonSerializer.SerializeToNode(CabinManifest.Catalog, SettingsJson.Options);
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            File.WriteAllText(FilePath, root.ToJsonString(SettingsJson.Indented));
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { }
    }
}
