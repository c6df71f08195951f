namespace quadaTro.Core.Plan;

/// <summary>How a flight is started: the answer of the start dialogs.</summary>
public enum StartChoice
{
    Cancel,
    Simple,
    FromSimBrief,
    FromMyBrief,
    CreateSimBrief,
    CreateMyBrief,
    /// <summary>The source dialog's names for the fetch choices; the same starts as the From… ones.</summary>
    SimBrief = FromSimBrief,
    MyBrief = FromMyBrief,
}
