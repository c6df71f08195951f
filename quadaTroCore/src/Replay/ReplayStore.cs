using CommunityToolkit.Mvvm.ComponentModel;

namespace quadaTro.Core.Replay;

/// <summary>The replay's state for the pages, set by the replay service on the UI thread.</summary>
public sealed partial class ReplayStore : ObservableObject
{
    [ObservableProperty] private bool connected;
    [ObservableProperty] private bool recording;
    [ObservableProperty] private bool playing;
    [ObservableProperty] private int frameCount;
    [ObservableProperty] private int frameIndex;
    [ObservableProperty] private ReplayFrameInfo frame = ReplayFrameInfo.Empty;
    [ObservableProperty] private ReplaySpeed speed;
    /// <summary>The loaded recording's path without its extension; "" when none.</summary>
    [ObservableProperty] private string loadedFile = "";
    [ObservableProperty] private bool instantReplay;
    [ObservableProperty] private bool highlights;
    [ObservableProperty] private bool cutStartSet;
    [ObservableProperty] private bool cutEndSet;
    [ObservableProperty] private bool recoveryActive;
    [ObservableProperty] private bool hasAudio;
    [ObservableProperty] private bool flyBy;
    [ObservableProperty] private bool cameraCycle;
    [ObservableProperty] private bool director;
    [ObservableProperty] private bool ghost;
    [ObservableProperty] private bool pathMarkers;
    [ObservableProperty] private bool playAsAi;
    /// <summary>The objects the last scan found.</summary>
    [ObservableProperty] private IReadOnlyList<ReplayObject> objects = [];
}
