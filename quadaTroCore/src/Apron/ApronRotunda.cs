namespace quadaTro.Core.Apron;

/// <summary>A jetway rotunda's correction: F forward, L left, H up in metres, G turn in degrees.</summary>
public sealed class ApronRotunda
{
    public double F { get; set; }
    public double L { get; set; }
    public double H { get; set; }
    public double G { get; set; }
}
