using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Controls;
using quadaTro.Core.Cabin;
using quadaTro.Core.Gsx;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Forms;
using quadaTro.Forms.Pages.Airport;
using quadaTro.Forms.Pages.Comms;
using quadaTro.Forms.Pages.Map;
using quadaTro.Forms.Pages.Plan;
using quadaTro.Functions.Aircraft;
using quadaTro.Functions.Cabin;
using quadaTro.Functions.FlightPath;
using quadaTro.Functions.GroundComms;
using quadaTro.Functions.Phase;
using Xunit;
using static quadaTro.Tests.Elements;
using P = quadaTro.Functions.Phase.FlightPhaseFunctions;

namespace quadaTro.Tests.Ops;

/// <summary>
/// The collection keeps these tests from running alongside other tests that share the static state
/// used here, such as GroundCommsModule.LineGap, TaxiPlan, SimBrief and CabinComms.
/// </summary>
[Collection("Simulator stand-in")]
public class FlightTests
{
    [Theory]
    [InlineData(typeof(MapPage))]
    [InlineData(typeof(CommsPage))]
    [InlineData(typeof(AirportPage))]
    [InlineData(typeof(OfpWindow))]
    [InlineData(typeof(SimBriefCreateWindow))]
    [InlineData(typeof(ChartPipWindow))]
    public void Each_page_and_window_is_built_from_the_container(Type type)
    {
        using var scope = new OpsScope();
        // CreateInstance fills each constructor parameter from the container and throws if one is
        // missing, so the test fails when a dependency is not registered. The instance is disposed
        // so that no window is left open.
        var made = ActivatorUtilities.CreateInstance(scope.Services, type);
        (made as IDisposable)?.Dispose();
    }

    [Fact]
    public void Ground_crew_answers_a_radio_check_on_the_ground()
    {
        // LineGap is static, so setting it to zero removes the pause between lines here and in
        // every later test in the process.
        GroundCommsModule.LineGap = TimeSpan.Zero;
        using var scope = new OpsScope();
        var ground = scope.Get<GroundCommsModule>();
        // Before ground comms is enabled and the simulator is connected, a radio check is refused.
        Assert.False(ground.RadioCheck());

        scope.Store.Current.C2gEnabled = true;
        scope.Sim.SetVar("SIM ON GROUND", 1.0);
        scope.Connect();
        Assert.True(scope.Until(() => ground.Status == GroundCommsStatus.Active));
        Assert.True(ground.RadioCheck());
        // One call from the cockpit and one answer from the ground, with scenario headers left
        // out.
        Assert.True(scope.Until(() => ground.Transcript.Count(e => !e.IsHeader) == 2));
        Assert.Equal(new[] { SpeakerRole.Cockpit, SpeakerRole.Ground }, ground.Transcript.Where(e => !e.IsHeader).Select(e => e.Speaker).ToArray());
        // The replay may not be available straight after the answer, so it is retried until it
        // succeeds.
        Assert.True(ground.ReplayLastScenario() || scope.Until(() => ground.ReplayLastScenario()));

        // Leaving the ground pauses ground comms instead of stopping it.
        scope.Sim.SetVar("SIM ON GROUND", 0.0);
        Assert.True(scope.Until(() => ground.Status == GroundCommsStatus.Paused));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void The_crew_holds_the_pushback_for_the_brake_and_starts_the_engines_after_it_when_slippery(bool on)
    {
        GroundCommsModule.LineGap = TimeSpan.Zero;
        using var scope = new OpsScope();
        var s = scope.Store.Current;
        s.C2gEnabled = s.EnableGsx = true;
        // One flag drives both settings, so the theory compares everything on against everything
        // off.
        s.C2gGsxRemoteControlHold = s.C2gDelayEngineStartWhenSlippery = on;
        var ground = scope.Get<GroundCommsModule>();
        var gsx = (GsxState)scope.Get<IGsxState>();
        foreach (var (name, value) in new[] { ("SIM ON GROUND", 1.0), ("BRAKE PARKING POSITION", 1.0), ("SURFACE CONDITION", 2.0), ("L:FSDT_GSX_COUATL_STARTED", 1.0) })
            scope.Sim.SetVar(name, value);
        scope.Connect();
        Assert.True(scope.Until(() => ground.Status == GroundCommsStatus.Active));
        int Lines() => ground.Transcript.Count(e => !e.IsHeader);
        // Nothing else polls GSX in this test, so each wait polls before counting lines. The
        // expected failures get a one-second wait to keep the test short.
        bool Departure(GsxCore.ServiceState state, int lines, int seconds = 5)
        {
            scope.Sim.SetVar("L:FSDT_GSX_DEPARTURE_STATE", (double)state);
            return scope.Until(() => { gsx.Poll(); return Lines() == lines; }, seconds);
        }
        // Held, the pushback stops at "release parking brake" until the brake is off.
        Assert.Equal(!on, Departure(GsxCore.ServiceState.Requested, 4, on ? 1 : 5));
        // With the brake off, the held pushback goes on to its fourth line.
        scope.Sim.SetVar("BRAKE PARKING POSITION", 0.0);
        Assert.True(scope.Until(() => Lines() == 4));
        // On the icy surface the engine start waits for the pushback to be done.
        Assert.Equal(!on, Departure(GsxCore.ServiceState.Performing, 6, on ? 1 : 5));
        Assert.True(Departure(GsxCore.ServiceState.Completed, 9));
        // The headers are compared in their translated form, so the test holds in any language.
        // Each scenario appears once, in this order.
        Assert.Equal(new[] { "pushback", "engineStart", "disconnect" }.Select(id => quadaTro.Core.I18n.Tr.T("c2g.scenario." + id)),
            ground.Transcript.Where(e => e.IsHeader).Select(e => e.Text));
    }

    [Fact]
    public void GSX_services_show_once_GSX_is_seen_in_the_simulator()
    {
        using var scope = new OpsScope();
        scope.Store.Current.EnableGsx = true;
        var gsx = (GsxState)scope.Get<IGsxState>();
        gsx.Poll();
        // With GSX enabled but not yet seen in the simulator, the link stays Requested.
        Assert.Equal(GsxLinkState.Requested, gsx.Link);

        scope.Sim.SetVar("L:FSDT_GSX_REFUELING_STATE", 5.0);
        scope.Sim.SetVar("L:FSDT_GSX_COUATL_STARTED", 1.0);
        scope.Connect();
        Assert.True(scope.Until(() => { gsx.Poll(); return gsx.Link == GsxLinkState.Detected; }));
        Assert.True(gsx.Current.Connected);
        // The raw value 5 that was written is read back as Performing.
        Assert.Equal((int)GsxCore.ServiceState.Performing, gsx.Current.Service("Refueling")!.StateRaw);
        // A service whose variable was never set has a null raw state, not zero.
        Assert.Null(gsx.Current.Service("Catering")!.StateRaw);
        Assert.True(gsx.GsxRunning);
    }

    [Fact]
    public void A_light_is_switched_through_the_simulator()
    {
        using var scope = new OpsScope();
        var lights = scope.Get<LightFunctions>();
        // Lights cannot be set before the simulator is connected.
        Assert.False(lights.Set("landing", true));
        scope.Connect();
        Assert.True(lights.Set("landing", true));
        Assert.True(scope.Until(() => scope.Sim.Writes.Any(w => w.Kind == "Event" && w.Name == "LANDING_LIGHTS_SET")));
        // An unknown light name is refused.
        Assert.False(lights.Set("disco", true));
    }

    /// <summary>
    /// The columns are phase, on ground, ground speed, vertical speed, altitude, engine running,
    /// expected next phase and takeoff AGL. AGL is the altitude in the air and 0 on the ground, and
    /// the cruise level is 35000. For example, Takeoff at 1500 ft goes to Climb with a 1000 ft
    /// limit but stays in Takeoff with a 2000 ft limit. Landing at 35 kt stays in Landing, while at
    /// 25 kt it goes to TaxiIn.
    /// </summary>
    [Theory]
    [InlineData(P.Ready, true, 10, 0, 0, true, P.TaxiOut)]
    [InlineData(P.TaxiOut, true, 60, 0, 0, true, P.Takeoff)]
    [InlineData(P.TaxiOut, false, 150, 2000, 100, true, P.Takeoff)]
    [InlineData(P.Takeoff, false, 150, 2000, 500, true, P.Takeoff)]
    [InlineData(P.Takeoff, false, 150, 2000, 1500, true, P.Climb)]
    [InlineData(P.Takeoff, false, 150, 2000, 1500, true, P.Takeoff, 2000)]
    [InlineData(P.Climb, false, 450, 100, 35000, true, P.Cruise)]
    [InlineData(P.Climb, false, 450, 1500, 20000, true, P.Climb)]
    [InlineData(P.Cruise, false, 450, -1500, 30000, true, P.Cruise)]
    [InlineData(P.Cruise, false, 450, -1500, 9000, true, P.Descent)]
    [InlineData(P.Descent, false, 200, -800, 2500, true, P.Approach)]
    [InlineData(P.Approach, true, 130, 0, 0, true, P.Landing)]
    [InlineData(P.Landing, true, 35, 0, 0, true, P.Landing)]
    [InlineData(P.Landing, true, 25, 0, 0, true, P.TaxiIn)]
    [InlineData(P.TaxiIn, true, 0, 0, 0, true, P.TaxiIn)]
    [InlineData(P.TaxiIn, true, 0, 0, 0, false, P.Parked)]
    public void The_phase_follows_the_readouts(int phase, bool ground, double gs, double vs, double altitude, bool engine, int next, int takeoffAglFt = 1000)
        => Assert.Equal(next, P.Next(phase, new P.PhaseSample(ground, gs, vs, altitude, ground ? 0 : altitude, engine), 35000,
            new UserSettings { TakeoffAglFt = takeoffAglFt }));

    [Fact]
    public void Procedures_make_departure_and_arrival_routes()
    {
        using var scope = new OpsScope();
        var routes = scope.Get<ProcedureRouteService>();
        Assert.Equal("LAXAS1", routes.Departures("RJTT", "34R").Single().Ident);
        Assert.Equal("CHOSHI", routes.Departures("RJTT", "34R").Single().Transitions.Single());

        var dep = routes.Departure("RJTT", "34R", "LAXAS1", "CHOSHI", ("LAXAS", 36, 141));
        Assert.Equal(new[] { "RW34R", "TT501", "CVC", "LAXAS" }, dep.Line.Select(p => p.Ident));
        Assert.Equal(3, dep.Fixes.Count);
        var arr = routes.Arrival("RJTT", "34R", "", "", "I34R", "");
        Assert.Equal(new[] { "CREAM", "RW34R" }, arr.Line.Select(p => p.Ident));
        // An unknown runway returns the shared Empty instance itself, so callers can compare by
        // reference.
        Assert.Same(ProcedureRoute.Empty, routes.Departure("RJTT", "22", "LAXAS1", "", null));
        Assert.Equal("27L", ProcedureLegs.RunwayId("RW27L"));
    }

    [Fact]
    public void Taxi_waypoints_are_added_in_order_and_removed_by_a_click_on_them()
    {
        // TaxiPlan is static, so it is cleared before and after the test to leave nothing behind.
        TaxiPlan.Post(new TaxiPlanCommand { Kind = TaxiPlanCommandKind.Clear });
        TaxiPlan.Post(new TaxiPlanCommand { Kind = TaxiPlanCommandKind.AddWaypoint, Lat = 35.5, Lon = 139.7, ToleranceMeters = 10 });
        TaxiPlan.Post(new TaxiPlanCommand { Kind = TaxiPlanCommandKind.AddWaypoint, Lat = 35.51, Lon = 139.7, ToleranceMeters = 10 });
        Assert.Equal(new[] { "1", "2" }, TaxiPlan.Current.Waypoints.Select(w => w.Label));
        Assert.True(TaxiPlan.OwnsArrows);
        // 0.00005° of latitude is about 5.6 m, which is inside the 10 m tolerance of waypoint 1.
        // The click therefore removes that waypoint, and the one left is renumbered "1".
        TaxiPlan.Post(new TaxiPlanCommand { Kind = TaxiPlanCommandKind.AddWaypoint, Lat = 35.50005, Lon = 139.7, ToleranceMeters = 10 });
        Assert.Equal("1", TaxiPlan.Current.Waypoints.Single().Label);
        Assert.False(TaxiPlan.OwnsArrows);
        TaxiPlan.Post(new TaxiPlanCommand { Kind = TaxiPlanCommandKind.Clear });
    }

    [Fact]
    public void The_map_track_grows_as_the_aircraft_moves()
    {
        using var scope = new OpsScope();
        var map = scope.Get<MapStore>();
        scope.Sim.SetVar("PLANE LATITUDE", 35.5);
        scope.Sim.SetVar("PLANE LONGITUDE", 139.7);
        scope.Connect(() => { map.Sample(); return map.Track.Count == 1; });
        Assert.Single(map.Track);
        // Sampling again at the same position adds no point.
        map.Sample();
        Assert.Single(map.Track);
        // Moving 0.1° of latitude, about 11 km, adds one point.
        scope.Sim.SetVar("PLANE LATITUDE", 35.6);
        Assert.True(scope.Until(() => { map.Sample(); return map.Track.Count == 2; }));
    }

    [Fact]
    public void The_cabin_crew_answers_the_captain()
    {
        using var scope = new OpsScope();
        var cabin = scope.Get<CabinCommsModule>();
        // The voice server records each speech request, so the test can check which lines were
        // spoken.
        using var server = new VoiceServer(scope.Store);
        scope.Store.Current.BroadcastTtsEngine = BroadcastTtsEngine.Ai;
        scope.Store.Current.CabinVoiceSource = C2gVoiceSource.Tts;
        scope.Store.Current.EnableCabinComms = true;
        scope.Connect();
        Assert.True(scope.Until(() => { cabin.Update(); return CabinComms.Current.Running; }));
        // Descending, the purser calls to prepare the cabin for landing.
        scope.Get<FlightRuntimeStore>().CurrentPhase = P.Descent;
        cabin.Update();
        var call = CabinComms.Current.Pending!;
        Assert.True(call.Ringing && !call.PickedUp);
        cabin.PickUp(call.Id);
        Assert.True(CabinComms.Current.Pending!.PickedUp);
        cabin.Answer(true, call.Id);
        Assert.Null(CabinComms.Current.Pending);
        Assert.Equal(CabinReadiness.ReadyForLanding, CabinComms.Current.Readiness);
        Assert.Equal(new[] { CabinSpeaker.Captain, CabinSpeaker.Purser, CabinSpeaker.Captain, CabinSpeaker.Purser },
            CabinComms.Current.Lines.Select(l => l.Speaker).ToArray());
        // The purser's answers are heard in the cabin voice, the captain's are the user's own.
        Assert.True(scope.Until(() => server.Asked.Count == 2));
        // The requests may arrive in either order, so both sides are sorted before they are
        // compared.
        Assert.Equal(new[] { CabinComms.Current.Lines[1].Text, CabinComms.Current.Lines[3].Text }.OrderBy(t => t), server.Asked.Select(q => q["text"]).OrderBy(t => t));
        scope.Get<FlightRuntimeStore>().CurrentPhase = P.Ready;
    }

    [Fact]
    public void The_cabin_call_keys_go_once_the_call_is_answered()
    {
        using var scope = new OpsScope();
        var cabin = scope.Get<CabinCommsModule>();
        var view = new CabinCommsView(cabin);
        using var server = new VoiceServer(scope.Store);
        scope.Store.Current.BroadcastTtsEngine = BroadcastTtsEngine.Ai;
        scope.Store.Current.CabinVoiceSource = C2gVoiceSource.Tts;
        scope.Store.Current.EnableCabinComms = true;
        scope.Connect();
        Assert.True(scope.Until(() => { cabin.Update(); return CabinComms.Current.Running; }));
        scope.Get<FlightRuntimeStore>().CurrentPhase = P.Descent;
        cabin.Update();
        var call = CabinComms.Current.Pending!;
        cabin.PickUp(call.Id);
        view.Render();
        // While the call is picked up, its two keys show; after the answer none stay visible.
        Assert.Equal(2, Tree(view.Main).OfType<SkKey>().Count(k => k.Visible));
        cabin.Answer(true, call.Id);
        view.Render();
        Assert.DoesNotContain(Tree(view.Main).OfType<SkKey>(), k => k.Visible);
        scope.Get<FlightRuntimeStore>().CurrentPhase = P.Ready;
    }
}
