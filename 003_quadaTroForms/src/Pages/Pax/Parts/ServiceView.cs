/*
 * Builds a cabin service page: the left side shows a table of meal and sales services with status
 * and progress, a stats line, the water service mode, pending calls and a note; the right side
 * holds cards for doors, lights, temperature, toilets and Wi-Fi. The constructor builds every
 * control and wires handlers that write into CabinControls, CabinSimSettings or CabinSim arming.
 * Fill reads CabinManifest, CabinSim, CabinSetup and CabinControls back into those controls. It
 * runs once at the end of construction, then on language change, on manifest change, on simulator
 * UI change while shown, on Refresh and after every crew-auto switch. Fill and the door button
 * handler share doorRows, so a clicked row index refers to the list from the latest Fill.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using quadaTro.Core.Aircraft;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;
using quadaTro.Controls;

namespace quadaTro.Forms.Pages.Pax.Parts;

/// <summary>Cabin service progress with door, light, temperature, toilet and Wi-Fi controls.</summary>
internal sealed class ServiceView : Flex, ILiveView
{
    private readonly SkTable services, doors;
    private readonly SkLabel waterState, stats, calls;
    /// <summary>
    /// These fields are assigned through out parameters in the constructor, so the null!
    /// initialisers stand only until then; Fill must not run before they are set.
    /// </summary>
    private SkTabStrip lightFront = null!, lightAft = null!;
    private SkNumberBox tempFront = null!, tempAft = null!;
    private SkTabStrip[] toiletStrips = null!;
    private SkToggle wifiOn = null!;
    private FormRow lightFrontRow = null!, lightAftRow = null!, tempFrontRow = null!, tempAftRow = null!, wifiRow = null!;
    private FormRow[] toiletRows = null!;
    private readonly SkBadge wifiTag;
    /// <summary>
    /// Rebuilt on each Fill; the door button handler indexes it, so row numbers match the table as
    /// last drawn.
    /// </summary>
    private List<(string Name, bool? Open)> doorRows = new();

    public ServiceView()
    {
        Horizontal = true; Gap = 4;
        services = new SkTable();
        services.SetColumns(new SkColumn("pax.col.service", 0, ContentAlignment.MiddleLeft), new SkColumn("pax.col.premium", 0, ContentAlignment.MiddleLeft), new SkColumn("pax.col.economy", 0, ContentAlignment.MiddleLeft),
            new SkColumn("pax.col.state", -1, ContentAlignment.MiddleCenter), new SkColumn("pax.col.progress", 96));
        var serviceList = new ScrollStack { Gap = 0, RightPad = 0, BottomPad = 0 };
        serviceList.Add(services);
        waterState = new SkLabel { Text = "pax.svc.water.state", FontPx = 11, Dim = false, Align = ContentAlignment.MiddleRight };
        var panel = new Flex { Horizontal = true, Gap = 6 };
        panel.Add(new SkLabel { Text = "pax.svc.water", FontPx = 10 }, FlexSize.Fill(), 0).Add(waterState, FlexSize.Content, 0);
        var paNote = new SkLabel { Text = "pax.svc.paNote", FontPx = 10, Bold = false, Wrap = true };
        var left = new Flex { Gap = 4 };
        stats = new SkLabel { FontPx = 10, Bold = false, Wrap = true };
        calls = new SkLabel { FontPx = 10, Bold = true };
        left.Add(serviceList, FlexSize.Fill(), 0).Add(stats, FlexSize.Content, 0).Add(panel, FlexSize.Px(24), 0).Add(calls, FlexSize.Px(18), 0).Add(paNote, FlexSize.Content, 0);

        doors = new SkTable();
        doors.SetColumns(new SkColumn("pax.col.door", -1, ContentAlignment.MiddleLeft), new SkColumn("pax.col.state", 0, ContentAlignment.MiddleLeft),
            new SkColumn("pax.col.action", -1, ContentAlignment.MiddleCenter));
        doors.CellButtonClick += (row, _) =>
        {
            // The bounds check ignores a click whose row index is outside the current list.
            if (row >= 0 && row < doorRows.Count)
            {
                var d = doorRows[row];
                // An open door cannot be armed.
                if (d.Open == true && !CabinSim.IsArmed(d.Name)) return;
                CabinSim.SetArmed(d.Name, !CabinSim.IsArmed(d.Name));
            }
        };
        // The same settings object is captured by every crew-auto switch below and read again in
        // Fill.
        var auto = CabinSimSettings.Current;
        var autoPanel = new FormPanel(118);
        // Each crew-auto switch goes through Api so the setting is saved and Fill re-enables or
        // disables the matching manual rows.
        autoPanel.AddSwitch("pax.sys.crewAuto", auto.AutoDoors, v => Api(() => auto.AutoDoors = v));
        var doorsCard = Layouts.Card("pax.sys.doors");
        doorsCard.Body.Add(doors).Add(autoPanel);

        var lightStates = new[] { (UiText)"pax.sys.light.off", "pax.sys.light.dim", "pax.sys.light.full" };
        var lightsPanel = new FormPanel(118);
        lightsPanel.AddSwitch("pax.sys.crewAuto", auto.AutoLights, v => Api(() => auto.AutoLights = v));
        // The selected index follows the lightStates order: 0 off, 1 dim, 2 full.
        lightFrontRow = lightsPanel.AddSegmented("pax.sys.zone.front", lightStates, CabinControls.LightFront, i => { CabinControls.LightFront = i; CabinControls.Notify(); }, out lightFront);
        lightAftRow = lightsPanel.AddSegmented("pax.sys.zone.aft", lightStates, CabinControls.LightAft, i => { CabinControls.LightAft = i; CabinControls.Notify(); }, out lightAft);
        var lights = Layouts.Card("pax.sys.lights");
        lights.Body.Add(lightsPanel);

        var tempPanel = new FormPanel(118);
        tempPanel.AddSwitch("pax.sys.crewAuto", auto.AutoTemperature, v => Api(() => auto.AutoTemperature = v));
        // Input is limited to 16–30 °C, and the int cast drops any fraction before the value is
        // stored.
        tempFrontRow = tempPanel.AddNumber("pax.sys.zone.front", CabinControls.TempFront, 16, 30, v => CabinControls.TempFront = (int)v, out tempFront, "°C");
        tempAftRow = tempPanel.AddNumber("pax.sys.zone.aft", CabinControls.TempAft, 16, 30, v => CabinControls.TempAft = (int)v, out tempAft, "°C");
        var temp = Layouts.Card("pax.sys.temperature");
        temp.Body.Add(tempPanel);

        var toiletStates = new[] { (UiText)"pax.sys.unlocked", "pax.sys.locked" };
        var toiletsPanel = new FormPanel(118);
        toiletsPanel.AddSwitch("pax.sys.crewAuto", auto.AutoToilets, v => Api(() => auto.AutoToilets = v));
        // Each strip starts at index 0 (unlocked) and Fill sets the real state; index 1 means
        // locked, hence i == 1.
        toiletRows = new[]
        {
            toiletsPanel.AddSegmented("pax.sys.toilet.front", toiletStates, 0, i => CabinControls.ToiletFrontLocked = i == 1, out var f, 0),
            toiletsPanel.AddSegmented("pax.sys.toilet.aftL", toiletStates, 0, i => CabinControls.ToiletAftLeftLocked = i == 1, out var l, 0),
            toiletsPanel.AddSegmented("pax.sys.toilet.aftR", toiletStates, 0, i => CabinControls.ToiletAftRightLocked = i == 1, out var r, 0),
        };
        // Order must stay front, aft-left, aft-right, because Fill addresses the strips by these
        // positions.
        toiletStrips = new[] { f, l, r };
        var toilets = Layouts.Card("pax.sys.toilets");
        toilets.Body.Add(toiletsPanel);

        var wifiPanel = new FormPanel(118);
        wifiPanel.AddSwitch("pax.sys.crewAuto", auto.AutoWifi, v => Api(() => auto.AutoWifi = v));
        wifiPanel.AddTag("pax.sys.wifiState", "pax.sys.wifi.Full", Kind.Good, out wifiTag);
        wifiRow = wifiPanel.AddSwitch("pax.sys.wifiOn", CabinControls.WifiOn, v => CabinControls.WifiOn = v, out wifiOn);
        var wifi = Layouts.Card("pax.sys.wifi");
        wifi.Body.Add(wifiPanel);

        var cards = Layouts.VStack(4);
        cards.Add(doorsCard, lights, temp, toilets, wifi);

        // The left column takes the remaining width and the control cards get a fixed 300 px.
        Add(left, FlexSize.Fill(), 0).Add(cards, FlexSize.Px(300), 0);
        // First fill, placed after every control field has been assigned.
        Fill();
        Tr.LanguageChanged += (_, _) => Fill();
        // Simulator updates refill only while the view is shown; language and manifest changes
        // always refill.
        CabinSim.UiChanged += () => { if (IsShown) Fill(); };
        CabinManifest.Changed += Fill;
    }

    public void Refresh() => Fill();

    /// <summary>
    /// Indexed by CabinSetup.Current.Currency, which Fill clamps to 0–4.
    /// </summary>
    private static readonly string[] Currencies = { "USD", "CNY", "JPY", "EUR", "KRW" };

    /// <summary>
    /// Any status not listed, including an unexpected string, falls back to Info.
    /// </summary>
    private static Kind StateKind(string s) => s switch
    {
        "Completed" => Kind.Good, "Cancelled" => Kind.Danger, "Awaiting" or "Suspended" => Kind.Warn, "Scheduled" => Kind.Neutral, _ => Kind.Info,
    };

    private void Fill()
    {
        // One row per service; the progress text truncates to a whole percent (0.456 gives "45%")
        // and appends the row detail when it is non-empty.
        services.SetRows(CabinManifest.Services.Select(s => new[]
        {
            SkCell.Of(Tr.T("pax.svc." + s.Name), CabinManifest.WhenText(s)), SkCell.Of(CabinManifest.MenuText(s, true)),
            SkCell.Of(CabinManifest.MenuText(s, false)), SkCell.StatusOf(Tr.T("pax.svc.state." + s.Status), StateKind(s.Status)),
            SkCell.ProgressOf(s.Progress, ((int)(s.Progress * 100f)) + "%" + (string.IsNullOrEmpty(s.Detail) ? "" : " · " + Tr.F("pax.svc.atRow", ("row", s.Detail))),
                s.Status == "Completed" ? Kind.Good : s.Status == "Suspended" ? Kind.Warn : Kind.Info),
        }));
        // Only the last service that has a summary feeds the stats line; with none, the line is
        // hidden.
        var sales = CabinManifest.Services.LastOrDefault(s => s.HasSummary);
        stats.Visible = sales != null;
        if (sales != null)
        {
            // Out-of-range settings are clamped, so -1 shows USD and 7 shows KRW.
            var currency = Currencies[Math.Max(0, Math.Min(4, CabinSetup.Current.Currency))];
            // A "sales" service shows items sold and revenue with at most two decimals (12.5 gives
            // "12.5"); any other shows served, declined and out-of-stock counts.
            stats.Text = UiText.Raw(Tr.T("pax.svc." + sales.Name) + ":" +
                (sales.MealPa == "sales"
                    ? Tr.F("pax.svc.salesStats", ("sold", sales.Sold), ("revenue", currency + " " + sales.Revenue.ToString("0.##")))
                    : Tr.F("pax.svc.stats", ("served", sales.Served), ("declined", sales.Declined), ("short", sales.OutOfStock))));
        }

        var d = CabinSim.Current.Systems;
        // Only doors L and R are listed; without simulator data their open state is null and
        // displays as "--".
        doorRows = new List<(string, bool?)> { ("L", d.HasData ? d.LeftDoorOpen : null), ("R", d.HasData ? d.RightDoorOpen : null) };
        doors.SetRows(doorRows.Select(d =>
        {
            // Tone priority: armed is Good, otherwise open is Warn, otherwise Neutral.
            bool armed = CabinSim.IsArmed(d.Name);
            return new[]
            {
                SkCell.Of(Tr.T("pax.sys.door." + d.Name)),
                SkCell.StatusOf((d.Open == null ? "--" : Tr.T(d.Open == true ? "pax.sys.door.open" : "pax.sys.door.closed"))
                    + " · " + Tr.T(armed ? "pax.sys.door.armed" : "pax.sys.door.disarmed"),
                    armed ? Kind.Good : d.Open == true ? Kind.Warn : Kind.Neutral),
                SkCell.ButtonOf(Tr.T(armed ? "pax.sys.door.disarm" : "pax.sys.door.arm"), Kind.Neutral),
            };
        }));
        waterState.Text = CabinSetup.Current.WaterRounds ? "pax.svc.water.rounds" : "pax.svc.water.state";

        var wifiSim = CabinSim.Current;
        int quality = wifiSim.WifiQuality;
        // With no Wi-Fi in the setup the tag reads "none" whatever the quality; otherwise quality
        // 3, 2 and 1 map to full, slow and poor, and anything else reads off.
        wifiTag.Text = CabinSetup.Current.Wifi == 0 ? "pax.wifi.none" : quality == 3 ? "pax.sys.wifi.Full" : quality == 2 ? "pax.sys.wifi.Slow" : quality == 1 ? "pax.sys.wifi.Poor" : "pax.sys.wifi.Off";
        // The tone follows quality alone: 3 is Good, 2 or 1 is Warn, anything else is Neutral.
        wifiTag.Tone = (quality == 3 ? Kind.Good : quality == 2 || quality == 1 ? Kind.Warn : Kind.Neutral).ToTone();
        var auto = CabinSimSettings.Current;
        lightFront.SelectedIndex = CabinControls.LightFront;
        lightAft.SelectedIndex = CabinControls.LightAft;
        // Manual controls are disabled while the matching crew-auto setting is on; the same rule
        // applies to temperature, toilets and Wi-Fi below.
        lightFrontRow.Enabled = lightAftRow.Enabled = !auto.AutoLights;
        tempFront.Value = CabinControls.TempFront;
        tempAft.Value = CabinControls.TempAft;
        tempFrontRow.Enabled = tempAftRow.Enabled = !auto.AutoTemperature;
        toiletStrips[0].SelectedIndex = CabinControls.ToiletFrontLocked ? 1 : 0;
        toiletStrips[1].SelectedIndex = CabinControls.ToiletAftLeftLocked ? 1 : 0;
        toiletStrips[2].SelectedIndex = CabinControls.ToiletAftRightLocked ? 1 : 0;
        foreach (var row in toiletRows) row.Enabled = !auto.AutoToilets;
        wifiOn.Checked = CabinControls.WifiOn;
        // The Wi-Fi switch also stays disabled when the setup has no Wi-Fi.
        wifiRow.Enabled = !auto.AutoWifi && CabinSetup.Current.Wifi > 0;
        // With no pending calls the label is emptied rather than hidden, keeping its 18 px slot.
        calls.Text = UiText.Raw(wifiSim.PendingCalls > 0 ? Tr.F("pax.svc.calls", ("n", wifiSim.PendingCalls)) : "");
    }

    /// <summary>Applies a crew-auto setting change, saves the settings and refreshes the view.</summary>
    private void Api(Action change)
    {
        change();
        // Saving comes before Fill, so the redrawn enabled states reflect the stored settings.
        CabinSimSettings.Save();
        Fill();
    }
}
