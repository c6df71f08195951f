using CommunityToolkit.Mvvm.ComponentModel;

namespace quadaTro.Core.State;

/// <summary>
/// The flight's working data the pilot sets on the home page or a loaded plan fills in: airline,
/// cruise altitude and the transition altitude and level (feet).
/// </summary>
public sealed partial class FlightPlanStore : ObservableObject
{
    /// <summary>The airline's three-letter ICAO code, upper case; empty when none.</summary>
    [ObservableProperty] private string airlineCode = "";
    /// <summary>Feet; 0 when not set.</summary>
    [ObservableProperty] private int cruiseAltitude;
    [ObservableProperty] private int transitionAltitude;
    [ObservableProperty] private int transitionLevel;
}
