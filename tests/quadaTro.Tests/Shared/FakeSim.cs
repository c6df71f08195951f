using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quadaTro.Core.Sim;

namespace quadaTro.Tests;

/// <summary>
/// A simulator the test drives: connected unless its state is set otherwise, with the aircraft and the
/// variables the test sets by name ("SIM ON GROUND"), whatever unit they are asked in.
/// </summary>
internal sealed class FakeSim : ISimHost
{
    private readonly Dictionary<string, double> values = new();

    private sealed class Reading(FakeSim sim, string datum) : ISimVar
    {
        public bool HasValue { get { lock (sim.values) return sim.values.ContainsKey(datum); } }
        public double Value { get { lock (sim.values) return sim.values.TryGetValue(datum, out var v) ? v : 0; } }
    }

    public void Set(string datum, double value) { lock (values) values[datum] = value; }

    public bool Running => State != SimConnectionState.Disconnected;
    public SimConnectionState State { get; set; } = SimConnectionState.Connected;
    public event EventHandler StateChanged { add { } remove { } }
    public string SimName => "Fake";
    public string AircraftTitle { get; set; } = "";
    public string AtcModel { get; set; } = "";
    public IEnumerable<object> Modules => Array.Empty<object>();
    public void Start() { }
    public void Stop() { }

    public ISimVar Var(string name)
    {
        var datum = name.Split('|')[0];
        return new Reading(this, datum.StartsWith("S:") ? datum.Substring(2) : datum);
    }

    public Task<IReadOnlyList<SimObjectSighting>> ScanObjectsAsync(SimObjectKind kind, uint radiusMeters, TimeSpan timeout) =>
        Task.FromResult<IReadOnlyList<SimObjectSighting>>(Array.Empty<SimObjectSighting>());
}
