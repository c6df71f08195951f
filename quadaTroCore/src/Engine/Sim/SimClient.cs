using Microsoft.FlightSimulator.SimConnect;

namespace quadaTro.Engine.Sim;

/// <summary>
/// One named client of the hub. Its ids run from <see cref="IdBase"/> for
/// <see cref="SimClientHub.Stride"/> values; the simulator's answers to them come back to its sink.
/// </summary>
public sealed class SimClient : IDisposable
{
    private readonly SimClientHub hub;

    internal SimClient(SimClientHub hub, string name, uint idBase, ISimClientSink sink)
    {
        this.hub = hub;
        Name = name;
        IdBase = idBase;
        Sink = sink;
    }

    public string Name { get; }
    public uint IdBase { get; }
    internal ISimClientSink Sink { get; }
    internal bool Disposed { get; private set; }

    public bool Connected => !Disposed && hub.Connected;

    /// <summary>Queues a call to run on the hub's thread against the connection; dropped while not connected.</summary>
    public void Post(Action<SimConnect> call) => hub.Post(this, call);

    internal bool Owns(uint id) => id >= IdBase && id - IdBase < SimClientHub.Stride;

    public void Dispose()
    {
        Disposed = true;
        hub.Remove(this);
    }
}
