namespace quadaTro.Functions.Raas.Config;

/// <summary>General RAAS values of one config layer; null leaves the value to the layer below.</summary>
public sealed class RaasGeneralConfig
{
    public bool? Enabled { get; set; }
    public bool? UnitMetric { get; set; }
    /// <summary>Seconds after power-up before RAAS speaks.</summary>
    public int? PowerOnDelay { get; set; }
    public int? PositionShiftMeters { get; set; }
    /// <summary>The displays follow the aircraft's terrain display switch.</summary>
    public bool? LinkTerrainSwitch { get; set; }
}
