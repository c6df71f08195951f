/*
 * Horizontal, segmented or sidebar strip of selectable text cells with per-cell lamps, badges, red
 * dots, disabled flags and tooltips, each kept in a map or set keyed by item index. Measure and
 * arrange compute widths from the same text, padding, lamp and badge terms, and Draw and hit
 * testing read the arranged cells. A press records the cell under the pointer and the following
 * click selects it; hover shows the item's own tip or, when truncated, its full text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace quadaTro.Controls
{
    /// <summary>分段条：横排、侧栏、分段三种样式，可等宽。</summary>
    public sealed class SkTabStrip : SkElement
    {
        static readonly Color DotColor = Color.FromArgb(239, 68, 68);
        readonly List<UiText> items = new List<UiText>();
        RectangleF[] cells = new RectangleF[0];
        /// <summary>
        /// -1 means none: selected is the chosen cell, hot the cell under the pointer, and down the
        /// cell under the last press.
        /// </summary>
        int selected = -1, hot = -1, down = -1;

        public SkTabStrip() { Cursor = System.Windows.Forms.Cursors.Hand; }

        public float FontPx { get; set; } = 10f;
        public float Gap { get; set; } = 3f;
        public float Pad { get; set; } = 3f;

        /// <summary>item 内距。</summary>
        public float ItemPad { get; set; } = 6f;

        /// <summary>
        /// Per-index state lives apart from items, so SetItems keeps it; a stored null lamp still
        /// counts toward lamps.Count.
        /// </summary>
        readonly Dictionary<int, Color?> lamps = new Dictionary<int, Color?>();
        readonly Dictionary<int, string> badges = new Dictionary<int, string>();
        readonly HashSet<int> dots = new HashSet<int>();
        readonly HashSet<int> disabledItems = new HashSet<int>();
        readonly Dictionary<int, UiText> itemTips = new Dictionary<int, UiText>();

        public int Count => items.Count;

        /// <summary>item 独立 tip：该 tip 的那格被指着才换。</summary>
        public void SetItemToolTip(int index, UiText tip)
        {
            // An empty tip removes the entry; the tooltip is refreshed at once only when the
            // change hits the cell under the pointer.
            if (tip.IsEmpty) itemTips.Remove(index);
            else itemTips[index] = tip;
            if (index == hot) UpdateHotTip();
        }

        /// <summary>第 index 格指示灯颜色（null 熄灭）。</summary>
        public void SetLamp(int index, Color? color)
        {
            // Repeating the same colour, including null over a stored null, returns before
            // repainting.
            if (lamps.TryGetValue(index, out var prev) && prev == color) return;
            lamps[index] = color;
            InvalidateVisual();
        }

        public void SetBadge(int index, string text)
        {
            // Empty text is treated as null so both clear the badge, and an absent key yields null
            // for prev, making a repeated clear a no-op.
            if (string.IsNullOrEmpty(text)) text = null;
            badges.TryGetValue(index, out var prev);
            if (prev == text) return;
            if (text == null) badges.Remove(index);
            else badges[index] = text;
            InvalidateMeasure();   // 角标长短可变：格宽要重算
        }

        /// <summary>第 index 格红点开关。</summary>
        public void SetDot(int index, bool on)
        {
            // HashSet Add and Remove return false when nothing changed, which is what triggers the
            // early return here.
            if (on ? !dots.Add(index) : !dots.Remove(index)) return;
            InvalidateVisual();
        }

        static void DrawDot(SkCanvas c, float cx, float cy)
            => c.FillEllipse(new RectangleF(cx - 3, cy - 3, 6f, 6f), DotColor);

        /// <summary>item 级禁用：和宿主级 IsEnabled 是两回事——那个拦的是整条，这个只拦一格。</summary>
        public void SetItemEnabled(int index, bool enabled)
        {
            if (enabled ? !disabledItems.Remove(index) : !disabledItems.Add(index)) return;
            InvalidateVisual();
        }
        public bool IsItemEnabled(int index) => !disabledItems.Contains(index);

        SkFont BadgeFont => SkFonts.Ui(Math.Max(9f, FontPx - 2f), true);

        /// <summary>
        /// Room for a badge: its text width plus 12, or 0 when the cell has none.
        /// </summary>
        float BadgeRoom(int i)
            => !badges.TryGetValue(i, out var b) ? 0f : MeasureText(b, BadgeFont).Width + 12f;

        /// <summary>给角标预留长度：侧栏测宽时按它留位，角标换长短不让条宽跳动。</summary>
        public string BadgeReserve { get; set; }

        float ReservedBadgeRoom
            => BadgeReserve == null ? 0f : MeasureText(BadgeReserve, BadgeFont).Width + 12f;

        /// <summary>
        /// Clamps selected to the new last index, which is -1 for an empty list.
        /// </summary>
        public void SetItems(IEnumerable<UiText> texts) { items.Clear(); items.AddRange(texts); if (selected >= items.Count) selected = items.Count - 1; InvalidateMeasure(); }
        public void SetItems(params UiText[] texts) => SetItems((IEnumerable<UiText>)texts);

        /// <summary>
        /// Unlike Choose, this setter checks neither range nor disabled cells and raises no
        /// SelectedChanged.
        /// </summary>
        public int SelectedIndex { get => selected; set { if (selected == value) return; selected = value; InvalidateVisual(); } }
        public SkStripStyle Style { get; set; }
        public bool Uniform { get; set; }

        SkFont Font => SkFonts.Ui(FontPx, true);
        /// <summary>
        /// Only the segmented style reserves 9 + 2 = 11 px per cell for the lamp.
        /// </summary>
        float LampRoom => Style == SkStripStyle.Segmented ? 9f + 2f : 0f;

        protected override SizeF MeasureOverride(SizeF available)
        {
            if (Style == SkStripStyle.Nav)
            {
                // 侧栏：纵向堆叠、保留 26px 行高；宽按最宽项算。
                var w = items.Count == 0 ? 0f : items.Select((t, i) => MeasureText(t.Resolve(), Font).Width + Math.Max(BadgeRoom(i), ReservedBadgeRoom)).Max();
                // A 60 px widest label with a 20 px badge and no reserve gives 60 + 20 + 30 + 6 =
                // 116 with the default Pad, capped at the available width; height is 26 per item
                // plus 6.
                return new SizeF(Math.Min(available.Width, w + 30f + Pad * 2f),
                    items.Count * 26 + Pad * 2f);
            }
            var widths = items.Select((t, i) => MeasureText(t.Resolve(), Font).Width + ItemPad * 2 + LampRoom + BadgeRoom(i)).ToArray();
            // Uniform gives every cell the widest width: widths 50, 70 and 60 sum to 180 but take
            // 210.
            var itemW = Uniform && widths.Length > 0 ? widths.Max() * widths.Length : widths.Sum();
            return new SizeF(itemW + Gap * Math.Max(0, items.Count - 1) + Pad * 2, Style == SkStripStyle.Segmented ? 24f : 26f);
        }

        protected override void ArrangeOverride(SizeF size)
        {
            // Rebuilt on every arrange so its length matches the item count; with no items it
            // stays empty and nothing can be hit.
            cells = new RectangleF[items.Count];
            if (items.Count == 0) return;
            var inner = new RectangleF(Pad, Pad, size.Width - Pad * 2, size.Height - Pad * 2);
            if (Style == SkStripStyle.Nav)
            {
                // Sidebar cells split the inner height evenly after gaps: 100 px inner height with
                // three items and Gap 3 gives (100 - 6) / 3, about 31.3 each.
                var ch = (inner.Height - Gap * (items.Count - 1)) / items.Count;
                for (int i = 0; i < items.Count; i++)
                    cells[i] = new RectangleF(inner.X, inner.Y + i * (ch + Gap), inner.Width, ch);
                return;
            }
            var w = items.Select((t, i) => MeasureText(t.Resolve(), Font).Width + ItemPad * 2 + LampRoom + BadgeRoom(i)).ToArray();
            if (Uniform) { var m = w.Max(); for (int i = 0; i < w.Length; i++) w[i] = m; }
            var avail = inner.Width - Gap * (items.Count - 1);
            var total = w.Sum();
            float x = inner.X;
            for (int i = 0; i < items.Count; i++)
            {
                // Spare width is added equally to each cell; a shortage scales every cell by avail
                // / total instead.
                var cw = total <= avail ? w[i] + (avail - total) / items.Count : w[i] * avail / total;
                cells[i] = new RectangleF(x, inner.Y, cw, inner.Height);
                x += cw + Gap;
            }
        }

        protected override void Draw(SkCanvas c)
        {
            // 外框：槽围着
            SkPaint.Slot(c, new RectangleF(PointF.Empty, Bounds.Size), Style == SkStripStyle.Nav ? 10f : Style == SkStripStyle.Segmented ? 7f : 8f);
            var font = Font;
            // Checks both lengths because SetItems can change items before the next arrange
            // rebuilds cells.
            for (int i = 0; i < cells.Length && i < items.Count; i++)
            {
                var r = cells[i];
                bool on = i == selected;
                var fill = on ? r : new RectangleF(r.X, r.Y, r.Width, r.Height - 2);
                if (on) SkPaint.Pressed(c, fill);
                else SkPaint.Cap(c, fill);

                var txt = items[i].Resolve();
                var tc = disabledItems.Contains(i) ? Theme.TextDim : Theme.Text;   // item 禁用 = 灰字
                switch (Style)
                {
                    case SkStripStyle.Nav:
                        // 侧栏：左 3px 竖条 + 左对齐 + 内缩 18。
                        if (on) c.FillRect(new RectangleF(fill.X + 8, fill.Y + fill.Height / 2 - 6, 3, 12), Theme.Accent);
                        // The text box loses the badge room, so a long label stops before the
                        // badge drawn at the right edge.
                        var badgeW = BadgeRoom(i);
                        c.DrawText(txt, font, tc, new RectangleF(fill.X + 18, fill.Y, fill.Width - 22 - badgeW, fill.Height), ContentAlignment.MiddleLeft);
                        if (badgeW > 0f) DrawBadge(c, i, fill.Right - badgeW + 2f, fill.Y + fill.Height / 2);
                        if (dots.Contains(i))
                        {
                            // The dot follows the end of the text, limited to the text box so a
                            // clipped label keeps it inside the cell.
                            var tw = Math.Min(MeasureText(txt, font).Width, fill.Width - 22 - badgeW);
                            DrawDot(c, fill.X + 18 + tw + 5, fill.Y + fill.Height / 2 - 5);
                        }
                        break;
                    case SkStripStyle.Segmented:
                        var sBadgeW = BadgeRoom(i);
                        var tw2 = Math.Min(MeasureText(txt, font).Width, fill.Width - 20 - sBadgeW);
                        // Lamp, text and badge form one block centred in the cell, with the text
                        // width capped to leave 20 px plus badge room.
                        var content = fill.X + (fill.Width - tw2 - (9 + 2) - sBadgeW) / 2;
                        // Once any lamp has been set, the map alone decides each lamp; before that
                        // only the selected cell shows the green lamp and the rest show the off
                        // colour.
                        var lamp = lamps.Count > 0 ? (lamps.TryGetValue(i, out var lp) ? lp : null) : on ? SkTheme.LampGreen : default(Color?);
                        SkPaint.Lamp(c, new PointF(content + 2.5f, fill.Y + fill.Height / 2), 2.5f, lamp ?? Theme.LampOff);
                        c.DrawText(txt, font, tc, new RectangleF(content + 11, fill.Y, tw2 + 2, fill.Height), ContentAlignment.MiddleLeft);
                        if (badges.TryGetValue(i, out var b))
                        {
                            var bf = BadgeFont;
                            var bw = MeasureText(b, bf).Width + 8;
                            var br = new RectangleF(content + 11 + tw2 + 4, fill.Y + fill.Height / 2 - 7, bw, 14);
                            c.FillRoundRect(br, 7, Theme.Accent);
                            c.DrawText(b, bf, Color.White, br, ContentAlignment.MiddleCenter);
                        }
                        if (dots.Contains(i))
                            DrawDot(c, Math.Min(content + 11 + tw2 + (sBadgeW > 0f ? sBadgeW : 0f) + 3, fill.Right - 4), fill.Y + 5);
                        break;
                    default:
                        var txtR = new RectangleF(r.X + 3, r.Y, r.Width - 6, r.Height - 2);
                        c.DrawText(txt, font, tc, txtR, ContentAlignment.MiddleCenter);
                        if (badges.ContainsKey(i))
                        {
                            var padX = BadgeRoom(i) - 4;
                            // Right end of the centred label plus 3, clamped so the badge stays
                            // inside the cell's right edge.
                            var tw1 = txtR.X - 0 + txtR.Width / 2 + MeasureText(txt, font).Width / 2 + 3;
                            DrawBadge(c, i, Math.Min(tw1, r.Right - padX - 2), txtR.Y + txtR.Height / 2);
                        }
                        if (dots.Contains(i)) DrawDot(c, r.Right - 6, r.Y + 6);
                        if (on)
                        {
                            // The underline spans 60% of the cell width but at least 16 px,
                            // centred and 4 px above the bottom.
                            var ln = Math.Max(16, r.Width * 0.6f);
                            c.FillRoundRect(new RectangleF(r.X + (r.Width - ln) / 2, r.Bottom - 4, ln, 2), 1, Theme.Accent); // 下划线
                        }
                        break;
                }
            }
        }

        void DrawBadge(SkCanvas c, int i, float x, float cy)
        {
            // Without a badge for the index nothing is drawn; a badge is a 14 px pill, 8 px wider
            // than its text, centred vertically on cy.
            if (!badges.TryGetValue(i, out var b)) return;
            var f = BadgeFont;
            var r = new RectangleF(x, cy - 7, MeasureText(b, f).Width + 8, 14);
            c.FillRoundRect(r, 7, Theme.Accent);
            c.DrawText(b, f, Color.White, r, ContentAlignment.MiddleCenter);
        }

        int HitCell(PointF p)
        {
            for (int i = 0; i < cells.Length; i++) if (cells[i].Contains(p)) return i;
            return -1;
        }

        protected override void OnPointerMove(SkPointerEventArgs e)
        {
            base.OnPointerMove(e);
            int h = HitCell(e.Position);
            if (h == hot) return;
            hot = h;
            UpdateHotTip();
        }

        /// <summary>hot 动了（或 item tip 换了）才算数：同一格上只剩光标在动，要是每次都 Restart，
        /// tip 就永远弹不出来。</summary>
        void UpdateHotTip()
        {
            UiText tip = default;
            if (hot >= 0 && hot < items.Count && hot < cells.Length)
            {
                // item 自己的 tip；没有才是截断兜底。
                if (itemTips.TryGetValue(hot, out var own)) tip = own;
                else
                {
                    // 只有文字真被截才起 tip：塞得下就是塞得下。
                    var txt = items[hot].Resolve();
                    // Fit width is the cell minus one ItemPad and the lamp room.
                    var fit = cells[hot].Width - ItemPad - LampRoom;
                    var (shown, f) = SkText.Fit(txt, Font, fit);
                    // The full text becomes the tip only when fitting shortened it or the
                    // shortened text still overflows.
                    if (shown != txt || !SkText.Fits(shown, f, fit)) tip = items[hot];
                }
            }
            // Compares emptiness and resolved text, so a new tip with the same words doesn't
            // restart the surface's tip.
            var changed = tip.IsEmpty != ToolTip.IsEmpty || tip.Resolve() != ToolTip.Resolve();
            ToolTip = tip;
            if (changed) Surface?.RestartTip();
        }

        /// <summary>
        /// Leaving clears hot and the tooltip directly, without going through UpdateHotTip or
        /// restarting the tip.
        /// </summary>
        protected override void OnPointerLeave() { base.OnPointerLeave(); hot = -1; ToolTip = default; }
        /// <summary>
        /// Records the pressed cell; OnClick later selects this one rather than the cell under the
        /// release.
        /// </summary>
        protected override void OnPointerDown(SkPointerEventArgs e) { base.OnPointerDown(e); down = HitCell(e.Position); }

        public event EventHandler<int> SelectedChanged;

        /// <summary>选中这一格——越界、同格或禁用格都不动；真的换格才报 SelectedChanged。</summary>
        public void Choose(int index)
        {
            if (index < 0 || index >= items.Count || index == selected || disabledItems.Contains(index)) return;
            selected = index;
            InvalidateVisual();
            SelectedChanged?.Invoke(this, index);
        }

        protected override void OnClick()
        {
            int h = down;
            // Same checks as Choose, with -1 from a press in a gap ignored.
            if (h >= 0 && h != selected && !disabledItems.Contains(h))
            {
                selected = h;
                InvalidateVisual();
                SelectedChanged?.Invoke(this, h);
            }
            base.OnClick();
        }
    }
}
