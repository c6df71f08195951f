using System.Globalization;
using System.Text.Json;
using quadaTro.Core.Plan;

namespace quadaTro.Functions.Plan;

/// <summary>Reads SimBrief's OFP document (its JSON form) into a <see cref="FlightPlan"/>.</summary>
internal static class SimBriefOfp
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static FlightPlan Read(JsonElement ofp, string json)
    {
        // A missing section or field, or one that is neither string nor number, reads as "".
        // Strings are trimmed and numbers kept as written.
        string S(string section, string name)
        {
            if (ofp.ValueKind != JsonValueKind.Object || !ofp.TryGetProperty(section, out var s) || s.ValueKind != JsonValueKind.Object
                || !s.TryGetProperty(name, out var v)) return "";
            return v.ValueKind switch
            {
                JsonValueKind.String => v.GetString()!.Trim(),
                JsonValueKind.Number => v.GetRawText(),
                _ => "",
            };
        }
        // Missing or unreadable numbers read as 0.
        double D(string section, string name) => double.TryParse(S(section, name), NumberStyles.Float, Inv, out var d) ? d : 0;
        // Appends the OFP's weight unit in capitals: "62000" with units "kgs" gives "62000 KGS".
        // Empty when the weight is missing.
        string Weight(string section, string name) => S(section, name) is { Length: > 0 } w ? w + " " + S("params", "units").ToUpperInvariant() : "";
        // Unix seconds as a UTC clock time: 3600 gives "01:00Z". Zero, negative or non-numeric
        // gives "".
        string Clock(string section, string name)
            => long.TryParse(S(section, name), NumberStyles.Integer, Inv, out var unix) && unix > 0
                ? DateTimeOffset.FromUnixTimeSeconds(unix).UtcDateTime.ToString("HH:mm'Z'", Inv) : "";
        // Hours are not wrapped at 24: 9000 gives "02:30" and 90000 gives "25:00".
        string Duration(string section, string name)
            => long.TryParse(S(section, name), NumberStyles.Integer, Inv, out var seconds) && seconds > 0
                ? $"{seconds / 3600:00}:{seconds % 3600 / 60:00}" : "";

        var points = new List<RoutePoint>();
        if (ofp.TryGetProperty("navlog", out var navlog) && navlog.ValueKind == JsonValueKind.Object
            && navlog.TryGetProperty("fix", out var fixes) && fixes.ValueKind == JsonValueKind.Array)
            foreach (var fix in fixes.EnumerateArray())
            {
                // Only string values count, so a fix whose coordinates are missing or cannot be
                // parsed is left out of the route.
                string F(string name) => fix.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString()! : "";
                if (double.TryParse(F("pos_lat"), NumberStyles.Float, Inv, out var lat) && double.TryParse(F("pos_long"), NumberStyles.Float, Inv, out var lon))
                    points.Add(new RoutePoint { Ident = F("ident"), Lat = lat, Lon = lon });
            }

        // The departure date comes from the same scheduled-out time as DepartureTime, in UTC.
        var sched = S("times", "sched_out");
        // NavLog holds the number of fixes read, and ETOPS is set only when is_etops is "1". Wind
        // reads "dir/spd", e.g. "270/35", and is empty without a direction. Transition altitude
        // comes from the origin and transition level from the destination.
        return new FlightPlan
        {
            Source = PlanSource.SimBrief,
            Airline = S("general", "icao_airline").ToUpperInvariant(),
            FlightNumber = S("general", "flight_number"),
            Callsign = S("atc", "callsign"),
            AircraftType = S("aircraft", "icaocode"),
            Registration = S("aircraft", "reg"),
            Origin = S("origin", "icao_code"),
            Arrival = S("destination", "icao_code"),
            Alternate = S("alternate", "icao_code"),
            OriginRunway = S("origin", "plan_rwy"),
            ArrivalRunway = S("destination", "plan_rwy"),
            DepartureDate = long.TryParse(sched, NumberStyles.Integer, Inv, out var unix) && unix > 0
                ? DateTimeOffset.FromUnixTimeSeconds(unix).UtcDateTime.ToString("yyyy-MM-dd", Inv) : "",
            DepartureTime = Clock("times", "sched_out"),
            ArrivalTime = Clock("times", "sched_in"),
            FlightDuration = Duration("times", "est_time_enroute"),
            BlockTime = Duration("times", "sched_block"),
            InitialAltitude = S("general", "initial_altitude"),
            CostIndex = S("general", "costindex"),
            RouteDistance = S("general", "route_distance") is { Length: > 0 } nm ? nm + " NM" : "",
            AverageWind = S("general", "avg_wind_dir") is { Length: > 0 } dir ? dir + "/" + S("general", "avg_wind_spd") : "",
            WindComponent = S("general", "avg_wind_comp"),
            IsaDeviation = S("general", "avg_temp_dev"),
            ReleaseVersion = S("general", "release"),
            AiracCycle = S("params", "airac"),
            FlightPlanFormat = S("params", "ofp_layout"),
            WeightUnit = S("params", "units").ToUpperInvariant(),
            NavLog = points.Count > 0 ? points.Count.ToString(Inv) : "",
            EtopsRoute = S("general", "is_etops") == "1" ? "ETOPS" : "",
            RouteFuel = Weight("fuel", "enroute_burn"),
            BlockFuel = Weight("fuel", "plan_ramp"),
            Passengers = S("weights", "pax_count"),
            BaggageWeight = Weight("weights", "bag_weight"),
            Payload = Weight("weights", "payload"),
            EmptyWeight = Weight("weights", "oew"),
            Zfw = Weight("weights", "est_zfw"),
            Tow = Weight("weights", "est_tow"),
            Lw = Weight("weights", "est_ldw"),
            MaxZfw = Weight("weights", "max_zfw"),
            MaxTow = Weight("weights", "max_tow"),
            MaxLw = Weight("weights", "max_ldw"),
            Ta = D("origin", "trans_alt"),
            Tl = D("destination", "trans_level"),
            Route = S("general", "route"),
            RoutePoints = points,
            Procedures = new FlightProcedures
            {
                DepartureRunway = S("origin", "plan_rwy"),
                Sid = S("general", "sid_ident"),
                SidTransition = S("general", "sid_trans"),
                ArrivalRunway = S("destination", "plan_rwy"),
                Star = S("general", "star_ident"),
                StarTransition = S("general", "star_trans"),
            },
            Ofp = S("text", "plan_html"),
            OfpJson = json,
        };
    }
}
