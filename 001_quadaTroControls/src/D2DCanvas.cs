/*
 * Implements the abstract drawing canvas on a Direct2D device context, with DirectWrite for text,
 * and caches GPU-side resources across frames. BeginFrame must be called at the start of each
 * frame: it sets the DPI scale, resets the transform and clip stacks, and every 120 frames
 * releases textures whose source images have been collected. Fills resolve an SkBrush into one
 * shared solid brush or a temporary gradient brush. Images and video frames are uploaded once into
 * holders that are tracked both weakly per source and in lists, so Dispose and pruning can release
 * them. Text formats and measurements live in static caches that every canvas instance shares,
 * guarded by locks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using Vortice;
using Vortice.Direct2D1;
using Vortice.DirectWrite;
using Vortice.DXGI;
using Vortice.Mathematics;
using Color = System.Drawing.Color;
using RectangleF = System.Drawing.RectangleF;
using Rectangle = System.Drawing.Rectangle;
using PointF = System.Drawing.PointF;
using SizeF = System.Drawing.SizeF;
using Size = System.Drawing.Size;
using FontStyle = Vortice.DirectWrite.FontStyle;

namespace quadaTro.Controls
{
    /// <summary>
    /// Direct2D + DirectWrite implementation of <see cref="SkCanvas"/>, used for both window and
    /// off-screen surfaces.
    /// </summary>
    public sealed class D2DCanvas : SkCanvas, IDisposable
    {
        /// <summary>
        /// Static and shared by all canvases under lock(formats); one entry per distinct family,
        /// size, weight, stretch, alignment flags, wrap and ellipsis combination, never evicted or
        /// disposed.
        /// </summary>
        private static readonly Dictionary<(string family, float px, bool bold, SkStretch stretch, int flags, bool wrap, bool ellipsis), IDWriteTextFormat> formats = new Dictionary<(string, float, bool, SkStretch, int, bool, bool), IDWriteTextFormat>();
        private readonly ID2D1DeviceContext ctx;
        private readonly ID2D1SolidColorBrush solid;
        /// <summary>
        /// Per-canvas gradient stop collections keyed by their positions and ARGB values, created
        /// on this ctx and released in Dispose.
        /// </summary>
        private readonly Dictionary<string, ID2D1GradientStopCollection> stopCache = new Dictionary<string, ID2D1GradientStopCollection>();
        /// <summary>
        /// Weak per-image lookup so each gdi+ Bitmap is uploaded once; liveBitmaps holds the same
        /// holders so Dispose and PruneBitmaps can reach their textures.
        /// </summary>
        private readonly ConditionalWeakTable<Bitmap, BitmapHolder> bitmaps = new ConditionalWeakTable<Bitmap, BitmapHolder>();
        private readonly List<BitmapHolder> liveBitmaps = new List<BitmapHolder>();
        private readonly ConditionalWeakTable<SkFrameBuffer, FrameHolder> frames = new ConditionalWeakTable<SkFrameBuffer, FrameHolder>();
        private readonly List<FrameHolder> liveFrames = new List<FrameHolder>();
        private int framesSincePrune;
        /// <summary>
        /// Static measurement cache shared across threads under lock(measures) and cleared
        /// wholesale once it holds more than 20000 entries.
        /// </summary>
        private static readonly Dictionary<(string text, SkFont font, float w), SizeF> measures = new Dictionary<(string, SkFont, float), SizeF>();
        /// <summary>
        /// TickCount of the last frame-upload warning; 0 means none has been logged yet.
        /// </summary>
        private static int lastFrameErrorLog;
        // Clip/transform stacks record WHICH kind of push happened (true = geometric layer,
        // false = axis-aligned rect) so PopClip always matches the right D2D-level pop.
        private readonly Stack<bool> clips = new Stack<bool>();
        private readonly Stack<Matrix3x2> transforms = new Stack<Matrix3x2>();

        /// <summary>
        /// The context is used but not disposed by this class; Dispose releases only the brushes
        /// and bitmaps created here.
        /// </summary>
        internal D2DCanvas(ID2D1DeviceContext context, bool offscreen = false)
        {
            ctx = context;
            Offscreen = offscreen;
            ctx.AntialiasMode = AntialiasMode.PerPrimitive;
            // Offscreen surfaces render text with grayscale antialiasing, and window surfaces use
            // ClearType.
            ctx.TextAntialiasMode = offscreen ? TextAntialiasMode.Grayscale : TextAntialiasMode.ClearType;
            // One reusable solid brush that every solid fill, stroke, line and text call recolors
            // just before drawing.
            solid = ctx.CreateSolidColorBrush(new Color4(0, 0, 0, 1));
        }

        internal ID2D1DeviceContext Context { get { return ctx; } }

        internal void BeginFrame(float scale)
        {
            Scale = scale;
            // Drawing coordinates are in DIPs; for example, scale 1.5 gives 144 DPI, so a 10-DIP
            // rectangle covers 15 device pixels.
            ctx.SetDpi(96 * scale, 96 * scale);
            ctx.Transform = Matrix3x2.Identity;
            // Transforms and layer clips from an aborted frame (exception between push/pop
            // pairs) must not leak into the next one.
            transforms.Clear();
            clips.Clear();
            // Pruning runs on every 120th BeginFrame call, not on every frame.
            if (++framesSincePrune >= 120) PruneBitmaps();
        }

        // Release bitmaps whose source gdi+ Bitmap has been collected instead of growing
        // forever for the life of the GUI session.
        private void PruneBitmaps()
        {
            framesSincePrune = 0;
            lock (liveBitmaps)
                liveBitmaps.RemoveAll(h => {
                    if (h.Source != null && !h.Source.TryGetTarget(out _)) {
                        h.Bitmap?.Dispose();
                        h.Bitmap = null;
                        return true;
                    }
                    return false;
                });
            lock (liveFrames)
                liveFrames.RemoveAll(h => {
                    if (!h.Source.TryGetTarget(out _)) {
                        h.Bitmap?.Dispose();
                        h.Bitmap = null;
                        return true;
                    }
                    return false;
                });
        }

        /// <summary>
        /// Maps 0–255 channels to 0–1 floats, e.g. alpha 128 becomes about 0.502.
        /// </summary>
        private static Color4 C(Color c)
        {
            return new Color4(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f);
        }

        private static RawRectF R(RectangleF r)
        {
            return new RawRectF(r.Left, r.Top, r.Right, r.Bottom);
        }

        private ID2D1GradientStopCollection Stops(SkStop[] stops)
        {
            // The key uses rounded positions and ARGB, e.g. a stop at 0.5 in opaque black gives
            // "0.5:-16777216", so equal stop arrays share one collection.
            string key = string.Join(";", Array.ConvertAll(stops, s => s.At.ToString("0.####") + ":" + s.Color.ToArgb().ToString()));
            if (!stopCache.TryGetValue(key, out var col)) {
                var gstops = Array.ConvertAll(stops, s => {
                    var c = C(s.Color);
                    return new GradientStop(s.At, ref c);
                });
                col = ctx.CreateGradientStopCollection(gstops, ExtendMode.Clamp);
                stopCache[key] = col;
            }
            return col;
        }

        // Returns a brush to fill with; caller must NOT dispose solid brushes from the cache.
        private ID2D1Brush Brush(SkBrush b, out bool dispose)
        {
            switch (b.Type) {
                case SkBrush.Kind.Solid:
                    solid.Color = C(b.Color);
                    dispose = false;
                    return solid;
                case SkBrush.Kind.Linear: {
                    dispose = true;
                    var p = new LinearGradientBrushProperties(new Vector2(b.Start.X, b.Start.Y), new Vector2(b.End.X, b.End.Y));
                    return ctx.CreateLinearGradientBrush(p, Stops(b.Stops));
                }
                default: {
                    dispose = true;
                    var p = new RadialGradientBrushProperties(new Vector2(b.Center.X, b.Center.Y), new Vector2(b.Origin.X, b.Origin.Y), b.RadiusX, b.RadiusY);
                    return ctx.CreateRadialGradientBrush(p, Stops(b.Stops));
                }
            }
        }

        public override void FillRoundRect(RectangleF r, float radius, SkBrush brush)
        {
            if (r.Width <= 0 || r.Height <= 0) return;
            var br = Brush(brush, out bool d);
            // The radius is capped at half the shorter side, e.g. a 40x10 rect with radius 8 uses
            // 5; a radius of 0.3 or less falls back to a plain rectangle.
            float rad = Math.Min(radius, Math.Min(r.Width, r.Height) / 2f);
            if (rad <= 0.3f) {
                ctx.FillRectangle(R(r), br);
            }
            else {
                ctx.FillRoundedRectangle(new RoundedRectangle(r, rad, rad), br);
            }
            if (d) br.Dispose();
        }

        public override void StrokeRoundRect(RectangleF r, float radius, Color color, float width)
        {
            solid.Color = C(color);
            // Uses the same radius clamp as FillRoundRect, but skips its empty-size check and its
            // square-corner fallback.
            float rad = Math.Min(radius, Math.Min(r.Width, r.Height) / 2f);
            ctx.DrawRoundedRectangle(new RoundedRectangle(r, rad, rad), solid, width);
        }

        public override void FillRect(RectangleF r, SkBrush brush)
        {
            if (r.Width <= 0 || r.Height <= 0) return;
            var br = Brush(brush, out bool d);
            ctx.FillRectangle(R(r), br);
            if (d) br.Dispose();
        }

        public override void FillEllipse(RectangleF r, SkBrush brush)
        {
            var br = Brush(brush, out bool d);
            var c = new Vector2(r.X + r.Width / 2f, r.Y + r.Height / 2f);
            ctx.FillEllipse(new Ellipse(c, r.Width / 2f, r.Height / 2f), br);
            if (d) br.Dispose();
        }

        public override void DrawLine(PointF a, PointF b, Color color, float width)
        {
            solid.Color = C(color);
            ctx.DrawLine(new Vector2(a.X, a.Y), new Vector2(b.X, b.Y), solid, width);
        }

        internal static IDWriteTextFormat Format(SkFont font, SkTextStyle style)
        {
            float px = font.Px;
            // Encodes alignment into the cache key: 1 = center, 2 = right, 0 = left, plus 0 = top,
            // 8 = bottom, 4 = middle; centered text that is vertically middled gives 1|4 = 5.
            int flags = (style.HCenter ? 1 : style.Right ? 2 : 0) | (style.Top ? 0 : style.Bottom ? 8 : 4);
            // Condensed widths are used only when the font allows condensing.
            SkStretch stretch = font.CanCondense ? font.Stretch : SkStretch.Normal;
            var key = (font.Family, px, font.Bold, stretch, flags, style.Wrap, style.Ellipsis);
            lock (formats) {
                // The lock is held across creation so two threads cannot build duplicate formats
                // for the same key.
                if (formats.TryGetValue(key, out var f)) return f;
                var dw = SkGpu.DWrite;
                // Falls back to Segoe UI when the family cannot be created.
                var stretchValue = stretch == SkStretch.Condensed ? FontStretch.Condensed
                                 : stretch == SkStretch.SemiCondensed ? FontStretch.SemiCondensed
                                 : FontStretch.Normal;
                try {
                    f = dw.CreateTextFormat(font.Family, font.Bold ? FontWeight.Bold : FontWeight.Normal, FontStyle.Normal, stretchValue, px);
                }
                catch {
                    // Reached when creating the requested family throws; this fallback keeps the
                    // weight and size but drops the requested stretch.
                    f = dw.CreateTextFormat("Segoe UI", font.Bold ? FontWeight.Bold : FontWeight.Normal, FontStyle.Normal, FontStretch.Normal, px);
                }
                f.TextAlignment = style.HCenter ? TextAlignment.Center : style.Right ? TextAlignment.Trailing : TextAlignment.Leading;
                f.ParagraphAlignment = style.Top ? ParagraphAlignment.Near : style.Bottom ? ParagraphAlignment.Far : ParagraphAlignment.Center;
                f.WordWrapping = style.Wrap ? WordWrapping.Wrap : WordWrapping.NoWrap;
                if (style.Ellipsis) {
                    // The trimming sign is released after SetTrimming, which is given it while it
                    // is still alive.
                    using (var sign = dw.CreateEllipsisTrimmingSign(f)) {
                        f.SetTrimming(new Trimming { Granularity = TrimmingGranularity.Character }, sign);
                    }
                }
                formats[key] = f;
                return f;
            }
        }

        protected override void DrawTextCore(string text, SkFont font, Color color, RectangleF r, SkTextStyle style)
        {
            if (string.IsNullOrEmpty(text) || r.Width <= 0 || r.Height <= 0) return;
            solid.Color = C(color);
            // Clip keeps glyphs inside r, and EnableColorFont lets color glyphs such as emoji
            // render in color.
            ctx.DrawText(text, Format(font, style), r, solid, DrawTextOptions.Clip | DrawTextOptions.EnableColorFont);
        }

        /// <summary>Measured width/height of the text; wraps at maxWidth when maxWidth&gt;0.</summary>
        public static SizeF Measure(string text, SkFont font, float maxWidth = 0f)
        {
            if (string.IsNullOrEmpty(text)) return SizeF.Empty;
            var key = (text, font, maxWidth);
            lock (measures) {
                if (measures.TryGetValue(key, out var cached)) return cached;
                if (measures.Count > 20000) measures.Clear();
                // Measurement always uses top-left alignment with no ellipsis, and wraps only when
                // maxWidth is positive.
                var f = Format(font, new SkTextStyle(System.Drawing.ContentAlignment.TopLeft, maxWidth > 0, false));
                SizeF size;
                // A width of 100000 stands in for unbounded, so with maxWidth 0 the text lays out
                // on a single line.
                using (var layout = SkGpu.DWrite.CreateTextLayout(text, f, maxWidth > 0 ? maxWidth : 100000f, 100000f)) {
                    var m = layout.Metrics;
                    // Trailing spaces count toward width, and both sides round up, e.g. 37.2 x
                    // 15.6 becomes 38 x 16.
                    size = new SizeF((float)Math.Ceiling(m.WidthIncludingTrailingWhitespace), (float)Math.Ceiling(m.Height));
                }
                measures[key] = size;
                return size;
            }
        }

        public override void DrawBitmap(Bitmap bitmap, RectangleF dest, float opacity = 1f)
        {
            if (bitmap == null || dest.Width <= 0 || dest.Height <= 0) return;
            // Upload runs only on the first draw of each Bitmap; a failed upload stores a holder
            // with a null texture, so later draws return here without retrying.
            var holder = bitmaps.GetValue(bitmap, b => Upload(b));
            if (holder.Bitmap == null) return;
            // Downscaling (dest narrower than 75% of the source) uses high-quality cubic
            // interpolation; other draws stay Linear.
            var tr = ctx.Transform;
            // M11 scales dest into device space for the comparison; for example, a 400-px-wide
            // image drawn 200 wide at M11 = 1 gives 200 < 300, so cubic is used.
            if (dest.Width * tr.M11 < bitmap.Width * 0.75f)
                ctx.DrawBitmap(holder.Bitmap, R(dest), opacity, InterpolationMode.HighQualityCubic, null, null);
            else
                ctx.DrawBitmap(holder.Bitmap, R(dest), opacity, BitmapInterpolationMode.Linear, null);
        }

        public override void DrawFrame(SkFrameBuffer frame, RectangleF source, RectangleF dest, bool smooth = true)
        {
            if (frame == null || dest.Width <= 0 || dest.Height <= 0) return;
            // The holder is created once per frame buffer and registered in liveFrames so pruning
            // and Dispose can release its texture.
            var holder = frames.GetValue(frame, f => {
                var h = new FrameHolder { Source = new WeakReference<SkFrameBuffer>(f) };
                lock (liveFrames) liveFrames.Add(h);
                return h;
            });
            // WithPixels exposes the current pixel buffer; holder.Bitmap is read right after this
            // call returns.
            frame.WithPixels((pixels, stride, w, h, version) => {
                try {
                    // A size change or a missing texture recreates it from the pixels; with the
                    // same size, only a changed version triggers a copy, and an unchanged frame
                    // costs no upload.
                    if (holder.Bitmap == null || holder.Width != w || holder.Height != h) {
                        holder.Bitmap?.Dispose();
                        var props = new BitmapProperties(new Vortice.DCommon.PixelFormat(Vortice.DXGI.Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied), 96f, 96f);
                        holder.Bitmap = ctx.CreateBitmap(new Size(w, h), pixels, stride, props);
                        holder.Width = w;
                        holder.Height = h;
                        holder.Version = version;
                    }
                    else if (holder.Version != version) {
                        holder.Bitmap.CopyFromMemory(pixels, stride);
                        holder.Version = version;
                    }
                }
                catch (Exception ex) {
                    holder.Bitmap?.Dispose();
                    holder.Bitmap = null;
                    // Throttled to once per minute: CreateBitmap on a bad driver fails every
                    // frame, which would flood the log.
                    var now = Environment.TickCount;
                    if (now - lastFrameErrorLog > 60000 || lastFrameErrorLog == 0) {
                        // 0 is stored as 1 so a TickCount of exactly 0 is not mistaken for never
                        // logged; int subtraction keeps the interval correct across TickCount
                        // wraparound.
                        lastFrameErrorLog = now == 0 ? 1 : now;
                        Serilog.Log.ForContext<D2DCanvas>().Warning(ex, "Frame upload failed ({W}x{H}) on {Adapter}", w, h, SkGpu.AdapterName);
                    }
                }
            });
            if (holder.Bitmap == null) return;
            // If GPU upload fails, leave the channel blank rather than crashing the renderer.
            // source is in device pixels; source.Width<=0 means whole frame.
            var src = source.Width > 0 && source.Height > 0
                ? RectangleF.Intersect(source, new RectangleF(0, 0, holder.Width, holder.Height))
                : new RectangleF(0, 0, holder.Width, holder.Height);
            if (src.Width <= 0 || src.Height <= 0) return;
            // Same path as images: a video frame drawn at <75% of its intrinsic width uses
            // high-quality cubic interpolation instead of Linear.
            var interp = !smooth ? InterpolationMode.NearestNeighbor
                       : dest.Width * ctx.Transform.M11 < src.Width * 0.75f ? InterpolationMode.HighQualityCubic
                       : InterpolationMode.Linear;
            ctx.DrawBitmap(holder.Bitmap, R(dest), 1f, interp, R(src), null);
        }

        // Upload a gdi+ bitmap to a D2D texture (premultiplied BGRA). Returns the holder even
        // when textures are unavailable so repeated draw attempts do not re-upload every frame.
        private BitmapHolder Upload(Bitmap source)
        {
            // The holder points at its source only weakly, so it never keeps the gdi+ Bitmap alive
            // for PruneBitmaps to check.
            var holder = new BitmapHolder { Source = new WeakReference<Bitmap>(source) };
            try {
                var bmp = source;
                Bitmap converted = null;
                if (bmp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppPArgb) {
                    // Convert other pixel formats to premultiplied 32bpp ARGB first.
                    converted = new Bitmap(bmp.Width, bmp.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                    // Drawing into a PArgb bitmap premultiplies alpha, matching the Premultiplied
                    // B8G8R8A8 layout that the texture expects.
                    using (var g = Graphics.FromImage(converted)) g.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                    bmp = converted;
                }
                var data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly,
                                        System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                try {
                    var props = new BitmapProperties(new Vortice.DCommon.PixelFormat(Vortice.DXGI.Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied), 96f, 96f);
                    // CreateBitmap copies from Scan0 while the bits are locked, so the bits can be
                    // unlocked and the converted copy disposed right after.
                    holder.Bitmap = ctx.CreateBitmap(new Size(bmp.Width, bmp.Height), data.Scan0, data.Stride, props);
                }
                finally {
                    bmp.UnlockBits(data);
                    converted?.Dispose();
                }
                // Only successful uploads are tracked; failed holders stay in the weak table
                // alone.
                lock (liveBitmaps) liveBitmaps.Add(holder);
            }
            catch (Exception) {
                holder.Bitmap = null; // don't fail the whole frame if GPU texture creation fails
            }
            return holder;
        }

        public override void PushClip(RectangleF r)
        {
            ctx.PushAxisAlignedClip(R(r), AntialiasMode.Aliased);
            // Each push records its kind, and PopClip must be called once per PushClip or
            // PushClipRound in reverse order.
            clips.Push(false);
        }

        /// <summary>True rounded crop via a layer with an antialiased geometric mask.</summary>
        public override void PushClipRound(RectangleF r, float radius)
        {
            float rad = Math.Min(radius, Math.Min(r.Width, r.Height) / 2f);
            var mask = SkGpu.D2DFactory.CreateRoundedRectangleGeometry(new RoundedRectangle(r, rad, rad));
            // Unbounded content bounds leave the rounded mask as the only limit on what the layer
            // shows.
            var lp = new LayerParameters1 {
                ContentBounds = new RawRectF(float.MinValue, float.MinValue, float.MaxValue, float.MaxValue),
                GeometricMask = mask,
                MaskAntialiasMode = AntialiasMode.PerPrimitive,
                MaskTransform = Matrix3x2.Identity,
                Opacity = 1f,
                LayerOptions = LayerOptions1.None,
            };
            // Passing null lets the device context manage the layer itself, so nothing here needs
            // to be released on pop.
            ctx.PushLayer(lp, null);
            mask.Dispose();
            clips.Push(true);
        }

        public override void PopClip()
        {
            // An extra PopClip with nothing pushed is ignored rather than unbalancing the context.
            if (clips.Count == 0) return;
            bool layer = clips.Pop();
            if (layer) ctx.PopLayer(); else ctx.PopAxisAlignedClip();
        }

        public override void PushTranslate(float dx, float dy)
        {
            transforms.Push(ctx.Transform);
            // The new translation is applied in the current local coordinate space.
            ctx.Transform = Matrix3x2.CreateTranslation(dx, dy) * ctx.Transform;
        }

        public override void PushRotate(float degrees, PointF center)
        {
            transforms.Push(ctx.Transform);
            float rad = (float)(degrees * Math.PI / 180.0);
            // Rotation is about center in the current local space; e.g. 90 degrees about (10,10)
            // maps the local point (20,10) to (10,20) before the outer transform.
            ctx.Transform = Matrix3x2.CreateRotation(rad, new Vector2(center.X, center.Y)) * ctx.Transform;
        }

        public override void PopTransform()
        {
            // Restores the exact matrix saved by the matching push; an extra pop is ignored.
            if (transforms.Count > 0) ctx.Transform = transforms.Pop();
        }

        public void Dispose()
        {
            // Static text formats and measurements are shared by other canvases, so only
            // per-instance resources are released here.
            foreach (var s in stopCache.Values) s.Dispose();
            stopCache.Clear();
            lock (liveBitmaps) {
                foreach (var h in liveBitmaps) {
                    h.Bitmap?.Dispose();
                    h.Bitmap = null;
                }
                liveBitmaps.Clear();
            }
            lock (liveFrames) {
                foreach (var h in liveFrames) {
                    h.Bitmap?.Dispose();
                    h.Bitmap = null;
                }
                liveFrames.Clear();
            }
            solid.Dispose();
        }

        private sealed class BitmapHolder
        {
            public ID2D1Bitmap Bitmap;
            public WeakReference<Bitmap> Source;
        }

        private sealed class FrameHolder
        {
            public ID2D1Bitmap Bitmap;
            public int Width, Height;
            /// <summary>
            /// -1 is below any real version, so a freshly created holder never looks up to date.
            /// </summary>
            public long Version = -1;
            public WeakReference<SkFrameBuffer> Source;
        }
    }
}
