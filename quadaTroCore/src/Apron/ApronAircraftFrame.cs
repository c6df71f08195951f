namespace quadaTro.Core.Apron;

/// <summary>The body frame of a type in metres: fuselage half width, nose and tail along the body, and the shift of the reference point.</summary>
public sealed class ApronAircraftFrame
{
    public double Half { get; set; }
    public double Nose { get; set; }
    public double Tail { get; set; }
    public double Shift { get; set; }
}
