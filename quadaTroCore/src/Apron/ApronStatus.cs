namespace quadaTro.Core.Apron;

/// <summary>The apron's current state, and an event when it changes (raised on the simulator thread).</summary>
public static class ApronStatus
{
    public static ApronSnapshot Current { get; private set; } = new();

    public static event EventHandler? Changed;

    public static void Set(ApronSnapshot snapshot)
    {
        var old = Current;
        Current = snapshot;
        if (old != snapshot) Changed?.Invoke(null, EventArgs.Empty);
    }

    /// <summary>Tells the listeners that something shown beside the state changed, such as the detected models.</summary>
    public static void Touch() => Changed?.Invoke(null, EventArgs.Empty);
}
