/*
 * Wraps a warning alert and pins its height to the tallest of the candidate titles, measured one
 * after another. Show can swap the title or hide the alert without moving the rows below it.
 */
using System;
using System.Drawing;
using quadaTro.Controls;

namespace quadaTro.Forms.Pages.Settings.Sections;

/// <summary>
/// 预留位置的提示横幅：行高按所有候选文案里最高的那条钉住，
/// 换文案或显隐时不会把后面的整行坐标错开。
/// </summary>
internal sealed class ReservedAlert : SkElement
{
    private readonly string[] keys;
    private string? current;
    private readonly SkAlert alert = new() { Kind = Kind.Warning };

    public ReservedAlert(params string[] titleKeys)
    {
        // A null key array becomes empty, and then the measured height is 0.
        keys = titleKeys ?? [];
        AddChild(alert);
        alert.Visible = false;
    }

    public void Show(string? key)
    {
        current = key;
        // A null key hides the alert but leaves the last title in place; the reserved height does
        // not change.
        alert.Visible = key != null;
        if (key != null) alert.Title = key;
        InvalidateMeasure();
        InvalidateVisual();
    }

    protected override SizeF MeasureOverride(SizeF available)
    {
        var height = 0f;
        foreach (var key in keys)
        {
            // Each candidate is set as the title for a moment only to measure it.
            alert.Title = key;
            height = Math.Max(height, alert.Measure(available).Height);
        }
        // Puts back the shown title and measures again, so the child's last measure matches what
        // is drawn.
        if (current != null) alert.Title = current;
        alert.Measure(available);
        return new SizeF(available.Width, height);
    }

    protected override void ArrangeOverride(SizeF size) => alert.Arrange(new RectangleF(0, 0, size.Width, size.Height));
}
