namespace quadaTro.Core.Plan;

/// <summary>
/// A flight plan as the pages show it: the OFP's summary texts as the briefing gave them, the
/// route and procedures, and where it came from. A simple-mode plan is <see cref="Manual"/> and
/// carries only what the pilot typed.
/// </summary>
public sealed class FlightPlan
{
    public PlanSource Source { get; set; }
    /// <summary>Typed in the simple mode rather than fetched.</summary>
    public bool Manual { get; set; }

    public string Airline { get; set; } = "";
    public string FlightNumber { get; set; } = "";
    public string Callsign { get; set; } = "";
    public string AircraftType { get; set; } = "";
    public string Registration { get; set; } = "";
    /// <summary>The departure airport, its ICAO code first ("ZSPD" or "ZSPD/Shanghai Pudong").</summary>
    public string Origin { get; set; } = "";
    public string Arrival { get; set; } = "";
    public string Alternate { get; set; } = "";
    public string OriginRunway { get; set; } = "";
    public string ArrivalRunway { get; set; } = "";

    public string DepartureDate { get; set; } = "";
    public string DepartureTime { get; set; } = "";
    public string ArrivalTime { get; set; } = "";
    public string FlightDuration { get; set; } = "";
    public string BlockTime { get; set; } = "";

    public string InitialAltitude { get; set; } = "";
    public string CostIndex { get; set; } = "";
    public string RouteDistance { get; set; } = "";
    public string AverageWind { get; set; } = "";
    public string WindComponent { get; set; } = "";
    public string IsaDeviation { get; set; } = "";
    public string ReleaseVersion { get; set; } = "";
    public string AiracCycle { get; set; } = "";
    public string FlightPlanFormat { get; set; } = "";
    public string WeightUnit { get; set; } = "";
    public string NavLog { get; set; } = "";
    public string EtopsRoute { get; set; } = "";

    public string RouteFuel { get; set; } = "";
    public string BlockFuel { get; set; } = "";
    public string Passengers { get; set; } = "";
    public string BaggageWeight { get; set; } = "";
    public string Payload { get; set; } = "";
    public string EmptyWeight { get; set; } = "";
    public string Zfw { get; set; } = "";
    public string Tow { get; set; } = "";
    public string Lw { get; set; } = "";
    public string MaxZfw { get; set; } = "";
    public string MaxTow { get; set; } = "";
    public string MaxLw { get; set; } = "";

    /// <summary>Transition altitude and level at the departure and arrival, feet; 0 when not given.</summary>
    public double Ta { get; set; }
    public double Tl { get; set; }

    /// <summary>The filed route as text, and as fixes with their positions.</summary>
    public string Route { get; set; } = "";
    public List<RoutePoint> RoutePoints { get; set; } = [];
    public FlightProcedures Procedures { get; set; } = new();

    /// <summary>The full OFP as the briefing gave it (text or HTML).</summary>
    public string Ofp { get; set; } = "";
    /// <summary>The briefing's own document, kept for what the summary leaves out.</summary>
    public string OfpJson { get; set; } = "";

    /// <summary>
    /// The ICAO code at the front of an airport text: "zspd/Pudong" gives "ZSPD"; a text with no
    /// four-character code first gives its first word, and null gives "".
    /// </summary>
    public static string IcaoOf(string? airport)
    {
        var text = (airport ?? "").Trim();
        var end = 0;
        while (end < text.Length && char.IsLetterOrDigit(text[end])) end++;
        return text.Substring(0, end).ToUpperInvariant();
    }

    public FlightPlan Copy() => (FlightPlan)MemberwiseClone();
}
