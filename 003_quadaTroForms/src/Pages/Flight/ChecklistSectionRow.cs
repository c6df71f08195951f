using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.State;

namespace quadaTro.Forms.Pages.Flight;

/// <summary>A checklist section in the section list: its title, a skipped mark and how many items are done.</summary>
internal sealed class ChecklistSectionRow : SkElement
{
    private ChecklistSectionState data;
    private bool selected;

    public ChecklistSectionRow(ChecklistSectionState data)
    {
        this.data = data;
        Cursor = Cursors.Hand;
    }

    public string Id => data.Id;

    public ChecklistSectionState Data
    {
        get => data;
        set { data = value; InvalidateVisual(); }
    }

    public bool Selected
    {
        get => selected;
        set
        {
            if (selected == value) return;
            selected = value;
            InvalidateVisual();
        }
    }

    protected override SizeF MeasureOverride(SizeF available) => new(available.Width, 26f);

    protected override void Draw(SkCanvas c)
    {
        var r = new RectangleF(0f, 0f, Bounds.Width, Bounds.Height);
        if (selected) SkPaint.Flat(c, r, 6f, Color.FromArgb(40, Theme.Accent));
        else if (IsHovered) SkPaint.Flat(c, r, 6f, Color.FromArgb(24, Theme.Text));
        var complete = data.Total > 0 && data.Done >= data.Total;
        var count = data.Done.ToString(CultureInfo.InvariantCulture) + "/" + data.Total.ToString(CultureInfo.InvariantCulture);
        var font = SkFonts.Ui(11f, bold: selected);
        var countWidth = (float)Math.Ceiling(MeasureText(count, font).Width) + 2f;
        var color = !data.Armed ? Theme.TextDim : complete ? SkTheme.ToneText(Tone.Success) : data.Skipped ? SkTheme.ToneText(Tone.Attention) : Theme.Text;
        c.DrawText(data.Title.Pick(Tr.Language), font, color, new RectangleF(8f, 0f, r.Width - countWidth - 20f, r.Height), ContentAlignment.MiddleLeft);
        c.DrawText(count, font, color, new RectangleF(r.Width - countWidth - 8f, 0f, countWidth, r.Height), ContentAlignment.MiddleRight);
    }

    protected override void OnPointerEnter() { base.OnPointerEnter(); InvalidateVisual(); }
    protected override void OnPointerLeave() { base.OnPointerLeave(); InvalidateVisual(); }
}
