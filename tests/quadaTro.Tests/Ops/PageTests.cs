using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using quadaTro.Core.Nav;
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
        // Both airport boxes take four characters, so the first one is the departure box.
        var airline = boxes.Single(b => b.MaxLength == 3);
        var dep = boxes.First(b => b.MaxLength == 4);

        // An empty store shows the default cruise and writes it back.
        Assert.Equal(35000, plan.CruiseAltitude);
        // Input is trimmed and upper-cased: " jal" becomes "JAL".
        airline.Text = " jal";
        Assert.Equal("JAL", plan.AirlineCode);

        dep.Text = "rjtt";
        dep.RemoteSubmit();
        // The departure is stored in the static SimBrief plan, not in a field of the page.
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
        // A shown form is needed, because the native text box is created only when the surface
        // paints.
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
        // The suggestion list is a separate visible form owned by the window.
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
        // The grids are collected before the plan is set, so the cells are shown updating in
        // place.
        var grids = Tree(page).OfType<KeyValueGrid>().ToList();
        SimBrief.Set(new FlightPlan { Airline = "JAL", FlightNumber = "123", Callsign = "JAL123", Origin = "RJTT", Arrival = "RJAA", Route = "LAXAS CVC" });
        // The flight number cell shows the callsign, not the bare number "123".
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

        // Until the simulator is connected, the cell shows "--" even though the variable is set.
        Assert.Equal("--", Cell("groundSpeed"));
        // 452.2 is rounded to whole knots: "452 kt".
        scope.Connect(() => scope.Get<AircraftStore>().Status.GroundSpeed == "452 kt");
        Assert.True(scope.Until(() => Cell("groundSpeed") == "452 kt"));
        Assert.True(scope.Until(() => Cell("sim") == "Stand-in Sim"));
        page.OnDeactivated();
    }

    [Fact]
    public void The_route_progress_and_nearby_runway_follow_the_plan_and_the_position()
    {
        using var scope = new OpsScope();
        var runtime = scope.Get<FlightRuntimeStore>();
        var status = scope.Get<AircraftStore>();
        SimBrief.Set(new FlightPlan { Airline = "JAL", FlightNumber = "123", Callsign = "JAL123", Origin = "RJTT", Arrival = "RJAA" });
        Assert.True(scope.Until(() => runtime.Readouts.FlightNumber == "JAL123"));
        // There is no progress until a position is known.
        Assert.Equal(("RJTT", "RJAA", null), (runtime.Readouts.Departure, runtime.Readouts.Arrival, runtime.Readouts.Progress));

        // Half way between RJTT and RJAA, then on RJAA's runway.
        scope.Sim.SetVar("PLANE LATITUDE", 35.66);
        scope.Sim.SetVar("PLANE LONGITUDE", 140.085);
        scope.Connect(() => runtime.Readouts.Progress != null);
        Assert.InRange(runtime.Readouts.Progress!.Value, 0.45, 0.55);
        scope.Sim.SetVar("PLANE LATITUDE", 35.79);
        scope.Sim.SetVar("PLANE LONGITUDE", 140.38);
        Assert.True(scope.Until(() => runtime.Readouts.Progress > 0.95 && status.Status.NearbyAirport == "RJAA"));
        // Coordinates are shown with two decimals and a degree sign.
        Assert.Equal(("16R", "35.79°", "140.38°"), (status.Status.NearbyRunway, status.Status.RunwayLatitude, status.Status.RunwayLongitude));

        // The runway end nearest to the position, of the nearest airport.
        var file = System.IO.Path.Combine(scope.Dir, "two.json");
        System.IO.File.WriteAllText(file, """
            [{ "Icao": "TEST", "Latitude": 50.0, "Longitude": 8.0, "Runways": [ { "Id": "09", "Latitude": 50.0, "Longitude": 7.99 },
                                                                            { "Id": "27", "Latitude": 50.0, "Longitude": 8.01 } ] },
             { "Icao": "DEPT", "Latitude": 50.0, "Longitude": 7.9 }]
            """);
        var nav = new NavData(file);
        // 8.008 is 0.002 from the runway 27 end and 0.018 from the 09 end.
        Assert.Equal(("TEST", "27"), AircraftStore.Nearby(nav, 50.001, 8.008) is var (a, r) ? (a.Icao, r!.Id) : default);
        // 7.96 is 0.04 from TEST and 0.06 from DEPT, so TEST wins, and its 09 end is nearer.
        Assert.Equal(("TEST", "09"), AircraftStore.Nearby(nav, 50.0, 7.96) is var (b, q) ? (b.Icao, q!.Id) : default);
        // 7.91 is nearest DEPT, which has no runways, so the airport is found with a null runway.
        Assert.Null(AircraftStore.Nearby(nav, 50.0, 7.91)!.Value.Runway);
        // A nav data file that does not exist gives no result at all.
        Assert.Null(AircraftStore.Nearby(new NavData(file + ".none"), 50.0, 8.0));
    }
}

/// <summary>
/// License is static state, so tests that set it share this collection and run one at a time.
/// </summary>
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
        // The career page needs a profile.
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
                // The UI queue is run while waiting, and the key names the page in the failure
                // message.
                Assert.True(Wait.Until(() => map.Children[1].IsShown, ui.Run), key);
                // Any of the three map alerts is accepted, so the test passes whether or not map
                // resources are present.
                Assert.Contains(Tree(map).OfType<SkAlert>().Single().Text.ToString(), new[] { "map.resourcesMissing", "map.runtimeMissing", "map.initFailed" }.Select(quadaTro.Core.I18n.Tr.T));
            }
            ui.Run();
            Assert.True(window.Visible);
        }
        finally
        {
            // The license is put back to Checking so that later tests in the collection do not
            // start licensed.
            License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
        }
    }
}
