#nullable enable

using System;

namespace quadaTro.Controls;

/// <summary>
/// 帧画布的指针事件：类型与坐标。
/// </summary>
public sealed class SkFramePointerEventArgs : EventArgs
{
    /// <summary>
    /// Coordinates are whole numbers, in the frame canvas's pixel space.
    /// </summary>
    public SkFramePointerKind Kind { get; }

    public int X { get; }
    public int Y { get; }

    public SkFramePointerEventArgs(SkFramePointerKind kind, int x, int y)
    {
        Kind = kind;
        X = x;
        Y = y;
    }
}

/// <summary>帧画布的滚轮事件：坐标与垂直滚动量。</summary>
public sealed class SkFrameWheelEventArgs : EventArgs
{
    public int X { get; }
    public int Y { get; }
    /// <summary>
    /// A double, so fractional scroll steps are not rounded away.
    /// </summary>
    public double DeltaY { get; }

    public SkFrameWheelEventArgs(int x, int y, double deltaY)
    {
        X = x;
        Y = y;
        DeltaY = deltaY;
    }
}
