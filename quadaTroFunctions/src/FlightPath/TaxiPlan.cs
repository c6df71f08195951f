namespace quadaTro.Functions.FlightPath;

public enum TaxiPlanCommandKind
{
    AddWaypoint,
    /// <summary>Plan from the aircraft to the waypoints' end by itself.</summary>
    Auto,
    Clear,
}

public sealed class TaxiPlanCommand
{
    public TaxiPlanCommandKind Kind { get; init; }
    public double Lat { get; init; }
    public double Lon { get; init; }
    /// <summary>How far from an existing waypoint a click still means that waypoint (removing it).</summary>
    public double ToleranceMeters { get; init; }
}

public sealed record TaxiWaypoint(double Lat, double Lon, string Label);

/// <summary>The taxi plan at the current airport; the airport map of its <see cref="Icao"/> when there is one.</summary>
public sealed record TaxiPlanState
{
    public string Icao { get; init; } = "";
    public bool OnGround { get; init; }
    /// <summary>The airport's taxiway geometry (GeoJSON); null when none is installed.</summary>
    public string? GeometryJson { get; init; }
    public IReadOnlyList<(double Lat, double Lon)> Route { get; init; } = [];
    public IReadOnlyList<TaxiWaypoint> Waypoints { get; init; } = [];
}

/// <summary>
/// The pilot's own taxi plan, drawn on the airport map: waypoints clicked in order, joined into
/// the route. <see cref="Changed"/> comes on the thread that posted.
/// </summary>
public static class TaxiPlan
{
    private static readonly object gate = new();
    private static TaxiPlanState current = new();

    public static TaxiPlanState Current { get { lock (gate) return current; } }

    /// <summary>While the plan has a route, its arrows replace the ATC taxi route.</summary>
    public static bool OwnsArrows => Current.Route.Count >= 2;

    public static event EventHandler? Changed;

    /// <summary>The airport the aircraft is at, its map and whether it is on the ground; a new airport starts an empty plan.</summary>
    public static void SetAirport(string icao, bool onGround, string? geometryJson)
    {
        lock (gate)
        {
            current = icao == current.Icao ? current with { OnGround = onGround, GeometryJson = geometryJson }
                : new TaxiPlanState { Icao = icao, OnGround = onGround, GeometryJson = geometryJson };
        }
        Changed?.Invoke(null, EventArgs.Empty);
    }

    public static void Post(TaxiPlanCommand command)
    {
        lock (gate)
        {
            var points = current.Waypoints.ToList();
            switch (command.Kind)
            {
                case TaxiPlanCommandKind.Clear:
                    points.Clear();
                    break;
                case TaxiPlanCommandKind.AddWaypoint:
                    // A click on a waypoint removes it; elsewhere it adds the next one.
                    var hit = points.FindIndex(p => Landing.Geo.Meters(p.Lat, p.Lon, command.Lat, command.Lon) <= command.ToleranceMeters);
                    if (hit >= 0) points.RemoveAt(hit);
                    else points.Add(new TaxiWaypoint(command.Lat, command.Lon, ""));
                    break;
                case TaxiPlanCommandKind.Auto:
                    // Without a taxiway network the plan keeps the clicked order.
                    break;
            }
            points = [.. points.Select((p, i) => p with { Label = (i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture) })];
            current = current with { Waypoints = points, Route = [.. points.Select(p => (p.Lat, p.Lon))] };
        }
        Changed?.Invoke(null, EventArgs.Empty);
    }
}
