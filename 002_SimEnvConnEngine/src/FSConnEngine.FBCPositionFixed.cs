/*
 * Places a fly-by camera at a fixed spot val away from the point (otherLat, otherLon) and aims it
 * back at that point, sending each result through simConnect.CameraSet. The result of
 * CalculateBearing from the spot to the point picks the path: values at or below -1, values above
 * 180 or a raised fbcDriftPositive flag, and everything else. A full placement sends position and
 * orientation with DYNAMIC_PODIUM, records the spot in fbcPosition and resets the lastSent values
 * to -1. An orientation-only send uses DYNAMIC_FREE and is skipped when pitch, bank and heading
 * match lastSentPitch, lastSentBank and lastSentHeading.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Windows.Forms;

using System.Runtime.InteropServices.ComTypes;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Places the fly-by camera val away from the point (otherLat, otherLon), along
        /// aircraftHeading + origin, and turns it toward that point. A full placement (position and
        /// orientation) goes to the camera when the spot moves or forcePlacement is set. Otherwise
        /// only pitch, bank and heading are sent, and only when they differ from the last values
        /// sent.
        /// </summary>
        public void CheckAndChangeFBCPositionFixed(
            string source,
            double val,
            double field,
            double origin,
            double otherLat,
            double otherLon,
            double aircraftHeading,
            double maxDistance)
        {
            // The field of view is read once here, so every CameraSet in this call uses the same
            // value.
            double fov = FlyByFOV;
            // With no camera acquired, nothing is computed and no field is changed.
            if (!IsCameraAcquired)
            {
                return;
            }
            // The camera height sent with a full placement is field converted from feet to metres
            // plus 10, so field 1000 gives 304.8 + 10 = 314.8.
            double altitudeFinal = (field * 0.3048) + 10;
            double otherAltitude;
            // When IDFBC equals 99998 the call returns here, before fbcPosition or any flag is
            // changed.
            if (IDFBC == 99998)
                return;
            double latitudeCalculated;
            // The camera spot lies val from the point on bearing aircraftHeading + origin; the
            // second out value, otherAltitude, is used as the longitude throughout.
            RecordFlightInfo.CalculateCoordsFromBearingAndDistance(otherLat, otherLon, val, aircraftHeading + origin, out latitudeCalculated, out otherAltitude);
            // fbcPosition is overwritten with this spot before the checks below compare against
            // it, and its heading is the aircraft heading turned 90 degrees.
            fbcPosition.Altitude = field;
            fbcPosition.Latitude = latitudeCalculated;
            fbcPosition.Longitude = otherAltitude;
            fbcPosition.Pitch = 0;
            fbcPosition.Bank = 0;
            fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(aircraftHeading + 90);
            fbcPosition.OnGround = 0;
            fbcPosition.Airspeed = 0;
            IDFBC = 99998;
            IDFBC = 79;
            // Both pending flags are raised here, and each recompute path below clears both before
            // it places the camera.
            fbcDriftPendingNegativeBearing = true;
            fbcDriftPendingPositiveBearing = true;
            if (IDFBC != 99998)
            {
                chaseAircraftRequested = false;
            }
            else
            {
                chaseAircraftRequested = true;
            }

            ID = 0;
            double targetBearing;

            // This bearing, from the camera spot to the point, is what every later branch tests
            // and what the heading offsets are built from.
            targetBearing = RecordFlightInfo.CalculateBearing(fbcPosition.Latitude, fbcPosition.Longitude, otherLat, otherLon);
            double targetBearing2 = RecordFlightInfo.CalculateBearing(otherLat, otherLon, fbcPosition.Latitude, fbcPosition.Longitude);

            RecordFlightInfo.RecordFlightInfoStructFBC structBC2 = new RecordFlightInfo.RecordFlightInfoStructFBC();
            // Values at or below -1 are mapped onto 0 to 360 by adding 360, so -90 becomes 270.
            if (targetBearing <= -1)
            {
                double inverseTargetBearing = 360 + targetBearing;

                // A full recompute happens when the bearing falls in the eastern half or when
                // fbcDriftPendingNegativeBearing asks for it.
                if ((inverseTargetBearing < 180 && inverseTargetBearing > 0) || fbcDriftPendingNegativeBearing)
                {
                    fbcDriftPendingNegativeBearing = false;
                    fbcDriftPendingPositiveBearing = false;

                    // The spot is computed again with the bearing put through NormalizeAngle, and
                    // the comparison at the next full-placement check is made against this result.
                    RecordFlightInfo.CalculateCoordsFromBearingAndDistance(otherLat, otherLon, val, RecordFlightInfo.NormalizeAngle(aircraftHeading + origin), out latitudeCalculated,
                        out otherAltitude);

                    // The distance is multiplied by 1000 before the elevation angle divides by it.
                    double distance = RecordFlightInfo.CalculateDistance(latitudeCalculated, otherAltitude, otherLat, otherLon);
                    distance = (distance * 1000);


                    double atan = 0;
                    // When structBC2.altitude is 0 the elevation angle stays 0, so pitch comes out
                    // as 0.
                    if (structBC2.altitude != 0)
                    {
                        atan = System.Math.Atan((structBC2.altitude - field) / distance);
                    }

                    // Atan returns radians, and the pitch fields are filled in degrees.
                    atan = RecordFlightInfo.ToDegrees(atan);

                    // A changed spot, or a pending forcePlacement, needs a full CameraSet that
                    // includes position. An unchanged spot only needs orientation.
                    if (fbcPosition.Longitude != otherAltitude || fbcPosition.Latitude != latitudeCalculated || forcePlacement)
                    {
                        structBC2.altitude = field;
                        structBC2.latitude = latitudeCalculated;
                        structBC2.longitude = otherAltitude;
                        structBC2.pitch = 0;
                        structBC2.bank = 0;
                        structBC2.heading = RecordFlightInfo.NormalizeAngle(aircraftHeading + 90);
                        // Prints the base heading (aircraft heading plus 90, normalized) to the
                        // console.
                        Console.WriteLine(structBC2.heading.ToString());
                        // Both arms of this expression give (360 + targetBearing) minus the base
                        // heading; with aircraftHeading 30 (base 120) and targetBearing -40 it is
                        // 320 - 120 = 200.
                        double heading = 360 + targetBearing < 270 ? ((structBC2.heading - (360 + targetBearing)) * -1) : (360 + targetBearing - structBC2.heading);

                        // A positive origin flips the sign of the offset, so the 200 from the
                        // example becomes -200.
                        if (origin > 0)
                            heading = heading * -1;
                        // The camera pitch is half the elevation angle.
                        structBC2.pitch = atan / 2;
                        // The offset is added to fbcPosition.Heading, which holds the same base
                        // heading; in the example 120 + 200 = 320, equal to the bearing to the
                        // point.
                        structBC2.heading = fbcPosition.Heading + heading;

                        SIMCONNECT_DATA_CAMERA dataCamera;
                        dataCamera = new SIMCONNECT_DATA_CAMERA();
                        // Position x holds latitude, y longitude and z the height in metres from
                        // altitudeFinal.
                        dataCamera.Position.x = structBC2.latitude;
                        dataCamera.Position.y = structBC2.longitude;
                        dataCamera.Position.z = altitudeFinal;
                        dataCamera.Pbh.Pitch = (float)structBC2.pitch;
                        dataCamera.Pbh.Bank = (float)structBC2.bank;
                        dataCamera.Pbh.Heading = (float)structBC2.heading;
                        dataCamera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                        dataCamera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                        dataCamera.Fov = fov;
                        // The full placement is sent with DYNAMIC_PODIUM, while orientation-only
                        // updates use DYNAMIC_FREE.
                        simConnect.CameraSet(dataCamera, (uint)TypeCam.DYNAMIC_PODIUM);

                        // The placed spot is stored so the next call can tell whether the spot has
                        // moved.
                        fbcPosition.Altitude = structBC2.altitude;
                        fbcPosition.Latitude = structBC2.latitude;
                        fbcPosition.Longitude = structBC2.longitude;
                        fbcPosition.Pitch = 0;
                        fbcPosition.Bank = 0;
                        fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(aircraftHeading + 90);
                        fbcPosition.OnGround = 0;
                        fbcPosition.Airspeed = 0;
                        // Setting the cached values to -1 makes the next orientation-only check
                        // differ, because bank is always 0 there, so that update is sent.
                        lastSentBank = -1;
                        lastSentHeading = -1;
                        lastSentPitch = -1;
                        // forcePlacement is cleared only after a full placement has gone out, so a
                        // request made earlier survives until one is sent.
                        if (forcePlacement)
                            forcePlacement = false;

                    }
                    else
                    {
                        // The spot has not moved, so only pitch, bank and heading are built, by
                        // the same offset rule as the full placement.
                        RecordFlightInfo.RecordFlightInfoStructFBCLight structBC3 = new
                            RecordFlightInfo.RecordFlightInfoStructFBCLight();
                        structBC3.pitch = 0;
                        structBC3.bank = 0;
                        structBC3.heading = RecordFlightInfo.NormalizeAngle(aircraftHeading + 90);
                        Console.WriteLine(structBC3.heading.ToString());
                        double heading = 360 + targetBearing < 270 ? ((structBC3.heading - (360 + targetBearing)) * -1) : (360 + targetBearing - structBC3.heading);
                        if (origin > 0)
                            heading = heading * -1;
                        structBC3.pitch = atan / 2;
                        structBC3.heading = fbcPosition.Heading + heading;
                        SIMCONNECT_DATA_CAMERA dataCamera;
                        dataCamera = new SIMCONNECT_DATA_CAMERA();
                        // The check uses the values cast to float, the same form that is stored,
                        // so a change too small for a float does not send again.
                        if (lastSentBank != (float)structBC3.bank ||
                            lastSentHeading != (float)structBC3.heading ||
                            lastSentPitch != (float)structBC3.pitch)
                        {
                            dataCamera.Pbh.Pitch = (float)structBC3.pitch;
                            lastSentPitch = (float)structBC3.pitch;
                            dataCamera.Pbh.Bank = (float)structBC3.bank;
                            lastSentBank = (float)structBC3.bank;
                            dataCamera.Pbh.Heading = (float)structBC3.heading;
                            lastSentHeading = (float)structBC3.heading;
                            dataCamera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                            dataCamera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                            dataCamera.Fov = fov;
                            // No position fields are set before this send; only orientation,
                            // referentials and FOV are filled in.
                            simConnect.CameraSet(dataCamera, (uint)TypeCam.DYNAMIC_FREE);
                        }
                        fbcPosition.Pitch = 0;
                        fbcPosition.Bank = 0;

                        // Latitude, longitude and heading are refreshed but altitude is not, so it
                        // keeps the value from the last full placement.
                        fbcPosition.Latitude = latitudeCalculated;
                        fbcPosition.Longitude = otherAltitude;
                        fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(aircraftHeading + 90);
                        fbcPosition.OnGround = 0;
                        fbcPosition.Airspeed = 0;

                    }

                    // The branch for bearings at or below -1 ends here whether or not anything was
                    // sent.
                    return;
                }

                // The offset uses the stored heading in place of a fresh one; with stored heading
                // 120 and targetBearing -40 it gives 320 - 120 = 200.
                double ss = 360 + targetBearing < 270 ? ((fbcPosition.Heading - (360 + targetBearing)) * -1) : (360 + targetBearing - fbcPosition.Heading);
                // With chaseAircraftRequested set, the stored spot is sent again in full, with new
                // pitch and heading, each call.
                if (chaseAircraftRequested)
                {
                    structBC2.latitude = fbcPosition.Latitude;
                    structBC2.longitude = fbcPosition.Longitude;
                    structBC2.altitude = fbcPosition.Altitude;
                    structBC2.pitch = fbcPosition.Pitch;
                    structBC2.heading = fbcPosition.Heading;
                    structBC2.bank = fbcPosition.Bank;

                    // The distance from the stored spot to the point is scaled by 1000 before it
                    // is compared with val and maxDistance.
                    double distance = RecordFlightInfo.CalculateDistance(structBC2.latitude, structBC2.longitude, otherLat, otherLon);
                    distance = (distance * 1000);
                    // Leaving the band from val to maxDistance, with 0.5 of slack on each side,
                    // sets fbcDriftPendingNegativeBearing. The next call then does a full recompute.
                    if (distance > maxDistance + 0.5 || distance + 0.5 < val)
                        fbcDriftPendingNegativeBearing = true;
                    distance = (distance * 1000);
                    double atan = System.Math.Atan((fbcPosition.Altitude - field) / distance);
                    atan = RecordFlightInfo.ToDegrees(atan);
                    structBC2.latitude = fbcPosition.Latitude;
                    structBC2.longitude = fbcPosition.Longitude;
                    // The sent height is altitudeFinal, not the stored altitude.
                    structBC2.altitude = altitudeFinal;
                    structBC2.pitch = atan / 2;
                    structBC2.heading = fbcPosition.Heading + ss;
                    structBC2.bank = fbcPosition.Bank;

                    SIMCONNECT_DATA_CAMERA dataCamera;
                    dataCamera = new SIMCONNECT_DATA_CAMERA();
                    dataCamera.Position.x = structBC2.latitude;
                    dataCamera.Position.y = structBC2.longitude;
                    dataCamera.Position.z = structBC2.altitude;
                    dataCamera.Pbh.Pitch = (float)structBC2.pitch;
                    dataCamera.Pbh.Bank = (float)structBC2.bank;
                    dataCamera.Pbh.Heading = (float)structBC2.heading;
                    dataCamera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                    dataCamera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                    dataCamera.Fov = fov;
                    simConnect.CameraSet(dataCamera, (uint)TypeCam.DYNAMIC_PODIUM);
                    // After a full send the cache is reset, so the next orientation-only check
                    // sends its update.
                    lastSentBank = -1;
                    lastSentHeading = -1;
                    lastSentPitch = -1;
                }

                else
                {
                    // Only orientation is rebuilt from the stored spot, with pitch from the
                    // elevation angle and heading offset by ss.
                    RecordFlightInfo.RecordFlightInfoStructFBCLight structBC = new RecordFlightInfo.RecordFlightInfoStructFBCLight();
                    structBC.pitch = fbcPosition.Pitch;
                    structBC.heading = fbcPosition.Heading;
                    structBC.bank = fbcPosition.Bank;

                    // Here the band check runs on the value from CalculateDistance before it is
                    // scaled by 1000.
                    double distance = RecordFlightInfo.CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude, otherLat, otherLon);
                    if (distance > maxDistance + 0.5 || distance + 0.5 < val)
                        fbcDriftPendingNegativeBearing = true;
                    distance = (distance * 1000);
                    double atan = System.Math.Atan((fbcPosition.Altitude - field) / distance);
                    atan = RecordFlightInfo.ToDegrees(atan);
                    structBC.pitch = atan / 2;
                    structBC.heading = fbcPosition.Heading + ss;
                    structBC.bank = fbcPosition.Bank;

                    SIMCONNECT_DATA_CAMERA dataCamera;
                    dataCamera = new SIMCONNECT_DATA_CAMERA();
                    // An unchanged orientation produces no CameraSet call.
                    if (lastSentBank != (float)structBC.bank
                        || lastSentHeading != (float)structBC.heading
                        || lastSentPitch != (float)structBC.pitch)
                    {
                        dataCamera.Pbh.Pitch = (float)structBC.pitch;
                        lastSentPitch = (float)structBC.pitch;
                        dataCamera.Pbh.Bank = (float)structBC.bank;
                        lastSentBank = (float)structBC.bank;
                        dataCamera.Pbh.Heading = (float)structBC.heading;
                        lastSentHeading = (float)structBC.heading;
                        dataCamera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                        dataCamera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                        dataCamera.Fov = fov;
                        simConnect.CameraSet(dataCamera, (uint)TypeCam.DYNAMIC_FREE);
                    }

                }
                // The branch for bearings at or below -1 ends here, so the checks below see only
                // bearings above -1.
                return;

            }
            // Bearings below -1 or above 180, or a pending fbcDriftPendingPositiveBearing, get a full recompute of
            // the camera spot.
            if (targetBearing < -1 || targetBearing > 180 || fbcDriftPendingPositiveBearing)
            {
                // Clearing both flags means a later call repositions only after a drift check
                // raises one again.
                fbcDriftPendingNegativeBearing = false;
                fbcDriftPendingPositiveBearing = false;

                RecordFlightInfo.CalculateCoordsFromBearingAndDistance(otherLat, otherLon, val, aircraftHeading + origin, out latitudeCalculated,
                    out otherAltitude);

                double distance = RecordFlightInfo.CalculateDistance(latitudeCalculated, otherAltitude, otherLat, otherLon);
                distance = (distance * 1000);
                double atan = 0;
                // As above, the elevation angle stays 0 when structBC2.altitude is 0.
                if (structBC2.altitude != 0)
                {
                    atan = System.Math.Atan((structBC2.altitude - field) / distance);
                }

                atan = RecordFlightInfo.ToDegrees(atan);
                // When the spot is unchanged and no placement is forced, only orientation is sent:
                // pitch 0, bank 0 and the base heading with no offset toward the point.
                if (fbcPosition.Longitude == otherAltitude && fbcPosition.Latitude == latitudeCalculated && !forcePlacement)
                {
                    RecordFlightInfo.RecordFlightInfoStructFBCLight structBC4 = new
                        RecordFlightInfo.RecordFlightInfoStructFBCLight();
                    structBC4.pitch = 0;
                    structBC4.bank = 0;
                    structBC4.heading = RecordFlightInfo.NormalizeAngle(aircraftHeading + 90);

                    SIMCONNECT_DATA_CAMERA dataCamera;
                    dataCamera = new SIMCONNECT_DATA_CAMERA();

                    // The send is skipped when pitch 0, bank 0 and the base heading match what was
                    // last sent.
                    if (lastSentBank != (float)structBC4.bank
                        || lastSentHeading != (float)structBC4.heading
                        || lastSentPitch != (float)structBC4.pitch)
                    {
                        dataCamera.Pbh.Pitch = (float)structBC4.pitch;
                        lastSentPitch = (float)structBC4.pitch;
                        dataCamera.Pbh.Bank = (float)structBC4.bank;
                        lastSentBank = (float)structBC4.bank;
                        dataCamera.Pbh.Heading = (float)structBC4.heading;
                        lastSentHeading = (float)structBC4.heading;
                        dataCamera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                        dataCamera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                        dataCamera.Fov = fov;
                        simConnect.CameraSet(dataCamera, (uint)TypeCam.DYNAMIC_FREE);
                    }
                    fbcPosition.Pitch = 0;
                    fbcPosition.Bank = 0;
                    // Position fields of fbcPosition are left as they were, and only orientation
                    // and status fields are reset.
                    fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(aircraftHeading + 90);
                    fbcPosition.OnGround = 0;
                    fbcPosition.Airspeed = 0;
                    return;
                }

                // The spot moved or a placement is forced, so the camera is placed in full at the
                // new spot.
                structBC2.altitude = field;
                structBC2.latitude = latitudeCalculated;
                structBC2.longitude = otherAltitude;
                structBC2.pitch = 0;
                structBC2.bank = 0;
                structBC2.heading = RecordFlightInfo.NormalizeAngle(aircraftHeading + 90);
                Console.WriteLine(structBC2.heading.ToString());

                double heading5;
                // Both origin arms use the same three rules, so the sign of origin does not change
                // heading5 here.
                if (origin > 0)
                {
                    // With base heading 200 and targetBearing 30 the offset is 360 + 30 - 200 =
                    // 190, and the final heading becomes 200 + 190 = 390.
                    if (structBC2.heading > 180 && structBC2.heading < 360 && targetBearing < 90)
                    {
                        heading5 = 360 + targetBearing - structBC2.heading;
                    }
                    else if (targetBearing < 90)
                    {
                        // With base heading 100 and targetBearing 30 the offset is 30 - 100 = -70,
                        // giving a final heading of 30.
                        heading5 = (structBC2.heading - targetBearing) * -1;
                    }
                    else
                    {
                        // A bearing of 90 or more is used directly; base 100 and bearing 150 give
                        // 50, so the final heading is 150.
                        heading5 = targetBearing - structBC2.heading;
                    }
                }
                else
                {
                    if (structBC2.heading > 180 && structBC2.heading < 360 && targetBearing < 90)
                    {
                        heading5 = 360 + targetBearing - structBC2.heading;
                    }
                    else if (targetBearing < 90)
                    {
                        heading5 = (structBC2.heading - targetBearing) * -1;
                    }
                    else
                    {
                        heading5 = targetBearing - structBC2.heading;
                    }
                }


                structBC2.pitch = atan / 2;
                // Adding the offset to the stored base heading points the camera toward
                // targetBearing, and the sum is not normalized.
                structBC2.heading = fbcPosition.Heading + heading5;

                SIMCONNECT_DATA_CAMERA dataCamera5;
                dataCamera5 = new SIMCONNECT_DATA_CAMERA();
                dataCamera5.Position.x = structBC2.latitude;
                dataCamera5.Position.y = structBC2.longitude;
                dataCamera5.Position.z = altitudeFinal;

                dataCamera5.Pbh.Pitch = (float)structBC2.pitch;
                dataCamera5.Pbh.Bank = (float)structBC2.bank;
                dataCamera5.Pbh.Heading = (float)structBC2.heading;
                dataCamera5.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                dataCamera5.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                dataCamera5.Fov = fov;
                // The new spot goes out as a full DYNAMIC_PODIUM placement at height
                // altitudeFinal.
                simConnect.CameraSet(dataCamera5, (uint)TypeCam.DYNAMIC_PODIUM);


                // The spot is recorded and the cache reset, just as after the other full
                // placements.
                fbcPosition.Altitude = structBC2.altitude;
                fbcPosition.Latitude = structBC2.latitude;
                fbcPosition.Longitude = structBC2.longitude;
                fbcPosition.Pitch = 0;
                fbcPosition.Bank = 0;
                fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(aircraftHeading + 90);
                fbcPosition.OnGround = 0;
                fbcPosition.Airspeed = 0;
                lastSentBank = -1;
                lastSentHeading = -1;
                lastSentPitch = -1;
                if (forcePlacement)
                    forcePlacement = false;
                return;
            }
            
            double headingg;
            // The same three rules as heading5 are applied to the stored heading, so a stored
            // heading of 200 and targetBearing 30 give 190.
            headingg = fbcPosition.Heading > 180 && fbcPosition.Heading < 360 && targetBearing < 90
                ? 360 + targetBearing - fbcPosition.Heading
                : targetBearing < 90 ? (
                    (fbcPosition.Heading - targetBearing) * -1)
                : targetBearing - fbcPosition.Heading;

            double distance55;
            // The drift test compares the unscaled distance with maxDistance, and going past it
            // raises fbcDriftPositive so a later call repositions.
            distance55 = RecordFlightInfo.CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude, otherLat, otherLon);
            // Going past maxDistance sets fbcDriftPendingPositiveBearing. No slack is added here, and the next call
            // then repositions.
            if (distance55 > maxDistance)
                fbcDriftPendingPositiveBearing = true;
            distance55 = (distance55 * 1000);
            // With a height difference of 100 and a scaled distance of 200, atan(0.5) is about
            // 26.57 degrees, and the pitch becomes about 13.28; a distance of 0 makes the double
            // division infinite or NaN.
            double atan2 = System.Math.Atan((fbcPosition.Altitude - field) / distance55);
            atan2 = RecordFlightInfo.ToDegrees(atan2);
            // With chaseAircraftRequested set, the stored spot is sent again in full with height
            // altitudeFinal.
            if (chaseAircraftRequested)
            {
                structBC2.latitude = fbcPosition.Latitude;
                structBC2.longitude = fbcPosition.Longitude;
                structBC2.altitude = fbcPosition.Altitude;
                structBC2.pitch = atan2 / 2;
                structBC2.heading = fbcPosition.Heading + headingg;
                structBC2.bank = fbcPosition.Bank;
                SIMCONNECT_DATA_CAMERA dataCamera;
                dataCamera = new SIMCONNECT_DATA_CAMERA();
                dataCamera.Position.x = structBC2.latitude;
                dataCamera.Position.y = structBC2.longitude;
                dataCamera.Position.z = altitudeFinal;
                dataCamera.Pbh.Pitch = (float)structBC2.pitch;
                dataCamera.Pbh.Bank = (float)structBC2.bank;
                dataCamera.Pbh.Heading = (float)structBC2.heading;
                dataCamera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                dataCamera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                dataCamera.Fov = fov;
                simConnect.CameraSet(dataCamera, (uint)TypeCam.DYNAMIC_PODIUM);
                lastSentBank = -1;
                lastSentHeading = -1;
                lastSentPitch = -1;
            }

            else
            {
                // Otherwise only orientation is built from the stored spot, and it is sent only
                // when it differs from the last values sent.
                RecordFlightInfo.RecordFlightInfoStructFBCLight structBC3 = new
                    RecordFlightInfo.RecordFlightInfoStructFBCLight();
                structBC3.pitch = atan2 / 2;
                structBC3.heading = fbcPosition.Heading + headingg;
                structBC3.bank = fbcPosition.Bank;

                SIMCONNECT_DATA_CAMERA dataCamera2;
                dataCamera2 = new SIMCONNECT_DATA_CAMERA();
                // The float-cast values are both compared and stored, so an update that repeats
                // the last one is dropped.
                if (lastSentBank != (float)structBC3.bank
                    || lastSentHeading != (float)structBC3.heading
                    || lastSentPitch != (float)structBC3.pitch)
                {
                    dataCamera2.Pbh.Pitch = (float)structBC3.pitch;
                    lastSentPitch = (float)structBC3.pitch;
                    dataCamera2.Pbh.Bank = (float)structBC3.bank;
                    lastSentBank = (float)structBC3.bank;
                    dataCamera2.Pbh.Heading = (float)structBC3.heading;
                    lastSentHeading = (float)structBC3.heading;

                    dataCamera2.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                    dataCamera2.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.AXIS_ORIGIN;
                    dataCamera2.Fov = fov;
                    simConnect.CameraSet(dataCamera2, (uint)TypeCam.DYNAMIC_FREE);
                }
            }
        }
    }
}
