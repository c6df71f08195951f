using System.Text.Json.Serialization;
using CommunityToolkit.Mvvm.ComponentModel;
using quadaTro.Core.I18n;
using quadaTro.Core.Panels;
using quadaTro.Core.Update;

namespace quadaTro.Core.Settings;

/// <summary>
/// The user's settings: one shared instance (<c>SettingsStore.Current</c>), saved as JSON. The
/// initial values are the defaults that "reset to defaults" restores.
/// </summary>
public sealed partial class UserSettings : ObservableObject, AppSettings, ISettings, quadaTroSettings, RenderSettings
{
    /// <summary>
    /// Derived from Theme and never saved, so a settings file cannot disagree with Theme.
    /// </summary>
    [JsonIgnore]
    public bool IsDarkTheme => Theme == AppThemeName.Dark;

    // General
    [ObservableProperty] private AppThemeName theme = AppThemeName.Dark;
    /// <summary>
    /// Not on any settings view, so reset lists that use nameof through the views cannot reach it.
    /// </summary>
    [ObservableProperty] private AppLanguage language = AppLanguage.English;
    [ObservableProperty] private string fontFamily = "system-ui";
    [ObservableProperty] private double uiScale = 1.0;
    [ObservableProperty] private int windowOpacity = 100;
    [ObservableProperty] private int compactOpacity = 85;
    [ObservableProperty] private bool clickThrough = false;
    [ObservableProperty] private bool autoStartWithSim = false;
    /// <summary>
    /// MyBriefLink reads only the licence, never this choice. Probing and fetching work whatever is
    /// set here.
    /// </summary>
    [ObservableProperty] private NavSource navSource = NavSource.Default;
    [ObservableProperty] private bool flightInfoBarEnabled = false;
    [ObservableProperty] private int flightInfoBarWidth = 70;
    [ObservableProperty] private int flightInfoBarScale = 100;
    [ObservableProperty] private int flightInfoBarOpacity = 90;
    [ObservableProperty] private string flightInfoBarLayout = "";

    // System and account
    [ObservableProperty] private UpdateSource updateSource = UpdateSource.Cloudflare;
    [ObservableProperty] private int agreementVersion = 0;
    [ObservableProperty] private string agreementAcceptedAt = "";
    [ObservableProperty] private bool debugLogging = false;
    [ObservableProperty] private bool webAccessEnabled = false;
    /// <summary>
    /// Paired with webAccessAddress below, so the default listener is loopback only.
    /// </summary>
    [ObservableProperty] private int webAccessPort = 5173;
    /// <summary>Address the built-in web server listens on: loopback by default, 0.0.0.0 for the whole network.</summary>
    [ObservableProperty] private string webAccessAddress = "127.0.0.1";
    [ObservableProperty] private string activationEmail = "";
    [ObservableProperty] private string activationCode = "";
    /// <summary>Host of the program's own back end (licence, ads).</summary>
    [ObservableProperty] private string backendHost = "localhost";
    [ObservableProperty] private string simbriefUsername = "";
    /// <summary>Host of the SimBrief service (plan fetch and the dispatch page).</summary>
    [ObservableProperty] private string simbriefHost = "localhost";
    [ObservableProperty] private string captainName = "";
    [ObservableProperty] private string chiefPurserName = "";

    // Map and rendering
    [ObservableProperty] private bool followAircraft = true;
    [ObservableProperty] private bool showAircraftTrack = true;
    [ObservableProperty] private bool showCloudCover = false;
    [ObservableProperty] private bool showOtherAircraft = true;
    [ObservableProperty] private bool showOtherPlayers = true;
    [ObservableProperty] private bool showRoute = true;
    [ObservableProperty] private bool showWeatherRadar = false;
    [ObservableProperty] private string nickname = "";
    [ObservableProperty] private string offlineChartDirectory = "";
    [ObservableProperty] private ChartSource chartSource = ChartSource.Offline;
    [ObservableProperty] private bool airportMapHeadingUp = false;
    [ObservableProperty] private bool airportTaxiFollowAtc = true;
    [ObservableProperty] private bool atmosGradeEnabled = false;
    [ObservableProperty] private string atmosGradePreset = "";

    // Broadcast and voices
    [ObservableProperty] private BroadcastTtsEngine broadcastTtsEngine = BroadcastTtsEngine.Standard;
    /// <summary>
    /// An int defaulting to 100, while advancedTtsSpeed is a double defaulting to 1.0. The two
    /// speeds use different types and defaults.
    /// </summary>
    [ObservableProperty] private int localTtsSpeed = 100;
    /// <summary>
    /// Loopback by default, like webAccessAddress.
    /// </summary>
    [ObservableProperty] private string aiTtsHost = "127.0.0.1";
    [ObservableProperty] private int aiTtsPort = 9880;
    [ObservableProperty] private double advancedTtsSpeed = 1.0;
    /// <summary>
    /// These three share C2gVoiceSource (Pack, Tts) with the ground comms voice source.
    /// </summary>
    [ObservableProperty] private C2gVoiceSource firstOfficerVoiceSource = C2gVoiceSource.Pack;
    [ObservableProperty] private C2gVoiceSource cabinVoiceSource = C2gVoiceSource.Pack;
    [ObservableProperty] private C2gVoiceSource atcVoiceSource = C2gVoiceSource.Pack;
    [ObservableProperty] private int atcTtsSpeed = 100;
    [ObservableProperty] private int announcementVolume = 80;
    [ObservableProperty] private bool enableBgm = true;
    [ObservableProperty] private int bgmVolume = 50;
    [ObservableProperty] private bool enableGsx = false;
    [ObservableProperty] private bool officialPaTtsSupplement = true;
    /// <summary>
    /// These heights and the ground speed below are ISettings members, so they take part in the
    /// nameof lists of that view.
    /// </summary>
    [ObservableProperty] private int takeoffAglFt = 1000;
    [ObservableProperty] private int descentAglFt = 10000;
    [ObservableProperty] private int approachAglFt = 3000;
    [ObservableProperty] private int landingGroundSpeedKt = 30;
    [ObservableProperty] private string broadcastDirectory = "";

    // First officer and cabin
    [ObservableProperty] private bool enableFirstOfficerVoice = true;
    [ObservableProperty] private bool enableFirstOfficerBroadcast = true;
    [ObservableProperty] private int firstOfficerVolume = 80;
    [ObservableProperty] private string firstOfficerLanguage = "en-US";
    [ObservableProperty] private VoiceGender firstOfficerGender = VoiceGender.Male;
    [ObservableProperty] private FoVSpeedCalls firstOfficerVSpeedCalls = FoVSpeedCalls.All;
    [ObservableProperty] private bool firstOfficerSkipV1 = false;
    [ObservableProperty] private FoFlapsCall firstOfficerFlapsCall = FoFlapsCall.Setting;
    [ObservableProperty] private bool firstOfficerCall400Ft = true;
    [ObservableProperty] private int firstOfficerStabilizedN1 = 40;
    [ObservableProperty] private int firstOfficerAccelerationFt = 1000;
    [ObservableProperty] private int firstOfficerPassingFt = 10000;
    [ObservableProperty] private int firstOfficerMinimumsFt = 200;
    /// <summary>Callout groups the first officer keeps quiet about (FirstOfficerCallouts.All).</summary>
    [ObservableProperty] private List<string> firstOfficerMutedCallouts = new();
    [ObservableProperty] private bool enableCabinComms = true;
    [ObservableProperty] private bool cabinSubtitleEnabled = true;
    [ObservableProperty] private bool cabinAutoAnswer = false;
    [ObservableProperty] private VoiceGender cabinCrewGender = VoiceGender.Female;
    [ObservableProperty] private int cabinVolume = 80;
    [ObservableProperty] private bool enableRaas = false;
    [ObservableProperty] private bool enableRaasScreen = false;
    [ObservableProperty] private int raasVolume = 80;

    // ATC
    [ObservableProperty] private bool enableNatc = false;
    [ObservableProperty] private AtcLanguage atcLanguage = AtcLanguage.Auto;
    [ObservableProperty] private NatcVfrRegion natcVfrRegion = NatcVfrRegion.Auto;
    [ObservableProperty] private NatcFlightRules natcFlightRules = NatcFlightRules.Plan;
    [ObservableProperty] private NatcVfrPlanSource natcVfrPlanSource = NatcVfrPlanSource.Simbrief;
    [ObservableProperty] private string natcVfrPlanFile = "";
    [ObservableProperty] private bool natcAutoTune = false;
    [ObservableProperty] private bool natcAutoTransponder = false;
    [ObservableProperty] private bool natcAutoRespond = false;
    [ObservableProperty] private bool natcAutoRequestTaxi = false;
    [ObservableProperty] private bool natcTaxiArrows = true;
    [ObservableProperty] private bool natcMapTaxiRoute = true;
    [ObservableProperty] private bool natcCockpitRadioControls = false;
    [ObservableProperty] private int atcVoiceVolume = 80;
    [ObservableProperty] private bool natcGsxDeparture = false;
    [ObservableProperty] private bool natcGsxArrival = false;
    [ObservableProperty] private bool natcSimTraffic = false;
    /// <summary>
    /// Parked traffic starts at 0 while active traffic starts at 50, so enabling sim traffic at
    /// first adds only moving aircraft.
    /// </summary>
    [ObservableProperty] private int natcTrafficParkedDensity = 0;
    [ObservableProperty] private int natcTrafficActiveDensity = 50;

    // Weather
    [ObservableProperty] private bool weatherInjectEnabled = false;
    [ObservableProperty] private WeatherDepiction weatherDepiction = WeatherDepiction.Preset;
    [ObservableProperty] private WeatherTargetSim weatherTargetSim = WeatherTargetSim.Auto;
    [ObservableProperty] private WeatherTransition weatherTransition = WeatherTransition.Smooth;
    [ObservableProperty] private bool weatherMorph = true;
    /// <summary>
    /// Cap and density both start at 100, their largest default.
    /// </summary>
    [ObservableProperty] private int weatherCloudCoverCap = 100;
    [ObservableProperty] private int weatherCloudDensity = 100;
    [ObservableProperty] private int weatherLookaheadNm = 30;
    [ObservableProperty] private bool weatherRouteArmed = true;
    [ObservableProperty] private bool weatherFollowSayIntentions = false;
    [ObservableProperty] private bool weatherTurbFelt = true;
    [ObservableProperty] private int weatherTurbulence = 100;
    [ObservableProperty] private WeatherTurbCoexist weatherTurbCoexist = WeatherTurbCoexist.Auto;
    [ObservableProperty] private bool weatherTurbSevere = false;
    [ObservableProperty] private bool weatherTurbCat = true;
    [ObservableProperty] private bool weatherTurbMtw = true;
    [ObservableProperty] private bool weatherTurbCloud = true;
    [ObservableProperty] private bool weatherTurbConv = true;
    [ObservableProperty] private bool weatherTurbLow = true;
    [ObservableProperty] private bool weatherTurbChop = true;
    [ObservableProperty] private bool weatherAutoFreeze = true;
    [ObservableProperty] private int weatherAutoFreezeFt = 3000;
    [ObservableProperty] private int weatherArrivalHoldNm = 30;
    [ObservableProperty] private int weatherDepartureHoldFt = 5000;

    // Recording
    [ObservableProperty] private bool recordingEnabled = true;
    [ObservableProperty] private bool landingRecEnabled = false;
    [ObservableProperty] private LandingRecStopSignal landingRecStopSignal = LandingRecStopSignal.Gs;
    [ObservableProperty] private int landingRecStopGs = 30;
    /// <summary>
    /// 30 fps for the 120 s maximum gives at most 3600 frames per clip.
    /// </summary>
    [ObservableProperty] private int landingRecFps = 30;
    [ObservableProperty] private int landingRecMaxSeconds = 120;
    [ObservableProperty] private int landingRecKeepCount = 20;
    [ObservableProperty] private LandingRecEncoder landingRecEncoder = LandingRecEncoder.Auto;
    /// <summary>
    /// At 8 Mbps a full 120 s clip is about 960 Mbit, roughly 120 MB. The 20 kept clips come to
    /// about 2.4 GB.
    /// </summary>
    [ObservableProperty] private int landingRecVideoBitrateMbps = 8;

    // Panels
    [ObservableProperty] private bool panelCaptureEnabled = false;
    [ObservableProperty] private bool panelAutoRunOnAircraftMatch = true;
    [ObservableProperty] private bool panelWaitForStableFlight = true;
    [ObservableProperty] private int panelStableFlightWaitSeconds = 15;
    [ObservableProperty] private bool panelHideEmptyPanels = true;
    [ObservableProperty] private bool panelPauseDiscoveryOnBlur = true;
    [ObservableProperty] private int panelTargetFps = 30;
    [ObservableProperty] private PanelFitMode panelFitMode = PanelFitMode.Contain;
    [ObservableProperty] private int panelTouchClickDelayMs = 100;
    [ObservableProperty] private bool panelAlwaysOnTop = true;
    [ObservableProperty] private bool panelLockViewerWindows = false;
    /// <summary>
    /// PanelCaptureMethod comes from quadaTro.Core.Panels. Its members are not defined in these
    /// files.
    /// </summary>
    [ObservableProperty] private PanelCaptureMethod panelCaptureMethod = PanelCaptureMethod.PresentBackBuffer;
    [ObservableProperty] private bool panelTextureTypeFilter = true;
    [ObservableProperty] private bool panelDebugOverlay = false;
    [ObservableProperty] private bool panelNativeCaptureCoexist = false;
    /// <summary>
    /// On no view, so it is outside every nameof reset list.
    /// </summary>
    [ObservableProperty] private bool panelAntivirusNoteDismissed = false;

    // Ground comms
    [ObservableProperty] private bool c2gEnabled = false;
    /// <summary>
    /// Plain strings, not enums, so the settings file holds whatever text was set. "auto" and "en"
    /// are just the starting values.
    /// </summary>
    [ObservableProperty] private string c2gLanguage = "auto";
    [ObservableProperty] private string c2gPrimaryLanguage = "en";
    [ObservableProperty] private bool c2gCockpitVoiceEnabled = true;
    [ObservableProperty] private bool c2gAirlineCockpitAccent = false;
    [ObservableProperty] private C2gGroundVoiceGender c2gGroundVoiceGender = C2gGroundVoiceGender.Auto;
    [ObservableProperty] private C2gVoiceSource c2gVoiceSource = C2gVoiceSource.Pack;
    [ObservableProperty] private C2gGroundFilter c2gGroundFilter = C2gGroundFilter.Standard;
    [ObservableProperty] private string c2gGroundFilterCustom = "";
    [ObservableProperty] private C2gCockpitFilter c2gCockpitFilter = C2gCockpitFilter.Standard;
    [ObservableProperty] private string c2gCockpitFilterCustom = "";
    [ObservableProperty] private bool c2gUseGeneratedRadioNoise = true;
    [ObservableProperty] private bool c2gAirportNamePhrases = true;
    [ObservableProperty] private bool c2gUseSystemClockTime = false;
    [ObservableProperty] private bool c2gSpeakLocalTime = false;
    [ObservableProperty] private int c2gVoiceVolume = 80;
    [ObservableProperty] private bool c2gSuppressGsxMessages = true;
    [ObservableProperty] private bool c2gGsxRemoteControlHold = false;
    /// <summary>
    /// Neither patch flag is on quadaTroSettings, unlike the GSX options around them.
    /// </summary>
    [ObservableProperty] private bool c2gGsxCoherentPatch = false;
    [ObservableProperty] private bool c2gGsxFilePatch = false;
    [ObservableProperty] private C2gGsxTriggerSource c2gGsxTriggerSource = C2gGsxTriggerSource.Websocket;
    [ObservableProperty] private bool c2gHeadsetConnected = true;
    [ObservableProperty] private bool c2gAutoDisconnectGpu = true;
    [ObservableProperty] private bool c2gAutoArrivalGroundServices = true;
    [ObservableProperty] private bool c2gDelayEngineStartWhenSlippery = false;
    [ObservableProperty] private bool c2gWaitForEngineStartAfterPushback = false;
    [ObservableProperty] private bool c2gGroundCallAlerts = true;
    [ObservableProperty] private bool c2gRealisticAudioControl = false;
    /// <summary>
    /// The field name c2gSeat gives C2gSeat, the name quadaTroSettings expects, although its type
    /// is C2gCockpitSeat.
    /// </summary>
    [ObservableProperty] private C2gCockpitSeat c2gSeat = C2gCockpitSeat.Captain;
    [ObservableProperty] private int c2gAlertMuteThreshold = 10;
    [ObservableProperty] private int c2gAlertVolume = 80;
    [ObservableProperty] private int c2gNoiseVolume = 50;
    [ObservableProperty] private int c2gAmbienceVolume = 50;
    [ObservableProperty] private bool c2gSubtitleEnabled = true;
    [ObservableProperty] private int c2gSubtitleScale = 100;
    [ObservableProperty] private int c2gSubtitleOpacity = 80;
    [ObservableProperty] private int c2gSubtitleBottom = 10;

    // Apron (defaults: the "medium" load preset with all content on)
    [ObservableProperty] private bool apronEnabled = false;
    [ObservableProperty] private bool apronAirportProfileSettings = false;
    [ObservableProperty] private bool apronBubbleMode = false;
    [ObservableProperty] private int apronSpawnDistance = 300;
    /// <summary>
    /// With these defaults, 25 aircraft at 8 vehicles each would come to 200, more than the 110 set
    /// as apronMaxVehicles.
    /// </summary>
    [ObservableProperty] private int apronMaxAircraft = 25;
    [ObservableProperty] private int apronMaxVehicles = 110;
    [ObservableProperty] private int apronVehiclesPerAircraft = 8;
    [ObservableProperty] private bool apronPatrolAuto = false;
    [ObservableProperty] private int apronPatrolCount = 15;
    [ObservableProperty] private int apronCarsRadius = 1000;
    [ObservableProperty] private int apronServiceRadius = 2500;
    [ObservableProperty] private bool apronGroundStaff = true;
    [ObservableProperty] private int apronMaxGroundCrew = 45;
    [ObservableProperty] private int apronMaxPassengersWalking = 24;
    /// <summary>
    /// 0 by default, unlike the other apron counts.
    /// </summary>
    [ObservableProperty] private int apronPassengersPerFlight = 0;
    [ObservableProperty] private int apronPeopleFullAnimMeters = 500;
    [ObservableProperty] private int apronSimpleServiceBeyond = 1000;
    [ObservableProperty] private int apronTurnaroundPercent = 100;
    [ObservableProperty] private int apronWaitAfterLanding = 30;
    [ObservableProperty] private bool apronJetways = true;
    [ObservableProperty] private bool apronPassengersInJetway = true;
    [ObservableProperty] private bool apronPassengersAtStairs = true;
    [ObservableProperty] private bool apronCrew = true;
    [ObservableProperty] private bool apronBarriers = true;
    [ObservableProperty] private bool apronCones = true;
    [ObservableProperty] private bool apronMarshallers = true;
    [ObservableProperty] private bool apronPushbackTug = true;
    [ObservableProperty] private bool apronOpsCars = true;
    [ObservableProperty] private bool apronContainers = true;
    [ObservableProperty] private bool apronDeice = true;
    [ObservableProperty] private bool apronSvGpu = true;
    [ObservableProperty] private bool apronSvFuel = true;
    [ObservableProperty] private bool apronSvCatering = true;
    [ObservableProperty] private bool apronSvLavatory = true;
    [ObservableProperty] private bool apronSvWater = true;
    [ObservableProperty] private bool apronSvBaggage = true;
    [ObservableProperty] private bool apronSvStairs = true;
    [ObservableProperty] private bool apronSvBus = true;
    [ObservableProperty] private ApronJetwayOwner apronJetwayOwner = ApronJetwayOwner.Apron;
    [ObservableProperty] private ApronBridgeStyle apronBridgeStyle = ApronBridgeStyle.Light;
    [ObservableProperty] private int apronBridgeMax = 50;
    [ObservableProperty] private string apronBridgeAdFolder = "";
    [ObservableProperty] private int apronJetwayMaxDistance = 200;
    [ObservableProperty] private ApronJetwayFailStairs apronJetwayFailStairs = ApronJetwayFailStairs.Rear;
    [ObservableProperty] private bool apronDefaultJetwayPath = false;
    [ObservableProperty] private bool apronNeighbourJetways = true;
    [ObservableProperty] private bool apronFreeStandDuringSearch = true;
    [ObservableProperty] private bool apronMultiJetways = true;
    [ObservableProperty] private bool apronPreload = true;
    [ObservableProperty] private bool apronVehiclesAvoidAll = false;
    [ObservableProperty] private bool apronHideSimVehicles = true;
    [ObservableProperty] private bool apronFrontBeltLoader = true;
    [ObservableProperty] private ApronPassengerModels apronPassengerModels = ApronPassengerModels.Own;
    [ObservableProperty] private ApronRemoteStands apronRemoteStands = ApronRemoteStands.Auto;
    [ObservableProperty] private bool apronTimeOfDay = true;
    [ObservableProperty] private bool apronKeepRunningAirborne = false;
    [ObservableProperty] private bool apronSyncToSimFrames = false;
    [ObservableProperty] private bool apronHelicopter = false;
    [ObservableProperty] private int apronHelicopterMaxAltFt = 1500;
    [ObservableProperty] private bool apronUseGsxModels = false;
    [ObservableProperty] private bool apronGsxVehiclesOnly = false;
    [ObservableProperty] private bool apronUseGsxProfiles = false;
    [ObservableProperty] private string apronGsxProfileFolder = "";
}
