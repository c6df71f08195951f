using System;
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
    /// <summary>ATC on, a plan from RJTT, COM1 on a frequency, the simulator connected.</summary>
    private static AtcFunctions Open(OpsScope scope, double com1)
    {
        AtcFunctions.ReplyDelay = TimeSpan.Zero;
        scope.Store.Current.EnableNatc = true;
        SimBrief.Set(new FlightPlan { Callsign = "JAL123", Origin = "RJTT", Arrival = "RJAA", OriginRunway = "34R" });
        scope.Sim.SetVar("COM ACTIVE FREQUENCY:1", com1);
        scope.Sim.SetVar("SIM ON GROUND", 1.0);
        var atc = scope.Get<AtcFunctions>();
        scope.Connect();
        Assert.True(scope.Until(() => { atc.Refresh(); return AtcComms.Current.Radio.Com1.Length > 0; }));
        return atc;
    }

    [Fact]
    public async Task A_request_puts_the_exchange_into_the_transcript()
    {
        using var scope = new OpsScope();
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
        Assert.Matches("^" + Regex.Replace(said, @"\\\{\w+}", ".+") + "$", lines[1].Text);
        Assert.True(AtcComms.Current.Cpdlc!.HasIfrClearance);
        // The clearance is given once: the menu no longer offers it.
        Assert.Equal(AtcSubmitOutcome.MenuChanged, await atc.SubmitAsync(request));
    }

    [Fact]
    public async Task The_controller_is_heard_from_the_chosen_source_at_the_atc_speed()
    {
        using var scope = new OpsScope();
        using var server = new VoiceServer(scope.Store);
        scope.Store.Current.BroadcastTtsEngine = BroadcastTtsEngine.Ai;
        scope.Store.Current.AtcVoiceSource = C2gVoiceSource.Tts;
        scope.Store.Current.AtcTtsSpeed = 150;
        var atc = Open(scope, 121.875);
        Assert.Equal(AtcSubmitOutcome.Accepted, await atc.SubmitAsync(AtcComms.Current.Actions[0]));
        Assert.True(scope.Until(() => server.Asked.Count > 0));
        // Only the controller is heard; the pilot's line is the user's own.
        var asked = Assert.Single(server.Asked);
        Assert.Equal((AtcComms.Current.Lines[1].Text, "1.50"), (asked["text"], asked["speed"]));
    }

    [Fact]
    public async Task ATC_opens_by_itself_once_the_program_has_started()
    {
        using var scope = new OpsScope();
        var startup = scope.Services.GetServices<Microsoft.Extensions.Hosting.IHostedService>().Single(s => s.GetType().Name == "FlightModulesStartup");
        await startup.StartAsync(default);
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
        void Note(string icao) { lock (put) put.Add(icao); }
        AtcAirports.Changed += Note;
        try
        {
            scope.Store.Current.EnableNatc = true;
            scope.Sim.SetVar("SIM ON GROUND", 1.0);
            scope.Sim.SetVar("PLANE LATITUDE", 35.771);
            scope.Sim.SetVar("PLANE LONGITUDE", 140.391);
            var atc = scope.Get<AtcFunctions>();
            scope.Connect();
            Assert.True(scope.Until(() => { atc.Refresh(); lock (put) return put.Contains("RJAA"); }));
            Assert.Empty(AtcAirports.Get("RJAA")!.Parking);

            SimBrief.Set(new FlightPlan { Origin = "RJTT", Arrival = "RJAA" });
            Assert.True(scope.Until(() => { atc.Refresh(); lock (put) return put.Contains("RJTT"); }));
            atc.Refresh();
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
        Assert.Equal(AtcCpdlcOutcome.NothingPending, await atc.CpdlcAsync(AtcCpdlcCommand.Wilco, ""));
        Assert.Equal(AtcCpdlcOutcome.Accepted, await atc.CpdlcAsync(AtcCpdlcCommand.PdcRequest, ""));
        var pending = AtcComms.Current.Cpdlc!.Pending!;
        Assert.StartsWith("JAL123 CLEARED TO RJAA", pending.Text);
        Assert.Contains(AtcCpdlcCommand.Wilco, pending.Responses);

        Assert.Equal(AtcCpdlcOutcome.Accepted, await atc.CpdlcAsync(AtcCpdlcCommand.Wilco, ""));
        var cpdlc = AtcComms.Current.Cpdlc!;
        Assert.True(cpdlc.HasIfrClearance);
        Assert.Null(cpdlc.Pending);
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
        Assert.Equal(121700000u, Convert.ToUInt32(scope.Sim.Writes.Last(w => w.Name == "COM_RADIO_SET_HZ").Data));
    }
}
