/*
 * Keeps a simulator AI object, whose id is held in the shared field IDFBC, at a point computed
 * from a target position, a distance and the bearing targetHeading + angleOffset. It does this
 * through SimConnect data writes, camera-state changes, freezes, and object removal or creation.
 * Each call takes one of three paths: an angleOffset above 10000 runs a teardown sequence, an
 * IDFBC other than 99999 runs the per-call tracking step, and an IDFBC equal to 99999 runs the
 * setup that creates the object. Both setup and teardown end by setting IDFBC to 99998, so later
 * calls with an ordinary angleOffset fall into the tracking step. The fields fbcPosition,
 * savedCameraExFbcPosition, lastFbcHeading, fbcPoseSendPending and the two fbcDriftPending flags
 * carry state between calls. The paths that change the camera or remove the object block the
 * calling thread with Thread.Sleep.
 */
using System;
using Microsoft.FlightSimulator.SimConnect;
using Microsoft.Win32;
using System.Threading;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Returns nothing; its results are the SimConnect writes and the fields it updates.
        /// distance and maxDistance are compared directly with CalculateDistance results, so they
        /// must use the same unit as that method. altitude is used as the object's altitude in the
        /// setup and reposition paths.
        /// </summary>
        public void CheckAndChangeFBCPositionStd(string title, double distance, double altitude, double angleOffset, double targetLatitude, double targetLongitude, double targetHeading, double maxDistance, RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraExFBC currentPosition)
        {
            #region CAMERASTATE
            // cameraStruct is reused for every camera-state write below. Before each send, both
            // CAMERASTATE and CAMERASUBSTATE are set again, so no substate from an earlier write
            // is carried over.
            RecordFlightInfo.RecordFlightInfoStructCameraForFBCEx cameraStruct = new RecordFlightInfo.RecordFlightInfoStructCameraForFBCEx();
            // Each time this struct is sent in this method, DF is first set to 0 and DL to 1.
            RecordFlightInfo.RecordFlightInfoStructCameraForFBCEx3 recordFlightInfoStructCameraForFBC = new RecordFlightInfo.RecordFlightInfoStructCameraForFBCEx3();
            RecordFlightInfo.RecordFlightInfoStructCameraForFBCEx2 camera;
            #endregion

            // An angleOffset above 10000 is handled as a command, not as an angle. This branch
            // always returns without reaching the tracking code. Its body runs only while IDFBC is
            // 99999; for any other IDFBC the call does nothing.
            if (angleOffset > 10000)
            {
                if (IDFBC == 99999)
                {
                    double longitudeCalc;
                    if (IDFBC != 99998)
                    {
                        RecordFlightInfo.CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, distance, targetHeading + angleOffset, out double latitudeCalc, out longitudeCalc);
                        // fbcPosition is set to fixed coordinates and a fixed altitude, not to a
                        // point derived from the arguments. Only the heading follows the input:
                        // for example, targetHeading 200 gives NormalizeAngle(290).
                        fbcPosition.Altitude = 160.7065171299551;
                        fbcPosition.Latitude = 44.41487287504565;
                        fbcPosition.Longitude = 8.84301238458905;
                        fbcPosition.Pitch = 0;
                        fbcPosition.Bank = 0;
                        fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90);
                        fbcPosition.OnGround = 0;
                        fbcPosition.Airspeed = 0;

                        // The same fixed latitude, longitude and altitude are copied into an FCS
                        // record. That record is written to the user object only after the camera
                        // has cycled through the world-map and spot states.
                        RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraFCS requestFCSData = new RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraFCS();
                        requestFCSData.latitude = fbcPosition.Latitude;
                        requestFCSData.altitude = fbcPosition.Altitude;
                        requestFCSData.longitude = fbcPosition.Longitude;

                        // Camera sequence: world map, external camera reset, spot view held for 5
                        // s, then world map again. Counting the waits that follow, the thread is
                        // blocked for 150 + 150 + 5000 + 100 + 100 = 5500 ms before the object is
                        // removed.
                        cameraStruct.CAMERASTATE = (double)RecordFlightInfo.CamerasStateEx.World_MAP_LARGE_1;
                        cameraStruct.CAMERASUBSTATE = 0;
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cameraStruct);
                        Thread.Sleep(150);

                        // CHANGE CAMERA MODE
                        camera = new RecordFlightInfo.RecordFlightInfoStructCameraForFBCEx2();
                        camera.CAMERAREQUESTACTION = 1; // RESET EXTERNAL CAMERA
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx2, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, camera);
                        Thread.Sleep(150);

                        cameraStruct.CAMERASTATE = (double)RecordFlightInfo.CamerasStateEx.Spot_plane_2;
                        cameraStruct.CAMERASUBSTATE = 0;
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cameraStruct);
                        Thread.Sleep(5000);

                        cameraStruct.CAMERASTATE = (double)RecordFlightInfo.CamerasStateEx.World_MAP_LARGE_1;
                        cameraStruct.CAMERASUBSTATE = 0;
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cameraStruct);
                        // The FCS write is sent right after the world-map state, with no wait
                        // between the two writes.
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraFCS, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, requestFCSData);
                        Thread.Sleep(100);

                        // Pause and both freezes are set before AIRemoveObject and cleared after
                        // it. Pause is released only after the position write from
                        // savedCameraExFbcPosition.
                        SetOperation("PAUSE_ON", "1", "double");
                        SetOperation("FREEZE_ALTITUDE_SET", "1", "double");
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double");

                        Thread.Sleep(100);

                        // DF and DL are written while the sim is paused and frozen, before the
                        // final world-map write and the removal.
                        recordFlightInfoStructCameraForFBC.DF = 0;
                        recordFlightInfoStructCameraForFBC.DL = 1;
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructCameraForFBC);

                        cameraStruct.CAMERASTATE = (double)RecordFlightInfo.CamerasStateEx.World_MAP_LARGE_1;
                        cameraStruct.CAMERASUBSTATE = 0;
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cameraStruct);

                        // The same request id, REQUEST_CreateFBC, is used here and when the setup
                        // path creates the object.
                        simConnect.AIRemoveObject(IDFBC, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);

                        // Sleep(0) only gives up the rest of the thread's time slice, so the two
                        // freezes are cleared almost at once after the removal call is sent.
                        Thread.Sleep(0);

                        SetOperation("FREEZE_ALTITUDE_SET", "0", "double");
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "0", "double");
                        // savedCameraExFbcPosition must already hold the position to restore. This
                        // method only reads that field and never fills it.
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, savedCameraExFbcPosition);

                        SetOperation("PAUSE_OFF", "1", "double");

                        // KEY_PC_CROUCH_SET is sent after pause is released. It is the last
                        // simulator operation before the fields are reset.
                        SetOperation("KEY_PC_CROUCH_SET", "1", "double");

                        // With IDFBC at 99998, later calls skip both this branch's body and the
                        // setup path. The teardown therefore runs once, until IDFBC is 99999
                        // again.
                        IDFBC = 99998;

                        // Both drift flags are set, so the first tracking call forces a full
                        // reposition whichever sign its bearing has.
                        fbcDriftPendingPositiveBearing = true;
                        fbcDriftPendingNegativeBearing = true;

                        // Starts a per-sim-frame data request for the ExFBC definition on object
                        // 0, the user object. The request keeps delivering data after this method
                        // returns, and a new one is issued each time the teardown body runs.
                        this.simConnect.RequestDataOnSimObject(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoDefaultAircraftCameraExFBC, RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, 0, SIMCONNECT_PERIOD.SIM_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                    }
                }
                return;
            }

            // Tracking path, reached when angleOffset is at most 10000 and IDFBC is not 99999, for
            // example 99998 after setup or teardown. It measures the bearing from the stored
            // fbcPosition to the target and chooses a branch by that bearing.
            if (IDFBC != 99999)
            {
                // ID is overwritten with IDFBC on every call that reaches this path.
                ID = IDFBC;

                double bearing;
                // bearing runs from fbcPosition to the target. bearing2 runs the other way, from
                // the target to fbcPosition, and is tested only in the branch for bearings at or
                // below -1.
                bearing = RecordFlightInfo.CalculateBearing(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);

                // Writes the bearing to the console on every tracking call.
                System.Console.WriteLine(bearing.ToString());
                double bearing2 = RecordFlightInfo.CalculateBearing(targetLatitude, targetLongitude, fbcPosition.Latitude, fbcPosition.Longitude);

                RecordFlightInfo.RecordFlightInfoStructFBC requestFBCData = new RecordFlightInfo.RecordFlightInfoStructFBC();
                // Bearings above -1 take this branch; -1 and below take the else branch. A value
                // between -1 and 0 lands here and then counts as outside 0 to 180. Example: a
                // bearing of -0.5 passes this test, matches bearing < 0 below, and forces a full
                // reposition.
                if (!(bearing <= -1))
                {
                    // A full reposition happens when the bearing leaves 0 to 180 or when
                    // fbcDriftPendingPositiveBearing is set. Both flags are cleared first, so one trigger causes
                    // one reposition.
                    if (bearing > 180 || bearing < 0 || fbcDriftPendingPositiveBearing)
                    {
                        double longitudeCalc;
                        fbcDriftPendingNegativeBearing = false;
                        fbcDriftPendingPositiveBearing = false;
                        // The new point lies distance away from the target along the bearing
                        // targetHeading + angleOffset. For example, targetHeading 200 with
                        // angleOffset -90 puts it along 110 from the target.
                        RecordFlightInfo.CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, distance, targetHeading + angleOffset, out double latitudeCalc, out longitudeCalc);
                        var location = RecordFlightInfo.CalculateDistance(latitudeCalc, longitudeCalc, targetLatitude, targetLongitude);
                        location *= 1000;
                        double rad4 = 0;
                        if (requestFBCData.altitude != 0)
                        {
                            rad4 = Math.Atan((requestFBCData.altitude - altitude) / location);
                        }

                        rad4 = RecordFlightInfo.ToDegrees(rad4);

                        // This is an exact double comparison, so a full reposition runs only if
                        // the computed point differs from the stored one. If a trigger repeats
                        // with the same target, distance and offset, it produces the same
                        // coordinates and takes the lighter else branch.
                        if (fbcPosition.Latitude != latitudeCalc || fbcPosition.Longitude != longitudeCalc)
                        {
                            requestFBCData.altitude = altitude;
                            requestFBCData.latitude = latitudeCalc;
                            requestFBCData.longitude = longitudeCalc;
                            requestFBCData.pitch = 0;
                            requestFBCData.bank = 0;
                            // The object's heading is always targetHeading + 90, normalised. It
                            // does not depend on angleOffset or on the bearing.
                            requestFBCData.heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90);

                            System.Console.WriteLine(requestFBCData.heading.ToString());

                            double attitudeIndicator;
                            // attitudeIndicator is the difference between the bearing and the
                            // object's heading, and both arms of the angleOffset test use the same
                            // three cases. With heading 290, bearing 30 takes the first case: 360
                            // + 30 - 290 = 100. Bearing 120 takes the last case: 120 - 290 = -170.
                            // With heading 100 and bearing 60, the middle case gives -(100 - 60) =
                            // -40.
                            if (angleOffset <= 0)
                            {
                                if (requestFBCData.heading > 180 && requestFBCData.heading < 360 && bearing < 90)
                                {
                                    attitudeIndicator = (360 + bearing) - requestFBCData.heading;
                                }
                                else if (bearing < 90)
                                {
                                    attitudeIndicator = (requestFBCData.heading - bearing) * -1;
                                }
                                else
                                {
                                    attitudeIndicator = bearing - requestFBCData.heading;
                                }
                            }
                            else
                            {
                                if (requestFBCData.heading > 180 && requestFBCData.heading < 360 && bearing < 90)
                                {
                                    attitudeIndicator = (360 + bearing) - requestFBCData.heading;
                                }
                                else
                                {
                                    if (bearing < 90)
                                    {
                                        attitudeIndicator = (requestFBCData.heading - bearing) * -1;
                                    }
                                    else
                                    {
                                        attitudeIndicator = bearing - requestFBCData.heading;
                                    }
                                }
                            }

                            // lastFbcHeading is set before the sim is frozen and the camera
                            // sequence starts. It is the only place this angle is stored.
                            lastFbcHeading = attitudeIndicator;

                            // All three freezes are set before the camera changes and the removal.
                            // This path never clears them, so they are still set when the method
                            // returns.
                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                            Thread.Sleep(100);

                            // Two identical world-map writes 100 ms apart are followed by the
                            // DF/DL write. Counting the later waits, this full-reposition path
                            // blocks for 100 + 100 + 100 + 200 + 100 = 600 ms.
                            cameraStruct.CAMERASTATE = (double)RecordFlightInfo.CamerasStateEx.World_MAP_LARGE_1;
                            cameraStruct.CAMERASUBSTATE = 0;
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cameraStruct);

                            Thread.Sleep(100);

                            cameraStruct.CAMERASTATE = (double)RecordFlightInfo.CamerasStateEx.World_MAP_LARGE_1;
                            cameraStruct.CAMERASUBSTATE = 0;
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cameraStruct);

                            Thread.Sleep(100);

                            recordFlightInfoStructCameraForFBC.DF = 0;
                            recordFlightInfoStructCameraForFBC.DL = 1;
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructCameraForFBC);

                            Thread.Sleep(200);

                            // The stored savedCameraExFbcPosition position is written back before the
                            // entity is removed. The 100 ms wait follows the removal.
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, savedCameraExFbcPosition);

                            // REMOVE ENTITY UFC
                            simConnect.AIRemoveObject(IDFBC, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);

                            Thread.Sleep(100);

                            // fbcPosition takes the new computed coordinates only after the
                            // removal. The next bearing and band checks measure from this stored
                            // point. This path creates no new object and leaves IDFBC unchanged.
                            fbcPosition.Altitude = requestFBCData.altitude;
                            fbcPosition.Latitude = requestFBCData.latitude;
                            fbcPosition.Longitude = requestFBCData.longitude;
                            fbcPosition.Pitch = 0;
                            fbcPosition.Bank = 0;
                            fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90);
                            fbcPosition.OnGround = 0;
                            fbcPosition.Airspeed = 0;
                        }
                        else
                        {
                            // Light branch: the point has not changed, so no camera sequence,
                            // restore or removal runs. Only lastFbcHeading, the freezes and the
                            // attitude fields of fbcPosition are updated; its latitude, longitude
                            // and altitude keep their values.
                            RecordFlightInfo.RecordFlightInfoStructFBCLight requestFBCData2 = new RecordFlightInfo.RecordFlightInfoStructFBCLight();
                            requestFBCData2.pitch = 0;
                            requestFBCData2.bank = 0;
                            requestFBCData2.heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90);

                            System.Console.WriteLine(requestFBCData.heading.ToString());

                            double attitudeIndicator;
                            // Uses the same angle cases as the full-reposition branch, applied
                            // here to the heading held in requestFBCData2.
                            if (angleOffset <= 0)
                            {
                                if (requestFBCData2.heading > 180 && requestFBCData2.heading < 360 && bearing < 90)
                                {
                                    attitudeIndicator = (360 + bearing) - requestFBCData2.heading;
                                }
                                else if (bearing < 90)
                                {
                                    attitudeIndicator = (requestFBCData2.heading - bearing) * -1;
                                }
                                else
                                {
                                    attitudeIndicator = (bearing - requestFBCData2.heading);
                                }
                            }
                            else
                            {
                                if (requestFBCData2.heading > 180 && requestFBCData2.heading < 360 && bearing < 90)
                                {
                                    attitudeIndicator = (360 + bearing) - requestFBCData2.heading;
                                }
                                else
                                {
                                    if (bearing < 90)
                                    {
                                        attitudeIndicator = (requestFBCData2.heading - bearing) * -1;
                                    }
                                    else
                                    {
                                        attitudeIndicator = (bearing - requestFBCData2.heading);
                                    }
                                }
                            }

                            lastFbcHeading = attitudeIndicator;

                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                            fbcPosition.Pitch = 0;
                            fbcPosition.Bank = 0;
                            fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90);
                            fbcPosition.OnGround = 0;
                            fbcPosition.Airspeed = 0;
                        }

                        // Both reposition branches return here, so the steady-state step and the
                        // band check are skipped for this call.
                        return;
                    }

                    // Steady state: the bearing is within 0 to 180 and no reposition is pending.
                    // The three freezes are sent again on every such call.
                    SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                    SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                    SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                    // Unlike the reposition branches, this angle uses the heading stored in
                    // fbcPosition, which was set to NormalizeAngle(targetHeading + 90) at the last
                    // reposition. If targetHeading has changed since then, the two headings
                    // differ.
                    RecordFlightInfo.RecordFlightInfoStructFBCLight requestFBCData3 = new RecordFlightInfo.RecordFlightInfoStructFBCLight();
                    requestFBCData3.pitch = fbcPosition.Pitch;
                    requestFBCData3.heading = fbcPosition.Heading;
                    requestFBCData3.bank = fbcPosition.Bank;

                    double attitudeIndicator2;
                    if (requestFBCData3.heading > 180 && requestFBCData3.heading < 360 && bearing < 90)
                    {
                        attitudeIndicator2 = (360 + bearing) - requestFBCData3.heading;
                    }
                    else if (bearing < 90)
                    {
                        attitudeIndicator2 = (requestFBCData3.heading - bearing) * -1;
                    }
                    else
                    {
                        attitudeIndicator2 = bearing - requestFBCData3.heading;
                    }

                    // location3 is compared with distance and maxDistance in CalculateDistance's
                    // own unit, before the 1000 scaling below. Example: with distance 0.5 and
                    // maxDistance 2, a measured 2.3 sets the flag and 1.2 does not.
                    var location3 = RecordFlightInfo.CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
                    // Outside the band from distance to maxDistance, fbcDriftPendingPositiveBearing is set. The
                    // next call with a bearing of -1 or more then does a full reposition.
                    if ((location3 > maxDistance || location3 < distance))
                    {
                        fbcDriftPendingPositiveBearing = true;
                    }

                    location3 *= 1000;
                    double rad = RecordFlightInfo.ToDegrees(Math.Atan((fbcPosition.Altitude - altitude) / location3));

                    // lastFbcHeading is refreshed on every steady-state call, including the call
                    // that has just set the drift flag.
                    lastFbcHeading = attitudeIndicator2;

                    // Each steady-state pass clears fbcPoseSendPending. The reposition branches
                    // leave it as it is.
                    if (fbcPoseSendPending)
                    {
                        fbcPoseSendPending = false;
                    }
                }
                else
                {

                    // This mirrors the block above but tests bearing2 and fbcDriftPendingNegativeBearing. The angle
                    // formula shifts the bearing by 360.
                    if (bearing2 > 180 || bearing2 < 0 || fbcDriftPendingNegativeBearing)
                    {
                        double longitudeCalc;
                        fbcDriftPendingNegativeBearing = false;
                        fbcDriftPendingPositiveBearing = false;
                        RecordFlightInfo.CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, distance, targetHeading + angleOffset, out double latitudeCalc, out longitudeCalc);
                        var location = RecordFlightInfo.CalculateDistance(latitudeCalc, longitudeCalc, targetLatitude, targetLongitude);
                        location *= 1000;
                        double rad4 = 0;
                        if (requestFBCData.altitude != 0)
                        {
                            rad4 = Math.Atan((requestFBCData.altitude - altitude) / location);
                        }

                        rad4 = RecordFlightInfo.ToDegrees(rad4);

                        // This is the same exact-coordinate test as in the positive-bearing
                        // branch.
                        if (fbcPosition.Latitude != latitudeCalc || fbcPosition.Longitude != longitudeCalc)
                        {
                            requestFBCData.altitude = altitude;
                            requestFBCData.latitude = latitudeCalc;
                            requestFBCData.longitude = longitudeCalc;
                            requestFBCData.pitch = 0;
                            requestFBCData.bank = 0;
                            requestFBCData.heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90);

                            Console.WriteLine(requestFBCData.heading.ToString());

                            // Both arms of this ternary equal 360 + bearing - heading, because -(h
                            // - (360 + b)) expands to the same expression; flag, which means
                            // bearing below -90, does not change the result. With heading 290,
                            // bearing -100 gives 260 - 290 = -30 and bearing -45 gives 315 - 290 =
                            // 25. When angleOffset is above 0 the result is then negated, so -30
                            // becomes 30.
                            bool flag = 360 + bearing < 270;
                            double attitudeIndicator = flag ? (requestFBCData.heading - (360 + bearing)) * -1 : 360 + bearing - requestFBCData.heading;

                            if (angleOffset > 0)
                            {
                                attitudeIndicator *= -1;
                            }

                            lastFbcHeading = attitudeIndicator;

                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                            // This sequence matches the positive-bearing branch step for step,
                            // including the 600 ms of waits and the restore-then-remove order.
                            Thread.Sleep(100);

                            cameraStruct.CAMERASTATE = (double)RecordFlightInfo.CamerasStateEx.World_MAP_LARGE_1;
                            cameraStruct.CAMERASUBSTATE = 0;
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cameraStruct);

                            Thread.Sleep(100);

                            cameraStruct.CAMERASTATE = (double)RecordFlightInfo.CamerasStateEx.World_MAP_LARGE_1;
                            cameraStruct.CAMERASUBSTATE = 0;
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cameraStruct);

                            Thread.Sleep(100);

                            recordFlightInfoStructCameraForFBC.DF = 0;
                            recordFlightInfoStructCameraForFBC.DL = 1;
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructCameraForFBC);

                            Thread.Sleep(200);

                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, savedCameraExFbcPosition);

                            // REMOVE ENTITY UFC
                            simConnect.AIRemoveObject(IDFBC, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);

                            Thread.Sleep(100);

                            // As in the positive branch, fbcPosition moves to the new point only
                            // after the removal.
                            fbcPosition.Altitude = requestFBCData.altitude;
                            fbcPosition.Latitude = requestFBCData.latitude;
                            fbcPosition.Longitude = requestFBCData.longitude;
                            fbcPosition.Pitch = 0;
                            fbcPosition.Bank = 0;
                            fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90);
                            fbcPosition.OnGround = 0;
                            fbcPosition.Airspeed = 0;
                        }
                        else
                        {
                            // Light branch for negative bearings: no camera sequence or removal
                            // runs, only the angle, the freezes and the attitude reset.
                            RecordFlightInfo.RecordFlightInfoStructFBCLight requestFBCData2 = new RecordFlightInfo.RecordFlightInfoStructFBCLight();
                            requestFBCData2.pitch = 0;
                            requestFBCData2.bank = 0;
                            requestFBCData2.heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90);

                            Console.WriteLine(requestFBCData2.heading.ToString());

                            bool flag = 360 + bearing < 270;
                            double attitudeIndicator = flag ? (requestFBCData2.heading - (360 + bearing)) * -1 : 360 + bearing - requestFBCData2.heading;

                            if (angleOffset > 0)
                            {
                                attitudeIndicator *= -1;
                            }

                            lastFbcHeading = attitudeIndicator;

                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                            fbcPosition.Pitch = 0;
                            fbcPosition.Bank = 0;
                            fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90);
                            fbcPosition.OnGround = 0;
                            fbcPosition.Airspeed = 0;
                        }

                        return;
                    }

                    // Steady state for bearings at or below -1, reached when bearing2 is within 0
                    // to 180 and fbcDriftPendingNegativeBearing is clear.
                    SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                    SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                    SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                    RecordFlightInfo.RecordFlightInfoStructFBCLight requestFBCData3 = new RecordFlightInfo.RecordFlightInfoStructFBCLight();
                    requestFBCData3.pitch = fbcPosition.Pitch;
                    requestFBCData3.heading = fbcPosition.Heading;
                    requestFBCData3.bank = fbcPosition.Bank;

                    // Same formula as above, but it uses the heading stored in fbcPosition and has
                    // no angleOffset sign flip. Example: heading 290 and bearing -45 give 25
                    // whatever angleOffset is.
                    bool flag2 = 360 + bearing < 270;
                    double attitudeIndicator2 = flag2 ? (requestFBCData3.heading - (360 + bearing)) * -1 : 360 + bearing - requestFBCData3.heading;

                    var location3 = RecordFlightInfo.CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
                    // In this branch an out-of-band distance sets fbcDriftPendingNegativeBearing, not fbcDriftPendingPositiveBearing.
                    // Each branch's trigger only fires on its own path.
                    if (location3 > maxDistance || location3 < distance)
                    {
                        fbcDriftPendingNegativeBearing = true;
                    }

                    location3 *= 1000;
                    double rad = RecordFlightInfo.ToDegrees(Math.Atan((fbcPosition.Altitude - altitude) / location3));

                    lastFbcHeading = attitudeIndicator2;

                    // Clears the pending flag just as the positive-bearing steady state does.
                    if (fbcPoseSendPending)
                    {
                        fbcPoseSendPending = false;
                    }
                }
                // Every tracking call returns here or earlier. The setup path below is reached
                // only when IDFBC equals 99999.
                return;
            }
            else
            {
                // Setup path, reached when IDFBC is 99999 and angleOffset is at most 10000.
                if (IDFBC != 99998)
                {
                    double latitudeCalc, longitudeCalc;
                    // Computes the point that lies distance from the target along targetHeading +
                    // angleOffset. It stores that point and altitude in fbcPosition, then writes
                    // it to the user object while the camera is in tower view.
                    RecordFlightInfo.CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, distance, targetHeading + angleOffset, out latitudeCalc, out longitudeCalc);
                    fbcPosition.Altitude = altitude;
                    fbcPosition.Latitude = latitudeCalc;
                    fbcPosition.Longitude = longitudeCalc;
                    fbcPosition.Pitch = 0;
                    fbcPosition.Bank = 0;
                    fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90);
                    fbcPosition.OnGround = 0;
                    fbcPosition.Airspeed = 0;

                    RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraExFBC newRequestFBCData = new RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraExFBC() { latitude = fbcPosition.Latitude, altitude = fbcPosition.Altitude, longitude = fbcPosition.Longitude, pitch = fbcPosition.Pitch, bank = fbcPosition.Bank, heading = fbcPosition.Heading };

                    // Spot_tower is set only in this path. The camera then switches to world map
                    // twice before the DF/DL write. The waits total 200 + 100 + 100 + 100 + 200 +
                    // 100 = 800 ms.
                    cameraStruct.CAMERASTATE = (double)RecordFlightInfo.CamerasStateEx.Spot_tower;
                    cameraStruct.CAMERASUBSTATE = 0;
                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cameraStruct);

                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, newRequestFBCData);
                    Thread.Sleep(200);

                    Thread.Sleep(100);
                    //CHANGE CAMERA MODE
                    cameraStruct.CAMERASTATE = (double)RecordFlightInfo.CamerasStateEx.World_MAP_LARGE_1;
                    cameraStruct.CAMERASUBSTATE = 0;
                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cameraStruct);

                    Thread.Sleep(100);

                    cameraStruct.CAMERASTATE = (double)RecordFlightInfo.CamerasStateEx.World_MAP_LARGE_1;
                    cameraStruct.CAMERASUBSTATE = 0;
                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, cameraStruct);

                    Thread.Sleep(100);

                    recordFlightInfoStructCameraForFBC.DF = 0;
                    recordFlightInfoStructCameraForFBC.DL = 1;
                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBCEx3, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructCameraForFBC);
                    Thread.Sleep(200);

                    // savedCameraExFbcPosition is written back before the removal. The schema then copies
                    // every field from it, so the new entity spawns there and not at the computed
                    // point.
                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraExFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, savedCameraExFbcPosition);

                    // REMOVE ENTITY UFC
                    simConnect.AIRemoveObject(IDFBC, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);

                    Thread.Sleep(100);

                    // fbcPosition is overwritten field by field from savedCameraExFbcPosition, and
                    // Airspeed is zeroed. OnGround comes from IsSimOnGround through
                    // Convert.ToUInt32; for a numeric value, that call rounds to the nearest
                    // integer and throws OverflowException below zero.
                    fbcPosition.Altitude = savedCameraExFbcPosition.altitude;
                    fbcPosition.Latitude = savedCameraExFbcPosition.latitude;
                    fbcPosition.Longitude = savedCameraExFbcPosition.longitude;
                    fbcPosition.Pitch = savedCameraExFbcPosition.pitch;
                    fbcPosition.Bank = savedCameraExFbcPosition.bank;
                    fbcPosition.Heading = savedCameraExFbcPosition.heading;
                    fbcPosition.OnGround = Convert.ToUInt32(savedCameraExFbcPosition.IsSimOnGround);
                    fbcPosition.Airspeed = 0;

                    // CREATE ENTITY FBC
                    if (title.Length != 0)
                    {
                        // Creates a non-ATC aircraft of the given title, with tail number "I-FBC",
                        // at fbcPosition. It uses the same REQUEST_CreateFBC id as the removals.
                        simConnect.AICreateNonATCAircraft(title, "I-FBC", fbcPosition, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);
                    }

                    // 99998 marks that setup has run. Later calls with angleOffset at most 10000
                    // take the tracking path. There, the first call repositions only if its
                    // bearing is outside 0 to 180 or a drift flag is already set.
                    IDFBC = 99998;
                }
            }
        }
    }
}
