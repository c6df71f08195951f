using quadaTro.Core.Pa;

namespace quadaTro.Functions.Pa;

/// <summary>The rules of the broadcast editor: which files count as media, how they bind to broadcasts, and airline codes.</summary>
public static class PaBroadcastEditor
{
    public static readonly List<string> MediaExtensions = [".wav", ".mp3", ".ogg", ".flac", ".m4a", ".aac", ".wma", ".mp4"];

    /// <summary>The one broadcast that may carry a video.</summary>
    public const string VideoBroadcast = "Safety Demonstration";

    /// <summary>At most this many files per broadcast.</summary>
    public const int MaxFiles = 10;

    public static bool IsMedia(string path) => MediaExtensions.Contains(Path.GetExtension(path).ToLowerInvariant());

    private static bool IsVideo(PaMediaFile file) => Path.GetExtension(file.Path).Equals(".mp4", StringComparison.OrdinalIgnoreCase);

    /// <summary>Files the player cannot take as they are, which the export converts with ffmpeg (video is copied).</summary>
    public static bool NeedsConversion(PaMediaFile file)
        => !IsVideo(file) && !PaPaths.Playable.Contains(Path.GetExtension(file.Path).ToLowerInvariant());

    /// <summary>Every media file under a folder, by name.</summary>
    public static IEnumerable<PaMediaFile> Scan(string folder)
        => Directory.Exists(folder)
            ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Where(IsMedia)
                .OrderBy(f => Path.GetFileName(f), StringComparer.OrdinalIgnoreCase).Select(f => new PaMediaFile(f))
            : [];

    /// <summary>Letters and digits only, lower case, leading digits dropped: "03 Boarding-Welcome.mp3" → "boardingwelcome".</summary>
    private static string Norm(string text)
        => new string(text.Where(char.IsLetterOrDigit).Select(char.ToLowerInvariant).ToArray()).TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');

    /// <summary>
    /// The broadcast each file names: its file name (or else its folder's) starts with the
    /// broadcast's name; the longest name wins, so "Boarding Welcome 2" is not "Boarding".
    /// </summary>
    public static Dictionary<string, List<PaMediaFile>> AutoBind(IEnumerable<PaMediaFile> files, IEnumerable<string> broadcasts)
    {
        var names = broadcasts.Select(b => (Name: b, Norm: Norm(b))).Where(b => b.Norm.Length > 0).OrderByDescending(b => b.Norm.Length).ToList();
        var bound = new Dictionary<string, List<PaMediaFile>>(StringComparer.OrdinalIgnoreCase);
        foreach (var file in files)
        {
            string own = Norm(Path.GetFileNameWithoutExtension(file.Path)), folder = Norm(Path.GetFileName(Path.GetDirectoryName(file.Path) ?? ""));
            var match = names.FirstOrDefault(b => own.StartsWith(b.Norm, StringComparison.Ordinal));
            if (match.Name == null) match = names.FirstOrDefault(b => folder == b.Norm);
            if (match.Name == null) continue;
            if (!bound.TryGetValue(match.Name, out var list)) bound[match.Name] = list = [];
            list.Add(file);
        }
        return bound;
    }

    /// <summary>Why a file cannot join a broadcast's list (a text key), or null when it can.</summary>
    public static string? CheckBinding(string broadcast, List<PaMediaFile> list, PaMediaFile file)
    {
        if (list.Any(f => string.Equals(f.Path, file.Path, StringComparison.OrdinalIgnoreCase))) return "paAudioImport.alreadyBound";
        if (IsVideo(file) && !string.Equals(broadcast, VideoBroadcast, StringComparison.OrdinalIgnoreCase)) return "paAudioImport.videoOnlySafety";
        if (list.Count >= MaxFiles) return "paAudioImport.tooManyFiles";
        return null;
    }

    /// <summary>A three-letter ICAO airline code in upper case, or null for anything else.</summary>
    public static string? NormalizeAirline(string? text)
    {
        var code = (text ?? "").Trim().ToUpperInvariant();
        return code.Length == 3 && code.All(c => c is >= 'A' and <= 'Z') ? code : null;
    }
}
