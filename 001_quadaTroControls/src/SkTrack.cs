/*
 * Read-only progress track: Value is clamped to 0..1, the slot is filled blue up to that fraction
 * with a soft halo, and a 22 px knob carrying an emoji sits at the same point.
 */
using System;
using System.Drawing;

namespace quadaTro.Controls
{
    /// <summary>水平进度轨：0.0~1.0，拨杆上带一个图标。
    /// 和 SkSlider 是两回事——那个是 0-100 整数档、可拖动。</summary>
    public sealed class SkTrack : SkElement
    {
        float value;
        public float Value { get => value; set { this.value = Math.Max(0f, Math.Min(1f, value)); InvalidateVisual(); } }

        protected override SizeF MeasureOverride(SizeF available) => new SizeF(available.Width, 24);
        /// <summary>
        /// Prefetches the knob's emoji once attached, before the first draw needs it.
        /// </summary>
        protected override void OnAttached() { base.OnAttached(); SkEmoji.Prefetch("✈️", 12f); }

        protected override void Draw(SkCanvas c)
        {
            var slot = new RectangleF(11, (Bounds.Height - 9) / 2, Bounds.Width - 22, 9);
            SkPaint.Slot(c, slot, 5f);
            var fill = new RectangleF(slot.X + 2, slot.Y + 3, (slot.Width - 4) * value, 4);
            if (fill.Width > 0)
            {
                var t = SkTheme.Of(Tone.Blue);
                c.FillRoundRect(RectangleF.Inflate(fill, 2, 2), 4f, Color.FromArgb(70, t.Top));
                c.FillRoundRect(fill, 2f, t.Top);
            }
            // 拨杆——带图标。
            var knob = new RectangleF(slot.X + slot.Width * value - 11, (Bounds.Height - 22) / 2, 22, 22);
            SkPaint.Knob(c, knob);
            c.DrawEmoji("✈️", RectangleF.Inflate(knob, -5, -5), 45f);
        }
    }
}
