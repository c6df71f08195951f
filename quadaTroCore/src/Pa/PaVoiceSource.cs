namespace quadaTro.Core.Pa;

/// <summary>
/// Who speaks an airline's announcements: its own audio (or the standard voice), the official
/// pack, or the dedicated AI voice reading the airline's own texts.
/// </summary>
public enum PaVoiceSource
{
    Standard,
    Official,
    Dedicated,
}
