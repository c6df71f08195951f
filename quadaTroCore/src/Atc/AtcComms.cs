namespace quadaTro.Core.Atc;

/// <summary>The current ATC session; <see cref="Changed"/> comes on the thread that changed it.</summary>
public static class AtcComms
{
    private static volatile AtcCommsSnapshot current = AtcCommsSnapshot.Empty;

    public static AtcCommsSnapshot Current => current;

    public static event EventHandler? Changed;

    public static void Set(AtcCommsSnapshot snapshot)
    {
        current = snapshot ?? AtcCommsSnapshot.Empty;
        Changed?.Invoke(null, EventArgs.Empty);
    }
}
