/*
 * Draws a top-down plan of an aircraft with its ground-service spots, and lets the user pick a
 * spot by clicking its dot or its label. SetData supplies the geometry, profile and defaults;
 * SetPoints adds live service points and a frame, which switch Spots from estimated positions
 * (base plus offset) to live positions. Draw rebuilds the spot rows on every paint, fits the plan
 * to a metres-to-pixels scale, and draws either the shape bitmap or a drawn outline. It then
 * stacks labels in a column on each side and records each spot's dot and label rectangle in the
 * spots list. The pointer handlers hit-test only against that list, keeping hover and selection as
 * ids and redrawing when either changes.
 */
using quadaTro.Controls;
using quadaTro.Core.Apron;
using quadaTro.Core.I18n;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace quadaTro.Forms.Pages.Settings.Apron;

/// <summary>Top-down aircraft plan: body-frame service spots with click selection, conditional hollow markers, blocked dashes, adjusted rings.</summary>
internal sealed class ApronAircraftView : SkElement
{
    /// <summary>
    /// Pad is the outer margin; Gutter separates each label column from the plan and is also the
    /// height of the "forward" caption row.
    /// </summary>
    private const float Pad = 12;
    private const float Gutter = 14;

    /// <summary>
    /// Stays null until SetData; Draw paints only the background while it is null.
    /// </summary>
    private ApronAircraftGeometry? geo;
    private ApronAircraftProfile profile = default!;
    private ApronAircraftDefaults defaults = default!;
    private string? selected;
    private string? hover;
    private IReadOnlyList<ApronServicePointInfo>? points;
    private ApronAircraftFrame? frame;
    /// <summary>
    /// Cleared and refilled by every Draw with each spot's id, screen dot and label rectangle, so
    /// hit tests always match the last painted frame.
    /// </summary>
    private readonly List<(string id, PointF dot, RectangleF hit)> spots = [];

    public ApronAircraftView() { ClipToBounds = true; }

    /// <summary>
    /// Raised on a left click on a spot, after Selected has been set to it.
    /// </summary>
    public event Action<string>? Picked;

    public void SetData(ApronAircraftGeometry geometry, ApronAircraftProfile p, ApronAircraftDefaults d)
    { geo = geometry; profile = p; defaults = d; InvalidateVisual(); }

    /// <summary>
    /// Setting this only redraws; it does not raise Picked.
    /// </summary>
    public string? Selected { get => selected; set { selected = value; InvalidateVisual(); } }

    /// <summary>
    /// A profile adjustment wins over the factory default; the default is cloned so that editing
    /// the result leaves the defaults untouched. If neither has the id, a new ApronOffset is
    /// returned.
    /// </summary>
    public static ApronOffset ValueOf(ApronAircraftProfile p, ApronAircraftDefaults d, string id)
    {
        if (p?.Adjust != null && p.Adjust.TryGetValue(id, out var a) && a != null) return a;
        return d?.Factory != null && d.Factory.TryGetValue(id, out var def) && def != null ? def.Clone() : new ApronOffset();
    }

    /// <summary>
    /// Base values are used as [forward, lateral]; left-side fuel mirrors the lateral sign, e.g.
    /// [10, 3] becomes [10, -3].
    /// </summary>
    private static double[] BaseOf(ApronAircraftGeometry g, ApronAircraftProfile p, string id)
    {
        var b = g.Base[id];
        return id == "fuel" && p?.FuelSide == "left" ? [b[0], -b[1]] : b;
    }

    /// <summary>
    /// A disabled service group switches the spot off first. For the two stairs ids the profile
    /// mode applies unless it is null or "auto", when the geometry's StairsAuto is used. "both"
    /// enables both; "rear" enables only stairsRear; any other mode enables only stairs.
    /// </summary>
    public static bool IsOn(ApronAircraftGeometry g, ApronAircraftProfile p, string id)
    {
        if (ApronAircraftGeometry.GroupOf.TryGetValue(id, out var group) && p?.Services != null && p.Services.TryGetValue(group, out var v) && !v)
            return false;
        if (id is not ("stairs" or "stairsRear")) return true;
        var mode = p?.Stairs is not null and not "auto" ? p.Stairs : g.StairsAuto;
        return mode == "both" || ((mode == "rear") == (id == "stairsRear"));
    }

    public static Color ColorOf(string id) => id switch
    {
        "stairs" or "stairsRear" => Color.FromArgb(0x4D, 0xA3, 0xFF),
        "jetway" => Color.FromArgb(0x96, 0x78, 0xFF),
        "catering" or "cateringFront" => Color.FromArgb(0xFF, 0x96, 0x3C),
        "beltRear" or "beltFront" => Color.FromArgb(0xF0, 0xC8, 0x3C),
        "fuel" => Color.FromArgb(0xF0, 0x50, 0x50),
        "gpu" => Color.FromArgb(0x46, 0xC8, 0x6E),
        "water" => Color.FromArgb(0x3C, 0xC8, 0xDC),
        "lavatory" => Color.FromArgb(0xB4, 0x8C, 0x6E),
        _ => Color.Gray,
    };

    private static SkFont LabelFont => SkFonts.Ui(10, true);
    private static SkFont SmallFont => SkFonts.Ui(9, true);

    // ---- service points (live data) -------------------------------------------------
    public void SetPoints(IReadOnlyList<ApronServicePointInfo> list, ApronAircraftFrame f) { points = list; frame = f; InvalidateVisual(); }

    /// <summary>
    /// Returns (lateral, forward). The R offset pushes away from the centreline on either side:
    /// base [5, -2] with R 1 and F 0.5 gives (-3, 5.5). A lateral of exactly 0 is treated as the
    /// right side.
    /// </summary>
    private (double x, double f) Estimate(string id)
    {
        var a = ValueOf(profile, defaults, id);
        var b = BaseOf(geo!, profile, id);
        return (b[1] + (b[1] < 0 ? -a.R : a.R), b[0] + a.F);
    }

    /// <summary>
    /// Builds one row per known id in one of three modes: the derived jetway, a live point, or an
    /// estimate from base plus offset. Live F values are shifted by originF so they line up with
    /// the drawn plan.
    /// </summary>
    private List<Spot> Spots(double originF)
    {
        var f = LabelFont;
        var list = new List<Spot>();
        var by = new Dictionary<string, ApronServicePointInfo>();
        // Only the first live point per ServiceId is kept; later duplicates are ignored.
        if (points != null) foreach (var p in points) if (!by.ContainsKey(p.ServiceId)) by[p.ServiceId] = p;
        bool hasLive = by.Count > 0;

        foreach (var id in ApronAircraftGeometry.Ids)
        {
            var spot = new Spot { Id = id, Name = Tr.T("apron.profile.s." + id) };
            if (hasLive && id == "jetway")
            {
                // The jetway is derived (nose, offset perpendicular from the stairs): same contract as the desktop.
                var adj = profile?.Adjust != null && profile.Adjust.TryGetValue("jetway", out var ja) && ja != null ? ja : new ApronOffset();
                // Uses the live stairs position if there is one, otherwise the estimated stairs
                // forward value (Item2).
                double fJw = by.TryGetValue("stairs", out var st) ? st.F - originF : Estimate("stairs").Item2;
                double half = frame?.Half ?? geo!.HalfWidth;
                // Placed on the left of the fuselage (negative X), at the frame or geometry
                // half-width plus the jetway's R adjustment.
                spot.X = -(half + adj.R);
                spot.F = fJw + adj.F;
                spot.On = true;
            }
            else if (hasLive)
            {
                // In live mode an id without a live point gets no row at all.
                if (!by.TryGetValue(id, out var pt)) continue;
                spot.X = pt.R; spot.F = pt.F - originF;
                spot.Heading = pt.Heading; spot.Blocked = pt.Blocked; spot.Conditional = pt.Conditional;
                if (pt.Conditional) spot.Suffix = Tr.T(SuffixKey(pt.ConditionalReason));
                // A blocked point is shown as off even when its service is enabled.
                spot.On = IsOn(geo!, profile, id) && !pt.Blocked;
            }
            else
            {
                // Without live data the geometry decides which spots exist.
                if (!geo!.Shows(id)) continue;
                var (x, ff) = Estimate(id);
                spot.X = x; spot.F = ff;
                spot.On = IsOn(geo!, profile, id);
            }
            // Counts as adjusted when the key is present, even if its stored value is null.
            spot.Adjusted = profile?.Adjust != null && profile.Adjust.ContainsKey(id);
            // Label width, rounded up plus 4 px, sizes the columns and the blocked strike line.
            spot.W = (float)Math.Ceiling((double)SkText.Width(spot.Name, f)) + 4;
            list.Add(spot);
        }
        return list;
    }

    /// <summary>
    /// Only "needs-front-door" has specific keys; any other reason, including null, uses the
    /// generic ones.
    /// </summary>
    public static string SuffixKey(string? reason) => reason == "needs-front-door" ? "apron.profile.condFrontShort" : "apron.profile.condShort";
    public static string ExplainKey(string? reason) => reason == "needs-front-door" ? "apron.profile.condFrontLong" : "apron.profile.condLong";

    /// <summary>
    /// Returns "" for a conditional point without a reason and null for a non-conditional one, so
    /// callers can test for null alone.
    /// </summary>
    public string? ConditionalReasonOf(string id) => points?.FirstOrDefault(x => x.ServiceId == id && x.Conditional) is { } hit ? hit.ConditionalReason ?? "" : null;

    /// <summary>Whether to show the rows for this service (live). All service types are now real spots, including count-based ones.</summary>
    public bool Has(string id)
    {
        // Mirrors Spots: without live points the geometry decides; with them the jetway always
        // shows and other ids only when a point exists.
        if (points == null || points.Count <= 0) return geo != null && geo.Shows(id);
        return id == "jetway" || points.Any(p => p.ServiceId == id);
    }

    protected override void Draw(SkCanvas c)
    {
        var bounds = new RectangleF(0, 0, Bounds.Width, Bounds.Height);
        SkPaint.Screen(c, bounds);
        spots.Clear();
        if (geo == null) return;
        var shape = geo.Shape;
        bool hasLive = points is { Count: > 0 };
        // With a shape bitmap the frame's Shift is the origin. Without one it is the nose/tail
        // midpoint when live data and a frame exist (nose 20, tail -18 gives 1), otherwise 0.
        double originF = shape == null ? (hasLive && frame != null ? (frame.Nose + frame.Tail) / 2.0 : 0) : (frame?.Shift ?? 0);
        var rows = Spots(originF);

        var labelFont = LabelFont;
        // Column width is the widest label on that side, but at least 60 px, or 120 px when a
        // conditional suffix must fit. DefaultIfEmpty gives 0 for an empty side.
        float lw = Math.Max(rows.Any(i => i.X < 0 && i.Suffix != null) ? 120 : 60, rows.Where(i => i.X < 0).Select(i => i.W).DefaultIfEmpty().Max());
        float rw = Math.Max(rows.Any(i => i.X >= 0 && i.Suffix != null) ? 120 : 60, rows.Where(i => i.X >= 0).Select(i => i.W).DefaultIfEmpty().Max());

        // Conditional-label height: only a conditional service has a second line.
        var small = SmallFont;
        foreach (var i in rows)
            if (i.Suffix != null) i.SuffixH = (float)Math.Ceiling((double)SkText.Measure(i.Suffix, small, i.X < 0 ? lw : rw).Height);

        double minX, maxX, maxF, minF;
        if (shape != null)
        {
            // Shape bounds are in pixels, converted to metres relative to the origin pixel;
            // forward grows upward, so the top edge gives maxF.
            minX = (shape.Left - shape.OriginX) * shape.Res;
            maxX = (shape.Right - shape.OriginX) * shape.Res;
            maxF = (shape.OriginY - shape.Top) * shape.Res;
            minF = (shape.OriginY - shape.Bottom) * shape.Res;
        }
        else
        {
            double half = geo!.Span / 2, len = geo.Length / 2;
            minX = -half; maxX = half; maxF = len; minF = -len;
        }
        // Widens the bounds by 2 m around every spot so no dot is cut off.
        foreach (var i in rows) { minX = Math.Min(minX, i.X - 2); maxX = Math.Max(maxX, i.X + 2); maxF = Math.Max(maxF, i.F + 2); minF = Math.Min(minF, i.F - 2); }

        const float topEdge = 30;
        float bottomEdge = Bounds.Height - Pad - 26;
        // The extent is made symmetric, so the centreline stays at the horizontal centre cx.
        double extent = Math.Max(-minX, maxX);
        float left = Pad + lw + Gutter, right = Bounds.Width - Pad - rw - Gutter;
        // Pixels per metre, taking the tighter of the two fits: 400 px over 2×20 m gives 10, and
        // 300 px over 60 m gives 5, so k is 5. When it is not positive, Draw stops with spots
        // empty, so nothing can be hit.
        float k = (float)Math.Min((right - left) / (2 * extent), (bottomEdge - topEdge) / (maxF - minF));
        if (k <= 0) return;
        // Puts maxF at the top edge, then centres the leftover vertical space.
        float cx = (left + right) / 2, cy = topEdge + (float)(maxF * k) + (bottomEdge - topEdge - (float)((maxF - minF) * k)) / 2;

        // Maps metres to screen; forward is up, so Y decreases as f grows.
        PointF P(double x, double f) => new(cx + (float)(x * k), cy - (float)(f * k));

        if (shape != null)
        {
            float mpp = (float)(shape.Res * k);
            // Scales the bitmap so its origin pixel lands exactly on (cx, cy).
            var r = new RectangleF(cx - (float)shape.OriginX * mpp, cy - (float)shape.OriginY * mpp, shape.Width * mpp, shape.Height * mpp);
            c.DrawBitmap(shape.Image!, r, 1f);
        }
        else DrawOutline(c, P, k);

        c.DrawText("▲ " + Tr.T("apron.profile.forward"), SmallFont, Theme.TextDim, new RectangleF(cx - 100, Pad, 200, Gutter), ContentAlignment.MiddleCenter);

        float rowH = labelFont.Px + 7;
        var queue = new List<(Spot s, float y)>();
        // true is the left column (X < 0), false the right, including X == 0.
        foreach (bool side in new[] { true, false })
        {
            // Rows run from front to back, i.e. from top to bottom of the column.
            var col = rows.Where(t => t.X < 0 == side).OrderBy(t => -t.F).ToList();
            var ty = col.Select(t => P(t.X, t.F).Y).ToArray();
            // Downward pass: each label sits at least one row plus the previous suffix below the
            // previous label; ty [100, 105] with rowH 17 becomes [100, 117].
            for (int i = 1; i < ty.Length; i++) ty[i] = Math.Max(ty[i], ty[i - 1] + rowH + col[i - 1].SuffixH);
            if (ty.Length > 0)
            {
                // Pull the bottom row up too, otherwise the stack hits the bottom edge while clear of the top.
                ty[^1] = Math.Min(ty[^1], Bounds.Height - Pad - rowH / 2 - col[^1].SuffixH);
                // Upward pass after the bottom clamp, keeping the same spacing.
                for (int i = ty.Length - 2; i >= 0; i--) ty[i] = Math.Min(ty[i], ty[i + 1] - rowH - col[i].SuffixH);
            }
            for (int i = 0; i < col.Count; i++) queue.Add((col[i], ty[i]));
        }

        var amber = SkTheme.ToneText(Tone.Warn);
        foreach (var (s, ly) in queue)
        {
            var dot = P(s.X, s.F);
            bool left2 = s.X < 0;
            bool sel = s.Id == selected, hov = s.Id == hover;
            Color color = ColorOf(s.Id);
            // Selected labels use the accent colour; off spots are dimmed.
            Color tl = sel ? Theme.Accent : (s.On ? Theme.Text : Theme.TextDim);
            // Left labels are right-aligned against the column's inner edge; right labels start at
            // the column's left edge.
            var lr = left2 ? new RectangleF(Pad + lw - s.W, ly - rowH / 2, s.W, rowH) : new RectangleF(Bounds.Width - Pad - rw, ly - rowH / 2, s.W, rowH);
            float ex = left2 ? Pad + lw + 6 : Bounds.Width - Pad - rw - 6;
            // The leader line from the dot to the label bends 6 px before the column; its alpha
            // encodes selected, on or off.
            Color tick = Color.FromArgb(sel ? 220 : (s.On ? 120 : 60), sel ? Theme.Accent : Theme.TextDim);
            c.DrawLine(dot, new PointF(ex + (left2 ? 6 : -6), ly), tick, sel ? 1.4f : 1f);
            c.DrawLine(new PointF(ex + (left2 ? 6 : -6), ly), new PointF(ex, ly), tick, sel ? 1.4f : 1f);

            if (s.Heading.HasValue)
            {
                // The heading is in degrees clockwise from forward: 0 points straight up and 90
                // points right.
                double theta = s.Heading.Value * Math.PI / 180;
                float len = sel ? 16 : 10;
                c.DrawLine(dot, new PointF((float)(dot.X + Math.Sin(theta) * len), (float)(dot.Y - Math.Cos(theta) * len)),
                    Color.FromArgb(s.On ? 230 : 110, color), 2f);
            }

            float r = sel ? 7 : (hov ? 6 : 5);
            var circle = new RectangleF(dot.X - r, dot.Y - r, 2 * r, 2 * r);
            if (sel) c.FillEllipse(RectangleF.Inflate(circle, 4, 4), Color.FromArgb(70, Theme.Accent));
            // Conditional styling takes precedence over on/off; an off spot is only a ring. The
            // amber adjusted ring is added over any of these.
            if (s.Conditional)
            {
                // Capability-dependent, not fitted: hollow dashed dot in the service colour (mirrors the desktop's DashEllipse).
                c.FillEllipse(circle, Color.FromArgb(70, color));
                DashedCircle(c, dot, r + 1.5f, Color.FromArgb(220, color));
            }
            else if (s.On)
            {
                // A dark halo separates a filled dot from the plan beneath it.
                c.FillEllipse(RectangleF.Inflate(circle, 1.5f, 1.5f), Color.FromArgb(230, 12, 14, 18));
                c.FillEllipse(circle, color);
            }
            else c.StrokeRoundRect(circle, r, Color.FromArgb(150, color), 1.5f);
            if (s.Adjusted) c.StrokeRoundRect(RectangleF.Inflate(circle, 3, 3), r + 3, amber, 1.5f);

            // Conditional labels stay dim unless selected.
            c.DrawText(s.Name, labelFont, s.Conditional && !sel ? Theme.TextDim : tl, lr,
                left2 ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft);
            // Second row for the capability reason, kept in the column so the tick runs silently from the dot.
            if (s.Suffix != null)
            {
                float w = left2 ? lw : rw;
                // The suffix spans the full column width and starts 2 px above the label's bottom.
                var sr = new RectangleF(left2 ? Pad : Bounds.Width - Pad - rw, lr.Bottom - 2, w, s.SuffixH);
                c.DrawText(s.Suffix, small, Color.FromArgb(170, Theme.TextDim), sr, new SkTextStyle(left2 ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleRight, wrap: true, ellipsis: true));
                // The union makes the hit rectangle cover both lines.
                lr = RectangleF.Union(lr, sr);
            }
            if (s.Blocked)
            {
                // The strike line covers the label width minus 4 and is aligned to the text's
                // side.
                float bw = s.W - 4, bx = left2 ? lr.Right - bw : lr.X;
                c.DrawLine(bx, ly, bx + bw, ly, Theme.TextDim, 1.2f);
            }
            spots.Add((s.Id, dot, lr));
        }

        // Scale bar.
        DrawScale(c, k);

        // No shape gives the "approximate" caption; a shape without live data gives "estimated"; a
        // shape with live data gives none.
        string? caption = shape == null
            ? Tr.T("apron.profile.approximateShort")
            : hasLive ? null : Tr.T("apron.profile.estimatedPoints");
        if (caption != null) c.DrawText(caption, SmallFont, Theme.TextDim, new RectangleF(Bounds.Width - Pad - 320, Bounds.Height - Pad - 16, 320, 16), ContentAlignment.MiddleRight);
    }

    // Dashed circle = service is reachable via some parking positions but not this airport's default set (same
    // treatment as the desktop's DashEllipse, line width 1.4 per the desktop conditional draw).
    private static void DashedCircle(SkCanvas c, PointF o, float r, Color color)
    {
        // Of 16 arcs, every other one is drawn, giving 8 dashes of 22.5° each.
        const int segments = 16;
        for (int i = 0; i < segments; i += 2)
        {
            double a1 = i * Math.PI * 2 / segments, a2 = (i + 1) * Math.PI * 2 / segments;
            c.DrawLine(new PointF((float)(o.X + Math.Cos(a1) * r), (float)(o.Y + Math.Sin(a1) * r)),
                new PointF((float)(o.X + Math.Cos(a2) * r), (float)(o.Y + Math.Sin(a2) * r)), color, 1.4f);
        }
    }

    private void DrawScale(SkCanvas c, float k)
    {
        // Picks the shortest length of at least 60 px: at k = 4, 5 m and 10 m are too short and 20
        // m (80 px) wins. With no match FirstOrDefault gives 0, which falls back to 50.
        int nice = new[] { 5, 10, 20, 50 }.FirstOrDefault(v => v * k >= 60);
        if (nice == 0) nice = 50;
        float width = nice * k;
        float y = Bounds.Height - Pad - 6, x0 = Pad;
        Color col = Theme.TextDim;
        c.DrawLine(x0, y, x0 + width, y, col, 1.5f);
        c.DrawLine(x0, y - 4, x0, y + 1, col, 1.5f);
        c.DrawLine(x0 + width, y - 4, x0 + width, y + 1, col, 1.5f);
        // A shorter tick marks half the length.
        c.DrawLine(x0 + width / 2, y - 3, x0 + width / 2, y, col, 1);
        c.DrawText(nice + " m", SmallFont, col, new RectangleF(x0 + width + 6, y - 9, 60, 14), ContentAlignment.MiddleLeft);
    }

    private void DrawOutline(SkCanvas c, Func<double, double, PointF> P, float k)
    {
        double span = geo!.Span, len = geo.Length, half = geo.HalfWidth;
        Color line = Color.FromArgb(200, Theme.TextDim);
        // Poly closes the shape only when it has more than two points.
        void Poly(IList<PointF> pts) { for (int i = 0; i + 1 < pts.Count; i++) c.DrawLine(pts[i], pts[i + 1], line, 1.4f); if (pts.Count > 2) c.DrawLine(pts[^1], pts[0], line, 1.4f); }
        // Samples a quadratic Bezier at 9 evenly spaced t values, from a to bg inclusive.
        List<PointF> Quad(PointF a, PointF ctl, PointF bg)
        {
            var r = new List<PointF>();
            for (int i = 0; i <= 8; i++)
            {
                float t = i / 8f, u = 1 - t;
                r.Add(new(u * u * a.X + 2 * u * t * ctl.X + t * t * bg.X, u * u * a.Y + 2 * u * t * ctl.Y + t * t * bg.Y));
            }
            return r;
        }
        // Quadratic Bezier fuselage, same control points as the desktop, sampled into line segments.
        double nose = len / 2, tail = -len / 2;
        var body = new List<PointF>();
        body.AddRange(Quad(P(-half, nose - 3 * half), P(-half, nose), P(0, nose)));
        // Skip(1) drops each segment's first point, which repeats the previous segment's last.
        body.AddRange(Quad(P(0, nose), P(half, nose), P(half, nose - 3 * half)).Skip(1));
        // A straight side runs down to where the tail taper begins.
        body.Add(P(half, tail + 4 * half));
        body.AddRange(Quad(P(half, tail + 4 * half), P(half * 0.4, tail), P(0, tail)).Skip(1));
        body.AddRange(Quad(P(0, tail), P(-half * 0.4, tail), P(-half, tail + 4 * half)).Skip(1));
        // The leading edge sits 6% of the length ahead of centre; the tip trails back by 0.022 ×
        // span for props and 0.121 × span otherwise.
        double wingLe = 0.06 * len, wingTe = wingLe - 0.22 * span * (geo.Prop ? 0.1 : 0.55);
        double flapLen = 0.2 * len, chord = flapLen * 0.35;
        foreach (int s in new[] { -1, 1 })
            Poly(new[] { P(s * half, wingLe), P(s * span / 2, wingTe), P(s * span / 2, wingTe - chord), P(s * half, wingLe - flapLen) });
        double stabLe = -0.44 * len, stabSpan = 0.18 * span, stabChord = 0.07 * len;
        foreach (int s in new[] { -1, 1 })
            Poly(new[] { P(s * half * 0.6, stabLe + stabChord), P(s * stabSpan, stabLe - stabChord * 0.2), P(s * stabSpan, stabLe - stabChord * 0.9), P(s * half * 0.6, stabLe - stabChord * 0.6) });

        // Engine positions are fractions of the semi-span: two per side for the listed types, one
        // at 0.32 for other wide or jet aircraft, and one at 0.36 for narrow props.
        double[] xs = geo.Wide || !geo.Prop ? (geo.Type == "A388" || geo.Type.StartsWith("B74", StringComparison.Ordinal) ? new[] { 0.32, 0.62 } : [0.32]) : [0.36];
        foreach (double fx in xs)
            foreach (int s in new[] { -1, 1 })
            {
                // The -1.2 m offset centres the 2.4 m nacelle, whose top edge sits just ahead of
                // the wing and which extends aft by 5 or 4.2 m.
                var eng = P(s * fx * span / 2 - 1.2, wingLe + (geo.Prop ? 2.5 : 1.5));
                // Corner radius is capped at 3 px.
                c.StrokeRoundRect(new RectangleF(eng.X, eng.Y, 2.4f * k, (float)((geo.Prop ? 5 : 4.2) * k)), Math.Min(3, k), line, 1.2f);
            }
        // The fuselage is drawn last, over the wing roots.
        Poly(body);
    }

    // Hit test: the nearest dot within reach wins, otherwise the slightly inflated label row.
    private string? HitTest(PointF p)
    {
        // Only dots within 11 px count, and the nearest wins; with no match the default tuple has
        // a null id.
        var dot = spots.Where(s => Distance(s.dot, p) <= 11).OrderBy(s => Distance(s.dot, p)).FirstOrDefault();
        if (dot.id != null) return dot.id;
        // The label rectangles are inflated slightly so clicks at the edges still register.
        return spots.FirstOrDefault(s => RectangleF.Inflate(s.hit, 2, 1).Contains(p)).id;
    }
    private static double Distance(PointF a, PointF b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));

    protected override void OnPointerMove(SkPointerEventArgs e)
    {
        base.OnPointerMove(e);
        var h = HitTest(e.Position);
        // An unchanged hover causes no redraw and no tooltip change.
        if (h == hover) return;
        hover = h;
        // Only the conditional-expanded rows keep their native tip; the desktop's ordinary rows have none.
        Cursor = h == null ? null : Cursors.Hand;
        var cond = h == null ? null : ConditionalReasonOf(h);
        // Only conditional spots get a tooltip, with the long explanation for their reason.
        ToolTip = cond != null ? (UiText)Tr.T(ExplainKey(cond)) : default;
        InvalidateVisual();
    }

    protected override void OnPointerLeave()
    {
        base.OnPointerLeave();
        if (hover == null) return;
        hover = null;
        InvalidateVisual();
    }

    protected override void OnPointerDown(SkPointerEventArgs e)
    {
        base.OnPointerDown(e);
        // Other buttons, and clicks that miss, leave the event unhandled.
        if (e.Button != MouseButtons.Left) return;
        var hit = HitTest(e.Position);
        if (hit == null) return;
        e.Handled = true;
        Selected = hit;
        Picked?.Invoke(hit);
    }

    /// <summary>
    /// X is lateral in metres (negative is left) and F is forward in metres relative to the draw
    /// origin.
    /// </summary>
    private sealed class Spot
    {
        public string Id = "", Name = "";
        public double X, F;
        public double? Heading;
        public float W;
        public bool On, Adjusted, Blocked, Conditional;
        /// <summary>Reason-specific second line for a conditional marker; null for ordinary service.</summary>
        public string? Suffix;
        public float SuffixH;
    }
}
