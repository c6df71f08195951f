using quadaTro.Core.Atc;
using quadaTro.Core.Plan;

namespace quadaTro.Core.Nav;

/// <summary>An airport of the navigation data, with its runways, procedures, parking and paths.</summary>
public sealed class NavAirport
{
    public string Icao { get; set; } = "";
    public string Iata { get; set; } = "";
    public string Name { get; set; } = "";
    public string City { get; set; } = "";
    /// <summary>ISO country code.</summary>
    public string Country { get; set; } = "";
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public int? ElevationFeet { get; set; }
    /// <summary>Degrees, east positive.</summary>
    public double? MagneticVariation { get; set; }
    public int? TransitionAltitude { get; set; }
    public int? TransitionLevel { get; set; }
    public List<NavRunway> Runways { get; set; } = [];
    public List<NavProcedure> Procedures { get; set; } = [];
    public List<NavFrequency> Frequencies { get; set; } = [];
    /// <summary>The parking positions ATC assigns.</summary>
    public List<AtcParking> Parking { get; set; } = [];
    /// <summary>The runway, taxiway and road segments between them.</summary>
    public List<AtcTaxiPath> Paths { get; set; } = [];
}

/// <summary>A radio frequency of the airport.</summary>
public sealed class NavFrequency
{
    /// <summary>DEL, GND, TWR, DEP, APP, CTR or ATIS.</summary>
    public string Kind { get; set; } = "";
    /// <summary>The station's radio name, "Tokyo Ground".</summary>
    public string Name { get; set; } = "";
    /// <summary>MHz as "121.700".</summary>
    public string Frequency { get; set; } = "";
    public List<string> Runways { get; set; } = [];
    public string CpdlcLogonCode { get; set; } = "";
}

/// <summary>One runway end.</summary>
public sealed class NavRunway
{
    /// <summary>"34R".</summary>
    public string Id { get; set; } = "";
    public double? MagneticHeading { get; set; }
    public int? LengthFeet { get; set; }
    public int? WidthFeet { get; set; }
    public int? ElevationFeet { get; set; }
    public double? IlsFrequencyMhz { get; set; }
    public string IlsIdent { get; set; } = "";
    /// <summary>The threshold.</summary>
    public double Latitude { get; set; }
    public double Longitude { get; set; }
}

/// <summary>A SID, STAR or approach: its fixes in flying order and its named transitions.</summary>
public sealed class NavProcedure
{
    /// <summary>"SID", "STAR" or "APPROACH".</summary>
    public string Kind { get; set; } = "";
    public string Ident { get; set; } = "";
    /// <summary>What the list shows, e.g. "ILS 34R"; the ident when empty.</summary>
    public string Label { get; set; } = "";
    /// <summary>The runways it serves; empty for all.</summary>
    public List<string> Runways { get; set; } = [];
    public List<RoutePoint> Fixes { get; set; } = [];
    public Dictionary<string, List<RoutePoint>> Transitions { get; set; } = new(StringComparer.OrdinalIgnoreCase);
}
