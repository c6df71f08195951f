/*
 * Moves the user's aircraft and camera to a spot fbcDistance from a target point. It does this
 * through SimConnect writes on the user object: freeze and pause operations, camera state values,
 * pose writes, and the creation or removal of an AI aircraft. The branch taken depends on whether
 * bearingOffset exceeds 10000, on the marker values 99999 and 99998 held in IDFBC, and on the sign
 * and range of the bearing between the tracked pose fbcPosition and the target. State carried
 * between calls lives in members: fbcPosition, IDFBC, the two drift-pending flags,
 * chaseAircraftRequested, savedCameraExFbcPosition, lastCameraFcs, lastFbcHeading and
 * fbcPoseSendPending. Thread.Sleep gaps between writes block the caller, in one path for more than
 * five seconds.
 */
using System;
using System.Threading;
using Microsoft.FlightSimulator.SimConnect;
using static SimEnvConnEngine.RecordFlightInfo;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine
    {
        /// <summary>
        /// Repositions the camera aircraft so it stays fbcDistance from the target point, on
        /// bearing plus bearingOffset. bearingOffset above 10000 selects the second path, which
        /// creates the AI aircraft when IDFBC is 99999 and otherwise re-checks the position it
        /// already has. The flags fbcDriftPendingNegativeBearing and fbcDriftPendingPositiveBearing persist between calls and block
        /// one branch until the distance check sets them again, which keeps the relocation from
        /// repeating every time.
        /// </summary>
        public void CheckAndChangeFBCPositionStdExp(string info, double fbcDistance, double targetAltitude, double bearingOffset, double targetLatitude, double targetLongitude, double bearing, double maxDistance, RecordFlightInfoStructDefaultAircraftCameraFCS cameraFCS)
        {
            // SIMCONNECT_PERIOD.NEVER stops any running subscription on this request id, so no
            // more camera FCS data comes in while the method rewrites the camera. The camera
            // snapshot written back later is the cameraFCS argument, not freshly requested data.
            simConnect.RequestDataOnSimObject(DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultAircraftCameraFCS, DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraFCS, 0, SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);

            // Both camera structs are built once per call and reused for every write below. Each
            // write sets CAMERASTATE/CAMERASUBSTATE or DF/DL just before sending, so a send never
            // depends on values left over from an earlier send.
            var internalCameraMSFSForFBCEx = new RecordFlightInfoStructCameraForFBCEx();
            var internalCameraMSFSForFBCEx3 = new RecordFlightInfoStructCameraForFBCEx3();

            // val is the heading correction in degrees that is added to the tracked heading. Each
            // branch recomputes it from the current bearing before using it.
            double val;
            double bearing2;
            RecordFlightInfoStructFBC fbcposition;
            RecordFlightInfoStructCameraForFBCEx2 autopilotCommand;
            double bearingTest;
            RecordFlightInfoStructFBCLight humanAircraft;
            RecordFlightInfoStructFBCLight humanAircraftFB;
            RecordFlightInfoStructDefaultAircraftCameraExFBC createCameraPositionFBC;
            // rndLat and newLon receive the spot computed by
            // CalculateCoordsFromBearingAndDistance. The exact-equality checks against fbcPosition
            // below decide whether the aircraft is already there.
            double rndLat;
            double newLon;
            double distance;
            double pitch;
            double angle;
            double distanceHuman;
            double angleHuman;

            // At or below 10000 the offset is treated as a normal bearing offset. Every path in
            // this half re-issues the per-frame pose request before leaving, except the early
            // return when IDFBC is 99998 in the else branch.
            if (bearingOffset <= 10000)
            {
                // Only CAMERAREQUESTACTION is set on this struct, to 1.0 each time, before it is
                // written to the user object.
                autopilotCommand = new RecordFlightInfoStructCameraForFBCEx2();

                // Any IDFBC other than 99999, including the 99998 marker, takes the tracked-pose
                // branches. 99999 takes the first-placement branch further down.
                if (IDFBC != 99999)
                {
                    // chaseAircraftRequested records that the current IDFBC is the 99998 marker and not a
                    // real object id. Later blocks read it to skip building the human-aircraft
                    // pose.
                    if (IDFBC == 99998)
                        chaseAircraftRequested = true;
                    else
                        chaseAircraftRequested = false;
                    // bearingTest runs from the tracked pose to the target. Later tests split it
                    // into negative values (below 0 or at most -1) and -1..180, so the sign that
                    // CalculateBearing returns picks the branch. A value such as -0.5 is not at
                    // most -1 and therefore falls through to the eastern-half test.
                    bearingTest = CalculateBearing(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
                    Console.WriteLine(bearingTest.ToString());

                    // fbcposition, in lower case, is a fresh local working pose. It is separate
                    // from the fbcPosition member, which persists between calls and is refreshed
                    // by the per-frame request.
                    fbcposition = new RecordFlightInfoStructFBC();

                    // This branch runs only while fbcDriftPendingNegativeBearing is false, i.e. before a distance
                    // check has marked the aircraft out of range. NormalizeAngle(bearing) is
                    // compared against 180..360, so a raw bearing such as -90 counts as 270.
                    if (bearingTest < 0 && NormalizeAngle(bearing) < 360 && NormalizeAngle(bearing) > 180 && !fbcDriftPendingNegativeBearing)
                    {
                        // Both flags are cleared on entry. Only the range checks in this block can
                        // set fbcDriftPendingNegativeBearing again during this call.
                        fbcDriftPendingNegativeBearing = false;
                        fbcDriftPendingPositiveBearing = false;
                        // The spot lies fbcDistance from the target on the normalized bearing plus
                        // offset. With bearing 300 and offset 90 the sum is 390, which normalizes
                        // to 30.
                        CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, fbcDistance, NormalizeAngle(bearing + bearingOffset), out rndLat, out newLon);

                        // "0" releases the altitude, attitude and position freezes. Every other
                        // freeze call in the method passes "1".
                        SetOperation("FREEZE_ALTITUDE_SET", "0", "double", 0);
                        SetOperation("FREEZE_ATTITUDE_SET", "0", "double", 0);
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "0", "double", 0);

                        // Heading correction for this branch, where bearingTest is negative, so
                        // one of the first two cases always applies. Heading 270 with bearingTest
                        // -30 gives 360 - 30 - 270 = 60. Heading 100 with bearingTest -30 gives
                        // (100 + 30) * -1 = -130.
                        if (fbcPosition.Heading > 180 && fbcPosition.Heading < 360 && bearingTest < 90)
                            val = 360.0 + bearingTest - fbcPosition.Heading;
                        else if (bearingTest < 90)
                            val = (fbcPosition.Heading - bearingTest) * -1;
                        else
                            val = bearingTest - fbcPosition.Heading;


                        // Exact double comparison. The two sides are equal only when fbcPosition
                        // still carries the very coordinates produced by an identical earlier
                        // computation, for example those stored at the end of the else block
                        // below.
                        if (fbcPosition.Longitude != newLon || fbcPosition.Latitude != rndLat)
                        {
                            // Copies the tracked pose into the local so the pitch and heading
                            // adjustments below do not change fbcPosition.
                            fbcposition.latitude = fbcPosition.Latitude;
                            fbcposition.longitude = fbcPosition.Longitude;
                            fbcposition.altitude = fbcPosition.Altitude;
                            fbcposition.pitch = fbcPosition.Pitch;
                            fbcposition.heading = fbcPosition.Heading;
                            fbcposition.bank = fbcPosition.Bank;

                            // The range check uses the raw distance, in the same unit as
                            // maxDistance and fbcDistance. With fbcDistance 2 and maxDistance 5, a
                            // distance of 0.8 is below 1 and sets the flag, while 3 does not.
                            distance = CalculateDistance(fbcposition.latitude, fbcposition.longitude, targetLatitude, targetLongitude);
                            if (distance > maxDistance || distance < (fbcDistance / 2))
                                fbcDriftPendingNegativeBearing = true;

                            // Scaled by 1000 only for the pitch arctangent, after the range check
                            // has used the unscaled value.
                            distance = distance * 1000;

                            // Pitch toward the target from the altitude difference over the scaled
                            // distance. An altitude of 1100 against a target of 1000 over 500
                            // gives atan(0.2), about 11.3 degrees, which is halved below. A zero
                            // distance makes the quotient infinite (±90 degrees), or NaN if the
                            // altitudes also match.
                            pitch = Math.Atan((fbcposition.altitude - targetAltitude) / distance);
                            pitch = ToDegrees(pitch);

                            // The halved pitch and the corrected heading go only into the local
                            // pose.
                            fbcposition.pitch = pitch / 2.0;
                            fbcposition.heading = fbcPosition.Heading + val;
                        }
                        else
                        {
                            // Reached when the tracked pose already sits on the computed spot. It
                            // builds the human-aircraft attitude, repeats the range check, and
                            // then runs the camera sequence that ends by restoring the saved user
                            // pose and removing the AI object.
                            humanAircraft = new RecordFlightInfoStructFBCLight();
                            humanAircraft.pitch = fbcPosition.Pitch;
                            humanAircraft.heading = fbcPosition.Heading;
                            humanAircraft.bank = fbcPosition.Bank;

                            // Same half-fbcDistance and maxDistance bounds as the other half of
                            // this branch. A set flag keeps this branch from running on the next
                            // call.
                            distanceHuman = CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
                            if (distanceHuman > maxDistance || distanceHuman < (fbcDistance / 2))
                                fbcDriftPendingNegativeBearing = true;

                            distanceHuman = distanceHuman * 1000;

                            angleHuman = Math.Atan((fbcPosition.Altitude - targetAltitude) / distanceHuman);
                            angleHuman = ToDegrees(angleHuman);

                            humanAircraft.pitch = angleHuman / 2.0;
                            humanAircraft.heading = fbcPosition.Heading + val;

                            // Stores the computed spot in the tracked pose so the equality test
                            // above matches on a later call with the same inputs.
                            fbcPosition.Latitude = rndLat;
                            fbcPosition.Longitude = newLon;

                            // Camera request action first, then two identical camera-state writes
                            // and the DF/DL write, each separated by a sleep so the writes reach
                            // SimConnect one at a time.
                            autopilotCommand.CAMERAREQUESTACTION = 1.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, autopilotCommand);

                            Thread.Sleep(100);

                            // Camera state 4, substate 0 is sent here and again 100 ms later with
                            // the same values.
                            internalCameraMSFSForFBCEx.CAMERASTATE = 4.0;
                            internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                            Thread.Sleep(100);

                            internalCameraMSFSForFBCEx.CAMERASTATE = 4.0;
                            internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                            Thread.Sleep(100);

                            // DF is cleared and DL is set. The relocation branches below write DF
                            // 1, DL 0 first and finish with this same DF 0, DL 1 pair.
                            internalCameraMSFSForFBCEx3.DF = 0.0;
                            internalCameraMSFSForFBCEx3.DL = 1.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx3);

                            Thread.Sleep(200);

                            // Puts the user's aircraft back at the pose saved in savedCameraExFbcPosition
                            // before the AI object is removed.
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, savedCameraExFbcPosition);

                            // The AI object is removed after the saved user pose has been written
                            // back. IDFBC is not changed here, so it still holds the removed id.
                            simConnect.AIRemoveObject(IDFBC, DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);

                            Thread.Sleep(100);
                        }

                        // Restarts per-frame updates of the aircraft pose so fbcPosition keeps
                        // tracking it after this change.
                        simConnect.RequestDataOnSimObject(DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultAircraftCameraExFBC, DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, 0, SIMCONNECT_PERIOD.SIM_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);

                        return;
                    }

                    // Western half with the first branch not taken. Both outcomes re-issue the
                    // per-frame request and return, so this call never reaches the eastern-half
                    // test.
                    if (bearingTest <= -1)
                    {
                        // 360 + bearingTest is at least 180 for any bearing down to -180, so this
                        // test depends mostly on fbcDriftPendingNegativeBearing.
                        if ((360 + bearingTest >= 180 || 360 + bearingTest <= 0.0) && !fbcDriftPendingNegativeBearing)
                        {
                            //Freezo la posizione
                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                            //Correzione per mantenere la direzione della camera
                            val = 360 + bearingTest < 270 ? (fbcPosition.Heading - (360 + bearingTest)) * -1 : 360 + bearingTest - fbcPosition.Heading;

                            // When the marker was seen, no human-aircraft pose is built. IDFBC is
                            // set to 99999 instead, so the next call with an offset at or below
                            // 10000 runs the first-placement branch, and a call above 10000 runs
                            // the AI creation branch.
                            if (!chaseAircraftRequested)
                            {
                                humanAircraft = new RecordFlightInfoStructFBCLight();
                                humanAircraft.pitch = fbcPosition.Pitch;
                                humanAircraft.heading = fbcPosition.Heading;
                                humanAircraft.bank = fbcPosition.Bank;

                                distanceHuman = CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
                                // This check uses a 0.5 tolerance on both sides. With fbcDistance
                                // 2 and maxDistance 5, 1.4 sets the flag (1.9 < 2) but 1.6 does
                                // not, and 5.6 sets it but 5.4 does not.
                                if (distanceHuman > maxDistance + 0.500 || (distanceHuman + 0.500) < fbcDistance)
                                    fbcDriftPendingNegativeBearing = true;

                                distanceHuman = distanceHuman * 1000;

                                angleHuman = Math.Atan((fbcPosition.Altitude - targetAltitude) / distanceHuman);
                                angleHuman = ToDegrees(angleHuman);

                                humanAircraft.pitch = angleHuman / 2.0;
                                humanAircraft.heading = fbcPosition.Heading + val;
                                humanAircraft.bank = fbcPosition.Bank;
                            }
                            else
                                IDFBC = 99999;
                        }
                        else
                        {
                            // Reached mainly when fbcDriftPendingNegativeBearing was set by an
                            // earlier range check. Both flags are cleared so the next call can
                            // re-enter the range-checking branches.
                            fbcDriftPendingNegativeBearing = false;
                            fbcDriftPendingPositiveBearing = false;

                            // The spot is computed on the normalized bearing plus offset, as in
                            // the first branch.
                            CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, fbcDistance, NormalizeAngle(bearing + bearingOffset), out rndLat, out newLon);

                            // The arctangent is taken only when the local pose altitude is
                            // non-zero. Otherwise angle stays 0 before the degree conversion.
                            distance = CalculateDistance(rndLat, newLon, targetLatitude, targetLongitude);
                            angle = 0.0;
                            if (fbcposition.altitude != 0.0)
                                angle = Math.Atan((fbcposition.altitude - targetAltitude) / distance);
                            angle = ToDegrees(angle);

                            // If the tracked pose is away from the computed spot, a full paused
                            // relocation may follow. If it is already there, the aircraft is only
                            // frozen in place and fbcPosition is re-leveled.
                            if (fbcPosition.Longitude != newLon || fbcPosition.Latitude != rndLat)
                            {
                                // The new pose sits at the target altitude, wings level, heading
                                // 90 degrees to the right of bearing. Bearing 300 gives
                                // NormalizeAngle(390) = 30.
                                fbcposition.altitude = targetAltitude;
                                fbcposition.latitude = rndLat;
                                fbcposition.longitude = newLon;
                                fbcposition.pitch = 0;
                                fbcposition.bank = 0;
                                fbcposition.heading = NormalizeAngle(bearing + 90);

                                Console.WriteLine(fbcposition.heading.ToString());

                                // The correction uses 360 + bearingTest as a 0..360 bearing. With
                                // bearingTest -120 the value is 240, which is below 270, so a
                                // heading of 30 gives (30 - 240) * -1 = 210, flipped to -210 below
                                // when bearingOffset is positive.
                                if (360 + bearingTest < 270)
                                    val = ((fbcposition.heading - (360 + bearingTest)) * -1.0);
                                else
                                    val = (360 + bearingTest - fbcposition.heading);

                                if (bearingOffset > 0)
                                    val = val * -1;

                                fbcposition.pitch = angle / 2.0;
                                // The corrected heading builds on the tracked heading, not on the
                                // bearing + 90 value set above.
                                fbcposition.heading = fbcPosition.Heading + val;

                                // This distance is measured between the computed spot and the
                                // tracked pose, not the target. Relocation happens when the pose
                                // has drifted beyond maxDistance, or when distance + 0.5 <
                                // fbcDistance: with fbcDistance 2, a drift of 1 relocates but a
                                // drift of 1.6 does not.
                                distance = CalculateDistance(rndLat, newLon, fbcPosition.Latitude, fbcPosition.Longitude);
                                if (distance > maxDistance || (distance + 0.5) < fbcDistance)
                                {
                                    // Copies the local pose into the struct layout used for the
                                    // pose write to the user object below.
                                    createCameraPositionFBC = new RecordFlightInfoStructDefaultAircraftCameraExFBC();
                                    createCameraPositionFBC.latitude = fbcposition.latitude;
                                    createCameraPositionFBC.altitude = fbcposition.altitude;
                                    createCameraPositionFBC.longitude = fbcposition.longitude;
                                    createCameraPositionFBC.pitch = fbcposition.pitch;
                                    createCameraPositionFBC.bank = fbcposition.bank;
                                    createCameraPositionFBC.heading = fbcposition.heading;

                                    Thread.Sleep(1);

                                    // Everything up to PAUSE_OFF runs with the simulation paused:
                                    // camera state 14 then 4, a 4-second wait, the DF/DL toggle,
                                    // the pose write, the camera request and the camera FCS write.
                                    SetOperation("PAUSE_ON", "1", "double");

                                    Thread.Sleep(300);

                                    internalCameraMSFSForFBCEx.CAMERASTATE = 14.0;
                                    internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                                    Thread.Sleep(50);

                                    internalCameraMSFSForFBCEx.CAMERASTATE = 4.0;
                                    internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                                    // The longest wait in this sequence. It blocks the calling
                                    // thread for 4 seconds while paused.
                                    Thread.Sleep(4000);

                                    internalCameraMSFSForFBCEx3.DF = 1.0;
                                    internalCameraMSFSForFBCEx3.DL = 0.0;
                                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx3);

                                    Thread.Sleep(50);

                                    // Moves the user aircraft to the new pose while DF is 1. DF is
                                    // returned to 0 right after.
                                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, createCameraPositionFBC);

                                    Thread.Sleep(1);

                                    autopilotCommand.CAMERAREQUESTACTION = 1.0;
                                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, autopilotCommand);

                                    internalCameraMSFSForFBCEx3.DF = 0.0;
                                    internalCameraMSFSForFBCEx3.DL = 1.0;
                                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx3);

                                    // lastCameraFcs keeps the camera data passed in, so the same
                                    // snapshot is the one written back.
                                    lastCameraFcs = cameraFCS;

                                    Thread.Sleep(10);

                                    // The camera FCS snapshot is written while the simulation is
                                    // still paused, so the camera setup is in place when PAUSE_OFF
                                    // runs.
                                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraFCS, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, lastCameraFcs);

                                    SetOperation("PAUSE_OFF", "1", "double");

                                    Thread.Sleep(50);
                                    Thread.Sleep(1);

                                    // The tracked pose is set to the written spot with heading
                                    // bearing + 90, not the corrected heading sent to the
                                    // simulator. This is what the equality test compares against
                                    // on the next call.
                                    fbcPosition.Altitude = fbcposition.altitude;
                                    fbcPosition.Latitude = fbcposition.latitude;
                                    fbcPosition.Longitude = fbcposition.longitude;
                                    fbcPosition.Pitch = 0;
                                    fbcPosition.Bank = 0;
                                    fbcPosition.Heading = NormalizeAngle(bearing + 90);
                                    fbcPosition.OnGround = 0;
                                    fbcPosition.Airspeed = 0;
                                }
                            }
                            else
                            {
                                // Already on the spot. The aircraft is frozen and the tracked
                                // attitude is re-leveled, with no camera sequence and no AI
                                // removal.
                                humanAircraftFB = new RecordFlightInfoStructFBCLight();
                                humanAircraftFB.pitch = 0;
                                humanAircraftFB.bank = 0;
                                fbcposition.heading = NormalizeAngle(bearing + 90);

                                Console.WriteLine(humanAircraftFB.heading.ToString());

                                // Same 360 + bearingTest correction as the relocation path, with
                                // the sign flipped for a positive bearingOffset.
                                if (360 + bearingTest < 270)
                                    val = (humanAircraftFB.heading - (360 + bearingTest)) * -1;
                                else
                                    val = 360 + bearingTest - humanAircraftFB.heading;

                                if (bearingOffset > 0)
                                    val = val * -1;

                                //Freezo la posizione
                                SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                                SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                                SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                                humanAircraftFB.pitch = angle / 2.0;
                                humanAircraftFB.heading = fbcPosition.Heading + val;

                                // The tracked pose gets the spot coordinates, level attitude and
                                // heading bearing + 90. Altitude is left as it was.
                                fbcPosition.Pitch = 0;
                                fbcPosition.Bank = 0;
                                fbcPosition.Latitude = rndLat;
                                fbcPosition.Longitude = newLon;
                                fbcPosition.Heading = NormalizeAngle(bearing + 90);
                                fbcPosition.OnGround = 0;
                                fbcPosition.Airspeed = 0;
                            }
                        }

                        // Re-issued before this branch returns, like the first branch, so
                        // fbcPosition resumes per-frame updates.
                        simConnect.RequestDataOnSimObject(DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultAircraftCameraExFBC, DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, 0, SIMCONNECT_PERIOD.SIM_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);

                        return;
                    }

                    // Eastern half, 0..180 (with -1 included). It runs until fbcDriftPendingPositiveBearing is set
                    // by the range check below, and fbcDriftPendingPositiveBearing is separate from fbcDriftPendingNegativeBearing so
                    // each half keeps its own state.
                    if (bearingTest >= -1 && bearingTest <= 180 && !fbcDriftPendingPositiveBearing)
                    {
                        //Freezo la posizione
                        SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);


                        // Same correction as the first branch, but here bearingTest can reach 180,
                        // so the third case applies from 90 up. bearingTest 120 with heading 100
                        // gives 20. bearingTest 45 with heading 270 gives 360 + 45 - 270 = 135.
                        if (fbcPosition.Heading > 180 && fbcPosition.Heading < 360 && bearingTest < 90)
                            val = 360.0 + bearingTest - fbcPosition.Heading;
                        else if (bearingTest < 90)
                            val = (fbcPosition.Heading - bearingTest) * -1;
                        else
                            val = bearingTest - fbcPosition.Heading;

                        // Out of range means farther than maxDistance or closer than half of
                        // fbcDistance. Only fbcDriftPendingPositiveBearing is set here.
                        distanceHuman = CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
                        if (distanceHuman > maxDistance || distanceHuman < (fbcDistance / 2))
                            fbcDriftPendingPositiveBearing = true;

                        distanceHuman = distanceHuman * 1000;

                        angleHuman = Math.Atan((fbcPosition.Altitude - targetAltitude) / distanceHuman);
                        angleHuman = ToDegrees(angleHuman);

                        // A human-aircraft pose is built only when the marker was not seen. The
                        // marker case leaves IDFBC unchanged in this branch.
                        if (!chaseAircraftRequested)
                        {
                            humanAircraft = new RecordFlightInfoStructFBCLight();
                            humanAircraft.pitch = angleHuman / 2.0;
                            humanAircraft.heading = fbcPosition.Heading + val;
                            humanAircraft.bank = fbcPosition.Bank;
                        }
                    }
                    else
                    {
                        // Reached when fbcDriftPendingPositiveBearing is set, or when bearingTest
                        // is above 180. Values at or below -1 have already returned.
                        fbcDriftPendingNegativeBearing = false;
                        fbcDriftPendingPositiveBearing = false;

                        // bearing + bearingOffset is passed here without NormalizeAngle, unlike
                        // the western-half branches.
                        CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, fbcDistance, bearing + bearingOffset, out rndLat, out newLon);

                        // Scaled by 1000 before the guarded arctangent below, as in the pitch
                        // computation of the first branch.
                        distance = CalculateDistance(rndLat, newLon, targetLatitude, targetLongitude);
                        distance = distance * 1000;

                        angle = 0.0;
                        if (fbcposition.altitude != 0.0)
                            angle = Math.Atan((fbcposition.altitude - targetAltitude) / distance);
                        angle = ToDegrees(angle);

                        // Away from the spot: full relocation with camera sequence, FCS write and
                        // AI removal. Already on it: freeze and re-level only.
                        if (fbcPosition.Longitude != newLon || fbcPosition.Latitude != rndLat)
                        {
                            fbcposition.altitude = targetAltitude;
                            fbcposition.latitude = rndLat;
                            fbcposition.longitude = newLon;
                            fbcposition.pitch = 0;
                            fbcposition.bank = 0;
                            fbcposition.heading = NormalizeAngle(bearing + 90);

                            // Calcolo la deviazione del puntamento
                            Console.WriteLine(fbcposition.heading.ToString());
                            // Both arms compute val in the same way, so in this half the sign of
                            // bearingOffset does not change val. With heading 30 and bearingTest
                            // 45, val is (30 - 45) * -1 = 15.
                            if (bearingOffset > 0)
                            {
                                if (fbcposition.heading > 180 && fbcposition.heading < 360 && bearingTest < 90)
                                    val = 360.0 + bearingTest - fbcposition.heading;
                                else if (bearingTest < 90)
                                    val = (fbcposition.heading - bearingTest) * -1;
                                else
                                    val = bearingTest - fbcposition.heading;
                            }
                            else
                            {
                                if (fbcposition.heading > 180 && fbcposition.heading < 360 && bearingTest < 90)
                                    val = 360.0 + bearingTest - fbcposition.heading;
                                else if (bearingTest < 90)
                                    val = (fbcposition.heading - bearingTest) * -1;
                                else
                                    val = bearingTest - fbcposition.heading;
                            }

                            //Freezo la posizione
                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                            // Pitch and heading are set on the local pose just before it is copied
                            // into the write struct.
                            fbcposition.pitch = angle / 2.0;
                            fbcposition.heading = fbcPosition.Heading + val;

                            createCameraPositionFBC = new RecordFlightInfoStructDefaultAircraftCameraExFBC();
                            createCameraPositionFBC.latitude = fbcposition.latitude;
                            createCameraPositionFBC.altitude = fbcposition.altitude;
                            createCameraPositionFBC.longitude = fbcposition.longitude;
                            createCameraPositionFBC.pitch = fbcposition.pitch;
                            createCameraPositionFBC.bank = fbcposition.bank;
                            createCameraPositionFBC.heading = fbcposition.heading;

                            // Camera state 7 is written and the new pose follows at once, with no
                            // sleep between them. The state 4 writes and DF/DL come after.
                            internalCameraMSFSForFBCEx.CAMERASTATE = 7.0;
                            internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, createCameraPositionFBC);

                            Thread.Sleep(200);

                            // Camera request action 1.0 is sent 200 ms after the pose write.
                            autopilotCommand.CAMERAREQUESTACTION = 1.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, autopilotCommand);

                            Thread.Sleep(100);

                            internalCameraMSFSForFBCEx.CAMERASTATE = 4.0;
                            internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                            Thread.Sleep(100);

                            internalCameraMSFSForFBCEx.CAMERASTATE = 4.0;
                            internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                            Thread.Sleep(100);

                            internalCameraMSFSForFBCEx3.DF = 0.0;
                            internalCameraMSFSForFBCEx3.DL = 1.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx3);

                            Thread.Sleep(200);

                            // The caller's camera snapshot is stored and written back before the
                            // AI object is removed.
                            lastCameraFcs = cameraFCS;

                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraFCS, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, lastCameraFcs);

                            // The AI object is removed last in this sequence. Unlike the
                            // western-half relocation, savedCameraExFbcPosition is not written
                            // back here.
                            simConnect.AIRemoveObject(IDFBC, DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);

                            Thread.Sleep(100);

                            // The tracked pose is synced to the written spot so the equality test
                            // above matches on the next call.
                            fbcPosition.Altitude = fbcposition.altitude;
                            fbcPosition.Latitude = fbcposition.latitude;
                            fbcPosition.Longitude = fbcposition.longitude;
                            fbcPosition.Pitch = 0;
                            fbcPosition.Bank = 0;
                            fbcPosition.Heading = NormalizeAngle(bearing + 90);
                            fbcPosition.OnGround = 0;
                            fbcPosition.Airspeed = 0;
                        }
                        else
                        {
                            // Already on the spot: the local FB pose is given level attitude and
                            // heading bearing + 90 before val is computed from it.
                            humanAircraftFB = new RecordFlightInfoStructFBCLight();
                            humanAircraftFB.pitch = 0;
                            humanAircraftFB.bank = 0;
                            humanAircraftFB.heading = NormalizeAngle(bearing + 90);

                            // Calcolo la deviazione del puntamento
                            Console.WriteLine(humanAircraftFB.heading.ToString());
                            if (bearingOffset > 0)
                            {
                                if (humanAircraftFB.heading > 180 && humanAircraftFB.heading < 360 && bearingTest < 90)
                                    val = 360.0 + bearingTest - humanAircraftFB.heading;
                                else if (bearingTest < 90)
                                    val = (humanAircraftFB.heading - bearingTest) * -1;
                                else
                                    val = bearingTest - humanAircraftFB.heading;
                            }
                            else
                            {
                                if (humanAircraftFB.heading > 180 && humanAircraftFB.heading < 360 && bearingTest < 90)
                                    val = 360.0 + bearingTest - humanAircraftFB.heading;
                                else if (bearingTest < 90)
                                    val = (humanAircraftFB.heading - bearingTest) * -1;
                                else
                                    val = bearingTest - humanAircraftFB.heading;
                            }

                            // Freezes position before the tracked attitude is reset. The
                            // coordinates already match the spot, so they are left as they are.
                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                            humanAircraftFB.pitch = angle / 2.0;
                            humanAircraftFB.heading = fbcPosition.Heading + val;

                            fbcPosition.Pitch = 0;
                            fbcPosition.Bank = 0;
                            fbcPosition.Heading = NormalizeAngle(bearing + 90);
                            fbcPosition.OnGround = 0;
                            fbcPosition.Airspeed = 0;
                        }
                    }
                }
                else
                {
                    // First placement when nothing is tracked: compute the spot, freeze, switch
                    // the camera, restore the user's aircraft, unfreeze, and hand control back.
                    // This test can only pass if IDFBC changes between the check above and here.
                    if (IDFBC == 99998)
                        return;

                    // First placement. The spot uses the raw bearing + bearingOffset, and the
                    // tracked pose is rebuilt from scratch at the target altitude with level
                    // attitude, on-ground 0 and airspeed 0.
                    CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, fbcDistance, bearing + bearingOffset, out rndLat, out newLon);

                    fbcPosition.Altitude = targetAltitude;
                    fbcPosition.Latitude = rndLat;
                    fbcPosition.Longitude = newLon;
                    fbcPosition.Pitch = 0;
                    fbcPosition.Bank = 0;
                    fbcPosition.Heading = NormalizeAngle(bearing + 90);
                    fbcPosition.OnGround = 0;
                    fbcPosition.Airspeed = 0;

                    // Same field-by-field copy into the write struct, this time from the freshly
                    // set tracked pose.
                    createCameraPositionFBC = new RecordFlightInfoStructDefaultAircraftCameraExFBC();

                    createCameraPositionFBC.latitude = fbcPosition.Latitude;
                    createCameraPositionFBC.altitude = fbcPosition.Altitude;
                    createCameraPositionFBC.longitude = fbcPosition.Longitude;
                    createCameraPositionFBC.pitch = fbcPosition.Pitch;
                    createCameraPositionFBC.bank = fbcPosition.Bank;
                    createCameraPositionFBC.heading = fbcPosition.Heading;

                    internalCameraMSFSForFBCEx.CAMERASTATE = 4.0;
                    internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                    Thread.Sleep(200);

                    // Freezes use the overload without the trailing 0 argument, and are released
                    // again further down in this branch.
                    SetOperation("FREEZE_ALTITUDE_SET", "1", "double");
                    SetOperation("FREEZE_ATTITUDE_SET", "1", "double");
                    SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double");

                    // The camera request is followed by a 5-second wait, the longest single sleep
                    // in the method.
                    autopilotCommand.CAMERAREQUESTACTION = 1.0;
                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, autopilotCommand);

                    Thread.Sleep(5000);

                    // The spot pose is written first. The saved user pose written a few steps
                    // later replaces it on the user aircraft.
                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, createCameraPositionFBC);

                    Thread.Sleep(100);

                    internalCameraMSFSForFBCEx3.DF = 0.0;
                    internalCameraMSFSForFBCEx3.DL = 1.0;
                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx3);

                    internalCameraMSFSForFBCEx.CAMERASTATE = 4.0;
                    internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                    // The AI object with the current IDFBC is removed before the saved user pose
                    // is written back.
                    simConnect.AIRemoveObject(IDFBC, DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);

                    Thread.Sleep(100);

                    simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, savedCameraExFbcPosition);

                    // The freezes set above are released, and PLANE_CONTROL 1 is sent after a
                    // short wait.
                    SetOperation("FREEZE_ALTITUDE_SET", "0", "double");
                    SetOperation("FREEZE_ATTITUDE_SET", "0", "double");
                    SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "0", "double");

                    Thread.Sleep(100);

                    SetOperation("PLANE_CONTROL", "1", "double");

                    // IDFBC becomes the 99998 marker and both flags are set. On the next call at
                    // or below 10000, chaseAircraftRequested becomes true, the first branch and
                    // both range-checking branches are blocked, and the relocation branches that
                    // clear the flags run instead.
                    IDFBC = 99998;
                    fbcDriftPendingPositiveBearing = true;
                    fbcDriftPendingNegativeBearing = true;
                }

                // Shared exit of this half for the first-placement and eastern-half paths:
                // per-frame updates of the aircraft pose resume, so fbcPosition tracks the
                // aircraft again.
                simConnect.RequestDataOnSimObject(DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultAircraftCameraExFBC, DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, 0, SIMCONNECT_PERIOD.SIM_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
            }
            else
            {
                // 99999 runs AI creation. Any other value re-checks the tracked position against
                // the target without creating anything.
                if (IDFBC == 99999)
                {
                    if (IDFBC != 99998)
                    {
                        // The spot uses the raw bearing + bearingOffset, which here exceeds 10000
                        // by construction, and the tracked pose is rebuilt on it.
                        CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, fbcDistance, bearing + bearingOffset, out rndLat, out newLon);

                        fbcPosition.Altitude = targetAltitude;
                        fbcPosition.Latitude = rndLat;
                        fbcPosition.Longitude = newLon;
                        fbcPosition.Pitch = 0;
                        fbcPosition.Bank = 0;
                        fbcPosition.Heading = NormalizeAngle(bearing + 90);
                        fbcPosition.OnGround = 0;
                        fbcPosition.Airspeed = 0;

                        createCameraPositionFBC = new RecordFlightInfoStructDefaultAircraftCameraExFBC();

                        createCameraPositionFBC.latitude = fbcPosition.Latitude;
                        createCameraPositionFBC.altitude = fbcPosition.Altitude;
                        createCameraPositionFBC.longitude = fbcPosition.Longitude;
                        createCameraPositionFBC.pitch = fbcPosition.Pitch;
                        createCameraPositionFBC.bank = fbcPosition.Bank;
                        createCameraPositionFBC.heading = fbcPosition.Heading;

                        // Camera state 7 and the pose write go out together. Two sleeps then give
                        // 300 ms before the state 4 writes.
                        internalCameraMSFSForFBCEx.CAMERASTATE = 7.0;
                        internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                        simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                        simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, createCameraPositionFBC);

                        Thread.Sleep(200);

                        Thread.Sleep(100);

                        internalCameraMSFSForFBCEx.CAMERASTATE = 4.0;
                        internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                        simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                        Thread.Sleep(100);

                        internalCameraMSFSForFBCEx.CAMERASTATE = 4.0;
                        internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                        simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                        Thread.Sleep(100);

                        internalCameraMSFSForFBCEx3.DF = 0.0;
                        internalCameraMSFSForFBCEx3.DL = 1.0;
                        simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx3);

                        Thread.Sleep(200);

                        // The saved user pose is restored and the current AI object removed before
                        // the new one is created from that same saved pose.
                        simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, savedCameraExFbcPosition);

                        simConnect.AIRemoveObject(IDFBC, DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);

                        Thread.Sleep(100);

                        // fbcPosition takes the user's saved pose and is used as the spawn
                        // position of the new AI aircraft. Airspeed is set to zero, and the ground
                        // flag is converted from bool to 1 or 0.
                        fbcPosition.Altitude = savedCameraExFbcPosition.altitude;
                        fbcPosition.Latitude = savedCameraExFbcPosition.latitude;
                        fbcPosition.Longitude = savedCameraExFbcPosition.longitude;
                        fbcPosition.Pitch = savedCameraExFbcPosition.pitch;
                        fbcPosition.Bank = savedCameraExFbcPosition.bank;
                        fbcPosition.Heading = savedCameraExFbcPosition.heading;
                        fbcPosition.OnGround = savedCameraExFbcPosition.IsSimOnGround ? 1U : 0U;
                        fbcPosition.Airspeed = 0;

                        // The AI aircraft is created only for a non-empty info string. A null info
                        // throws NullReferenceException on Length. IDFBC becomes 99998 either way.
                        if (info.Length > 0)
                        {
                            // AICreateNonATCAircraft takes info as the container title, "I-FBC" as
                            // the tail number and fbcPosition as the initial position. The new
                            // object's id comes back later through SimConnect's assigned-object-id
                            // message for REQUEST_CreateFBC, not from this call.
                            simConnect.AICreateNonATCAircraft(info, "I-FBC", fbcPosition, DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);
                        }

                        // With 99998 in IDFBC, the next call above 10000 takes the re-check branch
                        // below rather than creating again.
                        IDFBC = 99998;
                    }
                }
                else
                {
                    // ID receives the current IDFBC value before the bearings are computed.
                    ID = IDFBC;

                    // bearing2 runs from the tracked pose to the target and picks the half.
                    // bearingTest runs the other way, from the target to the pose, and is tested
                    // against 0..180 inside the western half.
                    bearing2 = CalculateBearing(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
                    Console.WriteLine(bearing2.ToString());

                    bearingTest = CalculateBearing(targetLatitude, targetLongitude, fbcPosition.Latitude, fbcPosition.Longitude);

                    fbcposition = new RecordFlightInfoStructFBC();

                    if (bearing2 <= -1)
                    {
                        // Western half with the reverse bearing in 0..180 and no pending drift:
                        // freeze, compute the correction, run the range check, store the
                        // correction and return.
                        if (bearingTest >= 0 && bearingTest <= 180 && !fbcDriftPendingNegativeBearing)
                        {
                            //Freezo la posizione
                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                            //Correzione per mantenere la direzione della camera
                            val = 360 + bearing2 < 270 ? (fbcPosition.Heading - (360 + bearing2)) * -1 : 360 + bearing2 - fbcPosition.Heading;

                            humanAircraft = new RecordFlightInfoStructFBCLight();
                            humanAircraft.pitch = fbcPosition.Pitch;
                            humanAircraft.heading = fbcPosition.Heading;
                            humanAircraft.bank = fbcPosition.Bank;

                            distanceHuman = CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
                            // This path has no tolerance: anything closer than fbcDistance or
                            // farther than maxDistance sets the flag. With fbcDistance 2, 1.9 sets
                            // it.
                            if (distanceHuman > maxDistance || distanceHuman < fbcDistance)
                                fbcDriftPendingNegativeBearing = true;

                            // The heading correction is stored in lastFbcHeading rather than
                            // applied to a pose in this method.
                            lastFbcHeading = val;

                            // Clears fbcPoseSendPending before returning. The assignment only
                            // happens when the flag is set.
                            if (fbcPoseSendPending)
                                fbcPoseSendPending = false;

                            return;
                        }

                        // Reached when bearingTest is outside 0..180 or
                        // fbcDriftPendingNegativeBearing is set. Both flags are cleared before the
                        // spot is recomputed.
                        fbcDriftPendingNegativeBearing = false;
                        fbcDriftPendingPositiveBearing = false;

                        CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, fbcDistance, bearing + bearingOffset, out rndLat, out newLon);

                        distance = CalculateDistance(rndLat, newLon, targetLatitude, targetLongitude);
                        distance = distance * 1000;

                        angle = 0.0;
                        if (fbcposition.altitude != 0.0)
                            angle = Math.Atan((fbcposition.altitude - targetAltitude) / distance);
                        angle = ToDegrees(angle);

                        // Away from the spot: relocation with camera sequence, saved-pose restore
                        // and AI removal. Already on it: freeze and re-level only.
                        if (fbcPosition.Longitude != newLon || fbcPosition.Latitude != rndLat)
                        {
                            fbcposition.altitude = targetAltitude;
                            fbcposition.latitude = rndLat;
                            fbcposition.longitude = newLon;
                            fbcposition.pitch = 0;
                            fbcposition.bank = 0;
                            fbcposition.heading = NormalizeAngle(bearing + 90);

                            Console.WriteLine(fbcposition.heading.ToString());

                            if (360 + bearing2 < 270)
                                val = ((fbcposition.heading - (360 + bearing2)) * -1.0);
                            else
                                val = (360 + bearing2 - fbcposition.heading);

                            // Flips the correction for a positive offset, so -210 becomes 210.
                            if (bearingOffset > 0)
                                val = val * -1;

                            // The correction is stored for use outside this method, before the
                            // freeze and camera writes.
                            lastFbcHeading = val;

                            //Freezo la posizione
                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                            // Same camera sequence as the western relocation in the other half,
                            // ending with the saved user pose and AI removal.
                            Thread.Sleep(100);

                            internalCameraMSFSForFBCEx.CAMERASTATE = 4.0;
                            internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                            Thread.Sleep(100);

                            internalCameraMSFSForFBCEx.CAMERASTATE = 4.0;
                            internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                            Thread.Sleep(100);

                            internalCameraMSFSForFBCEx3.DF = 0.0;
                            internalCameraMSFSForFBCEx3.DL = 1.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx3);

                            Thread.Sleep(200);

                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, savedCameraExFbcPosition);

                            simConnect.AIRemoveObject(IDFBC, DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);

                            Thread.Sleep(100);

                            // The tracked pose is synced to the spot so the equality test above
                            // matches on the next call.
                            fbcPosition.Altitude = fbcposition.altitude;
                            fbcPosition.Latitude = fbcposition.latitude;
                            fbcPosition.Longitude = fbcposition.longitude;
                            fbcPosition.Pitch = 0;
                            fbcPosition.Bank = 0;
                            fbcPosition.Heading = NormalizeAngle(bearing + 90);
                            fbcPosition.OnGround = 0;
                            fbcPosition.Airspeed = 0;
                        }
                        else
                        {
                            // Already on the spot: the correction is computed from heading bearing
                            // + 90, stored, and the aircraft is frozen with a re-leveled tracked
                            // attitude.
                            humanAircraftFB = new RecordFlightInfoStructFBCLight();
                            humanAircraftFB.pitch = 0;
                            humanAircraftFB.bank = 0;
                            humanAircraftFB.heading = NormalizeAngle(bearing + 90);

                            Console.WriteLine(humanAircraftFB.heading.ToString());

                            if (360 + bearing2 < 270)
                                val = (humanAircraftFB.heading - (360 + bearing2)) * -1;
                            else
                                val = 360 + bearing2 - humanAircraftFB.heading;

                            if (bearingOffset > 0)
                                val = val * -1;

                            lastFbcHeading = val;

                            //Freezo la posizione
                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                            fbcPosition.Pitch = 0;
                            fbcPosition.Bank = 0;
                            fbcPosition.Heading = NormalizeAngle(bearing + 90);
                            fbcPosition.OnGround = 0;
                            fbcPosition.Airspeed = 0;
                        }
                    }
                    else if (bearing2 >= 0 && bearing2 <= 180 && !fbcDriftPendingPositiveBearing)
                    {
                        //Freezo la posizione
                        SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                        //Correzione per mantenere la direzione della camera

                        if (fbcPosition.Heading > 180 && fbcPosition.Heading < 360 && bearing2 < 90)
                            val = 360.0 + bearing2 - fbcPosition.Heading;
                        else if (bearing2 < 90)
                            val = (fbcPosition.Heading - bearing2) * -1;
                        else
                            val = bearing2 - fbcPosition.Heading;

                        humanAircraft = new RecordFlightInfoStructFBCLight();
                        humanAircraft.pitch = fbcPosition.Pitch;
                        humanAircraft.heading = fbcPosition.Heading;
                        humanAircraft.bank = fbcPosition.Bank;

                        distanceHuman = CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
                        // Without tolerance, as in the western check: closer than fbcDistance or
                        // farther than maxDistance sets only fbcDriftPendingPositiveBearing.
                        if (distanceHuman > maxDistance || distanceHuman < fbcDistance)
                            fbcDriftPendingPositiveBearing = true;

                        lastFbcHeading = val;

                        if (fbcPoseSendPending)
                            fbcPoseSendPending = false;
                    }
                    else
                    {
                        // Reached when bearing2 is above 180, lies between -1 and 0, or
                        // fbcDriftPendingPositiveBearing is set. Both flags are cleared.
                        fbcDriftPendingNegativeBearing = false;
                        fbcDriftPendingPositiveBearing = false;

                        CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, fbcDistance, bearing + bearingOffset, out rndLat, out newLon);

                        distance = CalculateDistance(rndLat, newLon, targetLatitude, targetLongitude);
                        distance = distance * 1000;

                        angle = 0.0;
                        if (fbcposition.altitude != 0.0)
                            angle = Math.Atan((fbcposition.altitude - targetAltitude) / distance);
                        angle = ToDegrees(angle);

                        // The test is written as equality here, so the stay-in-place branch comes
                        // first and the relocation second, the reverse of the other halves.
                        if (fbcPosition.Longitude == newLon && fbcPosition.Latitude == rndLat)
                        {
                            humanAircraftFB = new RecordFlightInfoStructFBCLight();
                            humanAircraftFB.pitch = 0;
                            humanAircraftFB.bank = 0;
                            humanAircraftFB.heading = NormalizeAngle(bearing + 90);

                            // Calcolo la deviazione del puntamento
                            Console.WriteLine(fbcposition.heading.ToString());
                            // Both arms compute the same correction, so the sign of bearingOffset
                            // does not change val in this path.
                            if (bearingOffset > 0)
                            {
                                if (humanAircraftFB.heading > 180 && humanAircraftFB.heading < 360 && bearing2 < 90)
                                    val = 360.0 + bearing2 - humanAircraftFB.heading;
                                else if (bearing2 < 90)
                                    val = (humanAircraftFB.heading - bearing2) * -1;
                                else
                                    val = bearing2 - humanAircraftFB.heading;
                            }
                            else
                            {
                                if (humanAircraftFB.heading > 180 && humanAircraftFB.heading < 360 && bearing2 < 90)
                                    val = 360.0 + bearing2 - humanAircraftFB.heading;
                                else if (bearing2 < 90)
                                    val = (humanAircraftFB.heading - bearing2) * -1;
                                else
                                    val = bearing2 - humanAircraftFB.heading;
                            }

                            // The stored correction comes from the bearing + 90 heading, not from
                            // the current tracked heading.
                            lastFbcHeading = val;

                            //Freezo la posizione
                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                            fbcPosition.Pitch = 0;
                            fbcPosition.Bank = 0;
                            fbcPosition.Heading = NormalizeAngle(bearing + 90);
                            fbcPosition.OnGround = 0;
                            fbcPosition.Airspeed = 0;
                        }
                        else
                        {
                            // Relocation: the local pose is placed at the target altitude on the
                            // spot, heading bearing + 90, before the correction is computed from
                            // it.
                            fbcposition.altitude = targetAltitude;
                            fbcposition.latitude = rndLat;
                            fbcposition.longitude = newLon;
                            fbcposition.pitch = 0;
                            fbcposition.bank = 0;
                            fbcposition.heading = NormalizeAngle(bearing + 90);

                            // Calcolo la deviazione del puntamento
                            Console.WriteLine(fbcposition.heading.ToString());
                            if (bearingOffset > 0)
                            {
                                if (fbcposition.heading > 180 && fbcposition.heading < 360 && bearing2 < 90)
                                    val = 360.0 + bearing2 - fbcposition.heading;
                                else if (bearing2 < 90)
                                    val = (fbcposition.heading - bearing2) * -1;
                                else
                                    val = bearing2 - fbcposition.heading;
                            }
                            else
                            {
                                if (fbcposition.heading > 180 && fbcposition.heading < 360 && bearing2 < 90)
                                    val = 360.0 + bearing2 - fbcposition.heading;
                                else if (bearing2 < 90)
                                    val = (fbcposition.heading - bearing2) * -1;
                                else
                                    val = bearing2 - fbcposition.heading;
                            }

                            lastFbcHeading = val;

                            //Freezo la posizione
                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                            // Same camera sequence as the western relocation: state 4 twice, DF 0
                            // and DL 1, saved-pose restore, then AI removal.
                            Thread.Sleep(100);

                            internalCameraMSFSForFBCEx.CAMERASTATE = 4.0;
                            internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                            Thread.Sleep(100);

                            internalCameraMSFSForFBCEx.CAMERASTATE = 4.0;
                            internalCameraMSFSForFBCEx.CAMERASUBSTATE = 0.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx);

                            Thread.Sleep(100);

                            internalCameraMSFSForFBCEx3.DF = 0.0;
                            internalCameraMSFSForFBCEx3.DL = 1.0;
                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, internalCameraMSFSForFBCEx3);

                            Thread.Sleep(200);

                            simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, savedCameraExFbcPosition);

                            simConnect.AIRemoveObject(IDFBC, DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);

                            Thread.Sleep(100);

                            // The tracked pose is synced to the spot with level attitude,
                            // on-ground 0 and airspeed 0, ending the call without a per-frame
                            // re-request.
                            fbcPosition.Altitude = fbcposition.altitude;
                            fbcPosition.Latitude = fbcposition.latitude;
                            fbcPosition.Longitude = fbcposition.longitude;
                            fbcPosition.Pitch = 0;
                            fbcPosition.Bank = 0;
                            fbcPosition.Heading = NormalizeAngle(bearing + 90);
                            fbcPosition.OnGround = 0;
                            fbcPosition.Airspeed = 0;
                        }
                    }
                }
            }
        }
    }
}
