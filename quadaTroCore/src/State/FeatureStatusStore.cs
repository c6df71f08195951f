using CommunityToolkit.Mvvm.ComponentModel;

namespace quadaTro.Core.State;

/// <summary>The state of the optional features the status page lists (RAAS), as their modules report it.</summary>
public sealed partial class FeatureStatusStore : ObservableObject
{
    /// <summary>RAAS: "" while not connected, else its state ("Connected", "Waiting", …).</summary>
    [ObservableProperty] private FeatureState raas = new();
}

public sealed record FeatureState
{
    public string State { get; init; } = "";
}
