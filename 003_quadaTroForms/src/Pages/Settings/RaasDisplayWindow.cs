/*
 * Edits the on-screen display list of the attached aircraft's RAAS configuration and previews it
 * live. Reload copies the saved config into editable Item rows, and the list and editor controls
 * then change those rows in place. Each edit goes through Changed, which marks the window dirty
 * and restarts a short timer; when it fires, PushPreview sends the rows that parse to
 * raas.Displays.TestDisplays. A one-second poll refreshes the panel count and rebuilds the editor
 * when the set of connected panels changes. ApplyAndExit validates every row, makes ids unique,
 * writes the user config, reloads the aircraft and closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Sim;
using quadaTro.Core.Threading;
using quadaTro.Functions.Raas;
using quadaTro.Functions.Raas.Config;
using quadaTro.Functions.Raas.Display;
using quadaTro.Functions.Raas.Messages;
using SysMath = System.Math;

namespace quadaTro.Forms.Pages.Settings;

[Window(Key)]
public sealed class RaasDisplayWindow : ToolWindow
{
    public const string Key = "raas-display";
    /// <summary>
    /// Font family used when a row's family is blank and when the per-row reset-font button is
    /// pressed; FontNames also lists it first.
    /// </summary>
    private const string DefaultFace = "VCR_OSD_MONO";
    /// <summary>
    /// Debounce delay for preview pushes, so a burst of edits within 120 ms sends a single preview.
    /// </summary>
    private const int PreviewDebounceMs = 120;
    /// <summary>
    /// Order matches the four level option keys in BuildGeneral, so an option index maps directly
    /// to an entry here.
    /// </summary>
    private static readonly MessageType[] Levels =
        { MessageType.Normal, MessageType.Advisory, MessageType.Caution, MessageType.Warning };
    /// <summary>
    /// Accepts an optionally negative decimal followed by '%', such as "50%" or "-12.5%", but not
    /// "50" or "50.%". Nudge uses it to decide whether a coordinate can be stepped numerically.
    /// </summary>
    private static readonly Regex Percent = new(@"^-?\d+(\.\d+)?%$", RegexOptions.Compiled);

    private readonly RaasModule raas;
    /// <summary>
    /// Working copies of the displays; nothing is written to the config until ApplyAndExit.
    /// </summary>
    private readonly List<Item> items = new();
    /// <summary>
    /// Drives OnPoll once per second for as long as the window is open.
    /// </summary>
    private readonly Timer poll = new() { Interval = 1000 };
    private readonly Timer previewTimer = new() { Interval = PreviewDebounceMs };

    private readonly StatusNote statusBar;
    private readonly ScrollStack list;
    private readonly ScrollStack editor;
    private readonly SkLabel aircraftLabel;
    private readonly SkLabel previewLabel;
    private readonly Card sidebar;

    private SkToggle enabledToggle;
    private SkToggle terrainToggle;
    private SkToggle previewToggle;
    private SkSelect levelSelect;

    private bool displaysEnabled = true;
    private bool linkTerrain;
    private bool previewOn = true;
    /// <summary>
    /// Set by any edit and cleared by Reload or a successful save; OnFormClosing asks before
    /// discarding while it is set.
    /// </summary>
    private bool dirty;
    /// <summary>
    /// Set only after a successful save, so the close that ApplyAndExit triggers skips the discard
    /// prompt.
    /// </summary>
    private bool saved;
    /// <summary>
    /// Aircraft name that the current rows were loaded for; OnDataChanged reloads only when the
    /// attached aircraft differs from it.
    /// </summary>
    private string builtFor = "";
    private MessageType level;
    /// <summary>
    /// Index into items of the row shown in the editor, or -1 when there are no rows.
    /// </summary>
    private int selected;
    /// <summary>
    /// Id of the row whose pick is in progress, or null; while set, the pick buttons are disabled
    /// and the pick label changes.
    /// </summary>
    private string? picking;
    /// <summary>
    /// Kind of the last status shown, so later code can hide only warnings or only errors without
    /// touching other messages.
    /// </summary>
    private Kind statusKind = Kind.Muted;
    /// <summary>
    /// Font list cached on first use by FontNames.
    /// </summary>
    private IList<string>? fontNames;
    /// <summary>
    /// Snapshot of the panel names and keys taken at the last editor rebuild; OnPoll compares it to
    /// spot panels that came or went.
    /// </summary>
    private string panelSignature = "";

    public RaasDisplayWindow(RaasModule raas)
    {
        this.raas = raas;
        // Keeps the display service active while the window is open; OnFormClosed releases it with
        // HoldAwake(false).
        raas.Displays.HoldAwake(true);

        LockedTitle = "quadaTro RAAS Display";
        TitleKey = "settings.raasDisplay";
        ResizableBorder = true;
        SetDesignSize(800, 640);
        // Minimum size is scaled to the window's DPI so the sidebar and editor stay usable on
        // high-DPI screens.
        MinimumSize = new(SkDpi.Px(this, 700), SkDpi.Px(this, 520));

        aircraftLabel = Ui.Label();
        previewLabel = Ui.Muted();
        var apply = Ui.Primary("settings.raasDisplay.apply", "CheckmarkOutline");
        apply.Click += (_, _) => ApplyAndExit();
        var header = new Flex { Horizontal = true, Gap = 10 };
        header.Add(aircraftLabel, FlexSize.Fill(1));
        header.Add(previewLabel);
        header.Add(apply);

        statusBar = new StatusNote { Visible = false };
        list = Layouts.VStack(4);
        var add = Ui.IconButton("AddOutline", "settings.raasDisplay.add");
        add.Click += (_, _) => AddDisplay();
        var reset = Ui.IconButton("RefreshOutline", "settings.raasDisplay.reset");
        reset.Click += (_, _) => ResetToDefault();
        sidebar = new Card { Title = "settings.raasDisplay.list" };
        sidebar.Extra.Add(reset);
        sidebar.Extra.Add(add);
        sidebar.Body.Add(list, FlexSize.Fill(1));
        sidebar.Body.Add(statusBar);

        editor = Layouts.VStack(6);
        editor.BottomPad = 2f;

        var split = new Flex { Horizontal = true, Gap = 6 };
        split.Add(sidebar, FlexSize.Px(200));
        split.Add(editor, FlexSize.Fill(1));

        var root = new Flex { Gap = 4 };
        root.Add(header, FlexSize.Px(30));
        root.Add(BuildGeneral());
        root.Add(split, FlexSize.Fill(1));
        Body.Add(root, FlexSize.Fill(1));

        // One-shot debounce: the timer stops itself before pushing, and Changed restarts it on
        // every edit.
        previewTimer.Tick += (_, _) => { previewTimer.Stop(); PushPreview(); };
        poll.Tick += (_, _) => OnPoll();
        poll.Start();
        raas.DataChanged += OnDataChanged;

        // Must run after BuildGeneral has assigned the toggle and select fields, because Reload
        // writes their Checked and SelectedIndex values.
        Reload();
    }

    /// <summary>
    /// Empty string when no aircraft is attached; many methods treat that as "nothing to edit or
    /// save".
    /// </summary>
    private string Aircraft => raas.Aircraft?.AircraftName ?? "";

    /// <summary>
    /// Builds the general card from the current field defaults; the out arguments store the
    /// controls so Reload can later sync them to the loaded config.
    /// </summary>
    private Card BuildGeneral()
    {
        var card = new Card { Title = "settings.raasDisplay.general" };
        var form = new FormPanel(190);
        var group = form.AddSwitchGrid();
        group.MaxColumns = 4;
        group.Add("settings.raasDisplay.displaysEnabled", displaysEnabled, v => { displaysEnabled = v; Changed(); }, out enabledToggle);
        group.Add("settings.raasDisplay.preview", previewOn, TogglePreview, out previewToggle);
        group.Add("settings.raasDisplay.linkTerrain", linkTerrain, v => { linkTerrain = v; Changed(); }, out terrainToggle);
        levelSelect = new SkSelect();
        levelSelect.SetOptions(Options("settings.raasDisplay.level0", "settings.raasDisplay.level1",
            "settings.raasDisplay.level2", "settings.raasDisplay.level3"), SysMath.Max(0, Array.IndexOf(Levels, level)));
        levelSelect.SelectedChanged += (_, i) => { level = Levels[i]; Changed(); };
        group.Add("settings.raasDisplay.level", levelSelect);
        card.Body.Add(form);
        return card;

        // Turning preview on pushes the rows and starts the repeating test message; turning it off
        // clears the test displays and messages.
        void TogglePreview(bool v)
        {
            previewOn = v;
            if (v) StartPreview(); else StopPreview();
        }
    }

    /// <summary>
    /// Lets the option keys be passed as a params list and handed to SetOptions as an IList.
    /// </summary>
    private static IList<UiText> Options(params UiText[] texts) => texts;

    // Workspace

    private void Reload()
    {
        // Recorded first so OnDataChanged can tell whether a later change concerns a different
        // aircraft.
        builtFor = Aircraft;
        items.Clear();
        var config = raas.Aircraft?.Config;

        // Missing config sections fall back to enabled displays, Normal level and an unlinked
        // terrain switch.
        displaysEnabled = config?.DisplayConfig?.Enabled ?? true;
        level = config?.DisplayConfig?.MessageLevel ?? MessageType.Normal;
        linkTerrain = config?.General?.LinkTerrainSwitch ?? false;
        foreach (var display in config?.DisplayConfig?.Displays ?? new())
            items.Add(Item.From(display));

        // Clamps the old selection to the new row count: selected 3 with 2 rows becomes 1; with 0
        // rows Min gives -1. A selection of -1 moves to 0 once rows exist.
        selected = SysMath.Min(selected, items.Count - 1);
        if (selected < 0) selected = items.Count > 0 ? 0 : -1;
        dirty = false;

        // Assigning these controls brings them in line with the loaded values without going
        // through their change handlers.
        enabledToggle.Checked = displaysEnabled;
        terrainToggle.Checked = linkTerrain;
        levelSelect.SelectedIndex = SysMath.Max(0, Array.IndexOf(Levels, level));
        RebuildList();
        RebuildEditor();
        RefreshHeader();
        // Reload also runs when a new aircraft attaches, so the preview is restarted against the
        // new rows.
        if (previewOn) StartPreview();
    }

    /// <summary>
    /// Each row is a button plus a muted summary line; clicking a row selects it, cancels any pick
    /// and previews again.
    /// </summary>
    private void RebuildList()
    {
        list.Clear();
        for (var i = 0; i < items.Count; i++)
        {
            // Copied so each click handler captures its own index rather than the shared loop
            // variable.
            var index = i;
            var item = items[i];
            var row = Ui.Button(UiText.Raw(item.Id), "TvOutline");
            row.Selected = i == selected;
            row.Click += (_, _) =>
            {
                selected = index;
                CancelPick();
                RebuildList();
                RebuildEditor();
                PushPreview();
            };
            // Summary such as "off · 50px · label", where the off prefix appears only for disabled
            // rows and the label comes from PanelLabel.
            var sub = Ui.Muted(UiText.Raw((item.Enabled ? "" : Tr.T("settings.raasDisplay.off") + " · ")
                + item.FontSize + "px · " + PanelLabel(item)), 9f, false);
            var cell = new Flex { Gap = 0 };
            cell.Add(row, FlexSize.Px(27));
            cell.Add(sub, FlexSize.Px(14));
            // Row height is the button (27 px) plus the summary line (14 px), 41 px in all.
            list.Add(cell, FlexSize.Px(27 + 14));
        }
        // An empty list shows a placeholder instead of no content.
        if (items.Count == 0)
            list.Add(Ui.Muted("settings.raasDisplay.none", 10f, true));
    }

    /// <summary>
    /// Describes what a row is bound to, working from its unsaved fields.
    /// </summary>
    private string PanelLabel(Item item)
    {
        var binding = Bind(item);
        // A binding resolved from the legacy source is named after its first panel's short name.
        if (binding.Source == RaasDisplays.BindingSource.Legacy)
            return Short(binding.Panels[0].DisplayName);
        if (!string.IsNullOrWhiteSpace(item.PanelRegex))
        {
            // An index or pattern that does not parse is shown as a bad regex rather than being
            // resolved.
            if (!ValidRegex(item.PanelRegex, out var index, out _))
                return Tr.T("settings.raasDisplay.badRegex");
            var panels = raas.DisplayServer.Panels;
            // The shown number is index + 1, so a stored "0:..." appears to the user as display 1;
            // if no connected panel matches, the offline text uses the stored panel name.
            var resolved = RaasDisplays.ResolveRegex(item.PanelRegex, panels);
            var panel = panels.FirstOrDefault(p => p.Id == resolved);
            var name = panel != null ? Short(panel.DisplayName) : item.PanelName;
            return Tr.F(panel != null ? "settings.raasDisplay.displayN" : "settings.raasDisplay.displayNOff",
                ("n", (index + 1).ToString()), ("name", name));
        }
        // Without a regex the label is the plain panel name tagged as legacy, or unbound when that
        // name is empty too.
        return string.IsNullOrEmpty(item.PanelName)
            ? Tr.T("settings.raasDisplay.unbound")
            : item.PanelName + " " + Tr.T("settings.raasDisplay.legacy");
    }

    /// <summary>
    /// Returns the text before the first space, so "VCockpit03 Extra" becomes "VCockpit03"; null
    /// becomes empty.
    /// </summary>
    private static string Short(string? displayName)
    {
        var space = (displayName ?? "").IndexOf(' ');
        return space >= 0 ? displayName!.Substring(0, space) : displayName ?? "";
    }

    /// <summary>
    /// Checks the "index:pattern" form. Blank text counts as valid with index 0 and an empty
    /// pattern.
    /// </summary>
    private static bool ValidRegex(string? text, out int index, out string pattern)
    {
        index = 0;
        pattern = "";
        if (string.IsNullOrWhiteSpace(text)) return true;
        // Splitting into at most two parts keeps colons inside the pattern: "0:a:b" gives index 0
        // and pattern "a:b". Text without a colon, or with a negative index, is rejected.
        var parts = text!.Split(new[] { ':' }, 2);
        if (parts.Length != 2 || !int.TryParse(parts[0], out index) || index < 0) return false;
        pattern = parts[1];
        // Only checks that the pattern compiles with default options; it is not matched against
        // any panel here.
        try { _ = new Regex(pattern); return true; }
        catch (ArgumentException) { return false; }
    }

    /// <summary>
    /// Writes a panel's stable key, short name and an "index:pattern" regex into a row, so the row
    /// can find the panel again later.
    /// </summary>
    private void BindPanel(Item item, RaasPanelConnection panel)
    {
        // Ordinal sorting by display name gives a fixed order, so the stored index picks the same
        // panel on a later resolve.
        var ordered = raas.DisplayServer.Panels.OrderBy(p => p.DisplayName, StringComparer.Ordinal).ToList();
        var name = panel.DisplayName ?? "";
        item.PanelKey = raas.Displays.StableKeyOf(panel) ?? "";
        item.PanelName = Short(name);
        // The more specific pattern is tried first. For example, picking the second of two
        // "VCockpitNN ... WasmInstrument" panels stores "1:^VCockpit\d+.*WasmInstrument.*".
        foreach (var pattern in new[] { @"^VCockpit\d+.*WasmInstrument.*", @"^VCockpit\d+.*" })
        {
            var regex = new Regex(pattern);
            if (!regex.IsMatch(name)) continue;
            var at = ordered.Where(p => regex.IsMatch(p.DisplayName)).ToList();
            // The index counts only the sorted panels matching the same pattern; Max(0, ...) turns
            // a not-found -1 into 0.
            item.PanelRegex = SysMath.Max(0, at.FindIndex(p => p.Id == panel.Id)) + ":" + pattern;
            return;
        }
        // For names matching neither pattern, the regex is the escaped short name with the panel's
        // position in the whole sorted list.
        var first = SysMath.Max(0, ordered.FindIndex(p => p.Id == panel.Id));
        item.PanelRegex = first + ":^" + Regex.Escape(Short(name)) + ".*";
    }

    /// <summary>
    /// Updates the aircraft and count labels. A missing aircraft raises a warning; once one is
    /// attached, only a warning status is hidden, so errors and success messages stay.
    /// </summary>
    private void RefreshHeader()
    {
        var attached = !string.IsNullOrEmpty(Aircraft);
        aircraftLabel.Text = UiText.Raw(Tr.T("settings.raasDisplay.aircraft") + "  " + (attached ? Aircraft : "--"));
        var panels = raas.DisplayServer.Panels.Count;
        previewLabel.Text = UiText.Raw(Tr.F("settings.raasDisplay.previewInfo",
            ("n", items.Count), ("m", panels)));
        // RefreshHeader runs from Reload, so an attach or detach updates the status along with the
        // labels.
        if (!attached) SetStatus(Kind.Warning, Tr.T("settings.raasDisplay.noAircraft"));
        else if (statusKind == Kind.Warning) HideStatus();
    }

    private void SetStatus(Kind kind, string text)
    {
        statusKind = kind;
        statusBar.Show(kind, text);
    }

    private void HideStatus() => statusBar.Visible = false;

    /// <summary>
    /// Runs every second: it refreshes the row and panel counts, rebuilds list and editor when the
    /// panel set changed, and updates the binding badge.
    /// </summary>
    private void OnPoll()
    {
        var panels = raas.DisplayServer.Panels.Count;
        previewLabel.Text = UiText.Raw(Tr.F("settings.raasDisplay.previewInfo",
            ("n", items.Count), ("m", panels)));
        if (PanelSignature() != panelSignature) // A popup that appeared after the window opened
            { RebuildList(); RebuildEditor(); }
        RefreshBinding();
    }

    /// <summary>
    /// Combines each panel's display name and stable key, so a renamed, added, removed or re-keyed
    /// panel produces a different string.
    /// </summary>
    private string PanelSignature() => string.Join("|",
        raas.DisplayServer.Panels.Select(p => p.DisplayName + "=" + raas.Displays.StableKeyOf(p)));

    /// <summary>
    /// The event may arrive on another thread, so the work is posted to the UI thread and checks
    /// IsDisposed first.
    /// </summary>
    private void OnDataChanged(object? sender, EventArgs e) => UiThread.Post(() =>
    {
        // Changes that do not switch aircraft are ignored, so unsaved edits survive data refreshes
        // for the same aircraft.
        if (IsDisposed || Aircraft == builtFor) return;
        Reload();
        if (!string.IsNullOrEmpty(Aircraft)) SetStatus(Kind.Muted, Tr.T("settings.raasDisplay.reloaded"));
    });

    // Editor

    private void RebuildEditor()
    {
        // Recreates the whole editor card for the selected row; the handlers below capture that
        // row and write straight into it.
        editor.Clear();
        // Cleared first so RefreshBinding, which OnPoll calls, never updates the badge of an
        // editor that has been removed.
        bindingTag = null;
        bindingItem = null;
        // Recorded on every rebuild so OnPoll compares against the panel set this editor was built
        // with.
        panelSignature = PanelSignature();
        if (selected < 0 || selected >= items.Count) return;
        var item = items[selected];
        var id = item.Id;
        var attached = !string.IsNullOrEmpty(Aircraft);

        var card = new Card { Title = UiText.Raw(item.Id) };
        // Recorded before the first RefreshBinding so the badge shows the current state right
        // away.
        bindingTag = Ui.Tag(default);
        bindingItem = item;
        RefreshBinding();
        var ident = Ui.Button("settings.raas.ident", "ScanOutline");
        ident.Click += (_, _) => Ident(item);
        var remove = Ui.Danger("settings.raasDisplay.delete", "TrashOutline");
        remove.Click += (_, _) => DeleteDisplay();
        card.Extra.Add(bindingTag);
        card.Extra.Add(ident);
        card.Extra.Add(remove);

        var form = new FormPanel(190);
        card.Body.Add(form);

        var group = form.AddSwitchGrid();
        group.Add("settings.raasDisplay.enabled", item.Enabled, v => { item.Enabled = v; Changed(); RebuildList(); });
        group.Add("settings.raasDisplay.id", Input(item.Id, v =>
                { item.Id = v; Changed(); card.Title = UiText.Raw(item.Id); RebuildList(); }));
        // Category is a bit mask: bit 1 is RAAS and bit 2 is ROP. With 3 (both set), unchecking
        // ROP gives 3 & ~2 = 1.
        group.Add(UiText.Raw("RAAS"), (item.Category & 1) != 0, v => { item.Category = v ? item.Category | 1 : item.Category & ~1; Changed(); });
        group.Add(UiText.Raw("ROP"), (item.Category & 2) != 0, v => { item.Category = v ? item.Category | 2 : item.Category & ~2; Changed(); });

        Section(form, "settings.raasDisplay.binding");
        // Same ordinal order as BindPanel, so option positions line up with stored indexes.
        var panels = raas.DisplayServer.Panels.OrderBy(p => p.DisplayName, StringComparer.Ordinal).ToList();
        if (attached && !raas.Displays.HasInteractivePanel)
            form.AddAlert(Kind.Warning, "settings.raasDisplay.noClickable", default);
        var bound = Bind(item);
        // FindIndex returns -1 when the bound panel is missing, which turns into option 0 through
        // the +1 below.
        var current = bound.Panels.Count > 0 ? panels.FindIndex(p => p.Id == bound.Panels[0].Id) : -1;
        var options = new List<UiText> { "settings.raasDisplay.notConnected" };
        options.AddRange(panels.Select(p => UiText.Raw(PanelOption(p))));
        var connection = new SkSelect();
        // Option 0 is "not connected", so panel i appears at option i + 1.
        connection.SetOptions(options, current + 1);
        connection.SelectedChanged += (_, i) =>
        {
            // Choosing "not connected" clears all three binding fields; any other option rebinds
            // through BindPanel. The editor is then rebuilt so the key and name boxes show the new
            // values.
            if (i == 0) item.PanelName = item.PanelRegex = item.PanelKey = "";
            else BindPanel(item, panels[i - 1]);
            Changed();
            RebuildList();
            RebuildEditor();
        };
        // The label is computed on each read, so it shows the picking text only while this row's
        // pick is in progress.
        var pick = Ui.Button(UiText.From(() => picking == id
            ? Tr.T("settings.raasDisplay.picking") : Tr.T("settings.raasDisplay.pick")), "LocateOutline");
        // Picking needs an attached aircraft, an interactive panel and no other pick running; both
        // pick buttons share this rule.
        pick.Enabled = picking == null && attached && raas.Displays.HasInteractivePanel;
        pick.Click += (_, _) => Pick(item, true);
        var pickPanel = Ui.Button("settings.raasDisplay.pickPanel", "TvOutline");
        pickPanel.Enabled = pick.Enabled;
        pickPanel.Click += (_, _) => Pick(item, false);
        // One shared width for the three labeled rows, so their controls start in the same column.
        var titleWidth = TitleWidth("settings.raasDisplay.connected", "settings.raasDisplay.key", "settings.raasDisplay.fontFamily");
        var connectionRow = new Flex { Horizontal = true, Gap = 6 };
        connectionRow.Add(connection, FlexSize.Fill(1), 26);
        connectionRow.Add(pick);
        connectionRow.Add(pickPanel);
        form.AddFull(Labeled("settings.raasDisplay.connected", connectionRow, titleWidth), 27);

        // Edits here, to the name and to the regex refresh the binding badge at once, because Bind
        // reads the unsaved fields.
        var keyBox = Input(item.PanelKey, v => { item.PanelKey = v; Changed(); RebuildList(); RefreshBinding(); },
            Tr.T("settings.raasDisplay.keyPlaceholder"));
        var bindKey = Ui.Button("settings.raasDisplay.keyBind", "LinkOutline");
        bindKey.Click += (_, _) => BindCurrentKey(item);
        var keyRow = new Flex { Horizontal = true, Gap = 6 };
        keyRow.Add(keyBox, FlexSize.Fill(1), 26);
        keyRow.Add(bindKey);
        form.AddFull(Labeled("settings.raasDisplay.key", keyRow, titleWidth), 27);

        var names = form.AddSwitchGrid();
        names.Add("settings.raasDisplay.panelName", Input(item.PanelName, v =>
                { item.PanelName = v; Changed(); RebuildList(); RefreshBinding(); }));
        names.Add("settings.raasDisplay.panelRegex", Input(item.PanelRegex, v =>
                { item.PanelRegex = v; Changed(); RebuildList(); RefreshBinding(); }, @"1:^VCockpit\d+.*WasmInstrument.*"));

        Section(form, "settings.raasDisplay.position");
        var geometry = form.AddSwitchGrid();
        geometry.Add("settings.raasDisplay.posX", Nudge(() => item.PosX, v => item.PosX = v, "ArrowBackOutline", "ArrowForwardOutline", 0.1m));
        geometry.Add("settings.raasDisplay.posY", Nudge(() => item.PosY, v => item.PosY = v, "ArrowUpOutline", "ArrowDownOutline", 0.1m));
        // The box limits input to 1–300 px; TryBuild clamps to the same range again.
        var size = new SkNumberBox { Minimum = 1, Maximum = 300, Increment = 1, Decimals = 0, Unit = UiText.Raw("px") };
        size.FontPx = 12;
        size.Value = item.FontSize;
        // The value is cast to int, dropping any fraction.
        size.ValueChanged += (_, v) => { item.FontSize = (int)v; Changed(); RebuildList(); };
        geometry.Add("settings.raasDisplay.fontSize", size);
        geometry.Add("settings.raasDisplay.center", item.CenterOnSpace, v => { item.CenterOnSpace = v; Changed(); });
        // The font row is rebuilt on each editor rebuild, which is how the reset-font button
        // refreshes the selection.
        form.AddFull(Labeled("settings.raasDisplay.fontFamily", FontPicker(item), titleWidth), 27);

        Section(form, "settings.raasDisplay.advanced");
        // Null input is stored as empty text; Item.TryBuild later turns the CSS text into styles
        // and the condition fields into conditions.
        form.AddInput("settings.raasDisplay.css", item.Css, v => { item.Css = v ?? ""; Changed(); },
            UiText.Raw("background-color: rgba(0,0,0,0); border: 0px solid green"), false);
        form.AddInput("settings.raasDisplay.brightness", item.Brightness, v => { item.Brightness = v ?? ""; Changed(); },
            UiText.Raw("Max([L:KNOB|double], 0)"), false);
        var power = form.AddSwitchGrid();
        power.Add("settings.raasDisplay.power", Input(item.Power, v => { item.Power = v ?? ""; Changed(); }, "[L:SWITCH|number] > 0"));
        power.Add("settings.raasDisplay.terrain", Input(item.Terrain, v => { item.Terrain = v ?? ""; Changed(); }, "[L:TERR_ON_ND|number]"));
        editor.Add(card);
    }

    /// <summary>
    /// Section headings are full-width dividers 18 px high.
    /// </summary>
    private static void Section(FormPanel f, UiText title) =>
        f.AddFull(new SkDivider { Text = title }, 18);

    /// <summary>
    /// Copies the stable key of the panel the row resolves to right now into the key field, or
    /// shows a warning when there is no panel or it has no key.
    /// </summary>
    private void BindCurrentKey(Item item)
    {
        var panel = Bind(item).Panels.FirstOrDefault();
        if (panel == null) { SetStatus(Kind.Warning, Tr.T("settings.raas.panelMissing")); return; }
        var key = raas.Displays.StableKeyOf(panel);
        if (string.IsNullOrEmpty(key)) { SetStatus(Kind.Warning, Tr.T("settings.raasDisplay.keyUnavailable")); return; }
        item.PanelKey = key;
        Changed();
        RebuildList();
        RebuildEditor();
        SetStatus(Kind.Success, Tr.F("settings.raasDisplay.keyBound", ("key", key)));
    }

    /// <summary>
    /// A shared left column keeps the control column aligned across form rows.
    /// </summary>
    private static float TitleWidth(params string[] keys)
    {
        // Each title is measured with the same font settings that Labeled uses, and the widest one
        // wins.
        var width = 0f;
        foreach (var key in keys)
        {
            var measure = new SkLabel { Text = key, FontPx = 11, Bold = true, Dim = false, Engraved = true };
            measure.Measure(new(1000, 30));
            width = SysMath.Max(width, measure.DesiredSize.Width);
        }
        return width;
    }

    /// <summary>
    /// A titleWidth of 0 sizes the title to its own content instead of a shared column.
    /// </summary>
    private static SkElement Labeled(UiText title, SkElement content, float titleWidth = 0)
    {
        var row = new Flex { Horizontal = true, Gap = 12 };
        row.Add(new SkLabel { Text = title, FontPx = 11, Bold = true, Dim = false, Engraved = true },
            titleWidth > 0 ? FlexSize.Px(titleWidth) : FlexSize.Content);
        row.Add(content, FlexSize.Fill(1));
        return row;
    }

    /// <summary>
    /// A null value shows as empty, and the callback receives empty text instead of null.
    /// </summary>
    private static SkTextBox Input(string value, Action<string> changed, string? placeholder = null)
    {
        var box = new SkTextBox { Text = value ?? "", FontPx = 12, Placeholder = placeholder == null ? default : UiText.Raw(placeholder) };
        box.TextChanged += (_, _) => changed(box.Text ?? "");
        return box;
    }

    /// <summary>
    /// Badge and row of the current editor; both are null while no row is selected.
    /// </summary>
    private SkBadge? bindingTag;
    private Item? bindingItem;

    /// <summary>
    /// Maps the row's binding source to a badge text and tone: None is an error, Unbound neutral,
    /// FallbackIndex a warning, and anything else success.
    /// </summary>
    private void RefreshBinding()
    {
        if (bindingTag == null || bindingItem == null) return;
        var source = Bind(bindingItem).Source;
        var state = source switch
        {
            RaasDisplays.BindingSource.None => "settings.raasDisplay.offline",
            RaasDisplays.BindingSource.Unbound => "settings.raasDisplay.unbound",
            RaasDisplays.BindingSource.FallbackIndex => "settings.raasDisplay.fallback",
            _ => "settings.raasDisplay.bound",
        };
        var text = Tr.T(state);
        // The text is replaced only when it changed, so the once-a-second poll does not reassign
        // an identical value.
        if (bindingTag.Text.Resolve() != text)
            bindingTag.Text = UiText.Raw(text);
        bindingTag.Tone = (source switch
        {
            RaasDisplays.BindingSource.None => Kind.Error,
            RaasDisplays.BindingSource.Unbound => Kind.Neutral,
            RaasDisplays.BindingSource.FallbackIndex => Kind.Warning,
            _ => Kind.Success,
        }).ToTone();
        bindingTag.InvalidateVisual();
    }

    /// <summary>Resolves an item's binding from its current fields rather than only the saved ones.</summary>
    private RaasDisplays.Binding Bind(Item item) =>
        raas.Displays.Resolve(item.PanelKey, item.PanelRegex, item.PanelName);

    /// <summary>
    /// Builds a dropdown option such as "VCockpit01 · key", falling back to the first qualified key
    /// when there is no stable key, and to the bare display name when neither exists.
    /// </summary>
    private string PanelOption(RaasPanelConnection panel)
    {
        var key = raas.Displays.StableKeyOf(panel)
            ?? raas.Displays.IdentityOf(panel)?.QualifiedKeys.FirstOrDefault();
        if (string.IsNullOrEmpty(key))
            return panel.DisplayName;
        // Only names starting with VCockpit (ignoring case) are shortened; others are shown whole
        // next to the key.
        var name = panel.DisplayName.StartsWith("VCockpit", StringComparison.OrdinalIgnoreCase)
            ? Short(panel.DisplayName)
            : panel.DisplayName;
        return name + " · " + key;
    }

    /// <summary>
    /// A text box with minus/plus pads that step a percentage coordinate.
    /// </summary>
    private SkElement Nudge(Func<string> get, Action<string> set, string minusIcon, string plusIcon, decimal step)
    {
        // Typing stores the text as entered; only the step buttons normalize it to a percentage.
        var box = new SkTextBox { Text = get() };
        box.TextChanged += (_, _) => { set(box.Text); Changed(); };
        box.FontPx = 12;
        void Step(decimal delta)
        {
            // Holding Shift multiplies the step by 10, so a 0.1 step becomes 1.0.
            if ((ModifierKeys & Keys.Shift) != 0) delta *= 10; // Shift = coarse step
            var text = get().Trim();
            // Text that is not a plain percentage is treated as 50: "abc" stepped by +0.1 becomes
            // "50.1%".
            var value = Percent.IsMatch(text)
                ? decimal.Parse(text.TrimEnd('%'), CultureInfo.InvariantCulture) : 50;
            // Rounded to one decimal and clamped to 0–100: "99.5%" with Shift and + gives 100.5,
            // which is stored as "100.0%".
            value = SysMath.Max(0, SysMath.Min(100, SysMath.Round(value + delta, 1)));
            var value2 = value.ToString("0.0", CultureInfo.InvariantCulture) + "%";
            set(value2);
            box.Text = value2;
            Changed();
        }
        var minus = Ui.IconButton(minusIcon, default, 24);
        minus.Click += (_, _) => Step(-step);
        var plus = Ui.IconButton(plusIcon, default, 24);
        plus.Click += (_, _) => Step(step);
        var row = new Flex { Horizontal = true, Gap = 3 };
        row.Add(box, FlexSize.Fill(1));
        row.Add(minus, FlexSize.Px(24));
        row.Add(plus, FlexSize.Px(24));
        return row;
    }

    /// <summary>
    /// Builds a font dropdown with a reset button beside it.
    /// </summary>
    private SkElement FontPicker(Item item)
    {
        var fonts = FontNames();
        var names = fonts.ToList();
        // A family not in the list, such as a font that is not installed, is inserted at the top
        // so the dropdown can still show it selected.
        if (!names.Contains(item.FontFamily, StringComparer.OrdinalIgnoreCase)) names.Insert(0, item.FontFamily);
        var select = new SkSelect();
        select.SetOptions(names.Select(UiText.Raw),
            SysMath.Max(0, names.FindIndex(n => string.Equals(n, item.FontFamily, StringComparison.OrdinalIgnoreCase))));
        select.SelectedChanged += (_, i) => { item.FontFamily = names[i]; Changed(); };
        var defaultFont = Ui.IconButton("RefreshOutline", "settings.raasDisplay.resetFont", 24);
        // Resetting rebuilds the editor so the dropdown shows the default face.
        defaultFont.Click += (_, _) => { item.FontFamily = DefaultFace; Changed(); RebuildEditor(); };
        var row = new Flex { Horizontal = true, Gap = 4 };
        row.Add(select, FlexSize.Fill(1));
        row.Add(defaultFont, FlexSize.Px(24));
        return row;
    }

    /// <summary>
    /// Returns the cached list when there is one; otherwise builds it once.
    /// </summary>
    private IList<string> FontNames()
    {
        if (fontNames != null) return fontNames;
        // Preferred faces come first in this fixed order.
        var names = new List<string> { DefaultFace, "Segoe UI", "Microsoft YaHei", "Meiryo", "Arial" };
        try
        {
            using var families = new System.Drawing.Text.InstalledFontCollection();
            // Installed families follow, sorted ignoring case, skipping names that start with "@"
            // and names already listed. If enumeration throws, the list keeps the preferred faces
            // and whatever was added before the error.
            foreach (var x in families.Families.Select(x => x.Name)
                .Where(n => !n.StartsWith("@"))
                .OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
                if (!names.Contains(x, StringComparer.OrdinalIgnoreCase)) names.Add(x);
        }
        catch (Exception) { }
        // Cached so later editor rebuilds do not enumerate installed fonts again.
        return fontNames = names;
    }

    // List

    private void AddDisplay()
    {
        // Adding needs an attached aircraft. The new row is named after the first word of the
        // first panel in ordinal order, or empty when there are no panels, and becomes the
        // selection.
        if (string.IsNullOrEmpty(Aircraft)) return;
        var panel = raas.DisplayServer.Panels.OrderBy(p => p.DisplayName, StringComparer.Ordinal).FirstOrDefault();
        var item = Item.From(new RaasDisplay { ID = NextId(), PanelName = panel?.DisplayName.Split(' ')[0] ?? "" });
        items.Add(item);
        selected = items.Count - 1;
        Changed();
        RebuildList();
        RebuildEditor();
    }

    /// <summary>Well-known panel ids come first.</summary>
    private string NextId()
    {
        // The comparison ignores case. With ids CPT_PFD, CPT_ND, FO_PFD, FO_ND and RAAS_DISPLAY_6
        // (5 rows), n starts at 6, which is taken, so the result is RAAS_DISPLAY_7.
        var known = new HashSet<string>(items.Select(i => i.Id), StringComparer.OrdinalIgnoreCase);
        foreach (var id in new[] { "CPT_PFD", "CPT_ND", "FO_PFD", "FO_ND" })
            if (!known.Contains(id)) return id;
        var n = items.Count + 1;
        while (known.Contains("RAAS_DISPLAY_" + n)) n++;
        return "RAAS_DISPLAY_" + n;
    }

    /// <summary>
    /// Removes the selected row after confirmation; nothing is saved until Apply.
    /// </summary>
    private void DeleteDisplay()
    {
        if (selected < 0 || selected >= items.Count) return;
        if (!Dialogs.Confirm(Tr.T("settings.raasDisplay.deleteConfirm"), string.Empty, Tr.T("settings.raasDisplay.delete"),
            Tr.T("settings.raasDisplay.cancel"), danger: true, owner: this)) return;
        items.RemoveAt(selected);
        // Keeps the selection in range: deleting index 2 of 3 rows selects 1; deleting the only
        // row leaves -1.
        selected = SysMath.Min(selected, items.Count - 1);
        Changed();
        RebuildList();
        RebuildEditor();
    }

    /// <summary>
    /// After confirmation, clears only the user config's display list, leaving its other settings,
    /// then reloads the aircraft and the window.
    /// </summary>
    private void ResetToDefault()
    {
        var attached = Aircraft;
        if (string.IsNullOrEmpty(attached)) return;
        if (!Dialogs.Confirm(Tr.T("settings.raasDisplay.resetConfirm"), string.Empty, Tr.T("settings.raasDisplay.reset"),
            Tr.T("settings.raasDisplay.cancel"), danger: true, owner: this)) return;

        var config = raas.Configs.LoadUser(attached);
        // With DisplayConfig null there is no display list to clear, and the config is saved
        // unchanged.
        if (config.DisplayConfig != null) config.DisplayConfig.Displays = null;
        raas.Configs.SaveUser(attached, config);
        // The aircraft is reloaded before Reload so the window reads the reset config rather than
        // the old one.
        raas.ReloadAircraft();
        CancelPick();
        Reload();
        SetStatus(Kind.Success, Tr.T("settings.raasDisplay.resetDone"));
    }

    // Picking and identifying

    private void CancelPick()
    {
        // Clears the position request only when a pick is in progress.
        if (picking == null) return;
        picking = null;
        raas.Displays.ClearFindPosition();
    }

    /// <summary>
    /// Returns the built display, or null after showing which row and which field failed to parse;
    /// badField holds the field's label key.
    /// </summary>
    private RaasDisplay? Built(Item item)
    {
        if (item.TryBuild(out var display, out var badField)) return display;
        SetStatus(Kind.Error, Tr.F("settings.raasDisplay.invalid", ("id", item.Id), ("field", Tr.T(badField!))));
        return null;
    }

    private void Ident(Item item)
    {
        var display = Built(item);
        if (display == null) return;
        // Ident returning false is reported as a missing panel.
        if (raas.Displays.Ident(display)) SetStatus(Kind.Muted, Tr.T("settings.raasDisplay.identSent"));
        else SetStatus(Kind.Warning, Tr.T("settings.raas.panelMissing"));
    }

    /// <summary>
    /// Starts a click-to-pick on an interactive panel; withPosition also copies the clicked X and Y
    /// into the row.
    /// </summary>
    private void Pick(Item item, bool withPosition)
    {
        var id = item.Id;
        // The callback may come from another thread, so the result is posted to the UI thread.
        var ok = raas.Displays.FindPosition((x, y, panel) => UiThread.Post(() => OnPicked(item, withPosition, x, y, panel)));
        if (!ok) { SetStatus(Kind.Warning, Tr.T("settings.raasDisplay.noClickable")); return; }
        picking = id;
        SetStatus(Kind.Muted, Tr.T("settings.raasDisplay.pickWait"));
        // The user clicks outside this window, so the target window is brought to the front.
        BringSimToFront();
        messageTimer?.Stop();
        messageTimer?.Dispose();
        // A new 31-second timer replaces any earlier one; if the same row is still picking when it
        // fires, the pick is cancelled and the editor rebuilt.
        messageTimer = new() { Interval = 31000 };
        messageTimer.Tick += (_, _) =>
        {
            messageTimer.Stop();
            if (picking == id) { CancelPick(); RebuildEditor(); }
        };
        messageTimer.Start();
        RebuildEditor();
    }

    /// <summary>
    /// Applies a picked panel, and optionally the X and Y strings as given, to the row.
    /// </summary>
    private void OnPicked(Item item, bool withPosition, string x, string y, RaasPanelConnection panel)
    {
        // The posted callback can run after the window has closed.
        if (IsDisposed) return;
        picking = null;
        messageTimer?.Stop();
        if (!items.Contains(item)) return; // Deleted or replaced while the message timer was armed
        BindPanel(item, panel);
        if (withPosition) { item.PosX = x; item.PosY = y; }
        Changed();
        RebuildList();
        SetStatus(Kind.Success, Tr.F("settings.raasDisplay.picked", ("pos", withPosition ? "X " + x + "  Y " + y : Short(panel.DisplayName))));
        RebuildEditor();
    }

    /// <summary>
    /// Timeout timer for the current pick; it is replaced on each Pick.
    /// </summary>
    private Timer? messageTimer;

    /// <summary>
    /// Win32 lookup of a top-level window by class name; a null window name matches any title.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern IntPtr FindWindow(string className, string? windowName);

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(IntPtr handle);

    /// <summary>
    /// Failures are ignored, so a missing window or a failed call leaves focus unchanged.
    /// </summary>
    private static void BringSimToFront()
    {
        try
        {
            // IntPtr.Zero means no window with that class name was found.
            var hwnd = FindWindow("AceApp", null);
            if (hwnd != IntPtr.Zero) SetForegroundWindow(hwnd);
        }
        catch (Exception) { }
    }

    // Preview

    private void Changed()
    {
        // Called by every edit handler.
        dirty = true;
        // Restarting the timer makes every edit within 120 ms of the last one count toward a
        // single push.
        if (previewOn) { previewTimer.Stop(); previewTimer.Start(); }
        // An edit clears an error status, such as a parse failure, but leaves warnings and success
        // messages.
        if (statusKind == Kind.Error) HideStatus();
    }

    /// <summary>
    /// Pushes the rows at once and starts the repeating test message.
    /// </summary>
    private void StartPreview()
    {
        PushPreview();
        StartTestMessage();
    }

    /// <summary>
    /// Also clears the test displays and queued messages; OnFormClosed calls it for the same
    /// cleanup.
    /// </summary>
    private void StopPreview()
    {
        previewTimer.Stop();
        StopTestMessage();
        raas.Displays.TestDisplays = null;
        raas.Messages.Clear();
    }

    /// <summary>
    /// Sends every row that parses as a test display; rows that fail to parse are skipped without a
    /// status.
    /// </summary>
    private void PushPreview()
    {
        if (!previewOn || string.IsNullOrEmpty(Aircraft)) return;
        var built = new List<RaasDisplay>();
        for (var i = 0; i < items.Count; i++)
        {
            if (!items[i].TryBuild(out var display, out _)) continue;
            display.DisplayPower = null;                    // A preview that goes dark for a switch it hasn't set isn't one
            // Only the selected row has no brightness condition; every other row gets the fixed
            // condition "30".
            display.BrightnessVariable = i == selected ? null : new("30");
            built.Add(display);
        }
        // A new list replaces the previous preview set each time.
        raas.Displays.TestDisplays = built;
    }

    /// <summary>
    /// Shows one test message right away and repeats it every RepeatMs (5 s).
    /// </summary>
    private void StartTestMessage()
    {
        // Stopping first keeps at most one repeat timer alive when preview is toggled repeatedly.
        StopTestMessage();
        if (string.IsNullOrEmpty(Aircraft)) return;
        TestMessage();
        testTimer = new() { Interval = RepeatMs };
        testTimer.Tick += (_, _) => TestMessage();
        testTimer.Start();
    }

    private void StopTestMessage()
    {
        testTimer?.Stop();
        testTimer?.Dispose();
        testTimer = null;
    }

    private Timer? testTimer;
    private const int RepeatMs = 5000;

    /// <summary>
    /// Queues one Mm03 callout with append number 12 and hide conditions of null and false.
    /// </summary>
    private void TestMessage()
    {
        raas.Messages.DisplayMessage(new(new MessageConstructor
        {
            MessageEnum = MessageEnum.Mm03,
            Type = MessageType.Callout,
            AppendNumber = 12,
        }, new MessageHideConditions(null, false, false, false, false)));
    }

    // Save

    private void ApplyAndExit()
    {
        // Saves and closes; any failure shows a status and returns with the window still open.
        var attached = Aircraft;
        if (string.IsNullOrEmpty(attached))
        {
            SetStatus(Kind.Warning, Tr.T("settings.raasDisplay.noAircraft"));
            return;
        }
        var built = new List<RaasDisplay>();
        foreach (var item in items)
        {
            var display = Built(item);
            // The first row that fails to build or has a bad regex stops the save, and no config
            // is written.
            if (display == null) return;
            if (!ValidRegex(display.PanelRegex, out _, out var badPattern))
            {
                SetStatus(Kind.Error, Tr.F("settings.raasDisplay.regexInvalid", ("id", item.Id)));
                return;
            }
            // Two rows sharing an id would shadow each other in every id-keyed map; a blank id is replaced, a
            // duplicate is kept and suffixed so both stay editable.
            if (display.ID.Length == 0) display.ID = NextIdFor(built);
            var unique = display.ID;
            // Suffixes count up until the id is free, ignoring case: after "CPT_ND" and "cpt_nd_2"
            // are built, another "CPT_ND" tries "CPT_ND_2", which matches, then takes "CPT_ND_3".
            for (var n = 2; built.Any(b => string.Equals(b.ID, display.ID, StringComparison.OrdinalIgnoreCase)); n++)
                display.ID = unique + "_" + n;
            built.Add(display);
        }
        try
        {
            var config = raas.Configs.LoadUser(attached);
            // Missing config sections are created so the three settings always have somewhere to
            // go.
            var display = config.DisplayConfig ??= new();
            display.Enabled = displaysEnabled;
            display.MessageLevel = level;
            display.Displays = built;
            (config.General ??= new()).LinkTerrainSwitch = linkTerrain;
            raas.Configs.SaveUser(attached, config);
            // Reloading makes the running aircraft use the saved config.
            raas.ReloadAircraft();
        }
        catch (Exception ex)
        {
            // GetBaseException shows the innermost cause of the failure.
            SetStatus(Kind.Error, Tr.T("settings.raasDisplay.saveFailed") + " " + ex.GetBaseException().Message);
            return;
        }
        // The flags are set before Close so OnFormClosing does not ask to discard.
        saved = true;
        dirty = false;
        Close();
    }

    /// <summary>
    /// Picks the first RAAS_DISPLAY_n not yet used by a built row, starting at count + 1: with 2
    /// built rows it tries RAAS_DISPLAY_3 first.
    /// </summary>
    private static string NextIdFor(List<RaasDisplay> built)
    {
        var n = built.Count + 1;
        while (built.Any(b => b.ID == "RAAS_DISPLAY_" + n)) n++;
        return "RAAS_DISPLAY_" + n;
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Asks only when the user closes with unsaved edits; declining keeps the window open.
        if (!saved && dirty && e.CloseReason == CloseReason.UserClosing
            && !Dialogs.Confirm(Tr.T("settings.raasDisplay.discard"), string.Empty, Tr.T("settings.raasDisplay.discardOk"),
            Tr.T("settings.raasDisplay.cancel"), danger: true, owner: this))
            e.Cancel = true;
        base.OnFormClosing(e);
    }

    /// <summary>
    /// Undoes what the constructor and picking set up: the data event, any pending pick, the
    /// preview and the awake hold.
    /// </summary>
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        raas.DataChanged -= OnDataChanged;
        CancelPick();
        StopPreview();
        poll.Stop();
        raas.Displays.HoldAwake(false);
        base.OnFormClosed(e);
    }

    /// <summary>
    /// Disposes the timers the window owns; messageTimer and testTimer may be null.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            StopTestMessage();
            messageTimer?.Dispose();
            poll.Dispose();
            previewTimer.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Editable mirror of a RaasDisplay, holding conditions and CSS as text until TryBuild parses
    /// them.
    /// </summary>
    private sealed class Item
    {
        public bool Enabled = true;
        public string Id = "";
        public string PanelName = "";
        public string PanelRegex = "";
        public string PanelKey = "";
        /// <summary>
        /// Coordinates are strings; Nudge steps them when they are plain percentages.
        /// </summary>
        public string PosX = "50%", PosY = "50%";
        public int FontSize = 50;
        public string FontFamily = DefaultFace;
        public bool CenterOnSpace = true;
        public string Power = "", Brightness = "", Terrain = "";
        public string Css = "";
        /// <summary>
        /// Bit mask with bit 1 as RAAS and bit 2 as ROP; new rows default to RAAS only.
        /// </summary>
        public int Category = 1;

        /// <summary>
        /// Null fields fall back to the same defaults as a new row; conditions keep only their
        /// text, and styles are joined as "key: value; key: value".
        /// </summary>
        public static Item From(RaasDisplay d) => new()
        {
            Enabled = d.Enabled,
            Id = d.ID ?? "",
            PanelName = d.PanelName ?? "",
            PanelRegex = d.PanelRegex ?? "",
            PanelKey = d.PanelKey ?? "",
            PosX = d.PosX ?? "50%",
            PosY = d.PosY ?? "50%",
            FontSize = d.FontSize,
            FontFamily = string.IsNullOrWhiteSpace(d.FontFamily) ? DefaultFace : d.FontFamily,
            CenterOnSpace = d.CenterOnSpace,
            Power = d.DisplayPower?.Condition ?? "",
            Brightness = d.BrightnessVariable?.Condition ?? "",
            Terrain = d.TerrainEnabled?.Condition ?? "",
            Css = string.Join("; ", (d.AdditionalStyles ?? new CssStyles())
                .Select(kv => kv.Key + ": " + kv.Value)),
            Category = d.MessageCategoryFilter,
        };

        /// <summary>
        /// Parses the power, brightness and terrain text in that order; the first failure sets
        /// badField to that field's label key and returns false.
        /// </summary>
        public bool TryBuild(out RaasDisplay display, out string? badField)
        {
            display = null!;
            badField = null;
            // Trimmed text is written out, blank regex and key become null, blank coordinates
            // become "50%", and the font size is clamped to 1–300, so 0 becomes 1 and 500 becomes
            // 300.
            if (!Parse(Power, out var power)) { badField = "settings.raasDisplay.power"; return false; }
            if (!Parse(Brightness, out var brightness)) { badField = "settings.raasDisplay.brightness"; return false; }
            if (!Parse(Terrain, out var terrain)) { badField = "settings.raasDisplay.terrain"; return false; }
            display = new()
            {
                Enabled = Enabled,
                ID = Id.Trim(),
                PanelName = PanelName.Trim(),
                PanelRegex = string.IsNullOrWhiteSpace(PanelRegex) ? null : PanelRegex.Trim(),
                PanelKey = string.IsNullOrWhiteSpace(PanelKey) ? null : PanelKey.Trim(),
                PosX = string.IsNullOrWhiteSpace(PosX) ? "50%" : PosX.Trim(),
                PosY = string.IsNullOrWhiteSpace(PosY) ? "50%" : PosY.Trim(),
                FontSize = SysMath.Max(1, SysMath.Min(300, FontSize)),
                FontFamily = string.IsNullOrWhiteSpace(FontFamily) ? DefaultFace : FontFamily.Trim(),
                CenterOnSpace = CenterOnSpace,
                DisplayPower = power,
                BrightnessVariable = brightness,
                TerrainEnabled = terrain,
                MessageCategoryFilter = Category,
                AdditionalStyles = CssStyles.Parse(Css),
            };
            return true;
        }

        /// <summary>
        /// Blank text succeeds with a null condition; any exception from the ConditionCheck
        /// constructor counts as a parse failure.
        /// </summary>
        private static bool Parse(string text, out ConditionCheck? condition)
        {
            condition = null;
            if (string.IsNullOrWhiteSpace(text)) return true;
            try { condition = new(text); return true; }
            catch (Exception) { return false; }
        }
    }

    /// <summary>
    /// The window's status message: a sunken strip holding a tone-colored lamp and the text.
    /// </summary>
    private sealed class StatusNote : SkElement
    {
        /// <summary>
        /// Pad is the inner margin and Lead the space reserved for the lamp before the text.
        /// </summary>
        private const float Pad = 8f, Lead = 14f;
        private static SkFont TextFont => SkFonts.Ui(10f);

        private Kind kind = Kind.Muted;
        private string text = "";

        /// <summary>
        /// Stores the tone and text and remeasures; an empty or null message hides the strip.
        /// </summary>
        public void Show(Kind k, string message)
        {
            this.kind = k;
            this.text = message ?? "";
            Visible = text.Length > 0;
            InvalidateMeasure();
        }

        /// <summary>
        /// Takes the full width; the height is the wrapped text height plus top and bottom padding.
        /// At width 200 the text wraps at 200 − 16 − 14 = 170.
        /// </summary>
        protected override SizeF MeasureOverride(SizeF available) => new(available.Width,
            MeasureText(text, TextFont, SysMath.Max(1, available.Width - Pad * 2 - Lead)).Height + Pad * 2);

        protected override void Draw(SkCanvas c)
        {
            // Draws the sunken strip, then the lamp centered at (11, 14) with radius 3, then the
            // wrapped text starting at x = 22.
            SkPaint.Screen(c, new(default, Bounds.Size), 6);
            var tone = SkTheme.Of(kind.ToTone()).Top;
            SkPaint.Lamp(c, new(Pad + 3, Lead), 3, tone);
            c.DrawText(text, TextFont, Theme.Text,
                new RectangleF(Pad + Lead, Pad, SysMath.Max(1, Bounds.Width - Pad * 2 - Lead), Bounds.Height - Pad * 2),
                new(ContentAlignment.TopLeft, wrap: true, ellipsis: true));
        }
    }
}
