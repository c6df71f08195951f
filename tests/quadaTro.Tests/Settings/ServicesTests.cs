using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Backend;
using quadaTro.Core.Auth;
using quadaTro.Core.Data;
using quadaTro.Core.Diagnostics;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.Speech;
using quadaTro.Core.State;
using quadaTro.Functions.Diagnostics;
using quadaTro.Functions.FirstOfficer;
using quadaTro.Functions.Pa;
using quadaTro.Functions.Weather.Inject;
using quadaTro.Functions.Weather.Strata.Frame;
using quadaTro.Functions.Weather.Strata.Live;
using quadaTro.Tests.Shell;
using Serilog;
using Xunit;

namespace quadaTro.Tests.Settings;

/// <summary>The settings sections' services: bug report, resources, speech, first officer, weather.</summary>
[Collection("License")]
public sealed class ServicesTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "quadaTro-services-" + Guid.NewGuid().ToString("N"));
    private readonly SettingsStore store;

    public ServicesTests()
    {
        store = new SettingsStore(Path.Combine(dir, "settings.json"));
        // Each test starts with no licence, because the licence is process-wide.
        License.Set(new LicenseInfo());
    }

    public void Dispose()
    {
        // Every test in the collection is left with the licence in Checking.
        License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    private static void Subscribe() => License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, SubscriptionActive = true });

    [Fact]
    public async Task A_bug_report_needs_a_subscription_then_is_kept_with_the_session_log_and_screenshot_under_its_id()
    {
        var reports = new BugReportService(store, new HttpClient(new BugReportServerStandIn(Path.Combine(dir, "bugreports"))));
        var request = new BugReportRequest { Description = "Map freezes", Contact = "pilot@example.org", IncludeLog = true };
        request.Screenshots.Add(new KeyValuePair<string, byte[]>("clipboard.jpg", new byte[] { 0xFF, 0xD8 }));

        Assert.Equal("subscription_required", (await reports.SubmitAsync(request)).Code);
        // The refusal happens before anything reaches the server, so no folder is made.
        Assert.False(Directory.Exists(Path.Combine(dir, "bugreports")));

        Subscribe();
        // The logger is disposed before the report, so its line has been written to the session
        // log.
        using (var logger = new LoggerConfiguration().WriteTo.Sink(new SessionLog()).CreateLogger()) logger.Information("before the report");
        var result = await reports.SubmitAsync(request);
        Assert.True(result.Ok, result.Code);
        var report = Assert.Single(Directory.GetDirectories(Path.Combine(dir, "bugreports")));
        Assert.Equal(result.ReportId, Path.GetFileName(report));
        Assert.Equal("Map freezes", File.ReadAllText(Path.Combine(report, "description.txt")));
        Assert.Equal("pilot@example.org", File.ReadAllText(Path.Combine(report, "contact.txt")));
        Assert.Contains("before the report", File.ReadAllText(Path.Combine(report, "session.log")));
        // This matches only if nothing is logged between the submit and this read.
        Assert.Equal(SessionLog.Count.ToString(), File.ReadAllText(Path.Combine(report, "logLines.txt")));
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(Path.Combine(report, "clipboard.jpg")));
    }

    [Fact]
    public async Task A_placed_navigation_data_file_is_listed_and_once_purchased_installed_where_the_navigation_data_reads_it()
    {
        var placed = Directory.CreateDirectory(Path.Combine(dir, "backend", "navdata")).FullName;
        // This JSON is 17 bytes long, which is the size expected below.
        File.WriteAllText(Path.Combine(placed, "airports.json"), "[{\"icao\":\"EDDF\"}]");
        var data = Path.Combine(dir, "data");
        var resources = new ResourceDownloads(store, new HttpClient(new ResourceServerStandIn(Path.Combine(dir, "backend"))), data);
        await resources.RefreshAsync();
        var item = Assert.Single(resources.Items);
        Assert.Equal(("navdata/airports.json", 17L, ResourceState.NotInstalled), (item.Id, item.Size, item.State));
        // Downloading without a purchase throws.
        await Assert.ThrowsAsync<InvalidOperationException>(() => resources.DownloadAsync(item.Id));

        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed });
        await resources.DownloadAsync(item.Id);
        Assert.Equal(ResourceState.PendingRestart, item.State);
        Assert.NotNull(new quadaTro.Core.Nav.NavData(Path.Combine(data, "navdata", "airports.json")).Airport("EDDF"));
    }

    [Fact]
    public async Task The_ai_voice_self_test_reports_an_unreachable_server_at_the_set_host_and_port()
    {
        // Binding port 0 and stopping at once gives a port where nothing listens, so the
        // connection must fail.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        store.Current.AiTtsHost = "localhost";
        store.Current.AiTtsPort = port;
        var result = await new AdvancedSpeech(store).SelfTestAsync();
        Assert.False(result.Success);
        Assert.StartsWith($"http://localhost:{port}/", result.Message);
    }

    private static FoSample Ground(double ias, double n1 = 90, int flaps = 1) => new(true, ias, 0, 500, 0, n1, flaps, 140);

    [Fact]
    public void The_first_officer_calls_a_takeoff_and_climb_once_each_as_set()
    {
        var s = new UserSettings { FirstOfficerVSpeedCalls = FoVSpeedCalls.V1Vr, FirstOfficerStabilizedN1 = 40, FirstOfficerAccelerationFt = 1000, FirstOfficerPassingFt = 10000 };
        var fo = new FoCallouts();
        var said = new List<string>();
        // N1 passing 40 says Stabilized, and 141 and 145 kt say V1 and Rotate. 10,000 ft is passed
        // between 9900 and 10100. Landing at idle thrust re-arms the calls, so the next takeoff
        // says Stabilized again.
        foreach (var sample in new[]
        {
            Ground(0, 20), Ground(10), Ground(20), Ground(40), Ground(85), Ground(141), Ground(145),
            new FoSample(false, 160, 450, 950, 2000, 90, 1, 140),
            new FoSample(false, 180, 1200, 1700, 2000, 90, 0, 140),
            new FoSample(false, 250, 9000, 9900, 2000, 90, 0, 140),
            new FoSample(false, 250, 9200, 10100, 2000, 90, 0, 140),
            new FoSample(false, 140, 280, 780, -700, 60, 3, 140),
            new FoSample(false, 140, 190, 690, -700, 60, 3, 140),
            new FoSample(false, 140, 150, 650, -700, 60, 3, 140),
            // Landed, thrust back at idle, then the next takeoff.
            Ground(20, 20, 3), Ground(10, 90, 3),
        })
            said.AddRange(fo.Step(sample, s));
        // With V1Vr chosen there is no "Eighty knots" call, and each call comes once.
        Assert.Equal(new[] { "Stabilized", "V1", "Rotate", "Four hundred", "Acceleration altitude", "Flaps up",
            "Passing 10,000 feet", "Approaching minimums", "Flaps 3", "Minimums", "Stabilized" }, said);
    }

    [Fact]
    public void A_muted_group_and_skipped_v1_stay_quiet()
    {
        var s = new UserSettings { FirstOfficerVSpeedCalls = FoVSpeedCalls.All, FirstOfficerSkipV1 = true, FirstOfficerFlapsCall = FoFlapsCall.Both };
        // Muting the Climb group and skipping V1 still leaves Eighty knots, Rotate, the flaps call
        // and Speed checked.
        FirstOfficerCallouts.SetMuted(s, FirstOfficerCallouts.Climb, true);
        var fo = new FoCallouts();
        var said = new[] { Ground(0, 0), Ground(90, 0), Ground(150, 0), new FoSample(false, 170, 1500, 2000, 1500, 90, 2, 140) }
            .SelectMany(x => fo.Step(x, s)).ToList();
        Assert.Equal(new[] { "Eighty knots", "Rotate", "Flaps 2", "Speed checked" }, said);
    }

    [Fact]
    public async Task The_first_officer_does_not_speak_without_a_subscription()
    {
        var voice = new SilentVoice();
        using var fo = new FirstOfficerModule(new FakeSim { State = SimConnectionState.Disconnected }, store, new CrewVoice(store, voice, new AdvancedSpeech(store)));
        // A refused line returns false, and nothing reaches the voice.
        Assert.False(await fo.SayAsync("V1"));
        Assert.Empty(voice.Asked);
        Subscribe();
        // The language is set after the module is built and is still used, so it is read each time
        // a line is spoken.
        store.Current.FirstOfficerLanguage = "ja-JP";
        await fo.SayAsync("V1");
        Assert.Equal("ja-JP", Assert.Single(voice.Asked).Language);
    }

    [Fact]
    public async Task The_first_officer_speaks_from_the_voice_source_chosen()
    {
        Subscribe();
        using var server = new VoiceServer(store);
        // The broadcast engine is set to AI, but the first officer's own voice source decides.
        store.Current.BroadcastTtsEngine = BroadcastTtsEngine.Ai;
        var voice = new SilentVoice();
        using var fo = new FirstOfficerModule(new FakeSim { State = SimConnectionState.Disconnected }, store, new CrewVoice(store, voice, new AdvancedSpeech(store)));
        store.Current.FirstOfficerVoiceSource = C2gVoiceSource.Pack;
        await fo.SayAsync("V1");
        Assert.Equal("V1", Assert.Single(voice.Asked).Text);
        Assert.Empty(server.Asked);
        store.Current.FirstOfficerVoiceSource = C2gVoiceSource.Tts;
        // The server's line reaches the audio output, which this machine lacks.
        Assert.False(await fo.SayAsync("Rotate"));
        Assert.Equal("Rotate", Assert.Single(server.Asked)["text"]);
        Assert.Single(voice.Asked);
    }

    [Fact]
    public void A_frame_becomes_a_metar_with_clouds_scaled_by_density_and_capped()
    {
        // A density of 150 scales cover: 0.3 becomes 0.45 (SCT), 1.0 hits the 75 cap (BKN), and
        // 0.05 becomes 0.075 (FEW). Layers come out by height, -3.4 becomes M03, and 1008.6
        // becomes Q1009.
        var frame = StrataFeed.Parse("{\"wind\":[275,14],\"visibility\":6000,\"qnh\":1008.6,\"temp\":-3.4,\"dew\":-6,"
            + "\"clouds\":[[4500,1.0],[1200,0.3],[8000,0.05]],\"precip\":\"-SN\",\"turbulence\":{\"cat\":0.5,\"low\":0.1}}")!;
        var s = new UserSettings { WeatherCloudDensity = 150, WeatherCloudCoverCap = 75 };
        Assert.Equal("QWX1 051230Z 27514KT&D980MG 6000 -SN SCT012 BKN045 FEW080 M03/M06 Q1009",
            MetarBuilder.Build(frame, s, new DateTime(2026, 3, 5, 12, 30, 0)));
    }

    /// <summary>Answers one weather frame for any place.</summary>
    private sealed class OneFrame : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(
                "{\"wind\":[90,5],\"visibility\":9999,\"qnh\":1020,\"temp\":20,\"dew\":10,\"clouds\":[[3000,0.5]],\"turbulence\":{\"conv\":0.4}}") });
    }

    [Fact]
    public async Task Weather_goes_to_the_simulator_only_with_the_weather_dlc_and_the_feed_answering()
    {
        var sim = Microsoft.FlightSimulator.SimConnect.SimulatorStandIn.Reset();
        var hub = new quadaTro.Engine.Sim.SimClientHub();
        var host = new quadaTro.Core.Sim.SimHost(hub, new FlightRuntimeStore(), new AircraftStore());
        try
        {
            host.Start();
            sim.SetVar("PLANE LATITUDE", 47.5);
            sim.SetVar("SIM ON GROUND", 1.0);
            using var weather = new WeatherModule(host, hub, store, new StrataFeed(store, new HttpClient(new WeatherFeedStandIn(dir))));
            // Frames run until the position reaches the host, so the module knows where the
            // aircraft is.
            Wait.Until(() => host.Var("S:PLANE LATITUDE|degrees").HasValue, () => sim.Frame());
            store.Current.WeatherInjectEnabled = true;

            await weather.RefreshAsync();
            // Without the weather DLC the module stays off.
            Assert.Equal("off", weather.TurbulenceStatus!.Module!.State);

            License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, Dlcs = new[] { "weather" } });
            await weather.RefreshAsync();
            Assert.Equal("no-data", weather.TurbulenceStatus!.Module!.State);
            Assert.DoesNotContain(sim.Writes, w => w.Kind == "Weather");

            using var fed = new WeatherModule(host, hub, store, new StrataFeed(store, new HttpClient(new OneFrame())));
            await fed.RefreshAsync();
            // A convective value of 0.4 rides as moderate and is the dominant channel.
            Assert.Equal(("running", "moderate", "conv"), (fed.TurbulenceStatus!.Module!.State, fed.TurbulenceStatus.Now!.Ride, fed.TurbulenceStatus.Now.Dominant));
            Wait.Until(() => sim.Writes.Any(w => w.Name == "observation"), () => sim.Frame(), 10);
            var observation = sim.Writes.Last(w => w.Name == "observation");
            Assert.Equal(fed.LastObservation, observation.Data);
            Assert.Contains("09005KT&D980MG 9999 SCT030 20/10 Q1020", (string)observation.Data);
            // The observation is held for 60 seconds.
            Assert.Equal(60u, observation.Values["Seconds"]);
        }
        finally
        {
            host.Stop();
            sim.Quit();
        }
    }

    [Fact]
    public async Task The_weather_feed_answers_the_placed_frame_nearest_the_place_asked_for()
    {
        Directory.CreateDirectory(dir);
        // The second frame is nearest to 48.2, 11.5. It has no visibility, so the default 9999 is
        // used.
        File.WriteAllText(Path.Combine(dir, "strata.json"), """
            [{"lat":50.033,"lon":8.571,"wind":[250,12],"visibility":8000,"qnh":1011,"temp":9,"dew":4,"clouds":[[2500,0.6]],"precip":"-RA"},
             {"lat":48.354,"lon":11.786,"wind":[70,6],"qnh":1024,"turbulence":{"low":0.2}}]
            """);
        using var services = new ServiceCollection().AddProgram(store)
            .AddKeyedSingleton<HttpMessageHandler>("weather", new WeatherFeedStandIn(dir)).BuildServiceProvider();

        var frame = await services.GetRequiredService<StrataFeed>().FrameAtAsync(48.2, 11.5);

        Assert.Equal((70.0, 6.0, 1024.0, 9999.0), (frame!.WindDirection, frame.WindKnots, frame.QnhHpa, frame.VisibilityMeters));
    }

    /// <summary>Answers the weather frame in a file for any place, and keeps the places asked for.</summary>
    private sealed class FileFrame(string path) : HttpMessageHandler
    {
        public List<string> Asked { get; } = new();

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Refreshes may overlap, so the list is locked.
            lock (Asked) Asked.Add(request.RequestUri!.Query.TrimStart('?'));
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(File.ReadAllText(path)) });
        }
    }

    /// <summary>
    /// A flight LSZH→EDDM along a route due north, the feed answered from a file: on the ground at
    /// LSZH, in cruise or near EDDM under the settings given as "Name=value;…", where the weather is
    /// taken over two refreshes and what reaches the simulator ("custom mode|seconds|part of the METAR").
    /// </summary>
    [Theory]
    [InlineData("ground", "", "lat=47.458&lon=8.548", "custom|60|09005KT&D980MG 9999 SCT030 20/10")]
    [InlineData("cruise", "", "lat=47.5&lon=9", "custom|60|09005KT&D980MG 9999 SCT030 20/10")]
    [InlineData("cruise", "WeatherRouteArmed=false;WeatherTransition=Glacial", "lat=47&lon=9.733", "custom|600|09005KT&D980MG 9999 SCT030 20/10")]
    [InlineData("cruise", "WeatherMorph=false;WeatherDepiction=Passive;WeatherTurbCoexist=Yield", "lat=47.5&lon=9", "|0|09005KT 9999 20/10")]
    [InlineData("arrival", "", "lat=48.354&lon=11.786", "custom|60|09005KT&D980MG 9999 SCT030 20/10")]
    [InlineData("cruise", "WeatherTargetSim=Msfs2020", "", "")]
    public async Task Weather_options_choose_where_the_weather_is_taken_and_what_the_simulator_gets(string where, string settings, string asked, string sent)
    {
        // The ground row asks at the origin. With the route off, the weather is taken along the
        // 90° track and Glacial holds it for 600 s. The passive row sends no custom mode, 0 s and
        // no clouds. Msfs2020 asks nothing.
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "frame.json"),
            "{\"wind\":[90,5],\"visibility\":9999,\"qnh\":1020,\"temp\":20,\"dew\":10,\"clouds\":[[3000,0.5]],\"turbulence\":{\"conv\":0.4}}");
        File.WriteAllText(Path.Combine(dir, "airports.json"),
            "[{\"icao\":\"LSZH\",\"latitude\":47.458,\"longitude\":8.548},{\"icao\":\"EDDM\",\"latitude\":48.354,\"longitude\":11.786}]");
        quadaTro.Core.Plan.SimBrief.Set(new quadaTro.Core.Plan.FlightPlan
        {
            Origin = "LSZH", Arrival = "EDDM",
            RoutePoints = [new() { Ident = "SOUTH", Lat = 47.2, Lon = 9 }, new() { Ident = "NORTH", Lat = 48, Lon = 9 }],
        });
        // Only enum and bool settings can be given here.
        foreach (var pair in settings.Split([';'], StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=')))
        {
            var property = typeof(UserSettings).GetProperty(pair[0])!;
            property.SetValue(store.Current, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, pair[1]) : bool.Parse(pair[1]));
        }
        store.Current.WeatherInjectEnabled = true;
        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, Dlcs = new[] { "weather" } });
        var sim = Microsoft.FlightSimulator.SimConnect.SimulatorStandIn.Reset();
        var hub = new quadaTro.Engine.Sim.SimClientHub();
        var host = new quadaTro.Core.Sim.SimHost(hub, new FlightRuntimeStore(), new AircraftStore());
        // On the ground the aircraft is at the origin, for arrival it is near the destination, and
        // in cruise it is at 35000 ft south of the route's first point.
        var (lat, lon, alt) = where switch { "ground" => (47.458, 8.548, 1400.0), "arrival" => (48.2, 11.7, 4000.0), _ => (47.0, 9.0, 35000.0) };
        sim.SetVar("PLANE LATITUDE", lat);
        sim.SetVar("PLANE LONGITUDE", lon);
        sim.SetVar("PLANE ALTITUDE", alt);
        // The ground under the aircraft is 400 ft below it.
        sim.SetVar("PLANE ALT ABOVE GROUND", alt - 400);
        sim.SetVar("SIM ON GROUND", where == "ground" ? 1.0 : 0.0);
        sim.SetVar("GPS GROUND TRUE TRACK", 90.0);
        var feed = new FileFrame(Path.Combine(dir, "frame.json"));
        try
        {
            host.Start();
            using var weather = new WeatherModule(host, hub, store, new StrataFeed(store, new HttpClient(feed)), new quadaTro.Core.Nav.NavData(Path.Combine(dir, "airports.json")));
            // Both altitude and track must arrive first, because where the weather is taken
            // depends on them.
            Assert.True(Wait.Until(() => host.Var("S:PLANE ALTITUDE|feet").Value == alt && host.Var("S:GPS GROUND TRUE TRACK|degrees").Value == 90, () => sim.Frame()));
            await weather.RefreshAsync();
            await weather.RefreshAsync();

            if (asked.Length == 0)
            {
                Assert.Equal("no-sim", weather.TurbulenceStatus!.Module!.State);
                Assert.Empty(feed.Asked);
                return;
            }
            // Within the arrival hold the weather, once in, stays.
            Assert.Equal(Enumerable.Repeat(asked, where == "arrival" ? 1 : 2), feed.Asked);
            Assert.True(Wait.Until(() => sim.Writes.Any(w => w.Name == "observation"), () => sim.Frame()));
            var writes = sim.Writes.Where(w => w.Kind == "Weather").ToList();
            var observation = writes.Last(w => w.Name == "observation");
            var part = sent.Split('|');
            Assert.Equal(part[0] == "custom", writes.Any(w => w.Name == "custom"));
            Assert.Equal(uint.Parse(part[1]), observation.Values["Seconds"]);
            Assert.Contains(part[2], (string)observation.Data!);
        }
        finally
        {
            host.Stop();
            sim.Quit();
            // The flight plan is process-wide, so it is cleared for other tests.
            quadaTro.Core.Plan.SimBrief.Set(null);
        }
    }

    [Theory]
    [InlineData(100, false, true, "moderate", "cat")]
    [InlineData(200, false, true, "moderate", "cat")]
    [InlineData(200, true, true, "severe", "cat")]
    [InlineData(100, false, false, "smooth", "low")]
    public void Turbulence_rides_by_the_strongest_enabled_channel(int intensity, bool severe, bool cat, string ride, string dominant)
    {
        var s = new UserSettings { WeatherTurbulence = intensity, WeatherTurbSevere = severe, WeatherTurbCat = cat };
        // With channel values of cat 0.5 and low 0.1, an intensity of 200 still rides moderate
        // unless severe is allowed. With CAT off, low is the strongest channel and rides smooth.
        var now = TurbulenceModel.Ride(new Dictionary<string, double> { ["cat"] = 0.5, ["low"] = 0.1 }, s);
        Assert.Equal((ride, dominant), (now.Ride, now.Dominant));
    }
}
