/*
 * Drives flight recording and replay over a SimConnect session, for the user aircraft or for a set
 * of AI aircraft that each follow their own recorded track. OnOneHertz is the periodic gate. When
 * recording, it requests flight data from the simulator. When playing, it first spawns the AI
 * aircraft once and then calls AdvancePlayback. AdvancePlayback and PlayNextFrame each take the
 * next frame from a track through AdvanceTrackAndNudgeSimRate, send it to the simulator, show
 * attached DYNAMICTEXT events as SimConnect text, and notify infoPlayFrameHandlers. bAIIsCreated,
 * playFrame, currentPlayItem and lastShownFrameEvents are shared between these steps, and only the
 * first eleven AI tracks are mapped to AI objects.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SimEnvConnEngine
{
  public partial class FSConnEngine : SimEnvConnEngine
  {
        /// <summary>
        /// Called once per second; it records or plays only when the sample rate is set to the
        /// SIXHERTZ value and isSimPaused is false.
        /// </summary>
        public override void OnOneHertz(SimEnvEventArgs v)
    {
      // The base handler runs before any of the gates below, so its work happens whether or not
      // anything is being recorded or played.
      base.OnOneHertz(v);

      // Nothing happens without a recordFlightInfoClass object, or while isSimPaused is set.
      if (recordFlightInfoClass == null || isSimPaused)
        return;
      // SampleRate is compared with the integer value of the SIXHERTZ enum member, so a recording
      // set to any other rate makes this handler return right after the base call.
      if (!recordFlightInfoClass.SampleRate.Equals(Convert.ToInt32(SimEnvConnEngine.SYSTEMEVENTS.SIXHERTZ)))
            {
                return;
            }

      // Recording and playback share this branch. When neither is active, the else-if at the end
      // of the method sends the opposite SLEW_SET value instead.
      if (recordFlightInfoClass.IsInRecording || recordFlightInfoClass.IsPlaying)
      {

        // Only the object in AIObjectID receives this event with data 0. The remaining AI objects
        // get no SLEW_SET from this method.
        if (this.bAIIsCreated)
        {
          this.simConnect.TransmitClientEvent(AIObjectID, EVENTS.SLEW_SET, 0, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
        }


        // With recording off, this branch can only be reached while playing, so it handles
        // playback. With recording on, the else branch requests data instead and nothing is
        // played.
        if (!recordFlightInfoClass.IsInRecording)
        {
          if (!recordFlightInfoClass.IsPlaying)
            return;

          // AI aircraft are created at most once per playback. bAIIsCreated is set after the loop
          // even when no creation request was sent, for example when every title is empty, so such
          // tracks are not retried.
          if (this.PlayAI && !this.bAIIsCreated && this.recordFlightInfoClassesForAI != null)
          {
            // num follows the position in recordFlightInfoClassesForAI and picks the matching CreateSnapTag request,
            // so each creation reply can be matched to its track.
            int num = 0;
            // One struct is reused for every track. Each field written below is overwritten per
            // track, and fields never written keep their default zero values.
            SIMCONNECT_DATA_INITPOSITION data;
            data = default(SIMCONNECT_DATA_INITPOSITION);
            foreach (RecordFlightInfo test in this.recordFlightInfoClassesForAI)
            {
              int frame = 0;
              List<KeyValuePair<DateTime, KeyValuePair<string, string>>> optional_frame;
              // The spawn position comes from the track's item at position 0. The returned frame
              // number and attached events are discarded, and the cast throws if the item's value
              // is not a RecordFlightInfoStruct.
              RecordFlightInfo.RecordFlightInfoStruct result = (RecordFlightInfo.RecordFlightInfoStruct)test.GetItemToPlay(out frame, 0, out optional_frame, 60.0).Value;


              data.Altitude = result.altitude;
              data.Latitude = result.latitude;
              data.Longitude = result.longitude;
              data.Pitch = result.pitch;
              data.Bank = result.bank;
              data.Heading = result.heading;
              // The aircraft is placed at the recorded position and attitude of the first frame,
              // but with OnGround 0 and Airspeed 0, whatever the recording held.
              data.OnGround = 0;
              data.Airspeed = 0;

              // A track with no recorded title borrows the title from
              // ActualPlaneRecordFlightInfoStructInit. An empty title, recorded or borrowed, makes
              // the checks below skip creation for that track.
              if (result.title == null)
                result.title = ActualPlaneRecordFlightInfoStructInit.title;

              // ACES uses AICreateNonATCAircraft, which takes no livery. Every other simulator
              // type goes through AICreateNonATCAircraft_EX1, which also takes a livery string.
              if (this.SimVer == SIMCONNECT_SIMULATOR_TYPE.ACES)
              {
                // Each track index has its own request ID, so a creation reply can be matched to
                // its track. For example, the third track (num 2) is created with
                // REQUEST_CreateSnapTag2. Indices above 10 match none of these checks, so those
                // tracks are never spawned.
                if (num == 0 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft(result.title, this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag));
                if (num == 1 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft(result.title, this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1));
                if (num == 2 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft(result.title, this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2));
                if (num == 3 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft(result.title, this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3));
                if (num == 4 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft(result.title, this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4));
                if (num == 5 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft(result.title, this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5));
                if (num == 6 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft(result.title, this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6));
                if (num == 7 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft(result.title, this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7));
                if (num == 8 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft(result.title, this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8));
                if (num == 9 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft(result.title, this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9));
                if (num == 10 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft(result.title, this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10));
              }
              else
              {
                // A non-empty AITitle replaces the recorded title, and a non-empty AILivery is
                // passed as the livery, otherwise an empty string. The length check still tests
                // result.title, so a track with an empty recorded title is skipped even when
                // AITitle is set.
                if (num == 0 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft_EX1((this.recordFlightInfoClassesForAI[num].AITitle != string.Empty ? this.recordFlightInfoClassesForAI[num].AITitle : result.title), (this.recordFlightInfoClassesForAI[num].AILivery != string.Empty ? this.recordFlightInfoClassesForAI[num].AILivery : ""), this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag));
                if (num == 1 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft_EX1((this.recordFlightInfoClassesForAI[num].AITitle != string.Empty ? this.recordFlightInfoClassesForAI[num].AITitle : result.title), (this.recordFlightInfoClassesForAI[num].AILivery != string.Empty ? this.recordFlightInfoClassesForAI[num].AILivery : ""), this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1));
                if (num == 2 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft_EX1((this.recordFlightInfoClassesForAI[num].AITitle != string.Empty ? this.recordFlightInfoClassesForAI[num].AITitle : result.title), (this.recordFlightInfoClassesForAI[num].AILivery != string.Empty ? this.recordFlightInfoClassesForAI[num].AILivery : ""), this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2));
                if (num == 3 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft_EX1((this.recordFlightInfoClassesForAI[num].AITitle != string.Empty ? this.recordFlightInfoClassesForAI[num].AITitle : result.title), (this.recordFlightInfoClassesForAI[num].AILivery != string.Empty ? this.recordFlightInfoClassesForAI[num].AILivery : ""), this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3));
                if (num == 4 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft_EX1((this.recordFlightInfoClassesForAI[num].AITitle != string.Empty ? this.recordFlightInfoClassesForAI[num].AITitle : result.title), (this.recordFlightInfoClassesForAI[num].AILivery != string.Empty ? this.recordFlightInfoClassesForAI[num].AILivery : ""), this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4));
                if (num == 5 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft_EX1((this.recordFlightInfoClassesForAI[num].AITitle != string.Empty ? this.recordFlightInfoClassesForAI[num].AITitle : result.title), (this.recordFlightInfoClassesForAI[num].AILivery != string.Empty ? this.recordFlightInfoClassesForAI[num].AILivery : ""), this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5));
                if (num == 6 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft_EX1((this.recordFlightInfoClassesForAI[num].AITitle != string.Empty ? this.recordFlightInfoClassesForAI[num].AITitle : result.title), (this.recordFlightInfoClassesForAI[num].AILivery != string.Empty ? this.recordFlightInfoClassesForAI[num].AILivery : ""), this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6));
                if (num == 7 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft_EX1((this.recordFlightInfoClassesForAI[num].AITitle != string.Empty ? this.recordFlightInfoClassesForAI[num].AITitle : result.title), (this.recordFlightInfoClassesForAI[num].AILivery != string.Empty ? this.recordFlightInfoClassesForAI[num].AILivery : ""), this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7));
                if (num == 8 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft_EX1((this.recordFlightInfoClassesForAI[num].AITitle != string.Empty ? this.recordFlightInfoClassesForAI[num].AITitle : result.title), (this.recordFlightInfoClassesForAI[num].AILivery != string.Empty ? this.recordFlightInfoClassesForAI[num].AILivery : ""), this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8));
                if (num == 9 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft_EX1((this.recordFlightInfoClassesForAI[num].AITitle != string.Empty ? this.recordFlightInfoClassesForAI[num].AITitle : result.title), (this.recordFlightInfoClassesForAI[num].AILivery != string.Empty ? this.recordFlightInfoClassesForAI[num].AILivery : ""), this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9));
                if (num == 10 && result.title.Length != 0)
                  this.simConnect.AICreateNonATCAircraft_EX1((this.recordFlightInfoClassesForAI[num].AITitle != string.Empty ? this.recordFlightInfoClassesForAI[num].AITitle : result.title), (this.recordFlightInfoClassesForAI[num].AILivery != string.Empty ? this.recordFlightInfoClassesForAI[num].AILivery : ""), this.recordFlightInfoClassesForAI[num].TailNumber, data, (RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10));
              }

              // num advances for every track, including skipped ones, so a later track keeps the
              // request ID matching its position in the list.
              num++;
            }
            this.bAIIsCreated = true;
          }

          // Playback advances one step per call; the argument passed as the frame value is not
          // read by AdvancePlayback, which keeps its own position in playFrame.
          this.AdvancePlayback(0, recordFlightInfoClass.FrameValue);
        }
        else
        {
          // While recording, each pass asks the simulator for the RecordFlightInfoStruct
          // definition under REQUEST_RecordFlightInfo. Replies are handled wherever that request
          // is processed.
          this.StartRetreiveDataFromSimulator(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, false);
        }
      }
      else if (this.bAIIsCreated)
      {
        // Outside recording and playback, the first AI object receives SLEW_SET with data 1, the
        // opposite of the 0 sent while active.
        this.simConnect.TransmitClientEvent(AIObjectID, EVENTS.SLEW_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
      }
    }

        /// <summary>
        /// Plays one step from a fresh position of -1 each call, without taking the lock on ob and
        /// without updating hiddenFps. In the user-aircraft branch, DYNAMICTEXT events are shown on
        /// every call, with no strategySchema check and no suppression of repeated events, and the
        /// frame data is sent before the text.
        /// </summary>
        private void PlayNextFrame(int start_var1)
        {
            // -1 is the starting position passed to AdvanceTrackAndNudgeSimRate for the lookup.
            int frame = -1;
            if (!PlayAI)
            {
                // kvp starts as a default DictionaryEntry with a null key. If
                // AdvanceTrackAndNudgeSimRate leaves it unset, the step is treated as the end of
                // the track.
                DictionaryEntry kvp = default;
                AdvanceTrackAndNudgeSimRate(ref frame, recordFlightInfoClass, ref kvp, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> optional_frame);
                if (kvp.Key == null)
                {
                    // Only the path markers are reset at the end of the track here. gearOverride
                    // and playAltitudeOffset keep their values in this branch.
                    if (infoPlayFrameHandlers != null && speedPlay == 1)
                    {
                        ResetPathMarkers(true);
                      
                        if (!IsLoopPlayEnabled)
                        {
                            // Frame 0 with DateTime.MinValue is the notification listeners receive
                            // when playback ends without looping.
                            infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(0, DateTime.MinValue));
                        }
                        else
                        {
                            // Looping restarts the recording through Play(0) rather than rewinding
                            // any position held in this method.
                            recordFlightInfoClass.Play(0);
                        }
                    }
                }
                else
                {
                    try
                    {
                        // A failure in UpdatePathMarkerWindow is swallowed so the frame is still
                        // sent and the listeners are still notified.
                        UpdatePathMarkerWindow(frame);
                    }
                    catch { }

                    SetDataToSimulator((RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct), RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, kvp.Value, false);
                    // Replacing a null event list with an empty one keeps lastShownFrameEvents
                    // non-null after any frame that returned data.
                    if (optional_frame == null)
                    {
                        lastShownFrameEvents = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
                    }
                    else
                    {
                        foreach (var r in optional_frame)
                        {
                            // Only events tagged with the DYNAMICTEXT name are displayed. Every
                            // other attached event type is ignored by this loop.
                            if (r.Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.DYNAMICTEXT.ToString())
                            {

                                // Enum.Parse throws when dynamicTextType is not a valid text type
                                // name.
                                SIMCONNECT_TEXT_TYPE txt = (SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), this.dynamicTextType);
                                // Events with empty text are skipped. The parsed value is only
                                // used to test for SCROLL when choosing between zero and
                                // dynamicTextDuration.
                                if (r.Value.Value.Length > 0)
                                    this.simConnect.Text((SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), this.dynamicTextType), (!txt.ToString().Contains("SCROLL") ? this.dynamicTextDuration : 0), null, r.Value.Value);
                            }
                        }
                        // The list is stored only to record what was last shown. Nothing in this
                        // method compares against it, so matching events on consecutive calls are
                        // displayed again.
                        lastShownFrameEvents = optional_frame;
                    }
                    if (infoPlayFrameHandlers != null)
                    {
                        // The key is cast to DateTime, so a track whose entry keys are not
                        // DateTime values would throw here.
                        infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(frame, (DateTime)kvp.Key));
                    }
                }
            }
            else
            {
                // i maps each track to its AI object: track 0 to AIObjectID, track 1 to
                // AIObjectID1, and so on up to AIObjectID10.
                int i = 0;
                DictionaryEntry kvp = default;
                foreach (RecordFlightInfo t in recordFlightInfoClassesForAI)
                {
                    // The frame is reset per track so every track's lookup starts from the same -1
                    // position, not from the previous track's result.
                    frame = -1;
                    AdvanceTrackAndNudgeSimRate(ref frame, t, ref kvp, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> optional_frame);
                    if (kvp.Key == null)
                    {
                        if (infoPlayFrameHandlers != null && speedPlay == 1)
                        {
                            ResetPathMarkers(true);
                            // In AI mode, the end of a track also clears gearOverride and
                            // playAltitudeOffset before the stop or loop decision.
                            gearOverride = -1;
                            playAltitudeOffset = 0;
                            if (!IsLoopPlayEnabled)
                            {

                                infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(0, DateTime.MinValue));
                            }
                            else
                            {
                                recordFlightInfoClass.Play(0);
                            }
                        }
                    }
                    else
                    {
                        // Here the data goes straight to SetDataOnSimObject using the
                        // RecordFlightInfoStructSetAI definition. AdvancePlayback instead routes
                        // AI frames through SetDataToSimulator with the RecordFlightInfoStruct
                        // definition. Tracks past index 10 receive no data.
                        if (i == 0)
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, kvp.Value);
                        if (i == 1)
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID1, SIMCONNECT_DATA_SET_FLAG.DEFAULT, kvp.Value);
                        if (i == 2)
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID2, SIMCONNECT_DATA_SET_FLAG.DEFAULT, kvp.Value);
                        if (i == 3)
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID3, SIMCONNECT_DATA_SET_FLAG.DEFAULT, kvp.Value);
                        if (i == 4)
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID4, SIMCONNECT_DATA_SET_FLAG.DEFAULT, kvp.Value);
                        if (i == 5)
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID5, SIMCONNECT_DATA_SET_FLAG.DEFAULT, kvp.Value);
                        if (i == 6)
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID6, SIMCONNECT_DATA_SET_FLAG.DEFAULT, kvp.Value);
                        if (i == 7)
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID7, SIMCONNECT_DATA_SET_FLAG.DEFAULT, kvp.Value);
                        if (i == 8)
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID8, SIMCONNECT_DATA_SET_FLAG.DEFAULT, kvp.Value);
                        if (i == 9)
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID9, SIMCONNECT_DATA_SET_FLAG.DEFAULT, kvp.Value);
                        if (i == 10)
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructSetAI, AIObjectID10, SIMCONNECT_DATA_SET_FLAG.DEFAULT, kvp.Value);

                        // Listeners get the frame number and timestamp of the track just
                        // processed, so in AI mode they are notified per track rather than once
                        // per step.
                        if (infoPlayFrameHandlers != null)
                        {
                            infoPlayFrameHandlers.Invoke(this, new SimEnvInfoPlayFrameEventArgs(frame, (DateTime)kvp.Key));
                        }
                        if (infoPlayFrameHandlers != null)
                        {
                            infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(frame, (DateTime)kvp.Key));
                        }
                    }
                    // i counts every track, including ones that returned no frame, so the index
                    // stays tied to the track's position in recordFlightInfoClassesForAI.
                    i++;
                }
            }
        }

        /// <summary>
        /// Performs one playback step under the lock on ob. For the user aircraft, it advances the
        /// persistent position in playFrame and currentPlayItem, updates the path marker window and
        /// hiddenFps, shows dynamic text when strategySchema is set, sends the frame, then notifies
        /// listeners. In AI mode, it sends one frame per track to its AI object and issues a single
        /// notification.
        /// </summary>
        private void AdvancePlayback(int value_min, double reg = 0)
        {

            // The lock on ob serializes access to playFrame, currentPlayItem and
            // lastShownFrameEvents, which this method reads and writes across several steps.
            lock (ob)
            {
                // The user-aircraft path reads only recordFlightInfoClass. The AI path below reads
                // only recordFlightInfoClassesForAI, apart from the loop restart.
                if (!PlayAI)
                {
                    // playFrame and currentPlayItem are passed by reference so the frame
                    // position and current entry persist between calls; a null key on return marks
                    // the end of the recording.
                    AdvanceTrackAndNudgeSimRate(ref playFrame, recordFlightInfoClass, ref currentPlayItem, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> optional_frame);
                    if (currentPlayItem.Key == null)
                    {
                        // End-of-playback work only runs when a listener exists and speedPlay is
                        // 1; otherwise playback stops silently on the last frame.
                        if (infoPlayFrameHandlers != null && speedPlay == 1)
                        {
                            if (infoPlayFrameHandlers != null && speedPlay == 1)
                            {
                                // Resetting these two fields before ResetPathMarkers restores the
                                // starting state, so a looped replay begins from frame zero.
                                gearOverride = -1;
                                playAltitudeOffset = 0;
                                ResetPathMarkers(true);
                                // Without looping, listeners receive the frame-0,
                                // DateTime.MinValue end notice. With looping, Play(0) restarts the
                                // recording and the next step continues from there.
                                if (!IsLoopPlayEnabled)
                                {
                                    infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(0, DateTime.MinValue));
                                }
                                else
                                {
                                    recordFlightInfoClass.Play(0);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any exception from UpdatePathMarkerWindow is discarded so the frame is still applied
                        // to the simulator.
                        try
                        {
                            UpdatePathMarkerWindow(playFrame);
                        }
                        catch { }
                        // The cast throws if the current entry's value is not a
                        // RecordFlightInfoStruct, and then neither hiddenFps nor the simulator
                        // data is updated for this step.
                        RecordFlightInfo.RecordFlightInfoStruct value1 = (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value;
                        // The hiddenFPS value of the current frame is kept in hiddenFps
                        // before the data is sent.
                        hiddenFps = value1.hiddenFPS;
                        // Dynamic text is shown only when strategySchema is set. Without it,
                        // lastShownFrameEvents is reset to an empty list and no text is sent.
                        if (strategySchema != null)
                        {
                            // Repeated events are suppressed by comparing the timestamp key of the
                            // first event. For example, if the last shown list began at time T and
                            // the new list also begins at T, nothing is displayed. A new list
                            // beginning at a later time is shown. The code expects optional_frame
                            // to be non-null when strategySchema is set.
                            if (lastShownFrameEvents != null && lastShownFrameEvents.Count > 0 && optional_frame.Count > 0)
                            {
                                if (lastShownFrameEvents[0].Key == optional_frame[0].Key)
                                {
                                    lastShownFrameEvents = optional_frame;
                                    // The jump skips the message loop but still stores
                                    // optional_frame, so lastShownFrameEvents always ends up holding
                                    // the latest frame's events whenever strategySchema is set.
                                    goto sk;
                                }
                            }

                            // Every DYNAMICTEXT event in the frame is sent as its own SimConnect
                            // text call, in list order.
                            foreach (var r in optional_frame)
                            {
                                if (r.Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.DYNAMICTEXT.ToString())
                                {
                                    // Enum.Parse throws if dynamicTextType does not name a
                                    // SIMCONNECT_TEXT_TYPE member, which would stop the frame
                                    // before its data is sent to the simulator.
                                    SIMCONNECT_TEXT_TYPE txt = (SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), this.dynamicTextType);
                                    // Scrolling text types get a duration of zero and the others
                                    // use dynamicTextDuration, so changing dynamicTextType also
                                    // changes which duration is applied.
                                    if (r.Value.Value.Length > 0)
                                        this.simConnect.Text((SIMCONNECT_TEXT_TYPE)Enum.Parse(typeof(SIMCONNECT_TEXT_TYPE), this.dynamicTextType), (txt.ToString().Contains("SCROLL") ? 0 : this.dynamicTextDuration), null, r.Value.Value);
                                }
                            }
                            // Both the normal path and the duplicate jump reach this label, so
                            // lastShownFrameEvents is updated in exactly one place for this
                            // branch.
                            sk:
                            lastShownFrameEvents = optional_frame;
                        }
                        else
                        {
                            // Clearing the list here means that when strategySchema is later set,
                            // the first frame's events are always shown, because the comparison
                            // needs a non-empty previous list.
                            lastShownFrameEvents = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
                        }

                        // The frame is sent after its text is issued, and before listeners are
                        // notified, so a handler sees the simulator already holding this frame's
                        // data.
                        SetDataToSimulator((RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct), RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, currentPlayItem.Value, false);
                        if (infoPlayFrameHandlers != null)
                        {
                            // Listeners receive the persistent playFrame position together with
                            // the entry's DateTime key.
                            infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(playFrame, (DateTime)currentPlayItem.Key));
                        }
                    }
                }
                else
                {
                    // AI mode shows no dynamic text and does not update lastShownFrameEvents.
                    // Attached events returned for these tracks are ignored.
                    for (int i = 0; i < recordFlightInfoClassesForAI.Count; i++)
                    {
                        // Resetting playFrame to -1 for every track means the persistent position
                        // is not carried between steps in AI mode. The value left after the loop
                        // is whatever the last track's lookup produced.
                        playFrame = -1;
                        // currentPlayItem is shared by all tracks, so each call replaces the entry
                        // left by the previous track.
                        AdvanceTrackAndNudgeSimRate(ref playFrame, recordFlightInfoClassesForAI[i], ref currentPlayItem, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> optional_frame);
                        if (currentPlayItem.Key != null)
                        {
                            // hiddenFps is overwritten per track, so after the loop it holds
                            // the value of the last track that returned a frame.
                            hiddenFps = ((RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value).hiddenFPS;
                            // The object-ID overload of SetDataToSimulator sends each track's
                            // frame to its own AI object by index. Tracks past index 10 match none
                            // of these checks and are not moved.
                            if (i == 0) SetDataToSimulator((RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct), RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID, false);
                            if (i == 1) SetDataToSimulator((RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct), RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID1, false);
                            if (i == 2) SetDataToSimulator((RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct), RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID2, false);
                            if (i == 3) SetDataToSimulator((RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct), RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID3, false);
                            if (i == 4) SetDataToSimulator((RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct), RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID4, false);
                            if (i == 5) SetDataToSimulator((RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct), RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID5, false);
                            if (i == 6) SetDataToSimulator((RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct), RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID6, false);
                            if (i == 7) SetDataToSimulator((RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct), RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID7, false);
                            if (i == 8) SetDataToSimulator((RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct), RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID8, false);
                            if (i == 9) SetDataToSimulator((RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct), RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID9, false);
                            if (i == 10) SetDataToSimulator((RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStruct), RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfo, (RecordFlightInfo.RecordFlightInfoStruct)currentPlayItem.Value, AIObjectID10, false);

                        }
                    }
                    // In AI mode only the last track's result decides the end of playback, because
                    // currentPlayItem is overwritten on every pass of the loop above.
                    if (currentPlayItem.Key == null)
                    {
                        // Unlike the user-aircraft branch and PlayNextFrame's AI branch, this
                        // end-of-track path leaves gearOverride and playAltitudeOffset unchanged.
                        if (infoPlayFrameHandlers != null && speedPlay == 1)
                        {
                            ResetPathMarkers(true);
                          
                            if (!IsLoopPlayEnabled)
                            {
                                infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(0, DateTime.MinValue));
                            }
                            else
                            {
                                // Looping restarts recordFlightInfoClass, the user-aircraft
                                // recording, through Play(0), not the AI tracks themselves.
                                recordFlightInfoClass.Play(0);
                            }
                        }
                    }
                    else
                    {
                        // A single notification per step is sent, carrying the last track's frame
                        // and timestamp, even though several AI objects were moved.
                        if (infoPlayFrameHandlers != null)
                        {
                            infoPlayFrameHandlers(this, new SimEnvInfoPlayFrameEventArgs(playFrame, (DateTime)currentPlayItem.Key));
                        }
                    }

                }
            }
        }
    }
}
