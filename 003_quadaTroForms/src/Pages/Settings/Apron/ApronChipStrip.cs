/*
 * Draws a horizontally scrolling row of pill-shaped tabs and reports which tab a click picks.
 * SetChips measures every tab once into rects, in unscrolled strip coordinates. Drawing and hit
 * testing shift those boxes by the shared offset, and Clamp keeps offset within 0 to total minus
 * the visible width. Wheel and drag change offset. A press turns into a drag once it moves more
 * than 4 pixels sideways, and only a release without a drag selects a tab and raises Picked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using quadaTro.Controls;

namespace quadaTro.Forms.Pages.Settings.Apron;

// The apron filter strip. A single horizontal row of pill tabs, turned by a wheel notch
// or a drag.
internal sealed class ApronChipStrip : SkElement
{
    /// Fired with the id of the tab a click picked.
    public event Action<string> Picked;

    public UiText EmptyText { get; set; }

    public sealed class Chip
    {
        public string Id;    // handed to Picked
        public string Text;  // the tab's label
        public bool Mark;    // draws a dot at the tab's right end
        public UiText Tip;
    }

    /// <summary>
    /// chips and rects run in parallel, so rects[i] is chips[i]'s box. Layout must run after every
    /// change to chips, or Reveal, Draw and At would read the wrong boxes or index past the end.
    /// </summary>
    List<Chip> chips = new();
    readonly List<RectangleF> rects = new();
    /// <summary>
    /// offset is how many pixels the row is scrolled left. total is the row's full width, not
    /// counting a trailing gap.
    /// </summary>
    float offset, total;
    string active, hover;
    PointF pressAt;
    float pressOffset;
    bool pressing, dragging;

    const float Gap = 5;
    const float ChipH = 24;
    const float PadX = 10;

    /// <summary>
    /// PadX is also passed to the font, so changing PadX changes the font as well as the padding
    /// and every measured width.
    /// </summary>
    static SkFont Font => SkFonts.Ui(PadX, true);

    public ApronChipStrip()
    {
        ClipToBounds = true;
        Cursor = Cursors.Hand;
    }

    /// Rebuilds the row and scrolls the current tab into view.
    public void SetChips(IEnumerable<Chip> list, string current)
    {
        // ToList copies the sequence, so later changes to the caller's collection cannot drift out
        // of step with rects.
        chips = list.ToList();
        active = current;
        // Layout must come before Reveal, because Reveal reads rects.
        Layout();

        // Scrolls the selection into view.
        Reveal(current);
        // Reveal returns early for an unknown id or a zero width, so this Clamp still pulls the
        // old offset into range when the new row is shorter.
        Clamp();
        InvalidateVisual();
    }

    /// The selected tab's id. Setting it scrolls that tab into view.
    public string Active
    {
        get => active;
        set { active = value; Reveal(value); InvalidateVisual(); }
    }

    void Layout()
    {
        rects.Clear();
        var x = 0f;

        foreach (var c in chips)
        {
            // For example, a label 40 wide with a mark gives 40 + 20 + 10 = 70.
            var w = SkText.Width(c.Text, Font) + PadX * 2 + (c.Mark ? 10 : 0);
            rects.Add(new(x, 0, w, ChipH));
            x += w + Gap;
        }

        // The loop adds a Gap after the last tab, which is taken off here. With no tabs x stays 0,
        // and Max keeps total at 0.
        total = Math.Max(0, x - Gap);
    }

    void Reveal(string id)
    {
        var i = chips.FindIndex(c => c.Id == id);
        if (i < 0 || Bounds.Width <= 0) return;

        var r = rects[i];
        // Scrolls only as far as needed. For a tab spanning 100..170 with offset 0 and width 150,
        // the right edge is hidden, so offset becomes 170 - 150 = 20.
        if (r.X < offset) offset = r.X;
        else if (r.Right > offset + Bounds.Width) offset = r.Right - Bounds.Width;

        Clamp();
    }

    /// <summary>
    /// For total 400 and width 150, offset is held to 0..250. When the row fits, the upper limit is
    /// 0.
    /// </summary>
    void Clamp() => offset = Math.Max(0, Math.Min(offset, Math.Max(0, total - Bounds.Width)));

    /// <summary>
    /// Under an unbounded width the strip asks for the whole row. The 2 extra pixels of height are
    /// added to the tab height.
    /// </summary>
    protected override SizeF MeasureOverride(SizeF available) => new(float.IsInfinity(available.Width) ? total : available.Width, ChipH + 2);

    protected override void OnSizeChanged()
    {
        base.OnSizeChanged();
        Clamp();
    }

    protected override void Draw(SkCanvas c)
    {
        // Centres the tabs vertically. At uses the same shift, so hits match what is drawn.
        var y = (Bounds.Height - ChipH) / 2;

        if (chips.Count == 0)
        {
            c.DrawText(EmptyText.Resolve(), SkFonts.Ui(PadX, false), Theme.TextDim, new(4, 0, Bounds.Width - 8, Bounds.Height), ContentAlignment.MiddleLeft);
            return;
        }

        var dot = SkTheme.ToneText(Tone.Accent);

        for (var i = 0; i < chips.Count; i++)
        {
            var r = rects[i];
            r.Offset(-offset, y);

            // Skips tabs that lie wholly outside the visible width.
            if (r.Right < 0 || r.X > Bounds.Width) continue;

            var k = chips[i];
            var on = k.Id == active;

            if (on) c.FillRoundRect(r, 5, Color.FromArgb(0x5A, Theme.Accent));
            else SkPaint.Cap(c, new(r.X, r.Y, r.Width, r.Height - 1), 5);

            // Only unselected tabs get the hover outline.
            if (k.Id == hover && !on) c.StrokeRoundRect(RectangleF.Inflate(r, -.5f, -.5f), 5, Color.FromArgb(0x8C, Theme.Accent), 1);

            // The label's box leaves room for the dot on marked tabs, matching the 10 pixels that
            // Layout added.
            var txt = new RectangleF(r.X + PadX, r.Y, r.Width - PadX * 2 - (k.Mark ? 10 : 0), r.Height);
            c.DrawText(k.Text, Font, on ? Theme.Text : Theme.Text, txt, ContentAlignment.MiddleLeft);

            // Marked tabs carry a dot at their right end.
            if (k.Mark) c.FillEllipse(new(r.Right - PadX - 6, r.Y + r.Height / 2 - 3, 6, 6), dot);
        }

        // A row this long scrolls, and a page that scrolls says so with a fade.
        if (offset > .5f)
            c.FillRect(new(0, 0, 18, Bounds.Height), SkBrush.Linear(new(0, 0), new(18, 0),
                new SkStop(0, Color.FromArgb(0xC8, Theme.PanelTop)), new SkStop(1, Color.FromArgb(0, Theme.PanelTop))));

        // The right fade shows while part of the row is still hidden to the right. The .5 margin
        // keeps rounding from drawing it when the row is scrolled fully right.
        if (offset < total - Bounds.Width - .5f)
            c.FillRect(new(Bounds.Width - 18, 0, 18, Bounds.Height), SkBrush.Linear(new(Bounds.Width - 18, 0), new(Bounds.Width, 0),
                new SkStop(0, Color.FromArgb(0, Theme.PanelTop)), new SkStop(1, Color.FromArgb(0xC8, Theme.PanelTop))));
    }

    /// <summary>
    /// Returns the index of the tab under p, shifted by the same offset and y as Draw, or -1 for a
    /// gap or empty space.
    /// </summary>
    int At(PointF p)
    {
        for (var i = 0; i < rects.Count; i++)
        {
            var r = rects[i];
            r.Offset(-offset, (Bounds.Height - ChipH) / 2);
            if (r.Contains(p)) return i;
        }

        return -1;
    }

    protected override void OnPointerWheel(SkPointerEventArgs e)
    {
        base.OnPointerWheel(e);
        // When the row fits there is nothing to scroll, so the event is left unhandled.
        if (total <= Bounds.Width) return;

        // A notch of 120 moves the strip 60 pixels.
        offset -= e.Delta / 2f;
        Clamp();
        e.Handled = true;
        InvalidateVisual();
    }

    protected override void OnPointerDown(SkPointerEventArgs e)
    {
        base.OnPointerDown(e);
        if (e.Button != MouseButtons.Left) return;

        pressing = true;
        dragging = false;
        pressAt = e.Position;
        // The starting offset is kept so a drag moves relative to where it began, not by
        // accumulated deltas.
        pressOffset = offset;
        e.Handled = true;
    }

    protected override void OnPointerMove(SkPointerEventArgs e)
    {
        base.OnPointerMove(e);

        if (pressing)
        {
            if (!dragging && Math.Abs(e.X - pressAt.X) > 4) dragging = true;

            if (dragging)
            {
                // For example, with pressOffset 50 and the pointer moved 30 right, offset becomes
                // 20, so the row follows the pointer.
                offset = pressOffset - (e.X - pressAt.X);
                Clamp();
                InvalidateVisual();
            }

            // While a button is held, hover and tooltip are not updated.
            return;
        }

        // Hovering a tab shows its tooltip.
        var i = At(e.Position);
        var h = i >= 0 ? chips[i].Id : null;
        // Moving within the same tab returns here, so the tooltip is not reset and nothing is
        // redrawn.
        if (h == hover) return;
        hover = h;
        ToolTip = i >= 0 ? chips[i].Tip : default;
        InvalidateVisual();
    }

    protected override void OnPointerUp(SkPointerEventArgs e)
    {
        base.OnPointerUp(e);
        if (!pressing) return;
        // pressing is cleared before the drag check, so every release ends the press.
        pressing = false;

        // A drag that travelled is not a pick.
        if (dragging) return;

        var i = At(e.Position);
        if (i < 0) return;

        // Active is set before Picked, so handlers already see the new selection, scrolled into
        // view.
        Active = chips[i].Id;
        Picked?.Invoke(chips[i].Id);
    }

    protected override void OnPointerLeave()
    {
        base.OnPointerLeave();
        hover = null;
        InvalidateVisual();
    }

    protected override void OnCaptureLost()
    {
        base.OnCaptureLost();
        // Without this reset, the next move after capture is lost would still act as a drag.
        pressing = dragging = false;
    }
}
