namespace quadaTro.Core.State;

/// <summary>The pay sheet of one career flight, as the settlement dialog shows it.</summary>
public sealed class CareerSettlement
{
    /// <summary>One fine for a mistake the flight score recorded.</summary>
    public sealed class Item
    {
        public string Key { get; set; } = "";
        public string Category { get; set; } = "";
        public double Amount { get; set; }
    }

    /// <summary>
    /// Strings start empty and lists start empty, so the dialog can read any field without a null
    /// check unless a caller assigns null.
    /// </summary>
    public string FlightNo { get; set; } = "";
    public string Route { get; set; } = "";

    /// <summary>The flight does not count (no or unknown type rating); <see cref="Reason"/> says why.</summary>
    public bool NoCount { get; set; }
    public string Reason { get; set; } = "";
    public string LoadedAircraftType { get; set; } = "";
    public string LoadedAircraftSeries { get; set; } = "";
    public string RequiredAircraftSeries { get; set; } = "";
    public bool AircraftBonusEligible { get; set; }
    public string DivertedTo { get; set; } = "";

    // Time
    public bool UsedRuntimeAirTime { get; set; }
    /// <summary>
    /// Air time is in seconds here; the block and airborne figures below are in hours.
    /// </summary>
    public double AirTimeSeconds { get; set; }
    public double BlockHours { get; set; }
    public double AirborneHours { get; set; }
    public int XpGained { get; set; }

    // Scores
    public int Score { get; set; }
    public int LandingScore { get; set; }
    /// <summary>-1 when the flight had no passenger score.</summary>
    public int CabinScore { get; set; } = -1;
    public string CabinGrade { get; set; } = "";
    public int CabinPoints { get; set; }

    // Pay
    public double PayRate { get; set; }
    public double BasePay { get; set; }
    public double ScoreBonus { get; set; }
    public double LandingBonus { get; set; }
    public double AircraftBonus { get; set; }
    public bool PenaltyEligible { get; set; }
    public double PenaltyRate { get; set; }
    public double PenaltyFine { get; set; }
    public double Bonus { get; set; }
    public double Fine { get; set; }
    public double Net { get; set; }

    // Extras
    public int? DelayMinutes { get; set; }
    public double OnTimeBonus { get; set; }
    public int Satisfaction { get; set; }
    public double SatisfactionBonus { get; set; }
    /// <summary>
    /// Several weather reasons can apply to one flight, hence a list next to the single rate and
    /// bonus.
    /// </summary>
    public List<string> WeatherReasons { get; set; } = [];
    public double WeatherRate { get; set; }
    public double WeatherBonus { get; set; }
    public double FuelPlanned { get; set; }
    public double FuelBurned { get; set; }
    public string FuelUnit { get; set; } = "";
    public double FuelRatio { get; set; }
    public double FuelBonus { get; set; }
    public double SalesRevenue { get; set; }
    public double SalesCommission { get; set; }
    public string MissionKind { get; set; } = "";
    public bool MissionSucceeded { get; set; }
    public double MissionBonus { get; set; }

    // Fines
    public List<Item> Fines { get; set; } = [];
    /// <summary>
    /// Total of the fines above for mistakes the flight score recorded.
    /// </summary>
    public double MistakeFines { get; set; }
    public bool FineWaived { get; set; }
    /// <summary>
    /// The amount that would have been fined when FineWaived is set.
    /// </summary>
    public double FineWaivedAmount { get; set; }

    // Consequences
    public double DebtPaid { get; set; }
    public double TrainingDebt { get; set; }
    public bool ContractCompleted { get; set; }
    public double ContractBonus { get; set; }
    public bool PromotionHeld { get; set; }
    public bool Suspension { get; set; }
    public bool Fired { get; set; }
}
