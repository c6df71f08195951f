using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Core.Auth;
using quadaTro.Core.Replay;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.Apron.Packs;
using quadaTro.ReplayHost.Replay;
using quadaTro.Tests.Shell;
using Xunit;

namespace quadaTro.Tests.Replay;

/// <summary>
/// The replay service in the program's host (composed and started as Main does it) on the
/// simulator stand-in. Licence and stand-in are process-wide: licence collection.
/// </summary>
[Collection("License")]
public sealed class ReplayServiceTests : IDisposable
{
    /// <summary>
    /// The trailing separator lets dir + name form a path inside the folder.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "quadaTro-replay-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
    private readonly SimulatorStandIn sim = SimulatorStandIn.Reset();
    private readonly SettingsStore settings;
    private readonly IHost host;
    private readonly IReplayService replay;

    public ReplayServiceTests()
    {
        Directory.CreateDirectory(dir);
        settings = new SettingsStore(Path.Combine(dir, "settings.json"));
        host = new HostBuilder().ConfigureServices(services => services.AddProgram(settings)).Build();
        // The host's services start first, and then the simulator connection opens.
        host.StartAsync().GetAwaiter().GetResult();
        host.Services.GetRequiredService<ISimHost>().Start();
        replay = host.Services.GetRequiredService<IReplayService>();
    }

    public void Dispose()
    {
        host.Services.GetRequiredService<ISimHost>().Stop();
        host.StopAsync().GetAwaiter().GetResult();
        host.Dispose();
        sim.Quit();
        // Every test in the collection is left with the licence in Checking.
        License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
        // A file the engine is still closing can keep the folder in the temp folder.
        try { Directory.Delete(dir, true); } catch (IOException) { }
    }

    private static void Purchase() => License.Set(new LicenseInfo { Kind = LicenseKind.Licensed });

    /// <summary>Runs the stand-in at about 30 frames a second until the condition holds.</summary>
    private bool Until(Func<bool> done, int seconds = 10) => Wait.Until(done, () => sim.Frame(), seconds, 33);

    /// <summary>The service publishes its state just after it answers; waits for that.</summary>
    private static bool Soon(Func<bool> done) => Wait.Until(done, null, 2, 10);

    /// <summary>
    /// Pose i sits at latitude 47 + i × 0.001, so pose 5 is at 47.005. Longitude moves 0.002 and
    /// altitude 10 ft per pose.
    /// </summary>
    private static double Latitude(int i) => 47.0 + i * 0.001;

    private void Pose(int i)
    {
        sim.SetVar("PLANE LATITUDE", Latitude(i));
        sim.SetVar("PLANE LONGITUDE", 8.0 + i * 0.002);
        sim.SetVar("PLANE ALTITUDE", 1000.0 + i * 10);
        sim.SetVar("PLANE HEADING DEGREES TRUE", 90.0);
    }

    /// <summary>The pose a latitude the stand-in holds came from; -1 for none.</summary>
    private int PoseAt(double latitude) => (int)Math.Round((latitude - 47.0) / 0.001) is var i && Math.Abs(Latitude(i) - latitude) < 1e-7 ? i : -1;

    /// <summary>
    /// Only writes that set the latitude count as a move, so other SetData writes are ignored.
    /// </summary>
    private int PositionWrites => sim.Writes.Count(w => w.Kind == "SetData" && w.Values.ContainsKey("PLANE LATITUDE"));

    /// <summary>Seeks, then reads the pose the aircraft was put on.</summary>
    private async Task<int> SeekTo(int frame)
    {
        // The count is taken before the seek, so only a write made by this seek ends the wait.
        int writes = PositionWrites;
        Assert.Equal(ReplayResult.Ok, await replay.Seek(frame));
        Assert.True(Soon(() => PositionWrites > writes));
        return PoseAt(sim.GetDouble("PLANE LATITUDE"));
    }

    private async Task<string> RecordFlight(string name, int poses)
    {
        // Posing before the recording starts means the first recorded frame is pose 0 and not
        // whatever an earlier test left behind.
        Pose(0);
        Assert.Equal(ReplayResult.Ok, await replay.StartRecord(dir + name + ".iarp"));
        for (int i = 0; i < poses; i++)
        {
            Pose(i);
            sim.Frame();
            // Poses are 40 ms apart, so 40 poses take about 1.6 s to record.
            Thread.Sleep(40);
        }
        Assert.Equal(ReplayResult.Ok, await replay.StopRecord());
        return dir + name + ".iarp";
    }

    [Fact]
    public async Task A_flight_is_recorded_loaded_played_seeked_and_exported_to_KML_and_back()
    {
        Purchase();
        Assert.True(Until(() => replay.Progress.Connected));
        // The microphone is asked for, but this machine has no audio devices: the flight records without it.
        replay.Options.AudioRecordEnabled = replay.Options.AudioPlayEnabled = true;
        Assert.Empty(replay.AudioDevices(true));
        var file = await RecordFlight("flight", 40);
        Assert.True(File.Exists(file));
        Assert.False(File.Exists(dir + "flight.wav"));

        Assert.Equal(ReplayResult.Ok, await replay.Load(file));
        // At least 30 of the 40 poses are expected, because sampling need not catch every one.
        Assert.True(Soon(() => replay.Progress.FrameCount >= 30), "frames: " + replay.Progress.FrameCount);
        int count = replay.Progress.FrameCount;

        // Played back, the stand-in's aircraft passes the recorded poses in order.
        Assert.Equal(ReplayResult.Ok, await replay.Play());
        var played = new List<int>();
        for (int i = 0; i < 20; i++)
        {
            int writes = PositionWrites;
            Assert.True(Until(() => PositionWrites > writes));
            played.Add(PoseAt(sim.GetDouble("PLANE LATITUDE")));
        }
        Assert.Equal(ReplayResult.Ok, await replay.Pause());
        // -1 would mean a position between recorded poses. The order check allows repeats, but the
        // last check needs real progress.
        Assert.DoesNotContain(-1, played);
        Assert.Equal(played.OrderBy(p => p), played);
        Assert.True(played.Last() > played.First());

        // Seeking while paused puts the aircraft on that frame, and the store shows the same frame.
        var store = host.Services.GetRequiredService<ReplayStore>();
        int early = await SeekTo(5);
        Assert.True(Soon(() => Math.Abs(store.Frame.AltitudeFeet - sim.GetDouble("PLANE ALTITUDE")) < 1e-6));
        int late = await SeekTo(count - 1);
        Assert.True(Soon(() => store.FrameIndex == count - 1));
        Assert.True(early >= 0 && late > early, early + " then " + late);
        // Frames run from 0 to count - 1, so count is one past the end.
        Assert.Equal(ReplayResult.NotLoaded, await replay.Seek(count));

        // Exported to KML and imported again, the track makes a recording of the same frames.
        Assert.Equal(ReplayResult.Ok, await replay.ExportKml(dir + "track.kml"));
        // Exactly one file named track.* may exist, and its extension is matched without regard to
        // case.
        var kml = Directory.GetFiles(dir, "track.*").Single(f => f.EndsWith(".kml", StringComparison.OrdinalIgnoreCase));
        Assert.Equal(ReplayResult.Ok, await replay.ImportKml(kml));
        Assert.Equal(ReplayResult.Ok, await replay.Load(dir + "track.iarp"));
        // The loaded file is reported without its extension.
        Assert.True(Soon(() => replay.Progress.LoadedFile == dir + "track"));
        // The last frame of the re-imported track must land on the same pose as the last frame of
        // the original.
        Assert.Equal(late, await SeekTo(replay.Progress.FrameCount - 1));
    }

    [Fact]
    public async Task The_service_connects_only_with_the_simulator_a_purchase_and_recording_on()
    {
        License.Set(new LicenseInfo { Problem = LicenseProblem.Refused });
        Assert.True(Until(() => host.Services.GetRequiredService<ISimHost>().State == SimConnectionState.Connected));
        // Frames run for a second so the service would have had time to connect if it were going
        // to.
        Until(() => false, 1);
        Assert.False(replay.Progress.Connected);
        Assert.Equal(ReplayResult.NotConnected, await replay.StartRecord(dir + "x.iarp"));

        Purchase();
        Assert.True(Until(() => replay.Progress.Connected));

        // Recording turned off disconnects the service even with a purchase.
        settings.Current.RecordingEnabled = false;
        Assert.True(Soon(() => !replay.Progress.Connected));
        Assert.Equal(ReplayResult.NotConnected, await replay.Play());
        Assert.False(File.Exists(dir + "x.iarp"));
    }

    [Fact]
    public async Task Nothing_loaded_answers_NotLoaded_and_a_recording_makes_the_rest_Busy()
    {
        Purchase();
        Assert.True(Until(() => replay.Progress.Connected));
        Assert.Equal(ReplayResult.NotLoaded, await replay.Play());
        Assert.Equal(ReplayResult.NotLoaded, await replay.GoEnd());
        Assert.Equal(ReplayResult.NotLoaded, await replay.Load(dir + "missing.iarp"));
        Assert.Equal(ReplayResult.NotLoaded, await replay.ExportKml(dir + "none.kml"));

        Assert.Equal(ReplayResult.Ok, await replay.StartRecord(dir + "busy.iarp"));
        // While recording, the service answers Busy before it looks for the file, so a missing
        // file also gives Busy.
        Assert.Equal(ReplayResult.Busy, await replay.Load(dir + "missing.iarp"));
        Assert.Equal(ReplayResult.Busy, await replay.Play());
        Assert.Equal(ReplayResult.Busy, await replay.SetInstantReplay(true));
        Assert.Equal(ReplayResult.Ok, await replay.StopRecord());
    }

    [Fact]
    public async Task Saved_options_read_back_and_a_partial_or_broken_file_keeps_the_defaults()
    {
        // The options file lives outside this test's folder, so its bytes are restored in finally.
        string file = ReplayOptionsFile.FilePath;
        byte[]? before = File.Exists(file) ? File.ReadAllBytes(file) : null;
        try
        {
            var o = replay.Options;
            o.SampleRate = ReplaySampleRate.PerSecond4;
            o.RecordMode = ReplayRecordMode.PlaneOnly;
            o.FrameRateAuto = false;
            o.FrameRate = 12;
            o.FlyByDistance = 0.75;
            o.CustomLVars = new List<ReplayLVar> { new() { Name = "L:FLAPS", Unit = "percent" } };
            o.CameraCycleOrder = new List<string> { "Cockpit", "Drone" };
            o.AudioInputDevice = "Headset";
            await replay.SaveOptions();
            var json = System.Text.Json.JsonSerializer.Serialize(o, SettingsJson.Options);
            // Comparing the serialised JSON checks every field, including the lists.
            Assert.Equal(json, System.Text.Json.JsonSerializer.Serialize(ReplayOptionsFile.Load(), SettingsJson.Options));

            // A key present in the file is taken, an unknown enum value falls back to Frame, and
            // absent keys keep their defaults.
            File.WriteAllText(file, "{ \"frameRate\": 24, \"sampleRate\": \"NoSuchRate\" }");
            var partial = ReplayOptionsFile.Load();
            Assert.Equal(24, partial.FrameRate);
            Assert.Equal(ReplaySampleRate.Frame, partial.SampleRate);
            Assert.True(partial.FrameRateAuto);

            File.WriteAllText(file, "not json");
            // A file that cannot be parsed gives all the defaults, including a frame rate of 30.
            Assert.Equal(30, ReplayOptionsFile.Load().FrameRate);
        }
        finally
        {
            if (before != null) File.WriteAllBytes(file, before);
            else File.Delete(file);
        }
    }

    [Fact]
    public void A_subscription_syncs_the_camera_bridge_package_and_no_Community_folder_fails_it()
    {
        var packs = host.Services.GetRequiredService<ContentPacksService>();
        Assert.Equal(ContentPackState.NeverDownloaded, packs.Status(ReplayService.BridgePackage).State);

        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, SubscriptionActive = true });
        // With no Community folder on this machine, the sync started by the subscription ends in
        // Failed.
        Assert.True(Soon(() => packs.Status(ReplayService.BridgePackage).State == ContentPackState.Failed));
        Assert.Contains("Community folder", packs.Status(ReplayService.BridgePackage).Error);
    }
}
