namespace quadaTro.Core.Panels;

/// <summary>
/// The captured cockpit panels: their list, live frames on request, and pointer, wheel, text and
/// key input sent back to them. Events are raised on the capture's own threads.
/// </summary>
public interface IPanelStream
{
    PanelEngineStatus Status { get; }
    IReadOnlyList<PanelInfo> Panels { get; }
    IReadOnlyList<PanelCandidateRow> CandidateRows { get; }

    event EventHandler? StatusChanged;
    event EventHandler? PanelsChanged;
    event EventHandler? CandidatesChanged;
    /// <summary>A page's answer to a pointer-down that carried a focus token.</summary>
    event EventHandler<PanelFocusReport>? FocusReported;

    /// <summary>Frames of <paramref name="panelId"/> at up to <paramref name="fps"/>; none arrive while the capture is not attached.</summary>
    IPanelSubscription Subscribe(string panelId, int fps, int quality, Action<PanelFrame> onFrame);

    void SendPointer(string panelId, PanelPointerKind kind, int x, int y, int pointerId, int delayMs, string? focusToken);
    void SendWheel(string panelId, int x, int y, double deltaY);
    void SendText(string? panelId, string text);
    void SendKey(string? panelId, string key);
    /// <summary>Chooses which of a panel's candidate textures is captured.</summary>
    void SetCandidatePick(string panelId, int pick);
    /// <summary>Passes a RAAS display frame (HTML the page shows over its content, or a command) to a page.</summary>
    void SendRaasFrame(string panelId, string frame);
}
