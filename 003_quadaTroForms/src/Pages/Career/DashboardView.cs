/*
 * Builds the career home page and refreshes it from a CareerState snapshot. The constructor
 * assembles profile, finance, attention, company, challenge and next-flight panels into two Flex
 * columns. Show then rewrites every widget from the given state and rebuilds the attention and
 * challenge tables on each call. Table buttons and the hub selector call back into the async
 * methods on Functions. The challengeRows and hubs fields hold the data behind the current rows
 * and options, so event indexes can be resolved back to challenges and airports.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Career;
using quadaTro.Core.Data;
using quadaTro.Core.State;
using quadaTro.Functions.Career;
using Tr=quadaTro.Core.I18n.Tr;

namespace quadaTro.Forms.Pages.Career;

/// <summary>职业首页：试飞员档案 · 航司 · 飞行进度 · 出勤与安全 · 财务。</summary>
public sealed class DashboardView : CareerView
{
    /// <summary>
    /// Kept as a field because Show writes the tier and rank into its TitleRight.
    /// </summary>
    private readonly SkPanel profilePanel;
    private readonly SkLabel pilot, companyName, companyDetail, nextFlight, nextDetail;
    private readonly SkMeter promotion, contract, fatigue;
    private readonly KeyValueGrid profile, finance;
    private readonly SkTable attention, challenges;
    private readonly SkPanel challengePanel;
    private readonly MapView map;
    private readonly SkImage logo;
    private readonly SkSelect hub;
    /// <summary>
    /// Rows shown in the challenges table, in display order; a clicked row index is looked up here,
    /// and Show replaces the list each time.
    /// </summary>
    private List<WeeklyChallenge> challengeRows = [];
    /// <summary>
    /// Hub codes in the same order as the hub selector's options, so the index from SelectedChanged
    /// maps to an airport code.
    /// </summary>
    private List<string> hubs = [];
    /// <summary>
    /// Set while Show repopulates the hub selector, so a selection change raised by SetOptions is
    /// not sent as a home-base change.
    /// </summary>
    private bool syncing;

    public DashboardView(Functions.Career.CareerFunctions functions, CareerStore store)
        : base(functions, store)
    {
        pilot = new SkLabel { FontPx = 14f, Dim = false, Wrap = true };

        // 试飞员信息 — 进度条带数值标注。
        promotion = new SkMeter { Caption = "career.promotion" };
        contract = new SkMeter { Caption = "career.contract" };
        fatigue = new SkMeter { Caption = "career.fatigue" };
        var meters = new Flex { Horizontal = true, Gap = 4f };
        // All three meters use the same fill size, so they split the row equally.
        meters.Add(promotion, FlexSize.Fill(), 0).Add(contract, FlexSize.Fill(), 0).Add(fatigue, FlexSize.Fill(), 0);
        // The keys passed here are the same keys Show later writes values to with profile.Set.
        profile = Grid(3, "career.companyRank", "career.warnings", "career.totalLegs",
            "career.averageScore", "career.onTimeRate", "career.satisfaction");
        var profileBody = new Flex { Gap = 4f };
        profileBody.Add(pilot, FlexSize.Content).Add(meters, FlexSize.Px(38f), 0).Add(profile, FlexSize.Content);
        profilePanel = new SkPanel { Title = "career.captainInfo", Content = profileBody };

        // 财务知情 — 薪酬、训练债、净资产；账单按钮随警告行出现。
        finance = Grid(4, "career.balance", "career.pay", "career.trainingDebt", "career.netWorth");
        var financePanel = new SkPanel { Title = "career.balance", Content = finance };

        attention = new SkTable { ShowHeader = false };
        // Each row built by Attention supplies three cells in this order: a status tag, a title
        // and a detail.
        attention.SetColumns(
            new SkColumn(UiText.Raw(""), -1, ContentAlignment.MiddleLeft),
            new SkColumn(UiText.Raw(""), -1, ContentAlignment.MiddleLeft),
            new SkColumn(UiText.Raw(""), 0, ContentAlignment.MiddleLeft));
        // The handler ignores row and column because the only button Attention ever adds is the
        // training-debt payoff button.
        attention.CellButtonClick += async (_, _) => await Functions.PayOffDebtAsync();
        var attentionBox = new ScrollStack { Gap = 0f };
        attentionBox.Add(attention, FlexSize.Content);
        var attentionPanel = new SkPanel { Title = "career.attention", Content = attentionBox };

        // 当前航司
        logo = new SkImage { Placeholder = UiText.Raw("--") };
        companyName = new SkLabel { FontPx = 12f, Dim = false, Wrap = true };
        companyDetail = new SkLabel { FontPx = 10f, Wrap = true };
        hub = new SkSelect();
        hub.SelectedChanged += async (_, i) =>
        {
            // Drops events raised during a sync and any index outside hubs, such as -1 when
            // nothing is selected.
            if (syncing || i < 0 || i >= hubs.Count) return;
            await Functions.SetHomeBaseAsync(hubs[i]);
        };
        var hubLine = new Flex { Horizontal = true, Gap = 6f };
        hubLine.Add(new SkLabel { Text = "career.assignedHub", FontPx = 10f }, FlexSize.Content, 18f)
               .Add(hub, FlexSize.Fill(), 26f);
        var companyBody = new Flex { Gap = 4f };
        companyBody.Add(logo, FlexSize.Px(54f), 0).Add(companyName, FlexSize.Content)
                   .Add(companyDetail, FlexSize.Content).Add(hubLine, FlexSize.Px(26f), 0);
        var companyPanel = new SkPanel { Title = "career.currentCompany", Content = companyBody };

        // 下一飞行 — 机型 + 航线概况。
        nextFlight = new SkLabel { FontPx = 12f, Dim = false, Wrap = true };
        nextDetail = new SkLabel { FontPx = 10f, Wrap = true };
        map = new MapView { Compact = true };
        var nextBody = new Flex { Gap = 4f };
        nextBody.Add(nextFlight, FlexSize.Content).Add(nextDetail, FlexSize.Content)
                .Add(map, FlexSize.Fill());
        var nextPanel = new SkPanel { Title = "career.nextFlight", Content = nextBody };

        // 每周挑战 — 标题、进度、领取按钮。
        challenges = new SkTable { ShowHeader = false };
        challenges.SetColumns(
            new SkColumn(UiText.Raw(""), 0, ContentAlignment.MiddleLeft),
            new SkColumn(UiText.Raw(""), 96, ContentAlignment.MiddleLeft),
            new SkColumn(UiText.Raw(""), -1, ContentAlignment.MiddleCenter));
        challenges.CellButtonClick += async (row, _) =>
        {
            // The row index is checked against challengeRows before its Template is sent for
            // claiming.
            if (row >= 0 && row < challengeRows.Count) await Functions.ClaimChallengeAsync(challengeRows[row].Template);
        };
        challengePanel = new SkPanel { Title = "career.challenge.title", Content = challenges };

        // 列宽按黄金比分配；档案列宽于航司 / 挑战列。
        var leftCol = new Flex { Gap = 4f };
        leftCol.Add(profilePanel, FlexSize.Content).Add(financePanel, FlexSize.Content)
               .Add(attentionPanel, FlexSize.Fill());        // 记录多时可滚动
        var midCol = new Flex { Gap = 4f };
        midCol.Add(companyPanel, FlexSize.Content).Add(challengePanel, FlexSize.Content)
              .Add(nextPanel, FlexSize.Fill());
        var body = new Flex { Horizontal = true, Gap = 4f };
        // The left column gets a fill weight of 1.618 against 1 for the middle column.
        body.Add(leftCol, FlexSize.Fill(1.618f), 0).Add(midCol, FlexSize.Fill());

        Add(body, FlexSize.Fill());
    }

    public override void Show(CareerState? s)
    {
        // A null state leaves the previous display unchanged.
        if (s == null) return;

        // ── 试飞员信息 ──
        pilot.Text = UiText.Raw($"{s.PilotName}   {s.PilotCode} / {s.PilotNationality}");
        profilePanel.TitleRight = UiText.Raw(
            $"Tier {s.CareerTier} · {CareerRank(s.CareerLevel)}");
        // The next level is capped at 7; for example, level 3 asks for the hours of level 4, and
        // at level 7 or above the max-rank branch does not use this value.
        var nextNeed = CareerRules.HoursForLevel(Math.Min(7, s.CareerLevel + 1));
        if (s.CareerLevel >= 7)
        {
            promotion.Text = Tr.T("career.maxRank");
            promotion.Value = 1;
            promotion.Kind = Kind.Ok;
        }
        else
        {
            promotion.Text = UiText.Raw($"{s.TotalAirborneHours.ToString("0.0", Inv)} / {nextNeed.ToString("0", Inv)} h");
            // The division is guarded against a zero hour requirement; for example, 45.5 of 100
            // hours gives a meter value of 0.455.
            promotion.Value = nextNeed > 0 ? (float)(s.TotalAirborneHours / nextNeed) : 0;
            promotion.Kind = Kind.Primary;
        }
        // A null company id is looked up as an empty key, so cp is null when there is no progress
        // entry, and the company rank then falls back to 0.
        s.CompanyProgress.TryGetValue(s.ActiveCompanyId ?? "", out var cp);
        var legsNeed = ContractLegs(s);
        contract.Text = UiText.Raw($"{s.CompletedLegs} / {legsNeed}");
        // Math.Max keeps the divisor at least 1; for example, 12 of 20 legs gives 0.6.
        contract.Value = (float)s.CompletedLegs / Math.Max(1, legsNeed);
        contract.Kind = s.CompletedLegs >= legsNeed ? Kind.Ok : Kind.Primary;
        fatigue.Text = UiText.Raw($"{s.Fatigue}%");
        fatigue.Value = s.Fatigue / 100f;
        // The 75% threshold matches the point where Attention starts warning about fatigue.
        fatigue.Kind = s.Fatigue >= 75 ? Kind.Danger : Kind.Ok;
        // The non-breaking space keeps the hour value and its "h" unit on the same line.
        profile.Set("career.companyRank", $"{CompanyRank(cp?.RankLevel ?? 0)} · {s.CompanyAirborneHours.ToString("0.0", Inv)}\u00A0h");
        profile.Set("career.warnings", $"{s.Warnings} / 3");
        profile.Set("career.totalLegs", s.TotalLegs.ToString(Inv));
        profile.Set("career.averageScore", s.AverageScore.ToString("0", Inv));
        var otr = CareerEngine.OnTimeRate(s);
        // A null rate shows "--"; for example, 0.9 shows "90%  (9/10)" when 9 of 10 timed legs
        // were on time.
        profile.Set("career.onTimeRate", otr == null ? "--" : $"{(otr.Value * 100).ToString("0", Inv)}%  ({s.OnTimeLegs}/{s.TimedLegs})");
        var sat = CareerEngine.AverageSatisfaction(s);
        profile.Set("career.satisfaction", sat == null ? "--" : $"{sat.Value.ToString("0", Inv)} / 100");

        // ── 财务知情 ──
        finance.Set("career.balance", Money(s.Balance));
        // The multiplier is appended only above 1.001; for example, 1.25 adds " ×1.25", and a
        // value of 1 adds nothing.
        finance.Set("career.pay", $"{Money(s.CurrentPayHr ?? 0)}/h{(s.IncomeMultiplier > 1.001 ? $" ×{s.IncomeMultiplier.ToString("0.00", Inv)}" : "")}");
        // Positive debt is shown with a minus sign, and zero or negative debt shows "$0".
        finance.Set("career.trainingDebt", s.TrainingDebt > 0 ? $"-{Money(s.TrainingDebt)}" : "$0");
        // Net worth is the balance minus the training debt.
        finance.Set("career.netWorth", Money(s.Balance - s.TrainingDebt));

        // ── 下一飞行 ──
        var leg = CareerEngine.ActiveLeg(s);
        nextFlight.Text = leg == null ? (UiText)"career.noActiveJob" : UiText.Raw($"{leg.FlightNo}   {leg.Route}");
        nextDetail.Text = leg == null ? UiText.Raw("") : UiText.Raw($"{leg.Aircraft}  ·  {Nm(leg.DistanceNm)}" +
            (string.IsNullOrEmpty(leg.Block) ? "" : $"  ·  {leg.Block}"));
        // 地图：出发地 → 航线目的地（仅这一次飞行）
        var dep = Functions.Airport(leg?.Dep ?? s.HomeBase);
        var arr = leg == null ? null : Functions.Airport(leg.Arr);
        map.ShowRoute(dep == null ? null : new MapView.Pin(dep.Latitude, dep.Longitude, dep.Icao),
                      arr == null ? null : new MapView.Pin(arr.Latitude, arr.Longitude, arr.Icao));

        // ── 航司 ──
        var o = s.ActiveCompanyOffer;
        logo.Load(AirlineLogos.Find(o?.Code));
        // An offer with an empty name is treated the same as having no offer.
        companyName.Text = o == null || o.Name.Length == 0 ? (UiText)"career.notEmployed" : UiText.Raw($"{o.Name}  ({o.Code})");
        // The text is given as a function, so the star rating, the translated location label and
        // the location are produced when the text is evaluated.
        companyDetail.Text = UiText.From(() =>
            $"{Stars(o?.Tier ?? 0)}   ·   {Tr.T("career.location")} {s.CurrentLocation}");
        syncing = true;
        // IndexOf returns -1 when the home base is not one of the offer's hubs.
        hubs = [.. o?.Hubs ?? []];
        hub.SetOptions(hubs.Select(UiText.Raw), hubs.IndexOf(s.HomeBase));
        // Choosing is only possible when there is more than one hub.
        hub.Enabled = hubs.Count > 1;
        syncing = false;

        // ── 出勤与安全 / 财务警告 ──
        attention.SetRows(Attention(s));

        // ── 每周挑战 ──
        ShowChallenges(s);
        // Row counts and wrapped text can change panel heights, so the layout is measured again.
        InvalidateMeasure();
    }

    /// <summary>标题列附奖励说明，进度列按比例显示完成度，末列为领取按钮。</summary>
    private void ShowChallenges(CareerState s)
    {
        // A null challenge list becomes empty, and the panel is then hidden.
        challengeRows = [.. s.WeeklyChallenges ?? []];
        challengePanel.Visible = challengeRows.Count > 0;
        // The week label is shown only when ChallengeWeek is not empty.
        challengePanel.TitleRight = UiText.Raw(s.ChallengeWeek.Length > 0
            ? Tr.F("career.challenge.weekOf", ("week", s.ChallengeWeek)) : "");
        // The progress cell is full when a challenge is completed; otherwise it shows
        // Progress/Target capped at 1, with 0 when the target is 0 or less (for example, 3 of 5
        // gives 0.6). Only completed challenges that are not yet claimed get the button the click
        // handler acts on.
        challenges.SetRows(challengeRows.Select(c => new[]
        {
            SkCell.Of(ChallengeTitle(c), ChallengeRule(c) + Tr.T("career.reward") + "  " + ChallengeReward(c)),
            c.Completed
                ? SkCell.ProgressOf(1, Tr.T("career.ach.done"), Kind.Ok)
                : SkCell.ProgressOf((float)Math.Min(1, c.Target <= 0 ? 0 : c.Progress / c.Target),
                    ChallengeProgress(c), Kind.Primary),
            c.Claimed ? SkCell.TagOf(Tr.T("career.ach.claimed"))
                : c.Completed ? SkCell.ButtonOf(Tr.T("career.ach.claim"), Kind.Primary)
                : SkCell.Of("")
        }));
    }

    /// <summary>挑战标题：模板 career.challenge.X 带上目标数与参数。</summary>
    public static string ChallengeTitle(WeeklyChallenge c)
        => Tr.F("career.challenge." + c.Template,
            ("target", c.Target.ToString("#,0.#", Inv)), ("param", c.Param ?? ""));

    /// <summary>只有航段挑战才有达标要求，写明分数线。</summary>
    private static string ChallengeRule(WeeklyChallenge c)
        => c.Template == "legs"
            ? Tr.F("career.challenge.qualifiedRule", ("score", 75), ("landing", 70)) + "\n"
            : "";

    /// <summary>
    /// Any reward type other than skip or energy is formatted as money.
    /// </summary>
    public static string ChallengeReward(WeeklyChallenge c) => c.RewardType switch
    {
        "skip" => Tr.F("career.ach.rewardSkip", ("value", c.RewardValue)),
        "energy" => Tr.F("career.ach.rewardEnergy", ("value", c.RewardValue)),
        _ => Money(c.RewardValue),
    };

    /// <summary>
    /// The "#,0.#" format gives "1,234.5" for 1234.5 and "3" for 3.
    /// </summary>
    private static string ChallengeProgress(WeeklyChallenge c)
        => c.Progress.ToString("#,0.#", Inv) + " / " + c.Target.ToString("#,0.#", Inv);

    /// <summary>合同要求的航段数；航司未指定时按等级取默认值。</summary>
    private static int ContractLegs(CareerState s)
        => s.ActiveCompanyOffer?.ContractLegs > 0
            ? s.ActiveCompanyOffer.ContractLegs
            : CareerRules.ContractLegsForTier(s.ActiveCompanyOffer?.Tier ?? 1);

    /// <summary>「出勤与安全」问题行：状态块 + 标题 + 关键数值。</summary>
    private List<SkCell[]> Attention(CareerState s)
    {
        var rows = new List<SkCell[]>();
        // Local helper that translates the tag and title keys; the detail arrives already
        // formatted.
        void row(Kind kind, string tag, string title, string detail)
            => rows.Add([SkCell.TagOf(Tr.T(tag), kind), SkCell.Of(Tr.T(title)), SkCell.Of(detail)]);

        if (string.IsNullOrEmpty(s.ActiveCompanyId)) row(Kind.Danger, "career.att.danger", "career.att.unemployed", Tr.T("career.att.unemployedDetail"));
        // The remaining count is 3 minus the streak; for example, a streak of 2 leaves 1.
        if (s.LowScoreStreak > 0) row(Kind.Danger, "career.att.danger", "career.att.lowScore", Tr.F("career.att.lowScoreDetail", ("count", s.LowScoreStreak), ("left", 3 - s.LowScoreStreak)));
        var level = CareerRules.CareerLevelFromHours(s.TotalAirborneHours);
        // The level earned by hours is above the recorded level, so the promotion is shown as held
        // and the average score is shown against the 75 needed.
        if (level > s.CareerLevel) row(Kind.Warning, "career.att.check", "career.att.promotionHeld", Tr.F("career.att.promotionHeldDetail", ("average", s.AverageScore.ToString("0", Inv)), ("need", 75d.ToString("0", Inv))));
        var mission = CareerEngine.OpenMission(s);
        if (mission?.Status == "accepted")
        {
            // The deadline is stored in Unix milliseconds and is shown in local time.
            var deadline = DateTimeOffset.FromUnixTimeMilliseconds(mission.DeadlineUnixMs).LocalDateTime.ToString("MM-dd HH:mm", Inv);
            row(Kind.Primary, "career.att.check", "career.mission.title", Tr.T("career.mission." + mission.Kind) + "  " + mission.FlightNo + "  " + mission.Dep + " -> " + mission.Arr + "   ·   " + Tr.F("career.mission.deadline", ("time", deadline)));
        }
        var leg = CareerEngine.ActiveLeg(s);
        if (leg == null) row(Kind.Info, "career.att.idle", "career.att.nextLeg", Tr.T("career.att.noRoster"));
        else row(Kind.Primary, "career.att.ready", "career.att.nextLeg", leg.FlightNo + "  " + leg.Route);
        var readiness = CareerEngine.ReadinessProblem(s);
        // Readiness is listed only when a leg exists; an empty problem string means ready, and any
        // other value is used as the suffix of a "career.err." key.
        if (leg != null) row(readiness.Length == 0 ? Kind.Ok : Kind.Warning, readiness.Length == 0 ? "career.att.ok" : "career.att.check", "career.att.readiness",
            readiness.Length == 0 ? Tr.T("career.att.readyDetail") : Tr.T("career.err." + readiness));
        // Fatigue of 85 or more is a danger, 75 to 84 is a warning, and lower values are fine; for
        // example, 80 gives the warning row.
        if (s.Fatigue >= 85) row(Kind.Danger, "career.att.danger", "career.fatigue", Tr.F("career.att.fatigueHigh", ("value", s.Fatigue)));
        else if (s.Fatigue >= 75) row(Kind.Warning, "career.att.check", "career.fatigue", Tr.F("career.att.fatigueWarn", ("value", s.Fatigue)));
        else row(Kind.Ok, "career.att.ok", "career.fatigue", s.Fatigue + "%");
        var need = ContractLegs(s);
        // The count of legs still owed is floored at 0 once the contract is met.
        row(Kind.Info, "career.att.info", "career.contract", Tr.F("career.att.contractDetail", ("legs", Math.Max(0, need - s.CompletedLegs)), ("fine", Money(CareerEngine.ContractBreakFine(s)))));
        // Three or more warnings mean suspension.
        if (s.Warnings >= 3) row(Kind.Danger, "career.att.danger", "career.warnings", Tr.T("career.att.suspension"));
        else if (s.Warnings > 0) row(Kind.Warning, "career.att.check", "career.warnings", Tr.F("career.att.warningCount", ("value", s.Warnings)));
        else row(Kind.Ok, "career.att.ok", "career.warnings", Tr.T("career.att.cleanRecord"));
        // The payoff button appears only when the balance covers the whole debt; otherwise a
        // warning row shows the amount owed.
        if (s.TrainingDebt > 0 && s.Balance >= s.TrainingDebt)
            rows.Add([SkCell.TagOf(Tr.T("career.att.check"), Kind.Warning), SkCell.Of(Tr.T("career.trainingDebt")), SkCell.ButtonOf(Tr.T("career.payOffDebt"), Kind.Primary)]);
        else if (s.TrainingDebt > 0)
            row(Kind.Warning, "career.att.check", "career.trainingDebt", Tr.F("career.att.debtDetail", ("value", Money(s.TrainingDebt))));
        return rows;
    }
}
