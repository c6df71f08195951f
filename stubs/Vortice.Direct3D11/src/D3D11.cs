// Stand-in for Vortice.Direct3D11: Direct2D is a renderer this machine lacks. Creating the device
// fails, which is how SkGpu learns there is no Direct2D.
using SharpGen.Runtime;
using Vortice.Direct3D;

namespace Vortice.Direct3D11;

[Flags] public enum DeviceCreationFlags { None = 0, BgraSupport = 0x20 }

public class ID3D11Device : ComObject
{
    public Result DeviceRemovedReason => Result.Unsupported;
}

public static class D3D11
{
    public static ID3D11Device D3D11CreateDevice(DriverType driverType, DeviceCreationFlags flags) => throw ComObject.Unsupported();
}
