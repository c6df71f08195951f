using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Controls;
using quadaTro.Core.Plan;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Forms;
using quadaTro.Forms.Pages.Home;
using quadaTro.Forms.Pages.Plan;
using quadaTro.Forms.Pages.Status;
using quadaTro.Functions.Phase;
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
    public void Home_airport_suggestions_leave_the_typing_in_the_box()
    {
        using var scope = new OpsScope();
        var page = ActivatorUtilities.CreateInstance<HomePage>(scope.Services);
        using var window = new System.Windows.Forms.Form { ClientSize = new System.Drawing.Size(900, 600) };
        var surface = new SkSurface { Dock = System.Windows.Forms.DockStyle.Fill, Content = page };
        window.Controls.Add(surface);
        window.Show();
        surface.Refresh();   // a paint places the native boxes
        var dep = (System.Windows.Forms.TextBox)Tree(page).OfType<SkTextBox>().First(b => b.MaxLength == 4).Native;
        dep.Focus();
        // The list opens at the first key; the next keys still reach the box, and the list stays.
        foreach (var key in "RJT") dep.SelectedText = key.ToString();
        Assert.Equal(("RJT", true), (dep.Text, dep.Focused));
        Assert.Contains(System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>(), f => f.Owner == window && f.Visible);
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

[Collection("Simulator stand-in")]
public class MapViewTests
{
    [Fact]
    public void Without_its_page_or_the_browser_runtime_the_map_explains_itself()
    {
        var map = new MapView();
        using var surface = Show(map, new System.Drawing.Size(400, 300));
        var fallback = map.Children[1];
        Wait.Until(() => fallback.Visible, System.Windows.Forms.Application.DoEvents, 1);
        Assert.True(fallback.Visible);
        var alert = Tree(map).OfType<SkAlert>().Single();
        Assert.Contains(alert.Text.ToString(), new[] { "map.resourcesMissing", "map.runtimeMissing", "map.initFailed" }.Select(quadaTro.Core.I18n.Tr.T));
    }
}
