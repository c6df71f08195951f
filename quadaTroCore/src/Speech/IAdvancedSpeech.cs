namespace quadaTro.Core.Speech;

/// <summary>The "AI TTS" voice: a speech server at <c>AiTtsHost:AiTtsPort</c>.</summary>
public interface IAdvancedSpeech
{
    /// <summary>Asks the server to speak a short sample; the message says what happened.</summary>
    Task<SpeechTestResult> SelfTestAsync();

    /// <summary>Has the server speak the request into a wave file; false when it cannot be reached or answers no audio.</summary>
    Task<bool> SpeakToFileAsync(SpeechRequest request, string wavPath);
}

public sealed record SpeechTestResult(bool Success, string Message);
