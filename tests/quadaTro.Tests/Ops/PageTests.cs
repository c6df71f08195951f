using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using quadaTro.Core.Plan;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Forms;
using quadaTro.Forms.Pages.Career;
using quadaTro.Forms.Pages.Home;
using quadaTro.Forms.Pages.Plan;
using quadaTro.Forms.Pages.Status;
using quadaTro.Functions.Phase;
using quadaTro.Tests.Career;
using Xunit;
using static quadaTro.Tests.Elements;

namespace quadaTro.Tests.Ops;

/// <summary>The pages as the navigator creates them from the container.</summary>
[Collection("Simulator stand-in")]
public class PageTests
{
    [Fact]
    public void Home_flight_info_is_stored_in_the_plan()
    {
        using var scope = new OpsScope();
        var page = ActivatorUtilities.CreateInstance<HomePage>(scope.Services);
        var plan = scope.Get<FlightPlanStore>();
        var boxes = Tree(page).OfType<SkTextBox>().ToList();
        var airline = boxes.Single(b => b.MaxLength == 3);
        var dep = boxes.First(b => b.MaxLength == 4);

        // An empty store shows the default cruise and writes it back.
        Assert.Equal(35000, plan.CruiseAltitude);
        airline.Text = " jal";
        Assert.Equal("JAL", plan.AirlineCode);

        dep.Text = "rjtt";
        dep.RemoteSubmit();
        Assert.Equal("RJTT", SimBrief.Current!.Origin);
        // Anything but four characters (or none) goes back to the stored airport.
        dep.Text = "RJT";
        dep.RemoteBlur();
        Assert.Equal("RJTT", dep.Text);
        Assert.Equal("RJTT", SimBrief.Current!.Origin);

        // A plan loaded elsewhere fills the boxes.
        SimBrief.Set(new FlightPlan { Origin = "RJAA", Arrival = "RJTT" });
        Assert.Equal("RJAA", dep.Text);
    }

    [Fact]
    public void Home_phase_bar_sets_the_phase()
    {
        using var scope = new OpsScope();
        var page = ActivatorUtilities.CreateInstance<HomePage>(scope.Services);
        var bar = Tree(page).OfType<SkPhaseBar>().Single();
        scope.Get<FlightPhaseFunctions>().SetPhase(4);
        Assert.Equal(4, scope.Get<FlightRuntimeStore>().CurrentPhase);
        Assert.Equal(4, bar.Current);
    }

    [Fact]
    public void Plan_page_shows_the_loaded_plan()
    {
        using var scope = new OpsScope();
        var page = ActivatorUtilities.CreateInstance<PlanPage>(scope.Services);
        var grids = Tree(page).OfType<KeyValueGrid>().ToList();
        SimBrief.Set(new FlightPlan { Airline = "JAL", FlightNumber = "123", Callsign = "JAL123", Origin = "RJTT", Arrival = "RJAA", Route = "LAXAS CVC" });
        Assert.Equal("JAL123", grids.Select(g => g.Cell("flightNumber")).First(c => c != null)!.Text.ToString());
        Assert.Equal("RJAA", grids.Select(g => g.Cell("arrivalAirport")).First(c => c != null)!.Text.ToString());
    }

    [Fact]
    public void Status_rows_follow_the_simulator()
    {
        using var scope = new OpsScope();
        scope.Sim.ApplicationName = "Stand-in Sim";
        scope.Sim.SetVar("GROUND VELOCITY", 452.2);
        var page = ActivatorUtilities.CreateInstance<StatusPage>(scope.Services);
        page.OnActivated();
        var grids = Tree(page).OfType<KeyValueGrid>().ToList();
        string Cell(string key) => grids.Select(g => g.Cell(key)).First(c => c != null)!.Text.ToString();

        Assert.Equal("--", Cell("groundSpeed"));
        scope.Connect(() => scope.Get<AircraftStore>().Status.GroundSpeed == "452 kt");
        Assert.True(scope.Until(() => Cell("groundSpeed") == "452 kt"));
        Assert.True(scope.Until(() => Cell("sim") == "Stand-in Sim"));
        page.OnDeactivated();
    }
}

[Collection("License")]
public class MapViewTests
{
    [Fact]
    public async Task Map_airport_history_and_career_stats_open_on_screen_and_their_maps_explain_themselves()
    {
        using var scope = new CareerScope();
        using var ui = new UiQueue();
        License.Set(new LicenseInfo { Kind = LicenseKind.Permanent });
        await scope.Functions.LoadAsync();
        Assert.True((await scope.Functions.CreateProfileAsync("Ada Lane", "US-123456", "US", scope.Store.Offers.First(o => o.Code == "SKW"), "KSLC", "E175")).Success);
        var host = new PageHost();
        var navigator = new Navigator(host, scope.Services);
        using var window = new SkWindow { Content = host, ClientSize = new Size(1200, 800) };
        window.Show();
        try
        {
            foreach (var key in new[] { "map", "airport", "history", "career" })
            {
                Assert.True(navigator.Navigate(key));
                if (key == "career")
                {
                    // The Stats module (tab 7), as picking its tab does.
                    ((SkTabStrip)typeof(CareerPage).GetField("modules", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(navigator.Current)).SelectedIndex = 7;
                    navigator.Current.OnActivated();
                }
                window.Surface.UpdateLayout();
                var map = Tree(navigator.Current).OfType<MapView>().Single(m => m.IsShown);
                Assert.True(Wait.Until(() => map.Children[1].IsShown, ui.Run), key);
                Assert.Contains(Tree(map).OfType<SkAlert>().Single().Text.ToString(), new[] { "map.resourcesMissing", "map.runtimeMissing", "map.initFailed" }.Select(quadaTro.Core.I18n.Tr.T));
            }
            ui.Run();
            Assert.True(window.Visible);
        }
        finally
        {
            License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
        }
    }
}
