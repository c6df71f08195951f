namespace quadaTro.Core.Cabin.Passengers;

/// <summary>How the cabin went, drawn up when the flight ends.</summary>
public sealed class CabinFlightReport
{
    public int Passengers { get; set; }
    /// <summary>Average satisfaction at the end and at boarding, 0..100.</summary>
    public int Average { get; set; }
    public int StartAverage { get; set; }
    /// <summary>Share of passengers at 70 or more, percent.</summary>
    public int SatisfiedPercent { get; set; }
    /// <summary>The career rating change the cabin earns, −10..+10.</summary>
    public int CareerAdjust { get; set; }
    /// <summary>The airline's cabin reputation after the flight, or −1 outside a career.</summary>
    public int Reputation { get; set; } = -1;
    /// <summary>Average satisfaction every five minutes.</summary>
    public List<int> Curve { get; set; } = [];
    /// <summary>Satisfaction points gained or lost per category (service, comfort, safety …), summed over passengers.</summary>
    public Dictionary<string, double> Categories { get; set; } = [];
    /// <summary>Service checks met and missed, e.g. "safety.demo".</summary>
    public List<string> Checks { get; set; } = [];
    public List<string> Misses { get; set; } = [];
    public int Served { get; set; }
    public int Declined { get; set; }
    public int OutOfStock { get; set; }
    public int CallsAnswered { get; set; }
    public int CallsSlow { get; set; }
    public int Sold { get; set; }
    public decimal Revenue { get; set; }
    public int BoardingMinutes { get; set; }
    public int Injured { get; set; }
    public int TakenCards { get; set; }
    public int TakenMagazines { get; set; }
    public List<string> Achievements { get; set; } = [];
    public List<CabinReview> Reviews { get; set; } = [];
}

/// <summary>A passenger's review: stars (1..5), a text key, who and where.</summary>
public sealed class CabinReview
{
    public int Stars { get; set; }
    public string TextKey { get; set; } = "";
    public string Name { get; set; } = "";
    public string Seat { get; set; } = "";
}
