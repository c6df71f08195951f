using quadaTro.Core.I18n;
using quadaTro.Core.Panels;

namespace quadaTro.Core.Settings;

// Views of UserSettings that the settings pages name in nameof(...) (reset lists, property-change checks).

public interface AppSettings
{
    /// <summary>
    /// Every member must match, in name and type, a property that UserSettings generates from an
    /// [ObservableProperty] field (fontFamily gives FontFamily). Otherwise UserSettings no longer
    /// compiles.
    /// </summary>
    string FontFamily { get; set; }
    bool LandingRecEnabled { get; set; }
    /// <summary>
    /// Property and type share a name. nameof(AppSettings.LandingRecEncoder) still yields the
    /// property name.
    /// </summary>
    LandingRecEncoder LandingRecEncoder { get; set; }
    int LandingRecFps { get; set; }
    int LandingRecKeepCount { get; set; }
    int LandingRecMaxSeconds { get; set; }
    int LandingRecStopGs { get; set; }
    LandingRecStopSignal LandingRecStopSignal { get; set; }
    int LandingRecVideoBitrateMbps { get; set; }
    bool PanelAlwaysOnTop { get; set; }
    bool PanelAutoRunOnAircraftMatch { get; set; }
    bool PanelCaptureEnabled { get; set; }
    PanelCaptureMethod PanelCaptureMethod { get; set; }
    bool PanelDebugOverlay { get; set; }
    PanelFitMode PanelFitMode { get; set; }
    bool PanelHideEmptyPanels { get; set; }
    bool PanelLockViewerWindows { get; set; }
    bool PanelNativeCaptureCoexist { get; set; }
    bool PanelPauseDiscoveryOnBlur { get; set; }
    int PanelStableFlightWaitSeconds { get; set; }
    int PanelTargetFps { get; set; }
    bool PanelTextureTypeFilter { get; set; }
    int PanelTouchClickDelayMs { get; set; }
    bool PanelWaitForStableFlight { get; set; }
    bool RecordingEnabled { get; set; }
    AppThemeName Theme { get; set; }
}

/// <summary>
/// nameof(ISettings.X) yields just "X", the same name that PropertyChanged reports when
/// UserSettings.X changes, so these names can be compared directly.
/// </summary>
public interface ISettings
{
    double AdvancedTtsSpeed { get; set; }
    int AnnouncementVolume { get; set; }
    int ApproachAglFt { get; set; }
    AtcLanguage AtcLanguage { get; set; }
    int AtcTtsSpeed { get; set; }
    C2gVoiceSource AtcVoiceSource { get; set; }
    int AtcVoiceVolume { get; set; }
    int BgmVolume { get; set; }
    BroadcastTtsEngine BroadcastTtsEngine { get; set; }
    C2gVoiceSource CabinVoiceSource { get; set; }
    int DescentAglFt { get; set; }
    bool EnableBgm { get; set; }
    bool EnableGsx { get; set; }
    bool EnableNatc { get; set; }
    C2gVoiceSource FirstOfficerVoiceSource { get; set; }
    int LandingGroundSpeedKt { get; set; }
    int LocalTtsSpeed { get; set; }
    bool NatcAutoRequestTaxi { get; set; }
    bool NatcAutoRespond { get; set; }
    bool NatcAutoTransponder { get; set; }
    bool NatcAutoTune { get; set; }
    bool NatcCockpitRadioControls { get; set; }
    NatcFlightRules NatcFlightRules { get; set; }
    bool NatcGsxArrival { get; set; }
    bool NatcGsxDeparture { get; set; }
    bool NatcMapTaxiRoute { get; set; }
    bool NatcSimTraffic { get; set; }
    bool NatcTaxiArrows { get; set; }
    int NatcTrafficActiveDensity { get; set; }
    int NatcTrafficParkedDensity { get; set; }
    NatcVfrPlanSource NatcVfrPlanSource { get; set; }
    NatcVfrRegion NatcVfrRegion { get; set; }
    bool OfficialPaTtsSupplement { get; set; }
    int TakeoffAglFt { get; set; }
}

/// <summary>
/// Ground comms members only. c2gGsxCoherentPatch and c2gGsxFilePatch have no member here, so lists
/// built through this view cannot name them.
/// </summary>
public interface quadaTroSettings
{
    bool C2gAirlineCockpitAccent { get; set; }
    bool C2gAirportNamePhrases { get; set; }
    int C2gAlertMuteThreshold { get; set; }
    int C2gAlertVolume { get; set; }
    int C2gAmbienceVolume { get; set; }
    bool C2gAutoArrivalGroundServices { get; set; }
    bool C2gAutoDisconnectGpu { get; set; }
    C2gCockpitFilter C2gCockpitFilter { get; set; }
    string C2gCockpitFilterCustom { get; set; }
    bool C2gCockpitVoiceEnabled { get; set; }
    bool C2gDelayEngineStartWhenSlippery { get; set; }
    bool C2gEnabled { get; set; }
    bool C2gGroundCallAlerts { get; set; }
    C2gGroundFilter C2gGroundFilter { get; set; }
    string C2gGroundFilterCustom { get; set; }
    C2gGroundVoiceGender C2gGroundVoiceGender { get; set; }
    bool C2gGsxRemoteControlHold { get; set; }
    C2gGsxTriggerSource C2gGsxTriggerSource { get; set; }
    bool C2gHeadsetConnected { get; set; }
    string C2gLanguage { get; set; }
    int C2gNoiseVolume { get; set; }
    string C2gPrimaryLanguage { get; set; }
    bool C2gRealisticAudioControl { get; set; }
    C2gCockpitSeat C2gSeat { get; set; }
    bool C2gSpeakLocalTime { get; set; }
    int C2gSubtitleBottom { get; set; }
    bool C2gSubtitleEnabled { get; set; }
    int C2gSubtitleOpacity { get; set; }
    int C2gSubtitleScale { get; set; }
    bool C2gSuppressGsxMessages { get; set; }
    bool C2gUseGeneratedRadioNoise { get; set; }
    bool C2gUseSystemClockTime { get; set; }
    C2gVoiceSource C2gVoiceSource { get; set; }
    int C2gVoiceVolume { get; set; }
    bool C2gWaitForEngineStartAfterPushback { get; set; }
}

/// <summary>
/// Only the atmos grade pair. Language, NavSource, the weather and apron settings and IsDarkTheme
/// are on no view.
/// </summary>
public interface RenderSettings
{
    bool AtmosGradeEnabled { get; set; }
    string AtmosGradePreset { get; set; }
}
