using System;
using System.Collections.Generic;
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
using quadaTro.Core.Nav;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.Apron;
using quadaTro.Functions.Apron.Engine;
using quadaTro.Functions.Apron.Jetways;
using quadaTro.Functions.Apron.Packs;
using quadaTro.Functions.Apron.Profiles;
using quadaTro.Functions.Atc;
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
    /// <summary>
    /// Each test instance gets its own folder for settings, profiles, airports and packs. Dispose
    /// deletes it.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "quadaTro-apron-" + Guid.NewGuid().ToString("N"));
    private readonly SimulatorStandIn sim = SimulatorStandIn.Reset();
    private readonly ServiceProvider services;
    private readonly SettingsStore store;
    private readonly ISimHost host;
    private readonly ApronModule apron;

    public ApronModuleTests()
    {
        // This is static and process-wide. It must be set before the container is built so
        // profiles are written under this test's folder.
        ApronProfiles.DefaultFolder = folder;
        store = new SettingsStore(Path.Combine(folder, "settings.json"));
        services = new ServiceCollection().AddProgram(store)
            .AddSingleton<INavData>(new NavData(Path.Combine(folder, "airports.json"))).BuildServiceProvider();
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

    /// <summary>
    /// Only TOGGLE_JETWAY events sent to the user aircraft count. Toggles for placed objects are
    /// ignored.
    /// </summary>
    private int JetwayToggles => sim.Writes.Count(w => w.Kind == "Event" && w.Name == "TOGGLE_JETWAY" && w.ObjectId == SimulatorStandIn.UserObjectId);

    [Fact]
    public void Apron_loads_ATCs_airport_and_serves_the_stand_until_the_aircraft_moves_off()
    {
        Subscribe();
        store.Current.ApronEnabled = true;
        // The four ASO titles are the ground vehicles, which is why four are detected below. "Bird
        // flock" must never be created.
        Models("ASO Fuel Truck", "ASO GPU", "ASO Catering Truck", "ASO Baggage Loader", "Bird flock");
        Park(47.4600, 8.5500);
        host.Start();
        // With no ATC airport known at the position, the apron waits in NeedsAtc. Putting the
        // airport afterwards is what moves it on.
        Assert.True(Until(() => ApronStatus.Current.State == ApronState.NeedsAtc));

        AtcAirports.Put(new AtcAirport
        {
            Icao = "LSZH", Latitude = 47.4580, Longitude = 8.5480,
            Parking = [new AtcParking { Index = 4, Name = "GATE A 12", Type = "GATE_MEDIUM", Latitude = 47.4600, Longitude = 8.5500, Heading = 90, RadiusMeters = 24, Jetway = true }],
            Paths = [new AtcTaxiPath { Kind = AtcPathKind.Road, Latitude1 = 47.459, Longitude1 = 8.549, Latitude2 = 47.460, Longitude2 = 8.549 }],
        });
        Assert.True(Until(() => ApronStatus.Current.State == ApronState.Started && apron.OwnObjectIds().Count() >= 4));

        var status = ApronStatus.Current;
        // The one stand, the single road path counted as its two end nodes, and no taxiway path.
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

        // Redoing adds two toggles, taking the count from 1 to 3.
        apron.RedoJetways();
        Assert.True(Until(() => JetwayToggles == 3));

        // 12 of ground speed counts as moving off. Every placed object must go, leaving only the
        // user aircraft, and one more toggle brings the count to 4.
        sim.SetVar("GROUND VELOCITY", 12.0);
        Assert.True(Until(() => !apron.OwnObjectIds().Any() && sim.ObjectIds.All(i => i == SimulatorStandIn.UserObjectId)));
        Assert.Equal(4, JetwayToggles);
    }

    [Fact]
    public void Apron_starts_at_a_gate_of_the_airport_ATC_loads_from_the_navigation_data()
    {
        Directory.CreateDirectory(folder);
        // NavData reads this file from the container's airports.json path. ATC loads the airport
        // from here instead of from AtcAirports.Put.
        File.WriteAllText(Path.Combine(folder, "airports.json"), """
            [{"icao":"LSGG","latitude":46.238,"longitude":6.109,
              "parking":[{"index":1,"name":"GATE A1","type":"GATE_MEDIUM","latitude":46.2390,"longitude":6.1100,"radiusMeters":24,"jetway":true},
                         {"index":2,"name":"GATE A2","type":"GATE_MEDIUM","latitude":46.2393,"longitude":6.1100,"radiusMeters":24,"jetway":true}],
              "paths":[{"kind":"Taxiway","latitude1":46.238,"longitude1":6.108,"latitude2":46.238,"longitude2":6.112}]}]
            """);
        Subscribe();
        store.Current.ApronEnabled = true;
        store.Current.EnableNatc = true;
        Park(46.2390, 6.1100);
        // The instance is discarded; only resolving it, with EnableNatc on, matters here.
        _ = services.GetRequiredService<AtcFunctions>();
        host.Start();
        Assert.True(Until(() => ApronStatus.Current is { State: ApronState.Started, AirportIcao: "LSGG" }));
        // Two parking entries and a taxiway path give two stands with UsesTaxiways true.
        Assert.Equal((2, true), (ApronStatus.Current.Stands, ApronStatus.Current.UsesTaxiways));
        Assert.True(Until(() => JetwayToggles == 1));
    }

    /// <summary>Every kind of model the apron places, by its title.</summary>
    private static readonly Dictionary<string, string> KindOf = new()
    {
        ["ASO GPU"] = "vehicle", ["ASO Fuel Truck"] = "vehicle", ["ASO Catering Truck"] = "vehicle", ["ASO Baggage Loader"] = "vehicle",
        ["ASO Stairs"] = "vehicle", ["ASO Bus"] = "bus", ["ASO Pushback"] = "pushback", ["ASO Follow Me"] = "opsCar", ["Cone"] = "cone",
        ["Barrier"] = "barrier", ["Passenger Male"] = "passenger", ["GSX Passenger"] = "gsxPassenger", ["Cabin Crew"] = "crew",
        ["Ramp Agent"] = "groundStaff", ["Marshaller"] = "marshaller",
    };

    /// <summary>
    /// The A320 on a jetway gate or a remote stand of EDDM (two roads nearby, and with "traffic" an
    /// aircraft parked 100 m away) under the settings given as "Name=value;…": what the apron places,
    /// counted by kind, and all of it gone once the aircraft moves.
    /// </summary>
    [Theory]
    [InlineData("gate", "", "vehicle=5 pushback=1 passenger=6 crew=2 marshaller=1 groundStaff=6 cone=4 opsCar=2")]
    [InlineData("remote", "", "vehicle=6 bus=1 pushback=1 passenger=6 barrier=2 crew=2 marshaller=1 groundStaff=8 cone=4 opsCar=2")]
    [InlineData("remote", "ApronVehiclesPerAircraft=6;ApronMaxGroundCrew=4;ApronMaxPassengersWalking=3;ApronPatrolCount=1",
        "vehicle=6 passenger=3 barrier=2 crew=2 marshaller=1 groundStaff=3 cone=4 opsCar=1")]
    [InlineData("remote", "ApronPassengersAtStairs=false;ApronCrew=false;ApronGroundStaff=false;ApronMarshallers=false;ApronRemoteStands=None",
        "vehicle=6 pushback=1 cone=4 opsCar=2")]
    [InlineData("gate", "ApronPassengersPerFlight=30;ApronPassengerModels=Gsx;ApronCones=false;ApronPushbackTug=false;ApronOpsCars=false;ApronMaxGroundCrew=0",
        "vehicle=5 gsxPassenger=24 crew=2")]
    [InlineData("gate", "ApronPatrolAuto=true;ApronMaxVehicles=7;ApronPassengersInJetway=false", "vehicle=5 pushback=1 crew=2 marshaller=1 groundStaff=6 cone=4 opsCar=1")]
    [InlineData("gate traffic", "ApronOpsCars=false", "vehicle=11 pushback=1 passenger=6 crew=2 marshaller=1 groundStaff=6 cone=4")]
    [InlineData("gate traffic", "ApronOpsCars=false;ApronMaxAircraft=1", "vehicle=5 pushback=1 passenger=6 crew=2 marshaller=1 groundStaff=6 cone=4")]
    [InlineData("gate traffic", "ApronOpsCars=false;ApronSpawnDistance=50", "vehicle=5 pushback=1 passenger=6 crew=2 marshaller=1 groundStaff=6 cone=4")]
    public void Apron_places_people_and_objects_as_the_settings_say_and_takes_them_away(string stand, string settings, string expected)
    {
        Subscribe();
        store.Current.ApronEnabled = true;
        // Each "Name=value" pair sets one UserSettings property. An unknown name leaves the
        // property null and fails at SetValue.
        foreach (var pair in settings.Split([';'], StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=')))
        {
            var property = typeof(UserSettings).GetProperty(pair[0])!;
            // Enums are parsed by member name. Other values use the invariant culture, so numbers
            // and booleans do not depend on the machine's locale.
            property.SetValue(store.Current, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, pair[1])
                : Convert.ChangeType(pair[1], property.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
        }
        Models([.. KindOf.Keys]);
        // These are the coordinates of GATE 101 and REMOTE 1 below.
        var (lat, lon) = stand.StartsWith("gate") ? (48.3540, 11.7860) : (48.3520, 11.7900);
        AtcMap.Publish(new AtcMapSnapshot
        {
            Traffic = stand.EndsWith("traffic") ? [new AtcTrafficAircraft { OnGround = true, ParkingIndex = 7, Latitude = lat + 0.0009, Longitude = lon, Heading = 90 }] : [],
        });
        AtcAirports.Put(new AtcAirport
        {
            Icao = "EDDM", Latitude = 48.3538, Longitude = 11.7861,
            Parking = [new AtcParking { Index = 1, Name = "GATE 101", Latitude = 48.3540, Longitude = 11.7860, RadiusMeters = 24, Jetway = true },
                       new AtcParking { Index = 2, Name = "REMOTE 1", Latitude = 48.3520, Longitude = 11.7900, RadiusMeters = 24 }],
            Paths = [new AtcTaxiPath { Kind = AtcPathKind.Road, Latitude1 = 48.3530, Longitude1 = 11.7850, Latitude2 = 48.3530, Longitude2 = 11.7870 },
                     new AtcTaxiPath { Kind = AtcPathKind.Road, Latitude1 = 48.3532, Longitude1 = 11.7880, Latitude2 = 48.3532, Longitude2 = 11.7910 }],
        });
        Park(lat, lon);
        host.Start();
        var want = expected.Split(' ').Select(e => e.Split('=')).ToDictionary(e => e[0], e => int.Parse(e[1]));
        // Every created title is mapped through KindOf, so creating a model not listed there
        // throws and fails the test.
        List<string> Placed() => [.. sim.Writes.Where(w => w.Kind == "AICreate").Select(w => KindOf[w.Name])];
        // The wait ends once at least the expected total exists and every created object is one
        // the apron owns.
        Assert.True(Until(() => Placed().Count >= want.Values.Sum() && apron.OwnObjectIds().Count() == Placed().Count));
        // Extra frames and a pause give any surplus placement time to show before the exact
        // comparison.
        sim.Frame(10);
        Thread.Sleep(100);
        // The comparison is exact, so a kind the settings rule out must be absent, not present
        // with a count of zero.
        Assert.Equal(want, Placed().GroupBy(k => k).ToDictionary(g => g.Key, g => g.Count()));

        sim.SetVar("GROUND VELOCITY", 12.0);
        Assert.True(Until(() => !apron.OwnObjectIds().Any() && sim.ObjectIds.All(i => i == SimulatorStandIn.UserObjectId)));
    }

    [Fact]
    public void Apron_stays_off_without_a_subscription()
    {
        // Licensed but without an active subscription.
        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed });
        store.Current.ApronEnabled = true;
        Park(10, 10);
        host.Start();
        Assert.True(Until(() => host.State == SimConnectionState.Connected));
        // The state must still be Off after 60 more frames and 200 ms.
        sim.Frame(60);
        Thread.Sleep(200);
        Assert.Equal(ApronState.Off, ApronStatus.Current.State);

        Subscribe();
        Assert.True(Until(() => ApronStatus.Current.State == ApronState.NeedsAtc));
        // This is asserted without waiting: the state must be Off as soon as the setting changes.
        store.Current.ApronEnabled = false;
        Assert.Equal(ApronState.Off, ApronStatus.Current.State);
    }

    [Fact]
    public void Live_preview_places_the_profile_vehicles_and_takes_them_away()
    {
        var profiles = ApronProfileService.For(apron);
        // This fails while nothing is detected and the host is not connected.
        Assert.False(profiles.LiveStart("A320"));

        new DetectedVehicles { Ok = [new DetectedVehicle { Title = "ASO GPU", Services = ["gpu"] }, new DetectedVehicle { Title = "ASO Fuel", Services = ["fuel"] }] }.Save();
        // Turning fuel off in the profile leaves only the GPU, hence one placed object for one
        // service.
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

    [Fact]
    public async Task Jetway_pack_needs_a_subscription_and_a_simulator_restart_once_installed()
    {
        var community = Directory.CreateDirectory(Path.Combine(folder, "Community")).FullName;
        // The pack server reads from folder/packs, which does not exist yet. So a subscribed
        // request first fails, and only succeeds once the zip is there.
        var packs = new ContentPacksService(store, new HttpClient(new PackServerStandIn(Path.Combine(folder, "packs"))), community);
        await packs.RequestAsync("quadatro-jetways");
        // Without a subscription, the request stops before any download is tried.
        Assert.Equal(ContentPackState.NeedsSubscription, packs.Status("quadatro-jetways").State);

        Subscribe();
        await packs.RequestAsync("quadatro-jetways");
        Assert.Equal(ContentPackState.Failed, packs.Status("quadatro-jetways").State);

        Directory.CreateDirectory(Path.Combine(folder, "packs"));
        // A minimal pack: a single manifest.json holding an empty object.
        using (var archive = ZipFile.Open(Path.Combine(folder, "packs", "quadatro-jetways.zip"), ZipArchiveMode.Create))
            using (var w = new StreamWriter(archive.CreateEntry("manifest.json").Open())) w.Write("{}");
        var module = new ApronModule(new quadaTro.Engine.Sim.SimClientHub(), store, packs);
        // The module reads the bridge as not installed before the pack is requested.
        Assert.Equal(OwnBridgeState.NotInstalled, OwnBridgeStatus.State);
        await packs.RequestAsync("quadatro-jetways");
        Assert.Equal(ContentPackState.Ready, packs.Status("quadatro-jetways").State);
        Assert.Equal(OwnBridgeState.RestartRequired, OwnBridgeStatus.State);
        Assert.Equal(JetwayHelperState.NotRunning, JetwayHelperStatus.State);
        Assert.True(File.Exists(Path.Combine(community, "quadatro-jetways", "manifest.json")));
        // This keeps the module reachable until here, so it cannot be collected while the pack
        // installs and the statuses are read.
        GC.KeepAlive(module);
    }
}
