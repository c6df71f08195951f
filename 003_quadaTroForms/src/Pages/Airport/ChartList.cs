/*
 * Turns grouped charts into one flat, scrollable list of header and chart rows that can be
 * clicked. SetGroups assigns each row a fixed top offset. ArrangeOverride compares the total
 * height with the viewport to decide whether the scroll bar shows. Draw and HitRow both place rows
 * through RowRect, which subtracts the bar's value. Hover and selection are tracked per row. A
 * left-button release on a new chart sets Selected and then raises ChartSelected. Setting Selected
 * from code does not raise the event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Airport;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace quadaTro.Forms.Pages.Airport;

/// <summary>Grouped, virtualised chart index: group-header rows interleaved
/// over charts. Per-chart heights are fixed by design token, so the build is
/// a single linear offset pass.</summary>
public sealed class ChartList : SkElement {
    /// <summary>
    /// A group with one header and 40 charts takes 22 + 40 × 26 = 1062 units of content height.
    /// </summary>
    private const float RowHeight = 26;
    private const float HeaderHeight = 22;
    private const float Pad = 4;

    /// <summary>
    /// Rows are kept in increasing Top order. Header rows have a null Chart, and chart rows have a
    /// null Header.
    /// </summary>
    private readonly List<Row> rows = new();
    /// <summary>
    /// One wheel or arrow step scrolls 78 units, which is three chart rows.
    /// </summary>
    private readonly SkScrollBar bar = new() { Visible = false, SmallChange = RowHeight * 3 };

    private AirportChart? selected;
    /// <summary>
    /// This only ever holds a chart row, because HitRow never returns header rows.
    /// </summary>
    private Row? hot;
    private UiText? message;

    public ChartList() {
        Cursor = Cursors.Hand;
        bar.ValueChanged += (_, _) => InvalidateVisual();
        AddChild(bar);
    }

    public event Action<AirportChart>? ChartSelected;

    public UiText? Message {
        get => message;
        set { message = value; InvalidateVisual(); }
    }

    /// <summary>The highlighted row; null when it has scrolled out of the
    /// loaded body.</summary>
    public AirportChart? Selected {
        get => selected;
        set { selected = value; InvalidateVisual(); }
    }

    /// <summary>
    /// Groups with no charts are skipped, so a header never appears on its own. For example, A with
    /// 2 charts, B with 0 and C with 1 gives rows at 0, 22, 48, 74 and 96, for a content height of
    /// 122. Selected is left unchanged.
    /// </summary>
    public void SetGroups(IEnumerable<(string Header, IReadOnlyList<AirportChart> Charts)> groups) {
        rows.Clear();
        hot = null;
        float top = 0;
        foreach (var (header, charts) in groups) {
            if (charts.Count == 0) continue;
            rows.Add(new Row { Header = header, Top = top, Height = HeaderHeight });
            top += HeaderHeight;
            foreach (var chart in charts) {
                rows.Add(new Row { Chart = chart, Top = top, Height = RowHeight });
                top += RowHeight;
            }
        }
        bar.Value = 0;
        InvalidateMeasure();
        InvalidateVisual();
    }

    /// <summary>
    /// Reading the last row is enough because SetGroups appends rows with growing offsets.
    /// </summary>
    private float ContentHeight => rows.Count == 0 ? 0 : rows[rows.Count - 1].Top + rows[rows.Count - 1].Height;

    protected override void ArrangeOverride(SizeF size) {
        var viewport = size.Height - Pad * 2;
        // The 0.5 tolerance keeps the bar hidden when content only just fits. For example, a
        // height of 208 gives a viewport of 200, so 122 units of content shows no bar.
        bar.Visible = ContentHeight > viewport + 0.5f;
        bar.Maximum = ContentHeight;
        bar.LargeChange = Math.Max(1, viewport);
        if (bar.Visible)
            bar.Arrange(new RectangleF(size.Width - Pad - SkScrollBar.Thickness, Pad,
                SkScrollBar.Thickness, viewport));
        else bar.Value = 0;
    }

    private RectangleF RowRect(Row row) {
        // When the bar shows, it reserves its own thickness plus a 3-unit gap on the right edge.
        var width = Bounds.Width - Pad - (bar.Visible ? SkScrollBar.Thickness + 3 : 0);
        // Rows move up by the scroll value only while the bar is visible, which matches
        // ArrangeOverride resetting the value when the bar is hidden.
        return new RectangleF(Pad, Pad + row.Top - (bar.Visible ? bar.Value : 0),
            width - Pad, row.Height);
    }

    protected override void Draw(SkCanvas c) {
        var area = new RectangleF(PointF.Empty, Bounds.Size);
        SkPaint.Screen(c, area);
        // An empty list shows the optional message in place of rows.
        if (rows.Count == 0) {
            var text = message?.Resolve();
            if (!string.IsNullOrEmpty(text))
                c.DrawText(text, SkFonts.Ui(11, true), Theme.TextDim, RectangleF.Inflate(area, -10, -10),
                    new SkTextStyle(ContentAlignment.MiddleCenter, wrap: true, ellipsis: true));
            return;
        }

        var viewport = new RectangleF(Pad, Pad, area.Width - Pad * 2, area.Height - Pad * 2);
        c.PushClip(viewport);
        var font = SkFonts.Ui(10);
        var header = SkFonts.Ui(9, true);
        var index = SkFonts.Mono(9, true);
        foreach (var row in rows) {
            var rect = RowRect(row);
            // Rows fully outside the clipped viewport are skipped.
            if (rect.Bottom < viewport.Top || rect.Top > viewport.Bottom) continue;
            if (row.Chart is null) {
                c.DrawText(row.Header, header, Theme.TextDim,
                    new RectangleF(rect.X + Pad + 2, rect.Y + 4, rect.Width - Pad * 2 - 4, rect.Height - 4),
                    ContentAlignment.MiddleLeft);
                continue;
            }

            var cell = RectangleF.Inflate(rect, 0, -1);
            // The selected chart gets the pressed fill plus an accent tick, and this takes
            // precedence over the hover style.
            if (row.Chart == selected) {
                SkPaint.Pressed(c, cell);
                c.FillRect(new RectangleF(cell.X + Pad + 1, cell.Y + cell.Height / 2 - 6, 3, 12), Theme.Accent);
            }
            else if (row == hot) SkPaint.Cap(c, new RectangleF(cell.X, cell.Y, cell.Width, cell.Height - 2));

            var number = row.Chart.IndexNumber;
            // With no index number the width is 0, so the title gets the whole cell.
            var numberWidth = string.IsNullOrEmpty(number) ? 0 : SkText.Width(number, index) + 8;
            c.DrawText(row.Chart.Title, font, Theme.Text,
                new RectangleF(cell.X + Pad + 10, cell.Y, cell.Width - Pad - 16 - numberWidth, cell.Height),
                ContentAlignment.MiddleLeft);
            if (numberWidth > 0)
                c.DrawText(number, index, Theme.TextDim,
                    new RectangleF(cell.Right - numberWidth - Pad, cell.Y, numberWidth, cell.Height),
                    ContentAlignment.MiddleRight);
        }
        c.PopClip();
    }

    private Row? HitRow(PointF p) {
        // Points over the scroll-bar column return null, so clicks there never select a row.
        if (bar.Visible && p.X >= Bounds.Width - Pad - SkScrollBar.Thickness - 3) return null;
        if (p.Y < Pad || p.Y > Bounds.Height - Pad) return null;
        // A linear scan that ignores header rows.
        return rows.FirstOrDefault(row => row.Chart is not null && RowRect(row).Contains(p));
    }

    protected override void OnPointerMove(SkPointerEventArgs e) {
        base.OnPointerMove(e);
        var next = HitRow(e.Position);
        // A repaint is requested only when the hovered row actually changes.
        if (next == hot) return;
        hot = next;
        InvalidateVisual();
    }

    protected override void OnPointerLeave() {
        base.OnPointerLeave();
        hot = null;
        InvalidateVisual();
    }

    protected override void OnPointerUp(SkPointerEventArgs e) {
        base.OnPointerUp(e);
        if (e.Button != MouseButtons.Left) return;
        var row = HitRow(e.Position);
        // Clicking the chart that is already selected raises no event.
        if (row is null || row.Chart == selected) return;
        selected = row.Chart;
        InvalidateVisual();
        // The event fires after the selection is stored, so handlers reading Selected see the new
        // chart.
        ChartSelected?.Invoke(row.Chart);
    }

    protected override void OnPointerWheel(SkPointerEventArgs e) {
        base.OnPointerWheel(e);
        // The wheel is handled only if nothing handled it first and the bar is shown; bar.Wheel's
        // result decides Handled.
        if (!e.Handled && bar.Visible) e.Handled = bar.Wheel(e.Delta);
    }

    private sealed class Row {
        public string? Header;
        public AirportChart? Chart;
        public float Top;
        public float Height;
    }
}
