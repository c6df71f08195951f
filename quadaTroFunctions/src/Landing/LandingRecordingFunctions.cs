using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Text.Json;
using quadaTro.Core.Data;
using quadaTro.Core.Replay;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Functions.Media;
using quadaTro.Functions.Replay;
using Serilog;

namespace quadaTro.Functions.Landing;

/// <summary>
/// The landing recorder. With landing videos on (and a subscription), it records each approach
/// from 1,500 ft above the ground through the replay's background recording, until the chosen stop
/// signal after touchdown or the longest length; a go-around throws the recording away. Only the
/// pilot's own flying is recorded, never the replay playing or exporting a recording. Each
/// recording is kept as an .iarp in data/landings with a .json of its landing; the oldest beyond
/// the number to keep go. Recordings play back in the simulator, export to MP4 through ffmpeg and
/// can be deleted.
/// </summary>
public sealed class LandingRecordingFunctions
{
    private static readonly ILogger log = Log.ForContext<LandingRecordingFunctions>();
    /// <summary>
    /// Playback speeds the replay offers. SetSpeed ignores a speed not in this table, and a replay
    /// speed missing from it shows as 0.
    /// </summary>
    private static readonly (double Speed, ReplaySpeed Replay)[] Speeds =
        [(0.25, ReplaySpeed.Quarter), (0.5, ReplaySpeed.Half), (1, ReplaySpeed.Normal), (2, ReplaySpeed.Double), (4, ReplaySpeed.Quadruple)];

    private readonly LandingRecordingStore store;
    private readonly SettingsStore settings;
    private readonly FlightRuntimeStore runtime;
    private readonly ISimHost sim;
    private readonly LandingStore landings;
    private readonly IReplayService replay;
    private readonly ReplayStore replayStore;
    private readonly ReplayBackgroundRecording background;
    private readonly ReplayFunctions replayFunctions;
    private readonly ISimVar onGround, beacon, landingLight, taxiLight, strobe;
    private bool starting, recording, touched;
    private DateTime startedAt;
    private string recordingId = "", playingId = "";
    private LandingAnalysis? analysisBefore;
    private SimReplayState? transition;

    public LandingRecordingFunctions(LandingRecordingStore store, SettingsStore settings, FlightRuntimeStore runtime, ISimHost sim,
        LandingStore landings, IReplayService replay, ReplayStore replayStore, ReplayBackgroundRecording background, ReplayFunctions replayFunctions)
    {
        this.store = store;
        this.settings = settings;
        this.runtime = runtime;
        this.sim = sim;
        this.landings = landings;
        this.replay = replay;
        this.replayStore = replayStore;
        this.background = background;
        this.replayFunctions = replayFunctions;
        onGround = sim.Var("S:SIM ON GROUND|Bool");
        beacon = sim.Var("S:LIGHT BEACON|Bool");
        landingLight = sim.Var("S:LIGHT LANDING|Bool");
        taxiLight = sim.Var("S:LIGHT TAXI|Bool");
        strobe = sim.Var("S:LIGHT STROBE|Bool");
        runtime.PropertyChanged += OnRuntimeChanged;
        replayStore.PropertyChanged += (_, _) => ShowReplay();
    }

    /// <summary>Where the recordings are kept; tests point it elsewhere.</summary>
    internal string Folder { get; set; } = Path.Combine(AppData.Directory, "landings");

    /// <summary>The time recordings are measured in; tests set their own.</summary>
    internal Func<DateTime> Clock { get; set; } = () => DateTime.Now;

    private string FileOf(string id, string extension) => Path.Combine(Folder, id + extension);

    /// <summary>Reads the recordings kept and looks for ffmpeg and the H.264 encoders it offers (GPU ones first, then "cpu").</summary>
    public async Task LoadAsync()
    {
        // The folder is read on the thread pool; the store is only written on the UI thread below.
        var list = await Task.Run(ReadAll).ConfigureAwait(false);
        Ffmpeg.Reset();
        var encoders = new List<string>();
        if (Ffmpeg.Path is { } exe)
        {
            var listed = await Task.Run(() =>
            {
                using var process = Process.Start(new ProcessStartInfo(exe, "-hide_banner -encoders")
                {
                    UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true,
                })!;
                // Output is read to its end before waiting, so a full output pipe cannot stall
                // ffmpeg while we wait for it to exit.
                var text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }).ConfigureAwait(false);
            // GPU encoders come in the order nvenc, qsv, amf. "cpu" always comes last and is only
            // added when ffmpeg was found, so an empty list means there is no ffmpeg.
            encoders.AddRange(new[] { "nvenc", "qsv", "amf" }.Where(e => listed.Contains("h264_" + e)));
            encoders.Add("cpu");
        }
        await UiThread.InvokeAsync(() =>
        {
            store.Recordings = list;
            store.FfmpegAvailable = encoders.Count > 0;
            store.Encoders = encoders;
        }).ConfigureAwait(false);
    }

    private List<LandingRecordingInfo> ReadAll()
    {
        var list = new List<LandingRecordingInfo>();
        if (!Directory.Exists(Folder)) return list;
        foreach (var json in Directory.GetFiles(Folder, "*.json"))
        {
            var id = Path.GetFileNameWithoutExtension(json);
            // A .json without its .iarp is not listed.
            if (!File.Exists(FileOf(id, ReplayExtension))) continue;
            try
            {
                if (JsonSerializer.Deserialize<LandingRecordingInfo>(File.ReadAllText(json)) is { } info)
                {
                    info.Id = id;
                    // A video moved or deleted outside the app is forgotten and no longer offered.
                    if (info.VideoFile.Length > 0 && !File.Exists(info.VideoFile)) info.VideoFile = "";
                    list.Add(info);
                }
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException or JsonException)
            {
                log.Warning(e, "Landing recording {Path} unreadable", json);
            }
        }
        // Ids end in a fixed-width yyyyMMdd-HHmmss stamp, so ordinal descending order is newest
        // first; the pruning in StopAsync relies on it.
        return [.. list.OrderByDescending(r => r.Id, StringComparer.Ordinal)];
    }

    private const string ReplayExtension = ".iarp";

    private void OnRuntimeChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only new readouts move the recorder, and nothing happens until on-ground is known.
        if (e.PropertyName != nameof(FlightRuntimeStore.Readouts) || !onGround.HasValue) return;
        var r = runtime.Readouts;
        var ground = onGround.Value != 0;
        var s = settings.Current;
        if (!recording)
        {
            // Starts below 1,500 ft AGL while descending faster than 200 fpm, never while a replay
            // plays or a recording is shown or exported. A missing AGL counts as 0 and passes; a
            // missing vertical speed counts as 0 and fails. starting keeps a second start from
            // beginning while the first is awaited.
            if (!starting && s.LandingRecEnabled && SubscriptionStatus.IsActive() && !ground && (r.Agl ?? 0) < 1500 && (r.VerticalSpeed ?? 0) < -200
                && !replayStore.Playing && !store.Replay.Active && store.ExportingId.Length == 0)
                _ = StartAsync();
            return;
        }
        var seconds = (Clock() - startedAt).TotalSeconds;
        store.RecordingSeconds = seconds;
        // Latched: once the wheels touch, a bounce back into the air does not reset it.
        touched |= ground;
        // Climbing above 2,500 ft AGL before touchdown is a go-around and is thrown away.
        // Otherwise the recording stops at the longest length, even in the air, or after touchdown
        // while on the ground and the stop signal holds; && binds before ||.
        if (!touched && (r.Agl ?? 0) > 2500) _ = StopAsync(discard: true);
        else if (seconds >= s.LandingRecMaxSeconds || touched && ground && StopSignal(s, r)) _ = StopAsync(discard: false);
    }

    /// <summary>
    /// An unknown light state never counts as off.
    /// </summary>
    private static bool Off(ISimVar v) => v.HasValue && v.Value == 0;

    /// <summary>
    /// Light signals stop when the light goes off, except taxi, which stops when it comes on. The
    /// default stops below the set ground speed, with a missing speed counting as 0.
    /// </summary>
    private bool StopSignal(UserSettings s, FlightReadouts r) => s.LandingRecStopSignal switch
    {
        LandingRecStopSignal.Beacon => Off(beacon),
        LandingRecStopSignal.Landing => Off(landingLight),
        LandingRecStopSignal.Taxi => taxiLight.HasValue && taxiLight.Value != 0,
        LandingRecStopSignal.Strobe => Off(strobe),
        _ => (r.GroundSpeed ?? 0) < s.LandingRecStopGs,
    };

    private async Task StartAsync()
    {
        starting = true;
        var now = Clock();
        // The id is also the files' base name; it has one-second resolution.
        var id = "landing-" + now.ToString("yyyyMMdd-HHmmss", CultureInfo.InvariantCulture);
        var ok = await background.Start(Path.Combine(Folder, id), settings.Current.LandingRecFps);
        // Cleared before checking the result, so a failed start is tried again on a later readout.
        starting = false;
        // The analysis is kept so the stop can tell whether a new landing was analysed during the
        // recording.
        if (!ok) return;
        (recording, touched, recordingId, startedAt, analysisBefore) = (true, false, id, now, landings.Analysis);
        store.RecordingSeconds = 0;
        store.Recording = true;
    }

    private async Task StopAsync(bool discard)
    {
        // Cleared before awaiting, so readouts that arrive meanwhile do not stop it a second time.
        recording = false;
        store.Recording = false;
        // Taken now, before the await lets further readouts change it.
        var seconds = store.RecordingSeconds;
        // The background recording is always stopped, even when discarding; only a kept recording
        // that was not discarded is written.
        var kept = await background.Stop(discard) && !discard;
        if (kept)
        {
            // Only an analysis that changed since the start belongs to this landing; otherwise
            // airport and runway stay empty and the touchdown figures are 0.
            var a = landings.Analysis is { } now && now != analysisBefore ? now : null;
            Write(new LandingRecordingInfo
            {
                Id = recordingId, StartedAt = startedAt.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
                AircraftTitle = sim.AircraftTitle, AirportIcao = a?.Airport ?? "", Runway = a?.Runway ?? "",
                TouchdownVerticalSpeed = a?.Touchdowns.FirstOrDefault()?.VerticalSpeedFpm ?? 0,
                TouchdownGForce = a?.Touchdowns.Max(t => t.GForce) ?? 0, BounceCount = a?.Bounces ?? 0, DurationSeconds = seconds,
            });
            // The list is newest first, so skipping keeps the newest and deletes the rest. At
            // least one is kept: a keep count of 0 keeps 1, a count of 5 keeps 5.
            foreach (var old in ReadAll().Skip(Math.Max(1, settings.Current.LandingRecKeepCount))) DeleteFiles(old.Id);
        }
        await LoadAsync();
    }

    private void Write(LandingRecordingInfo info)
    {
        try
        {
            File.WriteAllText(FileOf(info.Id, ".json"), JsonSerializer.Serialize(info));
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            log.Warning(e, "Writing landing recording {Id} failed", info.Id);
        }
    }

    private bool DeleteFiles(string id)
    {
        var deleted = false;
        // Every file that may sit beside a recording. Missing ones are skipped, and true means at
        // least one was deleted.
        foreach (var ext in new[] { ReplayExtension, ".json", ".wav", ".FLT", ".FXML", ".mp4" })
        {
            try
            {
                if (!File.Exists(FileOf(id, ext))) continue;
                File.Delete(FileOf(id, ext));
                deleted = true;
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                log.Warning(e, "Deleting {Path} failed", FileOf(id, ext));
            }
        }
        return deleted;
    }

    /// <summary>
    /// Any result without its own counterpart becomes Failed.
    /// </summary>
    private static LandingRecordingResult Map(ReplayResult r) => r switch
    {
        ReplayResult.Ok => LandingRecordingResult.Ok,
        ReplayResult.NotConnected => LandingRecordingResult.NotConnected,
        ReplayResult.NotLoaded => LandingRecordingResult.NotLoaded,
        ReplayResult.Busy => LandingRecordingResult.Busy,
        ReplayResult.SubscriptionRequired => LandingRecordingResult.SubscriptionRequired,
        _ => LandingRecordingResult.Failed,
    };

    /// <summary>Loads the recording into the replay and plays it.</summary>
    public async Task<LandingRecordingResult> PlayAsync(string id)
    {
        if (!File.Exists(FileOf(id, ReplayExtension))) return LandingRecordingResult.NotFound;
        // Set before loading, so the status shows Starting even though the replay has not loaded
        // this file yet.
        playingId = id;
        transition = SimReplayState.Starting;
        ShowReplay();
        var r = await replay.Load(FileOf(id, ReplayExtension));
        if (r == ReplayResult.Ok) r = await replay.Play();
        transition = null;
        // A failed start lets go of the recording, so the status falls back to Idle.
        if (r != ReplayResult.Ok) playingId = "";
        ShowReplay();
        return r == ReplayResult.Ok ? LandingRecordingResult.Started : Map(r);
    }

    public void Pause() => _ = replay.Pause();

    public void Resume() => _ = replay.Play();

    public void Seek(int frame) => _ = replay.Seek(frame);

    /// <summary>
    /// Matches the table's values exactly; any other speed does nothing.
    /// </summary>
    public void SetSpeed(double speed)
    {
        foreach (var (value, target) in Speeds)
            if (value == speed) _ = replay.SetSpeed(target);
    }

    /// <summary>Ends the replay and brings the simulator back to the live flight.</summary>
    public async void Stop() => await StopReplayAsync();

    private async Task StopReplayAsync()
    {
        transition = SimReplayState.Stopping;
        ShowReplay();
        var r = await replay.Stop();
        transition = null;
        playingId = "";
        // Records whether the replay stop succeeded in bringing back the live flight.
        store.LastRestoreOk = r == ReplayResult.Ok;
        ShowReplay();
    }

    /// <summary>Mirrors the replay while it plays one of the recordings.</summary>
    private void ShowReplay()
    {
        // Ours while a play or stop is in progress, or while the replay's loaded file name equals
        // the id, ignoring case.
        var ours = playingId.Length > 0 && (transition != null || string.Equals(Path.GetFileName(replayStore.LoadedFile), playingId, StringComparison.OrdinalIgnoreCase));
        if (!ours)
        {
            store.Replay = SimReplayStatus.Idle;
            return;
        }
        // Falls back to the recording frame rate and never goes below 1, so positions never divide
        // by zero. Example: frame 300 of 900 at 30 fps is 10 s of 30 s. FrameIndex is shown
        // one-based.
        var fps = Math.Max(1, replay.Progress.Fps > 0 ? replay.Progress.Fps : settings.Current.LandingRecFps);
        store.Replay = new SimReplayStatus
        {
            State = transition ?? (replayStore.Playing ? SimReplayState.Playing : SimReplayState.Paused),
            FrameIndex = replayStore.FrameIndex + 1, FrameCount = replayStore.FrameCount,
            PositionSeconds = (double)replayStore.FrameIndex / fps, DurationSeconds = (double)replayStore.FrameCount / fps,
            Speed = Speeds.FirstOrDefault(x => x.Replay == replayStore.Speed).Speed, Tag = playingId,
        };
    }

    /// <summary>Plays the recording through and films it into an MP4 beside it.</summary>
    public async Task<LandingRecordingResult> ExportAsync(string id)
    {
        if (!Ffmpeg.IsAvailable) return LandingRecordingResult.NoFfmpeg;
        var info = store.Recordings.FirstOrDefault(r => r.Id == id);
        if (info == null || !File.Exists(FileOf(id, ReplayExtension))) return LandingRecordingResult.NotFound;
        // While this is set, no new landing recording starts.
        store.ExportingId = id;
        store.ExportProgress = 0;
        try
        {
            var r = await replayFunctions.Load(FileOf(id, ReplayExtension));
            // Progress arrives off the UI thread and is posted to it.
            if (r == ReplayResult.Ok) r = await replayFunctions.ExportVideo(FileOf(id, ".mp4"), p => UiThread.Post(() => store.ExportProgress = p));
            if (r != ReplayResult.Ok) return Map(r);
            info.VideoFile = FileOf(id, ".mp4");
            Write(info);
            return LandingRecordingResult.Ok;
        }
        finally
        {
            store.ExportingId = "";
            await LoadAsync();
        }
    }

    public async Task<LandingRecordingResult> DeleteAsync(string id)
    {
        // The replay is stopped before this recording's files are deleted.
        if (playingId == id) await StopReplayAsync();
        var deleted = DeleteFiles(id);
        await LoadAsync();
        return deleted ? LandingRecordingResult.Ok : LandingRecordingResult.NotFound;
    }

    /// <summary>Shows the exported video in the file manager.</summary>
    public LandingRecordingResult RevealVideo(LandingRecordingInfo? info)
    {
        if (info == null || info.VideoFile.Length == 0 || !File.Exists(info.VideoFile)) return LandingRecordingResult.NotFound;
        try
        {
            // /select opens the folder with the file selected; the path is quoted so spaces
            // survive.
            Process.Start("explorer.exe", "/select,\"" + info.VideoFile + "\"");
            return LandingRecordingResult.Ok;
        }
        catch (Exception e) when (e is Win32Exception or InvalidOperationException or FileNotFoundException)
        {
            log.Warning(e, "Showing {Path} failed", info.VideoFile);
            return LandingRecordingResult.Failed;
        }
    }
}
