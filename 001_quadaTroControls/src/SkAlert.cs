using System;
using System.Drawing;

namespace quadaTro.Controls
{
    #region SkAlert

    /// <summary>
    /// 告示条：图标或色点、可选标题、正文、可选状态行，以及右侧可选的附加元素。
    /// </summary>
    public sealed class SkAlert : SkElement
    {
        public string Icon { get; set; }
        /// <summary>
        /// This shadows a base member with the same name, so Kind read through an SkElement
        /// reference is a different value.
        /// </summary>
        public new Kind Kind { get; set; } = Kind.Info;
        private Kind statusKind = Kind.Success;

        /// <summary>
        /// 标题；为空时不占行。
        /// </summary>
        public new UiText Title { get => title; set { title = value; InvalidateMeasure(); } }
        private UiText title;
        public float TitlePx { get; set; } = 11;

        /// <summary>
        /// 正文。
        /// </summary>
        public UiText Text { get => text; set { text = value; InvalidateMeasure(); } }
        private UiText text;
        public float TextPx { get; set; } = 10;

        /// <summary>
        /// 补充状态行，前面带按 StatusKind 着色的色点。
        /// </summary>
        public UiText Status { get => status; set { status = value; InvalidateMeasure(); } }
        private UiText status;
        public Kind StatusKind { get => statusKind; set { statusKind = value; InvalidateMeasure(); } }

        /// <summary>
        /// The left area reserved for the icon or dot. All text columns start at this x.
        /// </summary>
        private const float Lead = 26;

        /// <summary>
        /// 右侧的附加元素，作为子元素挂上。
        /// </summary>
        public SkElement Trailing
        {
            get => trailing;
            set
            {
                // The old element is detached before the new one is attached, so only one trailing
                // child is ever present.
                if (trailing != null) RemoveChild(trailing);
                trailing = value;
                if (value != null) AddChild(value);
            }
        }
        private SkElement trailing;

        private SkFont TitleFont => SkFonts.Ui(TitlePx, true);
        private SkFont TextFont => SkFonts.Ui(TextPx);

        /// <summary>
        /// 无标题时为 0。
        /// </summary>
        private float TitleHeight => title.IsEmpty ? 0 : MeasureText("Ag", TitleFont).Height;

        /// <summary>
        /// 文字可用宽度：扣除左侧引导区，以及右侧附加元素所占宽度。
        /// </summary>
        private float TextWidth(float width)
            => Math.Max(1, width - Lead - 10 - (trailing != null ? trailing.DesiredSize.Width + 6 : 0));

        protected override SizeF MeasureOverride(SizeF available)
        {
            // The trailing element is measured first because TextWidth reads its DesiredSize.
            trailing?.Measure(available);
            var textW = TextWidth(available.Width);
            var h = 10 + TitleHeight;
            var statusText = status.Resolve();
            if (statusText.Length > 0) h += MeasureText(statusText, TextFont, textW).Height + 6;
            if (!text.IsEmpty) h += (title.IsEmpty ? 0 : 2) + MeasureText(text.Resolve(), TextFont, textW).Height;
            // At least 32 px tall even when there is no text and no title.
            return new SizeF(available.Width, Math.Max(32, h + 8));
        }

        protected override void ArrangeOverride(SizeF size)
        {
            if (trailing == null) return;
            var td = trailing.DesiredSize;
            // With no body text, the trailing element is centred vertically. Otherwise it is
            // pinned near the top next to the title.
            var y = text.IsEmpty ? (size.Height - td.Height) / 2 : 6;
            trailing.Arrange(new RectangleF(size.Width - td.Width - 6, y, td.Width, td.Height));
        }

        protected override void Draw(SkCanvas c)
        {
            SkPaint.Screen(c, new RectangleF(PointF.Empty, Bounds.Size), 6);
            var tone = SkTheme.Of(this.Kind.ToTone());
            var titleH = TitleHeight;
            var text = this.text.Resolve();
            var textW = TextWidth(Bounds.Width);
            var textH = text.Length == 0 ? 0 : MeasureText(text, TextFont, textW).Height + 2;
            var statusForReal = status.Resolve();

            // Title and text are centred as a block, but never start above 6 px.
            float textY = Math.Max(6, (Bounds.Height - titleH - textH) / 2);

            if (statusForReal.Length > 0)
            {
                var statusH = MeasureText(statusForReal, TextFont, textW).Height;
                // When there is a status line, the title and text are pushed below it: 6 px top
                // padding, the status height, and a 6 px gap.
                textY = Math.Max(textY, 6 + statusH + 6);
                var statusY = Math.Max(6, (textY - statusH) / 2);
                // The dot is centred on the first status line only, not on the whole wrapped
                // block.
                SkPaint.Lamp(c, new PointF(15, statusY + Math.Min(statusH, MeasureText("Ag", TextFont).Height) / 2), 3,
                    SkTheme.Of(statusKind.ToTone()).Top);
                c.DrawText(statusForReal, TextFont, Theme.TextDim, new RectangleF(Lead, statusY, textW, statusH + 2), new SkTextStyle(ContentAlignment.TopLeft, true, true));
            }

            // The icon lines up with the title when there is one, otherwise with the first text
            // line, and with the middle of the banner when there is no text.
            var centerY = text.Length == 0 ? Bounds.Height / 2
                : titleH > 0 ? textY + titleH / 2
                : textY + MeasureText("Ag", TextFont).Height / 2;
            if (string.IsNullOrEmpty(Icon))
                SkPaint.Lamp(c, new PointF(15, centerY), 4, tone.Top);
            else
                c.DrawIcon(Icon, tone.Top, new RectangleF(7, centerY - 8, 16, 16));

            if (titleH > 0)
                c.DrawText(title.Resolve(), TitleFont, Theme.Text, new RectangleF(Lead, textY, textW, titleH),
                    ContentAlignment.MiddleLeft);
            if (textH > 0)
                c.DrawText(text, TextFont, Theme.TextDim, new RectangleF(Lead, textY + (titleH > 0 ? titleH + 2 : 0), textW, textH + 2), new SkTextStyle(ContentAlignment.TopLeft, true, true));
        }
    }

    #endregion
}
