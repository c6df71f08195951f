using System.Drawing;
using quadaTro.Controls;

namespace quadaTro.Forms.Pages.Flight;

/// <summary>The phase heading over a phase's checklist sections; the current phase reads in the accent colour.</summary>
internal sealed class ChecklistPhaseRow : SkElement
{
    private bool current;

    public ChecklistPhaseRow(int phase)
    {
        Phase = phase;
        HitTestVisible = false;
    }

    public int Phase { get; }

    public bool Current
    {
        get => current;
        set
        {
            if (current == value) return;
            current = value;
            InvalidateVisual();
        }
    }

    protected override SizeF MeasureOverride(SizeF available) => new(available.Width, 20f);

    protected override void Draw(SkCanvas c)
        => c.DrawText(ChecklistView.PhaseName(Phase).ToUpperInvariant(), SkFonts.Ui(9f, bold: true), current ? Theme.Accent : Theme.TextDim,
            new RectangleF(4f, 0f, Bounds.Width - 8f, Bounds.Height), ContentAlignment.BottomLeft);
}
