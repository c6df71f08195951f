using CommunityToolkit.Mvvm.ComponentModel;

namespace quadaTro.Core.State;

/// <summary>The analysis of the last landing; null before one, and again once the aircraft takes off.</summary>
public sealed class LandingStore : ObservableObject
{
    private LandingAnalysis? analysis;

    public LandingAnalysis? Analysis { get => analysis; set => SetProperty(ref analysis, value); }
}
