namespace quadaTro.Core.Replay;

/// <summary>
/// Record and play back flights in the simulator. Each operation runs in turn on the replay's own
/// thread and tells how it ended; the state goes to <see cref="ReplayStore"/>.
/// </summary>
public interface IReplayService
{
    ReplayOptions Options { get; }
    string DefaultDirectory { get; }
    ReplayProgress Progress { get; }
    IReadOnlyList<string> CameraNames { get; }
    /// <summary>"AircraftTitle - LiveryName"; entry 0 is empty (keep the recorded livery).</summary>
    IReadOnlyList<string> Liveries { get; }
    IReadOnlyList<string> AudioDevices(bool input);

    /// <summary>Writes the options file and applies the options to the engine.</summary>
    Task SaveOptions();

    /// <summary>Records to <paramref name="path"/>, or under a generated name in the record directory when null.</summary>
    Task<ReplayResult> StartRecord(string? path = null);
    Task<ReplayResult> StopRecord();
    Task<ReplayResult> ScanObjects(uint radiusMeters);
    Task<ReplayResult> StartRecordObjects(IReadOnlyList<ReplayObject> selected, string? directory = null);

    Task<ReplayResult> Load(string path);
    /// <summary>Plays several recordings together; the first is the user's aircraft.</summary>
    Task<ReplayResult> LoadMany(IReadOnlyList<string> paths);
    Task<ReplayResult> Play();
    Task<ReplayResult> Pause();
    Task<ReplayResult> Stop();
    Task<ReplayResult> Seek(int target);
    Task<ReplayResult> GoStart();
    Task<ReplayResult> GoEnd();
    Task<ReplayResult> Step(int delta);
    Task<ReplayResult> SetSpeed(ReplaySpeed target);
    Task<ReplayResult> TakeControl();

    Task<ReplayResult> CutPoint();
    Task<ReplayResult> CutUndo();
    Task<ReplayResult> CutSave();
    Task<ReplayResult> AttachDynamicText(string text, string camera, double altitudeOffset, string landingGears);
    Task<ReplayResult> DeleteDynamicText();
    Task<ReplayResult> SetHighlights(bool on);
    Task<ReplayResult> SetInstantReplay(bool on);

    Task<ReplayResult> SetFlyBy(bool on);
    Task<ReplayResult> FlyByZoom(int direction);
    Task<ReplayResult> FlyByTarget(uint objectId, bool fixedCamera);
    Task<ReplayResult> SetCameraCycle(bool on);
    Task<ReplayResult> SetDirector(bool on);
    Task<ReplayResult> PlayAsAi(IReadOnlyList<ReplayAiEntry> entries);
    Task<ReplayResult> SetGhost(bool on);
    Task<ReplayResult> ChangeView();
    Task<ReplayResult> SetPathMarkers(bool on);

    Task<ReplayResult> ExportKml(string kmlPath);
    /// <summary>Builds a recording (same name, .iarp) beside the KML file.</summary>
    Task<ReplayResult> ImportKml(string kmlPath);
    Task<ReplayTelemetry> GetTelemetry();
}
