using System.Text.Json;
using quadaTro.Core.Data;
using quadaTro.Core.Settings;

namespace quadaTro.Core.Cabin.Passengers;

/// <summary>How real the cabin simulation is: what it runs, how fast, what the crew does by itself, and its sounds.</summary>
public sealed class CabinSimSettings
{
    /// <summary>
    /// Not readonly, but changing it after Current is first read has no effect, since Current is
    /// cached.
    /// </summary>
    internal static string FilePath = Path.Combine(AppData.Root, "cabin", "sim.json");

    private static CabinSimSettings? current;

    /// <summary>The settings in force, read from the file on first use.</summary>
    public static CabinSimSettings Current => current ??= Read();

    public bool Enabled { get; set; } = true;
    public bool Welfare { get; set; } = true;
    public bool LandingComments { get; set; } = true;
    public bool StoryEvents { get; set; } = true;
    public bool Scenic { get; set; } = true;

    /// <summary>Rates in percent of normal, 25 to 400.</summary>
    public int BoardingSpeedPct { get; set; } = 100;
    public int DeboardingSpeedPct { get; set; } = 100;
    public int ServiceSpeedPct { get; set; } = 100;
    public int NeedsRatePct { get; set; } = 100;
    public int RequestsPct { get; set; } = 100;

    public bool AutoDoors { get; set; } = true;
    public bool AutoLights { get; set; } = true;
    public bool AutoTemperature { get; set; } = true;
    public bool AutoToilets { get; set; } = true;
    public bool AutoWifi { get; set; } = true;

    public bool CabinIssues { get; set; } = true;
    public bool IssueDoors { get; set; } = true;
    public bool IssueWifi { get; set; } = true;
    public bool IssueIfe { get; set; } = true;
    public bool IssueToilets { get; set; } = true;
    public bool Medical { get; set; } = true;
    /// <summary>0 as in real life, 1 common, 2 training.</summary>
    public int EventFrequency { get; set; }

    public bool Ambience { get; set; } = true;
    public int AmbienceVolume { get; set; } = 40;
    public bool GateAmbience { get; set; } = true;
    public int GateVolume { get; set; } = 40;
    public int MuffleVolume { get; set; } = 60;
    public bool DynamicAmbience { get; set; } = true;
    public bool GalleyAmbience { get; set; } = true;
    public bool BoardingAmbience { get; set; } = true;
    public bool ToiletAmbience { get; set; } = true;
    public bool CleaningSound { get; set; } = true;
    public bool DoorSounds { get; set; } = true;
    public bool Screams { get; set; } = true;
    /// <summary>
    /// The only switch in this class that starts off; EventFrequency also starts at 0.
    /// </summary>
    public bool MuteExternal { get; set; }

    private static CabinSimSettings Read()
    {
        // Starts from the defaults set on the properties. When the file is missing or cannot be
        // opened, those are what Current holds.
        var settings = new CabinSimSettings();
        try
        {
            // The file's values go onto the defaulted instance.
            if (File.Exists(FilePath)) SettingsJson.Populate(File.ReadAllText(FilePath), settings);
        }
        catch (Exception e) when (e is IOException or JsonException or UnauthorizedAccessException) { }
        return settings;
    }

    /// <summary>Writes <see cref="Current"/> to its file.</summary>
    public static void Save()
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            // Serializes Current, so a save before any read loads the file first and then writes
            // it back.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Current, SettingsJson.Indented));
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { }
    }
}
