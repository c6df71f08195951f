/*
 * Builds the web access settings card: a port field, links to the served pages, a live status line
 * and a start/stop button. The status, button and link texts are computed on demand from WebAccess
 * and Mirror state. Refresh restyles the button and re-measures these controls whenever the
 * service state or the client count changes.
 */
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Threading;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace quadaTro.Forms.Pages.Settings.Sections
{
    [Section("web", "settings.cat.web", "GlobeOutline", 13, SubscriptionLock = "settings.webSubscribe")]
    sealed class WebSection : SettingsSection
    {
        protected override void Build()
        {
            var panel = AddCard("settings.webAccess.title");

            panel.AddNumber("settings.webAccess.port", Settings.WebAccessPort, 1, 65535, v => Settings.WebAccessPort = (int)v);
            // An empty path makes this link show the bare first host URL.
            var mirrorLink = AddLink(panel, "settings.webAccess.url", "");
            var infoBarLink = AddLink(panel, "flightInfoBarWebPage", FlightInfoBar.WebPath);
            panel.AddValue("settings.webAccess.status", UiText.From(() =>
                WebAccess.Running
                    ? Tr.F("settings.webAccess.running", ("n", Mirror.ClientCount.ToString()))
                    : WebAccess.LastError ?? Tr.T("settings.webAccess.stopped")), out SkLabel status);
            var toggle = Ui.Button(UiText.From(() => Tr.T(WebAccess.Running ? "settings.webAccess.stop" : "settings.webAccess.start")), "Play", Kind.Secondary, 120F);
            toggle.Click += (s, e) =>
            {
                // If the service is stopped while the setting is still enabled, Start is tried
                // again; otherwise the setting is flipped to the opposite of Running.
                if (!WebAccess.Running && Settings.WebAccessEnabled)
                    WebAccess.Start();
                else
                    Settings.WebAccessEnabled = !WebAccess.Running;
            };

            void Refresh()
            {
                toggle.Tone = WebAccess.Running ? Tone.Warning : Tone.Success;
                toggle.Icon = WebAccess.Running ? "Stop" : "Play";
                toggle.InvalidateMeasure(); mirrorLink.InvalidateMeasure(); infoBarLink.InvalidateMeasure(); status.InvalidateMeasure();
            }
            // Service state changes are posted to the UI thread, while client count changes call
            // Refresh directly.
            WebAccess.StateChanged += (s, e) => UiThread.Post(Refresh);
            Mirror.ClientsChanged += (s, e) => Refresh();
            // The initial call makes the button tone and icon match the current state before any
            // event fires.
            Refresh();
            panel.AddAction("settings.webAccessService", toggle);
        }

        SkScreen AddLink(FormPanel form, UiText title, string path)
        {
            // Trailing slashes are trimmed from each host before the path is appended. With no
            // hosts this returns null, and the link then shows "--".
            string Url() => WebAccess.Urls.Select(host => host.TrimEnd('/') + path).FirstOrDefault();

            var link = new SkScreen { Mono = true, Cursor = System.Windows.Forms.Cursors.Hand, Text = UiText.From(() => Url() ?? "--"), ToolTip = UiText.From(() => string.Join(Environment.NewLine, WebAccess.Urls.Select(host => host.TrimEnd('/') + path))) };
            link.Click += (s, e) =>
            {
                string url = Url();
                // A click does nothing when the service is stopped or no URL exists.
                if (!WebAccess.Running || url is null) return;
                try { Process.Start(url); }
                catch (Exception ex) when (ex is Win32Exception or InvalidOperationException) { }
            };
            form.AddRow(title, link);
            return link;
        }
    }
}
