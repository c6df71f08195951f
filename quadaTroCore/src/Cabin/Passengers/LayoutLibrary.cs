using System.Text;
using System.Text.Json;
using quadaTro.Core.Data;
using quadaTro.Core.I18n;
using quadaTro.Core.Security;

namespace quadaTro.Core.Cabin.Passengers;

/// <summary>
/// The seat layouts on offer: the layout library (read through <see cref="IEncryptedFiles"/>, set
/// "layouts", files "CODE/Name.txt"), the user's own layouts (text files under
/// ApplicationData/quadaTro/layouts/CODE/), and a standard layout the program builds for any
/// aircraft that has neither.
/// </summary>
public static class LayoutLibrary
{
    /// <summary>Where custom layouts and the remembered choices are kept.</summary>
    internal static string Folder = Path.Combine(AppData.Root, "layouts");

    private static readonly object Gate = new();
    private static readonly Dictionary<string, string> Texts = [];
    private static IEncryptedFiles? files;

    /// <summary>Raised after the set of layouts changed (a save, a delete, a new library).</summary>
    public static event Action? Changed;

    /// <summary>Aircraft codes the program knows: family, name and body (R regional, N narrow, W wide).</summary>
    private static readonly Dictionary<string, (string Family, string Name, char Body)> Aircraft = new(StringComparer.OrdinalIgnoreCase)
    {
        ["A318"] = ("A320", "Airbus A318", 'N'), ["A319"] = ("A320", "Airbus A319", 'N'), ["A19N"] = ("A320", "Airbus A319neo", 'N'),
        ["A320"] = ("A320", "Airbus A320", 'N'), ["A20N"] = ("A320", "Airbus A320neo", 'N'),
        ["A321"] = ("A320", "Airbus A321", 'N'), ["A21N"] = ("A320", "Airbus A321neo", 'N'),
        ["B736"] = ("B737", "Boeing 737-600", 'N'), ["B737"] = ("B737", "Boeing 737-700", 'N'), ["B738"] = ("B737", "Boeing 737-800", 'N'),
        ["B739"] = ("B737", "Boeing 737-900", 'N'), ["B37M"] = ("B737", "Boeing 737 MAX 7", 'N'), ["B38M"] = ("B737", "Boeing 737 MAX 8", 'N'),
        ["B39M"] = ("B737", "Boeing 737 MAX 9", 'N'), ["B752"] = ("B757", "Boeing 757-200", 'N'), ["B753"] = ("B757", "Boeing 757-300", 'N'),
        ["E170"] = ("E170", "Embraer 170", 'R'), ["E175"] = ("E170", "Embraer 175", 'R'), ["E190"] = ("E190", "Embraer 190", 'R'),
        ["E195"] = ("E190", "Embraer 195", 'R'), ["E290"] = ("E190", "Embraer E190-E2", 'R'), ["E295"] = ("E190", "Embraer E195-E2", 'R'),
        ["CRJ7"] = ("CRJ", "Bombardier CRJ700", 'R'), ["CRJ9"] = ("CRJ", "Bombardier CRJ900", 'R'), ["CRJX"] = ("CRJ", "Bombardier CRJ1000", 'R'),
        ["AT72"] = ("ATR72", "ATR 72", 'R'), ["AT76"] = ("ATR72", "ATR 72-600", 'R'), ["DH8D"] = ("DH8D", "De Havilland Dash 8-400", 'R'),
        ["A332"] = ("A330", "Airbus A330-200", 'W'), ["A333"] = ("A330", "Airbus A330-300", 'W'), ["A339"] = ("A330", "Airbus A330-900neo", 'W'),
        ["A359"] = ("A350", "Airbus A350-900", 'W'), ["A35K"] = ("A350", "Airbus A350-1000", 'W'), ["A388"] = ("A380", "Airbus A380-800", 'W'),
        ["B744"] = ("B747", "Boeing 747-400", 'W'), ["B748"] = ("B747", "Boeing 747-8", 'W'), ["B763"] = ("B767", "Boeing 767-300", 'W'),
        ["B772"] = ("B777", "Boeing 777-200", 'W'), ["B77L"] = ("B777", "Boeing 777-200LR", 'W'), ["B77W"] = ("B777", "Boeing 777-300ER", 'W'),
        ["B788"] = ("B787", "Boeing 787-8", 'W'), ["B789"] = ("B787", "Boeing 787-9", 'W'), ["B78X"] = ("B787", "Boeing 787-10", 'W'),
    };

    /// <summary>Hands over the encrypted layout library; what it lists joins the layouts on offer.</summary>
    public static void Use(IEncryptedFiles? encrypted)
    {
        lock (Gate) { files = encrypted; Texts.Clear(); }
        Changed?.Invoke();
    }

    /// <summary>The family an aircraft code belongs to ("A20N" → "A320"); an unknown code is its own family.</summary>
    public static string Family(string? code)
    {
        code = (code ?? "").Trim().ToUpperInvariant();
        return Aircraft.TryGetValue(code, out var a) ? a.Family : code;
    }

    public static string AircraftName(string? code)
        => Aircraft.TryGetValue((code ?? "").Trim(), out var a) ? a.Name : (code ?? "").Trim().ToUpperInvariant();

    /// <summary>Every layout: library, then custom, then the standard ones, each by code and name.</summary>
    public static List<LayoutEntry> All()
    {
        var library = new List<LayoutEntry>();
        IEncryptedFiles? lib;
        lock (Gate) lib = files;
        foreach (var name in lib?.List("layouts") ?? [])
        {
            var parts = name.Replace('\\', '/').Split('/');
            if (parts.Length != 2 || !parts[1].EndsWith(".txt", StringComparison.OrdinalIgnoreCase)) continue;
            library.Add(new LayoutEntry { Source = LayoutSource.Library, Code = parts[0].ToUpperInvariant(), Name = Path.GetFileNameWithoutExtension(parts[1]), Key = "library:" + name, Path = name });
        }
        var custom = new List<LayoutEntry>();
        if (Directory.Exists(Folder))
            foreach (var dir in Directory.GetDirectories(Folder))
                foreach (var file in Directory.GetFiles(dir, "*.txt"))
                    custom.Add(Custom(Path.GetFileName(dir), Path.GetFileNameWithoutExtension(file)));
        var builtin = new[] { "E190", "A320", "B77W" }.Select(Builtin);
        return library.OrderBy(e => e.Code).ThenBy(e => e.Name)
            .Concat(custom.OrderBy(e => e.Code).ThenBy(e => e.Name)).Concat(builtin).ToList();
    }

    private static LayoutEntry Custom(string code, string name) => new()
    {
        Source = LayoutSource.Custom, Code = code.ToUpperInvariant(), Name = name,
        Key = "custom:" + code.ToUpperInvariant() + "/" + name, Path = Path.Combine(Folder, code.ToUpperInvariant(), name + ".txt"),
    };

    private static LayoutEntry Builtin(string code) => new()
    {
        Source = LayoutSource.Builtin, Code = code.ToUpperInvariant(), Name = "Standard", Key = "builtin:" + code.ToUpperInvariant(),
    };

    /// <summary>The layouts for an aircraft: those of its family, and always the standard one last.</summary>
    public static List<LayoutEntry> For(string? code)
    {
        code = (code ?? "").Trim().ToUpperInvariant();
        string family = Family(code);
        var list = All().Where(e => e.Source != LayoutSource.Builtin && (e.Code == code || Family(e.Code) == family)).ToList();
        list.Add(Builtin(code.Length > 0 ? code : "A320"));
        return list;
    }

    /// <summary>The remembered choice for the aircraft when it still exists, else its first layout.</summary>
    public static LayoutEntry Default(string? code)
    {
        var options = For(code);
        var key = Choices().TryGetValue((code ?? "").Trim().ToUpperInvariant(), out var k) ? k : null;
        return options.FirstOrDefault(e => e.Key == key) ?? options[0];
    }

    /// <summary>The setup's layout; a key that no longer exists falls back to the aircraft's default.</summary>
    public static LayoutEntry Resolve(CabinSetup setup)
    {
        var key = setup.LayoutKey;
        if (!string.IsNullOrEmpty(key))
        {
            if (key.StartsWith("builtin:", StringComparison.Ordinal)) return Builtin(key.Substring(8));
            var found = All().FirstOrDefault(e => e.Key == key);
            if (found != null) return found;
        }
        return Default(setup.AircraftCode);
    }

    public static CabinLayoutText.Parsed Parse(CabinSetup setup) => CabinLayoutText.Parse(Text(Resolve(setup)));

    /// <summary>The layout text of an entry; empty when its file can no longer be read.</summary>
    public static string Text(LayoutEntry entry)
    {
        lock (Gate)
            if (Texts.TryGetValue(entry.Key, out var cached)) return cached;
        string text;
        try
        {
            text = entry.Source switch
            {
                LayoutSource.Custom => File.ReadAllText(entry.Path, Encoding.UTF8),
                LayoutSource.Library => files?.ReadText("layouts", entry.Path) ?? "",
                _ => LayoutCatalog.Generate(Standard(entry.Code)),
            };
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { return ""; }
        lock (Gate) Texts[entry.Key] = text;
        return text;
    }

    /// <summary>The standard layout for an aircraft's size: regional 2-2, narrow-body 3-3 or wide-body 3-3-3.</summary>
    internal static LayoutCatalog.Spec Standard(string code)
    {
        char body = Aircraft.TryGetValue(code, out var a) ? a.Body : 'N';
        var deck = body switch
        {
            'R' => new LayoutCatalog.DeckSpec { WidePattern = "2-2", Doors = 2, Zones = [new("B", 1, 2, "1-2"), new("E", 3, 18, "2-2")] },
            'W' => new LayoutCatalog.DeckSpec { WidePattern = "3-3-3", Doors = 4, ExitRows = [], Zones = [new("B", 1, 6, "1-2-1"), new("P", 7, 4, "2-3-2"), new("E", 11, 30, "3-3-3")] },
            _ => new LayoutCatalog.DeckSpec { WidePattern = "3-3", Doors = 2, ExitRows = [12, 13], Zones = [new("B", 1, 3, "2-2"), new("E", 4, 27, "3-3")] },
        };
        return new LayoutCatalog.Spec { Icao = code, Name = "Standard", Decks = [deck] };
    }

    /// <summary>Why a layout text cannot be used, or null when it can.</summary>
    public static string? Validate(string? text)
    {
        if (string.IsNullOrWhiteSpace(text)) return Tr.T("pax.layout.invalid.empty");
        var lines = text!.Replace("\r", "").Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            var line = lines[i].Trim();
            if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal) || line.StartsWith("[", StringComparison.Ordinal)) continue;
            foreach (var code in line.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries))
                if (!LayoutGrid.Codes.ContainsKey(code))
                    return Tr.F("pax.layout.invalid.code", ("code", code), ("line", i + 1));
        }
        return CabinLayoutText.Parse(text).Seats() == 0 ? Tr.T("pax.layout.invalid.noSeats") : null;
    }

    /// <summary>A name fit for a file: characters a file name cannot hold become "_", spaces are trimmed.</summary>
    public static string SafeName(string? name)
    {
        var bad = Path.GetInvalidFileNameChars().Concat(['/', '\\', ':', '*', '?', '"', '<', '>', '|']).ToArray();
        var safe = new string((name ?? "").Select(c => bad.Contains(c) ? '_' : c).ToArray()).Trim().TrimEnd('.');
        return safe.Length > 0 ? safe : "layout";
    }

    public static bool CustomExists(string code, string name) => File.Exists(Custom(SafeName(code), SafeName(name)).Path);

    /// <summary>
    /// Writes a custom layout; when <paramref name="replacing"/> is a custom layout under another
    /// code or name, that one is removed, so an edit renames rather than copies.
    /// </summary>
    public static LayoutEntry SaveCustom(string code, string name, string text, LayoutEntry? replacing = null)
    {
        var entry = Custom(SafeName(code.Trim().ToUpperInvariant()), SafeName(name));
        Directory.CreateDirectory(Path.GetDirectoryName(entry.Path)!);
        File.WriteAllText(entry.Path, text, new UTF8Encoding(false));
        if (replacing is { Source: LayoutSource.Custom } && replacing.Key != entry.Key && File.Exists(replacing.Path))
            File.Delete(replacing.Path);
        lock (Gate) { Texts.Remove(entry.Key); if (replacing != null) Texts.Remove(replacing.Key); }
        Changed?.Invoke();
        return entry;
    }

    /// <summary>Removes a custom layout; other sources are left alone.</summary>
    public static void Delete(LayoutEntry entry)
    {
        if (entry.Source != LayoutSource.Custom) return;
        if (File.Exists(entry.Path)) File.Delete(entry.Path);
        lock (Gate) Texts.Remove(entry.Key);
        Changed?.Invoke();
    }

    private static string ChoicesFile => Path.Combine(Folder, "choices.json");

    private static Dictionary<string, string> Choices()
    {
        try
        {
            return File.Exists(ChoicesFile)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(ChoicesFile)) ?? []
                : [];
        }
        catch (Exception e) when (e is IOException or JsonException or UnauthorizedAccessException) { return []; }
    }

    /// <summary>Remembers the layout chosen for an aircraft code, for <see cref="Default"/>.</summary>
    public static void Remember(string? code, string key)
    {
        code = (code ?? "").Trim().ToUpperInvariant();
        if (code.Length == 0) return;
        var choices = Choices();
        choices[code] = key;
        try
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(ChoicesFile, JsonSerializer.Serialize(choices));
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { }
    }
}
