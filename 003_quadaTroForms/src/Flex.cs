using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using quadaTro.Controls;

namespace quadaTro.Forms;

/// <summary>
/// Box der Flex-&quot;Items&quot; entlang einer Achse anordnet -- das Analogon zu
/// <c>display:flex</c> aus dem Konzeptmockup. Items koennen fest angelegte
/// Seitenlaengen (<see cref="FlexSize.Fixed"/>) haben, ihren gewuenschten Platz
/// nutzen (<see cref="FlexSize.Auto"/>) oder den Restplatz anteilig bekommen
/// (<see cref="FlexSize.Fill"/>, Prozentangabe relativ zu 100 %).
/// </summary>
public class Flex : SkElement
{
    /// <summary>
    /// Cross value for an item that takes its own desired cross size, capped at the available cross
    /// length, instead of stretching. Positive values are an explicit cross size, and 0 means
    /// stretch.
    /// </summary>
    public const float CrossContent = -1f;

    private SkThickness padding;
    private float gap;
    private bool horizontal;

    private readonly Dictionary<SkElement, Item> items = new();

    public bool Horizontal { get => horizontal; set { horizontal = value; InvalidateMeasure(); } }
    public float Gap { get => gap; set { gap = value; InvalidateMeasure(); } }
    public SkThickness Padding { get => padding; set { padding = value; InvalidateMeasure(); } }
    public FlexSize ChildSize { get; set; } = FlexSize.Fill(1f);

    /// <summary>
    /// Optionale Prozentangaben je Kind, in Reihenfolge der <see cref="Add(SkElement[])"/>-Aufrufe.
    /// Ist <see cref="Spans"/> nicht gesetzt (oder kuerzer als die Kinderzahl), gilt
    /// <see cref="ChildSize"/>.
    /// </summary>
    public float[] Spans { get; set; }

    /// <summary>Kompakt rechtsbuendig anordnen, wenn der Hauptbreite nicht die volle Breite nutzt.</summary>
    public bool AlignEnd { get; set; }

    /// <summary>Kompakt zentriert anordnen, wenn der Hauptbreite nicht die volle Breite nutzt.</summary>
    public bool AlignCenter { get; set; }

    public Flex Add(SkElement child, FlexSize size, float cross = 0)
    {
        if (child == null) return this;
        // Adding the same child again replaces its size settings in the dictionary.
        items[child] = new Item { Size = size, Cross = cross };
        AddChild(child);
        return this;
    }

    public Flex Add(params SkElement[] children)
    {
        foreach (var c in children)
        {
            if (c == null) continue;
            int i = items.Count;
            // The span index is the number of items already registered, including those added
            // through the single-child overload, so Spans lines up with the overall order of
            // addition.
            Add(c, Spans is { } s && i < s.Length ? FlexSize.Fill(s[i]) : ChildSize);
        }
        return this;
    }

    /// <summary>
    /// The item entry is dropped only when the child really was removed, which keeps items and
    /// Children in step.
    /// </summary>
    public void Remove(SkElement child) { if (RemoveChild(child)) items.Remove(child); }

    public void Clear() { ClearChildren(); items.Clear(); }

    public void SetSize(SkElement child, FlexSize size)
    {
        if (!items.TryGetValue(child, out var item)) return;
        item.Size = size;
        InvalidateMeasure();
    }

    /// <summary>
    /// Hidden children take no space and no gap, in both measure and arrange.
    /// </summary>
    private List<SkElement> Shown =>
        Children.Where(c => c.Visible).ToList();

    // Klein getrieben, damit "Horizontal" wie ein Flex-Container (display:flex; flex-direction:row)
    // dieselben Layoutregeln hat wie "Vertikal": Kindgroessen oder ihr Grow-Anteil kommen aus
    // dem Flex, Hoehe/Breite aus der Querachse.
    private float Main(SizeF s) => horizontal ? s.Width : s.Height;
    private float CrossOf(SizeF s) => horizontal ? s.Height : s.Width;
    private SizeF Make(float main, float cross) => horizontal ? new(main, cross) : new(cross, main);

    /// <summary>Verteilt den Raum ueber die Hauptachse. Liefert Endgroessen.</summary>
    private float[] Distribute(
        List<SkElement> shown, float mainLen, Func<SkElement, float> contentMain)
    {
        var basis = new float[shown.Count];
        float totalGrow = 0;
        for (int i = 0; i < shown.Count; i++)
        {
            var it = items[shown[i]];
            basis[i] = it.Size.Auto ? contentMain(shown[i]) : it.Size.Fixed;
            totalGrow += it.Size.Grow;
        }

        var result = (float[])basis.Clone();
        // Only finite lengths are distributed. The measure pass may pass an unbounded length, and
        // then every item keeps its base size.
        if (float.IsInfinity(mainLen) || float.IsNaN(mainLen))
        {
            // unbeschraenkter Raum (Messlauf): Grundwerte stehen lassen
            return result;
        }

        // Free space is what remains of the main axis after the base sizes and the gaps between
        // shown items. For example, a 300 length with bases 100 and 50 and one gap of 10 leaves
        // 140.
        float free = mainLen - basis.Sum() - gap * Math.Max(0, shown.Count - 1);
        if (free > 0 && totalGrow > 0)
        {
            for (int i = 0; i < shown.Count; i++)
                result[i] += free * items[shown[i]].Size.Grow / totalGrow;
        }
        else if (free < 0)
        {
            // zu wenig Raum: Grow-Anteile im Verhaeltnis ihres Grundwerts kuerzen
            float growBasis = shown.Select((c, i) => items[c].Size.Grow > 0 ? basis[i] : 0f).Sum();
            // Only items with a grow share shrink, each in proportion to its own base and clamped
            // at 0. Fixed and Auto items keep their base even if the total still overflows.
            if (growBasis > 0)
            {
                for (int i = 0; i < shown.Count; i++)
                    if (items[shown[i]].Size.Grow > 0)
                        result[i] = Math.Max(0, basis[i] + free * basis[i] / growBasis);
            }
        }
        return result;
    }

    protected override SizeF MeasureOverride(SizeF available)
    {
        var shown = Shown;
        var inner = new SizeF(Math.Max(0, available.Width - padding.Horizontal),
                              Math.Max(0, available.Height - padding.Vertical));
        float crossAvail = CrossOf(inner);

        // Auto items are measured here against the full inner main length to get their base. Each
        // child is measured again below with its distributed length, so the second result is what
        // DesiredSize holds for arrange.
        float[] main = Distribute(shown, Main(inner), c =>
            Main(c.Measure(Make(Main(inner), CrossFor(c, crossAvail)))));

        float mainSum = 0, crossMax = 0;
        for (int i = 0; i < shown.Count; i++)
        {
            var c = shown[i];
            var it = items[c];
            var sz = c.Measure(Make(main[i], CrossFor(c, crossAvail)));
            // Fill items add only their Fixed part to the reported main size, so growable space
            // never inflates the size this box asks for.
            mainSum += it.Size.Auto ? Main(sz) : it.Size.Fixed;
            crossMax = Math.Max(crossMax, it.Cross > 0 ? it.Cross : CrossOf(sz));
        }
        mainSum += gap * Math.Max(0, shown.Count - 1);

        var total = Make(mainSum, crossMax);
        return new SizeF(total.Width + padding.Horizontal, total.Height + padding.Vertical);
    }

    private float CrossFor(SkElement c, float crossAvail)
    {
        var it = items[c];
        return it.Cross > 0 ? Math.Min(it.Cross, crossAvail) : crossAvail;
    }

    protected override void ArrangeOverride(SizeF size)
    {
        var shown = Shown;
        // With no shown children nothing is arranged. This also avoids a negative gap count below.
        if (shown.Count == 0) return;
        var inner = padding.Deflate(new RectangleF(PointF.Empty, size));
        float mainLen = horizontal ? inner.Width : inner.Height;
        float crossLen = horizontal ? inner.Height : inner.Width;

        float[] main = Distribute(shown, mainLen, c => Main(c.DesiredSize));
        float totalMain = main.Sum() + gap * (shown.Count - 1);
        bool anyGrow = shown.Any(c => items[c].Size.Grow > 0);

        float pos = horizontal ? inner.X : inner.Y;
        // AlignEnd and AlignCenter only move items when nothing grows and there is space left
        // over, because growing items already use all the free space. AlignEnd wins when both are
        // set.
        if (!anyGrow && totalMain < mainLen)
        {
            if (AlignEnd) pos += mainLen - totalMain;
            else if (AlignCenter) pos += (mainLen - totalMain) / 2;
        }

        for (int i = 0; i < shown.Count; i++)
        {
            var c = shown[i];
            var it = items[c];
            float cross = it.Cross > 0 ? Math.Min(it.Cross, crossLen)
                : it.Cross == CrossContent ? Math.Min(CrossOf(c.DesiredSize), crossLen)
                : crossLen;
            // Items narrower than the cross length are centred on the cross axis.
            float crossPos = (horizontal ? inner.Y : inner.X) + (crossLen - cross) / 2;
            c.Arrange(horizontal
                ? new RectangleF(pos, crossPos, main[i], cross)
                : new RectangleF(crossPos, pos, cross, main[i]));
            pos += main[i] + gap;
        }
    }

    private sealed class Item
    {
        public FlexSize Size;
        public float Cross;
    }
}
