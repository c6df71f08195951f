namespace quadaTro.Core.State;

/// <summary>The aircraft at one touchdown: feet per minute (negative down), G and degrees.</summary>
public sealed class TouchdownSample
{
    public double VerticalSpeedFpm { get; set; }
    public double GForce { get; set; }
    public double Pitch { get; set; }
    public double Bank { get; set; }
    public double Sideslip { get; set; }
}
