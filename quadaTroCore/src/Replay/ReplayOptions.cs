namespace quadaTro.Core.Replay;

/// <summary>The replay settings (recording, playback, cameras, AI, audio), kept in replay/options.json.</summary>
public sealed class ReplayOptions
{
    // Recording
    public ReplaySampleRate SampleRate { get; set; } = ReplaySampleRate.Frame;
    public bool FrameRateAuto { get; set; } = true;
    public int FrameRate { get; set; } = 30;
    public ReplayRecordMode RecordMode { get; set; } = ReplayRecordMode.FltAndPlane;
    /// <summary>Record to <see cref="RecordDirectory"/> under a generated name instead of asking for a file.</summary>
    public bool UseDefaultPath { get; set; } = true;
    /// <summary>"" for the default library folder.</summary>
    public string RecordDirectory { get; set; } = "";
    public string FileNamePrefix { get; set; } = "";
    /// <summary>Start or stop recording when a flight loads.</summary>
    public bool AutoRecord { get; set; }
    public bool TriggerEnabled { get; set; }
    public bool TriggerAbove { get; set; }
    public int TriggerAltitude { get; set; }
    public bool TriggerOppositeEnabled { get; set; }
    public bool TriggerOppositeAbove { get; set; }
    public int TriggerOppositeAltitude { get; set; }
    public bool AutoLoadAfterRecord { get; set; }
    public bool AutoExportKml { get; set; }
    public bool RecoveryEnabled { get; set; }
    public bool CustomLVarsEnabled { get; set; }
    public List<ReplayLVar> CustomLVars { get; set; } = [];
    /// <summary>The engine's custom data layout for the recorded aircraft.</summary>
    public bool CustomV1 { get; set; }

    // Playback
    public bool ReliveFromStart { get; set; }
    public bool ContinueLive { get; set; }
    public bool LoadWithoutFlt { get; set; }
    /// <summary>Seconds an attached text stays on screen.</summary>
    public int DynamicTextDuration { get; set; } = 5;
    public string DynamicTextType { get; set; } = "";
    public bool OverrideMsfsCamera { get; set; }
    public int CameraMomentum { get; set; } = 50;
    public int CameraSpeed { get; set; } = 50;
    public int DroneRotation { get; set; } = 50;

    // Cameras (distances in miles, angles in degrees)
    public double FlyByDistance { get; set; } = 0.3;
    public double FlyByMaxDistance { get; set; } = 1;
    public double FlyByAngle { get; set; } = 45;
    /// <summary>The engine's camera-cycle mode: auto, external, internal, custom (the names in <see cref="CameraCycleOrder"/>).</summary>
    public int CameraCycleMode { get; set; }
    public List<string> CameraCycleOrder { get; set; } = [];
    /// <summary>Milliseconds per camera.</summary>
    public int CameraCycleTimer { get; set; } = 10000;
    public int CinematicDistance { get; set; } = 1;
    public List<string> CinematicOrder { get; set; } = [];

    // AI, ghost and path markers
    public double GhostDistance { get; set; } = 0.1;
    public double GhostAltitude { get; set; }
    public double GhostAngle { get; set; }
    public string PathMarkerTitle { get; set; } = "";
    public int PathMarkerSpacingFt { get; set; } = 500;
    public int PathMarkerMax { get; set; } = 1000;

    // Microphone audio ("" is the system default device)
    public bool AudioRecordEnabled { get; set; }
    public string AudioInputDevice { get; set; } = "";
    public bool AudioPlayEnabled { get; set; }
    public string AudioOutputDevice { get; set; } = "";
}
