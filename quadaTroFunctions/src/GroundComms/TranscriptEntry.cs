namespace quadaTro.Functions.GroundComms;

public enum SpeakerRole
{
    Ground,
    Cockpit,
}

/// <summary>One line of the ground crew conversation; a header names a scenario and is not spoken.</summary>
public sealed record TranscriptEntry(DateTime Timestamp, SpeakerRole Speaker, string Text, bool IsHeader = false);
