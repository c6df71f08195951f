using System;
using System.Drawing;
using System.Linq;
using quadaTro.Controls;

namespace quadaTro.Forms;

/// <summary>
/// Zeilenumbruch: Kinder werden in Zeilen gefuellt, solange sie &quot;hineinpassen&quot;.
/// Passt ein Kind nicht mehr in die aktuelle Zeile, beginnt eine neue. Damit deckt ein
/// Container alles von der horizontalen Toolbar-Leiste bis zum Lampenraster ab.
///
/// <para><b>Gleichwertigkeit bei uneinheitlichen Hoehen:</b> Hat das natuerliche Layout
/// Zeilen aus Items mit sehr unterschiedlichen gewuenschten Hoehen (z. B. ein
/// Lampensymbol in einer Zeile mit einer deutlich hoeheren Text-Schaltflaeche), entstehen
/// ungleich hohe Zeilen. <see cref="Uniform"/> setzt jedes Item auf die maximale
/// gewuenschte Breite und Hoehe -- das Raster wirkt damit <i>gleichwertig</i>, wie es
/// dem Mockup ohne CSS-Grid-Abstimmung am naechsten kommt.</para>
/// </summary>
public sealed class WrapPanel : SkElement
{
    /// <summary>Abstand innerhalb einer Zeile.</summary>
    public float Gap { get; set; } = 4;
    /// <summary>Abstand zwischen Zeilen.</summary>
    public float LineGap { get; set; } = 4;
    public bool Stretch { get; set; } = true;
    public bool Uniform { get; set; }
    public bool AlignRight { get; set; }

    // Tatsaechlich genutzte Breite des Rasters im letzten Layoutlauf, damit der
    // aufrufende Layer das Panelrechteck passend zur Bitmapflaeche bekommt.
    private float usedWidth;

    public WrapPanel Add(params SkElement[] children)
    {
        foreach (var c in children) if (c != null) AddChild(c);
        return this;
    }

    public void Clear() => ClearChildren();

    public void Remove(SkElement child) => RemoveChild(child);

    protected override SizeF MeasureOverride(SizeF available)
    {
        foreach (var c in Children)
        {
            // Every child is measured, hidden ones included, with the full available size, so
            // DesiredSize is fresh before either layout reads it.
            c.Measure(available);
        }

        float height = Layout(available.Width, arrange: false);
        // The panel reports only the width the grid used when uniform cells do not stretch.
        // usedWidth is set inside Layout just above, so this line must come after that call.
        return new SizeF(Uniform && !Stretch ? Math.Min(available.Width, usedWidth) : available.Width, height);
    }

    protected override void ArrangeOverride(SizeF size) => Layout(size.Width, arrange: true);

    private float Layout(float width, bool arrange)
    {
        if (Uniform)
        {
            return LayoutUniform(width, arrange);
        }

        float x = 0, y = 0, lineHeight = 0;
        foreach (var c in Children)
        {
            if (!c.Visible) continue;
            var size = c.DesiredSize;
            // A new line starts only after at least one item, so an item wider than the panel
            // still gets its own line instead of an endless wrap.
            if (x > 0 && x + size.Width > width)
            {
                x = 0;
                y += lineHeight + LineGap;
                lineHeight = 0;
            }
            if (arrange) c.Arrange(new RectangleF(x, y, size.Width, size.Height));
            x += size.Width + Gap;
            lineHeight = Math.Max(lineHeight, size.Height);
        }
        return y + lineHeight;
    }

    /// <summary>
    /// Waehlt soviele Spalten wie pro vorhandene Breite passen, verteilt den Platz und
    /// streckt jedes Item auf Rasterzellen-Breite sowie die gemeinsame Zeilenhoehe.
    /// </summary>
    private float LayoutUniform(float width, bool arrange)
    {
        var shown = Children.Where(c => c.Visible).ToList();
        usedWidth = 0;
        if (shown.Count == 0) return 0;

        float maxW = shown.Max(c => c.DesiredSize.Width);
        float maxH = shown.Max(c => c.DesiredSize.Height);
        // Columns are as many max-width cells as fit, counting a gap after every cell but the
        // last, never fewer than 1 or more than the item count.
        int cols = Math.Max(1, Math.Min(shown.Count, (int)Math.Floor((width + Gap) / (maxW + Gap))));
        int rows = (shown.Count + cols - 1) / cols;
        // The column count is recomputed from the row count so the last row is as full as
        // possible. For example, 7 items in 6 columns gives 2 rows, which then need only 4
        // columns.
        cols = (shown.Count + rows - 1) / rows;
        // With Stretch the cells share the whole width. Without it each cell keeps the widest
        // desired width, capped at the panel width.
        float cellW = Stretch ? (width - Gap * (cols - 1)) / cols : Math.Min(maxW, width);
        usedWidth = cols * cellW + Gap * (cols - 1);
        // AlignRight only takes effect when cells do not stretch, because stretched cells already
        // fill the width.
        float startX = !Stretch && AlignRight ? Math.Max(0, width - usedWidth) : 0;

        for (int i = 0; i < shown.Count && arrange; i++)
        {
            int row = i / cols, col = i % cols;
            shown[i].Arrange(new RectangleF(startX + col * (cellW + Gap), row * (maxH + LineGap), cellW, maxH));
        }
        return rows * maxH + (rows - 1) * LineGap;
    }
}
