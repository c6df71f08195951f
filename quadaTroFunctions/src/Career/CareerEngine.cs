using System.Globalization;
using quadaTro.Core.Career;

namespace quadaTro.Functions.Career;

/// <summary>
/// The career rules: the static queries the pages ask of a save, and the actions that change it.
/// An action checks first and changes the save only when it succeeds. Time and chance come from
/// <see cref="Clock"/> and <see cref="Random"/>.
/// </summary>
public sealed partial class CareerEngine
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    private readonly CareerData data;

    public CareerEngine(CareerData data)
    {
        this.data = data;
    }

    internal Func<DateTimeOffset> Clock { get; set; } = () => DateTimeOffset.UtcNow;

    internal Random Random { get; set; } = new();

    private long Now => Clock().ToUnixTimeMilliseconds();

    // ── Queries ──

    /// <summary>The next leg of the accepted schedule (accepted or in progress), or null.</summary>
    public static CareerLeg? ActiveLeg(CareerState s) => s.JobScheduleLegs.FirstOrDefault(l => l.IsPending);

    /// <summary>Share of timed legs flown on time; null before any leg was timed.</summary>
    public static double? OnTimeRate(CareerState s) => s.TimedLegs > 0 ? (double)s.OnTimeLegs / s.TimedLegs : null;

    public static double? AverageSatisfaction(CareerState s) => s.Satisfactions.Count > 0 ? s.Satisfactions.Average() : null;

    /// <summary>The accepted mission, else the one on offer, else null.</summary>
    public static CareerMission? OpenMission(CareerState s)
        => s.Missions.FirstOrDefault(m => m.Status == "accepted") ?? s.Missions.FirstOrDefault(m => m.Status == "offered");

    /// <summary>Why the next leg cannot be flown now (a career.err.* suffix); empty when ready.</summary>
    public static string ReadinessProblem(CareerState s)
    {
        if (s.ActiveCompanyId.Length == 0) return "unemployed";
        if (s.Warnings >= 3) return "suspended";
        if (s.Fatigue >= 100) return "fatigued";
        if (s.LicenseExamSession.Active) return "examInProgress";
        var leg = ActiveLeg(s);
        if (leg != null && leg.Status != "inProgress" && !string.Equals(leg.Dep, s.CurrentLocation, StringComparison.OrdinalIgnoreCase)) return "wrongLocation";
        return "";
    }

    public static int ContractLegs(CareerState s)
        => s.ActiveCompanyOffer?.ContractLegs > 0 ? s.ActiveCompanyOffer.ContractLegs : CareerRules.ContractLegsForTier(s.ActiveCompanyOffer?.Tier ?? 1);

    public static double ContractCompletion(CareerState s) => Math.Min(1, (double)s.CompletedLegs / Math.Max(1, ContractLegs(s)));

    /// <summary>What leaving the airline now costs: two hours' pay per contract leg, less the share flown.</summary>
    public static double ContractBreakFine(CareerState s)
        => s.ActiveCompanyOffer == null ? 0
            : Math.Round(s.ActiveCompanyOffer.PayHr * 2 * ContractLegs(s) * CareerRules.BreakFineFactor(ContractCompletion(s)));

    public static bool Owned(CareerState s, string? rating)
        => rating != null && s.LicenseState.TryGetValue(rating, out var v) && v == "owned";

    public static IReadOnlyList<string> OwnedRatings(CareerState s)
        => CareerRules.Ratings.Select(r => r.Code).Where(c => Owned(s, c)).ToList();

    /// <summary>The exam flight chosen for a rating, or null.</summary>
    public static System.Text.Json.Nodes.JsonObject? ExamQuestion(CareerState s, string code)
        => s.ExamQuestions.TryGetValue(code, out var q) ? q : null;

    /// <summary>Still with the airline the career started at, which sponsors the exam fee.</summary>
    public static bool IsFirstCompany(CareerState s) => s.ActiveCompanyId.Length > 0 && s.ActiveCompanyId == s.StarterCompanyId;

    public static int ActiveApplications(CareerState s) => s.MarketApplications.Count(a => a.Status is "pending" or "accepted");

    /// <summary>The pilot holds none of the ratings the airline flies.</summary>
    public static bool MissingLicense(CareerState s, AirlineOffer o)
        => !o.FleetTypeRatings.Concat(o.SupportedTrainingRatings).Any(r => Owned(s, r));

    public static int UnreadMail(CareerState? s) => s?.Mail.Count(m => !m.Read) ?? 0;

    public static int ClaimableChallenges(CareerState? s) => s?.WeeklyChallenges.Count(c => c.Completed && !c.Claimed) ?? 0;

    /// <summary>The airlines fitted to the pilot: open tiers and the chance of being hired.</summary>
    public IReadOnlyList<AirlineOffer> Offers(CareerState? s) => data.Airlines.Select(a =>
    {
        var tier = s?.CareerTier ?? 1;
        var o = Copy(a);
        o.Eligible = a.Tier <= tier + 1;
        var chance = a.HireChance - 15 * Math.Max(0, a.Tier - tier - 1) + (s == null || s.TotalLegs == 0 ? 0 : (s.AverageScore - 75) / 2);
        o.HireChance = Math.Round(Math.Max(0, Math.Min(95, chance)));
        return o;
    }).ToList();

    public double ExamFee(CareerState? s, string code) => CareerRules.Rating(code)?.ExamFee ?? 0;

    /// <summary>
    /// Flights an exam may be flown on: the airline's own flights of the rating first, then other
    /// airlines'; when no timetable flies the rating, the airline's flights of any type.
    /// </summary>
    public IReadOnlyList<ExamFlightOption> ExamFlights(CareerState s, string code)
    {
        ExamFlightOption Option(CareerFlight f, bool universal) => new()
        {
            FlightNumber = f.FlightNumber, Airline = new string(f.FlightNumber.TakeWhile(char.IsLetter).ToArray()),
            Dep = f.Departure, Arr = f.Arrival, DistanceNm = (int)Math.Round(f.DistanceNm), Universal = universal,
        };
        var own = s.ActiveCompanyOffer?.Code ?? "";
        var typed = data.AllFlights.Where(f => CareerRules.RatingFromAircraftText(f.AircraftType) == code)
            .OrderBy(f => f.FlightNumber.StartsWith(own, StringComparison.Ordinal) && own.Length > 0 ? 0 : 1)
            .ThenBy(f => f.DistanceNm).Take(30).Select(f => Option(f, false)).ToList();
        if (typed.Count > 0) return typed;
        return (own.Length > 0 ? data.FlightsOf(own) : data.AllFlights).OrderBy(f => f.DistanceNm).Take(10).Select(f => Option(f, true)).ToList();
    }

    // ── Helpers ──

    private static AirlineOffer Copy(AirlineOffer a) => new()
    {
        Id = a.Id, Code = a.Code, Name = a.Name, Country = a.Country, Region = a.Region, Type = a.Type, Tier = a.Tier,
        PayHr = a.PayHr, HireChance = a.HireChance, ContractLegs = a.ContractLegs, Hubs = [.. a.Hubs],
        FleetTypeRatings = [.. a.FleetTypeRatings], SupportedTrainingRatings = [.. a.SupportedTrainingRatings], Fleet = a.Fleet, Eligible = a.Eligible,
    };

    private string NewId() => Now.ToString("x", Inv) + Random.Next(0x1000, 0xFFFF).ToString("x", Inv);

    /// <summary>Puts a mail at the top of the inbox; args starting with "@" are string keys.</summary>
    private void Mail(CareerState s, string key, string sender, string action = "", string? command = null, string arg = "", params (string Name, object Value)[] args)
        => s.Mail.Insert(0, new CareerMail
        {
            Id = NewId(), Key = key, Sender = sender, Airline = s.ActiveCompanyOffer?.Name ?? "", Action = action,
            Command = command, CommandArg = arg, AtUnixMs = Now,
            Args = args.ToDictionary(a => a.Name, a => Convert.ToString(a.Value, Inv) ?? ""),
        });

    private static string Money(double v) => (v < 0 ? "-$" : "$") + Math.Abs(Math.Round(v)).ToString("#,0", Inv);

    private static void Reward(CareerState s, string type, double value)
    {
        switch (type)
        {
            case "skip": s.PurchasedSkips += (int)value; break;
            case "energy": s.PurchasedEnergyDrinks += (int)value; break;
            default: s.Balance += value; break;
        }
    }

    /// <summary>Hourly pay at an airline for a career level: 10 % more per level above the first.</summary>
    private static double PayFor(AirlineOffer o, int level) => Math.Round(o.PayHr * (1 + 0.1 * (level - 1)));

    private static int TierFor(int level) => Math.Min(5, 1 + (level - 1) * 2 / 3);

    /// <summary>Joins an airline: its terms, a base, a new contract and no schedule.</summary>
    private void Join(CareerState s, AirlineOffer o, string hub)
    {
        s.ActiveCompanyId = o.Id;
        s.ActiveCompanyOffer = Copy(o);
        s.HomeBase = hub;
        s.CompletedLegs = 0;
        if (!s.CompanyProgress.TryGetValue(o.Id, out var p)) s.CompanyProgress[o.Id] = p = new CompanyProgress();
        s.CompanyAirborneHours = p.Hours;
        s.CurrentPayHr = PayFor(o, s.CareerLevel);
        s.ScheduleLegs.Clear();
        s.JobScheduleLegs.Clear();
    }

    private void Leave(CareerState s)
    {
        foreach (var a in s.MarketApplications.Where(a => a.Status == "signed" && a.AirlineId == s.ActiveCompanyId)) a.Status = "left";
        s.ActiveCompanyId = "";
        s.ActiveCompanyOffer = null;
        s.CurrentPayHr = null;
        s.ScheduleLegs.Clear();
        s.JobScheduleLegs.RemoveAll(l => l.IsPending);
    }

    // ── Setup ──

    /// <summary>A new career: the pilot, the first airline at a base, and its sponsored training as debt.</summary>
    public (CareerState? State, CareerResult Result) Create(string name, string code, string iso, AirlineOffer? offer, string? hub, string? rating)
    {
        if (string.IsNullOrWhiteSpace(name)) return (null, CareerResult.Fail("nameRequired"));
        if (string.IsNullOrWhiteSpace(code)) return (null, CareerResult.Fail("codeRequired"));
        var airline = data.Airline(offer?.Id);
        if (airline == null) return (null, CareerResult.Fail("noCompany"));
        var r = CareerRules.Rating(rating);
        if (r == null || !airline.SupportedTrainingRatings.Contains(r.Code) || !CareerRules.IsRatingAvailable(r.Code))
            return (null, CareerResult.Fail("noRating"));
        var s = new CareerState
        {
            CreatedAtUnixMs = Now, PilotName = name.Trim(), PilotCode = code.Trim().ToUpperInvariant(), PilotNationality = iso,
            StarterCompanyId = airline.Id, Balance = 1000, TrainingDebt = r.TrainingCost,
        };
        s.LicenseState[r.Code] = "training";
        Join(s, airline, hub != null && airline.Hubs.Contains(hub) ? hub : airline.Hubs[0]);
        s.CurrentLocation = s.HomeBase;
        Mail(s, "welcome", "hr", "job", null, "", ("pilot", s.PilotName), ("base", s.HomeBase), ("rating", r.Code));
        Tick(s);
        return (s, CareerResult.Ok("profileCreated"));
    }

    // ── Time ──

    /// <summary>
    /// What time brings: a new month of leave, a new week of challenges, answers to applications,
    /// missions running out, and achievements reached.
    /// </summary>
    public void Tick(CareerState s)
    {
        var now = Clock();
        var month = now.UtcDateTime.ToString("yyyy-MM", Inv);
        if (s.SkipMonth != month)
        {
            s.SkipMonth = month;
            s.MonthlySkipUsed = 0;
        }
        var today = now.UtcDateTime.Date;
        var week = today.AddDays(-(((int)today.DayOfWeek + 6) % 7)).ToString("yyyy-MM-dd", Inv);
        if (s.ChallengeWeek != week)
        {
            s.ChallengeWeek = week;
            s.WeeklyChallenges = Challenges.OrderBy(_ => Random.Next()).Take(3)
                .Select(c => new WeeklyChallenge { Template = c.Template, Target = c.Target, RewardType = c.RewardType, RewardValue = c.RewardValue }).ToList();
        }
        foreach (var a in s.MarketApplications.Where(a => a.Status == "pending" && a.DecideAtUnixMs <= Now))
        {
            var hired = Random.NextDouble() * 100 < a.HireChance;
            a.Status = hired ? "accepted" : "rejected";
            Mail(s, hired ? "applicationAccepted" : "applicationRejected", "hr", "market", hired ? "sign" : null, a.Id, ("airline", a.AirlineName));
        }
        foreach (var m in s.Missions.Where(m => m.DeadlineUnixMs < Now && m.Status is "offered" or "accepted"))
            m.Status = m.Status == "offered" ? "expired" : "failed";
        UpdateAchievements(s);
    }
}
