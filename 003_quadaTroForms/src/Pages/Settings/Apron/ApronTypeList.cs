/*
 * Draws a fixed-height, vertical list of aircraft types, one 40 px row for each, and reports a
 * left-click pick through the Picked event. SetItems replaces the data and asks for a new measure,
 * because the control's height is the row count times the row height. Hover and selection are both
 * held as type strings rather than indexes, so they are matched against the rows again on each
 * draw. Every mapping between a pointer and a row comes from dividing by RowHeight.
 */
using quadaTro.Controls;
using quadaTro.Core.I18n;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace quadaTro.Forms.Pages.Settings.Apron
{
    /// <summary>A list of aircraft types, one row to each, each marked when it already has an apron profile
    /// or else with how often it was seen. Picking a row selects it and raises <see cref="Picked"/>.</summary>
    internal sealed class ApronTypeList : SkElement
    {
        public sealed class Item
        {
            public string Type;
            public bool Profile;
            public int Seen;
        }

        public const float RowHeight = 40;

        private List<Item> items = new();
        private string selected;
        private string hover;

        public ApronTypeList() => Cursor = System.Windows.Forms.Cursors.Hand;

        public event Action<string> Picked;

        /// <summary>Replaces the whole list.</summary>
        public void SetItems(IEnumerable<Item> list)
        {
            items = list.ToList();
            InvalidateMeasure();
            InvalidateVisual();
        }

        public int Count => items.Count;

        public string Selected
        {
            get => selected;
            set { selected = value; InvalidateVisual(); }
        }

        /// <summary>Top of the row for <paramref name="type"/>, so the page can bring it into view.</summary>
        public float OffsetOf(string type)
        {
            // A type that is not found returns 0, the same offset as the first row.
            int i = items.FindIndex(x => x.Type == type);
            return i < 0 ? 0 : i * RowHeight;
        }

        protected override SizeF MeasureOverride(SizeF available) =>
            new(float.IsInfinity(available.Width) ? 180 : available.Width, Math.Max(RowHeight, items.Count * RowHeight));

        protected override void Draw(SkCanvas c)
        {
            if (items.Count == 0)
            {
                c.DrawText(Tr.T("apron.profile.noTypes"), SkFonts.Ui(10f, true), Theme.TextDim,
                           new RectangleF(6, 0, Bounds.Width - 12, RowHeight), ContentAlignment.MiddleLeft);
                return;
            }
            var name = SkFonts.Ui(12f, true);
            var sub = SkFonts.Ui(9f, false);
            var accent = SkTheme.ToneText(Tone.Success);

            for (int i = 0; i < items.Count; i++)
            {
                var it = items[i];
                var rect = new RectangleF(0, i * RowHeight, Bounds.Width, RowHeight);
                if (it.Type == selected)
                    c.FillRoundRect(RectangleF.Inflate(rect, -1, -1), 5, Color.FromArgb(70, Theme.Accent));
                else if (it.Type == hover)
                    c.FillRoundRect(RectangleF.Inflate(rect, -1, -1), 5, Color.FromArgb(28, Theme.Text));
                if (i > 0) c.DrawLine(rect.X + 6, rect.Y, rect.Right - 6, rect.Y, Color.FromArgb(40, Theme.TextDim), 1);

                // A top-down image of the aircraft, aspect preserved and centred in the icon box.
                var icon = new RectangleF(rect.X + 6, rect.Y + 4, 32, 32);
                var shape = ApronShapes.For(it.Type);
                if (shape != null)
                {
                    // The shape's crop box is inclusive on both edges, hence the +1.
                    int hw = shape.Right - shape.Left + 1, hl = shape.Bottom - shape.Top + 1;
                    // Fits the crop box into the 32 px icon box on its tighter axis. For example,
                    // a 64 by 32 crop gets scale 0.5 and draws 32 by 16, centred with 8 px above
                    // and below.
                    float scale = Math.Min(icon.Width / hw, icon.Height / hl);
                    float dw = hw * scale, dl = hl * scale;
                    // The origin is shifted back by the scaled crop offset, so the whole bitmap is
                    // drawn at that scale but only its cropped region lands centred in the icon
                    // box.
                    float originX = icon.X + (icon.Width - dw) / 2 - shape.Left * scale;
                    float originY = icon.Y + (icon.Height - dl) / 2 - shape.Top * scale;
                    c.DrawBitmap(shape.Image, new RectangleF(originX, originY, shape.Width * scale, shape.Height * scale), 1f);
                }
                else
                {
                    c.DrawIcon("AirplaneOutline", Theme.TextDim, RectangleF.Inflate(icon, -6, -6));
                }

                float textX = icon.Right + 8;
                c.DrawText(it.Type, name, Theme.Text, new RectangleF(textX, rect.Y + 3, rect.Right - textX - 4, 18), ContentAlignment.MiddleLeft);

                // A type with a profile shows the profile note even when it has a seen count. A
                // type with neither shows no second line.
                string sub2 = it.Profile ? Tr.T("apron.profile.hasProfile")
                    : it.Seen > 0 ? Tr.F("apron.profile.seenTimes", ("n", it.Seen)) : "";
                if (sub2.Length > 0)
                    c.DrawText(sub2, sub, it.Profile ? accent : Theme.TextDim, new RectangleF(textX, rect.Y + 21, rect.Right - textX - 4, 15), ContentAlignment.MiddleLeft);
            }
        }

        private string At(PointF p)
        {
            // Row index comes from integer division of the pointer Y by the row height. Points
            // past the last row map to null.
            int i = (int)(p.Y / RowHeight);
            return i >= 0 && i < items.Count ? items[i].Type : null;
        }

        protected override void OnPointerMove(SkPointerEventArgs e)
        {
            base.OnPointerMove(e);
            string h = At(e.Position);
            // Only redraws when the hovered row changes.
            if (h == hover) return;
            hover = h;
            InvalidateVisual();
        }

        protected override void OnPointerLeave()
        {
            base.OnPointerLeave();
            hover = null;
            InvalidateVisual();
        }

        protected override void OnPointerDown(SkPointerEventArgs e)
        {
            base.OnPointerDown(e);
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
            string t = At(e.Position);
            if (t == null) return;
            e.Handled = true;
            // The Selected setter redraws before Picked is raised, so listeners see the new
            // selection already set.
            Selected = t;
            Picked?.Invoke(t);
        }
    }
}
