/*
 * Builds the System settings page as three cards: updates, the PDF manual and the accepted terms
 * of use. The update card shows the running version and a status badge. It also has an
 * update-source selector that is hidden for free users and rechecked whenever the license changes.
 * Its button runs CheckForUpdates, which uses the `checking` flag to block overlapping checks. The
 * check's result is handled back on the UI thread through UiThread.Post; it may end with the app
 * exiting so a downloaded update can be applied.
 */
using Serilog;
using System;
using System.Diagnostics;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Core.Plan;
using quadaTro.Core.Auth;
using quadaTro.Core.Settings;
using quadaTro.Core.Threading;
using quadaTro.Core.Update;

namespace quadaTro.Forms.Pages.Settings.Sections
{
    /// <summary>
    /// System tab: application version and updates, feature manual and the terms of use.
    /// </summary>
    [Section("system", "settings.cat.system", "InformationCircleOutline", 14, Free = true)]
    internal sealed class SystemSection : SettingsSection
    {
        /// <summary>
        /// The format slot receives a language code, which BuildManual limits to zh, ja, ko or en.
        /// </summary>
        private const string ManualUrl = "https://downloads.example/manual/quadaTro_Manual_{0}.pdf";

        /// <summary>
        /// True while an update check is pending. It is set before the check starts and cleared on
        /// the UI thread in the continuation, so extra clicks during a check are ignored.
        /// </summary>
        private bool checking;

        protected override void Build()
        {
            BuildUpdate();
            BuildManual();
            BuildAgreement();
        }

        /// <summary>Feature manual (PDF) by current interface language.</summary>
        private void BuildManual()
        {
            var card = AddCard("manual.title");
            card.AddFull(new SkLabel { Text = "manual.desc", FontPx = 10f, Bold = false, Dim = true, Wrap = true });
            var open = Ui.Button("manual.open", "BookOutline", Kind.None);
            open.Click += (s, e) =>
            {
                string code = AppLanguages.Of(Tr.Language).Code;
                // Only Chinese, Japanese and Korean have their own manual; any other interface
                // language, French for example, falls back to "en".
                if (code != "zh" && code != "ja" && code != "ko") code = "en";
                // A failure to open the document is logged as a warning and swallowed, so the
                // click handler never throws into the UI.
                try { Process.Start(string.Format(ManualUrl, code)); }
                catch (Exception ex) { Log.Warning(ex, "Open manual failed"); }
            };
            card.AddButtons(open);
        }

        /// <summary>Signed version of the terms of use (the full document is read in AgreementWindow).</summary>
        private void BuildAgreement()
        {
            var card = AddCard("agreement.title");
            // A null or empty acceptance time is shown as "-".
            card.AddValue("agreement.acceptedAt", UiText.Raw(string.IsNullOrEmpty(Settings.AgreementAcceptedAt) ? "-" : Settings.AgreementAcceptedAt));
            var view = Ui.Button("agreement.view", "DocumentTextOutline", Kind.None);
            view.Click += (s, e) => AgreementWindow.ShowView(WindowManager.MainForm);
            card.AddButtons(view);
        }

        private void BuildUpdate()
        {
            var card = AddCard("settings.update.title");
            card.AddValue("settings.update.currentVersion", UiText.From(() => "v" + AppUpdater.CurrentVersion));
            SkBadge status;
            card.AddTag("status", "settings.update.notChecked", Kind.None, out status);
            // Segment index 0 maps to Nas and 1 to Cloudflare; picking a segment writes
            // Settings.UpdateSource at once.
            var source = card.AddSegmented("settings.update.source",
                Options("settings.update.sourceNas", "settings.update.sourceCloudflare"),
                Settings.UpdateSource == UpdateSource.Cloudflare ? 1 : 0,
                i => Settings.UpdateSource = i == 1 ? UpdateSource.Cloudflare : UpdateSource.Nas);
            source.Visible = !AppUpdater.IsFreeUser(Settings, License.Current);
            // License changes may arrive off the UI thread, so the visibility update is posted; it
            // uses the new license info rather than License.Current.
            License.Changed += info => UiThread.Post(() => source.Visible = !AppUpdater.IsFreeUser(Settings, info));

            var check = Ui.Button("settings.update.checkButton", "RefreshOutline", Kind.None);
            check.Click += (s, e) => CheckForUpdates(check, status);
            card.AddButtons(check);
        }

        private static void SetStatus(SkBadge badge, Kind kind, string key)
        {
            badge.Tone = kind.ToTone();
            badge.Text = key;
        }

        /// <summary>Checks for updates, asks before downloading and closes the app to apply an update.</summary>
        private void CheckForUpdates(SkKey button, SkBadge status)
        {
            // The delegate is read once into a local. A null delegate means no checker is set, and
            // the click does nothing.
            var check = AppUpdater.CheckAsync;
            if (checking || check == null) return;
            checking = true;
            button.Busy = true;
            SetStatus(status, Kind.Warm, "settings.update.checking");
            // The continuation can run on a pool thread, so every badge, button and flag change is
            // posted back to the UI thread.
            check().ContinueWith(t => UiThread.Post(() =>
            {
                checking = false;
                button.Busy = false;
                // Result is only read after ruling out fault and cancel, because reading it on a
                // faulted task would throw.
                if (t.IsFaulted || t.IsCanceled) { SetStatus(status, Kind.Busy, "settings.update.checkFailed"); return; }
                var offer = t.Result;
                // A null offer means no newer version exists.
                if (offer == null) { SetStatus(status, Kind.Ok, "settings.update.upToDate"); return; }
                SetStatus(status, Kind.Note, "settings.update.newVersionAvailable");
                // A missing IsFlightRunning delegate counts as no flight running.
                bool resume = FlightResume.IsFlightRunning?.Invoke() ?? false;
                // The resume note goes first, with any existing notes after a blank line. If the
                // notes are blank, only the resume note remains.
                if (resume) offer.Notes = Tr.T("settings.update.resumeNote")
                    + (string.IsNullOrWhiteSpace(offer.Notes) ? "" : Environment.NewLine + Environment.NewLine + offer.Notes);
                // If the user accepts and Start reports success, the app exits to apply the
                // update; if Start fails, the app stays open. If the user declines a required
                // update, the app exits anyway.
                if (AppUpdater.Ask?.Invoke(offer) == true)
                {
                    if (AppUpdater.Start?.Invoke(offer) == true)
                    {
                        // The resume is requested before Exit so it is recorded while the app is
                        // still running.
                        if (resume) FlightResume.Request();
                        System.Windows.Forms.Application.Exit();
                    }
                }
                else if (offer.Required) System.Windows.Forms.Application.Exit();
            }));
        }
    }
}
