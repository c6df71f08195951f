using System.Drawing;
using System.IO;
using System.Text;
using quadaTro.Controls;

namespace quadaTro.Forms.Pages.Landing;

/// <summary>The five landing mood faces, read from embedded SVGs and drawn at whatever size the card
/// is asked for.</summary>
internal static class MoodFace
{
    static readonly string[] svgs = new string[5];
    static readonly Dictionary<(int, int), Bitmap> cache = new();

    /// <summary>The score band, 1 (upset) .. 5 (delighted): 60, 70, 80 and 90 points are the boundaries,
    /// so every score falls into exactly one.</summary>
    public static int Level(int score) => 1 + (score >= 60 ? 1 : 0) + (score >= 70 ? 1 : 0) + (score >= 80 ? 1 : 0) + (score >= 90 ? 1 : 0);

    public static void Draw(SkCanvas c, RectangleF r, int score)
    {
        var px = Math.Min(r.Width, r.Height);
        if (px <= 0) return;
        // The bitmap is rendered at device pixels, rounded up, so it stays sharp on scaled
        // displays.
        var source = Get(Level(score), (int)Math.Ceiling(px * c.Scale));
        if (source != null) c.DrawBitmap(source, new RectangleF(r.X + (r.Width - px) / 2f, r.Y + (r.Height - px) / 2f, px, px));
    }

    /// <summary>The face rendered square at <paramref name="px"/> pixels, cached per level and size.</summary>
    static Bitmap Get(int level, int px)
    {
        if (px <= 0) return null;
        // The lock covers both the read and the render, so two threads never render the same level
        // and size twice.
        lock (cache)
        {
            if (cache.TryGetValue((level, px), out var hit)) return hit;
            // Each SVG text is read once and kept; a missing resource returns null and is retried
            // on the next draw.
            var svg = svgs[level - 1];
            if (svg == null)
            {
                using var s = typeof(MoodFace).Assembly.GetManifestResourceStream("quadaTro.Forms.Mood.mood" + level + ".svg");
                if (s == null) return null;
                using var read = new StreamReader(s, Encoding.UTF8);
                svg = svgs[level - 1] = read.ReadToEnd();
            }
            var bitmap = SkSvg.Render(svg, px, px);
            cache[(level, px)] = bitmap;
            return bitmap;
        }
    }
}
