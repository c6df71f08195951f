/*
 * Builds the announcement and speech settings page as a series of cards, each row bound to a
 * Settings property through a starting value and a write callback. The first two cards are marked
 * subscription-only right after they are built, by taking the last entry of Cards. The engine card
 * holds two groups of rows and shows one group or the other based on the selected engine. The
 * standard rows are kept in fields and the advanced rows in a local list, and the selector's
 * callback updates both. Two buttons run asynchronous speech calls and report the result through
 * dialogs.
 */
using System;
using System.Collections.Generic;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Core.Speech;
using quadaTro.Core.Pa;

namespace quadaTro.Forms.Pages.Settings.Sections
{
    /// <summary>
    /// Subscription gating is applied per card through SubscriptionOnly in Build, not to the whole
    /// section.
    /// </summary>
    [Section("broadcast", "settings.cat.broadcast", "MegaphoneOutline", 2, Free = true)]
    internal sealed class BroadcastSection : SettingsSection
    {
        /// <summary>
        /// These are fields because the engine selector's callback is created before these rows and
        /// reads them when it fires.
        /// </summary>
        FormRow standardTest, standardSpeed;

        protected override string[] ResetKeys => new[]
        {
            nameof(ISettings.AdvancedTtsSpeed), nameof(ISettings.AnnouncementVolume), nameof(ISettings.ApproachAglFt),
            nameof(ISettings.AtcTtsSpeed), nameof(ISettings.AtcVoiceSource),
            nameof(ISettings.BgmVolume), nameof(ISettings.BroadcastTtsEngine), nameof(ISettings.CabinVoiceSource), nameof(ISettings.DescentAglFt), nameof(ISettings.EnableBgm), nameof(ISettings.EnableGsx),
            nameof(ISettings.FirstOfficerVoiceSource), nameof(ISettings.LandingGroundSpeedKt), nameof(ISettings.LocalTtsSpeed),
            nameof(ISettings.OfficialPaTtsSupplement),
            nameof(ISettings.TakeoffAglFt),
        };

        protected override void Build()
        {
            AddSubscriptionNotice("settings.sub.ttsTitle", "settings.sub.paDesc");
            BuildTtsEngine();
            // Cards[^1] is the card the previous call just added, so each SubscriptionOnly must
            // come directly after its Build call.
            SubscriptionOnly(Cards[^1]);
            BuildCrewVoiceSources();
            SubscriptionOnly(Cards[^1]);
            BuildVolumes();
            BuildThresholds();
            BuildFolders();
        }

        private void BuildTtsEngine()
        {
            var form = AddCard("broadcastTtsEngine");
            var advancedRows = new List<FormRow>();
            // Position 1 means Ai, and any other stored engine shows as Standard.
            form.AddSegmented("broadcastTtsEngine",
                Options("broadcastTtsStandard", "broadcastTtsAdvanced"),
                Settings.BroadcastTtsEngine == BroadcastTtsEngine.Ai ? 1 : 0,
                i =>
                {
                    Settings.BroadcastTtsEngine = i == 1 ? BroadcastTtsEngine.Ai : BroadcastTtsEngine.Standard;
                    foreach (var row in advancedRows) row.Visible = i == 1;
                    // The advanced rows show only at position 1, and the speed and listen rows
                    // only at 0.
                    standardTest.Visible = standardSpeed.Visible = i == 0;
                });

            // Test the voice the announcements will actually speak in.
            var listen = Ui.Button("settings.tts.listen", "PlayOutline", Kind.Outline);
            // Busy is cleared in finally, so the button recovers even if the speech call throws.
            listen.Click += async (_, _) =>
            {
                if (Speech is null) return;
                listen.Busy = true;
                try
                {
                    // The sample uses the voice for the current UI language and the standard speed
                    // setting.
                    var voice = AppLanguages.VoiceOf(Tr.Language);
                    var ok = await Speech.SpeakAsync(new SpeechRequest
                    {
                        Language = voice,
                        Text = Tr.T("settings.tts.sample"),
                        Effect = SpeechEffect.Complete,
                        SpeedPercent = Settings.LocalTtsSpeed,
                    });
                    // A false result gives a warning, not an error.
                    if (!ok) Dialogs.Warn(Tr.T("settings.tts.listen"), Tr.T("settings.tts.unavailable"));
                }
                finally { listen.Busy = false; }
            };
            // Speed is stored as a percentage from 50 to 200.
            standardSpeed = form.AddSlider("localTtsSpeed", Settings.LocalTtsSpeed, 50, 200, v => Settings.LocalTtsSpeed = v, v => v + "%");
            standardTest = form.AddAction("settings.tts.listen", listen);
            // Sets the first visibility of the standard rows from the stored engine.
            standardTest.Visible = standardSpeed.Visible = Settings.BroadcastTtsEngine != BroadcastTtsEngine.Ai;
            advancedRows.Add(form.AddInput("aiTtsHost", Settings.AiTtsHost, v => Settings.AiTtsHost = v, UiText.Raw("127.0.0.1")));
            // The port is limited to 1 to 65535 and stored as an int.
            advancedRows.Add(form.AddNumber("aiTtsPort", Settings.AiTtsPort, 1, 65535, v => Settings.AiTtsPort = (int)v, null, 1, 0));
            // Stored as a fraction but edited as a percent. For example, 1.25 shows as 125, and
            // moving the slider to 80 stores 0.8.
            var advanced = form.AddSlider("advancedTtsSpeed", (int)Math.Round(Settings.AdvancedTtsSpeed * 100), 50, 150, v => Settings.AdvancedTtsSpeed = v / 100.0, v => v + "%");
            advancedRows.Add(advanced);
            var test = Ui.Button("broadcastTtsTest", "PulseOutline", Kind.Outline);
            test.Click += async (_, _) =>
            {
                if (AdvancedSpeech is null) return;
                test.Busy = true;
                try
                {
                    var result = await AdvancedSpeech.SelfTestAsync();
                    // On success, the service message is added on a new line under the OK text.
                    if (result.Success) Dialogs.Success(Tr.T("broadcastTtsTest"), Tr.T("settings.ttsTestOk") + Environment.NewLine + result.Message);
                    else Dialogs.Error(Tr.T("broadcastTtsTest"), result.Message);
                }
                finally { test.Busy = false; }
            };
            var download = Ui.Button("aiTtsDownload", "CloudDownloadOutline", Kind.Outline);
            // UseShellExecute hands the link to the shell, which opens it in the default handler.
            download.Click += (_, _) => System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = "https://downloads.example/index.html", UseShellExecute = true });
            advancedRows.Add(form.AddButtons(test, download));
            // Sets the first visibility of the advanced rows, the opposite of the standard rows.
            foreach (var row in advancedRows) row.Visible = Settings.BroadcastTtsEngine == BroadcastTtsEngine.Ai;
        }

        private void BuildCrewVoiceSources()
        {
            var form = AddCard("settings.crewVoiceSource");
            VoiceSource(form, "settings.crewVoiceSource.foCallouts", Settings.FirstOfficerVoiceSource, v => Settings.FirstOfficerVoiceSource = v);
            VoiceSource(form, "settings.crewVoiceSource.cabin", Settings.CabinVoiceSource, v => Settings.CabinVoiceSource = v);
            VoiceSource(form, "settings.crewVoiceSource.atc", Settings.AtcVoiceSource, v => Settings.AtcVoiceSource = v);
            form.AddSlider("settings.crewVoiceSource.atcSpeed", Settings.AtcTtsSpeed, 50, 200, v => Settings.AtcTtsSpeed = v, v => v + "%");
            form.AddFull(Ui.Muted("settings.crewVoiceSourceHint", 10, true), 0);
        }

        /// <summary>
        /// The option position is cast straight to C2gVoiceSource, so the two options must follow
        /// its numeric order.
        /// </summary>
        private static void VoiceSource(FormPanel form, UiText title, C2gVoiceSource value, Action<C2gVoiceSource> changed)
        {
            form.AddSegmented(title,
                Options("c2g.settings.voiceSourcePack", "c2g.settings.voiceSourceTts"),
                (int)value, i => changed((C2gVoiceSource)i), out SkTabStrip tabs);
            tabs.Uniform = true;
        }

        private void BuildVolumes()
        {
            var form = AddCard("functionVolume");
            // Passing null for the switch value and callback gives a row with only a volume
            // slider.
            form.AddSwitchSlider("announcementVolume", null, null, Settings.AnnouncementVolume, 0, 100, v => Settings.AnnouncementVolume = v);
            // BGM switch and volume occupy one shared row, not two.
            form.AddSwitchSlider("enableBgm",
                Settings.EnableBgm, v => Settings.EnableBgm = v,
                Settings.BgmVolume, 0, 100, v => Settings.BgmVolume = v);
            form.AddSwitch("enableGsx", Settings.EnableGsx, v => Settings.EnableGsx = v);
            form.AddSwitch("settings.officialPaTtsSupplement", Settings.OfficialPaTtsSupplement, v => Settings.OfficialPaTtsSupplement = v);
            form.AddFull(Ui.Muted("settings.officialPaTtsSupplementHint", 10, true), 0);
        }

        private void BuildThresholds()
        {
            var form = AddCard("broadcastSettings");
            // Altitude thresholds are in feet, 0 to 50000 in steps of 100, and ground speed below
            // is in knots, 0 to 300 in steps of 5.
            form.AddNumber("takeoffAglFt", Settings.TakeoffAglFt, 0, 50000, v => Settings.TakeoffAglFt = (int)v, "ft", 100);
            form.AddNumber("descentAglFt", Settings.DescentAglFt, 0, 50000, v => Settings.DescentAglFt = (int)v, "ft", 100);
            form.AddNumber("approachAglFt", Settings.ApproachAglFt, 0, 50000, v => Settings.ApproachAglFt = (int)v, "ft", 100);
            form.AddNumber("landingGroundSpeedKt", Settings.LandingGroundSpeedKt, 0, 300, v => Settings.LandingGroundSpeedKt = (int)v, "kt", 5);
        }

        private void BuildFolders()
        {
            var form = AddCard("settings.groupFiles");
            // The out parameter returns the text box so its placeholder can be set afterwards.
            form.AddFolder("broadcastDirectory", Settings.BroadcastDirectory, v => Settings.BroadcastDirectory = v, out var dir);
            // An empty store setting resolves to this, so the box shows where files actually go.
            dir.Placeholder = UiText.Raw(PaPaths.DefaultRoot);
        }
    }
}
