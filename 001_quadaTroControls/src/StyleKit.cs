using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace quadaTro.Controls
{
    #region SkChatView

    /// <summary>通话记录中的一条消息：一条播报一个气泡。</summary>
    public sealed class SkChatMessage
    {
        public int Key { get; set; }
        public SkChatKind Kind { get; set; }
        /// <summary>气泡头部的名字。</summary>
        public string Speaker { get; set; } = "";
        public string Meta { get; set; } = "";
        public string Text { get; set; } = "";
        /// <summary>靠右（自己）/ 靠左（其它人）。</summary>
        public bool Right { get; set; }
    }

    /// <summary>
    /// 通话记录视图：每条消息一个气泡，左右分列——自己右、其它方左。
    /// 内容超出视口时显示滚动条；停在底部时新消息到达会继续吸底。
    /// </summary>
    public sealed class SkChatView : SkElement
    {
        private const float Pad = 8, BarGap = 4, BubbleX = 9, BubbleY = 6, RowGap = 6;
        private const float Radius = 8, IconSize = 12, IconGap = 4, HeadGap = 2;
        /// <summary>气泡最大宽度占视口的比例。</summary>
        private const float MaxShare = 0.92f;

        private float content;
        private UiText placeholder;
        private readonly SkScrollBar vbar = new SkScrollBar { Visible = false };
        private IReadOnlyList<SkChatMessage> messages = Array.Empty<SkChatMessage>();
        private Item[] items = Array.Empty<Item>();
        private readonly Dictionary<int, Item> measured = new Dictionary<int, Item>();
        private readonly Dictionary<int, (float w, SkFont head, SkFont body)> measuredWith =
            new Dictionary<int, (float, SkFont, SkFont)>();
        private bool stickToBottom = true;
        private bool scrollToEnd = true;

        public SkChatView()
        {
            // Within one unit of the maximum still counts as at the bottom, so float rounding in
            // the scroll value does not break bottom-sticking.
            vbar.ValueChanged += (s, v) => { stickToBottom = v >= vbar.MaxValue - 1f; InvalidateVisual(); };
            AddChild(vbar);
        }

        public UiText Placeholder { get => placeholder; set { placeholder = value; InvalidateVisual(); } }

        /// <summary>挂上时预取常用意图的图标（白色与暗色两种）。</summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            foreach (var kind in new[] { SkChatKind.Self, SkChatKind.Reply, SkChatKind.Aircraft, SkChatKind.Data })
            {
                Icons.Prefetch(IconOf(kind), IconSize, Color.White);
                Icons.Prefetch(IconOf(kind), IconSize, Theme.TextDim);
            }
        }

        private static SkFont HeadFont => SkFonts.Ui(9, true);
        private static SkFont MetaFont => SkFonts.Ui(9);
        private static SkFont BodyFont => SkFonts.Ui(11);

        /// <summary>整体替换列表。消息是冻结的——按键复用缓存排版。</summary>
        public void SetMessages(IReadOnlyList<SkChatMessage> list)
        {
            list = list ?? Array.Empty<SkChatMessage>();
            // Only the count and the first and last keys are compared, so a list that changed only
            // in the middle is treated as unchanged and is not laid out again.
            if (SameList(list)) return;
            messages = list;
            // A new list only jumps to the end if the user was already at the bottom; if they had
            // scrolled up, their position is kept.
            if (stickToBottom) scrollToEnd = true;
            InvalidateMeasure();
        }

        /// <summary>
        /// 只比较条数与头尾键。
        /// </summary>
        private bool SameList(IReadOnlyList<SkChatMessage> list)
        {
            if (list.Count != messages.Count) return false;
            if (list.Count == 0) return true;
            return list[0].Key == messages[0].Key && list[list.Count - 1].Key == messages[messages.Count - 1].Key;
        }

        public void ScrollToEnd()
        {
            stickToBottom = true;
            scrollToEnd = true;
            InvalidateMeasure();
        }

        protected override SizeF MeasureOverride(SizeF available)
            => new SizeF(available.Width, Math.Min(available.Height, 120));

        protected override void ArrangeOverride(SizeF size)
        {
            var viewportW = size.Width - Pad * 2;
            var viewportH = size.Height - Pad * 2;
            Layout(viewportW);
            // The first pass assumes no scrollbar. If the content overflows, layout runs again
            // with the bar width (10) and gap removed, because narrower bubbles can wrap to more
            // lines and become taller.
            if (content > viewportH)
            {
                viewportW -= 10 + BarGap;
                Layout(viewportW);
            }

            vbar.Visible = content > viewportH;
            vbar.Maximum = content;
            vbar.LargeChange = Math.Max(1, viewportH);
            vbar.SmallChange = 30;
            if (vbar.Visible)
                vbar.Arrange(new RectangleF(size.Width - Pad / 2 - 10, Pad / 2, 10, size.Height - Pad));
            else
                vbar.Value = 0;

            // The jump to the end is kept pending until there is a real height, so an arrange at
            // zero size does not use it up.
            if (scrollToEnd && size.Height > 0)
            {
                scrollToEnd = false;
                if (vbar.Visible) vbar.Value = vbar.MaxValue;
            }
        }

        /// <summary>排版全部气泡；测量结果按键缓存，可用宽度或字体变化时重算。</summary>
        private void Layout(float width)
        {
            var head = HeadFont;
            var meta = MetaFont;
            var body = BodyFont;
            // Example: a 300 px viewport gives a bubble limit of 276 and a text width of 258. Very
            // narrow views still get at least 60 and 20.
            var bubbleMax = Math.Max(60, width * MaxShare);
            var textW = Math.Max(20, bubbleMax - BubbleX * 2);
            var lineH = MeasureText("Ag", head).Height;
            var keep = new HashSet<int>();
            var next = new Item[messages.Count];
            float y = 0;
            for (var i = 0; i < messages.Count; i++)
            {
                var m = messages[i];
                keep.Add(m.Key);
                // The cached layout is used again only if it was measured with the same text width
                // and the same head and body fonts. Otherwise the wrapping would be stale.
                if (!measured.TryGetValue(m.Key, out var item)
                    || !measuredWith.TryGetValue(m.Key, out var with)
                    || with.w != textW || !with.head.Equals(head) || !with.body.Equals(body))
                {
                    item = new Item { Message = m, HeadHeight = lineH };
                    var nameW = MeasureText(m.Speaker ?? "", head).Width;
                    var metaW = string.IsNullOrEmpty(m.Meta) ? 0 : 8 + MeasureText(m.Meta, meta).Width;
                    var headW = IconSize + IconGap + nameW + metaW;
                    var body2 = string.IsNullOrEmpty(m.Text) ? SizeF.Empty : MeasureText(m.Text, body, textW);
                    item.BodyWidth = Math.Min(textW, body2.Width);
                    item.BodyHeight = body2.Height;
                    item.Width = Math.Min(bubbleMax, Math.Max(headW, item.BodyWidth) + BubbleX * 2);
                    item.Height = BubbleY * 2 + lineH + (item.BodyHeight > 0 ? HeadGap + item.BodyHeight : 0);
                    measured[m.Key] = item;
                    measuredWith[m.Key] = (textW, head, body);
                }

                // The message reference is refreshed even when the cached size is reused, because
                // a new list can hold another instance with the same key.
                item.Message = m;
                item.Y = y;
                y += item.Height + RowGap;
                next[i] = item;
            }

            items = next;
            // The last row gap is removed. An empty list gives 0.
            content = Math.Max(0, y - RowGap);

            // 缓存明显多于列表时，清掉已不在列表中的条目。
            if (measured.Count > messages.Count + 64)
            {
                foreach (var key in new List<int>(measured.Keys))
                    if (!keep.Contains(key)) { measured.Remove(key); measuredWith.Remove(key); }
            }
        }

        /// <summary>
        /// 每种意图的图标；未列出的意图一律用电台图标。
        /// </summary>
        private static string IconOf(SkChatKind kind) =>
            kind switch
            {
                SkChatKind.Self => "PersonCircleOutline",
                SkChatKind.Aircraft => "AirplaneOutline",
                SkChatKind.Data => "DocumentTextOutline",
                _ => "RadioOutline",
            };

        private bool OnTone(SkChatKind kind)
            => kind == SkChatKind.Self || kind == SkChatKind.Reply || kind == SkChatKind.Tower;

        private Color Foreground(SkChatKind kind) => OnTone(kind) ? Color.White : Theme.Text;
        private Color Secondary(SkChatKind kind) => OnTone(kind) ? Color.FromArgb(190, 255, 255, 255) : Theme.TextDim;

        private void DrawBubble(SkCanvas c, RectangleF r, SkChatKind kind)
        {
            switch (kind)
            {
                case SkChatKind.Self: SkPaint.ToneFill(c, r, Radius, Tone.Blue); break;
                case SkChatKind.Reply: SkPaint.ToneFill(c, r, Radius, Tone.Green); break;
                case SkChatKind.Tower: SkPaint.ToneFill(c, r, Radius, Tone.Gray); break;
                default: SkPaint.Plate(c, r, Radius); break;
            }
        }

        /// <summary>
        /// The 14 subtracted here matches the 10 + BarGap taken off in ArrangeOverride. Both must
        /// change together or the bubbles will not line up with the bar.
        /// </summary>
        private RectangleF Viewport => new RectangleF(Pad, Pad, Bounds.Width - Pad * 2 - (vbar.Visible ? 14 : 0), Bounds.Height - Pad * 2);

        protected override void Draw(SkCanvas c)
        {
            SkPaint.Screen(c, new RectangleF(PointF.Empty, Bounds.Size), 6);
            var vp = Viewport;
            if (vp.Width <= 0 || vp.Height <= 0) return;
            if (items.Length == 0)
            {
                var ph = placeholder.Resolve();
                if (ph.Length > 0) c.DrawText(ph, BodyFont, Theme.TextDim, vp, new SkTextStyle(ContentAlignment.MiddleCenter, wrap: true));
                return;
            }

            var head = HeadFont;
            var meta = MetaFont;
            var body = BodyFont;
            var scroll = vbar.Visible ? vbar.Value : 0;
            c.PushClip(vp);
            foreach (var it in items)
            {
                var y = vp.Y + it.Y - scroll;
                // Rows fully above the viewport are skipped. Items are in increasing Y order, so
                // the first row below the viewport ends the loop.
                if (y + it.Height < vp.Y - 4) continue;
                if (y - 4 > vp.Bottom) break;
                var m = it.Message;
                // Right-aligned bubbles end at the right edge of the viewport. Left-aligned ones
                // start at its left edge.
                var x = m.Right ? vp.Right - it.Width : vp.X;
                var r = new RectangleF(x, y, it.Width, it.Height);
                DrawBubble(c, r, m.Kind);

                var left = x + BubbleX;
                var midY = y + BubbleY;
                c.DrawIcon(IconOf(m.Kind), Secondary(m.Kind), new RectangleF(left, midY + (it.HeadHeight - IconSize) / 2, IconSize, IconSize));
                var nameX = left + IconSize + IconGap;
                var name = m.Speaker ?? "";
                var nameW = MeasureText(name, head).Width;
                var st = new SkTextStyle(ContentAlignment.MiddleLeft, false);
                if (name.Length > 0)
                    c.DrawText(name, head, Foreground(m.Kind), new RectangleF(nameX, midY, nameW + 2, it.HeadHeight), st);
                if (!string.IsNullOrEmpty(m.Meta))
                {
                    var metaW = MeasureText(m.Meta, meta).Width;
                    c.DrawText(m.Meta, meta, Secondary(m.Kind), new RectangleF(nameX + nameW + 8, midY, metaW + 2, it.HeadHeight), st);
                }
                // BodyHeight is 0 only when the text is empty, which means the bubble has only a
                // header line.
                if (it.BodyHeight > 0)
                    c.DrawText(m.Text, body, Foreground(m.Kind), new RectangleF(x + BubbleX, midY + it.HeadHeight + HeadGap, it.Width - BubbleX * 2, it.BodyHeight + 2), new SkTextStyle(wrap: true));
            }
            c.PopClip();
        }

        /// <summary>
        /// 未被处理的滚轮交给滚动条。
        /// </summary>
        protected override void OnPointerWheel(SkPointerEventArgs e)
        {
            base.OnPointerWheel(e);
            if (e.Handled) return;
            if (vbar.Visible) e.Handled = vbar.Wheel(e.Delta);
        }

        /// <summary>一条消息的排版结果。</summary>
        private sealed class Item
        {
            public SkChatMessage Message;
            public float Y, Height, Width;
            public float HeadHeight, BodyHeight, BodyWidth;
        }
    }

    #endregion
}
