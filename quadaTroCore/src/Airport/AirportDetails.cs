using quadaTro.Core.Nav;

namespace quadaTro.Core.Airport;

/// <summary>What the airport page shows of one airport.</summary>
public sealed class AirportDetails
{
    public AirportDetails(NavAirport airport)
    {
        Airport = airport;
        Runways = airport.Runways;
    }

    public NavAirport Airport { get; }
    public IReadOnlyList<NavRunway> Runways { get; }
}
