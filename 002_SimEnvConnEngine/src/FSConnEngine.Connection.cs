/*
 * Connects this engine to the simulator through SimConnect and controls freeze, replay, ghost and
 * camera-cycle behaviour over that connection. ConnectToSim creates the auto-reset cinematicSignal
 * and calls the base connect. It registers the data definitions only while
 * dataDefinitionsRegistered is false, then requests FBCBridge data on every visual frame. A second
 * connection, cinematicSimConnect, is pumped by IGhostSimConnectIteration, one ReceiveMessage per
 * cinematicSignal Set; its open handler builds the cinematic mixer and its quit handler aborts
 * cinematicThread. Freeze and pause changes go through SetOperation with simulator event names,
 * and controlSimPhysics chooses which freezes apply from PlayAI and isPerformanceMode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.FlightSimulator.SimConnect;
using System.Drawing;
using SimEnvConnEngine;
using System.Threading;
using static SimEnvConnEngine.RecordFlightInfo;
using System.Timers;
using System.Text.RegularExpressions;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Sets isPrimaryConnection and creates cinematicSignal before base.ConnectToSim runs,
        /// registers the data definitions if needed, starts the per-frame FBCBridge request, and
        /// only then calls InitMenus.
        /// </summary>
        public override void ConnectToSim(bool isfirst, bool doselection)
        {
            isPrimaryConnection = isfirst;
            // A new handle replaces cinematicSignal on every connect. The pump reads the field
            // again on each pass, so its next WaitOne uses the new instance, and each Set releases
            // exactly one waiting WaitOne.
            cinematicSignal = new EventWaitHandle(false, EventResetMode.AutoReset);
            base.ConnectToSim(isfirst, doselection);

            // dataDefinitionsRegistered keeps the data definitions from being registered more than once, since
            // it stays true across reconnects. The per-frame request after this block still runs
            // on every connect.
            if (!dataDefinitionsRegistered)
            {
                dataDefinitionsRegistered = true;
                RegisterDataDefineVarCameraCycle<RecordFlightInfoStructCameraCycle>(DEFINITIONS_CUSTOM.RecordFlightInfoStructCameraCycle, DATA_REQUESTS_CUSTOM.RecordFlightInfoCameraCycle, typeof(RecordFlightInfo));
                RegisterDataDefineVarCameraForFBC<RecordFlightInfoStructCameraForFBC>(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBC,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCameraForFBC, typeof(RecordFlightInfo));
                RegisterDataDefineVarCameraForFBCEx<RecordFlightInfoStructCameraForFBCEx>(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCameraForFBCEx, typeof(RecordFlightInfo));
                RegisterDataDefineVarCameraForFBCEx2<RecordFlightInfoStructCameraForFBCEx2>(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx2,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCameraForFBCEx2, typeof(RecordFlightInfo));
                RegisterDataDefineVarCameraForFBCEx3<RecordFlightInfoStructCameraForFBCEx3>(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCameraForFBCEx3, typeof(RecordFlightInfo));
                RegisterDataDefineVarCameraForFBCEx4<RecordFlightInfoStructCameraForFBCEx4>(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx4,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCameraForFBCEx4, typeof(RecordFlightInfo));
                RegisterDataDefineVarInternalCameraMSFS<RecordFlightInternalCameraMSFS>
                (DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFS, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInternalCameraMSFS, typeof(RecordFlightInfo));
                RegisterDataDefineVarAIAircraft<RecordFlightInfoStructAIAircraft>(DEFINITIONS_CUSTOM.RecordFlightInfoStructAI, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoAI, typeof(RecordFlightInfo));
                RegisterDataDefineVarPos<RecordFlightInfoStructPos>
                    (DEFINITIONS_CUSTOM.RecordFlightInfoStructPos, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoPos, typeof(RecordFlightInfo));
                RegisterDataDefineCLV<RecordFlightInfoStructCLV>
                (DEFINITIONS_CUSTOM.RecordFlightInfoStructCLV, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCLV, typeof(RecordFlightInfo));
                // For RecordFlightInfoStruct and the SetAI ID, the struct layout is registered
                // directly on simConnect before RegisterDataDefineVar is called on the same
                // definition ID. The last argument is IsCLVEnabled for the main definition and
                // false for SetAI.
                simConnect.RegisterDataDefineStruct<RecordFlightInfoStruct>(DEFINITIONS_CUSTOM.RecordFlightInfoStruct);
                RegisterDataDefineVar<RecordFlightInfoStruct>(DEFINITIONS_CUSTOM.RecordFlightInfoStruct, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo), false, IsCLVEnabled);
                simConnect.RegisterDataDefineStruct<RecordFlightInfoStruct>(DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI);
                // The SetAI definition reuses REQUEST_RecordFlightInfoAI, the same request ID that
                // RegisterDataDefineVarAIAircraft registers above.
                RegisterDataDefineVar<RecordFlightInfoStruct>(DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoAI, typeof(RecordFlightInfo), false, false);
                RegisterDataDefineVarDefaultHeli<RecordFlightInfoStructDefaultHeli>(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultHeli,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultHeli, typeof(RecordFlightInfo));
                RegisterDataDefineVarFBCLight<RecordFlightInfoStructFBCLight>(DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoFBCLight, typeof(RecordFlightInfo));
                RegisterDataDefineVarFBC<RecordFlightInfoStructFBC>(DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoFBC, typeof(RecordFlightInfo));
                RegisterDataDefineVarGhostEx<RecordFlightInfoStructGhostEx>(DEFINITIONS_CUSTOM.RecordFlightInfoStructGhostEx, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoGhostEx, typeof(RecordFlightInfo));
                RegisterDataDefineVarGhost<RecordFlightInfoStruct>(DEFINITIONS_CUSTOM.RecordFlightInfoStructGhost,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoGhost, typeof(RecordFlightInfo));
                RegisterDataDefineVarInitEx<RecordFlightInfoStructInitEx>(DEFINITIONS_CUSTOM.RecordFlightInfoStructInit, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoInit, typeof(RecordFlightInfo));
                RegisterDataDefineVarPMDG737Rendering<RecordFlightInfoStructPMDG737Rendering>(DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG737Rendering, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoPMDG737Rendering, typeof(RecordFlightInfo));
                RegisterDataDefineVarPMDG737<RecordFlightInfoStructPMDG737>
                (DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG737, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoPMDG737, typeof(RecordFlightInfo));
                RegisterDataDefineVarPMDG747Rendering<RecordFlightInfoStructPMDG747Rendering>(DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG747Rendering, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoPMDG747Rendering, typeof(RecordFlightInfo));
                RegisterDataDefineVarPMDG747<RecordFlightInfoStructPMDG747>
                (DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG747, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoPMDG747, typeof(RecordFlightInfo));
                RegisterDataDefineVarTest<RecordFlightInfoStructTest>(DEFINITIONS_CUSTOM.RecordFlightInfoStructTest,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoTest, typeof(RecordFlightInfo));
                RegisterDataDefineVarDefaultAircraft<RecordFlightInfoStructDefaultAircraft>(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraft,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultAircraft, typeof(RecordFlightInfo));
                RegisterDataDefineVarDefaultAircraftNoPos<RecordFlightInfoStructDefaultAircraftNoPos>(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftNoPos,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultAircraftNoPos, typeof(RecordFlightInfo));
                RegisterDataDefineVarDefaultAircraftWithoutGears<RecordFlightInfoStructDefaultAircraftWithoutGears>(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftWithoutGears,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultAircraftWithoutGears, typeof(RecordFlightInfo));
                RegisterDataDefineVarFenixAircraft<RecordFlightInfoStructFenixAircraft>(DEFINITIONS_CUSTOM.RecordFlightInfoStructFenixAircraft,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoFenixAircraft, typeof(RecordFlightInfo));
                RegisterDataDefineVarPMDG737PerfMode<RecordFlightInfoStructPMDG737PerfMode>
                (DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG737PerfMode, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoPMDG737PerfMode, typeof(RecordFlightInfo));
                RegisterDataDefineVarPMDG747PerfMode<RecordFlightInfoStructPMDG747PerfMode>
                (DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG747PerfMode, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoPMDG747PerfMode, typeof(RecordFlightInfo));
                RegisterDataDefineVarDefaultAircraftPerfMode<RecordFlightInfoStructDefaultAircraftPerfMode>
                (DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftPerfMode, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultAircraftPerfMode, typeof(RecordFlightInfo));
                RegisterDataDefineVarRendering<RecordFlightInfoStructRendering>(DEFINITIONS_CUSTOM.RecordFlightInfoStructRendering,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoRendering, typeof(RecordFlightInfo));
                RegisterDataDefineVarDefaultAircraftCameraEx
                <RecordFlightInfoStructDefaultAircraftCameraEx>(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraEx,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultAircraftCameraEx, typeof(RecordFlightInfo));
                RegisterDataDefineVarDefaultAircraftCameraExFBC
                <RecordFlightInfoStructDefaultAircraftCameraExFBC>(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultAircraftCameraExFBC, typeof(RecordFlightInfo));
                RegisterDataDefineVarIsRep<RecordFlightInfoStructIsReplayEnabled>
                    (DEFINITIONS_CUSTOM.RecordFlightInfoStructIsReplayEnabled, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoReplayEnabled, typeof(RecordFlightInfo));
                RegisterDataDefineVarOrni<RecordFlightInfoStructOrni>(DEFINITIONS_CUSTOM.RecordFlightInfoStructOrni,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoOrni, typeof(RecordFlightInfo));
                RegisterDataDefineVarKDS<RecordFlightInternalSDK>(DEFINITIONS_CUSTOM.RecordFlightInfoStructKDS,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoKDS, typeof(RecordFlightInfo));
                RegisterDataDefineVarFBCRealP<RecordFlightInfoStructFBCRealP>(DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCRealP,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoFBCRealP, typeof(RecordFlightInfo));
                RegisterDataDefineVarFakeRealP<RecordFlightInfoStructFakeRealP>(DEFINITIONS_CUSTOM.RecordFlightInfoStructFakeRealP,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoFakeRealP, typeof(RecordFlightInfo));
                RegisterDataDefineVarFBCBridge<RecordFlightInfoStructFBCBridge>(DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCBridge,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoFBCBridge, typeof(RecordFlightInfo));
                RegisterToLiss<RecordFlightInfoStructToLiss>(DEFINITIONS_CUSTOM.RecordFlightInfoStructToLiss,
                DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoToLiss, typeof(RecordFlightInfo));
            }
            // This request is issued on every connect, even when registration was skipped. Object
            // 0 is the SimConnect user object, and the trailing zeros set no origin, interval or
            // limit, so data arrives every visual frame until the request is changed.
            simConnect.RequestDataOnSimObject(DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoFBCBridge, DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCBridge, 0, SIMCONNECT_PERIOD.VISUAL_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);

            InitMenus();
        }
        /// <summary>
        /// On quit, the receive thread is suspended and aborted. If Abort throws
        /// ThreadStateException, the thread is resumed and the handlers are detached from
        /// cinematicSimConnect before it is released.
        /// </summary>
        void simConnect_QuitIGhost(SimConnect simconnect, SIMCONNECT_RECV data)
        {
            // The thread is suspended first, so the Abort call below targets a suspended thread.
            cinematicThread.Suspend();
            try
            {
                // cinematicThread is set to null only when Abort returns normally. On that path
                // cinematicSimConnect and its open and quit handlers are left in place.
                cinematicThread.Abort();
                cinematicThread = null;
            }
            catch (System.Threading.ThreadStateException ex)
            {
                // On this path cinematicThread keeps its reference. The handlers are removed by
                // creating matching delegates, and then the connection field is cleared, so the
                // pump's null check skips ReceiveMessage afterwards.
                cinematicThread.Resume();
                cinematicSimConnect.OnRecvOpen -= new SimConnect.RecvOpenEventHandler(simConnect_OpenIGhost);
                cinematicSimConnect.OnRecvQuit -= new SimConnect.RecvQuitEventHandler(simConnect_QuitIGhost);
                cinematicSimConnect = null;
            }
        }
        /// <summary>
        /// Each open on the cinematic connection replaces _autoMix with a new mixer bound to
        /// cinematicSimConnect, passing an empty list and an empty string.
        /// </summary>
        void simConnect_OpenIGhost(SimConnect sender, SIMCONNECT_RECV_OPEN data)
        {
            _autoMix = new Orbit360Camera.AutoCinematicMixer(cinematicSimConnect, new List<string>(), "");
        }

        /// <summary>
        /// Message pump for cinematicSimConnect. Each pass waits for one signal on the auto-reset
        /// cinematicSignal, so exactly one ReceiveMessage runs per Set. Any exception is swallowed
        /// and the loop continues indefinitely.
        /// </summary>
        private void IGhostSimConnectIteration()
        {
            while (true)
            {
                // Because the handler catches Exception, a ThreadAbortException thrown from Abort
                // is caught too. The runtime raises it again at the end of the catch block, so an
                // abort still ends this loop.
                try
                {
                    cinematicSignal.WaitOne();
                    // A Set that arrives after cinematicSimConnect has been cleared uses up the
                    // signal without reading any message.
                    if (this.cinematicSimConnect != null)
                    {
                        cinematicSimConnect.ReceiveMessage();
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// As in ConnectToSim, isPrimaryConnection is set before the base method runs.
        /// </summary>
        public override void ConnectToSimNotPrimary(bool isprim, bool doselection)
        {
            isPrimaryConnection = isprim;
            base.ConnectToSimNotPrimary(isprim, doselection);
        }
        /// <summary>
        /// The clean-up runs in a fixed order: freezes are released, then pause is cleared, events
        /// are unsubscribed, system events are turned off, recording stops and the text is cleared.
        /// All of this happens before base.DisconnectToSim is called.
        /// </summary>
        public override void DisconnectToSim()
        {
            // controlSimPhysics does nothing when PlayAI is true, so the block below clears the
            // three freezes directly in that case.
            controlSimPhysics(false);
            if (PlayAI)
            {
                SetOperation("FREEZE_ALTITUDE_SET", "0", "double");
                SetOperation("FREEZE_ATTITUDE_SET", "0", "double");
                SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "0", "double");
            }
            // PAUSE_OFF is sent with "1" on every disconnect, whatever the pause state was.
            SetOperation("PAUSE_OFF", "1", "double");
            UnsubscribeAllSimEvents();
            setSystemEvent(SIMCONNECT_STATE.OFF, false);
            StopRecordFlightInfo(true);
            // Printing an empty green text message replaces whatever text was last sent to the
            // simulator.
            simConnect_Text(SIMCONNECT_TEXT_TYPE.PRINT_GREEN, String.Empty);
            base.DisconnectToSim();
        }
        /// <summary>
        /// Writes 1 or 0 to the replay-enabled definition on object ID. When simConnect is null
        /// nothing is written and no error is raised.
        /// </summary>
        public void controlReplayEbaled(bool p)
        {
            if (simConnect != null)
            {
                RecordFlightInfoStructIsReplayEnabled data = new RecordFlightInfoStructIsReplayEnabled()
                {
                    rEnabled = p == true ? 1 : 0
                };
                simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructIsReplayEnabled, ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, data);
            }
        }
        /// <summary>
        /// Applies or releases the altitude, attitude and latitude/longitude freezes on the user
        /// aircraft. When PlayAI is true the method returns without doing anything, so
        /// physicsFreezeRequested and physicsFrozen keep their old values.
        /// </summary>
        public void controlSimPhysics(bool l)
        {
            if (!PlayAI)
            {
                // physicsFreezeRequested records the requested state in both modes, while
                // physicsFrozen is updated only in the mode without isPerformanceMode.
                physicsFreezeRequested = l;
                // Without isPerformanceMode all three freezes follow l together, and the new
                // state is copied into physicsFrozen.
                if (!isPerformanceMode)
                {
                    if (l)
                    {
                        SetOperation("FREEZE_ALTITUDE_SET", "1", "double");
                        SetOperation("FREEZE_ATTITUDE_SET", "1", "double");
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double");
                    }
                    else
                    {
                        // A null title skips the replay check, and the three freezes are still
                        // released.
                        if (ActualPlaneRecordFlightInfoStructInit.title != null)
                        {
                            // The match ignores case because the title is lowered first. For
                            // example, "Sample HX" becomes "sample hx", which contains "hx", so
                            // replay is disabled before the freezes are cleared.
                            if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("h1") ||
                            ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("hx"))
                            {
                                controlReplayEbaled(false);
                            }
                        }
                        SetOperation("FREEZE_ALTITUDE_SET", "0", "double");
                        SetOperation("FREEZE_ATTITUDE_SET", "0", "double");
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "0", "double");
                    }
                    physicsFrozen = physicsFreezeRequested;
                }
                else
                {
                    // With isPerformanceMode set, the release path checks for "hpg" in the title
                    // instead, and physicsFrozen is left unchanged.
                    if (!l)
                    {
                        // The && test catches a null title before ToLower runs. For example,
                        // "Model HPG" matches here, but a title containing only "h1" does not.
                        if (ActualPlaneRecordFlightInfoStructInit.title != null && ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("hpg"))
                        {
                            controlReplayEbaled(false);
                        }
                        // In this mode the latitude/longitude freeze is released first. In the
                        // other mode altitude is released first.
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "0", "double");
                        SetOperation("FREEZE_ALTITUDE_SET", "0", "double");
                        SetOperation("FREEZE_ATTITUDE_SET", "0", "double");
                    }
                    else
                    {
                        SetOperation("FREEZE_ALTITUDE_SET", "1", "double");
                        SetOperation("FREEZE_ATTITUDE_SET", "1", "double");
                        // isPerformanceMode is always true in this branch, so latitude/longitude
                        // is set to 0 and only altitude and attitude are frozen.
                        if (isPerformanceMode)
                        {
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "0", "double");
                        }
                        else
                        {
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the recognition and text-to-speech ID tables from the serialized XML. If loading
        /// throws for any reason, it builds a default table from the EVENTS enum, saves it and uses
        /// it.
        /// </summary>
        private void SetEventIDs()
        {
            try
            {
                // If deserialization throws, recognitionIds and ttsIds have not yet been assigned
                // in this call, so the fallback below sets them.
                eventIdStrings = FSXEventIDString.DeSerializeToXML();
                recognitionIds = eventIdStrings.tableIDsReco;
                ttsIds = eventIdStrings.tableIDsTTS;
            }
            catch (Exception)
            {
                // Any failure inside this fallback is swallowed. recognitionIds and ttsIds then
                // keep their earlier values, and eventIdStrings may be left partly filled.
                try
                {
                    eventIdStrings = new FSXEventIDString();
                    // Enum names and the description list are matched only by position: the i-th
                    // name pairs with SimVarDescriptionAttribute[i].
                    List<string> names = Enum.GetNames(typeof(EVENTS)).ToList();
                    int i = 0;
                    foreach (string s in names)
                    {
                        List<string> alts = new List<string>();
                        Console.WriteLine(s + " " + i);
                        try
                        {
                            // Any exception from this lookup, such as an index past the end of the
                            // list, falls back to the enum name.
                            alts.Add(eventIdStrings.SimVarDescriptionAttribute[i]);
                        }
                        catch (System.Exception e1)
                        {
                            // For example, a name "A_B" becomes the alternative "A B", and the
                            // same spaced text is also passed to AddEventIDsReco as the last
                            // argument.
                            alts.Add(s.Replace('_', ' '));
                        }
                        // Every entry therefore holds two alternatives: the description or the
                        // spaced name, followed by "ALTERNATE".
                        alts.Add("ALTERNATE");
                        eventIdStrings.AddEventIDsReco(s, alts, s.Replace('_', ' '));
                        i++;
                    }
                    // The generated table is written out before it is used.
                    FSXEventIDString.SerializeToXML(eventIdStrings);
                    recognitionIds = eventIdStrings.tableIDsReco;
                    ttsIds = eventIdStrings.tableIDsTTS;
                }
                catch { }
            }
        }
        private void InitMenus()
        {
            InitInGameMenu();
        }
        public void InitInGameMenu()
        {
        }
        /// <summary>
        /// Replaces the rendering menu's sub-items with a single "Stop Capture Video.." item and
        /// subscribes its event in GROUP_MENU. When simConnect is null nothing changes.
        /// </summary>
        public void InitInGameMenuRenderingVideoStart()
        {
            if (simConnect != null)
            {
                // Both sub-items are deleted first, so the rendering entry ends up holding only
                // the stop item, whether the start or the stop item was there before.
                simConnect.MenuDeleteSubItem(SYSTEMEVENTS.EVENT_MENU_ENTRYRENDERING, SYSTEMEVENTS.EVENT_MENU_STARTCAPTUREVIDEO);
                simConnect.MenuDeleteSubItem(SYSTEMEVENTS.EVENT_MENU_ENTRYRENDERING, SYSTEMEVENTS.EVENT_MENU_STOPCAPTUREVIDEO);
                simConnect.MenuAddSubItem(SYSTEMEVENTS.EVENT_MENU_ENTRYRENDERING, "Stop Capture Video..", SYSTEMEVENTS.EVENT_MENU_STOPCAPTUREVIDEO, 17897u);
                // The true argument marks the event as maskable in the menu notification group.
                simConnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_MENU, SYSTEMEVENTS.EVENT_MENU_STOPCAPTUREVIDEO, true);
            }
        }
        public void InitInGameMenuRenderingVideoStop()
        {
        }
        public void InitInGameMenuStartPlay()
        {
        }
        public void InitInGameMenuPausePlay()
        {
        }
        public void InitInGameMenuStopPlay()
        {
        }
        public void InitInGameMenuStartRecord()
        {
        }
        public void InitInGameMenuStopRecord()
        {
        }
        /// <summary>
        /// Stores the ghost's distance, altitude offset and angle and turns on per-frame system
        /// events before the ghost data is requested once.
        /// </summary>
        public void StartGhostMode(double distance, double altitudeOffset, double angle)
        {
            IsGhostModeActivated = true;
            setSystemEvent(SYSTEMEVENTS.FRAME, SIMCONNECT_STATE.ON);
            ghostDistance = distance;
            ghostAltitudeOffset = altitudeOffset;
            ghostAngle = angle;

            // Object 0 is the user aircraft. With period ONCE, the ghost data arrives a single
            // time, with the CHANGED flag applied.
            simConnect.RequestDataOnSimObject(DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoGhost, DEFINITIONS_CUSTOM.RecordFlightInfoStructGhost, 0,
                SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.CHANGED, 0, 0, 0);
        }
        private void GhostMode(Object source, ElapsedEventArgs e)
        {
        }
        /// <summary>
        /// Undoes StartGhostMode. It cancels the ghost request, unfreezes IDGHOST, removes that AI
        /// object, resets m_AdvisorSchema and turns frame events off.
        /// </summary>
        public void StopGhostMode()
        {
            IsGhostModeActivated = false;
            // Period NEVER stops the ghost data request that StartGhostMode set up on object 0.
            simConnect.RequestDataOnSimObject(DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoGhost, DEFINITIONS_CUSTOM.RecordFlightInfoStructGhost, 0,
                SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.CHANGED, 0, 0, 0);

            // These freezes target IDGHOST, not the user aircraft that the freezes in
            // controlSimPhysics act on.
            SetOperation("FREEZE_ALTITUDE_SET", "0", "double", IDGHOST);
            SetOperation("FREEZE_ATTITUDE_SET", "0", "double", IDGHOST);
            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "0", "double", IDGHOST);

            // The removal uses REQUEST_CreateGhost as its request ID.
            simConnect.AIRemoveObject(IDGHOST, DATA_REQUESTS_CUSTOM.REQUEST_CreateGhost);
            m_AdvisorSchema = 0;

            // Frame events are switched off last, matching StartGhostMode, which switches them on
            // first.
            setSystemEvent(SYSTEMEVENTS.FRAME, SIMCONNECT_STATE.OFF);
        }
        /// <summary>
        /// When cameraCycleTimer is null nothing happens, and IsCameraCycleEnabled keeps its value.
        /// </summary>
        public void StopCameraCycle()
        {
            if (cameraCycleTimer != null)
            {
                IsCameraCycleEnabled = false;
                cameraCycleTimer.Elapsed -= NextCameraCycleStep;
                cameraCycleTimer.Stop();
            }
        }
        /// <summary>
        /// Restarts cameraCycleTimer with NextCameraCycleStep as its single Elapsed handler and
        /// rebuilds the four cycle stacks. When the timer is null nothing changes, not even
        /// IsCameraCycleEnabled or cameraCycleMode.
        /// </summary>
        public void StartCameraCycle(int interval, CAMERACYCLE c, List<string> l)
        {
            if (cameraCycleTimer != null)
            {
                IsCameraCycleEnabled = true;
                // A fresh CAMERACYCLETYPE is created on every start. Only its custom order comes
                // from l; the auto, internal and external orders are whatever the new object
                // holds.
                cameraCycleOrder = new CAMERACYCLETYPE();
                cameraCycleOrder.CycleOrderCustom = l;
                cameraCycleTimer.Stop();
                // Removing the handler before adding it again keeps repeated starts from calling
                // NextCameraCycleStep more than once per tick.
                cameraCycleTimer.Elapsed -= NextCameraCycleStep;
                cameraCycleTimer.Elapsed += NextCameraCycleStep;
                // System.Timers.Timer rejects an Interval of zero or less with ArgumentException.
                // That happens after the handler is attached and the timer has been stopped, so
                // the timer stays stopped.
                cameraCycleTimer.Interval = interval;
                cameraCycleTimer.Start();
                cameraCycleMode = c;
                // The Stack constructor pushes items in list order, so pops come out in reverse.
                // For example, l = ["a","b","c"] gives "c" on the first Pop. A null l makes this
                // constructor throw ArgumentNullException after the timer has already started.
                cycleStackCustom = new Stack(cameraCycleOrder.CycleOrderCustom);
                cycleStackAuto = new Stack(cameraCycleOrder.CycleOrderAuto);
                cycleStackInternal = new Stack(cameraCycleOrder.CycleOrderInternal);
                cycleStackExternal = new Stack(cameraCycleOrder.CycleOrderExternal);
            }
        }
    }
}
