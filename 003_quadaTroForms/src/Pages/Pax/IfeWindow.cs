/*
 * Shows a passenger seat-back screen with a flight title, a status line, six readouts and a
 * progress track, all rebuilt by Fill from the runtime store, cabin setup, cabin sim and damage
 * history. Fill runs on open, on each language change, whenever ApplyArgs is called, and when the
 * store reports new Readouts while the window is visible.
 */
using System;
using quadaTro.Controls;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.Flight;
using quadaTro.Core.I18n;
using quadaTro.Core.State;

namespace quadaTro.Forms.Pages.Pax;

[Window("pax-ife")]
public sealed class IfeWindow : ToolWindow, IWindowArgs
{
    private readonly SkTitleBlock head;
    private readonly KeyValueGrid grid;
    private readonly SkTrack track;
    private readonly FlightRuntimeStore runtime;
    /// <summary>
    /// Seat passed through ApplyArgs; while null the subtitle is the generic welcome and the
    /// broken-screen check is skipped.
    /// </summary>
    private string seat;

    public IfeWindow(FlightRuntimeStore runtime)
    {
        this.runtime = runtime;
        LockedTitle = "quadaTro IFE";
        TitleKey = "pax.ife.title";
        TitleBarStyle = TitleBarStyle.Fixed;
        SetDesignSize(420, 300);
        head = new SkTitleBlock();
        grid = new KeyValueGrid { Columns = 3, StretchRows = true };
        grid.Add("alt", (UiText)"pax.ife.altitude", "--");
        grid.Add("gs", (UiText)"pax.ife.groundSpeed", "--");
        grid.Add("remain", (UiText)"pax.ife.remaining", "--");
        grid.Add("local", (UiText)"pax.ife.localTime", "--");
        grid.Add("utc", (UiText)"pax.ife.utc", "--");
        grid.Add("phase", (UiText)"pax.ife.phase", "--");
        track = new SkTrack();
        var screen = new Flex { Gap = 4 };
        screen.Add(head, FlexSize.Px(36)).Add(grid, FlexSize.Fill(1)).Add(track, FlexSize.Px(26));
        Body.Add(new SkPanel { Title = (UiText)"pax.ife.screen", Content = screen }, FlexSize.Fill(1));
        // Readout updates are ignored while hidden, so the screen can hold older values until the
        // next update, language change or ApplyArgs call.
        runtime.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(FlightRuntimeStore.Readouts) && Visible) Fill(); };
        Tr.LanguageChanged += (_, _) => Fill();
        Fill();
    }

    public void ApplyArgs(object args)
    {
        // Arguments that are not a string keep the previous seat but still refresh the screen.
        if (args is string s) seat = s;
        Fill();
    }

    private void Fill()
    {
        var cfg = CabinSetup.Current;
        var r = runtime.Readouts;
        head.Title = UiText.Raw((cfg.Flight.Length > 0 ? cfg.Flight + "  " : "") + cfg.Route);
        var sim = CabinSim.Current;
        // Subtitle priority: an ife damage entry for this seat in the current layout, then the
        // cfg.Ife and WifiQuality case, then the seat or welcome greeting.
        if (seat is not null && CabinHistory.Current.DamageOf(cfg.LayoutKey).Exists(b => b.Seat == seat && b.Item == "ife"))
            head.Subtitle = (UiText)"pax.ife.broken";
        else if (cfg.Ife == 3 && sim.WifiQuality == 1)
            head.Subtitle = (UiText)"pax.ife.badWifi";
        else
            head.Subtitle = UiText.Raw(seat is not null ? Tr.F("pax.ife.seat", ("seat", seat)) : Tr.T("pax.ife.welcome"));
        grid.Set("alt", anf(r?.Altitude, "ft"));
        grid.Set("gs", anf(r?.GroundSpeed, "kt"));
        // Whole hours and minutes of the remaining time, e.g. 5430 s gives 1:30; zero, negative or
        // missing values show --.
        grid.Set("remain", r?.EteSeconds is { } ete && ete > 0 ? $"{(int)(ete / 3600):0}:{(int)(ete % 3600 / 60):00}" : "--");
        // Modulo 86400 keeps only the time of day, e.g. 90000 s shows 01:00.
        grid.Set("local", r?.LocalTimeSeconds is { } lt ? TimeSpan.FromSeconds(lt % 86400).ToString(@"hh\:mm") : "--");
        grid.Set("utc", r?.UtcTimeSeconds is { } ut ? TimeSpan.FromSeconds(ut % 86400).ToString(@"hh\:mm") + "Z" : "--");
        // The phase number is cast to FlightPhase and its enum name completes the localization
        // key.
        grid.Set("phase", Tr.T("pax.ife.phase." + ((FlightPhase)runtime.CurrentPhase).ToString()));
        // Clamped to 0..1, and missing readouts leave the track at 0.
        track.Value = (float)Math.Max(0, Math.Min(1, r?.Progress ?? 0));
    }

    /// <summary>
    /// Formats an optional value with its unit, e.g. 35000 and ft give 35,000 ft where the culture
    /// groups digits with commas; null gives --.
    /// </summary>
    internal static string anf(double? v, string unit, string format = "#,0")
        => v is null ? "--" : v.Value.ToString(format) + " " + unit;
}
