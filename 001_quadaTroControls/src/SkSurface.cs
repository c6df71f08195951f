/*
 * Hosts a tree of SkElement objects under a private root element, lays it out in design units
 * (client pixels divided by the DPI scale) and draws it on each paint. Drawing goes through a
 * Direct2D swap chain bound to the window, or through GDI+ on the paint Graphics when Direct2D is
 * off or the GPU path throws. Render requests are coalesced through renderQueued and counted in
 * renderVersion, and layout runs lazily at the start of the next paint while layoutDirty is set.
 * Mouse input and the Remote* calls are converted to design coordinates, hit-tested and routed
 * with hover, press, capture, click and tooltip tracking. After each layout, child controls
 * registered through SkNativeHost are moved over their elements. The same tree can also be drawn
 * offscreen into a tightly packed 32-bit pixel buffer at any scale.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SharpGen.Runtime;
using Vortice.Direct2D1;
using Vortice.Direct3D;
using Vortice.Direct3D11;
using Vortice.DXGI;
using Vortice.DCommon;
using Vortice.Mathematics;
using ILogger = Serilog.ILogger;
using Log = Serilog.Log;

namespace quadaTro.Controls
{
    public sealed class SkSurface : Control
    {
        /// <summary>
        /// Timer period in milliseconds while any element animates; 100 ms gives about ten redraws
        /// per second.
        /// </summary>
        public const int AnimationInterval = 100;
        /// <summary>
        /// Period used instead while at least one animating element asked for fluid updates, about
        /// sixty redraws per second.
        /// </summary>
        public const int SmoothInterval = 16;
        /// <summary>
        /// Win32 MONITOR_DEFAULTTONEAREST, so MonitorFromWindow returns the closest monitor rather
        /// than null when the window is off every screen.
        /// </summary>
        private const uint MonitorDefaultToNearest = 2u;

        private static readonly ILogger log = Log.ForContext<SkSurface>();

        private readonly RootElement root;
        private IDXGISwapChain1 swapChain;
        private ID2D1DeviceContext context;
        private ID2D1Bitmap1 target;
        private D2DCanvas canvas;
        /// <summary>
        /// SkGpu.Generation at the time the swap chain was built; a mismatch makes EnsureGpu
        /// rebuild everything.
        /// </summary>
        private int generation;
        private SkGpu.GpuDevice gpuDevice;
        /// <summary>
        /// Monitor the swap chain was chosen for; IntPtr.Zero makes the next EnsureGpu pick an
        /// adapter again.
        /// </summary>
        private IntPtr gpuMonitor;
        private Form monitorWatchForm;
        private bool layingOut;
        /// <summary>
        /// Set between Invalidate and the next OnPaint, so many RequestRender calls in between
        /// cause only one paint.
        /// </summary>
        private bool renderQueued;
        private SkElement hover;
        private SkElement pressed;
        private SkElement captured;
        private string tipText;
        private bool minimizedSyncQueued;
        /// <summary>
        /// Reentrancy guard for OnPaint; a nested paint is turned into a deferred render request
        /// instead.
        /// </summary>
        private bool painting;
        /// <summary>
        /// The counters from here to frameMaxMs accumulate timings that CountFrame logs and resets
        /// every 120 frames.
        /// </summary>
        private int frames;
        private bool firstLogged;
        private double layoutMs;
        private double drawMs;
        private double presentMs;
        private double setupMs;
        private double frameMaxMs;
        /// <summary>
        /// Bumped by every layout or render request, even without a handle, and exposed as
        /// RenderVersion so callers can tell whether anything changed.
        /// </summary>
        private int renderVersion;
        /// <summary>
        /// Last client size seen while not minimized and non-zero, so layout keeps a real size
        /// while the window is minimized.
        /// </summary>
        private Size lastClientSize;
        /// <summary>
        /// Offscreen resources are kept between RenderOffscreen calls and rebuilt only when size,
        /// scale or GPU generation changes.
        /// </summary>
        private ID2D1DeviceContext offContext;
        private D2DCanvas offCanvas;
        private ID2D1Bitmap1 offTarget;
        private ID2D1Bitmap1 offCpu;
        private Size offSize;
        private float offScale;
        private int offGeneration;

        private readonly ToolTip tip = new ToolTip { ShowAlways = true };
        private readonly Timer tipTimer = new Timer { Interval = 500 };
        private readonly Timer animationTimer = new Timer { Interval = AnimationInterval };
        /// <summary>
        /// Elements that asked for animation; the timer runs only while this set is non-empty.
        /// </summary>
        private readonly HashSet<SkElement> animating = new HashSet<SkElement>();
        /// <summary>
        /// Subset of animating that wants the faster SmoothInterval.
        /// </summary>
        private readonly HashSet<SkElement> smooth = new HashSet<SkElement>();
        private readonly List<SkNativeHost> natives = new List<SkNativeHost>();
        /// <summary>
        /// Starts dirty so the first paint performs a full layout.
        /// </summary>
        private bool layoutDirty = true;

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint flags);

        public bool TakeFocusOnPointerDown { get; set; } = true;
        public bool Mirrored { get; set; } = true;

        public SkSurface()
        {
            // Opaque plus AllPaintingInWmPaint and the empty OnPaintBackground skip the background
            // erase, because every paint clears and covers the whole client area itself.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.Selectable
                     | ControlStyles.AllPaintingInWmPaint, true);
            // WinForms double buffering is enabled only for the GDI+ path; with Direct2D the frame
            // is presented through the swap chain instead.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, !SkGpu.UsesDirect2D);
            root = new RootElement();
            root.SetHost(this);
            tipTimer.Tick += delegate { ShowTip(); };
            // Each tick asks for one render if at least one animating element is shown; animating
            // elements that are hidden cause no redraws.
            animationTimer.Tick += delegate
            {
                foreach (var element in animating)
                {
                    if (element.IsShown)
                    {
                        RequestRender();
                        break;
                    }
                }
            };

            tip.OwnerDraw = true;
            // Sizes the owner-drawn tip: the text is measured in design units wrapped at 320,
            // padded by 10+10 horizontally and 6+6 vertically to match Draw, then scaled to
            // pixels; e.g. text 100×14 at scale 1.5 gives ceil(120×1.5)=180 by ceil(26×1.5)=39.
            tip.Popup += delegate(object s, PopupEventArgs e)
            {
                float dpi = Scale;
                var size = SkText.Measure(tipText ?? "", SkFonts.Ui(11f), 320f);
                e.ToolTipSize = new Size((int)Math.Ceiling((size.Width + 20f) * dpi),
                                         (int)Math.Ceiling((size.Height + 12f) * dpi));
            };
            // Converts the pixel bounds back to design units, so the 10/6 inset text rectangle
            // lines up with the padding added in Popup.
            tip.Draw += delegate(object s, DrawToolTipEventArgs e)
            {
                float dpi = Scale;
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                var canvas = new GdiCanvas(e.Graphics, dpi, false);
                var r = new RectangleF(0f, 0f, e.Bounds.Width / dpi, e.Bounds.Height / dpi);
                var theme = SkTheme.Current;
                canvas.FillRect(r, SkBrush.Vertical(r, theme.PanelTop, theme.PanelBottom));
                SkPaint.Screen(canvas, RectangleF.Inflate(r, -2f, -2f), 4f);
                canvas.DrawText(e.ToolTipText, SkFonts.Ui(11f), theme.Text,
                                new RectangleF(10f, 6f, r.Width - 20f, r.Height - 12f),
                                new SkTextStyle(ContentAlignment.TopLeft, true, true));
            };
            // These static events are unsubscribed in Dispose; while subscribed they keep this
            // control reachable.
            ThemeManager.Changed += OnSkinChanged;
            quadaTro.Core.I18n.Tr.LanguageChanged += OnSkinChanged;
            SkDpi.UiScaleChanged += OnUiScaleChanged;
        }

        public SkElement Content
        {
            // The content is the root's first child, or null when the root is empty.
            get => root.Children.Count > 0 ? root.Children[0] : null;
            set => root.Set(value);
        }

        public float Scale => SkDpi.Of(this);

        /// <summary>
        /// Turning an element on with fluid=false also drops it from smooth, and turning it off
        /// removes it from both sets; the interval and timer state are then recomputed from the set
        /// sizes.
        /// </summary>
        internal void SetAnimating(SkElement element, bool on, bool fluid = false)
        {
            if (on)
            {
                animating.Add(element);
                if (fluid) smooth.Add(element); else smooth.Remove(element);
            }
            else { animating.Remove(element); smooth.Remove(element); }
            animationTimer.Interval = smooth.Count > 0 ? SmoothInterval : AnimationInterval;
            animationTimer.Enabled = animating.Count > 0;
            RequestRender();
        }

        public static string BackendName
            => SkGpu.UsesDirect2D ? "Direct2D · " + SkGpu.AdapterName : "GDI+ (CPU)";

        /// <summary>
        /// Reuses the skin-change path, which re-notifies the tree and requests a layout.
        /// </summary>
        public void RefreshTexts()
        {
            OnSkinChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// While UpdateLayout is running only the flag is set, and its pass loop picks the change
        /// up; otherwise a render is queued so the next paint lays out.
        /// </summary>
        public void RequestLayout()
        {
            layoutDirty = true;
            renderVersion++;
            if (!layingOut) RequestRender();
        }

        /// <summary>
        /// renderVersion rises even when nothing can be drawn yet. When minimized, paints may not
        /// arrive, so layout and native positions are synced through a posted callback as well as
        /// the usual Invalidate.
        /// </summary>
        public void RequestRender()
        {
            renderVersion++;
            if (!IsHandleCreated || IsDisposed) return;
            if (IsMinimized)
            {
                QueueMinimizedSync();
            }
            if (renderQueued) return;
            renderQueued = true;
            Invalidate();
        }

        /// <summary>
        /// Only one callback is posted at a time; it checks again because the window may be
        /// restored or disposed before it runs.
        /// </summary>
        private void QueueMinimizedSync()
        {
            if (minimizedSyncQueued) return;
            minimizedSyncQueued = true;
            BeginInvoke((Action)delegate
            {
                minimizedSyncQueued = false;
                if (IsDisposed || !IsMinimized) return;
                UpdateLayout();
                SyncNatives();
            });
        }

        /// <summary>
        /// Measures and arranges the root in design units, e.g. a 1500×900 client at scale 1.5
        /// gives 1000×600. Elements may request layout again during the pass, so up to three passes
        /// run; after the third the flag is cleared anyway, so a tree that keeps invalidating
        /// cannot loop. A call made during layout returns at once.
        /// </summary>
        public void UpdateLayout()
        {
            if (!layoutDirty || layingOut) return;
            layingOut = true;
            try
            {
                float dpi = Scale;
                var surfaceSize = LayoutClientSize;
                var size = new SizeF(surfaceSize.Width / dpi, surfaceSize.Height / dpi);
                for (int pass = 0; pass < 3 && layoutDirty; pass++)
                {
                    layoutDirty = false;
                    root.Measure(size);
                    root.Arrange(new RectangleF(PointF.Empty, size));
                }
                layoutDirty = false;
            }
            finally { layingOut = false; }
        }

        /// <summary>
        /// The root is attached and display and monitor tracking starts only once a handle exists,
        /// then a first layout is requested.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            root.Attach();
            SkGpu.DisplaysChanged += OnDisplaysChanged;
            WatchMonitor();
            RequestLayout();
        }

        /// <summary>
        /// The swap chain is bound to this window handle, so GPU resources are released together
        /// with it.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            SkGpu.DisplaysChanged -= OnDisplaysChanged;
            if (monitorWatchForm != null)
            {
                monitorWatchForm.Move -= OnTopLevelMoved;
                monitorWatchForm.ResizeEnd -= OnTopLevelMoved;
                monitorWatchForm = null;
            }
            ReleaseGpu();
            base.OnHandleDestroyed(e);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (IsHandleCreated) WatchMonitor();
        }

        /// <summary>
        /// Follows the top-level form's Move and ResizeEnd so a move to another monitor triggers a
        /// render, and EnsureGpu can then rebuild on that monitor's adapter. The reference check
        /// keeps handlers from being added twice.
        /// </summary>
        private void WatchMonitor()
        {
            var form = FindForm();
            if (ReferenceEquals(form, monitorWatchForm)) return;
            if (monitorWatchForm != null)
            {
                monitorWatchForm.Move -= OnTopLevelMoved;
                monitorWatchForm.ResizeEnd -= OnTopLevelMoved;
            }
            monitorWatchForm = form;
            if (form != null)
            {
                form.Move += OnTopLevelMoved;
                form.ResizeEnd += OnTopLevelMoved;
            }
        }

        /// <summary>
        /// Renders only when a swap chain exists and the window now sits on a different monitor
        /// than the one it was built for.
        /// </summary>
        private void OnTopLevelMoved(object sender, EventArgs e)
        {
            if (swapChain != null && CurrentMonitor() != gpuMonitor) RequestRender();
        }

        /// <summary>
        /// BeginInvoke moves the work to the UI thread; it throws InvalidOperationException if the
        /// handle goes away between the check and the call, and that case is ignored. Clearing
        /// gpuMonitor forces the adapter to be chosen again.
        /// </summary>
        private void OnDisplaysChanged(object sender, EventArgs e)
        {
            if (!IsHandleCreated || IsDisposed) return;
            try
            {
                BeginInvoke((Action)delegate
                {
                    gpuMonitor = IntPtr.Zero;
                    RequestRender();
                });
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// IntPtr.Zero without a handle, which never equals a real monitor handle.
        /// </summary>
        private IntPtr CurrentMonitor()
            => IsHandleCreated ? MonitorFromWindow(Handle, MonitorDefaultToNearest) : IntPtr.Zero;

        /// <summary>
        /// Under DXGI, ResizeBuffers succeeds only after every back-buffer reference is released,
        /// so the target bitmap wrapping the buffer is detached and disposed first; RenderGpu
        /// recreates it. Zero sizes are skipped, and buffer count 0 with Format.Unknown keeps the
        /// existing count and format.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (!IsMinimized && ClientSize.Width > 0 && ClientSize.Height > 0)
            {
                lastClientSize = ClientSize;
            }
            if (swapChain != null && ClientSize.Width > 0 && ClientSize.Height > 0)
            {
                context.Target = null;
                target?.Dispose();
                target = null;
                try { swapChain.ResizeBuffers(0, ClientSize.Width, ClientSize.Height, Format.Unknown, 0); }
                catch (SharpGenException ex) { HandleDeviceError(ex.ResultCode); }
            }
            RequestLayout();
        }

        protected override void OnDpiChangedAfterParent(EventArgs e)
        {
            base.OnDpiChangedAfterParent(e);
            RequestLayout();
        }

        /// <summary>
        /// The event can come from another thread, so the handler is moved to the UI thread before
        /// the tree is touched.
        /// </summary>
        private void OnUiScaleChanged(object sender, EventArgs e)
        {
            if (IsDisposed || !IsHandleCreated) return;
            if (InvokeRequired)
            {
                BeginInvoke(() => OnSkinChanged(sender, e));
                return;
            }
            OnSkinChanged(sender, e);
        }

        private void OnSkinChanged(object sender, EventArgs e)
        {
            if (IsDisposed) return;
            root.NotifySkinChanged();
            RequestLayout();
        }

        /// <summary>
        /// Intentionally empty; the Opaque style plus this override means no erase happens before
        /// OnPaint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// renderQueued is cleared before drawing so requests made during the frame queue a new
        /// paint. The order is layout, then native sync, then draw, so native controls and pixels
        /// follow the same layout. GDI+ draws when Direct2D is off or RenderGpu returns false. Any
        /// failure other than OutOfMemoryException releases GPU resources and posts a retry.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (painting)
            {
                BeginInvoke(() => RequestRender());
                return;
            }
            painting = true;
            renderQueued = false;
            long start = Stamp();
            try
            {
                UpdateLayout();
                SyncNatives();
                layoutMs += Ms(start);
                if (!SkGpu.UsesDirect2D || !RenderGpu())
                {
                    long draw = Stamp();
                    e.Graphics.Clear(SkTheme.Current.AppBack);
                    root.Render(new GdiCanvas(e.Graphics, Scale, false));
                    drawMs += Ms(draw);
                }
                CountFrame(start);
            }
            catch (Exception error) when (!(error is OutOfMemoryException))
            {
                log.Error(error, "Render failed, rebuilding GPU resources");
                ReleaseGpu();
                BeginInvoke(() => RequestRender());
            }
            finally
            {
                painting = false;
            }
        }

        private static long Stamp() => System.Diagnostics.Stopwatch.GetTimestamp();

        /// <summary>
        /// Converts Stopwatch ticks since from into milliseconds.
        /// </summary>
        private static double Ms(long from)
            => (Stamp() - from) * 1000.0 / System.Diagnostics.Stopwatch.Frequency;

        /// <summary>
        /// The first frame is logged alone, with the one-time setup cost, and is not counted. After
        /// that, averages and the worst frame are logged once per 120 frames and the accumulators
        /// are reset.
        /// </summary>
        private void CountFrame(long start)
        {
            double total = Ms(start);
            if (!firstLogged)
            {
                firstLogged = true;
                log.Debug("{Backend} first frame {Total:F1} ms (setup {Setup:F1}, layout {Layout:F1}, draw {Draw:F1}, present {Present:F1}; svg {Svg} × {SvgMs:F1} ms)", BackendName, total, setupMs, layoutMs, drawMs, presentMs, SkSvg.RenderCount, SkSvg.RenderMs);
                layoutMs = drawMs = presentMs = 0;
                return;
            }
            frames++;
            frameMaxMs = Math.Max(frameMaxMs, total);
            if (frames < 120) return;
            log.Debug("{Backend} {Frames} frames avg: layout {Layout:F2} ms, draw {Draw:F2} ms, present {Present:F2} ms; max frame {Max:F2} ms", BackendName, frames, layoutMs / frames, drawMs / frames, presentMs / frames, frameMaxMs);
            frames = 0;
            layoutMs = drawMs = presentMs = frameMaxMs = 0;
        }

        /// <summary>
        /// Returns true whenever the frame was handled, including a zero-size client and EndDraw or
        /// Present failures that have already scheduled a rebuild. It returns false only when a
        /// SharpGen exception escapes, so OnPaint then draws this frame with GDI+.
        /// </summary>
        private bool RenderGpu()
        {
            if (ClientSize.Width <= 0 || ClientSize.Height <= 0) return true;
            try
            {
                long setup = Stamp();
                EnsureGpu();
                setupMs += Ms(setup);
                float dpi = Scale;
                if (target == null)
                {
                    using (var surface = swapChain.GetBuffer<IDXGISurface>(0))
                    {
                        // The bitmap wraps the swap chain back buffer as a render target only, so
                        // it is CannotDraw, and its DPI is 96×scale, e.g. 144 at scale 1.5.
                        target = context.CreateBitmapFromDxgiSurface(surface, new BitmapProperties1(new PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Ignore), 96f * dpi, 96f * dpi, BitmapOptions.CannotDraw | BitmapOptions.Target));
                    }
                    context.Target = target;
                }

                context.BeginDraw();
                var back = SkTheme.Current.AppBack;
                // Alpha is forced to 1 because the swap chain ignores alpha.
                context.Clear(new Color4(back.R / 255f, back.G / 255f, back.B / 255f, 1f));
                long draw = Stamp();
                canvas.BeginFrame(dpi);
                root.Render(canvas);
                var result = context.EndDraw();
                drawMs += Ms(draw);
                if (result.Failure)
                {
                    HandleDeviceError(result);
                    return true;
                }
                long present = Stamp();
                // Sync interval 1 waits for one vertical blank before presenting.
                var presented = swapChain.Present(1, PresentFlags.None);
                presentMs += Ms(present);
                if (presented.Failure) HandleDeviceError(presented);
                return true;
            }
            catch (SharpGenException error)
            {
                HandleDeviceError(error.ResultCode);
                return false;
            }
        }

        /// <summary>
        /// Always drops the swap chain and context. The device counts as lost for the two listed
        /// codes; for the third code, the device's removed reason is queried, and a failure or
        /// exception also counts as lost. Only a lost device leads to SkGpu.Recreate. gpuDevice is
        /// cleared so EnsureGpu chooses again.
        /// </summary>
        private void HandleDeviceError(SharpGen.Runtime.Result code)
        {
            log.Warning("Render error 0x{Code:X8}, rebuilding GPU resources", code.Code);
            ReleaseGpu();
            bool deviceLost = code.Code == unchecked((int)0x887A0005)   // DXGI_ERROR_DEVICE_REMOVED
                              || code.Code == unchecked((int)0x887A0007);
            if (!deviceLost && code.Code == unchecked((int)0x8899000C))
            {
                try { deviceLost = (gpuDevice?.D3D ?? SkGpu.D3DDevice)?.DeviceRemovedReason.Failure == true; }
                catch (SharpGenException) { deviceLost = true; }
            }
            gpuDevice = null;
            if (deviceLost) SkGpu.Recreate();
            RequestRender();
        }

        /// <summary>
        /// The first check is the fast path. After choosing a device for the current monitor, a
        /// move between monitors served by the same device only updates gpuMonitor and keeps the
        /// swap chain. Any other change rebuilds it, using SkGpu's default devices when ForMonitor
        /// returns null.
        /// </summary>
        private void EnsureGpu()
        {
            IntPtr monitor = CurrentMonitor();
            if (swapChain != null && generation == SkGpu.Generation && monitor == gpuMonitor)
            {
                return;
            }
            SkGpu.GpuDevice selected = SkGpu.ForMonitor(monitor);
            gpuMonitor = monitor;
            if (swapChain != null && generation == SkGpu.Generation && ReferenceEquals(selected, gpuDevice))
            {
                return;
            }
            if (swapChain != null && gpuDevice != null && !ReferenceEquals(selected, gpuDevice))
            {
                log.Information("Window moved to a display on {Adapter} (was {Old}) - rebuilding its swap chain there",
                                selected?.Name, gpuDevice.Name);
            }
            ReleaseGpu();
            gpuDevice = selected;
            gpuMonitor = monitor;
            generation = SkGpu.Generation;

            // A flip-model swap chain with two buffers and no multisampling; the size is clamped
            // to at least 1 because the client may still be zero-sized. The render target bitmap
            // is created later by RenderGpu.
            var description = new SwapChainDescription1
            {
                Width = Math.Max(1, ClientSize.Width),
                Height = Math.Max(1, ClientSize.Height),
                Format = Format.B8G8R8A8_UNorm,
                BufferCount = 2,
                BufferUsage = Vortice.DXGI.Usage.RenderTargetOutput,
                SampleDescription = new SampleDescription(1, 0),
                Scaling = Scaling.Stretch,
                SwapEffect = SwapEffect.FlipSequential,
                AlphaMode = Vortice.DXGI.AlphaMode.Ignore
            };
            swapChain = SkGpu.DxgiFactory.CreateSwapChainForHwnd(
                selected?.D3D ?? SkGpu.D3DDevice, Handle, description);
            context = (selected?.D2D ?? SkGpu.D2DDevice).CreateDeviceContext(DeviceContextOptions.None);
            canvas = new D2DCanvas(context, false);
        }

        /// <summary>
        /// The target is detached from the context before its bitmap is disposed, and the context
        /// goes before the swap chain. gpuDevice and generation are left in place for EnsureGpu to
        /// compare against.
        /// </summary>
        private void ReleaseGpu()
        {
            if (context != null) context.Target = null;
            target?.Dispose();
            target = null;
            canvas?.Dispose();
            canvas = null;
            context?.Dispose();
            context = null;
            swapChain?.Dispose();
            swapChain = null;
            gpuMonitor = IntPtr.Zero;
        }

        /// <summary>
        /// Uses ScreenOrigin rather than PointToScreen so the result stays valid while the form is
        /// minimized.
        /// </summary>
        public Rectangle ToScreen(RectangleF designRect)
        {
            Rectangle r = ToDevice(designRect);
            Point origin = ScreenOrigin;
            return new Rectangle(new Point(origin.X + r.X, origin.Y + r.Y), r.Size);
        }

        /// <summary>
        /// Scales each component and rounds them separately; e.g. (8,16,100,33) at scale 1.25
        /// becomes (10,20,125,41).
        /// </summary>
        public Rectangle ToDevice(RectangleF r)
        {
            float f = Scale;
            return Rectangle.Round(new RectangleF(r.X * f, r.Y * f, r.Width * f, r.Height * f));
        }

        /// <summary>
        /// Inverse of ToDevice, left unrounded so hit tests keep sub-unit precision.
        /// </summary>
        private PointF ToDesign(Point p)
        {
            float f = Scale;
            return new PointF(p.X / f, p.Y / f);
        }

        /// <summary>
        /// Adding twice is harmless; the native control is parented to this surface so it can be
        /// positioned in client pixels.
        /// </summary>
        internal void Register(SkNativeHost host)
        {
            if (!natives.Contains(host)) natives.Add(host);
            if (host.Native.Parent != this) Controls.Add(host.Native);
            RequestRender();
        }

        /// <summary>
        /// The native control is removed only if it is still parented here, and no render is
        /// requested.
        /// </summary>
        internal void Unregister(SkNativeHost host)
        {
            natives.Remove(host);
            if (host.Native.Parent == this) Controls.Remove(host.Native);
        }

        /// <summary>
        /// Walks a snapshot, because changing bounds or visibility can run handlers that alter the
        /// list. Each element-local rectangle is moved to surface coordinates and then to pixels. A
        /// native control shows only when its element is shown, not suppressed, non-empty and fully
        /// inside every clipping ancestor; bounds and visibility are written only when they differ.
        /// </summary>
        private void SyncNatives()
        {
            foreach (var n in natives.ToArray())
            {
                var rect = n.NativeRect();
                var offset = n.SurfaceOffset;
                rect.Offset(offset);
                var desired = ToDevice(rect);
                bool visible = n.IsShown && !n.NativeSuppressed && desired.Width > 0 && desired.Height > 0
                               && WithinClips(n, rect);
                if (visible && n.Native.Bounds != desired) n.Native.Bounds = desired;
                if (n.Native.Visible != visible) n.Native.Visible = visible;
                if (visible) n.Native.Enabled = n.IsEnabled;
            }
        }

        /// <summary>
        /// The rectangle must fit entirely within each clipping ancestor's surface rectangle, so a
        /// partly scrolled-out control hides rather than overlapping; the 0.5 inflation absorbs
        /// rounding at the edges.
        /// </summary>
        private static bool WithinClips(SkElement e, RectangleF rect)
        {
            for (SkElement parent = e.Parent; parent != null; parent = parent.Parent)
            {
                if (!parent.ClipToBounds) continue;
                var clip = new RectangleF(parent.SurfaceOffset, parent.Bounds.Size);
                clip.Inflate(0.5f, 0.5f);
                if (!clip.Contains(rect)) return false;
            }
            return true;
        }

        /// <summary>
        /// True only for the length of a RemotePointer, RemoteWheel or RemotePan call.
        /// </summary>
        public static bool RemoteInputActive { get; private set; }
        public static bool RemotePanActive => SkScrollBar.PanMode;
        public int RenderVersion => renderVersion;
        public IReadOnlyList<SkNativeHost> NativeHosts => natives;

        /// <summary>
        /// True for the hovered element and for every one of its ancestors.
        /// </summary>
        internal bool IsHovered(SkElement e)
        {
            for (SkElement node = hover; node != null; node = node.Parent)
                if (ReferenceEquals(node, e)) return true;
            return false;
        }

        /// <summary>
        /// A pressed element reads as pressed only while the pointer is over it or one of its
        /// descendants.
        /// </summary>
        internal bool IsPressed(SkElement e) => ReferenceEquals(pressed, e) && IsHovered(e);

        /// <summary>
        /// Falls back to the root, so callers always get a non-null element.
        /// </summary>
        private SkElement Hit(PointF p) => root.HitTest(p) ?? root;

        private static PointF Local(SkElement e, PointF surfacePoint)
        {
            var origin = e.SurfaceOffset;
            return new PointF(surfacePoint.X - origin.X, surfacePoint.Y - origin.Y);
        }

        /// <summary>
        /// Only elements that belong to one ancestor chain and not the other receive events, so
        /// shared ancestors get neither. For example, moving from A/B/C to A/B/D raises leave on C
        /// and enter on D. The tooltip is hidden, and its timer restarts only if the new element or
        /// an ancestor has a tip.
        /// </summary>
        private void SetHover(SkElement next)
        {
            if (ReferenceEquals(next, hover)) return;
            SkElement prev = hover;
            hover = next;
            var prevChain = Chain(prev);
            var nextChain = Chain(next);
            foreach (var e in prevChain)
                if (!nextChain.Contains(e)) e.RaisePointerLeave();
            foreach (var e in nextChain)
                if (!prevChain.Contains(e)) e.RaisePointerEnter();
            UpdateCursor();
            tip.Hide(this);
            tipTimer.Stop();
            if (next != null && !TipOf(next).IsEmpty) tipTimer.Start();
            RequestRender();
        }

        private static List<SkElement> Chain(SkElement e)
        {
            var list = new List<SkElement>();
            for (; e != null; e = e.Parent) list.Add(e);
            return list;
        }

        /// <summary>
        /// Returns the nearest non-empty tooltip up the parent chain, or the default value if none
        /// has one.
        /// </summary>
        private static UiText TipOf(SkElement e)
        {
            for (; e != null; e = e.Parent)
            {
                var tip = e.ToolTip;
                if (!tip.IsEmpty) return tip;
            }
            return default;
        }

        internal void RestartTip()
        {
            if (hover == null) return;
            tip.Hide(this);
            tipTimer.Stop();
            if (!TipOf(hover).IsEmpty) tipTimer.Start();
        }

        /// <summary>
        /// Skipped while a button is pressed. tipText is stored before Show because the Popup
        /// handler measures it; the tip appears offset 12,22 pixels from the cursor for 6 seconds.
        /// </summary>
        private void ShowTip()
        {
            tipTimer.Stop();
            if (hover == null || pressed != null) return;
            string text = TipOf(hover).Resolve();
            if (string.IsNullOrEmpty(text)) return;
            var at = PointToClient(Cursor.Position);
            tipText = text;
            tip.Show(text, this, at.X + 12, at.Y + 22, 6000);
        }

        /// <summary>
        /// The captured element wins over the hovered one, and the first non-null cursor up its
        /// chain is used, otherwise the default arrow.
        /// </summary>
        internal void UpdateCursor()
        {
            Cursor cursor = null;
            for (SkElement e = captured ?? hover; e != null && cursor == null; e = e.Parent) cursor = e.Cursor;
            Cursor = cursor ?? Cursors.Default;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            PointerMoveCore(ToDesign(e.Location), e.Button);
        }

        /// <summary>
        /// While an element holds capture, hover still follows the pointer, but moves go to the
        /// captured element in its own coordinates, even outside its bounds.
        /// </summary>
        private void PointerMoveCore(PointF p, MouseButtons buttons)
        {
            if (captured != null)
            {
                SetHover(Hit(p));
                captured.RaisePointerMove(new SkPointerEventArgs(Local(captured, p), buttons));
                return;
            }
            SkElement hit = Hit(p);
            SetHover(hit);
            hit.RaisePointerMove(new SkPointerEventArgs(Local(hit, p), buttons));
        }

        /// <summary>
        /// Hover is kept while an element holds capture, so a drag that leaves the control keeps
        /// its state.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (captured == null) SetHover(null);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (TakeFocusOnPointerDown) Focus();
            PointerDownCore(ToDesign(e.Location), e.Button, false);
        }

        /// <summary>
        /// The hit element becomes both pressed and captured. OS mouse capture is taken only for
        /// real mouse input, and ElementPointerDown fires only for local input that the element
        /// left unhandled.
        /// </summary>
        private void PointerDownCore(PointF p, MouseButtons button, bool remote)
        {
            tip.Hide(this);
            SkElement hit = Hit(p);
            SetHover(hit);
            pressed = hit;
            captured = hit;
            if (!remote) Capture = true;
            var args = new SkPointerEventArgs(Local(hit, p), button);
            hit.RaisePointerDown(args);
            if (!args.Handled && !remote) ElementPointerDown?.Invoke(hit, args);
            RequestRender();
        }

        public event Action<SkElement, SkPointerEventArgs> ElementPointerDown;

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            PointerUpCore(ToDesign(e.Location), e.Button, false);
        }

        /// <summary>
        /// State is cleared before RaisePointerUp, and because captured is already null, releasing
        /// OS capture does not raise CaptureLost through OnMouseCaptureChanged. A click fires only
        /// for the left button when the release lands on the pressed element or a descendant and
        /// that element is enabled.
        /// </summary>
        private void PointerUpCore(PointF p, MouseButtons button, bool remote)
        {
            SkElement target = captured ?? Hit(p);
            SkElement pressedEl = pressed;
            pressed = null;
            captured = null;
            if (!remote) Capture = false;
            target.RaisePointerUp(new SkPointerEventArgs(Local(target, p), button));
            SkElement over = Hit(p);
            SetHover(over);
            if (pressedEl != null && button == MouseButtons.Left && IsAncestorOrSelf(pressedEl, over)
                && pressedEl.IsEnabled)
                pressedEl.RaiseClick();
            RequestRender();
        }

        private static bool IsAncestorOrSelf(SkElement ancestor, SkElement e)
        {
            for (; e != null; e = e.Parent)
                if (ReferenceEquals(e, ancestor)) return true;
            return false;
        }

        /// <summary>
        /// The position is taken from the current cursor location, converted to client and then
        /// design coordinates.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            WheelCore(ToDesign(PointToClient(Cursor.Position)), e.Delta);
        }

        /// <summary>
        /// The wheel bubbles from the hit element up through its ancestors until one marks it
        /// handled.
        /// </summary>
        private void WheelCore(PointF p, int delta)
        {
            for (SkElement e = Hit(p); e != null; e = e.Parent)
            {
                var args = new SkPointerEventArgs(Local(e, p), MouseButtons.None, delta);
                e.RaisePointerWheel(args);
                if (args.Handled) break;
            }
        }

        /// <summary>
        /// Layout is brought up to date first so hit tests match current bounds even if no paint
        /// has run. Moves report the button only while something is pressed. After Up, hover is
        /// cleared because a remote pointer has no lasting position. The tip timer is stopped so
        /// remote input never shows tooltips.
        /// </summary>
        public void RemotePointer(SkRemotePointer kind, PointF point,
                                  MouseButtons button = MouseButtons.Left)
        {
            if (IsDisposed) return;
            UpdateLayout();
            RemoteInputActive = true;
            try
            {
                switch (kind)
                {
                    case SkRemotePointer.Move:
                        PointerMoveCore(point, pressed != null ? button : MouseButtons.None);
                        break;
                    case SkRemotePointer.Down:
                        PointerDownCore(point, button, true);
                        break;
                    case SkRemotePointer.Up:
                        PointerUpCore(point, button, true);
                        SetHover(null);
                        break;
                    case SkRemotePointer.Cancel:
                        CancelRemotePointer();
                        break;
                }
                tipTimer.Stop();
            }
            finally { RemoteInputActive = false; }
        }

        public void RemoteWheel(PointF point, int delta)
        {
            if (IsDisposed) return;
            UpdateLayout();
            RemoteInputActive = true;
            try { WheelCore(point, delta); }
            finally { RemoteInputActive = false; }
        }

        /// <summary>
        /// Movements under 0.01 are ignored. The pan becomes a wheel delta of dy×100 rounded, e.g.
        /// 1.234 gives 123, while PanMode tells scroll bars to treat it as a pan.
        /// </summary>
        public void RemotePan(PointF point, float dy)
        {
            if (IsDisposed || Math.Abs(dy) < 0.01f) return;
            UpdateLayout();
            RemoteInputActive = true;
            SkScrollBar.PanMode = true;
            try { WheelCore(point, (int)Math.Round(dy * 100f)); }
            finally { SkScrollBar.PanMode = false; RemoteInputActive = false; }
        }

        /// <summary>
        /// Only hosts that are SkInputBase with RemoteEditable set are listed. Each rectangle uses
        /// the native control's horizontal extent but the element's full height from its top, in
        /// surface design units, and is skipped when empty or clipped.
        /// </summary>
        public IReadOnlyList<SkRemoteEdit> RemoteEdits()
        {
            var edits = new List<SkRemoteEdit>();
            foreach (var host in natives)
            {
                if (!(host is SkInputBase input) || !input.RemoteEditable) continue;

                var offset = host.SurfaceOffset;
                var nativeRect = host.NativeRect();
                var rect = new RectangleF(offset.X + nativeRect.X, offset.Y,
                                          nativeRect.Width, host.Bounds.Height);
                if (rect.Width <= 0f || rect.Height <= 0f || !WithinClips(host, rect)) continue;

                edits.Add(new SkRemoteEdit(input, rect));
            }
            return edits;
        }

        /// <summary>
        /// Does nothing unless a press or capture is active; the captured element, if any, is told
        /// it lost capture.
        /// </summary>
        private void CancelRemotePointer()
        {
            if (captured == null && pressed == null) return;
            SkElement c = captured;
            captured = null;
            pressed = null;
            c?.RaiseCaptureLost();
            SetHover(null);
            RequestRender();
        }

        /// <summary>
        /// Runs when OS capture ends while an element still holds logical capture, for example when
        /// another window takes it. A normal release clears captured first, so it returns early
        /// then.
        /// </summary>
        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            if (Capture || captured == null) return;
            SkElement c = captured;
            captured = null;
            pressed = null;
            c.RaiseCaptureLost();
            RequestRender();
        }

        public Func<Point, bool> HitTestPassThrough { get; set; }

        /// <summary>
        /// lParam holds the screen x in the low word and y in the high word as signed 16-bit
        /// values; the short casts keep negative coordinates on monitors left of or above the
        /// primary one.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x84 && HitTestPassThrough != null)   // WM_NCHITTEST
            {
                long lp = m.LParam.ToInt64();
                var screen = new Point((short)(lp & 0xFFFF), (short)((lp >> 16) & 0xFFFF));
                if (HitTestPassThrough(PointToClient(screen)))
                {
                    m.Result = (IntPtr)(-1);   // HTTRANSPARENT: the click/drag reaches whatever is underneath
                    return;
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Unhooks the static events and frees timers, the tooltip, the element tree and both GPU
        /// resource sets.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ThemeManager.Changed -= OnSkinChanged;
                quadaTro.Core.I18n.Tr.LanguageChanged -= OnSkinChanged;
                SkDpi.UiScaleChanged -= OnUiScaleChanged;
                tipTimer.Dispose();
                animationTimer.Dispose();
                tip.Dispose();
                root.Detach();
                ReleaseGpu();
                ReleaseOffscreen();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// False when the control has no form.
        /// </summary>
        private bool IsMinimized => FindForm()?.WindowState == FormWindowState.Minimized;

        /// <summary>
        /// While minimized or zero-sized, the last good size is used so layout does not collapse;
        /// before any has been recorded, the current size is used.
        /// </summary>
        private Size LayoutClientSize
            => IsMinimized || ClientSize.Width <= 0 || ClientSize.Height <= 0
                   ? (!lastClientSize.IsEmpty ? lastClientSize : ClientSize)
                   : ClientSize;

        public SizeF DesignSize
        {
            get
            {
                var size = LayoutClientSize;
                float s = Scale;
                return new SizeF(size.Width / s, size.Height / s);
            }
        }

        /// <summary>
        /// When minimized, the position comes from the form's RestoreBounds plus the control's
        /// offset within the form client, not from the current minimized placement.
        /// </summary>
        public Point ScreenOrigin
        {
            get
            {
                var form = FindForm();
                if (form == null || form.WindowState != FormWindowState.Minimized)
                    return PointToScreen(Point.Empty);
                var controlOrigin = form.PointToClient(PointToScreen(Point.Empty));
                var restore = form.RestoreBounds.Location;
                return new Point(restore.X + controlOrigin.X, restore.Y + controlOrigin.Y);
            }
        }

        /// <summary>
        /// The pixel size is the design size times scale, rounded up and at least 1; e.g.
        /// 1000.4×600 at scale 2 gives 2001×1200. The GPU path is tried first, and a null result or
        /// a SharpGen exception falls back to GDI+.
        /// </summary>
        public SkOffscreenFrame RenderOffscreen(float scale)
        {
            if (!IsHandleCreated || IsDisposed) return null;
            UpdateLayout();
            SizeF ds = DesignSize;
            int w = Math.Max(1, (int)Math.Ceiling(ds.Width * scale));
            int h = Math.Max(1, (int)Math.Ceiling(ds.Height * scale));
            if (SkGpu.UsesDirect2D)
            {
                try
                {
                    var frame = RenderOffscreenGpu(w, h, scale);
                    if (frame != null) return frame;
                }
                catch (SharpGenException ex)
                {
                    log.Warning("Offscreen render error 0x{Code:X8}", ex.ResultCode.Code);
                    ReleaseOffscreen();
                }
            }
            return RenderOffscreenGdi(w, h, scale);
        }

        /// <summary>
        /// The context is rebuilt when the GPU generation changes, and the bitmaps when size or
        /// scale changes. A render target cannot be read by the CPU, so the frame is copied into a
        /// CpuRead bitmap and mapped. Rows are copied one by one because the mapped pitch may be
        /// wider than w×4. A failed EndDraw returns null so the caller uses GDI+.
        /// </summary>
        private SkOffscreenFrame RenderOffscreenGpu(int w, int h, float scale)
        {
            if (offContext == null || offGeneration != SkGpu.Generation)
            {
                ReleaseOffscreen();
                offGeneration = SkGpu.Generation;
                offContext = SkGpu.D2DDevice.CreateDeviceContext(DeviceContextOptions.None);
                offCanvas = new D2DCanvas(offContext, true);
            }
            if (offTarget == null || offSize.Width != w || offSize.Height != h || offScale != scale)
            {
                offContext.Target = null;
                offTarget?.Dispose();
                offCpu?.Dispose();
                var px = new PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Ignore);
                offTarget = offContext.CreateBitmap(new Size(w, h), IntPtr.Zero, 0,
                    new BitmapProperties1(px, 96f * scale, 96f * scale, BitmapOptions.Target));
                offCpu = offContext.CreateBitmap(new Size(w, h), IntPtr.Zero, 0,
                    new BitmapProperties1(px, 96f * scale, 96f * scale,
                        BitmapOptions.CpuRead | BitmapOptions.CannotDraw));
                offSize = new Size(w, h);
                offScale = scale;
            }
            offContext.Target = offTarget;
            offContext.BeginDraw();
            var bg = SkTheme.Current.AppBack;
            offContext.Clear(new Color4(bg.R / 255f, bg.G / 255f, bg.B / 255f, 1f));
            offCanvas.BeginFrame(scale);
            root.Render(offCanvas);
            var res = offContext.EndDraw();
            if (res.Failure)
            {
                log.Warning("Offscreen EndDraw failed 0x{Code:X8}", res.Code);
                ReleaseOffscreen();
                return null;
            }
            offCpu.CopyFromBitmap(offTarget);
            var mapped = offCpu.Map(Vortice.Direct2D1.MapOptions.Read);
            try
            {
                var pixels = new byte[w * h * 4];
                int rowBytes = w * 4;
                for (int row = 0; row < h; row++)
                    Marshal.Copy(IntPtr.Add(mapped.Bits, row * mapped.Pitch), pixels, row * rowBytes, rowBytes);
                return new SkOffscreenFrame(w, h, pixels);
            }
            finally { offCpu.Unmap(); }
        }

        /// <summary>
        /// Same tightly packed w×h×4 output as the GPU path, copied row by row from the locked
        /// bitmap, whose stride may differ from w×4.
        /// </summary>
        private SkOffscreenFrame RenderOffscreenGdi(int w, int h, float scale)
        {
            using (var bitmap = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppRgb))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(SkTheme.Current.AppBack);
                    root.Render(new GdiCanvas(g, scale, true));
                }
                var data = bitmap.LockBits(new Rectangle(0, 0, w, h),
                    System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                try
                {
                    var pixels = new byte[w * h * 4];
                    int rowBytes = w * 4;
                    for (int row = 0; row < h; row++)
                        Marshal.Copy(IntPtr.Add(data.Scan0, row * data.Stride), pixels, row * rowBytes, rowBytes);
                    return new SkOffscreenFrame(w, h, pixels);
                }
                finally { bitmap.UnlockBits(data); }
            }
        }

        /// <summary>
        /// Clearing offContext and offSize forces RenderOffscreenGpu to rebuild both the context
        /// and the bitmaps on its next call.
        /// </summary>
        public void ReleaseOffscreen()
        {
            if (offContext != null) offContext.Target = null;
            offTarget?.Dispose();
            offTarget = null;
            offCpu?.Dispose();
            offCpu = null;
            offCanvas?.Dispose();
            offCanvas = null;
            offContext?.Dispose();
            offContext = null;
            offSize = Size.Empty;
        }

        /// <summary>
        /// Holds at most one child; Set replaces any existing content, and a null value leaves it
        /// empty.
        /// </summary>
        private sealed class RootElement : SkElement
        {
            public void Set(SkElement content)
            {
                ClearChildren();
                if (content != null) AddChild(content);
            }
        }
    }
}
