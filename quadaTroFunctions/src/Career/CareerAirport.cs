namespace quadaTro.Functions.Career;

/// <summary>An airport the career flies to.</summary>
public sealed record CareerAirport(string Icao, double Latitude, double Longitude, string Country, string Continent);
