namespace quadaTro.Core.Plan;

/// <summary>One fix of the filed route.</summary>
public sealed class RoutePoint
{
    public string Ident { get; set; } = "";
    public double Lat { get; set; }
    public double Lon { get; set; }
}
