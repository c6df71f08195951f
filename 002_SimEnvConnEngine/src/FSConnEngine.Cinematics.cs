/*
 * Drives the simulator's camera and replay features over SimConnect from one part of the engine
 * class. A timer-driven method pops "state-type1-type2" entries off a separate stack for each
 * camera-cycle mode and writes them to the user aircraft. A 20-second recovery timer starts or
 * stops a recovery recording on each tick. Replay cut, undo and save calls, and highlight calls,
 * go to recordFlightInfoClass. An auto-cinematic director runs on its own SimConnect connection
 * and background thread, and fixed-parameter orbit and reveal shots are built on the main
 * connection. Further methods enumerate liveries and register data definitions chosen from the
 * aircraft title, and FSXEventIDString holds recognition and TTS tables that are saved to and
 * loaded from XML beside the executable.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {


        /// <summary>
        /// Moves one step along the camera cycle for the current cameraCycleMode. Each mode keeps its
        /// own stack, so switching modes and back resumes where that mode stopped. A value that
        /// matches no mode does nothing.
        /// </summary>
        private void NextCameraCycleStep(object def, ElapsedEventArgs connection)
        {

            // A new struct is built on every tick, and only CAMERASTATE, TYPE1 and TYPE2 are
            // filled. Each of the four mode blocks below repeats the same sequence on its own
            // stack: refill it when empty, pop one entry, parse it, then write it.
            RecordFlightInfo.RecordFlightInfoStructCameraCycle data = new RecordFlightInfo.RecordFlightInfoStructCameraCycle();

            #region CYCLE AUTO Builder


            // The AUTO block reads and refills only cycleStackAuto, so the position in the other
            // modes' stacks is left unchanged.
            if (cameraCycleMode == RecordFlightInfo.CAMERACYCLE.AUTO)
            {
                // Builder the camera cycle for AUTO

                if (cycleStackAuto.Count == 0)
                {
                    // Re init pile 
                    // we want a new list instance not a reference.
                    cycleStackAuto = new Stack(cameraCycleOrder.CycleOrderAuto);

                }


                // Each entry must have at least three dash-separated numeric parts, and parts
                // after the third are ignored. "2-3-1" gives CAMERASTATE 2, TYPE1 3 and TYPE2 1.
                // Because '-' is the separator, none of the values can carry a minus sign.
                String[] strings2 = ((String)cycleStackAuto.Pop()).Split('-');

                data.CAMERASTATE = Convert.ToDouble(strings2.GetValue(0));
                data.TYPE1 = Convert.ToDouble(strings2.GetValue(1));
                data.TYPE2 = Convert.ToDouble(strings2.GetValue(2));

                // Write the packed struct
                if ((m_SchemaSchema == false) && (this.IsTakeControlUserPlaneActive == false))
                {
                    // The write is skipped while m_SchemaSchema is true or take-control is active.
                    // The entry has already been popped by then, so the cycle still moves forward
                    // without changing the camera.
                    simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCameraCycle, ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, data);

                }


            }

            #endregion


            #region CYCLE EXT
            // EXT keeps its own stack, cycleStackExternal, which is refilled from
            // CycleOrderExternal in the same reversed order as AUTO.
            if (cameraCycleMode == RecordFlightInfo.CAMERACYCLE.EXT)
            {
                // Builder the camera cycle for EXT
                if (cycleStackExternal.Count == 0)
                {
                    // Re init pile 
                    cycleStackExternal = new Stack(cameraCycleOrder.CycleOrderExternal);

                }

                // The same three-part parse as AUTO applies here.
                String[] strings3 = ((String)cycleStackExternal.Pop()).Split('-');
                data.CAMERASTATE = Convert.ToDouble(strings3.GetValue(0));
                data.TYPE1 = Convert.ToDouble(strings3.GetValue(1));
                data.TYPE2 = Convert.ToDouble(strings3.GetValue(2));

                if ((m_SchemaSchema == false) && (this.IsTakeControlUserPlaneActive == false))
                {
                    simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCameraCycle, ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, data);

                }

            }
            #endregion

            #region CYCLE INT
            // INT uses cycleStackInternal, which is refilled from CycleOrderInternal.
            if (cameraCycleMode == RecordFlightInfo.CAMERACYCLE.INT)
            {
                // Builder the camera cycle for INT
                if (cycleStackInternal.Count == 0)
                {
                    // Re init pile 
                    cycleStackInternal = new Stack(cameraCycleOrder.CycleOrderInternal);

                }

                // The same three-part parse applies here.
                String[] strings4 = ((String)cycleStackInternal.Pop()).Split('-');
                data.CAMERASTATE = Convert.ToDouble(strings4.GetValue(0));
                data.TYPE1 = Convert.ToDouble(strings4.GetValue(1));
                data.TYPE2 = Convert.ToDouble(strings4.GetValue(2));

                if ((m_SchemaSchema == false) && (this.IsTakeControlUserPlaneActive == false))
                {
                    simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCameraCycle, ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, data);

                }
            }
            #endregion

            #region CYCLE CUSTOM


            // CUSTOM uses cycleStackCustom, which is refilled from CycleOrderCustom.
            if (cameraCycleMode == RecordFlightInfo.CAMERACYCLE.CUSTOM)
            {
                if (cycleStackCustom.Count == 0)
                {
                    // Re init pile
                    cycleStackCustom = new Stack(cameraCycleOrder.CycleOrderCustom);

                }

                // The same three-part parse applies, with the same write conditions as the other
                // modes.
                String[] strings5 = ((String)cycleStackCustom.Pop()).Split('-');
                data.CAMERASTATE = Convert.ToDouble(strings5.GetValue(0));
                data.TYPE1 = Convert.ToDouble(strings5.GetValue(1));
                data.TYPE2 = Convert.ToDouble(strings5.GetValue(2));

                if ((m_SchemaSchema == false) && (this.IsTakeControlUserPlaneActive == false))
                {
                    simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCameraCycle, ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, data);

                }
            }
            #endregion
        }


        public void StartRecoverySystem()
        {

            // The flag is set before the timer starts, so the first tick's check in
            // OnRecoveryTimerElapsed does not stop the timer.
            this.IsRecoverySystemActivated = true;

            // The timer is stopped, and the handler is removed and then added again. This leaves
            // exactly one subscription even if StartRecoverySystem is called repeatedly, so each
            // tick runs the handler only once.
            recoveryTimer.Stop();
            // Hook up the Elapsed event for the timer.
            recoveryTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnRecoveryTimerElapsed);
            recoveryTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnRecoveryTimerElapsed);


            // The interval is in milliseconds, so ticks come 20 seconds apart.
            recoveryTimer.Interval = 20000;//ms
            recoveryTimer.Start();


        }



        /// <summary>
        /// Runs on a thread-pool thread of System.Timers.Timer, not on the UI thread. Each tick
        /// starts or stops the recovery recording, depending on isRecoveryRecording.
        /// </summary>
        void OnRecoveryTimerElapsed(object instance, ElapsedEventArgs cust)
        {

            // Stopping the timer here does not return from the method, so the rest of this tick
            // still runs the recording branch below.
            if (!this.IsRecoverySystemActivated)
            {
                recoveryTimer.Stop();
            }

            if (this.isConnectedToSimEngine)
            {
                // Any exception from starting or stopping the recording is swallowed, and the next
                // tick makes the same isRecoveryRecording check again.
                try
                {
                    if (isRecoveryRecording == false)
                    {
                        // The file name is fixed, so every recovery recording targets the same
                        // RecoveryFlight.iarp in the recovery directory.
                        StartRecordRecovery(ReplayBridge.ReplayPaths.RecoveryDirectory, "RecoveryFlight.iarp");
                    }
                    else
                    {
                        StopRecordRecovery();

                    }

                }
                catch (Exception)
                {
                }

            }

        }




        public void StopRecoverySystem()
        {

            // The flag is cleared first, so a tick that is already queued on a pool thread stops
            // the timer when it sees the flag. That tick can still run its recording branch once.
            this.IsRecoverySystemActivated = false;

            recoveryTimer.Stop();
            recoveryTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnRecoveryTimerElapsed);


        }

        #region SPECIAL FUNCTION
        public void CutReplay()
        {
            if (recordFlightInfoClass != null)
            {
                // The cut is given both index bounds and DateTime bounds. The replay is then
                // reloaded, AI positions are realigned when PlayAI is set, and IFR is called with
                // the reloaded FrameValue.
                recordFlightInfoClass.CuteReplay(cutStartIndex, cutEndIndex, cutStartDateTime, cutEndDateTime);

                // in case we save ...
                if (recordFlightInfoClass != null)
                {
                    // ReLoad follows a cut, while CutReplayUndo calls Load instead. The same
                    // ReLoad is what ResetHighlights uses.
                    recordFlightInfoClass.ReLoad();
                }


                if (this.PlayAI)
                {
                    // reset position  to actual state.
                    ResumePreInterpolatedAI();
                }

                // MODIFIABLE SLIDERS
                this.IFR(recordFlightInfoClass.FrameValue);

            }

        }

        public void CutReplayUndo()
        {
            if (recordFlightInfoClass != null)
            {
                // in case we save ...
                if (recordFlightInfoClass != null)
                {
                    // Undo restores the replay with Load and then repeats the AI realignment and
                    // IFR refresh that CutReplay performs.
                    recordFlightInfoClass.Load();
                }


                if (this.PlayAI)
                {
                    // reset position  to actual state.
                    ResumePreInterpolatedAI();
                }

                // MODIFIABLE SLIDERS
                this.IFR(recordFlightInfoClass.FrameValue);

                // Unset begin end flags
                this.CutReplayStartIndex = -1;
                // Setting both markers back to -1 makes CutReplaySave's check fail until new
                // markers are set.
                this.CutReplayEndIndex = -1;
            }


        }



        /// <summary>
        /// Saves only when the end marker and cutStartIndex are both set, that is, neither is -1.
        /// </summary>
        public void CutReplaySave()
        {

            if ((this.CutReplayEndIndex != -1) && (this.cutStartIndex != -1))
            {
                // This runs only when both markers are set. The call passes false to
                // CutReplaySaveAll.
                recordFlightInfoClass.CutReplaySaveAll(false);

            }

        }


        #endregion

        #region AUTO CINE LOGIC

        /// <summary>
        /// Nothing is released here. The cinematic connection and thread are torn down only in
        /// StartStopDirector's stop branch.
        /// </summary>
        private void OnCinematicQuit(SimConnect res, SIMCONNECT_RECV vis)
        {
            // Quit - Triggered when the Sim is exited
        }

        void OnCinematicOpen(SimConnect item, SIMCONNECT_RECV_OPEN pol)
        {

            // A mixer is created only when none exists or the existing one has stopped, so a
            // repeated open message does not start a second mixer.
            if ((this._autoMix == null) || (this._autoMix.IsRunning == false))
            {

                // The mixer is given the cinematic connection, along with the shot ids and scale
                // string that StartStopDirector stored before opening the connection.
                this._autoMix = new Orbit360Camera.AutoCinematicMixer(cinematicSimConnect, directorShotIds, directorScale);
                this._autoMix.Toggle();   // toggles state (false -> true)

            }
        }



        public void StartStopDirector(List<String> ident, String second)
        {
            // Both values are stored before either branch runs, so a stop call also overwrites
            // them. The next start then uses whatever values were passed last.
            this.directorShotIds = ident;
            this.directorScale = second;


            // Start branch: a fresh connection and thread are created here. The mixer itself is
            // only built later, in OnCinematicOpen, after SimConnect reports the connection open.
            if ((this._autoMix == null) || (this._autoMix.IsRunning == false))
            {
                // A zero window handle and a user event of 0 mean messages are not posted to a
                // window. SimConnect sets cinematicSignal when messages are waiting.
                cinematicSimConnect = new SimConnect("Cinematic", IntPtr.Zero, 0, cinematicSignal, SimConnect.SIMCONNECT_OPEN_CONFIGINDEX_LOCAL);
                cinematicSimConnect.OnRecvOpen += new SimConnect.RecvOpenEventHandler(OnCinematicOpen);
                cinematicSimConnect.OnRecvQuit += new SimConnect.RecvQuitEventHandler(OnCinematicQuit);


                // thread
                cinematicThread = new Thread(new ThreadStart(IGhostSimConnectIteration));
                // As a background thread, the cinematic loop does not keep the process alive on
                // exit.
                cinematicThread.IsBackground = true;
                cinematicThread.Start();



            }

            // Stop branch: this runs when a mixer exists and is running. The mixer is toggled off
            // first, then the thread is suspended and aborted.
            if ((this._autoMix != null) && (this._autoMix.IsRunning == true))
            {
                this._autoMix.Toggle();   // toggles state (true -> false)
                cinematicThread.Suspend();
                try
                {
                    // On .NET Framework, aborting a suspended thread requests the abort and throws
                    // ThreadStateException. The catch below is therefore where the resume, handler
                    // removal and connection disposal take place.
                    cinematicThread.Abort();
                    cinematicThread = null;


                }

                catch (ThreadStateException)
                {
                    // Let the pending abort run and release the thread.
                    cinematicThread.Resume();
                    cinematicThread = null;

                    // Removing the handler with new delegate instances works because delegate
                    // equality compares the target and the method.
                    cinematicSimConnect.OnRecvOpen -= new SimConnect.RecvOpenEventHandler(OnCinematicOpen);
                    cinematicSimConnect.OnRecvQuit -= new SimConnect.RecvQuitEventHandler(OnCinematicQuit);
                    // Dispose serves the same purpose as SimConnect_Close()
                    cinematicSimConnect.Dispose();
                    cinematicSimConnect = null;
                }


            }




        }




        #endregion

        #region Highlight Replay




        /// <summary>
        /// Custom tag n has the value 9900 + n for n from 1 to 40, so tag 7 is 9907. The ghost and
        /// path-marker requests sit at 9949 to 9951, which leaves 9941 to 9948 without names in
        /// this enum.
        /// </summary>
        public enum CreateSnapTag
        {

            REQUEST_CreateSnapTagCustom1 = 9901,
            REQUEST_CreateSnapTagCustom2 = 9902,
            REQUEST_CreateSnapTagCustom3 = 9903,
            REQUEST_CreateSnapTagCustom4 = 9904,
            REQUEST_CreateSnapTagCustom5 = 9905,
            REQUEST_CreateSnapTagCustom6 = 9906,
            REQUEST_CreateSnapTagCustom7 = 9907,
            REQUEST_CreateSnapTagCustom8 = 9908,
            REQUEST_CreateSnapTagCustom9 = 9909,
            REQUEST_CreateSnapTagCustom10 = 9910,
            REQUEST_CreateSnapTagCustom11 = 9911,
            REQUEST_CreateSnapTagCustom12 = 9912,
            REQUEST_CreateSnapTagCustom13 = 9913,
            REQUEST_CreateSnapTagCustom14 = 9914,
            REQUEST_CreateSnapTagCustom15 = 9915,
            REQUEST_CreateSnapTagCustom16 = 9916,
            REQUEST_CreateSnapTagCustom17 = 9917,
            REQUEST_CreateSnapTagCustom18 = 9918,
            REQUEST_CreateSnapTagCustom19 = 9919,
            REQUEST_CreateSnapTagCustom20 = 9920,
            REQUEST_CreateSnapTagCustom21 = 9921,
            REQUEST_CreateSnapTagCustom22 = 9922,
            REQUEST_CreateSnapTagCustom23 = 9923,
            REQUEST_CreateSnapTagCustom24 = 9924,
            REQUEST_CreateSnapTagCustom25 = 9925,
            REQUEST_CreateSnapTagCustom26 = 9926,
            REQUEST_CreateSnapTagCustom27 = 9927,
            REQUEST_CreateSnapTagCustom28 = 9928,
            REQUEST_CreateSnapTagCustom29 = 9929,
            REQUEST_CreateSnapTagCustom30 = 9930,
            REQUEST_CreateSnapTagCustom31 = 9931,
            REQUEST_CreateSnapTagCustom32 = 9932,
            REQUEST_CreateSnapTagCustom33 = 9933,
            REQUEST_CreateSnapTagCustom34 = 9934,
            REQUEST_CreateSnapTagCustom35 = 9935,
            REQUEST_CreateSnapTagCustom36 = 9936,
            REQUEST_CreateSnapTagCustom37 = 9937,
            REQUEST_CreateSnapTagCustom38 = 9938,
            REQUEST_CreateSnapTagCustom39 = 9939,
            REQUEST_CreateSnapTagCustom40 = 9940,


            REQUEST_CreateSnapTagGhost = 9949,
            REQUEST_CreatePathMarker = 9950,
            REQUEST_RemovePathMarker = 9951,
        };

        /// <summary>
        /// This private request-id set has the values 0 and 1.
        /// </summary>
        private enum REQUESTS
        {
            EnumerateInputEvents = 0,
            GetThrottleInput = 1,
        }

        /// <summary>
        /// Holds public fields only and has no behavior of its own.
        /// </summary>
        private sealed class ReplayPredictionState
        {
            public bool m_ProducerFactory;
            public double candidateFactory;
            public double writerFactory;
            public double _ImporterFactory;
            public double processorFactory;
            public long m_ServerFactory;
            public string m_SpecificationFactory;
        }



        public void LoadHighlights()
        {
            // The highlights are built from the replay that is already loaded, and then the
            // highlight-only save is attempted, in that order.
            recordFlightInfoClass.BuildHighlightsFromLoadedReplay();

            recordFlightInfoClass.TrySaveHighlightOnlyReplayOnLoad();


        }
        public void ResetHighlights()
        {
            // Resetting reloads the replay with the same ReLoad call that CutReplay uses.
            recordFlightInfoClass.ReLoad();
        }



        #endregion

        #region Orbitcamera




        public void InitOrbit()
        {
            // Create the camera
            this.orbitCamera = new Orbit360Camera(simConnect);

            this.orbitCamera.RadiusMeters = 35f;
            this.orbitCamera.HeightMeters = 7f;
            // At 10 degrees per second, one full 360-degree orbit takes 36 seconds.
            this.orbitCamera.DegPerSecond = 10f;
            this.orbitCamera.Smooth = 12f;
            this.orbitCamera.TargetYOffset = 0.5f;

            // Reset(0f) runs after all parameters are set and before IsOrbitEnabled is raised.
            this.orbitCamera.Reset(0f);

            this.IsOrbitEnabled = true;

        }

        public void StartSpiral()
        {
            this.spiralOrbitCamera = new Orbit360Camera.SpiralOrbitCamera(simConnect);
            this.spiralOrbitCamera.StartRadius = 45f;
            this.spiralOrbitCamera.EndRadius = 25f;
            this.spiralOrbitCamera.StartHeight = 5f;
            this.spiralOrbitCamera.EndHeight = 30f;
            // At 8 degrees per second, the 15-second run turns through 120 degrees while the
            // radius goes from 45 to 25 m and the height from 5 to 30 m.
            this.spiralOrbitCamera.DegPerSecond = 8f;
            this.spiralOrbitCamera.DurationSec = 15f;
            this.spiralOrbitCamera.Start();

            this.IsSpiralOrbitEnabled = true;

        }

        public void StartReveal()
        {

            // This builds a new reveal on every call. Radius and height are given as start,
            // minimum and peak values over 14 seconds, and Start(0f) begins the shot before the
            // flag is set.
            this.spiralRiseReveal = new Orbit360Camera.SpiralRiseReveal(simConnect);
            spiralRiseReveal.StartRadius = 70f;
            spiralRiseReveal.MinRadius = 25f;
            spiralRiseReveal.StartHeight = 5f;
            spiralRiseReveal.PeakHeight = 30f;
            spiralRiseReveal.DurationSec = 14f;
            spiralRiseReveal.Smooth = 12f;
            spiralRiseReveal.Start(0f);


            IsFlyByRevealEnabled = true;




        }

        public void StartWingSweep()
        {
            // The sweep is built with an object initializer, so every setting is in place before
            // Start is called.
            this.wingSweepCamera = new Orbit360Camera.WingSweepCamera(simConnect)
            {
                DurationSec = 6.5f,
                Smooth = 12f,

                // Pivot: wing/fuselage corner, slightly forward
                TargetYOffset = 0.6f,

                // Start closer, end farther
                LateralMeters = 16f,
                ForwardMeters = 12f,
                RadiusMeters = 30f,

                // RIGHT wing → LEFT wing
                RightToLeft = true, // Set to false to reverse direction
            };

            wingSweepCamera.Start();

            this.IsSweepEnabled = true;

        }


        public void StartWingReveal()
        {
            // Wing, pull-out and hero offsets are each given as separate X, Y and Z values in the
            // initializer.
            this.wing = new Orbit360Camera.WingCamReveal(simConnect)
            {
                DurationSec = 7.5f,
                Smooth = 12f,

                RightWing = true,          // side switch: right wing/engine
                WingX = 2.8f,              // near wing root ~ engine pylons (right)
                WingY = 1.3f,              // roughly wing height/engine area
                WingZ = -2f,               // slightly aft of CG

                PullOutX = 26f,            // pull away sideways
                PullOutY = 8f,             // slight upward component
                PullOutZ = -20f,           // roll slightly aft

                HeroX = 0f,                // far, near fuselage centerline
                HeroY = 9f,                // above fuselage
                HeroZ = -45f,              // makes the plane look long & aggressive

                TargetYOffset = 0.6f,      // look slightly above centerline
            };

            wing.Start();

            this.IsWingRevealEnabled = true;


        }

        public void StartBehindToFront()
        {
            // A new shot instance is built on each call and replaces any earlier one in shot1.
            this.shot1 = new Orbit360Camera.SemiCircleBehindToFront(simConnect)
            {
                RadiusMeters = 35f,
                HeightMeters = 0f,
                DurationSec = 6f,
                Smooth = 12f,
                GoRightSide = true
            };

            shot1.Start();

            this.IsStartBehindEnabled = true;

        }

        public void StartFrontToBehindThenFar()
        {
            // The radius goes from 35 m out to 110 m, and ArcPortion sets the arc part of the
            // 8-second shot.
            this.shot2 = new Orbit360Camera.SemiCircleFrontToBehindThenFar(simConnect)
            {
                StartRadiusMeters = 35f,
                EndRadiusMeters = 110f,    // push far out
                HeightMeters = 0f,
                DurationSec = 8f,
                ArcPortion = 0.65f,        // arc then push out
                Smooth = 12f,
                GoRightSide = false,
            };

            shot2.Start();

            // This sets the same IsStartBehindEnabled flag as StartBehindToFront, so that flag
            // alone does not show which of the two shots was started.
            this.IsStartBehindEnabled = true;

        }

        #endregion


        #region UNUSED API

        private void OrderBase()
        {
        }




        private void FindBase()
        {
        }

        #endregion

        #region refresh livery


        public void RequestEnumerateLiveries()
        {
            // Both lists are cleared before the request is sent, so results from an earlier
            // enumeration are dropped.
            TitleAndLiveriesString.Clear();
            TitleAndLiveries.Clear();

            simConnect.EnumerateSimObjectsAndLiveries(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_EnumerateLiveries, SIMCONNECT_SIMOBJECT_TYPE.USER);
            // Removing the handler before adding it keeps exactly one subscription when this
            // method is called repeatedly.
            simConnect.OnRecvEnumerateSimobjectAndLiveryList -= new SimConnect.RecvEnumerateSimobjectAndLiveryListEventHandler(OnEnumerateLiveries);
            simConnect.OnRecvEnumerateSimobjectAndLiveryList += new SimConnect.RecvEnumerateSimobjectAndLiveryListEventHandler(OnEnumerateLiveries);




        }




        void OnEnumerateLiveries(SimConnect item, SIMCONNECT_RECV_ENUMERATE_SIMOBJECT_AND_LIVERY_LIST vis)
        {
            // STRING COLLECTION
            string test = "Default Plane recorded - Default Livery recorded";
            // The placeholder string is added before any real entries for each received message.
            // With two liveries in one message, the string list holds 3 items and TitleAndLiveries
            // holds 2, and string item 1 pairs with TitleAndLiveries item 0.
            TitleAndLiveriesString.Add(test);

            // CONSTRUCT
            for (int i = 0; i < vis.dwArraySize; i++)
            {
                // The loop runs dwArraySize times and casts each rgData element to the livery
                // struct.
                SIMCONNECT_ENUMERATE_SIMOBJECT_LIVERY item2 = (SIMCONNECT_ENUMERATE_SIMOBJECT_LIVERY)(vis.rgData[i]);
                TitleAndLiveries.Add(item2);
                test = item2.AircraftTitle + " - " + item2.LiveryName;
                TitleAndLiveriesString.Add(test);
            }

        }


        #endregion


        #region Common fields

        static IDisposable _InvocationTests = null;
        static object ob2 = new object();
        void GetBase()
        {

            // This spins with no sleep until the title is set, so another thread must fill
            // ActualPlaneRecordFlightInfoStructInit.title or the method never returns.
            do
            { }
            while (ActualPlaneRecordFlightInfoStructInit.title == null);
            // isOrniTitle is cleared on every call and is set again only when the title contains
            // "orni".
            isOrniTitle = false;
            if (ActualPlaneRecordFlightInfoStructInit.title != null)
            {


                // The match is on lowercase substrings, so any title containing "h1" or "hx" in
                // any case registers the default helicopter definition.
                if ((ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("h1")) ||
                    (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("hx"))
                    )
                {
                    this.RegisterDataDefineVarDefaultHeli<RecordFlightInfo.RecordFlightInfoStructDefaultHeli>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultHeli, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultHeli, typeof(RecordFlightInfo));

                }

            }









            // The CLV definition and the main struct definition, with false, are registered for
            // every aircraft before the title-specific calls below.
            this.RegisterDataDefineCLV<RecordFlightInfo.RecordFlightInfoStructCLV>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCLV, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCLV, typeof(RecordFlightInfo));
            this.RegisterDataDefineVar<RecordFlightInfo.RecordFlightInfoStruct>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo), false, IsCLVEnabled);





            if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("fenix"))
            {
                // For a title such as "Fenix A320", the main struct is registered a second time
                // here, this time with true.
                this.RegisterDataDefineVar<RecordFlightInfo.RecordFlightInfoStruct>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo), true, IsCLVEnabled);
            }

            if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("orni"))
            {
                isOrniTitle = true;
                // An "orni" title registers the main struct again with the same arguments as the
                // general registration above.
                this.RegisterDataDefineVar<RecordFlightInfo.RecordFlightInfoStruct>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo), false, IsCLVEnabled);
            }



            if ((ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("h1")) ||
                (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("hx"))
                )
            {
                // Helicopter titles also get the heli input registration, after all the main
                // struct registrations.
                this.RegisterDataDefineVarHeliInput<RecordFlightInfo.RecordFlightInfoStruct>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo));

            }

            // Recording starts only after all the data definitions have been registered.
            this.instantReplayRecordFlightInfoClass.Record();



        }

        #endregion
    }

    #region FSXEventIDString  HashtableSerializationProxy

    /// <summary>
    /// The type is serialized through XmlSerializer, which needs the public parameterless
    /// constructor and public fields shown here. Both hashtables are wrapped in
    /// HashtableSerializationProxy.
    /// </summary>
    [Serializable]
    public class FSXEventIDString
    {





        /// <summary>
        /// tableIDsReco maps an ID string to a list of recognition strings, and tableIDsTTS maps
        /// the same ID string to a single TTS string.
        /// </summary>
        public HashtableSerializationProxy tableIDsReco;
        public HashtableSerializationProxy tableIDsTTS;


        
        public List<String> listPhrases;




        public FSXEventIDString()
        {

            // Every table and list is created in the constructor, so a fresh instance never has
            // null members.
            tableIDsReco = new HashtableSerializationProxy(new Hashtable());

            tableIDsTTS = new HashtableSerializationProxy(new Hashtable());

            listPhrases = new List<string>();

        }


        public void AddEventIDsReco(string ID, List<String> aIDsReco, string aIDTTS)
        {
            // One ID key is added to both tables, which keeps the recognition and TTS entries
            // paired.
            tableIDsReco.Add(new DictionaryEntry(ID, aIDsReco));
            tableIDsTTS.Add(new DictionaryEntry(ID, aIDTTS));
        }

        public void AddEventIDsReco(string ID, List<String> aValues)
        {
            // This overload adds to the recognition table only, so the ID has no TTS entry.
            tableIDsReco.Add(new DictionaryEntry(ID, aValues));
        }


        public static void SerializeToXML(FSXEventIDString inst)
        {

            string filename = "FSXEventIDString.xml";

            try
            {

                XmlSerializer serializer = new XmlSerializer(typeof(FSXEventIDString));

                // The file is written to the directory of the current process's main module, and
                // StreamWriter overwrites any existing file of the same name.
                TextWriter writer = new StreamWriter(Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\" + filename);

                serializer.Serialize(writer, inst);
                writer.Close();
            }
            catch (Exception ex)
            {
                // Any failure is written to the console and swallowed, so the caller gets no
                // signal that the save failed.
                Console.WriteLine(ex.Message);
            }


        }

        public static FSXEventIDString DeSerializeToXML()
        {
            string filename = "FSXEventIDString.xml";

            try
            {

                XmlSerializer deserializer = new XmlSerializer(typeof(FSXEventIDString));

                using (TextReader reader = new StreamReader(Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\" + filename))
                {
                    // Disposing the reader through using closes the file even when Deserialize
                    // throws.
                    return (FSXEventIDString)deserializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            // Any failure, including a missing file, returns null, so callers must check for null
            // before using the result.
            return null;

        }




        // SAME ORDER FOR TTS ID AND ID RECO
        public String[] SimVarDescriptionAttribute = new String[] {
            // Throttle
            
            "Throttle Full","INCREASE THROTTLE","DECREASE THROTTLE","THROTTLE IDLE",
            "Throttle 1 Full","INCREASE THROTTLE 1","DECREASE THROTTLE 1","THROTTLE 1 IDLE",
            "Throttle 2 Full","INCREASE THROTTLE 2","DECREASE THROTTLE 2","THROTTLE 2 IDLE",
            "Throttle 3 Full","INCREASE THROTTLE 3","DECREASE THROTTLE 3","THROTTLE 3 IDLE",
            "Throttle 4 Full","INCREASE THROTTLE 4","DECREASE THROTTLE 4","THROTTLE 4 IDLE",
            "THROTTLE 10 PERCENT","THROTTLE 20 PERCENT","THROTTLE 30 PERCENT","THROTTLE 40 PERCENT",
            "THROTTLE 50 PERCENT","THROTTLE 60 PERCENT","THROTTLE 70 PERCENT","THROTTLE 80 PERCENT",
            "THROTTLE 90 PERCENT",
            //Starters
            "Toggle starter 1","Toggle starter 2","Toggle starter 3","Toggle starter 4","Toggle starters",
            "AUTO START ENGINES","AUTO SHUTDOWN ENGINES",
            // Magneto switch
            "MAGNETO DECREASE","MAGNETO OFF","Increase magneto switches positions",
            // Engine 1
            "Set engine 1 magnetos off","Toggle engine 1 right magneto","Toggle engine 1 left magneto","Set engine 1 magnetos both on","Set engine 1 magnetos start",
            // Engine 2
            "Set engine 2 magnetos off","Toggle engine 2 right magneto","Toggle engine 2 left magneto","Set engine 2 magnetos both on","Set engine 2 magnetos start",
            // Engine 3
            "Set engine 3 magnetos off","Toggle engine 3 right magneto","Toggle engine 3 left magneto","Set engine 3 magnetos both on","Set engine 3 magnetos start",
            // Engine 4
            "Set engine 4 magnetos off","Toggle engine 4 right magneto","Toggle engine 4 left magneto","Set engine 4 magnetos both on","Set engine 4 magnetos start",

            // agregated singulars attributes

            "MAGNETO right magneto","MAGNETO left magneto","MAGNETO both on","MAGNETO start",
            // Anti Ice cowl inlet heat
            "SET ANTI ICE ON","SET ANTI ICE OFF","TOGGLE ANTI ICE","ANTI ICE ENGINE 1",
            "ANTI ICE ENGINE 2","ANTI ICE ENGINE 3","ANTI ICE ENGINE 4",
            // Fuel valves
            "Toggle engine fuel valves","Toggle engine 1 fuel valve","Toggle engine 2 fuel valve",
            "Toggle engine 3 fuel valve","Toggle engine 4 fuel valve","Toggle electric fuel pumps",
            "Toggle engine 1 electric fuel pump","Toggle engine 2 electric fuel pump","Toggle engine 3 electric fuel pump",
            "Toggle engine 4 electric fuel pump",
            // Cowls flaps
            "Increment cowl flap levers","Decrement cowl flap levers","Increment engine 1 cowl flap lever",
            "Decrement engine 1 cowl flap lever","Increment engine 2 cowl flap lever","Decrement engine 2 cowl flap lever",
            "Increment engine 3 cowl flap lever","Decrement engine 3 cowl flap lever",
            "Increment engine 4 cowl flap lever","Decrement engine 4 cowl flap lever",
            // Engine primer
            "Trigger engine primers","Trigger engine 1 primers","Trigger engine 2 primers",
            "Trigger engine 3 primers","Trigger engine 4 primers","Trigger propeller switches",
            // Trigger propeller
            "Trigger propeller 1 switches","Trigger propeller 2 switches","Trigger propeller 3 switches",
            "Trigger propeller 4 switches","Turns auto-feather arming switch on","Toggles afterburners",
            "Toggles engine 1 afterburner","Toggles engine 2 afterburner","Toggles engine 3 afterburner",
            "Toggles engine 4 afterburner",
            // Flaps spoilers
            "Toggles spoilers","Increase Flaps","Decrease Flaps",
            "Flaps Up","Flaps 1","Flaps 2","Flaps 3","Flaps Down",
            // Elevator 
            "Increase elevator trim down","Increase elevator trim up","Increase elevator down",
            "Increase elevator up",
            // Ailerons
            "ailerons left","ailerons right","ailerons trim left",
            "ailerons trim right",
            // Rudder
            "Increments rudder left","Centers rudder position","Increments rudder right",
            "Rudder trim left","Rudder trim right",
            // Spoilers
            "Spoilers On","Spoilers Off","Arm Spoilers","Disarm Spoilers","Toggle Autopilot Master","Turns Autopilot off","Turns Autopilot on",
            //Autopilot
            "Toggles yaw damper","Toggles heading hold mode","Toggles altitude hold mode","LOC Mode on",
            "APPR Mode on","Heading Mode On","ALT Mode On","Wing Leveler Mode on","Back course mode on",
            "Nav 1 HOLD mode on","LOC HOLD Mode OFF","APPR HOLD Mode OFF","Heading HOLD Mode OFF","ALT HOLD Mode OFF",
            "Wing Leveler HOLD Mode OFF","Back course HOLD mode OFF","Nav 1 HOLD mode OFF","Airspeed hold mode",
            "Arm autothrottle","ToGa mode","Toggles mach hold mode","airspeed hold on","airspeed hold off","mach hold on",
            "mach hold off","Altitude hold on","Altitude hold off","Heading hold on","Heading hold off","N1 hold on off",
            "Set heading {VAL}","Set altitude {VAL}","Set vertical speed {VAL}","Set speed {VAL}","Set Mach {VAL}",
            "Set N1 {VAL}","Yaw damper off","Yaw damper on",
            // Autopilots
            "Flight director","Synchronizes flight director pitch",
            // Auto brake
            "Increments autobrake level","Decrements autobrake level",
            // Autopilot servos
            "ELAC on off","FAC ON OFF","SEC on off",
            //fuel selectors
            "Fuel selector off","Fuel selector all","Fuel selector left","Fuel selector right",
            "Fuel selector left aux","Fuel selector right aux","Fuel selector center",
            "Fuel selector 2 off","Fuel selector 2 all","Fuel selector 2 left","Fuel selector 2 right",
            "Fuel selector 2 left aux","Fuel selector 2 right aux","Fuel selector 2 center",
            "Fuel selector 3 off","Fuel selector 3 all","Fuel selector 3 left","Fuel selector 3 right",
            "Fuel selector 3 left aux","Fuel selector 3 right aux","Fuel selector 3 center",
            "Fuel selector 4 off","Fuel selector 4 all","Fuel selector 4 left","Fuel selector 4 right",
            "Fuel selector 4 left aux","Fuel selector 4 right aux","Fuel selector 4 center","Cross feed open","Cross feed off",
            "Repair and refuel","Request fuel truck",
            // Commut
            "Sets COM {VAL-BCD}","Sets COM 1 standby {VAL-BCD}","Sets COM 2 {VAL-BCD}",
            // Navs
            "Set Nav 1 {VAL-BCD}","Set Nav 2 {VAL-BCD}","Sets NAV standby 1 {VAL-BCD}",
            "Sets NAV 2 standby {VAL-BCD}",
            // DME
            "Set ADF {VAL-BCD}","Set ADF card to {VAL}","Set transponder {VAL-BCDXPNDR}","Set VOR 1 {VAL}","Set VOR 2 {VAL}",
            "Set DME display to NAV 1","Set DME display to NAV 2","Turns VOR 1 Ident off","Turns VOR 2 Ident off",
            "Turns DME 1 Ident off","Turns DME 2 Ident off","Turns ADF Ident off","Turns VOR 1 Ident on",
            "Turns VOR 2 Ident on","Turns DME 1 Ident on","Turns DME 2 Ident on","Turns ADF Ident on",
            //Avionics
            "Toggles between NAV 1 and NAV 2","Sets the avionics master switch","Swaps COM 1 frequency with standby",
            "Swaps COM 2 frequency with standby","Swaps NAV 1 frequency with standby","Swaps NAV 2 frequency with standby",
            "Frequency swap","Turn on DME ident","Turn off DME ident","marker beacon sound on off",
            //Instrument
            "Set EGT 1 {VAL}","Set EGT 2 {VAL}","Set EGT 3 {VAL}","Set EGT 4 {VAL}","Cages attitude indicator at 0",
            "Barometric sync","Set QNH {VAL-KOHLSMAN}","Reset g force","Reset rpm","Set gyro to 0","Set heading indicator drift angle to {VAL}",
            // Light
            "Toggle strobe lights","Toggle all lights","Toggle panel lights","Toggle landing lights","Landing lights to default position","Strobes on",
            "Strobes off","Panel lights on","Panel lights off","Landing lights on","Landing lights off", "Toggle beacon lights",
            "Toggle taxi light","Toggle logo lights","Toggle recognition lights",
            "Toggle wing lights","Toggle nav lights","Toggle cabin lights",
            // Brakes
            "Increment brake pressure","Increments left brake pressure","Increments right brake pressure",
            "Parking brakes",
            // Anti icing
            "Pitot heat on","Pitot heat off",
            //Gear
            "Gear up","Gear down",
            //systems
            "Toggle MAster battery","Toggle MAster alternator","Toggles backup electric vacuum pump","Toggles alternate static pressure port","Toggle structural deice",
            "Toggle propeller deice","Toggle alternator 1","Toggle alternator 2","Toggle alternator 3","Toggle alternator 4",
            "Toggle Master battery alternator","Pushback","Toggle master ignition switch","Toggle tailwheel lock","APU start","APU off","APU generator on off","Toggle turbine ignition switch",
            "No smoking on off", "Fasten seatbelts on off","Antiskid brakes on off","GPWS on off", "Activate the manual fuel pressure pump",

            "Slew on","Slew off","slew reset",

            //view views
    "Change view" ,"Next sub view" ,"Prev sub view","Zoom in" ,"Zoom out","View forward right",
    "View forward left" ,"View forward up" ,"View forward right up","View forward left up","View forward"
    ,"View right" ,"View right up","View rear right","View rear","View rear up" ,"View rear left",
    "View rear left up","View rear right up" ,"View left" ,"View left up","View down", "Close view"
    ,"New view" ,"Next view","Prev view","View up","View reset",
    // map
    "New map",
            // show misc
            "Pause on","Pause off","Save situation","Reset situation",
            "Exit","Abort","Increase sim rate","Decrease sim rate",
             "Kneeboard view",
             //panels
             "Panel 1","Panel 2","Panel 3","Panel 4","Panel 5","Panel 6","Panel 7","Panel 8","Panel 9",


            "sound on","sound off","flight map","reload panels","reload user aircraft","Sim reset","Refresh scenery",
    "Display ATC","Toggle jetway",
    "ATC", "ATC 1" ,"ATC 2" ,"ATC 3" ,"ATC 4" ,"ATC 5" ,"ATC 6" ,"ATC 7" ,"ATC 8" ,"ATC 9" ,"ATC 0",
    "EYEPOINT DOWN", "AXIS PAN HEADING"

    
        };



    }

    #endregion
}
