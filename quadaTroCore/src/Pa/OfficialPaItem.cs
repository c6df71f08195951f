namespace quadaTro.Core.Pa;

/// <summary>One official pack (an airline's announcements) or free item (a voice, an engine) of the store.</summary>
public sealed class OfficialPaItem
{
    /// <summary>Store key; official packs are also known by <see cref="Icao"/>.</summary>
    public string Key { get; set; } = "";
    public string Icao { get; set; } = "";
    /// <summary>"airline" for official packs; "voice" or "engine" for free items.</summary>
    public string Kind { get; set; } = "airline";
    public string NameEn { get; set; } = "";
    public string NameZh { get; set; } = "";
    public List<string> Languages { get; set; } = [];
    public long Size { get; set; }
    public int Version { get; set; }
    /// <summary>The licence owns it (the store says so).</summary>
    public bool Owned { get; set; }
    public bool Free { get; set; }
    public OfficialPaState State { get; set; }
    public double Progress { get; set; }
    /// <summary>"download" or "verify" while downloading.</summary>
    public string Stage { get; set; } = "";
    public double BytesPerSecond { get; set; }
    public string Error { get; set; } = "";
}
