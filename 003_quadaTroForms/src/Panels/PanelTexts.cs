using quadaTro.Core.I18n;
using quadaTro.Core.Panels;
using quadaTro.Core.Settings;

namespace quadaTro.Forms.Panels;

/// <summary>The breadcrumb a <see cref="PanelEngineIssue"/> shows on its placeholder —
/// engine ladder ("you must do something") external-server blockers first, then
/// the capture-block ladder ("the panel itself"). Shared by the preview and
/// the snooping viewer so the words can never drift apart.</summary>
static class PanelTexts
{
    /// <summary>
    /// Maps an engine issue to its text key; an issue with no entry maps to null, which callers
    /// read as "nothing to report" and fall through to the next check.
    /// </summary>
    public static string? IssueKey(PanelEngineIssue issue) => issue switch
    {
        PanelEngineIssue.CaptureDisabled => "panel.settings.statusOff",
        PanelEngineIssue.MsfsExited => "panel.issue.msfsExited",
        PanelEngineIssue.DllMissing => "panel.issue.dllMissing",
        PanelEngineIssue.DllStageFailed => "panel.issue.dllStageFailed",
        PanelEngineIssue.InjectFailed => "panel.issue.injectFailed",
        PanelEngineIssue.InjectNotLoaded => "panel.issue.injectNotLoaded",
        PanelEngineIssue.InjectGaveUp => "panel.issue.injectGaveUp",
        PanelEngineIssue.ShmFailed => "panel.issue.shmFailed",
        PanelEngineIssue.AgentDown => "panel.issue.agentDown",
        PanelEngineIssue.NoAgentPages => "panel.issue.noAgentPages",
        PanelEngineIssue.AgentUnreachable => "panel.issue.agentUnreachable",
        PanelEngineIssue.DllUnresponsive => "panel.issue.dllUnresponsive",
        PanelEngineIssue.RestartMsfs => "panel.issue.restartMsfs",
        _ => null,
    };

    /// <summary>Why nothing is snooping right now, or null when a flight is expected.</summary>
    public static string? EngineBlocker(IPanelStream stream, UserSettings settings)
    {
        // The capture switch is checked before the stream status, so a switched-off capture always
        // reads as disabled rather than as a stopped session.
        if (!settings.PanelCaptureEnabled)
            return Tr.T("panel.settings.statusDisabled");
        var status = stream.Status;
        if (!status.Running)
            return Tr.T("panel.viewer.sessionStopped");
        // An engine issue outranks the graphics-API and waiting checks below; only the two
        // agent-related issues gain a conflict suffix.
        var issue = IssueKey(status.Issue);
        if (issue != null)
            return Tr.T(issue) + ConflictSuffix(status.Issue);
        // DirectX: the capture is blocked and the DLL stays silent — the panel explains
        // itself instead of inviting a wait that cannot end.
        if (status.GraphicsApi == 11)
            return Tr.T("panel.settings.directXUnsupported");
        // Waiting for a flight is shown only when neither the DLL is injected nor a flight is
        // running; either one alone means frames are expected and null is returned.
        if (!status.DllInjected && !status.IsInFlight)
            return Tr.T("panel.settings.statusWaitingFlight");
        return null;
    }

    /// <summary>A second reason under the conflict lines: naming the companion add-ons that
    /// make MobiFlight preconditions unsatisfiable, turned on right now.</summary>
    public static string ConflictSuffix(PanelEngineIssue issue)
    {
        // Every other issue gets an empty suffix, so callers can always concatenate the result.
        if (issue is not (PanelEngineIssue.NoAgentPages or PanelEngineIssue.AgentUnreachable))
            return "";
        var names = ConflictText();
        return names != null ? " " + names : "";
    }

    /// <summary>The "cause: names" line, or null when no enabled add-on is in scope.</summary>
    public static string? ConflictText()
    {
        // An empty override list yields null, so ConflictSuffix adds nothing rather than a bare
        // separator.
        var names = PanelCommunityConflicts.BaseInstrumentOverrides;
        return names.Count == 0
            ? null
            : Tr.F("panel.issue.baseInstrumentConflict", ("names", string.Join(", ", names)));
    }

    /// <summary>The empty-state line while waiting: a panel whose screen capture is off in
    /// MSFS is explained before any generic "waiting".</summary>
    public static string Waiting(PanelInfo? info)
        => Tr.T(info is { GpuMatched: false }
            ? "panel.viewer.notCaptured"
            : "panel.settings.viewerWaiting");
}
