namespace quadaTro.Core.Apron;

/// <summary>A segment of a stand map: Kind 1 runway, 2 taxiway, 3 apron road; width in metres (0: the kind's default).</summary>
public sealed class ApronMapLine
{
    public int Kind { get; set; }
    public double X1 { get; set; }
    public double Z1 { get; set; }
    public double X2 { get; set; }
    public double Z2 { get; set; }
    public float Width { get; set; }
}
