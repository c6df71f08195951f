/*
 * Lays out setting rows, each a title with a toggle or another editor, in a grid of 32-pixel rows
 * filled left to right and then down. MeasureOverride picks the column count by trying the allowed
 * counts from most to fewest and taking the first at which every visible title still fits beside
 * its editor. It then sizes fill-width editors and stores the count and gap that ArrangeOverride
 * and Draw reuse, so measuring must come before those. Hidden rows are left out of layout and
 * drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using quadaTro.Controls;

namespace quadaTro.Forms;

/// <summary>
/// A block of setting rows of equal height that places them in two or more columns once the width leaves room for
/// every title, and in a single column otherwise.
/// </summary>
public sealed class SwitchGrid : SkElement
{
    /// <summary>
    /// Two columns is the default and keeps the 28 gap; more columns use a gap of 20.
    /// </summary>
    private const int Columns = 2;
    private const float ColumnGap = 28f;
    private const float TitleGap = 14f;
    /// <summary>
    /// A fill editor counts as at least 110 wide when fit is checked, and is never sized narrower.
    /// </summary>
    private const float MinFillWidth = 110f;

    /// <summary>
    /// When true, the first grid row gets no separator line, and the dividers start at the top edge
    /// instead of 2 below it.
    /// </summary>
    private readonly bool firstInForm;
    private readonly List<SkSettingRow> rows = [];
    /// <summary>The editors that take the width left over rather than a fixed one.</summary>
    private readonly HashSet<SkSettingRow> fill = [];
    /// <summary>
    /// Written by MeasureOverride and read by ArrangeOverride and Draw.
    /// </summary>
    private int columns = Columns;
    private float columnGap = ColumnGap;

    /// <summary>The most columns the grid may use; it falls back to fewer when the titles do not fit.</summary>
    public int MaxColumns { get; set; } = Columns;

    internal SwitchGrid(bool firstInForm) => this.firstInForm = firstInForm;

    /// <summary>
    /// Toggles use a fixed 42 by 22 editor; the callback is optional and receives each new checked
    /// value.
    /// </summary>
    public FormRow Add(UiText title, bool value, Action<bool>? changed, out SkToggle control)
    {
        var toggle = new SkToggle { Checked = value };
        toggle.CheckedChanged += (_, v) => changed?.Invoke(v);
        control = toggle;

        var row = new SkSettingRow { Title = title, Editor = toggle, EditorWidth = 42f, EditorHeight = 22f };
        rows.Add(row);
        AddChild(row);
        return new FormRow(row);
    }

    public FormRow Add(UiText title, bool value, Action<bool>? changed) => Add(title, value, changed, out _);

    public FormRow Add(UiText title, SkElement editor, float width = 0f, float height = 26f)
    {
        var row = new SkSettingRow { Title = title, Editor = editor, EditorWidth = width, EditorHeight = height };
        // A width of zero or less marks the editor as fill, and its width is set during measuring.
        if (width <= 0f) fill.Add(row);
        rows.Add(row);
        AddChild(row);
        return new FormRow(row);
    }

    private static SkFont TitleFont => SkFonts.Ui(11f, bold: true);

    private List<SkSettingRow> Shown()
    {
        var shown = new List<SkSettingRow>(rows.Count);
        foreach (var row in rows)
            if (row.Visible) shown.Add(row);
        return shown;
    }

    protected override SizeF MeasureOverride(SizeF available)
    {
        var shown = Shown();
        // A fill-width title truncates, so only the widest of them decides the column count.
        var titleWidest = 0f;
        foreach (var row in shown)
        {
            if (fill.Contains(row))
                titleWidest = Math.Max(titleWidest, MeasureText(row.Title.Resolve(), TitleFont).Width);
        }

        // Candidates in trial order: MaxColumns if above 2, then 2 if allowed, then 1, which is
        // taken even when titles do not fit.
        var candidates = new List<int>();
        if (MaxColumns > Columns) candidates.Add(MaxColumns);
        if (MaxColumns >= Columns) candidates.Add(Columns);
        candidates.Add(1);

        columns = 1;
        foreach (var count in candidates)
        {
            columnGap = count > Columns ? 20f : ColumnGap;
            var w = (available.Width - columnGap * (count - 1)) / count;
            var fits = true;
            foreach (var row in shown)
            {
                var editorWidth = fill.Contains(row) ? MinFillWidth : row.EditorWidth;
                var title = fill.Contains(row) ? titleWidest : MeasureText(row.Title.Resolve(), TitleFont).Width;
                // Each title must fit in the column width minus its editor and the gap. For
                // example, with 600 available and two columns, w = (600 - 28) / 2 = 286, so a
                // toggle row's title may be at most 286 - 42 - 14 = 230 wide.
                if (title > w - editorWidth - TitleGap) { fits = false; break; }
            }
            if (fits || count == 1) { columns = count; break; }
        }

        columnGap = columns > Columns ? 20f : ColumnGap;
        var fillSize = columns == 1 ? available.Width : (available.Width - columnGap * (columns - 1)) / columns;
        foreach (var row in shown)
        {
            // Fill editors get the column width left after the widest fill title and the gap, but
            // at least 110; in one column the width used is the full width.
            if (fill.Contains(row)) row.EditorWidth = Math.Max(MinFillWidth, fillSize - titleWidest - TitleGap);
        }

        foreach (var row in shown)
            row.Measure(new SizeF(fillSize, 32f));

        // Ceiling division: 5 visible rows in 2 columns give 3 grid rows, 96 high.
        var rowCount = (shown.Count + columns - 1) / columns;
        return new SizeF(available.Width, rowCount * 32f);
    }

    protected override void ArrangeOverride(SizeF size)
    {
        var shown = Shown();
        var width = columns == 1 ? size.Width : (size.Width - columnGap * (columns - 1)) / columns;
        for (var i = 0; i < shown.Count; i++)
        {
            var rowIndex = i / columns;
            var column = i % columns;
            // Every row below the first grid row gets a separator, and first-row cells do too
            // unless the grid opens the form.
            shown[i].Separator = rowIndex > 0 || !firstInForm;
            shown[i].Arrange(new RectangleF(column * (width + columnGap), rowIndex * 32f, width, 32f));
        }
    }

    protected override void Draw(SkCanvas c)
    {
        if (columns < 2) return;

        var shown = Shown();
        var rowCount = (shown.Count + columns - 1) / columns;
        if (rowCount == 0) return;

        var width = (Bounds.Width - columnGap * (columns - 1)) / columns;
        var top = firstInForm ? 0f : 2f;
        var bottom = rowCount * 32f;
        // When the last grid row is not full, the dividers stop one row earlier so they do not run
        // beside empty cells; for example, 5 rows in 2 columns give bottom = 96 - 32 = 64.
        if (shown.Count % columns != 0) bottom -= 32f;
        if (bottom <= top) return;

        for (var column = 1; column < columns; column++)
        {
            // Each divider sits at the middle of its gap, drawn as a dark line and a light line
            // one pixel apart.
            var x = column * (width + columnGap) - columnGap / 2f;
            c.DrawLine(x - 0.5f, top, x - 0.5f, bottom, Theme.Lowlight, 1f);
            c.DrawLine(x + 0.5f, top, x + 0.5f, bottom, Theme.Highlight, 1f);
        }
    }
}
