using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.State;

namespace quadaTro.Forms.Pages.History;

/// <summary>
/// The logbook's flights, one row each: callsign and route, date and aircraft, the score. A click
/// selects a row, a right click asks for its menu.
/// </summary>
internal sealed class RecordList : SkElement
{
    private const float RowHeight = 44f;
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    private List<FlightLogRecord> items = new();
    private FlightLogRecord selected;
    private int hot = -1;

    public RecordList() => Cursor = Cursors.Hand;

    /// <summary>Raised with the new selection, null when none.</summary>
    public event Action<FlightLogRecord> SelectionChanged;

    /// <summary>Raised on a right click over a row.</summary>
    public event Action<FlightLogRecord> ContextRequested;

    public FlightLogRecord Selected
    {
        get => selected;
        set
        {
            if (ReferenceEquals(selected, value)) return;
            selected = value;
            InvalidateVisual();
            SelectionChanged?.Invoke(value);
        }
    }

    public void SetItems(List<FlightLogRecord> records)
    {
        items = records ?? new List<FlightLogRecord>();
        hot = -1;
        InvalidateMeasure();
        InvalidateVisual();
    }

    protected override SizeF MeasureOverride(SizeF available) => new(available.Width, items.Count * RowHeight);

    private int RowAt(float y) => y < 0 || y >= items.Count * RowHeight ? -1 : (int)(y / RowHeight);

    protected override void OnPointerMove(SkPointerEventArgs e)
    {
        base.OnPointerMove(e);
        var row = RowAt(e.Y);
        if (row != hot) { hot = row; InvalidateVisual(); }
    }

    protected override void OnPointerLeave()
    {
        base.OnPointerLeave();
        hot = -1;
        InvalidateVisual();
    }

    protected override void OnPointerUp(SkPointerEventArgs e)
    {
        base.OnPointerUp(e);
        var row = RowAt(e.Y);
        if (row < 0) return;
        Selected = items[row];
        if (e.Button == MouseButtons.Right) ContextRequested?.Invoke(items[row]);
    }

    protected override void Draw(SkCanvas c)
    {
        var w = Bounds.Width;
        var bold = SkFonts.Ui(11f, bold: true);
        var small = SkFonts.Ui(9f);
        var left = new SkTextStyle(ContentAlignment.MiddleLeft, false, true);
        for (var i = 0; i < items.Count; i++)
        {
            var r = items[i];
            var y = i * RowHeight;
            var row = new RectangleF(0f, y, w, RowHeight - 2f);
            if (ReferenceEquals(r, selected)) SkPaint.Flat(c, row, 6f, Color.FromArgb(40, Theme.Accent));
            else if (i == hot) SkPaint.Flat(c, row, 6f, Color.FromArgb(24, Theme.Text));
            var score = r.OverallScore.ToString(Inv);
            c.DrawText(score, SkFonts.Ui(14f, bold: true), Theme.Accent, new RectangleF(w - 44f, y, 36f, RowHeight - 2f), ContentAlignment.MiddleRight);
            c.DrawText((r.Callsign.Length > 0 ? r.Callsign + "  " : "") + r.Route, bold, Theme.Text, new RectangleF(8f, y + 3f, w - 56f, 20f), left);
            c.DrawText(r.LocalTime.ToString("yyyy-MM-dd HH:mm", Inv) + "  ·  " + r.Aircraft + (r.Career ? "  ·  ★" : ""), small, Theme.TextDim,
                new RectangleF(8f, y + 22f, w - 56f, 16f), left);
        }
    }
}
