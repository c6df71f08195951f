using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace quadaTro.Core.Career;

/// <summary>The whole career save: pilot, company, money, licences, schedule, mail and history.</summary>
public sealed class CareerState
{
    public int Version { get; set; } = 1;
    public long CreatedAtUnixMs { get; set; }

    // Pilot
    public string PilotName { get; set; } = "";
    public string PilotCode { get; set; } = "";
    public string PilotNationality { get; set; } = "";
    /// <summary>1 to 7, raised by hours when the average score allows.</summary>
    public int CareerLevel { get; set; } = 1;
    /// <summary>The highest airline tier the pilot is considered for.</summary>
    public int CareerTier { get; set; } = 1;
    public double TotalAirborneHours { get; set; }
    public int TotalLegs { get; set; }
    public double AverageScore { get; set; }
    public int OnTimeLegs { get; set; }
    public int TimedLegs { get; set; }
    public int Warnings { get; set; }
    public int LowScoreStreak { get; set; }
    /// <summary>0 to 100; at 100 the pilot may not fly.</summary>
    public int Fatigue { get; set; }
    public List<int> Satisfactions { get; set; } = [];

    // Company
    public string ActiveCompanyId { get; set; } = "";
    public AirlineOffer? ActiveCompanyOffer { get; set; }
    /// <summary>The airline the career started with, which sponsors the first exam.</summary>
    public string StarterCompanyId { get; set; } = "";
    public Dictionary<string, CompanyProgress> CompanyProgress { get; set; } = [];
    public int CompletedLegs { get; set; }
    public double CompanyAirborneHours { get; set; }
    public double? CurrentPayHr { get; set; }
    public string HomeBase { get; set; } = "";
    public string CurrentLocation { get; set; } = "";

    // Money
    public double Balance { get; set; }
    public double TrainingDebt { get; set; }
    public double IncomeMultiplier { get; set; } = 1.0;
    public int PurchasedSkips { get; set; }
    public int PurchasedEnergyDrinks { get; set; }
    public bool FineInsuranceActive { get; set; }
    public int MonthlySkipUsed { get; set; }
    /// <summary>The month (yyyy-MM) <see cref="MonthlySkipUsed"/> counts.</summary>
    public string SkipMonth { get; set; } = "";

    // Licences
    /// <summary>Rating code to "training" or "owned".</summary>
    public Dictionary<string, string> LicenseState { get; set; } = [];
    public Dictionary<string, AircraftExperience> AircraftExperience { get; set; } = [];
    /// <summary>The exam flight chosen per rating (flightNumber, airline, dep, arr, distanceNm).</summary>
    public Dictionary<string, JsonObject> ExamQuestions { get; set; } = [];
    public LicenseExamSession LicenseExamSession { get; set; } = new();

    // Schedule
    public List<CareerLeg> ScheduleLegs { get; set; } = [];
    public List<CareerLeg> JobScheduleLegs { get; set; } = [];
    public CareerFlightSession CareerFlightSession { get; set; } = new();
    /// <summary>What the last schedule generation had to relax.</summary>
    public JsonObject? LastCareerAction { get; set; }
    public List<CareerMission> Missions { get; set; } = [];

    // Market, mail, rewards, history
    public List<MarketApplication> MarketApplications { get; set; } = [];
    public int MarketApplicationLimit { get; set; } = 3;
    public List<CareerMail> Mail { get; set; } = [];
    public List<Achievement> Achievements { get; set; } = [];
    public List<WeeklyChallenge> WeeklyChallenges { get; set; } = [];
    /// <summary>Monday (yyyy-MM-dd) of the challenge week.</summary>
    public string ChallengeWeek { get; set; } = "";
    public List<CareerStatsLeg> History { get; set; } = [];

    /// <summary>Employed, no accepted schedule open and no flight under way.</summary>
    [JsonIgnore]
    public bool CanGenerateSchedule => ActiveCompanyId.Length > 0 && !JobScheduleLegs.Any(l => l.IsPending)
        && !CareerFlightSession.Active && !LicenseExamSession.Active;
}
