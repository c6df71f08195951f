namespace quadaTro.Core.Traffic;

/// <summary>Another pilot flying with the program, as the live traffic service reports them.</summary>
public sealed class LivePlayer
{
    public string ClientId { get; set; } = "";
    public string Nickname { get; set; } = "";
    public string Callsign { get; set; } = "";
    /// <summary>"free", "permanent" or "subscription".</summary>
    public string Tier { get; set; } = "";
    public string IcaoType { get; set; } = "";
    public string Title { get; set; } = "";
    public string Departure { get; set; } = "";
    public string Arrival { get; set; } = "";
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public double Heading { get; set; }
    public double Altitude { get; set; }
    public double GroundSpeed { get; set; }
    public bool OnGround { get; set; }
}
