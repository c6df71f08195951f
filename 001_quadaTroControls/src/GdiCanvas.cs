using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace quadaTro.Controls;

/// <summary>
/// GDI+ implementation of <see cref="SkCanvas"/>: the renderer wherever Direct2D is missing, and for
/// tooltips. Draws in design units on a <see cref="Graphics"/> scaled by the surface's scale, with
/// the same geometry rules as <see cref="D2DCanvas"/>.
/// </summary>
public sealed class GdiCanvas : SkCanvas
{
    private readonly Graphics g;
    private readonly Stack<Region> clips = new();
    private readonly Stack<Matrix> transforms = new();

    public GdiCanvas(Graphics g, float scale, bool offscreen)
    {
        this.g = g;
        Scale = scale;
        Offscreen = offscreen;
        g.ScaleTransform(scale, scale);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        // Half-pixel offset puts pixel centres at .5 as Direct2D does, so 1px lines drawn on .5
        // coordinates stay sharp.
        g.PixelOffsetMode = PixelOffsetMode.Half;
        // Unhinted like the measurements in SkText, so text drawn in a box it was measured for fits.
        g.TextRenderingHint = TextRenderingHint.AntiAlias;
    }

    private static GraphicsPath RoundRect(RectangleF r, float rad)
    {
        var path = new GraphicsPath();
        float d = rad * 2;
        path.AddArc(r.X, r.Y, d, d, 180, 90);
        path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
        path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
        path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
        path.CloseFigure();
        return path;
    }

    /// <summary>Fills a shape with the brush; a radial gradient beyond its ellipse keeps its last colour.</summary>
    private void Fill(SkBrush b, Action<Brush> fill)
    {
        if (b.Type == SkBrush.Kind.Solid)
        {
            using var solid = new SolidBrush(b.Color);
            fill(solid);
            return;
        }
        var stops = b.Stops;
        if (stops.Length == 0) return;
        if (stops.Length == 1)
        {
            using var one = new SolidBrush(stops[0].Color);
            fill(one);
            return;
        }
        var blend = Blend(stops);
        if (b.Type == SkBrush.Kind.Linear)
        {
            if (b.Start == b.End) return;
            using var linear = new LinearGradientBrush(b.Start, b.End, stops[0].Color, stops[stops.Length - 1].Color)
            {
                InterpolationColors = blend,
                // Direct2D clamps past the ends; a mirrored tile is the nearest GDI+ has.
                WrapMode = WrapMode.TileFlipXY,
            };
            fill(linear);
            return;
        }
        if (b.RadiusX <= 0 || b.RadiusY <= 0) return;
        using (var outer = new SolidBrush(stops[stops.Length - 1].Color)) fill(outer);
        using var path = new GraphicsPath();
        path.AddEllipse(b.Center.X - b.RadiusX, b.Center.Y - b.RadiusY, b.RadiusX * 2, b.RadiusY * 2);
        // GDI+ runs a path gradient from the rim (0) to the centre (1), the reverse of Direct2D's stops.
        var reversed = new ColorBlend(blend.Colors.Length);
        for (int i = 0; i < blend.Colors.Length; i++)
        {
            reversed.Colors[i] = blend.Colors[blend.Colors.Length - 1 - i];
            reversed.Positions[i] = 1 - blend.Positions[blend.Colors.Length - 1 - i];
        }
        using var radial = new PathGradientBrush(path)
        {
            CenterPoint = new PointF(b.Center.X + b.Origin.X, b.Center.Y + b.Origin.Y),
            InterpolationColors = reversed,
        };
        fill(radial);
    }

    /// <summary>The stops as a GDI+ blend, which must start at 0 and end at 1.</summary>
    private static ColorBlend Blend(SkStop[] stops)
    {
        var list = new List<SkStop>(stops);
        list.Sort((a, b) => a.At.CompareTo(b.At));
        if (list[0].At > 0) list.Insert(0, new SkStop(0, list[0].Color));
        if (list[list.Count - 1].At < 1) list.Add(new SkStop(1, list[list.Count - 1].Color));
        var blend = new ColorBlend(list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            blend.Colors[i] = list[i].Color;
            blend.Positions[i] = Math.Max(0, Math.Min(1, list[i].At));
        }
        return blend;
    }

    public override void FillRoundRect(RectangleF r, float radius, SkBrush brush)
    {
        if (r.Width <= 0 || r.Height <= 0) return;
        // As in Direct2D: the radius is capped at half the shorter side, and a tiny one is a plain rectangle.
        float rad = Math.Min(radius, Math.Min(r.Width, r.Height) / 2f);
        if (rad <= 0.3f)
        {
            Fill(brush, b => g.FillRectangle(b, r));
            return;
        }
        using var path = RoundRect(r, rad);
        Fill(brush, b => g.FillPath(b, path));
    }

    public override void StrokeRoundRect(RectangleF r, float radius, Color color, float width)
    {
        using var pen = new Pen(color, width);
        float rad = Math.Min(radius, Math.Min(r.Width, r.Height) / 2f);
        if (rad <= 0)
        {
            g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
            return;
        }
        using var path = RoundRect(r, rad);
        g.DrawPath(pen, path);
    }

    public override void FillRect(RectangleF r, SkBrush brush)
    {
        if (r.Width <= 0 || r.Height <= 0) return;
        Fill(brush, b => g.FillRectangle(b, r));
    }

    public override void FillEllipse(RectangleF r, SkBrush brush)
    {
        if (r.Width <= 0 || r.Height <= 0) return;
        Fill(brush, b => g.FillEllipse(b, r));
    }

    public override void DrawLine(PointF a, PointF b, Color color, float width)
    {
        using var pen = new Pen(color, width);
        g.DrawLine(pen, a, b);
    }

    protected override void DrawTextCore(string text, SkFont font, Color color, RectangleF r, SkTextStyle style)
    {
        if (r.Width <= 0 || r.Height <= 0) return;
        using var brush = new SolidBrush(color);
        // libgdiplus ignores the trimming on a single line (a right-aligned one loses its start), so
        // the line is cut here as DirectWrite cuts it: the start kept, an ellipsis at the end.
        if (style.Ellipsis && !style.Wrap) text = SkText.Fit(text, font, r.Width).text;
        // Clipped to the box like Direct2D's DrawTextOptions.Clip.
        g.DrawString(text, SkText.GdiFont(font), brush, r, SkText.Format(style));
    }

    /// <summary>Horizontal device pixels per design unit under the current transform.</summary>
    private float DeviceScaleX
    {
        get
        {
            using var m = g.Transform;
            return m.Elements[0];
        }
    }

    public override void DrawBitmap(Bitmap bitmap, RectangleF dest, float opacity = 1f)
    {
        if (bitmap == null || dest.Width <= 0 || dest.Height <= 0) return;
        // As in Direct2D: drawn below 75% of its width, high-quality cubic; otherwise bilinear.
        g.InterpolationMode = dest.Width * DeviceScaleX < bitmap.Width * 0.75f
            ? InterpolationMode.HighQualityBicubic : InterpolationMode.Bilinear;
        DrawImage(bitmap, dest, new RectangleF(0, 0, bitmap.Width, bitmap.Height), opacity);
    }

    private void DrawImage(Image image, RectangleF dest, RectangleF src, float opacity)
    {
        if (opacity >= 1f)
        {
            g.DrawImage(image, dest, src, GraphicsUnit.Pixel);
            return;
        }
        // Opacity needs ImageAttributes, whose overloads take a whole-number destination (and
        // libgdiplus ignores the transform for the point-list one): draw into the source's own
        // size under a transform that maps it onto dest.
        using var saved = g.Transform;
        int w = Math.Max(1, (int)Math.Round(src.Width)), h = Math.Max(1, (int)Math.Round(src.Height));
        g.TranslateTransform(dest.X, dest.Y);
        g.ScaleTransform(dest.Width / w, dest.Height / h);
        using var attributes = new ImageAttributes();
        attributes.SetColorMatrix(new ColorMatrix { Matrix33 = Math.Max(0, opacity) });
        g.DrawImage(image, new Rectangle(0, 0, w, h), src.X, src.Y, src.Width, src.Height, GraphicsUnit.Pixel, attributes);
        g.Transform = saved;
    }

    public override void DrawFrame(SkFrameBuffer frame, RectangleF source, RectangleF dest, bool smooth = true)
    {
        if (frame == null || dest.Width <= 0 || dest.Height <= 0) return;
        frame.WithPixels((pixels, stride, w, h, version) =>
        {
            // source is in frame pixels; an empty one means the whole frame.
            var src = source.Width > 0 && source.Height > 0
                ? RectangleF.Intersect(source, new RectangleF(0, 0, w, h))
                : new RectangleF(0, 0, w, h);
            if (src.Width <= 0 || src.Height <= 0) return;
            g.InterpolationMode = !smooth ? InterpolationMode.NearestNeighbor
                : dest.Width * DeviceScaleX < src.Width * 0.75f ? InterpolationMode.HighQualityBicubic
                : InterpolationMode.Bilinear;
            using var image = new Bitmap(w, h, stride, PixelFormat.Format32bppPArgb, pixels);
            DrawImage(image, dest, src, 1f);
        });
    }

    public override void PushClip(RectangleF r)
    {
        clips.Push(DeviceClip());
        g.IntersectClip(r);
    }

    public override void PushClipRound(RectangleF r, float radius)
    {
        clips.Push(DeviceClip());
        float rad = Math.Min(radius, Math.Min(r.Width, r.Height) / 2f);
        if (rad <= 0 || r.Width <= 0 || r.Height <= 0)
        {
            g.IntersectClip(r);
            return;
        }
        using var path = RoundRect(r, rad);
        using var region = new Region(path);
        g.IntersectClip(region);
    }

    public override void PopClip()
    {
        // A pop with no matching push is ignored.
        if (clips.Count == 0) return;
        using var saved = clips.Pop();
        var m = g.Transform;
        g.ResetTransform();
        g.Clip = saved;
        g.Transform = m;
        m.Dispose();
    }

    /// <summary>The current clip in device space, so restoring it does not depend on the transform then.</summary>
    private Region DeviceClip()
    {
        var m = g.Transform;
        g.ResetTransform();
        var clip = g.Clip;
        g.Transform = m;
        m.Dispose();
        return clip;
    }

    public override void PushTranslate(float dx, float dy)
    {
        transforms.Push(g.Transform);
        // Prepended, so the move is in the current local space.
        g.TranslateTransform(dx, dy);
    }

    public override void PushRotate(float degrees, PointF center)
    {
        transforms.Push(g.Transform);
        g.TranslateTransform(center.X, center.Y);
        g.RotateTransform(degrees);
        g.TranslateTransform(-center.X, -center.Y);
    }

    public override void PopTransform()
    {
        if (transforms.Count == 0) return;
        using var m = transforms.Pop();
        g.Transform = m;
    }
}
