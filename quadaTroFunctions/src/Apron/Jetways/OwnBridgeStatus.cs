namespace quadaTro.Functions.Apron.Jetways;

/// <summary>The own jetways' state, and an event when it changes.</summary>
public static class OwnBridgeStatus
{
    public static OwnBridgeState State { get; private set; } = OwnBridgeState.NotInstalled;

    public static event EventHandler? Changed;

    internal static void Set(OwnBridgeState state)
    {
        if (state == State) return;
        State = state;
        Changed?.Invoke(null, EventArgs.Empty);
    }
}
