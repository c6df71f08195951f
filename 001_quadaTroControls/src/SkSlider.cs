/*
 * Integer slider from Minimum to Maximum drawn as a slot with a blue filled part and a knob.
 * Pressing sets the value at the pointer and starts a drag, moves update it while dragging, and
 * release or lost capture ends the drag, raising DragEnded once with the final value.
 */
using System;
using System.Drawing;

namespace quadaTro.Controls
{
    public sealed class SkSlider : SkElement
    {
        int value, min, max = 100;
        bool dragging;
        public SkSlider() { Cursor = System.Windows.Forms.Cursors.Hand; }
        public event EventHandler<int> ValueChanged;
        /// <summary>拖动结束（松手）时触发，带当前值。</summary>
        public event EventHandler<int> DragEnded;
        /// <summary>正在拖动。</summary>
        public bool IsDragging => dragging;

        public int Minimum { get => min; set { min = value; InvalidateVisual(); } }
        public int Maximum { get => max; set { max = value; InvalidateVisual(); } }
        public int Value { get => value; set { this.value = Math.Max(min, Math.Min(max, value)); InvalidateVisual(); } }

        /// <summary>
        /// Track inset 10 px on each side, so the 16 px knob centred on either end still stays
        /// inside the bounds.
        /// </summary>
        RectangleF Slot => new RectangleF(10, (Bounds.Height - 8) / 2, Bounds.Width - 20, 8);

        protected override SizeF MeasureOverride(SizeF available) => new SizeF(110, 20);

        protected override void Draw(SkCanvas c)
        {
            var s = Slot;
            SkPaint.Slot(c, s, 4f);
            // Fraction along the track; an empty or inverted range draws as 0.
            float t = max > min ? (float)(value - min) / (max - min) : 0;
            // 已走过的部分描蓝
            var fill = new RectangleF(s.X + 2, s.Y + 2, (s.Width - 4) * t, 4);
            if (fill.Width > 0) c.FillRoundRect(fill, 2, SkTheme.Of(Tone.Blue).Top);
            SkPaint.Knob(c, new RectangleF(s.X + s.Width * t - 8, (Bounds.Height - 16) / 2, 16, 16));
        }

        void SetFrom(float x)
        {
            var s = Slot;
            float t = Math.Max(0, Math.Min(1, (x - s.X) / s.Width));
            // Pointer x maps to 0..1 across the slot, then into the range and rounded: with a 100
            // px slot starting at x 10 and range 0..100, x = 60 gives 50.
            int v = (int)Math.Round((double)(min + t * (max - min)));
            // An unchanged value skips both the repaint and ValueChanged.
            if (v == value) return;
            value = v;
            InvalidateVisual();
            ValueChanged?.Invoke(this, v);
        }

        protected override void OnPointerDown(SkPointerEventArgs e) { dragging = true; SetFrom(e.X); base.OnPointerDown(e); }
        protected override void OnPointerMove(SkPointerEventArgs e) { if (dragging) SetFrom(e.X); base.OnPointerMove(e); }
        protected override void OnPointerUp(SkPointerEventArgs e) { EndDrag(); base.OnPointerUp(e); }
        protected override void OnCaptureLost() => EndDrag();
        void EndDrag() { if (!dragging) return; dragging = false; DragEnded?.Invoke(this, value); }
    }
}
