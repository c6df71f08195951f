using System;
using System.Drawing;
using System.Globalization;

namespace quadaTro.Controls;

/// <summary>
/// A number field: typed into its native box, or stepped by <see cref="Increment"/> with the arrow
/// keys, the up/down buttons at its end or the wheel. Values are kept within the range and rounded
/// to <see cref="Decimals"/>; <see cref="ValueChanged"/> reports the user's changes only.
/// </summary>
public sealed class SkNumberBox : SkInputBase
{
    private const float ArrowWidth = 16f;
    private decimal minimum, maximum = 100, increment = 1, value;
    private int decimals;
    private UiText unit;

    public SkNumberBox()
    {
        Box.TextAlign = HorizontalAlignment.Right;
        Box.Text = Format(value);
        Box.LostFocus += (s, e) => Commit();
        Box.KeyDown += (s, e) =>
        {
            if (e.KeyCode == Keys.Return) Commit();
            else if (e.KeyCode == Keys.Up) Step(1);
            else if (e.KeyCode == Keys.Down) Step(-1);
            else return;
            // Only Return and the arrows are marked handled; other keys reach the native box
            // unchanged.
            e.Handled = e.SuppressKeyPress = true;
        };
    }

    public event EventHandler<decimal>? ValueChanged;

    /// <summary>
    /// Setting Minimum, Maximum or Decimals runs the current value back through Value, so it is
    /// clamped and reformatted without raising ValueChanged.
    /// </summary>
    public decimal Minimum { get => minimum; set { minimum = value; Value = this.value; } }
    public decimal Maximum { get => maximum; set { maximum = value; Value = this.value; } }
    public decimal Increment { get => increment; set => increment = value; }
    public int Decimals { get => decimals; set { decimals = Math.Max(0, value); Value = this.value; } }
    public UiText Unit { get => unit; set { unit = value; InvalidateMeasure(); } }

    /// <summary>Set from code: clamped and rounded, without <see cref="ValueChanged"/>.</summary>
    public decimal Value
    {
        get => value;
        set
        {
            this.value = Clamp(value);
            Box.Text = Format(this.value);
            InvalidateVisual();
        }
    }

    /// <summary>
    /// Clamped first, then rounded: in 0..100 with 1 decimal, 123.456 becomes 100 and 3.456 becomes
    /// 3.5. Decimal midpoints round to even, so 2.25 becomes 2.2.
    /// </summary>
    private decimal Clamp(decimal v) => Math.Round(Math.Max(minimum, Math.Min(maximum, v)), decimals);

    private string Format(decimal v) => v.ToString("F" + decimals, CultureInfo.CurrentCulture);

    private void SetByUser(decimal v)
    {
        v = Clamp(v);
        Box.Text = Format(v);
        // The text is reformatted even when the value is unchanged, so typing "5.0" shows "5" with
        // 0 decimals. The event fires only on a real change.
        if (v == value) return;
        value = v;
        InvalidateVisual();
        ValueChanged?.Invoke(this, v);
    }

    /// <summary>Takes the typed text; text that is not a number puts the last value back.</summary>
    private void Commit()
    {
        if (decimal.TryParse(Box.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var typed)) SetByUser(typed);
        else Box.Text = Format(value);
    }

    private void Step(int direction)
    {
        if (!IsEnabled || Box.ReadOnly) return;
        // Pending typed text is taken silently as the starting value, so a step counts from what
        // is shown. Only the stepped result can raise ValueChanged, and stepping past a limit
        // clamps back, so it raises nothing.
        if (decimal.TryParse(Box.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var typed)) value = Clamp(typed);
        SetByUser(value + direction * increment);
    }

    private float UnitWidth => unit.IsEmpty ? 0 : MeasureText(unit.Resolve(), SkFonts.Ui(9f, true)).Width + 4;

    protected override float TrailingWidth => ArrowWidth + UnitWidth;

    /// <summary>
    /// The arrow column is 16 wide, 4 in from the right edge and 3 in from the top and bottom.
    /// </summary>
    private RectangleF Arrows => new(Bounds.Width - ArrowWidth - 4, 3, ArrowWidth, Math.Max(0, Bounds.Height - 6));

    protected override void Draw(SkCanvas c)
    {
        base.Draw(c);
        var arrows = Arrows;
        if (!unit.IsEmpty)
            c.DrawText(unit.Resolve(), SkFonts.Ui(9f, true), Theme.TextDim, new RectangleF(arrows.X - UnitWidth, 0, UnitWidth, Bounds.Height), ContentAlignment.MiddleLeft);
        var up = new RectangleF(arrows.X, arrows.Y, arrows.Width, arrows.Height / 2 - 1);
        var down = new RectangleF(arrows.X, arrows.Y + arrows.Height / 2 + 1, arrows.Width, arrows.Height / 2 - 1);
        var font = SkFonts.Ui(7f, true);
        foreach (var (r, glyph) in new[] { (up, "▲"), (down, "▼") })
        {
            SkPaint.Cap(c, new RectangleF(r.X, r.Y, r.Width, r.Height - 2), 3);
            c.DrawText(glyph, font, IsEnabled ? Theme.Text : Theme.TextDim, new RectangleF(r.X, r.Y, r.Width, r.Height - 2), ContentAlignment.MiddleCenter);
        }
    }

    protected override void OnPointerDown(SkPointerEventArgs e)
    {
        var arrows = Arrows;
        if (arrows.Contains(e.Position))
        {
            // The upper half steps up and the lower half steps down.
            Step(e.Y < arrows.Y + arrows.Height / 2 ? 1 : -1);
            e.Handled = true;
            return;
        }
        base.OnPointerDown(e);
    }

    protected override void OnPointerWheel(SkPointerEventArgs e)
    {
        // The base gets the wheel first; if it handles it, nothing is stepped. Each event steps
        // one increment, whatever the size of the delta.
        base.OnPointerWheel(e);
        if (e.Handled || e.Delta == 0) return;
        Step(Math.Sign(e.Delta));
        e.Handled = true;
    }
}
