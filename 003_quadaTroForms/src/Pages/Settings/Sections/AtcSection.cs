/*
 * Builds the ATC settings page as four cards, each row reading its starting value from Settings
 * and writing changes back through a callback. Rows that depend on other settings are kept in
 * locals that start as null, so callbacks created earlier can reach rows created later. A local
 * refresh function runs once after those rows exist to set their first visibility or enabled
 * state. The voice volume row either edits the stored volume or mirrors the simulator's COM1
 * volume, polled on a timer, depending on the cockpit radio switch.
 */
using System;
using quadaTro.Controls;
using quadaTro.Core.Atc;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;

namespace quadaTro.Forms.Pages.Settings.Sections
{
    // ATC & NATC settings: engine, comms, GSX and traffic cards.
    [Section("atc", "settings.cat.atc", "RadioOutline", 5, SubscriptionLock = "atc.page.subscribe")]
    internal sealed class AtcSection : SettingsSection
    {
        /// <summary>
        /// Names come from nameof on ISettings, so renaming a property breaks the build instead of
        /// quietly dropping it from this list.
        /// </summary>
        protected override string[] ResetKeys => new[]
        {
            nameof(ISettings.AtcLanguage),
            nameof(ISettings.AtcVoiceVolume),
            nameof(ISettings.EnableNatc),
            nameof(ISettings.NatcAutoRequestTaxi),
            nameof(ISettings.NatcAutoRespond),
            nameof(ISettings.NatcAutoTransponder),
            nameof(ISettings.NatcAutoTune),
            nameof(ISettings.NatcCockpitRadioControls),
            nameof(ISettings.NatcFlightRules),
            nameof(ISettings.NatcGsxArrival),
            nameof(ISettings.NatcGsxDeparture),
            nameof(ISettings.NatcMapTaxiRoute),
            nameof(ISettings.NatcSimTraffic),
            nameof(ISettings.NatcTaxiArrows),
            nameof(ISettings.NatcTrafficActiveDensity),
            nameof(ISettings.NatcTrafficParkedDensity),
            nameof(ISettings.NatcVfrPlanSource),
            nameof(ISettings.NatcVfrRegion),
        };

        protected override void Build()
        {
            // Cards appear in the order they are added, so this call order is the on-screen order
            // of the cards.
            BuildEngine();
            BuildComms();
            BuildGsx();
            BuildTraffic();
        }

        private void BuildEngine()
        {
            var form = AddCard("natc.settings.title");
            form.AddSwitch("natc.settings.enableNatc", Settings.EnableNatc, v => Settings.EnableNatc = v);
            // Option positions must match AtcLanguageIndex and LanguageAt: Auto 0, Chinese 1,
            // Japanese 2, English 3.
            form.AddSelect("atc.settings.language", Options("atc.settings.languageAuto", "atc.settings.languageZh", "atc.settings.languageJa", "atc.settings.languageEn"),
                AtcLanguageIndex(Settings.AtcLanguage), i => Settings.AtcLanguage = LanguageAt(i));
            // The select index and the enum value are the same number, so the option order must
            // follow the enum's numeric values from zero.
            form.AddSelect("natc.settings.vfrRegion", Options("natc.settings.vfrRegionAuto", "natc.settings.vfrRegionUs", "natc.settings.vfrRegionUk", "natc.settings.vfrRegionAu"),
                (int)Settings.NatcVfrRegion, i => Settings.NatcVfrRegion = (NatcVfrRegion)i);
            // These start as null because PlanRows and the select callbacks capture them before
            // they are assigned, so PlanRows must not run until both are set.
            FormRow planSource = null, planFile = null;
            // The source row shows only for VFR, and the file row only when the source row shows
            // and File is chosen. For example, VFR with a non-File source shows the source row
            // alone.
            void PlanRows() { planSource.Visible = Settings.NatcFlightRules == NatcFlightRules.Vfr; planFile.Visible = planSource.Visible && Settings.NatcVfrPlanSource == NatcVfrPlanSource.File; }
            // The new value is stored before PlanRows runs, so the refresh reads the updated
            // setting.
            form.AddSelect("natc.settings.flightRules", Options("natc.settings.flightRulesPlan", "natc.settings.flightRulesIfr", "natc.settings.flightRulesVfr"), (int)Settings.NatcFlightRules, i => { Settings.NatcFlightRules = (NatcFlightRules)i; PlanRows(); });
            planSource = form.AddSelect("natc.settings.vfrPlanSource", Options("natc.settings.vfrPlanSimbrief", "natc.settings.vfrPlanMsfs", "natc.settings.vfrPlanFile"), (int)Settings.NatcVfrPlanSource, i => { Settings.NatcVfrPlanSource = (NatcVfrPlanSource)i; PlanRows(); });
            // A null path is stored as an empty string.
            planFile = form.AddFile("natc.settings.vfrPlanFilePath", Settings.NatcVfrPlanFile,
                "MSFS Flight Plan (*.pln)|*.pln|Little Nav Map Plan (*.lnmpln)|*.lnmpln", v => Settings.NatcVfrPlanFile = v ?? "");
            // Sets the first visibility now that both rows exist.
            PlanRows();
        }

        /// <summary>
        /// Any value other than the three named languages, including Auto, maps to position 0.
        /// </summary>
        private static int AtcLanguageIndex(AtcLanguage l) => l switch
        {
            AtcLanguage.English => 3, AtcLanguage.Japanese => 2, AtcLanguage.Chinese => 1, _ => 0,
        };

        /// <summary>
        /// This is the inverse of AtcLanguageIndex, and any index outside 1 to 3 gives Auto.
        /// </summary>
        private static AtcLanguage LanguageAt(int i) => i switch
        {
            3 => AtcLanguage.English, 2 => AtcLanguage.Japanese, 1 => AtcLanguage.Chinese, _ => AtcLanguage.Auto,
        };

        private void BuildComms()
        {
            var form = AddCard("natc.settings.groupComms");
            var switches = form.AddSwitchGrid();
            switches.Add("natc.settings.autoTune", Settings.NatcAutoTune, v => Settings.NatcAutoTune = v);
            switches.Add("natc.settings.autoTransponder", Settings.NatcAutoTransponder, v => Settings.NatcAutoTransponder = v);
            switches.Add("natc.settings.autoRespond", Settings.NatcAutoRespond, v => Settings.NatcAutoRespond = v);
            switches.Add("natc.settings.autoRequestTaxi", Settings.NatcAutoRequestTaxi, v => Settings.NatcAutoRequestTaxi = v);
            switches.Add("natc.settings.taxiArrows", Settings.NatcTaxiArrows, v => Settings.NatcTaxiArrows = v);
            switches.Add("natc.settings.mapTaxiRoute", Settings.NatcMapTaxiRoute, v => Settings.NatcMapTaxiRoute = v);
            // This stays null until ApplyMode is assigned below, and the ?. call skips it if the
            // switch fires before then.
            Action cockpitChanged = null;
            switches.Add("natc.settings.cockpitRadio", Settings.NatcCockpitRadioControls,
                v => { Settings.NatcCockpitRadioControls = v; cockpitChanged?.Invoke(); });

            SkSlider slider = null; SkLabel readout = null;
            // While cockpit mode is on, the callback does not save, so AtcVoiceVolume is never
            // overwritten by the radio value the slider mirrors.
            var volumeRow = form.AddSlider("natc.settings.voiceVolume", Settings.AtcVoiceVolume, 0, 100,
                v => { if (!Settings.NatcCockpitRadioControls) Settings.AtcVoiceVolume = v; },
                out slider, out readout, null);
            // When Sim is null, volume is null and Com1Percent reports 0.
            var volume = SettingsSection.Sim?.Var("S:COM VOLUME:1|percent over 100");
            // Polls four times a second, and ApplyMode enables it only in cockpit mode.
            var poll = new System.Windows.Forms.Timer { Interval = 250 };
            // -1 is never a valid percentage, so the first SyncSlider call always writes the
            // controls.
            int shown = -1;
            void SyncSlider(int value)
            {
                // Skips unchanged values so the 250 ms poll touches the controls only on a real
                // change.
                if (shown == value) return;
                shown = value; slider.Value = value; readout.Text = UiText.Raw(value.ToString());
            }
            // Clamps the 0..1 reading before scaling. For example, 0.456 gives 46 and 1.3 gives
            // 100.
            int Com1Percent() => volume is null ? 0 : (int)Math.Round(Math.Max(0.0, Math.Min(1.0, volume.Value)) * 100);
            // One source of truth: COM1's own volume when the cockpit radios drive transmit.
            void ApplyMode()
            {
                var cockpit = Settings.NatcCockpitRadioControls;
                volumeRow.Enabled = !cockpit;
                poll.Enabled = cockpit;
                // Forces the next SyncSlider to write even if the new source has the same number
                // as the one shown.
                shown = -1;
                SyncSlider(cockpit ? Com1Percent() : Settings.AtcVoiceVolume);
            }
            cockpitChanged = ApplyMode;
            poll.Tick += (_, _) => SyncSlider(Com1Percent());
            // Applies the current mode once while building.
            cockpitChanged();
        }

        private void BuildGsx()
        {
            var switches = AddCard("natc.settings.groupGsx").AddSwitchGrid();
            switches.Add("natc.settings.gsxDeparture", Settings.NatcGsxDeparture, v => Settings.NatcGsxDeparture = v);
            switches.Add("natc.settings.gsxArrival", Settings.NatcGsxArrival, v => Settings.NatcGsxArrival = v);
        }

        private void BuildTraffic()
        {
            var form = AddCard("natc.settings.traffic");
            FormRow parkedRow = null, activeRow = null;
            form.AddSwitch("natc.settings.trafficEnable", Settings.NatcSimTraffic,
                v => { Settings.NatcSimTraffic = v; parkedRow.Enabled = activeRow.Enabled = v; });
            var counts = AtcTrafficDensity.ParkedCounts;
            // The slider moves over positions in counts, not over counts themselves. For example,
            // position 2 stores counts[2] and shows that count as its label.
            parkedRow = form.AddSlider("natc.settings.parkedDensity",
                AtcTrafficDensity.ParkedLevel(Settings.NatcTrafficParkedDensity),
                0, counts.Length - 1,
                v => Settings.NatcTrafficParkedDensity = counts[v],
                v => counts[v].ToString());
            // Active density is stored as the raw slider value, 0 to 200.
            activeRow = form.AddSlider("natc.settings.activeDensity",
                Settings.NatcTrafficActiveDensity, 0, 200,
                v => Settings.NatcTrafficActiveDensity = v, v => v.ToString());
            // Sets the first enabled state from the stored switch.
            parkedRow.Enabled = activeRow.Enabled = Settings.NatcSimTraffic;
        }
    }
}
