using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace quadaTro.Controls;

/// <summary>Colour families for fills, lamps and badges; several names share one family.</summary>
public enum Tone
{
    Blue, Green, Gray,
    Accent, Attention, Bad, Base, Care, Danger, Family, Good, Info, Neutral, Ok, Primary, Rim, Success, Together, Tx, Warn, Warning,
}

/// <summary>What a button, badge, alert or cell means; <see cref="KindExtensions.ToTone"/> gives its colour.</summary>
public enum Kind
{
    Default, Primary, Error, Info, Success, Warn,
    Accent, Active, Bad, Base, Busy, Critical, Cyan, Danger, Good, Hero, Mint, Muted, Neutral, None, Normal, Note, Ok,
    Outline, Pending, Pink, Plan, Positive, Secondary, Warm, Warning,
}

public static class KindExtensions
{
    public static Tone ToTone(this Kind kind) => kind switch
    {
        Kind.Primary or Kind.Info or Kind.Accent or Kind.Active or Kind.Busy or Kind.Cyan or Kind.Hero or Kind.Note or Kind.Plan => Tone.Blue,
        Kind.Success or Kind.Good or Kind.Ok or Kind.Positive or Kind.Mint => Tone.Green,
        Kind.Warn or Kind.Warning or Kind.Warm or Kind.Pending => Tone.Warn,
        Kind.Error or Kind.Danger or Kind.Bad or Kind.Critical => Tone.Danger,
        Kind.Pink => Tone.Together,
        _ => Tone.Gray,
    };
}

/// <summary>A tone's fill, lighter at the top and deeper at the bottom.</summary>
public readonly record struct ToneColors(Color Top, Color Bottom);

/// <summary>The colours of the dark or light skin.</summary>
public sealed class SkTheme
{
    public static readonly SkTheme Dark = new()
    {
        IsDark = true,
        AppBack = Color.FromArgb(0x1B, 0x1F, 0x26), PanelTop = Color.FromArgb(0x3A, 0x41, 0x4C), PanelBottom = Color.FromArgb(0x2B, 0x31, 0x3A),
        Text = Color.FromArgb(0xE6, 0xEA, 0xF0), TextDim = Color.FromArgb(0x9A, 0xA4, 0xB2),
        Lowlight = Color.FromArgb(150, 0, 0, 0), Highlight = Color.FromArgb(40, 255, 255, 255),
        LampOff = Color.FromArgb(0x4A, 0x52, 0x5E), Accent = Color.FromArgb(0x4C, 0x9A, 0xFF), Screen = Color.FromArgb(0x12, 0x16, 0x1C),
    };

    public static readonly SkTheme Light = new()
    {
        AppBack = Color.FromArgb(0xE8, 0xEB, 0xEF), PanelTop = Color.FromArgb(0xFA, 0xFB, 0xFC), PanelBottom = Color.FromArgb(0xE1, 0xE5, 0xEA),
        Text = Color.FromArgb(0x1F, 0x29, 0x37), TextDim = Color.FromArgb(0x6B, 0x72, 0x80),
        Lowlight = Color.FromArgb(70, 15, 23, 42), Highlight = Color.FromArgb(210, 255, 255, 255),
        LampOff = Color.FromArgb(0xC5, 0xCB, 0xD3), Accent = Color.FromArgb(0x25, 0x63, 0xEB), Screen = Color.FromArgb(0xF7, 0xF9, 0xFB),
    };

    private static readonly Dictionary<Tone, ToneColors> tones = new()
    {
        [Tone.Blue] = new(Color.FromArgb(0x4F, 0x95, 0xF0), Color.FromArgb(0x2A, 0x67, 0xC9)),
        [Tone.Green] = new(Color.FromArgb(0x3C, 0xC8, 0x6A), Color.FromArgb(0x1F, 0x96, 0x48)),
        [Tone.Gray] = new(Color.FromArgb(0x8E, 0x99, 0xA8), Color.FromArgb(0x64, 0x6F, 0x7E)),
        [Tone.Warn] = new(Color.FromArgb(0xF5, 0xB5, 0x3D), Color.FromArgb(0xD2, 0x8A, 0x12)),
        [Tone.Danger] = new(Color.FromArgb(0xEF, 0x5A, 0x55), Color.FromArgb(0xC3, 0x2D, 0x2D)),
        [Tone.Care] = new(Color.FromArgb(0xA7, 0x8B, 0xFA), Color.FromArgb(0x7C, 0x3A, 0xED)),
        [Tone.Family] = new(Color.FromArgb(0x2D, 0xD4, 0xBF), Color.FromArgb(0x0F, 0x9E, 0x8E)),
        [Tone.Together] = new(Color.FromArgb(0xF4, 0x72, 0xB6), Color.FromArgb(0xCF, 0x2E, 0x7F)),
    };

    /// <summary>The skin in use; <see cref="ThemeManager.Apply"/> switches it.</summary>
    public static SkTheme Current { get; internal set; } = Dark;

    public static Color LampGreen => Color.FromArgb(0x4A, 0xE2, 0x6E);
    public static Color LampAmber => Color.FromArgb(0xFF, 0xB2, 0x2E);

    public static ToneColors Of(Tone tone) => tones[tone switch
    {
        Tone.Blue or Tone.Accent or Tone.Info or Tone.Primary => Tone.Blue,
        Tone.Green or Tone.Good or Tone.Ok or Tone.Success => Tone.Green,
        Tone.Warn or Tone.Warning or Tone.Attention => Tone.Warn,
        Tone.Danger or Tone.Bad or Tone.Tx => Tone.Danger,
        Tone.Care or Tone.Family or Tone.Together => tone,
        _ => Tone.Gray,
    }];

    /// <summary>A tone used as text on the panel: the light end on the dark skin, the deep end on the light one.</summary>
    public static Color ToneText(Tone tone) => Current.IsDark ? Of(tone).Top : Of(tone).Bottom;

    public bool IsDark { get; private init; }
    public Color AppBack { get; private init; }
    public Color PanelTop { get; private init; }
    public Color PanelBottom { get; private init; }
    public Color Text { get; private init; }
    public Color TextDim { get; private init; }
    /// <summary>The shadow edge of etched lines and wells.</summary>
    public Color Lowlight { get; private init; }
    /// <summary>The lit edge of etched lines and caps.</summary>
    public Color Highlight { get; private init; }
    public Color LampOff { get; private init; }
    public Color Accent { get; private init; }
    /// <summary>The lit glass of readouts and input wells.</summary>
    public Color Screen { get; private init; }
}

/// <summary>Switches the skin and the UI font, and tells every surface.</summary>
public static class ThemeManager
{
    private static string? fontFamily;

    public static event EventHandler? Changed;

    public static bool IsDark => SkTheme.Current.IsDark;
    public static Color AppBackground => SkTheme.Current.AppBack;

    /// <summary>The UI font family; null or "system-ui" for the language's default.</summary>
    public static string? FontFamily
    {
        get => fontFamily;
        set
        {
            if (fontFamily == value) return;
            fontFamily = value;
            Changed?.Invoke(null, EventArgs.Empty);
        }
    }

    public static void Apply(bool dark)
    {
        SkTheme.Current = dark ? SkTheme.Dark : SkTheme.Light;
        Changed?.Invoke(null, EventArgs.Empty);
    }
}

/// <summary>Device pixels per design unit: the monitor's DPI times the user's UI scale.</summary>
public static class SkDpi
{
    private static float uiScale = 1f;
    private static bool noDeviceDpi;
    private static float systemDpi;

    /// <summary>Raised when <see cref="UiScale"/> changes, possibly off the UI thread.</summary>
    public static event EventHandler? UiScaleChanged;

    /// <summary>The user's zoom on top of the monitor's DPI.</summary>
    public static float UiScale
    {
        get => uiScale;
        set
        {
            if (value <= 0 || uiScale == value) return;
            uiScale = value;
            UiScaleChanged?.Invoke(null, EventArgs.Empty);
        }
    }

    /// <summary>The scale for the primary display, for elements not yet on a surface.</summary>
    public static float System => SystemDpi / 96f * uiScale;

    public static float Of(Control control) => Dpi(control) / 96f * uiScale;

    /// <summary>Design units to device pixels for <paramref name="control"/>.</summary>
    public static int Px(Control control, float units) => (int)Math.Round(units * Of(control));

    /// <summary>The UI scales (tenths) at which a <paramref name="minWidth"/>×<paramref name="minHeight"/> window still fits the screen.</summary>
    public static IEnumerable<float> FittingScales(Form? form, int minWidth, int minHeight)
    {
        var area = (form != null ? Screen.FromControl(form) : Screen.PrimaryScreen).WorkingArea;
        float dpi = (form != null ? Dpi(form) : SystemDpi) / 96f;
        for (int tenth = 8; tenth <= 20; tenth++)
        {
            float scale = tenth / 10f;
            // 100 % is always offered, so the default stays selectable on a small screen.
            if (tenth == 10 || (minWidth * dpi * scale <= area.Width && minHeight * dpi * scale <= area.Height))
                yield return scale;
        }
    }

    private static float SystemDpi
    {
        get
        {
            if (systemDpi > 0) return systemDpi;
            using var g = Graphics.FromHwnd(IntPtr.Zero);
            return systemDpi = g.DpiX;
        }
    }

    /// <summary>The control's monitor DPI; the system DPI where the runtime has no per-monitor DPI (Mono).</summary>
    private static float Dpi(Control control)
    {
        if (!noDeviceDpi)
        {
            try { return DeviceDpi(control); }
            catch (MissingMethodException) { noDeviceDpi = true; }
        }
        return SystemDpi;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int DeviceDpi(Control control) => control.DeviceDpi;
}
