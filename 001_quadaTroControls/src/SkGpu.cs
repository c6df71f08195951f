using System;
using Microsoft.Win32;
using SharpGen.Runtime;
using Vortice.Direct2D1;
using Vortice.Direct3D;
using Vortice.Direct3D11;
using Vortice.DirectWrite;
using Vortice.DXGI;

namespace quadaTro.Controls;

/// <summary>
/// The shared Direct2D device. Made once on first use; where no device can be made (no adapter, no
/// Direct2D) <see cref="UsesDirect2D"/> is false and every surface draws through <see cref="GdiCanvas"/>.
/// </summary>
public static class SkGpu
{
    private static readonly Serilog.ILogger log = Serilog.Log.ForContext(typeof(SkGpu));
    private static readonly object gate = new();

    /// <summary>The device a window on a given display renders with.</summary>
    public sealed class GpuDevice
    {
        public string Name { get; init; } = "";
        public ID3D11Device D3D { get; init; } = null!;
        public ID2D1Device D2D { get; init; } = null!;
    }

    static SkGpu()
    {
        Create();
        SystemEvents.DisplaySettingsChanged += (s, e) => DisplaysChanged?.Invoke(null, EventArgs.Empty);
    }

    public static bool UsesDirect2D { get; private set; }
    public static string AdapterName { get; private set; } = "";
    /// <summary>Bumped on every device (re)creation; surfaces rebuild their swap chains when it moves.</summary>
    public static int Generation { get; private set; }
    /// <summary>Raised when displays are added, removed or changed; may come off the UI thread.</summary>
    public static event EventHandler? DisplaysChanged;

    public static ID3D11Device D3DDevice { get; private set; } = null!;
    public static ID2D1Device D2DDevice { get; private set; } = null!;
    public static IDXGIFactory2 DxgiFactory { get; private set; } = null!;
    public static ID2D1Factory1 D2DFactory { get; private set; } = null!;
    public static IDWriteFactory DWrite { get; private set; } = null!;

    /// <summary>The device for a monitor; null means the shared device serves it.</summary>
    public static GpuDevice? ForMonitor(IntPtr monitor) => null;

    /// <summary>Drops the lost device and makes a new one.</summary>
    public static void Recreate()
    {
        lock (gate)
        {
            log.Information("Recreating the Direct2D device");
            Create();
        }
    }

    private static void Create()
    {
        Generation++;
        try
        {
            D3DDevice = D3D11.D3D11CreateDevice(DriverType.Hardware, DeviceCreationFlags.BgraSupport);
            D2DFactory = D2D1.D2D1CreateFactory<ID2D1Factory1>();
            using (var dxgi = D3DDevice.QueryInterface<IDXGIDevice>())
                D2DDevice = D2DFactory.CreateDevice(dxgi);
            DxgiFactory = DXGI.CreateDXGIFactory2<IDXGIFactory2>(false);
            DWrite = Vortice.DirectWrite.DWrite.DWriteCreateFactory<IDWriteFactory>();
            AdapterName = "Direct3D 11";
            UsesDirect2D = true;
        }
        catch (Exception ex) when (ex is SharpGenException or DllNotFoundException or EntryPointNotFoundException)
        {
            UsesDirect2D = false;
            AdapterName = "";
            log.Information("No Direct2D device ({Reason}); drawing with GDI+", ex.Message);
        }
    }
}
