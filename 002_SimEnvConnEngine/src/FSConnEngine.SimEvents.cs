/*
 * Handles the simulator's event callbacks for the engine. On each frame the handler requests
 * aircraft data for the FBC modes. Once a latitude is in place, it sets the camera field of view
 * and runs the matching preparation. It then advances the auto-mix clock and either records, plays
 * back, spawns AI aircraft or requests ghost data. The pause callbacks toggle isSimPaused, which
 * the frame handler reads to stop sampling and stepping recordings. SimConnect requests are
 * asynchronous, so each frame works with whatever ActualPlaneRecordFlightInfoStructFBCRealP
 * already holds; a latitude of -1 marks it as unusable. The default-rate callback drives recording
 * and playback for sessions sampled on DEFAULT, as the frame handler does for FRAME.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using static SimEnvConnEngine.RecordFlightInfo;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Runs on each frame. The argument is replaced at once by lastFrameArgs, so all frame data
        /// below comes from that field. The steps run in a fixed order. FBC camera work comes
        /// first, then auto-mix timing. After that comes either the ghost data request, or instant
        /// replay and per-frame recording or playback, which end the call with a return. Any
        /// exception is caught and discarded, so a failure ends only the current frame's work and
        /// the next call starts again from the top.
        /// </summary>
        public void OnCustomFrame(SimEnvEventArgs e)
        {
            e = lastFrameArgs;

            try
            {
                // In FBC mode the target is sampled only while the simulator runs and no recording
                // is playing. The camera and preparation steps below still run on the sample
                // already held.
                if (FBCMode)
                {
                    if (!isSimPaused)
                    {
                        if (recordFlightInfoClass == null || !recordFlightInfoClass.IsPlaying)
                        {
                            // In SimConnect, object ID 0 is the user aircraft; a nonzero
                            // IDAIObjectsForFlyBy targets that AI object instead.
                            if (IDAIObjectsForFlyBy == 0)
                            {
                                simConnect.RequestDataOnSimObject(DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoFBCRealP, DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCRealP, 0, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                            }
                            else
                            {
                                simConnect.RequestDataOnSimObject(DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoFBCRealP, DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCRealP, IDAIObjectsForFlyBy, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                            }
                        }
                    }
                    // -1 is the no-data marker written by the reset branch, so preparation waits
                    // until a real latitude has been received.
                    if (ActualPlaneRecordFlightInfoStructFBCRealP.latitude != -1)
                    {
                        // lastFlyByFov holds the last FOV sent to the camera, so CameraSet is
                        // only called when FlyByFOV changes and not on every frame.
                        if (lastFlyByFov != FlyByFOV)
                        {
                            // While forcePlacement is set, the FOV is not sent and lastFlyByFov
                            // keeps its old value, so the change is retried on each later frame
                            // until placement is no longer forced.
                            if (!forcePlacement)
                            {
                                // The camera struct starts from default, so only Fov carries a
                                // value in this call.
                                SIMCONNECT_DATA_CAMERA data = default;
                                lastFlyByFov = data.Fov = FlyByFOV;
                                simConnect.CameraSet(data, 8u);
                            }
                        }
                        if (FBCMode)
                        {
                            // The start time of this shot, in milliseconds since DateTime ticks
                            // began. It is set before the preparation call, which reads it via
                            // shotStartMs.
                            shotStartMs = new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds;

                            // Passes the target's title, altitude, position and heading with the
                            // replay fly-by distance, angle and maximum distance. This runs on
                            // every frame while FBC mode is on and a valid sample exists.
                            FBCPreparation(ActualPlaneRecordFlightInfoStructFBCRealP.title, replayFlyByDistance, ActualPlaneRecordFlightInfoStructFBCRealP.altitude,
                            replayFlyByAngle, ActualPlaneRecordFlightInfoStructFBCRealP.latitude, ActualPlaneRecordFlightInfoStructFBCRealP.longitude,
                            ActualPlaneRecordFlightInfoStructFBCRealP.heading, replayFlyByMaxDistance);
                        }
                        if (!FBCMode)
                        {
                            shotStartMs = 0f;
                        }
                    }

                }
                else
                {
                    // With both FBC modes off, all placement state is reset on every frame.
                    // forcePlacement is turned back on and fbcPosition is zeroed. The test, drift
                    // and chase flags are set again, and the last sent bank, heading and pitch
                    // become -1. The latitude marker is set to -1, so no preparation runs until a
                    // new sample arrives after FBC mode is entered again.
                    if (!FBCFixedMode)
                    {
                        forcePlacement = true;
                        fbcPosition.Altitude = 0;
                        fbcPosition.Latitude = 0;
                        fbcPosition.Longitude = 0;
                        fbcPosition.Pitch = 0;
                        fbcPosition.Bank = 0;
                        fbcPosition.Heading = 0;
                        fbcPosition.OnGround = 0;
                        fbcPosition.Airspeed = 0;
                        adapterTests = true;
                        fbcDriftPendingPositiveBearing = true;
                        fbcDriftPendingNegativeBearing = true;
                        chaseAircraftRequested = true;
                        lastSentBank = -1;
                        lastSentHeading = -1;
                        lastSentPitch = -1;
                        ActualPlaneRecordFlightInfoStructFBCRealP.latitude = -1;
                    }
                    else
                    {
                        // Fixed mode requests one sample and acquires the camera under the name
                        // "FBCFixed" on every frame until the fixed shot has been prepared.
                        if (IDAIObjectsForFlyBy != 0)
                        {
                            simConnect.RequestDataOnSimObject(DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoFBCRealP, DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCRealP, IDAIObjectsForFlyBy, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                            simConnect.CameraAcquire("FBCFixed");
                        }
                        else
                        {
                            simConnect.RequestDataOnSimObject(DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoFBCRealP, DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCRealP, 0, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                            simConnect.CameraAcquire("FBCFixed");
                        }

                        // While the latitude is still -1 after a reset, nothing is prepared, and
                        // the request above repeats on the next frame.
                        if (ActualPlaneRecordFlightInfoStructFBCRealP.latitude != -1)
                        {
                            if (lastFlyByFov != FlyByFOV)
                            {
                                if (!forcePlacement)
                                {
                                    SIMCONNECT_DATA_CAMERA data = default;
                                    lastFlyByFov = data.Fov = FlyByFOV;
                                    simConnect.CameraSet(data, 8u);
                                }
                            }
                            // FBCFixedMode is cleared after one preparation, so the fixed shot is
                            // set up once. The next frame with FBC mode off then takes the reset
                            // branch above.
                            if (FBCFixedMode)
                            {
                                shotStartMs = new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds;
                                FBCPreparationFixed(ActualPlaneRecordFlightInfoStructFBCRealP.title, replayFlyByDistance, ActualPlaneRecordFlightInfoStructFBCRealP.altitude,
                                replayFlyByAngle, ActualPlaneRecordFlightInfoStructFBCRealP.latitude, ActualPlaneRecordFlightInfoStructFBCRealP.longitude,
                                ActualPlaneRecordFlightInfoStructFBCRealP.heading, replayFlyByMaxDistance);
                                FBCFixedMode = false;
                            }
                            if (!FBCMode)
                            {
                                shotStartMs = 0f;
                            }
                        }
                    }
                }
                // dt is the wall-clock time between frames in seconds, for example about 0.0167 at
                // 60 frames per second.
                if (_autoMix.IsRunning)
                {
                    DateTime now = DateTime.UtcNow;
                    float dt = (float)(now - lastAutoMixTime).TotalSeconds;
                    lastAutoMixTime = now;

                    _autoMix.Update(dt);
                }
                else
                {
                    // Keeping the timestamp current while auto-mix is stopped makes the first dt
                    // after a start cover one frame rather than the whole idle time.
                    lastAutoMixTime = DateTime.UtcNow;
                }
                // The main path runs when ghost mode is off or no ghost object exists. Otherwise
                // only the ghost data request at the end is made, and recording and playback are
                // skipped for this frame.
                if (!IsGhostModeActivated || IDGHOST == 0)
                {
                    // simFrameRate takes the frame count from lastFrameArgs on every pass through
                    // here.
                    if (e.FrameForSecond < simFrameRate - 30)
                    {

                        simFrameRate = e.FrameForSecond;
                    }
                    else
                    {
                        simFrameRate = e.FrameForSecond;
                    }
                    // A non-null instantReplayRecordFlightInfoClass marks an instant replay
                    // session, and the later checks in this method use the same test.
                    if (instantReplayRecordFlightInfoClass != null)
                    {
                        // An active instant replay that is not yet in use starts retrieval with
                        // the last argument true and ends the frame, skipping recording and
                        // playback below. In any other state, retrieval is stopped on each frame.
                        if ((instantReplayRecordFlightInfoClass.IsInstantReplayModeActive) && (!instantReplayRecordFlightInfoClass.IsInstantReplayModeInUse))
                        {
                            StartRetreiveDataFromSimulator(DEFINITIONS_CUSTOM.RecordFlightInfoStruct, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, true);
                            return;
                        }
                        else
                        {
                            stopInstantReplayRecordingFlightInfoFromSimulator();
                        }
                    }
                    // Per-frame recording and playback only runs when the session samples on FRAME
                    // and the simulator is not paused. isSimPaused is set by OnPaused.
                    if (!(recordFlightInfoClass is null || isSimPaused) && ((System.Convert.ToInt32(recordFlightInfoClass.SampleRate)) == (System.Convert.ToInt32(SimEnvConnEngine.SYSTEMEVENTS.FRAME))))
                    {
                        // Recording, playback, AI playback or an existing instant replay session
                        // enter here. An instant replay that is not playing ends the frame at
                        // once.
                        if (PlayAI || recordFlightInfoClass.IsInRecording || recordFlightInfoClass.IsPlaying
                        || instantReplayRecordFlightInfoClass != null)
                        {
                            if (instantReplayRecordFlightInfoClass != null && !instantReplayRecordFlightInfoClass.IsPlaying)
                            {
                                return;
                            }
                            // lastFrameTickMs stays 0 until a frame gets past pacing, so the first
                            // frame is never held back.
                            if ((!IsFrameAutoMode) && (lastFrameTickMs != 0))
                            {
                                // Frame pacing: the next frame is due 1000 / FrameValue ms after
                                // lastFrameTickMs. For example, FrameValue 25 gives one frame every 40
                                // ms, and earlier calls leave this block.
                                if (!(new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds > lastFrameTickMs + 1000d / (!IsFrameAutoMode ? recordFlightInfoClass.FrameValue : hiddenFps)))
                                {
                                    if (IsVideoRenderingFrameByFrameEnabled || !IsFrameAutoMode)
                                    {
                                        return;
                                    }
                                    int iCount = -1;
                                    if (currentPlayItem.Value == null)
                                    {
                                        return;
                                    }
                                    bool bFrameWasFound = false;
                                    RecordFlightInfoStruct data = (RecordFlightInfoStruct)(currentPlayItem.Value);
                                    RecordFlightInfoStruct dataToPush = (RecordFlightInfoStruct)(currentPlayItem.Value);
                                    DictionaryEntry newRecord = default;
                                    List<KeyValuePair<DateTime, KeyValuePair<string, string>>> dataInMessage;
                                    while ((bFrameWasFound == false))
                                    {
                                        AdvanceTrackRetrieveMode(ref iCount, recordFlightInfoClass, ref newRecord, out dataInMessage);
                                        if ((((RecordFlightInfoStruct)(newRecord.Value)).latitude != data.latitude) || (((RecordFlightInfoStruct)(newRecord.Value)).longitude != data.longitude) || (((RecordFlightInfoStruct)(newRecord.Value)).altitude != data.altitude) || (((RecordFlightInfoStruct)(newRecord.Value)).pitch != data.pitch) || (((RecordFlightInfoStruct)(newRecord.Value)).bank != data.bank) || (((RecordFlightInfoStruct)(newRecord.Value)).heading != data.heading))
                                        {
                                            bFrameWasFound = true;
                                        }
                                    }
                                    dataToPush.latitude = (data.latitude + ((RecordFlightInfoStruct)(newRecord.Value)).latitude) / 2;
                                    dataToPush.longitude = (data.longitude + ((RecordFlightInfoStruct)(newRecord.Value)).longitude) / 2;
                                    dataToPush.altitude = (data.altitude + ((RecordFlightInfoStruct)(newRecord.Value)).altitude) / 2;
                                    dataToPush.pitch = (data.pitch + ((RecordFlightInfoStruct)(newRecord.Value)).pitch) / 2;
                                    dataToPush.bank = (data.bank + ((RecordFlightInfoStruct)(newRecord.Value)).bank) / 2;
                                    dataToPush.heading = (data.heading + ((RecordFlightInfoStruct)(newRecord.Value)).heading) / 2;
                                    hiddenFps = dataToPush.hiddenFPS;
                                    SetDataToSimulator(DEFINITIONS_CUSTOM.RecordFlightInfoStruct,
                                    DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo,
                                    dataToPush, false);
                                    currentPlayItem.Value = dataToPush;
                                    if (infoPlayFrameHandlers != null)
                                    {
                                        infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(playFrame, (DateTime)(currentPlayItem.Key)));
                                    }
                                    return;
                                }
                            }
                            // The frame time is stamped before the frame's work, so the pacing
                            // check measures from the start of this frame and slow work does not
                            // delay the next one further.
                            lastFrameTickMs = new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds;
                            // Playback runs when not recording or when playing. Recording alone
                            // goes to the else branch, which samples the simulator for this frame.
                            if (!recordFlightInfoClass.IsInRecording || recordFlightInfoClass.IsPlaying)
                            {
                                // AI aircraft are spawned once: bAIIsCreated stops repeats. The
                                // main AI aircraft is created only on a frame where this AI branch
                                // is not taken, and bMainAIIsCreated keeps that to one creation.
                                if (PlayAI && !bAIIsCreated && recordFlightInfoClassesForAI != null)
                                {
                                    int j = 0;
                                    SIMCONNECT_DATA_INITPOSITION setInitPosition = new SIMCONNECT_DATA_INITPOSITION();
                                    foreach (RecordFlightInfo record in recordFlightInfoClassesForAI)
                                    {
                                        int iFrameValue = 0;
                                        // Each AI aircraft starts at the record that GetItemToPlay
                                        // returns for the arguments 0 and 60. Airspeed is set to
                                        // 0, and IsSimOnGround is mapped to 1 or 0.
                                        RecordFlightInfoStruct retrieveRecord = (RecordFlightInfoStruct)record.GetItemToPlay(out iFrameValue, 0, out var dataInMessage, 60).Value;
                                        setInitPosition.Altitude = retrieveRecord.altitude;
                                        setInitPosition.Latitude = retrieveRecord.latitude;
                                        setInitPosition.Longitude = retrieveRecord.longitude;
                                        setInitPosition.Pitch = retrieveRecord.pitch;
                                        setInitPosition.Bank = retrieveRecord.bank;
                                        setInitPosition.Heading = retrieveRecord.heading;
                                        setInitPosition.OnGround = (uint)(retrieveRecord.IsSimOnGround == true ? 1 : 0);
                                        setInitPosition.Airspeed = 0;
                                        // A record without a title takes the title of
                                        // ActualPlaneRecordFlightInfoStructInit. An empty title
                                        // creates no aircraft.
                                        if (retrieveRecord.title == null)
                                        {
                                            retrieveRecord.title = ActualPlaneRecordFlightInfoStructInit.title;
                                        }
                                        // The index j picks the request ID. The first record uses
                                        // REQUEST_CreateSnapTag, the second
                                        // REQUEST_CreateSnapTag1, and so on up to
                                        // REQUEST_CreateSnapTag10 for the eleventh. Records after
                                        // the eleventh, or with an empty title, create nothing,
                                        // but j still advances. So a record's place in the list,
                                        // not the count of aircraft created, picks its tag.
                                        if ((j == 0) && (retrieveRecord.title.Length != 0))
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(retrieveRecord.title, "", record.TailNumber, setInitPosition, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);
                                        }
                                        if ((j == 1) && (retrieveRecord.title.Length != 0))
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(retrieveRecord.title, "", record.TailNumber, setInitPosition, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1);
                                        }
                                        if ((j == 2) && (retrieveRecord.title.Length != 0))
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(retrieveRecord.title, "", record.TailNumber, setInitPosition, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2);
                                        }
                                        if ((j == 3) && (retrieveRecord.title.Length != 0))
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(retrieveRecord.title, "", record.TailNumber, setInitPosition, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3);
                                        }
                                        if ((j == 4) && (retrieveRecord.title.Length != 0))
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(retrieveRecord.title, "", record.TailNumber, setInitPosition, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4);
                                        }
                                        if ((j == 5) && (retrieveRecord.title.Length != 0))
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(retrieveRecord.title, "", record.TailNumber, setInitPosition, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5);
                                        }
                                        if ((j == 6) && (retrieveRecord.title.Length != 0))
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(retrieveRecord.title, "", record.TailNumber, setInitPosition, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6);
                                        }
                                        if ((j == 7) && (retrieveRecord.title.Length != 0))
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(retrieveRecord.title, "", record.TailNumber, setInitPosition, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7);
                                        }
                                        if ((j == 8) && (retrieveRecord.title.Length != 0))
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(retrieveRecord.title, "", record.TailNumber, setInitPosition, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8);
                                        }
                                        if ((j == 9) && (retrieveRecord.title.Length != 0))
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(retrieveRecord.title, "", record.TailNumber, setInitPosition, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9);
                                        }
                                        if ((j == 10) && (retrieveRecord.title.Length != 0))
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(retrieveRecord.title, "", record.TailNumber, setInitPosition, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10);
                                        }
                                        j++;
                                    }
                                    // Set even when some records created nothing, so spawning is
                                    // not retried on later frames.
                                    bAIIsCreated = true;
                                }
                                else if (IsMainAI && !bMainAIIsCreated)
                                {
                                    CreateAIAirplane(recordFlightInfoClass);
                                    bMainAIIsCreated = true;
                                }
                                // In frame-by-frame rendering, the handler blocks its thread for
                                // 100 ms on each frame that reaches playback.
                                if (IsVideoRenderingFrameByFrameEnabled)
                                {
                                    Thread.Sleep(100);
                                }
                                // Dispatch by mode. Plain playback advances the main recording,
                                // and an instant replay session plays through PlayToSimulator. AI
                                // playback advances the main recording only while at least one AI
                                // recording is still playing.
                                if (!PlayAI && instantReplayRecordFlightInfoClass is null)
                                {
                                    AdvancePlayback(0, recordFlightInfoClass.FrameValue);
                                }
                                else if (instantReplayRecordFlightInfoClass != null)
                                {
                                    PlayToSimulator(0, recordFlightInfoClass.FrameValue);
                                }
                                else
                                {
                                    if (recordFlightInfoClassesForAI != null)
                                    {
                                        bool weNeedToDeleteFirstAIpart = false;
                                        foreach (RecordFlightInfo kvp in recordFlightInfoClassesForAI)
                                        {
                                            if (kvp.IsPlaying == true)
                                            {
                                                weNeedToDeleteFirstAIpart = true;
                                            }
                                        }
                                        if (weNeedToDeleteFirstAIpart)
                                        {
                                            AdvancePlayback(0, recordFlightInfoClass.FrameValue);
                                        }
                                        else
                                        {
                                            // When no AI recording is playing, the objects in
                                            // AIObjectID and AIObjectID1 are frozen in altitude,
                                            // attitude and position. This repeats on every frame
                                            // that reaches this point.
                                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", AIObjectID);
                                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", AIObjectID);
                                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", AIObjectID);
                                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", AIObjectID1);
                                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", AIObjectID1);
                                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", AIObjectID1);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Recording without playback clears adapterTests and requests one
                                // sample of flight data for this frame.
                                adapterTests = false;
                                StartRetreiveDataFromSimulatorOnFrame(DEFINITIONS_CUSTOM.RecordFlightInfoStruct, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, false);
                            }
                            return;
                        }
                    }
                }
                else
                {
                    // With a ghost object active, data for object 0 is requested every visual
                    // frame with the CHANGED flag, so SimConnect sends it only when values change.
                    // This request takes the place of the recording and playback steps.
                    simConnect.RequestDataOnSimObject(DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoGhost, DEFINITIONS_CUSTOM.RecordFlightInfoStructGhost, 0, SIMCONNECT_PERIOD.VISUAL_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.CHANGED, 0, 0, 0);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the pause flag that OnCustomFrame reads. In ghost mode it also freezes the
        /// altitude, attitude and position of the IDGHOST object.
        /// </summary>
        public override void OnPaused(SimEnvEventArgs e)
        {
            isSimPaused = true;
            if (IsGhostModeActivated)
            {
                SetOperation("FREEZE_ALTITUDE_SET", "1", "double", IDGHOST);
                SetOperation("FREEZE_ATTITUDE_SET", "1", "double", IDGHOST);
                SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", IDGHOST);
            }
        }
        /// <summary>
        /// Only clears the flag, so OnCustomFrame resumes FBC sampling and per-frame recording or
        /// playback on its next call.
        /// </summary>
        public override void OnUnpaused(SimEnvEventArgs e)
        {
            isSimPaused = false;
        }


        /// <summary>
        /// Receives its instance as an object and casts it to FSConnEngine. It calls
        /// PlaceAllAtFrame only while a recording is being made or played. A null key returns at
        /// once.
        /// </summary>
        private static void DefineMapper(object key)
        {
            FSConnEngine _this = key as FSConnEngine;
            if (key == null)
                return;
            if (_this.recordFlightInfoClass != null)
            {
                if ((_this.recordFlightInfoClass.IsInRecording) || (_this.recordFlightInfoClass.IsPlaying))
                {
                    _this.PlaceAllAtFrame();
                }
            }

        }

        /// <summary>
        /// Forwards to the instance's Timer60 method.
        /// </summary>
        private static void CustomizeMapper(FSConnEngine instance)
        {
            instance.Timer60();
        }

        /// <summary>
        /// The base handling runs first. Sessions whose SampleRate equals
        /// SYSTEMEVENTS.DEFAULT.GetHashCode() are driven here. Each call samples the simulator
        /// while recording, or plays the next frame while playing. Recording takes priority if both
        /// flags are set.
        /// </summary>
        public override void OnDefaultRate(SimEnvEventArgs e)
        {
            base.OnDefaultRate(e);
            if (recordFlightInfoClass != null)
            {
                if (recordFlightInfoClass.SampleRate.Equals(SimEnvConnEngine.SYSTEMEVENTS.DEFAULT.GetHashCode()))
                {
                    if (recordFlightInfoClass.IsInRecording)
                    {
                        StartRetreiveDataFromSimulator(DEFINITIONS_CUSTOM.RecordFlightInfoStruct, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, false);
                    }
                    else if (recordFlightInfoClass.IsPlaying)
                    {
                        PlayNextFrame(0);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the current flight first, then starts sampling at once only when init is FRAME.
        /// For DEFAULT sessions, OnDefaultRate takes the samples on each call instead.
        /// </summary>
        private void SaveFlightAndStartRecording(SYSTEMEVENTS init)
        {
            string fltFile = String.Empty;
            // The file name is built only when FilePath is set and the recovery system is off. For
            // example, FilePath Rec and FileName Flight1 give Rec\Flight1.FLT. Otherwise
            // FlightSave receives an empty string.
            if ((recordFlightInfoClass.FilePath.Length != 0) && (IsRecoverySystemActivated == false))
            {
                fltFile = recordFlightInfoClass.FilePath + "\\" + recordFlightInfoClass.FileName + ".FLT";
            }
            // The title argument is null, the description is fixed text and the flags are 0.
            simConnect.FlightSave(fltFile, null, "quadaTro Replay Created File.", 0);

            if (System.Convert.ToInt32(init) == (System.Convert.ToInt32(SYSTEMEVENTS.FRAME)))
            {
                StartRetreiveDataFromSimulator(DEFINITIONS_CUSTOM.RecordFlightInfoStruct, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, true);
            }
        }
        /// <summary>
        /// Stops the RecordFlightInfo data request, but only while connected to the simulator.
        /// </summary>
        private void StopRecordingFromSimulator()
        {
            if (isConnectedToSimEngine)
            {
                StopRetreiveDataFromSimulator(DEFINITIONS_CUSTOM.RecordFlightInfoStruct, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo);
            }
        }
        /// <summary>
        /// Uses the same definition and request IDs as StopRecordingFromSimulator, so calling
        /// either one stops the same data stream for normal recording and instant replay alike.
        /// </summary>
        public void stopInstantReplayRecordingFlightInfoFromSimulator()
        {
            if (isConnectedToSimEngine)
            {
                StopRetreiveDataFromSimulator(DEFINITIONS_CUSTOM.RecordFlightInfoStruct, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo);
            }
        }

        public void PlayRecordFlightInfoIntoSimulator()
        {

        }
    }
}
