/*
 * Handles each SimConnect object-data reply by testing the runtime type of data.dwData[0] and
 * running every block whose type test matches. Flight frames are throttled, given camera fields,
 * and have their Fthr fields zeroed according to the current aircraft title. They are then stored
 * in the recording buffer, directly or through altitude triggers, or in the instant replay buffer.
 * Ghost replies spawn or move an offset AI aircraft, FBC and camera replies update snapshots or
 * raise events, and SDK replies raise one event per changed field. Init replies set
 * ActualPlaneRecordFlightInfoStructInit, whose title steers the frame and ghost blocks on later
 * replies. Several early returns end the handler before the final _RoleTests event.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Microsoft.FlightSimulator.SimConnect;

using System.Net.Sockets;
using System.IO.Ports;

namespace SimEnvConnEngine
{
    using System.Xml.Serialization;
    using System.Drawing.Printing;
    using System.Runtime.Remoting.Messaging;

public partial class FSConnEngine : SimEnvConnEngine
    {
        #region RecvHandler
        /// <summary>
        /// The type checks below are separate if statements rather than an else-if chain, so a
        /// reply is offered to each block in turn. It is not routed to a single one. A flight frame
        /// that is not consumed by the recording branch can still reach the instant replay block
        /// further down.
        /// </summary>
        protected override void simConnect_OnRecvSimobjectData(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            // Called when something happens to the Sim
            if (data.dwData[0] is RecordFlightInfo.RecordFlightInfoStruct && recordFlightInfoClass != null)
            {
                // Frames are throttled and stored in recordFlightInfoClass only while it is
                // recording. If a frame is rejected by the throttle test, control leaves this
                // branch without returning and falls through to the later blocks, including the
                // instant replay buffer.
                if (recordFlightInfoClass.IsInRecording == true)
                {
                    // A frame is accepted when auto mode is on, when no rate is set, or when
                    // enough time has passed since the last accepted frame. The required gap is
                    // one frame period minus 11 ms. For example, at simFrameRate 30 the gap is
                    // 1000/30 - 11 = 22.33 ms, so a reply arriving 20 ms after the last accepted
                    // one is skipped. The 0f test also stops the division from being used when the
                    // rate is zero.
                    if (IsFrameAutoMode == true || simFrameRate == 0f
                        || new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds - lastFrameAcceptedMs >= 1000d / simFrameRate - 11d)
                    {
                        lastFrameAcceptedMs = new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds;
                        RecordFlightInfo.RecordFlightInfoStruct tempStruct = (RecordFlightInfo.RecordFlightInfoStruct)data.dwData[0];
                        // Each stored frame carries the rate that was in force when it was
                        // captured, in hiddenFPS.
                        tempStruct.hiddenFPS = simFrameRate;
                        // simRateSum grows by the rate on each accepted frame. While not
                        // recording, the else branch at the end of this block resets it to the
                        // bare rate.
                        simRateSum += simFrameRate;
                        // With recordMode "1" or "2", the eight camera fields are taken from
                        // recordflightinfoStructureCamera. Any other value, including null, stores
                        // zeros instead, so the frame is saved without camera data.
                        if (((recordMode) == "1" || (recordMode) == "2"))
                        {
                            tempStruct.EyeBckw = recordflightinfoStructureCamera.EyeBckw;
                            tempStruct.EyeFwd = recordflightinfoStructureCamera.EyeFwd;
                            tempStruct.EyeX = recordflightinfoStructureCamera.EyeX;
                            tempStruct.EyeY = recordflightinfoStructureCamera.EyeY;
                            tempStruct.EyeZ = recordflightinfoStructureCamera.EyeZ;
                            tempStruct.PitchC = recordflightinfoStructureCamera.PitchC;
                            tempStruct.BankC = recordflightinfoStructureCamera.BankC;
                            tempStruct.HDGC = recordflightinfoStructureCamera.HDGC;
                        }
                        else
                        {
                            tempStruct.EyeBckw = 0;
                            tempStruct.EyeFwd = 0;
                            tempStruct.EyeX =0;
                            tempStruct.EyeY = 0;
                            tempStruct.EyeZ = 0;
                            tempStruct.PitchC = 0;
                            tempStruct.BankC = 0;
                            tempStruct.HDGC = 0;
                        }
                        // Zeroing rule, first part. A non-null title that contains none of
                        // "fenix", "h1" or "hx" (compared in lower case) has Fthr1 to Fthr61
                        // cleared. A title containing "fenix" keeps every Fthr field, and a null
                        // title skips both this block and the next one.
                        if (ActualPlaneRecordFlightInfoStructInit.title != null)
                        {
                            if (!(ActualPlaneRecordFlightInfoStructInit.title.ToLower()).Contains("fenix"))
                                if (!(ActualPlaneRecordFlightInfoStructInit.title.ToLower()).Contains("h1"))
                                    if (!(ActualPlaneRecordFlightInfoStructInit.title.ToLower()).Contains("hx"))
                                    {
                                        tempStruct.Fthr1 = 0;
                                        tempStruct.Fthr2 = 0;
                                        tempStruct.Fthr3 = 0;
                                        tempStruct.Fthr4 = 0;
                                        tempStruct.Fthr5 = 0;
                                        tempStruct.Fthr6 = 0;
                                        tempStruct.Fthr7 = 0;
                                        tempStruct.Fthr8 = 0;
                                        tempStruct.Fthr9 = 0;
                                        tempStruct.Fthr10 = 0;
                                        tempStruct.Fthr11 = 0;
                                        tempStruct.Fthr12 = 0;
                                        tempStruct.Fthr13 = 0;
                                        tempStruct.Fthr14 = 0;
                                        tempStruct.Fthr15 = 0;
                                        tempStruct.Fthr16 = 0;
                                        tempStruct.Fthr17 = 0;
                                        tempStruct.Fthr18 = 0;
                                        tempStruct.Fthr19 = 0;
                                        tempStruct.Fthr20 = 0;
                                        tempStruct.Fthr21 = 0;
                                        tempStruct.Fthr22 = 0;
                                        tempStruct.Fthr23 = 0;
                                        tempStruct.Fthr24 = 0;
                                        tempStruct.Fthr25 = 0;
                                        tempStruct.Fthr26 = 0;
                                        tempStruct.Fthr27 = 0;
                                        tempStruct.Fthr28 = 0;
                                        tempStruct.Fthr29 = 0;
                                        tempStruct.Fthr30 = 0;
                                        tempStruct.Fthr31 = 0;
                                        tempStruct.Fthr32 = 0;
                                        tempStruct.Fthr33 = 0;
                                        tempStruct.Fthr34 = 0;
                                        tempStruct.Fthr35 = 0;
                                        tempStruct.Fthr36 = 0;
                                        tempStruct.Fthr37 = 0;
                                        tempStruct.Fthr38 = 0;
                                        tempStruct.Fthr39 = 0;
                                        tempStruct.Fthr40 = 0;
                                        tempStruct.Fthr41 = 0;
                                        tempStruct.Fthr42 = 0;
                                        tempStruct.Fthr43 = 0;
                                        tempStruct.Fthr44 = 0;
                                        tempStruct.Fthr45 = 0;
                                        tempStruct.Fthr46 = 0;
                                        tempStruct.Fthr47 = 0;
                                        tempStruct.Fthr48 = 0;
                                        tempStruct.Fthr49 = 0;
                                        tempStruct.Fthr50 = 0;
                                        tempStruct.Fthr51 = 0;
                                        tempStruct.Fthr52 = 0;
                                        tempStruct.Fthr53 = 0;
                                        tempStruct.Fthr54 = 0;
                                        tempStruct.Fthr55 = 0;
                                        tempStruct.Fthr56 = 0;
                                        tempStruct.Fthr57 = 0;
                                        tempStruct.Fthr58 = 0;
                                        tempStruct.Fthr59 = 0;
                                        tempStruct.Fthr60 = 0;
                                        tempStruct.Fthr61 = 0;
                                    }


                        }
                        // Titles containing "h1" or "hx" keep Fthr1 to Fthr13 and lose Fthr14 to
                        // Fthr61. This test does not exclude "fenix", so a title containing both
                        // "fenix" and "h1" is trimmed here as well.
                        if(ActualPlaneRecordFlightInfoStructInit.title != null)
                            if ((ActualPlaneRecordFlightInfoStructInit.title.ToLower()).Contains("h1") || (ActualPlaneRecordFlightInfoStructInit.title.ToLower()).Contains("hx"))
                            {
                                tempStruct.Fthr14 = 0;
                                tempStruct.Fthr15 = 0;
                                tempStruct.Fthr16 = 0;
                                tempStruct.Fthr17 = 0;
                                tempStruct.Fthr18 = 0;
                                tempStruct.Fthr19 = 0;
                                tempStruct.Fthr20 = 0;
                                tempStruct.Fthr21 = 0;
                                tempStruct.Fthr22 = 0;
                                tempStruct.Fthr23 = 0;
                                tempStruct.Fthr24 = 0;
                                tempStruct.Fthr25 = 0;
                                tempStruct.Fthr26 = 0;
                                tempStruct.Fthr27 = 0;
                                tempStruct.Fthr28 = 0;
                                tempStruct.Fthr29 = 0;
                                tempStruct.Fthr30 = 0;
                                tempStruct.Fthr31 = 0;
                                tempStruct.Fthr32 = 0;
                                tempStruct.Fthr33 = 0;
                                tempStruct.Fthr34 = 0;
                                tempStruct.Fthr35 = 0;
                                tempStruct.Fthr36 = 0;
                                tempStruct.Fthr37 = 0;
                                tempStruct.Fthr38 = 0;
                                tempStruct.Fthr39 = 0;
                                tempStruct.Fthr40 = 0;
                                tempStruct.Fthr41 = 0;
                                tempStruct.Fthr42 = 0;
                                tempStruct.Fthr43 = 0;
                                tempStruct.Fthr44 = 0;
                                tempStruct.Fthr45 = 0;
                                tempStruct.Fthr46 = 0;
                                tempStruct.Fthr47 = 0;
                                tempStruct.Fthr48 = 0;
                                tempStruct.Fthr49 = 0;
                                tempStruct.Fthr50 = 0;
                                tempStruct.Fthr51 = 0;
                                tempStruct.Fthr52 = 0;
                                tempStruct.Fthr53 = 0;
                                tempStruct.Fthr54 = 0;
                                tempStruct.Fthr55 = 0;
                                tempStruct.Fthr56 = 0;
                                tempStruct.Fthr57 = 0;
                                tempStruct.Fthr58 = 0;
                                tempStruct.Fthr59 = 0;
                                tempStruct.Fthr60 = 0;
                                tempStruct.Fthr61 = 0;
                            }
                        // A frame that is paused at this point is discarded. However,
                        // lastFrameAcceptedMs and simRateSum have already been updated, and the
                        // return also skips the instant replay block and the _RoleTests event.
                        if (isSimPaused == true)
                            return;
                        // With neither trigger enabled, every accepted frame is stored with its
                        // camera and Fthr adjustments applied.
                        if (triggerEnabled == false && oppositeTriggerEnabled == false)
                        {
                            recordFlightInfoClass.RecordData(tempStruct);
                        }
                        if (triggerEnabled == true)
                        {
                            if (triggerAltitude != 0)
                            {
                                // With triggerAbove true, storing begins at or above
                                // triggerAltitude. Otherwise it begins at or below it. Any frame
                                // that does not fire sets the matching armed flag, so firing needs
                                // an earlier non-firing frame. For example, with a trigger of 5000
                                // and triggerAbove true, a frame at 4800 arms the trigger and a
                                // frame at 5100 then fires and is stored. If the first frame were
                                // already at 5100, it would only arm, and the next frame at or
                                // above 5000 would fire.
                                if (triggerAbove == true)
                                {
                                    if ((((RecordFlightInfo.RecordFlightInfoStruct)data.dwData[0]).altitude >= triggerAltitude) && triggerAboveArmed == true)
                                    {
                                        triggerFired = true;
                                        if (isSimPaused == true)
                                            return;
                                        // The frame is taken again from data.dwData[0] instead of
                                        // using tempStruct, so it is stored without the camera
                                        // fields and Fthr zeroing applied above.
                                        recordFlightInfoClass.RecordData(((RecordFlightInfo.RecordFlightInfoStruct)data.dwData[0]));

                                    }
                                    else
                                        triggerAboveArmed = true;

                                }
                                else if (((RecordFlightInfo.RecordFlightInfoStruct)data.dwData[0]).altitude <= triggerAltitude && triggerBelowArmed == true)
                                {
                                    // This is the downward case of the test, using the separate
                                    // triggerBelowArmed flag, which is set by any frame above the
                                    // trigger altitude or any frame before arming.
                                    triggerFired = true;
                                    if (isSimPaused == true)
                                        return;
                                    recordFlightInfoClass.RecordData(((RecordFlightInfo.RecordFlightInfoStruct)data.dwData[0]));
                                }
                                else
                                    triggerBelowArmed = true;

                            }
                            else
                            {
                                // With no trigger altitude set, the adjusted tempStruct is stored
                                // on every accepted frame.
                                recordFlightInfoClass.RecordData(tempStruct);
                            }
                        }
                        // This block is tested independently of the first trigger. When both
                        // triggers are enabled, a frame that meets both conditions is passed to
                        // RecordData twice.
                        if (oppositeTriggerEnabled == true)
                        {
                            // A second, independent altitude mode. It uses strict comparisons,
                            // unlike the first mode, so a frame exactly at oppositeTriggerAltitude is never
                            // recorded here.
                            if (oppositeTriggerAltitude != 0)
                            {
                                // The direction flag is the opposite of the first mode's:
                                // oppositeTriggerAbove false fires above the altitude. For
                                // example, with 3000, a frame at 2900 arms
                                // oppositeTriggerAboveArmed and a later frame at 3100 fires. A
                                // frame at exactly 3000 only arms.
                                if (oppositeTriggerAbove == false)
                                {
                                    if (((RecordFlightInfo.RecordFlightInfoStruct)data.dwData[0]).altitude > oppositeTriggerAltitude && oppositeTriggerAboveArmed == true)
                                    {
                                        oppositeTriggerFired = true;
                                        if (isSimPaused == true)
                                            return;
                                        // As in the first mode, the frame is taken again from the
                                        // reply, so the camera fields and Fthr zeroing are not
                                        // applied.
                                        recordFlightInfoClass.RecordData((RecordFlightInfo.RecordFlightInfoStruct)data.dwData[0]);
                                    }
                                    else
                                        oppositeTriggerAboveArmed = true;
                                }
                                else if (((RecordFlightInfo.RecordFlightInfoStruct)data.dwData[0]).altitude < oppositeTriggerAltitude && oppositeTriggerBelowArmed == true)
                                {
                                    oppositeTriggerFired = true;
                                    if (isSimPaused == true)
                                        return;
                                    recordFlightInfoClass.RecordData((RecordFlightInfo.RecordFlightInfoStruct)data.dwData[0]);
                                }
                                else
                                    oppositeTriggerBelowArmed = true;

                            }
                            else
                            {
                                // An opposite trigger altitude of 0 stores every accepted frame
                                // with the adjustments applied.
                                recordFlightInfoClass.RecordData(tempStruct);
                            }

                        }
                        // Every frame accepted during recording ends the handler here. It
                        // therefore never reaches the instant replay buffer or the _RoleTests
                        // event.
                        return;
                    }
                }
                else
                    simRateSum = simFrameRate;
            }
            if (data.dwData[0] is RecordFlightInfo.RecordFlightInfoStructFBCBridge)
            {
                // The latest bridge reply is kept as it arrives, and this handler does not use it
                // again.
                ActualFBCBridge = (RecordFlightInfo.RecordFlightInfoStructFBCBridge)data.dwData[0];
            }
            // A real-position reply is kept only in FBC or fixed FBC mode. Any other reply, and
            // any real-position reply with all three modes off, replaces the stored struct with a
            // fresh one whose latitude is -1.
            if ((data.dwData[0] is RecordFlightInfo.RecordFlightInfoStructFBCRealP) && ((FBCMode == true) || (FBCFixedMode == true) || (PlayAI == true)))
            {
                // When only PlayAI is on, the stored struct is kept, but its latitude is set to
                // -1.
                if ((FBCMode != true) && (FBCFixedMode != true))
                    ActualPlaneRecordFlightInfoStructFBCRealP.latitude = -1;
                else
                    ActualPlaneRecordFlightInfoStructFBCRealP = (RecordFlightInfo.RecordFlightInfoStructFBCRealP)data.dwData[0];
            }
            else
            {
                ActualPlaneRecordFlightInfoStructFBCRealP = new RecordFlightInfo.RecordFlightInfoStructFBCRealP { latitude = -1 };
            }
            if (data.dwData[0] is RecordFlightInfo.RecordFlightInfoStructFakeRealP)
            {
                // This test passes when either object exists. The inner test then needs PlayAI and
                // both objects to be non-null before anything happens.
                if (recordFlightInfoClass != null || ((recordFlightInfoClass == null) && (recordFlightInfoClassesForAI != null)))
                {
                    if (PlayAI == true && recordFlightInfoClassesForAI != null && recordFlightInfoClass != null)
                    {
                        if (recordFlightInfoClass.IsPlaying == false)
                        {
                            // When playback is no longer running, the fake real-position request
                            // is reissued with SIMCONNECT_PERIOD.NEVER. This stops further replies
                            // of this type.
                            simConnect.RequestDataOnSimObject(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoFakeRealP, RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFakeRealP, 0,
SIMCONNECT_PERIOD.NEVER,
SIMCONNECT_DATA_REQUEST_FLAG.CHANGED, 0, 0, 0);
                        }
                        else
                        {
                            // While playback runs, each fake real-position reply advances playback
                            // to the current FrameValue, so these replies set the playback pace.
                            AdvancePlayback(0, recordFlightInfoClass.FrameValue);
                        }
                    }
                }
            }
            if (data.dwData[0] is RecordFlightInfo.RecordFlightInfoStructInit && instantReplayRecordFlightInfoClass != null)
            {
                // The Init reply is stored only while an instant replay object exists. Its title
                // controls Fthr zeroing in both frame paths and the "orni" checks in the ghost
                // code below.
                ActualPlaneRecordFlightInfoStructInit = (RecordFlightInfo.RecordFlightInfoStructInitEx)data.dwData[0];
            }
            if (IsGhostModeActivated == true)
            {
                if (data.dwData[0] is RecordFlightInfo.RecordFlightInfoStructGhost)
                {
                    ActualPlaneRecordFlightInfoStructInitGhost = (RecordFlightInfo.RecordFlightInfoStructGhost)data.dwData[0];
                    if (IsGhostModeActivated == true)
                    {
                        if (IDGHOST != 0)
                        {
                            // A title containing "orni" skips the ghost update, and a null title
                            // lets it proceed.
                            if (ActualPlaneRecordFlightInfoStructInit.title == null || !ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("orni"))
                            {
                                // Altitude and position are unfrozen and attitude is frozen before
                                // the new data is written, so the write is not held back by
                                // position freezes left from a paused state.
                                SetOperation("FREEZE_ALTITUDE_SET", "0", "double", IDGHOST);
                                SetOperation("FREEZE_ATTITUDE_SET", "1", "double", IDGHOST);
                                SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "0", "double", IDGHOST);
                                double tempLa;
                                double tempLo;
                                // The ghost is drawn at a point offset from the received position
                                // by ghostDistance and ghostAngle, passed to
                                // CalculateCoordsFromBearingAndDistance.
                                RecordFlightInfo.CalculateCoordsFromBearingAndDistance(ActualPlaneRecordFlightInfoStructInitGhost.latitude,
                               ActualPlaneRecordFlightInfoStructInitGhost.longitude, this.ghostDistance, this.ghostAngle, out tempLa, out tempLo);
                                // Only latitude and longitude are shifted. The altitude is written
                                // as received, without ghostAltitudeOffset, which is added only
                                // when the ghost is spawned.
                                ActualPlaneRecordFlightInfoStructInitGhost.latitude = tempLa;
                                ActualPlaneRecordFlightInfoStructInitGhost.longitude = tempLo;
                                RecordFlightInfo.RecordFlightInfoStructDefaultAircraftPerfMode convertedStruct = ConvertToDefaultAircraftFormatPerfMode(ActualPlaneRecordFlightInfoStructInitGhost);
                                // The ghost struct is converted to the default aircraft layout
                                // first, because that is the data definition registered for
                                // writing to the IDGHOST object.
                                simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftPerfMode, IDGHOST, SIMCONNECT_DATA_SET_FLAG.DEFAULT, convertedStruct);
                                // While the simulation is paused, all three freezes are set again
                                // after the write, so the ghost stays at the position just
                                // written.
                                if (isSimPaused == true)
                                {
                                    SetOperation("FREEZE_ALTITUDE_SET", "1", "double", IDGHOST);
                                    SetOperation("FREEZE_ATTITUDE_SET", "1", "double", IDGHOST);
                                    SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", IDGHOST);
                                }
                            }
                            // This returns even when the "orni" test skipped the update, so later
                            // blocks and the _RoleTests event are not reached for this reply.
                            return;
                        }
                        else
                        {
                            // No ghost is spawned for a title containing "orni".
                            if (ActualPlaneRecordFlightInfoStructInit.title != null && ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("orni"))
                                return;

                            // tempGhostRec supplies the attitude and title for the spawn. The
                            // shifted coordinates come from the out values computed below.
                            RecordFlightInfo.RecordFlightInfoStructGhost tempGhostRec = this.ActualPlaneRecordFlightInfoStructInitGhost;
                            double tempLa;
                            double tempLo;
                            RecordFlightInfo.CalculateCoordsFromBearingAndDistance(ActualPlaneRecordFlightInfoStructInitGhost.latitude,
                            ActualPlaneRecordFlightInfoStructInitGhost.longitude, this.ghostDistance, this.ghostAngle, out tempLa, out tempLo);
                            SIMCONNECT_DATA_INITPOSITION startPosition = new SIMCONNECT_DATA_INITPOSITION();
                            startPosition.Altitude = tempGhostRec.altitude;
                            startPosition.Latitude = tempLa;
                            startPosition.Longitude = tempLo;
                            startPosition.Pitch = tempGhostRec.pitch;
                            startPosition.Bank = tempGhostRec.bank;
                            startPosition.Heading = tempGhostRec.heading;

                            // The spawn request places the ghost off the ground with an airspeed
                            // of 0.
                            startPosition.OnGround = 0;
                            startPosition.Airspeed = 0;

                            // Overrides the altitude set above, adding the ghostAltitudeOffset offset.
                            // For example, 1000 plus an offset of 50 spawns the ghost at 1050.
                            startPosition.Altitude = ActualPlaneRecordFlightInfoStructInitGhost.altitude + this.ghostAltitudeOffset;
                            
                            if (tempGhostRec.title == null)
                                tempGhostRec.title = ActualPlaneRecordFlightInfoStructInitGhost.title;
                            // A ghost is requested only for a non-empty title, under the tail
                            // number "I-GHOST". The reply to this request is tagged with
                            // REQUEST_CreateGhost.
                            if (tempGhostRec.title.Length != 0)
                                simConnect.AICreateNonATCAircraft(tempGhostRec.title,
                                "I-GHOST", startPosition, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateGhost);
                        }
                    }
                }
            }
            else
            {
                if (data.dwData[0] is RecordFlightInfo.RecordFlightInfoStructGhost)
                {
                    // Outside ghost mode, the latest ghost-layout reply is kept for AI playback,
                    // and no aircraft is spawned or moved.
                    ActualPlaneRecordFlightInfoStructInitPlayASAI = (RecordFlightInfo.RecordFlightInfoStructGhost)data.dwData[0];
                }
            }
            // Instant replay buffer. Frames here are not throttled, but lastFrameAcceptedMs is still
            // reset, which delays the next accepted recording frame.
            if ((data.dwData[0] is RecordFlightInfo.RecordFlightInfoStruct) && instantReplayRecordFlightInfoClass != null)
            {
                // A paused frame is dropped before any state changes here, and the handler ends
                // without the _RoleTests event.
                if (isSimPaused == true)
                    return;
                // Unlike the recording path, this block stores every frame that reaches it and
                // only refreshes the throttle timestamp.
                lastFrameAcceptedMs = new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds;
                RecordFlightInfo.RecordFlightInfoStruct tempStruct = (RecordFlightInfo.RecordFlightInfoStruct)data.dwData[0];
                tempStruct.hiddenFPS = simFrameRate;
                simRateSum += simFrameRate;
                // The camera fields follow the same recordMode rule as the recording path.
                if ((recordMode) == "1" || (recordMode) == "2")
                {
                    tempStruct.EyeBckw = recordflightinfoStructureCamera.EyeBckw;
                    tempStruct.EyeFwd = recordflightinfoStructureCamera.EyeFwd;
                    tempStruct.EyeX = recordflightinfoStructureCamera.EyeX;
                    tempStruct.EyeY = recordflightinfoStructureCamera.EyeY;
                    tempStruct.EyeZ = recordflightinfoStructureCamera.EyeZ;
                    tempStruct.PitchC = recordflightinfoStructureCamera.PitchC;
                    tempStruct.BankC = recordflightinfoStructureCamera.BankC;
                    tempStruct.HDGC = recordflightinfoStructureCamera.HDGC;
                }
                else
                {
                    tempStruct.EyeBckw = 0;
                    tempStruct.EyeFwd = 0;
                    tempStruct.EyeX = 0;
                    tempStruct.EyeY = 0;
                    tempStruct.EyeZ = 0;
                    tempStruct.PitchC = 0;
                    tempStruct.BankC = 0;
                    tempStruct.HDGC = 0;
                }
                // The Fthr zeroing follows the same title rules as the recording path, so both
                // buffers hold frames shaped the same way.
                if (ActualPlaneRecordFlightInfoStructInit.title != null)
                {
                    if (!(ActualPlaneRecordFlightInfoStructInit.title.ToLower()).Contains("fenix"))
                        if (!(ActualPlaneRecordFlightInfoStructInit.title.ToLower()).Contains("h1"))
                            if (!(ActualPlaneRecordFlightInfoStructInit.title.ToLower()).Contains("hx"))
                            {
                                tempStruct.Fthr1 = 0;
                                tempStruct.Fthr2 = 0;
                                tempStruct.Fthr3 = 0;
                                tempStruct.Fthr4 = 0;
                                tempStruct.Fthr5 = 0;
                                tempStruct.Fthr6 = 0;
                                tempStruct.Fthr7 = 0;
                                tempStruct.Fthr8 = 0;
                                tempStruct.Fthr9 = 0;
                                tempStruct.Fthr10 = 0;
                                tempStruct.Fthr11 = 0;
                                tempStruct.Fthr12 = 0;
                                tempStruct.Fthr13 = 0;
                                tempStruct.Fthr14 = 0;
                                tempStruct.Fthr15 = 0;
                                tempStruct.Fthr16 = 0;
                                tempStruct.Fthr17 = 0;
                                tempStruct.Fthr18 = 0;
                                tempStruct.Fthr19 = 0;
                                tempStruct.Fthr20 = 0;
                                tempStruct.Fthr21 = 0;
                                tempStruct.Fthr22 = 0;
                                tempStruct.Fthr23 = 0;
                                tempStruct.Fthr24 = 0;
                                tempStruct.Fthr25 = 0;
                                tempStruct.Fthr26 = 0;
                                tempStruct.Fthr27 = 0;
                                tempStruct.Fthr28 = 0;
                                tempStruct.Fthr29 = 0;
                                tempStruct.Fthr30 = 0;
                                tempStruct.Fthr31 = 0;
                                tempStruct.Fthr32 = 0;
                                tempStruct.Fthr33 = 0;
                                tempStruct.Fthr34 = 0;
                                tempStruct.Fthr35 = 0;
                                tempStruct.Fthr36 = 0;
                                tempStruct.Fthr37 = 0;
                                tempStruct.Fthr38 = 0;
                                tempStruct.Fthr39 = 0;
                                tempStruct.Fthr40 = 0;
                                tempStruct.Fthr41 = 0;
                                tempStruct.Fthr42 = 0;
                                tempStruct.Fthr43 = 0;
                                tempStruct.Fthr44 = 0;
                                tempStruct.Fthr45 = 0;
                                tempStruct.Fthr46 = 0;
                                tempStruct.Fthr47 = 0;
                                tempStruct.Fthr48 = 0;
                                tempStruct.Fthr49 = 0;
                                tempStruct.Fthr50 = 0;
                                tempStruct.Fthr51 = 0;
                                tempStruct.Fthr52 = 0;
                                tempStruct.Fthr53 = 0;
                                tempStruct.Fthr54 = 0;
                                tempStruct.Fthr55 = 0;
                                tempStruct.Fthr56 = 0;
                                tempStruct.Fthr57 = 0;
                                tempStruct.Fthr58 = 0;
                                tempStruct.Fthr59 = 0;
                                tempStruct.Fthr60 = 0;
                                tempStruct.Fthr61 = 0;
                            }


                }
                if (ActualPlaneRecordFlightInfoStructInit.title != null)
                    if ((ActualPlaneRecordFlightInfoStructInit.title.ToLower()).Contains("h1") || (ActualPlaneRecordFlightInfoStructInit.title.ToLower()).Contains("hx"))
                    {
                        tempStruct.Fthr14 = 0;
                        tempStruct.Fthr15 = 0;
                        tempStruct.Fthr16 = 0;
                        tempStruct.Fthr17 = 0;
                        tempStruct.Fthr18 = 0;
                        tempStruct.Fthr19 = 0;
                        tempStruct.Fthr20 = 0;
                        tempStruct.Fthr21 = 0;
                        tempStruct.Fthr22 = 0;
                        tempStruct.Fthr23 = 0;
                        tempStruct.Fthr24 = 0;
                        tempStruct.Fthr25 = 0;
                        tempStruct.Fthr26 = 0;
                        tempStruct.Fthr27 = 0;
                        tempStruct.Fthr28 = 0;
                        tempStruct.Fthr29 = 0;
                        tempStruct.Fthr30 = 0;
                        tempStruct.Fthr31 = 0;
                        tempStruct.Fthr32 = 0;
                        tempStruct.Fthr33 = 0;
                        tempStruct.Fthr34 = 0;
                        tempStruct.Fthr35 = 0;
                        tempStruct.Fthr36 = 0;
                        tempStruct.Fthr37 = 0;
                        tempStruct.Fthr38 = 0;
                        tempStruct.Fthr39 = 0;
                        tempStruct.Fthr40 = 0;
                        tempStruct.Fthr41 = 0;
                        tempStruct.Fthr42 = 0;
                        tempStruct.Fthr43 = 0;
                        tempStruct.Fthr44 = 0;
                        tempStruct.Fthr45 = 0;
                        tempStruct.Fthr46 = 0;
                        tempStruct.Fthr47 = 0;
                        tempStruct.Fthr48 = 0;
                        tempStruct.Fthr49 = 0;
                        tempStruct.Fthr50 = 0;
                        tempStruct.Fthr51 = 0;
                        tempStruct.Fthr52 = 0;
                        tempStruct.Fthr53 = 0;
                        tempStruct.Fthr54 = 0;
                        tempStruct.Fthr55 = 0;
                        tempStruct.Fthr56 = 0;
                        tempStruct.Fthr57 = 0;
                        tempStruct.Fthr58 = 0;
                        tempStruct.Fthr59 = 0;
                        tempStruct.Fthr60 = 0;
                        tempStruct.Fthr61 = 0;
                    }
                // Each frame that reaches this point is stored in the instant replay buffer, and
                // there are no altitude triggers in this path.
                instantReplayRecordFlightInfoClass.RecordData(tempStruct);
            }
            if (data.dwData[0] is RecordFlightInfo.RecordFlightInfoStructCameraForFBC)
            {
                // Any CAMERASTATE other than 7 raises a CHANGECAMERA event on every such reply, as
                // long as a handler is attached.
                if ((((RecordFlightInfo.RecordFlightInfoStructCameraForFBC)data.dwData[0]).CAMERASTATE != 7 && m_DecoratorTests != null))
                {
                    m_DecoratorTests(this, new SimEnvEventArgs("CHANGECAMERA", SYSTEMEVENTS.SIXHERTZ));
                }
            }
            if (data.dwData[0] is RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraExFBC)
            {
                RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraExFBC tempCamera = (RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraExFBC)data.dwData[0];
                // The camera snapshot is taken only when FBCMode turns from false to true.
                // lastFbcMode holds the mode seen on the previous reply.
                if ((lastFbcMode == false) && (FBCMode == true))
                {
                    // The saved position is taken from the first reply after FBC mode turns on.
                    // Later replies in the same FBC session do not overwrite it.
                    savedCameraExFbcPosition = tempCamera;
                }
                // Updating lastFbcMode on every camera reply means that turning FBC mode off and
                // on again takes a new snapshot.
                lastFbcMode = FBCMode;

                if (FBCMode == true)
                {
                    // FBCPreparationEx runs on every camera reply while FBC mode is on, using the
                    // current fly-by distance, angle and maximum distance together with the
                    // reply's position and heading.
                    FBCPreparationEx(tempCamera.title, replayFlyByDistance, tempCamera.altitude, replayFlyByAngle, tempCamera.latitude, tempCamera.longitude, tempCamera.heading, replayFlyByMaxDistance, tempCamera);
                }
            }
            if (data.dwData[0] is RecordFlightInfo.RecordFlightInternalSDK)
            {
                // Fields are compared one by one in a fixed order, and a separate SimEnvSDK event
                // is raised, named after each field that changed, carrying its new value.
                RecordFlightInfo.RecordFlightInternalSDK dataReceived = (RecordFlightInfo.RecordFlightInternalSDK)data.dwData[0];
                // One event per field whose value differs from lastSdkValues. lastSdkValues is
                // not updated here, so a field that stays different raises its event on every
                // reply.
                if (dataReceived.backw != lastSdkValues.backw)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("backw", dataReceived.backw));
                if (dataReceived.cameraCycle != lastSdkValues.cameraCycle)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("cameraCycle", dataReceived.cameraCycle));
                if (dataReceived.forw != lastSdkValues.forw)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("forw", dataReceived.forw));
                if (dataReceived.ghost != lastSdkValues.ghost)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("ghost", dataReceived.ghost));
                if (dataReceived.goEnd != lastSdkValues.goEnd)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("goEnd", dataReceived.goEnd));
                if (dataReceived.goStart != lastSdkValues.goStart)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("goStart", dataReceived.goStart));
                if (dataReceived.loadR != lastSdkValues.loadR)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("loadR", dataReceived.loadR));
                if (dataReceived.pause != lastSdkValues.pause)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("pause", dataReceived.pause));
                if (dataReceived.play != lastSdkValues.play)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("play", dataReceived.play));
                if (dataReceived.relive != lastSdkValues.relive)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("relive", dataReceived.relive));
                if (dataReceived.startrecord != lastSdkValues.startrecord)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("startrecord", dataReceived.startrecord));
                if (dataReceived.stop != lastSdkValues.stop)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("stop", dataReceived.stop));
                if (dataReceived.stoprecord != lastSdkValues.stoprecord)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("stoprecord", dataReceived.stoprecord));
                if (dataReceived.takeControl != lastSdkValues.takeControl)
                    if (sdkValueChangedHandlers != null)
                        sdkValueChangedHandlers(this, new SimEnvSDK("takeControl", dataReceived.takeControl));

            }
            // Every reply that reaches this point is passed unchanged to _RoleTests with an empty
            // name, whatever its type. Replies ended by the early returns above are not passed on.
            if (this._RoleTests != null)
                this._RoleTests(this, new
                SimEnvRecvSimobjectDataEventArgs(string.Empty, data.dwData[0]));
        }
        #endregion
    }
}
