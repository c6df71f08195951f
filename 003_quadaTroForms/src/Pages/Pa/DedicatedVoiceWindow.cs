/*
 * Provides a window for editing one airline's dedicated voice texts as a grid of broadcast names
 * by voice languages. ApplyArgs loads the airline's broadcasts and table and selects a starting
 * cell. Selecting a row in either list calls ShowCell, which puts that cell into the editor, and
 * typing writes each change back into the table. Paste, import and template generation work on the
 * whole table, while Save hands the table to PaFunctions. The loading and dirty flags are shared
 * across these paths: one suppresses write-back while the editor is filled from code, the other
 * drives the unsaved-changes prompts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core;
using quadaTro.Core.I18n;
using quadaTro.Core.Pa;
using quadaTro.Core.Settings;
using quadaTro.Functions.Pa;

namespace quadaTro.Forms.Pages.Pa
{
    /// 全局专属语音编辑窗口。
    [Window("pa-dedicated-voice")]
    public sealed class DedicatedVoiceWindow : ToolWindow, IWindowArgs
    {
        /// <summary>
        /// Each pair is a token inserted into the text and the suffix of its chip's label key; the
        /// chips built in the constructor insert the token at the caret and show it raw as a
        /// tooltip.
        /// </summary>
        private static readonly (string, string)[] Placeholders =
        {
            ("|", "separator"), ("{Greeting}", "greeting"), ("{Airline}", "airline"), ("{FlightNo}", "flightNo"),
            ("{DepAirport}", "depAirport"), ("{DepAirportCity}", "depAirportCity"), ("{ArrAirport}", "arrAirport"),
            ("{ArrAirportCity}", "arrAirportCity"), ("{AirportIntro}", "airportIntro"), ("{CaptainName}", "captainName"),
            ("{ChiefPurserName}", "chiefPurserName"), ("{FinalApproachMinutes}", "finalApproachMinutes"), ("{ArrTime}", "arrTime"),
            ("{CruiseAltitude}", "cruiseAltitude"), ("{LocalTemperature}", "localTemperature"), ("{LocalTemperatureF}", "localTemperatureF"),
        };

        private readonly PaFunctions functions;
        private readonly SkTable broadcastTable, languageTable;
        private readonly SkPanel broadcastPanel, languagePanel, editorPanel;
        private readonly SkTextArea editor;
        private readonly SkLabel airlineLabel, status;
        private readonly SkKey listen, save;

        private PaAirline airline;
        private PaDedicatedTable table;
        /// <summary>
        /// Starts empty, so the broadcast row handler's bounds check is valid before any airline is
        /// loaded.
        /// </summary>
        private IReadOnlyList<string> broadcasts = Array.Empty<string>();
        private string broadcast, language;
        /// <summary>
        /// loading is true only while ShowCell fills the editor; dirty marks table changes not yet
        /// saved and is cleared on load or on a successful save.
        /// </summary>
        private bool loading, dirty;

        public DedicatedVoiceWindow(PaFunctions functions)
        {
            this.functions = functions;
            LockedTitle = "quadaTro Dedicated AI Voice";
            TitleKey = "paDedicatedVoice.title";
            TitleBarStyle = TitleBarStyle.Fixed;
            SetDesignSize(980, 640);

            airlineLabel = new SkLabel { FontPx = 12, Bold = true, Dim = false, Engraved = true };
            var generate = Ui.Button("paDedicatedVoice.generateTemplate", "DocumentOutline");
            generate.Click += (s, e) => GenerateTemplate();
            var import = Ui.Button("paDedicatedVoice.importTemplate", "FolderOpenOutline");
            import.Click += (s, e) => ImportTemplate();
            var paste = Ui.Button("paDedicatedVoice.paste", "ClipboardOutline");
            paste.Click += (s, e) => PasteGrid();
            save = Ui.Primary("paDedicatedVoice.save", "SaveOutline");
            save.Click += (s, e) => Save();

            var bar = new Flex { Horizontal = true, Gap = 4 };
            bar.Add(new SkLabel { Text = UiText.Key("airline"), FontPx = 10 }, FlexSize.Content)
               .Add(airlineLabel, FlexSize.Fill())
               .Add(generate, FlexSize.Content).Add(import, FlexSize.Content).Add(paste, FlexSize.Content).Add(save, FlexSize.Content);
            var topPanel = new SkPanel { Content = bar, Padding = new SkThickness(8, 6, 8, 6) };

            broadcastTable = new SkTable { SelectableRows = true };
            broadcastTable.SetColumns(new SkColumn("paDedicatedVoice.broadcastName"), new SkColumn("paDedicatedVoice.filled", 64, System.Drawing.ContentAlignment.MiddleCenter));
            broadcastTable.RowSelected += row => { if (row >= 0 && row < broadcasts.Count) ShowCell(broadcasts[row], language); };
            broadcastPanel = new SkPanel { Title = UiText.Key("paDedicatedVoice.broadcastName"), Content = InScroll(broadcastTable) };

            languageTable = new SkTable { SelectableRows = true };
            languageTable.SetColumns(new SkColumn("language"), new SkColumn("paDedicatedVoice.filled", 64, System.Drawing.ContentAlignment.MiddleCenter));
            languageTable.RowSelected += row => { if (table != null && row >= 0 && row < table.Languages.Count) ShowCell(broadcast, table.Languages[row]); };
            languagePanel = new SkPanel { Title = UiText.Key("language"), Content = InScroll(languageTable) };

            var chips = new WrapPanel { Gap = 4, LineGap = 4 };
            foreach (var (token, key) in Placeholders)
            {
                var chip = new SkChip { Text = UiText.Key("paDedicatedVoice.placeholder." + key) };
                chip.ToolTip = UiText.Raw(token);
                chip.Click += (s, e) => editor.InsertAtCaret(token);
                chips.Add(chip);
            }
            editor = new SkTextArea { FontPx = 11 };
            editor.TextChanged += (s, e) => OnEdited();
            listen = Ui.Button("paDedicatedVoice.listen", "PlayOutline");
            listen.Click += async (s, e) => await ListenAsync();
            var stop = Ui.IconButton("Stop", "paAudioImport.stopPreview", 18);
            stop.Click += (s, e) => functions.StopPreview();
            var left = new Flex { Horizontal = true, Gap = 4 };
            left.Add(stop, FlexSize.Px(18), 21);
            var body = new Flex { Gap = 4 };
            var topRow = new Flex { Horizontal = true, Gap = 6 };
            topRow.Add(new SkLabel { Text = UiText.Key("paDedicatedVoice.placeholders"), FontPx = 10 }, FlexSize.Content).Add(chips, FlexSize.Fill());
            var bottom = new Flex { Horizontal = true, Gap = 4 };
            bottom.Add(new Flex(), FlexSize.Fill()).Add(listen, FlexSize.Content);
            body.Add(topRow, FlexSize.Content).Add(editor, FlexSize.Fill()).Add(bottom, FlexSize.Px(27));
            editorPanel = new SkPanel { Title = UiText.Key("paDedicatedVoice.text"), Header = left, Content = body };

            var grid = new Flex { Horizontal = true, Gap = 4 };
            grid.Add(broadcastPanel, FlexSize.Px(240)).Add(languagePanel, FlexSize.Px(200)).Add(editorPanel, FlexSize.Fill());

            status = new SkLabel { FontPx = 10, Dim = false };
            var outer = new Flex { Gap = 4 };
            outer.Add(topPanel, FlexSize.Px(42)).Add(grid, FlexSize.Fill()).Add(status, FlexSize.Px(18));
            Body.Add(outer, FlexSize.Fill());

            // Cancels closing when there are unsaved edits and the user declines the confirmation.
            FormClosing += (s, e) =>
            {
                if (dirty && !Dialogs.Confirm(Tr.T("paDedicatedVoice.title"), Tr.T("paDedicatedVoice.unsaved"), owner: this)) e.Cancel = true;
            };
            FormClosed += (s, e) => functions.StopPreview();
            // The handler is removed on close, so the static event stops refreshing the window and
            // no longer holds a reference to it.
            Tr.LanguageChanged += OnLanguageChanged;
            FormClosed += (s, e) => Tr.LanguageChanged -= OnLanguageChanged;
        }

        private static ScrollStack InScroll(SkElement content)
        {
            // Wraps a table in a scroll container with no gap or padding, so each list scrolls
            // inside its panel.
            var stack = new ScrollStack { Gap = 0, RightPad = 0, BottomPad = 0 };
            stack.Add(content, FlexSize.Content);
            return stack;
        }

        private void OnLanguageChanged(object sender, EventArgs e) => RefreshLists();

        /// 航司变化时重新载入；同一航司不重复读取。
        public void ApplyArgs(object args)
        {
            // Arguments that are not an airline, or that are the default airline, leave the window
            // unchanged.
            if (!(args is PaAirline selected) || selected.IsDefault) return;
            // Keys match case-insensitively, so reopening for the same airline keeps the current
            // table and any unsaved edits.
            if (airline != null && string.Equals(airline.Key, selected.Key, StringComparison.OrdinalIgnoreCase)) return;
            // If the user declines to discard unsaved edits, the current airline stays loaded.
            if (dirty && !Dialogs.Confirm(Tr.T("paDedicatedVoice.title"), Tr.T("paDedicatedVoice.unsaved"), owner: this)) return;
            airline = selected;
            airlineLabel.Text = UiText.Raw(selected.Key);
            DisplayTitle = null;
            broadcasts = functions.DedicatedBroadcasts(selected);
            table = functions.LoadDedicated(selected);
            dirty = false;
            // The status line shows the file the table belongs to until another action replaces
            // it.
            status.Text = UiText.Raw(PaDedicatedVoices.FileOf(selected.Key));
            RefreshLists();
            // Opens on the first broadcast, or null when there are none, in the preferred voice
            // language.
            ShowCell(broadcasts.FirstOrDefault(), PreferredLanguage());
        }

        /// 选择栏位时优先使用当前界面语音；表头没有该语言时退到第一栏，避免编辑窗口打开后空白。
        private string PreferredLanguage()
        {
            // The UI language is mapped to a voice language. If the table has no such column it
            // falls back to the first one, and returns null when the table has no languages.
            var want = AppLanguages.VoiceOf(Tr.Language);
            return table.Languages.FirstOrDefault(l => string.Equals(l, want, StringComparison.OrdinalIgnoreCase)) ?? table.Languages.FirstOrDefault();
        }

        /// 选择对应的单元格；行选择都走这里，避免编辑框残留上一格内容。
        private void ShowCell(string nextBroadcast, string nextLanguage)
        {
            broadcast = nextBroadcast;
            language = nextLanguage;
            // Selection is restored through a case-insensitive lookup, so a name that differs only
            // in letter case still finds its row; otherwise the row index is -1.
            broadcastTable.SelectedRow = broadcast == null ? -1 : IndexOf(broadcasts, broadcast);
            languageTable.SelectedRow = language == null || table == null ? -1 : IndexOf(table.Languages, language);
            // Setting editor.Text raises TextChanged. The flag makes OnEdited ignore that event,
            // and finally resets it even if the assignment throws.
            loading = true;
            try { editor.Text = table?.Get(broadcast, language) ?? ""; }
            finally { loading = false; }
            // The editor and the listen button are enabled only when a table and both parts of the
            // cell are set.
            var ready = table != null && broadcast != null && language != null;
            editor.Enabled = listen.Enabled = ready;
            // Local copies fix the title text to this selection, so later changes to the fields do
            // not alter what the lambda returns.
            var selBroadcast = broadcast;
            var selLanguage = language;
            editorPanel.TitleRight = !ready ? default : UiText.From(() => selBroadcast + "  ·  " + VoiceLanguages.DisplayName(selLanguage));
            RefreshLanguageRows();
        }

        private void OnEdited()
        {
            // Writes back only user edits to a fully selected cell.
            if (loading || table == null || broadcast == null || language == null) return;
            var before = table.Get(broadcast, language) ?? "";
            table.Set(broadcast, language, editor.Text);
            // The stored values before and after Set are compared, so an edit that leaves the
            // stored cell as it was does not mark the table dirty.
            if ((table.Get(broadcast, language) ?? "") == before) return;
            dirty = true;
            // Filled counts change only when a cell goes from empty to text or becomes blank, so
            // the lists are rebuilt only then. Typing a first letter into an empty cell triggers
            // it; typing further letters does not.
            if (before.Length == 0 || editor.Text.Trim().Length == 0) RefreshLists();
        }

        private void RefreshLists()
        {
            if (table == null) return;
            var total = table.Languages.Count;
            // Each broadcast shows how many of its languages are filled out of the total, for
            // example "3 / 5" with three of five filled, or "--" when none are.
            broadcastTable.SetRows(broadcasts.Select(b =>
            {
                var filled = table.CountFilled(b);
                return new[] { SkCell.Of(b), filled > 0 ? SkCell.TagOf(filled + " / " + total, Kind.Info) : SkCell.Of("--") };
            }));
            // The rows are replaced, so the current selection is set again by name.
            broadcastTable.SelectedRow = broadcast == null ? -1 : IndexOf(broadcasts, broadcast);
            // Counts the broadcasts that have at least one filled language, for example "4 / 10".
            broadcastPanel.TitleRight = UiText.Raw(broadcasts.Count(b => table.CountFilled(b) > 0) + " / " + broadcasts.Count);
            RefreshLanguageRows();
        }

        private void RefreshLanguageRows()
        {
            if (table == null) return;
            // Each language row shows its display name and a check mark when the current broadcast
            // has text in that language.
            languageTable.SetRows(table.Languages.Select(l => new[]
            {
                SkCell.Of(VoiceLanguages.DisplayName(l), l),
                string.IsNullOrEmpty(table.Get(broadcast, l)) ? SkCell.Of("--") : SkCell.TagOf("✓", Kind.Info),
            }));
            languageTable.SelectedRow = language == null ? -1 : IndexOf(table.Languages, language);
        }

        private static int IndexOf(IReadOnlyList<string> list, string value)
        {
            // Linear, case-insensitive search that returns -1 when the value is absent.
            for (var i = 0; i < list.Count; i++) if (string.Equals(list[i], value, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        /// 试听用当前编辑框内容，保存完全是另一条路径，避免预览把没有保存的文本写进文件。
        private async Task ListenAsync()
        {
            // Previews the unsaved editor text as it is, and does nothing when it is blank or no
            // airline or language is selected.
            if (airline == null || language == null || editor.Text.Trim().Length == 0) return;
            listen.Busy = true;
            try
            {
                // The voice is male only when the airline has an entry for this broadcast and it
                // says so; a missing entry gives a female voice.
                var isMale = airline.Find(broadcast)?.Male ?? false;
                var result = await functions.PreviewDedicatedAsync(airline, editor.Text, language, isMale);
                if (result.Success) status.Text = UiText.Raw(result.Message);
                else Dialogs.Warn(Tr.T("paDedicatedVoice.listen"), Tr.T(result.Reason == "empty" ? "paDedicatedVoice.previewEmpty" : "paDedicatedVoice.previewFailed"), owner: this);
            }
            finally { listen.Busy = false; }
        }

        /// 剪贴板文本按行拆、按制表符拆，整张表一次贴入当前选中单元格之后。
        private void PasteGrid()
        {
            if (table == null) return;
            string text;
            // A clipboard access failure is treated like an empty clipboard.
            try { text = Clipboard.GetText(); }
            catch (ExternalException) { text = null; }
            if (string.IsNullOrEmpty(text))
            {
                Dialogs.Warn(Tr.T("paDedicatedVoice.paste"), Tr.T("paDedicatedVoice.pasteEmpty"), owner: this);
                return;
            }
            // Windows line endings are normalised and trailing newlines removed, so a final line
            // break does not produce an extra empty row; each line is then split on tabs.
            var rows = text.Replace("\r\n", "\n").TrimEnd('\n').Split('\n').Select(r => r.Split('\t')).ToList();
            var count = 0;
            // 带表头的矩阵（广播名 × 语言）按表头定位；否则按当前格直接贴。
            if (rows.Count > 0 && string.Equals(rows[0][0].Trim(), "broadcastName", StringComparison.OrdinalIgnoreCase))
            {
                var header = rows[0];
                foreach (var row in rows.Skip(1))
                {
                    // Header mode places values by name: the first column names the broadcast and
                    // the header row names the language. Unknown broadcasts or languages are
                    // skipped.
                    var b = broadcasts.FirstOrDefault(x => string.Equals(x, row[0].Trim(), StringComparison.OrdinalIgnoreCase));
                    if (b == null) continue;
                    for (var c = 1; c < row.Length && c < header.Length; c++)
                    {
                        var l = table.Languages.FirstOrDefault(x => string.Equals(x, header[c].Trim(), StringComparison.OrdinalIgnoreCase));
                        // Blank cells are skipped, so empty spreadsheet cells never erase existing
                        // text.
                        if (l == null || string.IsNullOrWhiteSpace(row[c])) continue;
                        table.Set(b, l, row[c]);
                        count++;
                    }
                }
            }
            else
            {
                // Positional mode anchors at the selected cell, or at the first row or column when
                // nothing is selected (-1 becomes 0). With broadcast 2 and language 1 selected, a
                // 2×2 block fills broadcasts 2–3 and languages 1–2.
                var startRow = Math.Max(0, IndexOf(broadcasts, broadcast));
                var startColumn = Math.Max(0, IndexOf(table.Languages, language));
                // Data past the last broadcast or language is dropped, not wrapped.
                for (var r = 0; r < rows.Count && startRow + r < broadcasts.Count; r++)
                    for (var c = 0; c < rows[r].Length && startColumn + c < table.Languages.Count; c++)
                    {
                        if (string.IsNullOrWhiteSpace(rows[r][c])) continue;
                        table.Set(broadcasts[startRow + r], table.Languages[startColumn + c], rows[r][c]);
                        count++;
                    }
            }
            if (count > 0) dirty = true;
            status.Text = UiText.Raw(Tr.F("paDedicatedVoice.pasted", ("count", count)));
            RefreshLists();
            // Reloads the current cell so the editor shows any pasted value instead of its old
            // text.
            ShowCell(broadcast, language);
        }

        private void GenerateTemplate()
        {
            if (table == null) return;
            using (var dialog = new SaveFileDialog { Filter = "Excel|*.xlsx", FileName = airline.Key + ".xlsx", OverwritePrompt = true })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                try
                {
                    // The template has the same broadcasts and languages as the loaded table, with
                    // every cell empty.
                    PaDedicatedVoices.Write(dialog.FileName, PaDedicatedTable.Empty(broadcasts, table.Languages));
                    status.Text = UiText.Raw(dialog.FileName);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { Dialogs.Error(Tr.T("paDedicatedVoice.generateTemplate"), ex.Message, owner: this); }
            }
        }

        /// 导入按广播名匹配、按语言列对齐；列名不在本航司语言里就整体拒绝，不做模糊猜测。
        private void ImportTemplate()
        {
            if (table == null) return;
            using (var dialog = new OpenFileDialog { Filter = "Excel|*.xlsx" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                var imported = PaDedicatedVoices.Read(dialog.FileName);
                // Rejects a null result or a file with no languages, and any language column the
                // airline's table lacks. The whole file is refused rather than partly imported.
                if (imported == null || imported.Languages.Count == 0 || imported.Languages.Any(l => IndexOf(table.Languages, l) < 0))
                {
                    Dialogs.Error(Tr.T("paDedicatedVoice.importTemplate"), Tr.T("paDedicatedVoice.importMismatch"), owner: this);
                    return;
                }
                var matched = 0;
                foreach (var name in imported.Broadcasts)
                {
                    // Broadcast names match case-insensitively. Names not found in this airline
                    // are skipped and not counted.
                    var target = broadcasts.FirstOrDefault(b => string.Equals(b, name, StringComparison.OrdinalIgnoreCase));
                    if (target == null) continue;
                    matched++;
                    foreach (var l in imported.Languages)
                    {
                        var v = imported.Get(name, l);
                        // Writes under the table's own spelling of the language, and skips blank
                        // imported cells so they do not clear existing text.
                        if (!string.IsNullOrWhiteSpace(v)) table.Set(target, table.Languages[IndexOf(table.Languages, l)], v);
                    }
                }
                dirty = true;
                status.Text = UiText.Raw(Tr.F("paDedicatedVoice.imported", ("count", matched)));
                RefreshLists();
                ShowCell(broadcast, language);
            }
        }

        private void Save()
        {
            if (airline == null || table == null) return;
            // The dirty flag and the status change only after the save reports success. On failure
            // the edits stay pending and the error message is shown.
            var result = functions.SaveDedicated(airline, table);
            if (!result.Success)
            {
                Dialogs.Error(Tr.T("paDedicatedVoice.save"), Tr.F("paDedicatedVoice.saveFailed", ("message", result.Message)), owner: this);
                return;
            }
            dirty = false;
            status.Text = UiText.Raw(result.Message);
            Dialogs.Success(Tr.T("paDedicatedVoice.saveSuccess"), result.Message, owner: this);
        }
    }
}
