namespace quadaTro.Core.State;

/// <summary>Where loading the career save stands.</summary>
public enum CareerLoadState
{
    Loading,
    Ready,
    /// <summary>No save yet: the setup page is shown.</summary>
    NeedSetup,
    Failed,
}
