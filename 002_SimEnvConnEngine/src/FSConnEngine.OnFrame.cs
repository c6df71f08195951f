/*
 * Runs once per simulator frame and handles all per-frame work. It first sends the fly-by camera
 * settings held in ActualFBCBridge to the user aircraft through SimConnect, advances the AutoMix
 * timer and renews the ghost data request. It then checks the instant replay, recording and
 * playback state kept in shared fields, and returns early at several points. When a step is due by
 * the interval tracked in lastFrameTickMs, it creates AI aircraft once, then either advances
 * playback or, while recording, calls StartRetreiveDataFromSimulatorOnFrame. Any exception inside
 * the handler is caught and discarded, so a failing step just ends that frame.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using static SimEnvConnEngine.RecordFlightInfo;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        public override void OnFrame(SimEnvEventArgs def) // OnFrame
        {
            // Stored before the try block, so the latest frame arguments are kept even when a
            // later step throws.
            lastFrameArgs = def;
            try
            {
                // The three camera branches are exclusive, and FBCMode wins. Clearing FBCFixedMode
                // here means a fixed request made while fly-by mode is on is dropped rather than
                // run later.
                if (FBCMode)
                {
                    FBCFixedMode = false;

                    //FBC turn on
                    ActualFBCBridge.FBCOn = 1;

                    // Both on-branches write acknowledgement 1002, and the off-branch writes 999.
                    // The value tells the two states apart in the struct sent to the simulator.
                    ActualFBCBridge.FBCAck = 1002;
                    //FBC Angle DEG
                    ActualFBCBridge.FBCAngle = replayFlyByAngle;
                    //FBC Distance
                    ActualFBCBridge.FBCDistance = replayFlyByDistance;
                    ActualFBCBridge.FBCMaxDist = replayFlyByMaxDistance;
                    // FBC Zoom
                    ActualFBCBridge.FBCZoom = FlyByFOV;
                    // Both arms leave FBCId equal to IDAIObjectsForFlyBy, since a zero ID is
                    // stored as zero either way.
                    if (IDAIObjectsForFlyBy != 0)
                    {
                        ActualFBCBridge.FBCId = IDAIObjectsForFlyBy;
                    }
                    else
                    {
                        ActualFBCBridge.FBCId = 0;
                    }

                    // Runs on every frame while FBCMode stays set, so the simulator gets the
                    // current angle, distance and zoom each frame rather than once.
                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCBridge, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, ActualFBCBridge);

                }
                else if (FBCFixedMode)
                {
                    // Fixed mode sends FBCOn = 0 with FBCFixedOn = 1, so the bridge carries the
                    // fixed state in its own field instead of the general on flag.
                    ActualFBCBridge.FBCOn = 0;
                    ActualFBCBridge.FBCAck = 1002;
                    //FBC Angle DEG
                    ActualFBCBridge.FBCAngle = replayFlyByAngle;
                    //FBC Distance
                    ActualFBCBridge.FBCDistance = replayFlyByDistance;
                    ActualFBCBridge.FBCMaxDist = replayFlyByMaxDistance;
                    // FBC Zoom
                    ActualFBCBridge.FBCZoom = FlyByFOV;
                    ActualFBCBridge.FBCFixedOn = 1;

                    if (IDAIObjectsForFlyBy == 0)
                    {
                        ActualFBCBridge.FBCId = 0;
                    }
                    else
                    {
                        ActualFBCBridge.FBCId = IDAIObjectsForFlyBy;
                    }
                    
                    // Sent once per request, because FBCFixedMode is cleared just after. On the
                    // next frame with neither mode flag set, FBCFixedOn is still 1, so the off
                    // branch below runs.
                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCBridge, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, ActualFBCBridge);

                    // Cleared after the write, so a fixed request is a one-shot and must be raised
                    // again to repeat.
                    FBCFixedMode = false;
                }
                else if (ActualFBCBridge.FBCOn == 1 || ActualFBCBridge.FBCFixedOn == 1)
                {
                    // Turn off Flyby Camera
                    ActualFBCBridge.FBCAck = 999;
                    // The off branch runs only while the bridge still shows a camera on. It zeroes
                    // FBCOn, FBCFixedOn and FBCId, so after this single write later frames skip
                    // all three branches until a mode flag is set.
                    ActualFBCBridge.FBCOn = 0;
                    ActualFBCBridge.FBCAngle = replayFlyByAngle;
                    //FBC Distance
                    ActualFBCBridge.FBCDistance = replayFlyByDistance;
                    ActualFBCBridge.FBCMaxDist = replayFlyByMaxDistance;
                    //FBC Zoom
                    ActualFBCBridge.FBCZoom = FlyByFOV;
                    ActualFBCBridge.FBCId = 0;
                    ActualFBCBridge.FBCFixedOn = 0;

                    // The angle, distance, max distance and zoom are still refreshed in the off
                    // message, so the bridge always holds current values when it is sent.
                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCBridge, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, ActualFBCBridge);

                }
                // Continue AutoMix timer regardless of FBC state
                if (_autoMix != null && _autoMix.IsRunning)
                {
                    // Delta time comes from the UTC clock, not the frame rate. For example, calls
                    // 16 ms apart give Update a value of about 0.016 seconds.
                    DateTime nowAutoMix = DateTime.UtcNow;
                    TimeSpan dtAutoMix = nowAutoMix - lastAutoMixTime;
                    float deltaTSecondsAutoMix = (float)dtAutoMix.TotalSeconds;
                    // The timestamp is updated before Update runs, so the next interval starts
                    // here even if Update throws.
                    lastAutoMixTime = nowAutoMix;
                    _autoMix.Update(deltaTSecondsAutoMix);
                }
                else
                {
                    // if not running, still keep lastAutoMixTime updated to avoid startup jumps
                    lastAutoMixTime = DateTime.UtcNow;
                }

                if ( IsGhostModeActivated && IDGHOST != 0)
                {
                    // The ghost data request is issued again on every frame while ghost mode is on
                    // and IDGHOST is nonzero. It uses the visual-frame period with the
                    // changed-only flag.
                    simConnect.RequestDataOnSimObject(DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoGhost, DEFINITIONS_CUSTOM.RecordFlightInfoStructGhost, SimConnect.SIMCONNECT_OBJECT_ID_USER,
                    SIMCONNECT_PERIOD.VISUAL_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.CHANGED, 0, 0, 0);

                }

                // Both arms store the same value, so simFrameRate always ends up holding this
                // frame's FrameForSecond.
                if ( def.FrameForSecond < this.simFrameRate - 30.0)
                {
                    this.simFrameRate = def.FrameForSecond;
                }
                else
                {
                    this.simFrameRate = def.FrameForSecond;
                }

                // The instant replay checks run before the recording gate. An active replay that
                // is not yet in use returns here, so no recording or playback step runs on that
                // frame.
                if(instantReplayRecordFlightInfoClass != null)
                {
                    if(instantReplayRecordFlightInfoClass.IsInstantReplayModeActive && !instantReplayRecordFlightInfoClass.IsInstantReplayModeInUse)
                    {
                        // Data capture is restarted, and move mode is cleared so that the stop
                        // call below fires again once the replay leaves this state.
                        StartRetreiveDataFromSimulator(DEFINITIONS_CUSTOM.RecordFlightInfoStruct, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, true);
                        instantReplayRecordFlightInfoClass.IsInstantReplayInMoveMode = false;
                        return;
                    }
                    else
                    {
                        // Any other replay state calls the stop method only once per change,
                        // because move mode is set right after and blocks repeat calls.
                        if (!instantReplayRecordFlightInfoClass.IsInstantReplayInMoveMode)
                        {
                           
                            stopInstantReplayRecordingFlightInfoFromSimulator();
                            instantReplayRecordFlightInfoClass.IsInstantReplayInMoveMode = true;
                         }
                    }
                }

                // Recording Mode Part
                if (recordFlightInfoClass == null || this.isSimPaused || !recordFlightInfoClass.SampleRate.Equals(Convert.ToInt32(SimEnvConnEngine.SYSTEMEVENTS.FRAME)))
                {
                    return;
                }

                // With no instant replay object, the frame continues only for AI playback,
                // recording or playback.
                if (!PlayAI && !recordFlightInfoClass.IsInRecording && !recordFlightInfoClass.IsPlaying && instantReplayRecordFlightInfoClass == null )
                {
                    return;
                }

                // When an instant replay object exists, it must be playing. Otherwise the step is
                // skipped even if the main recorder is recording.
                if (instantReplayRecordFlightInfoClass != null && !instantReplayRecordFlightInfoClass.IsPlaying)
                {
                    return;
                }

                // Local time ticks are used only as a monotonic-ish millisecond count to compare
                // against the last step time in lastFrameTickMs.
                DateTime nn = DateTime.Now;
                double totalM = new TimeSpan(nn.Ticks).TotalMilliseconds;

                // A frame is stepped on every call in auto mode, on the first call (lastFrameTickMs is
                // 0), or once the interval has passed. For example, a FrameValue of 25 gives a
                // step every 1000/25 = 40 ms. Any other call goes to the smoothing branch.
                if (this.IsFrameAutoMode || this.lastFrameTickMs == 0.0 || totalM > this.lastFrameTickMs + (1000.0 / (!this.IsFrameAutoMode ? this.recordFlightInfoClass.FrameValue : this.hiddenFps)))
                {
                    // The step time is read from the clock again here rather than reused from
                    // totalM, so the next interval is measured from this point.
                    FSConnEngine fsconnEngine = this;
                    DateTime nn2 = DateTime.Now;
                    fsconnEngine.lastFrameTickMs = new TimeSpan(nn2.Ticks).TotalMilliseconds;
                    // When not recording, or when playing, the playback path runs. Recording
                    // without playback goes to the capture branch at the end.
                    if (!recordFlightInfoClass.IsInRecording || recordFlightInfoClass.IsPlaying)
                    {

                        // AI creation runs once, guarded by bAIIsCreated. Each track's item at
                        // position 0 gives the initial position. The ind and itemEvents outputs
                        // are not used here.
                        if (PlayAI && !bAIIsCreated && recordFlightInfoClassesForAI != null)
                        {
                            //first point 
                            int i = 0;
                            // One init-position struct is reused for every track. Each field the
                            // create calls read is overwritten on every pass.
                            SIMCONNECT_DATA_INITPOSITION p = new SIMCONNECT_DATA_INITPOSITION { };

                            for (i = 0; i < recordFlightInfoClassesForAI.Count; i++)
                            {
                                int ind = 0;
                                DictionaryEntry item = recordFlightInfoClassesForAI[i].GetItemToPlay(out ind, 0, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> itemEvents, 60.0);
                                // The entry's Value is cast to the recorded flight struct. An
                                // entry of any other type throws, and the catch at the end drops
                                // the whole frame.
                                RecordFlightInfo.RecordFlightInfoStruct data = (RecordFlightInfo.RecordFlightInfoStruct)item.Value;
                                p.Altitude = data.altitude;
                                p.Latitude = data.latitude;
                                p.Longitude = data.longitude;
                                p.Pitch = data.pitch;
                                p.Bank = data.bank;
                                p.Heading = data.heading;
                                p.OnGround = (uint)Convert.ToInt32(data.IsSimOnGround);

                                // Aircraft are created with zero airspeed. Later movement comes
                                // from the playback steps, not from this init position.
                                p.Airspeed = 0;

                                if (data.title == null)
                                {
                                    // A track with no recorded title takes the title of the user
                                    // aircraft's initial struct, so creation can still go ahead.
                                    data.title = ActualPlaneRecordFlightInfoStructInit.title;
                                }

                                // When SimVer is 12, the EX1 call is used. It passes the track's
                                // AITitle and AILivery overrides, falls back to the recorded
                                // title, and uses an empty livery when none is set.
                                if (SimVer == 12)
                                {
                                    if (i == 0 && data.title.Length != 0)
                                    {
                                        // Each index from 0 to 10 maps to its own request ID, from
                                        // REQUEST_CreateSnapTag to REQUEST_CreateSnapTag10, so the
                                        // creation result for each track can be told apart.
                                        // Entries past index 10 are read but get no create call,
                                        // and neither does a track whose title is empty.
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[i].AITitle != String.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data.title, (recordFlightInfoClassesForAI[i].AILivery != String.Empty) ? recordFlightInfoClassesForAI[i].AILivery : "", recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);
                                    }
                                    if (i == 1 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[i].AITitle != String.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data.title, (recordFlightInfoClassesForAI[i].AILivery != String.Empty) ? recordFlightInfoClassesForAI[i].AILivery : "", recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1);
                                    }
                                    if (i == 2 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[i].AITitle != String.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data.title, (recordFlightInfoClassesForAI[i].AILivery != String.Empty) ? recordFlightInfoClassesForAI[i].AILivery : "", recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2);
                                    }
                                    if (i == 3 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[i].AITitle != String.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data.title, (recordFlightInfoClassesForAI[i].AILivery != String.Empty) ? recordFlightInfoClassesForAI[i].AILivery : "", recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3);
                                    }
                                    if (i == 4 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[i].AITitle != String.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data.title, (recordFlightInfoClassesForAI[i].AILivery != String.Empty) ? recordFlightInfoClassesForAI[i].AILivery : "", recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4);
                                    }
                                    if (i == 5 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[i].AITitle != String.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data.title, (recordFlightInfoClassesForAI[i].AILivery != String.Empty) ? recordFlightInfoClassesForAI[i].AILivery : "", recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5);
                                    }
                                    if (i == 6 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[i].AITitle != String.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data.title, (recordFlightInfoClassesForAI[i].AILivery != String.Empty) ? recordFlightInfoClassesForAI[i].AILivery : "", recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6);
                                    }
                                    if (i == 7 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[i].AITitle != String.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data.title, (recordFlightInfoClassesForAI[i].AILivery != String.Empty) ? recordFlightInfoClassesForAI[i].AILivery : "", recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7);
                                    }
                                    if (i == 8 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[i].AITitle != String.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data.title, (recordFlightInfoClassesForAI[i].AILivery != String.Empty) ? recordFlightInfoClassesForAI[i].AILivery : "", recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8);
                                    }
                                    if (i == 9 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[i].AITitle != String.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data.title, (recordFlightInfoClassesForAI[i].AILivery != String.Empty) ? recordFlightInfoClassesForAI[i].AILivery : "", recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9);
                                    }
                                    if (i == 10 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft_EX1((recordFlightInfoClassesForAI[i].AITitle != String.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data.title, (recordFlightInfoClassesForAI[i].AILivery != String.Empty) ? recordFlightInfoClassesForAI[i].AILivery : "", recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10);
                                    }
                                }
                                else
                                {
                                    if (i == 0 && data.title.Length != 0)
                                    {
                                        // This path passes only the recorded title and tail
                                        // number. AITitle and AILivery are used only in the EX1
                                        // branch.
                                        simConnect.AICreateNonATCAircraft(data.title, recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);
                                    }
                                    if (i == 1 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft(data.title, recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1);
                                    }
                                    if (i == 2 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft(data.title, recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2);
                                    }
                                    if (i == 3 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft(data.title, recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3);
                                    }
                                    if (i == 4 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft(data.title, recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4);
                                    }
                                    if (i == 5 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft(data.title, recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5);
                                    }
                                    if (i == 6 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft(data.title, recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6);
                                    }
                                    if (i == 7 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft(data.title, recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7);
                                    }
                                    if (i == 8 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft(data.title, recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8);
                                    }
                                    if (i == 9 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft(data.title, recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9);
                                    }
                                    if (i == 10 && data.title.Length != 0)
                                    {
                                        simConnect.AICreateNonATCAircraft(data.title, recordFlightInfoClassesForAI[i].TailNumber, p, DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10);
                                    }
                                }
                            }
                            // Set after the loop whatever each create call did, so creation is not
                            // retried on later frames.
                            bAIIsCreated = true;
                        }
                        else if (IsMainAI && !bMainAIIsCreated)
                        {
                            // The main AI aircraft is created at most once. Because this is an
                            // else-if, it only happens on a frame where the multi-AI branch did
                            // not run.
                            CreateAIAirplane(recordFlightInfoClass);
                            bMainAIIsCreated = true;
                        }

                        // The sleep blocks whichever thread delivers OnFrame, on every stepped
                        // frame while frame-by-frame rendering is on.
                        if (IsVideoRenderingFrameByFrameEnabled)
                        {
                            // enforce a 100 ms wait
                            System.Threading.Thread.Sleep(100);
                        }

                        // Playback dispatch works like this: AI playback without instant replay
                        // steps only if some AI track is playing, instant replay goes through
                        // PlayToSimulator, and plain playback calls AdvancePlayback. All of these
                        // pass 0 and the recorder's FrameValue.
                        if (PlayAI || instantReplayRecordFlightInfoClass != null)
                        {
                            if (instantReplayRecordFlightInfoClass == null)
                            {
                                if (recordFlightInfoClassesForAI == null)
                                {
                                    return;
                                }
                                // The scan stops at the first playing track. One playing track is
                                // enough to advance all AI playback for this frame.
                                bool anyPlaying = false;
                                foreach (RecordFlightInfo rubi in recordFlightInfoClassesForAI)
                                {
                                    if (rubi.IsPlaying)
                                    {
                                        anyPlaying = true;
                                        break;
                                    }
                                }
                                if (anyPlaying)
                                {
                                    AdvancePlayback(0, recordFlightInfoClass.FrameValue);
                                }
                            }
                            else
                            {
                                PlayToSimulator(0, recordFlightInfoClass.FrameValue);
                            }
                        }
                        else
                        {
                            AdvancePlayback(0, recordFlightInfoClass.FrameValue);
                        }
                        
                    }

                    else
                    {
                        // In the recording path, adapterTests is cleared and data is requested for
                        // the main flight struct with false as the last argument.
                        adapterTests = false;
                        StartRetreiveDataFromSimulatorOnFrame(DEFINITIONS_CUSTOM.RecordFlightInfoStruct, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, false);

                    }
                }
                else
                {
                    // A call between steps ends here when frame-by-frame rendering is on or frame
                    // timing is fixed.
                    if(IsVideoRenderingFrameByFrameEnabled || !this.IsFrameAutoMode)
                    {
                        return;
                    }
                    // FPS only
                    List<KeyValuePair<DateTime, KeyValuePair<string, string>>> events;
                    int iid = -1;

                    if (currentPlayItem.Value == null)
                    {
                        return;
                    }
                    bool isFind = false;

                    RecordFlightInfoStruct first = (RecordFlightInfoStruct)currentPlayItem.Value;
                    RecordFlightInfoStruct data = (RecordFlightInfoStruct)currentPlayItem.Value;

                    DictionaryEntry item = default;

                    while (!isFind)
                    {
                        AdvanceTrackRetrieveMode(ref iid, recordFlightInfoClass, ref item, out events);

                        //check if a frame data was found
                        if (((RecordFlightInfoStruct)item.Value).latitude != first.latitude || ((RecordFlightInfoStruct)item.Value).longitude != first.longitude || ((RecordFlightInfoStruct)item.Value).altitude != first.altitude || ((RecordFlightInfoStruct)item.Value).pitch != first.pitch ||
                            ((RecordFlightInfoStruct)item.Value).bank != first.bank || ((RecordFlightInfoStruct)item.Value).heading != first.heading)
                        {
                            isFind = true;
                        }

                    }

                    data.latitude = (first.latitude + ((RecordFlightInfoStruct)item.Value).latitude) / 2.0;
                    data.longitude = (first.longitude + ((RecordFlightInfoStruct)item.Value).longitude) / 2.0;
                    data.altitude = (first.altitude + ((RecordFlightInfoStruct)item.Value).altitude) / 2.0;
                    data.pitch = (first.pitch + ((RecordFlightInfoStruct)item.Value).pitch) / 2.0;
                    data.bank = (first.bank + ((RecordFlightInfoStruct)item.Value).bank) / 2.0;
                    data.heading = (first.heading + ((RecordFlightInfoStruct)item.Value).heading) / 2.0;


                    hiddenFps = data.hiddenFPS;
                    SetDataToSimulator(DEFINITIONS_CUSTOM.RecordFlightInfoStruct, DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, data, false);

                    currentPlayItem.Value = data;

                    infoPlayFrameHandlers?.Invoke(this, new SimEnvInfoPlayFrameEventArgs(this.playFrame, (DateTime)currentPlayItem.Key));

                }

            }
            catch (Exception)
            {

            }
        }
    }
}
