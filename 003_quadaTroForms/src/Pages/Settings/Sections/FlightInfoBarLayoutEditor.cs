/*
 * Lets the user arrange the flight info bar's items by dragging chips between a left row, a right
 * row and a hidden area, or by clicking a chip to move it. Compute and Flow turn three key lists
 * into a Plan of zone boxes and chip rectangles. Measure and arrange build either a base plan from
 * Layout or, while dragging, a preview plan with the pressed chip moved to the current target.
 * Draw and hit-testing read the plan stored by arrange. The pointer handlers step through press,
 * threshold, drag and drop using shared fields. Drop writes the result into Layout and raises
 * Changed only when Layout's string form differs afterward.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Settings;

namespace quadaTro.Forms.Pages.Settings.Sections
{
    /// <summary>门户上方信息栏的拖拽布局板。左上方、右上方与「隐藏」三个区域,
    /// 每格一个标签,在区域之间拖就重排、拖进「隐藏」就关掉。</summary>
    internal sealed class FlightInfoBarLayoutEditor : SkElement
    {
        private const float Pad = 6f;    // 区域内边距
        private const float Gap = 4f;    // 标签间距
        private const float LineGap = 4f;// 换行间距
        /// <summary>
        /// DrawChip draws the body 2px shorter than this, so the bottom strip is left for the
        /// shadow.
        /// </summary>
        private const float ChipH = 20f; // 标签高(含下方各 2px 阴影)
        private const float CaptionH = 16f;
        /// <summary>
        /// Extra horizontal room added to the measured text width in ChipWidth, not spacing between
        /// chips.
        /// </summary>
        private const float MidGap = 14f;
        /// <summary>
        /// The pointer must move more than this many pixels on either axis from the press point
        /// before a press becomes a drag; smaller moves end as a click.
        /// </summary>
        private const float DragStart = 4f;

        /// <summary>一个区域:它占哪块版面、里面按顺序是哪些格子、算出来的几何。</summary>
        private sealed class Zone
        {
            public FlightInfoBarSide Side;
            public RectangleF Box;                 // 区域版面
            public List<string> Keys;              // 区域里的格子,按顺序
            /// <summary>
            /// Flow appends one rectangle per key and then assigns by index, so Chips[i] belongs to
            /// Keys[i]; each Zone must be flowed only once.
            /// </summary>
            public List<RectangleF> Chips = new List<RectangleF>(); // 与 Keys 对位
        }

        /// <summary>一次重排算出来的全部几何。拖动中会临时算一份「假如按预览重排」的。</summary>
        private sealed class Plan
        {
            public Zone Left, Right, Hidden;
            public float DividerY;      // 两行之间的细线
            public float BarBottom;     // 信息栏的底
            public float HiddenCaptionY;// 「隐藏」小标题的顶
            public float Height;
            /// <summary>
            /// KeyAt and RectOf search zones in this order, and Draw paints them in this order.
            /// </summary>
            public IEnumerable<Zone> Zones => new[] { Left, Right, Hidden };
        }

        /// <summary>
        /// Set by ArrangeOverride; while it is null, KeyAt finds nothing and Draw builds a base
        /// plan of its own.
        /// </summary>
        private Plan plan;
        private string pressKey, hoverKey;
        /// <summary>
        /// grab is the press offset inside the chip, so the floating chip keeps the same spot under
        /// the pointer while dragged.
        /// </summary>
        private System.Drawing.PointF pressAt, pointer, grab;
        private bool dragging;
        /// <summary>
        /// Written by UpdateTarget; OnPointerMove compares the pair before and after to decide
        /// whether the preview needs re-measuring.
        /// </summary>
        private FlightInfoBarSide targetSide;
        private int targetIndex;

        public FlightInfoBarLayoutEditor(FlightInfoBarLayout layout)
        {
            Layout = layout;
            ToolTip = (UiText)"flightInfoBarLayoutHint";
        }

        public event EventHandler Changed;
        public FlightInfoBarLayout Layout { get; }

        public void Refresh()
        {
            // Drops any press or drag in progress, so a stale pressKey cannot outlive a change to
            // Layout made from outside.
            CancelDrag();
            InvalidateMeasure();
            InvalidateVisual();
        }

        private static SkFont Font => SkFonts.Ui(10f, true);
        private static SkFont CaptionFont => SkFonts.Ui(9f, true);

        private static string NameOf(string key)
        {
            // First throws if the key is absent from Catalog, so every key passed here must be a
            // Catalog key.
            return ((UiText)FlightInfoBarLayout.Catalog.First(i => i.Key == key).NameKey).Resolve();
        }

        /// <summary>
        /// The text width is rounded up, then MidGap is added: a 37.2px name gives 38 + 14 = 52px.
        /// </summary>
        private static float ChipWidth(string key) => (float)Math.Ceiling(MeasureText(NameOf(key), Font, 0f).Width) + MidGap;

        /// <summary>「隐藏」区里的格子,按默认顺序列出来。</summary>
        private List<string> HiddenKeys() => FlightInfoBarLayout.Catalog
            .Select(i => i.Key).Where(k => Layout.SideOf(k) == FlightInfoBarSide.Hidden).ToList();

        /// <summary>按区域里的顺序排,自动换行。每个区域的高度跟着内容走,谁也不撑满别的区域。</summary>
        private Plan Compute(float width, List<string> left, List<string> right, List<string> hidden)
        {
            var p = new Plan();
            // Zones stack from top to bottom: captions, the left row, a divider, the right row,
            // the hidden caption, then the hidden zone.
            var top = CaptionH;                                  // 两个小标题各占一行
            p.Left = new Zone { Side = FlightInfoBarSide.Left, Keys = left };
            p.Right = new Zone { Side = FlightInfoBarSide.Right, Keys = right };

            // An empty row still reserves one chip height, so the zone has room for its drop hint.
            // With one row of chips, DividerY = 16 + 6 + 20 + 7 = 49.
            var leftH = Math.Max(ChipH, Flow(p.Left, Pad, width - Pad, top + Pad, false));
            p.DividerY = top + Pad + leftH + 7f;
            // The right row starts 7px below the divider and is right-aligned. Continuing the
            // example: it starts at 56, and its box spans 49 to 82, which becomes BarBottom.
            var rightH = Math.Max(ChipH, Flow(p.Right, Pad, width - Pad, p.DividerY + 7f, true));
            p.Left.Box = new RectangleF(0f, top, width, p.DividerY - top);
            p.Right.Box = new RectangleF(0f, p.DividerY, width, 7f + rightH + Pad);
            p.BarBottom = p.Right.Box.Bottom;

            p.HiddenCaptionY = p.BarBottom + Pad;
            var hiddenTop = p.HiddenCaptionY + CaptionH;
            p.Hidden = new Zone { Side = FlightInfoBarSide.Hidden, Keys = hidden };
            var hiddenH = Flow(p.Hidden, Pad, width - Pad, hiddenTop + Pad, false);
            // The 12 is Pad above and below the chips. In the example, the hidden caption starts
            // at 88, the box starts at 104, and Height is 104 + 32 = 136.
            p.Hidden.Box = new RectangleF(0f, hiddenTop, width, 12f + Math.Max(ChipH, hiddenH));
            p.Height = p.Hidden.Box.Bottom;
            return p;
        }

        /// <summary>把一个区域里的格子排成若干行,写进它的 Chips。返回行集的高度。</summary>
        private static float Flow(Zone zone, float x0, float x1, float y0, bool alignRight)
        {
            // Clamped to at least 1 so a zero or negative width still yields a usable span.
            var avail = Math.Max(1f, x1 - x0);
            // 先按容纳切成行
            var rows = new List<List<int>>();
            var row = new List<int>();
            float rowW = 0f;
            // Chips wider than the zone are narrowed to fit, so each chip fits on a row by itself.
            var widths = zone.Keys.Select(k => Math.Min(ChipWidth(k), avail)).ToList();
            for (int i = 0; i < widths.Count; i++)
            {
                // Greedy wrapping in which a row's first chip is always placed. With avail 100 and
                // widths 40, 40, 30, the row reaches 84, then 118 would overflow, so 30 starts the
                // second row.
                var needed = row.Count == 0 ? widths[i] : rowW + Gap + widths[i];
                if (row.Count > 0 && needed > avail)
                {
                    rows.Add(row);
                    row = new List<int>();
                    needed = widths[i];
                }
                row.Add(i);
                rowW = needed;
            }
            if (row.Count > 0) rows.Add(row);

            // Pre-fills empty rectangles so the loop below can assign by key index rather than in
            // row order.
            zone.Chips.AddRange(new RectangleF[widths.Count]);
            for (int r = 0; r < rows.Count; r++)
            {
                var rowWidth = rows[r].Sum(i => widths[i]) + Gap * (rows[r].Count - 1);
                // Right-aligned rows end at x1 and grow leftward.
                var x = alignRight ? x1 - rowWidth : x0;
                var y = y0 + r * (ChipH + LineGap);
                foreach (var i in rows[r])
                {
                    zone.Chips[i] = new RectangleF(x, y, widths[i], ChipH);
                    x += widths[i] + Gap;
                }
            }
            // Returns 0 for an empty zone; Compute enforces the one-row minimum itself.
            return rows.Count == 0 ? 0f : rows.Count * ChipH + (rows.Count - 1) * LineGap;
        }

        /// <summary>
        /// Copies Layout's lists, so Drop editing Layout.Left or Layout.Right later cannot shift
        /// the Keys stored in an existing plan away from its Chips.
        /// </summary>
        private Plan BasePlan(float width) => Compute(width,
            new List<string>(Layout.Left), new List<string>(Layout.Right), HiddenKeys());

        /// <summary>把被拖的格子摘出来、按预览目标插进去,排一份假的几何。</summary>
        private Plan PreviewPlan(float width)
        {
            var left = Layout.Left.Where(k => k != pressKey).ToList();
            var right = Layout.Right.Where(k => k != pressKey).ToList();
            var hidden = HiddenKeys().Where(k => k != pressKey).ToList();
            // Clamping lets an index past the end append.
            if (targetSide == FlightInfoBarSide.Left) left.Insert(Math.Min(targetIndex, left.Count), pressKey);
            else if (targetSide == FlightInfoBarSide.Right) right.Insert(Math.Min(targetIndex, right.Count), pressKey);
            else
            {
                // 「隐藏」区保持默认顺序。
                hidden = FlightInfoBarLayout.Catalog.Select(i => i.Key)
                    .Where(k => k == pressKey || hidden.Contains(k)).ToList();
            }
            return Compute(width, left, right, hidden);
        }

        /// <summary>指针在哪个区域,应该落到哪一格。</summary>
        private void UpdateTarget()
        {
            var width = Bounds.Width;
            // Geometry is computed without the pressed chip, so the index counts positions in the
            // list that has the chip removed, which is what PreviewPlan and Drop insert into.
            var p = Compute(width,
                Layout.Left.Where(k => k != pressKey).ToList(),
                Layout.Right.Where(k => k != pressKey).ToList(), HiddenKeys().Where(k => k != pressKey).ToList());
            // Points at or below BarBottom + 3 pick the hidden zone. Points above the divider,
            // including the caption strip, pick the left row.
            var zone = pointer.Y >= p.BarBottom + 3f ? p.Hidden
                : pointer.Y < p.DividerY ? p.Left : p.Right;
            targetSide = zone.Side;
            var index = 0;
            // Counts chips that come before the pointer in reading order: chips on earlier rows,
            // plus chips on the pointer's row whose midpoint is left of it. For chips at x 6–46
            // and 50–90 with the pointer at x 60 on that row, the index is 1.
            foreach (var r in zone.Chips)
            {
                var belowIt = pointer.Y > r.Bottom + 2f;
                var beforeIt = pointer.Y >= r.Top - 2f && pointer.X > r.X + r.Width / 2f;
                if (belowIt || beforeIt) index++;
            }
            targetIndex = index;
        }

        protected override SizeF MeasureOverride(SizeF available)
        {
            // Falls back to 400px when the available width is zero or unbounded.
            var width = available.Width > 0 && !float.IsInfinity(available.Width) ? available.Width : 400f;
            // Measuring the preview lets the height grow or shrink live when the dragged chip
            // would add or remove a wrapped row.
            var p = dragging ? PreviewPlan(width) : BasePlan(width);
            return new SizeF(width, p.Height);
        }

        protected override void ArrangeOverride(SizeF size)
        {
            plan = dragging ? PreviewPlan(size.Width) : BasePlan(size.Width);
        }

        protected override void Draw(SkCanvas c)
        {
            var p = plan ?? BasePlan(Bounds.Width);
            // The bar's well covers both rows, from below the captions down to BarBottom.
            var full = new RectangleF(0f, CaptionH, Bounds.Width, p.BarBottom - CaptionH);
            SkPaint.Engraved(c, L("flightInfoBarLeft"), CaptionFont, Theme.TextDim,
                new RectangleF(2f, 0f, full.Width / 2f, CaptionH), System.Drawing.ContentAlignment.MiddleLeft);
            SkPaint.Engraved(c, L("flightInfoBarRight"), CaptionFont, Theme.TextDim,
                new RectangleF(full.Width / 2f, 0f, full.Width / 2f - 2f, CaptionH), System.Drawing.ContentAlignment.MiddleRight);
            SkPaint.Engraved(c, L("flightInfoBarHidden"), CaptionFont, Theme.TextDim,
                new RectangleF(2f, p.HiddenCaptionY, full.Width - 4f, CaptionH), System.Drawing.ContentAlignment.MiddleLeft);

            // 信息栏一整块凹窝,两行之间一道分隔线;画在格子底下。
            SkPaint.Screen(c, full, 6f);
            c.DrawLine(full.X + 6f, p.DividerY, full.Right - 6f, p.DividerY, Theme.Lowlight, 1f);
            // 隐藏区另起一块凹窝,以便和信息栏分开。
            SkPaint.Screen(c, p.Hidden.Box, 6f);
            foreach (var zone in p.Zones)
            {
                // An empty zone shows a drop hint inside its box.
                if (zone.Keys.Count == 0)
                {
                    var hint = RectangleF.Inflate(zone.Box, -Pad, -Pad);
                    c.DrawText(L("flightInfoBarDropHere"), CaptionFont, Theme.TextDim, hint,
                        System.Drawing.ContentAlignment.MiddleCenter);
                }
                if (dragging && zone.Side == targetSide)
                {
                    // 信息栏两行共用一个凹窝,框住半块等于框住整块,看起来目标是信息栏。
                    // 框应该框住它正在落下的那一行。
                    var frame = zone.Side == FlightInfoBarSide.Hidden ? zone.Box
                        : RectangleF.Inflate(zone.Box, -3f, -3f);
                    c.StrokeRoundRect(RectangleF.Inflate(frame, -0.5f, -0.5f), 5f,
                        System.Drawing.Color.FromArgb(160, Theme.Accent.R, Theme.Accent.G, Theme.Accent.B), 1.5f);
                }
                for (var i = 0; i < zone.Keys.Count; i++)
                {
                    var key = zone.Keys[i];
                    var r = zone.Chips[i];
                    // During a drag the plan is the preview, so this slot marks where the chip
                    // will land, not where it came from.
                    if (dragging && key == pressKey)
                    {
                        // 被拖的那一格留个占位：实槽(凹下去的空格),不显示实际图标。
                        SkPaint.Slot(c, r, 4f);
                        c.StrokeRoundRect(RectangleF.Inflate(r, -0.5f, -0.5f), 4f, Theme.Accent, 1f);
                    }
                    else
                    {
                        // Chips in the hidden zone are drawn inactive, and hover is suppressed
                        // while dragging.
                        DrawChip(c, key, r, zone.Side != FlightInfoBarSide.Hidden, !dragging && key == hoverKey);
                    }
                }
            }

            if (dragging)
            {
                // 跟着指针走,而不是显示在新位置:拿起来了就该跟手。
                var w = ChipWidth(pressKey);
                // The floating chip is clamped inside the control and drawn last, so it stays on
                // top of everything else.
                var x = Math.Max(0f, Math.Min(Bounds.Width - w, pointer.X - grab.X));
                var y = Math.Max(0f, Math.Min(Bounds.Height - ChipH, pointer.Y - grab.Y));
                var r = new RectangleF(x, y, w, ChipH);
                DrawChip(c, pressKey, r, true, false);
                c.StrokeRoundRect(RectangleF.Inflate(r, -0.5f, -0.5f), 4f, Theme.Accent, 1.5f);
            }
        }

        private void DrawChip(SkCanvas c, string key, RectangleF r, bool active, bool hover)
        {
            var body = new RectangleF(r.X, r.Y, r.Width, r.Height - 2f);
            if (active) SkPaint.Cap(c, body, 4f);    // 在板子里 = 被凸起(同终端开关)
            else c.StrokeRoundRect(RectangleF.Inflate(body, -0.5f, -0.5f), 4f,
                hover ? Theme.Accent : Theme.Lowlight, 1f);
            // The raised cap does not use the hover colour, so a hovered active chip gets a
            // translucent accent outline instead.
            if (active && hover)
            {
                c.StrokeRoundRect(RectangleF.Inflate(body, -0.5f, -0.5f), 4f,
                    System.Drawing.Color.FromArgb(140, Theme.Accent.R, Theme.Accent.G, Theme.Accent.B), 1f);
            }
            c.DrawText(NameOf(key), Font, active ? Theme.Text : Theme.TextDim, body,
                System.Drawing.ContentAlignment.MiddleCenter);
        }

        private static string L(string key) => ((UiText)key).Resolve();

        private string KeyAt(System.Drawing.PointF p)
        {
            if (plan == null) return null;
            foreach (var zone in plan.Zones)
            {
                for (var i = 0; i < zone.Keys.Count; i++)
                    if (zone.Chips[i].Contains(p)) return zone.Keys[i];
            }
            return null;
        }

        private RectangleF RectOf(string key)
        {
            foreach (var zone in plan.Zones)
            {
                for (var i = 0; i < zone.Keys.Count; i++)
                    if (zone.Keys[i] == key) return zone.Chips[i];
            }
            // Returns an empty rectangle when the key is not in the plan.
            return RectangleF.Empty;
        }

        protected override void OnPointerDown(SkPointerEventArgs e)
        {
            base.OnPointerDown(e);
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
            pressKey = KeyAt(e.Position);
            // Presses that miss every chip stay unhandled and start nothing.
            if (pressKey == null) return;
            e.Handled = true;
            pressAt = pointer = e.Position;
            var r = RectOf(pressKey);
            grab = new System.Drawing.PointF(e.X - r.X, e.Y - r.Y);
        }

        protected override void OnPointerMove(SkPointerEventArgs e)
        {
            base.OnPointerMove(e);
            pointer = e.Position;
            // Dragging continues only while the left button is held; otherwise the handler falls
            // through to hover tracking.
            if (pressKey != null && (e.Button & System.Windows.Forms.MouseButtons.Left) != 0)
            {
                if (!dragging)
                {
                    if (Math.Abs(pointer.X - pressAt.X) > DragStart || Math.Abs(pointer.Y - pressAt.Y) > DragStart)
                    {
                        dragging = true;
                        Cursor = System.Windows.Forms.Cursors.SizeAll;
                    }
                    else return;
                }
                var before = (targetSide, targetIndex);
                UpdateTarget();
                // The preview depends only on the target, so layout is redone only when the target
                // changes. The floating chip moves on every event, so the control is always
                // redrawn.
                if (before != (targetSide, targetIndex)) InvalidateMeasure();
                InvalidateVisual();
                return;
            }
            var key = KeyAt(pointer);
            if (key == hoverKey) return;
            hoverKey = key;
            Cursor = key != null ? System.Windows.Forms.Cursors.Hand : null;
            InvalidateVisual();
        }

        protected override void OnPointerUp(SkPointerEventArgs e)
        {
            base.OnPointerUp(e);
            var pressed = pressKey;
            if (pressed == null) return;
            if (dragging)
            {
                pointer = e.Position;
                // The target is recomputed at the release point, not taken from the last move.
                UpdateTarget();
                Drop(pressed, targetSide, targetIndex);
            }
            else if (KeyAt(e.Position) == pressed)
            {
                // 单击:隐藏区里的格子加到信息栏左侧,其余的收进隐藏区。
                var side = Layout.SideOf(pressed) == FlightInfoBarSide.Hidden
                    ? FlightInfoBarSide.Left : FlightInfoBarSide.Hidden;
                // int.MaxValue is clamped in Drop, so the chip is appended at the end of the row.
                Drop(pressed, side, int.MaxValue);
            }
            CancelDrag();
            hoverKey = KeyAt(e.Position);
            Cursor = hoverKey != null ? System.Windows.Forms.Cursors.Hand : null;
            // Re-measures because the drop may have changed the number of rows.
            InvalidateMeasure();
            InvalidateVisual();
        }

        protected override void OnPointerLeave()
        {
            base.OnPointerLeave();
            // Hover is left as it is while dragging.
            if (dragging || hoverKey == null) return;
            hoverKey = null;
            InvalidateVisual();
        }

        protected override void OnCaptureLost()
        {
            base.OnCaptureLost();
            // Losing capture abandons the drag without dropping anything.
            CancelDrag();
            InvalidateMeasure();
            InvalidateVisual();
        }

        private void CancelDrag()
        {
            pressKey = null;
            dragging = false;
            Cursor = null;
        }

        private void Drop(string key, FlightInfoBarSide side, int index)
        {
            // Changes are detected by comparing Layout's string form before and after the drop.
            var before = Layout.ToString();
            Layout.SetSide(key, side);
            var target = side == FlightInfoBarSide.Left ? Layout.Left
                : side == FlightInfoBarSide.Right ? Layout.Right : null;
            if (target != null)
            {
                // The key is removed before inserting, so the index lines up with UpdateTarget's
                // list, which excluded it; Remove does nothing if the key is absent.
                target.Remove(key);
                target.Insert(Math.Max(0, Math.Min(index, target.Count)), key);
            }
            // Dropping a chip back into its own slot leaves the string unchanged, so Changed is
            // not raised.
            if (Layout.ToString() != before) Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnSkinChanged()
        {
            base.OnSkinChanged();
            // Chip widths come from text measurement, so widths and wrapping are recomputed on a
            // skin change.
            InvalidateMeasure();
        }
    }
}
