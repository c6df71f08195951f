/*
 * Shows keyed caption/value cells in a grid with a set number of columns, filled row by row in the
 * order they were added. Add registers each cell both under its key and in an order list. Set,
 * SetRuns and SetCaption find a cell by key and do nothing for unknown keys. Measuring reports the
 * height of all rows at CellHeight plus gaps. Arranging splits the width evenly and can stretch
 * the rows to fill the height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using quadaTro.Controls;

namespace quadaTro.Forms;

/// <summary>N-column uniform grid (device specs, monitor stats), each cell is a SkScreen panel.</summary>
public class KeyValueGrid : SkElement
{
    /// <summary>
    /// Adding an existing key replaces the dictionary entry. The old cell stays in order and as a
    /// child, so it is still laid out but can no longer be reached by key.
    /// </summary>
    private readonly Dictionary<string, SkScreen> cells = new();
    private readonly List<SkScreen> order = new();
    private int columns = 2;

    public int Columns
    {
        get => columns;
        // Values below 1 are clamped to 1, so the row and width calculations never divide by zero.
        set { columns = Math.Max(1, value); InvalidateMeasure(); }
    }

    public float Gap { get; set; } = 4;

    /// <summary>Stretch rows to fill the available height, never below CellHeight.</summary>
    public bool StretchRows { get; set; }

    public float CaptionPx { get; set; } = 9;

    public float ValuePx { get; set; } = 12;

    public float CellHeight { get; set; } = 38;

    public void Add(string key, UiText caption, string value = "--")
    {
        // The font sizes are copied when the cell is added, so changing ValuePx or CaptionPx later
        // affects only cells added afterwards.
        var cell = new SkScreen { Caption = caption, Text = UiText.Raw(value), FontPx = ValuePx, CaptionPx = CaptionPx };
        cells[key] = cell;
        order.Add(cell);
        AddChild(cell);
    }

    public void Set(string key, string value)
    {
        // Clears Runs so the plain text replaces any earlier SetRuns. A null or empty value shows
        // "--".
        if (cells.TryGetValue(key, out var cell)) { cell.Runs = null; cell.Text = UiText.Raw(string.IsNullOrEmpty(value) ? "--" : value); }
    }

    public void SetRuns(string key, params (string language, string value)[] runs)
    {
        if (!cells.TryGetValue(key, out var cell)) return;
        cell.Runs = runs;
        // The plain Text is the run values joined with spaces, so runs with values "x" and "y"
        // give "x y".
        cell.Text = UiText.Raw(string.Join(" ", Array.ConvertAll(runs, r => r.value)));
    }

    public void SetCaption(string key, UiText caption)
    {
        if (cells.TryGetValue(key, out var cell)) cell.Caption = caption;
    }

    /// <summary>
    /// Returns null for an unknown key.
    /// </summary>
    public SkScreen Cell(string key) => cells.TryGetValue(key, out var cell) ? cell : null;

    /// <summary>
    /// Rounds up, so 5 cells in 2 columns make 3 rows, and 0 cells make 0 rows.
    /// </summary>
    private int Rows => (order.Count + columns - 1) / columns;

    protected override SizeF MeasureOverride(SizeF available) =>
        new SizeF(available.Width, Rows * CellHeight + Math.Max(0, Rows - 1) * Gap);

    protected override void ArrangeOverride(SizeF size)
    {
        int rows = Rows;
        if (rows == 0) return;
        // For a height of 200 with 3 rows: (200 − 8) / 3 = 64. A result below CellHeight stays at
        // 38.
        float cellHeight = StretchRows ? Math.Max(CellHeight, (size.Height - Gap * (rows - 1)) / rows) : CellHeight;
        // For a width of 300 with 2 columns: (300 − 4) / 2 = 148 per cell.
        float width = (size.Width - Gap * (columns - 1)) / columns;
        for (int i = 0; i < order.Count; i++)
        {
            int row = i / columns;
            int col = i % columns;
            order[i].Arrange(new RectangleF(col * (width + Gap), row * (cellHeight + Gap), width, cellHeight));
        }
    }
}
