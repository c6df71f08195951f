using System.Collections.Concurrent;
using Microsoft.FlightSimulator.SimConnect;

namespace quadaTro.Engine.Sim;

/// <summary>
/// One SimConnect connection shared by named clients. Each name gets its own range of ids
/// (<see cref="Stride"/> wide, the same range every time the name opens again; a client opened
/// while another of its name is open gets a range of its own); calls posted by the
/// clients run in order on the thread that pumps the hub, and each message goes to the client
/// whose range holds its id. The owner drives it: <see cref="Connect"/>, <see cref="Pump"/>,
/// <see cref="Close"/>.
/// </summary>
public sealed class SimClientHub
{
    /// <summary>Ids per client; the first range (below one stride) belongs to no client.</summary>
    public const uint Stride = 1000000;

    private readonly object gate = new();
    private readonly List<SimClient> clients = [];
    private readonly Dictionary<string, uint> slots = new(StringComparer.Ordinal);
    private uint lastSlot;
    private readonly ConcurrentQueue<(SimClient Client, Action<SimConnect> Call)> calls = new();
    /// <summary>Which client sent each recent packet, so an exception goes back to its sender.</summary>
    private readonly Dictionary<uint, SimClient> senders = [];
    private readonly AutoResetEvent signal = new(false);
    private SimConnect? sim;
    private bool quit;
    private volatile SIMCONNECT_RECV_OPEN? open;

    /// <summary>True once the simulator has answered the open, until the connection closes.</summary>
    public bool Connected => open != null;

    public SimClient Open(string name, ISimClientSink sink)
    {
        SimClient client;
        lock (gate)
        {
            if (!slots.TryGetValue(name, out var slot) || clients.Exists(c => c.IdBase == slot * Stride))
                slots[name] = slot = ++lastSlot;
            client = new SimClient(this, name, slot * Stride, sink);
            clients.Add(client);
        }
        if (open is { } now) sink.OnConnected(now);
        return client;
    }

    internal void Remove(SimClient client)
    {
        lock (gate) clients.Remove(client);
    }

    internal void Post(SimClient client, Action<SimConnect> call)
    {
        if (!client.Connected) return;
        calls.Enqueue((client, call));
        signal.Set();
    }

    /// <summary>Opens the connection as <paramref name="appName"/>; throws the COMException SimConnect throws when no simulator answers.</summary>
    public void Connect(string appName)
    {
        var s = new SimConnect(appName, IntPtr.Zero, 0, signal, 0);
        s.OnRecvOpen += (_, d) => Opened(d);
        s.OnRecvQuit += (_, _) => quit = true;
        s.OnRecvException += (_, d) => Deliver(d, Sender(d.dwSendID));
        s.OnRecvEvent += (_, d) => Route(d, d.uEventID);
        s.OnRecvEventFrame += (_, d) => Route(d, d.uEventID);
        s.OnRecvEventFilename += (_, d) => Route(d, d.uEventID);
        s.OnRecvCustomAction += (_, d) => Route(d, d.uEventID);
        s.OnRecvAssignedObjectId += (_, d) => Route(d, d.dwRequestID);
        s.OnRecvSimobjectData += (_, d) => Route(d, d.dwRequestID);
        s.OnRecvSimobjectDataBytype += (_, d) => Route(d, d.dwRequestID);
        s.OnRecvSystemState += (_, d) => Route(d, d.dwRequestID);
        s.OnRecvEnumerateSimobjectAndLiveryList += (_, d) => Route(d, d.dwRequestID);
        s.OnRecvEnumerateInputEvents += (_, d) => Route(d, d.dwRequestID);
        s.OnRecvCameraStatus += (_, d) => Deliver(d, null);
        s.OnRecvCameraData += (_, d) => Deliver(d, null);
        sim = s;
    }

    /// <summary>
    /// Waits up to <paramref name="wait"/> for work, runs the posted calls and delivers what came
    /// in, all on the calling thread. False when there is no connection (any more).
    /// </summary>
    public bool Pump(TimeSpan wait)
    {
        if (sim == null) return false;
        signal.WaitOne(wait);
        while (sim != null && calls.TryDequeue(out var posted))
        {
            if (posted.Client.Disposed) continue;
            posted.Call(sim);
            var packet = sim.GetLastSentPacketID();
            senders[packet] = posted.Client;
            senders.Remove(packet - 1000);
        }
        sim?.ReceiveMessage();
        if (quit) Close();
        return sim != null;
    }

    /// <summary>Closes the connection; the clients hear of it if it was open, and stay for the next one.</summary>
    public void Close()
    {
        var s = sim;
        sim = null;
        quit = false;
        s?.Dispose();
        while (calls.TryDequeue(out _)) { }
        senders.Clear();
        if (open == null) return;
        open = null;
        foreach (var client in Snapshot()) client.Sink.OnDisconnected();
    }

    private void Opened(SIMCONNECT_RECV_OPEN d)
    {
        open = d;
        foreach (var client in Snapshot()) client.Sink.OnConnected(d);
    }

    private SimClient? Sender(uint packet) => senders.TryGetValue(packet, out var c) ? c : null;

    /// <summary>To the client whose range holds the id; an id in no client's range is nobody's.</summary>
    private void Route(SIMCONNECT_RECV d, uint id)
    {
        if (Snapshot().FirstOrDefault(c => c.Owns(id)) is { } client) client.Sink.OnMessage(d);
    }

    /// <summary>To one client, or to every client when none is named.</summary>
    private void Deliver(SIMCONNECT_RECV d, SimClient? to)
    {
        if (to != null)
        {
            if (!to.Disposed) to.Sink.OnMessage(d);
            return;
        }
        foreach (var client in Snapshot()) client.Sink.OnMessage(d);
    }

    private List<SimClient> Snapshot()
    {
        lock (gate) return [.. clients];
    }
}
