using System;
using System.Drawing;
using quadaTro.Controls;
using Xunit;

namespace quadaTro.Tests.Controls;

public class LayoutTests
{
    private sealed class Box : SkElement
    {
        /// <summary>
        /// A fixed desired size of 50 by 20, so margins and fixed sizes are the only other inputs.
        /// </summary>
        protected override SizeF MeasureOverride(SizeF available) => new(50, 20);
    }

    [Fact]
    public void Margin_is_added_to_the_measure_and_taken_off_the_slot_and_a_fixed_size_wins()
    {
        var box = new Box { Margin = new SkThickness(4), Width = 30 };

        // The fixed width 30 beats the desired 50, and the margin of 4 a side adds 8 to each axis:
        // 38 by 28.
        Assert.Equal(new SizeF(38, 28), box.Measure(new SizeF(200, 200)));
        box.Arrange(new RectangleF(10, 10, 100, 100));
        // The slot starts at 10 and the margin moves it to 14. The width stays at the fixed 30,
        // and the height stretches to 100 - 8 = 92.
        Assert.Equal(new RectangleF(14, 14, 30, 92), box.Bounds);

        box.Visible = false;
        // A hidden element takes no space.
        Assert.Equal(SizeF.Empty, box.Measure(new SizeF(200, 200)));
    }

    [Theory]
    [InlineData("Short", 400)]
    [InlineData("A caption far too long for its tab", 60)]
    [InlineData("W", 2)]
    public void Fit_keeps_text_that_fits_and_cuts_the_rest_with_an_ellipsis(string text, float width)
    {
        var font = SkFonts.Ui(11, true);

        var (shown, used) = SkText.Fit(text, font, width);

        if (SkText.Fits(text, font, width))
        {
            Assert.Equal(text, shown);
            return;
        }
        Assert.EndsWith("…", shown);
        Assert.StartsWith(shown.TrimEnd('…'), text);
        // Only an ellipsis too wide on its own may overflow.
        Assert.True(shown == "…" || SkText.Fits(shown, used, width), $"'{shown}' fits {width}");
    }

    [Fact]
    public void Measure_wraps_at_the_given_width()
    {
        var font = SkFonts.Ui(11);
        const string text = "several words that cannot share one short line";

        var line = SkText.Measure(text, font);
        var wrapped = SkText.Measure(text, font, 80);

        Assert.True(wrapped.Width <= 80);
        // At width 80 the text needs at least three lines.
        Assert.True(wrapped.Height >= 3 * SkText.Measure("Ag", font).Height);
        // An infinite width gives the same size as no wrap width.
        Assert.Equal(line, SkText.Measure(text, font, float.PositiveInfinity));
    }

    [Fact]
    public void Gdi_canvas_draws_at_its_scale_inside_clip_and_translation()
    {
        using var bitmap = new Bitmap(100, 100);
        using var g = Graphics.FromImage(bitmap);
        g.Clear(Color.Black);
        // At scale 2 the translation of 5 lands at device 10, and the 10-wide clip covers device
        // 10 to 30. So pixels 11 and 28 are red while 8 and 31 stay black. The later fill at 40
        // lands on device 80 to 90, where 85 is lime.
        var c = new GdiCanvas(g, 2f, true);

        c.PushTranslate(5, 5);
        c.PushClip(new RectangleF(0, 0, 10, 10));
        c.FillRect(new RectangleF(0, 0, 40, 40), Color.Red);
        c.PopClip();
        c.PopClip();
        c.PopTransform();
        c.FillRect(new RectangleF(40, 40, 5, 5), Color.Lime);

        Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(11, 11).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(28, 28).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(31, 31).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(8, 8).ToArgb());
        Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(85, 85).ToArgb());
    }

    [Theory]
    [InlineData(ContentAlignment.MiddleLeft, 0, 60)]
    [InlineData(ContentAlignment.MiddleCenter, 70, 130)]
    [InlineData(ContentAlignment.MiddleRight, 140, 200)]
    public void Text_lands_on_its_aligned_side(ContentAlignment align, int from, int to)
    {
        using var bitmap = new Bitmap(200, 40);
        using var g = Graphics.FromImage(bitmap);
        g.Clear(Color.Black);

        new GdiCanvas(g, 1f, true).DrawText("Hi", SkFonts.Ui(16, true), Color.White, new RectangleF(0, 0, 200, 40), align);

        // The leftmost and rightmost bright columns of "Hi" must both fall in the band for that
        // alignment.
        int min = int.MaxValue, max = -1;
        for (int x = 0; x < 200; x++)
            for (int y = 0; y < 40; y++)
                if (bitmap.GetPixel(x, y).GetBrightness() > 0.5f) { min = Math.Min(min, x); max = Math.Max(max, x); }
        Assert.InRange(min, from, to);
        Assert.InRange(max, from, to);
    }

    [Fact]
    public void Right_aligned_text_cut_with_an_ellipsis_keeps_its_start()
    {
        const string text = "Ready at LSZH: 120 stands, 16 road nodes, 0 aircraft";
        var font = SkFonts.Ui(12, true);
        var box = new RectangleF(20, 0, 150, 30);
        Bitmap Draw(string s, bool ellipsis)
        {
            var bitmap = new Bitmap(200, 30);
            using var g = Graphics.FromImage(bitmap);
            g.Clear(Color.Black);
            new GdiCanvas(g, 1f, true).DrawText(s, font, Color.White, box, new SkTextStyle(ContentAlignment.MiddleRight, false, ellipsis));
            return bitmap;
        }

        // Cutting right-aligned text must draw the same pixels as its start, fitted first and
        // drawn uncut. That shows the ellipsis replaces the end, not the beginning.
        using var cut = Draw(text, true);
        using var start = Draw(SkText.Fit(text, font, box.Width).text, false);

        for (int x = 0; x < 200; x++)
            for (int y = 0; y < 30; y++)
                Assert.Equal(start.GetPixel(x, y).ToArgb(), cut.GetPixel(x, y).ToArgb());
    }

    [Fact]
    public void A_decoded_frame_is_drawn_into_its_box_at_the_canvas_scale()
    {
        byte[] png;
        using (var source = new Bitmap(4, 2))
        using (var ms = new System.IO.MemoryStream())
        {
            // Left half red, right half blue, so the sides can be told apart once scaled.
            for (int x = 0; x < 4; x++)
                for (int y = 0; y < 2; y++)
                    source.SetPixel(x, y, x < 2 ? Color.Red : Color.Blue);
            source.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            png = ms.ToArray();
        }
        var frame = new SkFrameBuffer();
        // Bytes that are not an image fail to decode.
        Assert.False(frame.Decode(new byte[] { 1, 2, 3 }));
        Assert.True(frame.Decode(png));
        Assert.True(frame.TryGetPixel(3, 1, out var r, out _, out var b) && b == 255 && r == 0);

        using var bitmap = new Bitmap(120, 80);
        using var g = Graphics.FromImage(bitmap);
        g.Clear(Color.Black);
        // At scale 2 the box covers device x 20 to 100 and y 20 to 60. The red half is 20 to 60
        // (35,35 is red) and the blue half 60 to 100 (85,45 is blue); 15,15 and 110,70 lie
        // outside.
        new GdiCanvas(g, 2f, true).DrawFrame(frame, new RectangleF(10, 10, 40, 20), false);

        Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(35, 35).ToArgb());
        Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(85, 45).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(15, 15).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(110, 70).ToArgb());
    }
}
