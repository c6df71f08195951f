using quadaTro.Functions.Raas.Config;

namespace quadaTro.Functions.Raas;

/// <summary>The loaded aircraft as RAAS sees it: its title and its effective config.</summary>
public sealed record RaasAircraft(string AircraftName, AircraftConfig Config);
