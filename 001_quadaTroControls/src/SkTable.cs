using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace quadaTro.Controls
{
    /// <summary>Stock table: etched row separators, an embossed badge for tags and a skeuomorphic button per
    /// row, a status lamp for state, an embossed well holding a filled bar for progress. The first column
    /// flexes so the action column keeps its natural width; rows grow to fit wrapped text so cells never
    /// collide.</summary>
    public sealed class SkTable : SkElement
    {
        readonly List<SkColumn> columns = new List<SkColumn>();
        readonly List<SkCell[]> rows = new List<SkCell[]>();
        /// <summary>
        /// Column and row edges: xs holds columns+1 x positions and ys holds rows+1 y positions, so
        /// cell i spans [xs[i], xs[i+1]). ys starts as {0} so MeasureOverride can read its last
        /// entry before any layout has run.
        /// </summary>
        float[] xs = new float[0], ys = { 0f };
        /// <summary>
        /// -1 never matches a real width, so assigning it forces the next Layout call to rebuild xs
        /// and ys.
        /// </summary>
        float laidOutWidth = -1;
        (int, int) hot = (-1, -1), down = (-1, -1);
        int selectedRow = -1;
        int downRow = -1;
        bool showHeader = true;
        float HeaderHeight => showHeader ? 22f : 0f;

        /// <summary>Whether a click anywhere on a row (not just its embedded button) selects it, so a single
        /// selection can drive a detail editor pane above the table.</summary>
        public bool SelectableRows { get; set; }

        /// <summary>The clicked row, or -1. Assign to clear (for example after a CRUD op).</summary>
        public int SelectedRow
        {
            get => selectedRow;
            set { if (selectedRow == value) return; selectedRow = value; InvalidateVisual(); }
        }

        /// <summary>Visual bounds of one body row in ELEMENT-relative coords, so a host can line up an
        /// overlay with the rendered row.</summary>
        public RectangleF RowBounds(int row)
        {
            // Before layout, or for a row outside the laid-out range, the row position is
            // estimated with the fixed row height. For example, row 2 with the header shown gives
            // y = 2 + 22 + 2*28 = 80.
            if (row < 0 || row + 1 >= ys.Length) return new RectangleF(0, 2f + HeaderHeight + row * RowHeight, Bounds.Width, RowHeight);
            return new RectangleF(0, ys[row], Bounds.Width, ys[row + 1] - ys[row]);
        }

        /// <summary>When false, the column-title strip is hidden and the first body row aligns with the
        /// header's top edge. A banner already labels a table, so an actions table doesn't need to repeat its
        /// own column names; tables without a banner keep the default header.</summary>
        public bool ShowHeader
        {
            get => showHeader;
            // Hiding or showing the header moves every row by 22, so the cached layout has to be
            // discarded.
            set { if (showHeader == value) return; showHeader = value; laidOutWidth = -1; InvalidateMeasure(); }
        }
        const float MinFlexColumn = 64;
        const float RowHeight = 28;
        const float CellPad = 8, WrapPad = 10, StatusLead = 13;

        public event Action<int, int> CellButtonClick;
        /// <summary>A non-button click that landed on a row (selects it). Bubbles to the host so it can drive
        /// a detail editor pane.</summary>
        public event Action<int> RowSelected;

        /// <summary>
        /// Column widths depend on the column set, so the layout cache is reset here.
        /// </summary>
        public void SetColumns(params SkColumn[] list) { columns.Clear(); columns.AddRange(list); laidOutWidth = -1; InvalidateMeasure(); }
        /// <summary>Clears and reloads every body row. Each array has one entry per column; rows can carry
        /// heterogeneous cell kinds (status preview next to a button, say).</summary>
        public void SetRows(IEnumerable<SkCell[]> list) { rows.Clear(); rows.AddRange(list); if (selectedRow >= rows.Count) selectedRow = -1; laidOutWidth = -1; InvalidateMeasure(); }
        public int RowCount => rows.Count;

        protected override SizeF MeasureOverride(SizeF available)
        {
            Layout(available.Width);
            // The +2 matches the 2px top inset that Layout adds before the first row.
            return new SizeF(available.Width, ys[ys.Length - 1] + 2);
        }
        protected override void ArrangeOverride(SizeF size) => Layout(size.Width);

        void Layout(float width)
        {
            // Layout is skipped only when the width is unchanged and both edge arrays still match
            // the current column and row counts.
            if (Math.Abs(width - laidOutWidth) < 0.01f && xs.Length == columns.Count + 1 && ys.Length == rows.Count + 1) return;
            laidOutWidth = width;
            // Width > 0 is a fixed width, Width < 0 sizes the column to its content, and Width ==
            // 0 makes a flex column that counts as 0 in fixedSum.
            float[] natural = columns.Select((c, i) => c.Width > 0 ? c.Width : (c.Width < 0 ? NaturalWidth(i) : 0f)).ToArray();
            float fixedSum = natural.Sum(), flex = columns.Count(c => c.Width == 0);
            // 8 is the 4px inset on each side. xs[0] = 4 below supplies the left one.
            float available = Math.Max(0, width - 8);
            // When the natural widths exceed the bounds, fall back to a proportional fit so no column
            // overflows the table (the only way a flex column would otherwise yield below zero).
            float scale = fixedSum > 0 && fixedSum + flex * MinFlexColumn > available
                          ? Math.Max(0, available - flex * MinFlexColumn) / fixedSum : 1f;
            // Flex columns share what the scaled fixed columns leave. For example, width 400
            // leaves 392 available; with fixed columns of 200 and two flex columns, each flex
            // column gets 96.
            float each = flex > 0 ? Math.Max(0, available - fixedSum * scale) / flex : 0;
            xs = new float[columns.Count + 1];
            xs[0] = 4;
            for (int c = 0; c < columns.Count; c++) xs[c + 1] = xs[c] + (columns[c].Width == 0 ? each : natural[c] * scale);
            ys = new float[rows.Count + 1];
            ys[0] = 2 + HeaderHeight;
            for (int r = 0; r < rows.Count; r++)
            {
                float wantRow = RowHeight;
                for (int c = 0; c < columns.Count && c < rows[r].Length; c++)
                {
                    var cell = rows[r][c];
                    if (cell.Type != SkCell.CellKind.Text || cell.Text.Length == 0) continue;
                    // 16 is CellPad on both sides. The Math.Max(1, ...) keeps text measurement
                    // from getting a zero or negative wrap width.
                    float inner = Math.Max(1, xs[c + 1] - xs[c] - 16);
                    // The 1px narrower measure width adds margin so text that fits here also wraps
                    // the same way when drawn.
                    float cellH = TextHeight(cell, inner - 1) + WrapPad + 2;
                    wantRow = Math.Max(wantRow, cellH);
                }
                // Rounding row heights up keeps every row edge on a whole pixel, which the
                // separator snapping in Draw relies on.
                ys[r + 1] = ys[r] + (float)Math.Ceiling(wantRow);
            }
        }

        float NaturalWidth(int col)
        {
            // The column title sets the lower bound, so an empty or narrow column still fits its
            // header.
            float natural = MeasureText(columns[col].Title.Resolve(), SkFonts.Ui(9, true)).Width;
            foreach (var row in rows)
            {
                if (col >= row.Length) continue;
                var c = row[col];
                switch (c.Type)
                {
                    case SkCell.CellKind.Text:     natural = Math.Max(natural, Math.Max(MeasureText(c.Text, TextFont).Width,
                                                   c.Sub.Length > 0 ? MeasureText(c.Sub, SubFont).Width : 0)); break;
                    // Tags and buttons in one column share ButtonWidth, so badges and buttons line
                    // up at the same width.
                    case SkCell.CellKind.Tag:      natural = Math.Max(natural, ButtonWidth(col)); break;
                    case SkCell.CellKind.Status:   natural = Math.Max(natural, StatusLead + MeasureText(c.Text, TextFont).Width); break;
                    case SkCell.CellKind.Button:   natural = Math.Max(natural, ButtonWidth(col)); break;
                    case SkCell.CellKind.Progress: natural = Math.Max(natural, ProgressTextWidth(c.Text) + 6 + 40); break;
                }
            }
            return (float)Math.Ceiling(natural + 16 + 2); // inner padding + a small allowance
        }

        static SkFont SubFont => SkFonts.Ui(9);

        static float TextHeight(SkCell cell, float width) =>
            MeasureText(cell.Text, TextFont, width).Height + (cell.Sub.Length > 0 ? 1 + MeasureText(cell.Sub, SubFont, width).Height : 0);

        /// <summary>
        /// Reserving at least the width of "100%" keeps the bar track from changing length as the
        /// percentage text changes.
        /// </summary>
        static float ProgressTextWidth(string text) => Math.Max(MeasureText("100%", TextFont).Width, MeasureText(text, TextFont).Width) + 2;

        RectangleF CellRect(int row, int col) => new RectangleF(xs[col], ys[row], xs[col + 1] - xs[col], ys[row + 1] - ys[row]);

        static SkFont TextFont => SkFonts.Ui(11);
        static SkFont BadgeFont => SkFonts.Ui(9, true);

        protected override void Draw(SkCanvas c)
        {
            // The whole table sits on a single recessed well — cells stay flat with row separators between
            // them, so the surface reads as one carved-in panel rather than a stack of separate sockets.
            SkPaint.Screen(c, new RectangleF(PointF.Empty, Bounds.Size), 6);
            // If the rows or columns changed since the last layout, the edge arrays no longer
            // match, so only the background well is drawn.
            if (xs.Length != columns.Count + 1 || ys.Length != rows.Count + 1) return;
            var header = SkFonts.Ui(9, true);
            for (int col = 0; col < columns.Count && showHeader; col++)
                c.DrawText(columns[col].Title.Resolve(), header, Theme.TextDim,
                    new RectangleF(xs[col] + CellPad, 2, xs[col + 1] - xs[col] - CellPad * 2, HeaderHeight), columns[col].Align);
            for (int row = 0; row < rows.Count; row++)
            {
                // Snapping to a whole pixel minus 0.5 centres the 1px line on a pixel row so it
                // renders sharp.
                float sepY = (float)Math.Round(ys[row]) - 0.5f;
                // With the header hidden, the first row has nothing above it, so its etched
                // separator is left out.
                if (row > 0 || showHeader) c.DrawLine(8, sepY, Bounds.Width - 8, sepY, Theme.Lowlight, 1);
                if (row > 0 || showHeader) c.DrawLine(8, sepY + 1, Bounds.Width - 8, sepY + 1, Color.FromArgb(Theme.Highlight.A / 2, Theme.Highlight), 1);
                if (row == selectedRow)
                {
                    // The band starts 2px below the separator pair and stops 1px above the next
                    // one, so it never covers the etched lines.
                    var band = new RectangleF(4, sepY + 2, Bounds.Width - 8, ys[row + 1] - ys[row] - 3);
                    SkPaint.Pressed(c, band, 4);
                    c.FillRect(new RectangleF(band.X + 4, band.Y + (band.Height - 12) / 2, 3, 12), Theme.Accent);
                }
                var cells = rows[row];
                for (int col = 0; col < columns.Count && col < cells.Length; col++)
                    DrawCell(c, cells[col], CellRect(row, col), col, hot == (row, col), down == (row, col) && hot == (row, col));
            }
        }

        void DrawCell(SkCanvas c, SkCell cell, RectangleF r, int col, bool hovered, bool pressed)
        {
            var align = columns[col].Align;
            var inner = new RectangleF(r.X + CellPad, r.Y, r.Width - CellPad * 2, r.Height);
            switch (cell.Type)
            {
                case SkCell.CellKind.Text:
                    if (cell.Sub.Length == 0)
                    {
                        c.DrawText(cell.Text, TextFont, Theme.Text, inner, new SkTextStyle(align, true, true));
                    }
                    else
                    {
                        float textH = MeasureText(cell.Text, TextFont, inner.Width).Height;
                        float subH = MeasureText(cell.Sub, SubFont, inner.Width).Height;
                        // Text and sub-line are centred as one block. Math.Max keeps the block
                        // top-aligned when the row is shorter than the block.
                        float blockY = inner.Y + Math.Max(0, (inner.Height - textH - 1 - subH) / 2);
                        var textAlign = align == ContentAlignment.MiddleRight ? ContentAlignment.TopRight
                                       : align == ContentAlignment.MiddleCenter ? ContentAlignment.TopCenter
                                       : ContentAlignment.TopLeft;
                        c.DrawText(cell.Text, TextFont, Theme.Text, new RectangleF(inner.X, blockY, inner.Width, textH + 1), new SkTextStyle(textAlign, true, true));
                        c.DrawText(cell.Sub, SubFont, Theme.TextDim, new RectangleF(inner.X, blockY + textH + 1, inner.Width, subH + 1), new SkTextStyle(textAlign, true, true));
                    }
                    break;
                case SkCell.CellKind.Tag:
                {
                    // Any button in this column makes the badges 18px tall instead of 16, so they
                    // sit evenly with the 20px buttons.
                    bool stacked = rows.Any(x => col < x.Length && x[col].Type == SkCell.CellKind.Button);
                    float h = stacked ? 18f : 16f;
                    var badge = Place(Math.Min(inner.Width, ButtonWidth(col)), h, inner, align);
                    if (stacked) badge.Offset(0, -1); // optically center above a stacked button's shadow
                    SkPaint.ToneFill(c, badge, 3, cell.Kind.ToTone(), false, false);
                    c.DrawText(cell.Text, BadgeFont, Color.White, badge, ContentAlignment.MiddleCenter);
                    break;
                }
                case SkCell.CellKind.Status:
                {
                    var textSize = MeasureText(cell.Text, TextFont);
                    // The status text is clipped to whatever width is left after the lamp lead,
                    // and never gets a negative width.
                    float textW = Math.Min(textSize.Width + 1, Math.Max(0, inner.Width - StatusLead));
                    var pair = Place(StatusLead + textW, r.Height, inner, align);
                    var lamp = new PointF(pair.X + 3.5f, r.Y + r.Height / 2);
                    // Kind.Default reads as a grey lamp; success and warn use the lamp palette, other kinds
                    // their tone's colour.
                    var lampColor = cell.Kind == Kind.Default
                        ? SkTheme.Of(Tone.Gray).Top
                        : cell.Kind == Kind.Success ? SkTheme.LampGreen
                        : cell.Kind == Kind.Warn ? SkTheme.LampAmber
                        : SkTheme.Of(cell.Kind.ToTone()).Top;
                    SkPaint.Lamp(c, lamp, 3.5f, lampColor);
                    c.DrawText(cell.Text, TextFont, cell.Kind == Kind.Default ? Theme.TextDim : Theme.Text,
                        new RectangleF(pair.X + StatusLead, r.Y, textW, r.Height), ContentAlignment.MiddleLeft);
                    break;
                }
                case SkCell.CellKind.Progress:
                {
                    float textW = ProgressTextWidth(cell.Text);
                    var track = new RectangleF(inner.X, r.Y + (r.Height - 6) / 2, Math.Max(0, inner.Width - textW - 6), 6);
                    if (track.Width > 12)
                    {
                        SkPaint.Slot(c, track, 3);
                        // cell.Value scales the inner track width, so 0.5 fills half of it. Any
                        // positive fill is drawn at least 3px wide so it stays visible.
                        float fill = (track.Width - 2) * cell.Value;
                        if (fill > 0)
                        {
                            var fillRect = new RectangleF(track.X + 1, track.Y + 1, Math.Max(3, fill), track.Height - 2);
                            // Progress reads as the semantic tone's bright segment.
                            var tone = cell.Kind.ToTone();
                            var tc = SkTheme.Of(tone);
                            c.FillRoundRect(fillRect, 2, SkBrush.Vertical(fillRect, tc.Top, tc.Bottom));
                        }
                    }
                    else track.Width = -6;
                    // When the track is too narrow it is not drawn. Its width becomes -6, so
                    // track.Right + 6 equals inner.X and the text gets the whole cell.
                    c.DrawText(cell.Text, TextFont, Theme.Text, new RectangleF(track.Right + 6, r.Y, inner.Right - track.Right - 6, r.Height), ContentAlignment.MiddleRight);
                    break;
                }
                default: // Button
                {
                    var button = ButtonRect(col, inner);
                    // A pressed button drops 1px and loses 1px of its shadow, so it looks pushed
                    // in.
                    if (pressed) button.Offset(0, 1);
                    var shell = new RectangleF(button.X, button.Y, button.Width, button.Height - (pressed ? 1 : 2));
                    // The default kind keeps the neutral cap; other kinds wear their tone's fill.
                    if (cell.Kind == Kind.Default) { SkPaint.Cap(c, shell, 5); c.DrawText(cell.Text, BadgeFont, Theme.Text, shell, ContentAlignment.MiddleCenter); }
                    else { SkPaint.ToneFill(c, shell, 5, cell.Kind.ToTone(), !pressed, hovered && cell.Kind.ToTone() != Tone.Gray);
                           c.DrawText(cell.Text, BadgeFont, Color.White, shell, ContentAlignment.MiddleCenter); }
                    break;
                }
            }
        }

        /// <summary>
        /// The hit test in HitButton uses this same rectangle, so clicks match what is drawn.
        /// </summary>
        RectangleF ButtonRect(int col, RectangleF inner) => Place(Math.Min(inner.Width, ButtonWidth(col)), 20, inner, columns[col].Align);

        float ButtonWidth(int col)
        {
            float w = 0;
            foreach (var row in rows)
                if (col < row.Length && (row[col].Type == SkCell.CellKind.Button || row[col].Type == SkCell.CellKind.Tag))
                    w = Math.Max(w, MeasureText(row[col].Text, BadgeFont).Width);
            // 18 is the horizontal padding around the widest label. It applies to both tags and
            // buttons in the column.
            return w + 18;
        }

        static RectangleF Place(float w, float h, RectangleF r, ContentAlignment align)
        {
            float x = align == ContentAlignment.MiddleRight ? r.Right - w
                     : align == ContentAlignment.MiddleCenter ? r.X + (r.Width - w) / 2 : r.X;
            return new RectangleF(x, r.Y + (r.Height - h) / 2, w, h);
        }

        (int, int) HitButton(PointF p)
        {
            // The hit test is skipped until the layout matches the current columns.
            if (xs.Length != columns.Count + 1) return (-1, -1);
            int row = HitRow(p);
            if (row < 0) return (-1, -1);
            for (int col = 0; col < columns.Count && col < rows[row].Length; col++)
            {
                if (rows[row][col].Type != SkCell.CellKind.Button) continue;
                var cr = CellRect(row, col);
                var inner = new RectangleF(cr.X + CellPad, cr.Y, cr.Width - CellPad * 2, cr.Height);
                if (ButtonRect(col, inner).Contains(p)) return (row, col);
            }
            return (-1, -1);
        }

        int HitRow(PointF p)
        {
            if (ys.Length != rows.Count + 1) return -1;
            for (int r = 0; r < rows.Count; r++) if (p.Y >= ys[r] && p.Y < ys[r + 1]) return r;
            return -1;
        }

        protected override void OnPointerMove(SkPointerEventArgs e)
        {
            base.OnPointerMove(e);
            var now = HitButton(e.Position);
            // The hand cursor shows over buttons, and over any row when rows are selectable.
            Cursor = now.Item1 >= 0 || (SelectableRows && HitRow(e.Position) >= 0) ? System.Windows.Forms.Cursors.Hand : null;
            if (now == hot) return;
            hot = now;
            InvalidateVisual();
        }
        protected override void OnPointerLeave() { base.OnPointerLeave(); hot = (-1, -1); InvalidateVisual(); }
        protected override void OnPointerDown(SkPointerEventArgs e)
        {
            base.OnPointerDown(e);
            down = HitButton(e.Position);
            // Remember the row under a non-button press so a release on the same row selects it.
            downRow = down.Item1 < 0 && SelectableRows ? HitRow(e.Position) : -1;
            InvalidateVisual();
        }
        protected override void OnPointerUp(SkPointerEventArgs e)
        {
            base.OnPointerUp(e);
            var pressed = down;
            down = (-1, -1);
            InvalidateVisual();
            // A button click fires only when the release lands on the same button that was
            // pressed, so dragging off the button cancels it.
            if (pressed.Item1 >= 0 && HitButton(e.Position) == pressed && IsEnabled)
                CellButtonClick?.Invoke(pressed.Item1, pressed.Item2);
            int pressedRow = downRow;
            downRow = -1;
            // A row is selected only when the press and release both land on that row and the
            // release is not on a button. SelectedRow is set before RowSelected fires, so handlers
            // see the new value.
            if (pressedRow >= 0 && HitButton(e.Position).Item1 < 0 && HitRow(e.Position) == pressedRow && IsEnabled)
            {
                SelectedRow = pressedRow;
                RowSelected?.Invoke(pressedRow);
            }
        }
    }
}
