using CommunityToolkit.Mvvm.ComponentModel;

namespace quadaTro.Core.State;

/// <summary>The video playing now, if any, and whether it is paused; the players report its end through <see cref="Finish"/>.</summary>
public sealed class VideoStore : ObservableObject
{
    private VideoRequest? current;
    private bool paused;

    public VideoRequest? Current { get => current; set => SetProperty(ref current, value); }

    public bool Paused { get => paused; set => SetProperty(ref paused, value); }

    /// <summary>The player is done with <paramref name="request"/>; it stops being current unless another video took its place.</summary>
    public void Finish(VideoRequest? request)
    {
        if (request != null && ReferenceEquals(request, current))
        {
            Paused = false;
            Current = null;
        }
    }
}
