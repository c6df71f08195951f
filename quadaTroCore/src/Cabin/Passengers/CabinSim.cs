namespace quadaTro.Core.Cabin.Passengers;

/// <summary>The cabin simulation's shared state: whether a cabin session runs, its current state and the door arming.</summary>
public static class CabinSim
{
    private static readonly HashSet<string> Armed = [];

    /// <summary>A cabin-mode session is on (set by the Pax session at start).</summary>
    public static bool SessionActive { get; set; }

    public static CabinSimState Current { get; set; } = new();

    /// <summary>Raised after a tick or a change the pages show; may come off the UI thread.</summary>
    public static event Action? UiChanged;

    public static void RaiseUiChanged() => UiChanged?.Invoke();

    /// <summary>Whether the slides of the doors on one side ("L" or "R") are armed.</summary>
    public static bool IsArmed(string side)
    {
        lock (Armed) return Armed.Contains(side);
    }

    public static void SetArmed(string side, bool armed)
    {
        lock (Armed)
            if (!(armed ? Armed.Add(side) : Armed.Remove(side))) return;
        RaiseUiChanged();
    }
}
