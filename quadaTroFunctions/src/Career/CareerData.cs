using System.Text.Json.Nodes;
using quadaTro.Core.Career;

namespace quadaTro.Functions.Career;

/// <summary>
/// The career's world, read from the embedded career.json: airports, airlines and each airline's
/// timetable (every route flown both ways, on the smallest fleet type with the range).
/// </summary>
public sealed class CareerData
{
    /// <summary>Range in NM each rating's timetable type is given routes up to.</summary>
    private static readonly Dictionary<string, int> Range = new()
    {
        ["ATR72"] = 800, ["E175"] = 2000, ["A320"] = 3200, ["B737"] = 3200,
        ["A330"] = 9000, ["A350"] = 9000, ["B787"] = 9000, ["B777"] = 9000,
    };

    private readonly Dictionary<string, CareerAirport> airports = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, List<CareerFlight>> flights = new(StringComparer.OrdinalIgnoreCase);

    public CareerData()
    {
        using var stream = typeof(CareerData).Assembly.GetManifestResourceStream("career.json")!;
        var root = JsonNode.Parse(stream)!.AsObject();
        foreach (var a in root["airports"]!.AsObject())
        {
            var v = a.Value!.AsArray();
            airports[a.Key] = new CareerAirport(a.Key, (double)v[0]!, (double)v[1]!, (string)v[2]!, (string)v[3]!);
        }
        foreach (var node in root["airlines"]!.AsArray())
        {
            var fleet = node!["fleet"]!.AsArray().Select(x => (string)x!).ToList();
            var code = (string)node["code"]!;
            var offer = new AirlineOffer
            {
                Id = code, Code = code, Name = (string)node["name"]!, Country = (string)node["country"]!,
                Region = (string)node["region"]!, Type = (string)node["type"]!, Tier = (int)node["tier"]!,
                PayHr = (double)node["payHr"]!, HireChance = (double)node["hireChance"]!,
                ContractLegs = CareerRules.ContractLegsForTier((int)node["tier"]!),
                Hubs = node["hubs"]!.AsArray().Select(x => (string)x!).ToList(),
                FleetTypeRatings = fleet, SupportedTrainingRatings = [.. fleet],
                Fleet = string.Join(" ", fleet.Select(CareerRules.SimbriefType)),
            };
            Airlines.Add(offer);
            var list = flights[code] = [];
            var number = 100;
            foreach (var route in node["routes"]!.AsArray().Select(x => ((string)x!).Split(' ')))
            {
                var nm = Distance(route[0], route[1]);
                var fits = fleet.Where(r => Range[r] >= nm).OrderBy(r => Range[r]).ToList();
                if (fits.Count == 0) continue;
                // Wide-body routes alternate between the fleet's wide-body types.
                var rating = fits.Count > 1 && Range[fits[0]] == Range[fits[^1]] ? fits[number / 2 % fits.Count] : fits[0];
                var type = CareerRules.SimbriefType(rating);
                list.Add(new CareerFlight { FlightNumber = code + number, Departure = route[0], Arrival = route[1], AircraftType = type, DistanceNm = nm });
                list.Add(new CareerFlight { FlightNumber = code + (number + 1), Departure = route[1], Arrival = route[0], AircraftType = type, DistanceNm = nm });
                number += 2;
            }
        }
    }

    /// <summary>Every airline as the data describes it (not yet fitted to a pilot).</summary>
    public List<AirlineOffer> Airlines { get; } = [];

    public AirlineOffer? Airline(string? id) => Airlines.FirstOrDefault(a => string.Equals(a.Id, id, StringComparison.OrdinalIgnoreCase));

    /// <summary>An airline's timetable; empty for an unknown code.</summary>
    public IReadOnlyList<CareerFlight> FlightsOf(string code) => flights.TryGetValue(code ?? "", out var list) ? list : [];

    public IEnumerable<CareerFlight> AllFlights => flights.Values.SelectMany(f => f);

    public CareerAirport? Airport(string? icao) => icao != null && airports.TryGetValue(icao.Trim(), out var a) ? a : null;

    /// <summary>Great-circle distance in NM; 0 when an airport is unknown.</summary>
    public int Distance(string from, string to)
    {
        if (Airport(from) is not { } a || Airport(to) is not { } b) return 0;
        return (int)Math.Round(Landing.Geo.Meters(a.Latitude, a.Longitude, b.Latitude, b.Longitude) / 1852);
    }
}
