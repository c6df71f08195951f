/*
 * Adapts SimClientHub to the replay bridge's IReplaySimPort. Open wraps each request in a Client,
 * which opens a hub client named with a "Replay:" prefix and registers itself as that client's
 * sink. Connect, disconnect and message callbacks are forwarded to the bridge's sink. Posts,
 * connection state and IdBase pass straight through to the underlying SimClient.
 */
namespace quadaTro.ReplayHost.Sim {
    using System;
    using quadaTro.Engine.Sim;
    using ReplayBridge;

    // Implements the engine-agnostic replay bridge over the real SimClientHub.
    public sealed class ReplaySimAdapter : IReplaySimPort {

        private readonly SimClientHub hub;

        public ReplaySimAdapter(SimClientHub hub) => this.hub = hub;

        public IReplaySimClient Open(string name, IReplaySimSink sink) => new Client(hub, "Replay:" + name, sink);

        private sealed class Client : IReplaySimClient, IDisposable, ISimClientSink {
            private readonly IReplaySimSink sink;
            private readonly SimClient client;

            public Client(SimClientHub hub, string name, IReplaySimSink sink) {
                this.sink = sink;
                // The sink field is assigned before hub.Open, so any callback that arrives while
                // the client is opening can already forward.
                client = hub.Open(name, this);
            }

            public uint IdBase => client.IdBase;

            /// <summary>
            /// Stride is a fixed value here and is not read from the SimClient.
            /// </summary>
            public uint Stride => 1000000;

            public bool Connected => client.Connected;

            public void Post(Action<Microsoft.FlightSimulator.SimConnect.SimConnect> call) => client.Post(call);

            public void OnConnected(Microsoft.FlightSimulator.SimConnect.SIMCONNECT_RECV_OPEN open) => sink.OnConnected(open);

            public void OnDisconnected() => sink.OnDisconnected();

            public void OnMessage(Microsoft.FlightSimulator.SimConnect.SIMCONNECT_RECV data) => sink.OnMessage(data);

            /// <summary>
            /// Only the hub client is disposed; the bridge's sink stays with its owner.
            /// </summary>
            public void Dispose() => client.Dispose();
        }
    }
}
