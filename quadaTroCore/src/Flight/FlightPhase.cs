namespace quadaTro.Core.Flight;

/// <summary>The ten flight phases in the order of <see cref="State.FlightRuntimeStore.CurrentPhase"/>.</summary>
public enum FlightPhase
{
    Ready,
    TaxiOut,
    Takeoff,
    Climb,
    Cruise,
    Descent,
    Approach,
    Landing,
    TaxiIn,
    Parked,
}
