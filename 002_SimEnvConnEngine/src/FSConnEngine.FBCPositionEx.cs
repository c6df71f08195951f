// FSConnEngine.cs
using System;
using System.Windows.Forms;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
	public partial class FSConnEngine: SimEnvConnEngine
	{
        /// <summary>
        /// Places or tracks an AI aircraft against a target point given by x3 and reg4. While IDFBC
        /// is 99999, the call only computes a spawn point, asks SimConnect to create the aircraft
        /// and sets IDFBC to 99998. On every later call, the bearing from fbcPosition to the target
        /// picks a side. On that side the aircraft is either held frozen at fbcPosition, or moved
        /// to a point computed from the target and mirrored into fbcPosition when the side's drift
        /// flag is set or the bearing is out of range.
        /// </summary>
        public void CheckAndChangeFBCPositionEx(string init, double visitor, double proc, double setup2, double x3, double reg4, double pred5)
        {
            // 99999 marks that no aircraft has been requested yet. Any other value, including the
            // 99998 set after a creation request, takes this tracking path and is copied into ID.
            if (IDFBC != 99999)
            {
                ID = IDFBC;
                double result;
                // This is the bearing from the aircraft's last known position (fbcPosition) to the
                // target. Its sign picks the branch below, which only checks the range; values
                // below -1 go to the first branch.
                result = RecordFlightInfo.CalculateBearing(fbcPosition.Latitude, fbcPosition.Longitude, x3, reg4);
                // reverse bearing
                double result2 = RecordFlightInfo.CalculateBearing(x3, reg4, fbcPosition.Latitude, fbcPosition.Longitude);
                // structFBC starts as the default struct with every field 0. Hold branches fill it
                // from fbcPosition, and reposition branches overwrite it with the computed point
                // before it is sent.
                RecordFlightInfo.RecordFlightInfoStructFBC structFBC = default(RecordFlightInfo.RecordFlightInfoStructFBC);
                // If the bearing is at or below -1, the aircraft lies on one side of the target;
                // otherwise it lies on the other side. Each side has its own drift flag:
                // fbcDriftPendingNegativeBearing here, fbcDriftPendingPositiveBearing in the else.
                if (result <= -1) 
                {
                    // This branch holds position. When fbcDriftPendingNegativeBearing is set, the code falls through
                    // to a forced reposition, which then clears both flags.
                    if ((result * -1) <= 180 && (result * -1) >= 0  && fbcDriftPendingNegativeBearing == false )
                    {
                        // Getting here needs result between -180 and -1 with
                        // fbcDriftPendingNegativeBearing clear. For example, -200 negates to 200,
                        // fails the range test and takes the reposition branch. The three freeze
                        // events go out with value 1 on every hold call, before anything else.
                        SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                        // Because result is at most -1 here, the result < 90 test always picks the
                        // first form; for result -30 it negates NormalizeAngle(120). In this
                        // method newHeading is not passed to the camera; it only decides whether
                        // the camera call is made.
                        double newHeading = result < 90 ? RecordFlightInfo.NormalizeAngle(90 - (result)) * -1 : RecordFlightInfo.NormalizeAngle(result - 90);
                        // search FBC position and heading
                        structFBC.latitude = this.fbcPosition.Latitude;
                        structFBC.longitude = this.fbcPosition.Longitude;
                        structFBC.altitude = this.fbcPosition.Altitude;
                        structFBC.pitch = this.fbcPosition.Pitch;
                        structFBC.heading = this.fbcPosition.Heading;
                        structFBC.bank = this.fbcPosition.Bank;
                        
                        // Calculate pitch angle
                        double distanceToProc = RecordFlightInfo.CalculateDistance(structFBC.latitude, structFBC.longitude, x3, reg4);
                        // The distance is multiplied by 1000 before it divides the height
                        // difference. Example: altitude 1500, proc 1000 and a distance of 2 give
                        // atan(500 / 2000) = atan(0.25), about 0.245 rad. At distance 0, a nonzero
                        // height difference divides to an infinity and Atan returns plus or minus
                        // pi/2; equal heights give 0/0, which is NaN.
                        distanceToProc = distanceToProc * 1000.0;
                        double pitchRad = Math.Atan((structFBC.altitude - proc) / distanceToProc);
                        double pitch = RecordFlightInfo.ToDegrees(pitchRad);
                        
                        // set new heading and pitch
                        if (this.lastFbcHeading != newHeading)
                        {
                            // The camera gets half the pitch angle, fixed offsets 8, 5 and 8, and
                            // a fixed 45 as its last argument. The test above compares doubles
                            // exactly, so any change in newHeading, however small, repeats this
                            // call.
                            simConnect.CameraSetRelative6DOF(8, 5, 8, (float)pitch / 2, float.MaxValue, 45);

                        }
                        // lastFbcHeading is shared with CheckAndChangeFBCPositionEx2. A heading
                        // stored by either method is what the other compares against on its next
                        // call.
                        this.lastFbcHeading = newHeading;

                        // fbcPoseSendPending is a one-shot request to push the current position back to
                        // the aircraft unchanged. It is cleared right after, so the position is
                        // written at most once per request.
                        if (fbcPoseSendPending == true)
                        {
                            // structFBC holds only the fields just copied from fbcPosition, so
                            // this write to the user object sends back the stored pose without
                            // moving it.
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, structFBC);
                            fbcPoseSendPending = false;
                        }
                    }
                    else
                    {
                        // Both drift flags are cleared, not just the one for this side. Any
                        // reposition therefore resets the drift state of both sides.
                        fbcDriftPendingNegativeBearing = false;
                        fbcDriftPendingPositiveBearing = false;
                        double latitudeNew;
                        double longitudeNew;
                        // The new point is computed from the target (x3, reg4), using visitor and
                        // the sum setup2 + pred5. It does not depend on where the aircraft was
                        // before.
                        RecordFlightInfo.CalculateCoordsFromBearingAndDistance(x3, reg4, visitor, setup2 + pred5, out latitudeNew, out longitudeNew);
                        double distanceToProc = RecordFlightInfo.CalculateDistance(latitudeNew, longitudeNew, x3, reg4);
                        distanceToProc = distanceToProc * 1000.0;
                        double pitchRad = 0;
                        if (structFBC.altitude != 0)
                        {
                            pitchRad = Math.Atan((structFBC.altitude - proc) / distanceToProc);
                        }

                        double pitch = RecordFlightInfo.ToDegrees(pitchRad);
                        structFBC.altitude = proc;
                        structFBC.latitude = latitudeNew;
                        structFBC.longitude = longitudeNew;
                        structFBC.pitch = 0;
                        structFBC.bank = 0;
                        // The placed heading is pred5 plus 90, normalized; for pred5 = 30 it is
                        // NormalizeAngle(120). fbcPosition.Heading is set below from the same
                        // expression, so the two stay equal.
                        structFBC.heading = RecordFlightInfo.NormalizeAngle(pred5 + 90);
                        // Prints the placed heading to the console on each reposition.
                        System.Console.WriteLine(structFBC.heading.ToString());
                        double newHeading = result < 90 ? RecordFlightInfo.NormalizeAngle(90 - (result)) * -1 : RecordFlightInfo.NormalizeAngle(result - 90);
                        if (this.lastFbcHeading != newHeading)
                        {
                            simConnect.CameraSetRelative6DOF(8, 5, 8, (float)pitch / 2, float.MaxValue, 45);

                        }
                        this.lastFbcHeading = newHeading;
                        // In reposition branches the freeze events are sent after the camera
                        // update and before SetDataOnSimObject. The new position is therefore
                        // written after the freezes are requested.
                        SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                        // Unlike the hold branch, this write happens on every reposition whatever
                        // fbcPoseSendPending holds, and it leaves that flag unchanged.
                        simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, structFBC);
                        // The placed position is mirrored into fbcPosition. Later bearings and
                        // distances are measured from it, and it is the state sent on the next
                        // creation.
                        fbcPosition.Altitude = structFBC.altitude;
                        fbcPosition.Latitude = structFBC.latitude;
                        fbcPosition.Longitude = structFBC.longitude;
                        fbcPosition.Pitch = 0;
                        fbcPosition.Bank = 0;
                        fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(pred5 + 90);
                        // OnGround and Airspeed are set only in fbcPosition; no such fields of
                        // structFBC are assigned here.
                        fbcPosition.OnGround = 0;
                        fbcPosition.Airspeed = 0;
                    }
                }
                else
                {
                    
                    // This is the mirror of the branch above for bearings from 0 to 180, gated by
                    // fbcDriftPendingPositiveBearing instead of fbcDriftPendingNegativeBearing.
                    if (result >= 0 && result <= 180  && fbcDriftPendingPositiveBearing ==false)
                    {
                        // Reached for bearings from 0 to 180. Bearings between -1 and 0, such as
                        // -0.5, or above 180, such as 200, fail the range test and reposition even
                        // with the flag clear.
                        SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                        // Example: result 40 takes the first form and negates NormalizeAngle(50);
                        // result 120 gives NormalizeAngle(30).
                        double newHeading = result < 90 ? RecordFlightInfo.NormalizeAngle(90 - (result)) * -1 : RecordFlightInfo.NormalizeAngle(result - 90);
                        
                        // search FBC position and heading
                        structFBC.latitude = this.fbcPosition.Latitude;
                        structFBC.longitude = this.fbcPosition.Longitude;
                        structFBC.altitude = this.fbcPosition.Altitude;
                        structFBC.pitch = this.fbcPosition.Pitch;
                        structFBC.heading = this.fbcPosition.Heading;
                        structFBC.bank = this.fbcPosition.Bank;

                        // Calculate pitch angle
                        double distanceToProc = RecordFlightInfo.CalculateDistance(structFBC.latitude, structFBC.longitude, x3, reg4);
                        distanceToProc = distanceToProc * 1000.0;
                        double pitchRad = Math.Atan((structFBC.altitude - proc) / distanceToProc);
                        double pitch = RecordFlightInfo.ToDegrees(pitchRad);


                        // set new heading and pitch
                        if (this.lastFbcHeading != newHeading)
                        {
                            // Same camera call as on the other side: fixed offsets, half the
                            // pitch, and 45 as the last argument.
                            simConnect.CameraSetRelative6DOF(8, 5, 8, (float)pitch / 2, float.MaxValue, 45);

                        }
                        this.lastFbcHeading = newHeading;

                        // Same one-shot send as on the negative side, using the pose just copied
                        // from fbcPosition.
                        if (fbcPoseSendPending == true)
                        {
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, structFBC);
                            fbcPoseSendPending = false;
                        }
                    }
                    else
                    {
                        double latitude;
                        fbcDriftPendingNegativeBearing = false;
                        fbcDriftPendingPositiveBearing = false;
                        double latitudeNew, longitudeNew;
                        // The first out value becomes structFBC.latitude. The second, held in the
                        // local named latitude, becomes structFBC.longitude below.
                        RecordFlightInfo.CalculateCoordsFromBearingAndDistance(x3, reg4, visitor, setup2 + pred5, out latitudeNew, out latitude);

                        double distanceToProc = RecordFlightInfo.CalculateDistance(latitudeNew, latitude, x3, reg4);
                        distanceToProc = distanceToProc * 1000.0;
                        double pitchRad = 0;
                        if (structFBC.altitude != 0)
                        {
                            pitchRad = Math.Atan((structFBC.altitude - proc) / distanceToProc);
                        }

                        double pitch = RecordFlightInfo.ToDegrees(pitchRad);
                        structFBC.altitude = proc;
                        structFBC.latitude = latitudeNew;
                        structFBC.longitude = latitude;
                        structFBC.pitch = 0;
                        structFBC.bank = 0;
                        structFBC.heading = RecordFlightInfo.NormalizeAngle(pred5 + 90);
                        System.Console.WriteLine(structFBC.heading.ToString());
                        double newHeading = result < 90 ? RecordFlightInfo.NormalizeAngle(90 - (result)) * -1 : RecordFlightInfo.NormalizeAngle(result - 90);
                        if (this.lastFbcHeading != newHeading)
                        {
                            simConnect.CameraSetRelative6DOF(8, 5, 8, (float)pitch / 2, float.MaxValue, 45);

                        }
                        this.lastFbcHeading = newHeading;
                        SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                        // Sent on every reposition; afterwards fbcPosition mirrors the placed
                        // pose, so the next bearing is measured from it.
                        simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, structFBC);
                        fbcPosition.Altitude = structFBC.altitude;
                        fbcPosition.Latitude = structFBC.latitude;
                        fbcPosition.Longitude = structFBC.longitude;
                        fbcPosition.Pitch = 0;
                        fbcPosition.Bank = 0;
                        fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(pred5 + 90);
                        fbcPosition.OnGround = 0;
                        fbcPosition.Airspeed = 0;
                    }
                    
                }

            }
            else
            {
                double latitude;

                if (IDFBC != 99998)
                {
                    double longitudeNew;
                    // The computed spawn state is written to fbcPosition and passed to
                    // AICreateNonATCAircraft. It has zero pitch, bank and airspeed, and is
                    // airborne (OnGround 0).
                    RecordFlightInfo.CalculateCoordsFromBearingAndDistance(x3, reg4, visitor, pred5 + setup2, out longitudeNew, out latitude);
                    fbcPosition.Altitude = proc;
                    fbcPosition.Latitude = longitudeNew;
                    fbcPosition.Longitude = latitude;
                    fbcPosition.Pitch = 0;
                    fbcPosition.Bank = 0;
                    fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(pred5 + 90);
                    fbcPosition.OnGround = 0;
                    fbcPosition.Airspeed = 0;
                    // An empty init skips the creation request, but fbcPosition is still filled
                    // and IDFBC still becomes 99998. A null init throws on Length before IDFBC
                    // changes.
                    if (init.Length != 0)
                    {
                        
                        // The request passes init as the container title, "I-FBC" as the tail
                        // number and fbcPosition as the initial position. The simulator's answer
                        // is tagged with REQUEST_CreateFBC.
                        simConnect.AICreateNonATCAircraft(init, "I-FBC", this.fbcPosition, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);
                    }
                    // From here on IDFBC no longer equals 99999, so the next call takes the
                    // tracking path with ID set to 99998 and does not create again.
                    IDFBC = 99998;
                }
            }

        }

        /// <summary>
        /// Holds or repositions the same aircraft as CheckAndChangeFBCPositionEx. Here, though, the
        /// camera heading is computed relative to the aircraft's heading and passed to the camera.
        /// The hold branches also raise a drift flag when the distance to the target leaves a
        /// window based on cust. value2 above 10000 selects a window of cust to 2*cust and lets the
        /// reverse bearing decide the negative side. Otherwise the window is cust/2 to 2*cust, and
        /// the negative side is split by the normalized result5 and by 360 + result3.
        /// </summary>
        public void CheckAndChangeFBCPositionEx2(string first, double cust, double tag, double value2, double v3, double var14, double result5)
        {
            
            // Both halves create the aircraft the same way, from cust, result5 + value2 and tag.
            // They differ only in how they hold and reposition it.
            if (value2 > 10000)
            {
                if (IDFBC != 99999)
                {
                    ID = IDFBC;
                    double result;
                    // The bearing is printed to the console on every tracking call in this half.
                    result = RecordFlightInfo.CalculateBearing(fbcPosition.Latitude, fbcPosition.Longitude, v3, var14);
                    System.Console.WriteLine(result.ToString());
                    // reverse bearing
                    double result2 = RecordFlightInfo.CalculateBearing(v3, var14, fbcPosition.Latitude, fbcPosition.Longitude);
                    RecordFlightInfo.RecordFlightInfoStructFBC structFBC = default(RecordFlightInfo.RecordFlightInfoStructFBC);
                    // Any result above -1 counts as the positive side. A bearing between -1 and 0
                    // therefore reaches the range test below, fails it and repositions.
                    if (result > -1)
                    {
                        if (result >= 0 && result <= 180 && fbcDriftPendingPositiveBearing == false)
                        {
                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                            double newHeading;
                            // Camera heading relative to the aircraft. With heading 200 and result
                            // 30 it is 360 + 30 - 200 = 190; with heading 100 and result 30 it is
                            // -(100 - 30) = -70; with heading 100 and result 120 it is 20.
                            newHeading = fbcPosition.Heading > 180 && fbcPosition.Heading < 360 && result < 90 ? 360 + result - fbcPosition.Heading : result < 90 ? (fbcPosition.Heading - result) * -1 : result - fbcPosition.Heading;
                            structFBC.latitude = this.fbcPosition.Latitude;
                            structFBC.longitude = this.fbcPosition.Longitude;
                            structFBC.altitude = this.fbcPosition.Altitude;
                            structFBC.pitch = this.fbcPosition.Pitch;
                            structFBC.heading = this.fbcPosition.Heading;
                            structFBC.bank = this.fbcPosition.Bank;

                            // Calculate pitch angle
                            double distanceToProc = RecordFlightInfo.CalculateDistance(structFBC.latitude, structFBC.longitude, v3, var14);
                            // The hold window is cust to 2*cust. For example, with cust = 5, a
                            // distance of 4 or 11 sets fbcDriftPendingPositiveBearing, and the next call
                            // repositions the aircraft. The check uses the distance before it is
                            // scaled by 1000.
                            if (distanceToProc > cust * 2 || distanceToProc < cust)
                            {
                                // The flag is only acted on at the next call: this call still
                                // holds, and the next one fails the hold test, repositions and
                                // clears both flags.
                                fbcDriftPendingPositiveBearing = true;
                            }
                            distanceToProc = distanceToProc * 1000.0;
                            double pitchRad = Math.Atan((structFBC.altitude - tag) / distanceToProc);
                            double pitch = RecordFlightInfo.ToDegrees(pitchRad);
                            // set new heading and pitch
                            if (this.lastFbcHeading != newHeading)
                            {
                                // Unlike the first method, the computed newHeading is passed as
                                // the camera's heading argument, cast to float.
                                simConnect.CameraSetRelative6DOF(8, 5, 8, (float)pitch / 2, float.MaxValue, (float)newHeading);

                            }
                            this.lastFbcHeading = newHeading;

                            if (fbcPoseSendPending == true)
                            {
                                simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, structFBC);
                                fbcPoseSendPending = false;
                            }
                        }
                        else
                        {
                            fbcDriftPendingNegativeBearing = false;
                            fbcDriftPendingPositiveBearing = false;
                            double latitudeNew;
                            double longitudeNew;
                            // The third argument is cust, the same value the hold window measures
                            // against. The fourth is result5 + value2, so the point depends only
                            // on the target and these inputs.
                            RecordFlightInfo.CalculateCoordsFromBearingAndDistance(v3, var14, cust, result5 + value2, out latitudeNew, out longitudeNew);
                            double distanceToProc = RecordFlightInfo.CalculateDistance(latitudeNew, longitudeNew, v3, var14);
                            distanceToProc = distanceToProc * 1000.0;
                            double pitchRad = 0;
                            if (structFBC.altitude != 0)
                            {
                                pitchRad = Math.Atan((structFBC.altitude - tag) / distanceToProc);
                            }
                            double pitch = RecordFlightInfo.ToDegrees(pitchRad);
                            structFBC.altitude = tag;
                            structFBC.latitude = latitudeNew;
                            structFBC.longitude = longitudeNew;
                            structFBC.pitch = 0;
                            structFBC.bank = 0;
                            structFBC.heading = RecordFlightInfo.NormalizeAngle(result5 + 90);
                            System.Console.WriteLine(structFBC.heading.ToString());
                            double newHeading;
                            // structFBC.heading here is the newly placed heading. Example: result5
                            // 150 gives heading 240. Then result 45 yields 360 + 45 - 240 = 165,
                            // and result 120 yields 120 - 240 = -120.
                            newHeading = value2 > 0 ? (structFBC.heading > 180 && structFBC.heading < 360 && result < 90 ? (360 + result - structFBC.heading) : (result >= 90 ? result - structFBC.heading : (structFBC.heading - result) * -1)) : (structFBC.heading > 180 && structFBC.heading < 360 && result < 90 ? (360 + result - structFBC.heading) : (result < 90 ? (structFBC.heading - result) * -1 : result - structFBC.heading));
                            if (this.lastFbcHeading != newHeading)
                            {
                                simConnect.CameraSetRelative6DOF(8, 5, 8, (float)pitch / 2, float.MaxValue, (float)newHeading);
                            }
                            this.lastFbcHeading = newHeading;
                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, structFBC);
                            fbcPosition.Altitude = structFBC.altitude;
                            fbcPosition.Latitude = structFBC.latitude;
                            fbcPosition.Longitude = structFBC.longitude;
                            fbcPosition.Pitch = 0;
                            fbcPosition.Bank = 0;
                            fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(result5 + 90);
                            fbcPosition.OnGround = 0;
                            fbcPosition.Airspeed = 0;
                        }
                    }
                    else
                    {
                        double latitude, longitude;


                        // For bearings at or below -1, the reverse bearing result2 decides. It
                        // must lie in 0 to 180 with fbcDriftPendingNegativeBearing clear for the
                        // hold branch below; otherwise the aircraft is repositioned and both flags
                        // are cleared.
                        if (result2 > 180 || result2 < 0 || fbcDriftPendingNegativeBearing == true)
                        {
                            fbcDriftPendingNegativeBearing = false;
                            fbcDriftPendingPositiveBearing = false;
                            // Same placement as on the positive side: target, cust, result5 +
                            // value2, then altitude tag.
                            RecordFlightInfo.CalculateCoordsFromBearingAndDistance(v3, var14, cust, result5 + value2, out latitude, out longitude);
                            double distanceToProc = RecordFlightInfo.CalculateDistance(latitude, longitude, v3, var14);
                            distanceToProc = distanceToProc * 1000.0;
                            double pitchRad = 0;
                            if (structFBC.altitude != 0)
                            {
                                pitchRad = Math.Atan((structFBC.altitude - tag) / distanceToProc);
                            }
                            double pitch = RecordFlightInfo.ToDegrees(pitchRad);
                            structFBC.altitude = tag;
                            structFBC.latitude = latitude;
                            structFBC.longitude = longitude;
                            structFBC.pitch = 0;
                            structFBC.bank = 0;
                            structFBC.heading = RecordFlightInfo.NormalizeAngle(result5 + 90);
                            System.Console.WriteLine(structFBC.heading.ToString());
                            // 360 + result < 270 means result below -90. With heading 100, result
                            // -120 gives -(100 - 240) = 140, and result -60 gives 300 - 100 = 200.
                            double newHeading = 360 + result < 270 ? (structFBC.heading - (360 + result)) * -1 : 360 + result - structFBC.heading;
                            // Within this block value2 is above 10000, so this test always holds
                            // and the sign flips on every pass; 140 becomes -140.
                            if (value2 > 0)
                            { newHeading = newHeading * -1; }
                            if (this.lastFbcHeading != newHeading)
                            {
                                simConnect.CameraSetRelative6DOF(8, 5, 8, (float)pitch / 2, float.MaxValue, (float)newHeading);

                            }
                            this.lastFbcHeading = newHeading;
                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, structFBC);
                            fbcPosition.Altitude = structFBC.altitude;
                            fbcPosition.Latitude = structFBC.latitude;
                            fbcPosition.Longitude = structFBC.longitude;
                            fbcPosition.Pitch = 0;
                            fbcPosition.Bank = 0;
                            fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(result5 + 90);
                            fbcPosition.OnGround = 0;
                            fbcPosition.Airspeed = 0;
                        }
                        else
                        {
                            SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                            double newHeading;

                            // Same formula as the reposition branch, but on fbcPosition.Heading
                            // and without the sign flip.
                            newHeading = 360 + result < 270 ? (fbcPosition.Heading - (360 + result)) * -1 : 360 + result - fbcPosition.Heading;
                            structFBC.latitude = this.fbcPosition.Latitude;
                            structFBC.longitude = this.fbcPosition.Longitude;
                            structFBC.altitude = this.fbcPosition.Altitude;
                            structFBC.pitch = this.fbcPosition.Pitch;
                            structFBC.heading = this.fbcPosition.Heading;
                            structFBC.bank = this.fbcPosition.Bank;
                            double distanceToProc = RecordFlightInfo.CalculateDistance(structFBC.latitude, structFBC.longitude, v3, var14);
                            // In this hold branch, drift sets fbcDriftPendingNegativeBearing rather than
                            // fbcDriftPendingPositiveBearing. The reposition is then triggered through the
                            // fbcDriftPendingNegativeBearing test above.
                            if (distanceToProc > cust * 2 || distanceToProc < cust)
                            {
                                // As on the positive side, the flag takes effect on the next call
                                // and this call still holds.
                                fbcDriftPendingNegativeBearing = true;
                            }
                            distanceToProc = distanceToProc * 1000.0;
                            double pitchRad = Math.Atan((structFBC.altitude - tag) / distanceToProc);
                            double pitch = RecordFlightInfo.ToDegrees(pitchRad);

                            if (this.lastFbcHeading != newHeading)
                            {
                                simConnect.CameraSetRelative6DOF(8, 5, 8, (float)pitch / 2, float.MaxValue, (float)newHeading);

                            }
                            this.lastFbcHeading = newHeading;
                            if (fbcPoseSendPending == true)
                            {
                                simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, structFBC);
                                fbcPoseSendPending = false;
                            }
                        }
                    }
                }
                else
                {


                    if (IDFBC != 99998)
                    {
                        double latitude, longitude;
                        // Same spawn sequence as in CheckAndChangeFBCPositionEx, with cust,
                        // result5 + value2 and tag in place of visitor, the pred5 + setup2 sum and
                        // proc.
                        RecordFlightInfo.CalculateCoordsFromBearingAndDistance(v3, var14, cust, result5 + value2, out latitude, out longitude);
                        fbcPosition.Altitude = tag;
                        fbcPosition.Latitude = latitude;
                        fbcPosition.Longitude = longitude;
                        fbcPosition.Pitch = 0;
                        fbcPosition.Bank = 0;
                        fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(result5 + 90);
                        fbcPosition.OnGround = 0;
                        fbcPosition.Airspeed = 0;
                        // An empty first skips only the creation request; fbcPosition is filled
                        // and IDFBC is still set.
                        if (first.Length != 0)
                        {

                            simConnect.AICreateNonATCAircraft(first, "I-FBC", this.fbcPosition, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);
                        }
                        IDFBC = 99998;
                    }
                }

            }
            else
            {
                
                // Declared at this level so the positive-side reposition branch below can use it
                // as an out variable.
                double longitude;
                if (IDFBC != 99999)
                {
                    ID = IDFBC;
                    double result3;
                    // This half keeps its own bearing and reverse bearing, result3 and result4,
                    // and prints the bearing.
                    result3 = RecordFlightInfo.CalculateBearing(fbcPosition.Latitude, fbcPosition.Longitude, v3, var14);
                    System.Console.WriteLine(result3.ToString());
                    // reverse bearing
                    double result4 = RecordFlightInfo.CalculateBearing(v3, var14, fbcPosition.Latitude, fbcPosition.Longitude);
                    RecordFlightInfo.RecordFlightInfoStructFBC structFBC = default(RecordFlightInfo.RecordFlightInfoStructFBC);

                    // For value2 at or below 10000, this first check holds the aircraft only for a
                    // negative bearing with a normalized offset strictly between 180 and 360, and
                    // only while fbcDriftPendingNegativeBearing is clear.
                    if (result3 < 0 && RecordFlightInfo.NormalizeAngle(result5) < 360 && RecordFlightInfo.NormalizeAngle(result5) > 180 && fbcDriftPendingNegativeBearing == false)
                    {
                        SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                        double newHeading;
                        newHeading = fbcPosition.Heading > 180 && fbcPosition.Heading < 360 && result3 < 90 ? 360 + result3 - fbcPosition.Heading : result3 < 90 ? (fbcPosition.Heading - result3) * -1 : result3 - fbcPosition.Heading;
                        // search FBC position and heading
                        structFBC.latitude = fbcPosition.Latitude;
                        structFBC.longitude = fbcPosition.Longitude;
                        structFBC.altitude = fbcPosition.Altitude;
                        structFBC.pitch = fbcPosition.Pitch;
                        structFBC.heading = fbcPosition.Heading;
                        structFBC.bank = fbcPosition.Bank;

                        // Calculate pitch angle
                        double distanceToProc = RecordFlightInfo.CalculateDistance(structFBC.latitude, structFBC.longitude, v3, var14);
                        // The window here is cust/2 to 2*cust. With cust 4, distances from 2 to 8
                        // keep the flag clear, while 1.5 or 9 set it.
                        if (distanceToProc > cust * 2 || distanceToProc < cust / 2)
                        {
                            fbcDriftPendingNegativeBearing = true;
                        }
                        distanceToProc = distanceToProc * 1000.0;
                        double pitchRad = Math.Atan((structFBC.altitude - tag) / distanceToProc);
                        double pitch = RecordFlightInfo.ToDegrees(pitchRad);

                        // set new heading and pitch
                        if (this.lastFbcHeading != newHeading)
                        {
                            // Half the pitch and the relative newHeading go to the camera, only
                            // when newHeading changed.
                            simConnect.CameraSetRelative6DOF(8, 5, 8, (float)pitch / 2, float.MaxValue, (float)newHeading);

                        }
                        this.lastFbcHeading = newHeading;

                        if (fbcPoseSendPending == true)
                        {
                            simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, structFBC);
                            fbcPoseSendPending = false;
                        }

                    }
                    else
                    {
                        // This path also takes negative bearings whose NormalizeAngle(result5)
                        // falls outside 180 to 360, or whose flag is set. Only bearings above -1
                        // reach the positive-side test.
                        if (result3 > -1)
                        {
                            double latitudeNew;
                            if (result3 >= 0 && result3 <= 180 && fbcDriftPendingPositiveBearing == false)
                            {
                                SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                                SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                                SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                                double newHeading;
                                // Same relative heading as in the other half. For example, heading
                                // 250 with result 60 gives 360 + 60 - 250 = 170.
                                newHeading = fbcPosition.Heading > 180 && fbcPosition.Heading < 360 && result3 < 90 ? 360 + result3 - fbcPosition.Heading : (result3 >= 90 ? result3 - fbcPosition.Heading : (fbcPosition.Heading - result3) * -1);
                                // search FBC position and heading
                                structFBC.latitude = this.fbcPosition.Latitude;
                                structFBC.longitude = this.fbcPosition.Longitude;
                                structFBC.altitude = this.fbcPosition.Altitude;
                                structFBC.pitch = this.fbcPosition.Pitch;
                                structFBC.heading = this.fbcPosition.Heading;
                                structFBC.bank = this.fbcPosition.Bank;

                                // Calculate pitch angle
                                double distanceToProc = RecordFlightInfo.CalculateDistance(structFBC.latitude, structFBC.longitude, v3, var14);
                                if (distanceToProc > cust * 2 || distanceToProc < cust / 2)
                                {
                                    // Same deferred drift handling: the next call repositions.
                                    fbcDriftPendingPositiveBearing = true;
                                }
                                distanceToProc = distanceToProc * 1000.0;
                                double pitchRad = Math.Atan((structFBC.altitude - tag) / distanceToProc);
                                double pitch = RecordFlightInfo.ToDegrees(pitchRad);



                                // set new heading and pitch
                                if (this.lastFbcHeading != newHeading)
                                {
                                    simConnect.CameraSetRelative6DOF(8, 5, 8, (float)pitch / 2, float.MaxValue, (float)newHeading);

                                }
                                this.lastFbcHeading = newHeading;

                                if (fbcPoseSendPending == true)
                                {
                                    simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, structFBC);
                                    fbcPoseSendPending = false;
                                }
                            }
                            else
                            {
                                fbcDriftPendingNegativeBearing = false;
                                fbcDriftPendingPositiveBearing = false;

                                // The second out value is written into the longitude declared at
                                // the top of this half.
                                RecordFlightInfo.CalculateCoordsFromBearingAndDistance(v3, var14, cust, result5 + value2, out latitudeNew, out longitude);
                                double distanceToProc = RecordFlightInfo.CalculateDistance(latitudeNew, longitude, v3, var14);
                                distanceToProc = distanceToProc * 1000.0;
                                double pitchRad = 0;
                                if (structFBC.altitude != 0)
                                {
                                    pitchRad = Math.Atan((structFBC.altitude - tag) / distanceToProc);
                                }
                                double pitch = RecordFlightInfo.ToDegrees(pitchRad);
                                structFBC.altitude = tag;
                                structFBC.latitude = latitudeNew;
                                structFBC.longitude = longitude;
                                structFBC.pitch = 0;
                                structFBC.bank = 0;
                                structFBC.heading = RecordFlightInfo.NormalizeAngle(result5 + 90);
                                System.Console.WriteLine(structFBC.heading.ToString());
                                double newHeading;
                                // Computed from the new structFBC.heading, NormalizeAngle(result5
                                // + 90), in the same way as the matching branch of the value2
                                // above 10000 half.
                                newHeading = value2 > 0 ? (structFBC.heading > 180 && structFBC.heading < 360 && result3 < 90 ? (360 + result3 - structFBC.heading) : (result3 >= 90 ? result3 - structFBC.heading : (structFBC.heading - result3) * -1)) : (structFBC.heading > 180 && structFBC.heading < 360 && result3 < 90 ? (360 + result3 - structFBC.heading) : (result3 < 90 ? (structFBC.heading - result3) * -1 : result3 - structFBC.heading));
                                if (this.lastFbcHeading != newHeading)
                                {
                                    simConnect.CameraSetRelative6DOF(8, 5, 8, (float)pitch / 2, float.MaxValue, (float)newHeading);

                                }
                                this.lastFbcHeading = newHeading;
                                SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                                SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                                SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                                simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, structFBC);
                                fbcPosition.Altitude = structFBC.altitude;
                                fbcPosition.Latitude = structFBC.latitude;
                                fbcPosition.Longitude = structFBC.longitude;
                                fbcPosition.Pitch = 0;
                                fbcPosition.Bank = 0;
                                fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(result5 + 90);
                                fbcPosition.OnGround = 0;
                                fbcPosition.Airspeed = 0;


                            }
                        }
                        else
                        {
                            // 360 + result3 at least 180 holds for result3 from -180 up to -1, and
                            // at most 0 only for result3 at or below -360. For example, -100 gives
                            // 260 and holds; -200 gives 160, fails and repositions.
                            if ((360 + result3 >= 180 || 360 + result3 <= 0) && fbcDriftPendingNegativeBearing == false)
                            {

                                SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                                SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                                SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                                // Example: heading 100 and result3 -120 give 240, below 270, so
                                // -(100 - 240) = 140.
                                double newHeading = 360 + result3 < 270 ? (fbcPosition.Heading - (360 + result3)) * -1 : 360 + result3 - fbcPosition.Heading;
                                // search FBC position and heading
                                structFBC.latitude = fbcPosition.Latitude;
                                structFBC.longitude = fbcPosition.Longitude;
                                structFBC.altitude = fbcPosition.Altitude;
                                structFBC.pitch = fbcPosition.Pitch;
                                structFBC.heading = fbcPosition.Heading;
                                structFBC.bank = fbcPosition.Bank;

                                // Calculate pitch angle
                                double distanceToProc = RecordFlightInfo.CalculateDistance(structFBC.latitude, structFBC.longitude, v3, var14);
                                if (distanceToProc > cust * 2 || distanceToProc < cust / 2)
                                {
                                    // Sets the negative-side flag, which makes the next call fail
                                    // both negative-side hold tests and reposition.
                                    fbcDriftPendingNegativeBearing = true;
                                }
                                distanceToProc = distanceToProc * 1000.0;
                                double pitchRad = Math.Atan((structFBC.altitude - tag) / distanceToProc);
                                double pitch = RecordFlightInfo.ToDegrees(pitchRad);
                                // set new heading and pitch
                                if (this.lastFbcHeading != newHeading)
                                {
                                    simConnect.CameraSetRelative6DOF(8, 5, 8, (float)pitch / 2, float.MaxValue, (float)newHeading);

                                }
                                this.lastFbcHeading = newHeading;

                                if (fbcPoseSendPending == true)
                                {
                                    simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, structFBC);
                                    fbcPoseSendPending = false;

                                }

                            }
                            else
                            {
                                fbcDriftPendingNegativeBearing = false;
                                fbcDriftPendingPositiveBearing = false;
                                double latitudeNew;
                                double longitudeNew2;
                                // Only this reposition branch passes result5 + value2 through
                                // NormalizeAngle before computing the point.
                                RecordFlightInfo.CalculateCoordsFromBearingAndDistance(v3, var14, cust, RecordFlightInfo.NormalizeAngle(result5 + value2), out latitudeNew, out longitudeNew2);

                                double distanceToProc = RecordFlightInfo.CalculateDistance(latitudeNew, longitudeNew2, v3, var14);
                                distanceToProc = distanceToProc * 1000.0;
                                double pitchRad = 0;
                                if (structFBC.altitude != 0)
                                {
                                    pitchRad = Math.Atan((structFBC.altitude - tag) / distanceToProc);
                                }
                                double pitch = RecordFlightInfo.ToDegrees(pitchRad);
                                structFBC.altitude = tag;
                                structFBC.latitude = latitudeNew;
                                structFBC.longitude = longitudeNew2;
                                structFBC.pitch = 0;
                                structFBC.bank = 0;
                                structFBC.heading = RecordFlightInfo.NormalizeAngle(result5 + 90);
                                System.Console.WriteLine(structFBC.heading.ToString());
                                double newHeading = 360 + result3 < 270 ? (structFBC.heading - (360 + result3)) * -1 : 360 + result3 - structFBC.heading;
                                // Here value2 is at most 10000, so the flip happens only for
                                // positive value2; zero or a negative value2 keeps the sign.
                                if (value2 > 0)
                                { newHeading = newHeading * -1; }
                                if (this.lastFbcHeading != newHeading)
                                {
                                    simConnect.CameraSetRelative6DOF(8, 5, 8, (float)pitch / 2, float.MaxValue, (float)newHeading);
                                }
                                this.lastFbcHeading = newHeading;
                                SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                                SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                                SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                                // Written on every reposition, then mirrored into fbcPosition for
                                // the next call's bearing and distance.
                                simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, structFBC);
                                fbcPosition.Altitude = structFBC.altitude;
                                fbcPosition.Latitude = structFBC.latitude;
                                fbcPosition.Longitude = structFBC.longitude;
                                fbcPosition.Pitch = 0;
                                fbcPosition.Bank = 0;
                                fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(result5 + 90);
                                fbcPosition.OnGround = 0;
                                fbcPosition.Airspeed = 0;
                            }
                        }
                    }


                }
                else
                {
                    if (IDFBC != 99998)
                    {
                        double latitude, longitude2;
                        // Same spawn as in the value2 above 10000 half: target, cust, result5 +
                        // value2, altitude tag, heading NormalizeAngle(result5 + 90).
                        RecordFlightInfo.CalculateCoordsFromBearingAndDistance(v3, var14, cust, result5 + value2, out latitude, out longitude2);
                        fbcPosition.Altitude = tag;
                        fbcPosition.Latitude = latitude;
                        fbcPosition.Longitude = longitude2;
                        fbcPosition.Pitch = 0;
                        fbcPosition.Bank = 0;
                        fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(result5 + 90);
                        fbcPosition.OnGround = 0;
                        fbcPosition.Airspeed = 0;
                        if (first.Length != 0)
                        {

                            simConnect.AICreateNonATCAircraft(first, "I-FBC", this.fbcPosition, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);
                        }
                        // IDFBC leaves 99999 here even when first is empty, so no creation is
                        // tried again while it keeps a value other than 99999.
                        IDFBC = 99998;
                    }
                }
            }

        }




    }
}
