// Stand-in for Vortice.DXGI: Direct2D is a renderer this machine lacks. The swap chain and factory
// members SkSurface and SkGpu call; no factory can be made, so none of them ever runs.
using SharpGen.Runtime;

namespace Vortice.DXGI;

public enum Usage { RenderTargetOutput = 0x20 }
public enum Scaling { Stretch, None, AspectRatioStretch }
public enum SwapEffect { Discard, Sequential, FlipSequential = 3, FlipDiscard }
public enum AlphaMode { Unspecified, Premultiplied, Straight, Ignore }
[Flags] public enum PresentFlags { None = 0 }

public readonly struct SampleDescription(int count, int quality)
{
    public int Count { get; } = count;
    public int Quality { get; } = quality;
}

public struct SwapChainDescription1
{
    public int Width { get; set; }
    public int Height { get; set; }
    public Format Format { get; set; }
    public int BufferCount { get; set; }
    public Usage BufferUsage { get; set; }
    public SampleDescription SampleDescription { get; set; }
    public Scaling Scaling { get; set; }
    public SwapEffect SwapEffect { get; set; }
    public AlphaMode AlphaMode { get; set; }
}

public class IDXGISurface : ComObject { }
public class IDXGIDevice : ComObject { }

public class IDXGISwapChain1 : ComObject
{
    public void ResizeBuffers(int bufferCount, int width, int height, Format format, int flags) => throw Unsupported();
    public T GetBuffer<T>(int index) where T : ComObject => throw Unsupported();
    /// <summary>
    /// Returns a failure result without presenting anything, unlike Vortice, where Present shows
    /// the back buffer and returns the driver's result.
    /// </summary>
    public Result Present(int syncInterval, PresentFlags flags) => Result.Unsupported;
}

public class IDXGIFactory2 : ComObject
{
    public IDXGISwapChain1 CreateSwapChainForHwnd(ComObject device, IntPtr hwnd, SwapChainDescription1 description) => throw Unsupported();
}

public static class DXGI
{
    public static T CreateDXGIFactory2<T>(bool debug) where T : ComObject => throw ComObject.Unsupported();
}
