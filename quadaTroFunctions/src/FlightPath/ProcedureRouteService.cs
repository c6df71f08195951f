using quadaTro.Core.Nav;
using quadaTro.Core.Plan;

namespace quadaTro.Functions.FlightPath;

/// <summary>
/// The SIDs, STARs and approaches of the navigation data, and the routes they make: a departure
/// from the runway threshold along the SID and its transition to the route's first fix, an
/// arrival along the STAR transition, the STAR, the approach transition (VIA) and the approach to
/// the threshold.
/// </summary>
public sealed class ProcedureRouteService
{
    private readonly INavData nav;

    public ProcedureRouteService(INavData nav) => this.nav = nav;

    /// <summary>
    /// An unknown airport gives an empty list.
    /// </summary>
    public IReadOnlyList<string> Runways(string icao) => [.. nav.Airport(icao)?.Runways.Select(r => r.Id) ?? []];

    public IReadOnlyList<ProcedureChoice> Departures(string icao, string runway) => Choices(icao, "SID", runway);

    public IReadOnlyList<ProcedureChoice> Arrivals(string icao, string runway) => Choices(icao, "STAR", runway);

    public IReadOnlyList<ProcedureChoice> Approaches(string icao, string runway) => Choices(icao, "APPROACH", runway);

    public ProcedureRoute Departure(string icao, string runway, string sid, string transition, (string Ident, double Lat, double Lon)? entry)
    {
        var airport = nav.Airport(icao);
        var threshold = airport?.Runways.FirstOrDefault(r => r.Id.Equals(runway, StringComparison.OrdinalIgnoreCase));
        // A departure needs a known runway, since the line starts at its threshold.
        if (airport == null || threshold == null) return ProcedureRoute.Empty;
        var fixes = new List<RoutePoint>();
        if (Find(airport, "SID", sid) is { } procedure)
        {
            fixes.AddRange(procedure.Fixes);
            // The SID's own fixes come before its transition here. In Arrival the STAR transition
            // comes before the STAR. A null transition is looked up as an empty key.
            if (procedure.Transitions.TryGetValue(transition ?? "", out var legs)) fixes.AddRange(legs);
        }
        // The entry fix is added only when the SID doesn't already name it. Fixes are compared by
        // ident alone.
        if (entry is { } e && !fixes.Any(f => f.Ident.Equals(e.Ident, StringComparison.OrdinalIgnoreCase)))
            fixes.Add(new RoutePoint { Ident = e.Ident, Lat = e.Lat, Lon = e.Lon });
        // The threshold point is part of the drawn line but not of the fix list.
        return Route([new RoutePoint { Ident = "RW" + threshold.Id, Lat = threshold.Latitude, Lon = threshold.Longitude }, .. fixes], fixes);
    }

    public ProcedureRoute Arrival(string icao, string runway, string star, string starTransition, string approach, string via)
    {
        var airport = nav.Airport(icao);
        if (airport == null) return ProcedureRoute.Empty;
        var fixes = new List<RoutePoint>();
        if (Find(airport, "STAR", star) is { } arrival)
        {
            if (arrival.Transitions.TryGetValue(starTransition ?? "", out var legs)) fixes.AddRange(legs);
            fixes.AddRange(arrival.Fixes);
        }
        if (Find(airport, "APPROACH", approach) is { } final)
        {
            if (final.Transitions.TryGetValue(via ?? "", out var legs)) fixes.AddRange(legs);
            fixes.AddRange(final.Fixes);
        }
        // A fix named twice in a row (the STAR's last is the approach's first) is drawn once.
        fixes = [.. fixes.Where((f, i) => i == 0 || !f.Ident.Equals(fixes[i - 1].Ident, StringComparison.OrdinalIgnoreCase))];
        // A copy, so adding the threshold leaves the fix list without it. An unknown runway still
        // gives a route, just without the threshold.
        var line = new List<RoutePoint>(fixes);
        if (airport.Runways.FirstOrDefault(r => r.Id.Equals(runway, StringComparison.OrdinalIgnoreCase)) is { } threshold)
            line.Add(new RoutePoint { Ident = "RW" + threshold.Id, Lat = threshold.Latitude, Lon = threshold.Longitude });
        return Route(line, fixes);
    }

    /// <summary>
    /// Fewer than two points gives Empty, e.g. a departure with no SID and no entry has only its
    /// threshold.
    /// </summary>
    private static ProcedureRoute Route(List<RoutePoint> line, List<RoutePoint> fixes) => line.Count < 2 ? ProcedureRoute.Empty : new ProcedureRoute(line, fixes);

    private static NavProcedure? Find(NavAirport airport, string kind, string ident)
        => string.IsNullOrEmpty(ident) ? null
            : airport.Procedures.FirstOrDefault(p => p.Kind.Equals(kind, StringComparison.OrdinalIgnoreCase) && p.Ident.Equals(ident, StringComparison.OrdinalIgnoreCase));

    private IReadOnlyList<ProcedureChoice> Choices(string icao, string kind, string runway)
        => [.. (nav.Airport(icao)?.Procedures ?? [])
            .Where(p => p.Kind.Equals(kind, StringComparison.OrdinalIgnoreCase)
                        && (p.Runways.Count == 0 || string.IsNullOrEmpty(runway) || p.Runways.Contains(runway, StringComparer.OrdinalIgnoreCase)))
            .Select(p => new ProcedureChoice(p.Ident, p.Label.Length > 0 ? p.Label : p.Ident, [.. p.Transitions.Keys]))];
}
