namespace quadaTro.Core.Panels;

/// <summary>Why the capture cannot deliver panels, as far as it knows.</summary>
public enum PanelEngineIssue
{
    None,
    CaptureDisabled,
    MsfsExited,
    DllMissing,
    DllStageFailed,
    InjectFailed,
    InjectNotLoaded,
    InjectGaveUp,
    ShmFailed,
    AgentDown,
    NoAgentPages,
    AgentUnreachable,
    DllUnresponsive,
    RestartMsfs,
    EngineDependencyFailed,
    EngineHookRejected,
}
