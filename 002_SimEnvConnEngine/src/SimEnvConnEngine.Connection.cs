using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    /// <summary>
    /// SimEnv  (Simulation Environment) are classes to modify flight simulation.
    /// 
    /// </summary>
    public abstract partial class SimEnvConnEngine
    {
        #region methods

        #region public methods


        /// <summary>
        /// Re-Initializes the connection.
        /// </summary>
        public virtual void ReConnect()
        {
            // A new message thread is started on the existing session and replaces the stored
            // thread reference; the previous thread is neither stopped nor joined.
            messageThread = new Thread(MessagePump);
            messageThread.IsBackground = true;
            messageThread.Start();
        }



        /// <summary>
        /// Connects to sim engine without register callbacks
        /// </summary>
        public virtual void ConnectToSimNotPrimary(bool resneeded,bool isord)
        {
            //wait till next connect cycle...
            try
            {
                // the constructor is similar to SimConnect_Open in the native API
                if(!resneeded)
                {
                    // The millisecond suffix (0 to 999) makes consecutive sessions get different
                    // names, for example "VE_SC_WPF417".
                    simConnect = new SimConnect(
                    "VE_SC_WPF" + DateTime.Now.Millisecond.ToString(),
                    IntPtr.Zero,
                    0,
                    messageSignal,
                    0);
                }
                else
                {
                    // Only the final configuration index differs from the other branch.
                    simConnect = new SimConnect(
                    "VE_SC_WPF" + DateTime.Now.Millisecond.ToString(),
                    IntPtr.Zero,
                    0,
                    messageSignal,
                    UInt32.MaxValue);
                }


                // Handlers and definitions are attached before the message thread starts
                // dispatching, so no early message arrives without a handler.
                initSimConnectEvent();

                messageThread = new Thread(MessagePump);
                messageThread.IsBackground = true;

                

                // The thread is a background thread, so it does not keep the process alive after
                // the application exits.
                messageThread.Start();

                // The flag is set before the remaining calls; if any of them throws, the catch
                // resets it to false.
                isConnectedToSimEngine = true;
                setSystemEvent(SIMCONNECT_STATE.ON, true);

                simConnect.SetSystemEventState(SYSTEMEVENTS.ONESEC, SIMCONNECT_STATE.ON);
                simConnect.SetSystemEventState(SYSTEMEVENTS.SIXHERTZ, SIMCONNECT_STATE.ON);
                simConnect.SetSystemEventState(SYSTEMEVENTS.FOURSECS, SIMCONNECT_STATE.ON);
                simConnect.SetSystemEventState(SYSTEMEVENTS.FLIGHTLOADED, SIMCONNECT_STATE.ON);

                // Only this connection path subscribes to camera status, which feeds the camera
                // handlers.
                simConnect.SubscribeToCameraStatusUpdate();

                RaiseEventLog("Connected to FSX");

                // When isord is true, no connected banner is shown in the simulator.
                if(!isord)
                {
                    simConnect.Text(SIMCONNECT_TEXT_TYPE.SCROLL_GREEN, 0, SYSTEMEVENTS.SHOWTEXT_CONNECTED, "quadaTro Replay Connected ...");
                }



            }
            catch (System.Exception)
            {
                // Any failure, including one after the session object was created, is reported as
                // Disconnected; the simConnect field still holds whatever was assigned.
                isConnectedToSimEngine = false;
                RaiseEventLog("Not Connected to FSX");

                if (disconnectedHandlers != null)
                {
                    // Invoke the event on behalf of our unit
                    disconnectedHandlers(this, new SimEnvEventArgs("Disconnected"));
                }
            }
        }


        /// <summary>
        /// Connects to sim.
        /// </summary>
        public virtual void ConnectToSim(bool isspec,bool ispol)
        {
            //wait till next connect cycle...
            try
            {
                // the constructor is similar to SimConnect_Open in the native API
                if(isspec)
                {
                    // Here isspec chooses UInt32.MaxValue as the configuration index, the reverse
                    // of resneeded in ConnectToSimNotPrimary.
                    simConnect = new SimConnect(
                    "VE_SC_WPF" + DateTime.Now.Millisecond.ToString(),
                    IntPtr.Zero,
                    0,
                    messageSignal,
                    UInt32.MaxValue);
                }
                else
                {
                    simConnect = new SimConnect(
                    "VE_SC_WPF" + DateTime.Now.Millisecond.ToString(),
                    IntPtr.Zero,
                    0,
                    messageSignal,0);
                }
            

                initSimConnectEvent();

                messageThread = new Thread(MessagePump);
                messageThread.IsBackground = true;

                messageThread.Start();

                isConnectedToSimEngine = true;
                setSystemEvent(SIMCONNECT_STATE.ON,true);

                simConnect.SetSystemEventState(SYSTEMEVENTS.ONESEC, SIMCONNECT_STATE.ON);
                simConnect.SetSystemEventState(SYSTEMEVENTS.SIXHERTZ, SIMCONNECT_STATE.ON);
                simConnect.SetSystemEventState(SYSTEMEVENTS.FOURSECS, SIMCONNECT_STATE.ON);
                // FLIGHTLOADEDEX uses the same simulator event name as FLIGHTLOADED and arrives
                // through the file-name handler.
                simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.FLIGHTLOADEDEX, "FlightLoaded");
                simConnect.SetSystemEventState(SYSTEMEVENTS.FLIGHTLOADEDEX, SIMCONNECT_STATE.ON);
                RaiseEventLog("Connected to FSX");


                // When ispol is true, no connected banner is shown in the simulator.
                if(!ispol)
                {
                    simConnect.Text(SIMCONNECT_TEXT_TYPE.SCROLL_GREEN, 0, SYSTEMEVENTS.SHOWTEXT_CONNECTED, "quadaTro Replay Connected ...");
                }

            }
            catch (System.Exception)
            {
                isConnectedToSimEngine = false;
                RaiseEventLog("Not Connected to FSX");

                if (disconnectedHandlers != null)
                {
                    // Invoke the event on behalf of our unit
                    disconnectedHandlers(this, new SimEnvEventArgs("Disconnected"));
                }
            }
        }



        /// <summary>
        /// Disconnects from sim.
        /// Do not bother about thread abort, this solution works stable...
        /// </summary>
        public virtual void DisconnectToSim()
        {
            // The flag is cleared first so it already reads false while the teardown below runs.
            isConnectedToSimEngine = false;

            if (simConnect != null)
                {

                try
                {


                    setSystemEvent(SIMCONNECT_STATE.OFF,false);

                    try
                    {
                        //SimConnect_Close() sometimes crashes the simulator, so switch the frame event off and suspend the message thread instead
                        simConnect.SetSystemEventState(SYSTEMEVENTS.FRAME, SIMCONNECT_STATE.OFF);
                        // The message thread is paused and given 500 ms to settle before it is
                        // aborted; a COMException from the frame switch skips the remaining steps
                        // of this block.
                        messageThread.Suspend();
                        Thread.Sleep(500);
                    }
                    catch (COMException)
                    {
                        // Do nothing
                    }

                    try
                    {
                        try
                        {
                            // Aborting a thread that is still suspended throws
                            // ThreadStateException. The catch then resumes the thread so the
                            // pending abort can run, and the field keeps its reference on that
                            // path.
                            messageThread.Abort();
                            messageThread = null;
                        }
                        catch (ThreadStateException e)
                        {
                             
                            messageThread.Resume();
                            RaiseEventLog(e.Message);
                        }
                    }
                    finally
                    {
                        // This runs whether or not the abort succeeded, so listeners always get
                        // exactly one Disconnected from this branch.
                        if (disconnectedHandlers != null)
                        {
                            // Invoke the disconnected event on behalf of our unit
                            disconnectedHandlers(this, new SimEnvEventArgs("Disconnected"));
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // Do nothing
                }

                // Both status messages are always reported at the end, including after an abort
                // failure was reported above.
                RaiseEventLog("Connection closing...");
                RaiseEventLog("Disconnected to FSX");

            }
            else
            {
                // Even with no session ever opened, listeners still get Disconnected, so callers
                // see the same outcome on every path.
                if (disconnectedHandlers != null)
                {
                    // Invoke the disconnected event on behalf of our unit
                    disconnectedHandlers(this, new SimEnvEventArgs("Disconnected"));
                }
            }
        }

        /// <summary>
        /// Registers the data define structure.
        /// </summary>
        public virtual void RegisterDataDefineStruct() {;}




        /// <summary>
        /// Called when [aircraft loaded].
        /// </summary>
        /// <param name="value">The value.</param>
        public virtual void OnAircraftLoaded(SimEnvEventArgs value){; }

        /// <summary>
        /// Called when [sim start].
        /// </summary>
        /// <param name="spec">The spec.</param>
        public virtual void OnSimStart(SimEnvEventArgs spec) {; }

        /// <summary>
        /// Called when [sim stop].
        /// </summary>
        /// <param name="last">The last.</param>
        public virtual void OnSimStop(SimEnvEventArgs last){;}

        /// <summary>
        /// Called when [one second].
        /// </summary>
        /// <param name="def">The definitive.</param>
        public virtual void OnOneSecond(SimEnvEventArgs def){;}

        /// <summary>
        /// Called when [one hertz].
        /// </summary>
        /// <param name="setup">The setup.</param>
        public virtual void OnOneHertz(SimEnvEventArgs setup) {; }

        /// <summary>
        /// Called when [four seconds].
        /// </summary>
        /// <param name="ident">The ident.</param>
        public virtual void OnFourSeconds(SimEnvEventArgs ident) {; }

        /// <summary>
        /// Called when [flight loaded].
        /// </summary>
        /// <param name="task">The task.</param>
        public virtual void OnFlightLoaded(SimEnvEventArgs task){;}

        /// <summary>
        /// Called when [flight saved].
        /// </summary>
        /// <param name="v">The v.</param>
        public virtual void OnFlightSaved(SimEnvEventArgs v){;}

        /// <summary>
        /// When an AI aircraft is created, this event is sent 
        /// </summary>
        /// <param name="last"></param>
        public virtual void OnAssignedObjectId(SimEnvEventArgs last){;}

        /// <summary>
        /// Called when [frame event].
        /// </summary>
        /// <param name="instance">Instance.</param>
        public virtual void OnFrame(SimEnvEventArgs instance){;}

        /// <summary>
        /// Called when [paused].
        /// </summary>
        /// <param name="v">The v.</param>
        public virtual void OnPaused(SimEnvEventArgs v){;}

        /// <summary>
        /// Called when [unpaused].
        /// </summary>
        /// <param name="asset">The asset.</param>
        public virtual void OnUnpaused(SimEnvEventArgs asset){;}

        /// <summary>
        /// Called when [default rate].
        /// </summary>
        /// <param name="info">The information.</param>
        public virtual void OnDefaultRate(SimEnvEventArgs info){;}


        #endregion

        #region protected methods

        /// <summary>
        /// Initializes the sim connect event.
        /// </summary>
        protected virtual void initSimConnectEvent()
        {
            // Removing each handler before adding it means that calling this again on the same
            // session leaves a single subscription, not a doubled one.
            try
            {


                // listen to connect and quit msgs
                simConnect.OnRecvOpen -= new SimConnect.RecvOpenEventHandler(simconnect_OnRecvOpen);
                simConnect.OnRecvQuit -= new SimConnect.RecvQuitEventHandler(simconnect_OnRecvQuit);
                simConnect.OnRecvException -= new SimConnect.RecvExceptionEventHandler(ReportRecvException);
                simConnect.OnRecvCustomAction -= new SimConnect.RecvCustomActionEventHandler(simConnect_OnRecvCustomAction);// All flight event 
                simConnect.OnRecvEvent -= new SimConnect.RecvEventEventHandler(simconnect_OnRecvEvent); // remote events sent by events
                simConnect.OnRecvEventFrame -= new SimConnect.RecvEventFrameEventHandler(simConnect_OnRecvEventFrame);

                // listen to connect and quit msgs
                simConnect.OnRecvOpen += new SimConnect.RecvOpenEventHandler(simconnect_OnRecvOpen);
                simConnect.OnRecvQuit += new SimConnect.RecvQuitEventHandler(simconnect_OnRecvQuit);
                simConnect.OnRecvException += new SimConnect.RecvExceptionEventHandler(ReportRecvException);
                simConnect.OnRecvCustomAction += new SimConnect.RecvCustomActionEventHandler(simConnect_OnRecvCustomAction);// All flight event 
                simConnect.OnRecvEvent += new SimConnect.RecvEventEventHandler(simconnect_OnRecvEvent); // remote events sent by events
                simConnect.OnRecvEventFrame += new SimConnect.RecvEventFrameEventHandler(simConnect_OnRecvEventFrame);
                // The handlers from here on are added without a prior removal.
                simConnect.OnRecvEventFilename += new SimConnect.RecvEventFilenameEventHandler(simConnect_OnRecvEventFilename);
                simConnect.OnRecvAssignedObjectId += new SimConnect.RecvAssignedObjectIdEventHandler(simConnect_OnRecvAssignedObjectId);

                MapInputBindings();


                // Every EVENTS member is mapped to the simulator event with the same name and
                // added to GROUP0 as non-maskable, so renaming a member changes which simulator
                // event it maps to.
                foreach (object item in Enum.GetValues(typeof(EVENTS)))
                {
                    simConnect.MapClientEventToSimEvent((EVENTS)item, item.ToString());
                    simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS.GROUP0, (EVENTS)item, false);
                }

                // A single custom client event is mapped to "My.event" and placed in its own
                // group; sendIncrement transmits it.
                simConnect.MapClientEventToSimEvent( SimEnvConnEngine.SYSTEMEVENTS.DEFAULT, "My.event");
                simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS.GROUPCUSTOMEVENT, SimEnvConnEngine.SYSTEMEVENTS.DEFAULT, false);
                // Both groups are set to the highest priority, so they are notified ahead of
                // lower-priority clients.
                simConnect.SetNotificationGroupPriority(SimEnvConnEngine.NOTIFICATION_GROUPS.GROUPCUSTOMEVENT, SimConnect.SIMCONNECT_GROUP_PRIORITY_HIGHEST);
                simConnect.SetNotificationGroupPriority(SimEnvConnEngine.NOTIFICATION_GROUPS.GROUP0, SimConnect.SIMCONNECT_GROUP_PRIORITY_HIGHEST);

                // Data definitions are registered before the system-event subscriptions and before
                // the data handlers are attached.
                RegisterDataDefineStruct();
                customizeSimEnv();
            
                // These handlers are attached only after the definitions exist, so incoming data
                // can be matched to the registered structs.
                simConnect.OnRecvSimobjectData += new SimConnect.RecvSimobjectDataEventHandler(simConnect_OnRecvSimobjectData);
                simConnect.OnRecvSimobjectDataBytype += new SimConnect.RecvSimobjectDataBytypeEventHandler(simConnect_OnRecvSimobjectDataBytype);
                simConnect.OnRecvException += (new SimConnect.RecvExceptionEventHandler(simconnect_OnRecvException));

                simConnect.OnRecvCameraStatus += new SimConnect.RecvCameraStatusEventHandler(SimConnect_OnRecvCameraStatus); ;
                simConnect.OnRecvCameraData += new SimConnect.RecvCameraDataEventHandler(SimConnect_OnRecvCameraData);

            }
            catch (COMException e)
            {
                RaiseEventLog(e.Message);
            }
        }

        private void SimConnect_OnRecvCameraData(SimConnect sender, SIMCONNECT_RECV_CAMERA_DATA data)
        {
            if (data.CameraData.PositionReferential == SIMCONNECT_POSITION_REFERENTIAL.SEALEVEL)
            {
                // The offset is taken only from camera data reported relative to sea level; other
                // referentials leave the last value in place.
                GeoidAltOffset = data.CameraData.Position.z;
                // Values below 1 are negated, so a reported z of -35.2 is stored as 35.2.
                if (GeoidAltOffset < 1)
                {
                    GeoidAltOffset *= -1.0;
                }
            }
        }

        private void SimConnect_OnRecvCameraStatus(SimConnect sender, SIMCONNECT_RECV_CAMERA_STATUS data)
        {
            IsCameraGameControlled = data.bGameControlled;
            // Only state 1 marks the camera as acquired. States 0, 2 and 3 clear it, and any other
            // value leaves the previous flag unchanged.
            switch (data.acquiredState)
            {
                case 0:
                    IsCameraAcquired = false;
                    break;
                case 1:
                    IsCameraAcquired = true;
                    break;
                case 2:
                    IsCameraAcquired = false;
                    break;
                case 3:
                    IsCameraAcquired = false;
                    break;

            }
        }

        /// <summary>
        /// Handles the OnRecvEventFilename event of the simConnect control.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="data">The data.</param>
        void simConnect_OnRecvEventFilename(SimConnect sender, SIMCONNECT_RECV_EVENT_FILENAME data)
        {

            // Only a file-name event whose ID equals this literal reaches the flight-loaded hook
            // and the expression listeners; every other file-name event is dropped here.
            if (data.uEventID == 77861u)
            {
                OnFlightLoaded(new SimEnvEventArgs("FLIGHTLOADEDEX", SYSTEMEVENTS.FLIGHTLOADEDEX));
                if (recvFLIGHTLOADEDEventHandlers != null)
                {
                    // Listeners get the loaded file name from the simulator, while OnFlightLoaded
                    // gets only the event tag.
                    recvFLIGHTLOADEDEventHandlers(this, new SimEnvEventArgs(data.szFileName, SYSTEMEVENTS.FLIGHTLOADEDEX));
                }
            }
        }

        /// <summary>
        /// Ignores a received file name event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="data">The data.</param>
        private void ignoreEventFilename(SimConnect sender, SIMCONNECT_RECV_EVENT_FILENAME data)
        {
        }


        #endregion

        #region private methods

        /// <summary>
        /// Handles the OnRecvSimobjectDataBytype event of the simConnect control.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="data">The data.</param>
        void simConnect_OnRecvSimobjectDataBytype(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data)
        {
            // Only the first element of dwData is inspected, and both init struct types end up in
            // the same field: the plain one gives the fields the two have in common.
            if (data.dwData[0] is RecordFlightInfo.RecordFlightInfoStructInit init)
            {
                ActualPlaneRecordFlightInfoStructInit = new RecordFlightInfo.RecordFlightInfoStructInitEx
                {
                    title = init.title, latitude = init.latitude, longitude = init.longitude, altitude = init.altitude,
                    pitch = init.pitch, bank = init.bank, heading = init.heading, landGear = init.landGear,
                    parkingBrakes = init.parkingBrakes, groundAltitude = init.groundAltitude, airspeedind = init.airspeedind,
                };
            }

            if (data.dwData[0] is RecordFlightInfo.RecordFlightInfoStructInitEx)
            {
                ActualPlaneRecordFlightInfoStructInit =  (RecordFlightInfo.RecordFlightInfoStructInitEx)data.dwData[0];
            }

            // Object ID 0 is skipped, and only AI-aircraft records produce list entries.
            if (data.dwObjectID != 0 && data.dwData[0] != null && data.dwData[0] is RecordFlightInfo.RecordFlightInfoStructAIAircraft)
            {
                RecordFlightInfo.RecordFlightInfoStructAIAircraft result = (RecordFlightInfo.RecordFlightInfoStructAIAircraft)data.dwData[0];
                SimEnvAIObject simEnvAIObject = new SimEnvAIObject();
                simEnvAIObject.Description = result.model;
                simEnvAIObject.ID = data.dwObjectID;
                simEnvAIObject.Name = result.title;
                simEnvAIObject.IsUserObject = result.isUserSim;

                // The user aircraft's position becomes the reference point. Objects handled before
                // it arrives are measured from the previously stored coordinates.
                if (result.isUserSim)
                {
                    userLatitude = result.latitude;
                    userLongitude = result.longitude;
                }
                simEnvAIObject.DistanceFromUser = RecordFlightInfo.CalculateDistance(userLatitude, userLongitude, result.latitude, result.longitude);
                simEnvAIObject.Altitude = result.altitude;
                simEnvAIObject.Airspeed = result.airspeed;
                // Entries are appended one per message; nothing here removes earlier entries or
                // checks for duplicates.
                ReceivedAIObjectsList.Add(simEnvAIObject);
            }
        }


        /// <summary>
        /// Handles the OnRecvException event of the simConnect control.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="data">The data.</param>
        void simconnect_OnRecvException(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data)
        {
            // The exception is reported only as its numeric code text.
            RaiseEventLog(data.dwException.ToString());
        }

        /// <summary>
        /// Handles the OnRecvCustomAction event of the simConnect control.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="data">The data.</param>
        void simConnect_OnRecvCustomAction(SimConnect sender, SIMCONNECT_RECV_CUSTOM_ACTION data)
        {
        }


        /// <summary>
        /// simConnect Data Define Structures...
        /// </summary>
        private void fillSimEnv()
        {
            // SimConnect packs the fields in the order they are added, so these five calls must
            // stay in the same order as the fields of FailureTriggerCondStruct.
            failureTriggers = new Hashtable();
            //Plane speed and position (Lat/Lon/Alt)
            simConnect.AddToDataDefinition(DEFINITIONS.FailureTriggerCondStruct, "AIRSPEED INDICATED", "Knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            simConnect.AddToDataDefinition(DEFINITIONS.FailureTriggerCondStruct, "AIRSPEED MACH", "Mach", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            simConnect.AddToDataDefinition(DEFINITIONS.FailureTriggerCondStruct, "Plane Latitude", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            simConnect.AddToDataDefinition(DEFINITIONS.FailureTriggerCondStruct, "Plane Longitude", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            simConnect.AddToDataDefinition(DEFINITIONS.FailureTriggerCondStruct, "Plane Altitude", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // The managed struct is registered last, after its full definition has been added.
            simConnect.RegisterDataDefineStruct<FailureTriggerCondStruct>(DEFINITIONS.FailureTriggerCondStruct);
        }


        /// <summary>
        /// Customizes the sim env.
        /// </summary>
        private void customizeSimEnv()
        {
            //System events
            simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.FOURSECS, "4sec");
            simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.SIXHERTZ, "6Hz");
            simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.ONESEC, "1sec");
            simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.AIRLOADED, "AircraftLoaded");

            simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.SIMSTART, "SimStart");
            simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.SIMSTOP, "SimStop");
            simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.FLIGHTLOADED, "FlightLoaded");
            simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.FLIGHTSAVED, "FlightSaved");
            simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.FRAME, "frame");
            simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.PAUSED, "Paused");
            simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.UNPAUSED, "Unpaused");
            simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.VIEW, "View");
            simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.CRASHED, "Crashed");

            // The timer first fires after 1 ms and then every 1000 ms, passing this instance as
            // its state to the static DoWork.
            optionsApplyTimer = new Timer(new TimerCallback((state) => DoWork((SimEnvConnEngine)state)), this, 1, 1000);

            //Turn off frame event
            setSystemEvent(SIMCONNECT_STATE.OFF, false);
        }


        /// <summary>
        /// Does the work.
        /// </summary>
        /// <returns></returns>
        private static void DoWork(SimEnvConnEngine Context)
        { 
            // The state object can come through null, so the settings call is guarded.
            if(Context!=null)
            {
                Context.SetInternalCMSFSSettings();
            }
        }



        /// <summary>
        /// Sends the increment.
        /// </summary>
        private static void sendIncrement(SimConnect Context)
        {
            if(Context!=null)
            {
                // The event is sent to object 0 with the group ID treated as a priority, matching
                // the highest priority set for the custom group.
                Context.TransmitClientEvent(0, SYSTEMEVENTS.DEFAULT, 0, NOTIFICATION_GROUPS.GROUPCUSTOMEVENT, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
        }

        #endregion

        #endregion
    }
}
