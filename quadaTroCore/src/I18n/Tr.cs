using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace quadaTro.Core.I18n;

/// <summary>
/// UI text lookup. Each assembly embeds its string tables as <c>Strings/{code}.txt</c> (resource
/// <c>Strings.{code}.txt</c>, <c>key=text</c> lines); a language without the key falls back to
/// English, and a key found nowhere comes back as the key itself.
/// </summary>
public static class Tr
{
    private static readonly object Gate = new();
    private static readonly HashSet<Assembly> Registered = [];
    private static readonly Dictionary<string, Dictionary<string, string>> Tables = new(StringComparer.OrdinalIgnoreCase);
    private static readonly Regex Placeholder = new(@"\{(\w+)(?::([^}]*))?\}", RegexOptions.Compiled);
    private static AppLanguage language;

    /// <summary>Raised after <see cref="Language"/> changes.</summary>
    public static event EventHandler? LanguageChanged;

    public static AppLanguage Language
    {
        get => language;
        set
        {
            if (language == value) return;
            language = value;
            LanguageChanged?.Invoke(null, EventArgs.Empty);
        }
    }

    public static CultureInfo Culture => CultureInfo.GetCultureInfo(AppLanguages.Of(language).Code);

    /// <summary>Loads the string tables embedded in <paramref name="assembly"/>; a second call is a no-op.</summary>
    public static void Register(Assembly assembly)
    {
        lock (Gate)
        {
            if (!Registered.Add(assembly)) return;
            foreach (var name in assembly.GetManifestResourceNames())
            {
                if (!name.StartsWith("Strings.", StringComparison.Ordinal) || !name.EndsWith(".txt", StringComparison.Ordinal)) continue;
                var code = name.Substring(8, name.Length - 12);
                if (!Tables.TryGetValue(code, out var table)) Tables[code] = table = new(StringComparer.Ordinal);
                using var reader = new StreamReader(assembly.GetManifestResourceStream(name)!);
                Load(reader, table);
            }
        }
    }

    internal static void Load(TextReader reader, Dictionary<string, string> table)
    {
        for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
        {
            var eq = line.IndexOf('=');
            if (eq <= 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
            table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
        }
    }

    public static string T(string key) => T(key, language);

    public static string T(string key, AppLanguage lang) => Find(key, lang) ?? key;

    public static bool Has(string key) => Find(key, language) != null;

    /// <summary>Looks up <paramref name="key"/> and fills its <c>{name}</c> / <c>{name:format}</c> placeholders.</summary>
    public static string F(string key, params (string name, object? value)[] args) => F(language, key, args);

    /// <summary>As <see cref="F(string, (string, object?)[])"/>, in <paramref name="lang"/> rather than the program's language.</summary>
    public static string F(AppLanguage lang, string key, params (string name, object? value)[] args)
    {
        var culture = CultureInfo.GetCultureInfo(AppLanguages.Of(lang).Code);
        return Placeholder.Replace(T(key, lang), m =>
        {
            foreach (var (name, value) in args)
            {
                if (name != m.Groups[1].Value) continue;
                return value is IFormattable f ? f.ToString(m.Groups[2].Success ? m.Groups[2].Value : null, culture) : value?.ToString() ?? "";
            }
            return m.Value;
        });
    }

    private static string? Find(string key, AppLanguage lang)
    {
        lock (Gate)
        {
            foreach (var code in new[] { AppLanguages.Of(lang).Code, "en" })
                if (Tables.TryGetValue(code, out var table) && table.TryGetValue(key, out var text))
                    return text;
            return null;
        }
    }
}
