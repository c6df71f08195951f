using quadaTro.Core.Career;

namespace quadaTro.Functions.Career;

/// <summary>Achievements, weekly challenges and missions.</summary>
public sealed partial class CareerEngine
{
    /// <summary>The weekly challenge templates: three are drawn each week.</summary>
    private static readonly WeeklyChallenge[] Challenges =
    [
        new() { Template = "legs", Target = 5, RewardType = "cash", RewardValue = 1000 },
        new() { Template = "hours", Target = 8, RewardType = "skip", RewardValue = 2 },
        new() { Template = "landings", Target = 3, RewardType = "energy", RewardValue = 2 },
        new() { Template = "airports", Target = 4, RewardType = "cash", RewardValue = 800 },
        new() { Template = "distance", Target = 3000, RewardType = "cash", RewardValue = 1200 },
    ];

    /// <summary>Each achievement with its reward and its progress (0–100) on a save.</summary>
    private static readonly (string Id, string RewardType, double RewardValue, Func<CareerState, double> Progress)[] Achievements =
    [
        ("firstFlight", "cash", 500, s => s.TotalLegs * 100.0),
        ("legs10", "skip", 3, s => s.TotalLegs * 10.0),
        ("legs50", "cash", 5000, s => s.TotalLegs * 2.0),
        ("hours100", "cash", 3000, s => s.TotalAirborneHours),
        ("butter", "energy", 3, s => s.History.Count == 0 ? 0 : s.History.Max(h => h.LandingScore) * 100.0 / 90),
        ("perfectFlight", "cash", 1500, s => s.History.Count == 0 ? 0 : s.History.Max(h => h.Score) * 100.0 / 95),
        ("debtFree", "cash", 1000, s => s.TotalLegs > 0 && s.TrainingDebt <= 0 ? 100 : 0),
        ("secondRating", "cash", 2000, s => OwnedRatings(s).Count * 50.0),
        ("captain", "cash", 4000, s => s.CareerLevel * 25.0),
    ];

    /// <summary>
    /// Entries missing from a save are created here, so achievements added later appear on old
    /// saves.
    /// </summary>
    private void UpdateAchievements(CareerState s)
    {
        foreach (var (id, type, value, progress) in Achievements)
        {
            var a = s.Achievements.FirstOrDefault(x => x.Id == id);
            if (a == null) s.Achievements.Add(a = new Achievement { Id = id, RewardType = type, RewardValue = value });
            // Unlocked ones are frozen at 100 and their mail is sent only once.
            if (a.Unlocked) continue;
            // Progress is floored and clamped to 0–100. For example, 7 legs give legs10 70, and a
            // best landing of 45 gives butter 50.
            a.Progress = (int)Math.Max(0, Math.Min(100, Math.Floor(progress(s))));
            if (a.Progress < 100) continue;
            a.Unlocked = true;
            Mail(s, "achievement", "system", "achievements", "claimAchievement", id, ("name", "@career.ach." + id));
        }
    }

    /// <summary>Counts a settled leg into this week's challenges.</summary>
    private void CountChallenges(CareerState s, CareerStatsLeg leg)
    {
        // ChallengeWeek is read as a UTC date. If it does not parse, the start is 0 and all
        // history counts as this week.
        var week = s.History.Where(h => h.AtUnixMs >= WeekStart(s)).ToList();
        foreach (var c in s.WeeklyChallenges.Where(c => !c.Completed))
        {
            // Recomputed from the whole week rather than added to, so counting the same leg twice
            // gives the same result. An unknown template keeps its value.
            c.Progress = c.Template switch
            {
                "legs" => week.Count(h => h.Qualified),
                "hours" => Math.Round(week.Sum(h => h.Hours), 1),
                "landings" => week.Count(h => h.LandingScore >= 80),
                "airports" => week.Select(h => h.Arr).Distinct().Count(),
                "distance" => week.Sum(h => h.DistanceNm),
                _ => c.Progress,
            };
            if (c.Progress < c.Target) continue;
            c.Completed = true;
            // Completed challenges are skipped on later calls, so this mail goes out once per
            // challenge.
            Mail(s, "challenge", "system", "dashboard", "claimChallenge", c.Template);
        }
    }

    private static long WeekStart(CareerState s)
        => DateTimeOffset.TryParseExact(s.ChallengeWeek, "yyyy-MM-dd", Inv, System.Globalization.DateTimeStyles.AssumeUniversal, out var d)
            ? d.ToUnixTimeMilliseconds() : 0;

    public CareerResult ClaimAchievement(CareerState s, string id)
    {
        var a = s.Achievements.FirstOrDefault(x => x.Id == id);
        if (a == null || !a.Unlocked) return CareerResult.Fail("notUnlocked");
        if (a.Claimed) return CareerResult.Fail("alreadyClaimed");
        // Marked claimed before the reward is given, so one unlock pays only once.
        a.Claimed = true;
        Reward(s, a.RewardType, a.RewardValue);
        return CareerResult.Ok("rewardClaimed");
    }

    public CareerResult ClaimChallenge(CareerState s, string template)
    {
        var c = s.WeeklyChallenges.FirstOrDefault(x => x.Template == template);
        if (c == null || !c.Completed) return CareerResult.Fail("notUnlocked");
        if (c.Claimed) return CareerResult.Fail("alreadyClaimed");
        c.Claimed = true;
        Reward(s, c.RewardType, c.RewardValue);
        return CareerResult.Ok("rewardClaimed");
    }

    /// <summary>Now and then, after a leg, the airline offers a charter from where the pilot is.</summary>
    private void MaybeOfferMission(CareerState s)
    {
        // At most one open mission at a time. The random roll comes last, so no draw is used when
        // a mission is already open.
        if (OpenMission(s) != null || s.ActiveCompanyOffer == null || Random.NextDouble() >= MissionChance) return;
        var from = data.FlightsOf(s.ActiveCompanyOffer.Code).Where(f => f.Departure == s.CurrentLocation).ToList();
        if (from.Count == 0) return;
        var f = from[Random.Next(from.Count)];
        var m = new CareerMission
        {
            Id = NewId(), Kind = "charter", FlightNo = s.ActiveCompanyOffer.Code + (8000 + Random.Next(1000)),
            Dep = f.Departure, Arr = f.Arrival, AircraftType = f.AircraftType, Aircraft = CareerRules.RatingFromAircraftText(f.AircraftType) ?? "",
            DistanceNm = (int)Math.Round(f.DistanceNm), Bonus = Math.Round(300 + f.DistanceNm / 2), Status = "offered",
            DeadlineUnixMs = Clock().AddHours(48).ToUnixTimeMilliseconds(),
        };
        s.Missions.Add(m);
        Mail(s, "mission", "ops", "job", "mission", m.Id, ("flight", m.FlightNo), ("dep", m.Dep), ("arr", m.Arr), ("bonus", Money(m.Bonus)));
    }

    /// <summary>Share of settled legs after which a mission is offered.</summary>
    internal double MissionChance { get; set; } = 0.2;

    /// <summary>Accepting puts the charter, and the positioning flight back, before the next leg.</summary>
    public CareerResult AcceptMission(CareerState s, string id)
    {
        var m = s.Missions.FirstOrDefault(x => x.Id == id);
        if (m == null || m.Status != "offered") return CareerResult.Fail("missionClosed");
        if (s.CareerFlightSession.Active || s.LicenseExamSession.Active) return CareerResult.Fail("flightInProgress");
        // The charter must start where the pilot is. Case is ignored.
        if (!string.Equals(m.Dep, s.CurrentLocation, StringComparison.OrdinalIgnoreCase)) return CareerResult.Fail("wrongLocation");
        m.Status = "accepted";
        // Both legs go before the first pending leg, or at the end if none is pending. The charter
        // departs 30 minutes from now and is followed by a positioning leg back to its departure.
        var at = s.JobScheduleLegs.FindIndex(l => l.IsPending);
        var legs = new[]
        {
            NewLeg(m.FlightNo, m.Dep, m.Arr, m.AircraftType, "accepted", m.Id),
            Positioning(s, m.Arr, m.Dep),
        };
        legs[0].DepartureUnixMs = Clock().AddMinutes(30).ToUnixTimeMilliseconds();
        s.JobScheduleLegs.InsertRange(at < 0 ? s.JobScheduleLegs.Count : at, legs);
        return CareerResult.Ok("missionAccepted");
    }

    public CareerResult DeclineMission(CareerState s, string id)
    {
        var m = s.Missions.FirstOrDefault(x => x.Id == id);
        if (m == null || m.Status != "offered") return CareerResult.Fail("missionClosed");
        m.Status = "declined";
        return CareerResult.Ok("missionDeclined");
    }

    /// <summary>Figures over the settled legs: totals, records, places and streaks.</summary>
    public CareerStats Stats(CareerState s)
    {
        var legs = s.History.ToList();
        var st = new CareerStats
        {
            Legs = legs, TotalDistanceNm = legs.Sum(l => l.DistanceNm), TotalNet = legs.Sum(l => l.Net),
            QualifiedLegs = legs.Count(l => l.Qualified),
        };
        // Stops here because the First calls below would throw on an empty history.
        if (legs.Count == 0) return st;
        // Each leg counts both ends and skips empty codes, so a round trip counts each airport
        // once per leg.
        var visits = legs.SelectMany(l => new[] { l.Dep, l.Arr }).Where(a => a.Length > 0).GroupBy(a => a)
            .Select(g => new KeyValuePair<string, int>(g.Key, g.Count())).OrderByDescending(p => p.Value).ToList();
        st.Airports = visits;
        // Airports unknown to the data still count in Airports, but not in countries or
        // continents.
        var places = visits.Select(v => data.Airport(v.Key)).Where(a => a != null).ToList();
        st.Countries = places.Select(a => a!.Country).Distinct().ToList();
        st.Continents = places.Select(a => a!.Continent).Distinct().OrderBy(c => c).ToList();
        // On ties the sort is stable, so the earliest leg in history wins.
        st.BestScore = legs.OrderByDescending(l => l.Score).First();
        st.BestLanding = legs.OrderByDescending(l => l.LandingScore).First();
        st.LongestLeg = legs.OrderByDescending(l => l.DistanceNm).First();
        st.BestPay = legs.OrderByDescending(l => l.Net).First();
        var run = 0;
        // An unqualified leg resets the run: Q Q x Q gives 2.
        foreach (var l in legs) st.BestQualifiedStreak = Math.Max(st.BestQualifiedStreak, run = l.Qualified ? run + 1 : 0);
        // Routes are directional, so A -> B and B -> A count apart.
        var route = legs.GroupBy(l => l.Dep + " -> " + l.Arr).OrderByDescending(g => g.Count()).First();
        (st.TopRoute, st.TopRouteCount) = (route.Key, route.Count());
        (st.TopAirport, st.TopAirportCount) = (visits[0].Key, visits[0].Value);
        return st;
    }
}
