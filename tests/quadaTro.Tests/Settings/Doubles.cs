using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quadaTro.Core.Sim;
using quadaTro.Core.Speech;

namespace quadaTro.Tests.Settings;

/// <summary>A simulator that never connects.</summary>
internal sealed class OfflineSim : ISimHost
{
    private sealed class NoValue : ISimVar { public bool HasValue => false; public double Value => 0; }
    public bool Running => false;
    public SimConnectionState State => SimConnectionState.Disconnected;
    public event EventHandler StateChanged { add { } remove { } }
    public string SimName => "";
    public string AircraftTitle => "";
    public string AtcModel => "";
    public IEnumerable<object> Modules => Array.Empty<object>();
    public void Start() { }
    public void Stop() { }
    public ISimVar Var(string name) => new NoValue();
    public Task<IReadOnlyList<SimObjectSighting>> ScanObjectsAsync(SimObjectKind kind, uint radiusMeters, TimeSpan timeout) =>
        Task.FromResult<IReadOnlyList<SimObjectSighting>>(Array.Empty<SimObjectSighting>());
}

/// <summary>A voice that keeps what it was asked to say and speaks nothing.</summary>
internal sealed class SilentVoice : ISpeechSynthesizer
{
    public List<SpeechRequest> Asked { get; } = new();
    public Task<bool> SpeakAsync(SpeechRequest request) { lock (Asked) Asked.Add(request); return Task.FromResult(false); }
    public Task<bool> SpeakToFileAsync(SpeechRequest request, string wavPath) => SpeakAsync(request);
}
