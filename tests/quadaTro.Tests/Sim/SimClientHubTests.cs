using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Engine.Sim;
using Xunit;

namespace quadaTro.Tests.Sim;

[Collection("Simulator stand-in")]
public class SimClientHubTests
{
    /// <summary>
    /// An empty enum that only gives typed ids; every value is cast from a client's IdBase.
    /// </summary>
    private enum Id : uint { }

    private sealed class Sink : ISimClientSink
    {
        public readonly List<SIMCONNECT_RECV> Messages = new();
        public int Opened, Closed;
        public void OnConnected(SIMCONNECT_RECV_OPEN open) => Opened++;
        public void OnDisconnected() => Closed++;
        public void OnMessage(SIMCONNECT_RECV data) => Messages.Add(data);
    }

    [Fact]
    public void Each_client_hears_the_answers_to_its_own_ids()
    {
        var sim = SimulatorStandIn.Reset();
        sim.SetVar("PLANE ALTITUDE", 1234.0);
        var hub = new SimClientHub();
        Sink a = new(), b = new(), late = new();
        var ca = hub.Open("A", a);
        var cb = hub.Open("B", b);
        Assert.NotEqual(ca.IdBase, cb.IdBase);
        // Opening a client does not connect it; it is marked connected only after Connect and a
        // Pump.
        Assert.False(ca.Connected);

        hub.Connect("test");
        hub.Pump(TimeSpan.Zero);
        Assert.True(ca.Connected);
        Assert.Equal((1, 1), (a.Opened, b.Opened));
        // A client opened on an open connection hears of it at once.
        hub.Open("Late", late);
        Assert.Equal(1, late.Opened);

        // Ids are offset from the client's own IdBase, so the hub can send each answer back to the
        // client whose range holds it.
        var def = (Id)(ca.IdBase + 5);
        ca.Post(s =>
        {
            s.AddToDataDefinition(def, "PLANE ALTITUDE", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
            s.RequestDataOnSimObject(def, def, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, 0, 0, 0, 0);
        });
        // B asks with a definition it never made: the simulator's exception goes back to B alone.
        cb.Post(s => s.RequestDataOnSimObject((Id)(cb.IdBase + 5), (Id)(cb.IdBase + 6), SimConnect.SIMCONNECT_OBJECT_ID_USER,
            SIMCONNECT_PERIOD.ONCE, 0, 0, 0, 0));
        hub.Pump(TimeSpan.Zero);
        // The test pumps twice, so the posted requests and their answers both get a turn rather
        // than relying on one pump.
        hub.Pump(TimeSpan.Zero);

        var data = Assert.IsType<SIMCONNECT_RECV_SIMOBJECT_DATA>(Assert.Single(a.Messages));
        Assert.Equal(ca.IdBase + 5, data.dwRequestID);
        Assert.Equal(1234.0, data.dwData[0]);
        Assert.IsType<SIMCONNECT_RECV_EXCEPTION>(Assert.Single(b.Messages));
        Assert.Empty(late.Messages);

        sim.Quit();
        // Pump returns false once the simulator has quit, and every open client is told of the
        // disconnect.
        Assert.False(hub.Pump(TimeSpan.Zero));
        Assert.Equal((1, 1), (a.Closed, b.Closed));
        Assert.False(ca.Connected);

        // A name keeps its range when it opens again.
        ca.Dispose();
        // After Dispose, the name opens again with the same IdBase.
        Assert.Equal(ca.IdBase, hub.Open("A", new Sink()).IdBase);
    }

    [Fact]
    public void Clients_open_at_once_under_one_name_get_ranges_of_their_own()
    {
        // Two engines that connect in the same millisecond open under the same name.
        var hub = new SimClientHub();
        var first = hub.Open("Replay:VE_SC_WPF417", new Sink());
        var second = hub.Open("Replay:VE_SC_WPF417", new Sink());
        var other = hub.Open("Main", new Sink());
        Assert.Equal(3, new[] { first.IdBase, second.IdBase, other.IdBase }.Distinct().Count());
    }
}
