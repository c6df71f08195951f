/*
 * Runs one tick of a periodic handler that decides whether the simulator connection records,
 * replays or drives AI aircraft on this tick. Timer60 first settles any instant-replay recorder.
 * It then passes a chain of early returns: no main recorder, a paused sim, a sample rate other
 * than per-frame, nothing to record or play, and a frame-rate throttle keyed on lastFrameTickMs. A
 * tick that gets through either starts a per-frame data request for recording, or, when playing,
 * spawns AI aircraft once and advances playback through AdvancePlayback or PlayToSimulator. All
 * state lives in fields shared with the rest of the partial class, and every exception is
 * swallowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Net.Sockets;
using Microsoft.FlightSimulator.SimConnect;
using System.Windows.Forms;


namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {

        /// <summary>
        /// Time of day, in UTC milliseconds, of the last tick that passed the throttle. Zero, the
        /// default, means no tick has passed yet, so the first tick is never throttled.
        /// </summary>
        double lastFrameTickMs;
        /// <summary>
        /// Set once the AI spawn loop in Timer60 has run, so that loop creates aircraft a single
        /// time. Timer60 never clears it.
        /// </summary>
        public bool bAIIsCreated;
        /// <summary>
        /// Limits the CreateAIAirplane call for the main recording to one call for as long as this
        /// stays true.
        /// </summary>
        public bool bMainAIIsCreated = false;
        /// <summary>
        /// While set, Timer60 returns before any recording or playback work. Timer60 only reads it.
        /// </summary>
        private Boolean isSimPaused = false;
        /// <summary>
        /// When set and the multi-AI spawn branch is not taken, the main recording itself is
        /// spawned as an AI aircraft through CreateAIAirplane.
        /// </summary>
        public Boolean IsMainAI = false;
        /// <summary>
        /// When false, each tick is limited by the recording's FrameValue through the throttle in
        /// Timer60.
        /// </summary>
        public bool IsFrameAutoMode { get; set; }

        /// <summary>
        /// Reports only whether an instant-replay recorder object exists. The recorder's own
        /// IsInstantReplayModeActive flag is checked separately at the top of Timer60.
        /// </summary>
        public bool IsInstantReplayModeActive
        { get { return instantReplayRecordFlightInfoClass != null; } }

        public bool IsInstantReplayModeInUse { get; set; }

        /// <summary>
        /// Expected to be called repeatedly by a timer, and each call does at most one step of
        /// work. Order matters: instant-replay state is resolved before the main recorder is looked
        /// at, and lastFrameTickMs is stamped only after every early return has been passed.
        /// </summary>
        public void Timer60()
        {
            // Any exception thrown during the tick, such as a failed cast of a recorded item or a
            // throwing simulator call, is caught and discarded. The caller sees a normal return,
            // and the next tick starts from whatever field state was left.
            try
            {
                if (instantReplayRecordFlightInfoClass != null)
                {
                    // Active but not yet in use means the instant replay is still capturing. In
                    // that case the tick only keeps the simulator data request running, with true
                    // as its last argument, and ends before any throttle or playback step.
                    if (instantReplayRecordFlightInfoClass.IsInstantReplayModeActive && !instantReplayRecordFlightInfoClass.IsInstantReplayModeInUse)
                    {
                        StartRetreiveDataFromSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, true);
                        return;
                    }
                    else
                    {
                        // Any other instant-replay state, including already in use, stops its
                        // capture. This call repeats on every tick while the recorder object
                        // exists, and the tick then continues below.
                        stopInstantReplayRecordingFlightInfoFromSimulator();
                    }
                }

                // Without a main recorder there is no sample rate or FrameValue to work from, so
                // nothing below can run.
                if (recordFlightInfoClass == null)
                    return;

                // Only the frame-driven sample rate is handled here. Any other sample rate, or the
                // isSimPaused flag being set, leaves the tick with nothing to do.
                if (isSimPaused || (System.Convert.ToInt32(recordFlightInfoClass.SampleRate) != (int)SYSTEMEVENTS.FRAME))
                    return;

                // Continue only if AI playback is on, the main recorder is recording or playing,
                // or an instant-replay recorder exists.
                if (!PlayAI && !recordFlightInfoClass.IsInRecording && !recordFlightInfoClass.IsPlaying && instantReplayRecordFlightInfoClass == null)
                    return;

                // While an instant-replay recorder exists, ticks go on only while that recorder is
                // playing, even if the main recorder is recording.
                if (instantReplayRecordFlightInfoClass != null)
                {
                    if (!instantReplayRecordFlightInfoClass.IsPlaying)
                    {
                        return;
                    }
                }

                DateTime now = DateTime.UtcNow;
                // Milliseconds since UTC midnight, so the value restarts at zero each day.
                double ticks = now.TimeOfDay.TotalMilliseconds;

                // Frame throttle, applied only after a first tick has stamped lastFrameTickMs. With
                // FrameValue 30 the next step is allowed once 1000 / 30 ≈ 33 ms have passed since
                // the last stamp. Earlier ticks return.
                if (!IsFrameAutoMode && lastFrameTickMs != 0)
                {
                    // A tick inside the window from the stamp up to the stamp plus the interval is
                    // dropped. A tick whose clock reads earlier than the stamp is let through. For
                    // example, with a stamp of 86,399,990 and a reading of 5 just after midnight,
                    // 5 is less than the stamp, so the tick is not throttled.
                    if (ticks >= lastFrameTickMs && ticks <= (lastFrameTickMs + (1000 / (IsFrameAutoMode == false ? recordFlightInfoClass.FrameValue : hiddenFps))))
                    {
                        if (IsFrameAutoMode == false)
                            return;
                        else
                        {
                            Console.WriteLine("ECCOLO");
                            int playFrameLocal = -1;
                            if (currentPlayItem.Value == null)
                                return;

                            bool foundDistinctFrame = false;
                            RecordFlightInfo.RecordFlightInfoStruct tempRecordFlightInfoStructBack = (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value;
                            RecordFlightInfo.RecordFlightInfoStruct tempRecordFlightInfoStruct = (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value;

                            DictionaryEntry nextTemplateEntry = new DictionaryEntry();
                            while (!foundDistinctFrame)
                            {
                                AdvanceTrackRetrieveMode(ref playFrameLocal, recordFlightInfoClass, ref nextTemplateEntry, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> performanceInfoAchievements);

                                if (((RecordFlightInfo.RecordFlightInfoStruct)nextTemplateEntry.Value).latitude != tempRecordFlightInfoStructBack.latitude ||
                                    ((RecordFlightInfo.RecordFlightInfoStruct)nextTemplateEntry.Value).longitude != tempRecordFlightInfoStructBack.longitude ||
                                    ((RecordFlightInfo.RecordFlightInfoStruct)nextTemplateEntry.Value).altitude != tempRecordFlightInfoStructBack.altitude ||
                                    ((RecordFlightInfo.RecordFlightInfoStruct)nextTemplateEntry.Value).pitch != tempRecordFlightInfoStructBack.pitch ||
                                    ((RecordFlightInfo.RecordFlightInfoStruct)nextTemplateEntry.Value).bank != tempRecordFlightInfoStructBack.bank ||
                                    ((RecordFlightInfo.RecordFlightInfoStruct)nextTemplateEntry.Value).heading != tempRecordFlightInfoStructBack.heading)
                                {
                                    foundDistinctFrame = true;
                                }
                            }

                            tempRecordFlightInfoStruct.latitude = (tempRecordFlightInfoStructBack.latitude + ((RecordFlightInfo.RecordFlightInfoStruct)nextTemplateEntry.Value).latitude) / 2;
                            tempRecordFlightInfoStruct.longitude = (tempRecordFlightInfoStructBack.longitude + ((RecordFlightInfo.RecordFlightInfoStruct)nextTemplateEntry.Value).longitude) / 2;
                            tempRecordFlightInfoStruct.altitude = (tempRecordFlightInfoStructBack.altitude + ((RecordFlightInfo.RecordFlightInfoStruct)nextTemplateEntry.Value).altitude) / 2;
                            tempRecordFlightInfoStruct.pitch = (tempRecordFlightInfoStructBack.pitch + ((RecordFlightInfo.RecordFlightInfoStruct)nextTemplateEntry.Value).pitch) / 2;
                            tempRecordFlightInfoStruct.bank = (tempRecordFlightInfoStructBack.bank + ((RecordFlightInfo.RecordFlightInfoStruct)nextTemplateEntry.Value).bank) / 2;
                            tempRecordFlightInfoStruct.heading = (tempRecordFlightInfoStructBack.heading + ((RecordFlightInfo.RecordFlightInfoStruct)nextTemplateEntry.Value).heading) / 2;

                            hiddenFps = tempRecordFlightInfoStruct.hiddenFPS;

                            SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, tempRecordFlightInfoStruct, false);

                            currentPlayItem.Value = tempRecordFlightInfoStruct;

                            if (infoPlayFrameHandlers != null)
                            {
                                infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(playFrame, (DateTime)currentPlayItem.Key));
                            }

                            return;
                        }
                    }
                }

                // Stamped with a fresh clock read rather than ticks, just before work starts, so
                // the next window is measured from here. Recording ticks are stamped too, so the
                // same FrameValue also limits how often recording requests are issued.
                lastFrameTickMs = DateTime.UtcNow.TimeOfDay.TotalMilliseconds;

                // Playing, or not recording at all, selects the playback branch. Recording while
                // not playing selects the capture branch at the end. With both recording and
                // playing set, playback wins.
                if (!recordFlightInfoClass.IsInRecording || recordFlightInfoClass.IsPlaying)
                {

                    // Spawns one AI aircraft per AI recording the first time playback runs with
                    // PlayAI on. bAIIsCreated then keeps this block from running again.
                    if (PlayAI && !bAIIsCreated && recordFlightInfoClassesForAI != null)
                    {
                        int i = 0;
                        // One init-position value is reused for every aircraft. Each iteration
                        // reassigns altitude, position, attitude, the ground flag and airspeed
                        // before the create call.
                        SIMCONNECT_DATA_INITPOSITION codeTestsInit = new SIMCONNECT_DATA_INITPOSITION();

                        foreach (RecordFlightInfo registryBack in recordFlightInfoClassesForAI)
                        {

                            int PlayFrameLocal = 0;
                            // Reads the recording's item at position 0, so each aircraft appears
                            // at its first recorded pose and attitude.
                            RecordFlightInfo.RecordFlightInfoStruct registry = (RecordFlightInfo.RecordFlightInfoStruct)registryBack.GetItemToPlay(out PlayFrameLocal, 0, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> prefsStores, 60).Value;

                            codeTestsInit.Altitude = registry.altitude;
                            codeTestsInit.Latitude = registry.latitude;
                            codeTestsInit.Longitude = registry.longitude;
                            codeTestsInit.Pitch = registry.pitch;
                            codeTestsInit.Bank = registry.bank;
                            codeTestsInit.Heading = registry.heading;
                            // The on-ground flag is passed as 1 or 0, and the aircraft starts at
                            // zero airspeed.
                            codeTestsInit.OnGround = (uint)(registry.IsSimOnGround ? 1 : 0);
                            codeTestsInit.Airspeed = 0;
                            // A frame without a title borrows the title from
                            // ActualPlaneRecordFlightInfoStructInit. An empty title still skips
                            // creation below, but i advances anyway.
                            if (registry.title == null)
                                registry.title = ActualPlaneRecordFlightInfoStructInit.title;
                            /// MSFS 20xx
                            if (SimVer == 12)
                            {
                                // SimVer 12 selects the _EX1 create call, which also takes a
                                // livery. A non-empty AITitle or AILivery on the recording
                                // overrides the frame title or the empty default livery.
                                if (i == 0 && registry.title.Length > 0)
                                {
                                    // Each index from 0 to 10 maps to its own request ID,
                                    // REQUEST_CreateSnapTag through REQUEST_CreateSnapTag10, so
                                    // replies can be matched to a recording. A twelfth or later
                                    // recording gets no create call. For example, the third
                                    // recording has i == 2 and uses REQUEST_CreateSnapTag2.
                                    simConnect.AICreateNonATCAircraft_EX1(registryBack.AITitle != String.Empty ? registryBack.AITitle : registry.title, registryBack.AILivery != String.Empty ? registryBack.AILivery : "", registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);
                                }
                                if (i == 1 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft_EX1(registryBack.AITitle != String.Empty ? registryBack.AITitle : registry.title, registryBack.AILivery != String.Empty ? registryBack.AILivery : "", registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1);
                                }
                                if (i == 2 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft_EX1(registryBack.AITitle != String.Empty ? registryBack.AITitle : registry.title, registryBack.AILivery != String.Empty ? registryBack.AILivery : "", registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2);
                                }
                                if (i == 3 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft_EX1(registryBack.AITitle != String.Empty ? registryBack.AITitle : registry.title, registryBack.AILivery != String.Empty ? registryBack.AILivery : "", registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3);
                                }
                                if (i == 4 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft_EX1(registryBack.AITitle != String.Empty ? registryBack.AITitle : registry.title, registryBack.AILivery != String.Empty ? registryBack.AILivery : "", registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4);
                                }
                                if (i == 5 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft_EX1(registryBack.AITitle != String.Empty ? registryBack.AITitle : registry.title, registryBack.AILivery != String.Empty ? registryBack.AILivery : "", registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5);
                                }
                                if (i == 6 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft_EX1(registryBack.AITitle != String.Empty ? registryBack.AITitle : registry.title, registryBack.AILivery != String.Empty ? registryBack.AILivery : "", registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6);
                                }
                                if (i == 7 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft_EX1(registryBack.AITitle != String.Empty ? registryBack.AITitle : registry.title, registryBack.AILivery != String.Empty ? registryBack.AILivery : "", registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7);
                                }
                                if (i == 8 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft_EX1(registryBack.AITitle != String.Empty ? registryBack.AITitle : registry.title, registryBack.AILivery != String.Empty ? registryBack.AILivery : "", registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8);
                                }
                                if (i == 9 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft_EX1(registryBack.AITitle != String.Empty ? registryBack.AITitle : registry.title, registryBack.AILivery != String.Empty ? registryBack.AILivery : "", registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9);
                                }
                                if (i == 10 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft_EX1(registryBack.AITitle != String.Empty ? registryBack.AITitle : registry.title, registryBack.AILivery != String.Empty ? registryBack.AILivery : "", registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10);
                                }
                            }
                            else
                            {
                                // Any other SimVer uses the older call, which takes only the frame
                                // title and ignores AITitle and AILivery. It uses the same
                                // index-to-request-ID mapping.
                                if (i == 0 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft(registry.title, registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);
                                }
                                if (i == 1 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft(registry.title, registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1);
                                }
                                if (i == 2 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft(registry.title, registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2);
                                }
                                if (i == 3 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft(registry.title, registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3);
                                }
                                if (i == 4 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft(registry.title, registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4);
                                }
                                if (i == 5 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft(registry.title, registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5);
                                }
                                if (i == 6 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft(registry.title, registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6);
                                }
                                if (i == 7 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft(registry.title, registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7);
                                }
                                if (i == 8 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft(registry.title, registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8);
                                }
                                if (i == 9 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft(registry.title, registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9);
                                }
                                if (i == 10 && registry.title.Length > 0)
                                {
                                    simConnect.AICreateNonATCAircraft(registry.title, registryBack.TailNumber, codeTestsInit, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10);
                                }
                            }
                            // i counts every recording, including those with an empty title, so
                            // request IDs follow list position rather than the number of aircraft
                            // created.
                            ++i;
                        }

                        // Set even when no create call was made, for example when every title was
                        // empty, so spawning is not retried on later ticks.
                        bAIIsCreated = true;
                    }
                    else
                    {
                        // Reached on every playback tick where the AI spawn block is skipped,
                        // including after AI aircraft exist. The flag keeps the main-aircraft
                        // spawn to a single call.
                        if (IsMainAI && !bMainAIIsCreated)
                        {
                            CreateAIAirplane(recordFlightInfoClass);
                            bMainAIIsCreated = true;
                        }
                    }

                    // Either AI playback or an existing instant replay routes the step away from
                    // plain playback of the main recording.
                    if (PlayAI || instantReplayRecordFlightInfoClass != null)
                    {
                        if (instantReplayRecordFlightInfoClass == null)
                        {
                            // AI playback with no AI recordings ends the tick.
                            if (recordFlightInfoClassesForAI == null)
                                return;

                            // Playback advances only while at least one AI recording still reports
                            // playing. Once all have stopped, these ticks do nothing further.
                            bool gotOneActive = false;
                            foreach (RecordFlightInfo register in recordFlightInfoClassesForAI)
                            {
                                if (register.IsPlaying)
                                    gotOneActive = true;
                            }

                            if (gotOneActive)
                                AdvancePlayback(0, recordFlightInfoClass.FrameValue);
                        }
                        else
                        {
                            // An existing instant replay is driven by PlayToSimulator instead of the AI
                            // path.
                            PlayToSimulator(0, recordFlightInfoClass.FrameValue);
                        }
                    }
                    else
                    {
                        // Plain playback of the main recording, reached when there is no AI
                        // playback and no instant replay.
                        AdvancePlayback(0, recordFlightInfoClass.FrameValue);
                    }
                }
                else
                {
                    // Capture branch, reached only while recording and not playing. Each tick that
                    // passes the throttle issues the per-frame request with false as its last
                    // argument, whereas the instant-replay path at the top passes true.
                    adapterTests = false;
                    StartRetreiveDataFromSimulatorOnFrame(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, false);
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
