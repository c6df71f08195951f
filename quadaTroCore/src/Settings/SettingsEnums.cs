namespace quadaTro.Core.Settings;

// Values the settings pages store. Where a page stores an option's index, the members follow
// that page's option order.

public enum AppThemeName { Dark, Light }

public enum ChartSource { Offline, ChartFox }

public enum NavSource { Default, MyBrief }

/// <summary>
/// Where a page stores an index, inserting or reordering members changes which option an already
/// saved index selects. Renaming a member does not.
/// </summary>
public enum PanelFitMode { Contain, Stretch, Native, Keep, OneToOne, FillCrop, Fill }

public enum VoiceGender { Female, Male }

public enum BroadcastTtsEngine { Standard, Ai }

public enum C2gVoiceSource { Pack, Tts }

public enum FoVSpeedCalls { All, V1Vr, V1, None }

public enum FoFlapsCall { Setting, SpeedCheck, Both }

/// <summary>
/// Auto is member 0 here, as in several enums below, so index 0 and default(AtcLanguage) both mean
/// Auto.
/// </summary>
public enum AtcLanguage { Auto, Chinese, Japanese, English }

public enum NatcVfrRegion { Auto, Us, Uk, Au }

public enum NatcFlightRules { Plan, Ifr, Vfr }

public enum NatcVfrPlanSource { Simbrief, Msfs, File }

public enum WeatherDepiction { Preset, Passive }

/// <summary>Index 0 Auto, 1 MSFS 2024, 2 MSFS 2020.</summary>
public enum WeatherTargetSim { Auto, Msfs2024, Msfs2020 }

/// <summary>
/// Default is Smooth (index 2), set in UserSettings, not member 0.
/// </summary>
public enum WeatherTransition { Glacial, Cinematic, Smooth, Fast }

public enum WeatherTurbCoexist { Auto, Add, Yield }

public enum LandingRecStopSignal { Gs, Beacon, Landing, Taxi, Strobe }

public enum LandingRecEncoder { Auto, Nvenc, Qsv, Amf, Cpu }

public enum C2gGroundVoiceGender { Auto, Male, Female }

public enum C2gGroundFilter { Standard, Bad, Studio, Custom }

public enum C2gCockpitFilter { Standard, Worn, Studio, Custom }

public enum C2gCockpitSeat { Captain, FirstOfficer }

public enum C2gGsxTriggerSource { Websocket, Tooltip }

public enum ApronJetwayOwner { Apron, Atc, OwnBridges }

public enum ApronBridgeStyle { Light, Dark, Weathered, ModernLight, ModernDark }

public enum ApronJetwayFailStairs { Rear, Front, None }

public enum ApronPassengerModels { Own, Mixed, Gsx }

public enum ApronRemoteStands { Auto, All, None }
