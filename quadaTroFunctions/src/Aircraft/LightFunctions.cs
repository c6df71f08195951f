using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Core.Sim;
using quadaTro.Engine.Sim;

namespace quadaTro.Functions.Aircraft;

/// <summary>
/// The aircraft's lights: their state read from the simulator, and switching them through the
/// simulator's light events on a client of its own.
/// </summary>
public sealed class LightFunctions : ISimClientSink
{
    /// <summary>The lights, in the order the panel shows them, with the variable and event of each.</summary>
    public static readonly IReadOnlyList<(string Key, string Var, string Event)> Lights =
    [
        ("beacon", "S:LIGHT BEACON|Bool", "BEACON_LIGHTS_SET"),
        ("nav", "S:LIGHT NAV|Bool", "NAV_LIGHTS_SET"),
        ("strobe", "S:LIGHT STROBE|Bool", "STROBES_SET"),
        ("landing", "S:LIGHT LANDING|Bool", "LANDING_LIGHTS_SET"),
        ("taxi", "S:LIGHT TAXI|Bool", "TAXI_LIGHTS_SET"),
        ("logo", "S:LIGHT LOGO|Bool", "LOGO_LIGHTS_SET"),
        ("wing", "S:LIGHT WING|Bool", "WING_LIGHTS_SET"),
        ("cabin", "S:LIGHT CABIN|Bool", "CABIN_LIGHTS_SET"),
    ];

    private enum Ids : uint { Group = 0 }

    private readonly ISimHost host;
    private readonly SimClient client;

    public LightFunctions(ISimHost host, SimClientHub hub)
    {
        this.host = host;
        client = hub.Open("Lights", this);
    }

    /// <summary>Whether a light is on; null while the simulator has not said.</summary>
    public bool? IsOn(string key)
    {
        var light = Lights.FirstOrDefault(l => l.Key == key);
        if (light.Key == null) return null;
        var v = host.Var(light.Var);
        return v.HasValue ? v.Value != 0 : null;
    }

    /// <summary>Switches a light; false when the simulator is not connected or the light is unknown.</summary>
    public bool Set(string key, bool on)
    {
        var index = Lights.Select(l => l.Key).ToList().IndexOf(key);
        if (index < 0 || !client.Connected) return false;
        client.Post(sc => sc.TransmitClientEvent(0, (Ids)(client.IdBase + 1 + (uint)index), on ? 1u : 0u, (Ids)client.IdBase,
            SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY));
        return true;
    }

    void ISimClientSink.OnConnected(SIMCONNECT_RECV_OPEN open)
    {
        for (var i = 0; i < Lights.Count; i++)
        {
            var index = (uint)i;
            var name = Lights[i].Event;
            client.Post(sc => sc.MapClientEventToSimEvent((Ids)(client.IdBase + 1 + index), name));
        }
    }

    void ISimClientSink.OnDisconnected() { }

    void ISimClientSink.OnMessage(SIMCONNECT_RECV data) { }
}
