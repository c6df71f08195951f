using CommunityToolkit.Mvvm.ComponentModel;

namespace quadaTro.Core.State;

/// <summary>
/// The landing recorder's export environment: whether ffmpeg was found and which video encoders
/// it offers (the landing recording functions fill it).
/// </summary>
public sealed partial class LandingRecordingStore : ObservableObject
{
    [ObservableProperty] private bool ffmpegAvailable;
    [ObservableProperty] private IReadOnlyList<string> encoders = Array.Empty<string>();
}
