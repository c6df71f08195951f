namespace quadaTro.Core.Apron;

/// <summary>A service point as the apron places it, in the body frame (F forward, R right, metres).</summary>
public sealed class ApronServicePointInfo
{
    public string ServiceId { get; set; } = "";
    public double F { get; set; }
    public double R { get; set; }
    /// <summary>Vehicle heading in degrees clockwise from the nose; null when it has none.</summary>
    public double? Heading { get; set; }
    public bool Blocked { get; set; }
    public bool Conditional { get; set; }
    public string? ConditionalReason { get; set; }
}
