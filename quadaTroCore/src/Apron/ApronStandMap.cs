namespace quadaTro.Core.Apron;

/// <summary>An airport's stands and paths as the apron loaded them, kept for the airport profile window.</summary>
public sealed class ApronStandMap
{
    public string Icao { get; set; } = "";
    /// <summary>The reference point the metres count from.</summary>
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public DateTime? LastVisit { get; set; }
    public List<ApronMapStand> Stands { get; set; } = [];
    public List<ApronMapLine> Lines { get; set; } = [];
}
