/*
 * Loads flight recordings and plays them back through the SimConnect link, either on the user's
 * aircraft or on AI aircraft spawned from a list of recordings. A recording is loaded into
 * recordFlightInfoClass and, in AI mode, also appended to recordFlightInfoClassesForAI; IFR then
 * positions it. From there it is started with PlayRecordFlightInfo or stepped with
 * PlayRecordFlightInfoOneStep, which looks up the frame for a time, sends it to the simulator and
 * raises infoPlayFrameHandlers. The PlayAI flag picks the path in the load, resume, play and step
 * methods, and IsInstantReplayModeActive sends positioning to instantReplayRecordFlightInfoClass
 * instead. IFRSlowMotion and ResumePreInterpolatedAI work as a pair through savedAIFrameTables,
 * and SaveInitialSituation writes the "Initial" flight file that
 * LoadFlightSituationForFutureRestore loads back on rewind.
 */
using System;
using System.IO;
using System.Timers;
using Microsoft.FlightSimulator.SimConnect;
using System.Collections;
using System.Collections.Generic;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Loads a recording and prepares it for playback, either on the user's aircraft or as one
        /// more AI aircraft in recordFlightInfoClassesForAI. The out values are always written, even on the early
        /// return when not connected: eventsEnumerator falls back to FRAME and operation to -1, so
        /// callers can test operation for -1.
        /// </summary>
        public void LoadRecordFlightInfoPlayAsAI(string tailNumber, string reg, string proc, out SYSTEMEVENTS eventsEnumerator, out int operation, bool restart, bool exception, bool stop,
            double altitudeValue, double latitudeValue, double longitudeValue, double indexTitleAndliveries = 0)
        {
            // Asks for the user aircraft's init data, using radius 0 with the USER object type.
            // This request comes ahead of the connection check, so it is sent on every call,
            // including the early-return one.
            simConnect.RequestDataOnSimObjectType(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoInit,
                RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructInit,
                0,
                SIMCONNECT_SIMOBJECT_TYPE.USER);

            // A new, empty camera list replaces the old one before the early return, so even a
            // load that stops here drops the cameras of the previous recording. The list is filled
            // from the recording's .FXML file further down.
            cameraList = new HelperCameraList();
            eventsEnumerator = SYSTEMEVENTS.FRAME;
            operation = -1;
            // The exception argument is stored as IsFrameAutoMode before the connection check, so
            // this flag changes even when the load itself does not go ahead.
            IsFrameAutoMode = exception;
            if (isConnectedToSimEngine == false)
                return;

            string fltFile = string.Empty;
            string fxmlFile = string.Empty;
            // Each call replaces recordFlightInfoClass. In AI mode the previous instance stays
            // reachable only through recordFlightInfoClassesForAI; on the user path it is simply
            // dropped.
            recordFlightInfoClass = new RecordFlightInfo();
            recordFlightInfoClass.FileName = proc;
            recordFlightInfoClass.FilePath = reg;

            // A zero-length tailNumber is stored as string.Empty. The tail number is passed later
            // to the AI creation calls.
            if (tailNumber.Length > 0) recordFlightInfoClass.TailNumber = tailNumber; else recordFlightInfoClass.TailNumber = string.Empty;

            // The sibling flight-file paths are built only when a folder is given; with an empty
            // reg both stay empty, File.Exists is false for them, and nothing is loaded into the
            // simulator. Example: reg C:\Rec with proc Flight1 gives C:\Rec\Flight1.FLT and
            // C:\Rec\Flight1.FXML.
            if (recordFlightInfoClass.FilePath.Length > 0) fltFile = recordFlightInfoClass.FilePath + "\\" + recordFlightInfoClass.FileName + ".FLT";
            if (recordFlightInfoClass.FilePath.Length > 0) fxmlFile = recordFlightInfoClass.FilePath + "\\" + recordFlightInfoClass.FileName + ".FXML";

            // The current flight situation is saved before recordFlightInfoClass.Load so that a later rewind
            // can go back to the state the user was in before playback.
            if (PlayAI == false)
                SaveInitialSituation();

            // The AIReleaseControl call is made only on the user-aircraft path. It comes after the
            // situation save and before the recording is read from disk.
            if (PlayAI == false)
                simConnect.AIReleaseControl(ID, RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct);

            // The recording must be loaded before IFR and the FrameValue and SampleRate reads
            // below, because all of them work on the data that Load fills in.
            recordFlightInfoClass.Load();

            // Positions the freshly loaded recording at its own stored FrameValue. The
            // single-argument IFR always passes true as the second flag to IPs and ignores
            // instant-replay mode.
            IFR(recordFlightInfoClass.FrameValue);

            if (PlayAI)
            {
                // When stop is set, the AI copy is shifted by the given altitude, latitude and
                // longitude before it joins the list. In any other case those three arguments are
                // not used.
                if (stop) recordFlightInfoClass.ChangePositionInRecordedFrames(altitudeValue, latitudeValue, longitudeValue);

                // The title index is a double cast to int, so 2.7 selects entry 2. A value of 0
                // means no override, which means entry 0 of TitleAndLiveries is never picked here.
                // Empty AITitle and AILivery later make creation fall back to the recorded title
                // and an empty livery.
                if (indexTitleAndliveries == 0)
                {
                    recordFlightInfoClass.AITitle = string.Empty;
                    recordFlightInfoClass.AILivery = string.Empty;
                }
                else
                {
                    recordFlightInfoClass.AITitle = TitleAndLiveries[(int)indexTitleAndliveries].AircraftTitle;
                    recordFlightInfoClass.AILivery = TitleAndLiveries[(int)indexTitleAndliveries].LiveryName;
                }
                // No duplicate check is made, so loading the same files twice adds two entries to
                // the list.
                recordFlightInfoClassesForAI.Add(recordFlightInfoClass);
            }
            else
            {
                // The restart flag controls whether the recording's own flight files are loaded
                // into the simulator. When both exist, both are loaded, with the .FXML one last.
                if (File.Exists(fltFile) & restart)
                    simConnect.FlightLoad(fltFile);
                if (File.Exists(fxmlFile) & restart)
                    simConnect.FlightLoad(fxmlFile);
            }
            // The out values are written from the loaded recording only on this full path. The
            // early return leaves them at FRAME and -1.
            operation = recordFlightInfoClass.FrameValue;
            // SampleRate is an int, so Enum.Parse receives its digits and returns the SYSTEMEVENTS
            // value with that number. A number with no named member still parses into an unnamed
            // enum value instead of throwing.
            eventsEnumerator = (SYSTEMEVENTS)Enum.Parse(typeof(SYSTEMEVENTS), recordFlightInfoClass.SampleRate.ToString());

            // Playback state left over from a previous recording is reset here: speedPlay goes
            // back to 1 and the test flags are cleared.
            speedPlay = 1;
            m_ProcessorTests = false;

            serverTests = false;
            specificationTests = 4;

            cameraList.LoadCameraTitlesFromSavedFile(fxmlFile);

            if (!PlayAI)
            {
                // On the user path, physics control is set and the simulator is paused with
                // PAUSE_ON. The aircraft then holds still until PlayRecordFlightInfo sends
                // PAUSE_OFF.
                controlSimPhysics(true);
                SetOperation("PAUSE_ON", "1", "double");
            }

            // The gear override, altitude offset and controlled-object id are reset for each load,
            // so values set for one recording do not carry over to the next.
            gearOverride = -1;
            playAltitudeOffset = 0;
            aiControlledObjectId = 0; 
            aiControlledObjectId = 0;

            m_SystemSchema = false;

            // Whether CLV data is used comes from the loaded recording, not from the caller. When
            // it is on, the CLV struct and request are registered here, and
            // LoadFlightSituationForFutureRestore will skip restoring the initial situation.
            CLVList = recordFlightInfoClass.flightinfoHash.CLVList;
            IsCLVEnabled = recordFlightInfoClass.flightinfoHash.IsCLVEnabled;
            if (IsCLVEnabled)
                RegisterDataDefineCLV<RecordFlightInfo.RecordFlightInfoStructCLV>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCLV,
                    RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCLV, typeof(RecordFlightInfo));

            // Loading ends in the stopped state. Playback begins only through PlayRecordFlightInfo
            // or the one-step methods.
            StopPlayRecordFlightInfo();
        }

        /// <summary>
        /// Positions the main recording at frame first, passing true as the second flag to IPs. It
        /// does nothing before a recording is loaded, and it ignores instant-replay mode.
        /// </summary>
        public void IFR(int first)
        {
            if (recordFlightInfoClass != null)
            {
                recordFlightInfoClass.IPs(first, true);
            }
        }

        /// <summary>
        /// While IsInstantReplayModeActive is set, this positions the instant-replay recording and
        /// leaves the main one untouched even if it is loaded. Otherwise it positions the main
        /// recording. A null target is skipped without error.
        /// </summary>
        public void IFR(int startinstance, bool tokenstop)
        {
            if (IsInstantReplayModeActive)
            {
                if (instantReplayRecordFlightInfoClass != null)
                {
                    instantReplayRecordFlightInfoClass.IPs(startinstance, tokenstop);
                }
            }
            else
            {
                if (recordFlightInfoClass != null)
                {
                    recordFlightInfoClass.IPs(startinstance, tokenstop);
                }
            }
        }

        /// <summary>
        /// Saves each AI recording's frame table before moving it to indexspec, so
        /// ResumePreInterpolatedAI can put the tables back. savedAIFrameTables is cleared first, so
        /// its indexes match recordFlightInfoClassesForAI one to one.
        /// </summary>
        public void IFRSlowMotion(int indexspec, bool rejecttoken)
        {
            // i tracks the list position by hand, because the entries are reached through the
            // indexer and not through the loop variable.
            int i = 0;
            savedAIFrameTables.Clear();

            foreach (RecordFlightInfo registration in recordFlightInfoClassesForAI)
            {
                // Hashtable.Clone makes a shallow copy: the snapshot has its own set of keys while
                // sharing the frame values. It therefore keeps the original entries even if the
                // live table is later changed or replaced.
                if (recordFlightInfoClassesForAI != null)
                {
                    //Save AI data first
                    savedAIFrameTables.Add(recordFlightInfoClassesForAI[i].flightinfoHash.tableFlightInfo._hashTable.Clone() as Hashtable);
                    //Load at the given position
                    recordFlightInfoClassesForAI[i].IPs(indexspec, rejecttoken);
                }
                // i advances for every entry, so snapshot i always belongs to list entry i. An
                // empty list leaves savedAIFrameTables empty.
                i += 1;
            }
        }

        /// <summary>
        /// Reloads the main recording and, in AI mode, puts the AI tables back. Unlike
        /// ResumePreInterpolated, it does not reposition afterwards.
        /// </summary>
        public void ResumePreInterpolatedEx()
        {
            // The block is skipped only when instant replay is both active and in use. If either
            // flag is false, the reload runs.
            if (!IsInstantReplayModeActive || !IsInstantReplayModeInUse)
            {
                if (recordFlightInfoClass != null)
                {
                    recordFlightInfoClass.Load();
                }

                if (PlayAI)
                {
                    ResumePreInterpolatedAI();
                }
            }
        }

        /// <summary>
        /// Does the same reload as ResumePreInterpolatedEx, then positions the main recording again
        /// at its FrameValue.
        /// </summary>
        public void ResumePreInterpolated()
        {
            if (!IsInstantReplayModeActive || !IsInstantReplayModeInUse)
            {
                if (recordFlightInfoClass != null)
                {
                    recordFlightInfoClass.Load();
                }

                if (PlayAI)
                {
                    ResumePreInterpolatedAI();
                }

                // This runs after the AI tables are restored. IFR(int) touches only the main
                // recording, so the AI recordings keep the state LoadForInstantReplay gave them.
                if (recordFlightInfoClass != null)
                    IFR(recordFlightInfoClass.FrameValue);
            }
        }

        /// <summary>
        /// Restores each AI recording from the tables saved by IFRSlowMotion. savedAIFrameTables
        /// must hold at least as many entries as recordFlightInfoClassesForAI, or the indexer throws.
        /// </summary>
        public void ResumePreInterpolatedAI()
        {
            int i = 0;

            // Walks the list by position, so it relies on savedAIFrameTables having been filled by
            // IFRSlowMotion in the same list order.
            foreach (RecordFlightInfo registration in recordFlightInfoClassesForAI)
            {
                // The saved Hashtable itself is put back, not a copy. A later IFRSlowMotion that
                // clears savedAIFrameTables only drops the list's references and does not affect
                // the tables the recordings now hold.
                if (recordFlightInfoClassesForAI != null)
                {
                    //Restore AI recorded data
                    recordFlightInfoClassesForAI[i].flightinfoHash.tableFlightInfo._hashTable = savedAIFrameTables[i];

                    // Runs after the table swap, once for each recording in list order.
                    recordFlightInfoClassesForAI[i].LoadForInstantReplay();
                }
                i += 1;
            }
        }

        /// <summary>
        /// Releases the loaded recording. The recording is unloaded only when stopping succeeds,
        /// but path markers are removed and recordFlightInfoClass is cleared in either case.
        /// </summary>
        public void UnLoadRecordFlightInfo()
        {
            // StopPump runs first and on every call, even when nothing is loaded or the link is
            // down.
            StopPump();
            if (isConnectedToSimEngine && recordFlightInfoClass != null)
            {
                if (StopPlayRecordFlightInfo())
                {
                    recordFlightInfoClass.UnLoad();
                }
                // The path markers and track tables are cleared whether or not stopping succeeded,
                // so the display does not keep a recording that is being dropped.
                DisablePathMarkersAndDeleteObjects();
                ClearTrackTables();
                m_SimVar = false;
                // Once this is null, IFR, ResumePreInterpolated and the user-path one-step method
                // do nothing for the main recording until the next load.
                // recordFlightInfoClassesForAI is left unchanged.
                recordFlightInfoClass = null;
            }
        }

        /// <summary>
        /// Saves the initial flight situation of the recording.
        /// </summary>
        private void SaveInitialSituation()
        {
            // Needs recordFlightInfoClass with FilePath and FileName already set.
            // LoadRecordFlightInfoPlayAsAI sets both just before calling this, and before Load
            // runs.
            string tmpFlt = String.Empty;
            // No save is made while IsRecoverySystemActivated is set, and the rest of the method
            // is skipped.
            if (!IsRecoverySystemActivated)
            {
                //''Save Initial Flight Situation to File To be Utilised to Restore After Rewind
                if (recordFlightInfoClass.FilePath.Length > 0) tmpFlt = recordFlightInfoClass.FilePath + "\\" + recordFlightInfoClass.FileName + "Initial" + ".FLT";
                // The file name follows the pattern FilePath\FileNameInitial.FLT. For example,
                // folder C:\Rec and name Flight1 give C:\Rec\Flight1Initial.FLT, the same name
                // LoadFlightSituationForFutureRestore looks for. The third argument is the
                // description stored in the file, and 0 is the flags value.
                simConnect.FlightSave(tmpFlt, null, "quadaTro Replay Initial Flight Situation File." , 0);
            }
        }

        /// <summary>
        /// Loads the initial situation saved by SaveInitialSituation, restoring the pre-playback state on
        /// rewind. Skipped entirely in CLV mode.
        /// </summary>
        public void LoadFlightSituationForFutureRestore()
        {
            if (IsCLVEnabled)
            {
                return;
            }

            string fltFile = string.Empty;
            string fxmlFile = string.Empty;

            // Nothing is loaded before a recording exists or after UnLoadRecordFlightInfo has
            // cleared it.
            if (recordFlightInfoClass != null)
            {
                //Load the saved Initial Flight Situation before Rewind 
                if (recordFlightInfoClass.FilePath.Length > 0) fltFile = recordFlightInfoClass.FilePath + "\\" + recordFlightInfoClass.FileName + "Initial" + ".FLT";
                // An .FXML name is built alongside the .FLT one that SaveInitialSituation writes.
                if (recordFlightInfoClass.FilePath.Length > 0) fxmlFile = recordFlightInfoClass.FilePath + "\\" + recordFlightInfoClass.FileName + "Initial" + ".FXML";

                // Each file is loaded only if it exists on disk. When both exist, both are loaded
                // in turn, .FLT first.
                if (File.Exists(fltFile))
                    simConnect.FlightLoad(fltFile);
                if (File.Exists(fxmlFile))
                    simConnect.FlightLoad(fxmlFile);
            }
        }

        /// <summary>
        /// Starts continuous playback at frame startcust, with the sample rate given by task. task
        /// is parsed into SYSTEMEVENTS, so it must be a member name or a number, or Enum.Parse
        /// throws; an empty task returns before anything is reset.
        /// </summary>
        public void PlayRecordFlightInfo(string task, int startcust)
        {
            if (isConnectedToSimEngine == false || task.Length == 0)
                return;

            //Reset variables
            _ParamSchema.Reset();
            // Per-run state is cleared so nothing carries over from an earlier run: the last wind
            // and precipitation markers go back to -1 and the elevator value to 0.
            _ParamSchema.Restart();

            myInt = 0;

            lastSetNextWind = -1;
            lastSetNextPrecipitation = -1;
            lastElevatorLongPitch = 0;

            prevTimeGND = false;
            // The pump is stopped before the new rate is switched on.
            StopPump();

            // The enum is parsed once and used both for the system event and, through
            // Convert.ToInt32, as the numeric SampleRate. A numeric task and the member name with
            // that value therefore give the same rate.
            SYSTEMEVENTS enumTmp = (SYSTEMEVENTS)Enum.Parse(typeof(SYSTEMEVENTS), task.ToString());

            // setSystemEvent is called once for each non-null AI recording with the same
            // arguments, and each pass also writes the same rate and frame into the main
            // recording.
            if (PlayAI)
            {
                foreach (RecordFlightInfo registration in recordFlightInfoClassesForAI)
                {
                    if (registration != null)
                    {
                        // In AI mode the main recordFlightInfoClass is also given the same rate and frame as
                        // each AI, so both stay in step.
                        setSystemEvent(enumTmp, SIMCONNECT_STATE.ON);

                        registration.SampleRate = Convert.ToInt32(enumTmp);
                        registration.FrameValue = startcust;

                        recordFlightInfoClass.SampleRate = Convert.ToInt32(enumTmp);
                        recordFlightInfoClass.FrameValue = startcust;

                        controlSimPhysics(true);
                        // Each AI recording is started on its own.
                        registration.Play();
                    }
                }
                // The AI path returns here: the main recording is not started and PAUSE_OFF is not
                // sent. An empty list returns having done nothing.
                return;
            }

            // The order matters: rate and frame are stored before Play, and PAUSE_OFF lifts the
            // PAUSE_ON that the load sent on the user path.
            if (recordFlightInfoClass != null)
            {
                setSystemEvent(enumTmp, SIMCONNECT_STATE.ON);

                recordFlightInfoClass.SampleRate = Convert.ToInt32(enumTmp);
                recordFlightInfoClass.FrameValue = startcust;

                SetOperation("PAUSE_OFF", "1", "double");

                m_SimVar5 = false;
                // While the user has taken control of the aircraft, controlSimPhysics is not
                // called here.
                if (IsTakeControlUserPlaneActive == false)
                    controlSimPhysics(true);
                recordFlightInfoClass.Play(); 
            }
        }

        /// <summary>
        /// Same as the other overload, but plays from IDpred and does not call StopPump
        /// first; the user aircraft path is tried before the AI path.
        /// </summary>
        public void PlayRecordFlightInfo(string ident, int IDpred, int indexOf_dic)
        {
            // ident has no length check. An empty ident passes this guard, and Enum.Parse throws
            // after the resets below.
            if (isConnectedToSimEngine == false)
                return;

            //Reset variables
            _ParamSchema.Reset();
            _ParamSchema.Restart();

            myInt = 0;

            lastSetNextWind = -1;
            lastSetNextPrecipitation = -1;
            lastElevatorLongPitch = 0;

            prevTimeGND = false;

            SYSTEMEVENTS enumTmp = (SYSTEMEVENTS)Enum.Parse(typeof(SYSTEMEVENTS), ident.ToString());

            // indexOf_dic is stored as FrameValue, while IDpred goes to Play; the two are separate
            // values.
            if (!PlayAI)
            {
                if (recordFlightInfoClass != null)
                {
                    setSystemEvent(enumTmp, SIMCONNECT_STATE.ON);

                    recordFlightInfoClass.SampleRate = Convert.ToInt32(enumTmp);
                    recordFlightInfoClass.FrameValue = indexOf_dic;

                    SetOperation("PAUSE_OFF", "1", "double");

                    m_SimVar5 = false;

                    if (IsTakeControlUserPlaneActive == false)
                        controlSimPhysics(true);

                    recordFlightInfoClass.Play(IDpred);
                }
                // The user path returns whether or not a recording is loaded, so the AI loop below
                // runs only when PlayAI is set.
                return;
            }
            //For AI
            foreach (RecordFlightInfo registration in recordFlightInfoClassesForAI)
            {
                if (registration != null)
                {
                    setSystemEvent(enumTmp, SIMCONNECT_STATE.ON);

                    registration.SampleRate = Convert.ToInt32(enumTmp);
                    registration.FrameValue = indexOf_dic;
 
                    recordFlightInfoClass.SampleRate = Convert.ToInt32(enumTmp);
                    recordFlightInfoClass.FrameValue = indexOf_dic;

                    controlSimPhysics(true);
                    registration.Play(IDpred);
                }
            }
        }

        /// <summary>
        /// Timer callback: it calls PlaceAllAtFrame only while the main recording is being recorded
        /// or played. When recordFlightInfoClass is null, the timer does nothing, even in AI mode.
        /// </summary>
        private void OnRecordTimer(object sender, ElapsedEventArgs e)
        {
            if (recordFlightInfoClass != null)
            {
                if (recordFlightInfoClass.IsInRecording || recordFlightInfoClass.IsPlaying)
                {
                    PlaceAllAtFrame();
                }
            }
        }

        /// <summary>
        /// Shows the frame for time item without starting continuous playback. In AI mode the AI
        /// aircraft are created on the first call, then each recording's frame is sent to its
        /// object. Otherwise the main recording's frame is sent and the path marker window moves to
        /// item.
        /// </summary>
        public void PlayRecordFlightInfoOneStep(DateTime item)
        {
            if (isConnectedToSimEngine == false)
                return;

            if (PlayAI)
            {
                // Creation happens only while bAIIsCreated is false. Nothing in this file sets it
                // back, so recordings added after the first step get no aircraft from this method.
                if (bAIIsCreated == false)
                {
                    if (recordFlightInfoClassesForAI != null)
                    {
                        // compute data request initial position         
                        int index = 0;
                        // Every field of the struct is assigned before use, which C# requires for
                        // a local struct.
                        SIMCONNECT_DATA_INITPOSITION posInit_message;
                        posInit_message.Altitude = 0;
                        posInit_message.Latitude = 0;
                        posInit_message.Longitude = 0;
                        posInit_message.Pitch = 0;
                        posInit_message.Bank = 0;
                        posInit_message.Heading = 0;
                        posInit_message.OnGround = 0;
                        posInit_message.Airspeed = 0;

                        foreach (RecordFlightInfo registration in recordFlightInfoClassesForAI)
                        {
                            int indexOf_ = -1;
                            List<KeyValuePair<DateTime, KeyValuePair<string, string>>> definition = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();

                            // A recording with no first frame is skipped and no aircraft is
                            // created for it; its index slot is still used up.
                            DictionaryEntry myEntry = registration.GetItemToPlay(out indexOf_, 0, out definition, 60);
                            if (myEntry.Value == null)
                            {
                                index += 1;
                                continue;
                            }

                            RecordFlightInfo.RecordFlightInfoStruct recordedFrame = ((RecordFlightInfo.RecordFlightInfoStruct)myEntry.Value);

                            // The aircraft is spawned at the first recorded position and attitude.
                            // OnGround and Airspeed are set to 0 whatever the frame holds.
                            posInit_message.Altitude = recordedFrame.altitude;
                            posInit_message.Latitude = recordedFrame.latitude;
                            posInit_message.Longitude = recordedFrame.longitude;
                            posInit_message.Pitch = recordedFrame.pitch;
                            posInit_message.Bank = recordedFrame.bank;
                            posInit_message.Heading = recordedFrame.heading;
                            posInit_message.OnGround = 0;
                            posInit_message.Airspeed = 0;
                            // A frame without a title takes the title from
                            // ActualPlaneRecordFlightInfoStructInit. If that title is empty too,
                            // the length checks below create no aircraft for this slot.
                            if (recordedFrame.title == null)
                                recordedFrame.title = ActualPlaneRecordFlightInfoStructInit.title;

                            // When SimVer is 0x0C, the _EX1 call is used, which also takes a
                            // livery: AITitle and AILivery are used when set, otherwise the
                            // recorded title and an empty livery. Other values use the plain call
                            // with the recorded title only, so AITitle and AILivery have no effect
                            // there.
                            if (SimVer == 0x0C)
                            {
                                // The slot index picks the request id, from REQUEST_CreateSnapTag
                                // for 0 up to REQUEST_CreateSnapTag10 for 10. This lets each
                                // creation reply be matched to its slot. Index 11 and higher match
                                // no branch and create nothing.
                                if (index == 0)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[index].AITitle != string.Empty) ? recordFlightInfoClassesForAI[index].AITitle : recordedFrame.title, (recordFlightInfoClassesForAI[index].AILivery != string.Empty) ? recordFlightInfoClassesForAI[index].AILivery : "",
                                            recordFlightInfoClassesForAI[index].TailNumber, posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);
                                }
                                if (index == 1)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[index].AITitle != string.Empty) ? recordFlightInfoClassesForAI[index].AITitle : recordedFrame.title, (recordFlightInfoClassesForAI[index].AILivery != string.Empty) ? recordFlightInfoClassesForAI[index].AILivery : "",
                                            recordFlightInfoClassesForAI[index].TailNumber, posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1);
                                }
                                if (index == 2)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[index].AITitle != string.Empty) ? recordFlightInfoClassesForAI[index].AITitle : recordedFrame.title, (recordFlightInfoClassesForAI[index].AILivery != string.Empty) ? recordFlightInfoClassesForAI[index].AILivery : "",
                                            recordFlightInfoClassesForAI[index].TailNumber, posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2);
                                }
                                if (index == 3)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[index].AITitle != string.Empty) ? recordFlightInfoClassesForAI[index].AITitle : recordedFrame.title, (recordFlightInfoClassesForAI[index].AILivery != string.Empty) ? recordFlightInfoClassesForAI[index].AILivery : "",
                                            recordFlightInfoClassesForAI[index].TailNumber, posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3);
                                }
                                if (index == 4)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[index].AITitle != string.Empty) ? recordFlightInfoClassesForAI[index].AITitle : recordedFrame.title, (recordFlightInfoClassesForAI[index].AILivery != string.Empty) ? recordFlightInfoClassesForAI[index].AILivery : "",
                                            recordFlightInfoClassesForAI[index].TailNumber, posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4);
                                }
                                if (index == 5)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[index].AITitle != string.Empty) ? recordFlightInfoClassesForAI[index].AITitle : recordedFrame.title, (recordFlightInfoClassesForAI[index].AILivery != string.Empty) ? recordFlightInfoClassesForAI[index].AILivery : "",
                                            recordFlightInfoClassesForAI[index].TailNumber, posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5);
                                }
                                if (index == 6)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[index].AITitle != string.Empty) ? recordFlightInfoClassesForAI[index].AITitle : recordedFrame.title, (recordFlightInfoClassesForAI[index].AILivery != string.Empty) ? recordFlightInfoClassesForAI[index].AILivery : "",
                                            recordFlightInfoClassesForAI[index].TailNumber, posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6);
                                }
                                if (index == 7)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[index].AITitle != string.Empty) ? recordFlightInfoClassesForAI[index].AITitle : recordedFrame.title, (recordFlightInfoClassesForAI[index].AILivery != string.Empty) ? recordFlightInfoClassesForAI[index].AILivery : "",
                                            recordFlightInfoClassesForAI[index].TailNumber, posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7);
                                }
                                if (index == 8)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[index].AITitle != string.Empty) ? recordFlightInfoClassesForAI[index].AITitle : recordedFrame.title, (recordFlightInfoClassesForAI[index].AILivery != string.Empty) ? recordFlightInfoClassesForAI[index].AILivery : "",
                                            recordFlightInfoClassesForAI[index].TailNumber, posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8);
                                }
                                if (index == 9)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[index].AITitle != string.Empty) ? recordFlightInfoClassesForAI[index].AITitle : recordedFrame.title, (recordFlightInfoClassesForAI[index].AILivery != string.Empty) ? recordFlightInfoClassesForAI[index].AILivery : "",
                                            recordFlightInfoClassesForAI[index].TailNumber, posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9);
                                }
                                if (index == 10)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[index].AITitle != string.Empty) ? recordFlightInfoClassesForAI[index].AITitle : recordedFrame.title, (recordFlightInfoClassesForAI[index].AILivery != string.Empty) ? recordFlightInfoClassesForAI[index].AILivery : "",
                                            recordFlightInfoClassesForAI[index].TailNumber, posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10);
                                }
                            }
                            else
                            {
                                // Same eleven-slot mapping of index to request id as the _EX1
                                // branch.
                                if (index == 0)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft(recordedFrame.title, recordFlightInfoClassesForAI[index].TailNumber,
                                                    posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);
                                }
                                if (index == 1)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft(recordedFrame.title, recordFlightInfoClassesForAI[index].TailNumber,
                                                    posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1);
                                }
                                if (index == 2)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft(recordedFrame.title, recordFlightInfoClassesForAI[index].TailNumber,
                                                    posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2);
                                }
                                if (index == 3)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft(recordedFrame.title, recordFlightInfoClassesForAI[index].TailNumber,
                                                    posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3);
                                }
                                if (index == 4)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft(recordedFrame.title, recordFlightInfoClassesForAI[index].TailNumber,
                                                    posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4);
                                }
                                if (index == 5)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft(recordedFrame.title, recordFlightInfoClassesForAI[index].TailNumber,
                                                    posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5);
                                }
                                if (index == 6)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft(recordedFrame.title, recordFlightInfoClassesForAI[index].TailNumber,
                                                    posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6);
                                }
                                if (index == 7)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft(recordedFrame.title, recordFlightInfoClassesForAI[index].TailNumber,
                                                    posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7);
                                }
                                if (index == 8)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft(recordedFrame.title, recordFlightInfoClassesForAI[index].TailNumber,
                                                    posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8);
                                }
                                if (index == 9)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft(recordedFrame.title, recordFlightInfoClassesForAI[index].TailNumber,
                                                    posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9);
                                }
                                if (index == 10)
                                {
                                    if (recordedFrame.title.Length > 0)
                                        simConnect.AICreateNonATCAircraft(recordedFrame.title, recordFlightInfoClassesForAI[index].TailNumber,
                                                    posInit_message, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10);
                                }
                            }
                            // index advances even when creation was skipped because of an empty
                            // title, so slot numbers stay tied to list positions.
                            index += 1;
                        }
                        // The flag is set after the loop whether or not any creation call was
                        // made, including when the list is empty.
                        bAIIsCreated = true;
                    }
                }
                // N counts recordings in list order and picks AIObjectID, AIObjectID1 up to
                // AIObjectID10, following the same position scheme as creation. Unlike creation, a
                // null recording or a missing frame ends the loop with break, so later recordings
                // are not updated on this step.
                int N = 0;
                foreach (RecordFlightInfo registration in recordFlightInfoClassesForAI)
                {
                    if (registration == null) break;

                    int indexOf_ = -1;
                    List<KeyValuePair<DateTime, KeyValuePair<string, string>>> definition;
                    // Physics control is set again for each recording before its frame is read.
                    controlSimPhysics(true);
                    DictionaryEntry myEntry = registration.GetItemToPlay(item, out indexOf_, out definition);
                    if (myEntry.Value == null)
                        break;
                    RoundV1Format(((RecordFlightInfo.RecordFlightInfoStruct)myEntry.Value));
                    // Positions 11 and higher match no branch: their frames are read and their
                    // events handled, but nothing is sent to an aircraft.
                    if (N == 0)
                        SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, ((RecordFlightInfo.RecordFlightInfoStruct)myEntry.Value), AIObjectID, true);
                    if (N == 1)
                        SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, ((RecordFlightInfo.RecordFlightInfoStruct)myEntry.Value), AIObjectID1, true);
                    if (N == 2)
                        SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, ((RecordFlightInfo.RecordFlightInfoStruct)myEntry.Value), AIObjectID2, true);
                    if (N == 3)
                        SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, ((RecordFlightInfo.RecordFlightInfoStruct)myEntry.Value), AIObjectID3, true);
                    if (N == 4)
                        SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, ((RecordFlightInfo.RecordFlightInfoStruct)myEntry.Value), AIObjectID4, true);
                    if (N == 5)
                        SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, ((RecordFlightInfo.RecordFlightInfoStruct)myEntry.Value), AIObjectID5, true);
                    if (N == 6)
                        SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, ((RecordFlightInfo.RecordFlightInfoStruct)myEntry.Value), AIObjectID6, true);
                    if (N == 7)
                        SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, ((RecordFlightInfo.RecordFlightInfoStruct)myEntry.Value), AIObjectID7, true);
                    if (N == 8)
                        SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, ((RecordFlightInfo.RecordFlightInfoStruct)myEntry.Value), AIObjectID8, true);
                    if (N == 9)
                        SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, ((RecordFlightInfo.RecordFlightInfoStruct)myEntry.Value), AIObjectID9, true);
                    if (N == 10)
                        SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, ((RecordFlightInfo.RecordFlightInfoStruct)myEntry.Value), AIObjectID10, true);
                    // A null event list is replaced with an empty one, so a recording that reaches
                    // this point never leaves lastShownFrameEvents null.
                    if (definition == null)
                        definition = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
                    else
                    {
                        foreach (KeyValuePair<DateTime, KeyValuePair<string, string>> DEFINITION in definition)
                        {
                            if (DEFINITION.Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.DYNAMICTEXT.ToString())
                            {
                                // dynamicTextType must name a SIMCONNECT_TEXT_TYPE member, or Enum.Parse
                                // throws. Scrolling text is sent with 0 as the duration argument;
                                // other types use dynamicTextDuration.
                                SIMCONNECT_TEXT_TYPE messageType = (SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), dynamicTextType);
                                // A DYNAMICTEXT event with empty text shows nothing.
                                if (DEFINITION.Value.Value.Length > 0)
                                {
                                    // The check is on the member's name, so any
                                    // SIMCONNECT_TEXT_TYPE member whose name contains SCROLL takes
                                    // the zero-duration branch. For example, SCROLL_RED gets 0,
                                    // while PRINT_RED gets dynamicTextDuration.
                                    if (!messageType.ToString().Contains("SCROLL"))
                                        simConnect.Text((SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), dynamicTextType),
                                            dynamicTextDuration, null, DEFINITION.Value.Value);
                                    else
                                        simConnect.Text((SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), dynamicTextType),
                                            0, null, DEFINITION.Value.Value);
                                }
                            }
                        }
                    }
                    // In AI mode each recording overwrites this in turn, so after the loop it
                    // holds the events of the last recording that got this far.
                    lastShownFrameEvents = definition;

                    // The handler is raised once for each recording, with that recording's frame
                    // index and the DateTime key of its frame.
                    if (infoPlayFrameHandlers != null)
                        infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(indexOf_, (DateTime)myEntry.Key));
                    N += 1;
                }
            }
            else
            {
                if (recordFlightInfoClass == null)
                    return;

                int indexOf;
                // The play-by-one flag is turned off while this frame is sent, then set back to
                // its saved value at the end.
                bool save = IsRecordFlightInfoPlayByOneEnabled;
                IsRecordFlightInfoPlayByOneEnabled = false;
                controlSimPhysics(true);
                DictionaryEntry myItem;
                List<KeyValuePair<DateTime, KeyValuePair<string, string>>> definition;
                // With frame-by-frame video rendering on, an interpolated frame is requested.
                // Otherwise an exact frame is looked up first, and the interpolated lookup below
                // is used when no frame exists for item.
                if (IsVideoRenderingFrameByFrameEnabled == false)
                    myItem = recordFlightInfoClass.GetItemToPlay(item, out indexOf, out definition);
                else
                    myItem = recordFlightInfoClass.GetItemToPlayInterpolated(item, out indexOf, out definition);
                if (myItem.Value == null)
                    myItem = recordFlightInfoClass.GetItemToPlayInterpolated(item, out indexOf, out definition);

                // Uses the overload without an object id, unlike the AI path, which names
                // AIObjectID and its numbered siblings.
                SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, myItem.Value, true);
                // The path marker window follows the requested time item, not the key of the frame
                // that was found.
                UpdatePathMarkerWindowAt(item);
                if (definition == null)
                    definition = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
                else
                {
                    foreach (KeyValuePair<DateTime, KeyValuePair<string, string>> DEFINITION in definition)
                    {
                        if (DEFINITION.Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.DYNAMICTEXT.ToString())
                        {
                            SIMCONNECT_TEXT_TYPE messageType = (SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), dynamicTextType);
                            if (DEFINITION.Value.Value.Length > 0)
                            {
                                if (!messageType.ToString().Contains("SCROLL"))
                                    simConnect.Text((SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), dynamicTextType),
                                       dynamicTextDuration, null, DEFINITION.Value.Value);
                                else
                                    simConnect.Text((SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), dynamicTextType),
                                       0, null, DEFINITION.Value.Value);
                            }
                        }
                    }
                }
                // As in the AI path, the frame's events, or an empty list, replace the ones shown
                // before.
                lastShownFrameEvents = definition;
                if (infoPlayFrameHandlers != null)
                    infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(indexOf, (DateTime)myItem.Key));
                IsRecordFlightInfoPlayByOneEnabled = save;
                // Physics control is set again after the flag is restored, matching the call made
                // before the frame was read.
                controlSimPhysics(true);
            }
        }

        /// <summary>
        /// Shows one frame of the instant-replay recording at time item. The FRAME system event is
        /// switched on before the null check, so it is turned on even when no replay recording
        /// exists.
        /// </summary>
        public void PlayInstantReplayFlightInfoOneStep(DateTime item)
        {
            if (isConnectedToSimEngine == false)
                return;

            simConnect.SetSystemEventState(SYSTEMEVENTS.FRAME, SIMCONNECT_STATE.ON);
            if (instantReplayRecordFlightInfoClass == null)
                return;

            int indexOf;
            List<KeyValuePair<DateTime, KeyValuePair<string, string>>> definition;
            DictionaryEntry myItem = instantReplayRecordFlightInfoClass.GetItemToPlay(item, out indexOf, out definition);
            // Only a found frame stops the pump, is sent and raises the handler. A miss leaves the
            // pump running and raises no event.
            if (myItem.Value != null)
            {
                StopPump();
                // The last argument is false here, while the normal one-step path passes true.
                SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, myItem.Value, false);
                if (infoPlayFrameHandlers != null)
                    infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(indexOf, (DateTime)myItem.Key));
                controlSimPhysics(true);
            }
        }
    }
}
