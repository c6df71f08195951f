namespace quadaTro.Core.Speech;

/// <summary>The "AI TTS" voice: a speech server at <c>AiTtsHost:AiTtsPort</c>.</summary>
public interface IAdvancedSpeech
{
    /// <summary>Asks the server to speak a short sample; the message says what happened.</summary>
    Task<SpeechTestResult> SelfTestAsync();
}

public sealed record SpeechTestResult(bool Success, string Message);
