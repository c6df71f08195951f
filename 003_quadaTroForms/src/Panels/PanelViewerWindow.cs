using System;
using System.Drawing;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Panels;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using Microsoft.Web.WebView2.Core;
using Serilog;

namespace quadaTro.Forms.Panels;

/// <summary>The "snoop a cockpit panel" surface: one panel, native, scaled like any window,
/// with the panel's pixel size alongside in the debug overlay. Each viewer subscribes with
/// its own pointer pump, and a viewer for an MSFS-native page embeds the native content
/// window instead.</summary>
[Window(Key, AllowMultiple = true)]
public sealed class PanelViewerWindow : PanelWindowBase, IWindowArgs
{
    public const string Key = "panel-viewer";

    /// <summary>JPEG quality requested for the viewer's stream.</summary>
    const int Quality = 85;

    /// <summary>How long a viewer may wait on its tap before resubscribing — covers the
    /// re-inject gap with margin.</summary>
    const int WatchdogMs = 5000;

    /// <summary>Stall nudge: no frame for this long = a suspected stale fence ⇒ one fresh
    /// subscription when the panel is still captured.</summary>
    const int StallMs = 8000;

    /// <summary>
    /// Each viewer owns its pointer pump, so cancelling strokes on close or deactivate touches only
    /// this viewer's input.
    /// </summary>
    readonly IPanelStream stream;
    readonly PanelPointerPump pointers;
    readonly SkFrameView view;
    readonly DebugLayer debug;
    readonly Stage stage;

    WebView2Host? web;
    string webUrl = "";

    IPanelSubscription? subscription;
    long subscribedAt;
    bool resubscribed;
    string panelId = "";
    bool placed, sizedFromPanel;

    /// <summary>Wire-latency samples: the in-band CaptureTimeMs stamp against us at arrival.
    /// Local monotonic clocks are mutually unanchored, so wall time is the only comparison
    /// that survives a JPEG hop — the 60 s sanity gate drops suspended-laptop sleeps.</summary>
    readonly Percentiles wire = new(), decode = new(), paint = new();
    /// <summary>
    /// Written from the frame callback and read by the debug layer and tick; lastFrameAt and
    /// stallNudged are volatile for the same cross-thread reads.
    /// </summary>
    PanelFrame? lastFrame;
    volatile int lastFrameAt;
    volatile bool stallNudged;

    // Repaint cadence follows the capture cadence — a frame push already invalidates;
    // this timer only refreshes the debug readout and drives the resubscribe watchdog.
    readonly System.Windows.Forms.Timer tick = new() { Interval = 500 };

    public sealed class Args
    {
        /// <param name="fit">Chord arguments (panel-viewer.open) may pin the fit mode for this
        /// instance without touching the remembered Panels setting; null = the Panels
        /// default.</param>
        public Args(string? panelId, System.Drawing.Rectangle? bounds = null, PanelFitMode? fit = null)
        {
            PanelId = panelId ?? "";
            Bounds = bounds;
            Fit = fit;
        }

        public string PanelId { get; }

        public System.Drawing.Rectangle? Bounds { get; }

        public PanelFitMode? Fit { get; }
    }

    public PanelViewerWindow(IPanelStream stream, SettingsStore store) : base(store)
    {
        this.stream = stream;
        pointers = new PanelPointerPump(stream);
        LockedTitle = "quadaTro Panel";

        view = new SkFrameView { Placeholder = UiText.From(PlaceholderText) };
        // panelId is read at event time, so input follows a retarget by ApplyArgs without rewiring
        // handlers.
        view.FramePointer += (_, e) => pointers.Post(panelId, e, Settings.PanelTouchClickDelayMs);
        view.FrameWheel += (_, e) => pointers.PostWheel(panelId, e.X, e.Y, e.DeltaY);
        view.FrameArrived += (_, _) => decode.Add(view.Source.LastDecodeMs);
        view.FramePainted += ms => paint.Add(ms);
        debug = new DebugLayer(this) { HitTestVisible = false };
        stage = new Stage(view, debug);
        Body.Add(stage, FlexSize.Fill());

        stream.StatusChanged += OnEngineChanged;
        stream.PanelsChanged += OnEngineChanged;
        Settings.PropertyChanged += OnSettingChanged;
        tick.Tick += (_, _) => OnTick();
        tick.Start();
        // Runs once at construction so the view's fit matches the current Fit before any frame
        // arrives.
        OnFitChanged();
        debug.Visible = Settings.PanelDebugOverlay;
    }

    public string PanelId => panelId;

    /// <summary>Keyed per panel: each viewer remembers its own pin/size.</summary>
    protected override string? BoundsKey => panelId.Length > 0 ? PanelWindowBounds.ViewerKey(panelId) : null;

    /// <summary>
    /// Panel info wins over the decoded frame size; with neither known the size is empty.
    /// </summary>
    protected override SizeF ContentSize =>
        Info is { Width: > 0 } info && info.Height > 0 ? new SizeF(info.Width, info.Height)
        : view.HasFrame ? new SizeF(view.FrameWidth, view.FrameHeight) : SizeF.Empty;

    protected override void OnFitChanged()
    {
        base.OnFitChanged();
        view.Fit = Fit switch
        {
            PanelFitMode.FillCrop => SkFrameFit.FillCrop,
            PanelFitMode.Fill => SkFrameFit.Stretch,
            _ => SkFrameFit.Contain,
        };
        stage.InvalidateMeasure();
    }

    public void ApplyArgs(object? value)
    {
        // A bare string is accepted as a panel id; any other value is ignored.
        var args = value as Args ?? (value is string s ? new Args(s) : null);
        if (args == null) return;

        if (args.PanelId != panelId)
        {
            // Strokes and the subscription are dropped under the old id before panelId changes,
            // since both are keyed by it.
            pointers.CancelAll(panelId);
            Unsubscribe();
            // A preview's last frame must not look like this panel's content.
            view.Clear();
            panelId = args.PanelId;
            LockedTitle = "quadaTro Panel - " + panelId;
            // Off-panel content arrives async (native content window) — a second Refresh
            // may still treat the info's bounds as "unknown".
            sizedFromPanel = false;
        }
        // Only a supplied fit overrides; a null Fit keeps whatever override the window already
        // has.
        if (args.Fit is { } f) FitOverride = f;
        // Chord-supplied bounds win over the remembered geometry (open and move: a second
        // .open of the same panel retargets the window). Placement runs once per instance;
        // later ApplyArgs calls leave the user's drag alone.
        if (args.Bounds is not null || !placed)
        {
            placed = true;
            // sizedFromPanel is set only when Place reports it applied bounds, so otherwise
            // Refresh may still size the window to the panel.
            if (Place(args.Bounds, PlaceDefault)) sizedFromPanel = true;
        }
        Refresh(fromArgs: true);
    }

    PanelInfo? Info => stream.Panels.FirstOrDefault(p => p.Id == panelId);

    /// <summary>Engine state first, "waiting for frames" second — a dead engine must read
    /// as blocked, not as a healthy stream that simply has not painted yet.</summary>
    string PlaceholderText()
    {
        // The engine blocker comes first; a missing panel reads as gone, otherwise the waiting
        // text applies.
        if (PanelTexts.EngineBlocker(stream, Settings) is { } blocker) return blocker;
        var info = Info;
        return info == null ? Tr.T("panel.viewer.panelGone") : PanelTexts.Waiting(info);
    }

    void OnEngineChanged(object? sender, EventArgs e)
        => UiThread.Post(() => { if (!IsDisposed) Refresh(false); });

    void OnSettingChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        => UiThread.Post(() =>
        {
            if (IsDisposed) return;
            switch (e.PropertyName)
            {
                case nameof(UserSettings.PanelTargetFps):
                    // The DLL shapes its own cadence — resubscribing would compete for the
                    // shared tap's single consumer slot.
                    if (subscription != null) subscription.TargetFps = Settings.PanelTargetFps;
                    break;
                case nameof(UserSettings.PanelDebugOverlay):
                    debug.Visible = Settings.PanelDebugOverlay;
                    stage.InvalidateVisual();
                    break;
                case nameof(UserSettings.PanelFitMode):
                case nameof(UserSettings.PanelAlwaysOnTop):
                case nameof(UserSettings.PanelLockViewerWindows):
                    break; // handled elsewhere
                default:
                    // Any other setting may change capture or the target, so a full Refresh
                    // re-derives web, stream and placeholder state.
                    Refresh(false);
                    break;
            }
        });

    void Refresh(bool fromArgs)
    {
        var info = Info;
        if (info != null)
        {
            DisplayTitle = info.Name;
            // Sizing to the panel happens once per panel id and only after both dimensions are
            // positive.
            if (!sizedFromPanel && info.Width > 0 && info.Height > 0) SizeToPanel(info);
        }
        else if (fromArgs)
        {
            DisplayTitle = panelId;
        }

        var url = info?.ExternalUrl ?? "";
        bool capture = Settings.PanelCaptureEnabled;
        // An external URL switches to the embedded page; the stream is dropped first so the page
        // and frames never run together.
        if (capture && url.Length > 0)
        {
            Unsubscribe();
            stage.EmbedArea = info!.ExternalRect;
            stage.PanelSize = new SizeF(info.Width, info.Height);
            ShowWeb(url);
        }
        else
        {
            HideWeb();
            // Capture switch off (or engine down): no stream at all.
            if (capture && panelId.Length > 0 && stream.Status.Running)
            {
                Subscribe();
            }
            else
            {
                Unsubscribe();
                // The last frame is cleared only when capture is off or the engine stopped; with
                // no panel id the old frame is left in place.
                if (!capture || !stream.Status.Running) view.Clear();
            }
        }
        view.InvalidateVisual();
    }

    void Subscribe()
    {
        // Idempotent: Refresh calls this on every engine or setting change.
        if (subscription != null) return;
        subscription = stream.Subscribe(panelId, Settings.PanelTargetFps, Quality, OnFrame);
        subscribedAt = Environment.TickCount;
        resubscribed = false;
    }

    void Unsubscribe()
    {
        if (subscription == null) return;
        subscription.Dispose();
        subscription = null;
    }

    void OnFrame(PanelFrame frame)
    {
        lastFrame = frame;
        // Environment.TickCount wraps, but the tick checks subtract values, which stays correct
        // across the wrap for gaps under about 24 days.
        lastFrameAt = Environment.TickCount;
        stallNudged = false; // fresh handles earned
        // Wire latency — the native tap stamps CaptureTimeMs; UTC is the only honest clock
        // to compare across (the 60 s gate drops suspended-laptop sleeps).
        long wireMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - frame.CaptureTimeMs;
        // Negative values (clock skew) and gaps of 60 s or more are discarded; e.g. a frame
        // stamped 45 ms ago adds 45.
        if (wireMs is >= 0 and < 60_000) wire.Add(wireMs);
        view.Push(frame.Jpeg);
    }

    void OnTick()
    {
        // One retry per subscription: resubscribed is cleared only by Subscribe, so a panel that
        // never sends frames is asked just once.
        if (subscription != null && !view.HasFrame && !resubscribed &&
            Environment.TickCount - subscribedAt > WatchdogMs)
        {
            // Dead subscription: the injected side dropped us; ours needs one fresh ask.
            resubscribed = true;
            subscription!.Dispose();
            subscription = stream.Subscribe(panelId, Settings.PanelTargetFps, Quality, OnFrame);
        }

        // Stall nudge: once frames have flowed and the panel is still captured, one fresh
        // subscription earns fresh handles.
        if (subscription != null && view.HasFrame && !stallNudged &&
            Environment.TickCount - lastFrameAt > StallMs && Settings.PanelCaptureEnabled &&
            stream.Status.Running && Info?.GpuMatched == true)
        {
            stallNudged = true;
            // Resetting the stamp stops the next tick from nudging again straight away;
            // stallNudged clears only when OnFrame runs.
            lastFrameAt = Environment.TickCount; // re-arm only after a REAL frame, not the ask
            subscription!.Dispose();
            subscription = stream.Subscribe(panelId, Settings.PanelTargetFps, Quality, OnFrame);
        }

        if (debug.Visible) debug.InvalidateVisual();
    }

    /// <summary>Navigates the content window. Same-panel args refreshes are no-ops when the
    /// URL is unchanged, so a .open retarget does not bounce a page the user is reading.</summary>
    async void ShowWeb(string url)
    {
        // An unchanged URL with an existing host only re-lays out, so the page is not reloaded.
        if (web != null && webUrl == url)
        {
            // Same source, fresh layout.
            stage.InvalidateMeasure();
            return;
        }
        // The URL is recorded before the runtime check, so a repeat with the same URL and no host
        // still reaches that check.
        webUrl = url;
        if (WebView2Host.RuntimeVersion == null)
        {
            view.Clear();
            view.Placeholder = "panel.viewer.webViewMissing";
            return;
        }
        if (web == null)
        {
            web = new WebView2Host();
            stage.SetWeb(web);
        }
        try
        {
            var env = await WebView2Host.EnvironmentAsync();
            // The content can be torn down while the runtime creates the controller —
            // the attach must not complete on a disposed browser.
            if (web == null || web.Browser.IsDisposed) return;
            await web.Browser.EnsureCoreWebView2Async(env);
            if (web == null || web.Browser.IsDisposed) return;
            web.Browser.CoreWebView2.Navigate(url);
        }
        catch (Exception ex)
        {
            // async void: an unhandled exception here would escape to the UI thread, so failures
            // are logged and swallowed.
            Log.Warning(ex, "Panel viewer embed {Url} failed", url);
        }
    }

    void HideWeb()
    {
        if (web == null) return;
        stage.SetWeb(null);
        web.Browser.Dispose();
        web = null;
        webUrl = "";
        // Restores the dynamic placeholder, which the missing-runtime path replaced with a fixed
        // key.
        view.Placeholder = UiText.From(PlaceholderText);
    }

    void PlaceDefault()
    {
        placed = true;
        var area = System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Cursor.Position).WorkingArea;
        var size = new Size(SkDpi.Px(this, 640f), SkDpi.Px(this, 480f));
        // Each open viewer shifts the default spot by 28 DPI-scaled pixels, wrapping within a
        // third of the screen height; e.g. at 96 DPI with two open and an 1040 px area, step = 56.
        int n = WindowManager.Get(Key).Count;
        // Math.Max keeps the modulus at least 1 on a tiny work area.
        int step = SkDpi.Px(this, 28f) * n % Math.Max(1, area.Height / 3);
        Bounds = new Rectangle(area.Left + (area.Width - size.Width) / 2 + step,
            area.Top + (area.Height - size.Height) / 2 + step, size.Width, size.Height);
    }

    void SizeToPanel(PanelInfo info)
    {
        sizedFromPanel = true;
        var area = System.Windows.Forms.Screen.FromControl(this).WorkingArea;
        // Scale caps the window at 60% of the work area and never enlarges; e.g. a 2000×1000 panel
        // on 1920×1040 gives min(0.576, 0.624) = 0.576, so 1152×576.
        double native = Math.Min(1.0, Math.Min(area.Width * 0.6 / info.Width, area.Height * 0.6 / info.Height));
        int w = Math.Max(MinimumSize.Width, (int)Math.Round(info.Width * native));
        int h = Math.Max(MinimumSize.Height, (int)Math.Round(info.Height * native));
        var center = new Point(Left + Width / 2, Top + Height / 2);
        // The window stays centred on its old centre but is clamped so its top-left stays inside
        // the work area.
        Bounds = new Rectangle(Math.Max(area.Left, center.X - w / 2), Math.Max(area.Top, center.Y - h / 2), w, h);
    }

    protected override void OnPinchStart() => pointers.CancelAll(panelId);

    protected override void OnDeactivate(EventArgs e)
    {
        base.OnDeactivate(e);
        // Anything mid-stroke in MSFS would otherwise sit pressed.
        pointers.CancelAll(panelId);
    }

    protected override void OnFormClosed(System.Windows.Forms.FormClosedEventArgs e)
    {
        // Strokes are cancelled while panelId is still valid, and events are unhooked so posted
        // callbacks stop reaching this window.
        pointers.CancelAll(panelId);
        Unsubscribe();
        stream.StatusChanged -= OnEngineChanged;
        stream.PanelsChanged -= OnEngineChanged;
        Settings.PropertyChanged -= OnSettingChanged;
        tick.Stop();
        base.OnFormClosed(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) tick.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>The frame surface plus the optional native content window.</summary>
    sealed class Stage : SkElement
    {
        readonly SkFrameView view;
        readonly DebugLayer debug;
        SkElement? web;

        public Stage(SkFrameView view, DebugLayer debug)
        {
            this.view = view;
            this.debug = debug;
            AddChild(view);
            AddChild(debug);
        }

        /// <summary>Empty = the panel's whole client is the live web content.</summary>
        public Rectangle EmbedArea { get; set; }

        public SizeF PanelSize { get; set; }

        /// <summary>Swaps the web element in or out (tree order keeps the debug layer last).</summary>
        public void SetWeb(SkElement? element)
        {
            if (web != null) RemoveChild(web);
            web = element;
            // Index 1 puts the page between the frame view and the debug layer, so the readout
            // draws over it.
            if (web != null) InsertChild(1, web);
            view.Visible = web == null; // also drops the hit gate so clicks reach the page
            InvalidateMeasure();
        }

        protected override SizeF MeasureOverride(SizeF available)
        {
            foreach (var child in Children) child.Measure(available);
            return available;
        }

        protected override void ArrangeOverride(SizeF size)
        {
            foreach (var child in Children)
            {
                // With an empty EmbedArea or unknown panel size the page fills the whole stage.
                if (child == web && !EmbedArea.IsEmpty && PanelSize is { Width: > 0, Height: > 0 })
                {
                    // Mirror the engine's exact crop geometry: uniform scale, centered.
                    float scale = Math.Min(size.Width / PanelSize.Width, size.Height / PanelSize.Height);
                    // Letterbox offsets; e.g. a 800×600 panel in a 1000×600 stage: scale 1, ox
                    // 100, oy 0.
                    float ox = (size.Width - PanelSize.Width * scale) / 2f;
                    float oy = (size.Height - PanelSize.Height * scale) / 2f;
                    child.Arrange(new RectangleF(ox + EmbedArea.X * scale, oy + EmbedArea.Y * scale,
                        EmbedArea.Width * scale, EmbedArea.Height * scale));
                }
                else
                {
                    child.Arrange(new RectangleF(PointF.Empty, size));
                }
            }
        }

        protected override void Draw(SkCanvas c)
        {
            // Black backdrop only while the page is showing.
            if (web != null) c.FillRect(new RectangleF(PointF.Empty, Bounds.Size), Color.Black);
        }
    }

    sealed class Percentiles
    {
        readonly double[] samples = new double[120];
        int count, next;

        public void Add(double v)
        {
            lock (samples)
            {
                samples[next] = v;
                // Ring buffer of the last 120 samples; the oldest is overwritten once full.
                next = (next + 1) % samples.Length;
                if (count < samples.Length) count++;
            }
        }

        public string Format()
        {
            double[] copy;
            // The sorted copy is taken under the lock, since Add runs from frame and paint
            // callbacks.
            lock (samples) copy = samples.Take(count).OrderBy(x => x).ToArray();
            if (copy.Length == 0) return "–";
            // Nearest-rank index clamped to the last sample; e.g. 10 samples: p50 is index 5, p95
            // index 9.
            double P(double q) => copy[Math.Min(copy.Length - 1, (int)Math.Floor(q * copy.Length))];
            return P(.5).ToString("0", System.Globalization.CultureInfo.InvariantCulture) + "/" +
                   P(.95).ToString("0", System.Globalization.CultureInfo.InvariantCulture) + " ms";
        }
    }

    sealed class DebugLayer : SkElement
    {
        readonly PanelViewerWindow owner;

        public DebugLayer(PanelViewerWindow owner) => this.owner = owner;

        protected override void Draw(SkCanvas c)
        {
            // Reads the owner's fields directly; lastFrame may be replaced by a frame callback
            // during the draw, so it is read once.
            var frame = owner.lastFrame;
            var view = owner.view;
            var info = owner.Info;
            var sb = new System.Text.StringBuilder();
            sb.Append(owner.panelId);
            if (info != null) sb.Append("  ").Append(info.Width).Append('×').Append(info.Height)
                .Append(info.GpuMatched ? "  gpu" : "  no-gpu");
            sb.Append('\n').Append("frame ").Append(view.FrameWidth).Append('×').Append(view.FrameHeight)
              .Append("  ").Append(view.DecodedFps.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture))
              .Append(" fps").Append("  dropped ").Append(view.DroppedTotal);
            if (frame != null) sb.Append('\n').Append("#").Append(frame.FrameNumber).Append("  q")
                .Append(frame.Quality);
            // p50/p95 over the last 120 frames: wire = capture stamp → arrival,
            // decode = JPEG → raster, paint = raster to screen.
            sb.Append('\n').Append("wire ").Append(owner.wire.Format())
              .Append("  decode ").Append(owner.decode.Format()).Append("  paint ").Append(owner.paint.Format())
              .Append("  (p50/p95)");
            // Candidate picker, from the rows report.
            var rows = owner.stream.CandidateRows.FirstOrDefault(r => r.PanelId == owner.panelId);
            if (rows != null) sb.Append('\n').Append("candidates ").Append(rows.CandidateCount)
                .Append("  pick ").Append(rows.Pick);

            var text = sb.ToString();
            var font = SkFonts.Mono(11f);
            var measured = MeasureText(text, font, 0);
            var box = new RectangleF(6f, 6f, measured.Width + 12f, measured.Height + 8f);
            c.FillRoundRect(box, 4f, Color.FromArgb(170, 0, 0, 0));
            c.DrawText(text, font, Color.FromArgb(0, 230, 118), RectangleF.Inflate(box, -6f, -4f),
                new SkTextStyle(ContentAlignment.TopLeft, true, false));
        }
    }
}
