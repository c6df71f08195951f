/*
 * Shows frames from an SkFrameSource scaled into the element and maps pointer input back onto the
 * frame's pixels. Encoded bytes go in through Push; when the source raises Decoded, OnDecoded
 * schedules a repaint and raises FrameArrived. Draw picks the cropped source rectangle and the
 * on-screen rectangle, paints, and keeps both in lastSrc and lastDest. The pointer handlers map
 * positions through those stored rectangles, so hit mapping follows the last paint rather than the
 * current Fit or Crop. The Decoded subscription exists only between OnAttached and OnDetached, and
 * changing Source moves it to the new source.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace quadaTro.Controls
    {
    // View for externally supplied pixel buffers. The view repaints when a decoded frame arrives.
    // Hit coordinates are reported in source pixels.
    public sealed class SkFrameView : SkElement
        {
        SkFrameSource source = new SkFrameSource();
        SkFrameFit fit;
        /// <summary>
        /// lastSrc and lastDest are the rectangles the most recent Draw used. Draw sets them to
        /// Empty when it shows no picture, which makes ToSource reject every pointer position.
        /// </summary>
        RectangleF crop, lastDest, lastSrc;
        Color background = Color.Black;
        UiText placeholder;
        bool pointerDown, attached;
        /// <summary>
        /// Buffer version of the last frame reported through FramePainted, so repaints of the same
        /// frame do not report latency again.
        /// </summary>
        long paintedVersion;

        public SkFrameView () { ClipToBounds = true; }

        public bool Interactive { get; set; } = true;

        public SkFrameSource Source
            {
            get { return source; }
            set
                {
                // Null is replaced by a fresh source, so source is never null and the frame
                // properties can dereference it.
                value = value ?? new SkFrameSource();
                if ( value == source )
                    return;
                // The handler moves only while attached, so a detached view holds no subscription
                // on the old or the new source.
                if ( attached )
                    source.Decoded -= OnDecoded;
                source = value;
                if ( attached )
                    source.Decoded += OnDecoded;
                InvalidateVisual();
                }
            }

        public SkFrameFit Fit
            {
            get { return fit; }
            set { if ( fit != value ) { fit = value; InvalidateVisual(); } }
            }

        // Source pixels shown; empty means the whole buffer.
        public RectangleF Crop
            {
            get { return crop; }
            set { if ( crop != value ) { crop = value; InvalidateVisual(); } }
            }

        public UiText Placeholder
            {
            get { return placeholder; }
            set { placeholder = value; InvalidateVisual(); }
            }

        public Color Background
            {
            get { return background; }
            set { background = value; InvalidateVisual(); }
            }

        public bool HasFrame { get { return source.HasFrame; } }
        public int FrameWidth { get { return source.Buffer.Width; } }
        public int FrameHeight { get { return source.Buffer.Height; } }
        public float DecodedFps { get { return source.DecodedFps; } }
        public long DecodedTotal { get { return source.DecodedTotal; } }
        public long DroppedTotal { get { return source.DroppedTotal; } }

        public event EventHandler FrameArrived;
        public event Action<double> FramePainted;  // ms from decode to draw
        public event EventHandler<SkFramePointerEventArgs> FramePointer;
        public event EventHandler<SkFrameWheelEventArgs> FrameWheel;

        public void Push ( byte[] encoded ) { source.Push ( encoded ); }
        public void Clear () { source.Clear (); }

        public bool TryGetPixel ( int x, int y, out byte r, out byte g, out byte b )
            {
            return source.Buffer.TryGetPixel ( x, y, out r, out g, out b );
            }

        void OnDecoded ( object sender, EventArgs e )
            {
            // The repaint is queued before FrameArrived handlers run.
            InvalidateVisual ();
            var h = FrameArrived;
            if ( h != null )
                h ( this, EventArgs.Empty );
            }

        protected override void OnAttached ()
            {
            base.OnAttached ();
            // A second OnAttached without an OnDetached in between would otherwise add the handler
            // twice and double every repaint and FrameArrived.
            if ( attached )
                return;
            attached = true;
            source.Decoded += OnDecoded;
            }

        /// <summary>
        /// Returns the crop clipped to the buffer, or the whole buffer when the crop has no area.
        /// Example: a 640x480 buffer with crop (600,400,100,100) gives (600,400,40,80). A crop
        /// lying wholly outside gives Empty, which Draw treats like having no frame.
        /// </summary>
        RectangleF SourceRect ()
            {
            int w = source.Buffer.Width, h = source.Buffer.Height;
            if ( w <= 0 || h <= 0 )
                return RectangleF.Empty;
            var full = new RectangleF ( 0, 0, w, h );
            if ( crop.Width <= 0 || crop.Height <= 0 )
                return full;
            var c = RectangleF.Intersect ( crop, full );
            return c.Width > 0 && c.Height > 0 ? c : RectangleF.Empty;
            }

        RectangleF LayoutFrame ( SizeF src, float scale )
            {
            float w = Bounds.Width, h = Bounds.Height;
            // Default is fit-inside with letterboxing. Example: bounds 400x300 and source 640x360
            // give s = min(0.625, 0.833) = 0.625, so the result is (0, 37.5, 400, 225).
            switch ( fit )
                {
                case SkFrameFit.Stretch:
                    return new RectangleF ( 0, 0, w, h );
                case SkFrameFit.Native:
                    {
                    // Whole device pixels, centred; anything that does not fit is cut off.
                    float iw = src.Width / Math.Max ( 0.01f, scale ), ih = src.Height / Math.Max ( 0.01f, scale );
                    // Dividing by the device scale gives one device pixel per source pixel. The
                    // centring offset is rounded in device pixels before converting back. Example:
                    // scale 1.5, source 300 wide, bounds 250 wide gives iw = 200, and 37.5 device
                    // px rounds to 38, so x ≈ 25.33 logical.
                    float x = (float) Math.Round ( ( w - iw ) / 2f * scale ) / scale;
                    float y = (float) Math.Round ( ( h - ih ) / 2f * scale ) / scale;
                    return new RectangleF ( x, y, iw, ih );
                    }
                default:
                    {
                    float s = Math.Min ( w / src.Width, h / src.Height );
                    float rw = src.Width * s, rh = src.Height * s;
                    return new RectangleF ( ( w - rw ) / 2f, ( h - rh ) / 2f, rw, rh );
                    }
                }
            }

        protected override void Draw ( SkCanvas c )
            {
            var bounds = new RectangleF ( PointF.Empty, Bounds.Size );
            // The background fills the whole element on every paint, so letterbox bars and the
            // empty state both use it.
            c.FillRect ( bounds, background );

            RectangleF src = source.HasFrame ? SourceRect () : RectangleF.Empty;
            if ( src.Width <= 0 || src.Height <= 0 )
                {
                // Clearing both rectangles makes pointer input fall through while no picture is
                // shown.
                lastSrc = lastDest = RectangleF.Empty;
                string ph = placeholder.Resolve ();
                if ( !string.IsNullOrEmpty ( ph ) )
                    c.DrawText ( ph, SkFonts.Ui ( 9f ), Color.FromArgb ( 150, 255, 255, 255 ),
                        RectangleF.Inflate ( bounds, -8, -8 ),
                        new SkTextStyle ( ContentAlignment.MiddleCenter, true, true ) );
                return;
                }

            lastSrc = src;
            lastDest = LayoutFrame ( src.Size, c.Scale );
            // The last argument is false only in Native fit.
            c.DrawFrame ( source.Buffer, src, lastDest, fit != SkFrameFit.Native );

            long v = source.Buffer.Version;
            // Latency is the time from decode to this paint, reported once per buffer version.
            if ( v != paintedVersion )
                {
                paintedVersion = v;
                var h = FramePainted;
                if ( h != null )
                    h ( SkFrameSource.NowMs - source.LastDecodedAtMs );
                }
            }

        /// <summary>
        /// Linear map from lastDest to lastSrc. Example: with dest (0,37.5,400,225) and src
        /// (0,0,640,360), point (200,150) gives fx = 320 and fy = 180. With requireInside false,
        /// points off the picture are clamped to the nearest edge pixel, e.g. fx = -5 becomes
        /// src.Left.
        /// </summary>
        bool ToSource ( PointF p, bool requireInside, out int x, out int y )
            {
            x = y = 0;
            var dest = lastDest;
            var src = lastSrc;
            if ( dest.Width <= 0 || dest.Height <= 0 || src.Width <= 0 || src.Height <= 0 )
                return false;
            float fx = src.X + ( p.X - dest.X ) * src.Width / dest.Width;
            float fy = src.Y + ( p.Y - dest.Y ) * src.Height / dest.Height;
            if ( requireInside )
                {
                if ( fx < src.Left || fy < src.Top || fx >= src.Right || fy >= src.Bottom )
                    return false;
                }
            x = (int) Math.Max ( src.Left, Math.Min ( src.Right - 1, Math.Floor ( fx ) ) );
            y = (int) Math.Max ( src.Top, Math.Min ( src.Bottom - 1, Math.Floor ( fy ) ) );
            return true;
            }

        void Raise ( SkFramePointerKind kind, int x, int y )
            {
            var h = FramePointer;
            if ( h != null )
                h ( this, new SkFramePointerEventArgs ( kind, x, y ) );
            }

        protected override void OnPointerDown ( SkPointerEventArgs e )
            {
            base.OnPointerDown ( e );
            // A drag starts only with the left button and only when the press lands on the
            // picture.
            if ( !Interactive || e.Button != MouseButtons.Left )
                return;
            int x, y;
            if ( !ToSource ( e.Position, true, out x, out y ) )
                return;
            pointerDown = true;
            e.Handled = true;
            Raise ( SkFramePointerKind.Down, x, y );
            }

        protected override void OnPointerMove ( SkPointerEventArgs e )
            {
            base.OnPointerMove ( e );
            // Moves are reported only during a drag that began with a press on the picture.
            if ( !pointerDown )
                return;
            int x, y;
            // Keep reporting while dragging, clamped onto the buffer.
            if ( ToSource ( e.Position, false, out x, out y ) )
                Raise ( SkFramePointerKind.Move, x, y );
            }

        protected override void OnPointerWheel ( SkPointerEventArgs e )
            {
            base.OnPointerWheel ( e );
            // Returning before setting Handled leaves the wheel event unhandled when nobody
            // listens or the pointer is off the picture. One notch of 120 becomes -100, with the
            // sign inverted.
            if ( !Interactive || e.Delta == 0 || FrameWheel == null )
                return;
            int x, y;
            if ( !ToSource ( e.Position, true, out x, out y ) )
                return;
            e.Handled = true;
            var h = FrameWheel;
            if ( h != null )
                h ( this, new SkFrameWheelEventArgs ( x, y, -e.Delta * 100.0 / 120.0 ) );
            }

        protected override void OnPointerUp ( SkPointerEventArgs e )
            {
            base.OnPointerUp ( e );
            // A release off the picture still reports a clamped Up. Cancel is sent only when no
            // picture has been painted to map against.
            if ( !pointerDown || e.Button != MouseButtons.Left )
                return;
            pointerDown = false;
            int x, y;
            if ( ToSource ( e.Position, false, out x, out y ) )
                Raise ( SkFramePointerKind.Up, x, y );
            else
                Raise ( SkFramePointerKind.Cancel, 0, 0 );
            }

        protected override void OnCaptureLost ()
            {
            base.OnCaptureLost ();
            // Losing capture ends the drag with Cancel, so listeners are not left with a Down that
            // has no matching end.
            if ( !pointerDown )
                return;
            pointerDown = false;
            Raise ( SkFramePointerKind.Cancel, 0, 0 );
            }

        protected override void OnDetached ()
            {
            base.OnDetached ();
            if ( attached )
                {
                attached = false;
                source.Decoded -= OnDecoded;
                }
            // Detaching in mid-drag also sends Cancel.
            if ( pointerDown )
                {
                pointerDown = false;
                Raise ( SkFramePointerKind.Cancel, 0, 0 );
                }
            }
        }
    }
