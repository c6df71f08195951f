/*
 * Displays one saved template or fragment of a panel profile as live frames, and sends pointer and
 * wheel input on each frame back to its panel. ApplyArgs stores what to show. Rebuild turns the
 * profile entry into frame views placed on a CanvasStage, keeping one Feed per distinct panel id
 * so that several views of the same panel share one subscription. SyncFeeds opens or drops those
 * subscriptions as capture and the engine turn on and off, and a 500 ms timer runs Watchdog to
 * resubscribe feeds that never started or that stalled. Closing the form unhooks every event and
 * disposes every subscription.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Panels;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Core.Threading;

namespace quadaTro.Forms.Panels;

/// <summary>
/// Shows a saved template or fragment of a panel profile in its own window and forwards clicks and scrolling to the
/// panel. Any number can be open at once, each keyed by what it shows.
/// </summary>
[Window(Key, AllowMultiple = true)]
public sealed class PanelCanvasWindow : PanelWindowBase, IWindowArgs
{
    public const string Key = "panel-canvas";

    /// <summary>
    /// Null profile and source ids become empty strings. When Bounds is null, ApplyArgs places the
    /// window only if it has not been placed before; when Fit is null, the current fit is kept.
    /// </summary>
    public sealed class Args(string profileId, PanelPlacementType type, string sourceId, Rectangle? bounds = null, PanelFitMode? fit = null)
    {
        public string ProfileId { get; } = profileId ?? "";
        public PanelPlacementType Type { get; } = type;
        public string SourceId { get; } = sourceId ?? "";
        public Rectangle? Bounds { get; } = bounds;
        public PanelFitMode? Fit { get; } = fit;
    }

    /// <summary>
    /// State for one panel id: the frame source that every view of that panel draws from, the live
    /// subscription if any, and the tick counts Watchdog compares against. Resubscribed and
    /// StallNudged each limit their kind of retry to one, until a new subscription or a new frame
    /// resets them.
    /// </summary>
    private sealed class Feed
    {
        public SkFrameSource Source;
        public IPanelSubscription? Subscription;
        public int SubscribedAt;
        public bool Resubscribed;
        /// <summary>Set from the engine reader thread, read by the UI timer.</summary>
        public volatile int LastFrameAt;
        public volatile bool StallNudged;
    }

    /// <summary>JPEG quality requested for each feed.</summary>
    private const int Quality = 85;
    /// <summary>
    /// Watchdog resubscribes a feed with no frame after more than 5000 ms since subscribing. It
    /// resubscribes a stalled matched feed after more than 8000 ms since its last frame.
    /// </summary>
    private const int WatchdogMs = 5000;
    private const int StallMs = 8000;
    private readonly IPanelStream stream;
    private readonly IPanelProfiles profiles;
    private readonly PanelPointerPump pointers;
    /// <summary>
    /// Keyed by panel id; Rebuild adds entries through FeedFor and removes those that no item uses
    /// any more.
    /// </summary>
    private readonly Dictionary<string, Feed> feeds = new();
    /// <summary>
    /// A Windows Forms timer, so Watchdog runs on the UI thread twice a second.
    /// </summary>
    private readonly System.Windows.Forms.Timer tick = new() { Interval = 500 };
    private readonly CanvasStage stage;
    private Args? args;
    private bool placed;

    /// <summary>
    /// Hooks profile, engine and setting events; OnFormClosed removes the same four handlers and
    /// stops the timer.
    /// </summary>
    public PanelCanvasWindow(IPanelStream stream, IPanelProfiles profiles, SettingsStore store) : base(store)
    {
        this.stream = stream;
        this.profiles = profiles;
        pointers = new PanelPointerPump(stream);
        LockedTitle = "quadaTro Canvas";
        stage = new CanvasStage();
        Body.Add(stage, FlexSize.Fill());
        profiles.Changed += OnProfilesChanged;
        stream.StatusChanged += OnEngineChanged;
        stream.PanelsChanged += OnEngineChanged;
        Settings.PropertyChanged += OnSettingChanged;
        tick.Tick += (_, _) => Watchdog();
        tick.Start();
    }

    protected override SizeF ContentSize => stage.ContentSize;
    /// <summary>
    /// Null until ApplyArgs has run, then one key per profile and source pair, so windows showing
    /// different sources get different keys.
    /// </summary>
    protected override string? BoundsKey => args is null ? null : PanelWindowBounds.CanvasKey(args.ProfileId, args.SourceId);

    protected override void OnFitChanged()
    {
        base.OnFitChanged();
        // Guards against a call that arrives before the constructor has assigned stage, such as
        // one made while the base constructor is still running.
        if (stage is null) return;
        Rebuild();
    }

    public Args? Current => args;

    /// <summary>
    /// Ignores anything that is not Args. The window is placed when the new args carry bounds or
    /// when it has never been placed, so a later call without bounds leaves the window where it is.
    /// Rebuild then runs on the new source.
    /// </summary>
    public void ApplyArgs(object? value)
    {
        if (value is not Args next) return;
        args = next;
        if (next.Fit is { } fit) FitOverride = fit;
        LockedTitle = "quadaTro Panel Canvas - " + next.SourceId;
        if (next.Bounds is not null || !placed)
        {
            placed = true;
            Place(next.Bounds, PlaceDefault);
        }
        Rebuild();
    }

    private void OnProfilesChanged(object? sender, EventArgs e)
    {
        if (!IsDisposed) Rebuild();
    }

    private void OnEngineChanged(object? sender, EventArgs e)
    {
        // Runs SyncFeeds through UiThread.Post rather than directly, and skips it if the window
        // was disposed before the posted call ran.
        UiThread.Post(() =>
        {
            if (!IsDisposed) SyncFeeds();
        });
    }

    private void OnSettingChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        UiThread.Post(() =>
        {
            if (IsDisposed) return;
            // A frame-rate change is applied to live subscriptions in place, and then still falls
            // through to SyncFeeds and Rebuild below.
            if (e.PropertyName == nameof(Settings.PanelTargetFps))
            {
                foreach (var feed in feeds.Values) if (feed.Subscription is not null) feed.Subscription.TargetFps = Settings.PanelTargetFps;
            }
            // These two settings need no change to feeds or layout, so they stop here.
            if (e.PropertyName is nameof(Settings.PanelAlwaysOnTop) or nameof(Settings.PanelLockViewerWindows)) return;
            SyncFeeds();
            Rebuild();
        });
    }

    /// <summary>
    /// Resolves args into a list of CanvasItems, or into a translation key in missing when the
    /// profile or source is gone; in that case the stage shows that text and no views. A fragment
    /// sets a zero-size canvas and one item cropped to the fragment's rectangle with an empty
    /// target, so it fills the window. A template sets its canvas size, background and image, and
    /// adds one item per entry, with the entry's rectangle as the target.
    /// </summary>
    private void Rebuild()
    {
        if (args is null) return;
        var profile = profiles.Find(args.ProfileId);
        var items = new List<CanvasItem>();
        string? missing = null;
        if (profile is null) missing = "panel.settings.canvasMissingProfile";
        else if (args.Type == PanelPlacementType.Fragment)
        {
            var frag = profile.Fragments.FirstOrDefault(f => f.Id == args.SourceId);
            if (frag is null) missing = "panel.settings.canvasMissingElement";
            else
            {
                DisplayTitle = frag.Name;
                stage.SetTemplate(0, 0, Color.Black);
                items.Add(new CanvasItem(frag.PanelId, new RectangleF(frag.X, frag.Y, frag.Width, frag.Height), RectangleF.Empty));
            }
        }
        else
        {
            var template = profile.Templates.FirstOrDefault(t => t.Id == args.SourceId);
            if (template is null) missing = "panel.settings.canvasMissingElement";
            else
            {
                DisplayTitle = template.Name;
                stage.SetTemplate(template.CanvasWidth, template.CanvasHeight, ParseColor(template.BackgroundColor), PanelImages.Get(profiles, template.BackgroundImage));
                foreach (var it in template.Items)
                {
                    var dest = new RectangleF(it.X, it.Y, it.Width, it.Height);
                    // Panel items carry the panel id as their source id and have no crop.
                    if (it.Type == PanelTemplateItemType.Panel) items.Add(new CanvasItem(it.SourceId, RectangleF.Empty, dest));
                    else
                    {
                        // A fragment entry whose fragment no longer exists in the profile is
                        // skipped without a message.
                        var frag = profile.Fragments.FirstOrDefault(f => f.Id == it.SourceId);
                        if (frag is not null) items.Add(new CanvasItem(frag.PanelId, new RectangleF(frag.X, frag.Y, frag.Width, frag.Height), dest));
                    }
                }
            }
        }

        // Anything other than Stretch or OneToOne becomes Contain.
        var fit = Fit == PanelFitMode.Stretch ? SkFrameFit.Stretch : Fit == PanelFitMode.OneToOne ? SkFrameFit.OneToOne : SkFrameFit.Contain;
        stage.Stretch = Fit == PanelFitMode.Stretch;
        var clickDelay = PanelWebLinks.ClickDelay(Settings, profile);
        var children = new List<(SkFrameView View, RectangleF Target)>();
        foreach (var item in items)
        {
            var feed = FeedFor(item.PanelId);
            var panelId = item.PanelId;
            // Each rebuild makes a new view for every item, but the view draws from the feed's
            // shared source, so frames keep flowing across rebuilds. Template items always stretch
            // because their target already carries the canvas scale; fragments follow the window's
            // fit.
            var view = new SkFrameView
            {
                Source = feed.Source,
                Crop = item.Crop,
                Fit = args.Type == PanelPlacementType.Template ? SkFrameFit.Stretch : fit,
                Placeholder = UiText.From(() => PanelTexts.EngineBlocker(stream, Settings) ?? PanelTexts.Waiting(stream.Panels.FirstOrDefault(p => p.Id == panelId)))
            };
            // Input goes to the panel id captured for this item, and pointer events use the
            // profile's click delay.
            view.FramePointer += (_, e) => pointers.Post(panelId, e, clickDelay);
            view.FrameWheel += (_, e) => pointers.PostWheel(panelId, e.X, e.Y, e.DeltaY);
            children.Add((view, item.Target));
        }
        stage.SetItems(children, missing);

        // Feeds whose panel id no longer appears in any item are torn down: pending pointer input
        // is cancelled, the subscription is disposed and the entry is removed. ToList copies the
        // keys so that the dictionary can change inside the loop.
        var used = new HashSet<string>(items.Select(i => i.PanelId));
        foreach (var id in feeds.Keys.Where(k => !used.Contains(k)).ToList())
        {
            pointers.CancelAll(id);
            feeds[id].Subscription?.Dispose();
            feeds.Remove(id);
        }
        // Subscribes any feeds that FeedFor just created, if capture is on.
        SyncFeeds();
    }

    private Feed FeedFor(string panelId)
    {
        // Creates the feed with an empty source on first use; subscribing is left to SyncFeeds.
        if (!feeds.TryGetValue(panelId, out var feed)) feeds[panelId] = feed = new Feed { Source = new SkFrameSource() };
        return feed;
    }

    private void SyncFeeds()
    {
        // Feeds run only while panel capture is enabled and the engine reports it is running.
        // Turning either off disposes each subscription and clears its source, so the last frame
        // is not kept.
        var enabled = Settings.PanelCaptureEnabled && stream.Status.Running;
        foreach (var pair in feeds)
        {
            var feed = pair.Value;
            if (enabled && feed.Subscription is null) Subscribe(pair.Key, feed);
            else if (!enabled && feed.Subscription is not null)
            {
                feed.Subscription.Dispose();
                feed.Subscription = null;
                feed.Source.Clear();
            }
        }
        stage.InvalidateVisual();
    }

    private void Subscribe(string panelId, Feed f)
    {
        var source = f.Source;
        // The callback runs on the engine reader thread. It stamps the arrival time, re-arms the
        // stall retry and pushes the JPEG bytes into the shared source.
        f.Subscription = stream.Subscribe(panelId, Settings.PanelTargetFps, Quality, frame =>
        {
            f.LastFrameAt = Environment.TickCount;
            f.StallNudged = false;
            source.Push(frame.Jpeg);
        });
        // Both are reset for every new subscription, so Watchdog sets its retry flag only after
        // this returns.
        f.SubscribedAt = Environment.TickCount;
        f.Resubscribed = false;
    }

    /// <summary>Resubscribes once a feed that never delivered a frame, and once a matched feed whose frames stopped.</summary>
    private void Watchdog()
    {
        var enabled = Settings.PanelCaptureEnabled && stream.Status.Running;
        var panels = stream.Panels;
        foreach (var pair in feeds)
        {
            var id = pair.Key;
            var f = pair.Value;
            if (f.Subscription is null) continue;
            // Before the first frame there is one retry after 5 s. For example, a feed subscribed
            // at tick 10000 with no frame by tick 15600 gives 5600 > 5000 and resubscribes; with
            // Resubscribed set, later ticks leave it alone. Int subtraction of tick counts keeps
            // working across the counter's wrap.
            if (!f.Source.HasFrame)
            {
                if (!f.Resubscribed && Environment.TickCount - f.SubscribedAt > WatchdogMs)
                {
                    f.Subscription.Dispose();
                    Subscribe(id, f);
                    f.Resubscribed = true;
                }
            }
            else if (enabled && !f.StallNudged && Environment.TickCount - f.LastFrameAt > StallMs && panels.FirstOrDefault(p => p.Id == id)?.GpuMatched == true)
            {
                // Once frames have been seen, a resubscribe happens only when capture is on, more
                // than 8 s have passed since the last frame and the engine lists the panel with
                // GpuMatched true. StallNudged holds this to one try until a frame arrives again.
                f.Subscription.Dispose();
                Subscribe(id, f);
                f.StallNudged = true;
            }
        }
    }

    private static Color ParseColor(string value) => TemplateEditor.ParseColor(value);

    /// <summary>
    /// Centers an 800 by 450 window, scaled by SkDpi, in the working area of the screen under the
    /// cursor. With a 1920 by 1040 working area at the origin and no scaling, left = (1920 - 800) /
    /// 2 = 560 and top = (1040 - 450) / 2 = 295.
    /// </summary>
    private void PlaceDefault()
    {
        placed = true;
        var area = System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Cursor.Position).WorkingArea;
        var size = new Size(SkDpi.Px(this, 800), SkDpi.Px(this, 450));
        Bounds = new Rectangle(area.Left + (area.Width - size.Width) / 2, area.Top + (area.Height - size.Height) / 2, size.Width, size.Height);
    }

    protected override void OnDeactivate(EventArgs e)
    {
        base.OnDeactivate(e);
        // Pending pointer input for every shown panel is cancelled when the window loses
        // activation, and likewise when a pinch begins.
        foreach (var id in feeds.Keys) pointers.CancelAll(id);
    }

    protected override void OnPinchStart()
    {
        foreach (var id in feeds.Keys) pointers.CancelAll(id);
    }

    protected override void OnFormClosed(System.Windows.Forms.FormClosedEventArgs e)
    {
        // The timer and all handlers are removed before subscriptions are disposed, so no event or
        // Watchdog tick reaches the cleared feeds.
        tick.Stop();
        profiles.Changed -= OnProfilesChanged;
        stream.StatusChanged -= OnEngineChanged;
        stream.PanelsChanged -= OnEngineChanged;
        Settings.PropertyChanged -= OnSettingChanged;
        foreach (var pair in feeds)
        {
            pointers.CancelAll(pair.Key);
            pair.Value.Subscription?.Dispose();
        }
        feeds.Clear();
        base.OnFormClosed(e);
    }

    protected override void Dispose(bool disposing)
    {
        // The timer is disposed only here; OnFormClosed just stops it.
        if (disposing) tick.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Crop is the part of the panel frame to show, and is empty for the whole frame. Target is the
    /// rectangle on the template canvas; an empty one makes CanvasStage arrange the view over the
    /// whole canvas area.
    /// </summary>
    private readonly struct CanvasItem(string panelId, RectangleF crop, RectangleF target)
    {
        public string PanelId { get; } = panelId ?? "";
        public RectangleF Crop { get; } = crop;
        public RectangleF Target { get; } = target;
    }

    /// <summary>The template's canvas scaled into the window, with each frame view placed on it.</summary>
    private sealed class CanvasStage : SkElement
    {
        /// <summary>
        /// Views paired with their canvas rectangles, in the order SetItems received them.
        /// </summary>
        private readonly List<(SkFrameView View, RectangleF Target)> items = new();
        private int canvasWidth;
        private int canvasHeight;
        private Color background = Color.Black;
        private string? missing;
        private SkFrameBuffer? image;

        public bool Stretch { get; set; }

        /// <summary>What the stage wants when it is free to choose: its own size for a preset, the crop's for a lone control.</summary>
        public SizeF ContentSize => canvasWidth > 0 && canvasHeight > 0
            ? new SizeF(canvasWidth, canvasHeight)
            : items.Count > 0 && items[0].View.Crop.Width > 0f ? items[0].View.Crop.Size : SizeF.Empty;

        public void SetTemplate(int width, int height, Color bg, SkFrameBuffer? backgroundImage = null)
        {
            canvasWidth = width;
            canvasHeight = height;
            background = bg;
            image = backgroundImage;
        }

        /// <summary>
        /// Replaces all child views at once and stores the text key to show instead of content.
        /// Measure and visual are both invalidated because the item set changed.
        /// </summary>
        public void SetItems(List<(SkFrameView View, RectangleF Target)> list, string? missingKey)
        {
            ClearChildren();
            items.Clear();
            items.AddRange(list);
            foreach (var item in items) AddChild(item.View);
            missing = missingKey;
            InvalidateMeasure();
            InvalidateVisual();
        }

        private RectangleF CanvasRect()
        {
            // With no canvas size, or in Stretch mode, the canvas is the whole stage. Otherwise it
            // is scaled uniformly to fit and centered: a 1920 by 1080 canvas in an 800 by 600
            // stage gives scale min(0.4167, 0.5556) = 0.4167, which is an 800 by 450 rectangle at
            // y = 75.
            if (canvasWidth <= 0 || canvasHeight <= 0 || Stretch) return new RectangleF(PointF.Empty, Bounds.Size);
            var scale = Math.Min(Bounds.Width / canvasWidth, Bounds.Height / canvasHeight);
            var w = canvasWidth * scale;
            var h = canvasHeight * scale;
            return new RectangleF((Bounds.Width - w) / 2f, (Bounds.Height - h) / 2f, w, h);
        }

        protected override SizeF MeasureOverride(SizeF available)
        {
            foreach (var child in Children) child.Measure(available);
            return available;
        }

        protected override void ArrangeOverride(SizeF size)
        {
            var canvas = CanvasRect();
            // Separate horizontal and vertical scales let Stretch distort the canvas; for a
            // uniform canvas rectangle the two are equal. With no canvas size both fall back to 1,
            // so targets are taken as stage pixels.
            var scale = canvasWidth > 0 ? canvas.Width / canvasWidth : 1f;
            var vscale = canvasHeight > 0 ? canvas.Height / canvasHeight : 1f;
            foreach (var (view, target) in items)
            {
                if (target.Width <= 0f || target.Height <= 0f)
                {
                    view.Arrange(canvas);
                    continue;
                }
                view.Arrange(new RectangleF(canvas.X + target.X * scale, canvas.Y + target.Y * vscale, target.Width * scale, target.Height * vscale));
            }
        }

        protected override void Draw(SkCanvas c)
        {
            // The stage is filled black first, so the bars outside a scaled canvas stay black. The
            // template background and image fill only the canvas rectangle, and any missing text
            // is translated and centered over the whole stage.
            var bounds = new RectangleF(PointF.Empty, Bounds.Size);
            c.FillRect(bounds, Color.Black);
            if (canvasWidth > 0) c.FillRect(CanvasRect(), background);
            if (canvasWidth > 0 && image is not null && image.HasFrame) c.DrawFrame(image, CanvasRect(), true);
            if (missing is not null) c.DrawText(Core.I18n.Tr.T(missing), SkFonts.Ui(9f), Color.FromArgb(150, 255, 255, 255), RectangleF.Inflate(bounds, -8f, -8f), new SkTextStyle(ContentAlignment.MiddleCenter, wrap: true, ellipsis: true));
        }
    }
}
