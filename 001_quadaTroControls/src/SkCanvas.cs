using System;
using System.Drawing;

namespace quadaTro.Controls;

/// <summary>
/// What every element draws on, in design units (1/96 inch); <see cref="Scale"/> maps them to device
/// pixels. <see cref="D2DCanvas"/> draws with Direct2D, <see cref="GdiCanvas"/> with GDI+.
/// </summary>
public abstract class SkCanvas
{
    /// <summary>Device pixels per design unit.</summary>
    public float Scale { get; protected set; } = 1f;
    /// <summary>True when drawing into an off-screen frame, where native child controls are not seen.</summary>
    public bool Offscreen { get; protected set; }

    public abstract void FillRoundRect(RectangleF r, float radius, SkBrush brush);
    public abstract void StrokeRoundRect(RectangleF r, float radius, Color color, float width);
    public void StrokeRoundRect(RectangleF r, float radius, Color color) => StrokeRoundRect(r, radius, color, 1f);
    public abstract void FillRect(RectangleF r, SkBrush brush);
    public abstract void FillEllipse(RectangleF r, SkBrush brush);
    public abstract void DrawLine(PointF a, PointF b, Color color, float width);
    public void DrawLine(float x1, float y1, float x2, float y2, Color color, float width = 1f)
        => DrawLine(new PointF(x1, y1), new PointF(x2, y2), color, width);
    protected abstract void DrawTextCore(string text, SkFont font, Color color, RectangleF r, SkTextStyle style);
    public abstract void DrawBitmap(Bitmap bitmap, RectangleF dest, float opacity = 1f);
    /// <summary>
    /// Draws part of a frame; <paramref name="source"/> is in frame pixels, empty for all of it. With
    /// <paramref name="stretch"/> false the frame is not resampled (nearest neighbour, for 1:1 drawing).
    /// </summary>
    public abstract void DrawFrame(SkFrameBuffer frame, RectangleF source, RectangleF dest, bool stretch = true);
    public void DrawFrame(SkFrameBuffer frame, RectangleF dest, bool stretch) => DrawFrame(frame, RectangleF.Empty, dest, stretch);
    public abstract void PushClip(RectangleF r);
    public abstract void PushClipRound(RectangleF r, float radius);
    public abstract void PopClip();
    public abstract void PushTranslate(float dx, float dy);
    public abstract void PushRotate(float degrees, PointF center);
    public abstract void PopTransform();

    public void DrawText(string text, SkFont font, Color color, RectangleF r, SkTextStyle style)
    {
        if (string.IsNullOrEmpty(text)) return;
        DrawTextCore(text, font, color, r, style);
    }

    /// <summary>A named icon tinted <paramref name="color"/>; names without art draw nothing.</summary>
    public void DrawIcon(string name, Color color, RectangleF r)
    {
        var icon = Icons.Get(name, Math.Max(r.Width, r.Height) * Scale, color);
        if (icon != null) DrawBitmap(icon, r);
    }

    /// <summary>An emoji glyph filling <paramref name="r"/>, turned clockwise by <paramref name="rotationDeg"/>.</summary>
    public void DrawEmoji(string emoji, RectangleF r, float rotationDeg = 0f)
    {
        var glyph = SkEmoji.Get(emoji, r.Height * Scale);
        if (glyph == null) return;
        if (rotationDeg != 0f) PushRotate(rotationDeg, new PointF(r.X + r.Width / 2, r.Y + r.Height / 2));
        DrawBitmap(glyph, r);
        if (rotationDeg != 0f) PopTransform();
    }
}

/// <summary>A solid colour or a linear or radial gradient.</summary>
public sealed class SkBrush
{
    public enum Kind { Solid, Linear, Radial }

    private SkBrush(Kind type) => Type = type;

    public Kind Type { get; }
    public Color Color { get; private set; }
    public PointF Start { get; private set; }
    public PointF End { get; private set; }
    public SkStop[] Stops { get; private set; } = Array.Empty<SkStop>();
    public PointF Center { get; private set; }
    /// <summary>Offset of the gradient origin from <see cref="Center"/>.</summary>
    public PointF Origin { get; private set; }
    public float RadiusX { get; private set; }
    public float RadiusY { get; private set; }

    public static implicit operator SkBrush(Color color) => new(Kind.Solid) { Color = color };

    public static SkBrush Linear(PointF start, PointF end, params SkStop[] stops)
        => new(Kind.Linear) { Start = start, End = end, Stops = stops, Color = stops.Length > 0 ? stops[0].Color : Color.Empty };

    /// <summary>Top-to-bottom gradient across <paramref name="r"/>.</summary>
    public static SkBrush Vertical(RectangleF r, Color top, Color bottom)
        => Linear(new PointF(r.X, r.Top), new PointF(r.X, r.Bottom), new SkStop(0, top), new SkStop(1, bottom));

    public static SkBrush Radial(PointF center, float rx, float ry, PointF originOffset, params SkStop[] stops)
        => new(Kind.Radial) { Center = center, RadiusX = rx, RadiusY = ry, Origin = originOffset, Stops = stops, Color = stops.Length > 0 ? stops[0].Color : Color.Empty };
}

/// <summary>A gradient stop: a colour at a position from 0 to 1.</summary>
public readonly struct SkStop(float at, Color color)
{
    public float At { get; } = at;
    public Color Color { get; } = color;
}

/// <summary>How text sits in its box: alignment, wrapping and an ellipsis when cut.</summary>
public readonly struct SkTextStyle(ContentAlignment align = ContentAlignment.TopLeft, bool wrap = false, bool ellipsis = false)
{
    public static readonly SkTextStyle Left = new(ContentAlignment.MiddleLeft);
    public static readonly SkTextStyle Center = new(ContentAlignment.MiddleCenter);

    public ContentAlignment Align { get; } = align;
    public bool Wrap { get; } = wrap;
    public bool Ellipsis { get; } = ellipsis;
    public bool HCenter => (Align & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0;
    public bool Right => (Align & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0;
    public bool Top => (Align & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0;
    public bool Bottom => (Align & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0;

    public static implicit operator SkTextStyle(ContentAlignment align) => new(align);
}

/// <summary>Font width.</summary>
public enum SkStretch { Normal, SemiCondensed, Condensed }
