using CommunityToolkit.Mvvm.ComponentModel;

namespace quadaTro.Core.State;

/// <summary>The checklist the flight page shows; the checklist functions replace the state on each change.</summary>
public sealed class ChecklistStore : ObservableObject
{
    private ChecklistState state = ChecklistState.Empty;

    public ChecklistState State { get => state; set => SetProperty(ref state, value ?? ChecklistState.Empty); }
}
