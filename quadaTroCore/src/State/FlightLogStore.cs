using CommunityToolkit.Mvvm.ComponentModel;

namespace quadaTro.Core.State;

/// <summary>The logbook as loaded, newest flight first.</summary>
public sealed class FlightLogStore : ObservableObject
{
    private IReadOnlyList<FlightLogRecord> records = [];

    public IReadOnlyList<FlightLogRecord> Records { get => records; set => SetProperty(ref records, value ?? []); }
}
