/*
 * Shared geometry and painting helpers, plus a crop-rectangle editor that draws a live frame and
 * lets the user draw, move and resize one rectangle on it. The rectangle is kept in source-image
 * coordinates and mapped to and from view coordinates through the letterboxed image area. A
 * pointer press picks a drag mode, each move rebuilds the rectangle from the press snapshot, and
 * release or capture loss ends the drag. RectChanging fires on every accepted step, and
 * RectCommitted fires only when the result differs from the snapshot.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using quadaTro.Controls;

namespace quadaTro.Forms.Panels;

/// <summary>裁剪与覆盖层编辑器共用的绘制与命中计算。</summary>
internal static class EditorPaint
{
    /// <summary>八向拖拽把手。</summary>
    [Flags]
    public enum Edges { None, N = 1, S = 2, W = 4, E = 8, NW = 5, NE = 9, SW = 6, SE = 10 }

    /// <summary>
    /// Handles are listed row by row from top-left to bottom-right. HitHandle returns the first
    /// match in this order, so where hit zones overlap on a small box, earlier entries win.
    /// </summary>
    public static readonly Edges[] HandleEdges =
    {
        Edges.NW, Edges.N, Edges.NE, Edges.W, Edges.E, Edges.SW, Edges.S, Edges.SE
    };

    /// <summary>
    /// Side length of a drawn handle square, and also the hit tolerance on each axis. The clickable
    /// zone is therefore 16 units wide, twice the drawn square.
    /// </summary>
    public const float Handle = 8f;

    /// <summary>面板主色。</summary>
    public static Color Accent => SkTheme.Of(Tone.Primary).Top;

    /// <summary>
    /// Scales size uniformly to fit inside box and centres it. For a 200×100 box and a 400×400
    /// size, scale = min(0.5, 0.25) = 0.25, giving 100×100 at x offset 50. Any non-positive
    /// dimension returns Empty.
    /// </summary>
    public static RectangleF Contain(RectangleF box, SizeF size)
    {
        if (size.Width <= 0f || size.Height <= 0f || box.Width <= 0f || box.Height <= 0f)
            return RectangleF.Empty;

        var scale = Math.Min(box.Width / size.Width, box.Height / size.Height);
        var width = size.Width * scale;
        var height = size.Height * scale;
        return new RectangleF(box.X + (box.Width - width) / 2f,
            box.Y + (box.Height - height) / 2f, width, height);
    }

    /// <summary>
    /// A side flag moves that axis to the matching edge; an axis with no flag stays at its
    /// midpoint.
    /// </summary>
    public static PointF HandlePoint(RectangleF r, Edges e)
    {
        var x = (e & Edges.W) != 0 ? r.Left : (e & Edges.E) != 0 ? r.Right : r.Left + r.Width / 2f;
        var y = (e & Edges.N) != 0 ? r.Top : (e & Edges.S) != 0 ? r.Bottom : r.Top + r.Height / 2f;
        return new PointF(x, y);
    }

    public static void Handles(SkCanvas c, RectangleF r)
    {
        foreach (var e in HandleEdges)
        {
            var p = HandlePoint(r, e);
            // Centres the square on the handle point, since 4 is half of Handle.
            var box = new RectangleF(p.X - 4f, p.Y - 4f, Handle, Handle);
            c.FillRect(box, Color.White);
            c.StrokeRoundRect(box, 0f, Accent, 1f);
        }
    }

    public static Edges HitHandle(RectangleF r, PointF p)
    {
        foreach (var e in HandleEdges)
        {
            var h = HandlePoint(r, e);
            if (Math.Abs(p.X - h.X) <= Handle && Math.Abs(p.Y - h.Y) <= Handle) return e;
        }

        return Edges.None;
    }

    public static Cursor CursorFor(Edges e) => e switch
    {
        Edges.NW or Edges.SE => Cursors.SizeNWSE,
        Edges.SW or Edges.NE => Cursors.SizeNESW,
        Edges.N or Edges.S => Cursors.SizeNS,
        Edges.W or Edges.E => Cursors.SizeWE,
        _ => Cursors.Cross
    };

    /// <summary>
    /// Moves only the flagged sides by the deltas. A side cannot cross within min of its opposite
    /// side and cannot leave 0..bounds. Example: left 20, right 100, min 10, W with dx −30 gives
    /// max(0, min(90, −10)) = 0. Right is clamped against the already updated left.
    /// </summary>
    public static RectangleF DragEdges(RectangleF start, Edges e, float dx, float dy, float min, SizeF bounds)
    {
        var left = start.Left;
        var top = start.Top;
        var right = start.Right;
        var bottom = start.Bottom;
        if ((e & Edges.W) != 0) left = Math.Max(0f, Math.Min(right - min, left + dx));
        if ((e & Edges.E) != 0) right = Math.Min(bounds.Width, Math.Max(left + min, right + dx));
        if ((e & Edges.N) != 0) top = Math.Max(0f, Math.Min(bottom - min, top + dy));
        if ((e & Edges.S) != 0) bottom = Math.Min(bounds.Height, Math.Max(top + min, bottom + dy));
        return RectangleF.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// Position and size are rounded separately, and the size is floored at 1.
    /// </summary>
    public static RectangleF Round(RectangleF r) => new((float)Math.Round(r.X), (float)Math.Round(r.Y),
        Math.Max(1f, (float)Math.Round(r.Width)), Math.Max(1f, (float)Math.Round(r.Height)));
}

/// <summary>
/// 可交互的矩形编辑器，统一承载设置和覆盖层的实时画面：拖拽画框 + 边角 resize + 就地数值。
/// 绘制走 SkCanvas，交互走 SkElement 的 Pointer* 翻译。
/// </summary>
internal sealed class CropEditor : SkElement
{
    /// <summary>
    /// New draws a fresh box from the press point, Move translates the snapshot, and Resize moves
    /// the sides stored in edges.
    /// </summary>
    private enum Drag { None, New, Move, Resize }

    private SkFrameSource? source;
    private Size panelSize;
    /// <summary>
    /// Selected rectangle in source pixels; Width &lt;= 0 means nothing is selected yet.
    /// </summary>
    private RectangleF rect;
    private Drag drag = Drag.None;
    private EditorPaint.Edges edges;
    /// <summary>
    /// Press point in source coordinates. Move deltas are taken from here, not from the previous
    /// move.
    /// </summary>
    private PointF downSrc;
    /// <summary>
    /// Rectangle at press time. It is the base for every drag step and the reference for deciding
    /// whether to commit.
    /// </summary>
    private RectangleF startRect;
    private const float MinSize = 10f;

    /// <summary>地图上其他元素的框，描边并带名称标签绘制，可点击切换选中。</summary>
    public IReadOnlyList<(string Id, string Name, RectangleF Rect)> Others { get; set; } =
        Array.Empty<(string Id, string Name, RectangleF Rect)>();

    public event Action<string>? OtherPicked;
    public event EventHandler? RectChanging;
    public event EventHandler? RectCommitted;

    public CropEditor()
    {
        ClipToBounds = true;
        Cursor = Cursors.Cross;
    }

    public SkFrameSource? Source
    {
        get => source;
        set
        {
            // Moves the Decoded subscription to the new source so only the current source triggers
            // repaints.
            if (ReferenceEquals(source, value)) return;
            if (source != null) source.Decoded -= OnDecoded;
            source = value;
            if (source != null) source.Decoded += OnDecoded;
            InvalidateVisual();
        }
    }

    public Size PanelSize
    {
        get => panelSize;
        set
        {
            panelSize = value;
            InvalidateVisual();
        }
    }

    /// <summary>
    /// Setting Rect repaints but raises neither RectChanging nor RectCommitted; only pointer drags
    /// do.
    /// </summary>
    public RectangleF Rect
    {
        get => rect;
        set
        {
            rect = value;
            InvalidateVisual();
        }
    }

    private void OnDecoded(object? sender, EventArgs e) => InvalidateVisual();

    protected override void OnDetached()
    {
        base.OnDetached();
        // Clearing Source on detach unsubscribes from Decoded.
        Source = null;
    }

    /// <summary>
    /// Falls back to PanelSize while no frame has been decoded, so the rectangle can still be
    /// edited in panel units.
    /// </summary>
    private SizeF SourceSize => source is { HasFrame: true }
        ? new SizeF(source.Buffer!.Width, source.Buffer.Height)
        : new SizeF(panelSize.Width, panelSize.Height);

    /// <summary>
    /// Image area: the control bounds inset by 6 on each side, letterboxed to the source aspect
    /// ratio.
    /// </summary>
    private RectangleF Image => EditorPaint.Contain(RectangleF.Inflate(new RectangleF(PointF.Empty, Bounds.Size), -6f, -6f), SourceSize);

    private RectangleF ToView(RectangleF r)
    {
        var image = Image;
        var size = SourceSize;
        if (image.Width <= 0f || size.Width <= 0f) return RectangleF.Empty;
        // One scale serves both axes because Contain keeps the aspect ratio. With a 1920-wide
        // source shown 480 wide, scale is 0.25, so x = 400 maps to image.X + 100.
        var scale = image.Width / size.Width;
        return new RectangleF(image.X + r.X * scale, image.Y + r.Y * scale, r.Width * scale, r.Height * scale);
    }

    private PointF ToSource(PointF p)
    {
        var image = Image;
        var size = SourceSize;
        if (image.Width <= 0f || size.Width <= 0f) return PointF.Empty;
        var scale = size.Width / image.Width;
        // Points outside the image are clamped onto the source edges, so drags can never produce
        // coordinates outside the source.
        return new PointF(Math.Max(0f, Math.Min(size.Width, (p.X - image.X) * scale)),
            Math.Max(0f, Math.Min(size.Height, (p.Y - image.Y) * scale)));
    }

    protected override void Draw(SkCanvas c)
    {
        var bounds = new RectangleF(PointF.Empty, Bounds.Size);
        c.FillRoundRect(bounds, 6f, Color.Black);
        var image = Image;
        if (image.Width <= 0f)
        {
            c.DrawText(Core.I18n.Tr.T("panel.settings.viewerWaiting"), SkFonts.Ui(9f, false),
                Color.FromArgb(150, 255, 255, 255), bounds, SkTextStyle.Center);
            return;
        }

        if (source is { HasFrame: true })
            c.DrawFrame(source.Buffer!, image, true);
        else
        {
            c.FillRect(image, Color.FromArgb(40, 40, 40));
            c.DrawText(Core.I18n.Tr.T("panel.settings.viewerWaiting"), SkFonts.Ui(9f, false),
                Color.FromArgb(150, 255, 255, 255), image, SkTextStyle.Center);
        }

        var tag = SkFonts.Ui(9f, true);
        foreach (var other in Others)
        {
            var ov = ToView(other.Rect);
            c.StrokeRoundRect(ov, 0f, Color.FromArgb(170, 255, 200, 60), 1f);
            var tagWidth = Math.Min(ov.Width, 160f);
            c.FillRect(new RectangleF(ov.X, ov.Y, tagWidth, 16f), Color.FromArgb(150, 0, 0, 0));
            c.DrawText(other.Name, tag, Color.FromArgb(255, 255, 210, 90),
                new RectangleF(ov.X + 3f, ov.Y, tagWidth - 6f, 16f), SkTextStyle.Left);
        }

        if (rect.Width <= 0f || rect.Height <= 0f) return;
        var view = ToView(rect);
        var dim = Color.FromArgb(140, 0, 0, 0);
        // Four bands dim everything outside the selection. Top and bottom span the full image
        // width; left and right cover only the selection height, so no area is dimmed twice.
        c.FillRect(new RectangleF(image.Left, image.Top, image.Width, Math.Max(0f, view.Top - image.Top)), dim);
        c.FillRect(new RectangleF(image.Left, view.Bottom, image.Width, Math.Max(0f, image.Bottom - view.Bottom)), dim);
        c.FillRect(new RectangleF(image.Left, view.Top, Math.Max(0f, view.Left - image.Left), view.Height), dim);
        c.FillRect(new RectangleF(view.Right, view.Top, Math.Max(0f, image.Right - view.Right), view.Height), dim);
        c.StrokeRoundRect(view, 0f, EditorPaint.Accent, 1.5f);
        EditorPaint.Handles(c, view);
        var label = $"{(int)rect.Width} × {(int)rect.Height}";
        // The size label sits 4 below the box but is kept above the image bottom, so it stays
        // visible when the box touches the lower edge.
        var labelBox = new RectangleF(view.X, Math.Min(view.Bottom + 4f, image.Bottom - 16f), 90f, 16f);
        c.FillRoundRect(labelBox, 3f, Color.FromArgb(180, 0, 0, 0));
        c.DrawText(label, tag, Color.White, labelBox, SkTextStyle.Center);
    }

    protected override void OnPointerDown(SkPointerEventArgs e)
    {
        base.OnPointerDown(e);
        if (e.Button != MouseButtons.Left || Image.Width <= 0f) return;
        e.Handled = true;
        downSrc = ToSource(e.Position);
        startRect = rect;
        var view = ToView(rect);
        // Handle hits are tested only once a rectangle exists.
        edges = rect.Width > 0f ? EditorPaint.HitHandle(view, e.Position) : EditorPaint.Edges.None;
        // Order of priority: own handles, then the inside of the own rectangle, then other
        // elements, and otherwise a new rectangle.
        if (edges == EditorPaint.Edges.None && !(rect.Width > 0f && view.Contains(e.Position)))
        {
            // 没落在自己框上：命中另一个元素的框则切换选中。
            var hit = Others.LastOrDefault(o => ToView(o.Rect).Contains(e.Position));
            // A miss yields the default tuple, whose Id is null. Picking another element returns
            // with drag left at None, so the following moves and release do nothing.
            if (hit.Id != null)
            {
                OtherPicked?.Invoke(hit.Id);
                return;
            }
        }

        // The press was already marked handled above, so every left press inside a non-empty image
        // area is consumed.
        drag = edges != EditorPaint.Edges.None ? Drag.Resize
            : rect.Width > 0f && view.Contains(e.Position) ? Drag.Move
            : Drag.New;
    }

    protected override void OnPointerMove(SkPointerEventArgs e)
    {
        base.OnPointerMove(e);
        // While idle, only the cursor is updated, matching the drag mode a press at this point
        // would choose.
        if (drag == Drag.None)
        {
            var view = ToView(rect);
            var hovering = rect.Width > 0f ? EditorPaint.HitHandle(view, e.Position) : EditorPaint.Edges.None;
            Cursor = hovering != EditorPaint.Edges.None ? EditorPaint.CursorFor(hovering)
                : rect.Width > 0f && view.Contains(e.Position) ? Cursors.SizeAll
                : Cursors.Cross;
            return;
        }

        var point = ToSource(e.Position);
        var bounds = SourceSize;
        var dx = point.X - downSrc.X;
        var dy = point.Y - downSrc.Y;
        RectangleF candidate;
        if (drag == Drag.Move)
        {
            // Translation keeps the snapshot size and clamps the origin so the whole box stays
            // inside the source.
            candidate = new RectangleF(
                Math.Max(0f, Math.Min(bounds.Width - startRect.Width, startRect.X + dx)),
                Math.Max(0f, Math.Min(bounds.Height - startRect.Height, startRect.Y + dy)),
                startRect.Width, startRect.Height);
        }
        else if (drag == Drag.Resize)
        {
            candidate = EditorPaint.DragEdges(startRect, edges, dx, dy, MinSize, bounds);
        }
        else
        {
            // Normalising the two corners lets the user draw in any direction.
            candidate = RectangleF.FromLTRB(Math.Min(downSrc.X, point.X), Math.Min(downSrc.Y, point.Y),
                Math.Max(downSrc.X, point.X), Math.Max(downSrc.Y, point.Y));
        }

        // Steps smaller than MinSize on either axis are dropped and the previous rectangle is
        // kept. A new box therefore appears only after about 10×10 source units of travel.
        if (candidate.Width < MinSize || candidate.Height < MinSize) return;
        rect = EditorPaint.Round(candidate);
        InvalidateVisual();
        RectChanging?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnPointerUp(SkPointerEventArgs e)
    {
        base.OnPointerUp(e);
        if (drag == Drag.None) return;
        drag = Drag.None;
        // A click that leaves the rectangle unchanged, including a drag that never passed the
        // MinSize check, ends the drag without a commit.
        if (rect != startRect) RectCommitted?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnCaptureLost()
    {
        base.OnCaptureLost();
        if (drag == Drag.None) return;
        drag = Drag.None;
        // Losing capture ends the drag like a release, so the same commit rule applies.
        if (rect != startRect) RectCommitted?.Invoke(this, EventArgs.Empty);
    }
}
