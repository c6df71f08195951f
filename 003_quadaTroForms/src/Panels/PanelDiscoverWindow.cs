/*
 * Builds the panel discovery view: one card per panel that the panel stream reports, with only
 * GPU-matched panels placed in the grid when the hide-empty setting is on. Every stream event and
 * every setting change is posted to the UI thread and runs Rebuild. Rebuild disposes cards whose
 * panels have gone, updates or creates the rest, and refills the grid. A card holds a frame
 * subscription only while capture is enabled and the stream is running. Focus changes retarget
 * each live subscription's frame rate, and a half-second timer redraws the footer so its next-scan
 * countdown keeps moving.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Panels;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Core.Web;
using Kind = quadaTro.Controls.Kind;

namespace quadaTro.Forms.Panels;

// Panel discovery: one card with a live thumbnail per panel, previews slowed down while the window is not focused.
[Window(Key)]
public sealed class PanelDiscoverWindow : ToolWindow
{
    public const string Key = "panel-discover";
    private const int PreviewFps = 2;
    private const int BlurredFps = 1;
    private const int PreviewQuality = 60;

    private readonly IPanelStream stream;
    private readonly IWebAccess web;
    private readonly UserSettings settings;
    private readonly SkAlert blocker;
    private readonly SkAlert blurred;
    /// <summary>
    /// Keyed by panel id and kept across rebuilds, so cards and their subscriptions survive grid
    /// refills. It also holds cards for panels that are currently hidden from the grid.
    /// </summary>
    private readonly Dictionary<string, PanelCard> cards = new();

    private readonly SkLabel intro;
    private readonly WrapPanel grid;
    private readonly SkLabel emptyTitle;
    private readonly SkLabel emptyHint;
    private readonly Flex empty;
    private readonly SkKey showEmpty;
    private readonly ScrollStack scroll;
    private readonly SkLabel footer;
    private readonly SkBadge count;
    private readonly Timer tick = new() { Interval = 500 };
    /// <summary>
    /// Starts false until the first OnActivated, so cards created before then ask for the slow rate
    /// when pause-on-blur is set.
    /// </summary>
    private bool focused;

    public PanelDiscoverWindow(IPanelStream stream, IWebAccess web, SettingsStore store)
    {
        this.stream = stream;
        this.web = web;
        settings = store.Current;
        LockedTitle = "quadaTro Panels";
        TitleKey = "panel.settings.discoveredPanels";
        ResizableBorder = true;
        SetDesignSize(920, 640, false);
        MinimumSize = new Size(SkDpi.Px(this, 420f), SkDpi.Px(this, 320f));

        intro = Ui.Muted("panel.settings.discoverIntro", 10f);
        // Title left empty here; Rebuild fills it from the engine blocker text and toggles
        // visibility.
        blocker = Ui.Alert(Kind.Warning, default, default);
        blurred = Ui.Alert(Kind.Info, "panel.discover.blurred");
        blurred.Visible = false;

        grid = new WrapPanel { Gap = 8f, LineGap = 8f };
        emptyTitle = Ui.Label(default, 12f);
        emptyTitle.Align = ContentAlignment.MiddleCenter;
        emptyHint = Ui.Muted(default, 10f);
        emptyHint.Align = ContentAlignment.MiddleCenter;
        empty = new Flex { Gap = 6f, AlignCenter = true, ChildSize = FlexSize.Content };
        showEmpty = Ui.Button("panel.discover.showEmpty", "EyeOutline", Kind.Neutral);
        // Only flips the setting; any visible refresh has to come through the PropertyChanged
        // handler wired below.
        showEmpty.Click += (_, _) => settings.PanelHideEmptyPanels = false;
        empty.Add(emptyTitle, emptyHint, showEmpty);

        scroll = Layouts.VStack(8f);
        scroll.Add(grid);

        footer = Ui.Muted(UiText.From(FooterText), 10f, false);
        count = Ui.Tag(default);
        TitleBarExtras.Add(count, FlexSize.Content, 20f);

        var body = new Flex { Gap = 8f };
        // The empty state and the scroll both take fill space, but Rebuild keeps at most one of
        // them visible.
        body.Add(intro, FlexSize.Content).Add(blocker, FlexSize.Content).Add(blurred, FlexSize.Content)
            .Add(empty, FlexSize.Fill()).Add(scroll, FlexSize.Fill()).Add(footer, FlexSize.Px(20));
        Body.Add(body, FlexSize.Fill());

        stream.PanelsChanged += OnEngineChanged;
        stream.StatusChanged += OnEngineChanged;
        stream.CandidatesChanged += OnEngineChanged;
        settings.PropertyChanged += OnSettingChanged;
        tick.Tick += (_, _) => footer.InvalidateVisual();
        tick.Start();
        Rebuild();
    }

    /// <summary>
    /// The posted work checks IsDisposed, because it can run after the window has been torn down.
    /// </summary>
    private void OnEngineChanged(object? sender, EventArgs e) => UiThread.Post(() => { if (!IsDisposed) Rebuild(); });

    private void OnSettingChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) =>
        UiThread.Post(() => { if (!IsDisposed) Rebuild(); });

    private bool CaptureOn => settings.PanelCaptureEnabled;

    // what a card asks for right now: a focused window earns the fast rate, a blurred one the slow one whenever that
    // setting is on.
    private int PreviewRate => settings.PanelPauseDiscoveryOnBlur && !focused ? BlurredFps : PreviewFps;

    private void Rebuild()
    {
        var problem = PanelTexts.EngineBlocker(stream, settings);
        blocker.Title = problem is null ? default : UiText.Raw(problem);
        blocker.Visible = problem is not null;

        var all = stream.Panels;
        // Hiding filters the grid only. Cards are still built and updated for every panel in the
        // loop below.
        var shown = settings.PanelHideEmptyPanels ? all.Where(p => p.GpuMatched).ToList() : [.. all];
        var live = CaptureOn && stream.Status.Running;

        var ids = new HashSet<string>(all.Select(p => p.Id));
        // The keys are snapshotted with ToList because removing from the dictionary while
        // enumerating its Keys throws.
        foreach (var stale in cards.Keys.Where(k => !ids.Contains(k)).ToList()) { cards[stale].Dispose(); cards.Remove(stale); }
        // ToDictionary requires each PanelId to be unique; a repeated id throws here.
        var candidates = stream.CandidateRows.ToDictionary(r => r.PanelId);

        // The count is captured as a string, so the translated label can re-evaluate while the
        // number stays fixed.
        var n = shown.Count.ToString();
        count.Text = UiText.From(() => Tr.F("panel.discover.count", ("n", n)));

        var shownSet = new HashSet<string>(shown.Select(p => p.Id));
        grid.Clear();
        foreach (var p in all)
        {
            // Cards for hidden panels are updated too, so they subscribe whenever the stream is
            // live.
            if (!cards.TryGetValue(p.Id, out var card)) cards[p.Id] = card = new PanelCard(this, p.Id);
            candidates.TryGetValue(p.Id, out var cand);
            card.Update(p, cand, live);
            if (shownSet.Contains(p.Id)) grid.Add(card.Root);
        }

        // The empty state shows only when there is no blocker. Example: hide on, three panels,
        // none GPU-matched, no problem gives the noRenderablePanels texts and a visible showEmpty
        // button.
        var isEmpty = shown.Count == 0 && problem is null;
        empty.Visible = isEmpty;
        scroll.Visible = !isEmpty;
        if (all.Count == 0) { emptyTitle.Text = "panel.settings.noPanels"; emptyHint.Text = "panel.settings.noPanelsHint"; }
        else { emptyTitle.Text = "panel.settings.noRenderablePanels"; emptyHint.Text = "panel.settings.noRenderablePanelsHint"; }
        showEmpty.Visible = all.Count > 0 && settings.PanelHideEmptyPanels;

        // The card count may have crossed zero, which decides whether the blurred notice can
        // appear.
        UpdateBlurred();
        Surface.RequestLayout();
    }

    /// <summary>
    /// Checks in order: offline, then not yet scanned (scanning or waiting), then the last scan
    /// result followed by either a scanning suffix or a countdown.
    /// </summary>
    private string FooterText()
    {
        var st = stream.Status;
        if (!st.Running) return Tr.T("panel.settings.statusOffline");
        if (!st.HasScanned) return st.Scanning ? Tr.T("panel.settings.scanning") : Tr.T("panel.settings.scanWaiting");
        var text = Tr.T("panel.settings.lastScan") + ": " + (st.LastScanOk
            ? Tr.T("panel.settings.scanSuccess") + " · " + st.LastScanPanelCount + " " + Tr.T("panel.settings.panelsUnit")
            : Tr.T("panel.settings.scanFailed"));
        if (st.Scanning) return text + "    " + Tr.T("panel.settings.scanning");
        // Subtracts the time elapsed since the status snapshot. Example: NextScanInMs 5000 with
        // the snapshot taken 1200 ms ago gives 3800, which is shown as "4s". A value of zero or
        // less adds nothing.
        var remainMs = st.NextScanInMs - (DateTime.UtcNow - st.SnapshotAt).TotalMilliseconds;
        if (remainMs > 0) text += "    " + Tr.T("panel.settings.nextScan") + " " + (int)Math.Ceiling(remainMs / 1000.0) + "s";
        return text;
    }

    protected override void OnActivated(EventArgs e)
    {
        base.OnActivated(e);
        // This must be set before the loop, because PreviewRate reads focused.
        focused = true;
        foreach (var c in cards.Values) c.SetRate(PreviewRate);
        UpdateBlurred();
    }

    protected override void OnDeactivate(EventArgs e)
    {
        base.OnDeactivate(e);
        focused = false;
        foreach (var c in cards.Values) c.SetRate(PreviewRate);
        UpdateBlurred();
    }

    private void UpdateBlurred()
    {
        if (blurred is null) return;
        // Shown only when unfocused, pause-on-blur is on, and at least one card exists.
        var show = !focused && settings.PanelPauseDiscoveryOnBlur && cards.Count > 0;
        // Returning early avoids a layout pass when nothing changed.
        if (blurred.Visible == show) return;
        blurred.Visible = show;
        Surface.RequestLayout();
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // Detaches every handler and releases the card subscriptions. The timer itself is disposed
        // later in Dispose.
        stream.PanelsChanged -= OnEngineChanged;
        stream.StatusChanged -= OnEngineChanged;
        stream.CandidatesChanged -= OnEngineChanged;
        settings.PropertyChanged -= OnSettingChanged;
        tick.Stop();
        foreach (var c in cards.Values) c.Dispose();
        cards.Clear();
        base.OnFormClosed(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) tick.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Returns null when the web access is not running or has no URLs; otherwise the link is built
    /// from the first URL.
    /// </summary>
    private string? ShareUrl(string panelId)
    {
        if (!web.Running) return null;
        var root = web.Urls.FirstOrDefault();
        return root is null ? null : PanelWebLinks.Panel(root, panelId, settings);
    }

    // ----------------------------------------------------------- a single panel's card

    private sealed class PanelCard : IDisposable
    {
        private readonly PanelDiscoverWindow owner;
        private readonly string panelId;
        private readonly SkFrameView thumb;
        private readonly SkBadge badge;
        private readonly SkLabel size;
        private readonly SkSelect candidate;
        private readonly SkLabel candidateHint;
        private readonly SkKey open;
        private readonly SkKey copy;
        /// <summary>
        /// Owned by the card and non-null only while the last Update saw the stream as live.
        /// </summary>
        private IPanelSubscription? subscription;
        private Timer? copiedTimer;
        /// <summary>
        /// Starting at -1 forces the first Update with two or more candidates to build the options
        /// list.
        /// </summary>
        private int candidateCount = -1;

        public PanelCard(PanelDiscoverWindow owner, string panelId)
        {
            this.owner = owner;
            this.panelId = panelId;

            thumb = new SkFrameView { Interactive = false, Placeholder = "panel.settings.waitingTexture", Cursor = Cursors.Hand };
            thumb.Click += (_, _) => Open();

            badge = Ui.Tag(default);
            size = Ui.Muted(default, 10f, false);
            candidate = new SkSelect { Visible = false };
            candidateHint = Ui.Muted(default, 9f);
            candidateHint.Visible = false;
            // The selected index is sent to the stream as this panel's candidate pick.
            candidate.SelectedChanged += (_, i) => owner.stream.SetCandidatePick(panelId, i);

            open = Ui.Primary("panel.settings.openPanel", "OpenOutline");
            open.Click += (_, _) => Open();
            copy = Ui.Button("panel.settings.copyUrl", "LinkOutline");
            copy.Click += (_, _) => Copy();

            var top = new Flex { Horizontal = true, Gap = 6f };
            top.Add(size, FlexSize.Fill()).Add(candidate, FlexSize.Px(118), 26f);
            var buttons = new Flex { Horizontal = true, Gap = 6f };
            buttons.Add(open, FlexSize.Fill()).Add(copy, FlexSize.Fill());

            Root = new Card { Width = 280f };
            Root.Extra.Add(badge);
            Root.Body.Add(thumb, FlexSize.Px(150), 0).Add(top, FlexSize.Px(26), 0)
                .Add(candidateHint, FlexSize.Content).Add(buttons, FlexSize.Px(24), 0);
        }

        public Card Root { get; }

        public void Update(PanelInfo p, PanelCandidateRow? cand, bool live)
        {
            Root.Title = UiText.Raw(p.Name);
            size.Text = UiText.Raw(p.Width + " × " + p.Height);
            badge.Text = p.GpuMatched ? "panel.settings.ready" : "panel.settings.waitingTexture";
            badge.Tone = (p.GpuMatched ? Kind.Success : Kind.Neutral).ToTone();
            copy.Enabled = owner.web.Running;
            thumb.Placeholder = live ? "panel.settings.waitingTexture" : "panel.settings.previewOffline";

            // A missing candidate row counts as zero. The selector and its hint appear only for
            // two or more candidates.
            var count = cand?.CandidateCount ?? 0;
            candidate.Visible = count > 1;
            candidateHint.Visible = count > 1;
            if (count > 1) candidateHint.Text = UiText.From(() => Tr.F("panel.discover.candidatesHint", ("n", count.ToString())));
            // Options are rebuilt only when the count changes, with index 0 labelled as the
            // newest. The pick is clamped to 0..count-1, so count 3 with Pick 5 selects 2, and
            // Pick -1 selects 0.
            if (count > 1 && count != candidateCount)
            {
                var options = Enumerable.Range(0, count)
                    .Select(i => i == 0 ? UiText.From(() => "0 (" + Tr.T("panel.discover.newest") + ")") : UiText.Raw(i.ToString())).ToList();
                candidate.SetOptions(options, Math.Max(0, Math.Min(count - 1, cand!.Pick)));
            }
            else if (count > 1 && candidate.SelectedIndex != cand!.Pick)
            {
                candidate.SetOptions(candidate.Options, Math.Max(0, Math.Min(count - 1, cand.Pick)));
            }
            candidateCount = count;

            // Uses the owner's rate at the moment of subscribing. Going offline disposes the
            // subscription and clears the thumbnail.
            if (live && subscription is null)
                subscription = owner.stream.Subscribe(panelId, owner.PreviewRate, PreviewQuality, f => thumb.Push(f.Jpeg));
            else if (!live && subscription is not null) { subscription.Dispose(); subscription = null; thumb.Clear(); }
        }

        public void SetRate(int fps)
        {
            // Does nothing without a subscription; a later subscribe reads PreviewRate itself.
            if (subscription is not null) subscription.TargetFps = fps;
        }

        private void Open() => PanelLayouts.OpenViewer(new PanelViewerWindow.Args(panelId, null, null));

        private void Copy()
        {
            var url = owner.ShareUrl(panelId);
            if (url is null) return;
            // If the clipboard write fails, the method gives up quietly and the button label stays
            // unchanged.
            try { Clipboard.SetText(url); } catch (ExternalException) { return; }
            copy.Text = "panel.settings.copied";
            // A repeated click disposes the pending timer, so the two seconds restart. The tick
            // handler disposes its own timer and restores the label.
            copiedTimer?.Dispose();
            (copiedTimer = new Timer { Interval = 2000 }).Tick += (_, _) => { copiedTimer?.Dispose(); copiedTimer = null; copy.Text = "panel.settings.copyUrl"; };
            copiedTimer.Start();
        }

        public void Dispose()
        {
            subscription?.Dispose();
            subscription = null;
            copiedTimer?.Dispose();
            copiedTimer = null;
        }
    }
}
