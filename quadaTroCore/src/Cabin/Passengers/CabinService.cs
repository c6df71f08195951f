namespace quadaTro.Core.Cabin.Passengers;

/// <summary>One service round of the flight (drinks, meal, sales, water) and how far it has come.</summary>
public sealed class CabinService
{
    /// <summary>drinks, meal, sales or water.</summary>
    public string Name { get; set; } = "";
    /// <summary>When it starts: boarding, afterTakeoff, cruise or beforeDescent.</summary>
    public string When { get; set; } = "cruise";
    /// <summary>Scheduled, Awaiting, InProgress, Suspended, Completed or Cancelled.</summary>
    public string Status { get; set; } = "Scheduled";
    public float Progress { get; set; }
    /// <summary>The row the crew has reached.</summary>
    public string Detail { get; set; } = "";
    /// <summary>The round keeps served / sold figures for the stats line.</summary>
    public bool HasSummary { get; set; }
    /// <summary>"sales" for a sales round, "meal" for a meal round.</summary>
    public string MealPa { get; set; } = "";
    public int Served { get; set; }
    public int Declined { get; set; }
    public int OutOfStock { get; set; }
    public int Sold { get; set; }
    public decimal Revenue { get; set; }
}
