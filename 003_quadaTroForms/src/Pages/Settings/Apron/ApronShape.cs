/*
 * Holds one decoded parking surface: its raster size, origin, inclusive pixel bounds and images,
 * with extents derived from them.
 */
using System.Drawing;

namespace quadaTro.Forms.Pages.Settings.Apron;

// One parking surface, decoded.
sealed class ApronShape
{
    public string Type;
    public double Res;
    public int Width, Height;

    public double OriginX, OriginY;

    public int Left, Right, Top, Bottom;         // inclusive bounds of the shape
    public double HalfWidth;

    public Bitmap Image;
    public Bitmap Ghost;

    /// <summary>
    /// Bounds are inclusive, so Left 10 and Right 19 span 10 columns, and with Res 0.5 that gives
    /// 5.
    /// </summary>
    public double SpanMeters => (Right - Left + 1) * Res;

    public double LengthMeters => (Bottom - Top + 1) * Res;

    public double CenterRow => (Top + Bottom) / 2d;

    public double CenterColumn => OriginX;

    public ApronShape() { }
}
