using CommunityToolkit.Mvvm.ComponentModel;

namespace quadaTro.Core.State;

/// <summary>The score of the flight being flown, as the scoring fills it.</summary>
public sealed class FlightScoreStore : ObservableObject
{
    private FlightScoreReport? score;

    public FlightScoreReport? Score { get => score; set => SetProperty(ref score, value); }
}
