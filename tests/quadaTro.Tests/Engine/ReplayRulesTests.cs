using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimEnvConnEngine;
using Xunit;
using Frame = SimEnvConnEngine.RecordFlightInfo.RecordFlightInfoStruct;

namespace quadaTro.Tests.Engine;

public class ReplayRulesTests
{
    private static readonly DateTime T0 = new DateTime(2026, 1, 1, 12, 0, 0, DateTimeKind.Utc);

    /// <summary>A replay recorded at one frame a second, built in memory and ready to play.</summary>
    private static RecordFlightInfo Replay(IEnumerable<Frame> frames)
    {
        var replay = new RecordFlightInfo(9, 1);
        int i = 0;
        foreach (var frame in frames) replay.RecordDataFromExternalSource(frame, T0.AddSeconds(i++));
        replay.ReLoad();
        return replay;
    }

    private static List<(DateTime Time, Frame Frame)> Frames(RecordFlightInfo replay) =>
        replay.tableFlightInfoClonePerf.Cast<DictionaryEntry>().Select(e => ((DateTime)e.Key, (Frame)e.Value)).ToList();

    [Fact]
    public void Interpolation_fills_each_gap_at_the_target_rate_and_turns_the_short_way_round()
    {
        var replay = Replay(new[]
        {
            new Frame { latitude = 10, altitude = 1000, heading = 350 },
            new Frame { latitude = 11, altitude = 2000, heading = 10 },
            new Frame { latitude = 12, altitude = 3000, heading = 30 },
        });
        replay.IPs(4, true);

        var frames = Frames(replay);
        // Three frames added per one-second gap, a quarter second apart.
        Assert.Equal(Enumerable.Range(0, 9).Select(i => T0.AddMilliseconds(250 * i)), frames.Select(f => f.Time));
        // Positions move steadily from each recorded frame to the next.
        Assert.All(frames.Zip(frames.Skip(1), (a, b) => b.Frame.latitude - a.Frame.latitude), step => Assert.True(step > -1e-9));
        Assert.Equal(10 + 1 / 3.0, frames[1].Frame.latitude, 9);
        Assert.Equal(1000 + 1000 / 3.0, frames[1].Frame.altitude, 9);
        // From 350 to 10 degrees the heading crosses north, not south.
        Assert.All(frames.Take(4), f => Assert.True(f.Frame.heading >= 350 || f.Frame.heading <= 10.000001, f.Frame.heading.ToString()));
    }

    [Fact]
    public void Interpolated_turbine_speeds_move_from_each_recorded_frame_to_the_next()
    {
        var replay = Replay(new[]
        {
            new Frame { latitude = 10, eng1TurbEngN1 = 50, eng1TurbEngN2 = 70 },
            new Frame { latitude = 11, eng1TurbEngN1 = 60, eng1TurbEngN2 = 80 },
        });
        replay.IPs(4, true);

        var first = Frames(replay)[1].Frame;
        Assert.Equal(50 + 10 / 3.0, first.eng1TurbEngN1, 9);
        Assert.Equal(70 + 10 / 3.0, first.eng1TurbEngN2, 9);
    }

    [Fact]
    public void Frame_by_frame_play_returns_the_frame_recorded_at_the_time_asked()
    {
        var replay = Replay(Enumerable.Range(0, 3).Select(i => new Frame { latitude = i }));
        Assert.Equal(0.0, ((Frame)replay.GetItemToPlayInterpolated(T0, out _, out _).Value).latitude);
        Assert.Equal(1.0, ((Frame)replay.GetItemToPlayInterpolated(T0.AddSeconds(1), out _, out _).Value).latitude);
    }

    [Fact]
    public void Playback_steps_by_the_speed_and_the_simulator_frame_rate()
    {
        var replay = Replay(Enumerable.Range(0, 6).Select(i => new Frame { latitude = i }));
        // Recorded at 1 frame a second, played at 2 simulator frames a second: half a frame per
        // step, blended; twice the speed plays whole frames.
        replay.GetItemToPlay(out _, 1, out _, 2);
        var half = (Frame)replay.GetItemToPlay(out int index, 1, out _, 2).Value;
        Assert.Equal((1, 1.0), (index, half.latitude));
        var mid = (Frame)replay.GetItemToPlay(out index, 1, out _, 2).Value;
        Assert.Equal((1, 1.5), (index, mid.latitude));
        var fast = (Frame)replay.GetItemToPlay(out index, 2, out _, 2).Value;
        Assert.Equal((2, 2.5), (index, fast.latitude));

        // The speed the user picks maps to the step the engine plays with.
        var engine = new FSConnEngine("Rules", new List<string>(), false, 0, true);
        Assert.Equal(new[] { -2, 1, 2, 4 }, new[] { 0.5, 1, 2, 3 }.Select(speed =>
        {
            engine.SetSpeedPlayFromUi(speed);
            return engine.SpeedPlay;
        }));
    }

    [Fact]
    public void A_cut_removes_the_frames_between_its_marks_seconds_included()
    {
        var replay = Replay(Enumerable.Range(0, 6).Select(i => new Frame { latitude = i }));
        replay.CuteReplay(2, 3, T0.AddSeconds(2).AddMilliseconds(400), T0.AddSeconds(3));
        replay.ReLoad();
        Assert.Equal(new double[] { 0, 1, 4, 5 }, Frames(replay).Select(f => f.Frame.latitude));
    }

    [Fact]
    public void Highlights_mark_lift_off_and_steep_banks_and_play_only_around_them()
    {
        var frames = Enumerable.Range(0, 40).Select(i => new Frame
        {
            latitude = i,
            airspeedind = 80,
            IsSimOnGround = i < 10,
            landGear = i < 12,          // gear up 2 s after lift-off: within 5 s of it, no new mark
            bank = i == 25 ? 60 : 0,
        }).ToList();
        var replay = Replay(frames);
        replay.BuildHighlightsFromLoadedReplay();

        var marks = replay.OptionalFrameAttachedEvents.Where(e => e.Value.Key == "HIGHLIGHT").Select(e => e.Key).ToList();
        Assert.Equal(new[] { T0.AddSeconds(10), T0.AddSeconds(25) }, marks);

        // Playing highlights only stays within 4 s of a mark; past the last one it holds the last
        // frame, then starts over.
        replay.PlayOnlyHighlights = true;
        var played = new List<double>();
        for (int step = 0; step < 60; step++) played.Add(((Frame)replay.GetItemToPlay(out int _, 1, out _, 1).Value).latitude);
        Assert.All(played, lat => Assert.True(Math.Abs(lat - 10) <= 4 || Math.Abs(lat - 25) <= 4 || lat == 39, lat.ToString()));
        Assert.Contains(6.0, played);
        Assert.Contains(29.0, played);
    }

    [Fact]
    public void The_first_version_record_doubles_the_yoke_and_elevator_once()
    {
        var engine = new FSConnEngine("Rules", new List<string>(), false, 0, true);
        var rounded = engine.RoundV1Format(new Frame { YOKEYPOSITION = 0.1, ELEVATORPOSITION = 0.05, title = "" });
        Assert.Equal((0.2, 0.1), (rounded.YOKEYPOSITION, rounded.ELEVATORPOSITION));
    }

    [Fact]
    public void The_other_gap_fillers_fill_a_gap_up_to_its_end_sample()
    {
        Hashtable Gap() => new() { [T0] = new Frame { latitude = 0 }, [T0.AddSeconds(1)] = new Frame { latitude = 100 } };
        DictionaryEntry At(Hashtable table, int second) => new(T0.AddSeconds(second), table[T0.AddSeconds(second)]);
        List<double> Latitudes(Hashtable table) => table.Cast<DictionaryEntry>().OrderBy(e => (DateTime)e.Key).Select(e => ((Frame)e.Value).latitude).ToList();

        // On the strict grid, a gap whose end sample is already in the table still gets its steps.
        var grid = Gap();
        Assert.True(new RecordFlightInfo().AMPEx_RebuildTimeline(At(grid, 0), At(grid, 1), grid, 4, 250, true, "", strictGrid: true));
        Assert.Equal(new double[] { 0, 25, 50, 75, 100 }, Latitudes(grid));

        // The damped filler eases from one sample to the next, without a jump at the end.
        var damped = Gap();
        new RecordFlightInfo().AMPEx4(At(damped, 0), At(damped, 1), damped, 0, 4, 250, true, "");
        var lat = Latitudes(damped);
        Assert.All(lat.Zip(lat.Skip(1), (a, b) => b - a), step => Assert.InRange(step, 1, 60));

        // The step-by-step filler keeps its last step too: the stamp where the next gap resumes.
        var stepped = Gap();
        Assert.True(new RecordFlightInfo().AMPExEx(At(stepped, 0), At(stepped, 1), stepped, 4, 250, 4, true));
        Assert.Contains(T0.AddMilliseconds(1250), stepped.Keys.Cast<DateTime>());
    }

    [Fact]
    public void A_replay_file_holding_other_types_than_a_recording_is_not_loaded()
    {
        string dir = Path.Combine(Path.GetTempPath(), "quadaTro-replay-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(dir);
        var recording = new RecordFlightInfoHash(1);
        recording.AddFlightInfoItem("", new Frame { latitude = 1 }, T0);
        RecordFlightInfoHash.CSerializeToXML(recording, dir, "plain");
        recording.tableFlightInfo.Add(new DictionaryEntry(T0.AddSeconds(1), new System.Drawing.Point(1, 2)));
        RecordFlightInfoHash.CSerializeToXML(recording, dir, "other");

        Assert.Equal(1.0, ((Frame)RecordFlightInfoHash.CDeSerializeToXML(dir, "plain").tableFlightInfo._hashTable[T0]).latitude);
        Assert.Null(RecordFlightInfoHash.CDeSerializeToXML(dir, "other"));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void Opening_a_saved_flight_without_a_simulator_does_not_throw()
    {
        var engine = new FSConnEngine("Rules", new List<string>(), false, 0, true);
        Assert.Null(Record.Exception(() => engine.LoadRecordFlightInfo("", "flight.iarp", FSConnEngine.SYSTEMEVENTS.FRAME)));
    }
}
