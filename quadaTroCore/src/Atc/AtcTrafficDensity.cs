namespace quadaTro.Core.Atc;

/// <summary>
/// The steps of ATC's parked traffic: the settings slider moves through <see cref="ParkedCounts"/>
/// and the setting keeps the number of aircraft parked at an airport.
/// </summary>
public static class AtcTrafficDensity
{
    /// <summary>Parked aircraft per airport, one per slider step; 0 parks none.</summary>
    public static readonly int[] ParkedCounts = [0, 5, 10, 20, 50, 100];

    /// <summary>The step of a stored count: the highest step not above it (step 0 below them all).</summary>
    public static int ParkedLevel(int count)
    {
        var level = 0;
        for (var i = 0; i < ParkedCounts.Length; i++)
        {
            if (ParkedCounts[i] <= count) level = i;
        }
        return level;
    }
}
