using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Engine.Sim;
using Xunit;

namespace quadaTro.Tests.Sim;

/// <summary>The host on the simulator stand-in; the stand-in is process-wide, so these run one at a time.</summary>
[Collection("Simulator stand-in")]
public class SimHostTests : IDisposable
{
    private readonly SimulatorStandIn sim = SimulatorStandIn.Reset();
    private readonly FlightRuntimeStore runtime = new();
    private readonly AircraftStore aircraft = new();
    private readonly SimHost host;

    public SimHostTests() => host = new SimHost(new SimClientHub(), runtime, aircraft);

    public void Dispose()
    {
        host.Stop();
        sim.Quit();
    }

    /// <summary>Steps the stand-in's frames until the condition holds.</summary>
    private bool Until(Func<bool> done) => Wait.Until(done, () => sim.Frame());

    [Fact]
    public void Start_connects_and_Stop_disconnects()
    {
        sim.ApplicationName = "Stand-in Sim";
        var changes = new List<SimConnectionState>();
        // The handler may run off the test thread, so the list is only touched under its lock.
        host.StateChanged += (_, _) => { lock (changes) changes.Add(host.State); };

        host.Start();
        Assert.True(host.Running);
        Assert.True(Until(() => host.State == SimConnectionState.Connected));
        Assert.Equal("Stand-in Sim", host.SimName);
        Assert.Equal(1, sim.ConnectionCount);

        host.Stop();
        Assert.False(host.Running);
        Assert.Equal(SimConnectionState.Disconnected, host.State);
        Assert.Equal(0, sim.ConnectionCount);
        // Distinct allows the same state to be raised more than once, but the order of first
        // appearance must still hold.
        lock (changes)
            Assert.Equal(new[] { SimConnectionState.Connecting, SimConnectionState.Connected, SimConnectionState.Disconnected },
                changes.Distinct().ToArray());
    }

    [Fact]
    public void Simulator_values_reach_the_stores_formatted()
    {
        // Values are rounded to whole numbers with thousands separators: 35000.4 shows as
        // "35,000", and -1200 as "-1,200".
        sim.SetVar("INDICATED ALTITUDE", 35000.4);
        sim.SetVar("GROUND VELOCITY", 452.2);
        sim.SetVar("AIRSPEED INDICATED", 276.0);
        sim.SetVar("AIRSPEED TRUE", 458.0);
        sim.SetVar("PLANE HEADING DEGREES MAGNETIC", 341.0);
        sim.SetVar("VERTICAL SPEED", -1200.0);
        sim.SetVar("PLANE ALT ABOVE GROUND", 34812.0);
        // The hex digits are read as the code: 0x7700 becomes squawk 7700.
        sim.SetVar("TRANSPONDER CODE:1", 0x7700);
        // 0.0 means airborne, which shows as "AIR".
        sim.SetVar("SIM ON GROUND", 0.0);
        sim.SetVar("TITLE", "Airbus A320neo");
        sim.SetVar("ATC MODEL", "A20N");
        var changed = new HashSet<string>();
        runtime.PropertyChanged += (_, e) => { lock (changed) changed.Add(e.PropertyName); };

        host.Start();
        Assert.True(Until(() => runtime.HeaderAltitude == "35,000" && runtime.AircraftCode == "A20N"));

        Assert.Equal("452", runtime.HeaderGs);
        Assert.Equal("276", runtime.HeaderIas);
        Assert.Equal("458", runtime.HeaderTas);
        Assert.Equal("341", runtime.HeaderHeading);
        Assert.Equal("-1,200", runtime.HeaderVerticalSpeed);
        Assert.Equal("34,812", runtime.HeaderAgl);
        Assert.True(runtime.Readouts.Connected);
        Assert.Equal(7700, runtime.Readouts.Squawk);
        lock (changed) Assert.Contains(nameof(FlightRuntimeStore.HeaderAltitude), changed);
        // The aircraft store updates on its own, so the test waits for it separately.
        Assert.True(Until(() => aircraft.Status.Altitude == "35,000 ft"));
        Assert.Equal("452 kt", aircraft.Status.GroundSpeed);
        Assert.Equal("AIR", aircraft.Status.GroundState);
        Assert.Equal("Airbus A320neo", aircraft.Status.AircraftName);
        Assert.Equal("A20N", aircraft.Systems.Identity.IcaoType);

        sim.SetVar("INDICATED ALTITUDE", 1500.0);
        Assert.True(Until(() => runtime.HeaderAltitude == "1,500"));

        host.Stop();
        // After Stop the headers go blank and the aircraft status shows "--".
        Assert.True(Until(() => runtime.HeaderAltitude == "" && !runtime.Readouts.Connected));
        Assert.Equal("--", aircraft.Status.Altitude);
    }

    [Fact]
    public async Task A_scan_returns_the_objects_the_simulator_holds()
    {
        sim.SetVar(SimulatorStandIn.UserObjectId, "TITLE", "Own aircraft");
        sim.SetVar(200, "TITLE", "FSLTL A320 Air France");
        sim.SetVar(200, "ATC MODEL", "A320");
        sim.SetVar(200, "ATC ID", "F-GKXA");
        sim.SetVar(200, "PLANE LATITUDE", 49.01);
        sim.SetVar(200, "PLANE LONGITUDE", 2.55);
        sim.SetVar(200, "PLANE ALTITUDE", 392.0);
        sim.SetVar(200, "PLANE HEADING DEGREES TRUE", 265.0);
        sim.SetVar(200, "GROUND VELOCITY", 12.0);
        sim.SetVar(200, "SIM ON GROUND", 1.0);
        host.Start();
        Assert.True(Until(() => host.State == SimConnectionState.Connected));

        var found = await host.ScanObjectsAsync(SimObjectKind.Aircraft, 100000, TimeSpan.FromSeconds(3));

        // The user's own aircraft is part of the scan; the order is not fixed, so the ids are
        // sorted.
        Assert.Equal(new uint[] { SimulatorStandIn.UserObjectId, 200 }, found.Select(t => t.ObjectId).OrderBy(i => i));
        var other = found.Single(t => t.ObjectId == 200);
        Assert.Equal("FSLTL A320 Air France", other.Title);
        Assert.Equal("A320", other.AtcModel);
        Assert.Equal("F-GKXA", other.AtcId);
        Assert.Equal(49.01, other.Latitude);
        Assert.Equal(2.55, other.Longitude);
        Assert.Equal(392.0, other.AltitudeFeet);
        Assert.Equal(265.0, other.Heading);
        Assert.Equal(12.0, other.GroundSpeed);
        Assert.True(other.OnGround);
    }

    [Fact]
    public async Task With_no_simulator_the_host_keeps_trying_and_connects_when_one_answers()
    {
        sim.Running = false;
        host.Start();
        // This gives the host time to try, and fail, to connect before the checks.
        Thread.Sleep(300);
        Assert.True(host.Running);
        Assert.Equal(SimConnectionState.Connecting, host.State);
        // A scan with no connection returns an empty result within its timeout.
        Assert.Empty(await host.ScanObjectsAsync(SimObjectKind.Aircraft, 1000, TimeSpan.FromSeconds(1)));

        sim.Running = true;
        Assert.True(Until(() => host.State == SimConnectionState.Connected));

        // The simulator quits: the host goes back to waiting for it rather than stopping.
        sim.Quit();
        Assert.True(Until(() => host.State == SimConnectionState.Connecting));
        Assert.True(host.Running);
        // Losing the simulator clears its name.
        Assert.Equal("", host.SimName);
    }
}
