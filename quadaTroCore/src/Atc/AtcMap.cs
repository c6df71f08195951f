namespace quadaTro.Core.Atc;

/// <summary>ATC's map picture: the current snapshot, and an event when it changes.</summary>
public static class AtcMap
{
    public static AtcMapSnapshot Current { get; private set; } = new();

    public static event EventHandler? Changed;

    public static void Publish(AtcMapSnapshot snapshot)
    {
        Current = snapshot;
        Changed?.Invoke(null, EventArgs.Empty);
    }
}
