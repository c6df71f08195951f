using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Backend;
using quadaTro.Core.Apron;
using quadaTro.Core.Atc;
using quadaTro.Core.Auth;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.Apron;
using quadaTro.Functions.Apron.Engine;
using quadaTro.Functions.Apron.Jetways;
using quadaTro.Functions.Apron.Packs;
using quadaTro.Functions.Apron.Profiles;
using quadaTro.Tests.Shell;
using Xunit;

namespace quadaTro.Tests.Apron;

/// <summary>
/// The apron module on the simulator stand-in, built by the container as the program builds it.
/// It reads the licence and the stand-in, both process-wide, so these run in the licence collection.
/// </summary>
[Collection("License")]
public sealed class ApronModuleTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "quadaTro-apron-" + Guid.NewGuid().ToString("N"));
    private readonly SimulatorStandIn sim = SimulatorStandIn.Reset();
    private readonly ServiceProvider services;
    private readonly SettingsStore store;
    private readonly ISimHost host;
    private readonly ApronModule apron;

    public ApronModuleTests()
    {
        ApronProfiles.DefaultFolder = folder;
        store = new SettingsStore(Path.Combine(folder, "settings.json"));
        services = new ServiceCollection().AddProgram(store).BuildServiceProvider();
        host = services.GetRequiredService<ISimHost>();
        // As the apron section finds it.
        apron = host.Modules.OfType<ApronModule>().Single();
    }

    public void Dispose()
    {
        host.Stop();
        sim.Quit();
        services.Dispose();
        License.Set(new LicenseInfo());
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    private static void Subscribe() => License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, SubscriptionActive = true });

    private bool Until(Func<bool> done, int seconds = 10) => Wait.Until(done, () => sim.Frame(10), seconds);

    /// <summary>The user aircraft standing still on the ground at the position.</summary>
    private void Park(double latitude, double longitude)
    {
        sim.SetVar("ATC MODEL", "A320");
        sim.SetVar("PLANE LATITUDE", latitude);
        sim.SetVar("PLANE LONGITUDE", longitude);
        sim.SetVar("PLANE HEADING DEGREES TRUE", 90.0);
        sim.SetVar("SIM ON GROUND", 1.0);
        sim.SetVar("GROUND VELOCITY", 0.0);
        sim.SetVar("WING SPAN", 117.4);
    }

    private void Models(params string[] titles)
    {
        foreach (var t in titles) sim.Liveries.Add(new SIMCONNECT_ENUMERATE_SIMOBJECT_LIVERY { AircraftTitle = t, LiveryName = "" });
    }

    private int JetwayToggles => sim.Writes.Count(w => w.Kind == "Event" && w.Name == "TOGGLE_JETWAY" && w.ObjectId == SimulatorStandIn.UserObjectId);

    [Fact]
    public void Apron_loads_ATCs_airport_and_serves_the_stand_until_the_aircraft_moves_off()
    {
        Subscribe();
        store.Current.ApronEnabled = true;
        Models("ASO Fuel Truck", "ASO GPU", "ASO Catering Truck", "ASO Baggage Loader", "Bird flock");
        Park(47.4600, 8.5500);
        host.Start();
        Assert.True(Until(() => ApronStatus.Current.State == ApronState.NeedsAtc));

        AtcAirports.Put(new AtcAirport
        {
            Icao = "LSZH", Latitude = 47.4580, Longitude = 8.5480,
            Parking = [new AtcParking { Index = 4, Name = "GATE A 12", Type = "GATE_MEDIUM", Latitude = 47.4600, Longitude = 8.5500, Heading = 90, RadiusMeters = 24, Jetway = true }],
            Paths = [new AtcTaxiPath { Kind = AtcPathKind.Road, Latitude1 = 47.459, Longitude1 = 8.549, Latitude2 = 47.460, Longitude2 = 8.549 }],
        });
        Assert.True(Until(() => ApronStatus.Current.State == ApronState.Started && apron.OwnObjectIds().Count() >= 4));

        var status = ApronStatus.Current;
        Assert.Equal(("LSZH", 1, 2, false), (status.AirportIcao, status.Stands, status.RoadNodes, status.UsesTaxiways));
        Assert.Equal(1, JetwayToggles);
        var created = sim.Writes.Where(w => w.Kind == "AICreate").Select(w => w.Name).ToList();
        Assert.Contains("ASO Fuel Truck", created);
        Assert.Contains("ASO GPU", created);
        Assert.DoesNotContain("Bird flock", created);
        Assert.Subset(sim.ObjectIds.ToHashSet(), apron.OwnObjectIds().ToHashSet());
        var map = apron.Profiles.StandMap("LSZH");
        Assert.Equal("GATE A 12", map.Stands.Single().Key);
        Assert.True(map.Stands.Single().Jetway);
        Assert.Contains(apron.Profiles.AircraftTypes(), t => t.Type == "A320" && t.Seen == 1);
        Assert.Equal(4, DetectedVehicles.Load().Ok.Count);

        apron.RedoJetways();
        Assert.True(Until(() => JetwayToggles == 3));

        sim.SetVar("GROUND VELOCITY", 12.0);
        Assert.True(Until(() => !apron.OwnObjectIds().Any() && sim.ObjectIds.All(i => i == SimulatorStandIn.UserObjectId)));
        Assert.Equal(4, JetwayToggles);
    }

    [Fact]
    public void Apron_stays_off_without_a_subscription()
    {
        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed });
        store.Current.ApronEnabled = true;
        Park(10, 10);
        host.Start();
        Assert.True(Until(() => host.State == SimConnectionState.Connected));
        sim.Frame(60);
        Thread.Sleep(200);
        Assert.Equal(ApronState.Off, ApronStatus.Current.State);

        Subscribe();
        Assert.True(Until(() => ApronStatus.Current.State == ApronState.NeedsAtc));
        store.Current.ApronEnabled = false;
        Assert.Equal(ApronState.Off, ApronStatus.Current.State);
    }

    [Fact]
    public void Live_preview_places_the_profile_vehicles_and_takes_them_away()
    {
        var profiles = ApronProfileService.For(apron);
        Assert.False(profiles.LiveStart("A320"));

        new DetectedVehicles { Ok = [new DetectedVehicle { Title = "ASO GPU", Services = ["gpu"] }, new DetectedVehicle { Title = "ASO Fuel", Services = ["fuel"] }] }.Save();
        profiles.SaveAircraft(new ApronAircraftProfile { Type = "A320", Services = { ["fuel"] = false } });
        Park(30, 30);
        host.Start();
        Assert.True(Until(() => host.State == SimConnectionState.Connected));
        Assert.True(profiles.LiveStart("A320"));
        Assert.True(Until(() => profiles.Live.Stage == ApronLiveStage.Ready));
        Assert.Equal((1, 1), (profiles.Live.Placed, profiles.Live.Services));
        Assert.Equal(["ASO GPU"], sim.Writes.Where(w => w.Kind == "AICreate").Select(w => w.Name));
        Assert.DoesNotContain(profiles.ServicePoints("A320", null), p => p.ServiceId == "fuel");
        Assert.NotNull(profiles.Frame("A320"));

        profiles.LiveStop();
        Assert.Equal(ApronLiveStage.Stopped, profiles.Live.Stage);
        Assert.True(Until(() => sim.ObjectIds.All(i => i == SimulatorStandIn.UserObjectId)));
    }

    /// <summary>Serves one pack as a zip.</summary>
    private sealed class OnePack(byte[] zip) : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(zip) });
    }

    [Fact]
    public async Task Jetway_pack_needs_a_subscription_and_a_simulator_restart_once_installed()
    {
        var community = Directory.CreateDirectory(Path.Combine(folder, "Community")).FullName;
        var packs = new ContentPacksService(store, new HttpClient(new PackServerStandIn()), community);
        await packs.RequestAsync("quadatro-jetways");
        Assert.Equal(ContentPackState.NeedsSubscription, packs.Status("quadatro-jetways").State);

        Subscribe();
        await packs.RequestAsync("quadatro-jetways");
        Assert.Equal(ContentPackState.Failed, packs.Status("quadatro-jetways").State);

        var zip = new MemoryStream();
        using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var w = new StreamWriter(archive.CreateEntry("manifest.json").Open())) w.Write("{}");
        packs = new ContentPacksService(store, new HttpClient(new OnePack(zip.ToArray())), community);
        var module = new ApronModule(new quadaTro.Engine.Sim.SimClientHub(), store, packs);
        Assert.Equal(OwnBridgeState.NotInstalled, OwnBridgeStatus.State);
        await packs.RequestAsync("quadatro-jetways");
        Assert.Equal(ContentPackState.Ready, packs.Status("quadatro-jetways").State);
        Assert.Equal(OwnBridgeState.RestartRequired, OwnBridgeStatus.State);
        Assert.Equal(JetwayHelperState.NotRunning, JetwayHelperStatus.State);
        Assert.True(File.Exists(Path.Combine(community, "quadatro-jetways", "manifest.json")));
        GC.KeepAlive(module);
    }
}
