/*
 * Lays out two child elements side by side, with the right one at a fixed width. When the width is
 * below StackBelow, it stacks them vertically instead. Measure and arrange both use the same
 * threshold, so they choose the same layout for a given width.
 */
using System;
using System.Drawing;
using quadaTro.Controls;

namespace quadaTro.Forms.Pages.Settings.Apron
{
    /// <summary>Two regions — side by side, stacked when narrow.</summary>
    internal sealed class ApronSplit:SkElement
    {
        private readonly SkElement left;
        private readonly SkElement right;

        public float RightWidth{get;set;}=460f;
        public float StackBelow{get;set;}=860f;
        public float StackedLeftHeight{get;set;}=320f;
        public float Gap{get;set;}=8f;

        public ApronSplit(SkElement left,SkElement right)
        {this.left=left;this.right=right;AddChild(left);AddChild(right);}

        private bool Stacked(float width)=>width<StackBelow;

        protected override SizeF MeasureOverride(SizeF available)
        {
            // An unbounded width measures as StackBelow, which is not below the threshold, so the
            // side-by-side layout applies. An unbounded height falls back to 600.
            float width=float.IsInfinity(available.Width)?StackBelow:available.Width;
            float height=float.IsInfinity(available.Height)?600f:available.Height;
            if(Stacked(width))
            {
                left.Measure(new SizeF(width,StackedLeftHeight));
                // When stacked, the right element gets the remaining height: 600 - 320 - 8 = 272.
                right.Measure(new SizeF(width,Math.Max(0,height-StackedLeftHeight-Gap)));
            }
            else
            {
                left.Measure(new SizeF(Math.Max(0,width-RightWidth-Gap),height));
                right.Measure(new SizeF(RightWidth,height));
            }
            return new SizeF(width,height);
        }

        protected override void ArrangeOverride(SizeF size)
        {
            if(Stacked(size.Width))
            {
                // The top region is capped at 55% of the height. At height 400 it becomes 220
                // instead of 320, so in short layouts the left region shrinks below
                // StackedLeftHeight.
                float top=Math.Min(StackedLeftHeight,size.Height*0.55f);
                left.Arrange(new RectangleF(0,0,size.Width,top));
                right.Arrange(new RectangleF(0,top+Gap,size.Width,Math.Max(0,size.Height-top-Gap)));
            }
            else
            {
                // Example: width 1000 gives the left element 1000 - 460 - 8 = 532, and the right
                // element starts at x 540.
                float leftWidth=Math.Max(0,size.Width-RightWidth-Gap);
                left.Arrange(new RectangleF(0,0,leftWidth,size.Height));
                right.Arrange(new RectangleF(leftWidth+Gap,0,RightWidth,size.Height));
            }
        }
    }
}
