using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Engine.Sim;

namespace quadaTro.Functions;

/// <summary>
/// What a module puts into the simulator (ATC's taxi arrows and traffic, the apron's vehicles and
/// people), each made through the AI object calls, known by the id the simulator assigns, and taken
/// away again by group. Callers hold their module's lock.
/// </summary>
internal sealed class SimObjects(SimClient client, uint firstRequest)
{
    private const uint Requests = 100000;
    private readonly List<Placed> placed = [];
    private uint next;

    /// <summary>One object ATC asked for; <see cref="ObjectId"/> stays 0 until the simulator made it.</summary>
    public sealed class Placed(string group, uint request, object? tag)
    {
        public string Group { get; } = group;
        public uint Request { get; } = request;
        public object? Tag { get; set; } = tag;
        public uint ObjectId { get; set; }
    }

    public IReadOnlyList<Placed> All => placed;

    public IEnumerable<Placed> Of(string group) => placed.Where(p => p.Group == group);

    /// <summary>An aircraft (with its tail number) or, without one, a simulated object.</summary>
    public void Add(string group, string title, string? tail, SIMCONNECT_DATA_INITPOSITION position, object? tag = null)
    {
        var request = firstRequest + next++ % Requests;
        placed.Add(new Placed(group, request, tag));
        if (tail != null) client.Post(s => s.AICreateNonATCAircraft(title, tail, position, (Id)request));
        else client.Post(s => s.AICreateSimulatedObject(title, position, (Id)request));
    }

    public void Remove(string group)
    {
        foreach (var p in placed.Where(p => p.Group == group).ToList())
        {
            placed.Remove(p);
            if (p.ObjectId != 0) client.Post(s => s.AIRemoveObject(p.ObjectId, (Id)p.Request));
        }
    }

    /// <summary>Takes the simulator's id for a request; an object removed before it was made goes at once. False when the request is not this one's.</summary>
    public bool Assigned(uint request, uint objectId)
    {
        if (request < firstRequest || request >= firstRequest + Requests) return false;
        if (placed.FirstOrDefault(p => p.Request == request && p.ObjectId == 0) is { } p) p.ObjectId = objectId;
        else client.Post(s => s.AIRemoveObject(objectId, (Id)request));
        return true;
    }

    /// <summary>The simulator takes a client's objects away with the connection.</summary>
    public void Forget() => placed.Clear();

    private enum Id : uint { }
}
