/*
 * Runs a window for editing a passenger cabin layout grid that can hold several decks. The palette
 * picks a brush type, and painting a seat-map cell writes that type into the grid. Every grid
 * change first pushes a snapshot onto the undo stack, then sets the dirty flag and calls Redraw,
 * which rebuilds the map, deck tabs and seat counts from the grid. ApplyArgs and Load choose which
 * grid and entry are being edited. Save validates the grid's text, writes it through LayoutLibrary
 * and hands the resulting entry to the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;

namespace quadaTro.Forms.Pages.Pax;

/// <summary>独立布局编辑器：画布铺满。</summary>
[Window("pax-layout-editor")]
public sealed class LayoutEditorWindow : ToolWindow, IWindowArgs
{
    /// <summary>
    /// Arguments passed to ApplyArgs. A null From opens a blank grid with Code prefilled. A custom
    /// From with AsCopy false is edited in place; any other From is loaded as a new, unsaved entry.
    /// </summary>
    internal sealed class Request
    {
        public LayoutEntry From;
        public bool AsCopy;
        public string Code;
        /// <summary>
        /// Invoked with the entry returned by LayoutLibrary.SaveCustom after each successful save.
        /// </summary>
        public Action<LayoutEntry> Saved;
    }

    public LayoutEditorWindow()
    {
        LockedTitle = "quadaTro Layout";
        TitleKey = "pax.layout.editor";
        TitleBarStyle = TitleBarStyle.Fixed;
        SetDesignSize(980, 580, false);

        name = new SkTextBox { Placeholder = "pax.layout.namePlaceholder" };
        code = new SkTextBox { Placeholder = UiText.Raw("A320") };
        // Any edit to either box marks the layout dirty. Load assigns both boxes and then clears
        // the flag, so loading alone never counts as a change.
        name.TextChanged += delegate { dirty = true; };
        code.TextChanged += delegate { dirty = true; };
        deckTabs = new SkTabStrip { Style = SkStripStyle.Segment, FontPx = 10, Pad = 2, Gap = 2 };
        deckTabs.SelectedChanged += delegate(object _, int i) { deck = i; Redraw(); };
        stats = new SkLabel { FontPx = 10, Align = System.Drawing.ContentAlignment.MiddleRight };

        undoKey = Ui.Button("pax.layout.undo", "ArrowUndoOutline");
        undoKey.Click += delegate { Undo(); };
        SkKey quick = Ui.Button("pax.layout.quick", "FlashOutline");
        quick.Click += delegate { QuickGenerate(); };
        SkKey template = Ui.Button("pax.layout.template", "CopyOutline");
        template.Click += delegate { LoadTemplate(); };

        Flex top = new Flex { Horizontal = true, Gap = 6 };
        top.Add(new SkLabel { Text = "pax.layout.name", FontPx = 10 }, FlexSize.Content)
           .Add(name, FlexSize.Px(220))
           .Add(new SkLabel { Text = "pax.setup.aircraft", FontPx = 10 }, FlexSize.Content)
           .Add(code, FlexSize.Px(72))
           .Add(deckTabs, FlexSize.Content, 24)
           .Add(stats, FlexSize.Fill())
           .Add(undoKey, FlexSize.Content)
           .Add(quick, FlexSize.Content)
           .Add(template, FlexSize.Content);

        // Type is the cell code written into the grid. "more" opens a submenu, "+col" and "-col"
        // insert or delete a column at the clicked cell, and "X" is also the code painted when
        // Paint is called with erase set.
        tools = new List<Tool>
        {
            new Tool { Type = "E", Text = "pax.cabin.economy", Icon = "PersonOutline" },
            new Tool { Type = "P", Text = "pax.cabin.premium", Icon = "StarOutline", Tone = Tone.Info },
            new Tool { Type = "B", Text = "pax.cabin.business", Icon = "BriefcaseOutline", Tone = Tone.Accent },
            new Tool { Type = "F", Text = "pax.cabin.first", Icon = "DiamondOutline", Tone = Tone.Danger },
            new Tool { Type = "-", Text = "pax.layout.t.aisle", Icon = "RemoveOutline" },
            new Tool { Type = "K", Text = "pax.map.galley", Icon = "RestaurantOutline" },
            new Tool { Type = "T", Text = "pax.map.toilet", Icon = "MaleFemaleOutline" },
            new Tool { Type = "D", Text = "pax.map.door", Icon = "ExitOutline" },
            new Tool { Type = "EE", Text = "pax.map.exit", Icon = "WarningOutline" },
            new Tool { Type = "G", Text = "pax.map.crewSeat", Icon = "PersonCircleOutline" },
            new Tool { Type = "more", Text = "pax.layout.t.more", Icon = "GridOutline" },
            new Tool { Type = "+col", Text = "pax.layout.t.insertRow", Icon = "AddCircleOutline" },
            new Tool { Type = "-col", Text = "pax.layout.t.deleteRow", Icon = "RemoveCircleOutline" },
            new Tool { Type = "X", Text = "pax.layout.t.eraser", Icon = "BackspaceOutline" },
        };
        Flex pal = new Flex { Gap = 4 };
        foreach (Tool t in tools)
        {
            SkKey k = Ui.Button(t.Text, t.Icon);
            k.IconSize = 14;
            if (t.Tone != null) k.IconColor = SkTheme.Of(t.Tone.Value).Top;
            Tool captured = t;
            k.Click += delegate { Pick(captured); };
            // The button is stored on its tool so Pick can toggle the Selected state and relabel
            // the "more" button.
            t.Key = k;
            pal.Add(k, FlexSize.Px(25));
        }
        ScrollStack side = new ScrollStack { Gap = 0, RightPad = 0, BottomPad = 0 };
        side.Add(pal, FlexSize.Content);

        map = new SkSeatMap { EditMode = true, Cursor = Cursors.Cross };
        map.CellPainted += Paint;
        // Ending the stroke here means the next painted cell pushes a fresh snapshot, so one drag
        // is undone in a single step.
        map.PointerUp += delegate { strokeStarted = false; };
        SkLabel hint = new SkLabel { Text = "pax.layout.hint", FontPx = 10, Bold = false };

        SkKey narrower = Ui.Button("pax.layout.narrower", "RemoveOutline");
        SkKey wider = Ui.Button("pax.layout.wider", "AddOutline");
        SkKey shorter = Ui.Button("pax.layout.shorter", "RemoveOutline");
        SkKey longer = Ui.Button("pax.layout.longer", "AddOutline");
        SkKey addDeck = Ui.Button("pax.layout.addDeck", "LayersOutline");
        removeDeck = Ui.Button("pax.layout.removeDeck", "TrashOutline");
        // Each sizing click goes through Edit, so every click is its own undo step.
        narrower.Click += delegate { Edit(delegate { grid.RemoveLane(deck); }); };
        wider.Click += delegate { Edit(delegate { grid.AddLane(deck); }); };
        shorter.Click += delegate { Edit(delegate { grid.RemoveColumnAtEnd(deck); }); };
        longer.Click += delegate { Edit(delegate { grid.AddColumnAtEnd(deck); }); };
        // Index 0 is labelled as an upper deck by Redraw whenever there is more than one deck, so
        // the view switches to index 0.
        addDeck.Click += delegate { Edit(delegate { grid.AddUpperDeck(); deck = 0; }); };
        removeDeck.Click += delegate
        {
            // The last remaining deck can never be removed, and removal needs confirmation.
            // Afterwards the view moves to index 0, which Redraw clamps if needed.
            if (grid.Decks.Count < 2 || !Dialogs.Confirm(Tr.T("pax.layout.removeDeck"), Tr.T("pax.layout.removeDeckConfirm"), null, null, true, this)) return;
            Edit(delegate { grid.RemoveDeck(deck); deck = 0; });
        };
        SkKey import = Ui.Button("pax.layout.import", "FolderOpenOutline");
        SkKey export = Ui.Button("pax.layout.export", "ShareOutline");
        SkKey save = Ui.Primary("pax.layout.save", "SaveOutline");
        import.Click += delegate { Import(); };
        export.Click += delegate { Export(); };
        save.Click += delegate { Save(); };

        Flex sizing = new Flex { Horizontal = true, Gap = 6 };
        sizing.Add(new SkLabel { Text = "pax.layout.width", FontPx = 10 }, FlexSize.Content)
              .Add(narrower, FlexSize.Content)
              .Add(wider, FlexSize.Content)
              .Add(new SkLabel { Text = "pax.layout.length", FontPx = 10 }, FlexSize.Content)
              .Add(shorter, FlexSize.Content)
              .Add(longer, FlexSize.Content)
              .Add(addDeck, FlexSize.Content)
              .Add(removeDeck, FlexSize.Content)
              .Add(new Flex(), FlexSize.Fill())
              .Add(import, FlexSize.Content)
              .Add(export, FlexSize.Content)
              .Add(save, FlexSize.Content);

        Flex right = new Flex { Gap = 4 };
        right.Add(map, FlexSize.Fill()).Add(hint, FlexSize.Px(18));
        Flex mid = new Flex { Horizontal = true, Gap = 4 };
        mid.Add(side, FlexSize.Px(118)).Add(new SkPanel { Content = right }, FlexSize.Fill());
        Flex body = new Flex { Gap = 4 };
        body.Add(top, FlexSize.Px(26)).Add(mid, FlexSize.Fill()).Add(sizing, FlexSize.Px(27));
        Body.Add(body, FlexSize.Fill());

        // The tools must already be built before this call, because Pick looks up the "more"
        // entry. Load also needs every control to exist, because Redraw touches them.
        Pick(tools[0]);
        Load(null, "", "");
        // Closing asks for confirmation only while there are unsaved changes. Declining the prompt
        // cancels the close.
        FormClosing += delegate(object _, FormClosingEventArgs e)
        {
            if (dirty && !Dialogs.Confirm(Tr.T("pax.layout.editor"), Tr.T("pax.layout.discard"), null, null, true, this))
                e.Cancel = true;
        };
        // The stats text and deck tab labels are built from translated strings, so they are
        // rebuilt when the language changes.
        Tr.LanguageChanged += delegate { Redraw(); };
    }

    public void ApplyArgs(object args)
    {
        // Arguments that are not a Request are ignored and leave the current state unchanged.
        Request r = args as Request;
        if (r == null) return;
        saved = r.Saved;
        if (r.From == null) { Load(null, "", r.Code ?? ""); return; }
        if (r.From.Source == LayoutSource.Custom && !r.AsCopy)
            Load(r.From, r.From.Name, r.From.Code, LayoutLibrary.Text(r.From));
        else
            Load(null, r.From.Source == LayoutSource.Custom ? r.From.Name + " 2" : r.From.Display.Substring(r.From.Code.Length + 3), r.From.Code, LayoutLibrary.Text(r.From));
    }

    /// <summary>
    /// Resets the whole editing state. With no text the grid is LayoutGrid.Blank(7, 34). Undo
    /// history is cleared, so nothing from an earlier layout can be undone here.
    /// </summary>
    private void Load(LayoutEntry entry, string title, string aircraft, string text = null)
    {
        editing = entry;
        grid = text == null ? LayoutGrid.Blank(7, 34) : LayoutGrid.FromText(text);
        undo.Clear();
        name.Text = title ?? "";
        code.Text = aircraft ?? "";
        // With several decks the view opens on the last one, which Redraw labels as the main deck.
        deck = grid.Decks.Count > 1 ? grid.Decks.Count - 1 : 0;
        Redraw();
        dirty = false;
    }

    private void Pick(Tool t)
    {
        // Picking a "more" item creates a Tool that is not in the list but shares the "more"
        // button as its Key. That button is highlighted and shows the chosen item's text until a
        // regular tool is picked.
        if (t.Type == "more")
        {
            var more = new[] {
                ("I", "pax.map.intercom"),
                ("BAR", "pax.map.bar"),
                ("S", "pax.map.stairs"),
                ("C", "pax.map.cockpit"),
            };
            SkMenu.Show(t.Key.Surface, t.Key.ScreenBounds, more.Select(m => Tr.T(m.Item2)).ToList(), -1, delegate(int i)
            {
                tool = new Tool { Type = more[i].Item1, Text = more[i].Item2, Key = t.Key };
                foreach (Tool x in tools) x.Key.Selected = ReferenceEquals(x, t);
                t.Key.Text = more[i].Item2;
            });
            return;
        }
        tool = t;
        foreach (Tool x in tools) x.Key.Selected = ReferenceEquals(x, t);
        // Picking a regular tool restores the "more" button's own label.
        tools.First(delegate(Tool o) { return o.Type == "more"; }).Key.Text = "pax.layout.t.more";
    }

    /// <summary>把笔刷应用到座位图格子。</summary>
    private void Paint(SeatMapCell cell, bool erase)
    {
        if (tool == null) return;
        // The eraser input always paints "X", whichever brush is selected.
        string type = erase ? "X" : tool.Type;
        if (type == "+col" || type == "-col")
        {
            // Column insert and delete act once per call, each as its own undo step, and ignore
            // the eraser.
            if (erase) return;
            Edit(delegate { if (type == "+col") grid.InsertColumn(deck, cell.Column); else grid.DeleteColumn(deck, cell.Column); });
            return;
        }
        // Painting a cell that already holds the type returns early, so no undo snapshot is taken
        // for a no-op.
        if (grid.Get(deck, cell.Lane, cell.Column) == type) return;
        // Only the first real change of a stroke pushes a snapshot; strokeStarted stays set until
        // PointerUp.
        if (!strokeStarted) { Push(); strokeStarted = true; }
        grid.Set(deck, cell.Lane, cell.Column, type);
        dirty = true;
        Redraw();
    }

    private void Push()
    {
        undo.Push(grid.Clone());
        undoKey.Enabled = true;
    }

    /// <summary>
    /// Every structural change passes through here: snapshot first, then mutate, so Undo restores
    /// the state from before the change.
    /// </summary>
    private void Edit(System.Action change)
    {
        Push();
        change();
        dirty = true;
        Redraw();
    }

    private void Undo()
    {
        if (undo.Count == 0) return;
        grid = undo.Pop();
        // The restored grid may have fewer decks than the current view index, so the index is
        // clamped.
        deck = Math.Min(deck, grid.Decks.Count - 1);
        dirty = true;
        Redraw();
    }

    /// <summary>刷新座位图、行统计、甲板选项卡与栏位编号。</summary>
    private void Redraw()
    {
        // Keeps deck within range. If there were no decks, Min gives -1 and Max lifts it back to
        // 0.
        deck = Math.Max(0, Math.Min(deck, grid.Decks.Count - 1));
        List<UiText> labels = grid.Decks.Count <= 1
            ? new List<UiText> { "pax.deck.main" }
            : Enumerable.Range(0, grid.Decks.Count).Select(delegate(int i) { return (UiText)(i == grid.Decks.Count - 1 ? "pax.deck.main" : "pax.deck.upper"); }).ToList();
        deckTabs.SetItems(labels);
        deckTabs.SelectedIndex = deck;
        deckTabs.Visible = grid.Decks.Count > 1;

        removeDeck.Enabled = grid.Decks.Count > 1;
        IDictionary<int, string> columns;
        map.SetCells(PaxView.GridCells(grid, deck, out columns));
        map.ColumnLabels = columns;

        var cl = grid.Count();
        // Only classes with seats are listed. For example, Item1 = 12, Item4 = 150 and the rest 0
        // give "F 12 · Y 150", followed by the crew and door counts.
        List<string> parts = new[] { ("F", cl.Item1), ("C", cl.Item2), ("W", cl.Item3), ("Y", cl.Item4) }.Where(x => x.Item2 > 0).Select(x => x.Item1 + " " + x.Item2).ToList();
        parts.Add(Tr.F("pax.setup.crewCount", ("n", cl.Item5)));
        parts.Add(Tr.F("pax.layout.doors", ("n", cl.Item6)));
        stats.Text = UiText.Raw(string.Join(" · ", parts));
        undoKey.Enabled = undo.Count > 0;
    }

    private void QuickGenerate()
    {
        // Defaults are pattern index 2 ("3-3"), three business rows and 27 economy rows.
        int pattern = 2, f = 0, b = 3, p = 0, e = 27;
        FormPanel form = new FormPanel(150);
        form.AddSelect("pax.layout.q.pattern", Patterns.Select(delegate(string x) { return UiText.Raw(x); }).ToList(), pattern, delegate(int i) { pattern = i; });
        form.AddNumber("pax.layout.q.first", f, 0, 20, delegate (decimal v) { f = (int)v; });
        form.AddNumber("pax.layout.q.business", b, 0, 40, delegate (decimal v) { b = (int)v; });
        form.AddNumber("pax.layout.q.premium", p, 0, 20, delegate (decimal v) { p = (int)v; });
        form.AddNumber("pax.layout.q.economy", e, 0, 70, delegate (decimal v) { e = (int)v; });
        form.AddAlert(Kind.Info, "pax.layout.q.hintTitle", "pax.layout.q.hint");
        if (Dialogs.ShowContent(Tr.T("pax.layout.quick"), form, Tr.T("pax.layout.q.go"), null, this) != DialogResult.OK) return;
        // A request for zero rows in total makes no change to the grid.
        if (f + b + p + e == 0) return;

        string wide = Patterns[pattern];
        // Groups is the number of seat blocks across; e.g. "3-4-3" has 3 and "2-3" has 2.
        int groups = wide.Split('-').Length;
        // Derives each class's seat pattern from the economy pattern. With "3-4-3", premium is
        // "2-4-2" and business and first are "1-2-1". With "2-3", premium is "2-2" and business
        // and first are "1-2". With "3-3", premium is "3-3" and business "2-2".
        string Cabin(string cls)
        {
            if (cls == "P") return groups == 3 ? (wide == "3-4-3" ? "2-4-2" : "2-3-2") : (wide == "3-3" ? "3-3" : "2-2");
            if (cls == "B") return groups == 3 ? "1-2-1" : (wide == "2-2" || wide == "2-3" ? "1-2" : "2-2");
            return groups == 3 ? "1-2-1" : "1-2";
        }
        List<LayoutCatalog.Zone> zones = new List<LayoutCatalog.Zone>();
        int start = 1;
        // Rows are numbered continuously in F, B, P, E order. The defaults give business rows 1–3
        // and economy rows 4–30, so start ends at 31 and total is 30.
        foreach (Tuple<string, int> seg in new[] { Tuple.Create("F", f), Tuple.Create("B", b), Tuple.Create("P", p), Tuple.Create("E", e) })
        {
            string cls = seg.Item1;
            int n = seg.Item2;
            if (n <= 0) continue;
            zones.Add(new LayoutCatalog.Zone(cls, start, n, cls == "E" ? wide : Cabin(cls)));
            start += n;
        }
        int total = start - 1;
        // Exit rows are fractions of the total. With three blocks they fall at 45% and 75%. With
        // two blocks and more than 25 rows they fall at 40% and the next row, e.g. 12 and 13 for
        // 30 rows. Otherwise there is a single exit at 45%.
        int[] exitRows = groups == 3 ? new[] { (int)(total * 0.45), (int)(total * 0.75) }
            : total > 25 ? new[] { (int)(total * 0.4), (int)(total * 0.4) + 1 } : new[] { (int)(total * 0.45) };
        // Distinct removes a repeated exit row, and the filter drops any exit row at 1 or below,
        // e.g. 0 when total is 2. Three-block patterns get 4 doors, all others 2.
        LayoutCatalog.Spec spec = new LayoutCatalog.Spec { Icao = code.Text, Name = name.Text, Decks = new[] { new LayoutCatalog.DeckSpec { WidePattern = wide, Doors = groups == 3 ? 4 : 2, ExitRows = exitRows.Distinct().Where(delegate (int x) { return x > 1; }).ToArray(), Zones = zones.ToArray() } } };
        Edit(delegate { grid = LayoutGrid.FromText(LayoutCatalog.Generate(spec)); deck = 0; });
    }

    private void LoadTemplate()
    {
        List<LayoutEntry> all = LayoutLibrary.All();
        string mine = (code.Text ?? "").Trim().ToUpperInvariant();
        // Templates whose code matches the typed code or its family are listed first, followed by
        // all the rest in library order.
        List<LayoutEntry> list = all.Where(delegate(LayoutEntry x) { return x.Code == mine || x.Code == LayoutLibrary.Family(mine); })
            .Concat(all.Where(delegate(LayoutEntry x) { return x.Code != mine && x.Code != LayoutLibrary.Family(mine); }))
            .ToList();
        int pick = 0;
        FormPanel form = new FormPanel(120);
        form.AddSelect("pax.layout.template", list.Select(delegate(LayoutEntry x) { return UiText.Raw(x.Display); }).ToList(), 0, delegate(int i) { pick = i; });
        if (Dialogs.ShowContent(Tr.T("pax.layout.template"), form, Tr.T("pax.layout.load"), null, this) != DialogResult.OK) return;
        LayoutEntry from = list[pick];
        // Loading a template goes through Edit, so it can be undone back to the previous grid.
        Edit(delegate { grid = LayoutGrid.FromText(LayoutLibrary.Text(from)); deck = grid.Decks.Count > 1 ? grid.Decks.Count - 1 : 0; });
        // An empty aircraft code is filled from the template; a typed code is kept.
        if (string.IsNullOrWhiteSpace(code.Text)) code.Text = from.Code;
    }

    private static string FileFilter { get { return Tr.T("pax.layout.fileType") + " (*.txt)|*.txt"; } }

    private void Import()
    {
        string text;
        OpenFileDialog open = new OpenFileDialog { Title = Tr.T("pax.layout.import"), Filter = FileFilter, CheckFileExists = true };
        using (open)
        {
            if (open.ShowDialog(this) != DialogResult.OK) return;
            try { text = File.ReadAllText(open.FileName, System.Text.Encoding.UTF8); }
            catch (Exception ex) { Dialogs.Error(Tr.T("pax.layout.import"), ex.Message, this); return; }
            // Validate returns null when the text is acceptable, otherwise a message that is shown
            // instead of loading.
            string bad = LayoutLibrary.Validate(text);
            if (bad != null) { Dialogs.Error(Tr.T("pax.layout.import"), bad, this); return; }
            Edit(delegate { grid = LayoutGrid.FromText(text); deck = grid.Decks.Count > 1 ? grid.Decks.Count - 1 : 0; });
            // An empty name is taken from the file name without its extension.
            if (string.IsNullOrWhiteSpace(name.Text)) name.Text = Path.GetFileNameWithoutExtension(open.FileName);
        }
    }

    private void Export()
    {
        SaveFileDialog save = new SaveFileDialog { Title = Tr.T("pax.layout.export"), Filter = FileFilter, FileName = LayoutLibrary.SafeName((code.Text + " " + name.Text).Trim()) + ".txt" };
        using (save)
        {
            if (save.ShowDialog(this) != DialogResult.OK) return;
            try
            {
                // Writes UTF-8 without a byte-order mark.
                File.WriteAllText(save.FileName, grid.ToText(false), new System.Text.UTF8Encoding(false));
                Dialogs.Success(Tr.T("pax.layout.export"), Tr.F("pax.layout.exported", ("file", Path.GetFileName(save.FileName))), this);
            }
            catch (Exception ex) { Dialogs.Error(Tr.T("pax.layout.export"), ex.Message, this); }
        }
    }

    private void Save()
    {
        // The code is stored trimmed and upper-cased; both code and name are required.
        string icao = (code.Text ?? "").Trim().ToUpperInvariant();
        string nm = (name.Text ?? "").Trim();
        if (icao.Length == 0 || nm.Length == 0) { Dialogs.Warn(Tr.T("pax.layout.save"), Tr.T("pax.layout.needName"), this); return; }

        string text = grid.ToText(false);
        string bad = LayoutLibrary.Validate(text);
        if (bad != null) { Dialogs.Warn(Tr.T("pax.layout.save"), bad, this); return; }

        // True when an existing entry's code (ignoring case) or its safe name differs from what is
        // now entered, i.e. the entry is being renamed.
        bool sameAsExisting = editing != null && (!string.Equals(editing.Code, icao, StringComparison.OrdinalIgnoreCase) || !string.Equals(editing.Name, LayoutLibrary.SafeName(nm), StringComparison.Ordinal));
        // The overwrite prompt appears only for a new entry or a renamed one whose code and name
        // match an existing custom layout. Re-saving under the same code and name replaces the
        // entry without asking.
        if ((editing == null || sameAsExisting) && LayoutLibrary.CustomExists(icao, nm) && !Dialogs.Confirm(Tr.T("pax.layout.save"), Tr.F("pax.layout.overwrite", ("name", nm)), null, null, false, this)) return;
        try
        {
            // The returned entry becomes the one being edited, so later saves target it. If saving
            // fails, the dirty flag stays set.
            editing = LayoutLibrary.SaveCustom(icao, nm, text, editing);
            dirty = false;
            saved?.Invoke(editing);
            Dialogs.Success(Tr.T("pax.layout.save"), Tr.F("pax.layout.savedText", ("name", icao + " · " + nm)), this);
        }
        catch (Exception ex) { Dialogs.Error(Tr.T("pax.layout.save"), ex.Message, this); }
    }

    /// <summary>
    /// Indices into this array are the QuickGenerate select values, so reordering changes the
    /// default pattern.
    /// </summary>
    private static readonly string[] Patterns = new[] { "2-2", "2-3", "3-3", "2-4-2", "3-3-3", "3-4-3" };


    // ---- UI ----

    private LayoutEntry editing;
    /// <summary>
    /// Caller callback from the Request; null when the window was opened without one.
    /// </summary>
    private Action<LayoutEntry> saved;
    private int deck;
    private Tool tool;
    /// <summary>
    /// True between the first painted change of a drag and PointerUp.
    /// </summary>
    private bool strokeStarted;
    private bool dirty;
    private readonly SkSeatMap map;
    private readonly SkTextBox name, code;
    private readonly SkTabStrip deckTabs;
    private readonly SkLabel stats;
    private readonly SkKey undoKey, removeDeck;
    private readonly List<Tool> tools;
    /// <summary>
    /// Replaced by the constructor's Load call and by every grid-loading action.
    /// </summary>
    private LayoutGrid grid = LayoutGrid.Blank(7, 34);
    /// <summary>
    /// Holds grid snapshots taken before each change; it is cleared whenever Load runs.
    /// </summary>
    private readonly Stack<LayoutGrid> undo = new Stack<LayoutGrid>();

    /// <summary>
    /// A palette entry: the cell type it paints, its label, icon, optional icon tone, and the
    /// button created for it.
    /// </summary>
    private sealed class Tool
    {
        public string Type;
        public UiText Text;
        public string Icon;
        public Tone? Tone;
        public SkKey Key;
    }
}
