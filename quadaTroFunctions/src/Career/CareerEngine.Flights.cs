using System.Text.Json.Nodes;
using quadaTro.Core.Career;
using quadaTro.Core.State;

namespace quadaTro.Functions.Career;

/// <summary>Schedules, legs, settlements and exams.</summary>
public sealed partial class CareerEngine
{
    /// <summary>Legs a generated schedule chains before heading home.</summary>
    private const int ScheduleLength = 4;

    private static CareerLeg NewLeg(string flightNo, string dep, string arr, string type, string status, string? mission, int nm)
        => new()
        {
            FlightNo = flightNo, Dep = dep, Arr = arr, AircraftType = type, Aircraft = CareerRules.RatingFromAircraftText(type) ?? type,
            DistanceNm = nm, BlockMinutes = BlockMinutes(nm), Status = status, MissionId = mission,
        };

    private CareerLeg NewLeg(string flightNo, string dep, string arr, string type, string status, string? mission)
        => NewLeg(flightNo, dep, arr, type, status, mission, data.Distance(dep, arr));

    /// <summary>Block time: 430 kt over the distance plus 30 minutes taxi, to 5 minutes.</summary>
    private static int BlockMinutes(int nm) => (int)Math.Ceiling((nm / 430.0 * 60 + 30) / 5) * 5;

    /// <summary>A company flight without passengers that takes the pilot where the next leg starts.</summary>
    private CareerLeg Positioning(CareerState s, string from, string to)
    {
        var fleet = s.ActiveCompanyOffer?.FleetTypeRatings ?? [];
        var leg = NewLeg((s.ActiveCompanyOffer?.Code ?? "POS") + (9000 + Random.Next(1000)), from, to,
            CareerRules.SimbriefType(fleet.FirstOrDefault() ?? "A320"), "accepted", null);
        leg.Positioning = true;
        return leg;
    }

    /// <summary>
    /// Proposes a schedule from where the pilot is: up to four company flights chained end to
    /// start, plus the way home when one exists. With nothing in the filter's range the distance
    /// limit goes first, then the aircraft limit; a pilot away from every company route starts
    /// with a positioning flight to base.
    /// </summary>
    public CareerResult Generate(CareerState s, ScheduleFilter filter)
    {
        if (!s.CanGenerateSchedule) return CareerResult.Fail("scheduleBlocked");
        var flights = data.FlightsOf(s.ActiveCompanyOffer!.Code);
        bool distanceExpanded = false, aircraftRelaxed = false;
        var legs = Chain(s, flights, filter, true, true);
        if (legs.Count == 0 && (filter.MinDistanceNm > 0 || filter.MaxDistanceNm > 0))
            distanceExpanded = (legs = Chain(s, flights, filter, false, true)).Count > 0;
        if (legs.Count == 0 && filter.Aircraft.Count > 0)
        {
            legs = Chain(s, flights, filter, false, false);
            distanceExpanded = aircraftRelaxed = legs.Count > 0;
        }
        if (legs.Count == 0) return CareerResult.Fail("noFlights");
        s.ScheduleLegs = legs;
        s.LastCareerAction = new JsonObject
        {
            ["action"] = "generate", ["distanceRangeExpanded"] = distanceExpanded, ["aircraftFiltersRelaxed"] = aircraftRelaxed,
        };
        return CareerResult.Ok("scheduleGenerated");
    }

    private List<CareerLeg> Chain(CareerState s, IReadOnlyList<CareerFlight> flights, ScheduleFilter filter, bool distance, bool aircraft)
    {
        bool Fits(CareerFlight f) =>
            (!distance || ((filter.MinDistanceNm <= 0 || f.DistanceNm >= filter.MinDistanceNm) && (filter.MaxDistanceNm <= 0 || f.DistanceNm <= filter.MaxDistanceNm)))
            && (!aircraft || filter.Aircraft.Count == 0 || filter.Aircraft.Contains(CareerRules.RatingFromAircraftText(f.AircraftType) ?? ""));
        var fitting = flights.Where(Fits).ToList();
        if (fitting.Count == 0) return [];
        var legs = new List<CareerLeg>();
        var at = s.CurrentLocation;
        var previous = "";
        if (!fitting.Any(f => f.Departure == at) && at != s.HomeBase && s.HomeBase.Length > 0)
        {
            legs.Add(Positioning(s, at, s.HomeBase));
            at = s.HomeBase;
        }
        while (legs.Count < ScheduleLength)
        {
            var next = fitting.Where(f => f.Departure == at).ToList();
            // Going straight back is left for when there is nowhere else to go.
            var onward = next.Where(f => f.Arrival != previous).ToList();
            if (onward.Count > 0) next = onward;
            if (next.Count == 0) break;
            var f = next[Random.Next(next.Count)];
            legs.Add(NewLeg(f.FlightNumber, f.Departure, f.Arrival, f.AircraftType, "", null, (int)Math.Round(f.DistanceNm)));
            (previous, at) = (at, f.Arrival);
        }
        if (legs.Count > 0 && at != s.HomeBase && fitting.FirstOrDefault(f => f.Departure == at && f.Arrival == s.HomeBase) is { } home)
            legs.Add(NewLeg(home.FlightNumber, home.Departure, home.Arrival, home.AircraftType, "", null, (int)Math.Round(home.DistanceNm)));
        return legs.Any(l => l.Positioning != true) ? legs : [];
    }

    /// <summary>Takes the proposed schedule: each leg gets its off-block time, 45 minutes after the last.</summary>
    public CareerResult Accept(CareerState s)
    {
        if (s.JobScheduleLegs.Any(l => l.IsPending)) return CareerResult.Fail("scheduleBlocked");
        if (s.ScheduleLegs.Count == 0) return CareerResult.Fail("noSchedule");
        var at = Clock().AddHours(1);
        at = at.AddMinutes(-at.Minute % 5).AddSeconds(-at.Second);
        foreach (var leg in s.ScheduleLegs)
        {
            leg.Status = "accepted";
            leg.DepartureUnixMs = at.ToUnixTimeMilliseconds();
            at = at.AddMinutes(leg.BlockMinutes + 45);
        }
        s.JobScheduleLegs = s.ScheduleLegs;
        s.ScheduleLegs = [];
        return CareerResult.Ok("scheduleAccepted");
    }

    /// <summary>Opens the flight of the next leg; the plan has been checked by the caller.</summary>
    public CareerResult StartLeg(CareerState s, bool simple)
    {
        var leg = ActiveLeg(s);
        if (leg == null) return CareerResult.Fail("noActiveLeg");
        var problem = ReadinessProblem(s);
        if (problem.Length > 0) return CareerResult.Fail(problem);
        leg.Status = "inProgress";
        s.CareerFlightSession = new CareerFlightSession { Active = true, FlightNo = leg.FlightNo, Simple = simple, StartedUnixMs = Now };
        return CareerResult.Ok("");
    }

    /// <summary>Closes the open flight without pay; the leg waits to be flown again.</summary>
    public CareerResult CancelSession(CareerState s)
    {
        if (!s.CareerFlightSession.Active) return CareerResult.Fail("noSession");
        if (ActiveLeg(s) is { Status: "inProgress" } leg) leg.Status = "accepted";
        s.CareerFlightSession = new CareerFlightSession();
        return CareerResult.Ok("flightCancelled");
    }

    /// <summary>Skips the next leg on monthly leave (5 a month), else on a bought ticket; the pilot rests and moves on.</summary>
    public CareerResult Skip(CareerState s)
    {
        var leg = ActiveLeg(s);
        if (leg == null) return CareerResult.Fail("noActiveLeg");
        if (s.CareerFlightSession.Active) return CareerResult.Fail("flightInProgress");
        if (s.MonthlySkipUsed < CareerRules.MonthlySkips) s.MonthlySkipUsed++;
        else if (s.PurchasedSkips > 0) s.PurchasedSkips--;
        else return CareerResult.Fail("noSkips");
        leg.Status = "skipped";
        s.CurrentLocation = leg.Arr;
        s.Fatigue = Math.Max(0, s.Fatigue - 20);
        return CareerResult.Ok("legSkipped");
    }

    /// <summary>
    /// Pays the leg just flown. Base pay is the hourly rate times the hours flown; a score under 60
    /// costs a quarter of it instead of earning bonuses; 30 % of the net pays off training debt.
    /// A flight in an aircraft without the pilot's type rating does not count.
    /// </summary>
    public CareerSettlement Settle(CareerState s, CareerFlightReport report)
    {
        var leg = ActiveLeg(s);
        var offer = s.ActiveCompanyOffer;
        var loaded = CareerRules.RatingFromAircraftText(report.AircraftType);
        var started = s.CareerFlightSession.StartedUnixMs;
        s.CareerFlightSession = new CareerFlightSession();
        var t = new CareerSettlement
        {
            FlightNo = leg?.FlightNo ?? "", Route = leg?.Route ?? "", LoadedAircraftType = report.AircraftType, LoadedAircraftSeries = loaded ?? "",
            RequiredAircraftSeries = leg?.Aircraft ?? "",
        };
        if (leg == null || offer == null || loaded == null || !Owned(s, loaded))
        {
            t.NoCount = true;
            t.Reason = leg == null || offer == null ? "noActiveLeg" : loaded == null ? "unknownAircraft" : "missingTypeRating";
            if (leg?.Status == "inProgress") leg.Status = "accepted";
            return t;
        }

        // Time and base pay
        t.UsedRuntimeAirTime = report.AirTimeSeconds > 0;
        t.AirTimeSeconds = report.AirTimeSeconds;
        t.BlockHours = leg.BlockMinutes / 60.0;
        var hours = t.AirborneHours = Math.Round(t.UsedRuntimeAirTime ? report.AirTimeSeconds / 3600 : t.BlockHours, 1);
        t.PayRate = (s.CurrentPayHr ?? offer.PayHr) * s.IncomeMultiplier;
        t.BasePay = Math.Round(t.PayRate * hours);
        double Share(double rate) => Math.Round(t.BasePay * rate);

        // Scores: the passenger score moves the pilot's by up to 5 points.
        t.LandingScore = report.LandingScore;
        t.CabinScore = report.CabinScore;
        t.CabinPoints = report.CabinScore >= 0 ? Math.Max(-5, Math.Min(5, (report.CabinScore - 50) / 10)) : 0;
        t.Score = report.Score;
        var score = Math.Max(0, Math.Min(100, report.Score + t.CabinPoints));
        t.XpGained = (int)Math.Round(hours * 10 + score / 10.0);
        t.PenaltyEligible = score < 60;
        if (t.PenaltyEligible)
        {
            t.PenaltyRate = 0.25;
            t.PenaltyFine = Share(t.PenaltyRate);
        }
        else
        {
            t.ScoreBonus = Share((score - 60) / 100.0);
            t.LandingBonus = Share(Math.Max(0, report.LandingScore - 70) / 100.0);
        }
        t.AircraftBonusEligible = loaded == leg.Aircraft;
        if (t.AircraftBonusEligible && !t.PenaltyEligible) t.AircraftBonus = Share(0.1);

        // Extras: 5 % each for on time, happy passengers, bad weather and fuel within plan.
        if (leg.DepartureUnixMs > 0 && started > 0)
        {
            t.DelayMinutes = (int)Math.Round((started - leg.DepartureUnixMs) / 60000.0);
            s.TimedLegs++;
            if (t.DelayMinutes <= 15)
            {
                s.OnTimeLegs++;
                t.OnTimeBonus = Share(0.05);
            }
        }
        t.Satisfaction = Math.Max(0, report.Satisfaction);
        if (report.Satisfaction >= 0) s.Satisfactions.Add(report.Satisfaction);
        if (report.Satisfaction >= 80) t.SatisfactionBonus = Share(0.05);
        t.WeatherReasons = [.. report.WeatherReasons];
        t.WeatherRate = 0.05 * t.WeatherReasons.Count;
        t.WeatherBonus = Share(t.WeatherRate);
        (t.FuelPlanned, t.FuelBurned, t.FuelUnit) = (report.FuelPlanned, report.FuelBurned, report.FuelUnit);
        if (report.FuelPlanned > 0 && report.FuelBurned > 0)
        {
            t.FuelRatio = report.FuelBurned / report.FuelPlanned;
            if (t.FuelRatio <= 1) t.FuelBonus = Share(0.05);
        }
        t.SalesRevenue = report.SalesRevenue;
        t.SalesCommission = Math.Round(report.SalesRevenue * 0.1);
        if (s.Missions.FirstOrDefault(m => m.Id == leg.MissionId) is { } mission)
        {
            t.MissionKind = mission.Kind;
            t.MissionSucceeded = mission.Status == "accepted" && Now <= mission.DeadlineUnixMs;
            mission.Status = t.MissionSucceeded ? "succeeded" : "failed";
            if (t.MissionSucceeded) t.MissionBonus = mission.Bonus;
        }
        t.Bonus = t.ScoreBonus + t.LandingBonus + t.AircraftBonus + t.OnTimeBonus + t.SatisfactionBonus + t.WeatherBonus
            + t.FuelBonus + t.SalesCommission + t.MissionBonus;

        // Fines: the insurance covers the mistakes of one flight.
        t.Fines = [.. report.Fines];
        t.MistakeFines = t.Fines.Sum(f => f.Amount);
        if (t.MistakeFines > 0 && s.FineInsuranceActive)
        {
            s.FineInsuranceActive = false;
            t.FineWaived = true;
            t.FineWaivedAmount = t.MistakeFines;
        }
        t.Fine = t.PenaltyFine + (t.FineWaived ? 0 : t.MistakeFines);
        t.Net = t.BasePay + t.Bonus - t.Fine;
        if (t.Net > 0 && s.TrainingDebt > 0) t.DebtPaid = Math.Min(s.TrainingDebt, Math.Round(t.Net * 0.3));
        s.TrainingDebt -= t.DebtPaid;
        t.TrainingDebt = s.TrainingDebt;
        s.Balance += t.Net - t.DebtPaid;

        // Record
        s.TotalAirborneHours += hours;
        s.CompanyAirborneHours += hours;
        var progress = s.CompanyProgress.TryGetValue(offer.Id, out var p) ? p : s.CompanyProgress[offer.Id] = new CompanyProgress();
        progress.Hours += hours;
        progress.RankLevel = CareerRules.CompanyRankFromHours(progress.Hours);
        if (!s.AircraftExperience.TryGetValue(loaded, out var exp)) s.AircraftExperience[loaded] = exp = new AircraftExperience();
        exp.Hours += hours;
        s.AverageScore = (s.AverageScore * s.TotalLegs + score) / (s.TotalLegs + 1);
        s.TotalLegs++;
        s.CompletedLegs++;
        leg.Status = "completed";
        leg.Qualified = score >= 75 && report.LandingScore >= 70;
        s.Fatigue = Math.Min(100, s.Fatigue + (int)Math.Round(5 + hours * 8));
        var entry = new CareerStatsLeg
        {
            Index = s.History.Count + 1, FlightNo = leg.FlightNo, Dep = leg.Dep, Arr = leg.Arr, Aircraft = loaded, DistanceNm = leg.DistanceNm,
            Score = score, LandingScore = report.LandingScore, Net = t.Net, Hours = hours, Qualified = leg.Qualified == true, AtUnixMs = Now,
        };
        s.History.Add(entry);

        // Where the pilot is: a diversion adds the positioning flight to where the leg should have ended.
        var arrival = report.Arrival.Trim().ToUpperInvariant();
        if (arrival.Length > 0 && arrival != leg.Arr)
        {
            t.DivertedTo = arrival;
            s.CurrentLocation = arrival;
            s.JobScheduleLegs.Insert(s.JobScheduleLegs.IndexOf(leg) + 1, Positioning(s, arrival, leg.Arr));
        }
        else s.CurrentLocation = leg.Arr;

        // Discipline: three low scores in a row are a warning; three warnings suspend.
        s.LowScoreStreak = score < 60 ? s.LowScoreStreak + 1 : 0;
        if (s.LowScoreStreak >= 3)
        {
            s.LowScoreStreak = 0;
            s.Warnings++;
            Mail(s, "warning", "ops", "dashboard", null, "", ("count", s.Warnings));
            if (s.Warnings >= 3)
            {
                t.Suspension = true;
                Mail(s, "suspended", "ops", "shop");
            }
        }

        // Contract: done after its legs; an average under 50 is not renewed.
        if (s.CompletedLegs >= ContractLegs(s))
        {
            if (s.AverageScore < 50)
            {
                t.Fired = true;
                Mail(s, "fired", "hr", "market", null, "", ("airline", offer.Name));
                Leave(s);
            }
            else
            {
                t.ContractCompleted = true;
                t.ContractBonus = Math.Round(offer.PayHr * 10);
                s.Balance += t.ContractBonus;
                s.CompletedLegs = 0;
                Mail(s, "contractDone", "hr", "dashboard", null, "", ("legs", ContractLegs(s)), ("bonus", Money(t.ContractBonus)));
            }
        }

        // Promotion: the hours reach the next level, the average score must too.
        var level = CareerRules.CareerLevelFromHours(s.TotalAirborneHours);
        if (level > s.CareerLevel)
        {
            if (s.AverageScore >= CareerRules.PromotionScore)
            {
                s.CareerLevel = level;
                s.CareerTier = TierFor(level);
                if (s.ActiveCompanyOffer != null) s.CurrentPayHr = PayFor(s.ActiveCompanyOffer, level);
                Mail(s, "promotion", "hr", "dashboard", null, "", ("rank", "@career.level." + level));
            }
            else t.PromotionHeld = true;
        }
        CountChallenges(s, entry);
        if (leg.MissionId == null) MaybeOfferMission(s);
        return t;
    }

    // ── Exams ──

    public CareerResult SelectExamFlight(CareerState s, string code, ExamFlightOption option)
    {
        if (!s.LicenseState.TryGetValue(code, out var v) || v != "training") return CareerResult.Fail("notInTraining");
        s.ExamQuestions[code] = new JsonObject
        {
            ["flightNumber"] = option.FlightNumber, ["airline"] = option.Airline, ["dep"] = option.Dep, ["arr"] = option.Arr,
            ["distanceNm"] = option.DistanceNm,
        };
        return CareerResult.Ok("");
    }

    /// <summary>Starts the exam flight; the first airline adds the fee to the training debt, elsewhere it is paid.</summary>
    public CareerResult StartExam(CareerState s, string code)
    {
        if (!s.LicenseState.TryGetValue(code, out var v) || v != "training") return CareerResult.Fail("notInTraining");
        if (ExamQuestion(s, code) is not { } q) return CareerResult.Fail("noExamFlight");
        if (s.CareerFlightSession.Active || s.LicenseExamSession.Active) return CareerResult.Fail("flightInProgress");
        var fee = ExamFee(s, code);
        if (IsFirstCompany(s)) s.TrainingDebt += fee;
        else if (s.Balance < fee) return CareerResult.Fail("insufficientBalance");
        else s.Balance -= fee;
        s.LicenseExamSession = new LicenseExamSession
        {
            Active = true, TypeRatingCode = code, FlightNumber = (string?)q["flightNumber"] ?? "", Dep = (string?)q["dep"] ?? "", Arr = (string?)q["arr"] ?? "",
        };
        return CareerResult.Ok("examStarted");
    }

    public CareerResult AbandonExam(CareerState s)
    {
        if (!s.LicenseExamSession.Active) return CareerResult.Fail("noExam");
        s.LicenseExamSession = new LicenseExamSession();
        return CareerResult.Ok("examAbandoned");
    }

    /// <summary>
    /// Grades the exam flight: landed at the exam's destination in an aircraft of the rating, with a
    /// score of 70 and a landing of 60 at least. A pass grants the rating.
    /// </summary>
    public CareerResult GradeExam(CareerState s, CareerFlightReport report)
    {
        var e = s.LicenseExamSession;
        if (!e.Active) return CareerResult.Fail("noExam");
        s.LicenseExamSession = new LicenseExamSession();
        var problems = new List<string>();
        if (!string.Equals(report.Arrival.Trim(), e.Arr, StringComparison.OrdinalIgnoreCase)) problems.Add("examWrongArrival");
        if (CareerRules.RatingFromAircraftText(report.AircraftType) != e.TypeRatingCode) problems.Add("examWrongAircraft");
        if (report.Score < 70) problems.Add("examLowScore");
        if (report.LandingScore < 60) problems.Add("examLowLanding");
        if (problems.Count > 0)
        {
            Mail(s, "examFailed", "training", "job", null, "", ("rating", e.TypeRatingCode));
            return CareerResult.Fail("examFailed", string.Join(", ", problems));
        }
        s.LicenseState[e.TypeRatingCode] = "owned";
        s.ExamQuestions.Remove(e.TypeRatingCode);
        if (!s.AircraftExperience.TryGetValue(e.TypeRatingCode, out var exp)) s.AircraftExperience[e.TypeRatingCode] = exp = new AircraftExperience();
        var hours = Math.Round(report.AirTimeSeconds / 3600, 1);
        exp.Hours += hours;
        s.TotalAirborneHours += hours;
        Mail(s, "examPassed", "training", "licenses", null, "", ("rating", e.TypeRatingCode));
        return CareerResult.Ok("examPassed");
    }
}
