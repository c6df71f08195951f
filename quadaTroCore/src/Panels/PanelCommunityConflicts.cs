using System.Text.Json;
using quadaTro.Core.Sim;
using Serilog;

namespace quadaTro.Core.Panels;

/// <summary>
/// Add-ons in the simulator's Community folder that replace its base instrument files (the cockpit
/// page core under <c>html_ui/Pages/VCockpit/Core/</c> or <c>BaseInstrument.js</c>), which the panel
/// page agent rests on. A package counts when its <c>layout.json</c> lists such a file.
/// </summary>
public static class PanelCommunityConflicts
{
    private static IReadOnlyList<string>? overrides;

    /// <summary>The titles of those packages, read on first use and again after <see cref="Refresh"/>.</summary>
    public static IReadOnlyList<string> BaseInstrumentOverrides => overrides ??= Scan(SimCommunityFolder.Find());

    /// <summary>Reads the Community folder again on the next use (packages change between simulator runs).</summary>
    public static void Refresh() => overrides = null;

    internal static IReadOnlyList<string> Scan(string? community)
    {
        var names = new List<string>();
        if (community == null || !Directory.Exists(community)) return names;
        foreach (var package in Directory.GetDirectories(community).OrderBy(d => d, StringComparer.OrdinalIgnoreCase))
        {
            try
            {
                var layout = Path.Combine(package, "layout.json");
                if (!File.Exists(layout)) continue;
                using var doc = JsonDocument.Parse(File.ReadAllText(layout));
                if (!doc.RootElement.TryGetProperty("content", out var content) || content.ValueKind != JsonValueKind.Array) continue;
                if (!content.EnumerateArray().Any(e => e.TryGetProperty("path", out var p) && OverridesBase(p.GetString() ?? ""))) continue;
                names.Add(Title(package));
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException or JsonException or InvalidOperationException)
            {
                Log.Debug(e, "Community package {Package} unreadable", package);
            }
        }
        return names;
    }

    private static bool OverridesBase(string path)
    {
        path = path.Replace('\\', '/');
        return path.StartsWith("html_ui/Pages/VCockpit/Core/", StringComparison.OrdinalIgnoreCase)
            || path.EndsWith("/BaseInstrument.js", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The manifest's title, else the folder name.</summary>
    private static string Title(string package)
    {
        var manifest = Path.Combine(package, "manifest.json");
        if (File.Exists(manifest))
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(manifest));
            if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("title", out var t) && t.GetString() is { Length: > 0 } title)
                return title;
        }
        return Path.GetFileName(package);
    }
}
