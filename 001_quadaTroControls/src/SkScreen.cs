/*
 * Provides drawn controls on SkElement: a readout field (SkScreen), a caption-and-value tile
 * (SkStatistic), a fitted picture panel (SkImage), a scroll bar (SkScrollBar) and a plain data bag
 * for seat-map slots (SeatMapCell). SkScreen's MeasureOverride adds up a width from the same fixed
 * gaps that Draw later reserves. Draw then takes one of several layouts: a padded child, caption
 * with runs, caption with a wrapped value, caption with a centred value, a prefix row, or the
 * plain row with lamp or spinner, chevron and trailing icon. DrawValue shrinks the value font one
 * pixel at a time until value and unit fit. SkScrollBar keeps Value clamped between 0 and Maximum
 * less LargeChange and derives the thumb from those three numbers. A timer repeats page steps
 * until the thumb reaches the pointer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace quadaTro.Controls
{
    /// <summary>
    /// SkScreen — a lit readout field: a value with an optional caption band, a dimmer
    /// prefix, a small-print unit, a status lamp or busy spinner, a pick-list chevron and
    /// a trailing icon. A field holding a child control paints only the glass around it.
    /// </summary>
    public class SkScreen : SkElement
    {
        /// <summary>
        /// These four texts change the field's size, so their setters call InvalidateMeasure rather
        /// than only repainting.
        /// </summary>
        private UiText caption;
        private UiText prefix;
        private UiText text;
        private UiText unit;
        private SkElement content;
        private bool busy;

        public UiText Caption { get => caption; set { caption = value; InvalidateMeasure(); } }
        public UiText Prefix { get => prefix; set { prefix = value; InvalidateMeasure(); } }
        public UiText Text { get => text; set { text = value; InvalidateMeasure(); } }
        public UiText Unit { get => unit; set { unit = value; InvalidateMeasure(); } }
        /// <summary>The value's text size.</summary>
        public float FontPx { get; set; } = 11;
        /// <summary>
        /// Caption text size; Draw drops a caption that is too wide to 8px, but only when CaptionPx
        /// is above 8.
        /// </summary>
        public float CaptionPx { get; set; } = 8;
        /// <summary>Monospaced bold font for the value.</summary>
        public bool Mono { get; set; }
        /// <summary>Extra pixels between glyphs of the value.</summary>
        public float LetterSpacing { get; set; }
        /// <summary>Paint the value in the dim text colour.</summary>
        public bool Dim { get; set; }
        /// <summary>
        /// Corner radius handed to SkPaint.Screen for the glass.
        /// </summary>
        public float Radius { get; set; } = 6;
        /// <summary>
        /// Read only by the plain row layout; the trailing icon is drawn only when this stays
        /// MiddleLeft.
        /// </summary>
        public ContentAlignment Align { get; set; } = ContentAlignment.MiddleLeft;
        /// <summary>
        /// Padding used only around Content: MeasureOverride adds its Horizontal and Vertical
        /// totals back onto the child's size, and ArrangeOverride deflates the field by it.
        /// </summary>
        public SkThickness Inner { get; set; } = new SkThickness(6, 4, 6, 4);
        /// <summary>Ask for the height a wrapped value needs beneath its caption.</summary>
        public bool GrowToWrap { get; set; }
        /// <summary>A status lamp before the text at the left edge.</summary>
        public Color? Lamp { get; set; }
        /// <summary>Paint a pick-list's down arrow at the field's right edge.</summary>
        public bool Chevron { get; set; }
        /// <summary>
        /// Runs of an optional emoji and its text, drawn in one row beneath the caption and
        /// shrunk together until they fit the width.
        /// </summary>
        public IReadOnlyList<(string Icon, string Text)> Runs
        {
            get => runs;
            set { runs = value; InvalidateMeasure(); }
        }
        private IReadOnlyList<(string Icon, string Text)> runs;
        /// <summary>
        /// Gap between runs; EmojiGap separates a run's emoji from its text.
        /// </summary>
        private const float RunGap = 10;
        private const float EmojiGap = 3;
        /// <summary>
        /// Trailing icon box and its gap after the value; together they make the 18px that measure
        /// and draw reserve for it.
        /// </summary>
        private const float TrailingSize = 13;
        private const float TrailingGap = 5;

        /// <summary>An icon drawn after the value; none by default.</summary>
        protected virtual string TrailingIcon => null;

        /// <summary>Show a busy spinner before the value.</summary>
        public bool Busy
        {
            get => busy;
            set
            {
                // An unchanged value returns early, so the animation state and layout are not
                // touched again.
                if (busy == value) return;
                busy = value;
                // The spinner is drawn each frame in Draw, so animation is switched on and off
                // together with the flag.
                SetAnimating(value, false);
                InvalidateMeasure();
            }
        }

        /// <summary>A child control laid out inside the field's padding.</summary>
        public SkElement Content
        {
            get => content;
            set
            {
                // The old child is detached before the new one is attached, so at most one Content
                // child is present; assigning null just removes the current one.
                if (content != null) RemoveChild(content);
                content = value;
                if (value != null) AddChild(value);
            }
        }

        /// <summary>
        /// A new font lookup on every access, so FontPx and Mono changes take effect without any
        /// invalidation.
        /// </summary>
        private SkFont ValueFont => Mono ? SkFonts.Mono(FontPx, bold: true) : SkFonts.Ui(FontPx);
        private static SkFont SmallFont => SkFonts.Ui(8, bold: true);

        protected override System.Drawing.SizeF MeasureOverride(System.Drawing.SizeF available)
        {
            // With a child, the child is measured in the space left after padding, floored at 0,
            // and the padding is added back to its desired size.
            if (content != null)
            {
                var d = content.Measure(new SizeF(Math.Max(0, available.Width - Inner.Horizontal),
                    Math.Max(0, available.Height - Inner.Vertical)));
                return new SizeF(d.Width + Inner.Horizontal, d.Height + Inner.Vertical);
            }

            var tw = TextWidth(text.Resolve(), ValueFont);
            // The 20px covers the 10px side insets that the plain row in Draw uses; the caption's
            // own width is never counted.
            var w = 20 + tw;
            // The +6 matches the gap Draw leaves after the prefix.
            if (!prefix.IsEmpty)     w += MeasureText(prefix.Resolve(), SmallFont).Width + 6;
            if (Lamp.HasValue || busy)
                w += 14;
            if (!unit.IsEmpty)      w += MeasureText(" " + unit.Resolve(), SmallFont).Width;
            // Chevron and trailing icon each reserve 18px, as Draw does with r.Width -= 18.
            if (Chevron)            w += 18;
            if (TrailingIcon != null) w += 18;
            var font = ValueFont;
            // Height of one value line plus 8px; a caption adds one caption line on top.
            var line = MeasureText("Ag", font).Height + 8;      // the single-line field, top to bottom
            if (!caption.IsEmpty)   line += MeasureText("Ag", SkFonts.Ui(CaptionPx, bold: true)).Height;
            // Growth applies only where Draw would wrap: a caption, no runs, no unit and no letter
            // spacing. It also needs a finite available width larger than the 8px of side margins.
            if (GrowToWrap && !caption.IsEmpty && runs == null && unit.IsEmpty && LetterSpacing <= 0
                  && available.Width > 8 && available.Width < float.MaxValue)
            {
                // the value wrapped at 9px across the inner width, stacked under the caption band
                var small = Mono ? SkFonts.Mono(9, bold: true) : SkFonts.Ui(9);
                var inner = available.Width - 8;
                var s = text.Resolve();
                // The value is measured at 9px, the size Draw wraps at, and the height grows only
                // when that single line is too wide.
                if (MeasureText(s, small).Width > inner)
                {
                    // Measured with the inner width as the wrap limit, giving the wrapped block's
                    // height.
                    var wrapped = MeasureText(s, small, inner).Height + 8;
                    var cap = MeasureText("Ag", SkFonts.Ui(CaptionPx, bold: true)).Height + 3;
                    line = Math.Max(line, cap + wrapped);
                }
            }
            return new SizeF(w, line);
        }

        /// <summary>
        /// The child gets the whole field less the Inner padding, the same space it was measured
        /// in.
        /// </summary>
        protected override void ArrangeOverride(System.Drawing.SizeF size)  => content?.Arrange(Inner.Deflate(new RectangleF(PointF.Empty, size)));

        protected override void OnAttached()
        {
            base.OnAttached();
            // Loads the chevron at the same size and colour Draw uses; this runs only if Chevron
            // is already set when the field is attached.
            if (Chevron) Icons.Prefetch("ChevronDown", 12, Theme.TextDim);
        }

        /// <summary>The measured width plus the letter spacing when it's on.</summary>
        private float TextWidth(string s, SkFont font)
            => MeasureText(s, font).Width + (LetterSpacing > 0 && s.Length > 1 ? LetterSpacing * (s.Length - 1) : 0);

        protected override void Draw(SkCanvas c)
        {
            var bounds = new RectangleF(PointF.Empty, Bounds.Size);
            SkPaint.Screen(c, bounds, Radius);
            // The glass is painted before this return, so a field with a child still shows its
            // frame.
            if (content != null) return;          // the padded child paints the field

            var fore = Dim ? Theme.TextDim : Theme.Text;
            var value = text.Resolve();

            // a caption puts the value in its own band beneath it
            if (!caption.IsEmpty)
            {
                string cap = caption.Resolve();
                // All caption layouts draw at x = 4 within the field width less 8.
                float width = Bounds.Width - 8;
                // a caption too wide for the field drops to 8px
                var capFont = SkFonts.Ui(CaptionPx, bold: true);
                if (MeasureText(cap, capFont).Width > width && CaptionPx > 8) capFont = SkFonts.Ui(8, bold: true);
                float band = MeasureText("Ag", capFont).Height;
                // Small captions sit 1px above the value, larger ones 3px.
                float gap = CaptionPx < 10 ? 1 : 3;
                // In caption mode the lamp is a small dot in the top-left corner and does not move
                // the text.
                if (Lamp is Color cl) SkPaint.Lamp(c, new PointF(7, 7), 3, cl);

                // Runs replace the value row completely; Text is not drawn in this case.
                if (runs != null && runs.Count > 0)
                {
                    DrawRuns(c, capFont, cap, band, gap, width, fore);
                    return;
                }

                float u = unit.IsEmpty ? 0 : MeasureText(" " + unit.Resolve(), SmallFont).Width;
                SkFont vf = Mono ? SkFonts.Mono(9, bold: true) : SkFonts.Ui(9);
                // Wrapping is tried only without letter spacing and without a unit, when the value
                // is too wide even at 9px.
                if (LetterSpacing <= 0 && unit.IsEmpty
                    && MeasureText(value, vf).Width + u > width)
                {
                    // a value too wide for one line wraps at 9px, centred beneath the caption
                    float wrap = MeasureText(value, vf, width).Height;
                    // Caption, gap and wrapped block are centred vertically, with at least 2px at
                    // the top. Height 60, band 11, gap 1 and wrap 24 give (60 − 36) / 2 = 12.
                    float topW = Math.Max(2, (Bounds.Height - band - gap - wrap) / 2);
                    c.DrawText(cap, capFont, Theme.TextDim,
                        new RectangleF(4, topW, width, band), ContentAlignment.MiddleCenter);
                    c.DrawText(value, vf, fore,
                        new RectangleF(4, topW + band + gap, width, Math.Max(wrap, Bounds.Height - topW - band - gap - 2)),
                        new SkTextStyle(ContentAlignment.TopCenter, true, true));
                    return;
                }

                // caption and value centred together in the field's height
                float valueH = MeasureText("Ag", ValueFont).Height;
                float top = Math.Max(2, (Bounds.Height - band - gap - valueH) / 2);
                c.DrawText(cap, capFont, Theme.TextDim,
                    new RectangleF(4, top, width, band), ContentAlignment.MiddleCenter);
                DrawValue(c, value, fore,
                    new RectangleF(4, top + band + gap, width, valueH), ContentAlignment.MiddleCenter);
                return;
            }

            // The plain row keeps 10px clear on each side, the 20px added in MeasureOverride.
            var r = new RectangleF(10, 0, Bounds.Width - 20, Bounds.Height);
            // The prefix layout puts the dim prefix at the left and the value right-aligned after
            // it. Lamp, spinner, chevron, trailing icon and Align play no part here.
            if (!prefix.IsEmpty)
            {
                var head = prefix.Resolve();
                c.DrawText(head, SmallFont, Theme.TextDim, r, ContentAlignment.MiddleLeft);
                float w = MeasureText(head, SmallFont).Width + 6;
                DrawValue(c, value, fore, new RectangleF(r.X + w, 0, r.Width - w, Bounds.Height),
                    ContentAlignment.MiddleRight);
                return;
            }

            // When both are set the spinner wins over the lamp; either one takes 14px off the left
            // of the value area.
            if (busy || Lamp.HasValue)
            {
                if (busy) SkPaint.Spinner(c, new PointF(r.X + 4.5f, Bounds.Height / 2f), 5, SkTheme.Of(Tone.Blue).Top);
                else SkPaint.Lamp(c, new PointF(r.X + 3.5f, Bounds.Height / 2f), 3.5f, Lamp.Value);
                r = new RectangleF(r.X + 14, 0, r.Width - 14, Bounds.Height);
            }
            if (Chevron)
            {
                // A 12px chevron is centred vertically at the right of the value area, which then
                // loses 18px.
                c.DrawIcon("ChevronDown", Theme.TextDim, new RectangleF(r.Right - 12, (Bounds.Height - 12) / 2f, 12, 12));
                r.Width -= 18;
            }
            // The icon follows the end of a left-aligned value, measured at full size and capped
            // at the remaining width so it stays inside the field.
            if (TrailingIcon is string padlock && Align == ContentAlignment.MiddleLeft)
            {
                // the trailing icon sits just after the end of a left-aligned value
                r.Width -= 18;
                float vw = Math.Min(TextWidth(value, ValueFont), r.Width);
                c.DrawIcon(padlock, SkSelect.LockColor,
                    new RectangleF(r.X + vw + TrailingGap, (Bounds.Height - TrailingSize) / 2f, TrailingSize, TrailingSize));
            }
            DrawValue(c, value, fore, r, Align);
        }

        #region Painting
        /// <summary>The caption, then the runs centred in one row beneath it.</summary>
        private void DrawRuns(SkCanvas c, SkFont small, string cap, float ch, float gap, float w, Color fore)
        {
            // Row width at a given font: each emoji is a square 0.9 of the line height plus
            // EmojiGap, RunGap goes between runs, and a null text counts as empty.
            float Width(SkFont p)
            {
                float s = MeasureText("Ag", p).Height * 0.9f, x = 0;
                for (int i = 0; i < runs.Count; i++)
                {
                    if (i > 0) x += RunGap;
                    if (!string.IsNullOrEmpty(runs[i].Icon)) x += s + EmojiGap;
                    x += MeasureText(runs[i].Text ?? "", p).Width;
                }
                return x;
            }

            // The run font shrinks 1px at a time while the row is wider than w, stopping at 9px
            // even if it still overflows. With FontPx 11 and overflow at 11 and 10, it ends at 9.
            float px = FontPx;
            SkFont body = ValueFont;
            float total = Width(body);
            while (total > w && px > 9) { px--; body = Mono ? SkFonts.Mono(px, bold: true) : SkFonts.Ui(px); total = Width(body); }
            float band = MeasureText("Ag", body).Height;
            // The emoji square uses the same 0.9 factor as Width, so the drawn row matches the
            // measured total.
            float flag = band * 0.9f;
            // Caption band, gap and run line are centred together, with the top at least 2px.
            float top = Math.Max(2, (Bounds.Height - ch - gap - band) / 2);
            c.DrawText(cap, small, Theme.TextDim, new RectangleF(4, top, w, ch), ContentAlignment.MiddleCenter);

            // The row is centred in w; an overflowing row starts at the left margin of 4 instead
            // of going negative.
            float x0 = 4 + Math.Max(0, (w - total) / 2);
            var row = new RectangleF(x0, top + ch + gap, total, band);
            for (int i = 0; i < runs.Count; i++)
            {
                if (i > 0) x0 += RunGap;
                if (!string.IsNullOrEmpty(runs[i].Icon))
                {
                    // Each emoji is centred vertically within the line.
                    c.DrawEmoji(runs[i].Icon, new RectangleF(x0, row.Y + (band - flag) / 2, flag, flag));
                    x0 += flag + EmojiGap;
                }
                string t = runs[i].Text ?? "";
                float tw = MeasureText(t, body).Width;
                // The text box is 2px wider than measured to avoid clipping, but the pen moves on
                // by the measured width only.
                c.DrawText(t, body, fore, new RectangleF(x0, row.Y, tw + 2, band),
                    new SkTextStyle(ContentAlignment.MiddleLeft, false, false));
                x0 += tw;
            }
        }

        /// <summary>The value with the unit in small print after it, shrunk down to 9px
        /// until both fit the width.</summary>
        private void DrawValue(SkCanvas c, string value, Color fore, RectangleF r, ContentAlignment align)
        {
            // The unit is drawn with a leading space in the fixed 8px small font and never
            // shrinks.
            string unitText = unit.IsEmpty ? "" : " " + unit.Resolve();
            float unitW = unitText.Length > 0 ? MeasureText(unitText, SmallFont).Width : 0;
            SkFont font = ValueFont;
            float valueW = TextWidth(value, font);
            // The value shrinks from FontPx − 1 down to 9 while value plus unit overflow. With
            // FontPx 11, width 50 and a value of 60, 54 and 48 at 11, 10 and 9, the value is drawn
            // at 9px.
            for (float px = FontPx - 1; valueW + unitW > r.Width && px >= 9; px--)
            {
                font = Mono ? SkFonts.Mono(px, bold: true) : SkFonts.Ui(px);
                valueW = TextWidth(value, font);
            }
            float total = valueW + unitW;
            // Right and centre alignment place the whole value-plus-unit block; any other
            // alignment starts at the left edge.
            float x = align == ContentAlignment.MiddleRight ? r.Right - total
                    : align == ContentAlignment.MiddleCenter ? r.X + (r.Width - total) / 2
                    : r.X;
            // Tracked text is drawn glyph by glyph. The final spacing is taken back so x ends at
            // the value's end, consistent with TextWidth.
            if (LetterSpacing > 0 && value.Length > 1)
            {
                // tracked: every glyph in a cell of its own width, LetterSpacing apart
                foreach (char ch in value)
                {
                    string g = ch.ToString();
                    float gw = MeasureText(g, font).Width;
                    c.DrawText(g, font, fore, new RectangleF(x, r.Y, gw + 2, r.Height),
                        new SkTextStyle(ContentAlignment.MiddleLeft, false, false));
                    x += gw + LetterSpacing;
                }
                x -= LetterSpacing;
            }
            else
            {
                // Left-aligned text gets the full width less the unit; otherwise a box just wider
                // than the value. Either way it is clipped at the right edge.
                float vw = align == ContentAlignment.MiddleLeft ? r.Width - unitW : valueW + 2;
                c.DrawText(value, font, fore, new RectangleF(x, r.Y, Math.Min(vw, r.Right - x), r.Height), ContentAlignment.MiddleLeft);
                x += valueW;
            }
            // The unit is drawn only if it fits, with 1px of tolerance; otherwise it is left out.
            if (unitW > 0 && x + unitW <= r.Right + 1)
                c.DrawText(unitText, SmallFont, Theme.TextDim, new RectangleF(x, r.Y, unitW + 2, r.Height),
                    ContentAlignment.MiddleLeft);
        }

        #endregion
    }

    /// <summary>
    /// A small title above a monospaced value, both on the lit glass.
    /// </summary>
    public sealed class SkStatistic : SkElement
    {
        private UiText caption;
        private UiText value;

        /// <summary>
        /// Setters only repaint because the size is fixed at 80 by 44.
        /// </summary>
        public UiText Caption { get => caption; set { caption = value; InvalidateVisual(); } }
        public UiText Value { get => value; set { this.value = value; InvalidateVisual(); } }

        protected override System.Drawing.SizeF MeasureOverride(System.Drawing.SizeF available)  => new SizeF(80, 44);

        protected override void Draw(SkCanvas c)
        {
            SkPaint.Screen(c, new RectangleF(PointF.Empty, Bounds.Size), 6);
            c.DrawText(caption.Resolve(), SkFonts.Ui(9, bold: true), Theme.TextDim,
                new RectangleF(8, 6, Bounds.Width - 16, 16), ContentAlignment.MiddleLeft);
            string v = value.Resolve();
            float wide = Bounds.Width - 16;
            float size = 14;
            SkFont font = SkFonts.Mono(size, bold: true);
            while (size > 9 && MeasureText(v, font).Width > wide) font = SkFonts.Mono(--size, bold: true);
            // The value sits at y 22, below the 16px caption line that starts at y 6.
            c.DrawText(v, font, Theme.Text, new RectangleF(8, 22, wide, Bounds.Height - 26),
                new SkTextStyle(ContentAlignment.MiddleLeft, true, true));
        }
    }

    /// <summary>
    /// An image fitted onto a light panel on the lit glass, or the placeholder text when
    /// no image is loaded. The image is kept pre-multiplied.
    /// </summary>
    public sealed class SkImage : SkElement
    {
        private Bitmap image;
        private UiText placeholder;

        public UiText Placeholder { get => placeholder; set { placeholder = value; InvalidateVisual(); } }
        public float Radius { get; set; } = 7;
        public float Inner { get; set; } = 8;

        /// <summary>Load from an image file; a missing or unreadable file leaves the placeholder.</summary>
        public void Load(string path)
        {
            // A missing path, a missing file or a decoding error all leave pm null, which clears
            // any earlier image and shows the placeholder.
            Bitmap pm = null;
            if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
            {
                try
                {
                    // The bytes are read up front and the image is redrawn into a new 32bpp
                    // pre-multiplied bitmap, so the stream and the decoded image can be disposed
                    // while pm lives on.
                    using (var ms = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(path)))
                    using (var img = Image.FromStream(ms))
                    {
                        pm = new Bitmap(img.Width, img.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                        using (var g = Graphics.FromImage(pm)) g.DrawImage(img, 0, 0, img.Width, img.Height);
                    }
                }
                catch (Exception) { pm = null; }
            }

            image = pm;
            InvalidateVisual();
        }

        protected override void Draw(SkCanvas c)
        {
            var r = new RectangleF(PointF.Empty, Bounds.Size);
            SkPaint.Screen(c, r, Radius);
            if (image == null)
            {
                c.DrawText(placeholder.Resolve(), SkFonts.Ui(11, bold: true), Theme.TextDim, r, ContentAlignment.MiddleCenter);
                return;
            }
            // A lighter panel inset 4px with a radius 2px smaller is painted under the picture: a
            // radial gradient from white near the top to a pale grey, with a faint dark outline.
            var inner = RectangleF.Inflate(r, -4, -4);
            c.FillRoundRect(inner, Radius - 2, SkBrush.Radial(
                new PointF(inner.X + inner.Width / 2, inner.Y + inner.Height * 0.2f), inner.Width * 0.75f,
                inner.Height * 1.1f, PointF.Empty, new SkStop(0, Color.White), new SkStop(1, ColorTranslator.FromHtml("#DCE2EB"))));
            c.StrokeRoundRect(inner, Radius - 2, Color.FromArgb(40, 15, 23, 42), 1);
            var fit = RectangleF.Inflate(r, -Inner, -Inner);
            // The picture is scaled to fit inside the padded area, keeping its aspect ratio, and
            // centred. A 200×100 image in a 100×60 area scales by 0.5 to 100×50, 5px down from the
            // top.
            float scale = Math.Min(fit.Width / image.Width, fit.Height / image.Height);
            float w = image.Width * scale, h = image.Height * scale;
            c.DrawBitmap(image, new RectangleF(fit.X + (fit.Width - w) / 2, fit.Y + (fit.Height - h) / 2, w, h), 1f);
        }
    }

    /// <summary>
    /// SkScrollBar — an etched slot with a ridged thumb; no arrow buttons.
    /// </summary>
    public sealed class SkScrollBar : SkElement
    {
        /// <summary>
        /// Used only by Wheel to size one notch.
        /// </summary>
        public float SmallChange { get; set; } = 40;
        public const float Thickness = 10;
        private const float MinThumb = 24;

        /// <summary>
        /// The first repeat tick comes after the 300ms set on pointer down; each tick then drops
        /// the interval to 50ms and pages again.
        /// </summary>
        public SkScrollBar() => repeat.Tick += (s, e) => { repeat.Interval = 50; PageStep(); };

        private float value;
        public event EventHandler<float> ValueChanged;
        public float Value
        {
            get => value;
            set
            {
                // Values are clamped to 0..MaxValue, and ValueChanged fires only on a real change.
                // With Maximum 100 and LargeChange 10, setting 120 gives 90.
                float v = Math.Max(0, Math.Min(MaxValue, value));
                if (v == this.value) return;
                this.value = v;
                InvalidateVisual();
                ValueChanged?.Invoke(this, v);
            }
        }

        /// <summary>
        /// Mouse-wheel scroll: a notch moves a third of SmallChange per configured wheel line,
        /// or a whole page when the system scrolls by pages. Returns whether anything moved.
        /// </summary>
        public bool Wheel(int delta)
        {
            // PanMode is static, so it affects every scroll bar; it moves by delta/100 units
            // instead of by lines.
            if (PanMode)
            {
                float before = value;
                Value = value - delta / 100f;
                return value != before;
            }

            int lines = System.Windows.Forms.SystemInformation.MouseWheelScrollLines;
            // A negative line count is the system's page-at-a-time setting and scrolls by the
            // page. With 3 lines and SmallChange 40, one 120-unit notch moves 40.
            float step = lines < 0 ? largeChange : SmallChange * Math.Max(1, lines) / 3f;
            float was = value;
            Value = value - delta / 120f * step;
            return value != was;
        }

        public bool Horizontal { get; set; }

        private float maximum = 100, largeChange = 10;

        internal static bool PanMode;
        public float Maximum
        {
            get => maximum;
            // Reassigning Value re-clamps it to the new range and raises ValueChanged if it moved;
            // LargeChange does the same and is floored at 1.
            set { maximum = Math.Max(0, value); Value = this.value; InvalidateVisual(); }
        }

        public float LargeChange
        {
            get => largeChange;
            set { largeChange = Math.Max(1, value); Value = this.value; InvalidateVisual(); }
        }

        /// <summary>The scrollable extent — Maximum less the page.</summary>
        public float MaxValue => Math.Max(0, maximum - largeChange);

        // ---- painting ----

        protected override System.Drawing.SizeF MeasureOverride(System.Drawing.SizeF available) => Horizontal ? new SizeF(available.Width, Thickness) : new SizeF(Thickness, available.Height);

        private float Length => Horizontal ? Bounds.Width : Bounds.Height;

        private RectangleF Thumb
        {
            get
            {
                float track = Length;
                // The thumb's share of the track is LargeChange over Maximum, at least 24px, and
                // the whole track when Maximum is 0. Track 200, page 10 and maximum 100 give 20,
                // raised to 24. It sits at (200 − 24) × Value / 90.
                float thumb = maximum <= 0 ? track : Math.Max(MinThumb, track * Math.Min(1, largeChange / maximum));
                float at = MaxValue > 0 ? (track - thumb) * value / MaxValue : 0;
                return Horizontal ? new RectangleF(at, 0, thumb, Bounds.Height)
                                  : new RectangleF(0, at, Bounds.Width, thumb);
            }
        }

        protected override void Draw(SkCanvas c)
        {
            SkPaint.Slot(c, new RectangleF(PointF.Empty, Bounds.Size), 4);
            var thumb = Thumb;
            thumb.Inflate(-1, -1);
            // Shrinks the thumb by 2px on the side that leaves the slot shadow visible.
            if (Horizontal) thumb.Height -= 2; else thumb.Width -= 2;
            if (dragging) SkPaint.Pressed(c, thumb, 3);
            else SkPaint.Cap(c, thumb, 3);

            // three ridges across the thumb, the middle one accented while dragging
            float along = Horizontal ? thumb.X + thumb.Width / 2 : thumb.Y + thumb.Height / 2;
            float across = Horizontal ? thumb.Y + thumb.Height / 2 : thumb.X + thumb.Width / 2;
            for (int i = -1; i <= 1; i++)
            {
                bool hot = dragging && i == 0;
                if (Horizontal)
                {
                    float x = along + i * 3;
                    c.DrawLine(x, across - 2.5f, x, across + 2.5f, hot ? Theme.Accent : Theme.Lowlight);
                    if (!hot) c.DrawLine(x + 1, across - 2.5f, x + 1, across + 2.5f, Theme.Highlight);
                }
                else
                {
                    float y = along + i * 3;
                    c.DrawLine(across - 2.5f, y, across + 2.5f, y, hot ? Theme.Accent : Theme.Lowlight);
                    if (!hot) c.DrawLine(across - 2.5f, y + 1, across + 2.5f, y + 1, Theme.Highlight);
                }
            }
        }

        // ---- pointer: thumb drag, click-to-page with autorepeat ----

        private bool dragging;
        private float dragOffset;
        private int pageDirection;
        private PointF pointer;
        private readonly System.Windows.Forms.Timer repeat = new System.Windows.Forms.Timer();

        private float Along(PointF p) => Horizontal ? p.X : p.Y;

        /// <summary>
        /// Pressing the thumb starts a drag that remembers where on the thumb it was grabbed.
        /// Pressing the track pages once toward the pointer at once and then starts the 300ms
        /// repeat timer.
        /// </summary>
        protected override void OnPointerDown(SkPointerEventArgs e)
        {
            base.OnPointerDown(e);
            pointer = e.Position;
            var thumb = Thumb;
            if (thumb.Contains(e.Position))
            {
                dragging = true;
                dragOffset = Along(e.Position) - (Horizontal ? thumb.X : thumb.Y);
                InvalidateVisual();
                return;
            }

            pageDirection = Along(e.Position) < (Horizontal ? thumb.X : thumb.Y) ? -1 : 1;
            PageStep();
            repeat.Interval = 300;
            repeat.Start();
        }

        private void PageStep()
        {
            var thumb = Thumb;
            float along = Along(pointer);
            float overThumb = Horizontal ? thumb.Right : thumb.Bottom;
            // Paging stops once the thumb covers or passes the last pointer position, so holding
            // the button does not run past it.
            if (pageDirection < 0 ? along >= (Horizontal ? thumb.X : thumb.Y) : along <= overThumb)
            {
                repeat.Stop();      // the thumb reached the pointer: stop paging
                return;
            }
            Value = value + pageDirection * largeChange;
        }

        protected override void OnPointerMove(SkPointerEventArgs e)
        {
            base.OnPointerMove(e);
            pointer = e.Position;
            if (!dragging) return;
            var thumb = Thumb;
            // The thumb's start position is mapped onto 0..MaxValue over the free travel. Track
            // 200 with a 24px thumb gives 176 of travel; a thumb start at 88 gives half of
            // MaxValue.
            float travel = Length - (Horizontal ? thumb.Width : thumb.Height);
            if (travel <= 0) return;
            Value = (Along(e.Position) - dragOffset) / travel * MaxValue;
        }

        protected override void OnPointerUp(SkPointerEventArgs e) { base.OnPointerUp(e); EndInteraction(); }
        /// <summary>
        /// Losing capture ends a drag or paging the same way a release does.
        /// </summary>
        protected override void OnCaptureLost() => EndInteraction();

        protected override void OnPointerWheel(SkPointerEventArgs e)
        {
            base.OnPointerWheel(e);
            // Only an unhandled wheel event is taken, and it is marked handled only if the value
            // moved.
            if (!e.Handled) e.Handled = Wheel(e.Delta);
        }

        private void EndInteraction()
        {
            repeat.Stop();
            if (!dragging) return;
            dragging = false;
            InvalidateVisual();
        }

        /// <summary>
        /// Stopping the timer on detach keeps the repeat timer from paging a scroll bar that is no
        /// longer shown.
        /// </summary>
        protected override void OnDetached() { repeat.Stop(); base.OnDetached(); }
    }

    /// <summary>
    /// SeatMapCell — one slot of the seat map and the state its painter reads.
    /// </summary>
    public sealed class SeatMapCell
    {
        /// <summary>
        /// Every member is an auto-property with no checks or behaviour; only Tip and Label start
        /// non-null, as empty strings.
        /// </summary>
        public int Column { get; set; }
        public int Lane { get; set; }

        public bool Occupied { get; set; }
        public Tone? Tone { get; set; }
        public bool Armed { get; set; }
        public SeatMapCellKind Kind { get; set; }
        public object Tag { get; set; }

        public string Marker { get; set; }
        public bool Calling { get; set; }
        public PaxLook Look { get; set; }
        public PaxLook Look2 { get; set; }
        public bool Premium { get; set; }
        public bool Busy { get; set; }
        public bool FacingAft { get; set; }
        public bool Standing { get; set; }
        public string Tool { get; set; }
        public bool Smoke { get; set; }
        public bool Alarm { get; set; }
        public string Broken { get; set; }

        public int LavState { get; set; }
        public bool Passing { get; set; }
        public bool LavDoor { get; set; }
        public bool LavFlush { get; set; }

        public string Cabin { get; set; }

        /// <summary>Tooltip text.</summary>
        public string Tip { get; set; } = "";

        /// <summary>The cell's text.</summary>
        public string Label { get; set; } = "";
    }
}
