// Stand-in for Vortice.Direct2D1: Direct2D is a renderer this machine lacks. The members D2DCanvas,
// SkSurface and SkGpu call, and no more; no factory can be made, so every drawing call is unreachable
// and fails if reached, and the program draws through its own GdiCanvas.
using System.Numerics;
using SharpGen.Runtime;
using Vortice.DCommon;
using Vortice.DirectWrite;
using Vortice.DXGI;
using Vortice.Mathematics;

namespace Vortice.Direct2D1;

public enum AntialiasMode { PerPrimitive, Aliased }
public enum TextAntialiasMode { Default, ClearType, Grayscale, Aliased }
public enum ExtendMode { Clamp, Wrap, Mirror }
public enum InterpolationMode { NearestNeighbor, Linear, Cubic, MultiSampleLinear, Anisotropic, HighQualityCubic }
public enum BitmapInterpolationMode { NearestNeighbor, Linear }
[Flags] public enum DrawTextOptions { None = 0, NoSnap = 1, Clip = 2, EnableColorFont = 4 }
public enum DeviceContextOptions { None }
public enum LayerOptions1 { None }
[Flags] public enum BitmapOptions { None = 0, Target = 1, CannotDraw = 2, CpuRead = 4 }
public enum MapOptions { None, Read }

public readonly struct GradientStop(float position, in Color4 color)
{
    public float Position { get; } = position;
    public Color4 Color { get; } = color;
}

public readonly struct LinearGradientBrushProperties(Vector2 start, Vector2 end)
{
    public Vector2 StartPoint { get; } = start;
    public Vector2 EndPoint { get; } = end;
}

public readonly struct RadialGradientBrushProperties(Vector2 center, Vector2 originOffset, float radiusX, float radiusY)
{
    public Vector2 Center { get; } = center;
    public Vector2 GradientOriginOffset { get; } = originOffset;
    public float RadiusX { get; } = radiusX;
    public float RadiusY { get; } = radiusY;
}

public readonly struct RoundedRectangle(RectangleF rect, float radiusX, float radiusY)
{
    public RectangleF Rect { get; } = rect;
    public float RadiusX { get; } = radiusX;
    public float RadiusY { get; } = radiusY;
}

public readonly struct Ellipse(Vector2 point, float radiusX, float radiusY)
{
    public Vector2 Point { get; } = point;
    public float RadiusX { get; } = radiusX;
    public float RadiusY { get; } = radiusY;
}

public struct LayerParameters1
{
    public RawRectF ContentBounds { get; set; }
    public ID2D1Geometry GeometricMask { get; set; }
    public AntialiasMode MaskAntialiasMode { get; set; }
    public Matrix3x2 MaskTransform { get; set; }
    public float Opacity { get; set; }
    public LayerOptions1 LayerOptions { get; set; }
}

public readonly struct BitmapProperties(PixelFormat pixelFormat, float dpiX, float dpiY)
{
    public PixelFormat PixelFormat { get; } = pixelFormat;
    public float DpiX { get; } = dpiX;
    public float DpiY { get; } = dpiY;
}

public readonly struct BitmapProperties1(PixelFormat pixelFormat, float dpiX, float dpiY, BitmapOptions options)
{
    public PixelFormat PixelFormat { get; } = pixelFormat;
    public float DpiX { get; } = dpiX;
    public float DpiY { get; } = dpiY;
    public BitmapOptions BitmapOptions { get; } = options;
}

public readonly struct MappedRectangle(int pitch, IntPtr bits)
{
    public int Pitch { get; } = pitch;
    public IntPtr Bits { get; } = bits;
}

public class ID2D1Brush : ComObject { }
public class ID2D1SolidColorBrush : ID2D1Brush { public Color4 Color { get; set; } }
public class ID2D1GradientStopCollection : ComObject { }
public class ID2D1Geometry : ComObject { }
public class ID2D1Layer : ComObject { }
public class ID2D1Image : ComObject { }

public class ID2D1Bitmap : ID2D1Image
{
    public void CopyFromMemory(IntPtr source, int pitch) => throw Unsupported();
}

public class ID2D1Bitmap1 : ID2D1Bitmap
{
    public void CopyFromBitmap(ID2D1Bitmap bitmap) => throw Unsupported();
    public MappedRectangle Map(MapOptions options) => throw Unsupported();
    public void Unmap() => throw Unsupported();
}

public class ID2D1Factory1 : ComObject
{
    public ID2D1Geometry CreateRoundedRectangleGeometry(RoundedRectangle rect) => throw Unsupported();
    public ID2D1Device CreateDevice(IDXGIDevice device) => throw Unsupported();
}

public class ID2D1Device : ComObject
{
    public ID2D1DeviceContext CreateDeviceContext(DeviceContextOptions options) => throw Unsupported();
}

public class ID2D1DeviceContext : ComObject
{
    public AntialiasMode AntialiasMode { get; set; }
    public TextAntialiasMode TextAntialiasMode { get; set; }
    public Matrix3x2 Transform { get; set; }
    public ID2D1Image? Target { get; set; }

    public ID2D1SolidColorBrush CreateSolidColorBrush(Color4 color) => throw Unsupported();
    public ID2D1GradientStopCollection CreateGradientStopCollection(GradientStop[] stops, ExtendMode mode) => throw Unsupported();
    public ID2D1Brush CreateLinearGradientBrush(LinearGradientBrushProperties props, ID2D1GradientStopCollection stops) => throw Unsupported();
    public ID2D1Brush CreateRadialGradientBrush(RadialGradientBrushProperties props, ID2D1GradientStopCollection stops) => throw Unsupported();
    public ID2D1Bitmap CreateBitmap(Size size, IntPtr source, int pitch, BitmapProperties props) => throw Unsupported();
    public ID2D1Bitmap1 CreateBitmap(Size size, IntPtr source, int pitch, BitmapProperties1 props) => throw Unsupported();
    public ID2D1Bitmap1 CreateBitmapFromDxgiSurface(IDXGISurface surface, BitmapProperties1 props) => throw Unsupported();

    public void SetDpi(float dpiX, float dpiY) => throw Unsupported();
    public void BeginDraw() => throw Unsupported();
    public void Clear(Color4 color) => throw Unsupported();
    /// <summary>
    /// Returns a fixed failure result, unlike Vortice, where EndDraw flushes the batched drawing
    /// and returns its outcome.
    /// </summary>
    public Result EndDraw() => Result.Unsupported;

    public void FillRectangle(RawRectF rect, ID2D1Brush brush) => throw Unsupported();
    public void FillRoundedRectangle(RoundedRectangle rect, ID2D1Brush brush) => throw Unsupported();
    public void DrawRoundedRectangle(RoundedRectangle rect, ID2D1Brush brush, float strokeWidth) => throw Unsupported();
    public void FillEllipse(Ellipse ellipse, ID2D1Brush brush) => throw Unsupported();
    public void DrawLine(Vector2 a, Vector2 b, ID2D1Brush brush, float strokeWidth) => throw Unsupported();
    public void DrawText(string text, IDWriteTextFormat format, RectangleF rect, ID2D1Brush brush, DrawTextOptions options) => throw Unsupported();
    public void DrawBitmap(ID2D1Bitmap bitmap, RawRectF dest, float opacity, InterpolationMode mode, RawRectF? source, Matrix4x4? transform) => throw Unsupported();
    public void DrawBitmap(ID2D1Bitmap bitmap, RawRectF dest, float opacity, BitmapInterpolationMode mode, RawRectF? source) => throw Unsupported();

    public void PushAxisAlignedClip(RawRectF rect, AntialiasMode mode) => throw Unsupported();
    public void PopAxisAlignedClip() => throw Unsupported();
    public void PushLayer(LayerParameters1 parameters, ID2D1Layer? layer) => throw Unsupported();
    public void PopLayer() => throw Unsupported();
}

public static class D2D1
{
    /// <summary>
    /// Throws on every call, unlike Vortice, which creates a Direct2D factory. Every other member
    /// of this stub therefore stays unreachable.
    /// </summary>
    public static T D2D1CreateFactory<T>() where T : ComObject => throw ComObject.Unsupported();
}
