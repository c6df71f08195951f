using CommunityToolkit.Mvvm.ComponentModel;

namespace quadaTro.Core.State;

/// <summary>The score and the altitude/speed profile of the flight being flown, as the scoring fills them.</summary>
public sealed class FlightScoreStore : ObservableObject
{
    private FlightScoreReport? score;
    private IReadOnlyList<FlightProfilePoint> profile = [];

    public FlightScoreReport? Score { get => score; set => SetProperty(ref score, value); }

    /// <summary>The flight's altitude and speeds, one point per sample, by minutes since take-off.</summary>
    public IReadOnlyList<FlightProfilePoint> Profile { get => profile; set => SetProperty(ref profile, value ?? []); }
}
