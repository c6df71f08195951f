namespace quadaTro.Core.Nav;

/// <summary>The navigation data: airports with their runways and procedures.</summary>
public interface INavData
{
    /// <summary>False while no navigation data is installed.</summary>
    bool IsAvailable { get; }

    IReadOnlyList<NavAirport> Airports { get; }

    /// <summary>The airport with this ICAO code (any case), or null.</summary>
    NavAirport? Airport(string icao);
}
