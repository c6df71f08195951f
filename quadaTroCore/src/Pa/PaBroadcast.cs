using System.Text.Json.Serialization;

namespace quadaTro.Core.Pa;

/// <summary>One announcement of an airline: on or off, its chime, music and voice.</summary>
public sealed class PaBroadcast
{
    public string Name { get; set; } = "";
    /// <summary>Played by itself when its moment comes.</summary>
    public bool IsChecked { get; set; } = true;
    public PaChime Chime { get; set; } = PaChime.DingDong;
    public bool Bgm { get; set; }
    public int BgmTrack { get; set; }
    /// <summary>A male voice; null leaves it to the source (counted as male).</summary>
    public bool? Male { get; set; }

    [JsonIgnore]
    public string BgmName => PaCatalog.BgmNames.ElementAtOrDefault(BgmTrack) ?? "";
}
