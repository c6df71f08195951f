using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Core.Auth;
using quadaTro.Core.Backend;
using quadaTro.Core.Career;
using quadaTro.Core.Plan;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.Career;
using Xunit;

namespace quadaTro.Tests.Career;

/// <summary>The career jobs through CareerFunctions as the program's container builds it.</summary>
[Collection("License")]
public sealed class CareerFunctionsTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test, so every test gets its own scope, container and save
    /// directory.
    /// </summary>
    private readonly CareerScope scope = new();

    public void Dispose()
    {
        // License is shared static state, which is why the class sits in the "License" collection;
        // it is put back to Checking so the next test does not inherit this test's licence.
        License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
        // The scope goes first; the directory is then removed recursively because saves and
        // restore rollbacks leave files in it, and the existence check covers tests that never
        // wrote one.
        scope.Dispose();
        if (Directory.Exists(scope.Dir)) Directory.Delete(scope.Dir, true);
    }

    private async Task<CareerState> SetUp()
    {
        var f = scope.Functions;
        await f.LoadAsync();
        // The returned save is changed in place by later tests to set up their cases, such as
        // marking a rating owned.
        var r = await f.CreateProfileAsync("Ada Lane", "US-123456", "US", scope.Store.Offers.First(o => o.Code == "SKW"), "KSLC", "E175");
        // The result code is the failure message, so a refused setup shows why.
        Assert.True(r.Success, r.Code);
        return scope.Store.Save;
    }

    /// <summary>Puts a flown flight into the score and landing stores, as the flight's scoring does.</summary>
    private void Flown(int score, int landing, string arrival, string type = "E75L", int airSeconds = 3600)
    {
        // All three stores are filled, since a submit with no score or landing is refused. The
        // default air time of 3600 seconds is one hour.
        scope.Services.GetRequiredService<FlightScoreStore>().Score = new FlightScoreReport { Total = score, AirTimeSeconds = airSeconds };
        scope.Services.GetRequiredService<LandingStore>().Analysis = new LandingAnalysis { Airport = arrival, CombinedScore = landing };
        scope.Services.GetRequiredService<FlightRuntimeStore>().AircraftCode = type;
    }

    private void SimplePlan(string dep, string arr)
    {
        var plan = scope.Services.GetRequiredService<FlightPlanStore>();
        plan.AirlineCode = "SKW";
        plan.CruiseAltitude = 33000;
        // A manual plan carries only the two airports; the flight start compares them with the
        // accepted leg.
        SimBrief.Set(new FlightPlan { Manual = true, Origin = dep, Arrival = arr });
    }

    [Fact]
    public async Task Without_a_save_the_setup_is_asked_for_and_a_created_career_is_saved_and_read_back()
    {
        var f = scope.Functions;
        await f.LoadAsync();
        Assert.Equal(CareerLoadState.NeedSetup, scope.Store.LoadState);
        // A new pilot needs at least one eligible tier-1 offer that trains some rating, or setup
        // has nothing to offer.
        Assert.Contains(scope.Store.Offers, o => o.Eligible && o.Tier == 1 && o.SupportedTrainingRatings.Count > 0);

        await SetUp();

        Assert.Equal(CareerLoadState.Ready, scope.Store.LoadState);
        Assert.Equal("career.msg.profileCreated", scope.Store.Message);
        Assert.True(File.Exists(f.SavePath));
        // A second scope on the same directory reads the file from disk, so these checks prove
        // what was saved rather than what is in memory.
        using var again = new CareerScope(scope.Dir);
        await again.Functions.LoadAsync();
        Assert.Equal(CareerLoadState.Ready, again.Store.LoadState);
        Assert.Equal("Ada Lane", again.Store.Save.PilotName);
        Assert.Equal("training", again.Store.Save.LicenseState["E175"]);
    }

    [Fact]
    public async Task A_damaged_save_fails_to_load_and_the_check_says_so()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(scope.Functions.SavePath));
        File.WriteAllText(scope.Functions.SavePath, "{ not json");

        await scope.Functions.LoadAsync();

        Assert.Equal(CareerLoadState.Failed, scope.Store.LoadState);
        Assert.NotEqual("", scope.Store.Error);
        Assert.Equal("corrupted", scope.Functions.CheckLocalSave().Code);
    }

    [Fact]
    public async Task A_generated_schedule_is_accepted_and_flown_with_a_simple_plan_then_settled_and_saved()
    {
        var f = scope.Functions;
        var s = await SetUp();
        // The rating is marked owned by hand so the schedule can be flown without the exam first.
        s.LicenseState["E175"] = "owned";
        Assert.True((await f.GenerateScheduleAsync(new ScheduleFilter())).Success);
        Assert.True((await f.AcceptScheduleAsync()).Success);
        var leg = CareerEngine.ActiveLeg(s);

        // The arrival differs from the leg's, so the start is refused as planMismatch and no
        // session opens.
        SimplePlan(leg.Dep, "KJFK");
        var mismatch = await f.StartFlightAsync(true, PlanSource.SimBrief);
        Assert.Equal("planMismatch", mismatch.Code);
        Assert.False(s.CareerFlightSession.Active);

        SimplePlan(leg.Dep, leg.Arr);
        Assert.True((await f.StartFlightAsync(true, PlanSource.SimBrief)).Success);
        Assert.Equal(CareerSubmitKind.CareerFlight, f.SubmitKind);
        Assert.True(f.CurrentPlanMatchesLeg);

        Flown(85, 80, leg.Arr);
        var (kind, result, _) = await f.SubmitAsync();

        Assert.Equal(BackendResultKind.CareerFlightSubmitted, kind);
        Assert.True(result.Success);
        var settlement = scope.Store.Settlement;
        Assert.False(settlement.NoCount);
        Assert.Equal(leg.FlightNo, settlement.FlightNo);
        // The submit kind returns to None once the flight is settled.
        Assert.Equal(CareerSubmitKind.None, f.SubmitKind);
        using var again = new CareerScope(scope.Dir);
        await again.Functions.LoadAsync();
        Assert.Equal(1, again.Store.Save.TotalLegs);
        Assert.Equal(leg.Arr, again.Store.Save.CurrentLocation);
        Assert.Equal(s.Balance, again.Store.Save.Balance);
    }

    [Fact]
    public async Task A_flight_without_a_score_or_landing_cannot_be_submitted()
    {
        await SetUp();

        var (kind, result, unreported) = await scope.Functions.SubmitAsync();

        Assert.Equal(BackendResultKind.DispatchMissing, kind);
        Assert.False(result.Success);
        // The reasons come back translated, so the check looks them up through the same text
        // table.
        Assert.Contains(quadaTro.Core.I18n.Tr.T("career.submit.noScore"), unreported);
    }

    [Fact]
    public async Task The_exam_flight_is_graded_on_submit_and_grants_the_rating()
    {
        var f = scope.Functions;
        var s = await SetUp();
        var option = f.Engine.ExamFlights(s, "E175").First();
        await f.SelectExamFlightAsync("E175", option);
        Assert.True((await f.StartExamAsync("E175")).Success);
        Assert.Equal(CareerSubmitKind.Exam, f.SubmitKind);
        // Starting the exam also launches the simulator host.
        Assert.True(scope.Services.GetRequiredService<ISimHost>().Running);

        Flown(80, 75, option.Arr);
        var (kind, result, _) = await f.SubmitAsync();

        Assert.Equal(BackendResultKind.ExamSubmitted, kind);
        Assert.Equal("examPassed", result.Code);
        Assert.True(CareerEngine.Owned(s, "E175"));
    }

    [Fact]
    public async Task Failed_actions_report_their_error_key_on_the_store()
    {
        await SetUp();

        // A pilot just set up counts as rested, so a vacation is refused.
        var r = await scope.Functions.BuyShopItemAsync("vacation");

        Assert.False(r.Success);
        Assert.Equal("career.err.rested", scope.Store.Message);
        Assert.True(scope.Store.MessageIsError);
    }

    [Fact]
    public async Task Cloud_backups_need_a_subscription_and_a_signed_in_account()
    {
        await SetUp();
        var f = scope.Functions;

        // The subscription is checked before sign-in, so both calls fail on it first; with a
        // subscription but no activation email the account counts as not signed in.
        Assert.Equal("not_subscribed", (await f.CloudListAsync()).Code);
        Assert.Equal("not_subscribed", (await f.CloudBackupAsync(false)).Code);

        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, SubscriptionActive = true });
        Assert.Equal("not_signed_in", (await f.CloudListAsync()).Code);
    }

    [Fact]
    public async Task A_career_backed_up_to_the_cloud_is_listed_restored_over_a_new_career_and_deleted()
    {
        await SetUp();
        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, SubscriptionActive = true });
        scope.Services.GetRequiredService<SettingsStore>().Current.ActivationEmail = "pilot@example.org";
        var f = scope.Functions;
        Assert.True((await f.CloudBackupAsync(false)).Ok);
        // The local save is deleted and a different career created, so the restore is seen
        // replacing another pilot.
        await f.DeleteSaveAsync();
        Assert.True((await f.CreateProfileAsync("Bo Park", "US-654321", "US", scope.Store.Offers.First(o => o.Code == "SKW"), "KSLC", "E175")).Success);

        var list = await f.CloudListAsync();
        var kept = Assert.Single(list.Entries);
        Assert.Equal(("Ada Lane", false), (kept.PilotName, kept.IsAuto));
        Assert.True(kept.StateBytes > 0 && list.KeepManual > 0 && list.KeepAuto > 0);
        var restored = await f.CloudRestoreAsync(kept.BackupId);
        Assert.True(restored.Ok, restored.Code);
        Assert.Equal("Ada Lane", scope.Store.Save.PilotName);
        Assert.True(File.Exists(restored.RollbackPath));

        Assert.Equal(1, (await f.CloudDeleteAsync(kept.BackupId)).Deleted);
        // Once deleted, the same backup id can no longer be restored.
        Assert.Equal("not_found", (await f.CloudRestoreAsync(kept.BackupId)).Code);
        Assert.Empty((await f.CloudListAsync()).Entries);
    }

    [Fact]
    public async Task A_simbrief_start_without_a_username_reports_it_and_opens_nothing()
    {
        var f = scope.Functions;
        var s = await SetUp();
        s.LicenseState["E175"] = "owned";
        await f.GenerateScheduleAsync(new ScheduleFilter());
        await f.AcceptScheduleAsync();

        // A fresh scope has no SimBrief username, so a start with false is refused before any
        // session opens.
        var r = await f.StartFlightAsync(false, PlanSource.SimBrief);

        Assert.Equal("no_username", r.Code);
        Assert.Equal("career.err.no_username", scope.Store.Message);
        Assert.False(s.CareerFlightSession.Active);
    }

    [Fact]
    public async Task Every_text_the_career_builds_at_run_time_has_English()
    {
        quadaTro.Forms.ComponentRegistry.LoadModules();
        var s = await SetUp();
        // These keys are only built by joining strings at run time. The ranges give levels 1 to 7,
        // company ranks 0 to 5, and a subject and a body for each mail kind.
        var keys = s.Achievements.SelectMany(a => new[] { "career.ach." + a.Id, "career.ach." + a.Id + ".detail" })
            .Concat(Enumerable.Range(1, 7).Select(i => "career.level." + i))
            .Concat(Enumerable.Range(0, 6).Select(i => "career.companyRank." + i))
            .Concat(CareerStats.AllContinents.Select(c => "career.continent." + c))
            .Concat(new[] { "legs", "hours", "landings", "airports", "distance" }.Select(t => "career.challenge." + t))
            .Concat(new[] { "welcome", "trainingStarted", "examPassed", "examFailed", "applicationAccepted", "applicationRejected", "signed",
                "achievement", "challenge", "mission", "contractDone", "warning", "suspended", "fired", "promotion" }
                .SelectMany(m => new[] { "career.mail." + m + ".subject", "career.mail." + m + ".body" }))
            .Concat(new[] { "system", "hr", "training", "ops" }.Select(m => "career.mail.from." + m))
            .Concat(new[] { "career.fine.category.penalties", "career.fine.advice.penalties" })
            .Concat(new[] { "unemployed", "suspended", "fatigued", "examInProgress", "wrongLocation", "planMismatch", "no_username" }.Select(e => "career.err." + e));

        Assert.Empty(keys.Where(k => !quadaTro.Core.I18n.Tr.Has(k)));
    }
}
