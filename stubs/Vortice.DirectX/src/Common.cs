// Stand-in for Vortice.DirectX: Direct2D is a renderer this machine lacks. The shared rectangle, pixel
// format and driver types the program names, as plain values.
namespace Vortice
{
    public readonly struct RawRectF(float left, float top, float right, float bottom)
    {
        public float Left { get; } = left;
        public float Top { get; } = top;
        public float Right { get; } = right;
        public float Bottom { get; } = bottom;
    }
}

namespace Vortice.DCommon
{
    public enum AlphaMode { Unknown, Premultiplied, Straight, Ignore }

    public readonly struct PixelFormat(Vortice.DXGI.Format format, AlphaMode alphaMode)
    {
        public Vortice.DXGI.Format Format { get; } = format;
        public AlphaMode AlphaMode { get; } = alphaMode;
    }
}

namespace Vortice.DXGI
{
    public enum Format { Unknown = 0, B8G8R8A8_UNorm = 87 }
}

namespace Vortice.Direct3D
{
    public enum DriverType { Unknown, Hardware, Reference, Null, Software, Warp }
}
