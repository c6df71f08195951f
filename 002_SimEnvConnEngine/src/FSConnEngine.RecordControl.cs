/*
 * Records and plays back flight data through SimConnect for this partial engine class: ordinary
 * recordings, a separate instant-replay recorder, a recovery recording, and playback of several
 * tracks as AI aircraft. The start methods request the user aircraft's init data and switch a
 * system event on at the chosen sample rate. They then build a RecordFlightInfo and, on a
 * background STA thread, wait for the aircraft title, register data definitions picked by
 * substrings of that title, and call Record. The stop methods switch FRAME on, switch the
 * sample-rate event off, and pass StopRecord 0 when FrameValue is set, or a measured rate when
 * FrameValue is -1. Shared state lives in fields such as recordFlightInfoClass,
 * instantReplayRecordFlightInfoClass, recordFlightInfoClassesForAI, the AIObjectID slots and
 * bAIIsCreated, and OnFourSeconds reads that state on each call.
 */
using System;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.FlightSimulator.SimConnect;
using Timer = System.Timers.Timer;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Pauses or resumes whichever player is active. AI mode pauses every AI track, an active
        /// instant replay pauses only that recorder, and otherwise the main recorder is paused.
        /// </summary>
        public void PausePlayRecordFlightInfo()
        {
            // When disconnected, nothing changes, including the playback fields below.
            if (!isConnectedToSimEngine) return;

            // Resets these playback fields before any check on recordFlightInfoClass, so they are cleared
            // even when no recorder exists.
            lastFlapsBand = -1;
            lastGearCommand = -1;
            lastSpoilerLeverPercent = 0;
            lastSpoilerArmed = false;

            // The instant-replay and AI recorders are reached only when the main recorder also
            // exists, so a null recordFlightInfoClass blocks all three branches.
            if (recordFlightInfoClass == null) return;

            // The branches are exclusive: in AI mode an active instant replay is not touched, even
            // if it is set.
            if (PlayAI)
            {
                foreach (var TP in recordFlightInfoClassesForAI) TP.PausePlay();
            }
            else if (instantReplayRecordFlightInfoClass != null && instantReplayRecordFlightInfoClass.IsInstantReplayModeActive)
                instantReplayRecordFlightInfoClass.PausePlay();
            else
                recordFlightInfoClass.PausePlay();

            // PAUSE_ON goes to the simulator only outside AI mode, so pausing AI tracks leaves the
            // sim itself running.
            if (!PlayAI) SetOperation("PAUSE_ON", "1", "double");
        }

        /// <summary>
        /// Stops playback and undoes what playback set up. It returns true only when connected and
        /// a main recorder exists; otherwise it returns false and changes nothing.
        /// </summary>
        public bool StopPlayRecordFlightInfo()
        {
            if (!isConnectedToSimEngine) return false;

            if (recordFlightInfoClass != null)
            {
                // _InvocationTests is disposed and then both it and messageTests are set to null
                // together, so later code sees both cleared.
                if (_InvocationTests != null)
                {
                    _InvocationTests.Dispose();
                    _InvocationTests = null;
                    messageTests = null;
                }

                // StopPump runs before the sample-rate event is switched off.
                StopPump();

                // SampleRate holds the enum's integer value. ToString gives its digits, and
                // Enum.Parse accepts a numeric string, so a stored value of, say, 3 maps back to
                // the SYSTEMEVENTS member with value 3.
                setSystemEvent((SYSTEMEVENTS)Enum.Parse(typeof(SYSTEMEVENTS), recordFlightInfoClass.SampleRate.ToString()),
                    SIMCONNECT_STATE.OFF);

                // Outside AI mode only the main recorder's StopPlay is called, and no AI objects
                // are removed.
                if (!PlayAI)
                {
                    recordFlightInfoClass.StopPlay();
                }
                else
                {
                    // i is the track's position in recordFlightInfoClassesForAI. Positions 0 to 10
                    // map to AIObjectID, AIObjectID1 … AIObjectID10 and the matching
                    // REQUEST_CreateSnapTag values, the same mapping OnFourSeconds used when
                    // creating them.
                    int i = 0;
                    foreach (var TP in recordFlightInfoClassesForAI)
                    {
                        // Every track is stopped, whatever its position. A track past position 10
                        // is stopped, but no AI object is removed for it.
                        TP.StopPlay();
                        if (i == 0)
                        {
                            // Position 0 uses the unnumbered AIObjectID and REQUEST_CreateSnapTag,
                            // and numbered slots begin at position 1.
                            simConnect.AIRemoveObject(AIObjectID,
                                RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);
                            bAIIsCreated = false;
                        }

                        if (i == 1)
                        {
                            simConnect.AIRemoveObject(AIObjectID1,
                                RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1);
                            bAIIsCreated = false;
                        }

                        if (i == 2)
                        {
                            simConnect.AIRemoveObject(AIObjectID2,
                                RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2);
                            bAIIsCreated = false;
                        }

                        if (i == 3)
                        {
                            simConnect.AIRemoveObject(AIObjectID3,
                                RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3);
                            bAIIsCreated = false;
                        }

                        if (i == 4)
                        {
                            simConnect.AIRemoveObject(AIObjectID4,
                                RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4);
                            bAIIsCreated = false;
                        }

                        if (i == 5)
                        {
                            simConnect.AIRemoveObject(AIObjectID5,
                                RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5);
                            bAIIsCreated = false;
                        }

                        if (i == 6)
                        {
                            simConnect.AIRemoveObject(AIObjectID6,
                                RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6);
                        }

                        if (i == 7)
                        {
                            simConnect.AIRemoveObject(AIObjectID7,
                                RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7);
                        }

                        if (i == 8)
                        {
                            simConnect.AIRemoveObject(AIObjectID8,
                                RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8);
                        }

                        if (i == 9)
                        {
                            simConnect.AIRemoveObject(AIObjectID9,
                                RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9);
                        }

                        if (i == 10)
                        {
                            simConnect.AIRemoveObject(AIObjectID10,
                                RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10);
                        }

                        // After the loop bAIIsCreated is false whatever the count. So if playback
                        // resumes at a FOURSECS sample rate, OnFourSeconds creates the AI aircraft
                        // again.
                        bAIIsCreated = false;
                        i++;
                    }
                }

                // Runs on both branches, after the tracks have been stopped.
                controlSimPhysics(false);

                // Sends an empty string with the green print type.
                simConnect_Text(SIMCONNECT_TEXT_TYPE.PRINT_GREEN, string.Empty);

                // True means a recorder existed and the stop sequence ran; it does not report
                // whether any AI object removal succeeded.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts a recording in the instant-replay recorder, kept apart from
        /// recordFlightInfoClass. Unlike StartRecordFlightInfo, it leaves the pause state, triggers
        /// and record mode alone and never calls SaveFlightAndStartRecording.
        /// </summary>
        public void StartRecordFlightInfoInstantReplay(string FilePath, string FileName, SYSTEMEVENTS SampleRate,
            int FrameValue)
        {
            // Disconnected calls return at once, before any request or recorder is created.
            if (!isConnectedToSimEngine) return;

            // Asks for the init definition on the user aircraft only, as a radius of 0 with
            // SIMCONNECT_SIMOBJECT_TYPE.USER limits the reply to that object.
            simConnect.RequestDataOnSimObjectType(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoInit,
                RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructInit, 0, SIMCONNECT_SIMOBJECT_TYPE.USER);

            // Blocks the calling thread for one second after the request before going on.
            Thread.Sleep(1000);

            // simFrameRate is zeroed here, and StopRecordFlightInfoInstantReplay later passes it
            // to StopRecord when FrameValue is -1.
            simFrameRate = 0;

            // The chosen sample-rate event is switched on before the recorder exists; the stop
            // method switches the same event off by parsing SampleRate back.
            setSystemEvent(SampleRate, SIMCONNECT_STATE.ON);

            // The recorder keeps the enum's integer value as its sample rate, along with the
            // caller's FrameValue.
            instantReplayRecordFlightInfoClass = new RecordFlightInfo(Convert.ToInt32(SampleRate), FrameValue);

            // The replay recorder raises RecordedFlightInfo into OnRecordedFramesCounted; nothing else is
            // subscribed here.
            instantReplayRecordFlightInfoClass.RecordedFlightInfo += OnRecordedFramesCounted;

            controlSimPhysics(false);

            // FileName and FilePath are set on the calling thread, before the background thread
            // can reach Record.
            instantReplayRecordFlightInfoClass.FileName = FileName;
            instantReplayRecordFlightInfoClass.FilePath = FilePath;

            // Title-based registration and Record run on this thread, so the method returns while
            // the title is still being awaited.
            Thread thread = new Thread(() =>
            {
                // Spins without sleeping until another path fills in the title. If no title ever
                // arrives, the loop does not end and Record is never reached.
                do
                {
                } while (ActualPlaneRecordFlightInfoStructInit.title == null);

                isOrniTitle = false;

                if (ActualPlaneRecordFlightInfoStructInit.title != null)
                {
                    // ToLower makes the match case-insensitive, so a title holding "HX" or "h1"
                    // anywhere matches. Such titles also get the heli input registration further
                    // down.
                    if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("h1") ||
                        ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("hx"))
                        RegisterDataDefineVarDefaultHeli<RecordFlightInfo.RecordFlightInfoStructDefaultHeli>(
                            RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultHeli,
                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultHeli,
                            typeof(RecordFlightInfo));
                }

                // The CLV definition and the base RecordFlightInfoStruct definition are registered
                // for every aircraft, before any title-specific registration.
                RegisterDataDefineCLV<RecordFlightInfo.RecordFlightInfoStructCLV>(
                    RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCLV,
                    RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCLV,
                    typeof(RecordFlightInfo));
                // The base registration passes false as its fifth argument and IsCLVEnabled as its
                // last.
                RegisterDataDefineVar<RecordFlightInfo.RecordFlightInfoStruct>(
                    RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                    RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo), false,
                    IsCLVEnabled);

                // Each title test is a separate if, so a title that matches several substrings
                // gets every matching registration, in the order written. A "fenix" match
                // registers the same definition a second time with true as the fifth argument.
                if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("fenix"))
                    RegisterDataDefineVar<RecordFlightInfo.RecordFlightInfoStruct>(
                        RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                        RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo), true,
                        IsCLVEnabled);

                if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("orni"))
                {
                    // Set before the registration call, so isOrniTitle is already true while
                    // the call runs. It is cleared at the start of every run of the thread, so it
                    // never carries over from a previous aircraft.
                    isOrniTitle = true;
                    RegisterDataDefineVar<RecordFlightInfo.RecordFlightInfoStruct>(
                        RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                        RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo), false,
                        IsCLVEnabled);
                }

                // These titles get the heli input registration on top of the default heli
                // registration made above.
                if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("h1") ||
                    ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("hx"))
                    RegisterDataDefineVarHeliInput<RecordFlightInfo.RecordFlightInfoStruct>(
                        RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                        RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo));

                // Record is called only after all registrations for this title are done.
                instantReplayRecordFlightInfoClass.Record();
            });
            // SetApartmentState has to be called before Start, and calling it on a started thread
            // throws.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Starts a recording into a fresh main recorder at the FRAME rate. No init request, title
        /// wait or background thread is used, so Record runs straight away on the calling thread.
        /// </summary>
        public void StartRecordRecovery(string FilePath, string FileName)
        {
            if (isConnectedToSimEngine)
            {
                // Clears the trigger flag and the frame-rate sums, so values from an earlier
                // recording don't reach AverageSimFrameRate or StopRecord.
                triggerFired = false;
                simRateSum = 0;
                simFrameRate = 0;

                // Recovery always samples on FRAME; StopRecordRecovery switches FRAME on and then
                // switches off whichever event the recorder's SampleRate parses to.
                setSystemEvent(SYSTEMEVENTS.FRAME, SIMCONNECT_STATE.ON);

                // Fixed constructor arguments are used here instead of a caller-chosen sample rate
                // and frame value.
                recordFlightInfoClass = new RecordFlightInfo(550, 60);

                // Physics control and unpausing are skipped when isSimPaused is set, so a recovery
                // started in that state leaves the sim's pause state as it was.
                if (!isSimPaused)
                {
                    controlSimPhysics(false);

                    SetOperation("PAUSE_OFF", "1", "double");
                }

                // Triggers are switched off for recovery; triggerAltitude and the opposite-trigger
                // fields keep whatever an earlier StartRecordFlightInfo stored.
                RecordMode = "0";

                triggerEnabled = false;
                triggerAbove = false;

                recordFlightInfoClass.FileName = FileName;
                recordFlightInfoClass.FilePath = FilePath;

                // Record is called before SaveFlightAndStartRecording, the same order as in
                // StartRecordFlightInfo's thread.
                recordFlightInfoClass.Record();

                SaveFlightAndStartRecording(SYSTEMEVENTS.FRAME);

                // isRecoveryRecording is true while a recovery recording runs; StopRecordRecovery
                // clears it.
                isRecoveryRecording = true;
            }
        }

        /// <summary>
        /// Starts a normal recording into recordFlightInfoClass, storing the trigger settings and
        /// record mode for later use. Registration, Record and SaveFlightAndStartRecording run on a
        /// background thread once the aircraft title is known.
        /// </summary>
        public void StartRecordFlightInfo(string FilePath, string FileName, SYSTEMEVENTS SampleRate, int FrameValue,
            bool _TriggerEnabled, bool _TriggerAbove, int _TriggerAltitude, bool _OppositeTriggerEnabled, bool _OppositeTriggerAbove,
            int _OppositeTriggerAltitude, string _RecordMode)
        {
            // Disconnected calls return before any request, state reset or recorder creation.
            if (!isConnectedToSimEngine) return;

            simConnect.RequestDataOnSimObjectType(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoInit,
                RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructInit, 0, SIMCONNECT_SIMOBJECT_TYPE.USER);

            // Gives the init request one second before the title is read directly below.
            Thread.Sleep(1000);

            // A new recording starts with no trigger fired.
            triggerFired = false;

            // simRateSum is the numerator AverageSimFrameRate divides by the entry count at stop,
            // so it restarts from zero with each recording.
            simRateSum = 0;
            simFrameRate = 0;

            setSystemEvent(SampleRate, SIMCONNECT_STATE.ON);

            // Replaces any earlier main recorder; the earlier instance's recording state is not
            // checked.
            recordFlightInfoClass = new RecordFlightInfo(Convert.ToInt32(SampleRate), FrameValue);

            // The title may still be null here. If it is, the default heli registration is skipped
            // for this recording, because the background thread below does not repeat it.
            if (ActualPlaneRecordFlightInfoStructInit.title != null)
            {
                if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("h1") ||
                    ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("hx"))
                    RegisterDataDefineVarDefaultHeli<RecordFlightInfo.RecordFlightInfoStructDefaultHeli>(
                        RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultHeli,
                        RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultHeli,
                        typeof(RecordFlightInfo));
            }

            // Unlike recovery, the pause is always released here, whatever isSimPaused holds.
            controlSimPhysics(false);

            SetOperation("PAUSE_OFF", "1", "double");

            // The record mode, both trigger sets and their altitudes are kept in fields for
            // whatever code reads them during recording.
            RecordMode = _RecordMode;

            triggerEnabled = _TriggerEnabled;
            triggerAbove = _TriggerAbove;
            triggerAltitude = _TriggerAltitude;

            oppositeTriggerEnabled = _OppositeTriggerEnabled;

            oppositeTriggerAbove = _OppositeTriggerAbove;

            oppositeTriggerAltitude = _OppositeTriggerAltitude;

            // File name and path are set before the thread starts, so they are in place when
            // Record runs.
            recordFlightInfoClass.FileName = FileName;
            recordFlightInfoClass.FilePath = FilePath;

            // Same wait-then-register sequence as the instant replay thread, except that the
            // default heli registration was done earlier on the calling thread.
            Thread thread = new Thread(() =>
            {
                // Busy-waits for the title without sleeping; nothing below runs until it is
                // non-null.
                do
                {
                } while (ActualPlaneRecordFlightInfoStructInit.title == null);

                // Cleared first so that only an "orni" title below sets it again.
                isOrniTitle = false;

                RegisterDataDefineCLV<RecordFlightInfo.RecordFlightInfoStructCLV>(
                    RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructCLV,
                    RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCLV,
                    typeof(RecordFlightInfo));
                RegisterDataDefineVar<RecordFlightInfo.RecordFlightInfoStruct>(
                    RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                    RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo), false,
                    IsCLVEnabled);

                // A "fenix" match registers the base definition again, this time with true as the
                // fifth argument.
                if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("fenix"))
                    RegisterDataDefineVar<RecordFlightInfo.RecordFlightInfoStruct>(
                        RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                        RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo), true,
                        IsCLVEnabled);

                if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("orni"))
                {
                    isOrniTitle = true;
                    RegisterDataDefineVar<RecordFlightInfo.RecordFlightInfoStruct>(
                        RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                        RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo), false,
                        IsCLVEnabled);
                }

                // Helicopter input registration is added last, after any fenix or orni
                // registration.
                if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("h1") ||
                    ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("hx"))
                    RegisterDataDefineVarHeliInput<RecordFlightInfo.RecordFlightInfoStruct>(
                        RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                        RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, typeof(RecordFlightInfo));

                // The recorder starts, and only then are the flight saved and recording started at
                // the caller's sample rate.
                recordFlightInfoClass.Record();

                SaveFlightAndStartRecording(SampleRate);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Resumes recording into the existing main recorder at a possibly new sample rate and
        /// frame value, creating a recorder only when none exists. A recorder created here gets no
        /// FileName or FilePath from this method.
        /// </summary>
        public void ContinueRecordFlightInfo(SYSTEMEVENTS systemEvent, int frameValue)
        {
            if (isConnectedToSimEngine)
            {
                // The event is switched on both before and after the null check; both calls pass
                // the same arguments.
                setSystemEvent(systemEvent, SIMCONNECT_STATE.ON);

                // An existing recorder keeps its recorded data, and only its rate and frame value
                // are replaced below.
                if (recordFlightInfoClass == null)
                    recordFlightInfoClass = new RecordFlightInfo(Convert.ToInt32(systemEvent), frameValue);

                setSystemEvent(systemEvent, SIMCONNECT_STATE.ON);

                // Stores the enum's integer value, so stop methods can parse it back to the same
                // SYSTEMEVENTS member.
                recordFlightInfoClass.SampleRate = Convert.ToInt32(systemEvent);

                recordFlightInfoClass.FrameValue = frameValue;

                SaveFlightAndStartRecording(systemEvent);
            }
        }

        /// <summary>
        /// Stops the instant-replay recorder and saves its data through StopRecord. It returns true
        /// only when that recorder was recording or playing and holds at least one entry.
        /// </summary>
        public bool StopRecordFlightInfoInstantReplay(bool _IsFirst)
        {
            if (!isConnectedToSimEngine) return false;

            if (instantReplayRecordFlightInfoClass == null) return false;

            // FRAME is switched on first. If the recorder's SampleRate parses to FRAME as well,
            // the OFF call below switches it off again.
            setSystemEvent(SYSTEMEVENTS.FRAME, SIMCONNECT_STATE.ON);

            if (instantReplayRecordFlightInfoClass.IsInRecording || instantReplayRecordFlightInfoClass.IsPlaying)
            {
                // Recording from the simulator stops before the event is switched off and the
                // table is checked.
                StopRecordingFromSimulator();

                setSystemEvent(
                    (SYSTEMEVENTS)Enum.Parse(typeof(SYSTEMEVENTS),
                        instantReplayRecordFlightInfoClass.SampleRate.ToString()), SIMCONNECT_STATE.OFF);

                // An empty table returns false before StopRecord, so nothing is saved and physics
                // control is not called.
                if (instantReplayRecordFlightInfoClass.flightinfoHash.tableFlightInfo.Count == 0) return false;

                // A FrameValue of -1 means no fixed frame count. StopRecord then gets simFrameRate
                // here, while the other stop methods use AverageSimFrameRate's average.
                if (instantReplayRecordFlightInfoClass.FrameValue != -1)
                    instantReplayRecordFlightInfoClass.StopRecord(0, _IsFirst, CLVList, IsCLVEnabled);
                else
                    instantReplayRecordFlightInfoClass.StopRecord((int)simFrameRate, _IsFirst, CLVList, IsCLVEnabled);

                return true;
            }

            // This runs only when the recorder was neither recording nor playing, and FRAME stays
            // switched on.
            controlSimPhysics(false);
            return false;
        }

        /// <summary>
        /// Stops a recovery recording the same way StopRecordFlightInfo does, passing false for the
        /// first-flag. It returns true only after StopRecord completes and isRecoveryRecording is
        /// cleared.
        /// </summary>
        public bool StopRecordRecovery()
        {
            // Every exception is swallowed, and the method then returns false, as it does through
            // the early exits.
            try
            {
                if (!isConnectedToSimEngine) return false;

                if (recordFlightInfoClass == null) return false;

                // FRAME is switched on before the state check, and it stays on when the method
                // returns early below.
                setSystemEvent(SYSTEMEVENTS.FRAME, SIMCONNECT_STATE.ON);

                // Idle recorder: physics control is called and false returned, without stopping
                // anything or touching isRecoveryRecording.
                if (!recordFlightInfoClass.IsInRecording && !recordFlightInfoClass.IsPlaying)
                {
                    controlSimPhysics(false);

                    return false;
                }

                StopRecordingFromSimulator();

                setSystemEvent(
                    (SYSTEMEVENTS)Enum.Parse(typeof(SYSTEMEVENTS), recordFlightInfoClass.SampleRate.ToString()),
                    SIMCONNECT_STATE.OFF);

                // An empty recording returns false and leaves isRecoveryRecording set.
                if (recordFlightInfoClass.flightinfoHash.tableFlightInfo.Count == 0) return false;

                // A FrameValue other than -1 passes 0 as the rate; -1 passes the truncated
                // average, so an average of 2.9 becomes 2.
                if (recordFlightInfoClass.FrameValue != -1)
                {
                    recordFlightInfoClass.StopRecord(0, false, CLVList, IsCLVEnabled);
                }
                else
                {
                    var res = AverageSimFrameRate();

                    recordFlightInfoClass.StopRecord((int)res, false, CLVList, IsCLVEnabled);
                }

                // Cleared only after StopRecord returns. If StopRecord throws, the catch returns
                // false and the flag stays set.
                isRecoveryRecording = false;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stops the main recording and saves it through StopRecord with the caller's first-flag.
        /// It returns true only when the recorder was active and its table held entries.
        /// </summary>
        public bool StopRecordFlightInfo(bool _IsFirst)
        {
            if (!isConnectedToSimEngine) return false;

            if (recordFlightInfoClass == null) return false;

            // FRAME is left on whether or not a stop happens.
            setSystemEvent(SYSTEMEVENTS.FRAME, SIMCONNECT_STATE.ON);

            if (recordFlightInfoClass.IsInRecording || recordFlightInfoClass.IsPlaying)
            {
                StopRecordingFromSimulator();

                setSystemEvent(
                    (SYSTEMEVENTS)Enum.Parse(typeof(SYSTEMEVENTS), recordFlightInfoClass.SampleRate.ToString()),
                    SIMCONNECT_STATE.OFF);

                // An empty table returns false before StopRecord, so nothing is saved and physics
                // control is skipped.
                if (recordFlightInfoClass.flightinfoHash.tableFlightInfo.Count == 0) return false;

                // With FrameValue -1 the recorded average frame rate is passed, truncated by the
                // int cast; otherwise StopRecord gets 0.
                if (recordFlightInfoClass.FrameValue == -1)
                {
                    var res = AverageSimFrameRate();
                    recordFlightInfoClass.StopRecord((int)res, _IsFirst, CLVList, IsCLVEnabled);
                }
                else
                {
                    recordFlightInfoClass.StopRecord(0, _IsFirst, CLVList, IsCLVEnabled);
                }

                return true;
            }

            // Reached only when the recorder was neither recording nor playing.
            controlSimPhysics(false);
            return false;
        }

        /// <summary>
        /// Reads recordFlightInfoClass without a null check, so callers must have checked it first,
        /// as both stop methods do.
        /// </summary>
        private double AverageSimFrameRate()
        {
            // A null table falls back to simFrameRate. A table with no entries makes count zero, so
            // the double division gives infinity or NaN; the stop methods return before calling
            // this in that case.
            if (recordFlightInfoClass.flightinfoHash.tableFlightInfo == null)
                return simFrameRate;

            var count = recordFlightInfoClass.flightinfoHash.tableFlightInfo.Count;
            // Average per recorded sample, e.g. simRateSum 1200 over 400 entries gives 3.
            return simRateSum / count;
        }

        /// <summary>
        /// Forwards to the base handler and adds nothing, and the next two overrides do the same.
        /// </summary>
        public override void OnAircraftLoaded(SimEnvEventArgs e)
        {
            base.OnAircraftLoaded(e);
        }

        public override void OnFlightLoaded(SimEnvEventArgs e)
        {
            base.OnFlightLoaded(e);
        }

        public override void OnFlightSaved(SimEnvEventArgs e)
        {
            base.OnFlightSaved(e);
        }

        /// <summary>
        /// Does its work only when the main recorder samples at FOURSECS. While recording, each
        /// call requests a data sample; while playing, the first call creates the AI aircraft and
        /// every call places them.
        /// </summary>
        public override void OnFourSeconds(SimEnvEventArgs e)
        {
            base.OnFourSeconds(e);

            // Nothing runs when there is no recorder, or when isSimPaused is set.
            if (recordFlightInfoClass == null || isSimPaused) return;

            // SampleRate stores the enum's integer, so the comparison is with FOURSECS converted
            // the same way.
            if (recordFlightInfoClass.SampleRate.Equals(Convert.ToInt32(SYSTEMEVENTS.FOURSECS)))
            {
                if (recordFlightInfoClass.IsInRecording || recordFlightInfoClass.IsPlaying)
                {
                    // While active, slot 0's AI aircraft gets SLEW_SET with data 0 on each call;
                    // the else branch below sends 1 to the same object.
                    if (bAIIsCreated)
                    {
                        simConnect.TransmitClientEvent(AIObjectID, EVENTS.SLEW_SET, 0,
                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag,
                            SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }

                    // Recording takes priority: when both flags are set, data is requested and no
                    // AI aircraft are created or placed.
                    if (recordFlightInfoClass.IsInRecording)
                    {
                        // The request uses the base RecordFlightInfoStruct definition registered
                        // by the start methods.
                        StartRetreiveDataFromSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, false);
                    }
                    else if (recordFlightInfoClass.IsPlaying)
                    {
                        // Creation runs once per playback: bAIIsCreated blocks it on later calls
                        // until StopPlayRecordFlightInfo clears the flag.
                        if (PlayAI && !bAIIsCreated && recordFlightInfoClassesForAI != null)
                        {
                            var i = 0;

                            // i keeps each track's position so it maps to the same AIObjectID slot
                            // and request tag that StopPlayRecordFlightInfo uses for removal.
                            foreach (var TP in recordFlightInfoClassesForAI)
                            {
                                var firstItemIndex = 0;

                                // Looks up the track's first frame and takes the Value of the
                                // result as that frame.
                                var firstItem = TP.GetItemToPlay(out firstItemIndex, 0, out _, 60).Value;
                                // A track with no first frame is skipped and no aircraft is
                                // created for it; its index slot is still used up.
                                if (firstItem == null)
                                {
                                    i++;
                                    continue;
                                }
                                var RecordFlightInfoStruct = (RecordFlightInfo.RecordFlightInfoStruct)firstItem;

                                // The AI aircraft starts at the first frame's position and
                                // attitude, with OnGround 0 and Airspeed 0.
                                var initpos = new SIMCONNECT_DATA_INITPOSITION();
                                initpos.Altitude = RecordFlightInfoStruct.altitude;
                                initpos.Latitude = RecordFlightInfoStruct.latitude;
                                initpos.Longitude = RecordFlightInfoStruct.longitude;
                                initpos.Pitch = RecordFlightInfoStruct.pitch;
                                initpos.Bank = RecordFlightInfoStruct.bank;
                                initpos.Heading = RecordFlightInfoStruct.heading;
                                initpos.OnGround = 0;
                                initpos.Airspeed = 0;

                                // A frame with no title falls back to the user aircraft's title.
                                if (RecordFlightInfoStruct.title == null) RecordFlightInfoStruct.title = ActualPlaneRecordFlightInfoStructInit.title;

                                // For SimVer 12 the EX1 call uses the track's AITitle and AILivery
                                // when they are non-empty; for any other version only the recorded
                                // title and tail number are used.
                                if (SimVer == 12)
                                {
                                    // Only the branch matching i fires. For example, the third
                                    // track (i 2) uses REQUEST_CreateSnapTag2, and positions past
                                    // 10 create nothing. The length check is on the recorded
                                    // title, so an empty recorded title creates no aircraft even
                                    // when AITitle is set.
                                    if (i == 0 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft_EX1(
                                            recordFlightInfoClassesForAI[i].AITitle != string.Empty
                                                ? recordFlightInfoClassesForAI[i].AITitle
                                                : RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].AILivery != string.Empty ? recordFlightInfoClassesForAI[i].AILivery : "",
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);

                                    if (i == 1 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft_EX1(
                                            recordFlightInfoClassesForAI[i].AITitle != string.Empty
                                                ? recordFlightInfoClassesForAI[i].AITitle
                                                : RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].AILivery != string.Empty ? recordFlightInfoClassesForAI[i].AILivery : "",
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1);

                                    if (i == 2 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft_EX1(
                                            recordFlightInfoClassesForAI[i].AITitle != string.Empty
                                                ? recordFlightInfoClassesForAI[i].AITitle
                                                : RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].AILivery != string.Empty ? recordFlightInfoClassesForAI[i].AILivery : "",
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2);

                                    if (i == 3 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft_EX1(
                                            recordFlightInfoClassesForAI[i].AITitle != string.Empty
                                                ? recordFlightInfoClassesForAI[i].AITitle
                                                : RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].AILivery != string.Empty ? recordFlightInfoClassesForAI[i].AILivery : "",
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3);

                                    if (i == 4 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft_EX1(
                                            recordFlightInfoClassesForAI[i].AITitle != string.Empty
                                                ? recordFlightInfoClassesForAI[i].AITitle
                                                : RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].AILivery != string.Empty ? recordFlightInfoClassesForAI[i].AILivery : "",
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4);

                                    if (i == 5 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft_EX1(
                                            recordFlightInfoClassesForAI[i].AITitle != string.Empty
                                                ? recordFlightInfoClassesForAI[i].AITitle
                                                : RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].AILivery != string.Empty ? recordFlightInfoClassesForAI[i].AILivery : "",
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5);

                                    if (i == 6 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft_EX1(
                                            recordFlightInfoClassesForAI[i].AITitle != string.Empty
                                                ? recordFlightInfoClassesForAI[i].AITitle
                                                : RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].AILivery != string.Empty ? recordFlightInfoClassesForAI[i].AILivery : "",
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6);

                                    if (i == 7 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft_EX1(
                                            recordFlightInfoClassesForAI[i].AITitle != string.Empty
                                                ? recordFlightInfoClassesForAI[i].AITitle
                                                : RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].AILivery != string.Empty ? recordFlightInfoClassesForAI[i].AILivery : "",
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7);

                                    if (i == 8 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft_EX1(
                                            recordFlightInfoClassesForAI[i].AITitle != string.Empty
                                                ? recordFlightInfoClassesForAI[i].AITitle
                                                : RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].AILivery != string.Empty ? recordFlightInfoClassesForAI[i].AILivery : "",
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8);

                                    if (i == 9 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft_EX1(
                                            recordFlightInfoClassesForAI[i].AITitle != string.Empty
                                                ? recordFlightInfoClassesForAI[i].AITitle
                                                : RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].AILivery != string.Empty ? recordFlightInfoClassesForAI[i].AILivery : "",
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9);

                                    if (i == 10 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft_EX1(
                                            recordFlightInfoClassesForAI[i].AITitle != string.Empty
                                                ? recordFlightInfoClassesForAI[i].AITitle
                                                : RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].AILivery != string.Empty ? recordFlightInfoClassesForAI[i].AILivery : "",
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10);
                                }
                                else
                                {
                                    // AITitle and AILivery are ignored on this path; the aircraft
                                    // is created from the recorded or fallback title.
                                    if (i == 0 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft(RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);

                                    if (i == 1 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft(RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1);

                                    if (i == 2 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft(RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2);

                                    if (i == 3 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft(RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3);

                                    if (i == 4 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft(RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4);

                                    if (i == 5 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft(RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5);

                                    if (i == 6 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft(RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6);

                                    if (i == 7 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft(RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7);

                                    if (i == 8 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft(RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8);

                                    if (i == 9 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft(RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9);

                                    if (i == 10 && RecordFlightInfoStruct.title.Length != 0)
                                        simConnect.AICreateNonATCAircraft(RecordFlightInfoStruct.title,
                                            recordFlightInfoClassesForAI[i].TailNumber, initpos,
                                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10);
                                }
                                // i advances once per track, whether or not an aircraft was
                                // created for it.
                                i++;
                            }

                            // Set even when some or all tracks were skipped, so skipped tracks are
                            // not retried on later calls.
                            bAIIsCreated = true;
                        }

                        // Runs on every playing call, including the one that just requested the
                        // aircraft.
                        PlaceAllAtFrame();
                    }
                }
                else
                {
                    // When the sample rate is not FOURSECS, SLEW_SET with data 1 still goes to
                    // slot 0 while bAIIsCreated is true, whatever the recorder's state.
                    if (bAIIsCreated)
                    {
                        simConnect.TransmitClientEvent(AIObjectID, EVENTS.SLEW_SET, 1,
                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag,
                            SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                }
            }
        }
    }
}
