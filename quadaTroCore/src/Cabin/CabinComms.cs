namespace quadaTro.Core.Cabin;

/// <summary>The conversation with the cabin crew as it stands; <see cref="Changed"/> comes on the thread that changed it.</summary>
public static class CabinComms
{
    private static volatile CabinCommsSnapshot current = new();

    public static CabinCommsSnapshot Current => current;

    public static event EventHandler? Changed;

    public static void Set(CabinCommsSnapshot snapshot)
    {
        current = snapshot ?? new CabinCommsSnapshot();
        Changed?.Invoke(null, EventArgs.Empty);
    }
}

public enum CabinSpeaker
{
    Captain,
    Purser,
    Pa,
    /// <summary>Boarding progress, not spoken.</summary>
    Board,
}

/// <summary>Where the cabin service stands.</summary>
public enum CabinServiceState
{
    Idle,
    Serving,
    Done,
}

public enum CabinReadiness
{
    Unknown,
    NotReady,
    ReadyForTakeoff,
    ReadyForLanding,
}

public sealed record CabinLine(int Seq, DateTime Time, CabinSpeaker Speaker, string Text);

/// <summary>A call from the crew waiting for the captain: ringing, then missed; once picked up, its question.</summary>
public sealed record CabinPendingCall(int Id, string Question, bool PickedUp, bool Ringing);

public sealed record CabinCommsSnapshot
{
    public bool Running { get; init; }
    /// <summary>Counts the sessions; line numbers start over with each.</summary>
    public int Epoch { get; init; }
    public IReadOnlyList<CabinLine> Lines { get; init; } = [];
    /// <summary>The oldest call not yet answered; null when none.</summary>
    public CabinPendingCall? Pending { get; init; }
    /// <summary>Calls waiting behind <see cref="Pending"/>.</summary>
    public int Waiting { get; init; }
    public CabinServiceState Service { get; init; }
    public CabinReadiness Readiness { get; init; }
}
