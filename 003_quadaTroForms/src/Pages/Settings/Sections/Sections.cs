using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Diagnostics;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Functions.Diagnostics;
using quadaTro.Functions.FirstOfficer;

namespace quadaTro.Forms.Pages.Settings.Sections
{
    /// <summary>
    /// Bug reporting: collects a description, contact details, an optional runtime log and up to
    /// three screenshots, then submits through <see cref="BugReportService"/>. A screenshot can be
    /// pasted from the clipboard as well as picked from disk.
    /// </summary>
    [Section("report", "settings.cat.report", "BugOutline", 15, SubscriptionLock = "settings.bugReportSubscribe")]
    internal sealed class BugReportSection : SettingsSection
    {
        /// <summary>
        /// Longest edge, in pixels, that a stored screenshot may have. A 3840x2160 capture scales
        /// by 0.5 to 1920x1080, and anything already within 1920 on both sides keeps its size.
        /// </summary>
        private const int MaxEdge = 1920;

        /// <summary>
        /// There are always exactly three slots, created in Build. A shot with list index i paints
        /// into thumbs[i], so shots can never hold more entries than there are thumbnails.
        /// </summary>
        private readonly List<SkImage> thumbs = new List<SkImage>();

        /// <summary>
        /// Re-encoded JPEGs, each tagged with a user-visible file name. Kept as bytes rather than
        /// file paths so a clipboard screenshot (which has no path) and a downscaled file are
        /// indistinguishable by the time they are submitted.
        /// </summary>
        private readonly List<KeyValuePair<string, byte[]>> shots = new List<KeyValuePair<string, byte[]>>();
        private BugReportService service;
        private SkTextArea description;
        private SkTextBox contact;
        private SkToggle includeLog;
        private SkLabel logInfo;
        private SkLabel status;
        private SkKey addImage;
        private SkKey pasteImage;
        private SkKey clearImages;
        private SkKey submit;
        private bool busy;

        protected override void Build()
        {
            // With no service the page builds nothing, so every field stays null. ApplyTexts
            // checks for this before calling Show.
            service = BugReports;
            if (service == null) { return; }

            var intro = AddCard("settings.bugReport.title");
            intro.AddAlert(Kind.Info, "settings.bugReport.introTitle", "settings.bugReport.intro");
            intro.AddSection("settings.bugReport.description");
            description = new SkTextArea { FontPx = 11f, Placeholder = "settings.bugReport.descriptionPlaceholder" };
            intro.AddFull(description, 150f);
            // Contact is read straight from the text box at submit time, so the change callback
            // has nothing to do.
            intro.AddInput("settings.bugReport.contact", service.AccountEmail, v => { }, out contact,
                "settings.bugReport.contactPlaceholder");
            // The toggle only re-renders the log-line count. Its value is read when the report is
            // submitted.
            intro.AddSwitch("settings.bugReport.includeLog", true, v => { Show(); }, out includeLog);
            intro.AddSwitch("settings.bugReport.debugLog", Settings.DebugLogging, v => { Settings.DebugLogging = v; });
            intro.AddFull(new SkLabel { Text = "settings.bugReport.debugLogHint", FontPx = 9f, Wrap = true });
            intro.AddValue("settings.bugReport.logLines", UiText.Raw(""), out logInfo);

            var thumbRow = Layouts.Columns("33.33% 33.33% 33.34%", 120f, 8f);
            for (var i = 0; i < 3; i++)
            {
                var thumb = new SkImage { Placeholder = UiText.Format("settings.bugReport.screenshotSlot", ("value", i + 1)) };
                thumbs.Add(thumb);
                thumbRow.Add(thumb);
            }

            var shotCard = AddCard("settings.bugReport.screenshots");
            shotCard.AddFull(thumbRow);
            addImage = Ui.Button("settings.bugReport.addImage", "ImageOutline");
            addImage.Click += (s, e) => AddFromFiles();
            pasteImage = Ui.Button("settings.bugReport.pasteImage", "ClipboardOutline");
            pasteImage.Click += (s, e) => AddFromClipboard();
            clearImages = Ui.Button("settings.bugReport.clearImages", "TrashOutline");
            clearImages.Click += (s, e) => ClearImages();
            shotCard.AddButtons(addImage, pasteImage, clearImages);

            var sendCard = AddCard("settings.bugReport.send");
            submit = Ui.Primary("settings.bugReport.submit", "CloudUploadOutline");
            submit.Click += async (s, e) => await SubmitAsync();
            sendCard.AddButtons(submit);
            sendCard.AddValue("settings.bugReport.status", UiText.Raw(""), out status);
            Show();
        }

        protected override void ApplyTexts() { if (service != null) { Show(); } }

        private void Show()
        {
            logInfo.Text = UiText.Raw(includeLog.Checked
                ? Tr.F("settings.bugReport.logLinesValue", ("value", SessionLog.Count.ToString("N0", System.Globalization.CultureInfo.CurrentCulture)))
                : Tr.T("settings.bugReport.logExcluded"));
            // Status is only overwritten while an upload runs. Otherwise the last result message
            // stays visible across re-renders.
            if (busy) { status.Text = "settings.bugReport.uploading"; }

            // The limit of three here, the checks in AddFromFiles and the number of thumbnail
            // slots all have to agree, or AddShot would index past the end of thumbs.
            var full = shots.Count >= 3;
            addImage.Enabled = !busy && !full;
            pasteImage.Enabled = !busy && !full;
            clearImages.Enabled = !busy && shots.Count > 0;
            submit.Enabled = !busy;
            for (var i = 0; i < thumbs.Count; i++)
            {
                // Slots that hold a shot keep the image that AddShot loaded. Only the trailing
                // empty slots are blanked, so clearing every shot resets all three.
                if (i < shots.Count) { continue; }
                thumbs[i].Load(null);
            }
        }

        /// <summary>
        /// Picks files from disk, routing each through the same re-encode path as a paste so a
        /// phone-camera photograph is not uploaded raw just because it did not pass by the
        /// clipboard. Stops at the cap rather than erroring after adding a third.
        /// </summary>
        private void AddFromFiles()
        {
            using var dialog = new OpenFileDialog
            {
                Multiselect = true,
                Filter = Tr.T("settings.bugReport.imageFilter") + "|*.png;*.jpg;*.jpeg;*.bmp;*.gif",
                CheckFileExists = true,
            };
            if (dialog.ShowDialog(FindForm()) != DialogResult.OK) { return; }
            foreach (var path in dialog.FileNames)
            {
                // The check runs again for each file, so a multi-select of five adds the first
                // ones up to the cap and silently skips the rest.
                if (shots.Count >= 3) { break; }
                try
                {
                    // The whole file is copied into memory first, so the Image does not keep a
                    // lock on the user's file. The stream is still alive while AddShot reads the
                    // image, and both are disposed afterwards.
                    using var stream = new MemoryStream(File.ReadAllBytes(path));
                    using var image = Image.FromStream(stream);
                    AddShot(Path.GetFileNameWithoutExtension(path), image);
                }
                catch (Exception)
                {
                    // One unreadable file warns and moves on. The remaining files are still tried.
                    Dialogs.Warn(Tr.T("settings.bugReport.screenshots"),
                        Tr.F("settings.bugReport.imageUnreadable", ("value", Path.GetFileName(path))), FindForm());
                }
            }
            Show();
        }

        private void AddFromClipboard()
        {
            Image source = null;
            try
            {
                if (Clipboard.ContainsImage()) { source = Clipboard.GetImage(); }
                else if (Clipboard.ContainsFileDropList())
                {
                    // File-manager "copy" puts a path, not pixels.
                    var path = Clipboard.GetFileDropList().Cast<string>().FirstOrDefault();
                    // Only the first dropped path is used. A missing or non-image file throws, is
                    // caught below, and shows up as the empty-clipboard notice.
                    if (path != null) { source = Image.FromStream(new MemoryStream(File.ReadAllBytes(path))); }
                }
            }
            catch (Exception) { source = null; }
            if (source == null)
            {
                Dialogs.Info(Tr.T("settings.bugReport.screenshots"), Tr.T("settings.bugReport.clipboardEmpty"), FindForm());
                return;
            }
            // Disposing here is safe because AddShot has copied the pixels into its own bitmap by
            // the time it returns.
            using (source) { AddShot("clipboard", source); }
            Show();
        }

        /// <summary>
        /// Downscales to <see cref="MaxEdge"/> on the long edge and re-encodes as JPEG. A raw 4K
        /// capture can run to tens of megabytes, which is neither welcome upload traffic for the
        /// report endpoint nor useful for a human reading the report afterwards.
        /// </summary>
        private void AddShot(string name, Image source)
        {
            // Math.Min keeps the factor at 1 or below, so small images are never enlarged. A
            // 1000x4000 portrait gives 1920/4000 = 0.48 and becomes 480x1920.
            var scale = Math.Min(1d, (double)MaxEdge / Math.Max(source.Width, source.Height));
            // The floor of 1 stops a very thin image from rounding down to a zero-pixel side,
            // which the Bitmap constructor would reject.
            var width = Math.Max(1, (int)Math.Round(source.Width * scale));
            var height = Math.Max(1, (int)Math.Round(source.Height * scale));
            byte[] encoded;
            // A 24bpp target has no alpha, which matches JPEG and is why the white fill below
            // matters.
            using (var resized = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                using (var graphics = Graphics.FromImage(resized))
                {
                    // JPEG has no alpha channel, so a transparent PNG would otherwise encode onto
                    // black and come out as an inexplicably dark screenshot in the report.
                    graphics.Clear(System.Drawing.Color.White);
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(source, 0, 0, width, height);
                }
                var encoder = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders()
                    .First(c => c.FormatID == System.Drawing.Imaging.ImageFormat.Jpeg.Guid);
                using var parameters = new System.Drawing.Imaging.EncoderParameters(1);
                using var buffer = new MemoryStream();
                parameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(
                    System.Drawing.Imaging.Encoder.Quality, 82L);
                resized.Save(buffer, encoder, parameters);
                encoded = buffer.ToArray();
            }
            // The index is read before the Add, so it is the slot the new shot occupies and names
            // both its temp file and its thumbnail. Callers check the cap first, so it is at most
            // 2.
            var index = shots.Count;
            shots.Add(new KeyValuePair<string, byte[]>(name + ".jpg", encoded));
            // Thumbnails paint from a file path, so the encoded JPEG is written out briefly to
            // the system temp folder.
            var preview = Path.Combine(Path.GetTempPath(),
                "quadaTro-bugreport-" + index.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".jpg");
            try
            {
                // Load has to finish reading the file before the delete on the next line. If any
                // step throws, the shot stays in the list and only the preview is lost, possibly
                // leaving the temp file behind.
                File.WriteAllBytes(preview, encoded);
                thumbs[index].Load(preview);
                File.Delete(preview);
            }
            catch (Exception) { /* a missing thumbnail never blocks the report itself */ }
        }

        private void ClearImages()
        {
            shots.Clear();
            Show();
        }

        /// <summary>
        /// Awaits the upload so the settings window stays responsive while it runs. Buttons are
        /// disabled until it resolves so a second click cannot submit twice.
        /// </summary>
        private async Task SubmitAsync()
        {
            if (busy) { return; }
            if (string.IsNullOrWhiteSpace(description.Text))
            {
                Dialogs.Warn(Tr.T("settings.bugReport.title"), Tr.T("settings.bugReport.error.empty_description"), FindForm());
                return;
            }
            var request = new BugReportRequest
            {
                Description = description.Text,
                Contact = contact.Text,
                IncludeLog = includeLog.Checked,
            };
            // The encoded bytes are handed over as they are, so the request holds the same arrays
            // as shots, not copies made here.
            foreach (var shot in shots) { request.Screenshots.Add(shot); }

            busy = true; Show();
            BugReportResult result;
            // The finally clears busy even if SubmitAsync throws, so the buttons are not stuck
            // disabled. The exception still propagates out of the async void click handler.
            try { result = await service.SubmitAsync(request); }
            finally { busy = false; }

            if (result.Ok)
            {
                // Copying the report id is best effort. The clipboard can be held by another
                // process, and a failure there must not hide the success message.
                try { Clipboard.SetText(result.ReportId); } catch (Exception) { }
                status.Text = UiText.Raw(Tr.F("settings.bugReport.done", ("value", result.ReportId)));
                // Show runs after busy has been reset, so this re-enables the buttons and blanks
                // the thumbnails for the cleared shots.
                description.Text = ""; shots.Clear(); Show();
                Dialogs.Success(Tr.T("settings.bugReport.title"),
                    Tr.F("settings.bugReport.doneDetail", ("value", result.ReportId)), FindForm());
                return;
            }
            var message = Describe(result.Code, result.Message);
            status.Text = UiText.Raw(message); Show();
            Dialogs.Warn(Tr.T("settings.bugReport.title"), message, FindForm());
        }

        /// <summary>
        /// Maps a server error code to a translated string, falling back to the server's own
        /// message rather than losing it entirely when a newer server ships a code this build does
        /// not know about yet.
        /// </summary>
        private static string Describe(string code, string fallback)
        {
            var key = "settings.bugReport.error." + code;
            var translated = Tr.T(key);
            // Tr.T appears to return the key itself when no translation exists. That case, or an
            // empty string, falls through to the server message, and then to the bare code.
            return translated != key && translated.Length > 0
                ? translated
                : (string.IsNullOrEmpty(fallback) ? code : fallback);
        }
    }

    [Section("firstofficer", "settings.cat.firstofficer", "HeadsetOutline", 3)]
    internal sealed class FirstOfficerSection : SettingsSection
    {
        /// <summary>First Officer and simulated cabin crew settings; reset as one.</summary>
        protected override string[] ResetKeys
            => new[] { "CabinAutoAnswer", "CabinCrewGender", "CabinSubtitleEnabled", "CabinVolume",
                "EnableCabinComms", "EnableFirstOfficerBroadcast", "EnableFirstOfficerVoice",
                "FirstOfficerAccelerationFt", "FirstOfficerCall400Ft", "FirstOfficerFlapsCall",
                "FirstOfficerGender", "FirstOfficerLanguage", "FirstOfficerMinimumsFt",
                "FirstOfficerPassingFt", "FirstOfficerSkipV1", "FirstOfficerStabilizedN1",
                "FirstOfficerVSpeedCalls", "FirstOfficerVolume" };

        protected override void Build()
        {
            AddSubscriptionNotice("settings.sub.ttsTitle", "settings.sub.foDesc");
            var voice = AddCard("settings.foVoice");
            voice.AddSwitch("settings.foVoiceEnable", Settings.EnableFirstOfficerVoice, v => Settings.EnableFirstOfficerVoice = v);
            voice.AddSwitchSlider("enableFirstOfficerBroadcast", Settings.EnableFirstOfficerBroadcast,
                v => Settings.EnableFirstOfficerBroadcast = v,
                Settings.FirstOfficerVolume, 0, 100, v => Settings.FirstOfficerVolume = v);

            // The list is copied once, so the index passed to the select callback maps to the same
            // code it was built from. The options from VoiceLanguageOptions have to be in this
            // same order.
            var codes = new List<string>(VoiceLanguages.Codes);
            var language = voice.AddSelect("settings.foLanguage", VoiceLanguageOptions(),
                IndexOf(codes, Settings.FirstOfficerLanguage), i => Settings.FirstOfficerLanguage = codes[i]);
            // Any gender other than Male shows as the first segment, and picking it stores Female.
            var gender = voice.AddSegmented("settings.foGender",
                Options("settings.female", "settings.male"),
                Settings.FirstOfficerGender == VoiceGender.Male ? 1 : 0,
                i => Settings.FirstOfficerGender = i == 1 ? VoiceGender.Male : VoiceGender.Female);
            var listen = Ui.Button("settings.tts.listen", "PlayOutline");
            listen.Click += (s, e) => FirstOfficer?.Preview();
            var previewRow = voice.AddAction("settings.tts.listen", listen);
            // Synthesis needs the subscription -- lock exactly the controls that use it.
            SubscriptionOnly(language.Root, gender.Root, previewRow.Root);

            var options = AddCard("settings.fo.options");
            // The option order must match the numeric values of FoVSpeedCalls, because the
            // selected index is cast straight to the enum and back.
            options.AddSelect("settings.fo.vspeeds", Options("settings.fo.vspeeds.all", "settings.fo.vspeeds.v1vr",
                    "settings.fo.vspeeds.v1", "settings.fo.vspeeds.none"),
                (int)Settings.FirstOfficerVSpeedCalls, i => Settings.FirstOfficerVSpeedCalls = (FoVSpeedCalls)i);
            options.AddSwitch("settings.fo.skipV1", Settings.FirstOfficerSkipV1, v => Settings.FirstOfficerSkipV1 = v);
            // The same index-to-enum cast applies to FoFlapsCall, so the three options follow its
            // declared order.
            options.AddSelect("settings.fo.flapsCall", Options("settings.fo.flapsCall.setting",
                    "settings.fo.flapsCall.speedCheck", "settings.fo.flapsCall.both"),
                (int)Settings.FirstOfficerFlapsCall, i => Settings.FirstOfficerFlapsCall = (FoFlapsCall)i);
            options.AddSwitch("settings.fo.call400", Settings.FirstOfficerCall400Ft, v => Settings.FirstOfficerCall400Ft = v);
            options.AddNumber("settings.fo.stabilizedN1", Settings.FirstOfficerStabilizedN1, 0, 100,
                v => Settings.FirstOfficerStabilizedN1 = (int)v, "%");
            options.AddNumber("settings.fo.accelerationFt", Settings.FirstOfficerAccelerationFt, 0, 5000,
                v => Settings.FirstOfficerAccelerationFt = (int)v, "ft", 100);
            options.AddNumber("settings.fo.passingFt", Settings.FirstOfficerPassingFt, 10000, 20000,
                v => Settings.FirstOfficerPassingFt = (int)v, "ft", 1000);
            options.AddNumber("settings.fo.minimumsFt", Settings.FirstOfficerMinimumsFt, 0, 2000,
                v => Settings.FirstOfficerMinimumsFt = (int)v, "ft", 10);

            // Simulated cabin chatter is locked as a whole card under its own subscription notice.
            AddSubscriptionNotice("settings.sub.cabinTitle", "settings.sub.cabinDesc");
            var cabin = AddCard("settings.cabin");
            // AddCard has just appended the cabin card, so the last entry in Cards is that card.
            SubscriptionOnly(Cards[Cards.Count - 1]);
            cabin.AddSwitch("settings.cabin.enable", Settings.EnableCabinComms, v => Settings.EnableCabinComms = v);
            cabin.AddSwitch("settings.cabin.subtitle", Settings.CabinSubtitleEnabled, v => Settings.CabinSubtitleEnabled = v);
            cabin.AddSwitch("settings.cabin.autoAnswer", Settings.CabinAutoAnswer,
                v => Settings.CabinAutoAnswer = v);
            cabin.AddFull(Ui.Muted("settings.cabin.autoAnswerHint", 10f, true));
            cabin.AddSegmented("settings.cabin.crewGender", Options("settings.female", "settings.male"),
                Settings.CabinCrewGender == VoiceGender.Male ? 1 : 0,
                i => Settings.CabinCrewGender = i == 1 ? VoiceGender.Male : VoiceGender.Female);
            cabin.AddSlider("settings.cabin.volume", Settings.CabinVolume, 0, 100, v => Settings.CabinVolume = v);

            // Which groups of calls the First Officer makes.
            var cur = AddCard("settings.fo.callouts");
            // The checkbox stays ticked when the group is not muted. Unticking a box mutes that
            // group, so the stored state is the inverse of what is shown.
            var muted = FirstOfficerCallouts.Muted(Settings);
            cur.AddChecks(2, FirstOfficerCallouts.All.Select(g =>
                    ((UiText)("settings.fo.group." + g), !muted.Contains(g),
                     (Action<bool>)(on => FirstOfficerCallouts.SetMuted(Settings, g, !on))))
                .ToArray());
        }
    }
}
