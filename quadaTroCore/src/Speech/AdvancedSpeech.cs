using System.Net.Http;
using quadaTro.Core.State;

namespace quadaTro.Core.Speech;

/// <summary>
/// Client of the AI TTS server the user runs at <c>AiTtsHost:AiTtsPort</c>:
/// <c>GET http://{host}:{port}/tts?text=…&amp;lang=…&amp;speed=…</c> answers the spoken line as WAV audio.
/// The speed is the set factor, scaled by a request's own speed (ATC's).
/// </summary>
public sealed class AdvancedSpeech : IAdvancedSpeech
{
    private readonly SettingsStore store;
    private readonly HttpClient http;

    public AdvancedSpeech(SettingsStore store) : this(store, new HttpClient { Timeout = TimeSpan.FromSeconds(15) }) { }

    public AdvancedSpeech(SettingsStore store, HttpClient http)
    {
        this.store = store;
        this.http = http;
    }

    /// <summary>The server's address as the settings give it.</summary>
    public string Endpoint => $"http://{store.Current.AiTtsHost.Trim()}:{store.Current.AiTtsPort}/";

    /// <summary>The line as WAV bytes.</summary>
    public async Task<byte[]> SynthesizeAsync(string text, string language, int speedPercent = 100)
    {
        var speed = (store.Current.AdvancedTtsSpeed * speedPercent / 100).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        var url = Endpoint + "tts?text=" + Uri.EscapeDataString(text) + "&lang=" + Uri.EscapeDataString(language) + "&speed=" + speed;
        using var response = await http.GetAsync(url).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        var audio = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        // A WAV file starts with "RIFF"; anything else is the server's error text.
        if (audio.Length < 12 || audio[0] != 'R' || audio[1] != 'I' || audio[2] != 'F' || audio[3] != 'F')
            throw new InvalidDataException("The server answered no audio.");
        return audio;
    }

    public async Task<bool> SpeakToFileAsync(SpeechRequest request, string wavPath)
    {
        try
        {
            File.WriteAllBytes(wavPath, await SynthesizeAsync(request.Text, request.Language, request.SpeedPercent).ConfigureAwait(false));
            return true;
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or InvalidDataException or UriFormatException or IOException) { return false; }
    }

    public async Task<SpeechTestResult> SelfTestAsync()
    {
        try
        {
            var audio = await SynthesizeAsync("Cabin crew, prepare for departure.", "en-US").ConfigureAwait(false);
            return new SpeechTestResult(true, $"{Endpoint} · {audio.Length / 1024} KB");
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or InvalidDataException or UriFormatException or IOException)
        {
            return new SpeechTestResult(false, Endpoint + Environment.NewLine + (e.GetBaseException().Message));
        }
    }
}
