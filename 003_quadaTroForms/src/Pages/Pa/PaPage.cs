/*
 * Shows the PA broadcasts of one airline in a table and, in a side panel, edits the selected
 * broadcast's chime, background music and voice gender, the airline's language and voice source,
 * and controls playback. ReloadAsync loads the catalog through the PA functions and passes an
 * airline to SelectAirline. SelectAirline runs ApplySource to set up the source and language
 * controls, clears the broadcast selection through Select and rebuilds the table in RefreshList.
 * Broadcast edits change the object in memory, redraw the list and then persist it, while language
 * and source changes persist first and roll back on failure. Playback buttons and status come from
 * the playBusy and paused fields combined with the runtime store's current PA name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using quadaTro.Core.I18n;
using quadaTro.Core.Pa;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Forms.Pages.Pax;
using quadaTro.Forms.Pages.Video;
using quadaTro.Functions.Pa;
namespace quadaTro.Forms.Pages.Pa;

[Page("pa", "PA", 12, Icon = "MegaphoneOutline", Free = true)]
public sealed class PaPage : PageBase
{
    /// <summary>
    /// Index of the on/off toggle column, the first column set in the constructor; CellButtonClick
    /// ignores button clicks in any other column.
    /// </summary>
    const int ColAuto = 0;
    private readonly PaFunctions functions;
    private readonly FlightRuntimeStore runtime;
    private readonly SkTable table = new()
    {
        SelectableRows = true,
    };
    private readonly SkLabel count = new() { FontPx = 9, Engraved = true };
    private readonly SkKey refresh;
    private readonly SkSelect airlineSelect = new();
    private readonly SkSelect languageSelect = new();
    private readonly Flex languageRow;
    private readonly Flex genderHost = new();
    private readonly SkSelect bgm = new();
    private readonly SkAlert condition = new() { Kind = Kind.Info, Icon = "MegaphoneOutline" };
    private readonly SkTabStrip chime = new() { Style = SkStripStyle.Segmented, FontPx = 10, Pad = 2, Gap = 2 };
    private readonly SkTabStrip gender = new() { Style = SkStripStyle.Segmented, FontPx = 10, Pad = 2, Gap = 2 };
    private readonly SkTabStrip source = new() { Style = SkStripStyle.Segmented, FontPx = 10, Pad = 2, Gap = 2 };
    private readonly SkKey play;
    private readonly SkKey pause;
    private readonly SkKey stop;
    private readonly SkKey sourceAction;
    private readonly SkKey officialKey;
    private readonly OfficialPaService officialService;
    /// <summary>
    /// Set by ApplySource only when a customized airline uses the Official source with no blocker;
    /// Select reads it to lock the gender control for official broadcasts.
    /// </summary>
    private OfficialPaInfo? official;
    private readonly SkPanel controlPanel;
    private readonly VideoSurface videoSurface;
    private readonly VideoStore videos;
    private PaCatalog? catalog;
    private PaAirline? airline;
    private PaBroadcast? selected;
    /// <summary>
    /// loadFailed picks the empty-state text in Select; paused decides whether the pause key pauses
    /// or resumes; playBusy blocks a second Play while one is awaited.
    /// </summary>
    private bool loadFailed, paused, playBusy;
    /// <summary>
    /// Language codes backing languageSelect by index, rebuilt in ApplySource; in official mode the
    /// first entry is the empty string, shown as auto.
    /// </summary>
    private List<string> languageOptions = new();

    public PaPage(PaFunctions functions, FlightRuntimeStore runtime, VideoStore videos,
                  SettingsStore settingsStore, OfficialPaService officialService)
    {
        this.functions = functions;
        this.officialService = officialService;
        this.runtime = runtime;
        this.videos = videos;
        table.SetColumns(new SkColumn("pa.column.auto", 58, ContentAlignment.MiddleCenter),
            new SkColumn("name"),
            new SkColumn("pa.column.chime", 76, ContentAlignment.MiddleCenter),
            new SkColumn("pa.bgm", 56, ContentAlignment.MiddleCenter));
        // Clicking the row that is already selected passes -1 and clears the selection; any other
        // row goes to Select, which checks the range itself.
        table.RowSelected += row => Select(airline is not null && row >= 0 && row < airline.Broadcasts.Count
                                           && airline.Broadcasts[row] == selected ? -1 : row);
        table.CellButtonClick += (row, col) =>
        {
            // Only the toggle column flips IsChecked; the table and count are redrawn before
            // saving, and a failed save shows an error without undoing the flip.
            if (col != ColAuto || airline is null || row < 0 || row >= airline.Broadcasts.Count) return;
            var item = airline.Broadcasts[row];
            item.IsChecked = !item.IsChecked;
            RefreshList();
            SaveBroadcast(item);
        };

        var stack = new ScrollStack { Gap = 0, RightPad = 0, BottomPad = 0 };
        stack.Add(table, FlexSize.Content);
        refresh = Ui.IconButton("RefreshOutline", "pa.refresh", 18);
        // A manual refresh passes true so a success dialog confirms the reload.
        refresh.Click += async (_, _) => await ReloadAsync(true);
        var editBroadcasts = Ui.IconButton("MusicalNotesOutline", "paAudioImport.title", 18);
        editBroadcasts.Click += (_, _) => WindowManager.Show("pa-broadcast-editor");
        var listActions = new Flex { Horizontal = true, Gap = 4 };
        listActions.Add(count, FlexSize.Content)
                   .Add(editBroadcasts, FlexSize.Px(18), 21)
                   .Add(refresh, FlexSize.Px(18), 21);
        var captainPa = Ui.IconButton("PersonOutline", "pax.cpa.title", 18);
        captainPa.Click += (_, _) => WindowManager.Show("pax-captain-pa");
        captainPa.Visible = PaxSession.ShowEntries;
        // Keeps the captain PA button's visibility in step with PaxSession.ShowEntries after
        // construction.
        PaxSession.Changed += () => captainPa.Visible = PaxSession.ShowEntries;
        listActions.Add(captainPa, FlexSize.Px(18), 21);
        var listPanel = new SkPanel { Title = "paPage.listTitle", Header = listActions, Content = stack };

        airlineSelect.SelectedChanged += (_, i) =>
        {
            if (catalog is not null && i >= 0 && i < catalog.Airlines.Count) SelectAirline(catalog.Airlines[i]);
        };
        languageSelect.SelectedChanged += (_, i) => ChangeLanguage(i);
        source.SetItems(["paPage.source.standard", "paPage.source.official", "paPage.source.dedicated"]);
        // The item order must match the PaVoiceSource values, because ApplySource also indexes
        // this strip with (int)source and treats items 1 and 2 as Official and Dedicated.
        source.SelectedChanged += (_, i) => ChangeSource((PaVoiceSource)i);
        sourceAction = Ui.IconButton("MicOutline", "paPage.editDedicatedVoice", 21);
        sourceAction.Click += (_, _) =>
        {
            // The dedicated voice editor opens only for a non-default airline whose source is
            // Dedicated.
            if (airline is not null && !airline.IsDefault && airline.VoiceSource == PaVoiceSource.Dedicated)
                WindowManager.Show("pa-dedicated-voice", airline);
        };
        officialKey = new SkKey { Text = "paPage.officialHeader", Icon = "CloudDownloadOutline", IconSize = 11, FontPx = 9, PaddingX = 6, Height = 21 };
        officialKey.Click += (_, _) => WindowManager.Show("pa-official");
        chime.SetItems(["paPage.none", "pa.chime.ding", "pa.chime.dingDong"]);
        chime.SelectedChanged += (_, index) => Edit(item => item.Chime = (PaChime)index);
        // Option 0 means no music, and option n maps to BGM track n - 1, so option 3 sets BgmTrack
        // 2; choosing option 0 clears Bgm but leaves BgmTrack as it was.
        bgm.SetOptions(new UiText[] { "paPage.none" }.Concat(PaCatalog.BgmNames.Select(UiText.Raw)), 0);
        bgm.SelectedChanged += (_, index) => Edit(item =>
        {
            item.Bgm = index > 0;
            if (index > 0) item.BgmTrack = index - 1;
        });
        gender.SetItems(["pa.female", "pa.male"]);
        // Item 1 is male, matching the order in SetItems above.
        gender.SelectedChanged += (_, index) => Edit(item => item.Male = index == 1);

        play = Ui.Primary("paPage.play", "Play");
        pause = Ui.Button("paPage.pause", "Pause");
        stop = Ui.Danger("paPage.stop", "Stop");
        play.Click += async (_, _) => await PlayAsync();
        pause.Click += async (_, _) => await PauseAsync();
        stop.Click += async (_, _) => await StopAsync();
        languageRow = Row("pa.language", languageSelect);
        var sourceRow = new Flex { Horizontal = true, Gap = 6 };
        sourceRow.Add(new SkLabel { Text = "paPage.voiceSource.row", FontPx = 10 }, FlexSize.Content)
                 .Add(source, FlexSize.Fill(), 24);
        genderHost.Add(gender, FlexSize.Fill());
        var voiceRow = Row("pa.column.chime", chime);
        var soundRow = new Flex { Horizontal = true, Gap = 6 };
        soundRow.Add(new SkLabel { Text = "pa.bgm", FontPx = 10 }, FlexSize.Content)
                .Add(bgm, FlexSize.Fill())
                .Add(genderHost, FlexSize.Px(112), 24);
        var sourceActions = new Flex { Horizontal = true, Gap = 4 };
        sourceActions.Add(sourceAction, FlexSize.Px(21), 24).Add(officialKey, FlexSize.Content, 21);
        var actions = new WrapPanel { Uniform = true, Gap = 4, LineGap = 4 };
        actions.Add(play, pause, stop);
        videoSurface = new VideoSurface(videos, settingsStore.Current, inline: true) { Visible = false };
        videos.PropertyChanged += (_, e) =>
        {
            // The inline video area is shown only while the store's current video is marked
            // Inline.
            if (e.PropertyName == "Current") videoSurface.Visible = videos.Current?.Inline == true;
        };
        var controlStack = new Flex { Gap = 4 };
        controlStack.Add(Row("airline", airlineSelect), FlexSize.Px(26))
                    .Add(languageRow, FlexSize.Px(26))
                    .Add(sourceRow, FlexSize.Px(24))
                    .Add(videoSurface, FlexSize.Px(124))
                    .Add(condition, FlexSize.Fill())
                    .Add(voiceRow, FlexSize.Px(24))
                    .Add(soundRow, FlexSize.Px(26))
                    .Add(actions, FlexSize.Content);
        controlPanel = new SkPanel { Title = "paPage.controlTitle", Header = sourceActions, Content = controlStack };
        var layout = new Flex { Horizontal = true, Gap = 4 };
        layout.Add(listPanel, FlexSize.Fill()).Add(controlPanel, FlexSize.Px(250));
        Content = layout;
        // Re-runs SelectAirline on the UI thread after a license change so the license-gated rows
        // and source items refresh; this also clears the broadcast selection, and nothing happens
        // before a catalog is loaded.
        License.Changed += info => UiThread.Post(() => { if (catalog is not null) SelectAirline(airline); });
        runtime.PropertyChanged += OnRuntimeChanged;
        // A catalog change elsewhere reloads without the success dialog.
        functions.CatalogChanged += (_, _) => UiThread.Post(async () => await ReloadAsync(false));
        officialService.Changed += () => UiThread.Post(UpdateSourceAction);
        // Starts with no airline, so the selectors are disabled and the table is empty until the
        // first load.
        SelectAirline(null);
    }

    /// <summary>
    /// Builds a labelled row with a fixed 64 px label and the editor filling the rest.
    /// </summary>
    private static Flex Row(UiText label, SkElement editor)
    {
        var row = new Flex { Horizontal = true, Gap = 6 };
        row.Add(new SkLabel { Text = label, FontPx = 10 }, FlexSize.Px(64)).Add(editor, FlexSize.Fill());
        return row;
    }

    /// <summary>
    /// The first load waits until the page is shown and shows no success dialog.
    /// </summary>
    protected override async void OnFirstShown() => await ReloadAsync(false);

    /// <summary>
    /// The refresh key stays disabled while loading; a "busy" result returns silently, and a
    /// failure keeps the previous catalog, showing the empty state only when none was ever loaded.
    /// </summary>
    private async Task ReloadAsync(bool notify = false)
    {
        refresh.Enabled = false;
        var result = await functions.LoadAsync();
        refresh.Enabled = true;
        if (result.Reason == "busy") return;
        if (!result.Success)
        {
            loadFailed = true;
            if (catalog is null) SelectAirline(null);
            Dialogs.Error(Tr.T("PA"), Tr.T("pa.loadFailed"), FindForm());
            return;
        }
        // The airline key and broadcast name are read before the catalog is replaced so the same
        // items can be found again in the new catalog.
        var airlineKey = airline?.Key;
        var keepItem = selected?.Name;
        loadFailed = false;
        catalog = result.Data;
        // The default airline gets localized text and others show their raw key; -1 leaves the
        // choice to SelectAirline.
        airlineSelect.SetOptions(catalog.Airlines.Select(a => a.IsDefault
                ? UiText.Of("pa.airline.default")
                : UiText.Raw(a.Key)),
            -1);
        var nextAirline = catalog.FindAirline(airlineKey) ?? catalog.Airlines.FirstOrDefault();
        SelectAirline(nextAirline);
        // The broadcast is restored by name only when the same airline came back; FindIndex gives
        // -1 when the name is gone, which Select treats as no selection.
        if (nextAirline is not null && nextAirline.Key == airlineKey && keepItem is not null)
            Select(nextAirline.Broadcasts.FindIndex(item => item.Name == keepItem));
        if (notify) Dialogs.Success(Tr.T("PA"), Tr.T("pa.refreshed"), FindForm());
    }

    /// <summary>
    /// Null or empty means auto; otherwise a translated name is used when the key exists, else a
    /// display name computed when the text is shown.
    /// </summary>
    private static UiText LanguageText(string? code) => string.IsNullOrEmpty(code)
        ? UiText.Of("auto")
        : Tr.Has("pa.lang." + code) ? UiText.Of("pa.lang." + code)
        : UiText.From(() => VoiceLanguages.DisplayName(code));

    /// <summary>
    /// ApplySource must run before Select, because Select reads the official info that ApplySource
    /// sets; RefreshList runs last to rebuild the table for the new airline.
    /// </summary>
    private void SelectAirline(PaAirline? value)
    {
        airline = value;
        var known = value is not null;
        airlineSelect.SelectedIndex = known ? catalog!.Airlines.IndexOf(value!) : -1;
        airlineSelect.Enabled = known;
        ApplySource();
        Select(-1);
        RefreshList();
    }

    private void ApplySource()
    {
        var value = airline;
        var known = value is not null;
        var customized = known && !value!.IsDefault;
        // The default airline always counts as Standard, and blocker checks apply only to
        // customized airlines.
        var source = customized ? value!.VoiceSource : PaVoiceSource.Standard;
        var licensed = SubscriptionStatus.IsActive();
        var officialIssue = customized ? functions.OfficialBlocker(value!) : null;
        official = customized && source == PaVoiceSource.Official && officialIssue is null
                   ? functions.Official(value!) : null;
        this.source.Enabled = known;
        this.source.SelectedIndex = known ? (int)source : -1;
        // The Official item is enabled only for a customized airline with no blocker, and its
        // tooltip key gets the blocker appended; Dedicated needs a customized airline and an
        // active subscription.
        this.source.SetItemEnabled(1, customized && officialIssue is null);
        this.source.SetItemToolTip(1, !known ? default(UiText) : !customized ? "paPage.source.importedOnly"
                                      : officialIssue is null ? default(UiText) : "paPage.source.official." + officialIssue);
        this.source.SetItemEnabled(2, customized && licensed);
        this.source.SetItemToolTip(2, !known ? default(UiText) : !customized ? "paPage.source.importedOnly"
                                      : licensed ? default(UiText) : "paPage.source.dedicated.subscription");
        UpdateSourceAction();
        // Official mode offers auto plus the official languages, otherwise the catalog's
        // languages, otherwise nothing.
        languageOptions = official is not null
            ? new[] { "" }.Concat(official.Languages).ToList()
            : catalog is not null ? catalog.Languages.ToList()
            : new List<string>();
        languageSelect.SetOptions(languageOptions.Select(LanguageText), -1);
        // Both rows need an active subscription; language also shows with no airline, the default
        // airline or official mode, and gender shows with no airline, the default airline or
        // Dedicated, but never in official mode.
        languageRow.Visible = licensed && (!known || value!.IsDefault || official is not null);
        genderHost.Visible = licensed && official is null && (!known || value!.IsDefault || source == PaVoiceSource.Dedicated);
        // A null language is looked up as the empty string; in official mode a language missing
        // from the list, giving -1, falls back to index 0, which is auto.
        var selected = known ? languageOptions.IndexOf(value!.Language ?? "") : -1;
        languageSelect.SelectedIndex = selected < 0 && official is not null ? 0 : selected;
        languageSelect.Enabled = known && languageOptions.Count > 0;
    }

    private void UpdateSourceAction()
    {
        var value = airline;
        // Default airlines count as Standard, so the voice edit key shows only for a customized
        // Dedicated airline and is clickable only with an active subscription.
        var value1 = value is not null && !value.IsDefault ? value.VoiceSource : PaVoiceSource.Standard;
        sourceAction.Visible = value1 == PaVoiceSource.Dedicated;
        sourceAction.Enabled = SubscriptionStatus.IsActive();
        // The official key switches to the update text with a warning tone when the service
        // reports an update for this airline's key.
        var update = value is not null && !value.IsDefault && officialService.HasUpdate(value.Key);
        officialKey.Text = update ? "paPage.officialUpdate" : "paPage.officialHeader";
        officialKey.Tone = update ? Tone.Warn : null;
    }

    private void Select(int row)
    {
        // An out-of-range row or no airline gives no selection, and the table is then set to -1
        // rather than the given row.
        selected = airline is not null && row >= 0 && row < airline.Broadcasts.Count
            ? airline.Broadcasts[row]
            : null;
        table.SelectedRow = selected is null ? -1 : row;
        var known = selected is not null;
        bgm.Enabled = gender.Enabled = chime.Enabled = known;
        if (known)
        {
            chime.SelectedIndex = (int)selected!.Chime;
            bgm.SelectedIndex = selected.Bgm ? selected.BgmTrack + 1 : 0;
            // Any Male value other than false, including null, selects the male item.
            gender.SelectedIndex = selected.Male != false ? 1 : 0;
        }
        // An official broadcast overrides the gender: the control is disabled and shows the
        // official voice, and the tooltip is built from speaker and gender, so captain with Male
        // true gives paPage.officialVoice.captainMale and any other speaker counts as purser.
        var officialItem = known ? official?.Broadcast(selected!.Name) : null;
        if (officialItem is not null)
        {
            gender.Enabled = false;
            gender.SelectedIndex = officialItem.Male != false ? 1 : 0;
        }
        genderHost.ToolTip = officialItem is null ? default(UiText)
            : "paPage.officialVoice." + (officialItem.Speaker == "captain" ? "captain" : "purser")
              + (officialItem.Male == true ? "Male" : "Female");
        var item = selected;
        condition.Title = known ? UiText.Raw(item!.Name) : UiText.Of("paPage.none");
        // The condition text is evaluated when shown, using the catalog's text for the current
        // language or a fallback; with nothing selected it shows the load error only when loading
        // failed and no catalog exists.
        condition.Text = known ? UiText.From(() => catalog?.ConditionOf(item!.Name, Tr.Language) ?? Tr.T("paPage.fallbackCondition"))
                         : UiText.From(() => Tr.T(loadFailed && catalog == null ? "pa.loadFailed" : "paPage.noPASelectedCondition"));
        UpdatePlayback();
    }

    /// <summary>
    /// Cells hold strings translated when the rows are built, so ApplyTexts calls this again after
    /// a language change.
    /// </summary>
    private void RefreshList()
    {
        if (airline is null)
        {
            table.SetRows(Enumerable.Empty<SkCell[]>());
            count.Text = UiText.Raw("0 / 0");
            return;
        }
        table.SetRows(airline.Broadcasts.Select(item => new[]
        {
            SkCell.ButtonOf(Tr.T(item.IsChecked ? "pa.on" : "pa.off"), item.IsChecked ? Kind.Active : Kind.Neutral),
            SkCell.Of(item.Name),
            SkCell.Of(item.Chime == PaChime.None ? "--" : Tr.T(item.Chime == PaChime.Ding ? "pa.chime.ding" : "pa.chime.dingDong")),
            item.Bgm ? SkCell.TagOf(item.BgmName, Kind.Success) : SkCell.Of("--"),
        }));
        // The counter shows checked over total, so 3 of 10 enabled broadcasts reads 3 / 10.
        count.Text = UiText.Raw($"{airline.Broadcasts.Count(item => item.IsChecked)} / {airline.Broadcasts.Count}");
    }

    /// <summary>
    /// Does nothing without a selection; otherwise it applies the change, redraws the list and
    /// saves.
    /// </summary>
    private void Edit(Action<PaBroadcast> change)
    {
        if (selected is null) return;
        change(selected);
        RefreshList();
        SaveBroadcast(selected);
    }

    /// <summary>
    /// A failed save only shows an error naming the broadcast; the in-memory change is kept.
    /// </summary>
    private async void SaveBroadcast(PaBroadcast item)
    {
        var result = await functions.ChangeBroadcastAsync(airline!, item);
        if (!result.Success) Dialogs.Error(Tr.T("PA"), Tr.F("pa.saveFailed", ("name", item.Name)), FindForm());
    }

    /// <summary>
    /// The airline and option list are captured before the await so a later airline switch cannot
    /// change which airline is saved or rolled back.
    /// </summary>
    private async void ChangeLanguage(int index)
    {
        var value = airline;
        var options = languageOptions;
        if (value is null || catalog is null || index < 0 || index >= options.Count) return;
        var old = value.Language;
        value.Language = options[index];
        var result = await functions.ChangeLanguageAsync(value, value.Language);
        // On failure the old language is restored, and the selector is reset only if the same
        // airline is still shown.
        if (result.Success) return;
        value.Language = old;
        if (airline == value) languageSelect.SelectedIndex = options.IndexOf(old ?? "");
        Dialogs.Error(Tr.T("pa.language"), Tr.T("pa.changeFailed"), FindForm());
    }

    private async void ChangeSource(PaVoiceSource value)
    {
        var item = airline;
        // The default airline and a source equal to the current one are ignored.
        if (item is null || item.IsDefault || item.VoiceSource == value) return;
        var old = item.VoiceSource;
        var result = await functions.ChangeVoiceSourceAsync(item, value);
        if (!result.Success)
        {
            // On failure the previous source is put back, and ApplySource below then moves the tab
            // strip back to it.
            item.VoiceSource = old;
            Dialogs.Error(Tr.T("paPage.voiceSource"), Tr.T("pa.changeFailed"), FindForm());
        }
        if (airline != item) return;
        // If the airline is still shown, the source controls are rebuilt and the same broadcast
        // reselected, since official mode changes how Select sets the gender control.
        var row = selected is null ? -1 : item.Broadcasts.IndexOf(selected);
        ApplySource();
        Select(row);
    }

    private async Task PlayAsync()
    {
        // playBusy disables Play while the call is awaited, and the item is captured so messages
        // name the broadcast that was started even if the selection changes.
        if (selected is null || airline is null || playBusy) return;
        var item = selected;
        playBusy = true;
        UpdatePlayback();
        var result = await functions.PlayAsync(airline, item);
        playBusy = false;
        if (result.Success)
        {
            paused = false;
        }
        else if (result.Reason == "empty")
        {
            Dialogs.Warn(Tr.T("PA"), Tr.F("pa.playEmpty", ("name", item.Name)), FindForm());
        }
        else
        {
            Dialogs.Error(Tr.T("PA"), Tr.F("pa.playFailed", ("name", item.Name)), FindForm());
        }
        UpdatePlayback();
    }

    /// <summary>
    /// Pause and Stop act on the PA the runtime reports as playing, falling back to the selected
    /// broadcast's name.
    /// </summary>
    private string? TargetName => string.IsNullOrEmpty(runtime.CurrentPaName) ? selected?.Name : runtime.CurrentPaName;

    private async Task PauseAsync()
    {
        var name = TargetName;
        if (string.IsNullOrEmpty(name)) return;
        // paused chooses resume or pause, and it flips only when the call succeeds.
        var resume = paused;
        var result = resume ? await functions.ResumeAsync(name!) : await functions.PauseAsync(name!);
        if (result.Success)
        {
            paused = !resume;
        }
        else
        {
            Dialogs.Error(Tr.T("PA"), Tr.T("pa.controlFailed"), FindForm());
        }
        UpdatePlayback();
    }

    private async Task StopAsync()
    {
        var name = TargetName;
        // Stop still goes ahead with no PA name when a video is current, passing the name even if
        // it is null.
        if (string.IsNullOrEmpty(name) && videos.Current is null) return;
        var result = await functions.StopAsync(name);
        if (result.Success)
        {
            paused = false;
        }
        else
        {
            Dialogs.Error(Tr.T("PA"), Tr.T("pa.controlFailed"), FindForm());
        }
        UpdatePlayback();
    }

    /// <summary>
    /// Only changes of the current PA name matter; when it clears, paused is reset so the key shows
    /// Pause again.
    /// </summary>
    private void OnRuntimeChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(FlightRuntimeStore.CurrentPaName))
            return;
        if (string.IsNullOrEmpty(runtime.CurrentPaName))
            paused = false;
        UpdatePlayback();
    }

    /// <summary>
    /// Playing means the runtime reports a non-empty PA name; Stop is also enabled with only a
    /// selection, and paused is copied so the status text built later uses the value from this
    /// update.
    /// </summary>
    private void UpdatePlayback()
    {
        var current = runtime.CurrentPaName ?? "";
        var isPlaying = current.Length > 0;
        play.Enabled = selected is not null && !playBusy;
        pause.Enabled = isPlaying;
        stop.Enabled = isPlaying || selected is not null;
        pause.Text = paused ? "paPage.resume" : "paPage.pause";
        pause.Icon = paused ? "Play" : "Pause";
        var currentPaused = paused;
        condition.Status = isPlaying ? UiText.From(() => Tr.F(currentPaused ? "pa.pausedName" : "pa.playingName", ("name", current))) : default(UiText);
        condition.StatusKind = currentPaused ? Kind.Warning : Kind.Active;
    }

    protected override void ApplyTexts()
    {
        RefreshList();
    }
}
