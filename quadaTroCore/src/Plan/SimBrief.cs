namespace quadaTro.Core.Plan;

/// <summary>
/// The flight plan of the current flight, whichever source gave it; <see cref="Changed"/> is
/// raised on the thread that set it.
/// </summary>
public static class SimBrief
{
    private static volatile FlightPlan? current;

    public static FlightPlan? Current => current;

    public static bool HasPlan => current != null;

    public static event EventHandler? Changed;

    public static void Set(FlightPlan? plan)
    {
        current = plan;
        Changed?.Invoke(null, EventArgs.Empty);
    }
}
