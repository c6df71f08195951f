/*
 * Builds the flight replay page and keeps it in step with a shared replay store. The constructor
 * assembles the controls: player buttons, a seek slider, a speed strip, flight readouts and a
 * recording drawer. Each button routes its work through Run, which marks the view busy, awaits a
 * ReplayFunctions call and reports the ReplayResult. Refresh then rebuilds every label, readout
 * and enabled state from the store. The store's PropertyChanged triggers Refresh only while the
 * page is active, and Activate refreshes once to catch changes missed while hidden. Slider drags
 * go through Seek, which coalesces targets so that only the latest frame is sent after each jump
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Replay;
using quadaTro.Functions.Replay;

namespace quadaTro.Forms.Pages.Flight;

/// <summary>
/// 飞行记录/回放页面。左侧是播放器：进度条、播放速度与飞行读数、动态文字；右侧是录制：状态、录制、加载、录制物体、
/// 即时回放、高光、剪辑、动态文字、相机、Play as AI、Ghost，以及 KML 导出/导入与视频导出。
/// </summary>
public sealed class ReplayView : SkElement
{
    /// <summary>
    /// Used for every number and time format so that readouts and generated file names do not
    /// depend on the user's culture.
    /// </summary>
    static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;

    /// <summary>
    /// Kept in the same order as the five speed tab labels, so a tab index maps straight to a
    /// ReplaySpeed and back; index 2 is Normal, the tab selected at start.
    /// </summary>
    static readonly ReplaySpeed[] Speeds =
    {
        ReplaySpeed.Quarter, ReplaySpeed.Half, ReplaySpeed.Normal, ReplaySpeed.Double, ReplaySpeed.Quadruple
    };

    // ---------------- 依赖 ----------------
    readonly ReplayStore store;
    readonly ReplayFunctions functions;

    // ---------------- 界内控件 ----------------
    private readonly Flex root;
    private readonly SkAlert notConnected;

    private readonly SkKey toStart, back, playPause, stop, forward, toEnd, takeControl;
    private readonly SkKey @record, load, loadMany, recordObjects;
    private readonly SkKey instant, highlightsKey;
    private readonly SkKey cutPoint, cutUndo, cutSave;
    private readonly SkKey textAdd, textDelete;
    private readonly SkKey flyBy, zoomIn, zoomOut, flyByTarget, cameraCycle, director;
    private readonly SkKey playAsAi, ghost, changeView, pathMarkers;
    private readonly SkKey kmlExport, kmlImport, videoExport, telemetry;
    private readonly SkSlider slider;
    private readonly SkScreen time;
    private readonly SkTabStrip speed;
    private readonly KeyValueGrid readout;
    private readonly SkLabel status;
    private readonly SkLabel dynamicText;

    // ---------------- 状态 ----------------
    private bool active, updating, busy, seeking;    // busy：按钮后的后台操作执行期间，禁用控件
    /// <summary>
    /// Holds -1 when no target frame is waiting.
    /// </summary>
    private int pendingSeek = -1;                    // 拖动进度条时合并的目标帧
    /// <summary>
    /// Refresh shows the export status line whenever this is 0 or more, ahead of every other
    /// status.
    /// </summary>
    private int exportProgress = -1;                 // 视频导出百分比，0–100，-1 为未在导出

    // ----------------------------------------------------------------
    //  构造
    // ----------------------------------------------------------------

    public ReplayView(ReplayStore store, ReplayFunctions functions)
    {
        this.store = store;
        this.functions = functions;

        notConnected = new SkAlert
        {
            Kind = Kind.Warning,
            Icon = "FilmOutline",
            Title = "flight.replay.notConnected",
            Text = "flight.replay.notConnectedText"
        };

        // ---- 播放器 ----
        toStart = Icon("PlaySkipBackOutline", "flight.replay.toStart", () => functions.GoStart());
        back = Icon("PlayBackOutline", "flight.replay.back", () => functions.Step(-10));
        playPause = Ui.Primary("flight.replay.play", "PlayOutline");
        // Passes the store's current Playing flag so the call knows whether to pause or resume.
        playPause.Click += async (s, e) => await Run(() => functions.TogglePlay(store.Playing));
        stop = Ui.Button("flight.replay.stop", "StopOutline");
        stop.Click += async (s, e) => await Run(functions.Stop);
        forward = Icon("PlayForwardOutline", "flight.replay.forward", () => functions.Step(10));
        toEnd = Icon("PlaySkipForwardOutline", "flight.replay.toEnd", () => functions.GoEnd());
        takeControl = Ui.Button("flight.replay.takeControl", "AirplaneOutline");
        takeControl.Click += async (s, e) => await Run(functions.TakeControl);

        var buttons = new Flex { Horizontal = true, Gap = 4 };
        buttons.Add(toStart, FlexSize.Content).Add(back, FlexSize.Content).Add(playPause, FlexSize.Content)
            .Add(stop, FlexSize.Content).Add(forward, FlexSize.Content).Add(toEnd, FlexSize.Content)
            .Add(new Flex(), FlexSize.Fill())
            .Add(takeControl, FlexSize.Content);

        // The maximum starts at 0 and is reset to FrameCount − 1 on each Refresh.
        slider = new SkSlider { Minimum = 0, Maximum = 0 };
        // Value changes made by Refresh run with updating set, so only user moves start a seek;
        // the returned task is discarded on purpose, because Seek handles its own errors.
        slider.ValueChanged += (s, v) => { if (!updating) _ = Seek(v); };
        // Refresh leaves the slider value alone while it is being dragged, so a final refresh at
        // drag end snaps the slider to the frame the store actually reached.
        slider.DragEnded += (s, v) => Refresh();
        time = new SkScreen { Text = UiText.Raw("--"), Mono = true, Align = ContentAlignment.MiddleCenter };
        var line = new Flex { Horizontal = true, Gap = 6 };
        line.Add(slider, FlexSize.Fill()).Add(time, FlexSize.Px(170));

        speed = new SkTabStrip
        {
            Style = SkStripStyle.Box, FontPx = 9f, Pad = 2, Gap = 2, ToolTip = "flight.replay.speed"
        };
        speed.SetItems(new[]
        {
            UiText.Tran("flight.replay.slow4"), UiText.Tran("flight.replay.slow2"), UiText.Raw("1x"),
            UiText.Tran("flight.replay.fast2"), UiText.Tran("flight.replay.fast4")
        });
        speed.SelectedIndex = 2;
        speed.SelectedChanged += async (s, i) =>
        {
            // Ignores values set by Refresh and the -1 that Array.IndexOf yields when the store's
            // speed is not in Speeds.
            if (updating || i < 0) return;
            await Run(() => functions.SetSpeed(Speeds[i]));
        };
        var speedLine = new Flex { Horizontal = true };
        speedLine.Add(speed, FlexSize.Content).Add(new Flex(), FlexSize.Fill());

        readout = new KeyValueGrid { Columns = 4 };
        // Each key serves both as the readout's label and as the id that Refresh later passes to
        // Set.
        foreach (var key in new[]
        {
            "flight.replay.time", "altitude", "pitch", "bank", "heading", "verticalSpeed", "airSpeed",
            "flight.replay.frame"
        })
        {
            readout.Add(key, key, "--");
        }

        dynamicText = new SkLabel { FontPx = 10f, Wrap = true, Visible = false };

        var playerStack = new ScrollStack { Gap = 4 };
        playerStack.Add(buttons, FlexSize.Px(27))
            .Add(line, FlexSize.Px(26))
            .Add(speedLine, FlexSize.Px(22))
            .Add(readout, FlexSize.Content)
            .Add(dynamicText, FlexSize.Content);

        var player = new SkPanel { Title = "flight.replay.player", Content = playerStack };

        // ---- 录制（右侧抽屉） ----
        status = new SkLabel { FontPx = 10f, Dim = false, Wrap = true };
        @record = Ui.Danger("flight.replay.record", "RadioButtonOnOutline");
        @record.Click += async (s, e) => await Record();
        load = Ui.Button("flight.replay.load", "FolderOpenOutline");
        load.Click += async (s, e) => await Load(false);
        loadMany = Ui.Button("flight.replay.loadMany", "AlbumsOutline");
        loadMany.Click += async (s, e) => await Load(true);
        recordObjects = Ui.Button("flight.replay.recordObjects", "PeopleOutline");
        recordObjects.Click += async (s, e) => await RecordObjects();

        var fileRow = new WrapPanel { Uniform = true, Stretch = false, Gap = 4, LineGap = 4 };
        fileRow.Add(@record, load, loadMany, recordObjects);

        instant = Ui.Button("flight.replay.instant", "RefreshCircleOutline");
        instant.ToolTip = "flight.replay.instantHint";
        // The toggle buttons here and below send the opposite of the store's current flag, so the
        // store stays the only source of the on/off state.
        instant.Click += async (s, e) => await Run(() => functions.SetInstantReplay(!store.InstantReplay));
        highlightsKey = Ui.Button("flight.replay.highlights", "SparklesOutline");
        highlightsKey.ToolTip = "flight.replay.highlightsHint";
        highlightsKey.Click += async (s, e) => await Run(() => functions.SetHighlights(!store.Highlights));
        var modeRow = new WrapPanel { Uniform = true, Stretch = false, Gap = 4, LineGap = 4 };
        modeRow.Add(instant, highlightsKey);

        cutPoint = Ui.Button("flight.replay.cutPoint", "CutOutline");
        cutPoint.ToolTip = "flight.replay.cutHint";
        cutPoint.Click += async (s, e) => await Run(functions.CutPoint);
        cutUndo = Ui.Button("flight.replay.cutUndo", "ArrowUndoOutline");
        cutUndo.Click += async (s, e) => await Run(functions.CutUndo);
        cutSave = Ui.Button("flight.replay.cutSave", "SaveOutline");
        // The second argument makes Run show a success message; most other actions only report
        // failures.
        cutSave.Click += async (s, e) => await Run(functions.CutSave, "flight.replay.cutSaved");
        var cutRow = new WrapPanel { Uniform = true, Stretch = false, Gap = 4, LineGap = 4 };
        cutRow.Add(cutPoint, cutUndo, cutSave);

        textAdd = Ui.Button("flight.replay.textAdd", "ChatboxEllipsesOutline");
        textAdd.Click += async (s, e) => await AddText();
        textDelete = Ui.Button("flight.replay.textDelete", "TrashOutline");
        textDelete.Click += async (s, e) => await Run(functions.DeleteDynamicText);
        var textRow = new WrapPanel { Uniform = true, Stretch = false, Gap = 4, LineGap = 4 };
        textRow.Add(textAdd, textDelete);

        flyBy = Ui.Button("flight.replay.flyBy", "VideocamOutline");
        flyBy.ToolTip = "flight.replay.flyByHint";
        flyBy.Click += async (s, e) => await Run(() => functions.SetFlyBy(!store.FlyBy));
        zoomIn = Ui.Button("flight.replay.zoomIn", "AddCircleOutline");
        zoomIn.Click += async (s, e) => await Run(() => functions.FlyByZoom(1));
        zoomOut = Ui.Button("flight.replay.zoomOut", "RemoveCircleOutline");
        zoomOut.Click += async (s, e) => await Run(() => functions.FlyByZoom(-1));
        flyByTarget = Ui.Button("flight.replay.flyByTarget", "LocateOutline");
        flyByTarget.Click += async (s, e) => await PickFlyByTarget();
        cameraCycle = Ui.Button("flight.replay.cameraCycle", "RepeatOutline");
        cameraCycle.ToolTip = "flight.replay.cameraCycleHint";
        cameraCycle.Click += async (s, e) => await Run(() => functions.SetCameraCycle(!store.CameraCycle));
        director = Ui.Button("flight.replay.director", "FilmOutline");
        director.ToolTip = "flight.replay.directorHint";
        director.Click += async (s, e) => await Run(() => functions.SetDirector(!store.Director));

        var cameraRow = new WrapPanel { Uniform = true, Stretch = false, Gap = 4, LineGap = 4 };
        cameraRow.Add(flyBy, zoomIn, zoomOut, flyByTarget, cameraCycle, director);

        playAsAi = Ui.Button("flight.replay.playAsAi", "AirplaneOutline");
        playAsAi.Click += async (s, e) => await PlayAsAi();
        ghost = Ui.Button("flight.replay.ghost", "EyeOffOutline");
        ghost.ToolTip = "flight.replay.ghostHint";
        ghost.Click += async (s, e) => await Run(() => functions.SetGhost(!store.Ghost));
        changeView = Ui.Button("flight.replay.changeView", "SwapHorizontalOutline");
        changeView.Click += async (s, e) => await Run(functions.ChangeView);
        pathMarkers = Ui.Button("flight.replay.pathMarkers", "FootstepsOutline");
        pathMarkers.ToolTip = "flight.replay.pathMarkersHint";
        pathMarkers.Click += async (s, e) => await Run(() => functions.SetPathMarkers(!store.PathMarkers));
        var aiRow = new WrapPanel { Uniform = true, Stretch = false, Gap = 4, LineGap = 4 };
        aiRow.Add(playAsAi, ghost, changeView, pathMarkers);

        kmlExport = Ui.Button("flight.replay.kmlExport", "EarthOutline");
        kmlExport.Click += async (s, e) => await ExportKml();
        kmlImport = Ui.Button("flight.replay.kmlImport", "DownloadOutline");
        kmlImport.Click += async (s, e) => await ImportKml();
        videoExport = Ui.Button("flight.replay.videoExport", "VideocamOutline");
        videoExport.Click += async (s, e) => await ExportVideo();
        telemetry = Ui.Button("flight.replay.telemetry", "AnalyticsOutline");
        // Opens a window directly rather than through Run, so this button is not blocked while
        // busy; Refresh still enables it only when a loaded file exists.
        telemetry.Click += (s, e) => WindowManager.Show("replay-telemetry");
        var fileRow2 = new WrapPanel { Uniform = true, Stretch = false, Gap = 4, LineGap = 4 };
        fileRow2.Add(kmlExport, kmlImport, videoExport, telemetry);

        var drawer = new ScrollStack { Gap = 4 };
        drawer.Add(status, FlexSize.Content)
            .Add(fileRow, FlexSize.Content)
            .Add(modeRow, FlexSize.Content)
            .Add(new SkDivider { Text = "flight.replay.cut" }, FlexSize.Content)
            .Add(cutRow, FlexSize.Content)
            .Add(new SkDivider { Text = "flight.replay.text" }, FlexSize.Content)
            .Add(textRow, FlexSize.Content)
            .Add(new SkDivider { Text = "flight.replay.cameraGroup" }, FlexSize.Content)
            .Add(cameraRow, FlexSize.Content)
            .Add(new SkDivider { Text = "flight.replay.aiGroup" }, FlexSize.Content)
            .Add(aiRow, FlexSize.Content)
            .Add(new SkDivider { Text = "flight.replay.fileGroup" }, FlexSize.Content)
            .Add(fileRow2, FlexSize.Content);

        var recordPanel = new SkPanel { Title = "flight.replay.recordPanel", Content = drawer };

        var grid = new Flex { Horizontal = true, Gap = 4 };
        // The player column gets 1.6 shares of the width against 1 for the recording panel.
        grid.Add(player, FlexSize.Fill(1.6f)).Add(recordPanel, FlexSize.Fill(1f));

        root = new Flex { Gap = 4 };
        root.Add(notConnected).Add(grid, FlexSize.Fill());
        AddChild(root);
        // Refresh is triggered from here on, but only while active is set.
        store.PropertyChanged += OnStoreChanged;
    }

    /// <summary>把一个图标操作做成播放器按钮（错误时弹出提示）。</summary>
    private SkKey Icon(string icon, UiText tip, Func<Task<ReplayResult>> action)
    {
        // Every icon button shares Run, so a click during another operation is ignored and
        // failures raise a warning dialog.
        var key = Ui.IconButton(icon, tip);
        key.Click += async (s, e) => await Run(action);
        return key;
    }

    // ----------------------------------------------------------------
    //  排布
    // ----------------------------------------------------------------

    protected override void ArrangeOverride(SizeF size)
    {
        root.Arrange(new RectangleF(PointF.Empty, size));
    }

    // ----------------------------------------------------------------
    //  激活
    // ----------------------------------------------------------------

    public void Activate()
    {
        // Refreshes right away, because store changes that arrived while the page was inactive did
        // not reach the controls.
        active = true;
        Refresh();
    }

    public void Deactivate()
    {
        // Later store changes are ignored until Activate is called again.
        active = false;
    }

    private void OnStoreChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (active) Refresh();
    }

    // ----------------------------------------------------------------
    //  刷新
    // ----------------------------------------------------------------

    /// <summary>按当前回放状态刷新界面。</summary>
    public void Refresh()
    {
        var connected = store.Connected;
        var loaded = store.FrameCount > 0;

        bool alertWasVisible = notConnected.Visible;
        notConnected.Visible = !connected;

        updating = true;
        // With no frames loaded the range collapses to 0..0 instead of going negative; with 100
        // frames it becomes 0..99.
        slider.Maximum = Math.Max(0, store.FrameCount - 1);
        // Clamps the store index into range, so index 120 with 100 frames shows 99; it is skipped
        // while dragging so the thumb does not jump under the pointer.
        if (!slider.IsDragging) slider.Value = Math.Max(0, Math.Min(store.FrameIndex, slider.Maximum));
        speed.SelectedIndex = Array.IndexOf(Speeds, store.Speed);
        updating = false;

        // 读数。
        var frame = store.Frame;
        // A frame whose Time is still the default DateTime counts as no data, and every readout
        // then shows dashes.
        bool hasFrame = frame != null && frame.Time != default(DateTime);
        // With frame index 0 of 100 this reads the local clock time, three spaces, then "1 / 100",
        // because the shown frame number is one-based.
        time.Text = !loaded
            ? UiText.Raw("--")
            : UiText.Raw((hasFrame ? frame!.Time.ToLocalTime().ToString("HH:mm:ss", Inv) : "--:--:--") +
                         "   " + (store.FrameIndex + 1).ToString(Inv) + " / " + store.FrameCount.ToString(Inv));
        readout.Set("flight.replay.time", hasFrame ? frame!.Time.ToLocalTime().ToString("HH:mm:ss", Inv) : "--");
        readout.Set("altitude", hasFrame ? frame!.AltitudeFeet.ToString("0", Inv) + " ft" : "--");
        readout.Set("pitch", hasFrame ? frame!.Pitch.ToString("0", Inv) + "°" : "--");
        readout.Set("bank", hasFrame ? frame!.Bank.ToString("0", Inv) + "°" : "--");
        readout.Set("heading", hasFrame ? frame!.Heading.ToString("0", Inv) + "°" : "--");
        readout.Set("verticalSpeed", hasFrame ? frame!.VerticalSpeed.ToString("0", Inv) + " fpm" : "--");
        readout.Set("airSpeed", hasFrame ? frame!.IndicatedAirspeed.ToString("0", Inv) + " kt" : "--");
        readout.Set("flight.replay.frame", loaded ? (store.FrameIndex + 1).ToString(Inv) : "--");

        // The label shows only when the current frame carries text; its visibility change is also
        // one of the two triggers for re-measuring at the end.
        bool textVisible = hasFrame && !string.IsNullOrEmpty(frame!.DynamicText);
        bool textWasVisible = dynamicText.Visible;
        dynamicText.Visible = textVisible;
        dynamicText.Text = UiText.Raw(textVisible ? quadaTro.Core.I18n.Tr.T("flight.replay.dynamicText") + ": " + frame!.DynamicText : "");

        // 状态行。
        status.Text = exportProgress >= 0
            ? UiText.Raw(quadaTro.Core.I18n.Tr.T("flight.replay.exporting") + " " + exportProgress.ToString(Inv) + "%")
            : store.Recording ? UiText.Tran("flight.replay.statusRecording")
            : store.InstantReplay ? UiText.Tran("flight.replay.statusInstant")
            : store.LoadedFile.Length > 0 ? UiText.Raw(quadaTro.Core.I18n.Tr.T("flight.replay.statusLoaded") + ": " + Path.GetFileName(store.LoadedFile) + (store.Highlights ? " (" + quadaTro.Core.I18n.Tr.T("flight.replay.highlights") + ")" : ""))
            : UiText.Tran("flight.replay.statusIdle");

        playPause.Text = store.Playing ? "flight.replay.pause" : "flight.replay.play";
        playPause.Icon = store.Playing ? "PauseOutline" : "PlayOutline";
        @record.Text = store.Recording ? "flight.replay.stopRecord" : "flight.replay.record";

        // busy is set by Run, so during any background action every control that depends on
        // operable is greyed out.
        bool operable = connected && !busy;
        // Playback controls need either loaded frames or a live mode (instant replay or Play as
        // AI), and recording always blocks them.
        bool playable = operable && !store.Recording && (loaded || store.InstantReplay || store.PlayAsAi);
        playPause.Enabled = playable;
        stop.Enabled = operable && (store.Playing || store.Recording || loaded);
        toStart.Enabled = back.Enabled = forward.Enabled = toEnd.Enabled = playable;
        slider.Enabled = playable;
        takeControl.Enabled = operable && !store.Recording;
        speed.Enabled = playable && !store.InstantReplay;
        // Recording cannot start during instant replay or playback, but the button stays enabled
        // while recording so that it can stop.
        @record.Enabled = operable && !store.InstantReplay && !store.Playing;
        load.Enabled = loadMany.Enabled = operable && !store.Recording;
        recordObjects.Enabled = operable && !store.Recording && !store.InstantReplay && !store.Playing;
        instant.Enabled = operable && !store.Recording;
        instant.Selected = store.InstantReplay;
        // Stays enabled while highlights is on, even without frames, so that the mode can always
        // be switched off.
        highlightsKey.Enabled = operable && !store.Recording && !store.InstantReplay && (loaded || store.Highlights);
        highlightsKey.Selected = store.Highlights;

        // Editing needs a loaded, stopped replay in plain mode, so cuts and dynamic text are never
        // applied during playback, recording, instant replay or highlights.
        bool editable = operable && loaded && !store.Playing && !store.Recording && !store.InstantReplay && !store.Highlights;
        // Cutting is a two-step sequence: the first click sets the start and relabels the key "cut
        // end", the second sets the end, and then the key is disabled until undo or save.
        cutPoint.Enabled = editable && !store.CutEndSet;
        cutPoint.Text = store.CutStartSet && !store.CutEndSet ? "flight.replay.cutEnd" : "flight.replay.cutPoint";
        cutUndo.Enabled = operable && (store.CutStartSet || store.CutEndSet);
        cutSave.Enabled = operable && store.CutEndSet;
        textAdd.Enabled = editable;
        textDelete.Enabled = editable && hasFrame && !string.IsNullOrEmpty(frame!.DynamicText);

        flyBy.Enabled = operable;
        flyBy.Selected = store.FlyBy;
        zoomIn.Enabled = zoomOut.Enabled = operable && store.FlyBy;
        flyByTarget.Enabled = operable && store.FlyBy;
        cameraCycle.Enabled = operable;
        cameraCycle.Selected = store.CameraCycle;
        director.Enabled = operable;
        director.Selected = store.Director;

        playAsAi.Enabled = operable && !store.Recording && !store.InstantReplay && !store.Playing;
        playAsAi.Selected = store.PlayAsAi;
        // Like highlights, ghost and path markers stay enabled while they are on, so they can be
        // turned off even when the other conditions fail.
        ghost.Enabled = operable && (store.Ghost || loaded && !store.Recording && !store.Playing && !store.InstantReplay);
        ghost.Selected = store.Ghost;
        changeView.Enabled = operable && store.Playing;
        pathMarkers.Enabled = operable && (store.PathMarkers || loaded);
        pathMarkers.Selected = store.PathMarkers;

        // KML export, video export and telemetry all need frames from a file on disk; instant
        // replay data has no file and does not qualify.
        bool kmlReady = loaded && store.LoadedFile.Length > 0 && !store.InstantReplay;
        kmlExport.Enabled = operable && kmlReady && !store.Recording;
        kmlImport.Enabled = operable && !store.Recording;
        videoExport.Enabled = operable && kmlReady && !store.Recording && !store.Playing;
        telemetry.Enabled = kmlReady;

        // 只有「未连接提示」或「动态文字」的可见性变化会改变界面的形状：
        // 只有那时才需要重新排布。
        if (alertWasVisible != notConnected.Visible || textWasVisible != dynamicText.Visible) InvalidateMeasure();
    }

    // ----------------------------------------------------------------
    //  后台操作
    // ----------------------------------------------------------------

    private async Task Run(Func<Task<ReplayResult>> action, string? successKey = null)
    {
        // Drops the request when another action is still running, instead of queuing it.
        if (busy) return;
        busy = true;
        // Refreshes before awaiting so the controls are disabled at once, while the action is
        // still running.
        Refresh();
        try
        {
            Report(await action(), successKey);
        }
        finally
        {
            // Runs even if the action throws, so the page never stays locked with every control
            // disabled.
            busy = false;
            Refresh();
        }
    }

    private void Report(ReplayResult result, string? successKey)
    {
        if (result == ReplayResult.Ok)
        {
            if (successKey != null) Dialogs.Success(quadaTro.Core.I18n.Tr.T(successKey), "", FindForm());
            return;
        }
        // The message key is built from the enum member's name, so ReplayResult.NotInReplay looks
        // up "flight.replay.error.NotInReplay".
        Dialogs.Warn(quadaTro.Core.I18n.Tr.T("flight.replay.failed"),
            quadaTro.Core.I18n.Tr.T("flight.replay.error." + result), FindForm());
    }

    /// <summary>拖动进度条：只保留最后一个目标帧，等当前这一次跳转结束后再跳（后台进行）。</summary>
    private async Task Seek(int frame)
    {
        // Always records the newest target; if a loop is already running, it picks up this value
        // once its current jump returns.
        pendingSeek = frame;
        if (seeking) return;
        seeking = true;
        try
        {
            // While the user drags, targets 10, 20 and 30 may arrive during the jump to 10;
            // pendingSeek ends at 30, so the next pass seeks only to 30 and 20 is skipped.
            while (pendingSeek >= 0)
            {
                int target = pendingSeek;
                // Cleared before awaiting, so a value written during the await shows up as a new
                // target for the next pass.
                pendingSeek = -1;
                var result = await functions.Seek(target);
                if (result != ReplayResult.Ok)
                {
                    // After a failure, targets that arrived during the failed call are dropped and
                    // the loop ends, so one error produces one warning.
                    pendingSeek = -1;
                    Report(result, null);
                }
            }
        }
        finally
        {
            // Cleared in finally so a thrown seek does not block every later drag.
            seeking = false;
        }
    }

    // ----------------------------------------------------------------
    //  录制 / 加载
    // ----------------------------------------------------------------

    private async Task Record()
    {
        string? path = null;
        // The save dialog appears only when starting a recording without the default-path option;
        // stopping, or using the default path, passes a null path.
        if (!store.Recording && !functions.Options.UseDefaultPath)
        {
            using var dialog = new SaveFileDialog
            {
                Title = quadaTro.Core.I18n.Tr.T("flight.replay.record"),
                Filter = quadaTro.Core.I18n.Tr.T("flight.replay.fileType") + " (*.iarp)|*.iarp",
                InitialDirectory = Directory.Exists(functions.Options.RecordDirectory)
                    ? functions.Options.RecordDirectory : functions.DefaultDirectory,
                FileName = System.DateTime.Now.ToString("yyyyMMdd_HHmmss", Inv) + ".iarp"
            };
            // Cancelling ends the method without calling Run, so no recording starts.
            if (dialog.ShowDialog(FindForm()) != DialogResult.OK) return;
            path = dialog.FileName;
        }
        // The current Recording flag tells ToggleRecord whether to start or stop.
        await Run(() => functions.ToggleRecord(store.Recording, path));
    }

    private async Task Load(bool many)
    {
        using var dialog = new OpenFileDialog
        {
            Title = quadaTro.Core.I18n.Tr.T(many ? "flight.replay.loadMany" : "flight.replay.load"),
            Filter = quadaTro.Core.I18n.Tr.T("flight.replay.fileType") + " (*.iarp)|*.iarp",
            Multiselect = many,
            CheckFileExists = true,
            InitialDirectory = Directory.Exists(functions.Options.RecordDirectory)
                ? functions.Options.RecordDirectory : functions.DefaultDirectory
        };
        if (dialog.ShowDialog(FindForm()) != DialogResult.OK) return;

        if (!many)
        {
            await Run(() => functions.Load(dialog.FileName));
            return;
        }

        // 多个文件时先让用户选出自己的那一份，放到列表最前面。
        var files = dialog.FileNames.ToList();
        if (files.Count > 1)
        {
            var pick = new SkSelect();
            pick.SetOptions(files.Select(p => UiText.Raw(Path.GetFileNameWithoutExtension(p))).ToList());
            var body = new Flex { Gap = 6 };
            body.Add(new SkLabel { Text = "flight.replay.pickUser", Wrap = true }, FlexSize.Content)
                .Add(pick, FlexSize.Px(28));
            body.Width = 360;
            if (Dialogs.ShowContent(quadaTro.Core.I18n.Tr.T("flight.replay.loadMany"), body, null, null, FindForm()) != DialogResult.OK) return;
            // A selection of -1 falls back to the first file; the chosen path is then moved to
            // index 0, which marks it as the user's own recording.
            string user = files[Math.Max(0, pick.SelectedIndex)];
            files.Remove(user);
            files.Insert(0, user);
        }

        await Run(() => functions.LoadMany(files));
    }

    private async Task RecordObjects()
    {
        // 先扫描一轮物体，稍等后再读列表并询问要录制哪些。
        await Run(() => functions.ScanObjects());
        await Task.Delay(1500);       // 给插件一点时间把物体信息回报回来

        // The list is read once into a local so that the indices of the check boxes keep matching
        // the objects read here.
        var objects = store.Objects;
        if (objects.Count == 0)
        {
            Dialogs.Warn(quadaTro.Core.I18n.Tr.T("flight.replay.recordObjects"), quadaTro.Core.I18n.Tr.T("flight.replay.noObjects"), FindForm());
            return;
        }

        var checks = objects.Select(o => new SkCheck
        {
            Text = UiText.Raw((o.IsUser ? "★ " : "") + (o.Name.Length > 0 ? o.Name : o.Description) + "  #" + o.Id.ToString(Inv)),
            Checked = o.IsUser
        }).ToList();
        var list = new ScrollStack { Gap = 2 };
        foreach (var c in checks) list.Add(c, FlexSize.Px(22));
        list.Width = 380;
        // Each row needs about 24 px plus 8 px of padding: 5 objects give 128 px, and from 11
        // objects on, the height is capped at 260.
        list.Height = Math.Min(260, 24 * checks.Count + 8);
        if (Dialogs.ShowContent(quadaTro.Core.I18n.Tr.T("flight.replay.recordObjects"), list, null, null, FindForm()) != DialogResult.OK) return;

        // Matches checks back to objects by position, which works because both lists were built in
        // the same order.
        var selected = objects.Where((o, i) => checks[i].Checked).ToList();
        // Nothing is sent when every box is left unchecked.
        if (selected.Count == 0) return;
        await Run(() => functions.StartRecordObjects(selected));
    }

    /// <summary>录制/回放文件所在的目录：设置里指定的目录存在就用它，否则用默认目录。</summary>
    private string RecordDirectory => Directory.Exists(functions.Options.RecordDirectory)
        ? functions.Options.RecordDirectory : functions.DefaultDirectory;

    /// <summary>「让相机飞向物体」：先扫描一轮物体，再弹出物体列表让用户选。</summary>
    private async Task PickFlyByTarget()
    {
        await Run(() => functions.ScanObjects());
        await Task.Delay(1500);       // 给插件一点时间把物体信息回报回来

        var objects = store.Objects;
        if (objects.Count == 0)
        {
            Dialogs.Warn(quadaTro.Core.I18n.Tr.T("flight.replay.flyByTarget"), quadaTro.Core.I18n.Tr.T("flight.replay.noObjects"), FindForm());
            return;
        }

        var select = new SkSelect();
        select.SetOptions(objects.Select(o => UiText.Raw(
            (o.IsUser ? "★ " : "") + (o.Name.Length > 0 ? o.Name : o.Description) + "  #" + o.Id.ToString(Inv))).ToList());
        var fixedCamera = new SkCheck { Text = "flight.replay.fixedCamera" };
        var body = new Flex { Gap = 6 };
        body.Add(select, FlexSize.Px(28)).Add(fixedCamera, FlexSize.Px(22));
        body.Width = 380;
        if (Dialogs.ShowContent(quadaTro.Core.I18n.Tr.T("flight.replay.flyByTarget"), body, null, null, FindForm()) != DialogResult.OK) return;

        // With no selection this falls back to the first object, so OK always sends some target.
        var target = objects[Math.Max(0, select.SelectedIndex)];
        await Run(() => functions.FlyByTarget(target.Id, fixedCamera.Checked));
    }

    /// <summary>让所选录制文件里的飞机作为 AI 飞机沿同一条路线飞行，可逐架指定涂装、距离、相对高度和方位。</summary>
    private async Task PlayAsAi()
    {
        using var dialog = new OpenFileDialog
        {
            Title = quadaTro.Core.I18n.Tr.T("flight.replay.playAsAi"),
            Filter = quadaTro.Core.I18n.Tr.T("flight.replay.fileType") + " (*.iarp)|*.iarp",
            Multiselect = true,
            CheckFileExists = true,
            InitialDirectory = RecordDirectory
        };
        if (dialog.ShowDialog(FindForm()) != DialogResult.OK) return;

        var liveries = functions.Liveries;
        // The first livery entry is shown as "keep" instead of its own name, so a select index
        // equals the index into functions.Liveries and can be sent as is.
        var liveryItems = new List<UiText> { "flight.replay.liveryKeep" };
        liveryItems.AddRange(liveries.Skip(1).Select(UiText.Raw));

        // 逐架一行：涂装选择与「距离 / 相对高度 / 方位」。
        var rows = new List<(string Path, SkSelect Livery, SkNumberBox Distance, SkNumberBox Altitude, SkNumberBox Angle)>();
        var list = new ScrollStack { Gap = 6 };

        var head = new Flex { Horizontal = true, Gap = 4 };
        head.Add(new SkLabel { Text = "flight.replay.livery", FontPx = 9f }, FlexSize.Fill())
            .Add(new SkLabel { Text = "flight.replay.aiDistance", FontPx = 9f }, FlexSize.Px(84))
            .Add(new SkLabel { Text = "flight.replay.aiAltitude", FontPx = 9f }, FlexSize.Px(84))
            .Add(new SkLabel { Text = "flight.replay.aiAngle", FontPx = 9f }, FlexSize.Px(84));
        list.Add(head, FlexSize.Px(18));

        foreach (var path in dialog.FileNames)
        {
            var livery = new SkSelect();
            livery.SetOptions(liveryItems, 0);
            // Distance runs from 0 to 50 with two decimals in steps of 0.1; altitude from −10000
            // to 10000 in steps of 100; angle from −180 to 180 in steps of 15.
            var distance = new SkNumberBox { Minimum = 0, Maximum = 50, Increment = 0.1M, Decimals = 2 };
            var altitude = new SkNumberBox { Minimum = -10000, Maximum = 10000, Increment = 100 };
            var angle = new SkNumberBox { Minimum = -180, Maximum = 180, Increment = 15 };
            var row = new Flex { Horizontal = true, Gap = 4 };
            row.Add(livery, FlexSize.Fill())
                .Add(distance, FlexSize.Px(84)).Add(altitude, FlexSize.Px(84)).Add(angle, FlexSize.Px(84));
            list.Add(new SkLabel { Text = UiText.Raw(Path.GetFileNameWithoutExtension(path)), FontPx = 10f }, FlexSize.Px(18))
                .Add(row, FlexSize.Px(28));
            rows.Add((path, livery, distance, altitude, angle));
        }
        list.Width = 560;
        // Each file takes 56 px for its name label plus its input row, on top of a 24 px header: 3
        // files give 192 px, and from 7 files on, the height is capped at 360.
        list.Height = Math.Min(360, 24 + 56 * rows.Count);
        if (Dialogs.ShowContent(quadaTro.Core.I18n.Tr.T("flight.replay.playAsAi"), list, null, null, FindForm()) != DialogResult.OK) return;

        var entries = rows.Select(r => new ReplayAiEntry
        {
            Path = r.Path,
            LiveryIndex = Math.Max(0, r.Livery.SelectedIndex),
            Distance = (double)r.Distance.Value,
            Altitude = (double)r.Altitude.Value,
            Angle = (double)r.Angle.Value
        }).ToList();
        await Run(() => functions.PlayAsAi(entries));
    }

    // ----------------------------------------------------------------
    //  KML · 视频导出
    // ----------------------------------------------------------------

    private async Task ExportKml()
    {
        using var dialog = new SaveFileDialog
        {
            Title = quadaTro.Core.I18n.Tr.T("flight.replay.kmlExport"),
            Filter = "KML (*.kml)|*.kml",
            InitialDirectory = Path.GetDirectoryName(store.LoadedFile) ?? RecordDirectory,
            FileName = Path.GetFileName(store.LoadedFile) + ".kml"
        };
        if (dialog.ShowDialog(FindForm()) != DialogResult.OK) return;
        await Run(() => functions.ExportKml(dialog.FileName), "flight.replay.kmlExported");
    }

    private async Task ImportKml()
    {
        using var dialog = new OpenFileDialog
        {
            Title = quadaTro.Core.I18n.Tr.T("flight.replay.kmlImport"),
            Filter = "KML (*.kml)|*.kml",
            CheckFileExists = true,
            InitialDirectory = RecordDirectory
        };
        if (dialog.ShowDialog(FindForm()) != DialogResult.OK) return;

        // Starts as a failure value, so if Run skips Work because the page is busy, the check
        // after Run stops the method.
        ReplayResult result = ReplayResult.NotInReplay;
        string target = "";
        // A local function, so that the result and output path are captured for use after Run
        // returns, since Run itself returns nothing.
        async Task<ReplayResult> Work()
        {
            result = await functions.ImportKml(dialog.FileName);
            if (result == ReplayResult.Ok)
                target = Path.Combine(Path.GetDirectoryName(dialog.FileName) ?? "", Path.GetFileNameWithoutExtension(dialog.FileName) + ".iarp");
            return result;
        }
        await Run(Work);
        if (result != ReplayResult.Ok) return;
        // 导入失败就不询问、也不打开。
        if (Dialogs.Confirm(quadaTro.Core.I18n.Tr.T("flight.replay.kmlImported"), quadaTro.Core.I18n.Tr.T("flight.replay.kmlLoadAsk"), null, null, false, FindForm()))
            await Run(() => functions.Load(target));
    }

    private async Task ExportVideo()
    {
        // Checked before the save dialog so that the user does not pick a file for an export that
        // cannot run.
        if (!functions.VideoExportAvailable)
        {
            Dialogs.Warn(quadaTro.Core.I18n.Tr.T("flight.replay.videoExport"), quadaTro.Core.I18n.Tr.T("flight.replay.noFfmpeg"), FindForm());
            return;
        }
        using var dialog = new SaveFileDialog
        {
            Title = quadaTro.Core.I18n.Tr.T("flight.replay.videoExport"),
            Filter = "MP4 (*.mp4)|*.mp4",
            InitialDirectory = Path.GetDirectoryName(store.LoadedFile) ?? RecordDirectory,
            FileName = Path.GetFileName(store.LoadedFile) + ".mp4"
        };
        if (dialog.ShowDialog(FindForm()) != DialogResult.OK) return;

        // Setting this before Run makes the status line show 0% on the first Refresh.
        exportProgress = 0;
        try
        {
            await Run(() => functions.ExportVideo(dialog.FileName, p =>
            {
                // The progress callback is marshalled to the UI thread before it touches the field
                // or any controls.
                quadaTro.Core.Threading.UiThread.Post(() =>
                {
                    // A progress post that arrives after the finally block has reset the field to
                    // -1 is ignored, so the status does not go back to a percentage after the
                    // export ends.
                    if (exportProgress < 0) return;
                    exportProgress = p;
                    if (active) Refresh();
                });
            }), "flight.replay.videoExported");
        }
        finally
        {
            // Reset in finally so that the status line leaves the exporting state even when the
            // export throws.
            exportProgress = -1;
            Refresh();
        }
    }

    private async Task AddText()
    {
        var text = new SkTextBox();
        // The leading empty string stands for "keep current camera" and is shown with that label,
        // so indices line up with the select's options.
        var cameras = new List<string> { "" };
        cameras.AddRange(functions.CameraNames);
        var camera = new SkSelect();
        camera.SetOptions(cameras.Select(c => c.Length == 0 ? UiText.Tran("flight.replay.cameraKeep") : UiText.Raw(c)).ToList());
        // The altitude offset is limited to −5000 to 5000 in steps of 10.
        var offset = new SkNumberBox { Minimum = -5000, Maximum = 5000, Increment = 10 };
        var gear = new SkSelect();
        // These codes run parallel to the keep / up / down options below, so the chosen index
        // picks "-1", "0" or "1".
        var gears = new[] { "-1", "0", "1" };
        gear.SetOptions(new[] { UiText.Tran("flight.replay.gearKeep"), UiText.Tran("flight.replay.gearUp"), UiText.Tran("flight.replay.gearDown") });

        var form = new FormGrid();
        form.AddRow(new SkLabel { Text = "flight.replay.textLabel" }, text)
            .AddRow(new SkLabel { Text = "flight.replay.camera" }, camera)
            .AddRow(new SkLabel { Text = "flight.replay.altitudeOffset" }, offset)
            .AddRow(new SkLabel { Text = "flight.replay.gear" }, gear);
        form.Width = 380;
        if (Dialogs.ShowContent(quadaTro.Core.I18n.Tr.T("flight.replay.textAdd"), form, null, null, FindForm()) != DialogResult.OK) return;

        // A missing selection falls back to index 0, which means keep camera and keep gear.
        string cam = cameras[Math.Max(0, camera.SelectedIndex)];
        string gr = gears[Math.Max(0, gear.SelectedIndex)];
        // A null text box value is sent as an empty string.
        await Run(() => functions.AttachDynamicText(text.Text ?? "", cam, (double)offset.Value, gr));
    }
}
