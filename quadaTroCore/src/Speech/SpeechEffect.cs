namespace quadaTro.Core.Speech;

/// <summary>How a spoken line is finished: plain, or as a complete announcement (chime lead-in left to the caller).</summary>
public enum SpeechEffect { None, Complete }
