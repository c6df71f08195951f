namespace quadaTro.Core.Apron;

/// <summary>A service point's offset in metres: R out from the fuselage, F forward, H up; G a rotation in degrees (null: none).</summary>
public sealed class ApronOffset
{
    public double R { get; set; }
    public double F { get; set; }
    public double H { get; set; }
    public double? G { get; set; }

    public ApronOffset Clone() => (ApronOffset)MemberwiseClone();
}
