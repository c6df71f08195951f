using quadaTro.Core.Settings;

namespace quadaTro.Functions.FirstOfficer;

/// <summary>The groups of calls the first officer makes, and which ones the user muted.</summary>
public static class FirstOfficerCallouts
{
    public const string Takeoff = "takeoff", Climb = "climb", Approach = "approach", Flaps = "flaps";

    public static IReadOnlyList<string> All { get; } = new[] { Takeoff, Climb, Approach, Flaps };

    public static IReadOnlyCollection<string> Muted(UserSettings settings) => settings.FirstOfficerMutedCallouts ?? new List<string>();

    /// <summary>Mutes or unmutes a group; the list is replaced so the change is saved.</summary>
    public static void SetMuted(UserSettings settings, string group, bool muted)
    {
        var list = Muted(settings).Where(g => g != group).ToList();
        if (muted) list.Add(group);
        settings.FirstOfficerMutedCallouts = list;
    }
}
