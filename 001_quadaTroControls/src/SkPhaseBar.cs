/*
 * Shows an ordered row of phase labels as cells, coloured by where each index stands against
 * Current: earlier ones green, the current one blue and later ones grey. SetItems triggers a fresh
 * measure, ArrangeOverride turns label widths into cell rectangles, and Draw and pointer handling
 * both read those rectangles, so a click only maps to a phase after arrange has run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace quadaTro.Controls
{
    /// <summary>阶段条：绿=已完成 蓝=当前 槽灰=未到。</summary>
    public sealed class SkPhaseBar : SkElement
    {
        const float Gap = 4f;
        readonly List<UiText> items = new List<UiText>();
        RectangleF[] cells = new RectangleF[0];
        /// <summary>
        /// Index of the current phase; the setter does no range check, so a value past the last
        /// item draws every cell green.
        /// </summary>
        int current;

        public SkPhaseBar() { Cursor = System.Windows.Forms.Cursors.Hand; }

        public event EventHandler<int> PhaseSelected;
        public void SetItems(IEnumerable<UiText> texts) { items.Clear(); items.AddRange(texts); InvalidateMeasure(); }

        public int Current { get => current; set { current = value; InvalidateVisual(); } }

        static SkFont Font => SkFonts.Ui(10f, true);

        protected override SizeF MeasureOverride(SizeF available)
            => new SizeF(items.Sum(t => MeasureText(t.Resolve(), Font).Width + 10) + Gap * Math.Max(0, items.Count - 1), 24);

        protected override void ArrangeOverride(SizeF size)
        {
            cells = new RectangleF[items.Count];
            var w = items.Select(t => MeasureText(t.Resolve(), Font).Width + 12).ToArray();
            var avail = size.Width - Gap * Math.Max(0, items.Count - 1);
            var total = w.Sum();
            float x = 0f;
            for (int i = 0; i < items.Count; i++)
            {
                // Spare width is shared equally and a shortage is cut in proportion: widths 40 and
                // 60 with 120 available give 50 and 70, with 50 available give 20 and 30.
                var cw = total <= avail ? w[i] + (avail - total) / items.Count : w[i] * avail / total;
                cells[i] = new RectangleF(x, 0, cw, size.Height);
                x += cw + Gap;
            }
        }

        protected override void Draw(SkCanvas c)
        {
            for (int i = 0; i < cells.Length; i++)
            {
                var r = cells[i];
                Color fg;
                if (i < current)
                {
                    SkPaint.ToneFill(c, r, 5f, Tone.Green, false);
                    fg = Color.White;
                }
                else if (i == current)
                {
                    SkPaint.ToneFill(c, r, 5f, Tone.Blue, false, true);
                    fg = Color.White;
                }
                else
                {
                    SkPaint.Flat(c, r, 5f, Theme.LampOff);   // 槽灰
                    fg = Theme.TextDim;
                }
                c.StrokeRoundRect(RectangleF.Inflate(r, -.5f, -.5f), 5f, Color.FromArgb(150, 0, 0, 0), 1f);
                c.DrawText(items[i].Resolve(), Font, fg, r, ContentAlignment.MiddleCenter);
            }
        }

        protected override void OnPointerUp(SkPointerEventArgs e)
        {
            base.OnPointerUp(e);
            for (int i = 0; i < cells.Length; i++)
            {
                if (cells[i].Contains(e.Position))
                {
                    // Clicking the current phase does nothing; only a different cell updates
                    // Current and raises PhaseSelected.
                    if (i != current)
                    {
                        current = i;
                        InvalidateVisual();
                        PhaseSelected?.Invoke(this, i);
                    }
                    return;
                }
            }
        }
    }
}
