using quadaTro.Core.Data;

namespace quadaTro.Core.Pa;

/// <summary>Where the announcements live: one folder per airline code, "bgm" for music, "official" for downloaded packs.</summary>
public static class PaPaths
{
    public static string DefaultRoot => Path.Combine(AppData.Root, "pa");

    /// <summary>The root in use: the broadcast folder from the settings, else <see cref="DefaultRoot"/>.</summary>
    public static string Root { get; set; } = DefaultRoot;

    public static string Airline(string key) => Path.Combine(Root, key);

    public static string Bgm => Path.Combine(Root, "bgm");

    public static string Official => Path.Combine(Root, "official");

    /// <summary>Audio the program plays: wave and MP3 directly, anything else after conversion.</summary>
    public static readonly string[] Playable = [".wav", ".mp3"];
}
