using System.Text.Json;
using quadaTro.Core.Backend;
using quadaTro.Core.Career;
using quadaTro.Core.Data;
using quadaTro.Core.I18n;
using quadaTro.Core.Plan;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.History;
using quadaTro.Functions.Plan;
using Serilog;

namespace quadaTro.Functions.Career;

/// <summary>
/// The career as the pages drive it: loads and saves the career file, runs each action through the
/// <see cref="CareerEngine"/>, publishes the outcome on the <see cref="CareerStore"/> (Message is a
/// career.msg.* or career.err.* key), checks flight plans against legs and submits flights.
/// </summary>
public sealed partial class CareerFunctions
{
    private static readonly ILogger log = Log.ForContext<CareerFunctions>();
    private static readonly JsonSerializerOptions Json = new() { WriteIndented = true };
    private readonly CareerStore store;
    private readonly PlanFunctions plans;
    private readonly ISimHost sim;
    private readonly FlightRuntimeStore runtime;
    private readonly FlightScoreStore scores;
    private readonly LandingStore landings;
    private readonly FlightLogFunctions flightLog;

    public CareerFunctions(CareerStore store, CareerEngine engine, CareerData data, CareerCloud cloud, PlanFunctions plans,
        ISimHost sim, FlightRuntimeStore runtime, FlightScoreStore scores, LandingStore landings, FlightLogFunctions flightLog)
    {
        this.store = store;
        Engine = engine;
        Data = data;
        Cloud = cloud;
        this.plans = plans;
        this.sim = sim;
        this.runtime = runtime;
        this.scores = scores;
        this.landings = landings;
        this.flightLog = flightLog;
    }

    public CareerEngine Engine { get; }

    public CareerData Data { get; }

    public CareerCloud Cloud { get; }

    /// <summary>The career save file.</summary>
    public string SavePath => store.FilePath;

    public CareerSubmitKind SubmitKind => store.Save switch
    {
        { LicenseExamSession.Active: true } => CareerSubmitKind.Exam,
        { CareerFlightSession.Active: true } => CareerSubmitKind.CareerFlight,
        _ => CareerSubmitKind.None,
    };

    /// <summary>The type rating of the aircraft loaded in the simulator; empty when none is known.</summary>
    public string LoadedRating => CareerRules.RatingFromAircraftText(runtime.AircraftCode) ?? CareerRules.RatingFromAircraftText(sim.AircraftTitle) ?? "";

    /// <summary>The current flight plan flies the next leg.</summary>
    public bool CurrentPlanMatchesLeg => store.Save is { } s && CareerEngine.ActiveLeg(s) is { } l && PlanMismatch(l.Dep, l.Arr) == null;

    // ── Load and save ──

    public Task LoadAsync()
    {
        store.LoadState = CareerLoadState.Loading;
        store.Offers = Engine.Offers(null);
        if (!File.Exists(SavePath))
        {
            store.Save = null;
            store.LoadState = CareerLoadState.NeedSetup;
            return Task.CompletedTask;
        }
        try
        {
            var s = Parse(File.ReadAllText(SavePath));
            Commit(s);
            store.Error = "";
            store.LoadState = CareerLoadState.Ready;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or JsonException or InvalidDataException)
        {
            log.Warning(e, "Reading the career save {Path} failed", SavePath);
            store.Save = null;
            store.Error = e.Message;
            store.LoadState = CareerLoadState.Failed;
        }
        return Task.CompletedTask;
    }

    public Task ReloadAsync() => LoadAsync();

    /// <summary>A save read back; one without a pilot is not a save.</summary>
    private static CareerState Parse(string json)
        => JsonSerializer.Deserialize<CareerState>(json, Json) is { PilotName.Length: > 0 } s ? s : throw new InvalidDataException("incomplete career save");

    /// <summary>Lets time pass on the save, writes it and shows it.</summary>
    private bool Commit(CareerState s)
    {
        Engine.Tick(s);
        var written = Write(s);
        store.Offers = Engine.Offers(s);
        store.Save = s;
        return written;
    }

    /// <summary>Writes beside the file first, so a failed write leaves the old save whole.</summary>
    private bool Write(CareerState s)
    {
        try
        {
            JsonFiles.Write(SavePath, s, Json);
            return true;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            log.Warning(e, "Writing the career save {Path} failed", SavePath);
            return false;
        }
    }

    /// <summary>Runs an action on the save, saves, and reports the outcome on the store.</summary>
    private Task<CareerResult> Do(Func<CareerState, CareerResult> action)
    {
        var s = store.Save;
        if (s == null) return Task.FromResult(Report(CareerResult.Fail("noSave")));
        var r = action(s);
        if (!Commit(s) && r.Success) r = CareerResult.Fail("saveFailed");
        return Task.FromResult(Report(r));
    }

    private CareerResult Report(CareerResult r)
    {
        store.MessageIsError = !r.Success;
        store.Message = r.Success ? (r.Code.Length > 0 ? "career.msg." + r.Code : "") : "career.err." + r.Code;
        return r;
    }

    public Task<CareerResult> CreateProfileAsync(string name, string code, string iso, AirlineOffer? offer, string? hub, string? rating)
    {
        var (s, r) = Engine.Create(name, code, iso, offer, hub, rating);
        if (s != null)
        {
            if (!Commit(s)) r = CareerResult.Fail("saveFailed");
            store.LoadState = CareerLoadState.Ready;
        }
        return Task.FromResult(Report(r));
    }

    /// <summary>Deletes the save on this computer; the setup starts again.</summary>
    public Task<CareerResult> DeleteSaveAsync()
    {
        try
        {
            if (File.Exists(SavePath)) File.Delete(SavePath);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            return Task.FromResult(Report(CareerResult.Fail("saveFailed", e.Message)));
        }
        store.Save = null;
        store.LoadState = CareerLoadState.NeedSetup;
        return Task.FromResult(Report(CareerResult.Ok("saveReset")));
    }

    // ── Flights ──

    /// <summary>Why the current plan does not fly dep→arr, or null when it does.</summary>
    private static string? PlanMismatch(string dep, string arr)
    {
        var plan = SimBrief.Current;
        var from = FlightPlan.IcaoOf(plan?.Origin);
        var to = FlightPlan.IcaoOf(plan?.Arrival);
        return string.Equals(from, dep, StringComparison.OrdinalIgnoreCase) && string.Equals(to, arr, StringComparison.OrdinalIgnoreCase)
            ? null : $"{dep} -> {arr}  ≠  {(from.Length > 0 ? from : "--")} -> {(to.Length > 0 ? to : "--")}";
    }

    /// <summary>Takes the plan from its source (or the simple mode's) and checks it flies dep→arr.</summary>
    private async Task<CareerResult> PreparePlanAsync(bool simple, PlanSource source, string dep, string arr)
    {
        var prepared = simple ? plans.PrepareSimpleStart() : await plans.PrepareSimBriefStartAsync(source);
        if (!prepared.Success) return CareerResult.Fail(prepared.Reason, prepared.Message);
        return PlanMismatch(dep, arr) is { } detail ? CareerResult.Fail("planMismatch", detail) : CareerResult.Ok();
    }

    /// <summary>Takes the plan for the next leg and opens its flight.</summary>
    public async Task<CareerResult> StartFlightAsync(bool simple, PlanSource source)
    {
        if (store.Save is not { } s || CareerEngine.ActiveLeg(s) is not { } leg) return Report(CareerResult.Fail("noActiveLeg"));
        var problem = CareerEngine.ReadinessProblem(s);
        if (problem.Length > 0) return Report(CareerResult.Fail(problem));
        var plan = await PreparePlanAsync(simple, source, leg.Dep, leg.Arr);
        if (!plan.Success) return Report(plan);
        return await Do(x => Engine.StartLeg(x, simple));
    }

    /// <summary>Connects to the simulator for the open flight.</summary>
    public Task<CareerResult> ConnectAsync()
    {
        if (SubmitKind == CareerSubmitKind.None) return Task.FromResult(Report(CareerResult.Fail("noSession")));
        if (!sim.Running) sim.Start();
        return Task.FromResult(Report(CareerResult.Ok("")));
    }

    /// <summary>Connects the open flight again, taking a plan first unless the current one flies the leg.</summary>
    public async Task<CareerResult> ConnectFlightAsync(bool simple, PlanSource source)
    {
        if (store.Save is not { CareerFlightSession.Active: true } s || CareerEngine.ActiveLeg(s) is not { } leg)
            return Report(CareerResult.Fail("noSession"));
        if (!CurrentPlanMatchesLeg)
        {
            var plan = await PreparePlanAsync(simple, source, leg.Dep, leg.Arr);
            if (!plan.Success) return Report(plan);
        }
        return await ConnectAsync();
    }

    /// <summary>The SimBrief dispatch page for a career flight, in the rating's aircraft type.</summary>
    public string SimbriefUrl(string? airline, string? flightNo, string rating, string? dep, string? arr)
    {
        var number = flightNo ?? "";
        var digit = number.IndexOfAny("0123456789".ToCharArray());
        return PlanFunctions.SimBriefDispatchUrl(airline ?? "", digit >= 0 ? number.Substring(digit) : number, dep ?? "", arr ?? "", 0)
            + "&type=" + Uri.EscapeDataString(CareerRules.SimbriefType(rating));
    }

    public Task<CareerResult> CancelFlightAsync() => Do(Engine.CancelSession);

    public Task<CareerResult> SkipLegAsync() => Do(Engine.Skip);

    /// <summary>Checks the exam flight's plan from a source.</summary>
    public async Task<CareerResult> ValidateExamAsync(string code, PlanSource source)
    {
        if (store.Save is not { } s || CareerEngine.ExamQuestion(s, code) is not { } q) return Report(CareerResult.Fail("noExamFlight"));
        return Report(await PreparePlanAsync(false, source, (string?)q["dep"] ?? "", (string?)q["arr"] ?? ""));
    }

    /// <summary>Starts the exam and connects to the simulator.</summary>
    public async Task<CareerResult> StartExamAsync(string code)
    {
        var r = await Do(s => Engine.StartExam(s, code));
        if (r.Success && !sim.Running) sim.Start();
        return r;
    }

    /// <summary>
    /// The footer's submit: grades an exam flight or settles a career leg (the settlement goes to
    /// the store for the career page to show); without either, the flight needs nothing from the
    /// career. A flight without a score and a landing cannot be submitted.
    /// </summary>
    public async Task<(BackendResultKind Kind, CareerResult Result, string Unreported)> SubmitAsync()
    {
        var kind = SubmitKind;
        var report = FlightReport(out var missing);
        if (report == null) return (BackendResultKind.DispatchMissing, Report(CareerResult.Fail("noFlightData")), missing);
        // The submitted flight goes into the logbook, a career one marked as such.
        await flightLog.SubmitAsync(kind != CareerSubmitKind.None);
        switch (kind)
        {
            case CareerSubmitKind.Exam:
                return (BackendResultKind.ExamSubmitted, await Do(s => Engine.GradeExam(s, report)), "");
            case CareerSubmitKind.CareerFlight:
                CareerSettlement? settlement = null;
                var r = await Do(s => (settlement = Engine.Settle(s, report)).NoCount ? CareerResult.Ok("notCounted") : CareerResult.Ok("flightSettled"));
                store.Settlement = settlement;
                await AutoBackupAsync();
                return (BackendResultKind.CareerFlightSubmitted, r, "");
            default:
                return (BackendResultKind.Submitted, CareerResult.Ok(), "");
        }
    }

    /// <summary>Fine per penalty point a mistake costs.</summary>
    private const double FinePerPoint = 20;

    /// <summary>The flight just flown from the score, the landing and the simulator; null with what is missing.</summary>
    private CareerFlightReport? FlightReport(out string missing)
    {
        var score = scores.Score;
        var landing = landings.Analysis;
        missing = string.Join(Environment.NewLine, new[] { score == null ? "career.submit.noScore" : null, landing == null ? "career.submit.noLanding" : null }
            .Where(k => k != null).Select(k => Tr.T(k!)));
        if (score == null || landing == null) return null;
        var fines = new List<CareerSettlement.Item>();
        var section = "";
        foreach (var row in score.Rows)
        {
            if (row.Kind == ScoreRowKind.PenaltySection) section = row.Key;
            else if (row.Kind == ScoreRowKind.Penalty && row.Score > 0)
                fines.Add(new CareerSettlement.Item { Key = row.Key, Category = section, Amount = row.Score * FinePerPoint });
        }
        return new CareerFlightReport
        {
            Score = score.Total, LandingScore = landing.CombinedScore, AirTimeSeconds = score.AirTimeSeconds, Arrival = landing.Airport,
            AircraftType = runtime.AircraftCode.Length > 0 ? runtime.AircraftCode : sim.AircraftTitle, CabinScore = score.CabinScore, Fines = fines,
        };
    }
}
