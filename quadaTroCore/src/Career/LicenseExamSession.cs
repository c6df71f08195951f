namespace quadaTro.Core.Career;

/// <summary>The type-rating exam flight being flown.</summary>
public sealed class LicenseExamSession
{
    public bool Active { get; set; }
    /// <summary>
    /// Text fields start empty, not null.
    /// </summary>
    public string TypeRatingCode { get; set; } = "";
    public string FlightNumber { get; set; } = "";
    public string Dep { get; set; } = "";
    public string Arr { get; set; } = "";
}
