namespace quadaTro.Functions.Airport;

/// <summary>One suggested airport: its code, a tag ("DEP", "ARR" or the IATA code) and its name.</summary>
public sealed record AirportSuggestion(string Icao, string Tag, string Name);
