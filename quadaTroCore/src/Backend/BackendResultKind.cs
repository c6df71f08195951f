namespace quadaTro.Core.Backend;

/// <summary>What a flight submit turned out to be, so the footer picks its dialog.</summary>
public enum BackendResultKind
{
    /// <summary>There was no finished flight to submit; the text says what is missing.</summary>
    DispatchMissing,
    Submitted,
    ExamSubmitted,
    CareerFlightSubmitted,
}
