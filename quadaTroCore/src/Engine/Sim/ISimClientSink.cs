using Microsoft.FlightSimulator.SimConnect;

namespace quadaTro.Engine.Sim;

/// <summary>What the simulator sends to one client of the <see cref="SimClientHub"/>, on the hub's thread.</summary>
public interface ISimClientSink
{
    /// <summary>The connection is open; also sent at once to a client opened on an open connection.</summary>
    void OnConnected(SIMCONNECT_RECV_OPEN open);
    void OnDisconnected();
    /// <summary>A message whose request, definition or event id lies in the client's range, or one that names no id.</summary>
    void OnMessage(SIMCONNECT_RECV data);
}
