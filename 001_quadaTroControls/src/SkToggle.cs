/*
 * Switch that flips its on state on each click and reports it through CheckedChanged; setting
 * Checked in code repaints but raises nothing.
 */
using System;
using System.Drawing;

namespace quadaTro.Controls
{
    public sealed class SkToggle : SkElement
    {
        bool isOn;
        public SkToggle() { Cursor = System.Windows.Forms.Cursors.Hand; }
        public event EventHandler<bool> CheckedChanged;
        public bool Checked
        {
            get => isOn;
            set
            {
                if (isOn == value) return;
                isOn = value;
                InvalidateVisual();
            }
        }

        protected override SizeF MeasureOverride(SizeF available) => new SizeF(42f, 22f);

        protected override void Draw(SkCanvas c)
        {
            float h = Math.Min(Bounds.Height, 22f);
            var r = new RectangleF(0, (Bounds.Height - h) / 2, Math.Min(Bounds.Width, 42f), h);
            SkPaint.Slot(c, r, h / 2);
            // The knob is the height minus 4, inset 2 px: at 22 px high it is 18 px square, at the
            // left when off and at the right end when on, with a green lamp on the left.
            float k = h - 4;
            if (isOn) SkPaint.Lamp(c, new PointF(r.X + 10, r.Y + h / 2), 3.5f, SkTheme.LampGreen);
            SkPaint.Knob(c, new RectangleF(isOn ? r.Right - 2 - k : r.X + 2, r.Y + 2, k, k));
        }

        protected override void OnClick()
        {
            isOn = !isOn;
            InvalidateVisual();
            CheckedChanged?.Invoke(this, isOn);
            base.OnClick();
        }
    }
}
