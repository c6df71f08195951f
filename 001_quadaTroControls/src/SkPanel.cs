using System;
using System.Collections.Generic;
using System.Drawing;

namespace quadaTro.Controls;

/// <summary>
/// A raised plate holding one content element, under an optional header row: the engraved title,
/// a header element (right-aligned, or filling the row with <see cref="HeaderFill"/>) and a dim
/// note at the right end.
/// </summary>
public class SkPanel : SkElement
{
    private const float Gap = 4f, TitleGap = 8f;
    private SkElement? content, header;
    private UiText title, titleRight;
    private SkThickness padding = new(8, 6, 8, 8);
    private bool headerFill;
    private float headHeight;

    public SkElement? Content { get => content; set => Swap(ref content, value); }
    public SkElement? Header { get => header; set => Swap(ref header, value); }
    public UiText Title { get => title; set { title = value; InvalidateMeasure(); } }
    public UiText TitleRight { get => titleRight; set { titleRight = value; InvalidateMeasure(); } }
    public SkThickness Padding { get => padding; set { padding = value; InvalidateMeasure(); } }
    public bool HeaderFill { get => headerFill; set { headerFill = value; InvalidateMeasure(); } }

    private static SkFont TitleFont => SkFonts.Ui(11f, true);
    private static SkFont NoteFont => SkFonts.Ui(10f);

    private void Swap(ref SkElement? slot, SkElement? value)
    {
        // Setting the element already in place is ignored, so it is not removed and added back.
        if (ReferenceEquals(slot, value)) return;
        if (slot != null) RemoveChild(slot);
        slot = value;
        if (value != null) AddChild(value);
        InvalidateMeasure();
    }

    private float TitleWidth => title.IsEmpty ? 0 : MeasureText(title.Resolve(), TitleFont).Width + TitleGap;
    private float NoteWidth => titleRight.IsEmpty ? 0 : MeasureText(titleRight.Resolve(), NoteFont).Width + TitleGap;

    /// <summary>The header row's height: a title line, or the header element's height if taller; 0 for an empty row.</summary>
    private float HeaderHeight(float width)
    {
        // The row is 0 only when there is no title, no note and no visible header, so no gap is
        // added below it.
        float h = title.IsEmpty && titleRight.IsEmpty ? 0 : MeasureText("Ag", TitleFont).Height + 4;
        if (header is { Visible: true })
            h = Math.Max(h, header.Measure(new SizeF(Math.Max(0, width - TitleWidth - NoteWidth), float.PositiveInfinity)).Height);
        return h;
    }

    protected override SizeF MeasureOverride(SizeF available)
    {
        float inner = Math.Max(0, available.Width - padding.Horizontal);
        float head = HeaderHeight(inner);
        // Title, note and header sit side by side, so the wanted width is their sum, or the
        // content's width if that is wider.
        float w = TitleWidth + NoteWidth + (header?.DesiredSize.Width ?? 0), h = head;
        if (content != null)
        {
            // Content gets the height left after the padding, the header row and, when the row is
            // not empty, the gap.
            var d = content.Measure(new SizeF(inner, Math.Max(0, available.Height - padding.Vertical - head - (head > 0 ? Gap : 0))));
            w = Math.Max(w, d.Width);
            h += (head > 0 ? Gap : 0) + d.Height;
        }
        return new SizeF(w + padding.Horizontal, h + padding.Vertical);
    }

    protected override void ArrangeOverride(SizeF size)
    {
        var inner = padding.Deflate(new RectangleF(PointF.Empty, size));
        // Kept so that Draw lays the title and note in the same row height the header was given.
        float head = headHeight = HeaderHeight(inner.Width);
        if (header != null)
        {
            float left = inner.X + TitleWidth, right = inner.Right - NoteWidth;
            // The header is right-aligned against the note. With inner width 300, title 60 and
            // note 40, the room is 60..260, so an 80-wide header sits at 180..260. HeaderFill
            // takes the whole 200.
            float w = headerFill ? right - left : Math.Min(header.DesiredSize.Width, right - left);
            header.Arrange(new RectangleF(right - Math.Max(0, w), inner.Y, Math.Max(0, w), head));
        }
        // The content starts below the header row plus the gap, or at the top when the row is
        // empty.
        float top = inner.Y + (head > 0 ? head + Gap : 0);
        content?.Arrange(new RectangleF(inner.X, top, inner.Width, Math.Max(0, inner.Bottom - top)));
    }

    protected override void Draw(SkCanvas c)
    {
        SkPaint.Plate(c, new RectangleF(0, 0, Bounds.Width, Bounds.Height - 2), 8f);
        var inner = padding.Deflate(new RectangleF(PointF.Empty, Bounds.Size));
        float head = headHeight;
        if (!title.IsEmpty)
            SkPaint.Engraved(c, title.Resolve(), TitleFont, Theme.Text, new RectangleF(inner.X, inner.Y, inner.Width, head), ContentAlignment.MiddleLeft);
        // The note keeps to the room right of the title and is cut there, so it never prints over it.
        if (!titleRight.IsEmpty)
            c.DrawText(titleRight.Resolve(), NoteFont, Theme.TextDim, new RectangleF(inner.X + TitleWidth, inner.Y, inner.Width - TitleWidth, head),
                new SkTextStyle(ContentAlignment.MiddleRight, false, true));
    }
}

/// <summary>
/// Children stacked top to bottom at their own heights with a gap; children wrapped by
/// <see cref="Fill"/> share the height left over. What <see cref="Ui.Column(SkElement[])"/> builds.
/// </summary>
public sealed class SkStack : SkElement
{
    public SkStack(params SkElement[] children)
    {
        // Null children are skipped.
        foreach (var c in children) if (c != null) AddChild(c);
    }

    public float Gap { get; set; } = 6f;

    /// <summary>Wraps <paramref name="child"/> so a stack gives it the spare height.</summary>
    public static SkElement Fill(SkElement child) => new Filler(child);

    private IEnumerable<SkElement> Shown()
    {
        foreach (var c in Children) if (c.Visible) yield return c;
    }

    protected override SizeF MeasureOverride(SizeF available)
    {
        float w = 0, h = 0;
        int n = 0;
        foreach (var c in Shown())
        {
            // Fillers are measured with no height, so they do not inflate the stack's wanted
            // height; the others get unlimited height.
            var d = c.Measure(new SizeF(available.Width, c is Filler ? 0 : float.PositiveInfinity));
            w = Math.Max(w, d.Width);
            h += d.Height;
            n++;
        }
        // Gaps fall only between shown children: heights 20, 30 and 10 with a gap of 6 give 72.
        return new SizeF(w, h + Gap * Math.Max(0, n - 1));
    }

    protected override void ArrangeOverride(SizeF size)
    {
        float fixedH = 0;
        int n = 0, fillers = 0;
        foreach (var c in Shown())
        {
            if (c is Filler) fillers++;
            else fixedH += c.DesiredSize.Height;
            n++;
        }
        // The spare is never negative. With height 200, fixed heights summing to 100 and three
        // children (two gaps of 6), it is 88.
        float spare = Math.Max(0, size.Height - fixedH - Gap * Math.Max(0, n - 1));
        float y = 0;
        foreach (var c in Shown())
        {
            // Fillers share the spare equally, so two fillers get 44 each. The division runs only
            // for a filler, so fillers is at least 1 here.
            float h = c is Filler ? spare / fillers : c.DesiredSize.Height;
            c.Arrange(new RectangleF(0, y, size.Width, h));
            y += h + Gap;
        }
    }

    private sealed class Filler : SkElement
    {
        public Filler(SkElement child) => AddChild(child);
    }
}

/// <summary>A caption and value over a progress bar (0–1) in the kind's tone.</summary>
public class SkMeter : SkElement
{
    private UiText caption, text;
    private float value;
    private Kind kind = Kind.Info;

    public UiText Caption { get => caption; set { caption = value; InvalidateVisual(); } }
    public UiText Text { get => text; set { text = value; InvalidateVisual(); } }
    public float Value { get => value; set { this.value = float.IsNaN(value) ? 0 : Math.Max(0, Math.Min(1, value)); InvalidateVisual(); } }
    public Kind Kind { get => kind; set { kind = value; InvalidateVisual(); } }

    private static SkFont Font => SkFonts.Ui(10f);

    /// <summary>
    /// Always 38 high: one text line, then the track.
    /// </summary>
    protected override SizeF MeasureOverride(SizeF available) => new(available.Width, 38);

    protected override void Draw(SkCanvas c)
    {
        var line = new RectangleF(2, 2, Bounds.Width - 4, MeasureText("Ag", Font).Height);
        // The caption is cut short of the value, so the two never print over each other.
        string shown = text.Resolve();
        // The value's width plus 4 is taken off the caption's room; room below zero is treated as
        // zero.
        float room = line.Width - (string.IsNullOrEmpty(shown) ? 0 : MeasureText(shown, SkFonts.Ui(10f, true)).Width + 4);
        c.DrawText(caption.Resolve(), Font, Theme.TextDim, new RectangleF(line.X, line.Y, Math.Max(0, room), line.Height), new SkTextStyle(ContentAlignment.MiddleLeft, false, true));
        c.DrawText(shown, SkFonts.Ui(10f, true), Theme.Text, line, ContentAlignment.MiddleRight);
        // The track sits 4 below the text line, but never lower than 10 above the bottom edge.
        var track = new RectangleF(2, Math.Min(line.Bottom + 4, Bounds.Height - 10), Bounds.Width - 4, 8);
        SkPaint.Slot(c, track, 4);
        // The fill is inset 1 unit and scales with the value: a 200-wide track at 0.25 fills 49.5.
        var fill = new RectangleF(track.X + 1, track.Y + 1, (track.Width - 2) * value, track.Height - 3);
        // At 0, no fill is drawn, only the empty slot.
        if (fill.Width > 0)
        {
            var tone = SkTheme.Of(kind.ToTone());
            c.FillRoundRect(fill, 3, SkBrush.Vertical(fill, tone.Top, tone.Bottom));
        }
    }
}

/// <summary>A bold title over a dim subtitle; the subtitle is the longest of its choices that fits.</summary>
public class SkTitleBlock : SkElement
{
    private UiText title, subtitle;
    private List<string>? choices;

    public UiText Title { get => title; set { title = value; InvalidateMeasure(); } }
    public UiText Subtitle { get => subtitle; set { subtitle = value; InvalidateMeasure(); } }
    /// <summary>Subtitles from longest to shortest; the first that fits the width is shown instead of <see cref="Subtitle"/>.</summary>
    public List<string>? SubtitleChoices { get => choices; set { choices = value; InvalidateMeasure(); } }

    private static SkFont TitleFont => SkFonts.Ui(13f, true);
    private static SkFont SubFont => SkFonts.Ui(10f);

    private string SubtitleFor(float width)
    {
        if (choices is not { Count: > 0 }) return subtitle.Resolve();
        foreach (var s in choices) if (SkText.Fits(s, SubFont, width)) return s;
        // When no choice fits, the last one (meant to be the shortest) is shown and cut with an
        // ellipsis.
        return choices[choices.Count - 1];
    }

    protected override SizeF MeasureOverride(SizeF available)
    {
        // The choice is made again in Draw for the arranged width, so the two can differ.
        float w = Math.Max(MeasureText(title.Resolve(), TitleFont).Width, MeasureText(SubtitleFor(available.Width), SubFont).Width);
        return new SizeF(w + 2, MeasureText("Ag", TitleFont).Height + MeasureText("Ag", SubFont).Height);
    }

    protected override void Draw(SkCanvas c)
    {
        float th = MeasureText("Ag", TitleFont).Height, sh = MeasureText("Ag", SubFont).Height;
        // The two lines are centred vertically as one block.
        float top = Math.Max(0, (Bounds.Height - th - sh) / 2);
        var style = new SkTextStyle(ContentAlignment.MiddleLeft, false, true);
        c.DrawText(title.Resolve(), TitleFont, Theme.Text, new RectangleF(0, top, Bounds.Width, th), style);
        c.DrawText(SubtitleFor(Bounds.Width), SubFont, Theme.TextDim, new RectangleF(0, top + th, Bounds.Width, sh), style);
    }
}

/// <summary>A rounded toggle chip: lit with the accent while <see cref="Active"/>.</summary>
public class SkChip : SkElement
{
    private UiText text;

    public SkChip() { Cursor = Cursors.Hand; }

    public UiText Text { get => text; set { text = value; InvalidateMeasure(); } }
    public bool Active { get; set; }

    private static SkFont Font => SkFonts.Ui(10f, true);

    protected override SizeF MeasureOverride(SizeF available) => new(MeasureText(text.Resolve(), Font).Width + 20, 24);

    protected override void Draw(SkCanvas c)
    {
        var r = new RectangleF(0, 0, Bounds.Width, Bounds.Height - 2);
        // A radius of half the height gives round ends.
        if (Active) SkPaint.ToneFill(c, r, r.Height / 2, Tone.Accent, !IsPressed, IsHovered);
        else SkPaint.Cap(c, r, r.Height / 2);
        c.DrawText(text.Resolve(), Font, Active ? Color.White : Theme.TextDim, r, ContentAlignment.MiddleCenter);
    }
}

/// <summary>A menu entry key, with a chevron when it opens a sub-menu.</summary>
public class SkMenuKey : SkKey
{
    public SkMenuKey() { PaddingX = 8; }

    public bool SubMenu { get; set; }

    protected override SizeF MeasureOverride(SizeF available)
    {
        var d = base.MeasureOverride(available);
        // The extra 14 makes room for the chevron, drawn 12 wide ending 6 from the right edge.
        return SubMenu ? new SizeF(d.Width + 14, d.Height) : d;
    }

    protected override void Draw(SkCanvas c)
    {
        base.Draw(c);
        if (SubMenu) c.DrawText("›", SkFonts.Ui(13f, true), Theme.TextDim, new RectangleF(Bounds.Width - 18, 0, 12, Bounds.Height - 3), ContentAlignment.MiddleCenter);
    }
}
