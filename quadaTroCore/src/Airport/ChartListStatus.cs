namespace quadaTro.Core.Airport;

/// <summary>How a chart list or chart image request ended.</summary>
public enum ChartListStatus
{
    Ok,
    /// <summary>The source has no charts for the airport.</summary>
    NotFound,
    /// <summary>No offline chart folder is there.</summary>
    NoPackage,
    /// <summary>The charts are there but do not read.</summary>
    Error,
    /// <summary>Online charts need MyBrief.</summary>
    NoKey,
    /// <summary>The online source did not answer.</summary>
    Offline,
    /// <summary>The online source's download limit is reached.</summary>
    Limit,
}
