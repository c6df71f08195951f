namespace quadaTro.Core.State;

/// <summary>
/// The kind of a score row: a section heading, a penalty heading, a check or a penalty.
/// </summary>
public enum ScoreRowKind
{
    Section,
    PenaltySection,
    Check,
    Penalty,
}
