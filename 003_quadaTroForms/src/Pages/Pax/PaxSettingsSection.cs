/*
 * Builds the passenger-cabin settings page: cards of switches, sliders, check groups and a
 * segmented choice, each writing straight into the shared CabinSimSettings.Current instance and
 * saving it at once, followed by a manager for seat layouts. The layout part keeps a filtered row
 * list that runs in parallel with a selectable table. Every refresh goes through FillLayouts,
 * which rebuilds both and then calls ShowLayout to update the preview and button states. Layouts
 * can be opened in a separate editor window, imported from text files under one aircraft code,
 * exported, or deleted when custom.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using quadaTro.Controls;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;
using quadaTro.Forms.Pages.Settings;

namespace quadaTro.Forms.Pages.Pax
{
    /// <summary>Realism settings for the cabin simulation; applied live on every change.</summary>
    [Section("pax", "pax.settings.cat", "PeopleOutline", 3, Dlc = "pax")]
    internal sealed class PaxSettingsSection : SettingsSection
    {
        /// <summary>Restores every public settings property to its default value.</summary>
        protected override bool HasExtraDefaults => true;
        /// <summary>
        /// Defaults come from a freshly constructed CabinSimSettings and are copied by reflection
        /// onto the live instance, so references held elsewhere keep working. Properties lacking a
        /// getter or a setter are skipped, and everything is saved once at the end.
        /// </summary>
        protected override void ResetExtra()
        {
            var cur = CabinSimSettings.Current;
            var def = new CabinSimSettings();
            foreach (var p in typeof(CabinSimSettings).GetProperties(BindingFlags.Instance | BindingFlags.Public))
                if (p.CanRead && p.CanWrite)
                    p.SetValue(cur, p.GetValue(def));
            CabinSimSettings.Save();
        }

        protected override void Build()
        {
            // Every control edits this single live instance, so changes apply without a separate
            // apply step.
            var s = CabinSimSettings.Current;
            // Runs the setter first and then persists, so each toggle or slider move is saved
            // immediately.
            void Change(Action change) { change(); CabinSimSettings.Save(); }

            var sim = AddCard("pax.settings.sim");
            sim.AddSwitch("pax.settings.enable", s.Enabled, v => Change(() => s.Enabled = v));
            sim.AddSwitch("pax.settings.welfare", s.Welfare, v => Change(() => s.Welfare = v));
            sim.AddSwitch("pax.settings.landingComments", s.LandingComments, v => Change(() => s.LandingComments = v));
            sim.AddSwitch("pax.settings.story", s.StoryEvents, v => Change(() => s.StoryEvents = v));
            sim.AddSwitch("pax.settings.scenic", s.Scenic, v => Change(() => s.Scenic = v));
            // Formats a percent as a multiplier with up to two decimals and invariant culture, so
            // 150 shows as ×1.5, 100 as ×1 and 25 as ×0.25.
            static string Times(int v) => "×" + (v / 100.0).ToString("0.##", CultureInfo.InvariantCulture);

            var rates = AddCard("pax.settings.rates");
            // The 25–400 percent range gives multipliers from ×0.25 to ×4.
            rates.AddSlider("pax.settings.rate.boarding", s.BoardingSpeedPct, 25, 400, v => Change(() => s.BoardingSpeedPct = v), Times);
            rates.AddSlider("pax.settings.rate.deboarding", s.DeboardingSpeedPct, 25, 400, v => Change(() => s.DeboardingSpeedPct = v), Times);
            rates.AddSlider("pax.settings.rate.service", s.ServiceSpeedPct, 25, 400, v => Change(() => s.ServiceSpeedPct = v), Times);
            rates.AddSlider("pax.settings.rate.needs", s.NeedsRatePct, 25, 400, v => Change(() => s.NeedsRatePct = v), Times);
            rates.AddSlider("pax.settings.requests", s.RequestsPct, 25, 400, v => Change(() => s.RequestsPct = v), Times);
            rates.AddFull(new SkLabel { Text = "pax.settings.ratesHint", FontPx = 10, Bold = false, Wrap = true }, 34);

            var crew = AddCard("pax.settings.crewAuto");
            crew.AddChecks(3,
                ("pax.sys.doors", s.AutoDoors, v => Change(() => s.AutoDoors = v)),
                ("pax.sys.lights", s.AutoLights, v => Change(() => s.AutoLights = v)),
                ("pax.sys.temperature", s.AutoTemperature, v => Change(() => s.AutoTemperature = v)),
                ("pax.sys.toilets", s.AutoToilets, v => Change(() => s.AutoToilets = v)),
                ("pax.sys.wifi", s.AutoWifi, v => Change(() => s.AutoWifi = v)));

            var events = AddCard("pax.settings.events");
            events.AddSwitch("pax.settings.cabinIssues", s.CabinIssues, v => Change(() => s.CabinIssues = v));
            events.AddChecks(4,
                ("pax.sys.doors", s.IssueDoors, v => Change(() => s.IssueDoors = v)),
                ("pax.sys.wifi", s.IssueWifi, v => Change(() => s.IssueWifi = v)),
                ("pax.settings.ife", s.IssueIfe, v => Change(() => s.IssueIfe = v)),
                ("pax.sys.toilets", s.IssueToilets, v => Change(() => s.IssueToilets = v)));
            events.AddSwitch("pax.settings.medical", s.Medical, v => Change(() => s.Medical = v));
            // The segmented control has three options, indexed 0 to 2.
            events.AddSegmented("pax.settings.eventFreq", Options("pax.settings.eventFreq.real",
                "pax.settings.eventFreq.common", "pax.settings.eventFreq.training"),
                Math.Max(0, Math.Min(2, s.EventFrequency)), i => Change(() => s.EventFrequency = i));

            var audio = AddCard("pax.amb.title");
            audio.AddSwitchSlider("pax.amb.crowd", s.Ambience, v => Change(() => s.Ambience = v),
                s.AmbienceVolume, 0, 100, v => Change(() => s.AmbienceVolume = v));
            audio.AddSwitchSlider("pax.amb.gate", s.GateAmbience, v => Change(() => s.GateAmbience = v),
                s.GateVolume, 0, 100, v => Change(() => s.GateVolume = v));
            audio.AddSlider("pax.amb.muffle", s.MuffleVolume, 0, 100,
                v => Change(() => s.MuffleVolume = v), v => v + "%");
            audio.AddChecks(4,
                ("pax.amb.dynamic", s.DynamicAmbience, v => Change(() => s.DynamicAmbience = v)),
                ("pax.amb.galley", s.GalleyAmbience, v => Change(() => s.GalleyAmbience = v)),
                ("pax.amb.boarding", s.BoardingAmbience, v => Change(() => s.BoardingAmbience = v)),
                ("pax.amb.toilet", s.ToiletAmbience, v => Change(() => s.ToiletAmbience = v)),
                ("pax.amb.cleaning", s.CleaningSound, v => Change(() => s.CleaningSound = v)),
                ("pax.amb.doors", s.DoorSounds, v => Change(() => s.DoorSounds = v)),
                ("pax.settings.screams", s.Screams, v => Change(() => s.Screams = v)),
                ("pax.amb.muteExternal", s.MuteExternal, v => Change(() => s.MuteExternal = v)));

            BuildLayouts();
        }

        /// <summary>
        /// Rows in table order; index i here matches table row i, which SelectedLayout relies on.
        /// </summary>
        List<LayoutEntry> layoutRows = [];
        SkTable layoutTable;
        SkSeatMap layoutPreview;
        SkTextBox layoutFilter;
        SkKey editKey, deleteKey, exportKey, copyKey;

        /// <summary>
        /// Returns null when nothing is selected (-1) or when the selected index no longer fits the
        /// current row list.
        /// </summary>
        LayoutEntry SelectedLayout => layoutTable.SelectedRow is >= 0 and var i && i < layoutRows.Count
            ? layoutRows[i] : null;

        void BuildLayouts()
        {
            var card = AddCard("pax.layout.manage");

            card.AddInput("pax.layout.filter", "", v => FillLayouts(),
                out layoutFilter, "pax.layout.filterHint");
            layoutTable = Ui.Table(Ui.Column("pax.setup.aircraft"),
                Ui.Column("pax.layout.name", 0f),
                Ui.Column("pax.layout.source", align: ColumnAlign.Center),
                Ui.Column("pax.setup.seats", align: ColumnAlign.End));
            layoutTable.SelectableRows = true;
            // Selecting a row refreshes the preview and the enabled state of the action buttons.
            layoutTable.RowSelected += _ => ShowLayout();
            var tableScroll = new ScrollStack { Gap = 0, RightPad = 0, BottomPad = 0 };
            tableScroll.Add(layoutTable, FlexSize.Content);
            card.AddFull(tableScroll, 220);

            layoutPreview = new SkSeatMap();
            card.AddFull(layoutPreview, 110);

            var add = Ui.Button("pax.layout.new", "AddOutline");
            editKey = Ui.Button("pax.layout.edit", "BrushOutline");
            copyKey = Ui.Button("pax.layout.copy", "CopyOutline");
            var import = Ui.Button("pax.layout.import", "FolderOpenOutline");
            exportKey = Ui.Button("pax.layout.export", "ShareOutline");
            deleteKey = Ui.Danger("pax.layout.delete", "TrashOutline");

            // Passing null opens the editor for a new layout.
            add.Click += (_, _) => OpenEditor(null);
            editKey.Click += (_, _) => OpenEditor(SelectedLayout);
            copyKey.Click += (_, _) => OpenEditor(SelectedLayout, copy: true);
            import.Click += (_, _) => ImportLayout();
            exportKey.Click += (_, _) => ExportLayout(SelectedLayout);
            deleteKey.Click += (_, _) =>
            {
                var l = SelectedLayout;
                // Only custom layouts may be deleted; built-in and library entries are ignored,
                // even if the button were somehow clicked.
                if (l is not { Source: LayoutSource.Custom }) return;
                if (!Dialogs.Confirm(Tr.T("pax.layout.delete"), Tr.F("pax.layout.deleteConfirm", ("name", l.Display)),
                    danger: true, owner: FindForm())) return;
                // This handler does not refill the table itself; the Changed subscription below is
                // the only refresh path after a delete.
                LayoutLibrary.Delete(l);
            };
            card.AddButtons(add, editKey, copyKey, import, exportKey, deleteKey);
            card.AddFull(new SkLabel { Text = "pax.layout.manageHint", FontPx = 10, Bold = false, Wrap = true }, 34);

            LayoutLibrary.Changed += FillLayouts;
            // Source tags are translated with Tr.T during filling, so a language change needs a
            // refill to retranslate them.
            Tr.LanguageChanged += (_, _) => FillLayouts();
            FillLayouts();
        }

        void FillLayouts()
        {
            // The key is captured before layoutRows is replaced, because SelectedLayout reads that
            // list.
            var keep = SelectedLayout?.Key;
            // A null filter box is treated as an empty query, which matches every layout.
            var query = (layoutFilter?.Text ?? "").Trim();
            // Matching is a case-insensitive substring test against either the code or the display
            // text.
            layoutRows = [.. LayoutLibrary.All().Where(l => query.Length == 0
                || l.Code.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0
                || l.Display.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0)];
            layoutTable.SetRows(layoutRows.Select(l =>
            {
                var p = CabinLayoutText.Parse(LayoutLibrary.Text(l));
                var src = l.Source == LayoutSource.Custom ? "pax.layout.src.custom"
                    : l.Source == LayoutSource.Library ? "pax.layout.src.library" : "pax.layout.src.builtin";
                return new[]
                {
                    SkCell.Of(l.Code),
                    SkCell.Of(l.Display[(l.Code.Length + 3)..]),
                    SkCell.TagOf(Tr.T(src), l.Source == LayoutSource.Custom ? Kind.Accent : Kind.Hero),
                    SkCell.Of(p.Seats().ToString()),
                };
            }));
            // If the previously selected key is gone, FindIndex gives -1, which Math.Max turns
            // into 0, so the first row is selected instead.
            var restore = keep != null ? Math.Max(0, layoutRows.FindIndex(l => l.Key == keep)) : 0;
            // An empty list sets -1, which makes SelectedLayout null and lets ShowLayout disable
            // the buttons and clear the preview.
            layoutTable.SelectedRow = layoutRows.Count > 0 ? restore : -1;
            ShowLayout();
        }

        void ShowLayout()
        {
            var l = SelectedLayout;
            // Edit, copy and export need any selection; delete additionally needs a custom source.
            editKey.Enabled = copyKey.Enabled = exportKey.Enabled = l != null;
            deleteKey.Enabled = l is { Source: LayoutSource.Custom };
            if (l == null) { layoutPreview.SetCells(null); return; }
            var grid = LayoutGrid.FromText(LayoutLibrary.Text(l));
            // The preview shows only the last deck of the parsed grid, and GridCells also supplies
            // the column labels.
            layoutPreview.SetCells(PaxView.GridCells(grid, grid.Decks.Count - 1, out var cols));
            layoutPreview.ColumnLabels = cols;
        }

        /// <summary>
        /// With copy set, the editor starts from the given layout as a copy. After a save, the
        /// table is refilled so the new or changed entry appears.
        /// </summary>
        void OpenEditor(LayoutEntry from, bool copy = false) =>
            WindowManager.Show("pax-layout-editor", new LayoutEditorWindow.Request
            {
                From = from,
                AsCopy = copy,
                Saved = _ => FillLayouts(),
            });

        static string FileFilter => Tr.T("pax.layout.fileType") + " (*.txt)|*.txt";

        void ImportLayout()
        {
            using var dlg = new System.Windows.Forms.OpenFileDialog
            {
                Title = Tr.T("pax.layout.import"),
                Filter = FileFilter,
                CheckFileExists = true,
                Multiselect = true,
            };
            if (dlg.ShowDialog(FindForm()) != System.Windows.Forms.DialogResult.OK) return;

            // One aircraft code, entered after the files are chosen, is applied to every selected
            // file.
            var code = "";
            var panel = new FormPanel(controlWidth: 120);
            panel.AddInput("pax.setup.aircraft", "", v => code = v, "pax.layout.codeHint");
            if (Dialogs.ShowContent(Tr.T("pax.layout.import"), panel, Tr.T("pax.layout.import"), owner: FindForm())
                != System.Windows.Forms.DialogResult.OK) return;
            code = (code ?? "").Trim().ToUpperInvariant();
            // A blank code cancels the whole import before any file is read.
            if (code.Length == 0) return;

            var imported = 0;
            var failed = new List<string>();
            foreach (var file in dlg.FileNames)
            {
                try
                {
                    var text = File.ReadAllText(file, Encoding.UTF8);
                    // A non-null result from Validate marks the file as failed. The loop then
                    // moves on to the remaining files.
                    if (LayoutLibrary.Validate(text) != null) { failed.Add(Path.GetFileName(file)); continue; }
                    // The layout name is the file name without extension. Its text is parsed and
                    // re-serialized through LayoutGrid before being stored, rather than saved as
                    // read.
                    LayoutLibrary.SaveCustom(code, Path.GetFileNameWithoutExtension(file),
                        LayoutGrid.FromText(text).ToText());
                    imported++;
                }
                catch (Exception) { failed.Add(Path.GetFileName(file)); }
            }
            // The success count is always shown. The list of failed file names is appended on a
            // new line only when there are failures.
            var msg = Tr.F("pax.layout.imported", ("n", imported))
                + (failed.Count > 0 ? "\n" + Tr.F("pax.layout.importFailed", ("files", string.Join(", ", failed))) : "");
            // Any failure switches the dialog from success to warning.
            if (failed.Count > 0) Dialogs.Warn(Tr.T("pax.layout.import"), msg, owner: FindForm());
            else Dialogs.Success(Tr.T("pax.layout.import"), msg, owner: FindForm());
        }

        void ExportLayout(LayoutEntry l)
        {
            if (l == null) return;
            using var dlg = new System.Windows.Forms.SaveFileDialog
            {
                Title = Tr.T("pax.layout.export"),
                Filter = FileFilter,
                FileName = LayoutLibrary.SafeName(l.Display.Replace(" · ", " ")) + ".txt",
            };
            if (dlg.ShowDialog(FindForm()) != System.Windows.Forms.DialogResult.OK) return;
            try
            {
                // The written text is the layout re-serialized through LayoutGrid, encoded as
                // UTF-8 without a byte-order mark.
                File.WriteAllText(dlg.FileName, LayoutGrid.FromText(LayoutLibrary.Text(l)).ToText(), new UTF8Encoding(false));
                Dialogs.Success(Tr.T("pax.layout.export"), Tr.F("pax.layout.exported", ("file", Path.GetFileName(dlg.FileName))), owner: FindForm());
            }
            catch (Exception ex)
            {
                // Write errors are reported through their exception message rather than passed on
                // to the caller.
                Dialogs.Error(Tr.T("pax.layout.export"), ex.Message, owner: FindForm());
            }
        }
    }
}
