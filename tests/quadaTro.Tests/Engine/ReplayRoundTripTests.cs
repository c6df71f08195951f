using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Engine.Sim;
using quadaTro.ReplayHost.Sim;
using ReplayBridge;
using SimEnvConnEngine;
using Xunit;
using FSConnEngine = SimEnvConnEngine.FSConnEngine;
using Events = SimEnvConnEngine.SimEnvConnEngine.SYSTEMEVENTS;

namespace quadaTro.Tests.Engine;

[CollectionDefinition("Simulator stand-in", DisableParallelization = true)]
public class SimulatorStandInCollection { }

/// <summary>The engine on the simulator stand-in, through the host's hub and 004's adapter.</summary>
internal sealed class EngineRig : IDisposable
{
    public readonly SimulatorStandIn Sim = SimulatorStandIn.Reset();
    public readonly SimClientHub Hub = new();
    public readonly FSConnEngine Engine;
    private readonly Thread pump;
    private volatile bool running = true;

    public EngineRig()
    {
        Hub.Connect("quadaTro");
        // Pumped as the program's SimHost does: a call on a connection the simulator closed throws,
        // and the hub then closes, so its clients hear the simulator quit.
        pump = new Thread(() =>
        {
            try { while (running && Hub.Pump(TimeSpan.FromMilliseconds(5))) { } }
            catch (COMException) { }
            Hub.Close();
        }) { IsBackground = true };
        pump.Start();
        Wait(() => Hub.Connected);
        ReplaySimPort.Current = new ReplaySimAdapter(Hub);
        Engine = new FSConnEngine("Main", new List<string>(), false, 0);
        Wait(() => Engine.IsConnectedToSimEngine);
    }

    public static void Wait(Func<bool> done, int ms = 10000, string what = "")
    {
        if (!quadaTro.Tests.Wait.Until(done, null, ms / 1000.0, 5)) throw new TimeoutException(what);
    }

    /// <summary>Runs the simulator at about 30 frames a second until the engine has done what was asked.</summary>
    public void FrameUntil(Func<bool> done)
    {
        if (!quadaTro.Tests.Wait.Until(done, () => Sim.Frame(), 10, 33)) throw new TimeoutException();
    }

    public void Dispose()
    {
        running = false;
        Sim.Quit();
        pump.Join(2000);
        ReplaySimPort.Current = null;
    }
}

[Collection("Simulator stand-in")]
public class ReplayRoundTripTests
{
    private static (double Lat, double Lon, double Alt, double Pitch, double Bank, double Hdg) Pose(int i) =>
        (47.0 + i * 0.001, 8.0 + i * 0.002, 1000 + i * 10, i * 0.5 - 5, (i % 10) - 5, (350 + i * 2) % 360);

    /// <summary>Starts recording into a new temporary folder and returns that folder.</summary>
    private static string StartRecording(FSConnEngine engine)
    {
        string dir = Path.Combine(Path.GetTempPath(), "quadaTro-replay-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(dir);
        engine.StartRecordFlightInfo(dir, "flight", Events.FRAME, 30, false, false, 0, false, false, 0, "0");
        EngineRig.Wait(() => engine.RecordFlightInfoClass != null && engine.RecordFlightInfoClass.IsInRecording, 10000, "recording");
        return dir;
    }

    [Fact]
    public void A_recorded_flight_is_saved_loaded_played_back_and_exported_to_kml()
    {
        string dir = Path.Combine(Path.GetTempPath(), "quadaTro-replay-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(dir);
        using var rig = new EngineRig();
        var sim = rig.Sim;
        var engine = rig.Engine;

        engine.StartRecordFlightInfo(dir, "flight", Events.FRAME, 30, false, false, 0, false, false, 0, "0");
        EngineRig.Wait(() => engine.RecordFlightInfoClass != null && engine.RecordFlightInfoClass.IsInRecording, 10000, "recording " + engine.ActualPlaneRecordFlightInfoStructInit.title + " " + string.Join(",", sim.Writes.Select(w=>w.Kind+":"+w.Name)));
        var recorded = new List<(double, double, double, double, double, double)>();
        for (int i = 0; i < 40; i++)
        {
            var p = Pose(i);
            sim.SetVar("PLANE LATITUDE", p.Lat);
            sim.SetVar("PLANE LONGITUDE", p.Lon);
            sim.SetVar("PLANE ALTITUDE", p.Alt);
            sim.SetVar("PLANE PITCH DEGREES", p.Pitch);
            sim.SetVar("PLANE BANK DEGREES", p.Bank);
            sim.SetVar("PLANE HEADING DEGREES TRUE", p.Hdg);
            int before = engine.RecordFlightInfoClass.flightinfoHash.tableFlightInfo.Count;
            rig.FrameUntil(() => engine.RecordFlightInfoClass.flightinfoHash.tableFlightInfo.Count > before);
            recorded.Add(p);
        }
        Assert.True(engine.StopRecordFlightInfo(false));
        Assert.True(File.Exists(dir + "flight.iarp"));

        Events rate;
        int fps;
        engine.LoadRecordFlightInfo(dir, "flight", out rate, out fps, false, false, true);
        Assert.Equal(Events.FRAME, rate);
        Assert.True(engine.HasLoadedData);
        var frames = engine.RecordedFlightInfo.ToArray().Cast<DictionaryEntry>().ToList();
        Assert.True(frames.Count >= recorded.Count);

        // Played back, the stand-in's aircraft is put on every recorded position in turn. Each
        // position written is read from the simulator's log: the engine may answer two frames
        // between two looks at the aircraft.
        int start = Positions(sim);
        engine.PlayRecordFlightInfo(rate.ToString(), fps);
        for (int n = 1; n <= recorded.Count + 5; n++)
            rig.FrameUntil(() => Positions(sim) >= start + n);
        Assert.True(engine.StopPlayRecordFlightInfo());
        var played = sim.Writes.Where(IsPosition).Skip(start).Take(recorded.Count + 5)
            .Select(w => (Lat: Convert.ToDouble(w.Values["PLANE LATITUDE"]), Lon: Convert.ToDouble(w.Values["PLANE LONGITUDE"]), Alt: Convert.ToDouble(w.Values["PLANE ALTITUDE"])))
            .ToList();
        // Recording let the simulator run, loading paused it and playing let it run again.
        Assert.Equal(new[] { "PAUSE_OFF", "PAUSE_ON", "PAUSE_OFF" }, sim.Writes.Where(w => w.Kind == "Event" && w.Name.StartsWith("PAUSE_")).Select(w => w.Name));
        // Each played position is a recorded one, each the next after the one before, and together
        // they cover the flight. Looping play wraps back to the start at the last frame, which has
        // no later frame to blend towards.
        var steps = played.Select(q => recorded.FindIndex(r => Near(r.Item1, q.Lat) && Near(r.Item2, q.Lon) && Near(r.Item3, q.Alt))).ToList();
        Assert.DoesNotContain(-1, steps);
        Assert.All(steps.Zip(steps.Skip(1), (x, y) => (x, y)), s => Assert.Equal((s.x + 1) % (recorded.Count - 1), s.y));
        Assert.Equal(recorded.Count - 1, steps.Distinct().Count());

        // Exported to KML, the path reads back through the engine's own import.
        engine.ExportDataToKML(dir, "flight");
        var kml = new KMLFile(null, dir, "flight.KML");
        kml.ReadKMLFile();
        Assert.Equal(recorded.Select(p => (p.Item1, p.Item2)), kml.kmlEntries.Select(e => (e.Latitude, e.Longitude)));
        engine.CreateRecordFlightInfoFromExternalSource(dir, "flight.KML", Events.FRAME, 1, 60);
        var imported = engine.RecordFlightInfoClass.flightinfoHash.tableFlightInfo._hashTable.Values
            .Cast<RecordFlightInfo.RecordFlightInfoStruct>().OrderBy(f => f.latitude).ToList();
        Assert.Equal(recorded.Count, imported.Count);
        Assert.All(recorded.Zip(imported, (r, f) => (r, f)), x => Assert.True(Near(x.r.Item3, x.f.altitude) && Near(x.r.Item1, x.f.latitude)));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void With_two_custom_variables_the_values_after_them_are_recorded_in_place()
    {
        using var rig = new EngineRig();
        var engine = rig.Engine;
        engine.IsCLVEnabled = true;
        engine.CLVList = new List<KeyValuePair<string, string>> { new("L:FLAPS", "Number"), new("L:DOORS", "Number") };
        rig.Sim.SetVar("L:FLAPS", 15.0);
        rig.Sim.SetVar("L:DOORS", 1.0);
        rig.Sim.SetVar("GROUND VELOCITY", 120.0);

        string dir = StartRecording(engine);
        rig.FrameUntil(() => engine.RecordFlightInfoClass.flightinfoHash.tableFlightInfo.Count > 0);
        var frame = engine.RecordFlightInfoClass.flightinfoHash.tableFlightInfo._hashTable.Values.Cast<RecordFlightInfo.RecordFlightInfoStruct>().First();
        Assert.True(engine.StopRecordFlightInfo(false));
        Assert.Equal((15.0, 1.0, 120.0), (frame.wingsBrake, frame.afterB, frame.gVel));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void A_dynamic_text_takes_a_new_altitude_offset_and_is_deleted_beside_a_highlight()
    {
        using var rig = new EngineRig();
        var engine = rig.Engine;
        string dir = StartRecording(engine);
        rig.Sim.SetVar("AIRSPEED INDICATED", 80.0);
        for (int i = 0; i < 20; i++)
        {
            rig.Sim.SetVar("SIM ON GROUND", i < 10 ? 1 : 0);
            int before = engine.RecordFlightInfoClass.flightinfoHash.tableFlightInfo.Count;
            rig.FrameUntil(() => engine.RecordFlightInfoClass.flightinfoHash.tableFlightInfo.Count > before);
        }
        Assert.True(engine.StopRecordFlightInfo(false));
        engine.LoadRecordFlightInfo(dir, "flight", out _, out _, false, false, true);
        var replay = engine.RecordFlightInfoClass;

        // A text put on the lift-off highlight, then given another altitude offset.
        engine.LoadHighlights();
        var liftOff = replay.OptionalFrameAttachedEvents.Single(e => e.Value.Key == "HIGHLIGHT").Key;
        Assert.True(engine.SaveReplayWithDynamicTextAttached(liftOff, "Lift-off", "1", 100, "0"));
        Assert.True(engine.SaveReplayWithDynamicTextAttached(liftOff, "Lift-off", "1", 200, "0"));
        Assert.Equal(new[] { "200" }, replay.OptionalFrameAttachedEvents.Where(e => e.Value.Key == "ALTITUDEOFFSET").Select(e => e.Value.Value));

        // Highlights built again are stored after the text; deleting the text keeps the highlight only.
        engine.LoadHighlights();
        Assert.True(engine.DeleteReplayWithDynamicTextAttached(liftOff));
        Assert.Equal(new[] { "HIGHLIGHT" }, replay.OptionalFrameAttachedEvents.Select(e => e.Value.Key));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void The_simulator_quitting_lets_the_engine_close_its_connection()
    {
        using var rig = new EngineRig();
        var log = new List<string>();
        rig.Engine.ReceiveEventLog += (_, e) => { lock (log) log.Add(e.Message); };
        rig.Sim.Quit();
        // The engine's message thread hears the quit and closes down to its last status line.
        EngineRig.Wait(() => { lock (log) return log.Contains("Disconnected to FSX"); }, 5000, "quit");
        Assert.False(rig.Engine.IsConnectedToSimEngine);
        Assert.Equal(new[] { "FSX has exited", "Connection closing...", "Disconnected to FSX" }, log.Skip(log.IndexOf("FSX has exited")));
    }

    [Fact]
    public void Reverse_on_an_engine_toggles_that_engines_reverser_and_leaving_reverse_switches_it_off()
    {
        using var rig = new EngineRig();
        rig.Engine.SetEngine3Reverse(true);
        rig.FrameUntil(() => rig.Sim.Writes.Any(w => w.Kind == "Event" && w.Name.Contains("REVERSE_TOGGLE")));
        Assert.Equal(new[] { "ENGINE3_REVERSE_TOGGLE" }, rig.Sim.Writes.Where(w => w.Kind == "Event" && w.Name.Contains("REVERSE_TOGGLE")).Select(w => w.Name));

        rig.Engine.ExitReverse();
        rig.FrameUntil(() => rig.Sim.Writes.Any(w => w.Kind == "Event" && w.Name == "THROTTLE_CUT"));
        Assert.Equal(new[] { "SET_REVERSE_THRUST_OFF" }, rig.Sim.Writes.Where(w => w.Kind == "Event" && w.Name.StartsWith("SET_REVERSE_THRUST")).Select(w => w.Name));
    }

    [Fact]
    public void A_frame_played_with_the_spoilers_disarmed_leaves_them_disarmed()
    {
        using var rig = new EngineRig();
        rig.Engine.SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo,
            new RecordFlightInfo.RecordFlightInfoStruct { title = "Airliner", throttleLevPos1 = 0.5 });
        rig.FrameUntil(() => rig.Sim.Writes.Any(w => w.Kind == "Event" && w.Name == "AXIS_ELEVATOR_SET"));
        Assert.DoesNotContain("SPOILERS_ARM_ON", rig.Sim.Writes.Where(w => w.Kind == "Event").Select(w => w.Name));
    }

    private static bool IsPosition(SimulatorWrite w) => w.Kind == "SetData" && w.Values.ContainsKey("PLANE LATITUDE");

    private static int Positions(SimulatorStandIn sim) => sim.Writes.Count(IsPosition);

    private static bool Near(double a, double b) => Math.Abs(a - b) < 1e-6 * Math.Max(1, Math.Abs(a));
}
