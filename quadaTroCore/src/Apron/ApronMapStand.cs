namespace quadaTro.Core.Apron;

/// <summary>A stand on an airport's stand map, in metres east (X) and north (Z) of the map's reference point.</summary>
public sealed class ApronMapStand
{
    public string Key { get; set; } = "";
    public int Index { get; set; }
    public string TypeName { get; set; } = "";
    public bool Jetway { get; set; }
    /// <summary>The jetway model at the stand, when known.</summary>
    public string? Bridge { get; set; }
    public float X { get; set; }
    public float Z { get; set; }
    public float Radius { get; set; }
    public float Heading { get; set; }
}
