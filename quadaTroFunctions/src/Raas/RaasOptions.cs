using System.Text.Json;
using System.Text.Json.Serialization;
using quadaTro.Functions.Raas.Config;

namespace quadaTro.Functions.Raas;

/// <summary>RAAS audio options, for every aircraft alike (<c>raas/options.json</c>).</summary>
public sealed class RaasOptions
{
    [JsonIgnore] public string Path { get; private set; } = "";

    /// <summary>Volume of normal callouts, 0–100.</summary>
    public int VolumeNormal { get; set; } = 80;
    /// <summary>Volume of the quieter callouts, 0–100.</summary>
    public int VolumeLow { get; set; } = 50;
    public SpeakerFilter AudioFilter { get; set; } = SpeakerFilter.Standard;
    public bool PlayTestOnStartup { get; set; } = true;

    public static RaasOptions Load(string path)
    {
        RaasOptions? options = null;
        try { if (File.Exists(path)) options = JsonSerializer.Deserialize<RaasOptions>(File.ReadAllText(path), RaasConfigs.Json); }
        catch (Exception e) when (e is JsonException or IOException) { }
        options ??= new RaasOptions();
        options.Path = path;
        return options;
    }

    public void Save()
    {
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path)!);
        File.WriteAllText(Path, JsonSerializer.Serialize(this, RaasConfigs.Json));
    }
}
