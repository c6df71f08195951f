namespace quadaTro.Core.Career;

/// <summary>An airline as the market and the setup offer it: its terms, bases and fleet.</summary>
public sealed class AirlineOffer
{
    public string Id { get; set; } = "";
    /// <summary>ICAO airline code.</summary>
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
    public string Country { get; set; } = "";
    public string Region { get; set; } = "";
    /// <summary>"regional", "low-cost" or "mainline".</summary>
    public string Type { get; set; } = "";
    /// <summary>1 (small) to 5 (flag carrier).</summary>
    public int Tier { get; set; }
    public double PayHr { get; set; }
    /// <summary>Chance in percent that an application is accepted.</summary>
    public double HireChance { get; set; }
    public int ContractLegs { get; set; }
    public List<string> Hubs { get; set; } = [];
    public List<string> FleetTypeRatings { get; set; } = [];
    public List<string> SupportedTrainingRatings { get; set; } = [];
    /// <summary>The fleet's ICAO types, for searching.</summary>
    public string Fleet { get; set; } = "";
    /// <summary>Open to this pilot: the tier is within reach.</summary>
    public bool Eligible { get; set; }
}
