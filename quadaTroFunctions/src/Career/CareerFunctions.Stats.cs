using quadaTro.Core.Career;

namespace quadaTro.Functions.Career;

/// <summary>What the pages read of the career's world: airports and the statistics of a save.</summary>
public sealed partial class CareerFunctions
{
    public CareerAirport? Airport(string? icao) => Data.Airport(icao);

    public CareerStats Stats(CareerState s) => Engine.Stats(s);
}
