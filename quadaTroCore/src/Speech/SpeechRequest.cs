namespace quadaTro.Core.Speech;

/// <summary>One line to speak: its voice language (for example <c>en-US</c>), text and speed.</summary>
public sealed class SpeechRequest
{
    public string Language { get; set; } = "en-US";
    public string Text { get; set; } = "";
    public SpeechEffect Effect { get; set; }
    /// <summary>100 is the voice's normal rate.</summary>
    public int SpeedPercent { get; set; } = 100;
    /// <summary>0–100.</summary>
    public int Volume { get; set; } = 100;
    public Settings.VoiceGender? Gender { get; set; }
}
