namespace quadaTro.Functions.Apron.Jetways;

/// <summary>The jetway helper's state, and an event when it changes.</summary>
public static class JetwayHelperStatus
{
    public static JetwayHelperState State { get; private set; } = JetwayHelperState.NotInstalled;

    public static event EventHandler? Changed;

    internal static void Set(JetwayHelperState state)
    {
        if (state == State) return;
        State = state;
        Changed?.Invoke(null, EventArgs.Empty);
    }
}
