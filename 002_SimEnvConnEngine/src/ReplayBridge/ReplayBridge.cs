/*
 * Contracts for a bridge: a port opens a named client tied to a sink; the client accepts actions
 * to run on SimConnect, and the sink receives connection changes and messages.
 */
using System;
using System.Windows.Forms;
using Microsoft.FlightSimulator.SimConnect;

namespace ReplayBridge
{

public interface IReplaySimPort
{
    IReplaySimClient Open(string name, IReplaySimSink sink);
}

public interface IReplaySimClient : IDisposable
{
    uint   IdBase { get; }
    uint   Stride { get; }
    bool   Connected { get; }
    void   Post(Action<Microsoft.FlightSimulator.SimConnect.SimConnect> call);
}

public interface IReplaySimSink
{
    void OnConnected(SIMCONNECT_RECV_OPEN open);
    void OnDisconnected();
    void OnMessage(SIMCONNECT_RECV data);
}

}
