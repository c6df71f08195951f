using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using quadaTro.Core.Atc;
using quadaTro.Core.I18n;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Functions.Atc;
using Xunit;

namespace quadaTro.Tests.Ops;

[Collection("Simulator stand-in")]
public class AtcTests
{
    /// <summary>No page of an earlier test renders the ATC session meanwhile, on whichever thread publishes it.</summary>
    public AtcTests() => Elements.ForgetEarlierWindows();

    /// <summary>ATC on, a plan from RJTT, COM1 on a frequency, the simulator connected.</summary>
    private static AtcFunctions Open(OpsScope scope, double com1)
    {
        // Static, so it is set on every open; with zero delay the controller answers at once.
        AtcFunctions.ReplyDelay = TimeSpan.Zero;
        scope.Store.Current.EnableNatc = true;
        SimBrief.Set(new FlightPlan { Callsign = "JAL123", Origin = "RJTT", Arrival = "RJAA", OriginRunway = "34R" });
        scope.Sim.SetVar("COM ACTIVE FREQUENCY:1", com1);
        scope.Sim.SetVar("SIM ON GROUND", 1.0);
        var atc = scope.Get<AtcFunctions>();
        scope.Connect();
        // Waits until the simulator's COM1 has reached the ATC readout before any test asks for
        // anything.
        Assert.True(scope.Until(() => { atc.Refresh(); return AtcComms.Current.Radio.Com1.Length > 0; }));
        return atc;
    }

    [Fact]
    public async Task A_request_puts_the_exchange_into_the_transcript()
    {
        using var scope = new OpsScope();
        // On 121.875 the station is Tokyo Delivery, which offers exactly one request.
        var atc = Open(scope, 121.875);
        var s = AtcComms.Current;
        Assert.True(s.SessionOpen && s.Radio.Tuned);
        Assert.Equal("Tokyo Delivery", s.Radio.Station);
        var request = Assert.Single(s.Actions);

        Assert.Equal(AtcSubmitOutcome.Accepted, await atc.SubmitAsync(request));

        Assert.True(scope.Until(() => AtcComms.Current.Lines.Count == 2));
        var lines = AtcComms.Current.Lines;
        Assert.Equal((AtcLineKind.Pilot, AtcLineKind.Controller), (lines[0].Kind, lines[1].Kind));
        Assert.Equal(("JAL123", "Tokyo Delivery", "121.875"), (lines[0].Byline, lines[1].Station, lines[1].StationFrequency));
        // The controller's phrase, as the string table reads (or its key, with no table loaded).
        var said = Regex.Escape(Tr.F("atc.say.clearance.atc", ("callsign", "JAL123"), ("arrival", "RJAA"), ("runway", "34R")));
        // Regex.Escape turns each "{name}" placeholder into "\{name}"; those are replaced with
        // ".+" so any filled-in value matches, anchored to the whole line.
        Assert.Matches("^" + Regex.Replace(said, @"\\\{\w+}", ".+") + "$", lines[1].Text);
        Assert.True(AtcComms.Current.Cpdlc!.HasIfrClearance);
        // The clearance is given once: the menu no longer offers it.
        Assert.Equal(AtcSubmitOutcome.MenuChanged, await atc.SubmitAsync(request));
    }

    [Fact]
    public async Task The_controller_is_heard_from_the_chosen_source_at_the_atc_speed()
    {
        using var scope = new OpsScope();
        // Records each voice request so its text and speed can be checked.
        using var server = new VoiceServer(scope.Store);
        scope.Store.Current.BroadcastTtsEngine = BroadcastTtsEngine.Ai;
        scope.Store.Current.AtcVoiceSource = C2gVoiceSource.Tts;
        scope.Store.Current.AtcTtsSpeed = 150;
        var atc = Open(scope, 121.875);
        Assert.Equal(AtcSubmitOutcome.Accepted, await atc.SubmitAsync(AtcComms.Current.Actions[0]));
        Assert.True(scope.Until(() => server.Asked.Count > 0));
        // Only the controller is heard; the pilot's line is the user's own.
        var asked = Assert.Single(server.Asked);
        // An ATC speed of 150 is sent as the rate "1.50".
        Assert.Equal((AtcComms.Current.Lines[1].Text, "1.50"), (asked["text"], asked["speed"]));
    }

    [Fact]
    public async Task ATC_opens_by_itself_once_the_program_has_started()
    {
        using var scope = new OpsScope();
        // Found by type name; renaming FlightModulesStartup breaks this test.
        var startup = scope.Services.GetServices<Microsoft.Extensions.Hosting.IHostedService>().Single(s => s.GetType().Name == "FlightModulesStartup");
        await startup.StartAsync(default);
        // ATC is enabled only after startup, and the session must still open once the simulator
        // connects.
        scope.Store.Current.EnableNatc = true;
        scope.Connect();
        Assert.True(scope.Until(() => AtcComms.Current.SessionOpen));
    }

    [Theory]
    [InlineData(128.8, AtcMenuEmptyReason.MonitorOnly)]
    [InlineData(119.1, AtcMenuEmptyReason.NoStation)]
    public void Without_a_station_to_ask_the_menu_says_why(double com1, AtcMenuEmptyReason reason)
    {
        using var scope = new OpsScope();
        Open(scope, com1);
        Assert.Empty(AtcComms.Current.Actions);
        Assert.Equal(reason, AtcComms.Current.EmptyReason);
    }

    [Fact]
    public void ATC_loads_the_airport_it_stands_at_and_the_plans_with_their_parking_and_paths()
    {
        using var scope = new OpsScope();
        var put = new System.Collections.Generic.List<string>();
        // Changed may fire on another thread, so every access to the list takes the lock.
        void Note(string icao) { lock (put) put.Add(icao); }
        AtcAirports.Changed += Note;
        try
        {
            scope.Store.Current.EnableNatc = true;
            scope.Sim.SetVar("SIM ON GROUND", 1.0);
            // On the ground near RJAA with no plan, so RJAA is loaded first.
            scope.Sim.SetVar("PLANE LATITUDE", 35.771);
            scope.Sim.SetVar("PLANE LONGITUDE", 140.391);
            var atc = scope.Get<AtcFunctions>();
            scope.Connect();
            Assert.True(scope.Until(() => { atc.Refresh(); lock (put) return put.Contains("RJAA"); }));
            Assert.Empty(AtcAirports.Get("RJAA")!.Parking);

            SimBrief.Set(new FlightPlan { Origin = "RJTT", Arrival = "RJAA" });
            Assert.True(scope.Until(() => { atc.Refresh(); lock (put) return put.Contains("RJTT"); }));
            atc.Refresh();
            // After another Refresh the list is still RJAA then RJTT, each loaded once.
            lock (put) Assert.Equal(["RJAA", "RJTT"], put);
            var rjtt = AtcAirports.Get("RJTT")!;
            Assert.Equal((35.55, 139.78), (rjtt.Latitude, rjtt.Longitude));
            var gate = Assert.Single(rjtt.Parking);
            Assert.Equal((3, "GATE 114", "GATE_HEAVY", 40.0, true), (gate.Index, gate.Name, gate.Type, gate.RadiusMeters, gate.Jetway));
            Assert.Equal(AtcPathKind.Road, Assert.Single(rjtt.Paths).Kind);
        }
        finally { AtcAirports.Changed -= Note; }
    }

    [Fact]
    public async Task Nothing_is_sent_while_ATC_is_off()
    {
        using var scope = new OpsScope();
        var atc = scope.Get<AtcFunctions>();
        atc.Refresh();
        Assert.False(AtcComms.Current.SessionOpen);
        Assert.Equal(AtcSubmitOutcome.NotRunning, await atc.SubmitAsync(new AtcAction("clearance", "")));
        Assert.Equal(AtcCpdlcOutcome.NotRunning, await atc.CpdlcAsync(AtcCpdlcCommand.PdcRequest, ""));
    }

    [Fact]
    public async Task A_PDC_is_answered_and_WILCO_takes_the_clearance()
    {
        using var scope = new OpsScope();
        var atc = Open(scope, 121.7);
        // WILCO with no message pending is refused as NothingPending, not ignored.
        Assert.Equal(AtcCpdlcOutcome.NothingPending, await atc.CpdlcAsync(AtcCpdlcCommand.Wilco, ""));
        Assert.Equal(AtcCpdlcOutcome.Accepted, await atc.CpdlcAsync(AtcCpdlcCommand.PdcRequest, ""));
        var pending = AtcComms.Current.Cpdlc!.Pending!;
        Assert.StartsWith("JAL123 CLEARED TO RJAA", pending.Text);
        Assert.Contains(AtcCpdlcCommand.Wilco, pending.Responses);

        Assert.Equal(AtcCpdlcOutcome.Accepted, await atc.CpdlcAsync(AtcCpdlcCommand.Wilco, ""));
        var cpdlc = AtcComms.Current.Cpdlc!;
        Assert.True(cpdlc.HasIfrClearance);
        Assert.Null(cpdlc.Pending);
        // The request, the clearance and the WILCO.
        Assert.Equal(3, cpdlc.Messages.Count);
        // Direct and level requests need a logon and an aircraft in the air.
        Assert.Equal(AtcCpdlcOutcome.NotLoggedOn, await atc.CpdlcAsync(AtcCpdlcCommand.ClimbTo, "350"));
    }

    [Theory]
    [InlineData("350", "FL350")]
    [InlineData("FL240", "FL240")]
    [InlineData("9000", "9000 FT")]
    [InlineData("", null)]
    public void Levels_read_as_flight_levels_or_feet(string text, string level) => Assert.Equal(level, AtcFunctions.Level(text));

    [Fact]
    public async Task Tuning_sends_the_frequency_to_the_simulator()
    {
        using var scope = new OpsScope();
        var atc = Open(scope, 121.875);
        Assert.True(await atc.TuneAsync("121.700"));
        Assert.True(scope.Until(() => scope.Sim.Writes.Any(w => w.Kind == "Event" && w.Name == "COM_RADIO_SET_HZ")));
        // 121.700 MHz is sent in hertz: 121,700,000.
        Assert.Equal(121700000u, Convert.ToUInt32(scope.Sim.Writes.Last(w => w.Name == "COM_RADIO_SET_HZ").Data));
    }
    /// <summary>Waits until the menu offers the action, then asks for it.</summary>
    private static async Task Ask(OpsScope scope, AtcFunctions atc, string id)
    {
        // The menu can still be busy from the previous exchange, so this waits until it is idle
        // and offers the action.
        Assert.True(scope.Until(() => { atc.Refresh(); return !AtcComms.Current.Busy && AtcComms.Current.Actions.Any(a => a.Id == id); }), id);
        Assert.Equal(AtcSubmitOutcome.Accepted, await atc.SubmitAsync(AtcComms.Current.Actions.First(a => a.Id == id)));
    }

    /// <summary>
    /// Waits for the radio to be on that station with the menu back at requests; the default wait
    /// is 5 seconds.
    /// </summary>
    private static bool Station(OpsScope scope, AtcFunctions atc, string name, int seconds = 5)
        => scope.Until(() => { atc.Refresh(); return AtcComms.Current.Radio.Station == name && AtcComms.Current.MenuKind == AtcMenuKind.Request; }, seconds);

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task A_clearance_is_read_back_then_delivery_hands_over_to_ground(bool auto)
    {
        using var scope = new OpsScope();
        // Auto-respond and auto-tune are set together for each case.
        scope.Store.Current.NatcAutoRespond = scope.Store.Current.NatcAutoTune = auto;
        var atc = Open(scope, 121.875);
        await Ask(scope, atc, "clearance");
        if (!auto)
        {
            // Without auto-respond the menu turns to the answer, and nothing is read back by itself.
            await Ask(scope, atc, "readback");
            Assert.Equal(AtcMenuKind.Response, AtcComms.Current.MenuKind);
            await Ask(scope, atc, "readback");
        }
        // Five lines: request, clearance, readback, handoff and the pilot's reply to the handoff.
        Assert.True(scope.Until(() => AtcComms.Current.Lines.Count == 5 && AtcComms.Current.MenuKind == AtcMenuKind.Request));
        var lines = AtcComms.Current.Lines;
        Assert.Equal([AtcLineKind.Pilot, AtcLineKind.Controller, AtcLineKind.Pilot, AtcLineKind.Controller, AtcLineKind.Pilot], lines.Select(l => l.Kind));
        Assert.Equal(Tr.F("atc.say.handoff.atc", ("callsign", "JAL123"), ("next", "Tokyo Ground"), ("nextFrequency", "121.700")), lines[3].Text);
        // Auto-tune takes the new frequency after the readback; otherwise the radio stays.
        Assert.Equal(auto, Station(scope, atc, "Tokyo Ground", auto ? 5 : 1));
        Assert.Equal(auto, scope.Until(() => scope.Sim.Writes.Any(w => w.Name == "COM_RADIO_SET_HZ" && Convert.ToUInt32(w.Data) == 121700000u), auto ? 5 : 1));
        Assert.True(AtcComms.Current.Radio.AutoTune == auto);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task The_transponder_and_GSX_pushback_follow_ATC_when_switched_on(bool on)
    {
        using var scope = new OpsScope();
        var s = scope.Store.Current;
        s.NatcAutoRespond = true;
        s.NatcAutoTransponder = s.NatcGsxDeparture = on;
        var atc = Open(scope, 121.7);
        await Ask(scope, atc, "clearance");
        await Ask(scope, atc, "pushback");
        Assert.True(scope.Until(() => AtcComms.Current.Lines.Count == 6));
        // The squawk's four digits are read as hex, so "2741" is sent as 0x2741 = 10049.
        var code = Convert.ToUInt32(AtcComms.Current.Radio.Squawk, 16);
        Assert.Equal(on, scope.Until(() => scope.Sim.Writes.Any(w => w.Name == "XPNDR_SET" && Convert.ToUInt32(w.Data) == code), on ? 5 : 1));
        Assert.Equal(on, scope.Until(() => scope.Sim.Writes.Any(w => w.Kind == "SetData" && w.Values.TryGetValue("L:FSDT_GSX_MENU_CHOICE", out var c) && Convert.ToDouble(c) == 4), on ? 5 : 1));
        Assert.Equal(on, scope.Sim.Writes.Any(w => w.Kind == "SetData" && w.Values.ContainsKey("L:FSDT_GSX_MENU_OPEN")));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task Taxi_is_asked_for_once_the_brake_is_off_with_auto_taxi_and_arrows_stand_along_the_route(bool on)
    {
        using var scope = new OpsScope();
        var s = scope.Store.Current;
        s.NatcAutoRespond = true;
        s.NatcAutoRequestTaxi = s.NatcTaxiArrows = on;
        // The parking brake starts set, so no taxi request is made before it is released.
        scope.Sim.SetVar("BRAKE PARKING POSITION", 1.0);
        scope.Sim.SetVar("PLANE LATITUDE", 35.545);
        scope.Sim.SetVar("PLANE LONGITUDE", 139.79);
        var atc = Open(scope, 121.7);
        await Ask(scope, atc, "clearance");
        Assert.True(scope.Until(() => { atc.Refresh(); return AtcComms.Current.Actions.Any(a => a.Id == "taxi"); }));
        // Releasing the brake is what lets auto taxi ask by itself; without it the test asks.
        scope.Sim.SetVar("BRAKE PARKING POSITION", 0.0);
        if (!on) await Ask(scope, atc, "taxi");
        Assert.True(scope.Until(() => { atc.Refresh(); return AtcMap.Current.TaxiRoute is { Count: 2 }; }));
        Assert.Equal((35.54, 139.80), AtcMap.Current.TaxiRoute![1]);
        // About 1060 m to the runway: an arrow every 30 m.
        Assert.Equal(on, scope.Until(() => scope.Sim.Writes.Count(w => w.Kind == "AICreate" && w.Name == AtcFunctions.TaxiArrowTitle) == 35, on ? 5 : 1));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task The_cockpit_radios_select_the_station_and_the_voice_volume_only_when_used(bool cockpit)
    {
        using var scope = new OpsScope();
        scope.Store.Current.NatcCockpitRadioControls = cockpit;
        var atc = Open(scope, 121.875);
        scope.Sim.SetVar("COM ACTIVE FREQUENCY:1", 121.7);
        scope.Sim.SetVar("COM ACTIVE FREQUENCY:2", 118.1);
        // A COM1 volume of 0.3 reads as 30 only when cockpit radios are used; otherwise the voice
        // volume stays 80.
        scope.Sim.SetVar("COM VOLUME:1", 0.3);
        Assert.True(scope.Until(() => { atc.Refresh(); return AtcComms.Current.Radio.Com2Station == "Tokyo Tower"; }));
        // Cockpit tuning moves the selected station only when cockpit radio controls are on.
        Assert.Equal(cockpit ? "Tokyo Ground" : "Tokyo Delivery", AtcComms.Current.Radio.Station);
        Assert.Equal(cockpit ? 30 : 80, atc.VoiceVolume);
        // The cockpit's transmit switch picks COM2; the program's radio follows only its own tuning.
        if (cockpit) scope.Sim.SetVar("COM TRANSMIT:2", 1.0);
        else await atc.TuneAsync("118.100");
        Assert.True(Station(scope, atc, "Tokyo Tower"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task A_flight_is_handed_on_after_take_off_and_landing_and_GSX_offers_the_gate_when_asked(bool gsx)
    {
        using var scope = new OpsScope();
        var s = scope.Store.Current;
        s.NatcAutoRespond = s.NatcAutoTune = true;
        s.NatcGsxArrival = gsx;
        var atc = Open(scope, 121.7);
        await Ask(scope, atc, "clearance");
        await Ask(scope, atc, "taxi");
        Assert.True(Station(scope, atc, "Tokyo Tower"));
        await Ask(scope, atc, "takeoff");
        // Leaving the ground hands the flight from Tower to Departure.
        scope.Sim.SetVar("SIM ON GROUND", 0.0);
        Assert.True(Station(scope, atc, "Tokyo Departure"));
        await Ask(scope, atc, "checkin");
        await atc.TuneAsync("118.200");
        await Ask(scope, atc, "landing");
        Assert.True(scope.Until(() => AtcComms.Current.MenuKind == AtcMenuKind.Request && AtcComms.Current.Lines.Last().Kind == AtcLineKind.Pilot));
        // GSX is not opened before touchdown.
        Assert.False(scope.Sim.Writes.Any(w => w.Kind == "SetData" && w.Values.ContainsKey("L:FSDT_GSX_MENU_OPEN")));
        scope.Sim.SetVar("SIM ON GROUND", 1.0);
        Assert.True(Station(scope, atc, "Narita Ground"));
        Assert.Equal(gsx, scope.Until(() => scope.Sim.Writes.Any(w => w.Kind == "SetData" && w.Values.ContainsKey("L:FSDT_GSX_MENU_OPEN")), gsx ? 5 : 1));
        // Taxied out once, the flight is offered no pushback at the arrival.
        Assert.False(scope.Until(() => { atc.Refresh(); return AtcComms.Current.Actions.Any(a => a.Id == "pushback"); }, 1));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void With_traffic_on_ATC_parks_and_flies_aircraft_in_the_simulator_and_talks_to_them(bool on)
    {
        // Static; with zero chatter interval, traffic calls come at once.
        AtcFunctions.TrafficChatter = TimeSpan.Zero;
        using var scope = new OpsScope();
        var s = scope.Store.Current;
        s.NatcSimTraffic = on;
        s.NatcTrafficParkedDensity = 2;
        s.NatcTrafficActiveDensity = 50;
        // The user's aircraft title is the model the traffic is created with.
        scope.Sim.SetVar("TITLE", "Airbus A320");
        var atc = Open(scope, 121.7);
        // Three spots at RJTT in place of the one gate ATC loaded from the navigation data.
        AtcAirports.Put(new AtcAirport
        {
            Icao = "RJTT", Latitude = 35.55, Longitude = 139.78,
            Parking = [.. Enumerable.Range(0, 3).Select(i => new AtcParking { Index = i, Name = "SPOT " + i, Latitude = 35.55 + i * 0.001, Longitude = 139.78, RadiusMeters = 30 })],
        });
        // Two parked on RJTT's spots and two on final to its runway; RJAA has no spots and no runway heading.
        Assert.Equal(on, scope.Until(() => { atc.Refresh(); return AtcComms.Current is { TrafficParked: 2, TrafficActive: 2 }; }, on ? 5 : 1));
        Assert.Equal(on, AtcComms.Current.TrafficEnabled);
        // Two parked and two active, each created once.
        Assert.Equal(on ? 4 : 0, scope.Sim.Writes.Count(w => w.Kind == "AICreate" && w.Name == "Airbus A320"));
        if (!on) return;
        Assert.Equal(4, AtcMap.Current.Traffic.Count(a => a.InSim && a.SimObjectId > 0));
        // The active traffic is airborne above 900 ft on 118.100.
        Assert.Equal(2, AtcMap.Current.Traffic.Count(a => a is { OnGround: false, AltitudeFeet: > 900, Frequency: "118.100" }));
        // The parked traffic is on ground's frequency, where it asks for taxi and is answered.
        Assert.True(scope.Until(() => { atc.Refresh(); return AtcComms.Current.Lines.Any(l => l.Kind == AtcLineKind.TrafficPilot); }));
        var call = AtcComms.Current.Lines.First(l => l.Kind == AtcLineKind.Aircraft);
        Assert.Contains(AtcMap.Current.Traffic, a => a.OnGround && a.Callsign == call.Byline);
        s.NatcSimTraffic = false;
        // Switching traffic off removes all four aircraft and marks traffic disabled.
        Assert.True(scope.Until(() => { atc.Refresh(); return scope.Sim.Writes.Count(w => w.Kind == "AIRemove") == 4 && !AtcComms.Current.TrafficEnabled; }));
    }

    [Theory]
    [InlineData(AtcLanguage.Chinese, AppLanguage.ChineseSimplified)]
    [InlineData(AtcLanguage.English, AppLanguage.English)]
    public async Task ATC_speaks_in_the_ATC_language(AtcLanguage language, AppLanguage spoken)
    {
        // Loads this assembly's string tables so the phrase can be compared in each language.
        Tr.Register(typeof(AtcTests).Assembly);
        using var scope = new OpsScope();
        scope.Store.Current.AtcLanguage = language;
        var atc = Open(scope, 121.875);
        await Ask(scope, atc, "clearance");
        Assert.Equal(Tr.F(spoken, "atc.say.clearance.pilot", ("station", "Tokyo Delivery"), ("callsign", "JAL123"), ("arrival", "RJAA")),
            AtcComms.Current.Lines[0].Text);
        Assert.Equal(language == AtcLanguage.Chinese, AtcComms.Current.Lines[0].Text.Contains("申请"));
    }

    [Theory]
    [InlineData(".pln", NatcVfrPlanSource.Msfs, NatcVfrRegion.Auto, "atc.say.vfr.atc.us")]
    [InlineData(".lnmpln", NatcVfrPlanSource.File, NatcVfrRegion.Uk, "atc.say.vfr.atc.uk")]
    public async Task A_VFR_flight_asks_for_its_departure_by_the_route_of_its_plan_file(string extension, NatcVfrPlanSource source, NatcVfrRegion region, string answer)
    {
        Tr.Register(typeof(quadaTro.Forms.ComponentRegistry).Assembly);
        using var scope = new OpsScope();
        var file = Path.Combine(scope.Dir, "vfr" + extension);
        // Both formats hold the same route; the airports at its ends are left out, so the route
        // reads "TT501 CVC".
        File.WriteAllText(file, extension == ".pln"
            ? """
              <?xml version="1.0" encoding="UTF-8"?>
              <SimBase.Document Type="AceXML" version="1,0"><FlightPlan.FlightPlan>
              <ATCWaypoint id="RJTT"><ATCWaypointType>Airport</ATCWaypointType><WorldPosition>N35° 33' 0.00",E139° 46' 48.00",+000035.00</WorldPosition></ATCWaypoint>
              <ATCWaypoint id="TT501"><WorldPosition>N35° 36' 0.00",E139° 51' 0.00",+001500.00</WorldPosition></ATCWaypoint>
              <ATCWaypoint id="CVC"><WorldPosition>N35° 42' 0.00",E140° 48' 0.00",+003500.00</WorldPosition></ATCWaypoint>
              <ATCWaypoint id="RJAA"><WorldPosition>N35° 46' 12.00",E140° 23' 24.00",+000141.00</WorldPosition></ATCWaypoint>
              </FlightPlan.FlightPlan></SimBase.Document>
              """
            : """
              <?xml version="1.0" encoding="UTF-8"?>
              <LittleNavmap><Flightplan><Waypoints>
              <Waypoint><Ident>RJTT</Ident><Type>AIRPORT</Type><Pos Lon="139.78" Lat="35.55" Alt="35"/></Waypoint>
              <Waypoint><Ident>TT501</Ident><Type>WAYPOINT</Type><Pos Lon="139.85" Lat="35.6" Alt="1500"/></Waypoint>
              <Waypoint><Ident>CVC</Ident><Type>VOR</Type><Pos Lon="140.8" Lat="35.7" Alt="3500"/></Waypoint>
              <Waypoint><Ident>RJAA</Ident><Type>AIRPORT</Type><Pos Lon="140.39" Lat="35.77" Alt="141"/></Waypoint>
              </Waypoints></Flightplan></LittleNavmap>
              """);
        var s = scope.Store.Current;
        s.NatcFlightRules = NatcFlightRules.Vfr;
        s.NatcVfrPlanSource = source;
        s.NatcVfrPlanFile = file;
        s.NatcVfrRegion = region;
        var atc = Open(scope, 121.875);
        // The simulator's plan is the one it last activated.
        if (source == NatcVfrPlanSource.Msfs) scope.Sim.FileEvent("FlightPlanActivated", file);
        Assert.True(scope.Until(() => { atc.Refresh(); return AtcComms.Current.Chips.Any(c => c.Title == "Route"); }));
        // A VFR flight is offered only the "vfr" request.
        Assert.Equal(("vfr", "TT501 CVC"), (Assert.Single(AtcComms.Current.Actions).Id, AtcComms.Current.Chips.Single(c => c.Title == "Route").Info));
        await Ask(scope, atc, "vfr");
        Assert.True(scope.Until(() => AtcComms.Current.Lines.Count == 2));
        Assert.Contains("TT501 CVC", AtcComms.Current.Lines[0].Text);
        var squawk = AtcComms.Current.Radio.Squawk;
        // The reply carries the squawk the radio was given, so it is read back from there.
        Assert.Equal(Tr.F(answer, ("callsign", "JAL123"), ("route", "TT501 CVC"), ("initial", "5000 FT"), ("squawk", squawk)), AtcComms.Current.Lines[1].Text);
        // Another route takes the chip's place; a plan file that does not read leaves the route empty.
        foreach (var (text, route) in new[] { (File.ReadAllText(file).Replace("CVC", "SPK"), "TT501 SPK"), ("not a plan", null) })
        {
            File.WriteAllText(file, text);
            if (source == NatcVfrPlanSource.Msfs) scope.Sim.FileEvent("FlightPlanActivated", file);
            Assert.True(scope.Until(() => { atc.Refresh(); return AtcComms.Current.Chips.FirstOrDefault(c => c.Title == "Route")?.Info == route; }));
        }
    }
}
