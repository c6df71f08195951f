using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using quadaTro.Core.Career;
using quadaTro.Core.Plan;
using quadaTro.Core.State;
using quadaTro.Forms;
using quadaTro.Forms.Pages.Career;
using quadaTro.Functions.Career;
using Xunit;
using static quadaTro.Tests.Elements;

namespace quadaTro.Tests.Career;

/// <summary>The career page as the navigator builds it from the program's container, driven through its own controls.</summary>
[Collection("License")]
public sealed class CareerPageTests : IDisposable
{
    private readonly CareerScope scope = new();
    private SkSurface surface;
    private CareerPage page;

    public void Dispose()
    {
        // The surface is null when a test failed before Open.
        surface?.Dispose();
        License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
        scope.Dispose();
        if (Directory.Exists(scope.Dir)) Directory.Delete(scope.Dir, true);
    }

    /// <summary>
    /// A renamed private field makes GetField return null, and this then throws instead of failing
    /// an assert.
    /// </summary>
    private static T Field<T>(object o, string name)
        => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(o);

    /// <summary>
    /// Single fails unless the page holds exactly one view of that type.
    /// </summary>
    private T View<T>() where T : CareerView => Field<List<CareerView>>(page, "views").OfType<T>().Single();

    /// <summary>Opens the career page the way the shell does and shows it on a surface.</summary>
    private void Open()
    {
        ComponentRegistry.LoadModules();
        page = OpenPage<CareerPage>(scope.Services, "career");
        surface = Show(page, new Size(1400, 900));
    }

    private void Click(SkElement e)
    {
        surface.UpdateLayout();
        // A hidden or disabled control would swallow the press silently; this makes the test say
        // so.
        Assert.True(e.Visible && e.Enabled, "the control can be pressed");
        Press(surface, e);
    }

    /// <summary>Presses the button cell of a table row: across the row from the right until it answers.</summary>
    private void ClickCell(SkTable table, int row)
    {
        surface.UpdateLayout();
        var hit = false;
        void Hit(int r, int c) => hit = true;
        table.CellButtonClick += Hit;
        var b = table.RowBounds(row);
        // Table coordinates are turned into surface coordinates through SurfaceOffset. The scan
        // starts 4 in from the right edge and steps left by 6 on the row's middle line until a
        // cell button fires, since the button's column differs per table.
        for (var x = b.Right - 4; x > b.Left && !hit; x -= 6)
        {
            Tap(surface, new PointF(table.SurfaceOffset.X + x, table.SurfaceOffset.Y + b.Top + b.Height / 2));
        }
        // The handler is removed so later taps on the same table are not counted.
        table.CellButtonClick -= Hit;
        Assert.True(hit, "the row has a button");
    }

    /// <summary>Shows a career module as picking its tab does.</summary>
    private void Module(int index)
    {
        Field<SkTabStrip>(page, "modules").SelectedIndex = index;
        // The page is told it was activated, as it would be when its tab is picked, and the layout
        // is refreshed before anything is pressed.
        page.OnActivated();
        surface.UpdateLayout();
    }

    private static SkKey Key(SkElement root, string textKey)
        => Tree(root).OfType<SkKey>().Single(k => k.Text.Resolve() == quadaTro.Core.I18n.Tr.T(textKey));

    /// <summary>Picks an option of a drop-down as its menu does.</summary>
    private static void Pick(SkSelect select, int index)
    {
        // A field-like event is stored in a private field of the same name. Setting SelectedIndex
        // alone is not relied on to raise it, so the stored handler is invoked by hand as the
        // menu's pick does. With no subscriber the field is null and this throws.
        var changed = (EventHandler<int>)typeof(SkSelect).GetField("SelectedChanged", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(select);
        select.SelectedIndex = index;
        changed(select, index);
    }

    private void Flown(int score, int landing, string arrival)
    {
        // 5400 seconds of air time is an hour and a half.
        scope.Services.GetRequiredService<FlightScoreStore>().Score = new FlightScoreReport { Total = score, AirTimeSeconds = 5400 };
        scope.Services.GetRequiredService<LandingStore>().Analysis = new LandingAnalysis { Airport = arrival, CombinedScore = landing };
        scope.Services.GetRequiredService<FlightRuntimeStore>().AircraftCode = "E75L";
    }

    /// <summary>Sets up a pilot through the setup view, as a new player does.</summary>
    private CareerState SetUpThroughThePage()
    {
        // A permanent licence unlocks the page; without one the setup view would not show.
        License.Set(new LicenseInfo { Kind = LicenseKind.Permanent });
        Open();
        var setup = Field<SetupView>(page, "setup");
        Assert.True(setup.Visible);
        Field<SkTextBox>(setup, "name").Text = "Ada Lane";
        Click(Field<SkKey>(setup, "create"));
        Assert.Equal(CareerLoadState.Ready, scope.Store.LoadState);
        return scope.Store.Save;
    }

    [Fact]
    public void Without_a_purchase_the_career_page_shows_its_lock()
    {
        // A default LicenseInfo leaves the page locked. Setting a licence afterwards shows the
        // content without reopening the page.
        License.Set(new LicenseInfo());
        Open();
        Assert.False(page.Children[0].Visible);

        License.Set(new LicenseInfo { Kind = LicenseKind.Permanent });

        Assert.True(page.Children[0].Visible);
    }

    [Fact]
    public async Task A_pilot_set_up_on_the_page_flies_an_accepted_schedule_leg_whose_settlement_is_shown_saved_and_read_back()
    {
        var s = SetUpThroughThePage();
        Assert.Equal("SKW", s.ActiveCompanyId);
        Assert.Equal("United States", s.ActiveCompanyOffer.Country);
        Assert.True(File.Exists(scope.Functions.SavePath));
        var f = scope.Functions;

        // The sponsored rating's exam, flown and submitted from the footer.
        var option = f.Engine.ExamFlights(s, "E175").First();
        // The rating has to be owned before the job page can fly a schedule leg; here it is earned
        // rather than set by hand.
        await f.SelectExamFlightAsync("E175", option);
        await f.StartExamAsync("E175");
        Assert.True(Field<Flex>(page, "examBox").Visible);
        Flown(85, 80, option.Arr);
        await f.SubmitAsync();
        Assert.True(CareerEngine.Owned(s, "E175"));

        // The job page: generate and accept a schedule.
        Module(2);
        var job = View<JobView>();
        Assert.True(job.Visible);
        Click(Field<SkKey>(job, "generate"));
        Assert.NotEmpty(s.ScheduleLegs);
        Assert.True(Field<SkTable>(job, "roster").RowCount > 0);
        Click(Field<SkKey>(job, "accept"));
        var leg = CareerEngine.ActiveLeg(s);
        Assert.Equal("accepted", leg.Status);

        // The leg's flight opens with a simple plan for it, as the job page's plan choice leads to.
        var plan = scope.Services.GetRequiredService<FlightPlanStore>();
        (plan.AirlineCode, plan.CruiseAltitude) = ("SKW", 33000);
        SimBrief.Set(new FlightPlan { Manual = true, Origin = leg.Dep, Arrival = leg.Arr });
        Assert.True((await f.StartFlightAsync(true, PlanSource.SimBrief)).Success);
        Assert.True(Field<SkKey>(job, "connect").Visible);

        // The footer submits the flight; the settlement dialog comes up on the job module.
        Flown(88, 82, leg.Arr);
        // The returned function answers the dialog and gives back its text: flight number, a
        // middle dot with two spaces either side, then the route.
        var answered = AnswerDialogs();
        var (kind, result, _) = await f.SubmitAsync();
        Assert.Equal(quadaTro.Core.Backend.BackendResultKind.CareerFlightSubmitted, kind);
        Assert.True(result.Success);
        Assert.Equal(leg.FlightNo + "  ·  " + leg.Route, answered());
        // With the page open the settlement is cleared once its dialog is answered; the functions
        // test, with no page, still finds it set.
        Assert.Null(scope.Store.Settlement);
        Assert.Equal("completed", leg.Status);

        using var again = new CareerScope(scope.Dir);
        await again.Functions.LoadAsync();
        Assert.Equal(1, again.Store.Save.TotalLegs);
        Assert.Equal(s.Balance, again.Store.Save.Balance);
        Assert.Equal(leg.Arr, again.Store.Save.CurrentLocation);
    }

    [Fact]
    public void Every_module_shows_the_save()
    {
        var s = SetUpThroughThePage();
        Module(0);
        var modules = Field<SkTabStrip>(page, "modules");
        Assert.True(modules.Bounds.Height > modules.Bounds.Width, "the modules stand in the left column");
        // Ten modules, indices 0 to 9; exactly one view shows at a time.
        for (var i = 0; i < 10; i++)
        {
            Module(i);
            Assert.Single(Field<List<CareerView>>(page, "views"), v => v.Visible);
        }
        // The label is the name, three spaces, the pilot code, then " / US".
        Assert.Equal(s.PilotName + "   " + s.PilotCode + " / US", Field<SkLabel>(View<DashboardView>(), "pilot").Text.Resolve());
    }

    [Fact]
    public void The_dashboard_pays_off_the_debt_and_moves_the_home_base()
    {
        var s = SetUpThroughThePage();
        // The balance is set to the debt plus 100, so paying it off in full leaves exactly 100.
        s.Balance = s.TrainingDebt + 100;
        Module(0);
        var dashboard = View<DashboardView>();
        var attention = Field<SkTable>(dashboard, "attention");

        // The pay-off action is in the last row of the attention table.
        ClickCell(attention, attention.RowCount - 1);

        Assert.Equal(0, s.TrainingDebt);
        Assert.Equal(100, s.Balance);
        Pick(Field<SkSelect>(dashboard, "hub"), 1);
        Assert.Equal("KDEN", s.HomeBase);
    }

    [Fact]
    public void The_mailbox_marks_every_mail_read()
    {
        var s = SetUpThroughThePage();
        Module(1);
        // A new career starts with unread mail, so there is something to mark read.
        Assert.Contains(s.Mail, m => !m.Read);

        Click(Field<SkKey>(View<MailView>(), "readAll"));

        Assert.All(s.Mail, m => Assert.True(m.Read));
    }

    [Fact]
    public void The_job_page_uses_an_energy_drink_and_skips_a_leg()
    {
        var s = SetUpThroughThePage();
        s.PurchasedEnergyDrinks = 1;
        s.Fatigue = 30;
        scope.Functions.GenerateScheduleAsync(new ScheduleFilter());
        scope.Functions.AcceptScheduleAsync();
        var leg = CareerEngine.ActiveLeg(s);
        Module(2);
        var job = View<JobView>();

        Click(Field<SkKey>(job, "energy"));
        // The drink takes fatigue from 30 to 5, that is 25 off.
        Assert.Equal(5, s.Fatigue);

        var answered = AnswerDialogs();
        Click(Field<SkKey>(job, "skip"));
        answered();
        Assert.Equal("skipped", leg.Status);
        // A skipped leg still moves the pilot to its arrival.
        Assert.Equal(leg.Arr, s.CurrentLocation);
    }

    [Fact]
    public void The_licences_page_starts_a_type_rating_course()
    {
        var s = SetUpThroughThePage();
        s.Balance = 20000;
        Module(4);

        var answered = AnswerDialogs();
        // Rows follow the order of CareerRules.Ratings. The course costs 8000: 20000 drops to
        // 12000.
        ClickCell(Field<SkTable>(View<LicensesView>(), "table"), CareerRules.Ratings.ToList().FindIndex(r => r.Code == "ATR72"));
        answered();

        Assert.Equal("training", s.LicenseState["ATR72"]);
        Assert.Equal(12000, s.Balance);
    }

    [Fact]
    public void The_shop_sells_an_energy_drink()
    {
        var s = SetUpThroughThePage();
        s.Balance = 1000;
        Module(5);

        // Row 1 is the energy drink, which costs 180: 1000 drops to 820.
        ClickCell(Field<SkTable>(View<ShopView>(), "items"), 1);

        Assert.Equal(1, s.PurchasedEnergyDrinks);
        Assert.Equal(820, s.Balance);
    }

    [Fact]
    public void The_market_sends_an_application_to_the_chosen_airline()
    {
        var s = SetUpThroughThePage();
        s.LicenseState["E175"] = "owned";
        Module(6);
        var market = View<MarketView>();
        var offers = Field<SkTable>(market, "offers");
        var row = Field<List<AirlineOffer>>(market, "shown").FindIndex(o => o.Code == "HOP");
        var b = offers.RowBounds(row);
        // A tap 20 in from the left selects the row without reaching a cell button; apply then
        // uses that selection.
        Tap(surface, new PointF(offers.SurfaceOffset.X + 20, offers.SurfaceOffset.Y + b.Top + b.Height / 2));

        Click(Field<SkKey>(market, "apply"));

        var app = Assert.Single(s.MarketApplications);
        Assert.Equal("HOP", app.AirlineId);
        Assert.Equal("pending", app.Status);
    }

    [Fact]
    public async Task An_unlocked_achievement_is_claimed_on_its_page()
    {
        var s = SetUpThroughThePage();
        // One flown leg unlocks the first-flight achievement; claiming it pays 500.
        s.TotalLegs = 1;
        await scope.Functions.MarkMailReadAsync(null);
        var balance = s.Balance;
        Module(8);

        ClickCell(Field<SkTable>(View<AchievementsView>(), "table"), s.Achievements.FindIndex(a => a.Id == "firstFlight"));

        Assert.True(s.Achievements.Single(a => a.Id == "firstFlight").Claimed);
        Assert.Equal(balance + 500, s.Balance);
    }

    [Fact]
    public void The_career_settings_reset_the_local_save_and_lock_the_cloud_without_a_subscription()
    {
        SetUpThroughThePage();
        Module(9);
        var settings = View<SettingsView>();
        // Without a subscription the lock alert shows and the cloud controls stay hidden.
        Assert.True(Field<SkAlert>(settings, "cloudLocked").Visible);
        Assert.False(Field<Flex>(settings, "cloudBody").Visible);

        // Resetting asks twice, so two dialogs are answered.
        var answered = AnswerDialogs(2);
        Click(Key(settings, "career.resetLocalSave"));
        answered();

        Assert.False(File.Exists(scope.Functions.SavePath));
        Assert.Equal(CareerLoadState.NeedSetup, scope.Store.LoadState);
        Assert.True(Field<SetupView>(page, "setup").Visible);
    }

    [Fact]
    public async Task Deleting_the_save_everywhere_empties_the_listed_cloud_backups()
    {
        SetUpThroughThePage();
        License.Set(new LicenseInfo { Kind = LicenseKind.Permanent, SubscriptionActive = true });
        scope.Services.GetRequiredService<SettingsStore>().Current.ActivationEmail = "pilot@example.org";
        Assert.True((await scope.Functions.CloudBackupAsync(false)).Ok);
        Module(9);
        var settings = View<SettingsView>();
        var list = Field<SkTable>(settings, "list");
        // The cloud list fills asynchronously; the message loop is pumped until it shows.
        Assert.True(Wait.Until(() => list.Visible, Application.DoEvents));

        var answered = AnswerDialogs(2);
        Click(Key(settings, "career.deleteSave"));
        // The list hides as soon as the delete runs, before its dialogs are answered.
        Assert.True(Wait.Until(() => !list.Visible, Application.DoEvents));
        answered();
        Assert.True(Field<SkLabel>(settings, "cloudEmpty").Visible);
    }
}
