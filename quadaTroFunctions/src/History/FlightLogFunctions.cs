using quadaTro.Core.State;

namespace quadaTro.Functions.History;

/// <summary>The flight log's functions (logbook, submit, cloud backup).</summary>
public sealed class FlightLogFunctions
{
    private readonly LandingStore landings;
    private readonly FlightScoreStore scores;

    public FlightLogFunctions(LandingStore landings, FlightScoreStore scores)
    {
        this.landings = landings;
        this.scores = scores;
    }

    /// <summary>True once the flight has what a submit sends: its score and its landing.</summary>
    public bool CanSubmit => scores.Score != null && landings.Analysis != null;
}
