/*
 * Builds the RAAS settings section from three cards: general audio and enable options, a button
 * that opens the RAAS display, and an aircraft card. The aircraft card edits either the global
 * config layer or the user layer of the loaded aircraft, chosen by scopeAircraft. Each aircraft
 * field shows the selected layer's value, or the effective value when the layer leaves it unset.
 * Each change goes through Edit, which saves that one layer and reloads the aircraft. A
 * DataChanged handler rebuilds the aircraft card only when the loaded aircraft's name changes.
 */
using System;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Threading;
using quadaTro.Functions.Raas;
using quadaTro.Functions.Raas.Config;

namespace quadaTro.Forms.Pages.Settings.Sections;

/// <summary>Preferences-style RAAS settings with global or per-aircraft scoping.</summary>
[Section("raas", "settings.cat.raas", "WarningOutline", 4, SubscriptionLock = "settings.sub.raas")]
internal sealed class RaasSection : SettingsSection
{
    /// <summary>
    /// BuildAircraft creates both panels, and RebuildScope and RebuildAircraftForm clear and refill
    /// them, so both panels must exist before either rebuild runs.
    /// </summary>
    private FormPanel scopeForm, aircraftForm;
    /// <summary>
    /// When not null, this holds the aircraft name whose user layer is edited. RebuildScope resets
    /// it to null whenever no aircraft is loaded.
    /// </summary>
    private string scopeAircraft;            // null = global
    /// <summary>
    /// Holds the aircraft name the aircraft card was last built for, or an empty string when none
    /// is loaded. The DataChanged handler compares against it to skip needless rebuilds.
    /// </summary>
    private string builtForAircraft = "";

    protected override void Build()
    {
        // With no RAAS instance, nothing is built and no handler is attached. Config,
        // CurrentAircraft and the other Raas! accesses rely on this check having passed.
        if (Raas is null) return;

        BuildGeneral();
        BuildDisplays();
        BuildAircraft();

        // The handler posts its work through UiThread before it touches scopeAircraft or the form
        // panels.
        Raas.DataChanged += (_, _) => UiThread.Post(() =>
        {
            // Only a change of name triggers a rebuild. For example, if the card was built for
            // "A320" and another event reports "A320", the handler returns at once.
            if ((Raas.Aircraft?.AircraftName ?? "") == builtForAircraft) return;
            builtForAircraft = Raas.Aircraft?.AircraftName ?? "";
            // Per-aircraft scope follows the newly loaded aircraft, and drops back to global if no
            // aircraft is loaded. Global scope stays global.
            if (scopeAircraft is not null)
                scopeAircraft = string.IsNullOrEmpty(builtForAircraft) ? null : builtForAircraft;
            RebuildScope();
            RebuildAircraftForm();
        });
    }

    /// <summary>
    /// Holds the options behind the general card. Each control there writes one value and then
    /// calls Save right away.
    /// </summary>
    private RaasOptions Config => Raas!.Options;
    private string CurrentAircraft => Raas!.Aircraft?.AircraftName ?? "";

    // ------------------------------------------------------------------ general
    private void BuildGeneral()
    {
        var form = AddCard("settings.raas.generalTitle");

        // The first three controls write the app's Settings object. The controls after them write
        // RaasOptions and save it.
        form.AddSwitch("enableRaas", Settings.EnableRaas, v => Settings.EnableRaas = v);
        form.AddSwitch("settings.raas.screen", Settings.EnableRaasScreen, v => Settings.EnableRaasScreen = v);
        form.AddSlider("raasVolume", Settings.RaasVolume, 0, 100, v => Settings.RaasVolume = v);
        form.AddSlider("settings.raas.volumeNormal", Config.VolumeNormal, 0, 100, v => { Config.VolumeNormal = v; Config.Save(); });
        form.AddSlider("settings.raas.volumeLow", Config.VolumeLow, 0, 100, v => { Config.VolumeLow = v; Config.Save(); });
        // The selected index is cast straight to SpeakerFilter, so the option order must follow
        // the enum order. ApplyFilter runs after Save so the chosen filter takes effect.
        form.AddSelect("settings.raas.filter", Options("settings.raas.filterHigh", "settings.raas.filterStandard", "settings.raas.filterWorn"),
            (int)Config.AudioFilter, i => { Config.AudioFilter = (SpeakerFilter)i; Config.Save(); Raas!.ApplyFilter(); });
        form.AddSwitch("settings.raas.testOnStartup", Config.PlayTestOnStartup, v => { Config.PlayTestOnStartup = v; Config.Save(); });

        var test = Ui.Button("settings.raas.selfTest", "PlayOutline");
        test.Click += (_, _) => Raas!.SelfTest();
        form.AddAction("settings.raas.selfTest", test);
    }

    // ---------------------------------------------------------------- aircraft
    private void BuildAircraft()
    {
        var card = new Card { Title = "settings.raas.acTitle" };
        scopeForm = new FormPanel(190);
        aircraftForm = new FormPanel(190);

        // The scope panel is added first, so the scope selector and reset button sit above the
        // aircraft fields.
        card.Body.Add(scopeForm);
        card.Body.Add(aircraftForm);
        AddBlock(card);

        // The current name is stored before the first build, so a DataChanged event for the same
        // aircraft does not rebuild the card again.
        builtForAircraft = CurrentAircraft;
        RebuildScope();
        RebuildAircraftForm();
    }

    private void RebuildScope()
    {
        scopeForm.Clear();
        bool hasAircraft = !string.IsNullOrEmpty(CurrentAircraft);
        // Without a loaded aircraft, the only scope that can be chosen is global.
        if (!hasAircraft) scopeAircraft = null;

        // With an aircraft loaded, the per-aircraft label comes from a delegate that joins the
        // translated text to the aircraft name.
        UiText perName = hasAircraft
            ? UiText.From(() => Tr.T("settings.raas.scopeAircraft") + "  " + CurrentAircraft)
            : (UiText)"settings.raas.scopeAircraft";

        // Segment 0 is global and segment 1 is per-aircraft; the starting index comes from
        // scopeAircraft.
        scopeForm.AddSegmented("settings.raas.scope", Options("settings.raas.scopeAll", perName), scopeAircraft is null ? 0 : 1,
            i =>
            {
                // Choosing per-aircraft while no aircraft is loaded rebuilds the scope form, and
                // because scopeAircraft is null, the selector snaps back to global.
                if (i == 1 && !hasAircraft) { RebuildScope(); return; }
                // Changing the scope rebuilds only the field panel; the scope panel stays as it
                // is.
                scopeAircraft = i == 1 ? CurrentAircraft : null;
                RebuildAircraftForm();
            });

        var reset = Ui.Button("settings.raas.reset", "RefreshOutline");
        reset.Click += (_, _) =>
        {
            // If the user cancels, the method returns and no config is touched.
            if (!Dialogs.Confirm(Tr.T("settings.raas.reset"), Tr.T("settings.raas.resetConfirm"), null, null, true, FindForm()!)) return;
            // Reset acts on the selected layer, where null means the global layer. The aircraft is
            // reloaded and the fields rebuilt, so they show values after the reset.
            Raas!.Configs.Reset(scopeAircraft);
            Raas!.ReloadAircraft();
            RebuildAircraftForm();
        };
        scopeForm.AddAction("settings.raas.reset", reset);
    }

    /// <summary>
    /// Returns a freshly loaded copy of the editable layer: the global config, or the user config
    /// for the selected aircraft.
    /// </summary>
    private AircraftConfig Layer() =>
        scopeAircraft is null ? Raas!.Configs.LoadGlobal() : Raas!.Configs.LoadUser(scopeAircraft);

    /// <summary>
    /// Supplies the values shown where the layer leaves a field null. If the scope is the loaded
    /// aircraft, it returns that aircraft's live config. Otherwise it starts empty, fills gaps from
    /// global and then from Default, so global wins. For example, with global PowerOnDelay at 10,
    /// Default's delay is ignored.
    /// </summary>
    private AircraftConfig Effective()
    {
        if (scopeAircraft is not null && scopeAircraft == CurrentAircraft) return Raas!.Aircraft!.Config;
        var effective = new AircraftConfig();
        effective.FillNulls(Raas!.Configs.LoadGlobal());
        effective.FillNulls(AircraftConfig.Default);
        return effective;
    }

    /// <summary>
    /// Loads the layer again rather than reusing one held by the form, applies the single change,
    /// saves it to the same layer and reloads the aircraft. The form is not rebuilt, so the other
    /// fields keep the values they showed.
    /// </summary>
    private void Edit(Action<AircraftConfig> change)
    {
        var layer = Layer();
        change(layer);
        if (scopeAircraft is null) Raas!.Configs.SaveGlobal(layer);
        else Raas!.Configs.SaveUser(scopeAircraft, layer);
        Raas!.ReloadAircraft();
    }

    /// <summary>
    /// Each helper creates its sub-config on first write, so a setter can assign into a layer that
    /// did not have that group yet.
    /// </summary>
    private static RaasGeneralConfig G(AircraftConfig c) => c.General ??= new();
    private static SmartRunwayConfig R(AircraftConfig c) => c.SmartRunway ??= new();
    private static SmartLandingConfig L(AircraftConfig c) => c.SmartLanding ??= new();
    private static RopConfig P(AircraftConfig c) => c.ROP ??= new();
    private static DisplayConfig D(AircraftConfig c) => c.DisplayConfig ??= new();

    private void RebuildAircraftForm()
    {
        var f = aircraftForm;
        f.Clear();
        var layer = Layer();
        AircraftConfig eff = Effective();

        // Resolves a shown value by looking at the layer, then the effective config, then false or
        // the fallback. For example, with the layer unset and the effective config at 10, the
        // field shows 10.
        bool B(Func<AircraftConfig, bool?> get) => get(layer) ?? get(eff) ?? false;
        int I(Func<AircraftConfig, int?> get, int fallback) => get(layer) ?? get(eff) ?? fallback;

        void Switch(UiText title, Func<AircraftConfig, bool?> get, Action<AircraftConfig, bool> set) =>
            f.AddSwitchGrid().Add(title, B(get), v => Edit(c => set(c, v)));

        // The control's value is cast to int before it is stored. The fallback is used only when
        // neither config sets the field.
        void Number(UiText title, Func<AircraftConfig, int?> get, Action<AircraftConfig, int> set, int fallback, int min, int max, string suffix) =>
            f.AddNumber(title, I(get, fallback), min, max, v => Edit(c => set(c, (int)v)), suffix);

        // General · AC
        f.AddSection("settings.raas.grpBasic");
        Switch("settings.raas.acEnabled", c => c.General?.Enabled, (c, v) => G(c).Enabled = v);
        // 0 = metres (UnitMetric true), 1 = feet
        f.AddSegmented("settings.raas.unit", Options("settings.raas.unitMeters", "settings.raas.unitFeet"),
            B(c => c.General?.UnitMetric) ? 0 : 1, i => Edit(c => G(c).UnitMetric = i == 0));
        Number("settings.raas.powerOnDelay", c => c.General?.PowerOnDelay, (c, v) => G(c).PowerOnDelay = v, 5, 0, 300, "s");
        Number("settings.raas.positionShift", c => c.General?.PositionShiftMeters, (c, v) => G(c).PositionShiftMeters = v, 20, 0, 80, "m");

        // Runway and touchdown
        f.AddSection("settings.raas.grpRunway");
        Switch("settings.raas.appAir", c => c.SmartRunway?.ApproachingRunwayAir, (c, v) => R(c).ApproachingRunwayAir = v);
        Switch("settings.raas.appGround", c => c.SmartRunway?.ApproachingRunwayGround, (c, v) => R(c).ApproachingRunwayGround = v);
        Switch("settings.raas.onRunway", c => c.SmartRunway?.OnRunwayGround, (c, v) => R(c).OnRunwayGround = v);

        // The layer value comes first and the effective value fills in for it. So the "unset"
        // middle segment shows only when both are null.
        TriState("settings.raas.toda", layer.SmartRunway?.TodaCallEnabled ?? eff.SmartRunway?.TodaCallEnabled,
            v => Edit(c => R(c).TodaCallEnabled = v));
        Number("settings.raas.todaMax", c => c.SmartRunway?.TodaCallMaxLength, (c, v) => R(c).TodaCallMaxLength = v, 2000, 300, 5000, "m");
        Switch("settings.raas.taxiwayTakeoff", c => c.SmartRunway?.TaxiwayTakeoff, (c, v) => R(c).TaxiwayTakeoff = v);
        Switch("settings.raas.cautionTaxiway", c => c.SmartRunway?.CautionTaxiwayTakeoff, (c, v) => R(c).CautionTaxiwayTakeoff = v);
        Switch("settings.raas.takeoffShort", c => c.SmartRunway?.TakeoffShortRunwayEnabled, (c, v) => R(c).TakeoffShortRunwayEnabled = v);
        Number("settings.raas.takeoffShortLen", c => c.SmartRunway?.TakeoffShortRunwayLength, (c, v) => R(c).TakeoffShortRunwayLength = v, 2000, 300, 5000, "m");
        Switch("settings.raas.taxiwayLanding", c => c.SmartRunway?.TaxiwayLanding, (c, v) => R(c).TaxiwayLanding = v);
        Switch("settings.raas.appShort", c => c.SmartRunway?.ApproachShortRunwayCautionEnabled, (c, v) => R(c).ApproachShortRunwayCautionEnabled = v);
        Number("settings.raas.appShortLen", c => c.SmartRunway?.ApproachShortRunwayCautionM, (c, v) => R(c).ApproachShortRunwayCautionM = v, 2000, 300, 5000, "m");

        TriState("settings.raas.lda", layer.SmartRunway?.LandingDistanceAvailableEnabled ?? eff.SmartRunway?.LandingDistanceAvailableEnabled,
            v => Edit(c => R(c).LandingDistanceAvailableEnabled = v));
        Number("settings.raas.ldaMax", c => c.SmartRunway?.LandingDistanceAvailableMaxM, (c, v) => R(c).LandingDistanceAvailableMaxM = v, 2000, 300, 5000, "m");
        Number("settings.raas.exInit", c => c.SmartRunway?.ExtendedHoldingOnRunwayInitial, (c, v) => R(c).ExtendedHoldingOnRunwayInitial = v, 120, 0, 900, "s");
        Number("settings.raas.exRepeat", c => c.SmartRunway?.ExtendedHoldingOnRunwayRepeat, (c, v) => R(c).ExtendedHoldingOnRunwayRepeat = v, 180, 0, 900, "s");

        Switch("settings.raas.rtoDist", c => c.SmartRunway?.RtoDistanceRemaining, (c, v) => R(c).RtoDistanceRemaining = v);
        Switch("settings.raas.ldgDist", c => c.SmartRunway?.LdgDistanceRemaining, (c, v) => R(c).LdgDistanceRemaining = v);

        // Distance callouts, 3 per row
        f.AddSection("settings.raas.steps");
        f.AddChecks(3,
            (UiText.Raw("5000 ft / 1500 m"), B(c => c.SmartRunway?.DistanceRemaining_5000), v => Edit(c => R(c).DistanceRemaining_5000 = v)),
            (UiText.Raw("4000 ft / 1200 m"), B(c => c.SmartRunway?.DistanceRemaining_4000), v => Edit(c => R(c).DistanceRemaining_4000 = v)),
            (UiText.Raw("3000 ft / 900 m"), B(c => c.SmartRunway?.DistanceRemaining_3000), v => Edit(c => R(c).DistanceRemaining_3000 = v)),
            (UiText.Raw("2000 ft / 600 m"), B(c => c.SmartRunway?.DistanceRemaining_2000), v => Edit(c => R(c).DistanceRemaining_2000 = v)),
            (UiText.Raw("1000 ft / 300 m"), B(c => c.SmartRunway?.DistanceRemaining_1000), v => Edit(c => R(c).DistanceRemaining_1000 = v)),
            (UiText.Raw("500 ft"), B(c => c.SmartRunway?.DistanceRemaining_500), v => Edit(c => R(c).DistanceRemaining_500 = v)));
        Switch("settings.raas.runwayEnd", c => c.SmartRunway?.RunwayEnd, (c, v) => R(c).RunwayEnd = v);
        Switch("settings.raas.announceUnit", c => c.SmartRunway?.AnnounceUnit, (c, v) => R(c).AnnounceUnit = v);

        // Landing monitors
        f.AddSection("settings.raas.grpLanding");
        Switch("settings.raas.flapUpper", c => c.SmartLanding?.LandingFlapMonitorUpperEnabled, (c, v) => L(c).LandingFlapMonitorUpperEnabled = v);
        Number("settings.raas.flapUpperFt", c => c.SmartLanding?.LandingFlapMonitorUpper, (c, v) => L(c).LandingFlapMonitorUpper = v, 950, 500, 1400, "ft");
        Switch("settings.raas.flapLower", c => c.SmartLanding?.LandingFlapMonitorLowerEnabled, (c, v) => L(c).LandingFlapMonitorLowerEnabled = v);
        Number("settings.raas.flapLowerFt", c => c.SmartLanding?.LandingFlapMonitorLower, (c, v) => L(c).LandingFlapMonitorLower = v, 600, 500, 1000, "ft");
        Switch("settings.raas.angle", c => c.SmartLanding?.ApproachAngleMonitor, (c, v) => L(c).ApproachAngleMonitor = v);
        Switch("settings.raas.speed", c => c.SmartLanding?.ApproachSpeedMonitorEnabled, (c, v) => L(c).ApproachSpeedMonitorEnabled = v);
        Switch("settings.raas.altAbove", c => c.SmartLanding?.AltimeterMonitorAboveTA, (c, v) => L(c).AltimeterMonitorAboveTA = v);
        Switch("settings.raas.altBelow", c => c.SmartLanding?.AltimeterMonitorBelowTA, (c, v) => L(c).AltimeterMonitorBelowTA = v);

        Switch("settings.raas.longLanding", c => c.SmartLanding?.LongLandingEnabled, (c, v) => L(c).LongLandingEnabled = v);
        // Segment 1 stores DeepLandingCall as true and segment 0 stores it as false. A value unset
        // everywhere shows segment 0.
        f.AddSegmented("settings.raas.longPhrase", Options(UiText.Raw("LONG LANDING"), UiText.Raw("DEEP LANDING")),
            B(c => c.SmartLanding?.DeepLandingCall) ? 1 : 0, i => Edit(c => L(c).DeepLandingCall = i == 1));

        // ROP
        f.AddSection("settings.raas.grpRop");
        Switch("settings.raas.ropEnabled", c => c.ROP?.Enabled, (c, v) => P(c).Enabled = v);
        // Any stored variant other than 0 shows as segment 1, and a write stores the segment
        // index, 0 or 1.
        f.AddSegmented("settings.raas.ropVariant", Options("settings.raas.variantAirbus", "settings.raas.variantBoeing"),
            I(c => c.ROP?.Variant, 0) == 0 ? 0 : 1, i => Edit(c => P(c).Variant = i));

        // Maps each segment index to the stored RunwayCondition value: index 0 stores 0, index 1
        // stores 6 and index 2 stores 5.
        int[] conditions = [0, 6, 5];
        // IndexOf returns -1 for a stored value missing from the table, and Math.Max turns that
        // into segment 0. For example, a stored 3 shows as segment 0.
        f.AddSegmented("settings.raas.ropCondition", Options("settings.raas.condN", "settings.raas.cond6", "settings.raas.cond5"),
            Math.Max(0, Array.IndexOf(conditions, I(c => c.ROP?.RunwayCondition, 0))),
            i => Edit(c => P(c).RunwayCondition = conditions[i]));
        // The double is converted to decimal for display, with 3.2 used when neither config sets
        // it. Writes convert it back to double.
        f.AddNumber("settings.raas.ropDecel", (decimal)(layer.ROP?.DryDecelerationRate ?? eff.ROP?.DryDecelerationRate ?? 3.2), 1.0M, 10.0M,
            v => Edit(c => P(c).DryDecelerationRate = (double)v), "m/s²", 0.1M, 1);
        Switch("settings.raas.autobrakeOff", c => c.ROP?.AutobrakeOffEnabled, (c, v) => P(c).AutobrakeOffEnabled = v);
    }

    // Three-state: On / unset / Off (null = not set in this layer)
    private void TriState(UiText title, bool? value, Action<bool?> set)
    {
        // Maps true to 0, null to 1 and false to 2. The callback maps the index back the other
        // way, so choosing the middle segment writes null into the layer.
        int idx = value == true ? 0 : value == false ? 2 : 1;
        aircraftForm.AddSegmented(title, Options("settings.raas.modeOn", "settings.raas.modeShort", "settings.raas.modeOff"), idx,
            i => set(i == 2 ? false : i == 0 ? true : null));
    }

    // ----------------------------------------------------------------- displays
    private void BuildDisplays()
    {
        var form = AddCard("settings.raasDisplay");
        var open = Ui.Button("settings.openRaasDisplay", "OpenOutline");
        // Opens the display window by its registered key, "raas-display", through WindowManager.
        open.Click += (_, _) => WindowManager.Show("raas-display", null);
        form.AddAction("settings.raasDisplay", open);
    }
}
