using System.Text.Json.Serialization;
using quadaTro.Core.Data;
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
        var options = JsonFiles.Read<RaasOptions>(path, RaasConfigs.Json) ?? new RaasOptions();
        options.Path = path;
        return options;
    }

    public void Save() => JsonFiles.Write(Path, this, RaasConfigs.Json);
}
