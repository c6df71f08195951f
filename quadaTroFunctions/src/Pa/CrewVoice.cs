using quadaTro.Core.Pa;
using quadaTro.Core.Settings;
using quadaTro.Core.Speech;
using quadaTro.Core.State;
using Serilog;

namespace quadaTro.Functions.Pa;

/// <summary>
/// The crew's voices (first officer, cabin crew, ATC), each from the source the Broadcast settings
/// choose for it: the voice pack is the system's installed voice; text to speech is the TTS engine
/// chosen there, the standard voice or the AI voice server, whose line is played when it arrives.
/// </summary>
public sealed class CrewVoice
{
    private static readonly ILogger log = Log.ForContext<CrewVoice>();
    private readonly SettingsStore store;
    private readonly ISpeechSynthesizer speech;
    private readonly IAdvancedSpeech advanced;

    public CrewVoice(SettingsStore store, ISpeechSynthesizer speech, IAdvancedSpeech advanced)
    {
        this.store = store;
        this.speech = speech;
        this.advanced = advanced;
    }

    /// <summary>Speaks a line from the source; false when no voice could speak it or there is no audio output.</summary>
    public async Task<bool> SpeakAsync(C2gVoiceSource source, SpeechRequest request)
    {
        if (source == C2gVoiceSource.Pack || store.Current.BroadcastTtsEngine != BroadcastTtsEngine.Ai)
            return await speech.SpeakAsync(request).ConfigureAwait(false);
        var wav = PaFunctions.TempWav();
        if (!await advanced.SpeakToFileAsync(request, wav).ConfigureAwait(false)) return false;
        PaPlayback? playback = null;
        try
        {
            playback = new PaPlayback(Path.GetFileName(wav), PaChime.None, [wav], null, request.Volume / 100f, 0);
            playback.Finished += playback.Dispose;
            playback.Start();
            return true;
        }
        catch (Exception e)
        {
            // No audio output here (no device, no driver).
            log.Warning("Crew voice could not play: {Error}", e.Message);
            playback?.Dispose();
            return false;
        }
    }
}
