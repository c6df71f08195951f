using CommunityToolkit.Mvvm.ComponentModel;
using quadaTro.Core.Sim;

namespace quadaTro.Core.State;

/// <summary>
/// The landing recorder as the pages show it: the recordings kept, a recording under way, the
/// replay of one, a video export, and the export environment (whether ffmpeg was found and which
/// video encoders it offers). The landing recording functions fill it.
/// </summary>
public sealed partial class LandingRecordingStore : ObservableObject
{
    [ObservableProperty] private bool ffmpegAvailable;
    [ObservableProperty] private IReadOnlyList<string> encoders = Array.Empty<string>();
    /// <summary>Newest first.</summary>
    [ObservableProperty] private IReadOnlyList<LandingRecordingInfo> recordings = Array.Empty<LandingRecordingInfo>();
    [ObservableProperty] private bool recording;
    [ObservableProperty] private double recordingSeconds;
    [ObservableProperty] private SimReplayStatus replay = SimReplayStatus.Idle;
    /// <summary>False when the simulator could not be brought back to the live flight after a replay.</summary>
    [ObservableProperty] private bool lastRestoreOk = true;
    /// <summary>The recording being exported; empty when none.</summary>
    [ObservableProperty] private string exportingId = "";
    [ObservableProperty] private int exportProgress;
}
