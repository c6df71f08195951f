namespace quadaTro.Core.Cabin;

public enum BoardingStage
{
    Unknown,
    NotStarted,
    Boarding,
    Boarded,
    Deboarding,
    /// <summary>The last passengers are stepping away from the aircraft.</summary>
    StepAway,
    Deboarded,
}

/// <summary>What the boarding progress is read from.</summary>
public enum BoardingSource
{
    None,
    /// <summary>The cabin simulation's manifest.</summary>
    Cabin,
    /// <summary>Only the aircraft's doors.</summary>
    Doors,
}

public sealed record BoardingSnapshot
{
    public BoardingSource Source { get; init; }
    public BoardingStage Boarding { get; init; }
    public BoardingStage Deboarding { get; init; }
    public int PassengersTotal { get; init; }
    public int PassengersBoarded { get; init; }
    public int PassengersDeboarded { get; init; }
    public double BoardingRatio => PassengersTotal > 0 ? (double)PassengersBoarded / PassengersTotal : 0;
    public double DeboardingRatio => PassengersTotal > 0 ? (double)PassengersDeboarded / PassengersTotal : 0;
    public bool AnyDoorOpen { get; init; }
}

/// <summary>The boarding and deboarding progress; <see cref="Changed"/> comes on the thread that changed it.</summary>
public static class BoardingStatus
{
    private static volatile BoardingSnapshot current = new();

    public static BoardingSnapshot Current => current;

    public static event EventHandler? Changed;

    public static void Set(BoardingSnapshot snapshot)
    {
        if (snapshot == current) return;
        current = snapshot;
        Changed?.Invoke(null, EventArgs.Empty);
    }
}
