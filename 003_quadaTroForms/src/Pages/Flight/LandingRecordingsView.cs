/*
 * Shows recorded landings in a selectable table next to a playback panel, and drives replay,
 * export, video reveal and delete through the functions object. Store property changes arrive
 * through PropertyChanged and, only while the view is active, rebuild the table, recording banner,
 * detail grid, slider, time readout and state labels. UpdateButtons derives button text and
 * enabled state from the store's replay status, export progress, the busy flag and the current
 * selection. The selection is held as an id and looked up again in the shown list, so it survives
 * list refreshes. Async actions pass through Run, which blocks overlapping actions, and their
 * results go to Report, which raises OpenReplayRequested or shows a dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.Landing;

namespace quadaTro.Forms.Pages.Flight;

/// <summary>Recorded landings: per-row list, video-replay playback, export, and the
///    ffmpeg requirement.</summary>
public sealed class LandingRecordingsView : SkElement
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Playback rate choices; a speed strip index maps directly into this array, and 1.0 must be
    /// present because the constructor selects it by value.
    /// </summary>
    static readonly double[] Speeds = [0.25, 0.5, 1, 2, 4];

    readonly LandingRecordingStore store;
    readonly LandingRecordingFunctions functions;
    readonly SettingsStore settings;
    readonly Flex root;
    readonly SkLabel recordingLabel, emptyLabel, stateLabel;
    readonly SkTable table;
    readonly SkAlert restoreFailed, noFfmpeg;
    readonly KeyValueGrid detail;
    readonly SkKey playPause, stop, export, openVideo, delete;
    readonly SkTabStrip speed;
    readonly SkSlider slider;
    readonly SkScreen time;

    /// <summary>
    /// Snapshot of store.Recordings taken by ShowList; table row indices refer into this list, not
    /// into the store.
    /// </summary>
    IReadOnlyList<LandingRecordingInfo> shown = [];
    /// <summary>
    /// Empty means no selection; keeping an id rather than a row index keeps the selection when
    /// rows are reordered or removed.
    /// </summary>
    string selectedId = "";
    /// <summary>
    /// True while Run awaits an action, which disables the action buttons and makes further Run
    /// calls return at once.
    /// </summary>
    bool busy;
    /// <summary>
    /// Set while ShowReplay moves the strip to the replay's actual speed, so SelectedChanged does
    /// not echo that value back into SetSpeed.
    /// </summary>
    bool updatingSpeed;
    /// <summary>
    /// Gates OnStoreChanged; store notifications are ignored while the page is deactivated.
    /// </summary>
    bool active;

    /// <summary>Fired after a replay has started.</summary>
    public event EventHandler? OpenReplayRequested;

    public LandingRecordingsView(LandingRecordingStore store, LandingRecordingFunctions functions, SettingsStore settings)
    {
        (this.store, this.functions, this.settings) = (store, functions, settings);

        recordingLabel = new() { FontPx = 10, Dim = false, Visible = false };
        emptyLabel = new() { Text = "landingRecEmpty", Align = ContentAlignment.TopCenter, Wrap = true, Dim = true };
        table = new() { SelectableRows = true };
        table.SetColumns(
            new(UiText.From(() => Tr.T("flight.rec.col.time")), 0f, ContentAlignment.MiddleLeft),
            new(UiText.From(() => Tr.T("airport")), 64f, ContentAlignment.MiddleCenter),
            new("landingRecTouchdown", 70f, ContentAlignment.MiddleCenter),
            new(UiText.Raw("G"), 44f, ContentAlignment.MiddleCenter),
            new("landingRecBounce", 40f, ContentAlignment.MiddleCenter),
            new("landingRecDuration", 44f, ContentAlignment.MiddleCenter));
        table.RowSelected += row =>
        {
            // Ignores indices outside the current snapshot, such as -1 or a row from an older
            // list.
            if (row < 0 || row >= shown.Count)
                return;
            selectedId = shown[row].Id;
            ShowDetail();
        };
        ScrollStack listRows = new() { Gap = 0 };
        listRows.Add(table, FlexSize.Content);
        Flex listBody = new() { Gap = 4 };
        listBody.Add(recordingLabel, FlexSize.Content);
        listBody.Add(emptyLabel, FlexSize.Content);
        listBody.Add(listRows, FlexSize.Fill());
        SkPanel list = new() { Title = "landingRecList", Content = listBody };

        SkLabel hint = new() { Text = "landingRecReplayHint", Wrap = true, Dim = true, FontPx = 9 };

        restoreFailed = new() { Kind = Kind.Warning, Title = "landingRecRestoreFailed", Visible = false };
        detail = new() { Columns = 2 };
        detail.Add("vs", "landingRecTouchdown", "--");
        detail.Add("g", "landingRecGForce", "--");
        detail.Add("bounce", "landingRecBounce", "--");
        detail.Add("duration", "landingRecDuration", "--");

        playPause = Ui.Primary("landingRecPlay", "PlayOutline");
        playPause.Click += async (_, _) => await PlayPause();
        stop = Ui.Button("landingRecStop", "StopOutline");
        stop.Click += (_, _) => functions.Stop();
        WrapPanel controls = new() { Uniform = true, Stretch = false, Gap = 4 };
        controls.Add(playPause, stop);

        speed = new()
        {
            Style = SkStripStyle.Segment, FontPx = 9, Pad = 2, Gap = 2,
            ToolTip = "landingRecSpeed",
        };
        speed.SetItems(Speeds.Select(x => UiText.Raw(x.ToString(Inv) + "x")));
        // Resolves to index 2, so playback starts at 1x.
        speed.SelectedIndex = Array.IndexOf(Speeds, 1.0);
        speed.SelectedChanged += (_, i) =>
        {
            // User picks go to SetSpeed; programmatic changes from ShowReplay and negative indices
            // are skipped.
            if (!updatingSpeed && i >= 0)
                functions.SetSpeed(Speeds[i]);
        };

        Flex speedRow = new() { Horizontal = true, Gap = 6 };
        speedRow.Add(controls, FlexSize.Content);
        speedRow.Add(new Flex(), FlexSize.Fill());
        speedRow.Add(speed, FlexSize.Content, 22);

        slider = new() { Minimum = 0, Maximum = 1 };
        // Slider values are frame positions, since ShowReplay sets the range to 0..FrameCount-1.
        slider.ValueChanged += (_, v) => functions.Seek(v);
        time = new() { Text = UiText.Raw("0:00 / 0:00"), Mono = true, Align = ContentAlignment.MiddleCenter };
        Flex progressRow = new() { Horizontal = true, Gap = 6 };
        progressRow.Add(slider, FlexSize.Fill());
        progressRow.Add(time, FlexSize.Px(96));

        stateLabel = new() { FontPx = 9, Dim = true, Visible = false };

        export = Ui.Button("landingRecExport", "VideocamOutline");
        export.Click += async (_, _) => await Export();
        openVideo = Ui.Button("flight.rec.openVideo", "FolderOpenOutline");
        openVideo.Click += (_, _) => OpenVideo();
        delete = Ui.Danger("landingRecDelete", "TrashOutline");
        delete.Click += async (_, _) => await Delete();
        WrapPanel actions = new() { Uniform = true, Stretch = false, Gap = 4, LineGap = 4 };
        actions.Add(export, openVideo, delete);

        noFfmpeg = new() { Kind = Kind.Warning, Title = "landingRecNoFfmpeg", Visible = false };

        ScrollStack playbackRows = new() { Gap = 4 };
        playbackRows.Add(hint, FlexSize.Content);
        playbackRows.Add(restoreFailed, FlexSize.Content);
        playbackRows.Add(detail, FlexSize.Content);
        playbackRows.Add(speedRow, FlexSize.Px(27));
        playbackRows.Add(progressRow, FlexSize.Px(24));
        playbackRows.Add(stateLabel, FlexSize.Content);
        playbackRows.Add(actions, FlexSize.Content);
        playbackRows.Add(noFfmpeg, FlexSize.Content);
        SkPanel playback = new() { Title = "landingRecPlayback", Content = playbackRows };

        root = new() { Horizontal = true, Gap = 4 };
        root.Add(list, FlexSize.Fill(1.5f));
        root.Add(playback, FlexSize.Fill(1f));
        AddChild(root);

        store.PropertyChanged += OnStoreChanged;
    }

    protected override void ArrangeOverride(SizeF size)
        => root.Arrange(new(PointF.Empty, size));

    /// <summary>
    /// active is set before LoadAsync, so notifications raised by the load reach OnStoreChanged;
    /// the load is not awaited, and the view first renders whatever the store already holds.
    /// </summary>
    public void Activate()
    {
        active = true;
        functions.LoadAsync();
        ShowList();
        ShowReplay();
    }

    /// <summary>
    /// Only stops reacting to store changes; the PropertyChanged subscription stays in place.
    /// </summary>
    public void Deactivate() => active = false;

    public void Refresh()
    {
        ShowList();
        ShowReplay();
    }

    /// <summary>
    /// A list change rebuilds everything. The recording flag and seconds refresh only the banner,
    /// and any other property is treated as replay or export state.
    /// </summary>
    void OnStoreChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (!active)
            return;
        switch (e.PropertyName)
        {
            case nameof(LandingRecordingStore.Recordings):
                ShowList();
                ShowReplay();
                break;
            case nameof(LandingRecordingStore.Recording):
            case nameof(LandingRecordingStore.RecordingSeconds):
                ShowRecording();
                break;
            default:
                ShowReplay();
                break;
        }
    }

    void ShowList()
    {
        shown = store.Recordings;
        // Falls back to the first row when the selected id has gone, for example after deleting
        // the selected recording.
        if (shown.Count > 0 && shown.All(r => r.Id != selectedId))
            selectedId = shown[0].Id;
        if (shown.Count == 0)
            selectedId = "";
        table.SetRows(shown.Select(r => new[]
        {
            SkCell.Of(r.StartedAt, r.AircraftTitle),
            SkCell.Of(r.AirportIcao.Length == 0 ? "--" : r.AirportIcao, r.Runway),
            SkCell.Of(r.TouchdownVerticalSpeed.ToString("0", Inv), "fpm"),
            SkCell.Of(r.TouchdownGForce.ToString("0.00", Inv)),
            SkCell.Of(r.BounceCount.ToString(Inv)),
            SkCell.Of(Duration(r.DurationSeconds)),
        }).ToList());
        // Becomes -1 when the list is empty, because selectedId was cleared above.
        table.SelectedRow = IndexOf(selectedId);
        emptyLabel.Visible = shown.Count == 0;
        ShowRecording();
        // Also runs UpdateButtons, so the buttons follow the new selection.
        ShowDetail();
    }

    void ShowRecording()
    {
        recordingLabel.Visible = store.Recording;
        // Text is rebuilt even when hidden, so the banner is current when it appears; 95 seconds
        // shows as 1:35.
        recordingLabel.Text = UiText.Raw("● " + Tr.T("landingRecRecording") + "  " + Duration(store.RecordingSeconds));
        // Banner visibility changes the list panel's height, so layout is measured again.
        InvalidateMeasure();
    }

    int IndexOf(string id)
    {
        for (int i = 0; i < shown.Count; i++)
            if (shown[i].Id == id)
                return i;
        return -1;
    }

    /// <summary>
    /// Null when nothing is selected or the id is no longer in the shown list.
    /// </summary>
    LandingRecordingInfo? Selected
    {
        get
        {
            int i = IndexOf(selectedId);
            return i < 0 ? null : shown[i];
        }
    }

    void ShowDetail()
    {
        LandingRecordingInfo? r = Selected;
        detail.Set("vs", r == null ? "--" : r.TouchdownVerticalSpeed.ToString("0", Inv) + " fpm");
        detail.Set("g", r == null ? "--" : r.TouchdownGForce.ToString("0.00", Inv) + " G");
        detail.Set("bounce", r == null ? "--" : r.BounceCount.ToString(Inv));
        detail.Set("duration", r == null ? "--" : Duration(r.DurationSeconds));
        UpdateButtons();
    }

    void ShowReplay()
    {
        SimReplayStatus status = store.Replay;
        // Compares the old visibility with the new one before it is assigned, so a re-measure
        // happens only when the warning appears or disappears.
        bool layoutChanged = restoreFailed.Visible != (!store.LastRestoreOk && !status.Active);
        restoreFailed.Visible = !store.LastRestoreOk && !status.Active;
        // Keeps the maximum at 1 or more: with 0 or 1 frames it is 1, and with 300 frames it is
        // 299.
        slider.Maximum = Math.Max(1, status.FrameCount - 1);
        // Leaves the slider alone while the user drags it, so status updates do not pull the thumb
        // away.
        if (!slider.IsDragging)
            slider.Value = Math.Max(0, status.FrameIndex - 1);
        time.Text = UiText.Raw(Duration(status.Active ? status.PositionSeconds : 0) + " / " + Duration(status.Active ? status.DurationSeconds : 0));
        updatingSpeed = true;
        // A replay speed that is not in Speeds leaves the strip on its previous choice.
        int si = Array.IndexOf(Speeds, status.Speed);
        if (si >= 0)
            speed.SelectedIndex = si;
        updatingSpeed = false;
        bool exporting = store.ExportingId.Length > 0;
        // Export progress takes priority over the Starting and Stopping messages; in other states
        // the text is left unchanged and the label is hidden below.
        if (exporting)
            stateLabel.Text = UiText.Raw(Tr.T("landingRecExporting") + " " + store.ExportProgress.ToString(Inv) + "%");
        else if (status.State == SimReplayState.Starting)
            stateLabel.Text = "flight.rec.starting";
        else if (status.State == SimReplayState.Stopping)
            stateLabel.Text = "flight.rec.stopping";
        // Old visibilities are captured so a re-measure happens only when one of these labels
        // appears or disappears.
        bool stateVisible = stateLabel.Visible;
        bool ffmpegVisible = noFfmpeg.Visible;
        stateLabel.Visible = exporting || status.State is SimReplayState.Starting or SimReplayState.Stopping;
        noFfmpeg.Visible = !store.FfmpegAvailable;
        UpdateButtons();
        if (layoutChanged || stateVisible != stateLabel.Visible || ffmpegVisible != noFfmpeg.Visible)
            InvalidateMeasure();
    }

    void UpdateButtons()
    {
        SimReplayStatus status = store.Replay;
        bool exporting = store.ExportingId.Length > 0;
        LandingRecordingInfo? selected = Selected;
        bool playing = status.State == SimReplayState.Playing;
        // A pause counts as resumable only when the selection matches the paused recording's tag;
        // if another row is selected, the button offers Play for that row instead.
        bool paused = status.State == SimReplayState.Paused && (selected == null || selected.Id == status.Tag);
        playPause.Text = playing ? "landingRecPause" : paused ? "landingRecResume" : "landingRecPlay";
        playPause.Icon = playing ? "PauseOutline" : "PlayOutline";
        playPause.Enabled = !busy && !exporting && status.State is not (SimReplayState.Starting or SimReplayState.Stopping)
            && (playing || paused || selected != null);
        // The or-patterns bind to the is test, so Stop is enabled in Playing, Paused or Starting
        // but not in Stopping.
        stop.Enabled = !busy && !exporting && status.State is SimReplayState.Playing or SimReplayState.Paused or SimReplayState.Starting;
        speed.Enabled = !exporting;
        slider.Enabled = !exporting && status.State is SimReplayState.Playing or SimReplayState.Paused;
        // Export needs ffmpeg and no active replay, and only one export runs at a time.
        export.Enabled = !busy && !exporting && selected != null && store.FfmpegAvailable && !status.Active;
        // Only the row being exported shows the exporting label.
        export.Text = exporting && selected != null && store.ExportingId == selected.Id ? "landingRecExporting" : "landingRecExport";
        openVideo.Visible = selected != null && selected.VideoFile.Length > 0;
        // Other recordings can still be deleted during an export, but the one being exported
        // cannot.
        delete.Enabled = !busy && selected != null && (!exporting || store.ExportingId != selected.Id);
    }

    /// <summary>
    /// Mirrors the three cases UpdateButtons shows on the button: Pause when playing, Resume when a
    /// matching pause exists, otherwise Play for the selection.
    /// </summary>
    async Task PlayPause()
    {
        SimReplayStatus status = store.Replay;
        if (status.State == SimReplayState.Playing)
        {
            functions.Pause();
            return;
        }
        LandingRecordingInfo? selected = Selected;
        if (status.State == SimReplayState.Paused && (selected == null || selected.Id == status.Tag))
        {
            functions.Resume();
            return;
        }
        if (selected == null)
            return;
        // selected is captured before the await, so a selection change during PlayAsync does not
        // change which recording plays.
        await Run(async () => Report(await functions.PlayAsync(selected.Id), null));
    }

    async Task Export()
    {
        LandingRecordingInfo? selected = Selected;
        if (selected == null)
            return;
        await Run(async () => Report(await functions.ExportAsync(selected.Id), "landingRecExported"));
    }

    async Task Delete()
    {
        LandingRecordingInfo? selected = Selected;
        if (selected == null)
            return;
        // Deletion happens only after the user confirms the dialog.
        if (!Dialogs.Confirm(Tr.T("landingRecDelete"), Tr.T("flight.rec.deleteConfirm"),
                Tr.T("landingRecDelete"), null, true, FindForm()))
            return;
        await Run(async () => Report(await functions.DeleteAsync(selected.Id), null));
    }

    /// <summary>
    /// Not wrapped in Run, so it neither checks nor sets busy.
    /// </summary>
    void OpenVideo() => Report(functions.RevealVideo(Selected), null);

    /// <summary>
    /// Drops the call if an action is already running; finally clears busy even when the action
    /// throws.
    /// </summary>
    async Task Run(Func<Task> action)
    {
        if (busy)
            return;
        busy = true;
        UpdateButtons();
        try
        {
            await action();
        }
        finally
        {
            busy = false;
            UpdateButtons();
        }
    }

    /// <summary>
    /// Started raises OpenReplayRequested, and Ok shows a success dialog only when a key is given.
    /// Any other result shows a warning whose text key is built from the result's name.
    /// </summary>
    void Report(LandingRecordingResult result, string? successKey)
    {
        if (result == LandingRecordingResult.Started)
        {
            OpenReplayRequested?.Invoke(this, EventArgs.Empty);
            return;
        }
        if (result == LandingRecordingResult.Ok)
        {
            if (successKey != null)
                Dialogs.Success(Tr.T(successKey), "", FindForm());
            return;
        }
        Dialogs.Warn(Tr.T("flight.rec.failed"), Tr.T("flight.rec.error." + result), FindForm());
    }

    static string Duration(double seconds)
    {
        // Rounds with Math.Round's default to-even rule (2.5 gives 2) and clamps negatives to 0.
        // Minutes are not padded or capped, so 125.6 gives "2:06" and 3725 gives "62:05".
        int total = (int)Math.Max(0, Math.Round(seconds));
        return (total / 60).ToString(Inv) + ":" + (total % 60).ToString("00", Inv);
    }
}
