namespace quadaTro.Functions.Raas.Config;

/// <summary>Runway overrun protection of one config layer; null inherits.</summary>
public sealed class RopConfig
{
    public bool? Enabled { get; set; }
    /// <summary>0 Airbus wording, 1 Boeing.</summary>
    public int? Variant { get; set; }
    /// <summary>Runway condition code: 0 not set, 6 dry, 5 good.</summary>
    public int? RunwayCondition { get; set; }
    /// <summary>m/s² the aircraft decelerates on a dry runway.</summary>
    public double? DryDecelerationRate { get; set; }
    public bool? AutobrakeOffEnabled { get; set; }
}
