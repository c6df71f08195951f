namespace quadaTro.Core.Career;

/// <summary>Hours flown on one type rating.</summary>
public sealed class AircraftExperience
{
    public double Hours { get; set; }
}
