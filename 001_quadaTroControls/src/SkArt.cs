using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using Svg;

namespace quadaTro.Controls;

/// <summary>
/// The icon art, one SVG per icon name (nameof a member is the name keys use). The art is not in
/// this source tree: each is a blank placeholder, which draws nothing.
/// </summary>
public static class SvgIcons
{
    public const string HomeOutline = "";
    public const string TicketOutline = "";

    internal static string? Of(string name)
        => typeof(SvgIcons).GetField(name)?.GetValue(null) as string;
}

/// <summary>Named icons rendered from <see cref="SvgIcons"/> in one colour, cached per size and colour.</summary>
public static class Icons
{
    private static readonly Dictionary<(string name, int px, int argb), Bitmap?> cache = new();

    /// <summary>Renders an icon ahead of its first draw.</summary>
    public static void Prefetch(string name, float size, Color color) => Get(name, size * SkDpi.System, color);

    /// <summary>The icon at <paramref name="px"/> device pixels, or null when it has no art.</summary>
    internal static Bitmap? Get(string name, float px, Color color)
    {
        var key = (name, (int)Math.Ceiling(px), color.ToArgb());
        lock (cache)
        {
            if (cache.TryGetValue(key, out var hit)) return hit;
            var svg = string.IsNullOrEmpty(name) ? null : SvgIcons.Of(name);
            var bitmap = string.IsNullOrEmpty(svg) || key.Item2 <= 0 ? null : SkSvg.Render(svg!, key.Item2, key.Item2);
            if (bitmap != null) Tint(bitmap, color);
            return cache[key] = bitmap;
        }
    }

    /// <summary>Keeps each pixel's coverage and paints it <paramref name="color"/>.</summary>
    private static void Tint(Bitmap bitmap, Color color)
    {
        using var g = Graphics.FromImage(bitmap);
        using var attributes = new ImageAttributes();
        attributes.SetColorMatrix(new ColorMatrix(new[]
        {
            new float[] { 0, 0, 0, 0, 0 }, new float[] { 0, 0, 0, 0, 0 }, new float[] { 0, 0, 0, 0, 0 },
            new float[] { 0, 0, 0, color.A / 255f, 0 },
            new float[] { color.R / 255f, color.G / 255f, color.B / 255f, 0, 1 },
        }));
        using var copy = (Bitmap)bitmap.Clone();
        g.Clear(Color.Transparent);
        g.DrawImage(copy, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, attributes);
    }
}

/// <summary>SVG to bitmap, with counters for the frame log.</summary>
public static class SkSvg
{
    public static int RenderCount { get; private set; }
    public static double RenderMs { get; private set; }

    /// <summary>Renders <paramref name="svg"/> into a <paramref name="width"/>×<paramref name="height"/> bitmap; null if it cannot be read.</summary>
    public static Bitmap? Render(string svg, int width, int height)
    {
        if (string.IsNullOrEmpty(svg) || width <= 0 || height <= 0) return null;
        var watch = Stopwatch.StartNew();
        try
        {
            var doc = SvgDocument.FromSvg<SvgDocument>(svg);
            var bitmap = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
            using (var g = Graphics.FromImage(bitmap))
            {
                // The document's view box is fitted to the bitmap.
                g.ScaleTransform(width / Math.Max(1f, doc.GetDimensions().Width), height / Math.Max(1f, doc.GetDimensions().Height));
                doc.Draw(g);
            }
            return bitmap;
        }
        catch (Exception ex) when (ex is System.Xml.XmlException or SvgException or ArgumentException)
        {
            return null;
        }
        finally
        {
            RenderCount++;
            RenderMs += watch.Elapsed.TotalMilliseconds;
        }
    }
}

/// <summary>Emoji glyphs drawn from the system's emoji font into cached bitmaps.</summary>
public static class SkEmoji
{
    private static readonly Dictionary<(string emoji, int px), Bitmap?> cache = new();

    /// <summary>Renders an emoji ahead of its first draw.</summary>
    public static void Prefetch(string emoji, float px) => Get(emoji, px * SkDpi.System);

    /// <summary>The flag emoji of a two-letter country code; empty for anything else.</summary>
    public static string Flag(string iso)
    {
        if (iso == null || iso.Length != 2 || !char.IsLetter(iso[0]) || !char.IsLetter(iso[1])) return "";
        iso = iso.ToUpperInvariant();
        return char.ConvertFromUtf32(0x1F1E6 + iso[0] - 'A') + char.ConvertFromUtf32(0x1F1E6 + iso[1] - 'A');
    }

    /// <summary>The emoji filling a <paramref name="px"/>-pixel square, or null for nothing to draw.</summary>
    internal static Bitmap? Get(string emoji, float px)
    {
        var key = (emoji, (int)Math.Ceiling(px));
        if (string.IsNullOrEmpty(emoji) || key.Item2 <= 0) return null;
        lock (cache)
        {
            if (cache.TryGetValue(key, out var hit)) return hit;
            var bitmap = new Bitmap(key.Item2, key.Item2, PixelFormat.Format32bppPArgb);
            using (var g = Graphics.FromImage(bitmap))
            using (var font = SkText.CreateGdi("Segoe UI Emoji", key.Item2 * 0.8f, false))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
            {
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                g.DrawString(emoji, font, Brushes.Black, new RectangleF(0, 0, key.Item2, key.Item2), format);
            }
            return cache[key] = bitmap;
        }
    }
}
