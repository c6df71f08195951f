using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    /// <summary>
    /// The engine state the fragment files use but no fragment declares (the lost "Vars" part),
    /// with the public members the replay host reads.
    /// </summary>
    public partial class FSConnEngine
    {
        #region Public state

        /// <summary>The loaded (or recording) replay.</summary>
        public RecordFlightInfo RecordFlightInfoClass => recordFlightInfoClass;

        /// <summary>The replays played as AI aircraft.</summary>
        public List<RecordFlightInfo> RecordFlightInfoClassesForAI => recordFlightInfoClassesForAI;

        public bool HasLoadedData => recordFlightInfoClass != null && recordFlightInfoClass.HasLoadedData;

        /// <summary>The camera definitions of the loaded replay's saved flight.</summary>
        public List<CameraDefinition> FlightLoadedCameraDefinitions => cameraList?.Cameras;

        /// <summary>The loaded replay's attached events (dynamic text, highlights), keyed by second.</summary>
        public List<KeyValuePair<DateTime, KeyValuePair<string, string>>> OptionalFrameAttachedEvents => recordFlightInfoClass?.OptionalFrameAttachedEvents;

        public string FlightRecordedFileName => recordFlightInfoClass?.FileName ?? string.Empty;

        public string FlightRecordedFilePath => recordFlightInfoClass?.FilePath ?? string.Empty;

        private Stack recordedFlightInfo;

        /// <summary>
        /// The frames being played, oldest on top (ToArray lists them in time order): the loaded
        /// replay's, unless another stream (the instant-replay buffer) was set; null clears that.
        /// </summary>
        public Stack RecordedFlightInfo
        {
            get => recordedFlightInfo ?? recordFlightInfoClass?.tableFlightInfoClone;
            set => recordedFlightInfo = value;
        }

        /// <summary>The frames of the instant-replay buffer, oldest on top.</summary>
        public Stack InstantReplayRecordedFlightInfo => instantReplayRecordFlightInfoClass?.tableFlightInfoClone;

        /// <summary>The average frame rate the instant-replay buffer was recorded at.</summary>
        public float InitFPSRecord => instantReplayRecordFlightInfoClass?.AvgFPSRecorded ?? 0;

        /// <summary>Play step: 1 normal, 2 or 4 faster, negative for slow motion.</summary>
        public int SpeedPlay
        {
            get => speedPlay;
            set => speedPlay = value;
        }

        /// <summary>"0" sends each frame as recorded, "1" moves the camera and sends it, "2" moves the camera only.</summary>
        public string RecordMode
        {
            get => recordMode;
            set => recordMode = value;
        }

        /// <summary>How long non-scrolling dynamic text stays on screen, in seconds.</summary>
        public float DynamicTextDuration
        {
            get => dynamicTextDuration;
            set => dynamicTextDuration = value;
        }

        /// <summary>The SIMCONNECT_TEXT_TYPE name dynamic text is shown with.</summary>
        public string DynamicTextType
        {
            get => dynamicTextType;
            set => dynamicTextType = value;
        }

        /// <summary>Dynamic text is shown once a text type is chosen.</summary>
        private string strategySchema => dynamicTextType;

        /// <summary>The cut marks: first and last frame (-1 when unset) and their times.</summary>
        public int CutReplayStartIndex
        {
            get => (int)cutStartIndex;
            set => cutStartIndex = value;
        }

        public int CutReplayEndIndex
        {
            get => (int)cutEndIndex;
            set => cutEndIndex = value;
        }

        public DateTime CutReplayStartDateTime
        {
            get => cutStartDateTime;
            set => cutStartDateTime = value;
        }

        public DateTime CutReplayEndDateTime
        {
            get => cutEndDateTime;
            set => cutEndDateTime = value;
        }

        public bool IsCLVEnabled { get; set; }
        public bool IsRecoverySystemActivated { get; set; }
        public bool IsTakeControlUserPlaneActive { get; set; }
        public bool IsGhostModeActivated { get; set; }
        public bool CustomV1 { get; set; }

        public bool FBCMode { get; set; }
        public bool FBCFixedMode { get; set; }
        public double FlyByFOV
        {
            get => flyByFOV;
            set => flyByFOV = value;
        }

        public uint IDAIObjectsForFlyBy { get; set; }

        /// <summary>The fly-by camera object (99999 when there is none).</summary>
        public uint IDFBC
        {
            get => iDFBC;
            set => iDFBC = value;
        }

        /// <summary>Fly-by camera angle (degrees), distance and farthest distance.</summary>
        public double ReplayFlyByAngle
        {
            get => replayFlyByAngle;
            set => replayFlyByAngle = value;
        }

        public double ReplayFlyByDistance
        {
            get => replayFlyByDistance;
            set => replayFlyByDistance = value;
        }

        public double ReplayFlyByMaxDistance
        {
            get => replayFlyByMaxDistance;
            set => replayFlyByMaxDistance = value;
        }

        public bool IsPathMarkerEnabled { get; set; }
        public double PathMarkerSpacingFt
        {
            get => pathMarkerSpacingFt;
            set => pathMarkerSpacingFt = value;
        }

        public int MaxPathMarkers
        {
            get => maxPathMarkers;
            set => maxPathMarkers = value;
        }

        public double PathMarkerWindowAheadMeters
        {
            get => pathMarkerWindowAheadMeters;
            set => pathMarkerWindowAheadMeters = value;
        }

        public int PathMarkerCreateDelayMs
        {
            get => pathMarkerCreateDelayMs;
            set => pathMarkerCreateDelayMs = value;
        }

        public bool IsOrbitEnabled { get; set; }
        public bool IsSpiralOrbitEnabled { get; set; }
        public bool IsSweepEnabled { get; set; }
        public bool IsWingRevealEnabled { get; set; }
        public bool IsFlyByRevealEnabled { get; set; }
        public bool IsStartBehindEnabled { get; set; }
        public bool IsCameraCycleEnabled { get; set; }

        /// <summary>The kind of simulator objects StartRequestAIObjects lists.</summary>
        public SIMCONNECT_SIMOBJECT_TYPE AIObjectsType { get; set; }

        /// <summary>Raised for each frame played; a frame of 0 at DateTime.MinValue marks the end.</summary>
        public event EventHandler<SimEnvInfoPlayFrameEventArgs> InfoPlayFrame
        {
            add => infoPlayFrameHandlers += value;
            remove => infoPlayFrameHandlers -= value;
        }

        /// <summary>Raised when the instant-replay buffer took a frame.</summary>
        public event EventHandler<InstantReplayRecordedFrameInfo> InstantReplayRecordedFrameInfo
        {
            add => instantReplayRecordedFrameInfoHandlers += value;
            remove => instantReplayRecordedFrameInfoHandlers -= value;
        }

        /// <summary>Raised with the simulator objects StartRequestAIObjects found.</summary>
        public event EventHandler<List<SimEnvAIObject>> ReceiveAIObjectsList
        {
            add => receiveAIObjectsListHandlers += value;
            remove => receiveAIObjectsListHandlers -= value;
        }

        #endregion

        #region Private state

        private EventHandler<InstantReplayRecordedFrameInfo> instantReplayRecordedFrameInfoHandlers;
        private EventHandler<List<SimEnvAIObject>> receiveAIObjectsListHandlers;
        private EventHandler<SimEnvSDK> sdkValueChangedHandlers;
        private EventHandler<SimEnvRecvSimobjectDataEventArgs> _RoleTests;
        private EventHandler<SimEnvEventArgs> m_DecoratorTests;

        /// <summary>Position the fly-by camera and ghost aircraft are placed at.</summary>
        private SIMCONNECT_DATA_INITPOSITION fbcPosition;
        private RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraExFBC savedCameraExFbcPosition;
        private RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraFCS lastCameraFcs;
        private RecordFlightInfo.RecordFlightInternalSDK lastSdkValues;

        /// <summary>Object events are sent to (the user aircraft id the engine was made with).</summary>
        private uint userObjectId;
        private uint aiControlledObjectId;
        private CreateSnapTag requestId;

        /// <summary>Simulator frame rate and the sum of rates seen while recording.</summary>
        private double simFrameRate;
        private double simRateSum;
        private double lastFrameAcceptedMs;
        private double triggerAltitude;
        private double oppositeTriggerAltitude;
        private double shotStartMs;
        private double lastFlyByFov;
        private double replayFlyByDistance;
        private double replayFlyByAngle;
        private double replayFlyByMaxDistance;
        private double lastFbcHeading;
        private double lastSentPitch;
        private double lastSentBank;
        private double lastSentHeading;
        private double lastLatitude;
        private double lastLongitude;
        private double lastConvertTicks;
        private double ghostDistance;
        private double ghostAltitudeOffset;
        private double ghostAngle;
        private double m_AdvisorSchema;
        private SimEnvEventArgs lastFrameArgs;

        private bool m_SchemaSchema;
        private bool isPerformanceMode;
        private bool hotkeyFired;
        private bool m_ProcessorTests;
        private bool serverTests;
        private bool m_SystemSchema;
        private bool isRecoveryRecording;
        private bool triggerFired;
        private bool isOrniTitle;
        private bool triggerEnabled;
        private bool oppositeTriggerEnabled;
        private bool oppositeTriggerAbove;
        private bool triggerAbove;
        private bool triggerAboveArmed;
        private bool triggerBelowArmed;
        private bool oppositeTriggerAboveArmed;
        private bool oppositeTriggerBelowArmed;
        private bool oppositeTriggerFired;
        private bool chaseAircraftRequested;
        private bool inputEventEnumerationRequested;
        private bool inputEventsEnumerated;
        private bool dataDefinitionsRegistered;
        private bool isPrimaryConnection;
        private bool markerPassRunning;
        private bool markersSuspended;
        private bool lastFbcMode;
        private bool physicsFreezeRequested;
        private bool physicsFrozen;
        private bool m_SimVar;
        private bool m_SimVar5;
        private bool prevTimeGND;
        private bool IsRecordFlightInfoPlayByOneEnabled;
        private int myInt;
        private int lastSetNextWind;
        private int lastSetNextPrecipitation;
        private double lastElevatorLongPitch;
        private object messageTests;

        private List<int> markersToLoad = new List<int>();
        private List<int> markersToUnload = new List<int>();
        private BackgroundWorker markerWorker;
        private BackgroundWorker inputPollWorker;

        private RecordFlightInfo.CAMERACYCLE cameraCycleMode;
        private RecordFlightInfo.CAMERACYCLETYPE cameraCycleOrder = new RecordFlightInfo.CAMERACYCLETYPE();
        private Stack cycleStackAuto = new Stack();
        private Stack cycleStackExternal = new Stack();
        private Stack cycleStackInternal = new Stack();
        private Stack cycleStackCustom = new Stack();

        private FSXEventIDString eventIdStrings;
        private HashtableSerializationProxy recognitionIds;
        private HashtableSerializationProxy ttsIds;

        /// <summary>The second connection the cinematic camera shots run on, and its pump.</summary>
        private SimConnect cinematicSimConnect;
        private EventWaitHandle cinematicSignal;
        private Thread cinematicThread;
        private List<string> directorShotIds = new List<string>();
        private string directorScale = "";
        private Orbit360Camera.AutoCinematicMixer _autoMix;
        private Orbit360Camera orbitCamera;
        private Orbit360Camera.SpiralOrbitCamera spiralOrbitCamera;
        private Orbit360Camera.SpiralRiseReveal spiralRiseReveal;
        private Orbit360Camera.WingSweepCamera wingSweepCamera;
        private Orbit360Camera.WingCamReveal wing;
        private Orbit360Camera.SemiCircleBehindToFront shot1;
        private Orbit360Camera.SemiCircleFrontToBehindThenFar shot2;

        #endregion

        #region Helpers the fragments call

        /// <summary>Hooks the 33 ms pump to the recording and playback work.</summary>
        private void StartPump()
        {
            pumpTimer.Elapsed += OnRecordTimer;
        }

        /// <summary>Stops the 33 ms pump.</summary>
        private void StopPump()
        {
            pumpTimer.Stop();
        }

        /// <summary>Waits (up to two seconds) for a marker pass that is still creating objects.</summary>
        private void WaitForMarkerPass()
        {
            for (int i = 0; i < 200 && markerPassRunning && markerWorker != null && markerWorker.IsBusy; i++)
                Thread.Sleep(10);
        }

        /// <summary>Places the markers around the frame being played.</summary>
        private void PlaceMarkersAroundFrame()
        {
            UpdatePathMarkerWindow(Math.Max(0, playFrame));
        }

        /// <summary>Leaves a frame as recorded; the pass that reworks frames for special aircraft is not in the tree.</summary>
        private RecordFlightInfo.RecordFlightInfoStruct AdjustFrameForAircraft(RecordFlightInfo.RecordFlightInfoStruct frame, uint objectId)
        {
            return frame;
        }

        /// <summary>Stops the system events customizeSimEnv subscribed to.</summary>
        private void UnsubscribeAllSimEvents()
        {
            foreach (SYSTEMEVENTS e in new[] { SYSTEMEVENTS.FOURSECS, SYSTEMEVENTS.SIXHERTZ, SYSTEMEVENTS.ONESEC, SYSTEMEVENTS.AIRLOADED,
                SYSTEMEVENTS.SIMSTART, SYSTEMEVENTS.SIMSTOP, SYSTEMEVENTS.FLIGHTLOADED, SYSTEMEVENTS.FLIGHTSAVED, SYSTEMEVENTS.FRAME,
                SYSTEMEVENTS.PAUSED, SYSTEMEVENTS.UNPAUSED, SYSTEMEVENTS.VIEW, SYSTEMEVENTS.CRASHED, SYSTEMEVENTS.FLIGHTLOADEDEX })
                simConnect.UnsubscribeFromSystemEvent(e);
        }

        /// <summary>Shows text in the simulator (an empty text clears it).</summary>
        private void simConnect_Text(SIMCONNECT_TEXT_TYPE type, string text)
        {
            simConnect.Text(type, 0, SYSTEMEVENTS.SHOWTEXT_CONNECTED, text);
        }

        private void ConsoleLog(string text) => Console.WriteLine(text);

        /// <summary>
        /// Sends one recorded frame to the AI object objectId, in the recording's own layout
        /// (SetDataToSimulator without the object sends to the user aircraft, this.ID).
        /// </summary>
        public void SetDataToSimulator(Enum asset, Enum visitor, object dic, uint objectId, bool isconfig2)
        {
            simConnect.SetDataOnSimObject(asset, objectId, SIMCONNECT_DATA_SET_FLAG.DEFAULT, dic);
        }

        #endregion
    }
}
