using System;
using System.Runtime.InteropServices;
using System.IO;
using System.ComponentModel;
using System.Timers;
using System.Threading;
using System.Linq;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
    {
        /// <summary>
        /// Class for MSFS FSConnEngine
        /// </summary>
        public partial class FSConnEngine : SimEnvConnEngine
        {
            #region Synchronous Call Method Section 
            /// <summary>
            /// Map pre-defined data to the user aircraft or engine in the Simulator
            /// </summary>
            /// <typeparam name="T"> structure type </typeparam>
            /// <param name="definition">identifier for the data definition</param>
            /// <param name="request">identifier for request</param>
            /// <param name="structType">structure definition type</param>
            private void RegisterDataDefineVarFBCBridge<T>(Enum definition, Enum request, Type structType)
            {
                // The same guard opens every mapper. The block runs when either the connection
                // flag is set or a SimConnect instance exists.
                if (isConnectedToSimEngine || simConnect != null)
                {
                    // Clearing first keeps a repeated call from appending a second copy of these
                    // variables to the same definition.
                    simConnect.ClearDataDefinition(definition);
                    // SimConnect fills the registered struct in the order the variables are added.
                    // These eight lines must stay in step with the field order and types of
                    // RecordFlightInfoStructFBCBridge.
                    simConnect.AddToDataDefinition(definition, "L:FCRBRIDGE_FBC_ON", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "L:FCS_FLYBY_ANGLE", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "L:FCS_FLYBY_DISTANCE", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "L:FCS_FLYBY_MAXDIST", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "L:FCRBRIDGE_FBC_ZOOM", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // This is the only INT32 entry in the block, so the matching struct field must
                    // be a 4-byte integer, not a double.
                    simConnect.AddToDataDefinition(definition, "L:FCRBRIDGE_FBC_ID", "Number", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "L:FCRBRIDGE_ACK", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "L:FCRBRIDGE_FBCFIXED_ON", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);


                    // The struct type and definition id here are fixed. They do not depend on the
                    // generic parameter or the definition argument.
                    simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInfoStructFBCBridge>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCBridge);
                }
            }

            /// <summary>
            /// Map pre-defined User Aircraft data to the engine in the Simulator
            /// </summary>
            /// <typeparam name="T"> structure type </typeparam>
            /// <param name="definition">identifier for the data definition</param>
            /// <param name="request">identifier for request</param>
            /// <param name="structType">structure definition type</param>
            private void RegisterDataDefineVarFBCRealP<T>(Enum definition, Enum request, Type structType)
            {
                if (isConnectedToSimEngine || simConnect != null)
                {
                    // Clearing first keeps a repeated call from appending a second copy of these
                    // variables to the same definition.
                    simConnect.ClearDataDefinition(definition);

                    // The order and data types of the thirteen variables below must match the
                    // field layout of T exactly, because the returned data is copied into T by
                    // position.
                    simConnect.AddToDataDefinition(definition, "GROUND ALTITUDE", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "PLANE ALT ABOVE GROUND MINUS CG", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "PLANE ALT ABOVE GROUND", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "AIRSPEED TRUE", "Knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "Plane Altitude", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "Plane Pitch Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "Plane Bank Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "Plane Heading Degrees True", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // A Bool variable is delivered as INT32, so T needs an int field at this
                    // position.
                    simConnect.AddToDataDefinition(definition, "GEAR HANDLE POSITION", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    simConnect.AddToDataDefinition(definition, "BRAKE PARKING POSITION", "number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    // TITLE takes no unit and arrives as a fixed 256-character string. T needs a
                    // matching fixed-size string field, and the later title checks read this
                    // value.
                    simConnect.AddToDataDefinition(definition, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    simConnect.RegisterDataDefineStruct<T>(definition);
                }
            }

            /// <summary>
            /// Map pre-defined minimal data to the user aircraft or engine in the Simulator
            /// </summary>
            /// <typeparam name="T"> structure type </typeparam>
            /// <param name="definition">identifier for the data definition</param>
            /// <param name="request">identifier for request</param>
            /// <param name="structType">structure definition type</param>
            private void RegisterDataDefineVarFakeRealP<T>(Enum definition, Enum request, Type structType)
            {
                if (isConnectedToSimEngine || simConnect != null)
                {
                    // Clearing first keeps a repeated call from appending a second copy of these
                    // variables to the same definition.
                    simConnect.ClearDataDefinition(definition);

                    // This is the first seven entries of RegisterDataDefineVarFBCRealP in the same order. A T used
                    // here must start with the same seven fields.
                    simConnect.AddToDataDefinition(definition, "GROUND ALTITUDE", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "PLANE ALT ABOVE GROUND MINUS CG", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "PLANE ALT ABOVE GROUND", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    simConnect.AddToDataDefinition(definition, "AIRSPEED TRUE", "Knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    simConnect.AddToDataDefinition(definition, "Plane Altitude", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                    simConnect.RegisterDataDefineStruct<T>(definition);

                }
            }
            #endregion

            #region MSFS Methods
            /// <summary>
            /// Start requesting information from the saved flight or the MSFS
            /// </summary>
            /// <param name="request"> an enum constant specifying the identifier for request </param>
            /// <param name="definition"> an enum constant specifying the identifier for structure </param>
            /// <param name="isPeriodic"> flag for the kind of request </param>
            /// 
            public void StartRetreiveDataFromSimulatorOnFrame(Enum request, Enum definition, bool isPeriodic)
            {
                // The request, definition and isPeriodic arguments are not used here. Only the
                // base class retrieval is started.
                if (isConnectedToSimEngine || simConnect != null)
                {

                    base.StartRetreiveDataFromSimulator(null);
                }
            }

            /// <summary>
            /// Start requesting information from the saved flight or the MSFS
            /// </summary>
            /// <param name="definition"> an enum constant specifying the identifier for structure </param>
            /// <param name="request"> an enum constant specifying the identifier for request </param>
            /// <param name="isPeriodic"> true requests the data on every visual frame, false requests it once </param>
            /// 
            public void StartRetreiveDataFromSimulator(Enum definition, Enum request, bool isPeriodic)
            {
                if (isConnectedToSimEngine || simConnect != null)
                {
                    if (isPeriodic)
                    {
                        // VISUAL_FRAME with the DEFAULT flag delivers data on every rendered
                        // frame, even when nothing changed.
                        simConnect.RequestDataOnSimObject(request, definition, ID,
                            SIMCONNECT_PERIOD.VISUAL_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT);
                    }
                    else
                    {
                        // ONCE with CHANGED asks for a single delivery.
                        simConnect.RequestDataOnSimObject(request, definition, ID,
                            SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.CHANGED);
                    }

                    base.StartRetreiveDataFromSimulator(null);
                }
            }

            /// <summary>
            /// Start requesting information from the flight currently being recorded or for FBC camera
            /// </summary>
            /// <param name="definition"> an enum constant specifying the identifier for structure </param>
            /// <param name="request"> an enum constant specifying the identifier for request </param>
            /// <param name="objectId"> Object ID </param>
            /// <param name="period"> Period for getting data </param>
            /// 
            public void StartRetreiveDataFromSimulator(Enum definition, Enum request, uint objectId, SIMCONNECT_PERIOD period)
            {
                if (isConnectedToSimEngine || simConnect != null)
                {
                    // Unlike the overload above, the caller picks the object and period. The
                    // CHANGED flag means frames arrive only when a value differs from the last one
                    // sent.
                    simConnect.RequestDataOnSimObject(request, definition, objectId,
                        period, SIMCONNECT_DATA_REQUEST_FLAG.CHANGED);
                }
            }


            /// <summary>
            /// Stop requesting information from either: live flying aircraft, engine in MSFS, saved flight.
            /// </summary>
            /// <param name="definition">parameter specifying the identifier for structure.</param>
            /// <param name="request">parameter specifying the identifier for request.</param>
            public void StopRetreiveDataFromSimulator(Enum definition, Enum request)
            {
                if (isConnectedToSimEngine || simConnect != null)
                {
                    try
                    {
                        // Period NEVER cancels a running request that uses the same request and
                        // definition ids on object ID.
                        simConnect.RequestDataOnSimObject(request, definition, ID,
                            SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT);
                    }
                    catch (COMException)
                    {
                    }

                }
            }

            /// <summary>
            /// Export the saved flight to KML format
            /// </summary>
            /// <param name="path">parameter specifying the full path of the saved flight.</param>
            /// <param name="fileName">file name.</param>
            /// 
            public void ExportDataToKML(string path, string fileName)
            {
                // An empty path skips the export without error.
                if (path.Length != 0)
                {
                    recordFlightInfoClass.ExportDataToKML(path, fileName);
                }
            }

            /// <summary>
            /// Import a flight from KML format
            /// </summary>
            /// <param name="path">parameter specifying the full path of the saved flight.</param>
            /// <param name="fileName">file name.</param>
            /// <param name="flightInfo">object.</param>
            /// 
            public void ImportDataToKML(string path, string fileName, RecordFlightInfo flightInfo)
            {
                // An empty path skips the import and leaves flightInfo unchanged.
                if (path.Length != 0)
                {
                    flightInfo.ImportDataToKML(path, fileName);
                }
            }

            /// <summary>
            /// Open the saved flight
            /// </summary>
            /// <param name="path">path.</param>
            /// <param name="fileName">file name.</param>
            /// <param name="sampleRate">the recorder’s frame period during the flight in seconds.</param>
            /// 
            public void LoadRecordFlightInfo(string path, string fileName, SimEnvConnEngine.SYSTEMEVENTS sampleRate)
            {
                // A radius of 0 with type USER limits the request to the user aircraft. The reply
                // supplies the init struct, including the aircraft title.
                simConnect?.RequestDataOnSimObjectType(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoInit,
                RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructInit,
                0, SIMCONNECT_SIMOBJECT_TYPE.USER);
                // A fresh camera list replaces any list left over from the previous flight.
                cameraList = new HelperCameraList();
                // These two locals are only placeholders for the out arguments. The call below
                // overwrites both.
                int frame;
                // This round-trips the enum through its name, so the value equals sampleRate.
                SimEnvConnEngine.SYSTEMEVENTS loadedSampleRate = (SimEnvConnEngine.SYSTEMEVENTS)Enum.Parse(typeof(SimEnvConnEngine.SYSTEMEVENTS), sampleRate.ToString());

                // The call loads the flight files into the simulator, with frame auto mode off and
                // the flight load not skipped.
                LoadRecordFlightInfo(path, fileName, out loadedSampleRate, out frame, true, false, false);
            }

            /// <summary>
            /// Open instant replay flight
            /// </summary>
            /// 
            public void InitRecordFlightInfoInstantReplay()
            {
                if (isConnectedToSimEngine)
                {
                    // This asks for the user aircraft init data, whose title drives the
                    // registrations in OpenInstantReplay.
                    simConnect.RequestDataOnSimObjectType(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoInit,
                    RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructInit,
                    0, SIMCONNECT_SIMOBJECT_TYPE.USER);
                    // The pause gives the init reply time to arrive before the worker starts
                    // waiting on the title.
                    Thread.Sleep(1000);

                    // The wait for the title runs on a background worker, so the calling thread
                    // returns right away.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += this.OpenInstantReplay;
                    worker.RunWorkerAsync();
                }
            }

            /// <summary>
            ///  Open instant replay flight
            /// </summary>
            /// <param name="sender">is an object containing the event data..</param>
            /// <param name="e">Represents a parameter for a specific event</param>
            /// 
            private void OpenInstantReplay(object sender, DoWorkEventArgs e)
            {
                try
                {
                    // The loop spins until the init reply has set the aircraft title.
                    do
                    {

                    } while (ActualPlaneRecordFlightInfoStructInit.title == null);

                    // This is reset on every run, so only an "orni" title below leaves it true.
                    isOrniTitle = false;
                    if (ActualPlaneRecordFlightInfoStructInit.title != null)
                    {
                        // Titles are matched by substring after lowercasing, so "H1" and "h1" both
                        // match.
                        if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("h1") ||
                            ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("hx"))
                        {
                            this.RegisterDataDefineVarDefaultHeli<RecordFlightInfo.RecordFlightInfoStructDefaultHeli>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultHeli, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultHeli, typeof(RecordFlightInfo));
                        }
                    }

                    // The CLV definition is registered for every aircraft, before the main struct.
                    this.RegisterDataDefineCLV<RecordFlightInfo.RecordFlightInfoStructCLV>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCLV, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCLV, typeof(RecordFlightInfo));

                    // This is the generic registration of the main struct. The title checks below
                    // register the same definition again with title-specific options.
                    this.RegisterDataDefineVar<RecordFlightInfo.RecordFlightInfoStruct>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                        RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo), false, this.IsCLVEnabled);

                    // Any title containing "fenix" registers the definition again with the fourth
                    // argument set to true.
                    if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("fenix") == true)
                    {

                        this.RegisterDataDefineVar<RecordFlightInfo.RecordFlightInfoStruct>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo), true, this.IsCLVEnabled);
                    }

                    if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("orni") == true)
                    {
                        isOrniTitle = true;

                        this.RegisterDataDefineVar<RecordFlightInfo.RecordFlightInfoStruct>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo), false, this.IsCLVEnabled);
                    }

                    if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("h1") ||
                        ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("hx"))
                    {
                        // For "h1" or "hx" titles, helicopter input variables are registered on
                        // the same main definition as well.
                        this.RegisterDataDefineVarHeliInput<RecordFlightInfo.RecordFlightInfoStruct>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                           RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo));
                    }

                    // The RecordFlightInfo object and its handler are created only once. Repeated
                    // calls reuse the object and do not subscribe OnRecordedFramesCounted a second time.
                    if (instantReplayRecordFlightInfoClass == null)
                    {
                        instantReplayRecordFlightInfoClass = new RecordFlightInfo();

                        instantReplayRecordFlightInfoClass.RecordedFlightInfo += new EventHandler<RecordedFlightInfoEventArgs>(this.OnRecordedFramesCounted);
                    }

                    // This flag is set just before the check below, so that check depends only on
                    // IsInstantReplayModeInUse.
                    instantReplayRecordFlightInfoClass.IsInstantReplayModeActive = true;

                    if (instantReplayRecordFlightInfoClass.IsInstantReplayModeInUse == false && instantReplayRecordFlightInfoClass.IsInstantReplayModeActive)
                    {
                        if (this.inputPollWorker != null)
                        {
                            this.inputPollTimer.Stop();
                        }
                        else
                        {
                            this.StartThreadForLimitInstantReplayRecords();
                        }
                    }

                    // The same four values are reset in DisableRecordFlightInfoInstantReplay and
                    // LoadRecordFlightInfo. Keep all three places in step.
                    speedPlay = 1;
                    m_ProcessorTests = false;
                    serverTests = false;
                    specificationTests = 4;
                }

                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Stop live flight
            /// </summary>
            /// 
            public void DisableRecordFlightInfoInstantReplay()
            {
                // This does nothing if replay was never started or was already disabled.
                if (isConnectedToSimEngine && instantReplayRecordFlightInfoClass != null)
                {
                    instantReplayRecordFlightInfoClass.IsInstantReplayModeActive = false;

                    // A new delegate for the same target and method compares equal, so this
                    // removes the handler added in OpenInstantReplay.
                    instantReplayRecordFlightInfoClass.RecordedFlightInfo -= new EventHandler<RecordedFlightInfoEventArgs>(this.OnRecordedFramesCounted);
                    instantReplayRecordFlightInfoClass = null;
                    // This drops every subscriber of this object's RecordedFlightInfo event.
                    RecordedFlightInfo = null;

                    speedPlay = 1;
                    m_ProcessorTests = false;
                    serverTests = false;
                    specificationTests = 4;
                }
            }

            /// <summary>
            /// Method to calculate number of recorded frames during Replay
            /// </summary>
            /// <param name="sender"> an object</param>
            /// <param name="e"> the event of the number of recorded frames</param>
            /// 
            private void OnRecordedFramesCounted(object sender, RecordedFlightInfoEventArgs e)
            {
                // The frame count is forwarded only while replay is active and someone listens on
                // instantReplayRecordedFrameInfoHandlers.
                if (instantReplayRecordedFrameInfoHandlers != null && instantReplayRecordFlightInfoClass != null && instantReplayRecordFlightInfoClass.IsInstantReplayModeActive)
                {
                    this.instantReplayRecordedFrameInfoHandlers(this,
                        new InstantReplayRecordedFrameInfo(e.NumberOfRecordedFrames));
                }
            }

            /// <summary>
            /// Creates a flight record from an external source
            /// </summary>
            /// <param name="path">path</param>
            /// <param name="fileName">file name</param>
            /// <param name="sampleRate">the recorder’s frame rate during the flight</param>
            /// <param name="endFrame">the end frame</param>
            /// <param name="frameOfInterest">the frame of interest</param>
            /// 
            public void CreateRecordFlightInfoFromExternalSource(string path, string fileName, SimEnvConnEngine.SYSTEMEVENTS sampleRate, int endFrame, int frameOfInterest)
            {
                // Without a SimConnect instance, the init request is skipped but the record is
                // still built below.
                if (simConnect != null)
                {
                    simConnect.RequestDataOnSimObjectType(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoInit,
                        RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructInit,
                        0, SIMCONNECT_SIMOBJECT_TYPE.USER);
                }

                simFrameRate = 0;

                this.setSystemEvent(sampleRate, SIMCONNECT_STATE.ON);
                // The sample rate enum is passed as its integer value.
                recordFlightInfoClass = new RecordFlightInfo(System.Convert.ToInt32(sampleRate), endFrame);
                // This handler is not removed in this method.
                recordFlightInfoClass.RecordedFlightInfo += new EventHandler<RecordedFlightInfoEventArgs>(this.OnRecordedFramesCounted);
                this.controlSimPhysics(false);

                // The name is cut at the first dot, for example "flight.v2.kml" becomes "flight".
                recordFlightInfoClass.FileName = fileName.Split('.')[0];
                recordFlightInfoClass.FilePath = path;

                // The KML data fills recordFlightInfoClass before it is saved up to endFrame.
                this.ImportDataToKML(path, fileName, recordFlightInfoClass);
                recordFlightInfoClass.SaveFlightFromExtSource(endFrame, false);

                // The saved record is reloaded, then saved again at frameOfInterest. The order
                // matters because Load may replace FrameValue.
                recordFlightInfoClass.Load();
                recordFlightInfoClass.FrameValue = frameOfInterest;
                recordFlightInfoClass.SaveFlightFromExtSource(frameOfInterest, false);
            }

            /// <summary>
            /// Request data from AI objects within specified range
            /// </summary>
            /// <param name="range">range of the request</param>
            /// <param name="objectType">object type</param>
            /// <param name="frame">object frame</param>
            /// 
            public void StartRequestAIObjects(uint range, string objectType, uint frame)
            {
                AIObjectsRange = range;
                // Enum.Parse is case-sensitive and throws on a name that is not a
                // SIMCONNECT_SIMOBJECT_TYPE member.
                AIObjectsType = (SIMCONNECT_SIMOBJECT_TYPE)Enum.Parse(typeof(SIMCONNECT_SIMOBJECT_TYPE), objectType);

                // The list is cleared before the timer starts, so the first tick reports only
                // replies to this round.
                ReceivedAIObjectsList.Clear();
                aiObjectsTimer.Elapsed += new ElapsedEventHandler(this.OnAIObjectsTimer);
                aiObjectsTimer.Start();
                // The first request covers ALL object types within the range, while later ticks
                // ask for AIRCRAFT only. AIObjectsType is stored but not passed here.
                simConnect.RequestDataOnSimObjectType(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoAI,
                    RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructAI,
                    AIObjectsRange, SIMCONNECT_SIMOBJECT_TYPE.ALL);
            }

            /// <summary>
            /// Stop request data from AI objects within specified range
            /// </summary>
            /// 
            public void StopRequestAIObjects()
            {
                // The handler detaches itself after one tick, so this only matters if called
                // before the timer fires.
                aiObjectsTimer.Stop();
                aiObjectsTimer.Elapsed -= new ElapsedEventHandler(this.OnAIObjectsTimer);
            }

            /// <summary>
            /// Update to request data from AI objects within specified range
            /// </summary>
            /// <param name="sender">is an object containing the event data.</param>
            /// <param name="e">is an object containing the event data.</param>
            /// 
            private void OnAIObjectsTimer(object sender, ElapsedEventArgs e)
            {
                // This is a one-shot tick. It requests again, reports the list collected so far to
                // receiveAIObjectsListHandlers, clears it, and then stops and unsubscribes itself.
                simConnect.RequestDataOnSimObjectType(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoAI,
                    RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructAI,
                    AIObjectsRange, SIMCONNECT_SIMOBJECT_TYPE.AIRCRAFT);

                if (this.receiveAIObjectsListHandlers != null)
                {
                    this.receiveAIObjectsListHandlers(this, ReceivedAIObjectsList);
                }

                // The list is cleared after reporting, so replies to the request above start a new
                // batch.
                ReceivedAIObjectsList.Clear();

                aiObjectsTimer.Stop();
                aiObjectsTimer.Elapsed -= new ElapsedEventHandler(this.OnAIObjectsTimer);
            }

            /// <summary>
            /// Load flight
            /// </summary>
            /// <param name="path">path</param>
            /// <param name="fileName">file name</param>
            /// <param name="sampleRate">
            /// the recorder’s frame period during the flight in seconds when flight loaded
            /// </param>
            /// <param name="frameValue">the end frame</param>
            /// <param name="loadFlightFiles">true loads the saved flight files into the simulator</param>
            /// <param name="frameAutoMode">value for the frame auto mode</param>
            /// <param name="skipFlightLoad">if true the saved flight files are not loaded into the simulator</param>
            /// 
            public void LoadRecordFlightInfo(string path, string fileName,
                out SimEnvConnEngine.SYSTEMEVENTS sampleRate, out int frameValue, bool loadFlightFiles, bool frameAutoMode,bool skipFlightLoad)
            {
                try
                {
                    // Failures of the init request are ignored, so loading can go on even with no
                    // usable connection.
                    simConnect.RequestDataOnSimObjectType(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoInit,
                        RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructInit,
                        0, SIMCONNECT_SIMOBJECT_TYPE.USER);
                }
                catch (Exception)
                {

                }
                cameraList = new HelperCameraList();

                // These defaults are what the caller gets when the method returns early while
                // disconnected.
                sampleRate = SimEnvConnEngine.SYSTEMEVENTS.FRAME;
                frameValue = -1;

                this.IsFrameAutoMode = frameAutoMode;

                if (!this.isConnectedToSimEngine)
                {
                    return;
                }

                string fltPath = String.Empty;
                string fxmlPath = String.Empty;
                recordFlightInfoClass = new RecordFlightInfo();
                recordFlightInfoClass.FileName = fileName;
                recordFlightInfoClass.FilePath = path;

                // With an empty FilePath, both paths stay empty. File.Exists then returns false
                // and no flight file is loaded.
                if (recordFlightInfoClass.FilePath.Length != 0)
                {

                    // For example, path "C:\F" and name "x" give "C:\F\x.FLT".
                    fltPath = recordFlightInfoClass.FilePath + "\\" + recordFlightInfoClass.FileName + ".FLT";
                }

                if (recordFlightInfoClass.FilePath.Length != 0)
                {

                    fxmlPath = recordFlightInfoClass.FilePath + "\\" + recordFlightInfoClass.FileName + ".FXML";
                }

                // SaveInitialSituation runs only when playing the user aircraft and not the main AI.
                if (this.PlayAI == false && this.IsMainAI == false)
                {

                    this.SaveInitialSituation();
                }

                if (this.PlayAI == false)
                {
                    // Control is released for the user object before the saved flight is loaded.
                    this.simConnect.AIReleaseControl(this.ID, RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct);
                }

                recordFlightInfoClass.Load();

                // Both out values come from the loaded record and replace the defaults set above.
                frameValue = recordFlightInfoClass.FrameValue;
                sampleRate = (SimEnvConnEngine.SYSTEMEVENTS)Enum.Parse(typeof(SimEnvConnEngine.SYSTEMEVENTS), recordFlightInfoClass.SampleRate.ToString());

                // These values match the resets in OpenInstantReplay and
                // DisableRecordFlightInfoInstantReplay.
                speedPlay = 1;
                m_ProcessorTests = false;
                serverTests = false;
                specificationTests = 4;

                CLVList = recordFlightInfoClass.flightinfoHash.CLVList;
                IsCLVEnabled = recordFlightInfoClass.flightinfoHash.IsCLVEnabled;


                // The CLV definition is registered only when the saved flight recorded CLV data.
                if (IsCLVEnabled == true)
                {
                    this.RegisterDataDefineCLV<RecordFlightInfo.RecordFlightInfoStructCLV>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCLV, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCLV, typeof(RecordFlightInfo));
                }
                  
                if (PlayAI == true)
                {
                    // In AI playback, the record is kept in recordFlightInfoClassesForAI instead of loading the
                    // flight files.
                    recordFlightInfoClassesForAI.Add(recordFlightInfoClass);
                }
                else if (!skipFlightLoad)
                {
                    // The non-short-circuit "&" still checks the file. When both exist, the FLT is
                    // loaded before the FXML.
                    if (File.Exists(fltPath) & loadFlightFiles)
                    {
                        simConnect.FlightLoad(fltPath);
                    }

                    if (File.Exists(fxmlPath) & loadFlightFiles)
                    {
                        simConnect.FlightLoad(fxmlPath);
                    }
                }


                // Camera titles are read from the FXML path even when the files were not loaded.
                // That path is empty when FilePath is empty.
                cameraList.LoadCameraTitlesFromSavedFile(fxmlPath);

                if (this.PlayAI == false)
                {
                    // Physics control is switched before pausing. Both steps apply only to the
                    // user aircraft.
                    this.controlSimPhysics(true);
                    this.SetOperation("PAUSE_ON", "1", "double");
                }

                // The loaded end frame is passed on to IFR.
                this.IFR(recordFlightInfoClass.FrameValue);

                if (IsPathMarkerEnabled == true)
                {
                    // These path-marker steps run in this order only when path markers are
                    // enabled.
                    markersSuspended = false;
                    ResetPathMarkers(true);
                    ClearTrackTables();
                    RebuildTrackTables();
                    UpdatePathMarkerWindow(0);
                }

                // Replay position counters are reset after every load.
                gearOverride = -1;
                playAltitudeOffset = 0;
                aiControlledObjectId = 0;
                m_SystemSchema = false;
            }
            #endregion

            #region Helpers
            /// <summary>
            /// Legacy method - Turn on Fly By Camera in extended mode
            /// </summary>
            /// 
            public void FBCOnEx()
            {
                FBCMode = true;
                fbcPoseSendPending = true;
                fbcDriftPendingPositiveBearing = true;
                fbcDriftPendingNegativeBearing = true;

                // Object 0 is the user aircraft. SIM_FRAME delivers camera data on every
                // simulation frame.
                simConnect.RequestDataOnSimObject(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultAircraftCameraExFBC,
                    RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC,
                    0, SIMCONNECT_PERIOD.SIM_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT);
            }

            /// <summary>
            /// Turn on Fly By Camera
            /// </summary>
            /// 
            public void FBCOn()
            {
                // FBCOn subscribes to camera status instead of requesting the extended camera
                // struct that FBCOnEx uses.
                simConnect.SubscribeToCameraStatusUpdate();
                FBCMode = true;
                fbcPoseSendPending = true;
                fbcDriftPendingPositiveBearing = true;
                fbcDriftPendingNegativeBearing = true;
            }

            /// <summary>
            /// Turn off Fly By Camera
            /// </summary>
            /// 
            public void FBCOff()
            {
                // Clearing the fly-by AI target and setting ID back to 0 returns the following
                // requests to the user aircraft.
                IDAIObjectsForFlyBy = 0;
                simConnect.UnsubscribeToCameraStatusUpdate();
                FBCMode = false;
                fbcDriftPendingPositiveBearing = true;
                fbcDriftPendingNegativeBearing = true;

                ID = 0;
                // Period NEVER stops the camera request that was started for fly-by.
                simConnect.RequestDataOnSimObject(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCameraForFBC,
                    RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBC,
                    0, SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.CHANGED);

                // The fly-by camera object is removed before IDFBC is overwritten. Reversing these
                // lines would lose its id.
                simConnect.AIRemoveObject(IDFBC, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);
                IDFBC = 99999;

                // Writing 0 releases altitude, attitude and position freezes on the user aircraft.
                SetOperation("FREEZE_ALTITUDE_SET", "0", "double", 0);
                SetOperation("FREEZE_ATTITUDE_SET", "0", "double", 0);
                SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "0", "double", 0);

                RecordFlightInfo.RecordFlightInfoStructCameraCycle cameradata = new RecordFlightInfo.RecordFlightInfoStructCameraCycle();

                // The camera-cycle struct is sent to object 0 to switch the user camera state
                // back.
                cameradata.CAMERASTATE = 2;
                cameradata.TYPE1 = 0.0;
                cameradata.TYPE2 = 0.0;

                simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCameraCycle, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cameradata);

            }

            /// <summary>
            /// Legacy method - Move aircraft
            /// </summary>
            /// <param name="title">aircraft title</param>
            /// <param name="latitude">Latitude</param>
            /// <param name="longitude">Longitude</param>
            /// <param name="altitude">Altitude</param>
            /// <param name="attitude">Attitude</param>
            /// <param name="bank">Bank</param>
            /// <param name="heading">Heading</param>
            /// <param name="brakePressure">Brake Pressure</param>
            /// 
            public void FBCPreparation(string title, double latitude, double longitude, double altitude, double attitude, double bank, double heading, double brakePressure)
            {
                // The FBC preparation methods act only while FBCMode is set. FBCPreparationFixed
                // is the exception and always forwards.
                if (this.FBCMode)
                {
                    this.CheckAndChangeFBCPositionNew(title, latitude, longitude, altitude, attitude, bank, heading, brakePressure);
                }
            }

            /// <summary>
            /// Move Fly By Camera
            /// </summary>
            /// <param name="title">aircraft title</param>
            /// <param name="latitude">Latitude</param>
            /// <param name="longitude">Longitude</param>
            /// <param name="altitude">Altitude</param>
            /// <param name="attitude">Attitude</param>
            /// <param name="bank">Bank</param>
            /// <param name="heading">Heading</param>
            /// <param name="sound">Sound</param>
            /// 
            public void FBCPreparationFixed(string title, double latitude, double longitude, double altitude, double attitude, double bank, double heading, double sound)
            {
                this.CheckAndChangeFBCPositionFixed(title, latitude, longitude, altitude, attitude, bank, heading, sound);
            }

            /// <summary>
            /// Legacy method
            /// </summary>
            /// <param name="title">aircraft title</param>
            /// <param name="latitude">Latitude</param>
            /// <param name="longitude">Longitude</param>
            /// <param name="altitude">Altitude</param>
            /// <param name="attitude">Attitude</param>
            /// <param name="bank">Bank</param>
            /// <param name="heading">Heading</param>
            /// <param name="sound">Sound</param>
            /// <param name="cameraData">Camera data</param>
            /// 
            public void FBCPreparationEx(string title, double latitude, double longitude, double altitude, double attitude, double bank, double heading, double sound, RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraExFBC cameraData)
            {
                if (this.FBCMode)
                {
                    this.CheckAndChangeFBCPositionStd(title, latitude, longitude, altitude, attitude, bank, heading, sound, cameraData);
                }
            }

            /// <summary>
            /// Legacy method
            /// </summary>
            /// <param name="title">aircraft title</param>
            /// <param name="latitude">Latitude</param>
            /// <param name="longitude">Longitude</param>
            /// <param name="altitude">Altitude</param>
            /// <param name="attitude">Attitude</param>
            /// <param name="bank">Bank</param>
            /// <param name="heading">Heading</param>
            /// <param name="sound">Sound</param>
            /// <param name="cameraData">Camera data</param>
            /// 
            public void FBCPreparationExExp(string title, double latitude, double longitude, double altitude, double attitude, double bank, double heading, double sound,
                RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraFCS cameraData)
            {
                if (this.FBCMode)
                {
                    this.CheckAndChangeFBCPositionStdExp(title, latitude, longitude, altitude, attitude, bank, heading, sound, cameraData);
                }
            }
            #endregion
        }
    }
