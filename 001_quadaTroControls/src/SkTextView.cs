/*
 * Shows read-only text as lines, optionally word-wrapped to the viewport, and scrolls it with two
 * child scroll bars. Setting Text normalizes line endings and resets both scroll positions.
 * ArrangeOverride measures the content, decides which bars are needed, sets their ranges and
 * places them. Draw paints only the lines in view, offset by the bar values, inside a clip. Draw
 * reads the wrapped line list built during arrange, so it shows the state of the last layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace quadaTro.Controls
{
    /// <summary>
    /// Multi-line text surface with a mono/UI switch, wrap toggle and
    /// vertical and horizontal scroll bars.
    /// </summary>
    public sealed class SkTextView : SkElement
    {
        /// <summary>
        /// Pad is the inner padding and also the thickness of a bar; BarGap is the space between a
        /// bar and the edge.
        /// </summary>
        private const float Pad = 10, BarGap = 4;
        private bool wordWrap;
        private string text = "";
        private string[] lines = Array.Empty<string>();
        /// <summary>
        /// Lines as displayed after wrapping; MeasureContent rebuilds this list each time it runs.
        /// </summary>
        private List<string> visual = new List<string>();
        private SizeF content;
        private float lineHeight;
        /// <summary>
        /// Consumed by the next arrange, because the scroll range is only known after measuring.
        /// </summary>
        private bool scrollToEnd;
        private readonly SkScrollBar vbar = new SkScrollBar { Visible = false };
        private readonly SkScrollBar hbar = new SkScrollBar { Horizontal = true, Visible = false };

        public bool Mono { get; set; } = true;
        /// <summary>Draws the lit well behind the text; off for text set into another panel.</summary>
        public bool Border { get; set; } = true;
        /// <summary>Lets the user scroll (wheel, bars); off for a view only the program scrolls.</summary>
        public bool UserControls { get => vbar.HitTestVisible; set => vbar.HitTestVisible = hbar.HitTestVisible = value; }
        public float FontPx { get; set; } = 11;

        public SkTextView()
        {
            // Scrolling only changes the offsets that Draw reads, so a repaint is enough.
            vbar.ValueChanged += (s, v) => InvalidateVisual();
            hbar.ValueChanged += (s, v) => InvalidateVisual();
            AddChild(vbar);
            AddChild(hbar);
        }

        /// <summary>This view wrapped to take the spare height of a <see cref="SkStack"/>.</summary>
        public SkElement Stretch() => SkStack.Fill(this);

        public void ScrollToEnd()
        {
            scrollToEnd = true;
            InvalidateMeasure();
        }

        public string Text
        {
            get => text;
            set
            {
                // Example: "a\r\nb\rc" becomes "a\nb\nc" and splits into three lines; empty text
                // gives one empty line.
                text = (value ?? "").Replace("\r\n", "\n").Replace('\r', '\n');
                lines = text.Split(new[] { '\n' });
                vbar.Value = 0;
                hbar.Value = 0;
                InvalidateMeasure();
            }
        }

        public bool WordWrap
        {
            get => wordWrap;
            set { wordWrap = value; InvalidateMeasure(); }
        }

        public float LineGap { get; set; }

        private SkFont Font => Mono ? SkFonts.Mono(FontPx, true) : SkFonts.Ui(FontPx, false);

        /// <summary>
        /// Takes all the width offered and asks for at most 120 px of height.
        /// </summary>
        protected override SizeF MeasureOverride(SizeF available) =>
            new SizeF(available.Width, Math.Min(available.Height, 120));

        protected override void ArrangeOverride(SizeF size)
        {
            var font = Font;
            // Line height comes from measuring the sample "Ag" and adding LineGap.
            lineHeight = MeasureText("Ag", font).Height + LineGap;
            float contentWidth = size.Width - Pad * 2;
            float contentHeight = size.Height - Pad * 2;
            // Measures at full width first; if that needs a vertical bar, it measures again at the
            // narrower width, because wrapping there can change the line count.
            content = MeasureContent(font, contentWidth);
            bool needV = content.Height > contentHeight;
            if (needV)
                content = MeasureContent(font, contentWidth - BarGap - Pad);
            bool needH = !wordWrap && content.Width > contentWidth - (needV ? Pad + BarGap : 0);
            // A horizontal bar takes height, which can then call for a vertical bar; the content
            // is not measured again in this case.
            if (needH && !needV)
                needV = content.Height > contentHeight - BarGap - Pad;

            // Example: size 300x200 gives content 280x180; with a vertical bar, viewW is 280 - 14
            // = 266.
            float viewW = contentWidth - (needV ? Pad + BarGap : 0);
            float viewH = contentHeight - (needH ? Pad + BarGap : 0);
            vbar.Visible = needV;
            hbar.Visible = needH;
            vbar.Maximum = content.Height;
            // A page equals the visible size, floored at 1; a small step is three lines.
            vbar.LargeChange = Math.Max(1, viewH);
            vbar.SmallChange = lineHeight * 3;
            hbar.Maximum = content.Width;
            hbar.LargeChange = Math.Max(1, viewW);
            hbar.SmallChange = lineHeight * 3;
            if (needV)
                vbar.Arrange(new RectangleF(size.Width - BarGap - Pad, BarGap,
                    Pad, size.Height - BarGap * 2 - (needH ? 12 : 0)));
            if (needH)
                hbar.Arrange(new RectangleF(BarGap, size.Height - BarGap - Pad,
                    size.Width - BarGap * 2 - (needV ? 12 : 0), Pad));
            // A hidden bar is reset so stale offsets cannot shift the text.
            if (!needV) vbar.Value = 0;
            if (!needH) hbar.Value = 0;

            // Waits for a real height so a request made before the first sizing is not lost.
            // Example: content 500 tall with a page of 166 scrolls to 334.
            if (scrollToEnd && size.Height > 0)
            {
                scrollToEnd = false;
                if (needV)
                    vbar.Value = Math.Max(0, vbar.Maximum - vbar.LargeChange);
            }
        }

        private SizeF MeasureContent(SkFont font, float width)
        {
            // With wrapping, the reported width is the wrap width; without it, the width is the
            // widest line plus 2. Math.Max keeps the wrap width at 1 or more.
            visual = wordWrap ? Wrap(font, Math.Max(1, width)) : new List<string>(lines);
            float max = 0;
            if (!wordWrap)
                foreach (var l in visual)
                    max = Math.Max(max, MeasureText(l, font).Width);
            return new SizeF(wordWrap ? width : max + 2, visual.Count * lineHeight);
        }

        private List<string> Wrap(SkFont font, float width)
        {
            var result = new List<string>();
            foreach (var source in lines)
            {
                // Lines that already fit are kept whole.
                if (MeasureText(source, font).Width <= width)
                {
                    result.Add(source);
                    continue;
                }
                var line = "";
                // Greedy fill: words split at spaces are added to the line until the next one
                // would overflow.
                foreach (var word in source.Split(' '))
                {
                    string trial = line.Length == 0 ? word : line + " " + word;
                    if (MeasureText(trial, font).Width <= width)
                    {
                        line = trial;
                        continue;
                    }
                    if (line.Length > 0)
                        result.Add(line);
                    line = word;
                    // A word wider than the viewport is cut into the longest prefixes that fit,
                    // each at least one character long, so the loop always advances.
                    while (line.Length > 1 && MeasureText(line, font).Width > width)
                    {
                        int cut = line.Length - 1;
                        while (cut > 1 && MeasureText(line.Substring(0, cut), font).Width > width)
                            cut--;
                        result.Add(line.Substring(0, cut));
                        line = line.Substring(cut);
                    }
                }
                result.Add(line);
            }
            return result;
        }

        /// <summary>
        /// Matches viewW and viewH from arrange, but is derived from Bounds and the bars' current
        /// visibility.
        /// </summary>
        private RectangleF Viewport => new RectangleF(Pad, Pad,
            Bounds.Width - Pad * 2 - (vbar.Visible ? Pad + BarGap : 0),
            Bounds.Height - Pad * 2 - (hbar.Visible ? Pad + BarGap : 0));

        protected override void Draw(SkCanvas c)
        {
            if (Border) SkPaint.Screen(c, new RectangleF(PointF.Empty, Bounds.Size), 6);
            var view = Viewport;
            if (view.Width <= 0 || view.Height <= 0) return;
            var font = Font;
            c.PushClip(view);
            // Example: line height 15, scroll 45, view height 100 gives first 3 and last 10
            // (capped at the last line); the extra line covers a partly visible line.
            int first = Math.Max(0, (int)(vbar.Value / lineHeight));
            int last = Math.Min(visual.Count - 1, (int)((vbar.Value + view.Height) / lineHeight) + 1);
            var style = new SkTextStyle(ContentAlignment.TopLeft, false, false);
            for (int i = first; i <= last; i++)
            {
                if (visual[i].Length == 0) continue;
                // The horizontal scroll value shifts X; the rectangle is content width plus 4, so
                // line rectangles do not cut the text off.
                c.DrawText(visual[i], font, Theme.Text, new RectangleF(
                    view.X - hbar.Value,
                    view.Y + i * lineHeight - vbar.Value,
                    content.Width + 4, lineHeight), style);
            }
            c.PopClip();
        }

        protected override void OnPointerWheel(SkPointerEventArgs e)
        {
            // Subscribers see the wheel first and can mark it handled so the view does not scroll.
            base.OnPointerWheel(e);
            if (e.Handled || !UserControls) return;
            // Shift sends the wheel to the horizontal bar.
            var bar = (Control.ModifierKeys & Keys.Shift) != 0 ? hbar : vbar;
            if (bar.Visible)
                e.Handled = bar.Wheel(e.Delta);
        }
    }
}
