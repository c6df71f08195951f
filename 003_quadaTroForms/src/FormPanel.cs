/*
 * Builds a settings form by appending rows to this panel, one call per row, in the order the calls
 * are made. Each Add method creates a control, sets its starting value, attaches the caller's
 * callback and then hands it to AddRow, AddRowCore, AddFillRow or AddFull. Those wrap it in a 32
 * px SkSettingRow or a padded Flex, add that wrapper to the panel's children and return a FormRow
 * around it. Separators and switch-grid reuse both look at the children already present, so the
 * order of calls shapes the result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using quadaTro.Controls;
using Kind = quadaTro.Controls.Kind;

namespace quadaTro.Forms;

/// <summary>Form builder. Vertical rows in the left column, the right panel fixed 190px, flush to the right edge.</summary>
public class FormPanel : Flex
{
    /// <summary>
    /// Default editor width in px, used when the constructor is called without an argument.
    /// </summary>
    public const float ControlWidth = 190;

    private readonly float controlWidth;

    /// <summary>
    /// The width given here is used by AddRow when no width is passed, by AddFillRow, and by
    /// AddSwitchSlider, which adds 48.
    /// </summary>
    public FormPanel(float controlWidth = ControlWidth)
    {
        this.controlWidth = controlWidth;
        ChildSize = FlexSize.Content;
    }

    /// <summary>No big separator above the first row, the header already supplies it.</summary>
    private bool FirstRow => Children.Count == 0;

    /// <summary>
    /// Every row added through here gets a fixed slot height. The FormRow wraps the whole row
    /// element, so hiding it hides the title and the editor together.
    /// </summary>
    private FormRow AddRowElement(SkElement row, float height)
    {
        Add(row, FlexSize.Px(height));
        return new FormRow(row);
    }

    /// <summary>Editor height by type: switches and labels are shorter, buttons are slightly taller.</summary>
    public FormRow AddRow(UiText title, SkElement editor, float width = 0f)
    {
        // A width of 0 or less falls back to controlWidth. For example, AddRow(t, box) gives 190
        // with the default, and AddRow(t, box, 120) gives 120.
        float w = width > 0f ? width : controlWidth;
        float h = 26;
        // Keys and badges without an explicit width get width 0. A toggle is set to 42 x 22
        // whatever width is passed, so AddRow(t, toggle, 100) still ends with 42 x 22.
        if (width <= 0f && (editor is SkKey || editor is SkBadge)) w = 0f;
        if (editor is SkToggle) { w = 42; h = 22; }
        else if (editor is SkKey) h = 27;
        else if (editor is SkLabel || editor is SkBadge) h = 20;
        // The editor height varies with its type, but the row slot is always 32 px.
        return AddRowCore(title, editor, w, h);
    }

    /// <summary>
    /// The object initializer reads FirstRow before AddRowElement adds the row, so only a row added
    /// while the panel has no children gets no separator.
    /// </summary>
    private FormRow AddRowCore(UiText title, SkElement editor, float width, float height) =>
        AddRowElement(new SkSettingRow { Title = title, Editor = editor, Separator = !FirstRow, EditorWidth = width, EditorHeight = height }, 32);

    /// <summary>The control fills the card regardless of content.</summary>
    private FormRow AddFillRow(UiText title, SkElement editor) =>
        AddRowElement(new SkSettingRow
        {
            Title = title, Editor = editor, Separator = !FirstRow,
            EditorWidth = controlWidth, EditorHeight = 26, EditorFill = true,
        }, 32);

    /// <summary>height==0 uses the element's measured height (TabStrip and others). The wrapper adds 4px padding above and below.</summary>
    public FormRow AddFull(SkElement element, float height = 0f)
    {
        // The 4 px padding above and below sits inside the wrapper, not inside the element.
        var pad = new Flex { Padding = new SkThickness(0, 4, 0, 4) };
        pad.Add(element, height > 0f ? FlexSize.Px(height) : FlexSize.Content);
        // With an explicit height the outer slot is height + 8, so the element keeps its full
        // height inside the padding. For example, AddSection passes 22 and gets a 30 px slot.
        Add(pad, height > 0f ? FlexSize.Px(height + 8) : FlexSize.Content);
        return new FormRow(pad);
    }

    public FormRow AddSection(UiText text) => AddFull(new SkDivider { Text = text }, 22);

    public FormRow AddAlert(Kind type, UiText title, UiText text = default) =>
        AddFull(Ui.Alert(type, title, text));

    public FormRow AddButtons(params SkElement[] buttons)
    {
        // The buttons go through AddFull without a height, so the wrapper takes the panel's
        // measured height: 8 px between buttons and 6 px between wrapped lines.
        var wrap = new WrapPanel { Uniform = true, Stretch = false, Gap = 8, LineGap = 6 };
        wrap.Add(buttons);
        return AddFull(wrap);
    }

    public FormRow AddSwitch(UiText title, bool value, Action<bool> changed, out SkToggle control)
    {
        control = new SkToggle { Checked = value };
        // The toggle's Checked is set in the initializer before this handler exists, so the
        // starting value never reaches changed. A null changed is ignored.
        control.CheckedChanged += (s, v) => changed?.Invoke(v);
        return AddRow(title, control);
    }

    public FormRow AddSwitch(UiText title, bool value, Action<bool> changed) =>
        AddSwitch(title, value, changed, out _);

    /// <summary>Reuses the grid directly above when the last row is a SwitchGrid; otherwise starts a new one.</summary>
    public SwitchGrid AddSwitchGrid()
    {
        // Only the last child is checked. Any other row added between two AddSwitchGrid calls
        // makes the second call start a new grid.
        if (Children.Count > 0 && Children[Children.Count - 1] is SwitchGrid grid) return grid;
        // Passes whether the panel is still empty at the moment the grid is created.
        var g = new SwitchGrid(FirstRow);
        Add(g, FlexSize.Content);
        return g;
    }

    public FormRow AddSelect(UiText title, IList<UiText> options, int index,
        Action<int> changed, out SkSelect control, float width = 0f)
    {
        control = new SkSelect();
        // The options and the starting index are set before SelectedChanged is subscribed, so any
        // event raised during setup does not call changed.
        control.SetOptions(options, index);
        control.SelectedChanged += (s, i) => changed?.Invoke(i);
        return AddRow(title, control, width);
    }

    public FormRow AddSelect(UiText title, IList<UiText> options, int index, Action<int> changed) =>
        AddSelect(title, options, index, changed, out _);

    public FormRow AddSegmented(UiText title, IList<UiText> options, int index,
        Action<int> changed, out SkTabStrip control, float width = 0f)
    {
        control = Segmented(options, index, changed);
        return AddRow(title, control, width);
    }

    public FormRow AddSegmented(UiText title, IList<UiText> options, int index, Action<int> changed) =>
        AddSegmented(title, options, index, changed, out _);

    /// <summary>placeholder accepts localization key or raw string, UiText implicitly converts.</summary>
    public FormRow AddInput(UiText title, string value, Action<string> changed, out SkTextBox control,
        UiText placeholder = default, bool password = false, float width = 0f, bool mono = false)
    {
        var input = new SkTextBox { Text = value ?? "", Password = password, Placeholder = placeholder, FontPx = 12, Mono = mono };
        // Reads input.Text rather than the event arguments, so the callback gets the box's current
        // text.
        input.TextChanged += (s, e) => changed?.Invoke(input.Text);
        control = input;
        return AddRow(title, input, width);
    }

    public FormRow AddInput(UiText title, string value, Action<string> changed,
        UiText placeholder = default, bool password = false) =>
        AddInput(title, value, changed, out _, placeholder, password);

    public FormRow AddNumber(UiText title, decimal value, decimal min, decimal max,
        Action<decimal> changed, out SkNumberBox control, string suffix = null,
        decimal step = 1, int decimals = 0)
    {
        var nb = new SkNumberBox
        {
            Minimum = min, Maximum = max, Increment = step, Decimals = decimals,
            Unit = suffix != null ? UiText.Raw(suffix) : default, FontPx = 12,
        };
        control = nb;
        // Value is assigned after the range and decimals are set, and before ValueChanged is
        // subscribed, so the starting value does not call changed.
        control.Value = value;
        control.ValueChanged += (s, v) => changed?.Invoke(v);
        // Number boxes always take a 160 px editor, whatever controlWidth is.
        return AddRow(title, control, 160);
    }

    public FormRow AddNumber(UiText title, decimal value, decimal min, decimal max,
        Action<decimal> changed, string suffix = null, decimal step = 1, int decimals = 0) =>
        AddNumber(title, value, min, max, changed, out _, suffix, step, decimals);

    /// <summary>Slider followed by numeric readout.</summary>
    public FormRow AddSlider(UiText title, int value, int min, int max,
        Action<int> changed, out SkSlider control, Func<int, string> format = null) =>
        AddSlider(title, value, min, max, changed, out control, out _, format);

    /// <summary>Also hands out the readout label so callers can adjust it.</summary>
    public FormRow AddSlider(UiText title, int value, int min, int max,
        Action<int> changed, out SkSlider control, out SkLabel readout, Func<int, string> format = null)
    {
        // The same formatter builds the starting readout text and every later update.
        format ??= v => v.ToString();
        var slider = new SkSlider { Minimum = min, Maximum = max, Value = value };
        var label = new SkLabel { Text = UiText.Raw(format(value)), FontPx = 11, Dim = false, Align = ContentAlignment.MiddleRight };
        readout = label;
        // The readout is updated before the callback runs, so the callback already sees the new
        // text.
        slider.ValueChanged += (s, v) => { label.Text = UiText.Raw(format(v)); changed?.Invoke(v); };
        var editor = new Flex { Horizontal = true, Gap = 6 };
        // The slider takes the remaining width and the readout keeps 42 px. With the default 190
        // px editor and the 6 px gap, the slider gets 142 px.
        editor.Add(slider, FlexSize.Fill()).Add(label, FlexSize.Px(42));
        control = slider;
        // A Flex is none of the special editor types, so this row is controlWidth wide and 26 px
        // high.
        return AddRow(title, editor);
    }

    public FormRow AddSlider(UiText title, int value, int min, int max, Action<int> changed,
        Func<int, string> format = null) =>
        AddSlider(title, value, min, max, changed, out _, format);

    /// <summary>Slider with an optional trailing toggle that enables it; without a toggle a spacer keeps the layout aligned with other such rows.</summary>
    public FormRow AddSwitchSlider(UiText title, bool? on, Action<bool> switched,
        int value, int min, int max, Action<int> changed, Func<int, string> format = null)
    {
        format ??= v => v.ToString();
        var slider = new SkSlider { Minimum = min, Maximum = max, Value = value };
        var label = new SkLabel { Text = UiText.Raw(format(value)), FontPx = 11, Dim = false, Align = ContentAlignment.MiddleRight };
        slider.ValueChanged += (s, v) => { label.Text = UiText.Raw(format(v)); changed?.Invoke(v); };
        var editor = new Flex { Horizontal = true, Gap = 6 };
        editor.Add(slider, FlexSize.Fill()).Add(label, FlexSize.Px(42));
        // A null on means no toggle at all: a blank 42 px spacer takes its place so the slider
        // lines up with rows that do have one.
        if (on != null)
        {
            var toggle = new SkToggle { Checked = on.Value };
            // The slider and readout start enabled or disabled to match the toggle. Each later
            // toggle change updates both before switched is called.
            slider.Enabled = label.Enabled = on.Value;
            toggle.CheckedChanged += (s, v) => { slider.Enabled = label.Enabled = v; switched?.Invoke(v); };
            editor.Add(toggle, FlexSize.Px(42), 22f);
        }
        else editor.Add(new Flex(), FlexSize.Px(42));
        // Wider editor than the default to make room for the toggle.
        return AddRowCore(title, editor, controlWidth + 48, 26);
    }

    /// <summary>Read-only path box with a browse button that picks a folder.</summary>
    public FormRow AddFolder(UiText title, string path, Action<string> changed, out SkTextBox control)
    {
        // The box is read-only, so only the browse dialog changes the path. The placeholder is a
        // localization key that UiText converts implicitly.
        var input = new SkTextBox { Text = path ?? "", ReadOnly = true, FontPx = 10, Placeholder = "form.folderNotSet" };
        var browse = Ui.IconButton("FolderOpenOutline", "form.browse", 26);
        browse.Click += (s, e) =>
        {
            // The dialog opens at the current text, and the using statement disposes it when the
            // click handler ends.
            using var dlg = new System.Windows.Forms.FolderBrowserDialog
            {
                SelectedPath = input.Text, ShowNewFolderButton = true,
            };
            // Cancelling leaves both the text and the callback untouched.
            if (dlg.ShowDialog(browse.FindForm()) != System.Windows.Forms.DialogResult.OK) return;
            // The box is updated before changed runs, so the two agree when the callback reads the
            // control.
            input.Text = dlg.SelectedPath;
            changed?.Invoke(dlg.SelectedPath);
        };
        var editor = new Flex { Horizontal = true, Gap = 4 };
        editor.Add(input, FlexSize.Fill()).Add(browse, FlexSize.Px(26));
        control = input;
        return AddFillRow(title, editor);
    }

    public FormRow AddFolder(UiText title, string path, Action<string> changed) =>
        AddFolder(title, path, changed, out _);

    /// <summary>filter format consistent with OpenFileDialog, e.g. "CSV (*.csv)|*.csv".</summary>
    public FormRow AddFile(UiText title, string path, string filter, Action<string> changed)
    {
        var input = new SkTextBox { Text = path ?? "", ReadOnly = true, FontPx = 10, Placeholder = "form.fileNotSet" };
        var browse = Ui.IconButton("DocumentOutline", "form.browse", 26);
        browse.Click += (s, e) =>
        {
            // A null filter becomes an empty string. The current text is used to seed the file
            // name.
            using var dlg = new System.Windows.Forms.OpenFileDialog { Filter = filter ?? "", CheckFileExists = true, FileName = input.Text };
            try
            {
                // InitialDirectory is set only when the current text yields a non-empty directory
                // that exists. A path rejected with ArgumentException just leaves it unset.
                string dir = System.IO.Path.GetDirectoryName(input.Text);
                if (!string.IsNullOrEmpty(dir) && System.IO.Directory.Exists(dir)) dlg.InitialDirectory = dir;
            }
            catch (ArgumentException) { }
            if (dlg.ShowDialog(browse.FindForm()) != System.Windows.Forms.DialogResult.OK) return;
            input.Text = dlg.FileName;
            changed?.Invoke(dlg.FileName);
        };
        var editor = new Flex { Horizontal = true, Gap = 4 };
        editor.Add(input, FlexSize.Fill()).Add(browse, FlexSize.Px(26));
        return AddFillRow(title, editor);
    }

    /// <summary>Read-only value, right-aligned.</summary>
    public FormRow AddValue(UiText title, UiText value, out SkLabel control)
    {
        // A bold, right-aligned label with no callback; callers update it later through the out
        // control.
        control = new SkLabel { Text = value, FontPx = 12, Bold = true, Dim = false, Align = ContentAlignment.MiddleRight };
        return AddRow(title, control);
    }

    public FormRow AddValue(UiText title, UiText value) => AddValue(title, value, out _);

    public FormRow AddTag(UiText title, UiText text, Kind type, out SkBadge control)
    {
        // The badge goes through AddRow without a width, so it gets width 0 and height 20.
        control = Ui.Tag(text, type);
        return AddRow(title, control);
    }

    public FormRow AddTag(UiText title, UiText text, Kind type) =>
        AddTag(title, text, type, out _);

    public FormRow AddAction(UiText title, params SkElement[] buttons)
    {
        // A single button follows AddRow's type rules, so an SkKey, for example, gets width 0 and
        // height 27.
        if (buttons.Length == 1) return AddRow(title, buttons[0]);
        var flow = Layouts.Flow(27, 6, FlowAlign.Right);
        flow.Add(buttons);
        // Several buttons go into a right-aligned flow 27 px high with a 6 px gap, and the editor
        // width is 0.
        return AddRowCore(title, flow, 0f, 27);
    }

    public FormRow AddChecks(int columns, params (UiText text, bool value, Action<bool> changed)[] items)
    {
        // Rounds up, so 5 items in 2 columns make 3 rows. columns must be positive.
        int rows = (items.Length + columns - 1) / columns;
        var grid = new Flex { ChildSize = FlexSize.Px(26) };
        for (int r = 0; r < rows; r++)
        {
            var line = new Flex { Horizontal = true, Gap = 8 };
            for (int c = 0; c < columns; c++)
            {
                int i = r * columns + c;
                // Empty cells in the last row get a Fill spacer, so its checkboxes keep the same
                // width as those above. With 5 items and 2 columns, row 3 holds item 5 and one
                // spacer.
                if (i >= items.Length) { line.Add(new Flex(), FlexSize.Fill()); continue; }
                var item = items[i];
                var cb = new SkCheck { Text = item.text, Checked = item.value };
                // item is a new local on each pass, so each checkbox calls its own callback.
                cb.CheckedChanged += (s, v) => item.changed?.Invoke(v);
                line.Add(cb, FlexSize.Fill());
            }
            grid.Add(line);
        }
        // Each row is given 30 px, for example 3 rows give 90 px and, with padding, a 98 px slot.
        // The lines inside are 26 px each.
        return AddFull(grid, rows * 30);
    }

    /// <summary>
    /// Also usable outside a form. The items are set before the index, and the handler is attached
    /// last, so the starting selection does not call changed.
    /// </summary>
    public static SkTabStrip Segmented(IList<UiText> options, int index, Action<int> changed)
    {
        var strip = new SkTabStrip { Style = SkStripStyle.Pill, Pad = 2, Gap = 3, ItemPad = 8 };
        strip.SetItems(options);
        strip.SelectedIndex = index;
        strip.SelectedChanged += (s, i) => changed?.Invoke(i);
        return strip;
    }
}
