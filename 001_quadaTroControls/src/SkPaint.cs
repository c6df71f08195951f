using System;
using System.Drawing;

namespace quadaTro.Controls;

/// <summary>
/// The skin's painted parts: lit glass wells, etched slots, raised caps and plates, lamps and tone
/// fills. A raised part casts a 2-unit shadow below its rectangle; callers leave room for it.
/// </summary>
public static class SkPaint
{
    private static SkTheme Theme => SkTheme.Current;

    /// <summary>A recessed well of lit glass: dark rim above, lit edge below.</summary>
    public static void Screen(SkCanvas c, RectangleF r, float radius = 6f)
    {
        c.FillRoundRect(r, radius, Theme.Highlight);
        var glass = new RectangleF(r.X, r.Y, r.Width, r.Height - 1);
        c.FillRoundRect(glass, radius, Theme.Lowlight);
        var inner = new RectangleF(r.X + 1, r.Y + 1.5f, r.Width - 2, r.Height - 3);
        c.FillRoundRect(inner, radius - 1, SkBrush.Vertical(inner, Mix(Theme.Screen, Color.Black, 0.08f), Theme.Screen));
    }

    /// <summary>An etched groove, darker than a well: the track of sliders, toggles and strips.</summary>
    public static void Slot(SkCanvas c, RectangleF r, float radius)
    {
        c.FillRoundRect(r, radius, Theme.Highlight);
        var groove = new RectangleF(r.X, r.Y, r.Width, r.Height - 1);
        c.FillRoundRect(groove, radius, SkBrush.Vertical(groove, Mix(Theme.LampOff, Color.Black, 0.35f), Theme.LampOff));
        c.StrokeRoundRect(RectangleF.Inflate(groove, -0.5f, -0.5f), radius, Theme.Lowlight, 1f);
    }

    /// <summary>A round raised knob.</summary>
    public static void Knob(SkCanvas c, RectangleF r)
    {
        c.FillEllipse(new RectangleF(r.X, r.Y + 1.5f, r.Width, r.Height), Theme.Lowlight);
        c.FillEllipse(r, SkBrush.Vertical(r, Mix(Theme.PanelTop, Color.White, 0.15f), Theme.PanelBottom));
        c.FillEllipse(RectangleF.Inflate(r, -r.Width * 0.3f, -r.Height * 0.3f), SkBrush.Vertical(r, Theme.PanelBottom, Theme.PanelTop));
    }

    /// <summary>A glowing lamp centred on <paramref name="center"/>.</summary>
    public static void Lamp(SkCanvas c, PointF center, float radius, Color color)
    {
        c.FillEllipse(Circle(center, radius * 2), Color.FromArgb(color.A / 5, color));
        c.FillEllipse(Circle(center, radius + 0.5f), Theme.Lowlight);
        c.FillEllipse(Circle(center, radius), color);
        c.FillEllipse(Circle(new PointF(center.X - radius * 0.3f, center.Y - radius * 0.35f), radius * 0.35f), Color.FromArgb(150, Color.White));
    }

    /// <summary>A tone's fill; raised adds the cast shadow, lit brightens it (hover, current).</summary>
    public static void ToneFill(SkCanvas c, RectangleF r, float radius, Tone tone, bool raised = true, bool lit = false)
    {
        var t = SkTheme.Of(tone);
        if (raised) c.FillRoundRect(new RectangleF(r.X, r.Y + 2, r.Width, r.Height), radius, Theme.Lowlight);
        var top = lit ? Mix(t.Top, Color.White, 0.15f) : t.Top;
        var bottom = lit ? Mix(t.Bottom, Color.White, 0.15f) : t.Bottom;
        c.FillRoundRect(r, radius, SkBrush.Vertical(r, top, bottom));
        c.DrawLine(r.X + radius, r.Y + 0.5f, r.Right - radius, r.Y + 0.5f, Color.FromArgb(90, Color.White));
    }

    /// <summary>A raised panel plate, as behind a card.</summary>
    public static void Plate(SkCanvas c, RectangleF r, float radius)
    {
        c.FillRoundRect(new RectangleF(r.X, r.Y + 2, r.Width, r.Height), radius, Theme.Lowlight);
        c.FillRoundRect(r, radius, SkBrush.Vertical(r, Theme.PanelTop, Theme.PanelBottom));
        c.DrawLine(r.X + radius, r.Y + 0.5f, r.Right - radius, r.Y + 0.5f, Theme.Highlight);
    }

    public static void Flat(SkCanvas c, RectangleF r, float radius, Color color) => c.FillRoundRect(r, radius, color);

    /// <summary>Text cut into the panel: a lit copy one unit below, the text above it.</summary>
    public static void Engraved(SkCanvas c, string text, SkFont font, Color color, RectangleF r, SkTextStyle style)
    {
        c.DrawText(text, font, Theme.Highlight, new RectangleF(r.X, r.Y + 1, r.Width, r.Height), style);
        c.DrawText(text, font, color, r, style);
    }

    /// <summary>A key pushed in: deeper at the top, shadowed inside.</summary>
    public static void Pressed(SkCanvas c, RectangleF r, float radius = 5f)
    {
        c.FillRoundRect(r, radius, SkBrush.Vertical(r, Mix(Theme.PanelBottom, Color.Black, 0.2f), Theme.PanelBottom));
        c.StrokeRoundRect(RectangleF.Inflate(r, -0.5f, -0.5f), radius, Theme.Lowlight, 1f);
    }

    /// <summary>A raised key cap.</summary>
    public static void Cap(SkCanvas c, RectangleF r, float radius = 5f)
    {
        c.FillRoundRect(new RectangleF(r.X, r.Y + 2, r.Width, r.Height), radius, Theme.Lowlight);
        c.FillRoundRect(r, radius, SkBrush.Vertical(r, Theme.PanelTop, Theme.PanelBottom));
        c.DrawLine(r.X + radius, r.Y + 0.5f, r.Right - radius, r.Y + 0.5f, Theme.Highlight);
    }

    /// <summary>A busy spinner: eight dots, the lead one turning ten steps a second.</summary>
    public static void Spinner(SkCanvas c, PointF center, float radius, Color color)
    {
        int lead = Environment.TickCount / 100 & 7;
        float dot = Math.Max(1f, radius * 0.28f);
        for (int i = 0; i < 8; i++)
        {
            double a = i * Math.PI / 4;
            int age = (lead - i + 8) & 7;
            var p = new PointF(center.X + (float)Math.Sin(a) * (radius - dot), center.Y - (float)Math.Cos(a) * (radius - dot));
            c.FillEllipse(Circle(p, dot), Color.FromArgb(255 - age * 28, color));
        }
    }

    private static RectangleF Circle(PointF center, float radius)
        => new(center.X - radius, center.Y - radius, radius * 2, radius * 2);

    /// <summary>Blends <paramref name="amount"/> of <paramref name="with"/> into <paramref name="color"/>.</summary>
    private static Color Mix(Color color, Color with, float amount) => Color.FromArgb(color.A,
        (int)(color.R + (with.R - color.R) * amount), (int)(color.G + (with.G - color.G) * amount), (int)(color.B + (with.B - color.B) * amount));
}
