/*
 * Lays out label/editor pairs as rows: the widest label sets a shared left column, editors get the
 * remaining width, and the arranged height is split evenly across rows with each pair vertically
 * centered. Arrange reads the labels' DesiredSize, so Measure must run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using quadaTro.Controls;

namespace quadaTro.Forms;

/// <summary>
/// Zeilen mit fester Beschriftung links und einem Eingabefeld rechts -- die
/// wiederkehrende Form aller Einstellungsboxen aus dem Konzeptmockup (Portraitktp,
/// COM-Port, Paketgroesse, Zeitbasis, Ticks je Paket). Gemeinsame Spaltenbreite ist die
/// breiteste gewuenschte Beschriftung.
/// </summary>
public sealed class FormGrid : SkElement
{
    private readonly List<(SkElement Label, SkElement Editor)> rows = new();

    public float ColumnGap { get; set; } = 8;
    public float EditorHeight { get; set; } = 26;
    public float MinRowHeight { get; set; } = 30;

    /// <summary>
    /// Only the editor's Visible flag decides whether a row, its label included, takes part.
    /// </summary>
    private List<(SkElement Label, SkElement Editor)> Shown =>
        rows.Where(r => r.Editor.Visible).ToList();

    public FormGrid AddRow(SkElement label, SkElement editor)
    {
        rows.Add((label, editor));
        AddChild(label);
        AddChild(editor);
        return this;
    }

    protected override SizeF MeasureOverride(SizeF available)
    {
        var shown = Shown;
        float labelCol = 0;
        foreach (var (label, _) in shown)
            labelCol = Math.Max(labelCol, label.Measure(available).Width);

        foreach (var (_, editor) in shown)
            editor.Measure(new SizeF(Math.Max(0, available.Width - labelCol - ColumnGap), EditorHeight));

        // Height is MinRowHeight per shown row, e.g. 3 rows give 90, whatever the children
        // measured.
        return new SizeF(available.Width, shown.Count * MinRowHeight);
    }

    protected override void ArrangeOverride(SizeF size)
    {
        var shown = Shown;
        if (shown.Count == 0) return;
        float labelCol = shown.Max(r => r.Label.DesiredSize.Width);
        // Example: height 120 over 3 rows gives rowHeight 40, so with EditorHeight 26 the first
        // pair sits at y = 7.
        float rowHeight = size.Height / shown.Count;
        for (int i = 0; i < shown.Count; i++)
        {
            float y = i * rowHeight + (rowHeight - EditorHeight) / 2;
            shown[i].Label.Arrange(new RectangleF(0, y, labelCol, EditorHeight));
            // Editor width floors at 0 when the label column fills the row.
            shown[i].Editor.Arrange(new RectangleF(labelCol + ColumnGap, y,
                Math.Max(0, size.Width - labelCol - ColumnGap), EditorHeight));
        }
    }
}
