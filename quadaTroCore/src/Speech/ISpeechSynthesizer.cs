namespace quadaTro.Core.Speech;

/// <summary>The standard (local) text-to-speech voice.</summary>
public interface ISpeechSynthesizer
{
    /// <summary>Speaks the line to the default audio device; false when no voice or device could speak it.</summary>
    Task<bool> SpeakAsync(SpeechRequest request);

    /// <summary>Writes the spoken line to a wave file; false when no voice could speak it.</summary>
    Task<bool> SpeakToFileAsync(SpeechRequest request, string wavPath);
}
