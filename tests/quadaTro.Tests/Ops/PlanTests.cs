using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using quadaTro.Backend;
using quadaTro.Core.Auth;
using quadaTro.Core.Plan;
using quadaTro.Core.State;
using quadaTro.Functions.Plan;
using quadaTro.PlanService;
using Xunit;

namespace quadaTro.Tests.Ops;

/// <summary>
/// Tests in this collection run one at a time, because SimBrief.Current and License are static and
/// every test here reads or replaces them.
/// </summary>
[Collection("Simulator stand-in")]
public class PlanTests
{
    /// <summary>
    /// All values are strings, as the OFP JSON carries them. The lower-case airline, the HTML
    /// entity and the &lt;br&gt; are there so the tests can check how they are normalised.
    /// </summary>
    private const string Ofp = """
        {"general":{"icao_airline":"jal","flight_number":"123","initial_altitude":"35000","route":"LAXAS CVC","release":"2"},
         "atc":{"callsign":"JAL123"},"origin":{"icao_code":"RJTT","plan_rwy":"34R","trans_alt":"14000"},
         "destination":{"icao_code":"RJAA","trans_level":"16000"},"params":{"units":"kgs","airac":"2401"},
         "weights":{"est_zfw":"61500","max_zfw":"62500"},"text":{"plan_html":"<pre>JAL123 &amp; OFP<br>LINE 2</pre>"},
         "navlog":{"fix":[{"ident":"LAXAS","pos_lat":"35.6","pos_long":"139.9"}]}}
        """;

    [Fact]
    public async Task Start_from_SimBrief_loads_the_plan_into_the_pages_stores()
    {
        var server = new Answer(HttpStatusCode.OK, Ofp);
        using var scope = new OpsScope(simbrief: server);
        // The space checks that the username is escaped in the query, as "pilot%20one".
        scope.Store.Current.SimbriefUsername = "pilot one";
        scope.Store.Current.SimbriefHost = "simbrief.test";
        var plan = scope.Get<PlanFunctions>();

        var result = await plan.PrepareSimBriefStartAsync(PlanSource.SimBrief);

        Assert.True(result.Success);
        Assert.Equal("simbrief.test", server.Asked!.Host);
        Assert.Contains("username=pilot%20one", server.Asked.Query);
        var current = SimBrief.Current!;
        Assert.Equal(("JAL", "JAL123", "RJTT", "RJAA", "34R"), (current.Airline, current.Callsign, current.Origin, current.Arrival, current.OriginRunway));
        // The estimated ZFW is joined with the upper-cased units: "61500" and "kgs" become "61500
        // KGS".
        Assert.Equal("61500 KGS", current.Zfw);
        Assert.Equal("LAXAS", Assert.Single(current.RoutePoints).Ident);
        var store = scope.Get<FlightPlanStore>();
        // The string altitudes arrive in the store as numbers: "35000" becomes 35000, and 14000
        // and 16000 become the transition altitude and level.
        Assert.Equal(("JAL", 35000, 14000, 16000), (store.AirlineCode, store.CruiseAltitude, store.TransitionAltitude, store.TransitionLevel));
        // The &amp; entity is decoded, <br> becomes a newline and the <pre> tags are dropped.
        Assert.Equal("JAL123 & OFP\nLINE 2", PlanFunctions.OfpText(current));
    }

    [Fact]
    public async Task A_pilots_plan_kept_in_the_SimBrief_folder_is_fetched_by_the_username()
    {
        // A unique folder keeps runs apart, and the finally block removes it.
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "quadaTro-simbrief-" + Guid.NewGuid().ToString("N"))).FullName;
        File.WriteAllText(Path.Combine(folder, "pilot1.json"), Ofp);
        try
        {
            using var scope = new OpsScope(simbrief: new SimBriefServerStandIn(folder));
            scope.Store.Current.SimbriefUsername = "pilot1";

            var result = await scope.Get<PlanFunctions>().PrepareSimBriefStartAsync(PlanSource.SimBrief);

            Assert.True(result.Success, result.Reason);
            Assert.Equal(("JAL123", "RJTT", "RJAA"), (SimBrief.Current!.Callsign, SimBrief.Current.Origin, SimBrief.Current.Arrival));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Theory]
    [InlineData("", null, "no_username")]
    [InlineData("pilot", null, "user_not_found")]
    [InlineData("pilot", HttpStatusCode.InternalServerError, "network")]
    [InlineData("pilot", HttpStatusCode.OK, "airline_missing")]
    public async Task A_failed_fetch_names_its_reason_and_keeps_the_plan(string user, HttpStatusCode? status, string reason)
    {
        // With no status there is no SimBrief server at all. The OK body has an origin but no
        // airline, so it fails as airline_missing rather than as a network error.
        using var scope = new OpsScope(simbrief: status is { } s ? new Answer(s, "{\"origin\":{\"icao_code\":\"RJTT\"}}") : null);
        scope.Store.Current.SimbriefUsername = user;
        // Failures must leave this very object in place, so Assert.Same below checks identity.
        var before = new FlightPlan { Origin = "RJAA" };
        SimBrief.Set(before);

        var result = await scope.Get<PlanFunctions>().PrepareSimBriefStartAsync(PlanSource.SimBrief);

        Assert.Equal(reason, result.Reason);
        Assert.Same(before, SimBrief.Current);
    }

    [Fact]
    public async Task Switching_to_MyBrief_without_it_in_the_licence_fails_offline()
    {
        using var scope = new OpsScope();
        var result = await scope.Get<PlanFunctions>().SwitchSourceAsync(PlanSource.MyBrief);
        Assert.Equal("mybrief_offline", result.Reason);
        Assert.False(await scope.Get<PlanFunctions>().MyBrief.ProbeAsync());
    }

    [Fact]
    public async Task A_flight_pushed_to_MyBrief_comes_back_as_its_plan()
    {
        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, MyBriefActive = true });
        try
        {
            // The folder is never created, so the flight data server starts with no plan.
            using var scope = new OpsScope(flightData: new FlightDataServerStandIn(Path.Combine(Path.GetTempPath(), "quadaTro-none-" + Guid.NewGuid().ToString("N"))));
            var plan = scope.Get<PlanFunctions>();
            Assert.Equal("mybrief_no_plan", (await plan.SwitchSourceAsync(PlanSource.MyBrief)).Reason);

            var flight = new MyBriefLink.Request { Airline = "JAL", FlightNumber = "123", Callsign = "JAL123", Origin = "RJTT", Destination = "RJAA", CruiseFeet = 35000 };
            Assert.True((await plan.CreateWithMyBriefAsync(flight)).Success);
            Assert.Equal("JAL123 RJTT → RJAA", plan.MyBrief.PlanSummary);

            Assert.True((await plan.SwitchSourceAsync(PlanSource.MyBrief)).Success);
            Assert.Equal((PlanSource.MyBrief, "JAL123", "RJTT", "RJAA"), (SimBrief.Current!.Source, SimBrief.Current.Callsign, SimBrief.Current.Origin, SimBrief.Current.Arrival));
            Assert.Equal(35000, scope.Get<FlightPlanStore>().CruiseAltitude);
        }
        finally
        {
            // License is static, so it is reset even when an assertion fails.
            License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });
        }
    }

    [Fact]
    public void The_simple_start_needs_airline_cruise_and_both_airports()
    {
        using var scope = new OpsScope();
        var plan = scope.Get<PlanFunctions>();
        var store = scope.Get<FlightPlanStore>();
        store.AirlineCode = "JAL";
        store.CruiseAltitude = 35000;
        // True sets the origin. The lower-case code is stored upper-cased, as the last assertion
        // shows.
        plan.SetAirport(true, "rjtt");
        Assert.Equal("simple_incomplete", plan.PrepareSimpleStart().Reason);

        plan.SetAirport(false, "RJAA");
        var result = plan.PrepareSimpleStart();
        Assert.True(result.Success);
        Assert.True(SimBrief.Current!.Manual);
        Assert.Equal(("RJTT", "RJAA", "35000"), (SimBrief.Current.Origin, SimBrief.Current.Arrival, SimBrief.Current.InitialAltitude));
    }

    [Fact]
    public void The_dispatch_link_carries_the_flight_to_the_set_host()
    {
        using var scope = new OpsScope();
        scope.Store.Current.SimbriefHost = "dispatch.test";
        // The instance is resolved before the static call, and the expected URL uses the host set
        // above.
        _ = scope.Get<PlanFunctions>();
        // Codes are upper-cased, and the cruise is passed in feet as fl=35000.
        Assert.Equal("https://dispatch.test/system/dispatch.php?airline=JAL&fltnum=123&orig=RJTT&dest=RJAA&fl=35000",
            PlanFunctions.SimBriefDispatchUrl("jal", "123", "rjtt", "rjaa", 35000));
        // A zero cruise leaves the fl parameter out.
        Assert.DoesNotContain("&fl=", PlanFunctions.SimBriefDispatchUrl("JAL", "1", "RJTT", "RJAA", 0));
    }

    /// <summary>
    /// IcaoOf takes the text before "/", trims it and upper-cases it; null gives an empty string.
    /// </summary>
    [Theory]
    [InlineData("zspd/Pudong", "ZSPD")]
    [InlineData(" rjtt ", "RJTT")]
    [InlineData(null, "")]
    public void IcaoOf_takes_the_code_in_front(string text, string icao) => Assert.Equal(icao, FlightPlan.IcaoOf(text));
}
