/*
 * Draws a panel template's canvas scaled into the control and lets the user select, move and
 * resize its items with the pointer. Item rectangles are stored in canvas units: Canvas and K map
 * them to view pixels, and ToCanvas maps pointer positions back. A press picks a handle or the
 * topmost item and records startRect and downCanvas. Each move then rebuilds the rectangle from
 * those values through DragMove or DragResize, which snap to guide lines, and writes rounded
 * integers back to the item. Bind supplies the template and also subscribes to the item sources so
 * that their Decoded events repaint the control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Panels;
using quadaTro.Core.I18n;

namespace quadaTro.Forms.Panels;

/// <summary>模板画板:绘制各项目,并支持点选 / 拖动 / 缩放。</summary>
internal sealed class TemplateEditor : SkElement {
    /// <summary>
    /// The handle bits combine, so a corner is the union of its two edges, and DragResize and
    /// HandlePoint test single bits. Move shares no bit with any edge.
    /// </summary>
    [Flags]
    private enum Mode {
        None = 0,
        N = 1,
        S = 2,
        W = 4,
        E = 8,
        Move = 16,
        NW = N | W,
        NE = N | E,
        SW = S | W,
        SE = S | E,
    }

    /// <summary>
    /// The smallest width or height, in canvas units, that a resize leaves. It also caps the height
    /// of the dark label strip on each item.
    /// </summary>
    private const float MinItem = 20f;
    /// <summary>
    /// Measured in view pixels and divided by K to get a canvas-unit threshold, so snapping feels
    /// the same at any zoom.
    /// </summary>
    private const float SnapPx = 6f;
    private const float GridStep = 100f;

    private PanelTemplate? template;
    private PanelProfile? profile;
    private SkFrameBuffer? backgroundImage;
    private Func<string, SkFrameSource?>? sources;
    private Func<string, string>? panelName;
    private PanelTemplateItem? selected;
    private bool dragging;
    private Mode mode;
    private PointF downCanvas;
    /// <summary>
    /// The item rectangle at the press. Every drag step starts from it, and EndDrag compares
    /// against it to decide whether anything changed.
    /// </summary>
    private RectangleF startRect;
    /// <summary>
    /// The snap line matched on each axis, in canvas units, drawn as a guide during a drag. It is
    /// null when nothing snapped.
    /// </summary>
    private float? guideV;
    private float? guideH;
    private readonly HashSet<SkFrameSource> hooked = new();

    /// <summary>
    /// The order matters, because HitHandle returns the first handle in reach. On a small item,
    /// corners are matched before the edge midpoints next to them.
    /// </summary>
    private static readonly Mode[] HandleModes =
        [
            Mode.NW,
            Mode.N,
            Mode.NE,
            Mode.W,
            Mode.E,
            Mode.SW,
            Mode.S,
            Mode.SE
        ];

    /// <summary>
    /// W or E picks the left or right edge, and neither picks the centre; N and S work the same way
    /// for y. For Mode.N on a 100x50 rect at the origin, this gives (50,0).
    /// </summary>
    private static PointF HandlePoint(RectangleF r, Mode m) {
        var x = (m & Mode.W) != 0 ? r.Left : (m & Mode.E) != 0 ? r.Right : r.Left + r.Width / 2f;
        var y = (m & Mode.N) != 0 ? r.Top : (m & Mode.S) != 0 ? r.Bottom : r.Top + r.Height / 2f;
        return new PointF(x, y);
    }

    private static Mode HitHandle(RectangleF r, PointF p) {
        foreach (var m in HandleModes)
        {
            var hp = HandlePoint(r, m);
            if (Math.Abs(p.X - hp.X) <= 8f && Math.Abs(p.Y - hp.Y) <= 8f) {
                return m;
            }
        }
        return Mode.None;
    }

    private static Cursor CursorFor(Mode m) {
        switch (m)
        {
            case Mode.NW:
            case Mode.SE: return Cursors.SizeNWSE;
            case Mode.SW:
            case Mode.NE: return Cursors.SizeNESW;
            case Mode.N:
            case Mode.S: return Cursors.SizeNS;
            case Mode.W:
            case Mode.E: return Cursors.SizeWE;
            case Mode.Move: return Cursors.SizeAll;
            default: return Cursors.Default;
        }
    }

    public TemplateEditor() => ClipToBounds = true;

    /// <summary>选中项 / 项目被改了(调用方据此重绘右栏)。</summary>
    public event EventHandler? SelectionChanged;
    /// <summary>拖动过程中(调用方可只重绘预览区,不动右栏表单)。</summary>
    public event EventHandler? ItemChanging;
    /// <summary>一次拖动结束(调用方据此提交撤销 / 重绘右栏)。</summary>
    public event EventHandler? ItemCommitted;

    public PanelTemplateItem? Selected {
        get => selected;
        set {
            if (ReferenceEquals(selected, value)) {
                return;
            }
            selected = value;
            InvalidateVisual();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public SkFrameBuffer? BackgroundImage {
        get => backgroundImage;
        set {
            backgroundImage = value;
            InvalidateVisual();
        }
    }

    public void Bind(PanelProfile owner, PanelTemplate tpl,
                     Func<string, SkFrameSource?> sourceOf, Func<string, string> nameOf) {
        profile = owner;
        template = tpl;
        sources = sourceOf;
        panelName = nameOf;
        // A selection that does not belong to the new template is dropped through the property, so
        // listeners receive SelectionChanged.
        if (selected != null && (tpl == null || !tpl.Items.Contains(selected))) {
            Selected = null;
        }
        HookSources();
        InvalidateVisual();
    }

    private void HookSources() {
        // Detaches from the previous sources first, so repeated Bind calls never stack handlers.
        // The set also gives items that share a source a single subscription.
        foreach (var old in hooked)
        {
            old.Decoded -= OnDecoded;
        }

        hooked.Clear();
        if (template == null || sources == null) {
            return;
        }
        foreach (var it in template.Items)
        {
            var src = sources(PanelOf(it));
            if (src != null && hooked.Add(src)) {
                src.Decoded += OnDecoded;
            }
        }
    }

    private void OnDecoded(object? sender, EventArgs e) => InvalidateVisual();

    protected override void OnDetached() {
        base.OnDetached();
        foreach (var src in hooked)
        {
            src.Decoded -= OnDecoded;
        }

        hooked.Clear();
    }

    /// <summary>
    /// A panel item names its source directly, and a fragment item goes through its fragment's
    /// PanelId. An empty result means the fragment was not found.
    /// </summary>
    private string PanelOf(PanelTemplateItem it)
        => it.Type == PanelTemplateItemType.Panel ? it.SourceId
            : profile?.Fragments.FirstOrDefault(f => f.Id == it.SourceId)?.PanelId ?? "";

    private string NameOf(PanelTemplateItem it)
        => it.Type == PanelTemplateItemType.Fragment
            ? profile?.Fragments.FirstOrDefault(f => f.Id == it.SourceId)?.Name ?? it.SourceId
            : panelName?.Invoke(it.SourceId) ?? it.SourceId;

    // ---------- 坐标 ----------

    private RectangleF Canvas => template == null
        ? RectangleF.Empty
        : EditorPaint.Contain(RectangleF.Inflate(new RectangleF(PointF.Empty, Bounds.Size), -6f, -6f),
                              new SizeF(template.CanvasWidth, template.CanvasHeight));

    /// <summary>
    /// The number of view pixels per canvas unit. For example, a 1920-wide canvas shown 480 pixels
    /// wide gives K = 0.25. It falls back to 1 without a template or with a canvas width of zero.
    /// </summary>
    private float K => template != null && template.CanvasWidth > 0 ? Canvas.Width / template.CanvasWidth : 1f;

    private RectangleF ToView(PanelTemplateItem it) {
        var c = Canvas;
        var k = K;
        return new RectangleF(c.X + it.X * k, c.Y + it.Y * k, it.Width * k, it.Height * k);
    }

    private PointF ToCanvas(PointF p) {
        var c = Canvas;
        var k = K;
        return new PointF((p.X - c.X) / k, (p.Y - c.Y) / k);
    }

    /// <summary>
    /// The paint order is the layer order: frame, canvas fill or checkerboard, stretched background
    /// image, the clipped grid and items, and then the guides and the selection outline on top.
    /// </summary>
    protected override void Draw(SkCanvas c) {
        var full = new RectangleF(PointF.Empty, Bounds.Size);
        c.FillRoundRect(full, 6f, Color.FromArgb(20, 20, 20));
        if (template == null) {
            return;
        }
        var canvas = Canvas;
        if (IsTransparent(template.BackgroundColor)) {
            Checker(c, canvas);
        } else {
            c.FillRect(canvas, ParseColor(template.BackgroundColor));
        }
        // 有底图就拉伸铺满画板
        if (backgroundImage != null && backgroundImage.HasFrame) {
            c.DrawFrame(backgroundImage, canvas, stretch: true);
        }
        // 网格与项目都夹在画板里
        c.PushClip(canvas);
        // 网格(画板每 100px 一格;预览缩到 4px/格以下就不画了,免得糊成一片)
        var grid = Color.FromArgb(28, 255, 255, 255);
        var k = K;
        // Grid lines are skipped once a 100-unit cell would be smaller than 4 view pixels, which
        // happens when K drops below 0.04.
        if (k > 0 && GridStep * k >= 4f) {
            for (var x = GridStep; x < template.CanvasWidth; x += GridStep)
            {
                c.FillRect(new RectangleF(canvas.X + x * k, canvas.Y, 1f, canvas.Height), grid);
            }

            for (var y = GridStep; y < template.CanvasHeight; y += GridStep)
            {
                c.FillRect(new RectangleF(canvas.X, canvas.Y + y * k, canvas.Width, 1f), grid);
            }
        }
        var font = SkFonts.Ui(9f, bold: true);
        foreach (var it in template.Items)
        {
            var r = ToView(it);
            // The preview comes from the item's panel source. Fragment items pass their fragment
            // rectangle as the crop, while panel items pass an empty one.
            var src = sources?.Invoke(PanelOf(it));
            // 片段类项目的裁切区在片段上,画缩略时按它裁
            var srcCrop = RectangleF.Empty;
            if (it.Type == PanelTemplateItemType.Fragment) {
                var frag = profile?.Fragments.FirstOrDefault(f => f.Id == it.SourceId);
                if (frag != null) {
                    srcCrop = new RectangleF(frag.X, frag.Y, frag.Width, frag.Height);
                }
            }
            if (src != null && src.HasFrame) {
                c.DrawFrame(src.Buffer, srcCrop, r, stretch: true);
            } else {
                c.FillRect(r, Color.FromArgb(55, 55, 60));
            }
            c.StrokeRoundRect(r, 0f, Color.FromArgb(120, 255, 255, 255), 1f);
            var label = new RectangleF(r.X + 3f, r.Y + 2f, Math.Max(0, r.Width - 6), 16f);
            c.FillRect(new RectangleF(r.X, r.Y, r.Width, Math.Min(r.Height, MinItem)), Color.FromArgb(120, 0, 0, 0));
            c.DrawText(NameOf(it), font, Color.White, label, SkTextStyle.Left);
        }
        c.PopClip();
        // 吸附参考线(粉)
        var guide = Color.FromArgb(230, 255, 64, 160);
        if (guideV != null) {
            c.FillRect(new RectangleF(canvas.X + guideV.Value * k - 0.5f, canvas.Y, 1f, canvas.Height), guide);
        }
        if (guideH != null) {
            c.FillRect(new RectangleF(canvas.X, canvas.Y + guideH.Value * k - 0.5f, canvas.Width, 1f), guide);
        }
        if (selected != null && template.Items.Contains(selected)) {
            var r = ToView(selected);
            c.StrokeRoundRect(r, 0f, EditorPaint.Accent, 2f);
            foreach (var m in HandleModes)
            {
                var hp = HandlePoint(r, m);
                var hr = new RectangleF(hp.X - 4f, hp.Y - 4f, 8f, 8f);
                c.FillRect(hr, Color.White);
                c.StrokeRoundRect(hr, 0f, EditorPaint.Accent, 1f);
            }
        }
        if (template.Items.Count == 0) {
            c.DrawText(Tr.T("panel.settings.noItems"), SkFonts.Ui(9f), Color.FromArgb(160, 255, 255, 255),
                canvas, SkTextStyle.Center);
        }
    }

    // ---------- 拖动 / 缩放 ----------

    protected override void OnPointerDown(SkPointerEventArgs e) {
        base.OnPointerDown(e);
        if (e.Button != MouseButtons.Left || template == null) {
            return;
        }
        e.Handled = true;
        // Handles are tested first, and only around the current selection, so a handle that sticks
        // out past the item resizes it before any other item can be picked.
        mode = selected != null ? HitHandle(ToView(selected), e.Position) : Mode.None;
        if (mode == Mode.None) {
            // 最上层优先(后添加的在上)
            var hit = template.Items.LastOrDefault(it => ToView(it).Contains(e.Position));
            Selected = hit;
            mode = Mode.Move;
        }
        // A click on empty space has just set Selected to null, so the press ends here without
        // starting a drag.
        if (selected == null) {
            return;
        }
        dragging = true;
        // Both anchors are taken after the selection settles, so a click that picks a new item can
        // drag it straight away.
        downCanvas = ToCanvas(e.Position);
        startRect = new RectangleF(selected.X, selected.Y, selected.Width, selected.Height);
    }

    protected override void OnPointerMove(SkPointerEventArgs e) {
        base.OnPointerMove(e);
        if (!dragging || selected == null) {
            // 悬停光标
            var hover = selected != null && template != null ? HitHandle(ToView(selected), e.Position) : Mode.None;
            if (hover == Mode.None && template != null
                && template.Items.Any(it => ToView(it).Contains(e.Position))) {
                hover = Mode.Move;
            }
            Cursor = CursorFor(hover);
            return;
        }
        // Offsets are measured from the press point and applied to startRect, so the rounding from
        // earlier moves never accumulates.
        var p = ToCanvas(e.Position);
        var dx = p.X - downCanvas.X;
        var dy = p.Y - downCanvas.Y;
        var n = mode == Mode.Move ? DragMove(dx, dy) : DragResize(dx, dy);
        selected.X = (int)Math.Round(n.X);
        selected.Y = (int)Math.Round(n.Y);
        selected.Width = Math.Max(1, (int)Math.Round(n.Width));
        selected.Height = Math.Max(1, (int)Math.Round(n.Height));
        InvalidateVisual();
        ItemChanging?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>画板边线 + 其它项目的边与中线(吸附候选)。</summary>
    private void SnapLines(out List<float> xs, out List<float> ys) {
        // The candidates on each axis are the canvas's two edges and its centre, plus the edges
        // and centre of every other item. The dragged item is excluded so it cannot snap to
        // itself.
        xs = [0, template!.CanvasWidth / 2f, template.CanvasWidth];
        ys = [0, template.CanvasHeight / 2f, template.CanvasHeight];
        foreach (var it in template.Items)
        {
            if (!ReferenceEquals(it, selected)) {
                xs.Add(it.X);
                xs.Add(it.X + it.Width / 2f);
                xs.Add(it.X + it.Width);
                ys.Add(it.Y);
                ys.Add(it.Y + it.Height / 2f);
                ys.Add(it.Y + it.Height);
            }
        }
    }

    /// <summary>离得最近的那条线(阈值内),没有 null。</summary>
    private static float? Nearest(float value, List<float> lines, float threshold) {
        // Because bd starts at the threshold, only lines within it can match. With <=, a later
        // line at an equal distance replaces an earlier one.
        float? best = null;
        var bd = threshold;
        foreach (var l in lines)
        {
            var d = Math.Abs(value - l);
            if (d <= bd) {
                bd = d;
                best = l;
            }
        }
        return best;
    }

    /// <summary>整体移动 + 边吸附(6px):左/中/右边缘任一贴上参考线就对齐。</summary>
    private RectangleF DragMove(float dx, float dy) {
        SnapLines(out var xs, out var ys);
        // For example, with K = 0.25 the 6-pixel snap becomes 24 canvas units. The floor on K
        // avoids dividing by zero.
        var th = SnapPx / Math.Max(0.0001f, K);
        var srcW = startRect.Width;
        var srcH = startRect.Height;
        var x = startRect.X + dx;
        var y = startRect.Y + dy;
        var x2 = x;
        var y2 = y;
        guideV = guideH = null;
        var best = float.MaxValue;
        // The left edge, the centre and the right edge are each tried, and the one closest to its
        // line wins. For example, width 200 at x = 858 puts the centre at 958, which is 2 from the
        // 960 centre line of a 1920 canvas, so x becomes 860.
        foreach (var off in new[] { 0f, srcW / 2f, srcW })
        {
            var t = Nearest(x + off, xs, th);
            if (t != null && Math.Abs(x + off - t.Value) < best) {
                best = Math.Abs(x + off - t.Value);
                guideV = t;
                x2 = t.Value - off;
            }
        }
        best = float.MaxValue;
        foreach (var off in new[] { 0f, srcH / 2f, srcH })
        {
            var t = Nearest(y + off, ys, th);
            if (t != null && Math.Abs(y + off - t.Value) < best) {
                best = Math.Abs(y + off - t.Value);
                guideH = t;
                y2 = t.Value - off;
            }
        }
        // After snapping, the position is clamped so the item stays on the canvas. Its size never
        // changes during a move.
        x2 = Math.Max(0, Math.Min(template!.CanvasWidth - srcW, x2));
        y2 = Math.Max(0, Math.Min(template.CanvasHeight - srcH, y2));
        return new RectangleF(x2, y2, srcW, srcH);
    }

    /// <summary>
    /// 边 / 角缩放 + 吸附;角把手或锁定比例时保持宽高比,
    /// 越出画板就整体等比缩回去。
    /// </summary>
    private RectangleF DragResize(float dx, float dy) {
        // Only the edges named by the mode bits move, and each one snaps on its own. The opposite
        // edge stays at its startRect position.
        SnapLines(out var xs, out var ys);
        var th = SnapPx / Math.Max(0.0001f, K);
        var src = startRect;
        float x = src.X;
        float y = src.Y;
        float w = src.Width;
        float h = src.Height;
        var left = (mode & Mode.W) != 0;
        var right = (mode & Mode.E) != 0;
        var top = (mode & Mode.N) != 0;
        var bottom = (mode & Mode.S) != 0;
        guideV = guideH = null;
        if (left) {
            var nx = src.X + dx;
            var t = Nearest(nx, xs, th);
            if (t != null) {
                nx = t.Value;
                guideV = t;
            }
            x = nx;
            w = src.Right - nx;
        }
        if (right) {
            var nr = src.Right + dx;
            var t = Nearest(nr, xs, th);
            if (t != null) {
                nr = t.Value;
                guideV = t;
            }
            w = nr - src.X;
        }
        if (top) {
            var ny = src.Y + dy;
            var t = Nearest(ny, ys, th);
            if (t != null) {
                ny = t.Value;
                guideH = t;
            }
            y = ny;
            h = src.Bottom - ny;
        }
        if (bottom) {
            var nb = src.Bottom + dy;
            var t = Nearest(nb, ys, th);
            if (t != null) {
                nb = t.Value;
                guideH = t;
            }
            h = nb - src.Y;
        }
        // cornerA means the left or right side moves, and cornerB means the top or bottom moves.
        // Both together mean a corner handle, which keeps the start ratio just as LockAspect does.
        var cornerA = left || right;
        var cornerB = top || bottom;
        if (cornerA && cornerB || selected!.LockAspect) {
            // 保持比例:只动了一边就按比例算另一边;两边都动了以变化较大的一边为准
            var ratio = src.Height > 0 ? src.Width / src.Height : 1f;
            var wErr = Math.Abs(w - src.Width) / Math.Max(1f, src.Width);
            var hErr = Math.Abs(h - src.Height) / Math.Max(1f, src.Height);
            // A left or right edge follows the width, and a top or bottom edge follows the height.
            // On a corner, the larger relative change drives the size: from 200x100, dx = 50 and
            // dy = 10 give 0.25 against 0.1, so the result is 250x125. The guide on the derived
            // side is cleared.
            if (!cornerB || (cornerA && wErr >= hErr)) {
                h = w / ratio;
                guideH = null;
            } else {
                w = h * ratio;
                guideV = null;
            }
            // 把手拖过头会算出负数 / 零尺寸
            if (w < 1 || h < 1) {
                w = 1;
                h = 1 / ratio;
            }
            // 不能拖出画板:按可用空间等比缩回
            var availW = left ? src.Right : template!.CanvasWidth - src.X;
            var availH = top ? src.Bottom : template!.CanvasHeight - src.Y;
            var aspect = Math.Min(1f, Math.Min(availW / Math.Max(1f, w), availH / Math.Max(1f, h)));
            if (aspect < 1f) {
                w *= aspect;
                h *= aspect;
            }
            // 最小尺寸也按比例抬(一条边到 MinItem,另一边跟着比例走,不变形)
            var lift = Math.Max(1f, Math.Max(MinItem / Math.Max(1f, w), MinItem / Math.Max(1f, h)));
            if (lift > 1f) {
                w *= lift;
                h *= lift;
            }
            // The opposite edge stays put, so a left or top drag rebuilds the origin from the
            // starting Right or Bottom.
            x = left ? src.Right - w : src.X;
            y = top ? src.Bottom - h : src.Y;
            return new RectangleF(Math.Max(0, x), Math.Max(0, y), w, h);
        }
        // In a free resize, a side below MinItem is raised to it, and a left or top drag keeps the
        // fixed edge in place.
        if (w < MinItem) {
            // 拖过头算出来是负宽:固定对边,拉回最小尺寸
            if (left) {
                x = src.Right - MinItem;
            }
            w = MinItem;
        }
        if (h < MinItem) {
            if (top) {
                y = src.Bottom - MinItem;
            }
            h = MinItem;
        }
        // When a left or top edge goes past 0, the overshoot is taken from the size, so the far
        // edge stays put once the origin is clamped.
        if (left && x < 0) {
            w += x;
        }
        if (top && y < 0) {
            h += y;
        }
        x = Math.Max(0, x);
        y = Math.Max(0, y);
        // The size is finally capped to what fits between the origin and the far edge of the
        // canvas.
        return new RectangleF(x, y, Math.Min(template!.CanvasWidth - x, w), Math.Min(template.CanvasHeight - y, h));
    }

    protected override void OnPointerUp(SkPointerEventArgs e) {
        base.OnPointerUp(e);
        EndDrag();
    }

    protected override void OnCaptureLost() {
        base.OnCaptureLost();
        EndDrag();
    }

    private void EndDrag() {
        if (!dragging) {
            return;
        }
        dragging = false;
        guideV = guideH = null;
        InvalidateVisual();
        // ItemCommitted fires only when the rectangle differs from the one at the press, so a
        // plain click commits nothing.
        if (selected != null && new RectangleF(selected.X, selected.Y, selected.Width, selected.Height) != startRect) {
            ItemCommitted?.Invoke(this, EventArgs.Empty);
        }
    }

    public static bool IsTransparent(string? bg)
        => string.Equals((bg ?? "").Trim(), "transparent", StringComparison.OrdinalIgnoreCase);

    /// <summary>棋盘格铺底:透明画板的视觉标记。</summary>
    public static void Checker(SkCanvas c, RectangleF r) {
        c.PushClip(r);
        c.FillRect(r, Color.FromArgb(58, 58, 58));
        // The cells are 12 pixels square. Each row starts at column y % 2 and steps by two, so the
        // lighter cells alternate over the darker fill.
        for (var y = 0; r.Y + y * 12f < r.Bottom; y++)
        {
            for (var x = y % 2; r.X + x * 12f < r.Right; x += 2)
            {
                c.FillRect(new RectangleF(r.X + x * 12f, r.Y + y * 12f, 12f, 12f), Color.FromArgb(88, 88, 88));
            }
        }
        c.PopClip();
    }

    /// <summary>#RRGGBB → 画笔颜色;解析不出来就按全黑处理。</summary>
    public static Color ParseColor(string? value)
        => PanelColors.TryRgb(value, out var r, out var g, out var b)
            ? Color.FromArgb(255, r, g, b) : Color.Black;
}
