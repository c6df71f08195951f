/*
 * An immutable main-axis sizing rule for a flex child, built only through its static factories.
 * Fixed carries a pixel size, Grow a weight for leftover space, and Auto marks content sizing, and
 * these combine into the four documented modes.
 */
using quadaTro.Controls;

namespace quadaTro.Forms;

/// <summary>Flex 子项在主轴上的尺寸：固定像素、按内容，或按权重分配余量。</summary>
public readonly struct FlexSize
{
    public static FlexSize Px(float px) => new(px, 0, false);
    public static FlexSize Content => new(0, 0, true);
    public static FlexSize Fill(float weight = 1) => new(0, weight, false);
    /// <summary>以内容为下限，并按权重分配余量。</summary>
    public static FlexSize ContentFill(float weight = 1) => new(0, weight, true);
    private FlexSize(float fixedPx, float grow, bool auto) { Fixed = fixedPx; Grow = grow; Auto = auto; }
    public float Fixed { get; }
    public float Grow { get; }
    public bool Auto { get; }
}
