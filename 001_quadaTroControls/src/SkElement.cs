/*
 * Builds a tree of drawable elements. Each node owns an ordered child list and a parent link, and
 * only the root keeps the hosting surface, which every node finds by walking up its parents.
 * Layout runs in two passes: Measure reports a desired size that includes the margin, then Arrange
 * places each element in a slot given in its parent's local coordinates. Setters that affect
 * layout or looks do not lay out or draw themselves; they ask the surface for a new layout or
 * render. Render, HitTest and SurfaceOffset all read Bounds as relative to the parent, so they
 * depend on the last arrange. Attach and Detach walk the subtree, running hooks and passing
 * animation requests to the surface.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace quadaTro.Controls
{
    /// <summary>
    /// Base of the element tree: measure/arrange layout, pointer events and
    /// drawing through <see cref="SkCanvas"/>.
    /// </summary>
    public abstract class SkElement
    {
        /// <summary>
        /// List order is drawing order, so later children paint over earlier ones, and HitTest
        /// walks this list in reverse so the topmost child wins.
        /// </summary>
        private readonly List<SkElement> children = new List<SkElement>();
        private SkElement parent;
        /// <summary>
        /// Only read on the root: the Surface getter walks to the root and returns its value, so a
        /// value set on a non-root node is never read.
        /// </summary>
        private SkSurface hostSurface;
        private SkThickness margin;
        private Cursor cursor;
        /// <summary>
        /// attached stops OnAttached from running twice; animating and smoothAnimation remember a
        /// request made while unhosted so Attach can send it to the surface later.
        /// </summary>
        private bool attached, animating, smoothAnimation;
        /// <summary>
        /// NaN means size to content. The code tests it with float.IsNaN, because NaN never
        /// compares equal to itself.
        /// </summary>
        private float width = float.NaN, height = float.NaN;

        public SkElement Parent => parent;
        public IReadOnlyList<SkElement> Children => children;

        /// <summary>The surface the tree is rooted in (null if not hosted).</summary>
        public SkSurface Surface
        {
            // Walks to the root on every call, so the cost grows with depth; a subtree that has
            // been removed or never hosted yields null.
            get
            {
                var root = this;
                while (root.parent != null)
                    root = root.parent;
                return root.hostSurface;
            }
        }

        internal void SetHost(SkSurface surface) => hostSurface = surface;

        protected void AddChild(SkElement child) => InsertChild(children.Count, child);

        protected void InsertChild(int index, SkElement child)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            // Re-adding a child to its current parent does nothing and does not move it to the
            // requested index.
            if (child.parent == this) return;
            // A child that belongs elsewhere is first removed from its old parent, which detaches
            // it if that tree was hosted, so a node never sits in two child lists.
            child.parent?.RemoveChild(child);
            // The index is clamped: with 3 children, index 10 inserts at 3 and index -1 inserts at
            // 0.
            children.Insert(Math.Max(0, Math.Min(index, children.Count)), child);
            child.parent = this;
            // The child is attached only when this tree is hosted; otherwise attaching happens
            // later when an ancestor attaches.
            if (Surface != null) child.Attach();
            InvalidateMeasure();
        }

        protected bool RemoveChild(SkElement child)
        {
            // Returns false for null or for an element that is not a child of this one.
            if (child == null || !children.Remove(child)) return false;
            // Detach must run before parent is cleared: the child's Surface lookup walks through
            // parent, and without it the surface would keep the child's animation claim.
            if (Surface != null) child.Detach();
            child.parent = null;
            InvalidateMeasure();
            return true;
        }

        protected void ClearChildren()
        {
            // Works on a snapshot because RemoveChild changes the list during the loop.
            foreach (var c in children.ToArray())
                RemoveChild(c);
        }

        /// <summary>Optional payload.</summary>
        public object Tag { get; set; }
        /// <summary>Fixed width (NaN = size to content).</summary>
        public float Width
        {
            get => width;
            // Requests layout on every set, even when the value is unchanged.
            set { width = value; InvalidateMeasure(); }
        }
        public float Height
        {
            get => height;
            set { height = value; InvalidateMeasure(); }
        }
        public SkThickness Margin
        {
            get => margin;
            set { margin = value; InvalidateMeasure(); }
        }
        public bool HitTestVisible { get; set; } = true;

        public SizeF DesiredSize { get; private set; }
        public RectangleF Bounds { get; private set; }
        public float ActualWidth => Bounds.Width;
        public float ActualHeight => Bounds.Height;

        /// <summary>Phase 1 measure; returns the desired size including margin.</summary>
        public SizeF Measure(SizeF available)
        {
            // Hidden elements report zero size and skip measuring their children, so they take no
            // space.
            if (!visible)
                return DesiredSize = SizeF.Empty;
            // Space offered to the content is the available size minus margin, floored at 0,
            // unless a fixed size replaces it. Example: available width 100 with 10 on each side
            // gives 80.
            var avail = new SizeF(
                float.IsNaN(width) ? Math.Max(0, available.Width - margin.Horizontal) : width,
                float.IsNaN(height) ? Math.Max(0, available.Height - margin.Vertical) : height);
            var desired = MeasureOverride(avail);
            // A fixed size overrides whatever the content asked for.
            if (!float.IsNaN(width))
                desired.Width = width;
            if (!float.IsNaN(height))
                desired.Height = height;
            // Example: content 80x30 with a margin of 10 on every side gives a desired size of
            // 100x50.
            return DesiredSize = new SizeF(
                desired.Width + margin.Horizontal,
                desired.Height + margin.Vertical);
        }

        /// <summary>Phase 2 arrange into the slot rect.</summary>
        public void Arrange(RectangleF slot)
        {
            // Hidden elements keep their previous Bounds.
            if (!visible)
                return;
            // Example: slot (0,0,200,100) with margin 5 gives (5,5,190,90); with Width 50 it
            // becomes (5,5,50,90). A fixed size can shrink the rectangle but never grow it past
            // the slot, and the element stays at the slot's top-left.
            var candidate = margin.Deflate(slot);
            if (!float.IsNaN(width))
                candidate.Width = Math.Min(candidate.Width, width);
            if (!float.IsNaN(height))
                candidate.Height = Math.Min(candidate.Height, height);
            // Compared before Bounds is replaced; a change of position alone does not raise
            // OnSizeChanged.
            bool resized = candidate.Size != Bounds.Size;
            Bounds = candidate;
            // Children are arranged with the new Bounds already set, and OnSizeChanged runs after
            // that.
            ArrangeOverride(candidate.Size);
            if (resized)
                OnSizeChanged();
        }

        /// <summary>Override to consume less and report measured content.</summary>
        protected virtual SizeF MeasureOverride(SizeF available)
        {
            // By default children overlap, so the content size is the largest child width and
            // height.
            float w = 0, h = 0;
            foreach (var child in children)
            {
                var d = child.Measure(available);
                w = Math.Max(w, d.Width);
                h = Math.Max(h, d.Height);
            }
            return new SizeF(w, h);
        }

        /// <summary>Positions the children; coordinates are local to this element.</summary>
        protected virtual void ArrangeOverride(SizeF size)
        {
            // Each child gets the full local area starting at (0,0).
            foreach (var child in children)
                child.Arrange(new RectangleF(PointF.Empty, size));
        }

        protected virtual void OnSizeChanged()
        {
        }

        /// <summary>
        /// With no surface these calls do nothing; changes made before hosting are only stored.
        /// </summary>
        public void InvalidateMeasure() => Surface?.RequestLayout();
        public void InvalidateVisual() => Surface?.RequestRender();

        // ---------------------------------------------------------------
        // visibility / hover / cursor / tooltip
        // ---------------------------------------------------------------

        private bool visible = true;
        public bool Visible
        {
            get => visible;
            set
            {
                // An unchanged value skips the layout request.
                if (visible == value) return;
                visible = value;
                InvalidateMeasure();
            }
        }

        /// <summary>True when the element and all ancestors are visible and
        /// the tree is attached to a surface.</summary>
        public bool IsShown
        {
            get
            {
                // Any hidden ancestor hides this element; at the root, the answer depends on
                // whether a surface is set.
                for (SkElement n = this; n != null; n = n.parent)
                {
                    if (!n.visible) return false;
                    if (n.parent == null) return n.hostSurface != null;
                }
                return false;
            }
        }

        private bool enabled = true;
        public bool Enabled
        {
            get => enabled;
            set
            {
                if (enabled == value) return;
                enabled = value;
                // Enabled only changes looks, so it repaints without a new layout.
                InvalidateVisual();
            }
        }
        /// <summary>
        /// Checks every ancestor, so disabling one element disables its whole subtree.
        /// </summary>
        public bool IsEnabled => enabled && (parent?.IsEnabled ?? true);

        /// <summary>Cursor shown over this element.</summary>
        public Cursor Cursor
        {
            get => cursor;
            set
            {
                if (cursor == value) return;
                cursor = value;
                // The surface refreshes the pointer at once, so the new cursor shows without
                // waiting for the pointer to move.
                Surface?.UpdateCursor();
            }
        }

        public UiText ToolTip { get; set; }

        /// <summary>Clip children to this element's bounds.</summary>
        public bool ClipToBounds { get; set; }

        /// <summary>
        /// Hover and press state is kept by the surface, not by the element; unhosted elements
        /// report false.
        /// </summary>
        public bool IsHovered => Surface?.IsHovered(this) ?? false;
        public bool IsPressed => Surface?.IsPressed(this) ?? false;

        protected SkTheme Theme => SkTheme.Current;

        protected static SizeF MeasureText(string text, SkFont font, float maxWidth = 0)
            => SkText.Measure(text, font, maxWidth);

        // ---------------------------------------------------------------
        // drawing
        // ---------------------------------------------------------------

        protected virtual void Draw(SkCanvas canvas)
        {
        }

        internal void Render(SkCanvas canvas)
        {
            // An element that is hidden or has zero width or height is skipped together with all
            // its children.
            if (!visible || Bounds.Width <= 0 || Bounds.Height <= 0)
                return;
            // Translating by Bounds makes Draw and the children work in local coordinates; the
            // PopTransform below must pair with this push.
            canvas.PushTranslate(Bounds.X, Bounds.Y);
            Draw(canvas);
            if (children.Count > 0)
            {
                // The clip is pushed after Draw, so it limits only the children and not this
                // element's own drawing.
                if (ClipToBounds)
                    canvas.PushClip(new RectangleF(PointF.Empty, Bounds.Size));
                foreach (var child in children)
                    child.Render(canvas);
                if (ClipToBounds)
                    canvas.PopClip();
            }
            canvas.PopTransform();
        }

        /// <summary>Offset of this element's origin within the surface.</summary>
        public PointF SurfaceOffset
        {
            get
            {
                float x = 0, y = 0;
                // Adds the Bounds offset of this element and each ancestor, including the root.
                // Example: root at (0,0), child at (10,5), grandchild at (3,4) gives (13,9).
                for (SkElement n = this; n != null; n = n.parent)
                {
                    x += n.Bounds.X;
                    y += n.Bounds.Y;
                }
                return new PointF(x, y);
            }
        }

        /// <summary>Bounds in screen pixels (for anchoring dropdowns).</summary>
        public Rectangle ScreenBounds
        {
            get
            {
                var surface = Surface;
                // Returns an empty rectangle when the tree is not hosted.
                if (surface == null) return Rectangle.Empty;
                var origin = SurfaceOffset;
                return surface.ToScreen(new RectangleF(origin, Bounds.Size));
            }
        }

        public Form FindForm() => Surface?.FindForm();

        // ---------------------------------------------------------------
        // events
        // ---------------------------------------------------------------

        public event EventHandler Click;
        public event EventHandler<SkPointerEventArgs> PointerDown;
        public event EventHandler<SkPointerEventArgs> PointerUp;
        public event EventHandler<SkPointerEventArgs> PointerMove;
        public event EventHandler<SkPointerEventArgs> PointerWheel;
        public event EventHandler PointerEnter;
        public event EventHandler PointerLeave;

        protected virtual void OnClick() => Click?.Invoke(this, EventArgs.Empty);
        protected virtual void OnPointerDown(SkPointerEventArgs e) => PointerDown?.Invoke(this, e);
        protected virtual void OnPointerUp(SkPointerEventArgs e) => PointerUp?.Invoke(this, e);
        protected virtual void OnPointerMove(SkPointerEventArgs e) => PointerMove?.Invoke(this, e);
        protected virtual void OnPointerWheel(SkPointerEventArgs e) => PointerWheel?.Invoke(this, e);
        protected virtual void OnPointerEnter() => PointerEnter?.Invoke(this, EventArgs.Empty);
        protected virtual void OnPointerLeave() => PointerLeave?.Invoke(this, EventArgs.Empty);
        protected virtual void OnCaptureLost()
        {
        }

        /// <summary>
        /// Internal entry points that let the surface call the protected virtual handlers from
        /// outside the class.
        /// </summary>
        internal void RaiseClick() => OnClick();
        internal void RaisePointerDown(SkPointerEventArgs e) => OnPointerDown(e);
        internal void RaisePointerUp(SkPointerEventArgs e) => OnPointerUp(e);
        internal void RaisePointerMove(SkPointerEventArgs e) => OnPointerMove(e);
        internal void RaisePointerWheel(SkPointerEventArgs e) => OnPointerWheel(e);
        internal void RaisePointerEnter() => OnPointerEnter();
        internal void RaisePointerLeave() => OnPointerLeave();
        internal void RaiseCaptureLost() => OnCaptureLost();

        /// <summary>Deepest visible element containing the point (parent space).</summary>
        internal SkElement HitTest(PointF p)
        {
            // A hidden element, or one that does not take hits, blocks hits on its whole subtree,
            // children included.
            if (!visible || !HitTestVisible)
                return null;
            // p is measured from this element's top-left, and the right and bottom edges are
            // excluded: with width 100, x = 100 misses.
            if (p.X < 0 || p.Y < 0 || p.X >= Bounds.Width || p.Y >= Bounds.Height)
                return null;
            // Walks children in reverse so the child drawn last is hit first, converting p into
            // each child's space by subtracting the child's offset.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                var child = children[i];
                var hit = child.HitTest(new PointF(
                    p.X - child.Bounds.X, p.Y - child.Bounds.Y));
                if (hit != null)
                    return hit;
            }
            // When no child takes the point, this element is the hit.
            return this;
        }

        protected virtual void OnSkinChanged()
        {
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetached()
        {
        }

        internal void NotifySkinChanged()
        {
            // The element updates itself before its children; the loop works on a snapshot in case
            // a handler changes the child list.
            OnSkinChanged();
            foreach (var child in children.ToArray())
                child.NotifySkinChanged();
        }

        /// <summary>
        /// Registers this element for animation with its surface while
        /// attached.
        /// </summary>
        /// <param name="on">Start (true) or stop (false).</param>
        /// <param name="smooth">True requests the smooth animation driver.</param>
        protected void SetAnimating(bool on, bool smooth = false)
        {
            // Repeating the same request is ignored, so the surface is not told twice.
            if (animating == on && smoothAnimation == smooth)
                return;
            animating = on;
            // The smooth flag is kept only while animating, so turning animation off also clears
            // it.
            smoothAnimation = on && smooth;
            // With no surface the request is only stored; Attach passes it on when the tree
            // becomes hosted.
            Surface?.SetAnimating(this, on, smoothAnimation);
        }

        internal void Attach()
        {
            // Already attached nodes skip their own hook but still recurse, so children added
            // since then get attached.
            if (!attached)
            {
                attached = true;
                OnAttached();
                // Sends a request that was stored while unhosted.
                if (animating)
                    Surface?.SetAnimating(this, true, smoothAnimation);
            }
            foreach (var child in children.ToArray())
                child.Attach();
        }

        internal void Detach()
        {
            // Children detach first, so teardown runs bottom-up, the reverse of Attach.
            foreach (var child in children.ToArray())
                child.Detach();
            if (!attached)
                return;
            attached = false;
            // Release the animation claim so the surface stops animating this element.
            if (animating)
                Surface?.SetAnimating(this, false, false);
            // The hook runs after the animation claim is released.
            OnDetached();
        }
    }
}
