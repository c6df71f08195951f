using CommunityToolkit.Mvvm.ComponentModel;

namespace quadaTro.Core.State;

/// <summary>The analysis of the last landing.</summary>
public sealed class LandingStore : ObservableObject
{
    private LandingAnalysis? analysis;

    public LandingAnalysis? Analysis { get => analysis; set => SetProperty(ref analysis, value); }
}
