using System.Globalization;
using quadaTro.Core.Replay;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Functions.Media;

namespace quadaTro.Functions.Replay;

/// <summary>The replay operations the pages call, over the replay service.</summary>
public sealed class ReplayFunctions
{
    private readonly IReplayService replay;
    private readonly SettingsStore settings;
    private readonly LandingRecordingStore encoders;

    public ReplayFunctions(IReplayService replay, SettingsStore settings, LandingRecordingStore encoders)
    {
        this.replay = replay;
        this.settings = settings;
        this.encoders = encoders;
    }

    public ReplayOptions Options => replay.Options;
    public string DefaultDirectory => replay.DefaultDirectory;
    public IReadOnlyList<string> CameraNames => replay.CameraNames;
    public IReadOnlyList<string> Liveries => replay.Liveries;
    public IReadOnlyList<string> AudioDevices(bool input) => replay.AudioDevices(input);
    public Task SaveOptions() => replay.SaveOptions();

    /// <summary>
    /// The flag is the current state: true stops the recording, false starts one at path.
    /// </summary>
    public Task<ReplayResult> ToggleRecord(bool recording, string? path) => recording ? replay.StopRecord() : replay.StartRecord(path);
    public Task<ReplayResult> TogglePlay(bool playing) => playing ? replay.Pause() : replay.Play();
    public Task<ReplayResult> Load(string path) => replay.Load(path);
    public Task<ReplayResult> LoadMany(List<string> paths) => replay.LoadMany(paths);
    /// <summary>Looks for objects within the service's default radius; the store's Objects gets them.</summary>
    public Task<ReplayResult> ScanObjects() => replay.ScanObjects(0);
    public Task<ReplayResult> StartRecordObjects(IReadOnlyList<ReplayObject> selected) => replay.StartRecordObjects(selected);

    public Task<ReplayResult> Stop() => replay.Stop();
    public Task<ReplayResult> Seek(int frame) => replay.Seek(frame);
    public Task<ReplayResult> GoStart() => replay.GoStart();
    public Task<ReplayResult> GoEnd() => replay.GoEnd();
    public Task<ReplayResult> Step(int delta) => replay.Step(delta);
    public Task<ReplayResult> SetSpeed(ReplaySpeed speed) => replay.SetSpeed(speed);
    public Task<ReplayResult> TakeControl() => replay.TakeControl();

    public Task<ReplayResult> CutPoint() => replay.CutPoint();
    public Task<ReplayResult> CutUndo() => replay.CutUndo();
    public Task<ReplayResult> CutSave() => replay.CutSave();
    public Task<ReplayResult> AttachDynamicText(string text, string camera, double altitudeOffset, string gear) =>
        replay.AttachDynamicText(text, camera, altitudeOffset, gear);
    public Task<ReplayResult> DeleteDynamicText() => replay.DeleteDynamicText();
    public Task<ReplayResult> SetHighlights(bool on) => replay.SetHighlights(on);
    public Task<ReplayResult> SetInstantReplay(bool on) => replay.SetInstantReplay(on);

    public Task<ReplayResult> SetFlyBy(bool on) => replay.SetFlyBy(on);
    public Task<ReplayResult> FlyByZoom(int direction) => replay.FlyByZoom(direction);
    public Task<ReplayResult> FlyByTarget(uint objectId, bool fixedCamera) => replay.FlyByTarget(objectId, fixedCamera);
    public Task<ReplayResult> SetCameraCycle(bool on) => replay.SetCameraCycle(on);
    public Task<ReplayResult> SetDirector(bool on) => replay.SetDirector(on);
    public Task<ReplayResult> PlayAsAi(IReadOnlyList<ReplayAiEntry> entries) => replay.PlayAsAi(entries);
    public Task<ReplayResult> SetGhost(bool on) => replay.SetGhost(on);
    public Task<ReplayResult> ChangeView() => replay.ChangeView();
    public Task<ReplayResult> SetPathMarkers(bool on) => replay.SetPathMarkers(on);

    public Task<ReplayResult> ExportKml(string path) => replay.ExportKml(path);
    public Task<ReplayResult> ImportKml(string path) => replay.ImportKml(path);
    public Task<ReplayTelemetry> GetTelemetry() => replay.GetTelemetry();

    public bool VideoExportAvailable => Ffmpeg.IsAvailable;

    /// <summary>
    /// Plays the loaded recording from its start and films the screen with ffmpeg for as long as
    /// the recording lasts, with the chosen encoder (automatic: the first ffmpeg offers) and video
    /// bit rate; <paramref name="progress"/> gets the percentage played.
    /// </summary>
    public async Task<ReplayResult> ExportVideo(string path, Action<int> progress)
    {
        if (!Ffmpeg.IsAvailable) return ReplayResult.Failed;
        // A duration of zero or less means nothing is loaded; this is checked before anything
        // moves the replay.
        var seconds = (await replay.GetTelemetry()).DurationSeconds;
        if (seconds <= 0) return ReplayResult.NotLoaded;
        // Seeks to the start first so the film covers the whole recording. If GoStart fails, Play
        // is not tried and that failure is returned.
        var result = await replay.GoStart();
        if (result == ReplayResult.Ok) result = await replay.Play();
        if (result != ReplayResult.Ok) return result;
        // -t caps the capture at the recording's length, written with a point in any culture:
        // 83.25 gives "83.25". A bit rate of 8 gives "-b:v 8M". The capture is the whole desktop
        // at 30 frames a second.
        var film = Ffmpeg.RunAsync("-f gdigrab -framerate 30 -t " + seconds.ToString("0.###", CultureInfo.InvariantCulture)
            + " -i desktop -c:v " + Encoder() + " -b:v " + settings.Current.LandingRecVideoBitrateMbps.ToString(CultureInfo.InvariantCulture)
            + "M -pix_fmt yuv420p \"" + path + "\"");
        // Polls every 500 ms until ffmpeg exits. Frame 150 of 301 gives 150 * 100 / 300 = 50.
        // FrameCount above 1 keeps the divisor above zero.
        while (await Task.WhenAny(film, Task.Delay(500)) != film)
        {
            var now = replay.Progress;
            if (now.FrameCount > 1) progress(now.FrameIndex * 100 / (now.FrameCount - 1));
        }
        // Pauses whether or not filming succeeded; the result of Pause is not checked.
        await replay.Pause();
        var (code, error) = await film;
        // Success needs both exit code 0 and the output file on disk.
        if (code != 0 || !File.Exists(path))
        {
            Serilog.Log.Warning("Replay video export failed: {Error}", error);
            return ReplayResult.Failed;
        }
        // Polling can end below 100, so completion is reported here.
        progress(100);
        return ReplayResult.Ok;
    }

    /// <summary>ffmpeg's H.264 encoder for the chosen one: GPU ones by their maker, "cpu" libx264.</summary>
    private string Encoder()
    {
        var chosen = settings.Current.LandingRecEncoder;
        // Auto takes the first encoder detected, or "cpu" when none is found. A chosen value's
        // enum name, lowercased, becomes the suffix after "h264_", so it must match ffmpeg's
        // encoder name.
        var key = chosen == LandingRecEncoder.Auto ? encoders.Encoders.FirstOrDefault() ?? "cpu" : chosen.ToString().ToLowerInvariant();
        return key == "cpu" ? "libx264" : "h264_" + key;
    }
}
