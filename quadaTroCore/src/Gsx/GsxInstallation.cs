namespace quadaTro.Core.Gsx;

/// <summary>
/// GSX's settings, an INI file of [section] and key=value lines in the add-on's folder under the
/// user's application data; absent where GSX is not installed.
/// </summary>
public sealed class GsxInstallation : IGsxInstallation
{
    private readonly string path;

    public GsxInstallation() : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Virtuali", "GSX", "MSFS", "couatl.ini")) { }

    public GsxInstallation(string path) => this.path = path;

    /// <summary>Whether the file holds the value; without GSX installed there is nothing to set, so nothing is wrong.</summary>
    public bool IsSettingCorrect(string section, string key, string expected)
        => !File.Exists(path) || Read(section, key) is { } value && value.Trim() == expected;

    /// <summary>
    /// Runs on the thread pool, since it reads and may rewrite the whole file.
    /// </summary>
    public Task<GsxSettingApplyResult> ApplyRecommendedAsync(GsxRecommendedSetting setting) => Task.Run(() =>
    {
        if (!File.Exists(path)) return GsxSettingApplyResult.NotInstalled;
        if (IsSettingCorrect(setting.IniSection, setting.IniKey, setting.IniExpected)) return GsxSettingApplyResult.NoChange;
        try
        {
            var lines = File.ReadAllLines(path).ToList();
            var start = lines.FindIndex(l => l.Trim().Equals("[" + setting.IniSection + "]", StringComparison.OrdinalIgnoreCase));
            // A missing section is appended at the end of the file, together with the key.
            if (start < 0)
            {
                lines.Add("[" + setting.IniSection + "]");
                lines.Add(setting.IniKey + "=" + setting.IniExpected);
            }
            else
            {
                // The section ends at the next line starting with '[', or at the end of the file.
                var end = lines.FindIndex(start + 1, l => l.TrimStart().StartsWith("[", StringComparison.Ordinal));
                if (end < 0) end = lines.Count;
                // Only lines between the header and that end are searched, and keys compare
                // case-sensitively.
                var at = lines.FindIndex(start + 1, end - start - 1, l => Key(l) == setting.IniKey);
                // The first matching key is replaced. Otherwise the key is inserted just before
                // the next section header.
                if (at >= 0) lines[at] = setting.IniKey + "=" + setting.IniExpected;
                else lines.Insert(end, setting.IniKey + "=" + setting.IniExpected);
            }
            File.WriteAllLines(path, lines);
            return GsxSettingApplyResult.Applied;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            return GsxSettingApplyResult.Failed;
        }
    });

    private string? Read(string section, string key)
    {
        if (!File.Exists(path)) return null;
        string? current = null;
        // The first match wins. Section names ignore case, but keys do not.
        foreach (var line in File.ReadLines(path))
        {
            var t = line.Trim();
            if (t.StartsWith("[", StringComparison.Ordinal) && t.EndsWith("]", StringComparison.Ordinal)) current = t.Substring(1, t.Length - 2);
            else if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase) && Key(t) == key) return t.Substring(t.IndexOf('=') + 1);
        }
        return null;
    }

    /// <summary>
    /// A line with no '=', or with '=' first, has no key and never matches.
    /// </summary>
    private static string? Key(string line) => line.IndexOf('=') is > 0 and var eq ? line.Substring(0, eq).Trim() : null;
}
