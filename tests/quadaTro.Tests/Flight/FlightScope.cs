using System;
using System.IO;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using quadaTro.Backend;
using quadaTro.Core.Auth;
using quadaTro.Core.Nav;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.History;
using quadaTro.Functions.Landing;
using quadaTro.Functions.Phase;
using quadaTro.Tests.Shell;

namespace quadaTro.Tests.Flight;

/// <summary>
/// The program's host as Main builds and starts it, on a simulator the test drives, with the
/// logbook, landing recordings, cloud options and backups and navigation data (one airport, TEST, runway 09/27)
/// in a folder of its own, and what the test registers over it. Every readout moves the clock on five seconds.
/// </summary>
internal sealed class FlightScope : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "quadaTro-flight-" + Guid.NewGuid().ToString("N"));
    public readonly FakeSim Sim = new() { AircraftTitle = "Airbus A320neo", AtcModel = "A20N" };
    public readonly SettingsStore Settings;
    private readonly IHost host;
    private DateTime now = new(2025, 3, 1, 12, 0, 0);

    public FlightScope(LicenseInfo licence = null, Action<IServiceCollection> more = null)
    {
        License.Set(licence ?? new LicenseInfo { Kind = LicenseKind.Licensed, SubscriptionActive = true });
        Directory.CreateDirectory(Dir);
        File.WriteAllText(Path.Combine(Dir, "airports.json"), """
            [{ "Icao": "TEST", "Latitude": 50.0, "Longitude": 8.0, "MagneticVariation": 0,
               "Runways": [ { "Id": "09", "Latitude": 50.0, "Longitude": 7.99, "WidthFeet": 150 },
                            { "Id": "27", "Latitude": 50.0, "Longitude": 8.01, "WidthFeet": 150 } ] },
             { "Icao": "DEPT", "Latitude": 50.0, "Longitude": 7.0 }]
            """);
        Settings = new SettingsStore(Path.Combine(Dir, "settings.json"));
        // The replay engine stays off: it would connect to the simulator stand-in.
        Settings.Current.RecordingEnabled = false;
        host = new HostBuilder().ConfigureServices(services =>
        {
            services.AddProgram(Settings);
            services.AddSingleton<ISimHost>(Sim);
            services.AddSingleton<INavData>(new NavData(Path.Combine(Dir, "airports.json")));
            services.AddSingleton(new HistoryCloud(Settings, new HttpClient(new HistoryCloudServerStandIn(Path.Combine(Dir, "backend", "history"))), Path.Combine(Dir, "cloud.json")));
            more?.Invoke(services);
        }).Build();
        host.StartAsync().GetAwaiter().GetResult();
        Get<FlightLogFunctions>().FilePath = Path.Combine(Dir, "history", "flights.json");
        Get<LandingRecordingFunctions>().Folder = Path.Combine(Dir, "landings");
        Get<LandingRecordingFunctions>().Clock = () => now;
        Get<FlightScoring>().Clock = () => now;
        // The home page, the first page shown, follows the phase.
        Get<FlightPhaseFunctions>();
    }

    public IServiceProvider Services => host.Services;

    public T Get<T>() => Services.GetRequiredService<T>();

    public FlightRuntimeStore Runtime => Get<FlightRuntimeStore>();

    /// <summary>One readout five seconds after the last: on the ground or not, and what the aircraft shows.</summary>
    public void Readout(bool ground, double gs = 0, double agl = 0, double vs = 0, double alt = 0, double ias = 0, double pitch = 0,
        double bank = 0, double g = 1, double lat = 50.0, double lon = 7.99)
    {
        now = now.AddSeconds(5);
        Sim.Set("SIM ON GROUND", ground ? 1 : 0);
        Sim.Set("GENERAL ENG COMBUSTION:1", 1);
        Sim.Set("PLANE LATITUDE", lat);
        Sim.Set("PLANE LONGITUDE", lon);
        Sim.Set("PLANE HEADING DEGREES TRUE", 90);
        Runtime.Readouts = new FlightReadouts
        {
            Connected = true, GroundSpeed = gs, Agl = agl, VerticalSpeed = vs, Altitude = alt, IndicatedAirspeed = ias,
            TrueAirspeed = ias, Pitch = pitch, Bank = bank, GForce = g,
        };
    }

    /// <summary>
    /// A short flight: taxi out, take-off, climb to 11,000 ft, a 40° turn, descent, approach and a touchdown
    /// on runway 09 of TEST 400 m past its threshold at 140 fpm and 1.25 G, rolling out to 20 kt.
    /// </summary>
    public void FlyToLanding()
    {
        Readout(true);
        Readout(true, gs: 15);
        Readout(true, gs: 20);
        Readout(true, gs: 90, ias: 90);
        Readout(false, gs: 150, agl: 100, vs: 1500, alt: 200, ias: 150, pitch: 14);
        Readout(false, gs: 200, agl: 1000, vs: 2000, alt: 1100, ias: 200, pitch: 12, bank: 10);
        Readout(false, gs: 250, agl: 5000, vs: 2000, alt: 5100, ias: 250);
        Readout(false, gs: 400, agl: 10900, vs: 0, alt: 11000, ias: 290);
        Readout(false, gs: 400, agl: 10900, vs: 0, alt: 11000, ias: 290, bank: 40);
        Readout(false, gs: 300, agl: 6000, vs: -1500, alt: 6100, ias: 250);
        Readout(false, gs: 160, agl: 2500, vs: -900, alt: 2600, ias: 160);
        Readout(false, gs: 140, agl: 800, vs: -700, alt: 900, ias: 140, bank: 5);
        Readout(false, gs: 140, agl: 300, vs: -700, alt: 400, ias: 140, bank: 3);
        Readout(false, gs: 138, agl: 20, vs: -140, alt: 120, ias: 138, pitch: 4);
        Readout(true, gs: 135, vs: -50, alt: 100, ias: 135, pitch: 4, bank: 1, g: 1.25, lat: 49.99995, lon: 7.99559);
        for (var i = 0; i < 4; i++) Readout(true, gs: 120 - 20 * i, alt: 100, ias: 120 - 20 * i, g: 1.05);
        Readout(true, gs: 20, alt: 100);
    }

    public void Dispose()
    {
        host.StopAsync().GetAwaiter().GetResult();
        host.Dispose();
        License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}
