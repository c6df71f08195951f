/*
 * Shows an airport apron as a pannable, zoomable map, lets the user pick stands with the mouse,
 * and reports selection changes through an event. SetMap loads the stands, lines, settings lookup
 * and parked aircraft, then asks for a fit; the fit itself is deferred until Draw or a resize,
 * when the control's bounds are known. Draw layers the lines first, then the aircraft, then the
 * stand outlines and labels, and last a legend outside the clip. Every pointer handler and every
 * draw pass goes through the shared viewX, viewZ and scale fields, using the ToScreen and ToWorld
 * conversions. The pressing and dragging flags carry the state of a click or drag from press to
 * release.
 */
using quadaTro.Controls;
using quadaTro.Core.Apron;
using quadaTro.Core.I18n;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace quadaTro.Forms.Pages.Settings.Apron
{
    /// <summary>Read-only, pannable and zoomable map of one airport's apron layout. Stands can be selected,
    /// stands that already carry settings are outlined, and parked aircraft are drawn on their stands, with
    /// a placeholder aircraft sized to each free stand.</summary>
    internal sealed class ApronStandMapView : SkElement
    {
        /// <summary>One parked aircraft laid onto its stand, in world metres, so the map can draw its real
        /// footprint rather than a guessed dot. <see cref="Heading"/> is degrees.</summary>
        public struct Occupant
        {
            /// <summary>
            /// Index of the stand this aircraft sits on; it is matched against ApronMapStand.Index,
            /// not against the stand key.
            /// </summary>
            public int Stand;
            public string Type;
            public float X, Z, Heading;
        }

        private ApronStandMap map;
        private double viewX, viewZ;            // world metres at the centre of the map
        private double scale = 1;                // pixels per metre
        private PointF pressAt, last;
        private bool pressing, dragging;        // true button vs drag-to-pan
        private bool fitPending;
        private string hover;
        /// <summary>
        /// Defaults to "never configured", so the map draws correctly before any lookup is
        /// supplied.
        /// </summary>
        private Func<string, bool> hasSettings = _ => false;
        /// <summary>
        /// Keyed by stand index, with at most one aircraft kept for each stand.
        /// </summary>
        private Dictionary<int, Occupant> occupants = new();
        private readonly HashSet<string> selection = new(StringComparer.Ordinal);

        /// <summary>Fires when the selection changes.</summary>
        public event Action SelectionChanged;
        public IReadOnlyCollection<string> Selection => selection;
        public bool HasMap => map != null && map.Stands.Count > 0;

        public ApronStandMapView() { ClipToBounds = true; }

        /// <summary>Shows the map <paramref name="m"/>, clearing the selection and refitting the view.
        /// <paramref name="settings"/> tells whether a stand already carries settings, used to outline it.
        /// <paramref name="parked"/> lays aircraft onto their stands, in their own footprints.</summary>
        public void SetMap(ApronStandMap m, Func<string, bool> settings = null, IEnumerable<Occupant> parked = null)
        {
            map = m;
            hasSettings = settings ?? (_ => false);
            // When several aircraft name the same stand, GroupBy keeps them in input order, so the
            // first one listed wins and the rest are dropped.
            occupants = (parked ?? Enumerable.Empty<Occupant>()).GroupBy(o => o.Stand).ToDictionary(g => g.Key, g => g.First());
            selection.Clear();
            hover = null;
            // Fit only marks the view for fitting; the actual fit happens on the next Draw,
            // because the bounds may not be laid out yet.
            Fit();
        }

        /// <summary>Puts <paramref name="parked"/> on the stands without refitting or clearing the selection,
        /// which is what the live indicator refresh uses so the view does not jump.</summary>
        public void SetOccupants(IEnumerable<Occupant> parked)
        {
            // Uses the same first-wins rule for duplicate stands as SetMap.
            occupants = (parked ?? Enumerable.Empty<Occupant>()).GroupBy(o => o.Stand).ToDictionary(g => g.Key, g => g.First());
            InvalidateVisual();
        }

        public void ClearSelection()
        {
            // An empty selection returns early, so SelectionChanged is not raised when nothing
            // changed.
            if (selection.Count == 0) return;
            selection.Clear();
            InvalidateVisual();
            SelectionChanged?.Invoke();
        }

        /// <summary>Re-reads the settings indicator without refitting the view or moving the selection.</summary>
        public void Refresh() => InvalidateVisual();

        public void Fit()
        {
            fitPending = true;
            InvalidateVisual();
        }

        private void DoFit()
        {
            fitPending = false;
            // The pending flag is cleared before this check, so a fit skipped on a tiny or empty
            // control is not retried by Draw. Only a later resize or a new Fit call will retry it.
            if (!HasMap || Bounds.Width < 10 || Bounds.Height < 10) return;
            // Adds a 70 m margin around the outermost stand centres, so stands near the edge are
            // not cut off.
            float minX = map.Stands.Min(s => s.X) - 70, maxX = map.Stands.Max(s => s.X) + 70;
            float minZ = map.Stands.Min(s => s.Z) - 70, maxZ = map.Stands.Max(s => s.Z) + 70;
            viewX = (minX + maxX) / 2;
            viewZ = (minZ + maxZ) / 2;
            // The scale is the smaller of the two axis ratios, with each span at least 80 m and 40
            // px of height held back. For example, stands spanning 200 m by 100 m become 340 by
            // 240 with margins. On an 800 by 500 control that gives min(800/340, 460/240), about
            // 1.92 px per metre.
            scale = Math.Min(Bounds.Width / Math.Max(80f, maxX - minX), (Bounds.Height - 40f) / Math.Max(80f, maxZ - minZ));
        }

        /// <summary>
        /// World Z increases upward while screen Y increases downward, so the Z term is subtracted.
        /// ToWorldZ undoes this with the opposite sign.
        /// </summary>
        private PointF ToScreen(double x, double z) =>
            new((float)(Bounds.Width / 2 + (x - viewX) * scale), (float)(Bounds.Height / 2 - (z - viewZ) * scale));
        private double ToWorldX(float px) => viewX + (px - Bounds.Width / 2) / scale;
        private double ToWorldZ(float py) => viewZ - (py - Bounds.Height / 2) / scale;

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            // A resize refits straight away, which throws away any pan or zoom the user made.
            if (HasMap) DoFit();
        }

        /// <summary>A placeholder aircraft type for an empty stand, picked by bucketing the stand's radius.</summary>
        private static string GhostType(float radius) => radius < 14 ? "AT76" : radius < 21 ? "A320" : radius < 33 ? "B788" : radius < 38 ? "B77W" : "A388";

        protected override void Draw(SkCanvas c)
        {
            var body = new RectangleF(0, 0, Bounds.Width, Bounds.Height);
            SkPaint.Screen(c, body, 6);
            if (!HasMap)
            {
                var e = new RectangleF(body.Width / 2 - 200, body.Height / 2 - 40, 400, 80);
                c.DrawIcon("MapOutline", Theme.TextDim, new RectangleF(e.X + 184, e.Y - 30, 32, 32));
                c.DrawText(Tr.T("apron.profile.noMap"), SkFonts.Ui(10f, true), Theme.TextDim, e, new SkTextStyle(ContentAlignment.TopCenter, true, true));
                return;
            }
            // This is the deferred fit requested by Fit, run now that the bounds are valid.
            if (fitPending) DoFit();
            c.PushClip(body);
            bool dark = ThemeManager.IsDark;
            Color road = dark ? Color.FromArgb(44, 50, 58) : Color.FromArgb(205, 210, 216);
            Color rail = dark ? Color.FromArgb(58, 64, 72) : Color.FromArgb(185, 190, 198);
            Color curb = Color.FromArgb(150, 214, 178, 60);

            // Lines are drawn by kind, 3 first and 1 last, so later kinds lie on top.
            foreach (int kind in new[] { 3, 2, 1 })
                foreach (var l in map.Lines)
                {
                    if (l.Kind != kind) continue;
                    var pA = ToScreen(l.X1, l.Z1);
                    var pB = ToScreen(l.X2, l.Z2);
                    // Skips segments whose bounding box lies more than 50 px outside the control
                    // on either axis.
                    if (Math.Max(pA.X, pB.X) < -50 || Math.Min(pA.X, pB.X) > Bounds.Width + 50) continue;
                    if (Math.Max(pA.Y, pB.Y) < -50 || Math.Min(pA.Y, pB.Y) > Bounds.Height + 50) continue;
                    // Uses the line's own width in metres when it has one. Otherwise kind 2
                    // defaults to 23 m, kind 1 to 45 m and kind 3 to 10 m.
                    float wM = l.Width > 0 ? l.Width : kind == 2 ? 23 : kind == 1 ? 45 : 10;
                    float sw = Math.Max(kind == 1 ? 3 : 1.5f, (float)(wM * scale));
                    c.DrawLine(pA, pB, kind == 1 ? rail : road, Math.Min(sw, 400));
                }

            // Curbs read as a kerbline on top of taxiway edges only, not as a second road offset from it.
            if (scale > 0.6)
                foreach (var l in map.Lines)
                    if (l.Kind == 2)
                        c.DrawLine(ToScreen(l.X1, l.Z1), ToScreen(l.X2, l.Z2), curb, 1);

            // One metre in pixels, passed to ApronShapes.Draw as its scale.
            float px = (float)scale;

            // Planes sit beneath their own stand outline so the selectable target stays visible.
            foreach (var s in map.Stands)
            {
                var p = ToScreen(s.X, s.Z);
                // The culling radius uses at least 20 m plus 4 px, so a small stand whose aircraft
                // reaches past its circle is not dropped too early.
                float r = (float)(Math.Max(s.Radius, 20) * scale) + 4;
                if (p.X + r < 0 || p.X - r > Bounds.Width || p.Y + r < 0 || p.Y - r > Bounds.Height) continue;
                if (occupants.TryGetValue(s.Index, out var occ))
                {
                    var ocShape = ApronShapes.For(occ.Type);
                    // An occupant is drawn in its own footprint at its own position and heading
                    // only when the shape is at least 6 px long. Otherwise it falls back to an 8
                    // px dot at the stand centre.
                    if (ocShape != null && ocShape.LengthMeters * px >= 6)
                        ApronShapes.Draw(c, ocShape, ToScreen(occ.X, occ.Z), px, occ.Heading, false, 1);
                    else
                        c.FillEllipse(new RectangleF(p.X - 4, p.Y - 4, 8, 8), SkTheme.ToneText(Tone.Accent));
                }
                else
                {
                    var shape = ApronShapes.For(GhostType(s.Radius));
                    // The placeholder aircraft needs 8 px of length before it is drawn. It uses
                    // the stand's heading and position and is passed the true flag where occupants
                    // get false.
                    if (shape != null && shape.LengthMeters * px >= 8)
                        ApronShapes.Draw(c, shape, p, px, s.Heading, true, 1);
                }
            }

            var labelFont = SkFonts.Ui(9f, true);
            var configured = SkTheme.ToneText(Tone.Success);
            var occupied = SkTheme.ToneText(Tone.Accent);
            foreach (var s in map.Stands)
            {
                var p = ToScreen(s.X, s.Z);
                // The drawn radius clamps the stand radius to 10–45 m, scales it, and keeps at
                // least 5 px. For example, 30 m at 0.5 px/m gives 15 px, so a label is drawn; at
                // 0.2 px/m it gives 6 px and there is no label.
                float r = (float)Math.Max(5, Math.Min(Math.Max(s.Radius, 10f), 45f) * scale);
                if (p.X + r < 0 || p.X - r > Bounds.Width || p.Y + r < 0 || p.Y - r > Bounds.Height) continue;
                bool sel = selection.Contains(s.Key);
                bool cfg = hasSettings(s.Key);
                var circle = new RectangleF(p.X - r, p.Y - r, 2 * r, 2 * r);
                // The cases are checked in order, so a selected stand hides the configured
                // outline, and the hover outline shows only on stands that are neither selected
                // nor configured.
                if (sel)
                {
                    c.FillEllipse(circle, Color.FromArgb(55, Theme.Accent));
                    c.StrokeRoundRect(circle, r, Theme.Accent, 2);
                }
                else if (cfg)
                    c.StrokeRoundRect(circle, r, configured, 1.8f);
                else if (s.Key == hover)
                    c.StrokeRoundRect(circle, r, Color.FromArgb(160, Theme.Text), 1.2f);
                // The centre dot takes the accent tone for stands with a jetway, which matches
                // legend entry 0.
                c.FillEllipse(new RectangleF(p.X - 3, p.Y - 3, 6, 6), s.Jetway ? occupied : Color.FromArgb(170, Theme.TextDim));
                // The label drops a leading "GATE " or "PARKING " from the stand key.
                if (r >= 14)
                {
                    string label = s.Key.StartsWith("GATE ", StringComparison.Ordinal) ? s.Key.Substring(5)
                        : s.Key.StartsWith("PARKING ", StringComparison.Ordinal) ? s.Key.Substring(8)
                        : s.Key;
                    float textW = SkText.Width(label, labelFont) + 8;
                    var tag = new RectangleF(p.X - textW / 2, p.Y + 5, textW, 13);
                    c.FillRoundRect(tag, 3, Color.FromArgb(170, 10, 12, 16));
                    c.DrawText(label, labelFont, sel ? Theme.Accent : Theme.Text, tag, ContentAlignment.MiddleCenter);
                }
            }
            c.PopClip();

            // Drawn after the clip is released so the key reads over the corner of the map like a panel.
            DrawLegend(c);
        }

        /// <summary>A small key for what the map is saying, in the corner, because without one its outlines,
        /// its highlights and its aircraft are meaningless.</summary>
        private void DrawLegend(SkCanvas c)
        {
            const float pad = 8;
            var font = SkFonts.Ui(9f, true);
            var entries = new[]
            {
                (Kind: 0, Text: Tr.T("apron.profile.legendJetway")),
                (Kind: 1, Text: Tr.T("apron.profile.legendOwn")),
                (Kind: 2, Text: Tr.T("apron.profile.legendSelected")),
                (Kind: 3, Text: Tr.T("apron.profile.legendParked")),
            };

            // Wrapped into further lines rather than spilling off the corner.
            float max = Math.Max(160, Bounds.Width - 24);
            // Each inner list is one legend line. Each item keeps its measured width, so the
            // drawing pass can lay it out without measuring again.
            var lines = new List<List<(int Kind, string Text, float W)>> { new() };
            float lineW = 0, widest = 0;
            foreach (var e in entries)
            {
                // An entry is 18 px wider than its text: a 14 px swatch plus a 4 px gap.
                float w = 18 + SkText.Width(e.Text, font);
                // A new line starts only when the current line already has an entry. An entry
                // wider than the limit therefore still sits alone on its own line instead of
                // producing an empty line.
                if (lines[lines.Count - 1].Count > 0 && lineW + 14 + w > max - pad * 2)
                {
                    lines.Add(new());
                    lineW = 0;
                }
                // Entries after the first on a line are preceded by a 14 px gap, the same gap the
                // drawing loop adds when it advances x.
                lineW += (lines[lines.Count - 1].Count > 0 ? 14 : 0) + w;
                widest = Math.Max(widest, lineW);
                lines[lines.Count - 1].Add((e.Kind, e.Text, w));
            }
            var hint = Tr.T("apron.profile.mapHint");
            // The hint may widen the box, but only up to the same inner limit as the entries. Past
            // that, it wraps and its measured height grows instead.
            widest = Math.Max(widest, Math.Min(max - pad * 2, SkText.Width(hint, font)));
            float hintH = SkText.Measure(hint, font, widest).Height;

            // The box is anchored 12 px from the bottom-left corner. Its height is 16 px for each
            // entry line, plus the hint height, the padding on both sides, and a 4 px gap before
            // the hint.
            var box = new RectangleF(12, Bounds.Height - 12 - (lines.Count * 16f + hintH + pad * 2 + 4), widest + pad * 2, lines.Count * 16f + hintH + pad * 2 + 4);
            c.FillRoundRect(box, 6, Color.FromArgb(200, 14, 17, 22));
            float y = box.Y + pad;
            var configured = SkTheme.ToneText(Tone.Success);
            var occupied = SkTheme.ToneText(Tone.Accent);

            foreach (var line in lines)
            {
                float x = box.X + pad;
                foreach (var e in line)
                {
                    var swatch = new RectangleF(x, y + 1, 14, 14);
                    switch (e.Kind)
                    {
                        case 0:
                            c.FillEllipse(RectangleF.Inflate(swatch, -4, -4), occupied);
                            break;
                        case 1:
                            c.StrokeRoundRect(RectangleF.Inflate(swatch, -1, -1), 6, configured, 1.8f);
                            break;
                        case 2:
                            c.FillEllipse(RectangleF.Inflate(swatch, -1, -1), Color.FromArgb(55, Theme.Accent));
                            c.StrokeRoundRect(RectangleF.Inflate(swatch, -1, -1), 6, Theme.Accent, 2);
                            break;
                        default:
                            // A common aircraft stands in for 'some aircraft here'.
                            var shape = ApronShapes.For("A320");
                            if (shape != null)
                                ApronShapes.Draw(c, shape, new PointF(swatch.X + swatch.Width / 2, swatch.Y + swatch.Height / 2), (float)(14 / shape.LengthMeters * 1.1), 0, false, 1);
                            else
                                c.DrawIcon("AirplaneOutline", Theme.Text, swatch);
                            break;
                    }
                    c.DrawText(e.Text, font, Color.FromArgb(225, 230, 236), new RectangleF(x + 14 + 4, y, e.W - 14 - 4 + 2, 16), ContentAlignment.MiddleLeft);
                    x += e.W + 14;
                }
                y += 16;
            }

            y += 4;
            c.DrawText(hint, font, Color.FromArgb(160, 175, 185, 195), new RectangleF(box.X + pad, y, widest, hintH), new SkTextStyle(ContentAlignment.TopLeft, true, true));
        }

        private ApronMapStand StandAt(PointF p)
        {
            if (!HasMap) return null;
            ApronMapStand best = null;
            double bestD = double.MaxValue;
            foreach (var s in map.Stands)
            {
                var e = ToScreen(s.X, s.Z);
                // The hit radius uses the same 10–45 m clamp as the drawn circle, but with a floor
                // of 9 px instead of 5, so small stands stay easy to click.
                double hitR = Math.Max(9, Math.Min(Math.Max(s.Radius, 10f), 45f) * scale);
                double d = Math.Sqrt((e.X - p.X) * (e.X - p.X) + (e.Y - p.Y) * (e.Y - p.Y));
                // When hit circles overlap, the stand whose centre is nearest the pointer wins.
                if (d <= hitR && d < bestD) { best = s; bestD = d; }
            }
            return best;
        }

        protected override void OnPointerDown(SkPointerEventArgs e)
        {
            base.OnPointerDown(e);
            // Other buttons are ignored, and the press is left unhandled.
            if (e.Button != System.Windows.Forms.MouseButtons.Left
                && e.Button != System.Windows.Forms.MouseButtons.Right
                && e.Button != System.Windows.Forms.MouseButtons.Middle) return;
            pressing = true;
            // Left toggles a stand on a short press and pans once moved; right and middle always pan.
            dragging = e.Button != System.Windows.Forms.MouseButtons.Left;
            pressAt = last = e.Position;
            e.Handled = true;
        }

        protected override void OnPointerMove(SkPointerEventArgs e)
        {
            base.OnPointerMove(e);
            if (pressing)
            {
                // The left button switches from a click to a pan once the pointer moves more than
                // 4 px from the press point on either axis.
                if (!dragging && (Math.Abs(e.X - pressAt.X) > 4 || Math.Abs(e.Y - pressAt.Y) > 4)) dragging = true;
                if (dragging)
                {
                    // The view moves against the pointer, so the map follows the cursor. The Z
                    // sign is flipped because screen Y points down.
                    viewX -= (e.X - last.X) / scale;
                    viewZ += (e.Y - last.Y) / scale;
                    // Movement is measured from the last move rather than from the press point, so
                    // each step pans only by its own delta.
                    last = e.Position;
                    Cursor = System.Windows.Forms.Cursors.SizeAll;
                    InvalidateVisual();
                }
                return;
            }
            var st = StandAt(e.Position);
            string key = st?.Key;
            // Leaves early unless the hovered stand changed, so the tooltip and redraw are not
            // redone on every pixel of movement.
            if (key == hover) return;
            hover = key;
            Cursor = key != null ? System.Windows.Forms.Cursors.Hand : null;
            ToolTip = st == null ? default : UiText.Raw(st.Key + " · " + st.TypeName
                + (st.Jetway ? " · " + Tr.T("apron.profile.hasJetway") : "")
                + (occupants.TryGetValue(st.Index, out var occ) ? " · " + occ.Type : ""));
            InvalidateVisual();
        }

        protected override void OnPointerUp(SkPointerEventArgs e)
        {
            base.OnPointerUp(e);
            if (!pressing) return;
            pressing = false;
            Cursor = null;
            // A release that ends a pan never changes the selection.
            if (dragging) { dragging = false; return; }
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

            var st = StandAt(e.Position);
            // Holding Shift or Control makes a click toggle one stand and keep the others. A plain
            // click replaces the selection, and a plain click on empty map clears it.
            bool keep = (System.Windows.Forms.Control.ModifierKeys & (System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control)) != 0;
            if (st == null) { if (!keep) ClearSelection(); return; }
            if (keep)
            {
                // Remove returns false when the key was absent, and the key is then added; this
                // makes the click a toggle.
                if (!selection.Remove(st.Key)) selection.Add(st.Key);
            }
            else { selection.Clear(); selection.Add(st.Key); }
            InvalidateVisual();
            SelectionChanged?.Invoke();
        }

        protected override void OnCaptureLost()
        {
            base.OnCaptureLost();
            // Resets both flags, so a move after a lost capture is treated as hover and does not
            // keep panning.
            pressing = dragging = false;
        }

        protected override void OnPointerWheel(SkPointerEventArgs e)
        {
            base.OnPointerWheel(e);
            if (!HasMap) return;
            e.Handled = true;
            // Reads the world point under the cursor before the scale changes, so that point can
            // be kept fixed.
            double wx = ToWorldX(e.X), wz = ToWorldZ(e.Y);
            // Each wheel step zooms by 1.25 in or 0.8 out, clamped to between 0.02 and 40 px per
            // metre.
            scale = Math.Max(0.02, Math.Min(40, scale * (e.Delta > 0 ? 1.25 : 0.8)));
            // Recentres the view so the saved world point maps back to the cursor. For example,
            // with the cursor at x=500 on an 800 px control, world x 120 and a new scale of 2,
            // viewX becomes 120 − 100/2 = 70.
            viewX = wx - (e.X - Bounds.Width / 2) / scale;
            viewZ = wz + (e.Y - Bounds.Height / 2) / scale;
            InvalidateVisual();
        }
    }
}
