/*
 * Builds the Weather settings page: injection, effects, turbulence and weather-hold cards, then an
 * attribution block. Each control writes its Settings property straight from its change callback,
 * and Hint attaches a tooltip key to the row. A one-second WinForms timer polls the weather
 * service's turbulence and SayIntentions status on a worker thread. It stores both snapshots in
 * fields and rebinds two value labels. Those labels compute their text on demand through the
 * turbText and siText properties, so each line reflects the latest snapshot.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Functions.Weather.Inject;
using quadaTro.Functions.Weather.Strata.Frame;
using quadaTro.Functions.Weather.Strata.Live;
using quadaTro.Core.Settings;

namespace quadaTro.Forms.Pages.Settings.Sections
{
    /// <summary>
    /// Weather tab: MSFS injection (depiction, target edition), effects, turbulence, weather holds and live status.
    /// </summary>
    [Section("weather", "settings.cat.weather", "CloudOutline", 8, Dlc = "weather", DlcLock = "weather.settings.subscribe")]
    internal sealed class WeatherSection : SettingsSection
    {
        /// <summary>
        /// Latest polled snapshots. They stay null before the first tick and while no weather
        /// service is present, and the text properties treat null as not running.
        /// </summary>
        private WxTurbulenceStatus turbStatus;
        private WxSayIntentionsStatus sayIntentions;

        /// <summary>Severity channels in display order.</summary>
        private static readonly string[] Channels = { "cat", "mtw", "cloud", "conv", "low", "chop" };

        /// <summary>
        /// Lists by name every setting bound by a control in Build, 24 in all; a newly added
        /// control needs its name here too.
        /// </summary>
        protected override string[] ResetKeys => new[]
        {
            "WeatherArrivalHoldNm", "WeatherAutoFreeze", "WeatherAutoFreezeFt", "WeatherCloudCoverCap", "WeatherCloudDensity", "WeatherDepartureHoldFt", "WeatherDepiction",
            "WeatherFollowSayIntentions", "WeatherInjectEnabled", "WeatherLookaheadNm", "WeatherMorph", "WeatherRouteArmed", "WeatherTargetSim", "WeatherTransition",
            "WeatherTurbChop", "WeatherTurbCloud", "WeatherTurbCoexist", "WeatherTurbConv", "WeatherTurbCat", "WeatherTurbFelt", "WeatherTurbLow", "WeatherTurbMtw", "WeatherTurbSevere", "WeatherTurbulence"
        };

        protected override void Build()
        {
            var inject = AddCard("weather.settings.inject");
            Hint(inject.AddSwitchGrid().Add("weather.settings.enable", Settings.WeatherInjectEnabled, v => Settings.WeatherInjectEnabled = v),
                "weather.settings.enableHint");
            // The segment index is cast straight to the enum, so the option order must match the
            // enum's value order; the same holds for the other segmented controls.
            Hint(inject.AddSegmented("weather.settings.depiction",
                Options("weather.settings.depictionPreset", "weather.settings.depictionPassive"),
                (int)Settings.WeatherDepiction, i => Settings.WeatherDepiction = (WeatherDepiction)i), "weather.settings.depictionHint");
            Hint(inject.AddSegmented("weather.settings.targetSim",
                Options("weather.settings.targetAuto", UiText.Raw("MSFS 2024"), UiText.Raw("MSFS 2020")),
                (int)Settings.WeatherTargetSim, i => Settings.WeatherTargetSim = (WeatherTargetSim)i), "weather.settings.targetSimHint");
            var refresh = Ui.Button("weather.settings.refreshNow", "RefreshOutline", Kind.None);
            // With no weather service, the button does nothing.
            refresh.Click += (s, e) => Weather?.RefreshNow();
            Hint(inject.AddAction("weather.settings.refresh", refresh), "weather.settings.refreshHint");

            var effects = AddCard("weather.settings.effects");
            effects.AddSegmented("weather.settings.transition", Options("weather.settings.transGlacial", "weather.settings.transCinematic", "weather.settings.transSmooth", "weather.settings.transFast"),
                (int)Settings.WeatherTransition, i => Settings.WeatherTransition = (WeatherTransition)i);
            Hint(effects.AddSwitchGrid().Add("weather.settings.morph", Settings.WeatherMorph, v => Settings.WeatherMorph = v),
                "weather.settings.morphHint");
            // Coverage cap ranges from 40 to 100 percent; cloud density below ranges from 75 to
            // 150 percent.
            Hint(effects.AddSlider("weather.settings.coverageCap", Settings.WeatherCloudCoverCap, 40, 100, v => Settings.WeatherCloudCoverCap = v, v => v + "%"),
                "weather.settings.coverageCapHint");
            effects.AddSlider("weather.settings.cloudDensity", Settings.WeatherCloudDensity, 75, 150, v => Settings.WeatherCloudDensity = v, v => v + "%");
            Hint(effects.AddNumber("weather.settings.lookahead", Settings.WeatherLookaheadNm, 0, 100, v => Settings.WeatherLookaheadNm = (int)v, "NM", step: 5), "weather.settings.lookaheadHint");
            var policy = effects.AddSwitchGrid();
            Hint(policy.Add("weather.settings.routeArmed", Settings.WeatherRouteArmed, v => Settings.WeatherRouteArmed = v), "weather.settings.routeArmedHint");
            Hint(policy.Add("weather.settings.followSi", Settings.WeatherFollowSayIntentions, v => Settings.WeatherFollowSayIntentions = v), "weather.settings.followSiHint");
            effects.AddValue("weather.settings.siStatus", UiText.From(() => siText), out var siLabel);

            var turb = AddCard("weather.settings.turbCard");
            Hint(turb.AddSwitchGrid().Add("weather.settings.turbFelt", Settings.WeatherTurbFelt, v => Settings.WeatherTurbFelt = v), "weather.settings.turbFeltHint");
            // Stored as a percentage from 0 to 200 but shown as a multiplier, e.g. 150 becomes
            // "×1.50".
            Hint(turb.AddSlider("weather.settings.turbIntensity", Settings.WeatherTurbulence, 0, 200,
                v => Settings.WeatherTurbulence = v, v => "×" + (v / 100.0).ToString("0.00")), "weather.settings.turbIntensityHint");
            Hint(turb.AddSegmented("weather.settings.turbCoexist",
                Options("weather.settings.turbCoexistAuto", "weather.settings.turbCoexistAdd", "weather.settings.turbCoexistYield"),
                (int)Settings.WeatherTurbCoexist, i => Settings.WeatherTurbCoexist = (WeatherTurbCoexist)i), "weather.settings.turbCoexistHint");
            Hint(turb.AddSwitchGrid().Add("weather.settings.turbSevere", Settings.WeatherTurbSevere, v => Settings.WeatherTurbSevere = v), "weather.settings.turbSevereHint");
            turb.AddSection("weather.settings.turbChannels");
            var channels = turb.AddSwitchGrid();
            // Lays the six channel switches out as two rows of three.
            channels.MaxColumns = 3;
            channels.Add("weather.turb.ch.cat", Settings.WeatherTurbCat, v => Settings.WeatherTurbCat = v);
            channels.Add("weather.turb.ch.mtw", Settings.WeatherTurbMtw, v => Settings.WeatherTurbMtw = v);
            channels.Add("weather.turb.ch.cloud", Settings.WeatherTurbCloud, v => Settings.WeatherTurbCloud = v);
            channels.Add("weather.turb.ch.conv", Settings.WeatherTurbConv, v => Settings.WeatherTurbConv = v);
            channels.Add("weather.turb.ch.low", Settings.WeatherTurbLow, v => Settings.WeatherTurbLow = v);
            channels.Add("weather.turb.ch.chop", Settings.WeatherTurbChop, v => Settings.WeatherTurbChop = v);
            turb.AddFull(new SkLabel { Text = "weather.settings.turbChannelsNote", FontPx = 9f, Wrap = true });
            turb.AddValue("weather.settings.turbNow", UiText.From(() => turbText), out var turbLabel);

            var hold = AddCard("weather.settings.hold");
            Hint(hold.AddSwitchGrid().Add("weather.settings.autoFreeze", Settings.WeatherAutoFreeze, v => Settings.WeatherAutoFreeze = v),
                "weather.settings.autoFreezeHint");
            hold.AddNumber("weather.settings.freezeAlt", Settings.WeatherAutoFreezeFt, 1000, 10000, v => Settings.WeatherAutoFreezeFt = (int)v, "ft", step: 500);
            Hint(hold.AddNumber("weather.settings.arrivalHold", Settings.WeatherArrivalHoldNm, 15, 60, v => Settings.WeatherArrivalHoldNm = (int)v, "NM", step: 5), "weather.settings.arrivalHoldHint");
            Hint(hold.AddNumber("weather.settings.departureHold", Settings.WeatherDepartureHoldFt, 2000, 10000, v => Settings.WeatherDepartureHoldFt = (int)v, "ft", step: 500), "weather.settings.departureHoldHint");

            AddBlock(new SkLabel { Text = "weather.settings.attribution", FontPx = 9f, Wrap = true });

            // Captured by the tick handler to skip a tick while the previous poll is still
            // awaiting, so slow polls never overlap.
            bool busy = false;
            // Storing the snapshots and then reassigning the label texts makes both labels read
            // the new values.
            void Apply(WxTurbulenceStatus t, WxSayIntentionsStatus si)
            {
                turbStatus = t;
                sayIntentions = si;
                turbLabel.Text = UiText.From(() => turbText);
                siLabel.Text = UiText.From(() => siText);
            }
            // Seeds both labels with their null-status text before the first tick.
            Apply(null, null);
            // A WinForms timer ticks on the UI thread, and the await resumes there, so Apply
            // always runs on the UI thread.
            var timer = new Timer { Interval = 1000 };
            timer.Tick += async (s, e) =>
            {
                if (busy) return;
                busy = true;
                try
                {
                    // The service reference is captured once so both statuses come from the same
                    // instance even if Weather changes mid-poll.
                    var w = Weather;
                    var (t, si) = await Task.Run(() => (w?.TurbulenceStatus, w?.SayIntentionsStatus));
                    Apply(t, si);
                }
                finally { busy = false; }
            };
            timer.Start();
        }

        private static void Hint(FormRow row, string key) => row.Root.ToolTip = key;

        /// <summary>One-line turbulence summary: the ride and its dominant channel, the module state and the native sources being topped up.</summary>
        private string turbText
        {
            get
            {
                // A null snapshot means the turbulence module is not running.
                if (turbStatus is not { } t) return Tr.T("weather.turb.notRunning");
                var parts = new List<string>();
                // A missing current reading counts as "smooth".
                string ride = t.Now?.Ride ?? "smooth";
                parts.Add(Tr.T("weather.turb.ride." + ride));
                // The dominant channel is added only for a non-smooth ride, and only if it is one
                // of the six known channels, so unknown names never form a translation key.
                if (ride != "smooth" && t.Now?.Dominant is { } d && Channels.Contains(d)) parts.Add(Tr.T("weather.turb.ch." + d));
                // A missing module state falls back to "no-sim".
                parts.Add(Tr.T("weather.turb.module." + (t.Module?.State ?? "no-sim")));
                // Collects the distinct, non-empty With values of entries owned by "topup", so two
                // entries with the same source are listed once. The part is added only when at
                // least one remains.
                if (t.Ownership?.Where(o => o.Owner == "topup" && !string.IsNullOrEmpty(o.With)).Select(o => o.With).Distinct().ToList() is { Count: > 0 } native)
                    parts.Add(Tr.F("weather.turb.topup", ("value", string.Join(", ", native))));
                // Parts are joined with a middle dot, e.g. ride · channel · module state · top-up
                // list.
                return string.Join(" · ", parts);
            }
        }

        /// <summary>SayIntentions status in one line: the phase, the flight's route and what it is waiting for.</summary>
        private string siText
        {
            get
            {
                // A null snapshot while following is enabled reads as not running, since no poll
                // has delivered yet. A null snapshot with following off, or a snapshot with Follow
                // false, reads as off.
                if (sayIntentions is not { Follow: true } x) return Tr.T(sayIntentions == null && Settings.WeatherFollowSayIntentions ? "weather.turb.notRunning" : "weather.si.phase.off");
                // Following is on but no SayIntentions session was found.
                if (!x.Detected) return Tr.T("weather.si.notDetected");
                string line = Tr.T("weather.si.phase." + x.Phase);
                // The route is appended only when a flight is known, and the waiting reason only
                // when one is set.
                if (x.Flight is not null) line += " · " + x.Flight.Origin + " → " + x.Flight.Destination;
                if (x.WaitingFor is { } w) line += " · " + Tr.T("weather.si.waiting." + w);
                return line;
            }
        }
    }
}
