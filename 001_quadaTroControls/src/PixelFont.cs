using System;
using System.Collections.Generic;
using System.Drawing;

namespace quadaTro.Controls;

/// <summary>A 5×7 dot-matrix font for digits, capitals and a little punctuation (split-flap boards, clocks).</summary>
public static class PixelFont
{
    private const int Columns = 5, Rows = 7;

    /// <summary>Each glyph as its character and seven rows of five bits (hex), the leftmost dot in the high bit.</summary>
    private static readonly Dictionary<char, byte[]> glyphs = Load(
        "00E11131519110E 1040C040404040E 20E11010204081F 31F02040201110E 402060A121F0202 51F101E0101110E " +
        "60608101E11110E 71F010204080808 80E11110E11110E 90E11110F01020C A0E1111111F1111 B1E11111E11111E " +
        "C0E11101010110E D1C12111111121C E1F10101E10101F F1F10101E101010 G0E11101711110F H1111111F111111 " +
        "I0E04040404040E J0702020202120C K11121418141211 L1010101010101F M111B1515111111 N11111915131111 " +
        "O0E11111111110E P1E11111E101010 Q0E11111115120D R1E11111E141211 S0F10100E01011E T1F040404040404 " +
        "U1111111111110E V11111111110A04 W1111111515150A X11110A040A1111 Y1111110A040404 Z1F01020408101F " +
        "-0000001F000000 :000C0C000C0C00 .00000000000C0C /00010204081000 +0004041F040400");

    private static Dictionary<char, byte[]> Load(string table)
    {
        var map = new Dictionary<char, byte[]> { [' '] = new byte[Rows] };
        foreach (var entry in table.Split(' '))
        {
            var rows = new byte[Rows];
            for (int i = 0; i < Rows; i++) rows[i] = Convert.ToByte(entry.Substring(1 + i * 2, 2), 16);
            map[entry[0]] = rows;
        }
        return map;
    }

    /// <summary>The dot pitch for a given size of one dot step (at least one unit).</summary>
    public static float Dot(float pitch) => Math.Max(1f, pitch);

    /// <summary>Draws one character centred in <paramref name="cell"/> on a grid of <paramref name="dot"/>; false if the font lacks it.</summary>
    public static bool Draw(SkCanvas c, char ch, Color color, RectangleF cell, float dot)
    {
        if (!glyphs.TryGetValue(char.ToUpperInvariant(ch), out var rows)) return false;
        float x0 = cell.X + (cell.Width - Columns * dot) / 2, y0 = cell.Y + (cell.Height - Rows * dot) / 2;
        DrawGlyph(c, rows, color, x0, y0, dot, dot * 0.8f);
        return true;
    }

    /// <summary>Draws text from (x, y) with square dots of <paramref name="scale"/> units; characters the font lacks are left blank.</summary>
    public static void DrawString(SkCanvas c, string text, Color color, float x, float y, int scale)
    {
        foreach (var ch in text ?? "")
        {
            if (glyphs.TryGetValue(char.ToUpperInvariant(ch), out var rows)) DrawGlyph(c, rows, color, x, y, scale, scale);
            x += (Columns + 1) * scale;
        }
    }

    /// <summary>The width <see cref="DrawString"/> takes: six dots a character, less the last gap.</summary>
    public static int Width(string text, int scale)
        => string.IsNullOrEmpty(text) ? 0 : text.Length * (Columns + 1) * scale - scale;

    private static void DrawGlyph(SkCanvas c, byte[] rows, Color color, float x0, float y0, float pitch, float size)
    {
        for (int row = 0; row < Rows; row++)
            for (int col = 0; col < Columns; col++)
                if ((rows[row] >> (Columns - 1 - col) & 1) != 0)
                    c.FillRect(new RectangleF(x0 + col * pitch, y0 + row * pitch, size, size), color);
    }
}
