using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Core.Apron;
using quadaTro.Core.Atc;
using quadaTro.Core.Nav;
using quadaTro.Core.Settings;

namespace quadaTro.Functions.Atc;

/// <summary>
/// ATC's traffic at the plan's airports, placed through the simulator's AI objects: parked
/// aircraft on the free parking positions of the airports ATC has loaded (as many per airport as
/// the parked density), and aircraft on final to the first runway (the moving density in percent
/// of <see cref="MovingBase"/> per airport). Callers hold ATC's lock.
/// </summary>
internal sealed class AtcTraffic(SimObjects objects, Random random)
{
    /// <summary>Moving aircraft per airport at a density of 100.</summary>
    internal const int MovingBase = 4;
    private const double FinalSpacingMeters = 6000, MetersPerFoot = 0.3048;
    private static readonly string[] Airlines = ["JAL", "ANA", "UAL", "DAL", "BAW", "DLH", "AFR", "QFA", "SIA", "CPA"];
    private string placedFor = "";

    public IEnumerable<AtcTrafficAircraft> Aircraft => objects.Of("traffic").Select(p => InSim((AtcTrafficAircraft)p.Tag!, p.ObjectId));

    public int Moving => Aircraft.Count(a => a.InSim && !a.OnGround);
    public int Parked => Aircraft.Count(a => a.InSim && a.OnGround);

    /// <summary>Places the traffic the settings ask for, or takes it away; placed again only when what it rests on changed. True when it did.</summary>
    public bool Update(bool wanted, UserSettings s, IReadOnlyList<NavAirport> airports, string title, (double Lat, double Lon)? own)
    {
        var parking = airports.Select(a => AtcAirports.Get(a.Icao)?.Parking ?? []).ToList();
        var key = wanted && title.Length > 0
            ? string.Join("|", s.NatcTrafficParkedDensity, s.NatcTrafficActiveDensity, title, string.Join(",", airports.Select((a, i) => a.Icao + parking[i].Count)))
            : "";
        if (key == placedFor) return false;
        placedFor = key;
        objects.Remove("traffic");
        if (key.Length == 0) return true;
        for (var i = 0; i < airports.Count; i++)
        {
            var airport = airports[i];
            var ground = AtcFunctions.Find(airport, "GND", "TWR")?.Freq;
            var free = parking[i].Where(p => own is not { } o || ApronGeo.Meters(o.Lat, o.Lon, p.Latitude, p.Longitude) > Math.Max(p.RadiusMeters, 20))
                .OrderBy(_ => random.Next()).Take(s.NatcTrafficParkedDensity);
            foreach (var p in free)
                Place(title, airport, ground, p.Latitude, p.Longitude, p.Heading, (airport.ElevationFeet ?? 0) * MetersPerFoot, onGround: true, p.Index);
            if (airport.Runways.FirstOrDefault(r => r.MagneticHeading != null) is not { } runway) continue;
            var tower = AtcFunctions.Find(airport, "TWR", "APP")?.Freq;
            var heading = runway.MagneticHeading!.Value + (airport.MagneticVariation ?? 0);
            var back = (heading + 180) * Math.PI / 180;
            var moving = (int)Math.Round(s.NatcTrafficActiveDensity * MovingBase / 100.0);
            for (var k = 1; k <= moving; k++)
            {
                var d = k * FinalSpacingMeters;
                var (lat, lon) = ApronGeo.Move(runway.Latitude, runway.Longitude, d * Math.Sin(back), d * Math.Cos(back));
                // On a three-degree path down to the runway.
                Place(title, airport, tower, lat, lon, heading, (runway.ElevationFeet ?? airport.ElevationFeet ?? 0) * MetersPerFoot + d * Math.Tan(3 * Math.PI / 180),
                    onGround: false, -1, runway.Id);
            }
        }
        return true;
    }

    /// <summary>The simulator took the objects away with the connection: placed again on the next.</summary>
    public void Forget() => placedFor = "";

    /// <summary>A placed aircraft on the frequency, to speak with; null when none is.</summary>
    public AtcTrafficAircraft? OnFrequency(string frequency)
    {
        var on = Aircraft.Where(a => a.InSim && a.Frequency == frequency).ToList();
        return on.Count == 0 ? null : on[random.Next(on.Count)];
    }

    private void Place(string title, NavAirport airport, NavFrequency? frequency, double lat, double lon, double heading, double altitudeMeters,
        bool onGround, int parking, string runway = "")
    {
        var callsign = Airlines[random.Next(Airlines.Length)] + random.Next(100, 1000);
        var aircraft = new AtcTrafficAircraft
        {
            Callsign = callsign, TailNumber = callsign, Latitude = lat, Longitude = lon, Heading = (float)heading, OnGround = onGround,
            ParkingIndex = parking, AltitudeFeet = altitudeMeters / MetersPerFoot, GroundSpeed = onGround ? 0 : 140,
            From = onGround ? airport.Icao : "", To = onGround ? "" : airport.Icao, Status = onGround ? "Parked" : "Final " + runway,
            Frequency = frequency?.Frequency ?? "", FrequencyName = frequency?.Name ?? "",
        };
        objects.Add("traffic", title, callsign, new SIMCONNECT_DATA_INITPOSITION
        {
            Latitude = lat, Longitude = lon, Altitude = altitudeMeters / MetersPerFoot, Heading = heading,
            OnGround = onGround ? 1u : 0u, Airspeed = onGround ? 0u : 140u,
        }, aircraft);
    }

    private static AtcTrafficAircraft InSim(AtcTrafficAircraft a, uint objectId) => new()
    {
        Callsign = a.Callsign, TailNumber = a.TailNumber, Latitude = a.Latitude, Longitude = a.Longitude, Heading = a.Heading, OnGround = a.OnGround,
        ParkingIndex = a.ParkingIndex, AltitudeFeet = a.AltitudeFeet, GroundSpeed = a.GroundSpeed, From = a.From, To = a.To, Status = a.Status,
        Frequency = a.Frequency, FrequencyName = a.FrequencyName, SimObjectId = (int)objectId, InSim = objectId != 0,
    };
}
