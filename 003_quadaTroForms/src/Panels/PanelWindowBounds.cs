/*
 * Stores window rectangles per string key as a JSON map of four-integer arrays in the user's
 * application-data folder. The map is loaded lazily on first use, and entries whose length is not
 * four are dropped. Set updates the map and restarts an 800 ms WinForms timer, so a burst of moves
 * produces one write, while Flush writes at once. Sanitize enforces a minimum size and recentres
 * rectangles that touch no screen.
 */
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.Json;
using Serilog;

namespace quadaTro.Forms.Panels;


internal static class PanelWindowBounds {
    private static readonly ILogger log = Serilog.Log.ForContext(typeof(PanelWindowBounds));
    private const int SaveDelayMs = 800;
    private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "quadaTro", "data", "panels", "window-bounds.json");
    /// <summary>
    /// These keys separate viewer windows per panel from canvas windows per profile and element.
    /// </summary>
    public static string ViewerKey(string panelId) => "panel:" + panelId;
    public static string CanvasKey(string profileId, string elementId) => "canvas:" + profileId + ":" + elementId;
    private static Dictionary<string, int[]>? map;
    private static System.Windows.Forms.Timer? saveTimer;
    private static Dictionary<string, int[]> Map {
        get {
            // A failed read still leaves an empty, non-null map, so the file is not read again
            // this session.
            if (map is not null) return map;
            map = new Dictionary<string, int[]>(StringComparer.Ordinal);
            try {
                if (File.Exists(FilePath)
                    && JsonSerializer.Deserialize<Dictionary<string, int[]>>(File.ReadAllText(FilePath, Encoding.UTF8)) is { } stored) {
                    foreach (var entry in stored) {
                        if (entry.Value is { Length: 4 }) map[entry.Key] = entry.Value;
                    }
                }
            } catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or JsonException) { log.Warning(ex, "Read {Path} failed", FilePath); }
            return map;
        }
    }
    public static Rectangle? Get(string key, Size minimum) {
        // Stored rectangles pass through Sanitize, so a screen that has since been removed does
        // not place the window off-screen.
        if (string.IsNullOrEmpty(key) || !Map.TryGetValue(key, out var value)) return null;
        return Sanitize(new Rectangle(value[0], value[1], value[2], value[3]), minimum);
    }
    public static void Set(string key, Rectangle bounds) {
        // Empty keys and rectangles without a positive size are ignored. An unchanged value
        // returns before any save is scheduled.
        if (string.IsNullOrEmpty(key) || bounds.Width <= 0 || bounds.Height <= 0) return;
        var value = new[] { bounds.X, bounds.Y, bounds.Width, bounds.Height };
        if (Map.TryGetValue(key, out var previous) && previous.AsSpan().SequenceEqual(value)) return;
        Map[key] = value;
        if (saveTimer is null) {
            saveTimer = new System.Windows.Forms.Timer { Interval = SaveDelayMs };
            saveTimer.Tick += (_, _) => Flush();
        }
        // Restarting the timer delays the write until 800 ms pass with no further changes.
        saveTimer.Stop();
        saveTimer.Start();
    }
    public static void Flush() {
        saveTimer?.Stop();
        // If the map was never loaded or changed, nothing is written.
        if (map is null) return;
        try {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            // The JSON is written to a .tmp file first and then moved over the old file.
            string temp = FilePath + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(map), new UTF8Encoding(false));
            if (File.Exists(FilePath)) File.Delete(FilePath);
            File.Move(temp, FilePath);
        } catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { log.Warning(ex, "Write {Path} failed", FilePath); }
    }
    public static Rectangle Sanitize(Rectangle r, Size minimum) {
        int width = Math.Max(minimum.Width, r.Width);
        int height = Math.Max(minimum.Height, r.Height);
        r = new Rectangle(r.X, r.Y, width, height);
        // A rectangle that intersects any working area is kept as it is. Otherwise it is clamped
        // to the primary working area and centred there: for a 1920×1040 area at 0,0, an
        // off-screen 800×600 window becomes (560, 220, 800, 600).
        if (Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(r))) return r;
        var work = Screen.PrimaryScreen!.WorkingArea;
        width = Math.Min(width, work.Width);
        height = Math.Min(height, work.Height);
        return new Rectangle(work.Left + (work.Width - width) / 2, work.Top + (work.Height - height) / 2, width, height);
    }
}
