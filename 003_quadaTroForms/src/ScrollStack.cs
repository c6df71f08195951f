/*
 * Scrolls a vertical Flex inside a clipped area, with a 10 px scrollbar shown only when the
 * content is taller than the space. Measuring decides whether there is overflow and stores
 * contentHeight. Arranging reads that value, so it depends on a prior measure. Arranging places
 * the bar and shifts the stack up by the bar's value. Moving the bar re-arranges only the stack at
 * the new offset and repaints.
 */
using System;
using System.Drawing;
using quadaTro.Controls;

namespace quadaTro.Forms;

/// <summary>Scrolling stack (settings page), adds the thin scrollbar on the right only when overflow occurs.</summary>
public sealed class ScrollStack : SkElement
{
    private readonly SkScrollBar bar = new SkScrollBar { Visible = false };
    private readonly Flex stack = new Flex { ChildSize = FlexSize.Content };
    private float gap = Layouts.Gap;
    /// <summary>
    /// Set during measuring, and includes BottomPad.
    /// </summary>
    private float contentHeight;

    /// <summary>Space kept free to the right of the content.</summary>
    public float RightPad { get; set; } = 4;

    public float BottomPad { get; set; } = 4;

    public ScrollStack()
    {
        ClipToBounds = true;
        stack.Gap = gap;
        bar.ValueChanged += (s, v) =>
        {
            // Keeps the last width and height and changes only the vertical offset, so scrolling
            // needs no new measure.
            stack.Arrange(new RectangleF(0, -v, stack.Bounds.Width, stack.Bounds.Height));
            InvalidateVisual();
        };
        AddChild(stack);
        AddChild(bar);
    }

    public float Gap { get => gap; set { gap = value; stack.Gap = value; } }

    public float ScrollOffset
    {
        get => bar.Value;
        set => bar.Value = value;
    }

    public ScrollStack Add(params SkElement[] children)
    {
        stack.Add(children);
        return this;
    }

    public ScrollStack Add(SkElement child, FlexSize size)
    {
        stack.Add(child, size);
        return this;
    }

    public void Clear() => stack.Clear();

    public void ScrollIntoView(SkElement child)
    {
        // Only direct children of the inner stack are handled. Anything else is ignored.
        if (child == null || child.Parent != stack) return;
        float top = child.Bounds.Y;
        // A child above the view is scrolled to its top. One below is scrolled until its bottom is
        // visible: with a 300 px view at offset 0 and a child bottom of 450, the offset becomes
        // 150.
        if (top < bar.Value)
        {
            bar.Value = top;
            return;
        }
        if (child.Bounds.Bottom > bar.Value + Bounds.Height)
            bar.Value = child.Bounds.Bottom - Bounds.Height;
    }

    protected override SizeF MeasureOverride(SizeF available)
    {
        // Measuring with infinite height gives the full content height.
        var measured = stack.Measure(new SizeF(Math.Max(0, available.Width - RightPad), float.PositiveInfinity));
        bool overflow = measured.Height + BottomPad > available.Height;
        // When there is overflow the content is measured again 14 px narrower (10 px bar plus 4 px
        // gap), since wrapping content may change height. For a 300 px width with RightPad 4, 296
        // becomes 282.
        if (overflow) measured = stack.Measure(new SizeF(Math.Max(0, available.Width - RightPad - 10 - 4), float.PositiveInfinity));
        contentHeight = measured.Height + BottomPad;
        bar.Visible = overflow;
        // Reports no more height than available, and less when the content is shorter.
        return new SizeF(available.Width, Math.Min(available.Height, contentHeight));
    }

    protected override void ArrangeOverride(SizeF size)
    {
        bool overflow = bar.Visible;
        // The 14 px matches the width removed during measuring, so arranging uses the same content
        // width.
        float contentWidth = size.Width - RightPad - (overflow ? 14 : 0);
        if (overflow)
        {
            bar.Maximum = contentHeight;
            bar.LargeChange = Math.Max(1, size.Height);
            bar.Arrange(new RectangleF(size.Width - 10, 0, 10, size.Height));
        }
        else
        {
            // With no overflow the offset goes back to 0, so content that shrinks does not stay
            // shifted up.
            bar.Value = 0;
        }
        // Subtracting BottomPad leaves that padding as empty space below the last child.
        stack.Arrange(new RectangleF(0, -bar.Value, Math.Max(0, contentWidth), contentHeight - BottomPad));
    }

    protected override void OnPointerWheel(SkPointerEventArgs e)
    {
        base.OnPointerWheel(e);
        // The base handling runs first. The bar takes the wheel only if the event is still
        // unhandled and the bar is visible.
        if (!e.Handled && bar.Visible) e.Handled = bar.Wheel(e.Delta);
    }
}
