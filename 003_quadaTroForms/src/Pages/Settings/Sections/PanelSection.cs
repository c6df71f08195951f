/*
 * Builds the panel settings page as cards of switches, sliders, numbers and selects, each writing
 * its value straight into Settings from its change callback. Build runs once and wires local
 * closures: the stable-flight switch shows or hides its seconds row, the quick-run select updates
 * a captured index that the run button reads, and RefreshDiag sets alert visibility from the panel
 * stream status. Later diagnostics updates come from StatusChanged events and an asynchronous
 * antivirus lookup, both posted to the UI thread before rows are touched. Every visibility change
 * is followed by InvalidateMeasure on the card and the section so heights are recomputed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Panels;
using quadaTro.Core.Settings;
using quadaTro.Core.Threading;
using quadaTro.Forms.Panels;

namespace quadaTro.Forms.Pages.Settings.Sections;

[Section("panel", "settings.cat.panel", "TvOutline", 9, SubscriptionLock = "panel.settings.subscribe")]
internal sealed class PanelSection : SettingsSection
{
    /// <summary>
    /// The capture-method select lists its labels in this same order and stores Methods[i] for the
    /// chosen index i, so reordering this array without the labels would save the wrong method.
    /// </summary>
    private static readonly PanelCaptureMethod[] Methods =
    {
        PanelCaptureMethod.PresentBackBuffer,
        PanelCaptureMethod.FrameBoundary,
        PanelCaptureMethod.EclBarriers,
        PanelCaptureMethod.EclBare,
    };

    // Settings put back when this section is reset.
    protected override string[] ResetKeys => new[]
    {
        nameof(AppSettings.PanelAlwaysOnTop),
        nameof(AppSettings.PanelAutoRunOnAircraftMatch),
        nameof(AppSettings.PanelCaptureEnabled),
        nameof(AppSettings.PanelCaptureMethod),
        nameof(AppSettings.PanelDebugOverlay),
        nameof(AppSettings.PanelFitMode),
        nameof(AppSettings.PanelNativeCaptureCoexist),
        nameof(AppSettings.PanelHideEmptyPanels),
        nameof(AppSettings.PanelLockViewerWindows),
        nameof(AppSettings.PanelPauseDiscoveryOnBlur),
        nameof(AppSettings.PanelStableFlightWaitSeconds),
        nameof(AppSettings.PanelTargetFps),
        nameof(AppSettings.PanelTextureTypeFilter),
        nameof(AppSettings.PanelTouchClickDelayMs),
        nameof(AppSettings.PanelWaitForStableFlight),
    };

    /// <summary>
    /// Creates the Capture, Tools, Display, Advanced and Diagnostics cards in that order; the Tools
    /// card also gets the quick-run row when a saved profile has a non-empty layout.
    /// </summary>
    protected override void Build()
    {
        var capture = AddCard("panel.settings.capture");
        var pending = capture.AddAlert(Kind.Info, "panel.settings.capturePending");
        Hint(capture.AddSwitchGrid().Add("panel.settings.enableCapture", Settings.PanelCaptureEnabled,
            v => Settings.PanelCaptureEnabled = v), "panel.settings.enableCaptureHint");
        Hint(capture.AddSwitchGrid().Add("panel.settings.autoOpenLayout",
                Settings.PanelAutoRunOnAircraftMatch, v => Settings.PanelAutoRunOnAircraftMatch = v),
            "panel.settings.autoOpenLayoutHint");
        // Declared before the switch so its callback can capture it; the row is only assigned
        // further down, hence the null check inside the callback.
        FormRow stableSeconds = null;
        Hint(capture.AddSwitchGrid().Add("panel.settings.waitStableFlight",
            Settings.PanelWaitForStableFlight,
            on =>
            {
                Settings.PanelWaitForStableFlight = on;
                if (stableSeconds != null) stableSeconds.Visible = on;
                // Showing or hiding the seconds row changes the card height, so both the card and
                // the whole section must remeasure.
                capture.InvalidateMeasure();
                InvalidateMeasure();
            }), "panel.settings.waitStableFlightHint");
        // Accepts 5 to 120 seconds; the value arrives as a non-integer type and is truncated by
        // the cast.
        stableSeconds = capture.AddNumber("panel.settings.stableFlightSeconds",
            Settings.PanelStableFlightWaitSeconds, 5, 120,
            v => Settings.PanelStableFlightWaitSeconds = (int)v, "s");
        // Matches the row to the saved switch state before any toggle happens.
        stableSeconds.Visible = Settings.PanelWaitForStableFlight;

        var tools = AddCard("panel.settings.tools");
        var discover = Ui.Button("panel.settings.openWindow", "SearchOutline");
        discover.Click += (s, e) => WindowManager.Show("panel-discover");
        Hint(tools.AddAction("panel.settings.discover", discover), "panel.settings.discoverHint");
        var profiles = Ui.Button("panel.settings.openWindow", "LayersOutline");
        profiles.Click += (s, e) => WindowManager.Show("panel-profiles");
        Hint(tools.AddAction("panel.settings.profiles", profiles), "panel.settings.profilesHint");

        // Quick-run a saved window layout; only shown when at least one saved
        // profile has a layout.
        if (PanelProfiles != null)
        {
            // Keeps only profiles whose Layout is non-null and has at least one placement;
            // profiles without a layout never appear in the select.
            var withLayout = (from x in PanelProfiles.Profiles
                              where x.Layout is { Placements.Count: > 0 }
                              select x).ToList();
            if (withLayout.Count > 0)
            {
                // Falls back to an empty title when the sim is not running or reports no title,
                // which skips matching below.
                var title = Sim?.Running == true ? Sim.AircraftTitle ?? "" : "";
                var match = title.Length > 0 ? PanelProfiles.MatchForAircraft(title) : null;
                // IndexOf gives -1 when there is no match or the matched profile has no layout;
                // for example a match absent from withLayout yields -1, clamped to 0, so the first
                // entry is preselected.
                var chosen = Math.Max(0, withLayout.IndexOf(match));
                // A profile gets the match tag when it is the matched profile itself or when
                // PanelLayouts.AircraftMatches accepts it for the current title.
                var labels = withLayout.Select(x => UiText.Raw(x.Name + "  ·  " + x.Layout.Placements.Count + " "
                    + Tr.T("panel.profiles.windowsUnit")
                    + ((x == match || PanelLayouts.AircraftMatches(x, title))
                        ? "  ·  " + Tr.T("panel.profiles.matchTag") : "")))
                    .ToList();
                tools.AddSelect("panel.profiles.quickRun", labels, chosen, i => chosen = i);
                var run = Ui.Primary("panel.settings.runLayout", "PlayOutline");
                // Reads the list captured at build time, so profiles saved after this page was
                // built are not offered until Build runs again.
                run.Click += (s, e) => PanelLayouts.Run(withLayout[chosen], FindForm());
                var close = Ui.Button("panel.settings.closeAllWindows", "CloseCircleOutline");
                close.Click += (s, e) => PanelLayouts.CloseAll();
                tools.AddAction("panel.settings.windowLayout", run, close);
            }
        }

        var display = AddCard("panel.settings.display");
        Hint(display.AddSwitchGrid().Add("panel.settings.hideEmpty", Settings.PanelHideEmptyPanels,
            v => Settings.PanelHideEmptyPanels = v), "panel.settings.hideEmptyHint");
        Hint(display.AddSwitchGrid().Add("panel.settings.pauseOnBlur", Settings.PanelPauseDiscoveryOnBlur,
            v => Settings.PanelPauseDiscoveryOnBlur = v), "panel.settings.pauseOnBlurHint");
        Hint(display.AddSlider("panel.settings.targetFps", Settings.PanelTargetFps, 10, 120,
            v => Settings.PanelTargetFps = v, v => $"{v} fps"), "panel.settings.targetFpsHint");
        // The segment index is cast straight to PanelFitMode, so the option order must follow the
        // enum's numeric values.
        Hint(display.AddSegmented("panel.settings.fitMode",
                Options("panel.settings.fitContain", "panel.settings.fitStretch", "panel.settings.fitNative"),
                (int)Settings.PanelFitMode, i => Settings.PanelFitMode = (PanelFitMode)i),
            "panel.settings.fitModeHint");
        Hint(display.AddNumber("panel.settings.clickDelay", Settings.PanelTouchClickDelayMs, 0, 5000,
            v => Settings.PanelTouchClickDelayMs = (int)v, "ms", 50), "panel.settings.clickDelayHint");
        Hint(display.AddSwitchGrid().Add("panel.settings.alwaysOnTop", Settings.PanelAlwaysOnTop,
            v => Settings.PanelAlwaysOnTop = v), "panel.settings.alwaysOnTopHint");
        Hint(display.AddSwitchGrid().Add("panel.settings.lockWindows", Settings.PanelLockViewerWindows,
            v => Settings.PanelLockViewerWindows = v), "panel.settings.lockWindowsHint");

        var advanced = AddCard("panel.settings.advanced");
        // A saved method not found in Methods shows as the first option.
        Hint(advanced.AddSelect("panel.settings.captureMethod",
                Options("panel.settings.methodPresent", "panel.settings.methodFrameBoundary",
                    "panel.settings.methodEclBarriers", "panel.settings.methodEclBare"),
                MethodIndex(Settings.PanelCaptureMethod),
                i => Settings.PanelCaptureMethod = Methods[i]), "panel.settings.captureMethodHint");
        Hint(advanced.AddSwitchGrid().Add("panel.settings.textureFilter", Settings.PanelTextureTypeFilter,
            v => Settings.PanelTextureTypeFilter = v), "panel.settings.textureFilterHint");
        Hint(advanced.AddSwitchGrid().Add("panel.settings.debugOverlay", Settings.PanelDebugOverlay,
            v => Settings.PanelDebugOverlay = v), "panel.settings.debugOverlayHint");
        Hint(advanced.AddSwitchGrid().Add("panel.settings.nativeCaptureCoexist",
                Settings.PanelNativeCaptureCoexist, v => Settings.PanelNativeCaptureCoexist = v),
            "panel.settings.nativeCaptureCoexistHint");

        FormPanel diag = AddCard("panel.settings.diagnostics");
        // Copied into a local so every closure below reads the same stream instance, which may be
        // null.
        IPanelStream stream = PanelStream;
        diag.AddValue("panel.settings.aircraft",
            UiText.From(() => Sim?.Running == true && !string.IsNullOrEmpty(Sim.AircraftTitle)
                ? Sim.AircraftTitle : "—"));
        // Shows "DirectX 11" when the status reports GraphicsApi 11; a null stream, null status or
        // an API of zero shows a dash.
        diag.AddValue("panel.settings.directX",
            UiText.From(() => stream?.Status is { GraphicsApi: > 0 } st
                ? "DirectX " + st.GraphicsApi : "—"));
        FormRow dx11 = diag.AddAlert(Kind.Warning, "panel.settings.directXUnsupported");
        FormRow admin = diag.AddAlert(Kind.Danger, "panel.settings.adminRequired");
        FormRow conflict = diag.AddAlert(Kind.Warning, "panel.settings.communityConflict",
            UiText.From(() => PanelTexts.ConflictText() ?? ""));
        // Captured by the text lambda, which reads it each time the text is produced, so assigning
        // names later changes the alert without rebuilding it.
        string avNames = "";
        var avText = UiText.From(() =>
            Tr.F("panel.settings.antivirusNote", ("names", avNames)));
        var avAlert = Ui.Alert(Kind.Info, "panel.settings.antivirusTitle", avText);
        var avDismiss = Ui.Button("panel.settings.antivirusDismiss", "CheckmarkOutline");
        avAlert.Trailing = avDismiss;
        FormRow av = diag.AddFull(avAlert);
        // Stays hidden until the asynchronous lookup reports at least one product.
        av.Visible = false;
        diag.AddAlert(Kind.Info, "panel.settings.interactionNote");

        void RefreshDiag()
        {
            // Without a stream the Stopped status is used, so the pending-capture alert shows and
            // the DirectX 11 row stays tied to that status.
            var st = stream?.Status ?? PanelEngineStatus.Stopped;
            pending.Visible = !st.Running;
            dx11.Visible = st.GraphicsApi == 11;
            // The admin alert needs both a non-elevated process and one of the two engine issues;
            // either issue alone with admin rights shows nothing.
            admin.Visible = !st.IsAdmin && (st.Issue == PanelEngineIssue.EngineDependencyFailed
                                            || st.Issue == PanelEngineIssue.EngineHookRejected);
            conflict.Visible = PanelCommunityConflicts.BaseInstrumentOverrides.Count > 0;
            diag.InvalidateVisual();
            InvalidateMeasure();
        }

        // Runs once so the alerts reflect the current status before any StatusChanged event
        // arrives.
        RefreshDiag();
        avDismiss.Click += (s, e) =>
        {
            // Persisted so later builds skip the antivirus lookup entirely.
            Settings.PanelAntivirusNoteDismissed = true;
            av.Visible = false;
            diag.InvalidateMeasure();
            InvalidateMeasure();
        };
        if (!Settings.PanelAntivirusNoteDismissed)
            PanelAntivirus.ThirdPartyAsync().ContinueWith(t => UiThread.Post(() =>
            {
                // Ignores faulted or cancelled lookups, an empty result, and a dismissal that
                // happened while the lookup was still running.
                if (t.Status != TaskStatus.RanToCompletion || t.Result.Count == 0
                    || Settings.PanelAntivirusNoteDismissed) return;
                avNames = string.Join(", ", t.Result);
                av.Visible = true;
                diag.InvalidateMeasure();
                InvalidateMeasure();
            }));
        // Status events may come from another thread, so RefreshDiag is posted to the UI thread
        // rather than called directly.
        if (stream != null) stream.StatusChanged += (s, e) => UiThread.Post(RefreshDiag);
    }

    /// <summary>
    /// Stores the key string itself as the tooltip of the row's root element.
    /// </summary>
    private static void Hint(FormRow row, string key) => row.Root.ToolTip = key;

    /// <summary>
    /// Unknown methods map to index 0, the PresentBackBuffer entry.
    /// </summary>
    private static int MethodIndex(PanelCaptureMethod m) => Math.Max(0, Array.IndexOf(Methods, m));
}
