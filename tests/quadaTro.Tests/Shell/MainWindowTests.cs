using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.App;
using quadaTro.App.Shell;
using quadaTro.Backend;
using quadaTro.Controls;
using quadaTro.Core.Ads;
using quadaTro.Core.Auth;
using quadaTro.Core.State;
using quadaTro.Forms;
using Xunit;

namespace quadaTro.Tests.Shell;

[Collection("License")]
public class MainWindowTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "quadaTro-shell-" + Guid.NewGuid().ToString("N"));
    private readonly ServiceProvider services;
    private readonly MainWindow window;

    public MainWindowTests()
    {
        License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
        var store = new SettingsStore(Path.Combine(dir, "settings.json"));
        ComponentRegistry.LoadModules(typeof(MainWindow).Assembly, typeof(MainWindowTests).Assembly);
        services = new ServiceCollection()
            .AddProgram(store, new LicenseService(store, new HttpClient(new LicenseServerStandIn())), new AdService(store, new HttpClient(new AdServerStandIn())))
            .BuildServiceProvider();
        window = new MainWindow(services);
    }

    public void Dispose()
    {
        window.Dispose();
        services.Dispose();
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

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
        Assert.Same(free, navigator.Current);
    }

    [Fact]
    public void Unpaid_a_page_that_needs_the_purchase_shows_the_lock_in_place_of_its_content()
    {
        window.Navigator.Navigate("shelltest.locked");
        var locked = Assert.IsType<LockedTestPage>(window.Navigator.Current);
        Assert.False(locked.Body.Visible);
        var alert = Assert.IsType<SkAlert>(locked.Children.Single(c => c.Visible).Children.Single());
        Assert.Equal(quadaTro.Core.I18n.Tr.T("license.fullRequiredTitle"), alert.Title.Resolve());

        window.Navigator.Navigate("shelltest.free");
        Assert.True(Assert.IsType<FreeTestPage>(window.Navigator.Current).Body.Visible);
    }
}

[Page("shelltest.free", "shelltest.free", 900, Free = true)]
public sealed class FreeTestPage : PageBase
{
    public readonly SkLabel Body = new();
    public FreeTestPage() => Content = Body;
}

[Page("shelltest.locked", "shelltest.locked", 901)]
public sealed class LockedTestPage : PageBase
{
    public readonly SkLabel Body = new();
    public LockedTestPage() => Content = Body;
}
