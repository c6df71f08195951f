/*
 * Records and plays back flight tracks against a SimConnect session, driven by a one-second tick.
 * OnOneSecond is the entry point, and it bails out early when there is no main track, or when it
 * is outside frame-by-frame mode and either the sim is paused or the track's sample rate is not
 * the one-second value. While recording, each tick requests aircraft data. While playing, the
 * first tick spawns companion AI aircraft from the first item of each companion track, and each
 * tick after that calls AdvancePlayback. The three Advance helpers share one pattern: they call
 * GetItemToPlay on a track one or more times, depending on speedPlay, and return the last item,
 * its record index and its event list through ref and out parameters. They all read instance
 * state, chiefly speedPlay and IsVideoRenderingFrameByFrameEnabled, and bAIIsCreated links the
 * spawn step to the SLEW_SET events sent on later ticks.
 */
using System;
using System.Collections.Generic;
using Microsoft.FlightSimulator.SimConnect;
using System.Windows.Forms;

using System.Media;
using System.Collections;
namespace SimEnvConnEngine
{
    public partial class FSConnEngine: SimEnvConnEngine
    {
        /// <summary>
        /// Advances a playback track by the step size in speedPlay and, unless either the
        /// recorded or the user's aircraft title contains "airbus", nudges the simulation rate with
        /// a burst of SIM_RATE_DECR/INCR events. The net change depends on speedPlay: 2 gives 8
        /// down and 3 up (net -5), above 2 gives net -4, 1 gives net -6, -2 gives net -7 and -4
        /// gives net -8. Any other value sends no rate events.
        /// </summary>
        private void AdvanceTrackAndNudgeSimRate(ref int irecord, RecordFlightInfo thedataInfoToRecordSimVars, ref DictionaryEntry item, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> event_S_State_CAPI2)
        {
            // Filled by the last GetItemToPlay call. If no call runs (for example speedPlay is 0
            // or -1 outside frame-by-frame mode), the caller gets an empty list.
            List<KeyValuePair<DateTime, KeyValuePair<string, string>>> event_S_State_CAPI = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
            // C# requires every out parameter to be assigned before the method returns, so it is
            // set here. The last line then replaces it with whichever list the final fetch
            // produced.
            event_S_State_CAPI2 = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
            // Steps of 2 or more skip ahead. For example, speedPlay 3 outside frame-by-frame mode
            // makes three calls, and only the third call's item, record index and event list reach
            // the caller.
            if (speedPlay >= 2)
            {
                // In frame-by-frame rendering the track never jumps ahead. Exactly one item is
                // taken at the end of the method, whatever speedPlay is.
                if (!IsVideoRenderingFrameByFrameEnabled)
                {
                    // Each pass overwrites item, irecord and event_S_State_CAPI. With speedPlay 4
                    // that is four fetches, and the events of the first three are not returned.
                    for (int i2 = 0; i2 < speedPlay; i2++)
                    {
                        // Every fetch here passes PLAYNOTIFY and the instance simFrameRate, while
                        // AdvanceTrackRetrieveMode passes RETRIEVE_DATA_FROM_PLANE and a fixed 60.
                        item = thedataInfoToRecordSimVars.GetItemToPlay(out irecord, VISIFRMAPAction.PLAYNOTIFY, out event_S_State_CAPI, simFrameRate);
                    }
                }
                // In frame-by-frame mode nothing has been fetched yet at this point. This test and
                // the title checks below therefore use the item the caller passed in, not the one
                // fetched at the end of the method.
                if (item.Value != null)
                {
                    // Only the title field of this record is read, to decide whether rate events
                    // go out.
                    RecordFlightInfo.RecordFlightInfoStruct Misc_Stat_Box_Message2_MultyMobile_Ground = (RecordFlightInfo.RecordFlightInfoStruct)item.Value;
                   // Both titles are lower-cased before the search, so "Airbus" or "AIRBUS" also
                   // match. If either the recorded aircraft or the user's aircraft
                   // (ActualPlaneRecordFlightInfoStructInit) has airbus in its title, no rate
                   // events are sent for this step.
                   if (Misc_Stat_Box_Message2_MultyMobile_Ground.title != null && Misc_Stat_Box_Message2_MultyMobile_Ground.title != null && !Misc_Stat_Box_Message2_MultyMobile_Ground.title.ToLower().Contains("airbus") && !ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("airbus"))
                    {
                        // The speedPlay == 2 and speedPlay > 2 branches send the same eight
                        // decrements and differ only in the increment count, three against four.
                        if (speedPlay == 2)
                        {
                            // Every branch in this method opens with this same run of eight
                            // SIM_RATE_DECR events, one SetOperation call each. The branches
                            // differ only in how many SIM_RATE_INCR events follow.
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_INCR", "1", "Double");
                            SetOperation("SIM_RATE_INCR", "1", "Double");
                            SetOperation("SIM_RATE_INCR", "1", "Double");
                        }
                        else if (speedPlay > 2)
                        {
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_DECR", "1", "Double");
                            SetOperation("SIM_RATE_INCR", "1", "Double");
                            SetOperation("SIM_RATE_INCR", "1", "Double");
                            SetOperation("SIM_RATE_INCR", "1", "Double");
                            SetOperation("SIM_RATE_INCR", "1", "Double");
                        }
                    }
                }
            }

            // speedPlay -2 moves the track by a single fetch, just as 1 and -4 do. These three
            // values differ here only in the number of increments sent after the decrements.
            if (speedPlay == -2)
            {
                if (!IsVideoRenderingFrameByFrameEnabled)
                {
                    item = thedataInfoToRecordSimVars.GetItemToPlay(out irecord, VISIFRMAPAction.PLAYNOTIFY, out event_S_State_CAPI, simFrameRate);
                }
                // As in the forward branch, a null Value skips the rate events, but the fetch
                // above has still moved the track.
                if (item.Value != null)
                {
                    RecordFlightInfo.RecordFlightInfoStruct Misc_Stat_Box_Message1_MultyMobile_Ground = (RecordFlightInfo.RecordFlightInfoStruct)item.Value;
                    if (Misc_Stat_Box_Message1_MultyMobile_Ground.title != null && !Misc_Stat_Box_Message1_MultyMobile_Ground.title.ToLower().Contains("airbus") && !ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("airbus"))
                    {
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_INCR", "1", "Double");
                    }
                }
            }
            // The speedPlay tests are separate ifs rather than else-ifs, but their values never
            // overlap, so at most one branch runs per call.
            if (speedPlay == -4)
            {
                if (!IsVideoRenderingFrameByFrameEnabled)
                {
                    item = thedataInfoToRecordSimVars.GetItemToPlay(out irecord, VISIFRMAPAction.PLAYNOTIFY, out event_S_State_CAPI, simFrameRate);
                }
                if (item.Value != null)
                {
                    RecordFlightInfo.RecordFlightInfoStruct Misc_Stat_Box_Message_MultyMobile_Ground = (RecordFlightInfo.RecordFlightInfoStruct)item.Value;

                    if (Misc_Stat_Box_Message_MultyMobile_Ground.title != null && !Misc_Stat_Box_Message_MultyMobile_Ground.title.ToLower().Contains("airbus") && !ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("airbus"))
                    {
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                    }
                }
            }

            // speedPlay 1 is the one-item-per-call pace, yet it still sends rate events whenever
            // neither title contains airbus.
            if (speedPlay == 1)
            {
                if (!IsVideoRenderingFrameByFrameEnabled)
                {
                    item = thedataInfoToRecordSimVars.GetItemToPlay(out irecord, VISIFRMAPAction.PLAYNOTIFY, out event_S_State_CAPI, simFrameRate);
                }
                if (item.Value != null)
                {
                    RecordFlightInfo.RecordFlightInfoStruct data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI = (RecordFlightInfo.RecordFlightInfoStruct)item.Value;
                    if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title != null && data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title != null && !data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.ToLower().Contains("airbus") && !ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("airbus"))
                    {
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_DECR", "1", "Double");
                        SetOperation("SIM_RATE_INCR", "1", "Double");
                        SetOperation("SIM_RATE_INCR", "1", "Double");
                    }
                }
            }
            // This fetch comes after the rate events. In frame-by-frame mode the events are
            // therefore chosen from the caller's item, and the caller receives the newly fetched
            // one.
            if (IsVideoRenderingFrameByFrameEnabled)
            {
                item = thedataInfoToRecordSimVars.GetItemToPlay(out irecord, VISIFRMAPAction.PLAYNOTIFY, out event_S_State_CAPI, simFrameRate);
            }
            // This assigns the list reference itself, so the caller holds the same list instance
            // that GetItemToPlay handed out.
            event_S_State_CAPI2 = event_S_State_CAPI;
        }

        /// <summary>
        /// Uses the same advance rules as AdvanceTrackAndNudgeSimRate (N items for steps ≥ 2, one item for 1, -2 and
        /// -4, and one item only in frame-by-frame mode) but never touches the simulation rate.
        /// </summary>
        private void AdvanceTrack(ref int irecord, RecordFlightInfo thedataInfoToRecordSimVars, ref DictionaryEntry item, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> event_S_State_CAPI2)
        {
            // Starts empty, so values with no branch (such as 0, -1 or -3) return an empty event
            // list when frame-by-frame mode is off, and item and irecord stay as passed in.
            List<KeyValuePair<DateTime, KeyValuePair<string, string>>> event_S_State_CAPI = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
            event_S_State_CAPI2 = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
            // This is the same skip-ahead loop as in AdvanceTrackAndNudgeSimRate. For example,
            // speedPlay 5 makes five calls and keeps the fifth call's item, index and events.
            if (speedPlay >= 2)
            {
                // The frame-by-frame check wraps only the fetch. In that mode the value check
                // below still runs, but on the caller's item.
                if (!IsVideoRenderingFrameByFrameEnabled)
                {
                    for (int i2 = 0; i2 < speedPlay; i2++)
                    {
                        item = thedataInfoToRecordSimVars.GetItemToPlay(out irecord, VISIFRMAPAction.PLAYNOTIFY, out event_S_State_CAPI, simFrameRate);
                    }
                }
                if (item.Value != null)
                {
                    RecordFlightInfo.RecordFlightInfoStruct Misc_Stat_Box_Message2_MultyMobile_Ground = (RecordFlightInfo.RecordFlightInfoStruct)item.Value;
                }
            }

            // Here -2, -4 and 1 each make one fetch and send nothing else, so all three move the
            // track alike. Only the rate-nudging variant tells them apart.
            if (speedPlay == -2)
            {
                if (!IsVideoRenderingFrameByFrameEnabled)
                {
                    item = thedataInfoToRecordSimVars.GetItemToPlay(out irecord, VISIFRMAPAction.PLAYNOTIFY, out event_S_State_CAPI, simFrameRate);
                }
                if (item.Value != null)
                {
                    RecordFlightInfo.RecordFlightInfoStruct Misc_Stat_Box_Message1_MultyMobile_Ground = (RecordFlightInfo.RecordFlightInfoStruct)item.Value;
                }
            }
            if (speedPlay == -4)
            {
                if (!IsVideoRenderingFrameByFrameEnabled)
                {
                    item = thedataInfoToRecordSimVars.GetItemToPlay(out irecord, VISIFRMAPAction.PLAYNOTIFY, out event_S_State_CAPI, simFrameRate);
                }
                if (item.Value != null)
                {
                    RecordFlightInfo.RecordFlightInfoStruct Misc_Stat_Box_Message_MultyMobile_Ground = (RecordFlightInfo.RecordFlightInfoStruct)item.Value;
                }
            }

            if (speedPlay == 1)
            {
                if (!IsVideoRenderingFrameByFrameEnabled)
                {
                    item = thedataInfoToRecordSimVars.GetItemToPlay(out irecord, VISIFRMAPAction.PLAYNOTIFY, out event_S_State_CAPI, simFrameRate);
                }
                if (item.Value != null)
                {
                    RecordFlightInfo.RecordFlightInfoStruct data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI = (RecordFlightInfo.RecordFlightInfoStruct)item.Value;
                }
            }


            // Frame-by-frame mode always advances exactly one item, whatever speedPlay is.
            if (IsVideoRenderingFrameByFrameEnabled)
            {
                item = thedataInfoToRecordSimVars.GetItemToPlay(out irecord, VISIFRMAPAction.PLAYNOTIFY, out event_S_State_CAPI, simFrameRate);
            }
            // The caller gets the events of the final fetch; in frame-by-frame mode that is the
            // single call just above.
            event_S_State_CAPI2 = event_S_State_CAPI;
        }

        /// <summary>
        /// Fetches track items like AdvanceTrack, but passes RETRIEVE_DATA_FROM_PLANE and a fixed
        /// rate argument of 60 instead of simFrameRate, and never reads
        /// IsVideoRenderingFrameByFrameEnabled. Frame-by-frame mode therefore neither blocks the
        /// skip-ahead loop nor adds a fetch of its own. speedPlay of 2 or more makes speedPlay
        /// calls, -2 and -4 make one, 1 only peeks, and any other value returns an empty event list
        /// with item and irecord unchanged.
        /// </summary>
        private void AdvanceTrackRetrieveMode(ref int irecord, RecordFlightInfo thedataInfoToRecordSimVars, ref DictionaryEntry item, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> event_S_State_CAPI2)
        {
            List<KeyValuePair<DateTime, KeyValuePair<string, string>>> event_S_State_CAPI = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
            event_S_State_CAPI2 = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
            // Example: speedPlay 3 makes three retrieve-mode calls and returns the third call's
            // item, index and events.
            if (speedPlay >= 2)
            {
                for (int i2 = 0; i2 < speedPlay; i2++)
                {
                    item = thedataInfoToRecordSimVars.GetItemToPlay(out irecord, VISIFRMAPAction.RETRIEVE_DATA_FROM_PLANE, out event_S_State_CAPI, 60);
                }
            }

            if (speedPlay == -2)
            {
                item = thedataInfoToRecordSimVars.GetItemToPlay(out irecord, VISIFRMAPAction.RETRIEVE_DATA_FROM_PLANE, out event_S_State_CAPI, 60);
            }
            if (speedPlay == -4)
            {
                item = thedataInfoToRecordSimVars.GetItemToPlay(out irecord, VISIFRMAPAction.RETRIEVE_DATA_FROM_PLANE, out event_S_State_CAPI, 60);
            }

            if (speedPlay == 1)
            {
                // speedPlay 1 reads through PeekItemToPlay, which takes no event-list argument.
                // event_S_State_CAPI stays the empty list, so the caller gets no events for this
                // step.
                item = thedataInfoToRecordSimVars.PeekItemToPlay(out irecord);
            }
            event_S_State_CAPI2 = event_S_State_CAPI;
        }
        /// <summary>
        /// Pushes the main track's current item to the simulator. It peeks at recordFlightInfoClass
        /// and, when the entry has a key, writes the entry's value through SetSnapTagToSimulator
        /// with the RecordFlightInfoStructSet definition and the REQUEST_RecordFlightInfo request
        /// ID.
        /// </summary>
        private void InstantiateMapper()
        {
            int irecord;
            DictionaryEntry item = recordFlightInfoClass.PeekItemToPlay(out irecord);
            // A null key counts as no item. The value is passed on as an object without a cast, so
            // its type is left to SetSnapTagToSimulator.
            if (item.Key != null)
            {
                SetSnapTagToSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSet, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, item.Value);
            }
        }
        /// <summary>
        /// Called every one 1 sec
        /// </summary>
        /// <param name="args"></param>
        public override void OnOneSecond(SimEnvEventArgs args)
        {
            // The base handler runs first and on every tick, including ticks the guard below turns
            // away.
            base.OnOneSecond(args);
            // Since && binds tighter than ||, the method returns when there is no main track, or
            // when the sim is paused outside frame-by-frame mode, or when SampleRate differs from
            // the ONESEC value outside frame-by-frame mode. In frame-by-frame mode only a missing
            // track stops it. Example: with frame-by-frame off, a track sampled at any other rate
            // returns here every second.
            if (recordFlightInfoClass == null || (!IsVideoRenderingFrameByFrameEnabled && isSimPaused == true) || (!((this.recordFlightInfoClass.SampleRate).Equals(Convert.ToInt32(SYSTEMEVENTS.ONESEC)))) && !IsVideoRenderingFrameByFrameEnabled)
            {
                return;
            }
            // Serves only as the out target of the companion fetches below.
            int irecord;
            // recordFlightInfoClass is already known to be non-null here. Re-checking only guards against
            // that changing between the two reads.
            if (recordFlightInfoClass != null && (recordFlightInfoClass.IsInRecording || recordFlightInfoClass.IsPlaying))
            {
                // Once companions exist, each active tick sends SLEW_SET with OFF to the object in
                // AIObjectID. The else branch at the end sends ON when the track is neither
                // recording nor playing.
                if (bAIIsCreated)
                {
                        simConnect.TransmitClientEvent(AIObjectID, EVENTS.SLEW_SET, (UInt32)SLEWACTION.OFF, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                }
                // Recording is checked first. If IsInRecording and IsPlaying are both true, only
                // the data request runs and playback does not advance on this tick.
                if (recordFlightInfoClass.IsInRecording)
                {
                    // Each tick issues one data request with the RecordFlightInfoStruct
                    // definition; the reply is not read in this method.
                    StartRetreiveDataFromSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, false);
                }
                else if (recordFlightInfoClass.IsPlaying)
                {

                    // The spawn pass runs at most once per reset of bAIIsCreated, because the flag
                    // is set after the loop. If recordFlightInfoClassesForAI is null, the pass is
                    // skipped and the PlayAI branch below returns early.
                    if (this.PlayAI == true && bAIIsCreated == false && recordFlightInfoClassesForAI != null)
                    {
                        int i = 0;
                        // One init value serves every companion. Each field is assigned on every
                        // pass, so nothing carries over from the previous track.
                        SIMCONNECT_DATA_INITPOSITION init = new SIMCONNECT_DATA_INITPOSITION();
                        // i counts alongside the foreach and is used to index back into the same
                        // list for AITitle, AILivery and TailNumber.
                        foreach (RecordFlightInfo recordFlightInfo in recordFlightInfoClassesForAI)
                        {
                            irecord = 0;
                            // Takes each companion track's first item as the spawn pose. The fetch
                            // uses RETRIEVE_DATA_FROM_PLANE mode, matching AdvanceTrackRetrieveMode.
                            DictionaryEntry Misc_Stat_Box_Message_MultyMobile_Ground = recordFlightInfo.GetItemToPlay(out irecord, VISIFRMAPAction.RETRIEVE_DATA_FROM_PLANE, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> FFF, 60);
                            RecordFlightInfo.RecordFlightInfoStruct data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI = (RecordFlightInfo.RecordFlightInfoStruct)Misc_Stat_Box_Message_MultyMobile_Ground.Value;
                          
                            {
                                // Altitude, latitude, longitude, pitch, bank and heading are
                                // copied from the recorded item with no unit conversion in this
                                // method.
                                init.Altitude = data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.altitude;
                                init.Latitude = data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.latitude;
                                init.Longitude = data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.longitude;
                                init.Pitch = data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.pitch;
                                init.Bank = data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.bank;
                                init.Heading = data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.heading;
                                // Companions always start with OnGround 0 and Airspeed 0, whatever
                                // the recorded item held.
                                init.OnGround = 0;
                                init.Airspeed = 0;
                                // A companion recorded with no title falls back to the user's
                                // aircraft title, so it still has a model name to spawn with.
                                if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title == null)
                                {
                                    data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title = ActualPlaneRecordFlightInfoStructInit.title;
                                }
                                // SimVer 12 uses AICreateNonATCAircraft_EX1, which also takes a
                                // livery, and lets the companion's AITitle and AILivery override
                                // the recorded values. Any other version calls
                                // AICreateNonATCAircraft with the recorded title and the tail
                                // number only.
                                if (SimVer == 12)
                                {
                                    // Each index from 0 to 10 gets its own request ID:
                                    // REQUEST_CreateSnapTag for 0, and REQUEST_CreateSnapTag1 to
                                    // REQUEST_CreateSnapTag10 for the rest. A twelfth or later
                                    // companion is still fetched above but never spawned.
                                    if (i == 0)
                                    {
                                        // An empty title skips the spawn for this companion only,
                                        // and the loop moves on to the next track.
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            // Example: with AITitle empty, the companion spawns
                                            // under the recorded or fallback title; with AITitle
                                            // set, that string is used instead. Index 0 shares
                                            // REQUEST_CreateSnapTag with the SLEW_SET events
                                            // above.
                                            simConnect.AICreateNonATCAircraft_EX1(((recordFlightInfoClassesForAI[i].AITitle != string.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title), ((recordFlightInfoClassesForAI[i].AILivery != string.Empty) ? recordFlightInfoClassesForAI[i].AILivery : ""), recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);
                                        }
                                    }
                                    if (i == 1)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(((recordFlightInfoClassesForAI[i].AITitle != string.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title), ((recordFlightInfoClassesForAI[i].AILivery != string.Empty) ? recordFlightInfoClassesForAI[i].AILivery : ""), recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1);
                                        }
                                    }
                                    if (i == 2)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(((recordFlightInfoClassesForAI[i].AITitle != string.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title), ((recordFlightInfoClassesForAI[i].AILivery != string.Empty) ? recordFlightInfoClassesForAI[i].AILivery : ""), recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2);
                                        }
                                    }
                                    if (i == 3)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(((recordFlightInfoClassesForAI[i].AITitle != string.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title), ((recordFlightInfoClassesForAI[i].AILivery != string.Empty) ? recordFlightInfoClassesForAI[i].AILivery : ""), recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3);
                                        }
                                    }
                                    if (i == 4)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(((recordFlightInfoClassesForAI[i].AITitle != string.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title), ((recordFlightInfoClassesForAI[i].AILivery != string.Empty) ? recordFlightInfoClassesForAI[i].AILivery : ""), recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4);
                                        }
                                    }
                                    if (i == 5)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(((recordFlightInfoClassesForAI[i].AITitle != string.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title), ((recordFlightInfoClassesForAI[i].AILivery != string.Empty) ? recordFlightInfoClassesForAI[i].AILivery : ""), recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5);
                                        }
                                    }
                                    if (i == 6)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(((recordFlightInfoClassesForAI[i].AITitle != string.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title), ((recordFlightInfoClassesForAI[i].AILivery != string.Empty) ? recordFlightInfoClassesForAI[i].AILivery : ""), recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6);
                                        }
                                    }
                                    if (i == 7)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(((recordFlightInfoClassesForAI[i].AITitle != string.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title), ((recordFlightInfoClassesForAI[i].AILivery != string.Empty) ? recordFlightInfoClassesForAI[i].AILivery : ""), recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7);
                                        }
                                    }
                                    if (i == 8)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(((recordFlightInfoClassesForAI[i].AITitle != string.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title), ((recordFlightInfoClassesForAI[i].AILivery != string.Empty) ? recordFlightInfoClassesForAI[i].AILivery : ""), recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8);
                                        }
                                    }
                                    if (i == 9)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(((recordFlightInfoClassesForAI[i].AITitle != string.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title), ((recordFlightInfoClassesForAI[i].AILivery != string.Empty) ? recordFlightInfoClassesForAI[i].AILivery : ""), recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9);
                                        }
                                    }
                                    if (i == 10)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft_EX1(((recordFlightInfoClassesForAI[i].AITitle != string.Empty) ? recordFlightInfoClassesForAI[i].AITitle : data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title), ((recordFlightInfoClassesForAI[i].AILivery != string.Empty) ? recordFlightInfoClassesForAI[i].AILivery : ""), recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10);
                                        }
                                    }
                                }
                                else
                                {
                                    // This branch has no livery argument and never reads AITitle,
                                    // so the model comes from the recorded or fallback title
                                    // alone.
                                    if (i == 0)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft(data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title, recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);
                                        }
                                    }
                                    if (i == 1)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft(data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title, recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1);
                                        }
                                    }
                                    if (i == 2)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft(data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title, recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2);
                                        }
                                    }
                                    if (i == 3)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft(data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title, recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3);
                                        }
                                    }
                                    if (i == 4)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft(data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title, recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4);
                                        }
                                    }
                                    if (i == 5)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft(data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title, recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5);
                                        }
                                    }
                                    if (i == 6)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft(data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title, recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6);
                                        }
                                    }
                                    if (i == 7)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft(data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title, recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7);
                                        }
                                    }
                                    if (i == 8)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft(data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title, recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8);
                                        }
                                    }
                                    if (i == 9)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft(data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title, recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9);
                                        }
                                    }
                                    if (i == 10)
                                    {
                                        if (data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title.Length > 0)
                                        {
                                            simConnect.AICreateNonATCAircraft(data_format_Misc_Stat_Box_Message_MultyMobile_AC730lZulu_UI.title, recordFlightInfoClassesForAI[i].TailNumber, init, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10);
                                        }
                                    }
                                }
                            }
                            // The increment sits outside the title checks, so i stays aligned with
                            // the recordFlightInfoClassesForAI index even when a spawn is skipped.
                            i++;
                        }
                        // From here on, each active tick sends SLEW_SET and skips the spawn pass,
                        // whether or not any spawn call was made, for instance when every title
                        // was empty.
                        bAIIsCreated = true;
                    }
                    // With companions enabled, AdvancePlayback runs only while at least one companion
                    // track still reports IsPlaying. Once all of them finish, this tick does
                    // nothing more.
                    if (this.PlayAI == true)
                    {
                        // A null companion list ends the tick without advancing the main track,
                        // even though it is still playing.
                        if (recordFlightInfoClassesForAI == null)
                        {
                            return;
                        }
                        else
                        {
                            // Starts false and only ever turns true, so one companion still
                            // playing is enough to advance.
                            bool bAITracksStillPlaying = false;
                            foreach (RecordFlightInfo recordFlightInfo in recordFlightInfoClassesForAI)
                            {
                                if (recordFlightInfo.IsPlaying == true)
                                {
                                    bAITracksStillPlaying = true;
                                    continue;
                                }
                            }
                            if (bAITracksStillPlaying == true)
                            {
                                AdvancePlayback(0);
                            }
                        }
                    }
                    else
                    {
                        // Without companions, the main track advances on every tick that gets past
                        // the guard.
                        AdvancePlayback(0);
                    }
                }


            }
            else
            {
                // Reached when the main track exists but is neither recording nor playing. Spawned
                // companions then get SLEW_SET with ON, the opposite of the value sent while
                // active.
                if (bAIIsCreated)
                {
                        simConnect.TransmitClientEvent(AIObjectID, EVENTS.SLEW_SET, (UInt32)SLEWACTION.ON, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                }
            }
        }

     
        /// <summary>
        /// Only forwards to the base class; no start-time work is done in this override.
        /// </summary>
        public override void OnSimStart(SimEnvEventArgs item)
        {
            base.OnSimStart(item);
        }
        /// <summary>
        /// Only forwards to the base class. bAIIsCreated and the track references are not reset in
        /// this override.
        /// </summary>
        public override void OnSimStop(SimEnvEventArgs item)
        {
            base.OnSimStop(item);
        }
    }
}
