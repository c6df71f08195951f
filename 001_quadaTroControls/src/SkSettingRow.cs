/*
 * Lays out one settings row 32 px high: a title on the left and an optional editor child
 * right-aligned and vertically centred. The same EditorRect math serves arrange and draw, so the
 * title is clipped to end a gap before the editor. Editor width comes from EditorFill first, then
 * EditorWidth, then the editor's desired size capped at half the row.
 */
using System;
using System.Drawing;

namespace quadaTro.Controls
{
    /// <summary>设置分段行：title 左对齐 + 右侧编辑器控件，顶部双线分隔。</summary>
    public sealed class SkSettingRow : SkElement
    {
        const float EditorGap = 12f;
        UiText title;
        SkElement editor;

        public UiText Title { get => title; set { title = value; InvalidateVisual(); } }
        public SkElement Editor
        {
            get => editor;
            set
            {
                // The old editor is detached before the new one is added, so replacing or clearing
                // it leaves at most one editor child.
                if (editor != null) RemoveChild(editor);
                editor = value;
                if (value != null) AddChild(value);
            }
        }
        /// <summary>编辑器定宽（0 = 按 DesiredSize）。</summary>
        public float EditorWidth { get; set; }
        /// <summary>编辑器铺满行宽（扣掉 title 后剩余全给它）；EditorWidth 此时是下限。</summary>
        public bool EditorFill { get; set; }
        /// <summary>编辑器定高（0 = 按 DesiredSize）。</summary>
        public float EditorHeight { get; set; }
        /// <summary>顶部分隔线，可关掉。</summary>
        public bool Separator { get; set; } = true;

        static SkFont TitleFont => SkFonts.Ui(11f, true);

        protected override SizeF MeasureOverride(SizeF available)
        {
            // Measures the editor against the width it will be given; without a fixed width or
            // fill it gets half the row.
            editor?.Measure(new SizeF(
                EditorFill ? FillWidth(available.Width) : EditorWidth > 0 ? EditorWidth : available.Width / 2,
                EditorHeight > 0 ? EditorHeight : available.Height));
            return new SizeF(available.Width, 32);
        }

        RectangleF EditorRect(SizeF size)
        {
            if (editor == null) return RectangleF.Empty;
            float w = EditorFill ? FillWidth(size.Width)
                : EditorWidth > 0 ? EditorWidth : Math.Min(editor.DesiredSize.Width, size.Width / 2);
            float h = EditorHeight > 0 ? EditorHeight : Math.Min(editor.DesiredSize.Height, size.Height);
            return new RectangleF(size.Width - w, (size.Height - h) / 2, w, h);
        }

        float FillWidth(float rowWidth)
        {
            float titleW = MeasureText(title.Resolve() ?? "", TitleFont).Width + 4;
            // Remaining width after the title plus 4 and the 12 px gap, but never below
            // EditorWidth: a 300 px row with an 80 px title gives 300 - 84 - 12 = 204.
            return Math.Max(EditorWidth, rowWidth - titleW - EditorGap);
        }

        protected override void ArrangeOverride(SizeF size) => editor?.Arrange(EditorRect(size));

        protected override void Draw(SkCanvas c)
        {
            if (Separator)
            {
                c.DrawLine(0, .5f, Bounds.Width, .5f, Theme.Lowlight, 1f);
                c.DrawLine(0, 1.5f, Bounds.Width, 1.5f, Theme.Highlight, 1f);
            }
            // title 宽度截到编辑器左边，避免和编辑器重叠绘制。
            var edR = EditorRect(Bounds.Size);
            float titleW = Math.Max(1f, (editor != null ? edR.X - EditorGap : Bounds.Width) - 2);
            var tc = IsEnabled ? Theme.Text : Theme.TextDim;
            SkPaint.Engraved(c, title.Resolve(), TitleFont, tc,
                new RectangleF(2, 0, titleW, Bounds.Height), ContentAlignment.MiddleLeft);
        }
    }
}
