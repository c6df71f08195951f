using System.Runtime.CompilerServices;
using quadaTro.Core.Settings;
using Serilog;

namespace quadaTro.Core.Speech;

/// <summary>
/// The standard voice: the system's speech synthesizer (System.Speech), speaking to the default
/// audio device in an installed voice of the requested language. Where the system has no such
/// synthesizer, voice or device, <see cref="SpeakAsync"/> answers false.
/// </summary>
public sealed class LocalSpeech : ISpeechSynthesizer
{
    private static readonly ILogger log = Log.ForContext<LocalSpeech>();

    public Task<bool> SpeakAsync(SpeechRequest request) => SpeakAsync(request, null);

    public Task<bool> SpeakToFileAsync(SpeechRequest request, string wavPath) => SpeakAsync(request, wavPath);

    private static Task<bool> SpeakAsync(SpeechRequest request, string? wavPath) => Task.Run(() =>
    {
        try { return Speak(request, wavPath); }
        // Missing System.Speech (no Windows speech runtime) surfaces here as a load failure.
        catch (Exception e)
        {
            log.Warning(e, "Local speech failed for {Language}", request.Language);
            return false;
        }
    });

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool Speak(SpeechRequest request, string? wavPath)
    {
        using var synth = new System.Speech.Synthesis.SpeechSynthesizer();
        var voices = synth.GetInstalledVoices().Where(v => v.Enabled
            && string.Equals(v.VoiceInfo.Culture.Name, request.Language, StringComparison.OrdinalIgnoreCase)).ToList();
        if (voices.Count == 0) return false;
        var wanted = request.Gender == VoiceGender.Male ? System.Speech.Synthesis.VoiceGender.Male : System.Speech.Synthesis.VoiceGender.Female;
        var voice = voices.FirstOrDefault(v => request.Gender == null || v.VoiceInfo.Gender == wanted) ?? voices[0];
        synth.SelectVoice(voice.VoiceInfo.Name);
        if (wavPath != null) synth.SetOutputToWaveFile(wavPath);
        else synth.SetOutputToDefaultAudioDevice();
        // 100 % is rate 0; each 10 % is one step of the synthesizer's -10..10 scale.
        synth.Rate = Math.Max(-10, Math.Min(10, (int)Math.Round((request.SpeedPercent - 100) / 10.0)));
        synth.Volume = Math.Max(0, Math.Min(100, request.Volume));
        synth.Speak(request.Text);
        return true;
    }
}
