using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using quadaTro.Core.I18n;

namespace quadaTro.Controls;

/// <summary>A font in design pixels. A value type, so it keys the text caches.</summary>
public readonly record struct SkFont(string Family, float Px, bool Bold = false, SkStretch Stretch = SkStretch.Normal)
{
    /// <summary>Condensed widths can only be picked through DirectWrite; GDI+ has no width axis.</summary>
    public bool CanCondense => SkGpu.UsesDirect2D;

    /// <summary>The GDI+ font for a native control at <paramref name="scale"/> device pixels per unit.</summary>
    public Font ToGdi(float scale) => SkText.CreateGdi(Family, Px * scale, Bold);
}

/// <summary>The UI and monospaced fonts.</summary>
public static class SkFonts
{
    internal const string MonoFamily = "Consolas";

    public static SkFont Ui(float px, bool bold = false) => new(UiFamily, px, bold);
    public static SkFont Mono(float px, bool bold = false) => new(MonoFamily, px, bold);

    /// <summary>The system UI font for a language's script.</summary>
    public static string DefaultFamily(AppLanguage language) => language switch
    {
        AppLanguage.ChineseSimplified => "Microsoft YaHei UI",
        AppLanguage.TraditionalChinese => "Microsoft JhengHei UI",
        AppLanguage.Japanese => "Yu Gothic UI",
        AppLanguage.Korean => "Malgun Gothic",
        _ => "Segoe UI",
    };

    /// <summary>The family picked in the settings, or the language's default for "system-ui" or none.</summary>
    private static string UiFamily
        => ThemeManager.FontFamily is { Length: > 0 } f && f != "system-ui" ? f : DefaultFamily(Tr.Language);
}

/// <summary>Text measuring and fitting; DirectWrite when Direct2D draws, else GDI+.</summary>
public static class SkText
{
    private const string Ellipsis = "…";
    private static readonly Dictionary<(string text, SkFont font, float w), SizeF> measures = new();
    private static readonly Dictionary<(string family, float px, bool bold), Font> fonts = new();
    private static readonly Dictionary<SkTextStyle, StringFormat> formats = new();
    private static readonly Graphics measurer = CreateMeasurer();

    private static Graphics CreateMeasurer()
    {
        var g = Graphics.FromImage(new Bitmap(1, 1));
        g.TextRenderingHint = TextRenderingHint.AntiAlias;
        return g;
    }

    /// <summary>Width and height of the text, wrapped at <paramref name="maxWidth"/> when it is above 0.</summary>
    public static SizeF Measure(string text, SkFont font, float maxWidth = 0f)
    {
        if (string.IsNullOrEmpty(text)) return SizeF.Empty;
        // An unbounded width (a panel measuring with infinity) means no wrapping.
        if (float.IsInfinity(maxWidth) || maxWidth >= 100000f) maxWidth = 0f;
        if (SkGpu.UsesDirect2D) return D2DCanvas.Measure(text, font, maxWidth);
        var key = (text, font, maxWidth);
        lock (measures)
        {
            if (measures.TryGetValue(key, out var cached)) return cached;
            if (measures.Count > 20000) measures.Clear();
            var area = new SizeF(maxWidth > 0 ? maxWidth : 100000f, 100000f);
            var m = measurer.MeasureString(text, GdiFont(font), area, Format(new SkTextStyle(ContentAlignment.TopLeft, maxWidth > 0)));
            // Rounded up like the DirectWrite path, so text laid out in whole units is not cut.
            var size = new SizeF((float)Math.Ceiling(m.Width), (float)Math.Ceiling(m.Height));
            measures[key] = size;
            return size;
        }
    }

    public static float Width(string text, SkFont font) => Measure(text, font).Width;

    public static bool Fits(string text, SkFont font, float width) => Width(text, font) <= width;

    /// <summary>
    /// The text as it fits <paramref name="width"/> on one line: whole at the font's width, else in a
    /// condensed width where the font has one, else cut with an ellipsis (at the narrowest width).
    /// </summary>
    public static (string text, SkFont font) Fit(string text, SkFont font, float width)
    {
        if (string.IsNullOrEmpty(text) || Fits(text, font, width)) return (text, font);
        if (font.CanCondense)
        {
            foreach (var stretch in new[] { SkStretch.SemiCondensed, SkStretch.Condensed })
                if (Fits(text, font with { Stretch = stretch }, width)) return (text, font with { Stretch = stretch });
            font = font with { Stretch = SkStretch.Condensed };
        }
        // The longest prefix that still fits with the ellipsis after it.
        int lo = 0, hi = text.Length - 1;
        while (lo < hi)
        {
            int mid = (lo + hi + 1) / 2;
            if (Fits(text.Substring(0, mid).TrimEnd() + Ellipsis, font, width)) lo = mid;
            else hi = mid - 1;
        }
        return (text.Substring(0, lo).TrimEnd() + Ellipsis, font);
    }

    /// <summary>The cached GDI+ font for drawing at design size (the canvas transform scales it).</summary>
    internal static Font GdiFont(SkFont font)
    {
        var key = (font.Family, font.Px, font.Bold);
        lock (fonts)
        {
            if (!fonts.TryGetValue(key, out var f)) fonts[key] = f = CreateGdi(font.Family, font.Px, font.Bold);
            return f;
        }
    }

    /// <summary>A GDI+ font sized in pixels; a family not installed falls back to the generic one.</summary>
    internal static Font CreateGdi(string family, float px, bool bold)
    {
        var style = bold ? FontStyle.Bold : FontStyle.Regular;
        px = Math.Max(0.5f, px);
        FontFamily? found = null;
        try { found = new FontFamily(family); }
        catch (ArgumentException) { }
        // Windows refuses a missing family; Mono quietly hands back another one under its own name.
        if (found == null || !string.Equals(found.Name, family, StringComparison.OrdinalIgnoreCase))
            found = family == SkFonts.MonoFamily ? FontFamily.GenericMonospace : FontFamily.GenericSansSerif;
        return new Font(found, px, style, GraphicsUnit.Pixel);
    }

    /// <summary>The string format for a text style, laid out like DirectWrite: no padding, trailing spaces counted.</summary>
    internal static StringFormat Format(SkTextStyle style)
    {
        lock (formats)
        {
            if (formats.TryGetValue(style, out var f)) return f;
            f = new StringFormat(StringFormat.GenericTypographic)
            {
                Alignment = style.HCenter ? StringAlignment.Center : style.Right ? StringAlignment.Far : StringAlignment.Near,
                LineAlignment = style.Top ? StringAlignment.Near : style.Bottom ? StringAlignment.Far : StringAlignment.Center,
                FormatFlags = StringFormatFlags.MeasureTrailingSpaces | (style.Wrap ? 0 : StringFormatFlags.NoWrap),
                Trimming = style.Ellipsis ? StringTrimming.EllipsisCharacter : StringTrimming.None,
            };
            formats[style] = f;
            return f;
        }
    }
}
