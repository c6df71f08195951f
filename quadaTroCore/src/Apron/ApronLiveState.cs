namespace quadaTro.Core.Apron;

/// <summary>Where the live preview of an aircraft profile stands.</summary>
public sealed class ApronLiveState
{
    public static readonly ApronLiveState Off = new();

    public ApronLiveStage Stage { get; init; } = ApronLiveStage.Stopped;
    public string Message { get; init; } = "";
    /// <summary>Vehicles the simulator has created so far.</summary>
    public int Placed { get; init; }
    /// <summary>Vehicles asked for.</summary>
    public int Services { get; init; }
}
