using System;
using System.Linq;
using quadaTro.Core.Career;
using quadaTro.Functions.Career;
using Xunit;

namespace quadaTro.Tests.Career;

public sealed class CareerEngineTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own world and clock.
    /// </summary>
    private readonly CareerWorld world = new();
    private CareerEngine Engine => world.Engine;

    [Fact]
    public void Setup_employs_the_pilot_at_the_chosen_base_with_the_sponsored_training_as_debt()
    {
        var s = world.NewPilot("KDEN");

        Assert.Equal("SKW", s.ActiveCompanyId);
        Assert.Equal("KDEN", s.HomeBase);
        Assert.Equal("KDEN", s.CurrentLocation);
        Assert.Equal("training", s.LicenseState["E175"]);
        // The sponsored type rating's training cost becomes the starting debt.
        Assert.Equal(CareerRules.Rating("E175")!.TrainingCost, s.TrainingDebt);
        Assert.True(CareerEngine.IsFirstCompany(s));
        Assert.Equal("welcome", s.Mail.Single().Key);
    }

    [Theory]
    [InlineData("", "US-1", "E175", "nameRequired")]
    [InlineData("Ada", " ", "E175", "codeRequired")]
    [InlineData("Ada", "US-1", "A320", "noRating")]
    [InlineData("Ada", "US-1", null, "noRating")]
    public void Setup_refuses_an_incomplete_profile(string name, string code, string rating, string error)
    {
        // The SKW offer is used with base KSLC; a null rating fails the same way as a rating the
        // offer does not accept.
        var (s, r) = Engine.Create(name, code, "US", Engine.Offers(null).First(o => o.Code == "SKW"), "KSLC", rating);

        Assert.Null(s);
        Assert.Equal(error, r.Code);
    }

    [Fact]
    public void A_generated_schedule_starts_where_the_pilot_is_and_each_leg_starts_where_the_last_ended()
    {
        var s = world.NewPilot();

        Assert.True(Engine.Generate(s, new ScheduleFilter()).Success);

        var legs = s.ScheduleLegs;
        // Legs are chained: each one departs where the previous one arrived.
        Assert.InRange(legs.Count, 1, 5);
        Assert.Equal("KSLC", legs[0].Dep);
        for (var i = 1; i < legs.Count; i++) Assert.Equal(legs[i - 1].Arr, legs[i].Dep);
        Assert.All(legs, l => Assert.Equal("E175", l.Aircraft));
        Assert.All(legs, l => Assert.StartsWith("SKW", l.FlightNo));
    }

    [Fact]
    public void A_distance_filter_nothing_fits_is_widened_and_says_so()
    {
        var s = world.NewPilot();

        // No leg is 1801 nm or longer here, so the distance range is widened while the aircraft
        // filters stay untouched.
        Assert.True(Engine.Generate(s, new ScheduleFilter { MinDistanceNm = 1801 }).Success);

        Assert.NotEmpty(s.ScheduleLegs);
        Assert.True(s.LastCareerAction!["distanceRangeExpanded"]!.GetValue<bool>());
        Assert.False(s.LastCareerAction!["aircraftFiltersRelaxed"]!.GetValue<bool>());
    }

    [Fact]
    public void A_distance_filter_keeps_legs_in_range()
    {
        var s = world.NewPilot();

        Assert.True(Engine.Generate(s, new ScheduleFilter { MinDistanceNm = 0, MaxDistanceNm = 650 }).Success);

        Assert.All(s.ScheduleLegs, l => Assert.InRange(l.DistanceNm, 0, 650));
        Assert.False(s.LastCareerAction!["distanceRangeExpanded"]!.GetValue<bool>());
    }

    [Fact]
    public void A_pilot_away_from_every_company_route_is_positioned_to_base_first()
    {
        var s = world.NewPilot();
        // EGLL is on none of the company's routes, so a positioning leg to base comes first.
        s.CurrentLocation = "EGLL";

        Assert.True(Engine.Generate(s, new ScheduleFilter()).Success);

        Assert.True(s.ScheduleLegs[0].Positioning);
        Assert.Equal("EGLL", s.ScheduleLegs[0].Dep);
        Assert.Equal("KSLC", s.ScheduleLegs[0].Arr);
        Assert.Equal("KSLC", s.ScheduleLegs[1].Dep);
    }

    [Fact]
    public void Accepting_times_the_legs_and_blocks_a_new_schedule_until_they_are_flown()
    {
        var s = world.NewPilot();
        Engine.Generate(s, new ScheduleFilter());

        Assert.True(Engine.Accept(s).Success);

        Assert.Empty(s.ScheduleLegs);
        Assert.All(s.JobScheduleLegs, l => Assert.Equal("accepted", l.Status));
        var times = s.JobScheduleLegs.Select(l => l.DepartureUnixMs).ToList();
        // The first departure is at least 55 minutes from now, and later legs never depart
        // earlier.
        Assert.True(times[0] >= world.Now.AddMinutes(55).ToUnixTimeMilliseconds());
        Assert.Equal(times.OrderBy(t => t), times);
        Assert.False(s.CanGenerateSchedule);
        Assert.Equal("scheduleBlocked", Engine.Generate(s, new ScheduleFilter()).Code);
        // A pilot who never generated a schedule has nothing to accept.
        Assert.Equal("noSchedule", new CareerWorld().Engine.Accept(world.NewPilot()).Code);
    }

    [Fact]
    public void Skipping_uses_the_monthly_leave_then_bought_tickets_and_moves_the_pilot_on()
    {
        var s = world.NewPilot();
        // With the monthly leave used up, only purchased skips remain.
        s.MonthlySkipUsed = CareerRules.MonthlySkips;
        Engine.Generate(s, new ScheduleFilter());
        Engine.Accept(s);
        var first = CareerEngine.ActiveLeg(s)!;

        Assert.Equal("noSkips", Engine.Skip(s).Code);
        s.PurchasedSkips = 1;
        Assert.True(Engine.Skip(s).Success);

        Assert.Equal(0, s.PurchasedSkips);
        Assert.Equal("skipped", first.Status);
        // A skipped leg still moves the pilot to its arrival airport.
        Assert.Equal(first.Arr, s.CurrentLocation);
    }

    [Fact]
    public void The_monthly_leave_comes_back_in_a_new_month()
    {
        var s = world.NewPilot();
        s.MonthlySkipUsed = 5;
        world.Now = world.Now.AddMonths(1);

        Engine.Tick(s);

        Assert.Equal(0, s.MonthlySkipUsed);
    }

    [Fact]
    public void Pay_is_rate_times_hours_with_score_landing_and_aircraft_bonuses_and_a_third_less_to_the_debt()
    {
        var s = world.LicensedPilot();
        var leg = world.StartFirstLeg(s);
        var balance = s.Balance;
        var debt = s.TrainingDebt;

        // 7200 s is 2.0 h at 55/h, so base pay is 110; score 90 gives 30% = 33, landing 80 gives
        // 10% = 11, and the own-type bonus gives 10% = 11.
        var t = Engine.Settle(s, CareerWorld.Flight(90, 80, leg.Arr, airSeconds: 7200));

        Assert.False(t.NoCount);
        Assert.Equal(2.0, t.AirborneHours);
        Assert.Equal(55, t.PayRate);
        Assert.Equal(110, t.BasePay);
        Assert.Equal(33, t.ScoreBonus);      // (90 - 60) %
        Assert.Equal(11, t.LandingBonus);    // (80 - 70) %
        Assert.Equal(11, t.AircraftBonus);   // 10 % for the leg's own type
        Assert.Equal(0, t.Fine);
        Assert.Equal(t.BasePay + t.Bonus, t.Net);
        // Debt repayment is 30% of net, rounded.
        Assert.Equal(Math.Round(t.Net * 0.3), t.DebtPaid);
        Assert.Equal(debt - t.DebtPaid, s.TrainingDebt);
        Assert.Equal(balance + t.Net - t.DebtPaid, s.Balance);
        Assert.Equal("completed", leg.Status);
        Assert.True(leg.Qualified);
        Assert.Equal(leg.Arr, s.CurrentLocation);
        Assert.Equal(1, s.TotalLegs);
        // The 3.0 hours are the exam flight's 1 hour plus this leg's 2.
        Assert.Equal(3.0, s.AircraftExperience["E175"].Hours);   // the exam flight's hour and this leg's two
        Assert.False(s.CareerFlightSession.Active);
    }

    [Fact]
    public void A_score_under_60_costs_a_quarter_of_the_base_pay_instead_of_bonuses()
    {
        var s = world.LicensedPilot();
        var leg = world.StartFirstLeg(s);

        // Score 50 is under 60: the fine is Math.Round(110 * 0.25) = Math.Round(27.5) = 28 under
        // banker's rounding, and only the on-time bonus is kept.
        var t = Engine.Settle(s, CareerWorld.Flight(50, 90, leg.Arr, airSeconds: 7200));

        Assert.True(t.PenaltyEligible);
        Assert.Equal(Math.Round(t.BasePay * 0.25), t.PenaltyFine);
        Assert.Equal(0, t.ScoreBonus + t.LandingBonus + t.AircraftBonus);
        Assert.Equal(t.OnTimeBonus, t.Bonus);
        Assert.Equal(t.BasePay + t.OnTimeBonus - t.PenaltyFine, t.Net);
        Assert.False(leg.Qualified);
        Assert.Equal(1, s.LowScoreStreak);
    }

    [Fact]
    public void Fine_insurance_waives_the_mistakes_of_one_flight()
    {
        var s = world.LicensedPilot();
        s.FineInsuranceActive = true;
        var leg = world.StartFirstLeg(s);
        var report = CareerWorld.Flight(80, 80, leg.Arr);
        // The fine is attached to the report before settling, so the insurance has something to
        // waive.
        report.Fines.Add(new quadaTro.Core.State.CareerSettlement.Item { Key = "overspeed", Category = "safety", Amount = 100 });

        var t = Engine.Settle(s, report);

        Assert.True(t.FineWaived);
        Assert.Equal(100, t.FineWaivedAmount);
        Assert.Equal(0, t.Fine);
        // The insurance covers one flight and is used up there.
        Assert.False(s.FineInsuranceActive);
    }

    [Theory]
    [InlineData("C172", "unknownAircraft")]
    [InlineData("A320", "missingTypeRating")]
    public void A_flight_in_an_aircraft_without_the_rating_does_not_count(string type, string reason)
    {
        var s = world.LicensedPilot();
        var leg = world.StartFirstLeg(s);
        var balance = s.Balance;

        // C172 is an unknown type and A320 is known but unrated; either way nothing is paid, flown
        // or counted.
        var t = Engine.Settle(s, CareerWorld.Flight(95, 95, leg.Arr, type));

        Assert.True(t.NoCount);
        Assert.Equal(reason, t.Reason);
        Assert.Equal(balance, s.Balance);
        Assert.Equal("accepted", leg.Status);
        Assert.Equal(0, s.TotalLegs);
    }

    [Fact]
    public void A_diversion_leaves_the_pilot_there_with_a_positioning_leg_to_where_the_leg_should_have_ended()
    {
        var s = world.LicensedPilot();
        var leg = world.StartFirstLeg(s);
        var divert = leg.Arr == "KBOI" ? "KPHX" : "KBOI";

        // The airport is given in lower case and comes back upper-cased.
        var t = Engine.Settle(s, CareerWorld.Flight(85, 85, divert.ToLowerInvariant()));

        Assert.Equal(divert, t.DivertedTo);
        Assert.Equal(divert, s.CurrentLocation);
        var next = CareerEngine.ActiveLeg(s)!;
        Assert.True(next.Positioning);
        Assert.Equal(divert, next.Dep);
        Assert.Equal(leg.Arr, next.Arr);
        // An empty readiness problem means the positioning leg can be started right away.
        Assert.Equal("", CareerEngine.ReadinessProblem(s));
    }

    [Fact]
    public void Three_low_scores_in_a_row_are_a_warning_and_three_warnings_suspend()
    {
        var s = world.LicensedPilot();
        s.Warnings = 2;
        s.LowScoreStreak = 2;
        var leg = world.StartFirstLeg(s);

        // A third low score in a row turns the streak into a warning; the third warning suspends
        // the pilot.
        var t = Engine.Settle(s, CareerWorld.Flight(40, 40, leg.Arr));

        Assert.Equal(3, s.Warnings);
        Assert.Equal(0, s.LowScoreStreak);
        Assert.True(t.Suspension);
        Assert.Equal("suspended", CareerEngine.ReadinessProblem(s));
        Assert.Equal("suspended", Engine.StartLeg(s, false).Code);
    }

    [Fact]
    public void Hours_past_the_next_level_promote_only_with_a_good_average()
    {
        var good = world.LicensedPilot();
        // 49 hours plus the 2-hour leg crosses into the next level.
        good.TotalAirborneHours = 49;
        var leg = world.StartFirstLeg(good);
        Engine.Settle(good, CareerWorld.Flight(90, 90, leg.Arr, airSeconds: 7200));
        Assert.Equal(2, good.CareerLevel);
        // The new rate is Math.Round(55 * 1.1) = Math.Round(60.5) = 60 under banker's rounding.
        Assert.Equal(Math.Round(55 * 1.1), good.CurrentPayHr);

        var weak = world.LicensedPilot();
        weak.TotalAirborneHours = 49;
        leg = world.StartFirstLeg(weak);
        // Score 65 is too low an average, so the promotion is held despite the hours.
        var t = Engine.Settle(weak, CareerWorld.Flight(65, 90, leg.Arr, airSeconds: 7200));
        Assert.Equal(1, weak.CareerLevel);
        Assert.True(t.PromotionHeld);
    }

    [Fact]
    public void The_last_leg_of_a_contract_pays_its_bonus_and_starts_a_new_contract()
    {
        var s = world.LicensedPilot();
        // One leg short of the contract, so this leg completes it and the leg count starts again
        // at 0.
        s.CompletedLegs = CareerEngine.ContractLegs(s) - 1;
        var leg = world.StartFirstLeg(s);
        var balance = s.Balance;

        var t = Engine.Settle(s, CareerWorld.Flight(80, 80, leg.Arr));

        Assert.True(t.ContractCompleted);
        Assert.Equal(550, t.ContractBonus);
        Assert.Equal(0, s.CompletedLegs);
        Assert.Equal(balance + t.Net - t.DebtPaid + t.ContractBonus, s.Balance);
    }

    [Fact]
    public void The_exam_passes_only_at_the_exam_airport_in_the_rated_aircraft_with_the_scores()
    {
        var s = world.NewPilot();
        var option = Engine.ExamFlights(s, "E175").First();
        Engine.SelectExamFlight(s, "E175", option);
        var debt = s.TrainingDebt;

        Assert.True(Engine.StartExam(s, "E175").Success);
        // At the first company, the exam fee is added to the debt rather than taken from the
        // balance.
        Assert.Equal(debt + Engine.ExamFee(s, "E175"), s.TrainingDebt);
        var failed = Engine.GradeExam(s, CareerWorld.Flight(90, 50, option.Arr));
        Assert.Equal("examFailed", failed.Code);
        Assert.Contains("examLowLanding", failed.Detail);
        Assert.Equal("training", s.LicenseState["E175"]);

        Engine.StartExam(s, "E175");
        // The right scores in an unrated aircraft still fail.
        Assert.Equal("examFailed", Engine.GradeExam(s, CareerWorld.Flight(90, 90, option.Arr, "A320")).Code);

        Engine.StartExam(s, "E175");
        // Score 75 and landing 65 are enough to pass.
        Assert.True(Engine.GradeExam(s, CareerWorld.Flight(75, 65, option.Arr)).Success);
        Assert.True(CareerEngine.Owned(s, "E175"));
        Assert.False(s.LicenseExamSession.Active);
    }

    [Fact]
    public void Away_from_the_first_airline_the_exam_fee_is_paid_from_the_balance()
    {
        var s = world.LicensedPilot();
        // Training costs 8000, more than the balance: 20000 - 8000 leaves 12000.
        Assert.True(Engine.StartTraining(s, "ATR72").Success is false);   // 8000 > the balance
        s.Balance = 20000;
        s.StarterCompanyId = "other";
        Assert.True(Engine.StartTraining(s, "ATR72").Success);
        Assert.Equal(12000, s.Balance);
        Engine.SelectExamFlight(s, "ATR72", Engine.ExamFlights(s, "ATR72").First());
        s.Balance = 500;

        Assert.Equal("insufficientBalance", Engine.StartExam(s, "ATR72").Code);
        s.Balance = 5000;
        Assert.True(Engine.StartExam(s, "ATR72").Success);
        // The exam fee is 1000 here: 5000 - 1000 = 4000, while 500 is not enough.
        Assert.Equal(4000, s.Balance);
    }

    [Fact]
    public void Wide_body_training_needs_a_subscription()
    {
        var s = world.LicensedPilot();
        s.Balance = 100000;

        Assert.False(CareerRules.IsRatingAvailable("A350"));
        Assert.Equal("subscriptionOnly", Engine.StartTraining(s, "A350").Code);
        // A refused training adds no license entry.
        Assert.False(s.LicenseState.ContainsKey("A350"));
    }

    [Fact]
    public void Paying_off_the_debt_needs_the_whole_amount()
    {
        var s = world.NewPilot();

        Assert.Equal("insufficientBalance", Engine.PayOffDebt(s).Code);
        // Paying off takes the whole debt and leaves 10.
        s.Balance = s.TrainingDebt + 10;
        Assert.True(Engine.PayOffDebt(s).Success);
        Assert.Equal(0, s.TrainingDebt);
        Assert.Equal(10, s.Balance);
        Assert.Equal("noDebt", Engine.PayOffDebt(s).Code);
    }

    [Theory]
    [InlineData("skipPack", 500)]
    [InlineData("incomeMultiplier", 2000)]
    [InlineData("fineInsurance", 350)]
    public void Shop_items_cost_their_price(string item, double price)
    {
        var s = world.NewPilot();
        s.Balance = 5000;

        Assert.True(Engine.Buy(s, item).Success);

        Assert.Equal(5000 - price, s.Balance);
        // Each row buys a different item, so any one of these effects confirms the purchase.
        Assert.True(s.PurchasedSkips == 5 || s.PurchasedEnergyDrinks == 1 || s.IncomeMultiplier == 1.01 || s.FineInsuranceActive);
    }

    [Theory]
    [InlineData("vacation", "rested")]
    [InlineData("warningAppeal", "noWarnings")]
    [InlineData("energyDrink", "insufficientBalance")]
    public void Shop_refuses_what_does_not_apply_or_cannot_be_paid(string item, string error)
    {
        var s = world.NewPilot();
        // 100 is too little for an energy drink; each refusal leaves the balance untouched.
        s.Balance = 100;

        Assert.Equal(error, Engine.Buy(s, item).Code);
        Assert.Equal(100, s.Balance);
    }

    [Fact]
    public void An_energy_drink_takes_25_fatigue()
    {
        var s = world.NewPilot();
        s.PurchasedEnergyDrinks = 1;
        s.Fatigue = 30;

        Assert.True(Engine.UseEnergyDrink(s).Success);
        // 30 - 25 = 5; the only drink is used up.
        Assert.Equal(5, s.Fatigue);
        Assert.Equal("noEnergyDrink", Engine.UseEnergyDrink(s).Code);
    }

    [Fact]
    public void An_application_is_answered_later_and_signing_moves_the_pilot_to_the_airline()
    {
        var s = world.LicensedPilot();
        s.TrainingDebt = 0;
        s.Balance = 3000;
        var airline = Engine.Offers(s).First(o => o.Code == "HOP");

        Assert.True(Engine.Apply(s, airline, 1000).Success);
        var app = s.MarketApplications.Single();
        Assert.Equal("pending", app.Status);
        // The 1000 offered with the application comes straight off 3000.
        Assert.Equal(2000, s.Balance);
        Assert.Equal("alreadyApplied", Engine.Apply(s, airline, 0).Code);

        // A seeded Random and a 100% hire chance make the answer certain once 31 minutes have
        // passed.
        world.Engine.Random = new Random(1);
        app.HireChance = 100;
        world.Now = world.Now.AddMinutes(31);
        Engine.Tick(s);
        Assert.Equal("accepted", app.Status);
        Assert.Contains(s.Mail, m => m.Command == "sign" && m.CommandArg == app.Id);

        var fine = CareerEngine.ContractBreakFine(s);
        Assert.True(Engine.AcceptApplication(s, app.Id).Success);
        Assert.Equal("HOP", s.ActiveCompanyId);
        Assert.Equal("LFLL", s.HomeBase);
        Assert.Equal("signed", app.Status);
        // Signing takes the contract break fine, computed before the switch, from the balance.
        Assert.Equal(2000 - fine, s.Balance);
        Assert.False(CareerEngine.IsFirstCompany(s));
    }

    [Fact]
    public void Applying_needs_a_rating_the_airline_flies_and_switching_needs_the_debt_paid()
    {
        var s = world.LicensedPilot();
        // ASA flies no type this pilot is rated on.
        Assert.Equal("missingLicense", Engine.Apply(s, Engine.Offers(s).First(o => o.Code == "ASA"), 0).Code);

        Assert.True(Engine.Apply(s, Engine.Offers(s).First(o => o.Code == "HOP"), 0).Success);
        var app = s.MarketApplications.Single();
        app.Status = "accepted";
        // An accepted application still cannot be signed while training debt remains.
        Assert.Equal("debtBlocksSwitch", Engine.AcceptApplication(s, app.Id).Code);
        Assert.Equal("SKW", s.ActiveCompanyId);
    }

    [Fact]
    public void The_contract_break_fine_shrinks_with_the_legs_flown()
    {
        var s = world.NewPilot();
        var full = CareerEngine.ContractBreakFine(s);

        s.CompletedLegs = CareerEngine.ContractLegs(s) / 2;

        // A full fine is rate 55 * 2 * 10 = 1100; with half the contract flown it halves.
        Assert.Equal(55 * 2 * 10, full);
        Assert.Equal(full / 2, CareerEngine.ContractBreakFine(s));
    }

    [Fact]
    public void An_achievement_unlocks_with_the_first_flight_and_is_claimed_once()
    {
        var s = world.LicensedPilot();
        var leg = world.StartFirstLeg(s);
        Engine.Settle(s, CareerWorld.Flight(80, 80, leg.Arr));
        Engine.Tick(s);
        var first = s.Achievements.Single(a => a.Id == "firstFlight");
        var balance = s.Balance;

        Assert.True(first.Unlocked);
        Assert.True(Engine.ClaimAchievement(s, "firstFlight").Success);
        Assert.Equal(balance + 500, s.Balance);
        Assert.Equal("alreadyClaimed", Engine.ClaimAchievement(s, "firstFlight").Code);
        Assert.Equal("notUnlocked", Engine.ClaimAchievement(s, "legs50").Code);
    }

    [Fact]
    public void Stats_sum_up_the_settled_legs()
    {
        var s = world.LicensedPilot();
        var leg = world.StartFirstLeg(s);
        Engine.Settle(s, CareerWorld.Flight(80, 75, leg.Arr));
        Engine.StartLeg(s, false);
        var second = CareerEngine.ActiveLeg(s)!;
        // Landing 60 leaves this leg unqualified, so only the first leg counts as qualified.
        Engine.Settle(s, CareerWorld.Flight(95, 60, second.Arr));

        var st = Engine.Stats(s);

        Assert.Equal(2, st.Legs.Count);
        Assert.Equal(leg.DistanceNm + second.DistanceNm, st.TotalDistanceNm);
        Assert.Equal(95, st.BestScore.Score);
        Assert.Equal(75, st.BestLanding.LandingScore);
        Assert.Equal(1, st.QualifiedLegs);
        Assert.Equal(new[] { "United States" }, st.Countries);
        Assert.Equal(new[] { "NA" }, st.Continents);
    }

    [Fact]
    public void A_weekly_challenge_counts_the_weeks_legs_and_pays_once_when_claimed()
    {
        var s = world.LicensedPilot();
        // Target 1 completes the challenge on the first leg, and the reward is 2 energy drinks.
        s.WeeklyChallenges = [new WeeklyChallenge { Template = "airports", Target = 1, RewardType = "energy", RewardValue = 2 }];
        Assert.Equal("notUnlocked", Engine.ClaimChallenge(s, "airports").Code);
        var leg = world.StartFirstLeg(s);

        Engine.Settle(s, CareerWorld.Flight(80, 80, leg.Arr));

        Assert.True(s.WeeklyChallenges[0].Completed);
        Assert.Equal(1, CareerEngine.ClaimableChallenges(s));
        Assert.Contains(s.Mail, m => m.Command == "claimChallenge" && m.CommandArg == "airports");
        Assert.True(Engine.ClaimChallenge(s, "airports").Success);
        Assert.Equal(2, s.PurchasedEnergyDrinks);
        Assert.Equal("alreadyClaimed", Engine.ClaimChallenge(s, "airports").Code);
    }

    [Fact]
    public void A_new_week_brings_new_challenges()
    {
        var s = world.NewPilot();
        var week = s.ChallengeWeek;
        s.WeeklyChallenges[0].Progress = 1;

        world.Now = world.Now.AddDays(7);
        Engine.Tick(s);

        Assert.NotEqual(week, s.ChallengeWeek);
        // A new week always brings 3 challenges with progress reset to 0.
        Assert.Equal(3, s.WeeklyChallenges.Count);
        Assert.All(s.WeeklyChallenges, c => Assert.Equal(0, c.Progress));
    }

    [Fact]
    public void An_accepted_mission_is_flown_next_and_pays_its_bonus_before_the_deadline()
    {
        var s = world.LicensedPilot();
        // A chance of 1 guarantees a mission is offered after the leg is settled.
        world.Engine.MissionChance = 1;
        var leg = world.StartFirstLeg(s);
        Engine.Settle(s, CareerWorld.Flight(80, 80, leg.Arr));
        var mission = Assert.Single(s.Missions);
        Assert.Equal("offered", mission.Status);
        Assert.Equal(s.CurrentLocation, mission.Dep);

        Assert.True(Engine.AcceptMission(s, mission.Id).Success);
        var next = CareerEngine.ActiveLeg(s)!;
        Assert.Equal(mission.FlightNo, next.FlightNo);
        // An accepted mission becomes the next leg and is followed by a positioning leg.
        Assert.True(s.JobScheduleLegs[s.JobScheduleLegs.IndexOf(next) + 1].Positioning);

        Engine.StartLeg(s, false);
        var t = Engine.Settle(s, CareerWorld.Flight(80, 80, mission.Arr));

        Assert.True(t.MissionSucceeded);
        Assert.Equal(mission.Bonus, t.MissionBonus);
        Assert.Equal("succeeded", mission.Status);
    }

    [Fact]
    public void An_offered_mission_runs_out_at_its_deadline()
    {
        var s = world.LicensedPilot();
        world.Engine.MissionChance = 1;
        var leg = world.StartFirstLeg(s);
        Engine.Settle(s, CareerWorld.Flight(80, 80, leg.Arr));

        // 49 hours takes the offer past its deadline.
        world.Now = world.Now.AddHours(49);
        Engine.Tick(s);

        Assert.Equal("expired", s.Missions.Single().Status);
        Assert.Equal("missionClosed", Engine.AcceptMission(s, s.Missions.Single().Id).Code);
    }

    [Fact]
    public void Cancelling_the_flight_puts_the_leg_back_unflown()
    {
        var s = world.LicensedPilot();
        var leg = world.StartFirstLeg(s);

        Assert.True(Engine.CancelSession(s).Success);

        // Cancelling returns the leg to accepted, so it can be flown again.
        Assert.Equal("accepted", leg.Status);
        Assert.False(s.CareerFlightSession.Active);
        Assert.Equal("noSession", Engine.CancelSession(s).Code);
    }
}
