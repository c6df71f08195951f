using System;
using System.Drawing;

namespace quadaTro.Controls;

/// <summary>A line (or wrapped block) of text; dim, bold or engraved into the panel.</summary>
public class SkLabel : SkElement
{
    private UiText text;
    private float fontPx = 11f;
    private bool bold, wrap;

    public UiText Text { get => text; set { text = value; InvalidateMeasure(); } }
    public float FontPx { get => fontPx; set { fontPx = value; InvalidateMeasure(); } }
    public bool Bold { get => bold; set { bold = value; InvalidateMeasure(); } }
    public bool Wrap { get => wrap; set { wrap = value; InvalidateMeasure(); } }
    public bool Dim { get; set; }
    public bool Engraved { get; set; }
    public ContentAlignment Align { get; set; } = ContentAlignment.MiddleLeft;

    private SkFont Font => SkFonts.Ui(fontPx, bold);

    protected override SizeF MeasureOverride(SizeF available)
    {
        var s = text.Resolve();
        // The line height comes from "Ag", so an empty label still takes one line's height and its
        // row keeps its size when the text is cleared.
        float line = MeasureText("Ag", Font).Height;
        if (s.Length == 0) return new SizeF(0, line);
        // Wrapping width is at least 1, so a zero or negative width is never passed to the
        // wrapping measure.
        var size = wrap ? MeasureText(s, Font, Math.Max(1, available.Width)) : MeasureText(s, Font);
        return new SizeF(size.Width, Math.Max(line, size.Height));
    }

    protected override void Draw(SkCanvas c)
    {
        var r = new RectangleF(PointF.Empty, Bounds.Size);
        var color = Dim || !IsEnabled ? Theme.TextDim : Theme.Text;
        // Text that does not fit is cut with an ellipsis rather than running out of the box.
        var style = new SkTextStyle(Align, wrap, true);
        if (Engraved) SkPaint.Engraved(c, text.Resolve(), Font, color, r, style);
        else c.DrawText(text.Resolve(), Font, color, r, style);
    }
}

/// <summary>
/// A key: a raised cap with an icon, emoji or busy spinner and a caption, in a tone or the panel's
/// colour. It stays down while <see cref="Selected"/>, and ignores clicks while <see cref="Busy"/>.
/// </summary>
public class SkKey : SkElement
{
    private const float Gap = 5f;
    private UiText text;
    private string? icon, emoji;
    private float fontPx = 11f, minWidth, iconSize = 12f, paddingX = 10f;
    private bool busy, selected;
    private Tone? tone;

    public SkKey() { Cursor = Cursors.Hand; }

    public UiText Text { get => text; set { text = value; InvalidateMeasure(); } }
    public string? Icon { get => icon; set { icon = value; InvalidateMeasure(); } }
    /// <summary>An emoji shown where the icon goes.</summary>
    public string? Emoji { get => emoji; set { emoji = value; InvalidateMeasure(); } }
    public Tone? Tone { get => tone; set { tone = value; InvalidateVisual(); } }
    public float FontPx { get => fontPx; set { fontPx = value; InvalidateMeasure(); } }
    public float MinWidth { get => minWidth; set { minWidth = value; InvalidateMeasure(); } }
    public float IconSize { get => iconSize; set { iconSize = value; InvalidateMeasure(); } }
    public float PaddingX { get => paddingX; set { paddingX = value; InvalidateMeasure(); } }
    public float Radius { get; set; } = 5f;
    /// <summary>Tints the icon; empty for the caption's colour.</summary>
    public Color IconColor { get; set; }
    /// <summary>
    /// Repeated sets of the same value do not repaint.
    /// </summary>
    public bool Selected { get => selected; set { if (selected == value) return; selected = value; InvalidateVisual(); } }

    /// <summary>Shows a spinner in place of the icon and ignores clicks.</summary>
    public bool Busy
    {
        get => busy;
        set
        {
            // Returning on no change means SetAnimating is called only when the state flips.
            if (busy == value) return;
            busy = value;
            SetAnimating(value);
            InvalidateMeasure();
        }
    }

    private SkFont Font => SkFonts.Ui(fontPx, true);
    private bool HasGlyph => busy || !string.IsNullOrEmpty(icon) || !string.IsNullOrEmpty(emoji);

    /// <summary>
    /// The gap is counted only when there is both a glyph and a caption: a 12 icon, the 5 gap and a
    /// 40-wide caption give 57.
    /// </summary>
    private float ContentWidth(string caption)
        => (HasGlyph ? iconSize : 0) + (HasGlyph && caption.Length > 0 ? Gap : 0) + (caption.Length > 0 ? MeasureText(caption, Font).Width : 0);

    /// <summary>
    /// The height returned here includes the 3 units that Draw leaves below the cap.
    /// </summary>
    protected override SizeF MeasureOverride(SizeF available)
    {
        // The cap plus 3 units below it for its shadow and the press travel.
        float h = Math.Max(Ui.ButtonHeight, MeasureText("Ag", Font).Height + 10) + 3;
        return new SizeF(Math.Max(minWidth, ContentWidth(text.Resolve()) + paddingX * 2), h);
    }

    protected override void Draw(SkCanvas c)
    {
        bool down = selected || IsPressed;
        // While down, the cap drops 1 unit; it is always 3 units shorter than the bounds, for its
        // shadow.
        var cap = new RectangleF(0, down ? 1 : 0, Bounds.Width, Math.Max(0, Bounds.Height - 3));
        bool enabled = IsEnabled;
        // A toned key is tone-filled only while enabled; when disabled it falls through to the
        // plain or pressed cap.
        if (tone is { } t && enabled) SkPaint.ToneFill(c, cap, Radius, t, !down, IsHovered && !down);
        else if (down) SkPaint.Pressed(c, cap, Radius);
        else
        {
            SkPaint.Cap(c, cap, Radius);
            if (IsHovered && enabled) c.FillRoundRect(cap, Radius, Color.FromArgb(Theme.Highlight.A / 2, Theme.Highlight));
        }

        // Colour precedence: disabled, then tone, then selected, then normal text.
        var fore = !enabled ? Theme.TextDim : tone != null ? Color.White : selected ? Theme.Accent : Theme.Text;
        var caption = text.Resolve();
        // The content is centred, but never starts closer than paddingX to the left edge; if it is
        // wider than the cap, it starts at paddingX and the caption is cut at the right padding.
        float x = cap.X + Math.Max(paddingX, (cap.Width - ContentWidth(caption)) / 2);
        float mid = cap.Y + cap.Height / 2;
        if (HasGlyph)
        {
            var glyph = new RectangleF(x, mid - iconSize / 2, iconSize, iconSize);
            if (busy) SkPaint.Spinner(c, new PointF(glyph.X + iconSize / 2, mid), iconSize / 2, fore);
            else if (!string.IsNullOrEmpty(emoji)) c.DrawEmoji(emoji!, glyph);
            else c.DrawIcon(icon!, IconColor.IsEmpty ? fore : IconColor, glyph);
            x += iconSize + Gap;
        }
        if (caption.Length > 0)
            c.DrawText(caption, Font, fore, new RectangleF(x, cap.Y, Math.Max(0, cap.Right - paddingX - x), cap.Height),
                new SkTextStyle(ContentAlignment.MiddleLeft, false, true));
    }

    protected override void OnClick()
    {
        // A busy key swallows the click before the base class can raise it.
        if (busy) return;
        base.OnClick();
    }
}

/// <summary>A small tone-filled tag.</summary>
public class SkBadge : SkElement
{
    private UiText text;
    private Tone tone = Controls.Tone.Gray;

    public UiText Text { get => text; set { text = value; InvalidateMeasure(); } }
    public Tone Tone { get => tone; set { tone = value; InvalidateVisual(); } }

    private static SkFont Font => SkFonts.Ui(9f, true);

    /// <summary>
    /// The badge is 6 units wider than its text on each side, and always 16 high.
    /// </summary>
    protected override SizeF MeasureOverride(SizeF available) => new(MeasureText(text.Resolve(), Font).Width + 12, 16);

    protected override void Draw(SkCanvas c)
    {
        var r = new RectangleF(PointF.Empty, Bounds.Size);
        SkPaint.ToneFill(c, r, 3f, tone, false);
        c.DrawText(text.Resolve(), Font, Color.White, r, ContentAlignment.MiddleCenter);
    }
}

/// <summary>An etched rule across the panel, with an optional caption at its start.</summary>
public class SkDivider : SkElement
{
    private UiText text;

    public UiText Text { get => text; set { text = value; InvalidateMeasure(); } }

    private static SkFont Font => SkFonts.Ui(9f, true);

    /// <summary>
    /// The divider is 9 high without a caption and 20 with one, always as wide as offered.
    /// </summary>
    protected override SizeF MeasureOverride(SizeF available) => new(available.Width, text.IsEmpty ? 9 : 20);

    protected override void Draw(SkCanvas c)
    {
        // The centre is rounded, then moved by 0.5 so the 1-wide lines fall on whole pixels.
        float y = (float)Math.Round(Bounds.Height / 2) - 0.5f, x = 0;
        var caption = text.Resolve();
        if (caption.Length > 0)
        {
            float w = MeasureText(caption, Font).Width;
            SkPaint.Engraved(c, caption, Font, Theme.TextDim, new RectangleF(0, 0, w + 2, Bounds.Height), ContentAlignment.MiddleLeft);
            // The rule starts 8 after the caption's text width, past the caption box.
            x = w + 8;
        }
        // If the caption takes the full width, no rule is drawn.
        if (x >= Bounds.Width) return;
        // A dark line over a light one gives the etched look; their order sets which edge reads as
        // shadow.
        c.DrawLine(x, y, Bounds.Width, y, Theme.Lowlight, 1);
        c.DrawLine(x, y + 1, Bounds.Width, y + 1, Theme.Highlight, 1);
    }
}
