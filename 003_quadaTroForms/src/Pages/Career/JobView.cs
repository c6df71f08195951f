/*
 * Runs the career job screen, which has three panels: the active leg with its readiness and action
 * buttons, an exam panel for ratings in training, and a roster with distance and aircraft filters
 * used to generate and accept a schedule. Show takes each CareerState and redraws all three
 * panels. While it does, the syncing flag stops rebuilt exam-flight lists from being sent back as
 * user selections. Starting or connecting a leg goes through ChoosePlan. ChoosePlan asks
 * PickSource for a plan source and may create a plan through SimBrief or MyBrief before the career
 * functions are called. A plan mismatch opens a comparison dialog that can restart the flow
 * through BeginLeg. Joining an exam uses the same source choice without the simple option, then
 * validates the plan, confirms the fee and starts the exam.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using quadaTro.Core.Backend;
using quadaTro.Core.Career;
using quadaTro.Core.Data;
using quadaTro.Core.I18n;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Forms.Pages.Pax;
using quadaTro.Forms.Pages.Plan;
using quadaTro.Functions.Airport;
using quadaTro.Functions.Career;
using quadaTro.Functions.Plan;
using Serilog;

namespace quadaTro.Forms.Pages.Career;

public sealed class JobView : CareerView
{
    private static readonly ILogger log = Log.ForContext<JobView>();
    private readonly SkPanel workPanel, examPanel, rosterPanel;
    private readonly SkLabel route, readiness, session, rosterMessage;
    private readonly KeyValueGrid leg;
    private readonly SkKey start, connect, cancel, skip, energy;
    private readonly SkTabStrip examTabs;
    private readonly SkSelect examFlight;
    private readonly SkLabel examFee;
    private readonly SkKey examJoin;
    private readonly SkTable roster;
    private readonly WrapPanel filters;
    private readonly Flex rosterButtons;
    private readonly SkKey generate, accept;
    /// <summary>
    /// Each distance check carries its band in nautical miles; a Max of 0 marks the open-ended long
    /// band, which Filter relies on.
    /// </summary>
    private readonly List<(SkCheck Check, int Min, int Max)> distanceChecks = new();
    private readonly List<(SkCheck Check, string Aircraft)> aircraftChecks = new();
    /// <summary>
    /// Exam flight options are cached per company code and rating, so Engine.ExamFlights runs once
    /// per pair for the life of this view.
    /// </summary>
    private readonly Dictionary<string, IReadOnlyList<ExamFlightOption>> examCache = new();
    /// <summary>
    /// Rating codes in the same order as the exam tabs; TrainingCode indexes into this list with
    /// the selected tab index.
    /// </summary>
    private List<string> training = new();
    /// <summary>
    /// Parallel to the entries of examFlight, so a dropdown index maps directly to an option.
    /// </summary>
    private IReadOnlyList<ExamFlightOption> examOptions = Array.Empty<ExamFlightOption>();
    /// <summary>
    /// Signature of the last built aircraft filter set; the checks are rebuilt only when it
    /// changes.
    /// </summary>
    private string aircraftKey = "";
    /// <summary>
    /// True while the view is being filled from state, so programmatic dropdown changes are not
    /// forwarded as exam flight selections.
    /// </summary>
    private bool syncing;
    private readonly PlanFunctions planFunctions;
    private readonly FlightPlanStore planStore;
    private readonly AirportFunctions airports;
    private readonly IAirlineDirectory airlines;

    public JobView(CareerFunctions functions, CareerStore store,
        PlanFunctions planFunctions, FlightPlanStore planStore, AirportFunctions airports, IAirlineDirectory airlines) : base(functions, store)
    {
        this.planFunctions = planFunctions;
        this.planStore = planStore;
        this.airports = airports;
        this.airlines = airlines;
        route = new SkLabel { FontPx = 14, Dim = false, Wrap = true };
        leg = Grid(2, "career.flightNo", "career.aircraft", "career.distance",
            "career.block", "career.report", "career.location");
        // Clicking the aircraft cell opens the license help, which does nothing unless the active
        // leg's aircraft is not owned.
        leg.Cell("career.aircraft").Click += (_, _) => ShowLicenseHelp();
        readiness = Ui.Muted(UiText.Raw(""), 10);
        session = Ui.Muted(UiText.Raw(""));
        start = Ui.Primary((UiText)"career.completeLeg", "AirplaneOutline");
        start.Click += async (_, _) => await StartFlight();
        connect = Ui.Primary((UiText)"career.startCareerFlight", "PlayOutline");
        connect.Click += async (_, _) => await ConnectFlight();
        cancel = Ui.Button((UiText)"career.job.cancelSession", "CloseOutline");
        // Run receives the button, so the same button is passed to each call and the wrapper can
        // apply its busy handling to it.
        cancel.Click += async (_, _) => await Run(cancel, () => Functions.CancelFlightAsync());
        skip = Ui.Button((UiText)"career.skipLeg", "BedOutline");
        skip.Click += async (_, _) =>
        {
            // Skipping a leg uses up a leave allowance, so it needs confirmation first.
            if (Dialogs.Confirm(Tr.T("career.skipLeg"), Tr.T("career.job.skipConfirm"), owner: FindForm()))
                await Run(skip, () => Functions.SkipLegAsync());
        };
        energy = Ui.Button((UiText)"career.useEnergyMedicine", "FlashOutline");
        energy.Click += async (_, _) => await Run(energy, () => Functions.UseEnergyDrinkAsync());

        var actions = new WrapPanel { Gap = 6, LineGap = 6, Uniform = true };
        actions.Add(start, connect, cancel, skip, energy);
        var work = new ScrollStack { Gap = 6 };
        work.Add(route).Add(leg).Add(readiness).Add(session);
        var workBody = new Flex { Gap = 6 };
        workBody.Add(work, FlexSize.Fill()).Add(actions, FlexSize.Content);
        workPanel = new SkPanel { Title = (UiText)"career.job", Content = workBody };

        examTabs = new SkTabStrip
        {
            Style = SkStripStyle.Neutral, FontPx = 10, Pad = 2, Gap = 2
        };
        examTabs.SelectedChanged += (_, _) => ShowExam();
        examFlight = new SkSelect();
        examFlight.SelectedChanged += async (_, i) =>
        {
            // Ignores changes made while syncing and indexes outside examOptions, for example -1
            // when nothing matches the current exam question.
            if (!syncing && i >= 0 && i < examOptions.Count)
                await Functions.SelectExamFlightAsync(TrainingCode!, examOptions[i]);
        };
        examFee = Ui.Muted(UiText.Raw(""), 10, false);
        examFee.Wrap = true;
        examJoin = Ui.Primary((UiText)"career.joinExam", "SchoolOutline");
        examJoin.Click += async (_, _) => await JoinExam();
        var examActions = new Flex { Horizontal = true, Gap = 6 };
        // The empty filling Flex pushes the join button to the right edge.
        examActions.Add(new Flex(), FlexSize.Fill()).Add(examJoin, FlexSize.Content, 27);
        var examInfo = new Flex { Gap = 6 };
        examInfo.Add(examTabs, FlexSize.Px(22))
            .Add(new SkLabel { Text = (UiText)"career.examFlight", FontPx = 10 }, FlexSize.Content)
            .Add(examFlight, FlexSize.Px(26), 0)
            .Add(examFee, FlexSize.Content)
            .Add(examActions, FlexSize.Content);
        examPanel = new SkPanel { Title = (UiText)"career.exam", Content = examInfo };

        roster = new SkTable();
        roster.SetColumns(new SkColumn((UiText)"career.route", 0, System.Drawing.ContentAlignment.MiddleLeft),
            new SkColumn((UiText)"career.distance",
                align: System.Drawing.ContentAlignment.MiddleRight),
            new SkColumn((UiText)"career.block",
                align: System.Drawing.ContentAlignment.MiddleRight),
            new SkColumn(UiText.Raw(""), -1, System.Drawing.ContentAlignment.MiddleCenter));
        filters = new WrapPanel { Gap = 10, LineGap = 4 };
        // Distance bands: short 0–650 nm, medium 651–1800 nm and long from 1801 nm with no upper
        // limit (Max 0). All bands start checked.
        foreach (var (key, min, max) in new[]
        {
            ("career.filter.short", 0, 650),
            ("career.filter.medium", 651, 1800),
            ("career.filter.long", 1801, 0)
        })
        {
            var check = new SkCheck { Text = (UiText)key, Checked = true };
            // Unchecking the last remaining band re-checks all of them, so the filter never has an
            // empty distance selection.
            check.CheckedChanged += (_, _) => EnsureOneChecked(distanceChecks.Select(x => x.Check));
            distanceChecks.Add((check, min, max));
            filters.Add(check);
        }
        generate = Ui.Button((UiText)"career.generateSchedule", "RefreshOutline");
        generate.Click += async (_, _) => await Run(generate, () =>
            Functions.GenerateScheduleAsync(Filter()));
        accept = Ui.Primary((UiText)"career.accept", "CheckmarkOutline");
        // The method group is passed directly because AcceptScheduleAsync takes no arguments,
        // unlike GenerateScheduleAsync, which needs the current Filter.
        accept.Click += async (_, _) => await Run(accept, Functions.AcceptScheduleAsync);
        rosterMessage = Ui.Muted(UiText.Raw(""));
        rosterButtons = new Flex { Horizontal = true, Gap = 6 };
        rosterButtons.Add(new Flex(), FlexSize.Fill()).Add(generate, FlexSize.Content, 27).Add(accept, FlexSize.Content, 27);
        var table = new ScrollStack { Gap = 0 };
        table.Add(roster);
        var rosterBody = new Flex { Gap = 6 };
        rosterBody.Add(filters, FlexSize.Content)
            .Add(table, FlexSize.Fill())
            .Add(rosterMessage, FlexSize.Content)
            .Add(rosterButtons, FlexSize.Content);
        rosterPanel = new SkPanel { Title = (UiText)"career.roster", Content = rosterBody };

        var left = new Flex { Gap = 4 };
        left.Add(workPanel, FlexSize.Fill()).Add(examPanel);

        var body = new Flex { Horizontal = true, Gap = 4 };
        // The roster panel gets a fill weight of 1.7 against 1 for the left column of job and exam
        // panels.
        body.Add(left, FlexSize.Fill()).Add(rosterPanel, FlexSize.Fill(1.7f));
        Add(body, FlexSize.Fill());
    }

    /// <summary>
    /// If every check is cleared, all of them are set back to checked instead of leaving an empty
    /// selection.
    /// </summary>
    private static void EnsureOneChecked(IEnumerable<SkCheck> checks)
    {
        var all = checks.ToList();
        if (all.All(c => !c.Checked)) foreach (var c in all) c.Checked = true;
    }

    /// <summary>
    /// A null state leaves the current display untouched. The try/finally resets syncing even if a
    /// panel throws, so later dropdown changes are still forwarded.
    /// </summary>
    public override void Show(CareerState? s)
    {
        if (s == null)
            return;
        syncing = true;
        try
        {
            ShowWork(s);
            ShowTraining(s);
            ShowRoster(s);
        }
        finally
        {
            syncing = false;
        }
        // Panel visibility and text lengths may have changed, so layout is measured again after
        // every refresh.
        InvalidateMeasure();
    }

    private void ShowWork(CareerState s)
    {
        // The monthly leave limit is fixed at 5 here, and again in the skip rule below; for
        // example, "3/5" plus the count of purchased tickets.
        workPanel.TitleRight = UiText.Raw(Tr.T("career.leaveFlights") + " "
            + s.MonthlySkipUsed + "/" + 5 + "   "
            + Tr.T("career.leaveTickets") + " " + s.PurchasedSkips);
        var l = CareerEngine.ActiveLeg(s);
        // This local shadows the session label field, which is why the label is reached through
        // this.session further down.
        var session = s.CareerFlightSession?.Active == true;
        route.Text = l == null
            ? (UiText)"career.noActiveJob"
            : UiText.Raw(l.Route + (l.Positioning == true ? "   (" + Tr.T("career.positioningLeg") + ")" : ""));
        leg.Set("career.flightNo", l?.FlightNo);
        // A license problem means there is an active leg whose aircraft rating the player does not
        // own. It shows as an amber lamp, a hand cursor and a help tooltip on the aircraft cell.
        var licenseProblem = l != null && !CareerEngine.Owned(s, l.Aircraft);
        var ratings = CareerEngine.OwnedRatings(s);
        leg.Set("career.aircraft", l?.Aircraft);
        leg.SetCaption("career.aircraft", licenseProblem
            ? "career.job.aircraftNoLicense" : "career.aircraft");
        var aircraft = leg.Cell("career.aircraft");
        aircraft.Lamp = licenseProblem ? SkTheme.LampAmber : null;
        aircraft.Cursor = licenseProblem ? System.Windows.Forms.Cursors.Hand : null;
        aircraft.ToolTip = UiText.Raw(licenseProblem
            ? LicenseHelpText(l!.Aircraft, ratings) : "");
        aircraft.InvalidateVisual();
        leg.Set("career.distance", l == null ? "" : Nm(l.DistanceNm));
        leg.Set("career.block", l?.Block);
        leg.Set("career.report", l?.Report);
        leg.Set("career.location", s.CurrentLocation);
        // Readiness text is picked in order: empty with no leg, then the engine's readiness error
        // key, then ready, then a hint to plan with the first owned rating, then a no-rating hint.
        var problem = CareerEngine.ReadinessProblem(s);
        readiness.Text = l == null ? UiText.Raw("")
            : problem.Length > 0 ? (UiText)("career.err." + problem)
            : !licenseProblem ? (UiText)"career.att.readyDetail"
            : ratings.Count > 0
                ? UiText.Raw(Tr.F("career.job.readyUseOwned", ("owned", ratings[0]), ("required", l.Aircraft)))
                : UiText.Raw(Tr.F("career.job.readyNoOwned", ("required", l.Aircraft)));
        // During an active career session, the start button is swapped for connect and cancel.
        this.session.Text = session ? (UiText)"career.job.sessionReady" : UiText.Raw("");
        this.session.Visible = session;
        start.Visible = !session;
        // Start is enabled only when there is a leg and the engine reports no readiness problem. A
        // missing license alone does not block it.
        start.Enabled = l != null && problem.Length == 0;
        connect.Visible = cancel.Visible = session;
        // Skip is allowed while fewer than 5 monthly leaves are used, or when at least one
        // purchased leave ticket remains.
        skip.Enabled = l != null && (s.MonthlySkipUsed < 5 || s.PurchasedSkips > 0);
        skip.ToolTip = skip.Enabled ? UiText.Raw("") : (UiText)"career.skipUnavailable";
        energy.Text = UiText.Raw(Tr.T("career.energyDrink") + " (" + s.PurchasedEnergyDrinks + ")");
        energy.ToolTip = "career.useEnergyMedicine";
        // The energy drink is offered only when the player has one and there is fatigue to reduce.
        energy.Enabled = s.PurchasedEnergyDrinks > 0 && s.Fatigue > 0;
    }

    /// <summary>
    /// Builds the SimBrief link from the company code, flight number and the rating returned by
    /// PlanRating, so an unlicensed leg is planned with an owned type.
    /// </summary>
    private bool CreateLegWithSimBrief(CareerState s, CareerLeg l)
    {
        var url = Functions.SimbriefUrl(s.ActiveCompanyOffer?.Code, l.FlightNo,
                PlanRating(s, l), l.Dep, l.Arr);
        return CreateWithSimBrief(url, "career.job.createHint", "career.startCareerFlight");
    }

    /// <summary>
    /// Opens the link externally and then asks the user to continue. True means the continue button
    /// was chosen, false means close.
    /// </summary>
    private bool CreateWithSimBrief(string url, string hintKey, string continueKey)
    {
        Open(url);
        return Dialogs.Confirm(Tr.T("start.mode.create"), Tr.T(hintKey),
            Tr.T(continueKey), Tr.T("career.close"), owner: FindForm());
    }

    /// <summary>
    /// The info dialog is shown before the async creation starts. The planner's result is then
    /// mapped to a CareerResult, so Run can apply its busy handling to the passed key.
    /// </summary>
    private async Task<bool> CreateWithMyBrief(MyBriefLink.Request request, SkKey busy)
    {
        Dialogs.Info(Tr.T("start.mode.createMyBrief"), Tr.T("plan.create.mybriefWaiting"),
            FindForm());
        // A failure without a reason is reported under the code "mybrief_failed".
        var result = await Run(busy, async () =>
        {
            var created = await planFunctions.CreateWithMyBriefAsync(request);
            return created.Success
                ? CareerResult.Ok()
                : CareerResult.Fail(created.Reason ?? "mybrief_failed", created.Message ?? "");
        });
        if (result.Success) return true;
        // A cancelled creation returns false silently. The offline code gets the localized offline
        // text, and any other code shows the planner's detail message.
        if (result.Code != "cancelled")
            Dialogs.Error(Tr.T("plan.create.mybriefFailed"),
                result.Code == "mybrief_offline" ? Tr.T("plan.source.offline") : result.Detail,
                FindForm());
        return false;
    }

    /// <summary>MyBrief 폼은 항공사 코드와 숫자만 기대한다.</summary>
    private static (string Airline, string FlightNo) FlightParts(string? airline, string? flightNo)
    {
        // Uppercases the code, drops non-alphanumerics and keeps at most three characters. For
        // example, "ab-c1" becomes "ABC".
        var code = new string((airline ?? "").ToUpperInvariant()
            .Where(char.IsLetterOrDigit).Take(3).ToArray());
        var flight = flightNo ?? "";
        // The number starts at the first digit: "QT123" gives "123". A flight number with no digit
        // is kept whole.
        var number = flight.IndexOfAny("0123456789".ToCharArray());
        return (code, number >= 0 ? flight.Substring(number) : flight);
    }

    /// <summary>
    /// The callsign joins the cleaned airline code and digits, for example "ABC" + "123" =
    /// "ABC123". The aircraft type comes from the rating that PlanRating picks.
    /// </summary>
    private Task<bool> CreateLegWithMyBrief(CareerState s, CareerLeg l, SkKey busy)
    {
        var number = FlightParts(s.ActiveCompanyOffer?.Code, l.FlightNo);
        return CreateWithMyBrief(new MyBriefLink.Request
        {
            Airline = number.Airline,
            FlightNumber = number.FlightNo,
            Callsign = number.Airline + number.FlightNo,
            Aircraft = CareerRules.SimbriefType(PlanRating(s, l)),
            Origin = l.Dep,
            Destination = l.Arr
        }, busy);
    }

    /// <summary>
    /// Returns the leg's aircraft if owned, else the first owned rating, else the leg's aircraft
    /// anyway. For example, leg B738 with only A320 owned gives A320.
    /// </summary>
    private static string PlanRating(CareerState s, CareerLeg l)
        => CareerEngine.Owned(s, l.Aircraft) ? l.Aircraft
            : CareerEngine.OwnedRatings(s).FirstOrDefault() ?? l.Aircraft;

    /// <summary>
    /// With no owned ratings, only the required type is named. Otherwise all owned ratings are
    /// listed, joined with " / ".
    /// </summary>
    private static string LicenseHelpText(string required, IReadOnlyList<string> owned)
        => owned.Count == 0
            ? Tr.F("career.job.noOwnedDetail", ("required", required))
            : Tr.F("career.job.useOwnedDetail", ("required", required),
                ("owned", string.Join(" / ", owned)));

    /// <summary>
    /// Reads the current state at click time rather than a snapshot from the last Show.
    /// </summary>
    private void ShowLicenseHelp()
    {
        var s = Save;
        var l = s == null ? null : CareerEngine.ActiveLeg(s);
        if (l == null || CareerEngine.Owned(s!, l.Aircraft)) return;
        var owned = CareerEngine.OwnedRatings(s!);
        // Without any owned rating there is nothing to plan with, so only information is shown.
        // Otherwise the user can start planning the leg with the first owned rating.
        if (owned.Count == 0)
        {
            Dialogs.Info(Tr.T("career.job.aircraftNoLicense"),
                LicenseHelpText(l.Aircraft, owned), owner: FindForm());
            return;
        }
        if (Dialogs.Confirm(Tr.T("career.job.aircraftNoLicense"),
                LicenseHelpText(l.Aircraft, owned),
                Tr.F("career.job.planWith", ("owned", owned[0])),
                Tr.T("career.close"), owner: FindForm()))
            BeginLeg();
    }

    /// <summary>
    /// Async void so synchronous dialog handlers can call it. It reconnects an active career
    /// session or starts a new flight.
    /// </summary>
    private async void BeginLeg()
    {
        if (Save?.CareerFlightSession?.Active == true)
            await ConnectFlight();
        else
            await StartFlight();
    }

    /// <summary>
    /// The labels and order lists are built in step, so a dialog index maps straight to a PlanPick.
    /// MyBrief entries appear only when the probe reports the service available.
    /// </summary>
    private async Task<PlanPick?> PickSource(bool allowSimple)
    {
        var myBrief = planFunctions.MyBrief;
        var available = await myBrief.ProbeAsync();
        var labels = new List<(UiText text, UiText meta, string icon)>
        {
            ((UiText)"start.mode.simbrief", default, "CloudDownloadOutline")
        };
        var order = new List<PlanPick> { PlanPick.SimBrief };
        // With MyBrief available and simple allowed, the order is SimBrief, MyBrief,
        // CreateSimBrief, CreateMyBrief, Simple. Without MyBrief, it is SimBrief, CreateSimBrief,
        // Simple.
        if (available)
        {
            labels.Add(StartFlightDialogs.MyBriefOption(myBrief.PlanSummary));
            order.Add(PlanPick.MyBrief);
        }
        labels.Add(((UiText)"start.mode.create", default, "CreateOutline"));
        order.Add(PlanPick.CreateSimBrief);
        if (available)
        {
            labels.Add(((UiText)"start.mode.createMyBrief", default, "CreateOutline"));
            order.Add(PlanPick.CreateMyBrief);
        }
        if (allowSimple)
        {
            labels.Add(((UiText)"start.mode.simple", default, "PaperPlaneOutline"));
            order.Add(PlanPick.Simple);
        }
        var preferredPlan = SimBrief.Current;
        // The default is Simple when it is offered and the current plan is manual. Otherwise it is
        // MyBrief when available and preferred, and otherwise the first entry.
        var pickDefault = allowSimple && preferredPlan != null && preferredPlan.Manual
            ? order.IndexOf(PlanPick.Simple)
            : available && planFunctions.PreferredSource == PlanSource.MyBrief
            ? order.IndexOf(PlanPick.MyBrief) : 0;
        var pick = Dialogs.Choose(Tr.T("start.mode.source"), labels, pickDefault, FindForm());
        // A negative dialog result means the user dismissed the choice, which returns null.
        return pick < 0 ? null : order[pick];
    }

    /// <summary>커리어 공항으로 계획을 고른다. 간편 비행의 편집 대화상자가 용도에 맞는 검증을 담당한다.</summary>
    private async Task<(bool SimpleFlight, PlanSource Source)?> ChoosePlan(SkKey busy)
    {
        var s = Save;
        var l = s == null ? null : CareerEngine.ActiveLeg(s);
        // There is nothing to plan without an active leg, so the caller stops.
        if (l == null) return null;
        switch (await PickSource(true))
        {
            case null: return null;
            case PlanPick.SimBrief: return (false, PlanSource.SimBrief);
            case PlanPick.MyBrief: return (false, PlanSource.MyBrief);
            case PlanPick.CreateSimBrief:
                return CreateLegWithSimBrief(s!, l) ? (false, PlanSource.SimBrief) : null;
            case PlanPick.CreateMyBrief:
                return await CreateLegWithMyBrief(s!, l, busy) ? (false, PlanSource.MyBrief) : null;
            // Only Simple reaches the default branch. A confirmed simple edit is reported with
            // PlanSource.SimBrief and the simple flag set.
            default:
                return StartFlightDialogs.EditSimple(FindForm(), planFunctions, planStore, airports, airlines,
                    s!.ActiveCompanyOffer?.Code, l.Dep, l.Arr)
                    ? (true, PlanSource.SimBrief) : null;
        }
    }

    /// <summary>
    /// The planner detail is appended on a new line only when it is not empty.
    /// </summary>
    private void ShowSimpleMismatch(CareerResult r)
        => Dialogs.Warn(Tr.T("start.mode.simple"),
            Tr.T("career.err.simplePlanMismatch") + (r.Detail.Length > 0 ? "\n" + r.Detail : ""),
            FindForm());

    /// <summary>
    /// Flow: choose a plan, start the leg, handle mismatch or error, confirm the loaded aircraft,
    /// choose the cabin for non-simple flights, record the start mode, then connect.
    /// </summary>
    private async Task StartFlight()
    {
        var pick = await ChoosePlan(start);
        if (pick == null) return;
        var simple = pick.Value.SimpleFlight;
        var r = await Run(start, () => Functions.StartFlightAsync(pick.Value.SimpleFlight, pick.Value.Source));
        // A plan mismatch gets its own dialog: a warning for simple plans, or the roster/plan
        // comparison that can restart through BeginLeg.
        if (!r.Success && r.Code == "planMismatch")
        {
            if (simple) ShowSimpleMismatch(r);
            else ShowPlanMismatch();
            return;
        }
        if (!r.Success)
        {
            Dialogs.Error(Tr.T("career.completeLeg"),
                Tr.T("career.err." + r.Code) + (r.Detail.Length > 0 ? "\n" + r.Detail : ""),
                FindForm());
            return;
        }
        var loaded = Tr.T("career.aircraftLoadedQuestion");
        var loadedRating = Functions.LoadedRating;
        var s = Save;
        // When the aircraft loaded in the sim has a rating the player does not own, a no-license
        // note is added to the confirmation text.
        if (loadedRating.Length > 0 && s != null && !CareerEngine.Owned(s, loadedRating))
            loaded += Environment.NewLine + Environment.NewLine +
                Tr.F("career.job.loadedNoLicense", ("rating", loadedRating));
        if (!Dialogs.Confirm(Tr.T("career.startCareerFlight"), loaded,
            Tr.T("career.startCareerFlight"), Tr.T("career.close"),
            owner: FindForm()))
        {
            return;
        }
        // Simple flights start the passenger session without asking. Other flights go through the
        // cabin choice, and cancelling that stops before connecting.
        if (simple)
            PaxSession.Begin(false);
        else if (!ChooseCabin())
            return;
        FlightResume.StartMode = simple ? "simple" : "simbrief";
        await Functions.ConnectAsync();
    }

    /// <summary>
    /// Unlike StartFlight, this path records the start mode before connecting and asks no
    /// loaded-aircraft or cabin questions.
    /// </summary>
    private async Task ConnectFlight()
    {
        (bool SimpleFlight, PlanSource Source)? pick;
        // The reused plan's Manual flag and Source stand in for the simple flag and source that
        // ChoosePlan would otherwise return.
        if (Functions.CurrentPlanMatchesLeg)
        {
            // 이미 올바른 계획이 있으면 모드를 다시 고르지 않고 그대로 연결한다.
            pick = (SimBrief.Current.Manual, SimBrief.Current.Source);
        }
        else
        {
            pick = await ChoosePlan(connect);
        }
        if (pick == null)
            return;
        var simple = pick.Value.SimpleFlight;
        FlightResume.StartMode = simple ? "simple" : "simbrief";
        var r = await Run(connect, () => Functions.ConnectFlightAsync(
            pick.Value.SimpleFlight, pick.Value.Source));
        if (!r.Success && r.Code == "planMismatch")
        {
            if (simple) ShowSimpleMismatch(r);
            else ShowPlanMismatch();
            return;
        }
        if (!r.Success)
            Dialogs.Error(Tr.T("career.startCareerFlight"),
                Tr.T("career.err." + r.Code)
                + (r.Detail.Length > 0 ? "\n" + r.Detail : ""),
                FindForm());
    }

    /// <summary>
    /// Without the "pax" DLC, no dialog is shown and the passenger session begins with false.
    /// </summary>
    private bool ChooseCabin()
    {
        var traditional = false;
        if (Dlc.Owns("pax"))
        {
            var cabin = Dialogs.Choose(Tr.T("start.mode.title"),
                new List<(UiText Text, UiText Meta, string Icon)>
                {
                    ((UiText)"start.mode.traditional", default, "AirplaneOutline"),
                    ((UiText)"pax.start.mode", default, "PeopleOutline")
                },
                0, FindForm());
            if (cabin < 0)
                return false;
            // Index 1, the second listed entry, sets traditional. This runs the cabin setup
            // confirmation built from the current plan and passes true to PaxSession.Begin.
            traditional = cabin == 1;
            if (traditional)
            {
                CabinSetupConfirm.FromPlan(SimBrief.Current);
                if (!CabinSetupConfirm.Confirm(FindForm()))
                    return false;
            }
        }
        PaxSession.Begin(traditional);
        return true;
    }

    private void ShowPlanMismatch()
    {
        // Values are compared after trimming and uppercasing, so "egll " matches "EGLL". An empty
        // side is shown as "--".
        static string Norm(string? v) => (v ?? "").Trim().ToUpperInvariant();
        static SkCell[] Row(string key, string roster, string plan) => new[]
        {
            SkCell.Of(Tr.T(key)),
            SkCell.Of(roster.Length > 0 ? roster : "--"),
            SkCell.Of(plan.Length > 0 ? plan : "--"),
            Norm(roster) == Norm(plan)
                ? SkCell.TagOf(Tr.T("career.mismatch.same"), Kind.Good)
                : SkCell.TagOf(Tr.T("career.mismatch.diff"), Kind.Bad)
        };
        var s = Save;
        var l = s == null ? null : CareerEngine.ActiveLeg(s);
        var plan = SimBrief.Current;
        // When l is non-null, s was non-null too, which makes the null-forgiving s! below valid.
        if (l == null) return;
        var t = new SkTable();
        t.SetColumns(new SkColumn(UiText.Raw("")),
            new SkColumn((UiText)"career.mismatch.roster", 0, System.Drawing.ContentAlignment.MiddleLeft),
            new SkColumn((UiText)"career.mismatch.plan", 0, System.Drawing.ContentAlignment.MiddleLeft),
            new SkColumn(UiText.Raw(""), -1, System.Drawing.ContentAlignment.MiddleCenter));
        // The plan's aircraft column shows the derived rating when one is recognised, otherwise
        // the raw aircraft text.
        var planRating = CareerRules.RatingFromAircraftText(plan?.AircraftType ?? "") ?? "";
        t.SetRows(new[]
        {
            Row("airline", s!.ActiveCompanyOffer?.Code ?? "", plan?.Airline ?? ""),
            Row("departureAirport", l.Dep ?? "", FlightPlan.IcaoOf(plan?.Origin ?? "")),
            Row("arrivalAirport", l.Arr ?? "", FlightPlan.IcaoOf(plan?.Arrival ?? "")),
            Row("career.aircraft", l.Aircraft ?? "", planRating.Length > 0 ? planRating : plan?.AircraftType ?? "")
        });
        var body = new Flex { Gap = 8 };
        body.Add(t, FlexSize.Content).Add(
            Ui.Muted((UiText)"career.mismatch.hint", 10), FlexSize.Content);
        // OK, the source button, goes back to BeginLeg to pick or create a plan again. Close just
        // returns.
        if (Dialogs.ShowContent(
            Tr.T("career.planMismatch"),
            body, Tr.T("start.mode.source"), Tr.T("career.close"),
            FindForm()) == System.Windows.Forms.DialogResult.OK)
            BeginLeg();
    }

    /// <summary>
    /// Null when no tab is selected or the tab index falls outside the training list.
    /// </summary>
    private string? TrainingCode
        => examTabs.SelectedIndex >= 0 && examTabs.SelectedIndex < training.Count
            ? training[examTabs.SelectedIndex] : null;

    private void ShowTraining(CareerState s)
    {
        // Ratings are taken in CareerRules.Ratings order and kept only when their license state is
        // exactly "training".
        var codes = CareerRules.Ratings.Select(r => r.Code)
            .Where(r => s.LicenseState.TryGetValue(r, out var v) && v == "training").ToList();
        examPanel.Visible = codes.Count > 0;
        // Tabs are rebuilt only when the code list changes. The previous code is selected again if
        // it is still present, and IndexOf returning -1 is clamped to the first tab.
        if (!codes.SequenceEqual(training))
        {
            var current = TrainingCode;
            training = codes;
            examTabs.SetItems(codes.Select(c => UiText.Raw(c + " - " + CareerRules.Rating(c).Name)));
            examTabs.SelectedIndex = Math.Max(0, codes.IndexOf(current!));
        }
        // The exam details are refreshed on every Show, even when the tabs did not change, because
        // fee, balance and session state can.
        ShowExam();
    }

    private void ShowExam()
    {
        var s = Save;
        var code = TrainingCode;
        if (s == null || code == null) return;
        // For example, company "QTA" and rating "A320" give "QTA|A320". With no active company,
        // the key is "|A320".
        var key = s.ActiveCompanyOffer?.Code + "|" + code;
        if (!examCache.TryGetValue(key, out examOptions!))
            examCache[key] = examOptions = Functions.Engine.ExamFlights(s, code);
        var question = CareerEngine.ExamQuestion(s, code);
        // The selection key is flightNumber|dep|arr from the exam question, matched against each
        // option's Key. No question or no match gives index -1.
        var selectedKey = question == null ? ""
            : question["flightNumber"] + "|" + question["dep"] + "|" + question["arr"];
        // Saves the flag and restores it afterwards, because this runs both inside Show, where
        // syncing is already on, and from a tab change, where it is off.
        var sync = syncing;
        syncing = true;
        var selected = examOptions.ToList().FindIndex(o => o.Key == selectedKey);
        examFlight.SetOptions(examOptions.Select(o => UiText.Raw(
            (o.FlightNumber.Length > 0 ? o.FlightNumber : Tr.T("career.unnamedFlight"))
            + "  " + o.Dep + " - " + o.Arr + "  " + Nm(o.DistanceNm))), selected);
        syncing = sync;
        var fee = Functions.Engine.ExamFee(s, code);
        // The fee is blocked when the balance is below it, except at the first company.
        var monthEnd = s.Balance < fee && !CareerEngine.IsFirstCompany(s);
        var universal = selected >= 0 && examOptions[selected].Universal;
        examFee.Text = UiText.Raw((universal ? Tr.T("career.exam.universal") + "  ·  " : "")
            + Tr.T("career.examFee") + " " + Money(fee)
            + (monthEnd ? "  " + Tr.T("career.err.insufficientBalance") : ""));
        // Joining needs a current exam question, an affordable fee and no active exam session.
        examJoin.Enabled = question != null && !monthEnd && s.LicenseExamSession is not { Active: true };
    }

    private async Task JoinExam()
    {
        var code = TrainingCode;
        if (code == null) return;
        var s = Save;
        var question = s == null ? null : CareerEngine.ExamQuestion(s, code);
        if (question == null) return;
        // The airline comes from the exam question when it has one, otherwise from the active
        // company code.
        var number = (string?)question["flightNumber"] ?? "";
        var airline = (string?)question["airline"];
        if (string.IsNullOrEmpty(airline))
            airline = s!.ActiveCompanyOffer?.Code ?? "";
        // Simple plans are not offered for exams.
        var pick = await PickSource(false);
        if (pick == null) return;
        // Creating through MyBrief counts as a MyBrief source. Every other pick, including
        // CreateSimBrief, counts as SimBrief.
        var source = pick == PlanPick.MyBrief || pick == PlanPick.CreateMyBrief
            ? PlanSource.MyBrief : PlanSource.SimBrief;
        // Creation uses the rating code itself as the aircraft. Closing the continue dialog or a
        // failed MyBrief creation aborts before validation.
        if (pick == PlanPick.CreateSimBrief && !CreateWithSimBrief(Functions.SimbriefUrl(airline, number, code,
            (string?)question["dep"], (string?)question["arr"]),
            "career.exam.createHint", "career.joinExam"))
            return;
        if (pick == PlanPick.CreateMyBrief)
        {
            var parts = FlightParts(airline, number);
            if (!await CreateWithMyBrief(new MyBriefLink.Request
                {
                    Airline = parts.Airline,
                    FlightNumber = parts.FlightNo,
                    Callsign = parts.Airline + parts.FlightNo,
                    Aircraft = CareerRules.SimbriefType(code),
                    Origin = (string?)question["dep"],
                    Destination = (string?)question["arr"]
                }, examJoin)) return;
        }
        // The plan is validated before the fee confirmation, so the fee is only shown for a plan
        // that passed.
        var validated = await Run(examJoin, () => Functions.ValidateExamAsync(code, source));
        if (!validated.Success)
        {
            Dialogs.Error(Tr.T("career.joinExam"),
                Tr.T("career.err." + validated.Code)
                + (validated.Detail.Length > 0 ? "\n" + validated.Detail : ""),
                FindForm());
            return;
        }
        // The fee is read again from the current state at this point rather than from the snapshot
        // taken at the start.
        if (!Dialogs.Confirm(Tr.T("career.startExam"),
            Tr.F("career.exam.confirm", ("fee", Money(Functions.Engine.ExamFee(Save, code))))
            + "\n" + Tr.T("career.confirmAircraftLoaded"),
            Tr.T("career.startExam"), Tr.T("career.close"), owner: FindForm()))
            return;
        // 시험은 내장 비행이라 PAX 비행과 같은 승객 화면을 쓴다.
        PaxSession.Begin(false);
        await Run(examJoin, () => Functions.StartExamAsync(code));
    }

    /// <summary>
    /// Aircraft filters follow the company's fleet type ratings, or its supported training ratings
    /// when the fleet list is empty, or none.
    /// </summary>
    private void ShowRoster(CareerState s)
    {
        var required = s.ActiveCompanyOffer?.FleetTypeRatings is { Count: > 0 } fleet
            ? fleet
            : s.ActiveCompanyOffer?.SupportedTrainingRatings ?? [];
        // The key includes ownership, so gaining a license rebuilds the checks. For example,
        // "A320,B738|True,False".
        var key = string.Join(",", required) + "|"
            + string.Join(",", required.Select(r => CareerEngine.Owned(s, r)));
        // A rebuild replaces every aircraft check with a fresh checked one, so earlier choices are
        // reset only when the key changes.
        if (key != aircraftKey)
        {
            aircraftKey = key;
            foreach (var item in aircraftChecks) filters.Remove(item.Check);
            aircraftChecks.Clear();
            foreach (var rating in required)
            {
                var owned = CareerEngine.Owned(s, rating);
                var check = new SkCheck
                {
                    Text = UiText.From(() => rating + (owned ? ""
                        : " " + Tr.T("career.job.noLicenseNoBonus"))),
                    Checked = true
                };
                check.CheckedChanged += (_, _) => EnsureOneChecked(
                    aircraftChecks.Select(x => x.Check));
                aircraftChecks.Add((check, rating));
                filters.Add(check);
            }
        }
        // A pending accepted leg switches the roster to the job schedule and hides generation.
        // Otherwise the generated proposal is shown.
        var accepted = s.JobScheduleLegs.Any(l => l.IsPending);
        var displayed = accepted ? s.JobScheduleLegs : s.ScheduleLegs;
        rosterPanel.TitleRight = accepted ? (UiText)"career.accepted" : UiText.Raw("");
        roster.SetRows(displayed.Select(l => new[]
        {
            SkCell.Of(l.FlightNo + "  ·  " + l.Aircraft, l.Route
                + (l.Positioning == true ? "  (" + Tr.T("career.positioningLeg") + ")" : "")),
            SkCell.Of(Nm(l.DistanceNm)), SkCell.Of(l.Block), LegStatus(s, l)
        }.ToArray()));
        // Accept depends on the generated legs, not the displayed list, so it stays disabled until
        // a schedule has been generated.
        filters.Visible = !accepted && s.CanGenerateSchedule;
        generate.Visible = accept.Visible = !accepted;
        generate.Enabled = s.CanGenerateSchedule;
        accept.Enabled = s.ScheduleLegs.Count > 0;
        // The message is picked in order: blocked when accepted, a generate hint when empty, or a
        // relaxed notice when the last action widened the distance or aircraft filters.
        rosterMessage.Text = accepted ? (UiText)"career.scheduleBlocked"
            : displayed.Count == 0 ? (UiText)"career.job.generateHint"
            : s.LastCareerAction?["distanceRangeExpanded"]?.GetValue<bool>() == true
                || s.LastCareerAction?["aircraftFiltersRelaxed"]?.GetValue<bool>() == true
                ? (UiText)"career.scheduleRelaxed" : UiText.Raw("");
    }

    /// <summary>
    /// Maps a leg status to a tag cell. Any other status gives an empty cell.
    /// </summary>
    private static SkCell LegStatus(CareerState s, CareerLeg l)
    {
        switch (l.Status)
        {
            case "completed":
                // A completed leg marked unqualified is tagged as a warning instead of good.
                return SkCell.TagOf(Tr.T("career.leg.completed"),
                    l.Qualified == false ? Kind.Warn : Kind.Good);
            case "skipped": return SkCell.TagOf(Tr.T("career.leg.skipped"));
            case "inProgress": return SkCell.TagOf(Tr.T("career.leg.inProgress"), Kind.Primary);
            case "accepted": return SkCell.TagOf(Tr.T("career.leg.pending"), Kind.Info);
            default: return SkCell.Of("");
        }
    }

    /// <summary>
    /// The checked bands collapse into one span from the smallest Min to the largest Max. Short
    /// plus medium gives 0–1800, and any band including long gives Max 0.
    /// </summary>
    private ScheduleFilter Filter()
    {
        var selected = distanceChecks.Where(x => x.Check.Checked).ToList();
        var min = selected.Count == 0 ? 0 : selected.Min(x => x.Min);
        // With no band checked, which EnsureOneChecked prevents, both limits fall back to 0.
        var max = selected.Count != 0 && selected.Any(x => x.Max == 0)
            ? 0 : selected.Count == 0 ? 0 : selected.Max(x => x.Max);
        var planes = aircraftChecks.Where(x => x.Check.Checked).Select(x => x.Aircraft).ToList();
        // When every aircraft check is on, an empty list is sent, which is the same list sent when
        // the company has no ratings.
        if (planes.Count == aircraftChecks.Count) planes.Clear();
        return new ScheduleFilter { MinDistanceNm = min, MaxDistanceNm = max, Aircraft = planes };
    }

    /// <summary>
    /// A failure to launch the link is logged and swallowed, so the create flow still reaches its
    /// continue dialog.
    /// </summary>
    private static void Open(string url)
    {
        try { Process.Start(url); }
        catch (Exception e) { log.Warning(e, "Open {Url} failed", url); }
    }

    /// <summary>
    /// The enum order has no effect on the dialog order, which PickSource's order list sets.
    /// </summary>
    private enum PlanPick
    {
        SimBrief,
        MyBrief,
        CreateSimBrief,
        CreateMyBrief,
        Simple
    }
}
