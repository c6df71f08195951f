using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Airport;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace quadaTro.Forms.Pages.Airport;

/// <summary>Pan/zoom chart canvas plus the project-plane marker.</summary>
public sealed class ChartViewer : SkElement {
    private const float MaxScale = 8;
    private const float MarkerSize = 26;

    private Bitmap? image;
    private AirportChart? chart;
    private UiText? message;
    private float offX, offY;
    private bool fitted;
    private bool dragging;
    private PointF dragFrom;

    /// <summary>Current display scale: the first Fit on a real control
    /// picks Cover (an island-only chart must start filled).</summary>
    private float scale = 1f;

    public ChartViewer() {
        ClipToBounds = true;
        Cursor = Cursors.SizeAll;
    }

    /// <summary>Live aircraft fix or null; re-read on each ~2 Hz repaint.</summary>
    public Func<ChartAircraft?>? Aircraft { get; set; }

    public UiText? Message {
        get => message;
        set { message = value; InvalidateVisual(); }
    }

    public AirportChart? Chart => chart;
    public bool HasImage => image is not null;

    /// <summary>Show one chart's image — or none while loading/after a
    /// failure. Resets to Cover when the image's size changes (day/night
    /// swap keeps the view).</summary>
    public void Show(AirportChart? next, byte[]? png) {
        // Same chart only counts when an image is already shown. The first load after Clear always
        // refits.
        var sameChart = chart is not null && next is not null && chart.Id == next.Id && image is not null;
        var decoded = Decode(png);
        var previous = image;
        image = decoded;
        // Chart is null whenever no image decoded. This is why DrawAircraft can rely on image
        // being set.
        chart = decoded is null ? null : next;
        // The view refits on a different chart, no image, or a change in pixel size. A same-size
        // day/night swap keeps pan and zoom.
        if (!sameChart || image is null || previous is null
            || previous.Width != image.Width || previous.Height != image.Height)
            fitted = false;
        // The viewer owns the bitmap, so it disposes the old one only after the swap and the size
        // check.
        previous?.Dispose();
        Fit();
        InvalidateVisual();
    }

    public void Clear() => Show(null, null);

    /// <summary>Decode once into an owned bitmap: the PNG stream is then
    /// freed and the decoded copy is what stays resident.</summary>
    private static Bitmap? Decode(byte[]? png) {
        if (png is null || png.Length == 0) return null;
        try {
            using var stream = new MemoryStream(png);
            using var img = Image.FromStream(stream);
            // Copying into a new bitmap means the stream and the source image can both be
            // disposed. GDI+ images from FromStream need their stream kept open.
            var bitmap = new Bitmap(img.Width, img.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using var g = Graphics.FromImage(bitmap);
            g.DrawImage(img, 0, 0, img.Width, img.Height);
            return bitmap;
        } catch (Exception) { return null; }
    }

    /// <summary>
    /// Cover fills both axes and may crop, while Contain shows the whole image. For a 400×300 view
    /// and an 800×1200 image, Cover is 0.5 and Contain is 0.25.
    /// </summary>
    private float CoverScale => image is null ? 1 : Math.Max(Bounds.Width / image.Width, Bounds.Height / image.Height);
    private float ContainScale => image is null ? 1 : Math.Min(Bounds.Width / image.Width, Bounds.Height / image.Height);

    protected override void OnSizeChanged() {
        base.OnSizeChanged();
        Fit();
    }

    /// <summary>First layout: Cover, centred horizontally, anchored at the
    /// top; afterwards the offset is just clamped.</summary>
    private void Fit() {
        // A zero-size view would give a scale of 0. OnSizeChanged calls Fit again once there is
        // real size.
        if (image is null || Bounds.Width <= 0 || Bounds.Height <= 0) return;
        if (!fitted) {
            fitted = true;
            scale = CoverScale;
            offX = (Bounds.Width - image.Width * scale) / 2;
            offY = 0;
        }
        // Scale is kept between Contain and 8. If Contain is already above 8 (a tiny image),
        // Contain wins.
        scale = Math.Max(ContainScale, Math.Min(MaxScale, scale));
        Clamp();
    }

    private void Clamp() {
        if (image is null) return;
        offX = ClampAxis(offX, Bounds.Width, image.Width * scale);
        offY = ClampAxis(offY, Bounds.Height, image.Height * scale);
    }

    /// <summary>Oversized axes may never leave a void; smaller ones recenter
    /// (contain letterboxes).</summary>
    private static float ClampAxis(float offset, float view, float size)
        => size <= view ? (view - size) / 2 : Math.Max(view - size, Math.Min(0, offset));

    /// <summary>Zoom toward a point (wheel position, or view centre):
    /// content under the point stays put.</summary>
    public void ZoomAt(PointF p, float factor) {
        if (image is null) return;
        var target = Math.Max(ContainScale, Math.Min(MaxScale, scale * factor));
        // Already at a limit, so nothing changes and there is no repaint.
        if (Math.Abs(target - scale) < 1e-6f) return;
        // The content point under p is computed at the old scale, before the scale changes.
        var contentX = (p.X - offX) / scale;
        var contentY = (p.Y - offY) / scale;
        scale = target;
        offX = p.X - contentX * scale;
        offY = p.Y - contentY * scale;
        Clamp();
        InvalidateVisual();
    }

    /// <summary>Double-click: reset to Cover.</summary>
    public void ResetView() {
        fitted = false;
        Fit();
        InvalidateVisual();
    }

    protected override void OnPointerWheel(SkPointerEventArgs e) {
        base.OnPointerWheel(e);
        if (image is null || e.Handled) return;
        ZoomAt(e.Position, e.Delta > 0 ? 1.12f : 0.88f);
        e.Handled = true;
    }

    protected override void OnPointerDown(SkPointerEventArgs e) {
        base.OnPointerDown(e);
        if (image is null || e.Button != MouseButtons.Left) return;
        dragging = true;
        dragFrom = e.Position;
        e.Handled = true;
    }

    protected override void OnPointerMove(SkPointerEventArgs e) {
        base.OnPointerMove(e);
        if (!dragging) return;
        // The pan uses the delta since the last move, not since the press.
        offX += e.X - dragFrom.X;
        offY += e.Y - dragFrom.Y;
        dragFrom = e.Position;
        Clamp();
        InvalidateVisual();
    }

    protected override void OnPointerUp(SkPointerEventArgs e) {
        base.OnPointerUp(e);
        dragging = false;
    }

    /// <summary>
    /// Losing capture ends the drag, so later moves do not pan.
    /// </summary>
    protected override void OnCaptureLost() => dragging = false;

    protected override void Draw(SkCanvas c) {
        var full = new RectangleF(PointF.Empty, Bounds.Size);
        SkPaint.Screen(c, full);
        if (image is null) {
            var text = message?.Resolve();
            if (!string.IsNullOrEmpty(text))
                c.DrawText(text, SkFonts.Ui(11, true), Theme.TextDim,
                    RectangleF.Inflate(full, -12, -12),
                    new SkTextStyle(ContentAlignment.MiddleCenter, wrap: true, ellipsis: true));
            return;
        }

        c.PushClipRound(full, 6);
        c.DrawBitmap(image, new RectangleF(offX, offY, image.Width * scale, image.Height * scale));
        DrawAircraft(c);
        c.PopClip();
    }

    /// <summary>Project the live fix: nose
    /// rotated heading − 90° about its own centre, drawn only when it
    /// resolves inside the visible chart.</summary>
    private void DrawAircraft(SkCanvas c) {
        if (chart?.Planview is not { } planview) return;
        var aircraft = Aircraft?.Invoke();
        if (aircraft is not { } a) return;
        if (!planview.TryProject(a.Latitude, a.Longitude, out var px, out var py)) return;
        // Planview pixels are in native-chart coordinates: rescale when the
        // loaded variant (e.g. the smaller print png) is not native.
        if (chart.Width > 0 && chart.Height > 0) {
            // For example, a 2000 px native chart loaded as a 1000 px image halves px.
            px *= (double)image!.Width / chart.Width;
            py *= (double)image!.Height / chart.Height;
        }

        var center = new PointF(offX + (float)px * scale, offY + (float)py * scale);
        var rect = new RectangleF(center.X - MarkerSize / 2, center.Y - MarkerSize / 2, MarkerSize, MarkerSize);
        c.FillEllipse(RectangleF.Inflate(rect, -3, -3), Color.FromArgb(150, 255, 255, 255));
        // Heading 90° (east) gives zero rotation.
        c.PushRotate((float)a.HeadingTrue - 90f, center);
        c.DrawIcon("Airplane", Theme.Accent, rect);
        c.PopTransform();
    }
}
