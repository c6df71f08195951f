namespace quadaTro.Core.Apron;

/// <summary>The apron's state as the settings page shows it.</summary>
public sealed record ApronSnapshot
{
    public ApronState State { get; init; }
    public string AirportIcao { get; init; } = "";
    /// <summary>True while the user aircraft is not on a stand, so the vehicles come by the taxiways.</summary>
    public bool UsesTaxiways { get; init; }
    public int Stands { get; init; }
    public int RoadNodes { get; init; }
    /// <summary>Other aircraft on the ground at the airport.</summary>
    public int Aircraft { get; init; }
}
