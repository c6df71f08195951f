/*
 * A tool window for assigning audio media files to PA broadcasts and exporting them into a
 * per-airline folder. Media enters an unbound library from a scanned folder, the file picker or
 * drag-and-drop. Automatic and manual binding move files from `library` into per-broadcast lists
 * in `bindings`, and unbinding moves them back, sorted by name. After each change the three tables
 * are rebuilt from these two collections through RefreshAll or RefreshBound. While GenerateAsync
 * runs, the `busy` flag blocks edits and drops, and closing the window cancels the export and
 * stops preview.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Functions.Media;
using quadaTro.Functions.Pa;
using static quadaTro.Controls.UiText;

namespace quadaTro.Forms.Pages.Pa;

// PA 广播编辑器窗口
[Window("pa-broadcast-editor")]
public sealed class BroadcastEditorWindow : ToolWindow
{
    private readonly PaFunctions functions;
    private readonly SkTextBox airline;
    private readonly SkScreen source;
    private readonly SkTable broadcastTable, boundTable, libraryTable;
    private readonly SkPanel boundPanel;
    private readonly SkPanel libraryPanel;
    private readonly SkPanel listPanel;
    private readonly SkAlert condition;
    private readonly SkLabel status;
    private readonly SkKey generate;
    private readonly SkKey openOutput;
    private readonly SkKey clearBound;
    /// <summary>
    /// Unbound media only: TryBind removes a file from here when it binds it, and the unbind paths
    /// add it back.
    /// </summary>
    private readonly List<PaMediaFile> library = new();
    /// <summary>
    /// Per-broadcast bound files, keyed by broadcast name without regard to case; a list emptied by
    /// removal is dropped, so an existing key usually means at least one file.
    /// </summary>
    private readonly Dictionary<string, List<PaMediaFile>> bindings = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// `selected` is the broadcast whose files the binding area shows; `lastOutput` is the folder
    /// from the last successful export and is preferred by OpenOutput.
    /// </summary>
    private string? sourceFolder, selected, lastOutput;
    /// <summary>
    /// True only while GenerateAsync exports; every editing handler and the drop target check it
    /// first.
    /// </summary>
    private bool busy;
    /// <summary>
    /// Non-null only during an export, so the close handler can cancel it.
    /// </summary>
    private CancellationTokenSource? exporting;

    public BroadcastEditorWindow(PaFunctions functions)
    {
        this.functions = functions;
        LockedTitle = "quadaTro Broadcast Editor";
        TitleKey = "paAudioImport.title";
        TitleBarStyle = TitleBarStyle.Fixed;
        SetDesignSize(980, 640, false);

        // Limits the code to three uppercase alphanumeric characters; each edit re-evaluates
        // whether Generate can be enabled.
        airline = new SkTextBox { AlphaNumeric = true, UpperCase = true, MaxLength = 3, Mono = true, FontPx = 12, Placeholder = Raw("CCA"), TextAlign = HorizontalAlignment.Center };
        airline.TextChanged += (_, _) => UpdateActions();

        source = new SkScreen { Mono = true };
        // Evaluated lazily, so the text follows language changes; PickSource calls
        // InvalidateMeasure after replacing the folder.
        source.Text = From(() => sourceFolder ?? Tr.T("paAudioImport.notSelected"));

        var selectSource = Ui.Button("paAudioImport.selectSource", "FolderOpenOutline");
        selectSource.Click += (_, _) => PickSource();
        var addFiles = Ui.Button("paAudioImport.addFiles", "AddOutline");
        addFiles.Click += (_, _) => PickFiles();
        var reset = Ui.Button("paAudioImport.reset", "RefreshOutline");
        reset.Click += (_, _) => ClearAllBindings();

        openOutput = Ui.Button("paAudioImport.openOutputDirectory", "OpenOutline");
        openOutput.Click += (_, _) => OpenOutput();
        generate = Ui.Primary("paAudioImport.generate", "CloudUploadOutline");
        // GenerateAsync catches its own export errors, so this async handler does not need a try
        // block.
        generate.Click += async (_, _) => await GenerateAsync();

        var source0 = new Flex { Horizontal = true, Gap = 4 }
            .Add(Label("airline"), FlexSize.Content)
            .Add(airline, FlexSize.Px(64))
            .Add(Label("paAudioImport.sourceFolder"), FlexSize.Content)
            .Add(source, FlexSize.Fill(1))
            .Add(selectSource, FlexSize.Content)
            .Add(addFiles, FlexSize.Content)
            .Add(reset, FlexSize.Content)
            .Add(openOutput, FlexSize.Content)
            .Add(generate, FlexSize.Content);
        var toolbar = new SkPanel
        {
            Content = source0,
            Padding = new SkThickness(8, 6, 8, 6),
        };

        broadcastTable = new SkTable { SelectableRows = true };
        broadcastTable.SetColumns(
            new SkColumn("paDedicatedVoice.broadcastName", 0, ContentAlignment.MiddleLeft),
            new SkColumn("paAudioImport.fileUnit", 64, ContentAlignment.MiddleCenter));
        // A row index outside Broadcasts (for example -1 when nothing is selected) selects null;
        // the rows come from the same Broadcasts order in RefreshAll.
        broadcastTable.RowSelected += row => Select(row >= 0 && row < functions.Broadcasts.Count ? functions.Broadcasts[row] : null);
        listPanel = new SkPanel
        {
            Title = "paAudioImport.broadcastList",
            Content = InScroll(broadcastTable),
        };

        condition = new SkAlert { Kind = Kind.Cyan, Icon = "MegaphoneOutline" };
        boundTable = new SkTable();
        boundTable.SetColumns(
            new SkColumn("paAudioImport.mediaLibrary", 0, ContentAlignment.MiddleLeft),
            new SkColumn("paAudioImport.preview", 72, ContentAlignment.MiddleCenter),
            new SkColumn("paAudioImport.remove", 72, ContentAlignment.MiddleCenter));
        boundTable.CellButtonClick += OnBoundButton;
        clearBound = Ui.IconButton("TrashOutline", "paAudioImport.clear", 18);
        clearBound.Click += (_, _) => ClearSelected();
        var boundBody = new Flex { Gap = 4 }
            .Add(condition, FlexSize.Content)
            .Add(InScroll(boundTable), FlexSize.Fill(1));
        var boundHeader = new Flex { Horizontal = true, Gap = 4 }.Add(clearBound, FlexSize.Px(18), 21);
        boundPanel = new SkPanel { Title = "paAudioImport.bindingArea", Header = boundHeader, Content = boundBody };

        libraryTable = new SkTable();
        libraryTable.SetColumns(
            new SkColumn("paAudioImport.mediaLibrary", 0, ContentAlignment.MiddleLeft),
            new SkColumn("paAudioImport.preview", 72, ContentAlignment.MiddleCenter),
            new SkColumn("paAudioImport.bind", 72, ContentAlignment.MiddleCenter));
        libraryTable.CellButtonClick += OnLibraryButton;
        libraryPanel = new SkPanel { Title = "paAudioImport.mediaLibrary", Content = InScroll(libraryTable) };

        var lists = new Flex { Horizontal = true, Gap = 4 }
            .Add(listPanel, FlexSize.Px(250))
            .Add(boundPanel, FlexSize.Fill(1))
            .Add(libraryPanel, FlexSize.Fill(1));

        status = new SkLabel { FontPx = 10, Dim = false };
        var stopPreview = Ui.Button("paAudioImport.stopPreview", "Stop");
        stopPreview.Click += (_, _) => functions.StopPreview();
        var statusBar = new Flex { Horizontal = true, Gap = 4 }
            .Add(status, FlexSize.Fill(1))
            .Add(stopPreview, FlexSize.Content);

        var body = new Flex { Gap = 4 }
            .Add(toolbar, FlexSize.Px(42))
            .Add(lists, FlexSize.Fill(1))
            .Add(statusBar, FlexSize.Px(27));
        Body.Add(body, FlexSize.Fill(1));

        // 媒体区接收拖放
        Surface.AllowDrop = true;
        // A drag is accepted only for file lists, and only while no export is running.
        Surface.DragEnter += (_, e) => e.Effect = e.Data!.GetDataPresent(DataFormats.FileDrop) && !busy ? DragDropEffects.Copy : DragDropEffects.None;
        Surface.DragDrop += (_, e) =>
        {
            // Dropped files are also bound to the selected broadcast, unlike files added through
            // the picker.
            if (e.Data!.GetData(DataFormats.FileDrop) is string[] paths)
                AddFiles(paths, bindToSelected: true);
        };

        FormClosed += (_, _) =>
        {
            // Cancelling makes ExportAsync's await throw OperationCanceledException, which
            // GenerateAsync ignores.
            exporting?.Cancel();
            functions.StopPreview();
        };
        Tr.LanguageChanged += OnLanguageChanged;
        // Unsubscribes from the static event so a closed window is no longer refreshed or kept
        // referenced.
        FormClosed += (_, _) => Tr.LanguageChanged -= OnLanguageChanged;

        // Only a warning here; GenerateAsync refuses to run only when some bound file needs
        // conversion.
        if (!Ffmpeg.IsAvailable) status.Text = "paAudioImport.ffmpegMissing";
        RefreshAll();
        // Starts on the first broadcast, or on nothing when the list is empty.
        Select(functions.Broadcasts.FirstOrDefault());
    }

    private static SkLabel Label(UiText text) => new() { Text = text, FontPx = 10 };
    private static ScrollStack InScroll(SkElement content) => new ScrollStack { Gap = 0, RightPad = 0, BottomPad = 0 }.Add(content, FlexSize.Content);
    private void OnLanguageChanged(object? sender, EventArgs e) => RefreshAll();

    /// <summary>
    /// Choosing a folder discards the whole library and all bindings, rescans the folder, then
    /// auto-binds what it found.
    /// </summary>
    private void PickSource()
    {
        using var dialog = new FolderBrowserDialog { SelectedPath = sourceFolder ?? "", ShowNewFolderButton = false };
        // Cancelling the dialog leaves all state unchanged.
        if (dialog.ShowDialog(this) != DialogResult.OK) return;

        sourceFolder = dialog.SelectedPath;
        library.Clear();
        bindings.Clear();
        library.AddRange(PaBroadcastEditor.Scan(sourceFolder));
        var bound = AutoBind(library);
        source.InvalidateMeasure();
        // Auto-bound files have already left the library, so they are added back for the total: 10
        // scanned with 4 auto-bound leaves 6 in the library and reports 10.
        SetStatus(Tr.F("paAudioImport.loadedMedia", ("count", library.Count + bound), ("autoBoundCount", bound)));
        RefreshAll();
    }

    private void PickFiles()
    {
        // The filter lists each media extension as "*" plus the extension, joined with ";".
        using var dialog = new OpenFileDialog
        {
            Multiselect = true,
            Filter = "Media|" + string.Join(";", PaBroadcastEditor.MediaExtensions.Select(x => "*" + x)),
            InitialDirectory = sourceFolder ?? "",
        };
        if (dialog.ShowDialog(this) == DialogResult.OK)
            AddFiles(dialog.FileNames, false);
    }

    /// <summary>
    /// Adds new media files to the library, auto-binds them, and when asked binds any still unbound
    /// to the selected broadcast.
    /// </summary>
    private void AddFiles(IEnumerable<string> paths, bool bindToSelected)
    {
        if (busy) return;

        // Paths already in the library or any binding are known, ignoring case; `known.Add` inside
        // Where also rejects duplicates within the same batch.
        var known = new HashSet<string>(library.Concat(bindings.Values.SelectMany(v => v)).Select(f => f.Path), StringComparer.OrdinalIgnoreCase);
        var added = paths
            .Where(p => File.Exists(p) && PaBroadcastEditor.IsMedia(p) && known.Add(p))
            .Select(p => new PaMediaFile(p))
            .ToList();
        // Missing files, non-media files and duplicates are skipped silently; if nothing remains,
        // the status is left untouched.
        if (added.Count == 0) return;

        library.AddRange(added);
        var bound = AutoBind(added);
        var status = Tr.F("paAudioImport.refreshedMedia", ("count", added.Count), ("autoBoundCount", bound));

        // Auto-binding has already taken some files out of the library, so only those still there
        // are bound; ToList snapshots them because Bind removes from the library during the loop.
        if (bindToSelected && selected is not null)
            foreach (var file in added.Where(library.Contains).ToList())
                status = Bind(file, selected!) ?? status;

        SetStatus(status);
        RefreshAll();
    }

    /// <summary>
    /// Applies the broadcast-to-files proposals from PaBroadcastEditor.AutoBind and counts only
    /// successful binds; conflicting files stay in the library without a message.
    /// </summary>
    private int AutoBind(IEnumerable<PaMediaFile> files)
    {
        var bound = 0;
        foreach (var pair in PaBroadcastEditor.AutoBind(files, functions.Broadcasts))
            foreach (var file in pair.Value)
                if (TryBind(file, pair.Key) is null) bound++;
        return bound;
    }

    /// <summary>
    /// Returns null on success or the translated conflict text. A fresh list is stored only after
    /// the check passes, so a rejected file leaves no empty entry.
    /// </summary>
    private string? TryBind(PaMediaFile file, string broadcast)
    {
        var list = bindings.TryGetValue(broadcast, out var l) ? l : new List<PaMediaFile>();
        var conflict = PaBroadcastEditor.CheckBinding(broadcast, list, file);
        if (conflict is not null) return Tr.T(conflict);
        if (list.Count == 0) bindings[broadcast] = list;
        list.Add(file);
        library.Remove(file);
        return null;
    }

    /// <summary>
    /// Turns TryBind's result into a status line in both cases: the conflict text, or a "bound to"
    /// message with the file and broadcast names.
    /// </summary>
    private string? Bind(PaMediaFile file, string broadcast) =>
        TryBind(file, broadcast) ?? Tr.F("paAudioImport.boundToBroadcast", ("fileName", file.Name), ("broadcastName", broadcast));

    private void OnLibraryButton(int row, int col)
    {
        // Preview works without a selected broadcast; any other button column binds to the
        // selection.
        if (busy || row < 0 || row >= library.Count) return;
        var file = library[row];
        if (col == 1) { Preview(file); return; }

        if (selected is null) { SetStatus(Tr.T("paAudioImport.noMediaSelected")); return; }
        var error = Bind(file, selected);
        // `error` holds the success message too, because Bind always returns text.
        SetStatus(error);
        RefreshAll();
    }

    private void OnBoundButton(int row, int col)
    {
        // Column 1 previews and any other button column removes; all is ignored during export or
        // when the selection has no bound files.
        if (busy || selected is null || !bindings.TryGetValue(selected, out var list) || row < 0 || row >= list.Count) return;
        var file = list[row];
        if (col == 1) { Preview(file); return; }

        list.RemoveAt(row);
        // Dropping the emptied key keeps the broadcast count and Generate enablement from counting
        // it.
        if (list.Count == 0) bindings.Remove(selected);
        library.Add(file);
        // Returned files are re-sorted by name, so library order no longer follows scan or add
        // order.
        library.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
        RefreshAll();
    }

    private void ClearSelected()
    {
        // Moves every file bound to the selected broadcast back into the library.
        if (busy || selected is null || !bindings.TryGetValue(selected, out var list)) return;
        library.AddRange(list);
        library.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
        bindings.Remove(selected);
        SetStatus(Tr.F("paAudioImport.clearedBroadcastBindings", ("broadcastName", selected)));
        RefreshAll();
    }

    private void ClearAllBindings()
    {
        // Unbinds every broadcast; the source folder and the library contents are kept.
        if (busy) return;
        library.AddRange(bindings.Values.SelectMany(v => v));
        library.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
        bindings.Clear();
        SetStatus(Tr.T("paAudioImport.clearedAllBindings"));
        RefreshAll();
    }

    /// <summary>
    /// Plays a file through the functions layer; not blocked during export, and failures only
    /// update the status line.
    /// </summary>
    private async void Preview(PaMediaFile file)
    {
        var result = await functions.PreviewMediaAsync(file);
        if (!result.Success) SetStatus(Tr.F("paAudioImport.previewFailed", ("fileName", file.Name)) + "  " + result.Message);
    }

    /// <summary>
    /// Validates in order: airline code, something bound, ffmpeg when any file needs conversion,
    /// then confirmation if the airline folder already exists. Only then does it lock the window
    /// and export.
    /// </summary>
    private async System.Threading.Tasks.Task GenerateAsync()
    {
        if (busy) return;
        var normalized = PaBroadcastEditor.NormalizeAirline(airline.Text);
        // NormalizeAirline returns null for an invalid code; blank text gets the "required"
        // message and anything else the format message.
        if (normalized is null)
        {
            Dialogs.Warn(Tr.T("paAudioImport.title"),
                Tr.T(airline.Text.Trim().Length == 0 ? "paAudioImport.airlineRequired" : "paAudioImport.airlineCode"), this);
            return;
        }

        // ToList gives the export its own lists, separate from later changes to `bindings`.
        var bound = bindings.Where(p => p.Value.Count > 0).ToDictionary(p => p.Key, p => p.Value.ToList(), StringComparer.OrdinalIgnoreCase);
        if (bound.Count == 0)
        {
            Dialogs.Warn(Tr.T("paAudioImport.title"), Tr.T("paAudioImport.nothingBound"), this);
            return;
        }
        if (!Ffmpeg.IsAvailable && bound.Values.SelectMany(v => v).Any(PaBroadcastEditor.NeedsConversion))
        {
            Dialogs.Error(Tr.T("paAudioImport.generateFailed"), Tr.T("paAudioImport.ffmpegMissing"), this);
            return;
        }
        // The export target is Root/airline; replacing an existing folder needs a confirmation
        // styled as dangerous.
        if (Directory.Exists(Path.Combine(functions.Root, normalized))
            && !Dialogs.Confirm(Tr.T("paAudioImport.title"),
                Tr.F("paAudioImport.replaceConfirm", ("airline", normalized), ("count", bound.Count)), null, null, danger: true, this))
            return;

        busy = true;
        exporting = new CancellationTokenSource();
        generate.Busy = true;
        generate.Text = "paAudioImport.generatingButton";
        UpdateActions();
        // Shows Current+1 capped at Total, e.g. Current 4 of Total 5 gives "5 / 5", and Current 5
        // also stays "5 / 5"; the file name is added when present.
        var progress = new Progress<PaExportProgress>(p =>
            SetStatus(Tr.T("paAudioImport.generatingProgress") + "  " + Math.Min(p.Current + 1, p.Total) + " / " + p.Total
                + (string.IsNullOrEmpty(p.File) ? "" : "  ·  " + p.File)));
        try
        {
            // Stops any playback before files are read for export.
            functions.StopPreview();
            var summary = await functions.ExportAsync(normalized, bound, progress, exporting.Token);
            lastOutput = summary.Folder;
            var message = Tr.F("paAudioImport.exportComplete", ("copiedCount", summary.Copied), ("skippedCount", summary.Skipped));
            SetStatus(message);
            Dialogs.Success(Tr.T("paAudioImport.generated"), message, this);
        }
        catch (OperationCanceledException) { }
        catch (Exception exception)
        {
            SetStatus(Tr.T("paAudioImport.exportFailed"));
            Dialogs.Error(Tr.T("paAudioImport.generateFailed"), exception.GetBaseException().Message, this);
        }
        finally
        {
            busy = false;
            exporting.Dispose();
            exporting = null;
            generate.Busy = false;
            generate.Text = "paAudioImport.generate";
            UpdateActions();
        }
    }

    private void OpenOutput()
    {
        // 优先：刚导出过就开那一份；否则按当前航司；都没有才退回根目录
        var path = lastOutput;
        var normalized = PaBroadcastEditor.NormalizeAirline(airline.Text);
        if (path is null && normalized is not null) path = Path.Combine(functions.Root, normalized);
        // A remembered output folder that no longer exists also falls back to the root.
        if (path is null || !Directory.Exists(path)) path = functions.Root;
        // The path is quoted so folders with spaces open correctly; a failed launch is ignored.
        try { Process.Start("explorer.exe", "\"" + path + "\""); }
        catch (Exception e) when (e is Win32Exception or InvalidOperationException) { }
    }

    /// <summary>
    /// Shows a broadcast in the binding area. The condition text is recomputed lazily in the
    /// current language, falling back to the default condition text when none is defined.
    /// </summary>
    private void Select(string? broadcast)
    {
        selected = broadcast;
        // Finds the row by name in Broadcasts order; an unknown name gives -1, which clears the
        // table selection.
        var index = broadcast is null ? -1 : functions.Broadcasts.ToList().IndexOf(broadcast);
        broadcastTable.SelectedRow = index;

        var current = broadcast;
        condition.Title = broadcast is null ? "paAudioImport.noMediaSelected" : Raw(broadcast);
        condition.Text = current is null ? default : From(() => functions.ConditionOf(current, Tr.Language) ?? Tr.T("paAudioImport.defaultCondition"));
        RefreshBound();
    }

    /// <summary>
    /// Rebuilds all tables and counters from `library` and `bindings`, then refreshes the binding
    /// area and button states.
    /// </summary>
    private void RefreshAll()
    {
        var names = functions.Broadcasts.ToList();
        broadcastTable.SetRows(names.Select(b =>
        {
            var n = bindings.TryGetValue(b, out var l) ? l.Count : 0;
            // Bound broadcasts show their file count as a tag; unbound ones show "--".
            return new[] { SkCell.Of(b), n > 0 ? SkCell.TagOf(n.ToString(), Kind.Mint) : SkCell.Of("--") };
        }));
        // Reselects by name because SetRows rebuilds the rows.
        broadcastTable.SelectedRow = selected is null ? -1 : names.IndexOf(selected);

        var formal = bindings.Count(p => p.Value.Count > 0);
        // Bound broadcasts over total, e.g. 3 of 12 shows "3 / 12".
        listPanel.TitleRight = Raw(formal + " / " + functions.Broadcasts.Count);

        libraryTable.SetRows(library.Select(f => new[] { SkCell.Of(f.Name), SkCell.ButtonOf(Tr.T("paAudioImport.preview")), SkCell.ButtonOf(Tr.T("paAudioImport.bind"), Kind.Primary) }));
        // The hint to choose a source appears only before any folder is picked and while the
        // library is empty.
        libraryPanel.TitleRight = sourceFolder is null && library.Count == 0
            ? "paAudioImport.chooseSourceToShowMedia"
            : Raw(library.Count + " " + Tr.T("paAudioImport.mediaFileUnit"));
        RefreshBound();
        UpdateActions();
    }

    private void RefreshBound()
    {
        // With no selection or no bindings, an empty list shows an empty table.
        var list = selected is not null && bindings.TryGetValue(selected, out var l) ? l : new List<PaMediaFile>();
        boundTable.SetRows(list.Select(f => new[] { SkCell.Of(f.Name), SkCell.ButtonOf(Tr.T("paAudioImport.preview")), SkCell.ButtonOf(Tr.T("paAudioImport.remove"), Kind.Danger) }));
        // No header text without a selection; a drop-files hint when the selection has no files;
        // otherwise the count.
        boundPanel.TitleRight = selected is null ? default : list.Count == 0 ? "paAudioImport.dropMediaFiles" : Raw(list.Count + " " + Tr.T("paAudioImport.fileUnit"));
        clearBound.Enabled = !busy && list.Count > 0;
    }

    /// <summary>
    /// Generate needs no export running, at least one binding, and a non-blank airline; the code
    /// format is checked only in GenerateAsync.
    /// </summary>
    private void UpdateActions()
    {
        generate.Enabled = !busy && bindings.Any(p => p.Value.Count > 0) && airline.Text.Trim().Length > 0;
        airline.Enabled = !busy;
    }

    /// <summary>
    /// Null clears the status line.
    /// </summary>
    private void SetStatus(string? text) => status.Text = Raw(text ?? "");
}
