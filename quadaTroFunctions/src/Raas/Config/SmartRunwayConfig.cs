namespace quadaTro.Functions.Raas.Config;

/// <summary>Runway-awareness callouts of one config layer; null inherits.</summary>
public sealed class SmartRunwayConfig
{
    /// <summary>
    /// Each value left null here is taken from the layer beneath. A set false or 0 overrides it, so
    /// false and null do not mean the same.
    /// </summary>
    public bool? ApproachingRunwayAir { get; set; }
    public bool? ApproachingRunwayGround { get; set; }
    public bool? OnRunwayGround { get; set; }
    public bool? TodaCallEnabled { get; set; }
    public int? TodaCallMaxLength { get; set; }
    public bool? TaxiwayTakeoff { get; set; }
    public bool? CautionTaxiwayTakeoff { get; set; }
    public bool? TakeoffShortRunwayEnabled { get; set; }
    public int? TakeoffShortRunwayLength { get; set; }
    public bool? TaxiwayLanding { get; set; }
    public bool? ApproachShortRunwayCautionEnabled { get; set; }
    public int? ApproachShortRunwayCautionM { get; set; }
    public bool? LandingDistanceAvailableEnabled { get; set; }
    public int? LandingDistanceAvailableMaxM { get; set; }
    public int? ExtendedHoldingOnRunwayInitial { get; set; }
    public int? ExtendedHoldingOnRunwayRepeat { get; set; }
    public bool? RtoDistanceRemaining { get; set; }
    public bool? LdgDistanceRemaining { get; set; }
    /// <summary>
    /// There is one switch per distance-remaining callout, so each can be turned off on its own.
    /// </summary>
    public bool? DistanceRemaining_5000 { get; set; }
    public bool? DistanceRemaining_4000 { get; set; }
    public bool? DistanceRemaining_3000 { get; set; }
    public bool? DistanceRemaining_2000 { get; set; }
    public bool? DistanceRemaining_1000 { get; set; }
    public bool? DistanceRemaining_500 { get; set; }
    public bool? RunwayEnd { get; set; }
    public bool? AnnounceUnit { get; set; }
}
