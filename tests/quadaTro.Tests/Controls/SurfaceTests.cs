using System;
using System.Drawing;
using System.Windows.Forms;
using quadaTro.Controls;
using Xunit;
using static quadaTro.Tests.Elements;

namespace quadaTro.Tests.Controls;

public class SurfaceTests
{
    /// <summary>
    /// Frame pixels are 4 bytes each, row after row, in B, G, R order; the fourth byte is not read.
    /// For example, x = 3, y = 2 in a 240-wide frame starts at (2 * 240 + 3) * 4 = 1932.
    /// </summary>
    private static Color Pixel(SkOffscreenFrame f, int x, int y)
    {
        int i = (y * f.Width + x) * 4;
        // The three-argument FromArgb gives an opaque colour, so comparisons ignore the frame's
        // fourth byte.
        return Color.FromArgb(f.Pixels[i + 2], f.Pixels[i + 1], f.Pixels[i]);
    }

    /// <summary>Pixels in the element's box bright enough to be the dark skin's text colour.</summary>
    private static int TextInk(SkOffscreenFrame f, SkElement e)
    {
        var o = e.SurfaceOffset;
        int n = 0;
        // The box is read in surface coordinates, truncated to whole pixels. It must lie inside
        // the frame, or Pixel indexes past the buffer.
        for (int y = (int)o.Y; y < (int)(o.Y + e.Bounds.Height); y++)
            for (int x = (int)o.X; x < (int)(o.X + e.Bounds.Width); x++)
                if (Pixel(f, x, y).GetBrightness() > 0.7f) n++;
        return n;
    }

    [Fact]
    public void Offscreen_frame_shows_the_label_text_and_the_key_fill()
    {
        // The dark theme is applied before the elements are made. The 0.7 brightness test and the
        // AppBack check below both assume the dark skin.
        ThemeManager.Apply(dark: true);
        var label = new SkLabel { Text = UiText.Raw("WWWW"), FontPx = 20, Bold = true };
        // With no text, this label must leave no bright pixel in its box.
        var empty = new SkLabel { FontPx = 20 };
        var key = new SkKey { Text = UiText.Raw("Go"), Tone = Tone.Success, MinWidth = 120 };
        using var surface = Show(Ui.Column(label, empty, key), new Size(240, 120));

        // At scale 1 frame pixels match layout units, so SurfaceOffset and Bounds can index the
        // frame directly.
        var frame = surface.RenderOffscreen(1f);

        Assert.Equal(240, frame.Width);
        Assert.True(TextInk(frame, label) > 40, "the label's text is drawn");
        Assert.Equal(0, TextInk(frame, empty));
        // The bottom-right corner lies outside every child of the column, so it shows the bare
        // background.
        Assert.Equal(SkTheme.Dark.AppBack, Pixel(frame, 235, 115));
        // Left of the caption the key shows its green tone fill.
        var fill = Pixel(frame, (int)key.SurfaceOffset.X + 6, (int)(key.SurfaceOffset.Y + key.Bounds.Height / 2));
        // The thresholds ask only that green clearly dominates, not for an exact theme colour.
        Assert.True(fill.G > fill.R + 60 && fill.G > fill.B + 40, $"green key fill, got {fill}");
    }

    [Fact]
    public void Pointer_press_and_release_reach_the_element_under_them()
    {
        var key = new SkKey { Text = UiText.Raw("Go"), MinWidth = 80 };
        var label = new SkLabel { Text = UiText.Raw("elsewhere") };
        using var surface = Show(Ui.Column(key, label), new Size(240, 120));
        int clicks = 0, labelDowns = 0;
        key.Click += (_, _) => clicks++;
        label.PointerDown += (_, _) => labelDowns++;
        var onKey = new PointF(key.SurfaceOffset.X + 20, key.SurfaceOffset.Y + 10);
        var onLabel = new PointF(label.SurfaceOffset.X + 5, label.SurfaceOffset.Y + 5);

        // A click needs both the press and the release on the key.
        surface.RemotePointer(SkRemotePointer.Down, onKey);
        surface.RemotePointer(SkRemotePointer.Up, onKey);
        Assert.Equal(1, clicks);

        // Released off the key: no click, and the press did not reach the label.
        surface.RemotePointer(SkRemotePointer.Down, onKey);
        surface.RemotePointer(SkRemotePointer.Up, onLabel);
        Assert.Equal(1, clicks);
        Assert.Equal(0, labelDowns);

        // A press that starts on the label reaches it, and does not count as a key click.
        surface.RemotePointer(SkRemotePointer.Down, onLabel);
        surface.RemotePointer(SkRemotePointer.Up, onLabel);
        Assert.Equal(1, labelDowns);
        Assert.Equal(1, clicks);

        // A busy key takes no clicks.
        key.Busy = true;
        surface.RemotePointer(SkRemotePointer.Down, onKey);
        surface.RemotePointer(SkRemotePointer.Up, onKey);
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void Number_box_keeps_its_range_and_steps_on_the_wheel()
    {
        // With one decimal, 0.66 shows as 0.7, and 5 is held to the maximum of 1. Setting Value
        // from code raises no ValueChanged.
        var box = new SkNumberBox { Minimum = 0, Maximum = 1, Increment = 0.25m, Decimals = 1 };
        var changes = new System.Collections.Generic.List<decimal>();
        box.ValueChanged += (_, v) => changes.Add(v);
        using var surface = Show(Ui.Column(box), new Size(240, 120));

        box.Value = 0.66m;
        Assert.Equal(0.7m, box.Value);
        box.Value = 5;
        Assert.Equal(1m, box.Value);
        Assert.Empty(changes);

        // Each wheel notch of -120 steps down by Increment from the shown value, then rounds: 1 −
        // 0.25 = 0.75 → 0.8, then 0.8 − 0.25 = 0.55 → 0.6.
        var inside = new PointF(box.SurfaceOffset.X + 20, box.SurfaceOffset.Y + 10);
        surface.RemoteWheel(inside, -120);
        surface.RemoteWheel(inside, -120);
        Assert.Equal(new[] { 0.8m, 0.6m }, changes);
    }

    [Fact]
    public void A_column_gives_stretched_children_the_height_left_over()
    {
        var top = new SkLabel { Text = UiText.Raw("top") };
        var view = new SkTextView();
        var bottom = new SkKey { Text = UiText.Raw("ok") };
        var column = Ui.Column(top, view.Stretch(), bottom);

        // Measure must come before Arrange so DesiredSize is known when the leftover height is
        // shared out.
        column.Measure(new SizeF(200, 300));
        column.Arrange(new RectangleF(0, 0, 200, 300));

        Assert.Equal(top.DesiredSize.Height, top.Bounds.Height);
        // Three children have two gaps between them. The stretched view takes 300 minus both gaps
        // and the other two children's heights, checked to 3 decimal places.
        Assert.Equal(300 - 2 * column.Gap - top.DesiredSize.Height - bottom.DesiredSize.Height, view.Bounds.Height, 3);
        // The last child ends flush with the column's bottom edge.
        Assert.Equal(300 - bottom.DesiredSize.Height, bottom.Bounds.Y, 3);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void A_panel_note_or_meter_caption_too_long_for_the_row_is_cut_short_of_the_text_beside_it(bool panel)
    {
        // The panel's title and the meter's value are drawn as if alone; the other text yields.
        SkElement Make(bool both) => panel
            ? new SkPanel { Title = UiText.Raw("Weekly challenge"), TitleRight = UiText.Raw(both ? "Week of 2026-12-14" : "") }
            : new SkMeter { Caption = UiText.Raw(both ? "Promotion" : ""), Text = UiText.Raw("0.0 / 50 h") };
        // The frame is still read after the surface is disposed.
        SkOffscreenFrame Render(bool both)
        {
            // The sizes are narrow enough that the two texts cannot both fit in full.
            using var surface = Show(Make(both), new Size(panel ? 160 : 90, 40));
            return surface.RenderOffscreen(1f);
        }
        var alone = Render(false);
        var together = Render(true);

        // This finds the column span of the text drawn when it is alone. If nothing is drawn, from
        // stays at Width and to at -1, and the next assertion fails.
        int from = alone.Width, to = -1;
        for (int x = 0; x < alone.Width; x++)
            for (int y = 0; y < alone.Height; y++)
                if (Pixel(alone, x, y).GetBrightness() > 0.5f) { from = Math.Min(from, x); to = Math.Max(to, x); }
        Assert.True(to > from, "the kept text is drawn");
        // Every pixel in that span must be identical in both renderings, so the yielding text
        // never enters it.
        for (int x = from; x <= to; x++)
            for (int y = 0; y < alone.Height; y++)
                Assert.Equal(Pixel(alone, x, y), Pixel(together, x, y));
    }
}
