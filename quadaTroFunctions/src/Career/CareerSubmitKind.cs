namespace quadaTro.Functions.Career;

/// <summary>What the footer's submit sends: a plain flight, a career leg or an exam flight.</summary>
public enum CareerSubmitKind
{
    None,
    CareerFlight,
    Exam,
}
