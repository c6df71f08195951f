/*
 * Builds the recording settings page and keeps it in step with the stored settings. The page is
 * made of a master switch, cards bound to the Replay functions' options object that save on every
 * change, a subscription notice, the Landing recorder card and an export card. ShowDetails
 * controls visibility: with the master switch off it hides every card after the first, and it
 * hides the Landing card whenever no subscription is active. It runs when the switch flips, when
 * the license changes and at the end of Build. ShowExport rebuilds the encoder dropdown from the
 * landing recording store and runs again when that store reports new detection results or when
 * texts are reapplied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using License = quadaTro.Core.Auth.License;
using quadaTro.Core.I18n;
using quadaTro.Core.Replay;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Functions.Replay;

namespace quadaTro.Forms.Pages.Settings.Sections
{
    /// <summary>
    /// settings.cat.recording — the Replay core (general toggle and details) then the Landing recorder,
    /// shown only with an active subscription. The Replay core reads/writes the ReplayOptions fields;
    /// the Landing block reads/writes the Landing recording settings and reflects the export store's
    /// live ffmpeg/encoder detection.
    /// </summary>
    [Section("recording", "settings.cat.recording", "VideocamOutline", 10)]
    sealed class RecordingSection : SettingsSection
    {
        /// <summary>
        /// Null until Build runs; ShowExport returns early while export is null.
        /// </summary>
        FormPanel export;
        Card landingCard;
        /// <summary>
        /// Export rows whose visibility or enabled state ShowExport sets from ffmpeg availability.
        /// </summary>
        FormRow noFfmpeg, encoderRow, bitrate;
        SkSelect encoder;
        /// <summary>
        /// Encoder keys parallel to the encoder dropdown's options, so a selected index maps
        /// straight to a key. ShowExport replaces the list on every rebuild.
        /// </summary>
        List<string> encoders = new();

        public RecordingSection()
        {
        }

        // The shared "Restore defaults" resets the recording switch and Landing Recording.
        protected override string[] ResetKeys => new[]
        {
            nameof(AppSettings.LandingRecEnabled), nameof(AppSettings.LandingRecEncoder), nameof(AppSettings.LandingRecFps),
            nameof(AppSettings.LandingRecKeepCount), nameof(AppSettings.LandingRecMaxSeconds), nameof(AppSettings.LandingRecStopGs),
            nameof(AppSettings.LandingRecStopSignal), nameof(AppSettings.LandingRecVideoBitrateMbps), nameof(AppSettings.RecordingEnabled),
        };

        /// <summary>
        /// Display names for the hardware encoder keys. Any other key, including "cpu", falls back
        /// to the translated CPU label in EncoderName.
        /// </summary>
        static readonly Dictionary<string, string> EncoderNames = new()
        {
            ["nvenc"] = "NVIDIA GPU (NVENC)", ["qsv"] = "Intel GPU (Quick Sync)", ["amf"] = "AMD GPU (AMF)",
        };

        protected override void Build()
        {
            // Replay core.
            AddCard("recordingMasterTitle").AddSwitch("recordingEnabled", Settings.RecordingEnabled, v =>
            {
                // The value is stored before ShowDetails runs, because ShowDetails reads
                // Settings.RecordingEnabled to decide which cards to show.
                Settings.RecordingEnabled = v;
                ShowDetails();
            });
            BuildReplay();
            AddSubscriptionNotice("settings.recordingSubscribeTitle", "settings.recordingSubscribeDesc");

            // Landing recorder (hidden without an active subscription).
            var landing = AddCard("landingRecSettingsTitle");
            // AddCard returns the form panel rather than its card, so the card just added is taken
            // from the end of Cards to toggle its visibility later.
            landingCard = Cards[Cards.Count - 1];
            // A change of subscription shows or hides the landing recorder live.
            License.Changed += _ => Core.Threading.UiThread.Post(ShowDetails);

            // Rows that are enabled only while Landing recording is switched on; the switch
            // handler and the initial pass below toggle them together.
            var dependent = new List<FormRow>();
            // Declared ahead of the stop-signal select because that select's callback refers to
            // it. The callback only runs on a later user change, by which time stopGs has been
            // assigned.
            FormRow stopGs = null!;
            landing.AddSwitch("landingRecEnabled", Settings.LandingRecEnabled,
                v =>
                {
                    Settings.LandingRecEnabled = v;
                    foreach (var d in dependent) d.Enabled = v;
                });
            // The option order must match the LandingRecStopSignal enum values, because the
            // selected index is cast directly to the enum.
            dependent.Add(landing.AddSelect("landingRecStopSignal", Options(new UiText[]
            {
                "landingRecStopSignalGs", "landingRecStopSignalBeacon", "landingRecStopSignalLanding",
                "landingRecStopSignalTaxi", "landingRecStopSignalStrobe",
            }), (int)Settings.LandingRecStopSignal, i =>
            {
                Settings.LandingRecStopSignal = (LandingRecStopSignal)i;
                // Switching the stop signal away from GS hides the knots row right away.
                stopGs.Visible = Settings.LandingRecStopSignal == LandingRecStopSignal.Gs;
            }));
            // The ground-speed threshold is only used by the GS stop signal, so it is shown only for that setting.
            stopGs = landing.AddNumber("landingRecStopGs", Settings.LandingRecStopGs, 1, 200,
                v => Settings.LandingRecStopGs = (int)v, "kt", 1);
            // Sets the starting visibility from the saved signal, because the select callback only
            // fires on change.
            stopGs.Visible = Settings.LandingRecStopSignal == LandingRecStopSignal.Gs;
            dependent.Add(stopGs);
            dependent.Add(landing.AddNumber("landingRecFps", Settings.LandingRecFps, 1, 60,
                v => Settings.LandingRecFps = (int)v, "fps", 1));
            dependent.Add(landing.AddNumber("landingRecMaxSeconds", Settings.LandingRecMaxSeconds, 30, 3600,
                v => Settings.LandingRecMaxSeconds = (int)v, "s", 30));
            dependent.Add(landing.AddNumber("landingRecKeepCount", Settings.LandingRecKeepCount, 1, 200,
                v => Settings.LandingRecKeepCount = (int)v));
            // Applies the saved enabled state once, because the switch handler only runs when the
            // user toggles it.
            foreach (var r in dependent) r.Enabled = Settings.LandingRecEnabled;

            // Export: reflects the export store's ffmpeg/encoder detection.
            export = AddCard("settings.recordingExport");
            noFfmpeg = export.AddAlert(Kind.Warning, "landingRecNoFfmpeg");
            // Starts with no options; ShowExport fills them in. The bounds check guards an index
            // outside the current encoders list before Parse maps the key to the enum.
            encoderRow = export.AddSelect("landingRecEncoder", new List<UiText>(), 0,
                i => { if (i >= 0 && i < encoders.Count) Settings.LandingRecEncoder = Parse(encoders[i]); }, out encoder);
            bitrate = export.AddNumber("landingRecBitrate", Settings.LandingRecVideoBitrateMbps, 1, 100,
                v => Settings.LandingRecVideoBitrateMbps = (int)v, "Mbps", 1);
            // Fills the encoder list from whatever the store already knows, before any change
            // notification arrives.
            ShowExport();

            // Live detection: rebuild when the export environment resolves or ffmpeg arrives.
            if (LandingRecordingStore is { } store)
                store.PropertyChanged += OnStoreChanged;
            // Starts loading in the background; detection results reach the page through
            // OnStoreChanged, not through this call.
            LandingRecording?.LoadAsync();

            // Runs last so every card, including the Landing card, exists before visibility is
            // applied.
            ShowDetails();
        }

        /// <summary>Shows recording details only when the master switch is on.</summary>
        void ShowDetails()
        {
            // Starts at 1 so the first card, which holds the master switch, always stays visible.
            for (var i = 1; i < Cards.Count; i++)
                Cards[i].Visible = Settings.RecordingEnabled;
            // The landing recorder needs an active subscription.
            if (landingCard != null && !SubscriptionStatus.IsActive())
                landingCard.Visible = false;
            // Card visibility changes the page height, so layout is measured again.
            InvalidateMeasure();
        }

        void BuildReplay()
        {
            var replayFunctions = Replay;
            // Without replay functions no replay cards are added, and the page holds only the
            // master switch, the notice and the Landing and export cards.
            if (replayFunctions == null) return;
            var o = replayFunctions.Options;
            // Every replay control writes to the shared options object and then saves at once; no
            // separate apply step exists.
            void Saved() => replayFunctions.SaveOptions();

            var record = AddCard("replay.settings.record");
            // The selected index is cast to ReplaySampleRate, so these options must stay in the
            // enum's order. The same holds for the record mode select below.
            record.AddSelect("replay.settings.sampleRate", Options(new UiText[]
                { "replay.settings.sampleFrame", "replay.settings.sampleSixHertz", "replay.settings.sampleOneSecond", "replay.settings.sampleFourSeconds" }),
                (int)o.SampleRate, i => { o.SampleRate = (ReplaySampleRate)i; Saved(); });
            record.AddSwitch("replay.settings.frameRateAuto", o.FrameRateAuto, v => { o.FrameRateAuto = v; Saved(); });
            record.AddNumber("replay.settings.frameRate", o.FrameRate, 1, 120, v => { o.FrameRate = (int)v; Saved(); }, "fps", 1);
            record.AddSelect("replay.settings.recordMode", Options(new UiText[]
                { "replay.settings.modeAircraft", "replay.settings.modeAircraftCamera", "replay.settings.modeCamera" }),
                (int)o.RecordMode, i => { o.RecordMode = (ReplayRecordMode)i; Saved(); });
            record.AddSwitch("replay.settings.useDefaultPath", o.UseDefaultPath, v => { o.UseDefaultPath = v; Saved(); });
            // An empty stored directory is displayed as the default directory; picking a folder
            // stores the chosen path, and a null pick stores "".
            record.AddFolder("replay.settings.directory",
                string.IsNullOrEmpty(o.RecordDirectory) ? replayFunctions.DefaultDirectory : o.RecordDirectory,
                v => { o.RecordDirectory = v ?? ""; Saved(); });
            record.AddInput("replay.settings.prefix", o.FileNamePrefix, v => { o.FileNamePrefix = v ?? ""; Saved(); });
            record.AddSwitch("replay.settings.autoRecord", o.AutoRecord, v => { o.AutoRecord = v; Saved(); });
            record.AddSwitch("replay.settings.triggerEnabled", o.TriggerEnabled,
                v => { o.TriggerEnabled = v; Saved(); });
            // The segmented control maps index 0 to below and 1 to above, stored as the
            // TriggerAbove flag.
            record.AddSegmented("replay.settings.triggerAbove",
                Options(new UiText[] { "replay.settings.below", "replay.settings.above" }),
                o.TriggerAbove ? 1 : 0, i => { o.TriggerAbove = i == 1; Saved(); });
            record.AddNumber("replay.settings.triggerAltitude", o.TriggerAltitude, 0, 60000,
                v => { o.TriggerAltitude = (int)v; Saved(); }, "ft", 100);
            record.AddSwitch("replay.settings.triggerOppositeEnabled", o.TriggerOppositeEnabled,
                v => { o.TriggerOppositeEnabled = v; Saved(); });
            record.AddSegmented("replay.settings.triggerOppositeAbove",
                Options(new UiText[] { "replay.settings.below", "replay.settings.above" }),
                o.TriggerOppositeAbove ? 1 : 0, i => { o.TriggerOppositeAbove = i == 1; Saved(); });
            record.AddNumber("replay.settings.triggerOppositeAltitude", o.TriggerOppositeAltitude, 0, 60000,
                v => { o.TriggerOppositeAltitude = (int)v; Saved(); }, "ft", 100);
            record.AddSwitch("replay.settings.autoLoad", o.AutoLoadAfterRecord,
                v => { o.AutoLoadAfterRecord = v; Saved(); });
            record.AddSwitch("replay.settings.autoExportKml", o.AutoExportKml,
                v => { o.AutoExportKml = v; Saved(); });
            record.AddSwitch("replay.settings.recovery", o.RecoveryEnabled,
                v => { o.RecoveryEnabled = v; Saved(); });
            record.AddSwitch("replay.settings.customLVars", o.CustomLVarsEnabled,
                v => { o.CustomLVarsEnabled = v; Saved(); });
            // Shows the stored LVar names joined by ", "; a null list shows as empty.
            record.AddInput("replay.settings.customLVarList",
                string.Join(", ", (o.CustomLVars ?? new List<ReplayLVar>()).Select(x => x.Name)),
                v =>
                {
                    // The text is split on commas, trimmed, stripped of blanks and cut to the
                    // first five names, and each name gets an "L:" prefix if it lacks one. For
                    // example "A, L:B,,C" becomes L:A, L:B and L:C.
                    o.CustomLVars = (v ?? "").Split(',')
                        .Select(x => x.Trim()).Where(x => x.Length > 0).Take(5)
                        .Select(x => new ReplayLVar { Name = x.StartsWith("L:") ? x : "L:" + x }).ToList();
                    Saved();
                });

            var playback = AddCard("replay.settings.playback");
            playback.AddSwitch("replay.settings.reliveFromStart", o.ReliveFromStart,
                v => { o.ReliveFromStart = v; Saved(); });
            playback.AddSwitch("replay.settings.continueLive", o.ContinueLive,
                v => { o.ContinueLive = v; Saved(); });
            playback.AddSwitch("replay.settings.loadWithoutFlt", o.LoadWithoutFlt,
                v => { o.LoadWithoutFlt = v; Saved(); });
            playback.AddNumber("replay.settings.textDuration", o.DynamicTextDuration, 1, 60,
                v => { o.DynamicTextDuration = (int)v; Saved(); }, "s", 1);
            playback.AddSwitch("replay.settings.overrideCamera", o.OverrideMsfsCamera,
                v => { o.OverrideMsfsCamera = v; Saved(); });
            playback.AddNumber("replay.settings.cameraMomentum", o.CameraMomentum, 0, 100,
                v => { o.CameraMomentum = (int)v; Saved(); });
            playback.AddNumber("replay.settings.cameraSpeed", o.CameraSpeed, 0, 500,
                v => { o.CameraSpeed = (int)v; Saved(); });
            playback.AddNumber("replay.settings.droneRotation", o.DroneRotation, 0, 100,
                v => { o.DroneRotation = (int)v; Saved(); });

            var cam = AddCard("replay.settings.camera");
            cam.AddSection("replay.settings.flyBy");
            // The number control works in decimal, so double options are converted on the way in
            // and out; the last argument sets two decimal places.
            cam.AddNumber("replay.settings.flyByDistance", (decimal)o.FlyByDistance, 0.01m, 5,
                v => { o.FlyByDistance = (double)v; Saved(); }, "mi", 0.05m, 2);
            cam.AddNumber("replay.settings.flyByMaxDistance", (decimal)o.FlyByMaxDistance, 0.05m, 10,
                v => { o.FlyByMaxDistance = (double)v; Saved(); }, "mi", 0.05m, 2);
            cam.AddNumber("replay.settings.flyByAngle", (decimal)o.FlyByAngle, -180, 180,
                v => { o.FlyByAngle = (double)v; Saved(); }, "°", 5);
            cam.AddSection("replay.settings.cameraCycle");
            // CameraCycleTimer is stored in milliseconds but edited in seconds: 2500 shows as 2.5,
            // and entering 0.5 stores 500.
            cam.AddNumber("replay.settings.cameraCycleTimer", o.CameraCycleTimer / 1000m, 0.5m, 600,
                v => { o.CameraCycleTimer = (int)(v * 1000); Saved(); }, "s", 0.5m, 1);
            // Unlike the enum-backed selects, CameraCycleMode is a plain int index stored as is.
            cam.AddSelect("replay.settings.cameraCycleMode", Options(new UiText[]
                { "replay.settings.cycleAuto", "replay.settings.cycleExternal", "replay.settings.cycleInternal", "replay.settings.cycleCustom" }),
                o.CameraCycleMode, i => { o.CameraCycleMode = i; Saved(); });
            // SplitList accepts commas or semicolons, but the list is always displayed joined with
            // commas.
            cam.AddInput("replay.settings.cameraCycleOrder",
                string.Join(", ", o.CameraCycleOrder ?? new List<string>()),
                v => { o.CameraCycleOrder = SplitList(v); Saved(); }, "replay.settings.cameraCycleOrderHint");
            cam.AddSection("replay.settings.director");
            cam.AddInput("replay.settings.cinematicOrder",
                string.Join(", ", o.CinematicOrder ?? new List<string>()),
                v => { o.CinematicOrder = SplitList(v); Saved(); }, "replay.settings.cinematicOrderHint");
            cam.AddNumber("replay.settings.cinematicDistance", o.CinematicDistance, 1, 4,
                v => { o.CinematicDistance = (int)v; Saved(); }, "×", 1);

            // AI aircraft & path markers.
            var ai = AddCard("replay.settings.ai");
            ai.AddSection("replay.settings.ghost");
            ai.AddNumber("replay.settings.ghostDistance", (decimal)o.GhostDistance, 0, 50,
                v => { o.GhostDistance = (double)v; Saved(); }, "mi", 0.05m, 2);
            ai.AddNumber("replay.settings.ghostAltitude", (decimal)o.GhostAltitude, -10000, 10000,
                v => { o.GhostAltitude = (double)v; Saved(); }, "ft", 100);
            ai.AddNumber("replay.settings.ghostAngle", (decimal)o.GhostAngle, -180, 180,
                v => { o.GhostAngle = (double)v; Saved(); }, "°", 15);
            ai.AddSection("replay.settings.pathMarkers");
            ai.AddInput("replay.settings.pathMarkerTitle", o.PathMarkerTitle ?? "",
                v => { o.PathMarkerTitle = (v ?? "").Trim(); Saved(); }, "replay.settings.pathMarkerTitleHint");
            ai.AddNumber("replay.settings.pathMarkerSpacing", o.PathMarkerSpacingFt, 50, 50000,
                v => { o.PathMarkerSpacingFt = (int)v; Saved(); }, "ft", 50);
            // Passes null for the unit, so this count is shown without one.
            ai.AddNumber("replay.settings.pathMarkerMax", o.PathMarkerMax, 10, 500000,
                v => { o.PathMarkerMax = (int)v; Saved(); }, null, 100);

            var audio = AddCard("replay.settings.audio");
            audio.AddSwitch("replay.settings.audioRecord", o.AudioRecordEnabled,
                v => { o.AudioRecordEnabled = v; Saved(); });
            // AudioDevices(true) supplies the input device list and AudioDevices(false) the output
            // list below; both go through AddDeviceSelect.
            AddDeviceSelect(audio, "replay.settings.audioInput", replayFunctions.AudioDevices(true), o.AudioInputDevice,
                v => { o.AudioInputDevice = v; Saved(); });
            audio.AddSwitch("replay.settings.audioPlay", o.AudioPlayEnabled,
                v => { o.AudioPlayEnabled = v; Saved(); });
            AddDeviceSelect(audio, "replay.settings.audioOutput", replayFunctions.AudioDevices(false),
                o.AudioOutputDevice,
                v => { o.AudioOutputDevice = v; Saved(); });
        }

        /// <summary>Splits a comma-separated list, trimming blanks (the camera-cycle / cinematic orders).</summary>
        static List<string> SplitList(string? text)
            => (text ?? "").Split(',', ';').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();

        /// <summary>A dropdown of the named devices; "" is the system default. A device the user once
        /// chose but which is not plugged in now is kept as an entry, so it still reads correctly
        /// instead of silently posting back as the default.</summary>
        static void AddDeviceSelect(FormPanel form, UiText title, IReadOnlyList<string> devices,
            string? current, Action<string> changed)
        {
            // Entry 0 is always "", which stands for the system default device.
            var entries = new List<string> { "" };
            // A null device list adds nothing, leaving only the default entry.
            entries.AddRange(devices ?? Array.Empty<string>());
            // A saved device missing from the current list is appended. For example devices ["Mic
            // A"] with current "Headset" give entries "", "Mic A" and "Headset".
            if (!string.IsNullOrEmpty(current) && !entries.Contains(current)) entries.Add(current);
            // The empty entry gets the translated default label; device names are shown raw,
            // without translation.
            var labels = entries.Select(n => n.Length == 0 ? (UiText)"replay.settings.audioDefault" : UiText.Raw(n)).ToList();
            // A null or empty current selects the default entry at 0, and Math.Max keeps the index
            // at 0 or above.
            form.AddSelect(title, labels, Math.Max(0, entries.IndexOf(current ?? "")),
                i => { if (i >= 0 && i < entries.Count) changed(entries[i]); });
        }

        /// <summary>
        /// A language change rebuilds the export block, so the encoder labels are recreated.
        /// </summary>
        protected override void ApplyTexts() => ShowExport();

        void OnStoreChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only changes to ffmpeg availability or to the encoder list trigger a rebuild; any
            // other store property is ignored.
            if (e.PropertyName is nameof(LandingRecordingStore.FfmpegAvailable) or nameof(LandingRecordingStore.Encoders))
                ShowExport();
        }

        /// <summary>Rebuilds the export block from the store, so it reflects ffmpeg/encoder detection.</summary>
        void ShowExport()
        {
            // The store can raise changes before Build has created the export controls, so the
            // method does nothing until then.
            if (export == null) return;
            var store = LandingRecordingStore;
            // A missing store counts as no ffmpeg, so the warning is shown and the encoder and
            // bitrate rows are disabled.
            var ffmpeg = store?.FfmpegAvailable == true;
            // Without a store the detected list is just "cpu".
            var detected = store?.Encoders ?? new[] { "cpu" };
            noFfmpeg.Visible = !ffmpeg;

            // "auto" is always the first entry, so index 0 maps to Parse's default of Auto.
            encoders = new List<string> { "auto" };
            encoders.AddRange(detected);
            var current = Key(Settings.LandingRecEncoder);
            // The saved encoder stays selectable even when it was not detected, so the dropdown
            // never silently shows another choice.
            if (!encoders.Contains(current)) encoders.Add(current);
            // The first detected key is named in the auto label. For example, detected ["nvenc",
            // "cpu"] with a saved Qsv give the entries auto, nvenc, cpu and qsv, and the auto
            // label ends in "(NVIDIA GPU (NVENC))".
            var best = detected.FirstOrDefault() ?? "cpu";
            var labels = encoders.Select(e => e == "auto"
                ? UiText.From(() => Tr.T("settings.encoderAuto") + " (" + EncoderName(best) + ")")
                : UiText.From(() => EncoderName(e))).ToList();
            // current is in encoders by this point, so IndexOf always finds it.
            encoder.SetOptions(labels, encoders.IndexOf(current));
            // Both rows are enabled only when ffmpeg is available.
            encoderRow.Enabled = bitrate.Enabled = ffmpeg;
        }

        /// <summary>
        /// The enum name is lowercased (Nvenc becomes "nvenc"), so it matches the keys Parse
        /// accepts and the ones EncoderNames lists.
        /// </summary>
        static string Key(LandingRecEncoder e) => e.ToString().ToLowerInvariant();

        /// <summary>
        /// Any unrecognised key, including "auto", maps to Auto.
        /// </summary>
        static LandingRecEncoder Parse(string key) => key switch
        {
            "nvenc" => LandingRecEncoder.Nvenc,
            "qsv" => LandingRecEncoder.Qsv,
            "amf" => LandingRecEncoder.Amf,
            "cpu" => LandingRecEncoder.Cpu,
            _ => LandingRecEncoder.Auto,
        };

        /// <summary>
        /// Keys without a hardware name, such as "cpu" or a key that is not listed, get the
        /// translated CPU label.
        /// </summary>
        static string EncoderName(string code)
            => EncoderNames.TryGetValue(code, out var n) ? n : Tr.T("landingRecEncoderCpu");
    }
}
