/*
 * Holds the four edge sizes of a margin. Horizontal and Vertical add up opposite sides, and
 * Deflate shrinks a rectangle inward by them.
 */
namespace quadaTro.Controls
{
    /// <summary>WPF-style margin.</summary>
    public readonly struct SkThickness
    {
        public SkThickness(float all) : this(all, all, all, all) { }
        public SkThickness(float horizontal, float vertical)
            : this(horizontal, vertical, horizontal, vertical) { }
        public SkThickness(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
        public float Left { get; }
        public float Top { get; }
        public float Right { get; }
        public float Bottom { get; }
        public float Horizontal => Left + Right;
        public float Vertical => Top + Bottom;

        /// <summary>
        /// Width and height are floored at zero: deflating (0,0,10,10) by 8 on every side gives
        /// (8,8,0,0).
        /// </summary>
        public System.Drawing.RectangleF Deflate(System.Drawing.RectangleF r) =>
            new System.Drawing.RectangleF(
                r.X + Left, r.Y + Top,
                System.Math.Max(0, r.Width - Horizontal),
                System.Math.Max(0, r.Height - Vertical));
    }
}
