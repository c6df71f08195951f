using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Core.Apron;
using quadaTro.Core.Auth;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Forms;
using quadaTro.Forms.Pages.Settings;
using quadaTro.Forms.Pages.Settings.Apron;
using quadaTro.Functions.Apron;
using quadaTro.Functions.Apron.Profiles;
using quadaTro.Tests.Shell;
using Xunit;

namespace quadaTro.Tests.Apron;

/// <summary>The apron section and its two profile windows, made as the program makes them, on profiles saved before.</summary>
[Collection("License")]
public sealed class ApronWindowsTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "quadaTro-apron-" + Guid.NewGuid().ToString("N"));
    private readonly ServiceProvider services;
    private readonly SettingsStore store;

    public ApronWindowsTests()
    {
        SimulatorStandIn.Reset();
        ApronProfiles.DefaultFolder = folder;
        store = new SettingsStore(Path.Combine(folder, "settings.json"));
        services = new ServiceCollection().AddProgram(store).BuildServiceProvider();
    }

    public void Dispose()
    {
        services.Dispose();
        License.Set(new LicenseInfo());
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    [Fact]
    public void Section_and_profile_windows_open_on_the_saved_profiles()
    {
        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, SubscriptionActive = true });
        var host = services.GetRequiredService<ISimHost>();
        var apron = host.Modules.OfType<ApronModule>().Single();
        apron.Profiles.SaveAircraft(new ApronAircraftProfile { Type = "B738", Stairs = "both" });
        apron.Profiles.SaveMap(new ApronStandMap
        {
            Icao = "EDDF", Latitude = 50.03, Longitude = 8.56,
            Stands = [new ApronMapStand { Key = "GATE A 1", Index = 0, Jetway = true, X = 10, Z = 20, Radius = 24 }],
        });

        SettingsSection.Sim = host;
        SettingsSection.Shared = store.Current;
        var section = (SettingsSection)Activator.CreateInstance(SettingsSection.All.Single(s => s.Attribute.Key == "apron").Type, true);
        section.EnsureBuilt();
        Assert.True(section.Children[0].Visible);

        // As WindowManager makes a window registered under its key.
        foreach (var (type, key) in new[] { (typeof(ApronAircraftProfilesWindow), "apron-aircraft-profiles"), (typeof(ApronAirportProfilesWindow), "apron-airport-profiles") })
        {
            Assert.Equal(key, type.GetCustomAttribute<WindowAttribute>().Key);
            var form = (Form)ActivatorUtilities.CreateInstance(services, type);
            form.Show();
            Application.DoEvents();
            form.Close();
            form.Dispose();
        }
        Assert.Equal("both", apron.Profiles.GetAircraft("B738").Stairs);
    }
}
