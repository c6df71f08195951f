using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.FlightSimulator.SimConnect;
using quadaTro.App.Shell;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using quadaTro.Core.I18n;
using quadaTro.Core.Plan;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Forms;
using quadaTro.Forms.Pages.Settings;
using Xunit;
using static quadaTro.Tests.Elements;

namespace quadaTro.Tests.Shell;

[Collection("License")]
public class MainWindowTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "quadaTro-shell-" + Guid.NewGuid().ToString("N"));
    private readonly SimulatorStandIn sim = SimulatorStandIn.Reset();
    private readonly UiQueue ui = new();
    private readonly ServiceProvider services;
    private readonly MainWindow window;

    public MainWindowTests()
    {
        ForgetEarlierWindows();
        // The window opens while the licence is still being checked. Tests that need a licence set
        // one themselves.
        License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
        // No flight kept from a run on this machine resumes when the window opens.
        FlightResume.FilePath = Path.Combine(dir, "resume.json");
        var store = new SettingsStore(Path.Combine(dir, "settings.json"));
        // Registers the page types of this assembly, which include the two test pages below.
        ComponentRegistry.LoadModules(typeof(MainWindowTests).Assembly);
        services = new ServiceCollection().AddProgram(store).BuildServiceProvider();
        window = new MainWindow(services);
    }

    public void Dispose()
    {
        // Host comes from the container, so it is stopped before the container is disposed.
        Host.Stop();
        sim.Quit();
        window.Dispose();
        services.Dispose();
        ui.Dispose();
        // The plan is static and is cleared for the next test.
        SimBrief.Set(null);
        License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    private ISimHost Host => services.GetRequiredService<ISimHost>();

    private void Press(SkElement key) => Elements.Press(window.Surface, key);

    /// <summary>Runs the simulator stand-in's frames and the window's messages until the condition holds.</summary>
    private bool Until(Func<bool> done) => Wait.Until(done, () => { sim.Frame(); ui.Run(); });

    [Fact]
    public void The_composition_root_gives_the_main_window_what_it_asks_for_and_it_opens_on_the_first_menu_page()
    {
        Assert.Equal(window.Navigator.MenuPages.First().Key, window.Navigator.CurrentKey);
        Assert.Contains(window.Navigator.MenuPages, p => p.Key == "shelltest.free");
    }

    [Fact]
    public void Navigation_shows_one_registered_page_at_a_time_and_creates_each_once()
    {
        var navigator = window.Navigator;
        Assert.True(navigator.Navigate("shelltest.free"));
        var free = navigator.Current;
        Assert.True(navigator.Navigate("shelltest.locked"));
        Assert.Equal("shelltest.locked", navigator.CurrentKey);
        Assert.False(free.Visible);
        Assert.True(navigator.Current.Visible);

        Assert.False(navigator.Navigate("shelltest.none"));
        Assert.True(navigator.Navigate("shelltest.free"));
        // Pages are created once. Coming back gives the same instance, and an unknown key returns
        // false.
        Assert.Same(free, navigator.Current);
    }

    [Fact]
    public void Unpaid_a_page_that_needs_the_purchase_shows_the_lock_in_place_of_its_content()
    {
        window.Navigator.Navigate("shelltest.locked");
        var locked = Assert.IsType<LockedTestPage>(window.Navigator.Current);
        Assert.False(locked.Body.Visible);
        // The lock alert is the single child of the only visible part of the page.
        var alert = Assert.IsType<SkAlert>(locked.Children.Single(c => c.Visible).Children.Single());
        Assert.Equal(quadaTro.Core.I18n.Tr.T("license.fullRequiredTitle"), alert.Title.Resolve());

        window.Navigator.Navigate("shelltest.free");
        Assert.True(Assert.IsType<FreeTestPage>(window.Navigator.Current).Body.Visible);
    }
    [Fact]
    public void Connect_starts_a_simple_flight_on_the_simulator_and_the_header_follows_it()
    {
        License.Set(new LicenseInfo { Kind = LicenseKind.Permanent });
        var plan = services.GetRequiredService<FlightPlanStore>();
        (plan.AirlineCode, plan.CruiseAltitude) = ("JAL", 35000);
        SimBrief.Set(new FlightPlan { Origin = "RJTT", Arrival = "RJAA" });
        // The header shows whole feet with a thousands separator, so 35000.4 reads "35,000".
        sim.SetVar("INDICATED ALTITUDE", 35000.4);
        window.Show();
        // The mode dialog: the simple start; then the simple form, filled from the plan, started.
        var answered = AnswerDialogs(2, d => PressButton(d, Tr.T(d.Text == Tr.T("start.mode.title") ? "start.mode.simple" : "start")));

        Press(window.Footer.ConnectButton);

        Assert.Equal(Tr.T("start.mode.title"), answered());
        Assert.True(SimBrief.Current!.Manual);
        Assert.True(Until(() => Host.State == SimConnectionState.Connected && window.Header.Altitude.Text.Resolve() == "35,000"));
    }

    [Fact]
    public void While_a_flight_runs_closing_asks_first_and_Connect_stops_it_after_asking()
    {
        window.Show();
        Host.Start();
        // Cancelling the close question keeps the window open while the flight runs.
        var kept = AnswerDialogs(1, d => PressButton(d, Tr.T("closeConfirmCancel")));
        window.Close();
        Assert.Equal(Tr.T("closeConfirmTitle"), kept());
        Assert.True(window.Visible);

        var stopped = AnswerDialogs(1, d => PressButton(d, Tr.T("disconnectConfirmAction")));
        Press(window.Footer.ConnectButton);
        Assert.True(Until(() => !Host.Running));
        Assert.Equal(Tr.T("disconnectConfirmTitle"), stopped());
        Assert.Equal("--", window.Header.Altitude.Text.Resolve());
    }

    [Fact]
    public void A_flight_kept_at_the_last_exit_starts_again_when_the_window_opens()
    {
        License.Set(new LicenseInfo { Kind = LicenseKind.Permanent });
        SimBrief.Set(new FlightPlan { Origin = "RJTT", Arrival = "RJAA" });
        FlightResume.Request();
        SimBrief.Set(null);
        FlightResume.FilePath = FlightResume.FilePath; // as the next start finds it

        window.Show();

        // The kept flight starts with its plan, and the snapshot is then used up.
        Assert.True(Until(() => Host.Running));
        Assert.Equal("RJAA", SimBrief.Current!.Arrival);
        Assert.Null(FlightResume.Pending);
    }

    [Fact]
    public void Compact_mode_keeps_the_header_on_top_until_the_full_window_comes_back_and_not_over_a_video()
    {
        window.Show();
        Press(window.Header.CompactButton);
        Assert.Equal((false, true), (window.Footer.Visible, window.TopMost));
        Press(window.Header.CompactButton);
        Assert.Equal((true, false), (window.Footer.Visible, window.TopMost));

        // While a video is set, compact mode is refused and the footer stays.
        services.GetRequiredService<VideoStore>().Current = new VideoRequest { Path = Path.Combine(dir, "safety.mp4") };
        Press(window.Header.CompactButton);
        Assert.True(window.Footer.Visible);
    }

    [Fact]
    public void Unpaid_the_activation_window_comes_up_once_with_the_refusal()
    {
        var seen = new List<string[]>();
        var answered = AnswerDialogs(2, d =>
        {
            seen.Add(Tree(((SkWindow)d).Content).OfType<SkLabel>().Select(l => l.Text.Resolve()).ToArray());
            d.Close();
        });
        window.Show();
        Wait.Until(() => seen.Count > 0, ui.Run, 0.5); // shown while the licence is still checked
        // Nothing comes up while the licence is still being checked.
        Assert.Empty(seen);

        License.Set(new LicenseInfo { Problem = LicenseProblem.Refused });
        // The same refusal twice must still bring up only one activation window.
        License.Set(new LicenseInfo { Problem = LicenseProblem.Refused });
        ui.Run();

        Assert.Equal(Tr.T("activation.title"), answered());
        Assert.Contains(LicenseTexts.DetailText(License.Current).Resolve(), Assert.Single(seen));
    }
}

[Page("shelltest.free", "shelltest.free", 900, Free = true)]
public sealed class FreeTestPage : PageBase
{
    public readonly SkLabel Body = new();
    public FreeTestPage() => Content = Body;
}

/// <summary>
/// Without Free, this page needs the purchase and shows the lock.
/// </summary>
[Page("shelltest.locked", "shelltest.locked", 901)]
public sealed class LockedTestPage : PageBase
{
    public readonly SkLabel Body = new();
    public LockedTestPage() => Content = Body;
}
