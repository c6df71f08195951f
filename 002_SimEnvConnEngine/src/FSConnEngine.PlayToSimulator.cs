/*
 * Sends recorded flight frames to the simulator through SimConnect, either to one aircraft or to a
 * set of AI objects chosen by PlayAI. PlayToSimulator runs once per playback tick: it advances
 * each track, writes the frame it finds and raises infoPlayFrameHandlers with the frame index and
 * timestamp. When a track runs out, it signals the end or restarts the loop. PlaceAllAtFrame jumps
 * to the current track position without that timing. It freezes the first six AI objects before
 * writing their data, and it never loops. Both methods share lastShownFrameEvents so that a
 * frame's dynamic text is shown once, not on every frame that carries the same events. A null
 * currentPlayItem.Key marks the end of a track, which is reported as frame 0 with
 * DateTime.MinValue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Collections;
using Microsoft.FlightSimulator.SimConnect;
namespace SimEnvConnEngine
{
    public partial class FSConnEngine: SimEnvConnEngine
    {
        /// <summary>
        /// Play recorded data to the simulator
        /// </summary>
        private void PlayToSimulator(int rowlast, double cont)
        {
            // Holds SimEnvConnEngine.ob for the whole tick, so advancing the tracks, writing to
            // SimConnect and raising the frame event run as one step against any other code that
            // takes the same lock.
            lock (SimEnvConnEngine.ob)
            {
                // PlayAI chooses the source. When true, every recording in
                // recordFlightInfoClassesForAI drives its own AI object. When false,
                // instantReplayRecordFlightInfoClass drives a single aircraft.
                if (PlayAI)
                {
                    // count is the recording's position in the list and picks the AI object slot.
                    // It is incremented at the end of every iteration, including ones where the
                    // recording has ended, so each recording keeps its slot when an earlier one
                    // finishes.
                    int count = 0;
                    foreach (RecordFlightInfo item in recordFlightInfoClassesForAI)
                    {
                        // Reset to -1 before each recording so AdvanceTrackAndNudgeSimRate fills in a fresh frame
                        // index for this aircraft rather than reusing the previous aircraft's
                        // value.
                        playFrame = -1;
                        // Writes the found frame into the currentPlayItem field and its index into
                        // playFrame. The attached events are discarded with out _, so AI playback
                        // never sends dynamic text.
                        AdvanceTrackAndNudgeSimRate(ref playFrame, item, ref currentPlayItem, out _);
                        // A null key means AdvanceTrackAndNudgeSimRate found no frame for this recording at the
                        // current play position, which is treated as the end of that recording.
                        if (currentPlayItem.Key != null)
                        {
                            // hiddenFps is overwritten by each recording that still has a frame,
                            // so after the loop it holds the value from the last such recording in
                            // list order.
                            hiddenFps = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).hiddenFPS;
                            RecordFlightInfo.RecordFlightInfoStructPos uiPosData = new RecordFlightInfo.RecordFlightInfoStructPos()
                            {
                                bank = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).bank,
                                heading = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).heading,
                                altitude = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).altitude,
                                latitude = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).latitude,
                                longitude = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).longitude,
                                pitch = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).pitch,
                                landGear = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).landGear,
                                IsSimOnGround = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).IsSimOnGround,
                                velocityWorldX = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).velocityWorldX,
                                velocityWorldY = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).velocityWorldY,
                                velocityWorldZ = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).velocityWorldZ,
                                accelerationWorldX = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).accelerationWorldX,
                                accelerationWorldY = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).accelerationWorldY,
                                accelerationWorldZ = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).accelerationWorldZ,
                                YOKEXPOSITION = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).YOKEXPOSITION,
                                YOKEYPOSITION = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).YOKEYPOSITION * 2,
                                RUDDERPEDALPOSITION = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).RUDDERPEDALPOSITION,
                                RUDDERPOSITION = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).RUDDERPOSITION,
                                AILERONPOSITION = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).AILERONPOSITION,
                                ELEVATORPOSITION = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).ELEVATORPOSITION * 2,
                                ELEVTRIMPOSITION = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).ELEVTRIMPOSITION
                            };
                            // The position in recordFlightInfoClassesForAI chooses the AI object: 0 goes to
                            // AIObjectID and 10 goes to AIObjectID10. A recording at index 11 or
                            // later still raises the play event, but no data is sent for it.
                            if (count == 0)
                                SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo,
                                   (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID, true);
                            if (count == 1)
                                SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo,
                                   (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID1, true);
                            if (count == 2)
                                SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo,
                                   (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID2, true);
                            if (count == 3)
                                SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo,
                                   (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID3, true);
                            if (count == 4)
                                SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo,
                                   (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID4, true);
                            if (count == 5)
                                SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo,
                                   (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID5, true);
                            if (count == 6)
                                SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo,
                                   (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID6, true);
                            if (count == 7)
                                SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo,
                                   (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID7, true);
                            if (count == 8)
                                SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo,
                                   (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID8, true);
                            if (count == 9)
                                SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo,
                                   (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID9, true);
                            if (count == 10)
                                SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo,
                                   (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID10, true);

                            // The frame event fires once per active AI recording, each with that
                            // recording's own frame index and timestamp; with three recordings
                            // still playing, a listener receives three calls per tick.
                            if (infoPlayFrameHandlers != null)
                            {
                                // Track keys are timestamps, so the non-null Key is cast to
                                // DateTime for the event arguments.
                                infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(playFrame, (DateTime)currentPlayItem.Key));
                            }
                        }
                        else
                        {
                            // End-of-recording handling runs only when a listener is attached and
                            // speedPlay is 1. Otherwise a finished recording is silently skipped
                            // on every tick.
                            if (infoPlayFrameHandlers != null && speedPlay == 1)
                            {
                                // Path markers are reset before either the end signal or the loop
                                // restart, so both outcomes start from cleared markers.
                                ResetPathMarkers(true);
                                // Without looping, the end is signalled by a frame of 0 with
                                // DateTime.MinValue. With looping, the recording in recordFlightInfoClass
                                // is restarted at position 0.
                                if (!IsLoopPlayEnabled)
                                    infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(0, System.DateTime.MinValue));
                                else
                                    recordFlightInfoClass.Play(0);
                            }
                        }
                        // Runs for ended and active recordings alike; the slot mapping depends on
                        // this.
                        ++count;
                    }
                }
                else
                {
                    // The single-aircraft path calls AdvanceTrack instead of
                    // AdvanceTrackAndNudgeSimRate. It keeps playFrame from the previous tick
                    // rather than resetting it to -1, and it collects the frame's attached events.
                    AdvanceTrack(ref playFrame, instantReplayRecordFlightInfoClass, ref currentPlayItem, out var attachedEvents);
                    if (currentPlayItem.Key != null)
                    {
                        // The frame is unboxed once here and reused for hiddenFps and the data
                        // write below.
                        RecordFlightInfo.RecordFlightInfoStruct item = (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value;
                        hiddenFps = item.hiddenFPS;
                        // A frame without events sets an empty list. The next frame that has
                        // events is then always shown, even if its set matches the last one that
                        // was displayed.
                        if (attachedEvents == null)
                        {
                            this.lastShownFrameEvents = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
                        }
                        else
                        {
                            // A set counts as already shown when its first entry has the same
                            // timestamp as the first entry of the previous set. For example, if
                            // consecutive frames both carry a list starting at timestamp T, the
                            // text is sent on the first of them only.
                            if (this.lastShownFrameEvents != null && this.lastShownFrameEvents.Count > 0 && attachedEvents.Count > 0 && this.lastShownFrameEvents[0].Key == attachedEvents[0].Key)
                            {
                            }
                            else
                            {
                                // Every entry in a new set is checked. Several DYNAMICTEXT entries
                                // in one set each produce their own Text call.
                                foreach (KeyValuePair<DateTime, KeyValuePair<string, string>> eventItem in attachedEvents)
                                {
                                    // Entries are matched by the string name of DYNAMICTEXT. Any
                                    // other attached event kind passes through this loop with no
                                    // action.
                                    if (eventItem.Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.DYNAMICTEXT.ToString())
                                    {
                                        // dynamicTextType must be the exact name of a
                                        // SIMCONNECT_TEXT_TYPE member, or Enum.Parse throws inside
                                        // the lock.
                                        SIMCONNECT_TEXT_TYPE simConnectTextType = (SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), dynamicTextType);
                                        // An entry with empty text is skipped, but the set still
                                        // counts as shown.
                                        if (eventItem.Value.Value.Length > 0)
                                        {
                                            // Scrolling text types are sent with a duration of 0,
                                            // and all other types use dynamicTextDuration.
                                            this.simConnect.Text((SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), dynamicTextType),
                                                 simConnectTextType.ToString().Contains("SCROLL") ? 0 : dynamicTextDuration, null, eventItem.Value.Value);
                                        }
                                    }
                                }
                                this.lastShownFrameEvents = attachedEvents;
                            }
                           
                            // The set is stored whether or not any text was sent, so the
                            // comparison on the next tick is made against this frame's events.
                            this.lastShownFrameEvents = attachedEvents;
                        }
                        // The frame is written with the flag true. PlaceAllAtFrame writes the same
                        // definition with false.
                        SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, item, true);
                        // The listener is told about the frame only after its data has been sent
                        // to the simulator.
                        if (infoPlayFrameHandlers != null)
                        {
                            infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(playFrame, (DateTime)currentPlayItem.Key));
                        }
                    }
                    else
                    {
                        // The end of the single-aircraft track is handled only with a listener
                        // attached and speedPlay at 1; at other speeds nothing happens when the
                        // track runs out.
                        if (infoPlayFrameHandlers != null && speedPlay == 1)
                        {
                            if (infoPlayFrameHandlers != null && speedPlay == 1)
                            {
                                // gearOverride and playAltitudeOffset are cleared only when the
                                // single-aircraft track ends; the AI branch leaves them unchanged.
                                gearOverride = -1;
                                playAltitudeOffset = 0;
                                ResetPathMarkers(true);
                                // As in the AI branch, a loop restart calls
                                // recordFlightInfoClass.Play(0), while this path reads frames from
                                // instantReplayRecordFlightInfoClass.
                                if (!IsLoopPlayEnabled)
                                    infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(0, System.DateTime.MinValue));
                                else
                                    recordFlightInfoClass.Play(0);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Places every aircraft on the frame at the current position, without the per-tick timing
        /// of PlayToSimulator. Only the first six AI objects get altitude, attitude and
        /// latitude/longitude freeze events before their data. This keeps the simulator from moving
        /// them while their position is set externally. Objects 6 to 10 receive data only.
        /// </summary>
        private void PlaceAllAtFrame()
        {
            // -1 lets AdvanceTrackAndNudgeSimRate fill in the frame index for the current
            // position, and it is reset to -1 for each AI recording.
            int destination = -1;
            if (PlayAI)
            {
                // As in PlayToSimulator, count maps list position to an AI object slot and is
                // incremented for ended recordings too.
                int count = 0;
                // This local hides the field of the same name, so positioning here leaves the
                // frame remembered by PlayToSimulator unchanged.
                DictionaryEntry currentPlayItem = new DictionaryEntry();
                // Each recording is advanced on its own, so recordings that have ended and
                // recordings that still have frames can be mixed in one pass.
                foreach (RecordFlightInfo item in recordFlightInfoClassesForAI)
                {
                    destination = -1;
                    AdvanceTrackAndNudgeSimRate(ref destination, item, ref currentPlayItem, out _);
                    if (currentPlayItem.Key != null)
                    {
                        // Each of the first six slots receives the three freeze events with data
                        // 1. The events are tagged with the request ID matching the slot
                        // (REQUEST_CreateSnapTag, REQUEST_CreateSnapTag1 and so on) and use the
                        // priority group flag. The full frame is then written with the
                        // RecordFlightInfoStructSetAI definition.
                        if (count == 0)
                        {
                            simConnect.TransmitClientEvent(AIObjectID, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.TransmitClientEvent(AIObjectID, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.TransmitClientEvent(AIObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            // The boxed frame is written straight to the AI object with
                            // SetDataOnSimObject and the RecordFlightInfoStructSetAI definition,
                            // whereas PlayToSimulator goes through SetDataToSimulator with the
                            // RecordFlightInfoStruct definition.
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, currentPlayItem.Value);
                        }
                        if (count == 1)
                        {
                            simConnect.TransmitClientEvent(AIObjectID1, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.TransmitClientEvent(AIObjectID1, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.TransmitClientEvent(AIObjectID1, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID1, SIMCONNECT_DATA_SET_FLAG.DEFAULT, currentPlayItem.Value);
                        }
                        if (count == 2)
                        {
                            simConnect.TransmitClientEvent(AIObjectID2, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.TransmitClientEvent(AIObjectID2, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.TransmitClientEvent(AIObjectID2, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID2, SIMCONNECT_DATA_SET_FLAG.DEFAULT, currentPlayItem.Value);
                        }
                        if (count == 3)
                        {
                            simConnect.TransmitClientEvent(AIObjectID3, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.TransmitClientEvent(AIObjectID3, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.TransmitClientEvent(AIObjectID3, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID3, SIMCONNECT_DATA_SET_FLAG.DEFAULT, currentPlayItem.Value);
                        }
                        if (count == 4)
                        {
                            simConnect.TransmitClientEvent(AIObjectID4, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.TransmitClientEvent(AIObjectID4, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.TransmitClientEvent(AIObjectID4, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID4, SIMCONNECT_DATA_SET_FLAG.DEFAULT, currentPlayItem.Value);
                        }
                        if (count == 5)
                        {
                            simConnect.TransmitClientEvent(AIObjectID5, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.TransmitClientEvent(AIObjectID5, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.TransmitClientEvent(AIObjectID5, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID5, SIMCONNECT_DATA_SET_FLAG.DEFAULT, currentPlayItem.Value);
                        }


                        if (count == 6)
                        {
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID6, SIMCONNECT_DATA_SET_FLAG.DEFAULT, currentPlayItem.Value);
                        }
                        if (count == 7)
                        {
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID7, SIMCONNECT_DATA_SET_FLAG.DEFAULT, currentPlayItem.Value);
                        }
                        if (count == 8)
                        {
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID8, SIMCONNECT_DATA_SET_FLAG.DEFAULT, currentPlayItem.Value);
                        }
                        if (count == 9)
                        {
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID9, SIMCONNECT_DATA_SET_FLAG.DEFAULT, currentPlayItem.Value);
                        }
                        if (count == 10)
                        {
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID10, SIMCONNECT_DATA_SET_FLAG.DEFAULT, currentPlayItem.Value);
                        }
                        // One frame event per recording that has a frame, carrying the index found
                        // for that recording.
                        if (infoPlayFrameHandlers != null)
                        {
                            infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(destination, (DateTime)currentPlayItem.Key));
                        }
                    }
                    else
                    {
                        // Unlike PlayToSimulator, this path signals the end with no speedPlay check
                        // and never loops.
                        if (infoPlayFrameHandlers != null)
                        {
                            infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(0, System.DateTime.MinValue));
                        }
                    }
                    // Incremented whether or not the recording had a frame, so later recordings
                    // keep their slots.
                    ++count;
                }
            }
            else
            {
                // A local again hides the field, so placing the single aircraft does not change
                // the frame that PlayToSimulator last played.
                DictionaryEntry currentPlayItem = new DictionaryEntry();
                // Positions the user's aircraft from recordFlightInfoClass, not from
                // instantReplayRecordFlightInfoClass.
                AdvanceTrackAndNudgeSimRate(ref destination, recordFlightInfoClass, ref currentPlayItem, out var attachedEvents);
                if (currentPlayItem.Key != null)
                {
                    // For frame-by-frame video rendering, the simulator is unpaused for about 60
                    // ms so it can advance, then paused again if PlayAI is still false.
                    if (IsVideoRenderingFrameByFrameEnabled)
                    {
                        this.SetOperation("PAUSE_OFF", "1", "double");
                        Thread.Sleep(60);
                        if (!PlayAI)
                            this.SetOperation("PAUSE_ON", "1", "double");
                    }
                    // Here the data is written before any attached text is sent, the reverse of
                    // the order in PlayToSimulator, and the flag passed is false.
                    SetDataToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, currentPlayItem.Value, false);
                    // A null event list clears lastShownFrameEvents, so a later frame with events
                    // always shows its text.
                    if (attachedEvents != null)
                    {
                        // Same duplicate test as in PlayToSimulator: an equal first timestamp
                        // means this set was already shown.
                        if (this.lastShownFrameEvents != null && this.lastShownFrameEvents.Count > 0 && attachedEvents.Count > 0 && this.lastShownFrameEvents[0].Key == attachedEvents[0].Key)
                        {
                        }
                        else
                        {
                            // Same rule as in PlayToSimulator: only DYNAMICTEXT entries with non-empty
                            // text are sent, and repeated sets are skipped by comparing the first
                            // timestamp.
                            foreach (KeyValuePair<DateTime, KeyValuePair<string, string>> eventItem in attachedEvents)
                            {
                                if (eventItem.Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.DYNAMICTEXT.ToString())
                                {
                                    // The text type is parsed from dynamicTextType for every
                                    // matching entry, so an invalid name throws as soon as a
                                    // DYNAMICTEXT entry is found.
                                    SIMCONNECT_TEXT_TYPE simConnectTextType = (SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), dynamicTextType);
                                    if (eventItem.Value.Value.Length > 0)
                                    {
                                        this.simConnect.Text((SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), dynamicTextType), simConnectTextType.ToString().Contains("SCROLL") ? 0 : dynamicTextDuration,
                                             null, eventItem.Value.Value);
                                    }

                                }
                            }
                            this.lastShownFrameEvents = attachedEvents;
                        }
                        // The current set becomes the reference for the next duplicate check,
                        // whether or not any text was sent.
                        this.lastShownFrameEvents = attachedEvents;
                    }
                    else
                    {
                        this.lastShownFrameEvents = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
                    }
                    // The listener receives the index found for recordFlightInfoClass together
                    // with the frame's timestamp.
                    if (infoPlayFrameHandlers != null)
                    {
                        infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(destination, (DateTime)currentPlayItem.Key));
                    }
                }
                else
                {
                    // For the single aircraft too, the end is reported as frame 0 with
                    // DateTime.MinValue, with no speedPlay check and no loop restart.
                    if (infoPlayFrameHandlers != null)
                    {
                        infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(0, System.DateTime.MinValue));
                    }
                }
            }
            
        }
        /// <summary>
        /// Track used by PlaceAllAtFrame for the single aircraft, and the one restarted with
        /// Play(0) when looping is enabled.
        /// </summary>
        private RecordFlightInfo recordFlightInfoClass;
        /// <summary>
        /// Track that PlayToSimulator reads for the single aircraft when PlayAI is false.
        /// </summary>
        public RecordFlightInfo instantReplayRecordFlightInfoClass;
        /// <summary>
        /// AI recordings in slot order: index 0 drives AIObjectID and index 10 drives AIObjectID10.
        /// </summary>
        private List<RecordFlightInfo> recordFlightInfoClassesForAI;
        /// <summary>
        /// Frame last found by PlayToSimulator: Key is its DateTime timestamp, or null once the
        /// track has no frame, and Value is a boxed RecordFlightInfoStruct.
        /// </summary>
        private DictionaryEntry currentPlayItem;
        /// <summary>
        /// Frame listeners. They are invoked directly after a null check, inside the lock when
        /// called from PlayToSimulator.
        /// </summary>
        private EventHandler<SimEnvInfoPlayFrameEventArgs> infoPlayFrameHandlers;
      
        /// <summary>
        /// Events of the last frame whose text was handled. Its first entry's timestamp is compared
        /// to decide whether a new set is a repeat, and an empty list means none was shown.
        /// </summary>
        private List<KeyValuePair<DateTime, KeyValuePair<string, string>>> lastShownFrameEvents;
        /// <summary>
        /// Chooses the AI-recordings path over the single-aircraft path in both methods.
        /// </summary>
        public bool PlayAI { get; set; }
        /// <summary>
        /// Must hold the exact name of a SIMCONNECT_TEXT_TYPE member, because it is parsed with
        /// Enum.Parse every time text is shown.
        /// </summary>
        private string dynamicTextType;
        /// <summary>
        /// Display time passed to SimConnect Text for text types whose name does not contain
        /// SCROLL; scrolling types get 0 instead.
        /// </summary>
        private float dynamicTextDuration;
        /// <summary>
        /// Reset to 0 when single-aircraft playback reaches the end of its track.
        /// </summary>
        private double playAltitudeOffset;
        /// <summary>
        /// When true, PlaceAllAtFrame briefly unpauses the simulator around each single-aircraft
        /// placement.
        /// </summary>
        public bool IsVideoRenderingFrameByFrameEnabled { get; set; }
    }
}
