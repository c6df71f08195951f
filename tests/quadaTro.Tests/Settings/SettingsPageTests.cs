using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Controls;
using quadaTro.Core.Atc;
using quadaTro.Core.Auth;
using quadaTro.Core.I18n;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Core.Update;
using quadaTro.Forms;
using quadaTro.Forms.Pages.Settings;
using quadaTro.Functions.Settings;
using quadaTro.Tests.Shell;
using Xunit;
using static quadaTro.Tests.Elements;

namespace quadaTro.Tests.Settings;

/// <summary>The settings page as the navigator makes it from the program's container, driven through its sections' own controls.</summary>
[Collection("License")]
public sealed class SettingsPageTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "quadaTro-settings-" + Guid.NewGuid().ToString("N"));
    private readonly SettingsStore store;
    private readonly ServiceProvider services;
    private readonly SkSurface surface;
    private readonly SettingsPage page;

    public SettingsPageTests()
    {
        // The licence is static. The License collection keeps tests that set it from running at
        // the same time, and Dispose puts back the checking state.
        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, SubscriptionActive = true });
        store = new SettingsStore(Path.Combine(dir, "settings.json"));
        store.Current.BroadcastDirectory = Path.Combine(dir, "pa");
        store.Current.WebAccessPort = 0; // any free port on the loopback default
        services = new ServiceCollection().AddProgram(store).BuildServiceProvider();
        page = OpenPage<SettingsPage>(services, "settings");
        surface = Show(page, new Size(1200, 4000));
    }

    public void Dispose()
    {
        // Taken from the container before it is disposed, because a disposed provider throws.
        services.GetRequiredService<quadaTro.Core.Web.IWebAccess>().Stop();
        surface.Dispose();
        services.Dispose();
        License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    /// <summary>Opens a section by its tab, as picking it in the left column does.</summary>
    private SettingsSection Open(string key)
    {
        // Reads the private field "nav". Renaming that field makes this return null.
        var nav = (SkTabStrip)typeof(SettingsPage).GetField("nav", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(page);
        // Tab indices count only visible sections, in All's order. This matches the strip only
        // while the strip is built the same way.
        var tabs = SettingsSection.All.Where(s => s.Attribute.IsVisible).Select(s => s.Attribute.Key).ToList();
        nav.Choose(tabs.IndexOf(key));
        surface.UpdateLayout();
        // Exactly one section is visible after a switch.
        return Tree(page).OfType<SettingsSection>().Single(s => s.Visible);
    }

    private static SkSettingRow Row(SkElement root, string titleKey)
        => Tree(root).OfType<SkSettingRow>().Single(r => r.Title.Resolve() == Tr.T(titleKey));

    private static T In<T>(SkSettingRow row) => Tree(row.Editor).OfType<T>().First();

    private void Press(SkElement e, float at = 0.5f)
    {
        // Layout first, so positions, visibility and enabled state are current before the check
        // and the press.
        surface.UpdateLayout();
        Assert.True(Tree(page).Contains(e) && e.Visible && e.Enabled, "the control can be pressed");
        Elements.Press(surface, e, at);
    }

    [Fact]
    public void Each_section_changes_its_setting_and_Apply_saves_it()
    {
        store.Current.ActivationEmail = "pilot@example.org";
        store.Current.ActivationCode = "code";
        Press(In<SkToggle>(Row(Open("atc"), "natc.settings.trafficEnable")));
        var broadcast = Open("broadcast");
        // Pressing at 0.9 hits the right-hand tab, which is expected to be the AI engine.
        Press(In<SkTabStrip>(Row(broadcast, "broadcastTtsEngine")), 0.9f);
        var port = In<SkNumberBox>(Row(Open("web"), "settings.webAccess.port"));
        // One wheel notch of 120 on the port box. The constructor's port of 0 is expected to be
        // saved as 2.
        surface.RemoteWheel(new PointF(port.SurfaceOffset.X + 20, port.SurfaceOffset.Y + 5), 120);
        var system = Open("system");
        // Pressing at 0.1 hits the left-hand tab, which is expected to be Nas.
        Press(In<SkTabStrip>(Row(system, "settings.update.source")), 0.1f);

        // Waited on, not awaited: the surface put the WinForms context on this thread, which no loop pumps.
        var result = services.GetRequiredService<SettingsFunctions>().ApplyAsync().GetAwaiter().GetResult();
        Assert.True(result.Success, result.Reason);
        // A fresh store reads the file, so this checks what was written rather than the in-memory
        // settings.
        var saved = new SettingsStore(store.FilePath).Current;
        Assert.Equal((true, BroadcastTtsEngine.Ai, 2, UpdateSource.Nas), (saved.NatcSimTraffic, saved.BroadcastTtsEngine, saved.WebAccessPort, saved.UpdateSource));
        Assert.True(Directory.Exists(store.Current.BroadcastDirectory));
    }

    [Fact]
    public void General_the_light_theme_is_put_on_and_kept()
    {
        // The theme is process-wide. The finally puts the dark theme back for later tests.
        try
        {
            Press(In<SkTabStrip>(Row(Open("general"), "theme")), 0.9f);
            Assert.Equal((AppThemeName.Light, false), (store.Current.Theme, ThemeManager.IsDark));
        }
        finally { ThemeManager.Apply(true); }
    }

    [Fact]
    public void Account_a_subscription_code_the_server_refuses_shows_the_refusal()
    {
        using var main = new Form();
        // The refusal notice is owned by the main window and is found through Owner. The finally
        // clears it for later tests.
        WindowManager.MainForm = main;
        try
        {
            var section = Open("account");
            Tree(section).OfType<SkTextBox>().Single(b => b.Placeholder.Resolve() == Tr.T("subscriptionCodePlaceholder")).Text = "Y-VOUCHER";
            Press(Tree(section).OfType<SkKey>().Single(k => k.Text.Resolve() == Tr.T("subscribe")));
            // The main window's notice.
            SkWindow notice = null;
            // Messages are pumped while waiting, because the notice is a WinForms window.
            Assert.True(Wait.Until(() => (notice = Application.OpenForms.OfType<SkWindow>().LastOrDefault(f => f.Owner == main)) != null, Application.DoEvents));
            var alert = Tree(notice.Content).OfType<SkAlert>().Single();
            Assert.Equal((Tr.T("subscriptionSettings"), LicenseTexts.DetailText(new LicenseInfo { Problem = LicenseProblem.Refused }).Resolve()),
                (alert.Title.Resolve(), alert.Text.Resolve()));
            // The refusal leaves the subscription set in the constructor active.
            Assert.True(SubscriptionStatus.IsActive());
        }
        finally { WindowManager.MainForm = null; }
    }

    [Fact]
    public void Account_the_captain_name_keeps_the_letters_in_the_order_typed()
    {
        var name = (TextBox)In<SkTextBox>(Row(Open("account"), "captainName")).Native;
        // Each key lands at the caret, as typing does; the filter drops the others.
        foreach (var key in "Anne-Marie 2") name.SelectedText = key.ToString();
        // "Anne-Marie 2" loses its hyphen, space and digit. The box and the store end up with the
        // same text.
        Assert.Equal(("AnneMarie", "AnneMarie"), (name.Text, store.Current.CaptainName));
    }

    [Fact]
    public void Navigation_online_charts_stay_locked_without_MyBrief()
    {
        var source = In<SkTabStrip>(Row(Open("navigation"), "chartSource"));
        Press(source, 0.9f);
        // The online tab is refused: the selection stays on index 0 and the store stays Offline.
        Assert.Equal((0, ChartSource.Offline), (source.SelectedIndex, store.Current.ChartSource));
    }

    [Fact]
    public void Atc_the_traffic_switch_frees_the_sliders_and_the_parked_one_keeps_the_count_of_its_step()
    {
        var section = Open("atc");
        var parked = Row(section, "natc.settings.parkedDensity");
        // The parked slider stays disabled until traffic is switched on.
        Assert.False(parked.Enabled);
        Press(In<SkToggle>(Row(section, "natc.settings.trafficEnable")));
        Assert.True(parked.Enabled);
        // The slider saves a count from ParkedCounts, not a position. Near the right end it gives
        // the last count, and near the left end it gives 0.
        Press(In<SkSlider>(parked), 0.99f);
        Assert.Equal(AtcTrafficDensity.ParkedCounts.Last(), store.Current.NatcTrafficParkedDensity);
        Press(In<SkSlider>(parked), 0.01f);
        Assert.Equal(0, store.Current.NatcTrafficParkedDensity);
    }

    [Fact]
    public void Broadcast_the_AI_voice_engine_shows_its_server_rows_in_place_of_the_standard_ones()
    {
        var section = Open("broadcast");
        var host = Row(section, "aiTtsHost");
        var speed = Row(section, "localTtsSpeed");
        // Before the switch, the standard rows are shown and the server rows are hidden.
        Assert.Equal((false, true), (host.Visible, speed.Visible));
        Press(In<SkTabStrip>(Row(section, "broadcastTtsEngine")), 0.9f);
        Assert.Equal(BroadcastTtsEngine.Ai, store.Current.BroadcastTtsEngine);
        Assert.Equal((true, false), (host.Visible, speed.Visible));
        // The folder box names where announcements go while no folder is set.
        Assert.Equal(quadaTro.Core.Pa.PaPaths.DefaultRoot, In<SkTextBox>(Row(section, "broadcastDirectory")).Placeholder.Resolve());
    }

    [Fact]
    public void Web_the_service_button_starts_the_server_and_the_links_name_its_pages()
    {
        var section = Open("web");
        var web = services.GetRequiredService<quadaTro.Core.Web.IWebAccess>();
        var toggle = In<SkKey>(Row(section, "settings.webAccessService"));
        Press(toggle);
        Assert.True(store.Current.WebAccessEnabled);
        Assert.True(web.Running);
        // Port 0 on loopback is expected to give exactly one address.
        var url = Assert.Single(web.Urls);
        Assert.Equal(url.TrimEnd('/') + FlightInfoBar.WebPath, In<SkScreen>(Row(section, "flightInfoBarWebPage")).Text.Resolve());
        Assert.Equal(Tr.F("settings.webAccess.running", ("n", "0")), In<SkLabel>(Row(section, "settings.webAccess.status")).Text.Resolve());

        Press(toggle);
        Assert.False(web.Running);
        // Once the server is stopped, the address shows "--".
        Assert.Equal("--", In<SkScreen>(Row(section, "settings.webAccess.url")).Text.Resolve());
    }

    [Fact]
    public void System_an_update_found_during_a_flight_is_asked_started_and_the_flight_kept_for_the_next_start()
    {
        var asked = new List<string>();
        // FlightResume and AppUpdater are static, so every hook set here is reset in the finally.
        var resumeFile = FlightResume.FilePath;
        var started = new TaskCompletionSource<bool>();
        FlightResume.FilePath = Path.Combine(dir, "resume.json");
        FlightResume.IsFlightRunning = () => true;
        AppUpdater.CheckAsync = () => Task.FromResult(new UpdateOffer { Version = "9.9.9", Notes = "Fixes" });
        AppUpdater.Ask = o => { asked.Add(o.Notes); return true; };
        AppUpdater.Start = o => { started.SetResult(true); return true; };
        // A window of the program that declines the exit the update asks for: the test sees the exit
        // asked, and no quit is left on a test thread to end a later test's dialog.
        var exitAsked = false;
        using var open = new Form();
        // exitAsked stays true once set, so after an exit call every later close of this form is
        // cancelled as well.
        open.FormClosing += (_, e) => e.Cancel = exitAsked |= e.CloseReason == CloseReason.ApplicationExitCall;
        open.Show();
        try
        {
            var section = Open("system");
            Press(Tree(section).OfType<SkKey>().Single(k => k.Text.Resolve() == Tr.T("settings.update.checkButton")));
            Assert.True(started.Task.Wait(TimeSpan.FromSeconds(10)));
            Assert.True(SpinWait.SpinUntil(() => exitAsked, TimeSpan.FromSeconds(5)));
            // The save may lag behind the exit request. Pending is checked after this wait.
            SpinWait.SpinUntil(() => File.Exists(FlightResume.FilePath), TimeSpan.FromSeconds(5));
            // The question is the resume note, a blank line, and then the offer's notes.
            Assert.Equal(Tr.T("settings.update.resumeNote") + Environment.NewLine + Environment.NewLine + "Fixes", Assert.Single(asked));
            Assert.NotNull(FlightResume.Pending);
        }
        finally
        {
            AppUpdater.CheckAsync = null;
            AppUpdater.Ask = AppUpdater.Start = null;
            FlightResume.IsFlightRunning = null;
            // Drops the kept flight so no later test finds it pending.
            FlightResume.Discard("test");
            FlightResume.FilePath = resumeFile;
        }
    }
}
