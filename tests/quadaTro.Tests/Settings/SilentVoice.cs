using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quadaTro.Core.Speech;

namespace quadaTro.Tests.Settings;

/// <summary>A voice that keeps what it was asked to say and speaks nothing.</summary>
internal sealed class SilentVoice : ISpeechSynthesizer
{
    public List<SpeechRequest> Asked { get; } = new();
    public Task<bool> SpeakAsync(SpeechRequest request) { lock (Asked) Asked.Add(request); return Task.FromResult(false); }
    public Task<bool> SpeakToFileAsync(SpeechRequest request, string wavPath) => SpeakAsync(request);
}
