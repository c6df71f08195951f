namespace quadaTro.Core.Panels;

/// <summary>Frames of one panel for as long as it is not disposed.</summary>
public interface IPanelSubscription : IDisposable
{
    int TargetFps { get; set; }
    /// <summary>JPEG quality, 1 to 100.</summary>
    int Quality { get; set; }
}
