/*
 * Draws a 16 px square box with a text label to its right and flips its checked state on each
 * click, reporting the new state through CheckedChanged after repainting.
 */
using System;
using System.Drawing;

namespace quadaTro.Controls
{
    /// <summary>方形勾选框 ＋ 右侧说明文字。</summary>
    public sealed class SkCheck : SkElement
    {
        UiText text;
        bool isChecked;
        public SkCheck() { Cursor = System.Windows.Forms.Cursors.Hand; }
        public event EventHandler<bool> CheckedChanged;
        public UiText Text { get => text; set { text = value; InvalidateMeasure(); } }
        /// <summary>
        /// Setting Checked in code only repaints; CheckedChanged is raised by clicks alone.
        /// </summary>
        public bool Checked { get => isChecked; set { isChecked = value; InvalidateVisual(); } }

        static SkFont Font => SkFonts.Ui(11f);

        protected override SizeF MeasureOverride(SizeF available)
            => new SizeF(22 + MeasureText(text.Resolve(), Font).Width, 20);

        protected override void Draw(SkCanvas c)
        {
            var box = new RectangleF(0, (Bounds.Height - 16) / 2, 16, 16);
            SkPaint.Slot(c, box, 4f);
            if (isChecked)
            {
                // 绿方＋白勾
                var fill = RectangleF.Inflate(box, -2, -2);
                SkPaint.ToneFill(c, fill, 3f, Tone.Green, false, false);
                c.DrawIcon("Checkmark", Color.White, RectangleF.Inflate(fill, -1, -1));
            }
            c.DrawText(text.Resolve(), Font, IsEnabled ? Theme.Text : Theme.TextDim, new RectangleF(22, 0, Bounds.Width - 22, Bounds.Height), ContentAlignment.MiddleLeft);
        }

        protected override void OnClick()
        {
            // State flips and repaints before handlers run, so a handler reading Checked already
            // sees the new value.
            isChecked = !isChecked;
            InvalidateVisual();
            CheckedChanged?.Invoke(this, isChecked);
            base.OnClick();
        }
    }
}
