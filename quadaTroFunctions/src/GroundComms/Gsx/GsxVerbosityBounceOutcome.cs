namespace quadaTro.Functions.GroundComms.Gsx;

public enum GsxVerbosityBounceOutcome
{
    Success,
    /// <summary>GSX does not run, so there is nothing to bounce.</summary>
    NotRunning,
    Failed,
}

/// <summary>How a bounce went, with the text to show; a problem is an error rather than a warning.</summary>
public sealed record GsxVerbosityBounceResult(GsxVerbosityBounceOutcome Outcome, string Detail, bool IsProblem);
