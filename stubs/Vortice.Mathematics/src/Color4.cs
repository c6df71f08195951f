// Stand-in for Vortice.Mathematics: only the float colour the Direct2D calls take.
namespace Vortice.Mathematics;

public readonly struct Color4(float r, float g, float b, float a)
{
    public float R { get; } = r;
    public float G { get; } = g;
    public float B { get; } = b;
    public float A { get; } = a;
}
