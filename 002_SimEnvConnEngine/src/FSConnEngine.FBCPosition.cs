/*
 * Keeps a created non-ATC aircraft and the camera placed around a target point given by lat, lon
 * and altitude_val, with one call per update. The first call while IDFBC holds 99999 only computes
 * a start position into the shared fbcPosition, requests the aircraft and writes 99998. Later
 * calls test the bearing from fbcPosition to the target against fixed ranges and two drift flags.
 * From that test they either compute a new position or only correct pitch and heading. Every
 * non-creation path makes three SetOperation freeze calls, then sends a full struct, a light
 * struct or only a camera move to the user object. fbcPosition, IDFBC, the drift flags,
 * chaseAircraftRequested, lastFbcHeading and fbcPoseSendPending carry state between calls.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Returns nothing; all effects go through fields and SimConnect calls. slant_str is both
        /// the radius for new positions and a drift threshold, altitude_val is the target altitude
        /// used for new positions and pitch, distance picks the range branch and is also added to
        /// angle to form the placement bearing, and maxDistance is the upper drift threshold.
        /// </summary>
        public void CheckAndChangeFBCPosition(string key, double slant_str, double altitude_val, double distance, double lat, double lon, double angle, double maxDistance)
        {
            // A new struct whose fields all start at zero on every call. Only the re-placement
            // paths fill it, so nothing from an earlier call survives in it.
            RecordFlightInfo.RecordFlightInfoStructFBC flightInfoStructFBC1 = new RecordFlightInfo.RecordFlightInfoStructFBC();

            // Targets within 10000 (in the units of distance) take this branch. Here the helper's
            // position is rebuilt, and the thresholds that set fbcDriftPendingNegativeBearing compare against
            // slant_str / 2. Farther targets take the else branch, which mostly re-aims the camera
            // and sends attitude only once per fbcPoseSendPending request.
            if (distance <= 10000)
            {
                // Creation runs only while IDFBC is 99999. The value is overwritten with 99998
                // below, so this block runs once until some other code writes 99999 again.
                if (this.IDFBC == 99999U)
                {
                    double latitude;
                    double longitude;
                    // The bearing argument here is angle + distance with no normalising, unlike
                    // the close-range re-placement paths that wrap it through NormalizeAngle.
                    RecordFlightInfo.CalculateCoordsFromBearingAndDistance(lat, lon, slant_str,
                        angle + distance, out latitude, out longitude);

                    this.fbcPosition.Altitude = altitude_val;
                    this.fbcPosition.Latitude = latitude;
                    this.fbcPosition.Longitude = longitude;
                    this.fbcPosition.Pitch = 0.0;
                    this.fbcPosition.Bank = 0.0;
                    // Every later heading correction is added to this stored resting heading, so
                    // it must be set before any aiming path runs.
                    this.fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                    this.fbcPosition.OnGround = 0U;
                    this.fbcPosition.Airspeed = 0U;
                    // An empty key skips only the create request. IDFBC still moves to 99998 and
                    // the flags are still set, so later calls go on aiming from fbcPosition.
                    if (key.Length != 0)
                    {
                        // key goes in as the container title and "I-FBC" as the tail number, with
                        // fbcPosition as the start position and REQUEST_CreateFBC as the request
                        // id. The request is asynchronous, so the new object id is not known when
                        // this returns.
                        this.simConnect.AICreateNonATCAircraft(key, "I-FBC", this.fbcPosition,
                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);
                    }
                    // After this write, chaseAircraftRequested becomes true on the next
                    // close-range call.
                    this.IDFBC = 99998U;
                    // With both flags set, the next close-range call always re-places. Branch A
                    // needs fbcDriftPendingNegativeBearing false, bearings at or below -1 reach
                    // re-placement through that flag, and all other bearings reach it through
                    // fbcDriftPendingPositiveBearing.
                    fbcDriftPendingPositiveBearing = true;
                    fbcDriftPendingNegativeBearing = true;
                    // Returning here means nothing is frozen, aimed or sent on the creation call.
                    return;
                }

                // chaseAircraftRequested is true only while IDFBC still holds 99998, the value written right
                // after the create request. Later branches use it to send the full struct, with
                // position, instead of the light attitude-only struct.
                this.chaseAircraftRequested = this.IDFBC == 99998U;
                // ID is refreshed from IDFBC on every non-creation call in both ranges.
                this.ID = this.IDFBC;

                double numBearingEnd;
                // This bearing runs from the stored position to the target. Every close-range
                // branch test and heading correction below reads it.
                numBearingEnd = RecordFlightInfo.CalculateBearing(this.fbcPosition.Latitude,
                    this.fbcPosition.Longitude,
                    lat,
                    lon);

                // Writes the bearing to the console on each call.
                Console.WriteLine(numBearingEnd.ToString());

                // This is the reverse bearing, from the target to the stored position.
                double numBearing = RecordFlightInfo.CalculateBearing(lat, lon,
                    this.fbcPosition.Latitude, this.fbcPosition.Longitude);

                // This branch needs a negative bearing from helper to target, an angle in the open
                // range 180..360 after normalising, and fbcDriftPendingNegativeBearing false. The checks against the
                // raw bearing elsewhere depend on CalculateBearing being able to return values
                // below zero.
                if (numBearingEnd < 0 && RecordFlightInfo.NormalizeAngle(angle) < 360 && RecordFlightInfo.NormalizeAngle(angle) > 180 && !fbcDriftPendingNegativeBearing)
                {
                    double longitude;
                    // Clearing both flags first lets the drift check further down set
                    // fbcDriftPendingNegativeBearing again within the same call.
                    fbcDriftPendingPositiveBearing = false;
                    fbcDriftPendingNegativeBearing = false;
                    double latitude;

                    // Here the placement bearing is wrapped by NormalizeAngle before use, so
                    // latitude and longitude can differ from what the creation path would give for
                    // the same inputs.
                    RecordFlightInfo.CalculateCoordsFromBearingAndDistance(lat, lon, slant_str,
                        RecordFlightInfo.NormalizeAngle(angle + distance), out latitude, out longitude);

                    // Three SetOperation calls with value "1" run before any struct is sent on
                    // this path. Every other non-creation path makes the same three calls.
                    this.SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                    this.SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                    this.SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                    double x;
                    // numBearingEnd is below zero on this branch, so only the heading test
                    // decides. It then gives 360 - (Heading - bearing) or bearing - Heading.
                    // Example: Heading 250 and bearing -20 give 360 - 270 = 90. Heading 135 and
                    // bearing -20 give -155.
                    x = this.fbcPosition.Heading > 180 &&
                      this.fbcPosition.Heading < 360 && numBearingEnd < 90
                          ? 360 - (this.fbcPosition.Heading - numBearingEnd)
                          : (numBearingEnd >= 90
                              ? -(this.fbcPosition.Heading - numBearingEnd)
                              : numBearingEnd - this.fbcPosition.Heading);

                    // The full struct goes out only when the stored position differs from the
                    // newly computed one. Otherwise only the light attitude struct is written.
                    if (this.fbcPosition.Longitude != longitude || this.fbcPosition.Latitude != latitude)
                    {
                        // data2 starts as a copy of the stored fbcPosition values, including its
                        // latitude, longitude and altitude.
                        RecordFlightInfo.RecordFlightInfoStructFBC data2 = new RecordFlightInfo.RecordFlightInfoStructFBC();

                        data2.latitude = this.fbcPosition.Latitude;
                        data2.longitude = this.fbcPosition.Longitude;
                        data2.altitude = this.fbcPosition.Altitude;
                        data2.pitch = this.fbcPosition.Pitch;
                        data2.heading = this.fbcPosition.Heading;
                        data2.bank = this.fbcPosition.Bank;

                        // The distance is compared with maxDistance and slant_str before it is
                        // scaled. Those two inputs must therefore be in CalculateDistance's units.
                        double num7 = RecordFlightInfo.CalculateDistance(data2.latitude, data2.longitude, lat, lon);
                        // The helper drifting beyond maxDistance, or closer than half of
                        // slant_str, sets fbcDriftPendingNegativeBearing. This forces a re-placement on a later
                        // call.
                        if (num7 > maxDistance || num7 < slant_str / 2)
                            fbcDriftPendingNegativeBearing = true;
                        // Scaling by 1000 happens after the drift test and before the altitude
                        // ratio.
                        num7 *= 1000.0;

                        // Elevation angle from the altitude difference over the scaled distance.
                        // Example: a difference of 200 over a distance of 2 gives atan(200 / 2000)
                        // = 0.0997 rad. A zero distance makes the ratio plus or minus Infinity
                        // (atan gives plus or minus 90 degrees), or NaN when the altitudes are
                        // also equal.
                        double num6 = Math.Atan((data2.altitude - (double)altitude_val) / num7);
                        // Continuing the example, 0.0997 rad converts to 5.71 degrees.
                        num6 = RecordFlightInfo.ToDegrees(num6);

                        // Only half the elevation angle is applied, so 5.71 degrees becomes 2.86
                        // degrees of pitch.
                        data2.pitch = num6 / 2.0;
                        // The sum is not normalised. Heading 135 plus -155 sends -20, and Heading
                        // 250 plus 90 sends 340.
                        data2.heading = this.fbcPosition.Heading + x;
                        // Writes to SIMCONNECT_OBJECT_ID_USER, the user object, using the
                        // full-struct definition id. The struct layout must match that registered
                        // definition.
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER,
                            SIMCONNECT_DATA_SET_FLAG.DEFAULT, data2);
                        this.fbcPosition.Latitude = data2.latitude;
                        this.fbcPosition.Longitude = data2.longitude;
                    }
                    else
                    {
                        // The light struct carries only pitch, heading and bank, so position is
                        // left as the simulator has it.
                        RecordFlightInfo.RecordFlightInfoStructFBCLight dataStruct = new RecordFlightInfo.RecordFlightInfoStructFBCLight();
                        dataStruct.pitch = this.fbcPosition.Pitch;
                        dataStruct.heading = this.fbcPosition.Heading;
                        dataStruct.bank = this.fbcPosition.Bank;

                        double num9 = RecordFlightInfo.CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude,
                            lat, lon);

                        // Same drift test as the full-struct path: above maxDistance, or below
                        // half of slant_str, marks the next call for re-placement.
                        if (num9 > maxDistance || num9 < slant_str / 2)
                            fbcDriftPendingNegativeBearing = true;
                        num9 *= 1000.0;
                        double num8 = Math.Atan((this.fbcPosition.Altitude - (double)altitude_val) / num9);
                        num8 = RecordFlightInfo.ToDegrees(num8);

                        dataStruct.pitch = num8 / 2.0;
                        dataStruct.heading = this.fbcPosition.Heading + x;
                        // The stored position takes the newly computed coordinates even though
                        // only attitude is sent.
                        this.fbcPosition.Latitude = latitude;
                        this.fbcPosition.Longitude = longitude;
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight,
                            SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, dataStruct);
                    }
                }
                else if (numBearingEnd <= -1)
                {
                    // 360 + numBearingEnd maps a negative bearing into 0..360. Example: -30
                    // becomes 330, which is not below 180. That value only passes through when
                    // fbcDriftPendingNegativeBearing is set.
                    if (360 + numBearingEnd < 180 && 360 + numBearingEnd > 0 || fbcDriftPendingNegativeBearing)
                    {
                        // Both flags are cleared before re-placement, so a fresh out-of-range
                        // result can only come from a later call.
                        double longitude;
                        fbcDriftPendingPositiveBearing = false;
                        fbcDriftPendingNegativeBearing = false;
                        double latitude1;

                        // The new position sits slant_str from the target along the normalised
                        // bearing angle + distance.
                        RecordFlightInfo.CalculateCoordsFromBearingAndDistance(lat, lon, slant_str,
                            RecordFlightInfo.NormalizeAngle(angle + distance), out latitude1, out longitude);

                        // Distance from the new point to the target, scaled by 1000 for the pitch
                        // ratio.
                        double num6 = RecordFlightInfo.CalculateDistance(latitude1, longitude, lat, lon);
                        num6 *= 1000.0;
                        double num7 = 0.0;
                        // The arctangent runs only when the struct's altitude is non-zero. When it
                        // is skipped, num7 stays 0 and ToDegrees keeps the pitch at 0.
                        if (flightInfoStructFBC1.altitude != 0.0)
                        {
                            num7 = Math.Atan((flightInfoStructFBC1.altitude - (double)altitude_val) / num6);
                        }
                        num7 = RecordFlightInfo.ToDegrees(num7);

                        // A changed position sends the full struct with the new coordinates. An
                        // unchanged one sends only the light struct.
                        if (this.fbcPosition.Longitude != longitude || this.fbcPosition.Latitude != latitude1)
                        {
                            flightInfoStructFBC1.altitude = altitude_val;
                            flightInfoStructFBC1.latitude = latitude1;
                            flightInfoStructFBC1.longitude = longitude;
                            flightInfoStructFBC1.pitch = 0.0;
                            flightInfoStructFBC1.bank = 0.0;
                            // The struct heading is set to the resting heading so the correction
                            // below is measured from it.
                            flightInfoStructFBC1.heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                            Console.WriteLine(flightInfoStructFBC1.heading.ToString());
                            // Both arms reduce to (360 + bearing) - heading. Example: bearing -100
                            // and heading 135 give 260 - 135 = 125.
                            double x = 360 + numBearingEnd < 270
                                ? -(flightInfoStructFBC1.heading - (360 + numBearingEnd))
                                : 360 + numBearingEnd - flightInfoStructFBC1.heading;
                            // A positive distance flips the sign, so 125 becomes -125. Zero or
                            // negative distance keeps it.
                            if (distance > 0)
                                x *= -1;
                            this.SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            this.SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            this.SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                            flightInfoStructFBC1.pitch = num7 / 2.0;
                            // The correction is added to the stored heading from before this
                            // update, not to the struct's resting heading.
                            flightInfoStructFBC1.heading = this.fbcPosition.Heading + x;

                            // Camera offset by aircraft title: the first offset is 30 when the
                            // lower-cased title contains the tested substring and 8 otherwise,
                            // with the other arguments equal. The title must not be null, or
                            // ToLower throws.
                            if (!ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
                            {
                                simConnect.CameraSetRelative6DOF(8.0f, 5.0f, 8.0f, 0.0f, 0.0f, 0.0f);
                            }
                            else
                            {
                                simConnect.CameraSetRelative6DOF(30.0f, 5.0f, 8.0f, 0.0f, 0.0f, 0.0f);
                            }
                            // Full struct to the user object, carrying the new latitude, longitude
                            // and altitude_val.
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER,
                                       SIMCONNECT_DATA_SET_FLAG.DEFAULT, flightInfoStructFBC1);

                            // The new position is stored, and the heading is reset to resting
                            // rather than kept corrected. The next correction is therefore
                            // computed from angle + 90 again.
                            this.fbcPosition.Altitude = flightInfoStructFBC1.altitude;
                            this.fbcPosition.Latitude = flightInfoStructFBC1.latitude;
                            this.fbcPosition.Longitude = flightInfoStructFBC1.longitude;
                            this.fbcPosition.Pitch = 0.0;
                            this.fbcPosition.Bank = 0.0;
                            this.fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                            this.fbcPosition.OnGround = 0U;
                            this.fbcPosition.Airspeed = 0U;
                        }
                        else
                        {
                            // Used when the computed position equals the stored one, so only
                            // attitude needs sending.
                            RecordFlightInfo.RecordFlightInfoStructFBCLight flightInfoStructFbcLight = new RecordFlightInfo.RecordFlightInfoStructFBCLight()
                            {
                                pitch = 0.0,
                                bank = 0.0,
                            };

                            // The light struct's heading is set to the resting heading here, so the
                            // correction below is computed against angle + 90.
                            flightInfoStructFbcLight.heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                            Console.WriteLine(flightInfoStructFbcLight.heading.ToString());
                            // Same formula as the full-struct arm: (360 + bearing) - resting
                            // heading, flipped when distance is positive.
                            double val2 = 360 + numBearingEnd < 270
                                ? -(flightInfoStructFbcLight.heading - (360 + numBearingEnd))
                                : 360 + numBearingEnd - flightInfoStructFbcLight.heading;

                            if (distance > 0)
                                val2 *= -1;

                            this.SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            this.SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            this.SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                            flightInfoStructFbcLight.pitch = num7 / 2.0;
                            // As above, the correction is added to the stored heading rather than
                            // to the struct's heading.
                            flightInfoStructFbcLight.heading = this.fbcPosition.Heading + val2;

                            // Same title rule with the test written the other way round, so the
                            // offsets match the full-struct arm.
                            if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
                            {
                                simConnect.CameraSetRelative6DOF(30.0f, 5.0f, 8.0f, 0.0f, 0.0f, 0.0f);
                            }
                            else
                            {
                                simConnect.CameraSetRelative6DOF(8.0f, 5.0f, 8.0f, 0.0f, 0.0f, 0.0f);
                            }

                            // Light struct to the user object. It carries only pitch, heading and
                            // bank.
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight,
                                SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, flightInfoStructFbcLight);

                            // Stored latitude and longitude are set to the computed values, which
                            // equal the old ones on this arm.
                            this.fbcPosition.Pitch = 0.0;
                            this.fbcPosition.Bank = 0.0;
                            this.fbcPosition.Latitude = latitude1;
                            this.fbcPosition.Longitude = longitude;
                            this.fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                            this.fbcPosition.OnGround = 0U;
                            this.fbcPosition.Airspeed = 0U;
                        }
                    }
                    else
                    {
                        // Reached when 360 + bearing is 180 or more and
                        // fbcDriftPendingNegativeBearing is clear. Example: bearing -30 maps to
                        // 330. Only attitude is corrected and the stored position is kept.
                        this.SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                        this.SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                        this.SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                        // Both arms reduce to (360 + bearing) - Heading, with no sign flip on this
                        // path. Example: bearing -30 and Heading 135 give 330 - 135 = 195.
                        double x = 360 + numBearingEnd < 270
                            ? -(this.fbcPosition.Heading - (360 + numBearingEnd))
                            : 360 + numBearingEnd - this.fbcPosition.Heading;

                        // While the create request is the latest recorded IDFBC state, the full
                        // struct is sent so the stored position goes out with the attitude.
                        if (this.chaseAircraftRequested)
                        {
                            RecordFlightInfo.RecordFlightInfoStructFBC dataStruct2 = new RecordFlightInfo.RecordFlightInfoStructFBC();
                            dataStruct2.latitude = this.fbcPosition.Latitude;
                            dataStruct2.longitude = this.fbcPosition.Longitude;
                            dataStruct2.altitude = this.fbcPosition.Altitude;
                            dataStruct2.pitch = this.fbcPosition.Pitch;
                            dataStruct2.heading = this.fbcPosition.Heading;
                            dataStruct2.bank = this.fbcPosition.Bank;

                            double num7 = RecordFlightInfo.CalculateDistance(dataStruct2.latitude, dataStruct2.longitude, lat, lon);
                            // This check is looser than the others. It has a 0.5 margin on both
                            // sides and uses all of slant_str. Example: maxDistance 3 and
                            // slant_str 1 set the flag only above 3.5 or below 0.5.
                            if (num7 > maxDistance + 0.5 || num7 + 0.5 < slant_str)
                                fbcDriftPendingNegativeBearing = true;
                            num7 *= 1000.0;
                            double num6 = Math.Atan((dataStruct2.altitude - (double)altitude_val) / num7);
                            num6 = RecordFlightInfo.ToDegrees(num6);

                            // The position fields are copied again from fbcPosition, so only pitch
                            // and heading differ from the stored state.
                            dataStruct2.latitude = this.fbcPosition.Latitude;
                            dataStruct2.longitude = this.fbcPosition.Longitude;
                            dataStruct2.altitude = this.fbcPosition.Altitude;
                            dataStruct2.pitch = num6 / 2.0;
                            dataStruct2.heading = this.fbcPosition.Heading + x;
                            dataStruct2.bank = this.fbcPosition.Bank;

                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER,
                                SIMCONNECT_DATA_SET_FLAG.DEFAULT, dataStruct2);
                        }
                        else
                        {
                            // Light struct seeded from the stored attitude. Pitch and heading are
                            // replaced below.
                            RecordFlightInfo.RecordFlightInfoStructFBCLight dataStruct2 = new RecordFlightInfo.RecordFlightInfoStructFBCLight()
                            {
                                pitch = this.fbcPosition.Pitch,
                                heading = this.fbcPosition.Heading,
                                bank = this.fbcPosition.Bank,
                            };

                            double num9 = RecordFlightInfo.CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude,
                                lat, lon);
                            // Same 0.5-margin test as the full-struct arm.
                            if (num9 > maxDistance + 0.5 || num9 + 0.5 < slant_str)
                                fbcDriftPendingNegativeBearing = true;
                            num9 *= 1000.0;
                            double num8 = Math.Atan((fbcPosition.Altitude - (double)altitude_val) / num9);
                            num8 = RecordFlightInfo.ToDegrees(num8);

                            dataStruct2.pitch = num8 / 2.0;
                            dataStruct2.heading = this.fbcPosition.Heading + x;
                            dataStruct2.bank = this.fbcPosition.Bank;

                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight,
                                SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, dataStruct2);
                        }
                    }
                }
                else if (numBearingEnd > 180 || fbcDriftPendingPositiveBearing)
                {
                    double latitude;
                    // Both flags are cleared so a new drift result comes only from later calls.
                    fbcDriftPendingNegativeBearing = false;
                    fbcDriftPendingPositiveBearing = false;
                    double longitude;
                    // Unlike the branches for negative bearings, this placement bearing is angle +
                    // distance without normalising.
                    RecordFlightInfo.CalculateCoordsFromBearingAndDistance(lat, lon, slant_str,
                        angle + distance, out latitude, out longitude);
                    double num5 = RecordFlightInfo.CalculateDistance(latitude, longitude, lat, lon);
                    num5 *= 1000.0;
                    double num6 = 0.0;
                    // As in the other re-placement paths, the arctangent needs a non-zero altitude
                    // in the fresh struct, or the pitch stays 0.
                    if (flightInfoStructFBC1.altitude != 0.0)
                    {
                        num6 = Math.Atan((flightInfoStructFBC1.altitude - (double)altitude_val) / num5);
                    }
                    num6 = RecordFlightInfo.ToDegrees(num6);

                    // This test is written the other way round: equal coordinates take the light
                    // struct here, and a change takes the full struct below.
                    if (fbcPosition.Longitude == longitude && fbcPosition.Latitude == latitude)
                    {
                        RecordFlightInfo.RecordFlightInfoStructFBCLight flightInfoStructFbcLight = new RecordFlightInfo.RecordFlightInfoStructFBCLight()
                        {
                            pitch = 0.0,
                            bank = 0.0,
                            heading = RecordFlightInfo.NormalizeAngle(angle + 90.0)
                        };
                        Console.WriteLine(flightInfoStructFbcLight.heading.ToString());
                        double val2;
                        // Both arms of the distance test are the same expression, so val2 does not
                        // depend on distance. Example: resting heading 135 and bearing 200 give
                        // 65. Heading 270 and bearing 45 give 360 - 225 = 135.
                        val2 = distance > 0
                            ? (flightInfoStructFbcLight.heading > 180 &&
                               flightInfoStructFbcLight.heading < 360 && numBearingEnd < 90
                                ? 360 - (flightInfoStructFbcLight.heading - numBearingEnd)
                                : (numBearingEnd < 90
                                    ? -(flightInfoStructFbcLight.heading - numBearingEnd)
                                    : numBearingEnd - flightInfoStructFbcLight.heading))
                            : (flightInfoStructFbcLight.heading > 180 &&
                              flightInfoStructFbcLight.heading < 360 && numBearingEnd < 90
                                  ? 360 - (flightInfoStructFbcLight.heading - numBearingEnd)
                                  : (numBearingEnd < 90
                                      ? -(flightInfoStructFbcLight.heading - numBearingEnd)
                                      : numBearingEnd - flightInfoStructFbcLight.heading));

                        this.SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                        this.SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                        this.SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                        flightInfoStructFbcLight.pitch = num6 / 2.0;
                        // Added to the stored heading from the previous update.
                        flightInfoStructFbcLight.heading = this.fbcPosition.Heading + val2;

                        // Same title rule as elsewhere: offset 30 when the title matches, 8
                        // otherwise.
                        if (!ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
                        {
                            simConnect.CameraSetRelative6DOF(8.0f, 5.0f, 8.0f, 0.0f, 0.0f, 0.0f);
                        }
                        else
                        {
                            simConnect.CameraSetRelative6DOF(30.0f, 5.0f, 8.0f, 0.0f, 0.0f, 0.0f);
                        }

                        // Light struct to the user object. No position is sent because it is
                        // unchanged.
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight,
                            SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, flightInfoStructFbcLight);
                        // Only attitude fields are reset. Latitude and longitude already equal the
                        // computed values.
                        this.fbcPosition.Pitch = 0.0;
                        this.fbcPosition.Bank = 0.0;
                        this.fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                        this.fbcPosition.OnGround = 0U;
                        this.fbcPosition.Airspeed = 0U;
                    }
                    else
                    {
                        // Full-struct arm: the position moved, so it is rebuilt at altitude_val
                        // with the new coordinates and resting attitude.
                        flightInfoStructFBC1.altitude = altitude_val;
                        flightInfoStructFBC1.latitude = latitude;
                        flightInfoStructFBC1.longitude = longitude;
                        flightInfoStructFBC1.pitch = 0.0;
                        flightInfoStructFBC1.bank = 0.0;
                        flightInfoStructFBC1.heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);

                        Console.WriteLine(flightInfoStructFBC1.heading.ToString());
                        double val2;
                        // Same distance-independent formula as the light arm, against the resting
                        // heading.
                        val2 = distance > 0
                            ? (flightInfoStructFBC1.heading > 180 &&
                               flightInfoStructFBC1.heading < 360 && numBearingEnd < 90
                                ? 360 - (flightInfoStructFBC1.heading - numBearingEnd)
                                : (numBearingEnd < 90
                                    ? -(flightInfoStructFBC1.heading - numBearingEnd)
                                    : numBearingEnd - flightInfoStructFBC1.heading))
                            : (flightInfoStructFBC1.heading > 180 &&
                               flightInfoStructFBC1.heading < 360 && numBearingEnd < 90
                                ? 360 - (flightInfoStructFBC1.heading - numBearingEnd)
                                : (numBearingEnd < 90
                                    ? -(flightInfoStructFBC1.heading - numBearingEnd)
                                    : numBearingEnd - flightInfoStructFBC1.heading));

                        this.SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                        this.SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                        this.SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                        // num6 is half of 0 unless the altitude guard above let the arctangent
                        // run.
                        flightInfoStructFBC1.pitch = num6 / 2.0;
                        flightInfoStructFBC1.heading = this.fbcPosition.Heading + val2;

                        if (!ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
                        {
                            simConnect.CameraSetRelative6DOF(8.0f, 5.0f, 8.0f, 0.0f, 0.0f, 0.0f);
                        }
                        else
                        {
                            simConnect.CameraSetRelative6DOF(30.0f, 5.0f, 8.0f, 0.0f, 0.0f, 0.0f);
                        }

                        // Full struct to the user object with the new position.
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER,
                            SIMCONNECT_DATA_SET_FLAG.DEFAULT, flightInfoStructFBC1);
                        // The new position is stored and the heading is reset to resting for the
                        // next correction.
                        this.fbcPosition.Altitude = flightInfoStructFBC1.altitude;
                        this.fbcPosition.Latitude = flightInfoStructFBC1.latitude;
                        this.fbcPosition.Longitude = flightInfoStructFBC1.longitude;
                        this.fbcPosition.Pitch = 0.0;
                        this.fbcPosition.Bank = 0.0;
                        this.fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                        this.fbcPosition.OnGround = 0U;
                        this.fbcPosition.Airspeed = 0U;
                    }
                }
                else
                {
                    // Reached with a bearing above -1 and up to 180 while
                    // fbcDriftPendingPositiveBearing is clear. Only attitude is corrected from the
                    // stored position.
                    this.SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                    this.SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                    this.SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                    double x;
                    // Both lower arms equal bearing - Heading, so the only real choice is the
                    // heading test. Example: Heading 135 and bearing 60 give -75. Heading 200 and
                    // bearing 60 give 360 - 140 = 220.
                    x = this.fbcPosition.Heading > 180 &&
                      this.fbcPosition.Heading < 360 && numBearingEnd < 90
                          ? 360 - (this.fbcPosition.Heading - numBearingEnd)
                          : (numBearingEnd < 90
                              ? -(this.fbcPosition.Heading - numBearingEnd)
                              : numBearingEnd - this.fbcPosition.Heading);
                    double num6 = RecordFlightInfo.CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude,
                        lat, lon);
                    // Drifting out of range here sets fbcDriftPendingPositiveBearing rather than fbcDriftPendingNegativeBearing,
                    // which routes the next call into the re-placement branch above.
                    if (num6 > maxDistance || num6 < slant_str / 2)
                        fbcDriftPendingPositiveBearing = true;
                    num6 *= 1000.0;
                    // Pitch comes from the stored altitude against the target altitude, over the
                    // scaled distance.
                    double num7 = Math.Atan((this.fbcPosition.Altitude - altitude_val) / num6);
                    num7 = RecordFlightInfo.ToDegrees(num7);

                    // Full struct while the last recorded IDFBC value was 99998, light struct
                    // otherwise. Both carry the same pitch and heading.
                    if (this.chaseAircraftRequested)
                    {
                        RecordFlightInfo.RecordFlightInfoStructFBC dataStruct2 = new RecordFlightInfo.RecordFlightInfoStructFBC();
                        dataStruct2.latitude = this.fbcPosition.Latitude;
                        dataStruct2.longitude = this.fbcPosition.Longitude;
                        dataStruct2.altitude = this.fbcPosition.Altitude;
                        dataStruct2.pitch = num7 / 2.0;
                        dataStruct2.heading = this.fbcPosition.Heading + x;
                        dataStruct2.bank = this.fbcPosition.Bank;
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER,
                            SIMCONNECT_DATA_SET_FLAG.DEFAULT, dataStruct2);
                    }
                    else
                    {
                        // The light struct carries the same pitch, heading and bank values,
                        // without position.
                        RecordFlightInfo.RecordFlightInfoStructFBCLight dataStruct2 = new RecordFlightInfo.RecordFlightInfoStructFBCLight()
                        {
                            pitch = num7 / 2.0,
                            heading = this.fbcPosition.Heading + x,
                            bank = this.fbcPosition.Bank,
                        };

                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight,
                            SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, dataStruct2);
                    }
                }
            }
            else
            {
                // Far-range creation works like the close branch but leaves fbcDriftPendingPositiveBearing and
                // fbcDriftPendingNegativeBearing untouched. The flags then keep whatever state the last close-range
                // call left.
                if (this.IDFBC == 99999U)
                {
                    double latitude;
                    double longitude;
                    // Far-range start position uses the same unnormalised bearing as close-range
                    // creation.
                    RecordFlightInfo.CalculateCoordsFromBearingAndDistance(lat, lon, slant_str,
                        angle + distance, out latitude, out longitude);

                    this.fbcPosition.Altitude = altitude_val;
                    this.fbcPosition.Latitude = latitude;
                    this.fbcPosition.Longitude = longitude;
                    this.fbcPosition.Pitch = 0.0;
                    this.fbcPosition.Bank = 0.0;
                    this.fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                    this.fbcPosition.OnGround = 0U;
                    this.fbcPosition.Airspeed = 0U;
                    // As in close range, an empty key skips only the create request.
                    if (key.Length != 0)
                    {
                        this.simConnect.AICreateNonATCAircraft(key, "I-FBC", this.fbcPosition,
                            RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);
                    }
                    // IDFBC moves to 99998 either way, so the next far call goes straight to
                    // aiming.
                    this.IDFBC = 99998U;
                    return;
                }

                // From here on the far branch mirrors close range, but it mostly moves the camera
                // rather than the aircraft.
                this.ID = this.IDFBC;
                double numBearingEnd;
                // The bearing from the stored position to the target. It drives the heading
                // corrections and the first far-range test.
                numBearingEnd = RecordFlightInfo.CalculateBearing(this.fbcPosition.Latitude,
                    this.fbcPosition.Longitude,
                    lat,
                    lon);

                Console.WriteLine(numBearingEnd.ToString());

                // The reverse bearing is read only by the negative-bearing test further down.
                double numBearing = RecordFlightInfo.CalculateBearing(lat, lon,
                    this.fbcPosition.Latitude, this.fbcPosition.Longitude);
                // Fresh zeroed struct per call, filled only by the re-placement paths.
                RecordFlightInfo.RecordFlightInfoStructFBC flightInfoStructFbc = new RecordFlightInfo.RecordFlightInfoStructFBC();
                // Bearings above -1, including slightly negative ones down to -1, go here. Only
                // values of 0..180 with fbcDriftPendingPositiveBearing clear take the camera-only path.
                if (numBearingEnd > -1)
                {
                    // Camera-only path: fbcPosition is not changed here.
                    if (numBearingEnd >= 0 && numBearingEnd <= 180 && !fbcDriftPendingPositiveBearing)
                    {
                        this.SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                        this.SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                        this.SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                        double x;
                        // Same correction formula as the close-range attitude branch. For example,
                        // Heading 135 and bearing 100 give -35.
                        x = this.fbcPosition.Heading > 180 &&
                            this.fbcPosition.Heading < 360 && numBearingEnd < 90
                                ? 360 - (this.fbcPosition.Heading - numBearingEnd)
                                : (numBearingEnd < 90
                                    ? -(this.fbcPosition.Heading - numBearingEnd)
                                    : numBearingEnd - this.fbcPosition.Heading);
                        // Seeded from the stored attitude, not from the computed pitch or
                        // correction. Those values go to the camera instead.
                        RecordFlightInfo.RecordFlightInfoStructFBCLight flightInfoStructFbcLight = new RecordFlightInfo.RecordFlightInfoStructFBCLight()
                        {
                            pitch = this.fbcPosition.Pitch,
                            heading = this.fbcPosition.Heading,
                            bank = this.fbcPosition.Bank,
                        };
                        double num4 = RecordFlightInfo.CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude,
                            lat, lon);

                        // Unlike most close-range checks, this one uses all of slant_str. Example:
                        // slant_str 2 flags any distance below 2.
                        if (num4 > maxDistance || num4 < slant_str)
                            fbcDriftPendingPositiveBearing = true;

                        num4 *= 1000.0;
                        // Elevation in degrees from stored altitude minus target altitude. Half of
                        // it becomes the camera pitch.
                        double num5 = Math.Atan((this.fbcPosition.Altitude - altitude_val) / num4);
                        num5 = RecordFlightInfo.ToDegrees(num5);
                        // lastFbcHeading holds the last heading correction sent to the camera.
                        // The camera is moved only when the correction changes, which avoids
                        // repeating identical calls each update.
                        if (lastFbcHeading != x)
                        {
                            if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
                            {
                                // Arguments are the offsets, then half the pitch, float.MaxValue
                                // for bank, and the heading correction. The doubles are cast to
                                // float.
                                simConnect.CameraSetRelative6DOF(30.0f, 5.0f, 8.0f, (float)(num5 / 2.0f), float.MaxValue, (float)x);
                            }
                            else
                            {
                                simConnect.CameraSetRelative6DOF(8.0f, 5.0f, 8.0f, (float)(num5 / 2.0f), float.MaxValue, (float)x);
                            }
                        }

                        // Updated even when the camera was not moved, so a repeated value keeps
                        // suppressing calls.
                        lastFbcHeading = x;

                        // fbcPoseSendPending acts as a one-shot request. The attitude struct is sent
                        // once, then the flag is cleared until set elsewhere.
                        if (this.fbcPoseSendPending)
                        {
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight, SimConnect.SIMCONNECT_OBJECT_ID_USER,
                                SIMCONNECT_DATA_SET_FLAG.DEFAULT, flightInfoStructFbcLight);
                            this.fbcPoseSendPending = false;
                        }
                    }
                    else
                    {
                        // Reached for bearings between -1 and 0, above 180, or with
                        // fbcDriftPendingPositiveBearing set.
                        double longitude2;
                        fbcDriftPendingNegativeBearing = false;
                        fbcDriftPendingPositiveBearing = false;
                        double latitude2;
                        // Placement bearing without normalising, at radius slant_str from the
                        // target.
                        RecordFlightInfo.CalculateCoordsFromBearingAndDistance(lat, lon, slant_str,
                            angle + distance, out latitude2, out longitude2);
                        double num2 = RecordFlightInfo.CalculateDistance(latitude2, longitude2, lat, lon);
                        num2 *= 1000.0;
                        double num3 = 0.0;
                        // Pitch stays 0 unless the fresh struct's altitude is non-zero.
                        if (flightInfoStructFbc.altitude != 0.0)
                        {
                            num3 = Math.Atan((flightInfoStructFbc.altitude - (double)altitude_val) / num2);
                        }
                        num3 = RecordFlightInfo.ToDegrees(num3);

                        // A changed position sends the full struct and stores it. An unchanged one
                        // sends the light struct and keeps latitude and longitude.
                        if (this.fbcPosition.Longitude != longitude2 || this.fbcPosition.Latitude != latitude2)
                        {
                            flightInfoStructFbc.altitude = altitude_val;
                            flightInfoStructFbc.latitude = latitude2;
                            flightInfoStructFbc.longitude = longitude2;
                            flightInfoStructFbc.pitch = 0.0;
                            flightInfoStructFbc.bank = 0.0;
                            flightInfoStructFbc.heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                            Console.WriteLine(flightInfoStructFbc.heading.ToString());

                            double x;
                            // The two arms of the distance test are identical, so x depends only
                            // on the resting heading and the bearing.
                            x = distance > 0
                                ? (flightInfoStructFbc.heading > 180 &&
                                   flightInfoStructFbc.heading < 360 && numBearingEnd < 90
                                    ? 360 - (flightInfoStructFbc.heading - numBearingEnd)
                                    : (numBearingEnd < 90
                                        ? -(flightInfoStructFbc.heading - numBearingEnd)
                                        : numBearingEnd - flightInfoStructFbc.heading))
                                : (flightInfoStructFbc.heading > 180 &&
                                   flightInfoStructFbc.heading < 360 && numBearingEnd < 90
                                    ? 360 - (flightInfoStructFbc.heading - numBearingEnd)
                                    : (numBearingEnd < 90
                                        ? -(flightInfoStructFbc.heading - numBearingEnd)
                                        : numBearingEnd - flightInfoStructFbc.heading));

                            // The camera is set only when x differs exactly from the last stored
                            // correction. Float rounding in x can therefore trigger a new call.
                            if (lastFbcHeading != x)
                            {
                                if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
                                {
                                    simConnect.CameraSetRelative6DOF(30.0f, 5.0f, 8.0f, (float)(num3 / 2.0f), float.MaxValue, (float)x);
                                }
                                else
                                {
                                    simConnect.CameraSetRelative6DOF(8.0f, 5.0f, 8.0f, (float)(num3 / 2.0f), float.MaxValue, (float)x);
                                }
                            }
                            lastFbcHeading = x;

                            // In the far re-placement paths the freeze calls come after the camera
                            // move and before the struct write.
                            this.SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            this.SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            this.SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER,
                                SIMCONNECT_DATA_SET_FLAG.DEFAULT, flightInfoStructFbc);

                            // The new position is stored and the heading is reset to resting.
                            this.fbcPosition.Altitude = flightInfoStructFbc.altitude;
                            this.fbcPosition.Latitude = flightInfoStructFbc.latitude;
                            this.fbcPosition.Longitude = flightInfoStructFbc.longitude;
                            this.fbcPosition.Pitch = 0.0;
                            this.fbcPosition.Bank = 0.0;
                            this.fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                            this.fbcPosition.OnGround = 0U;
                            this.fbcPosition.Airspeed = 0U;
                        }
                        else
                        {
                            // Light arm, used when the computed position equals the stored one.
                            RecordFlightInfo.RecordFlightInfoStructFBCLight flightInfoStructFbcLight = new RecordFlightInfo.RecordFlightInfoStructFBCLight()
                            {
                                pitch = 0.0,
                                bank = 0.0,
                                heading = RecordFlightInfo.NormalizeAngle(angle + 90.0)
                            };
                            Console.WriteLine(flightInfoStructFbc.heading.ToString());

                            double x;
                            // The distance-positive arm tests bearing >= 90 first, but it yields
                            // the same values as the other arm.
                            x = distance > 0
                                ? (flightInfoStructFbcLight.heading > 180 &&
                                   flightInfoStructFbcLight.heading < 360 && numBearingEnd < 90
                                    ? 360 - (flightInfoStructFbcLight.heading - numBearingEnd)
                                    : (numBearingEnd >= 90
                                        ? numBearingEnd - flightInfoStructFbcLight.heading
                                        : -(flightInfoStructFbcLight.heading - numBearingEnd)))
                                : (flightInfoStructFbcLight.heading > 180 &&
                                   flightInfoStructFbcLight.heading < 360 && numBearingEnd < 90
                                    ? 360 - (flightInfoStructFbcLight.heading - numBearingEnd)
                                    : (numBearingEnd < 90
                                        ? -(flightInfoStructFbcLight.heading - numBearingEnd)
                                        : numBearingEnd - flightInfoStructFbcLight.heading));

                            if (lastFbcHeading != x)
                            {
                                if (!ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
                                {
                                    simConnect.CameraSetRelative6DOF(8.0f, 5.0f, 8.0f, (float)(num3 / 2.0f), float.MaxValue, (float)x);
                                }
                                else
                                {
                                    simConnect.CameraSetRelative6DOF(30.0f, 5.0f, 8.0f, (float)(num3 / 2.0f), float.MaxValue, (float)x);
                                }
                            }
                            lastFbcHeading = x;

                            // Freeze calls, then the light struct with the resting attitude.
                            this.SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                            this.SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                            this.SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight, SimConnect.SIMCONNECT_OBJECT_ID_USER,
                                SIMCONNECT_DATA_SET_FLAG.DEFAULT, flightInfoStructFbcLight);
                            // Only attitude fields are reset because the position is unchanged.
                            this.fbcPosition.Pitch = 0.0;
                            this.fbcPosition.Bank = 0.0;
                            this.fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                            this.fbcPosition.OnGround = 0U;
                            this.fbcPosition.Airspeed = 0U;
                        }
                    }
                }
                else if (numBearing > 180 || numBearing < 0 || fbcDriftPendingNegativeBearing)
                {
                    double longitude;
                    // Both flags are cleared before re-placement.
                    fbcDriftPendingNegativeBearing = false;
                    fbcDriftPendingPositiveBearing = false;
                    double latitude;

                    // New position at slant_str from the target along angle + distance, not
                    // normalised.
                    RecordFlightInfo.CalculateCoordsFromBearingAndDistance(lat, lon, slant_str,
                        angle + distance, out latitude, out longitude);
                    double num5 = RecordFlightInfo.CalculateDistance(latitude, longitude, lat, lon);
                    num5 *= 1000.0;
                    double num6 = 0.0;
                    // Same altitude guard as the other re-placement paths.
                    if (flightInfoStructFbc.altitude != 0.0)
                    {
                        num6 = Math.Atan((flightInfoStructFbc.altitude - (double)altitude_val) / num5);
                    }
                    num6 = RecordFlightInfo.ToDegrees(num6);
                    // A moved position sends the full struct. An unchanged one sends the light
                    // struct.
                    if (fbcPosition.Longitude != longitude || fbcPosition.Latitude != latitude)
                    {
                        flightInfoStructFbc.altitude = altitude_val;
                        flightInfoStructFbc.latitude = latitude;
                        flightInfoStructFbc.longitude = longitude;
                        flightInfoStructFbc.pitch = 0.0;
                        flightInfoStructFbc.bank = 0.0;
                        flightInfoStructFbc.heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                        Console.WriteLine(flightInfoStructFbc.heading.ToString());
                        // Both arms reduce to (360 + bearing) - heading. Example: bearing -100 and
                        // resting heading 135 give 125.
                        double x = 360 + numBearingEnd < 270
                            ? -(flightInfoStructFbc.heading - (360 + numBearingEnd))
                            : 360 + numBearingEnd - flightInfoStructFbc.heading;

                        // distance is above 10000 on this side for any ordinary number, so the
                        // flip applies and 125 becomes -125.
                        if (distance > 0)
                            x *= -1;

                        // Camera update skipped when the correction matches the last one sent.
                        if (lastFbcHeading != x)
                        {
                            if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
                            {
                                simConnect.CameraSetRelative6DOF(30.0f, 5.0f, 8.0f, (float)(num6 / 2.0f), float.MaxValue, (float)x);
                            }
                            else
                            {
                                simConnect.CameraSetRelative6DOF(8.0f, 5.0f, 8.0f, (float)(num6 / 2.0f), float.MaxValue, (float)x);
                            }
                        }
                        // Stored whether or not the camera moved.
                        lastFbcHeading = x;

                        this.SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                        this.SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                        this.SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                        // Full struct to the user object with the new coordinates.
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER,
                            SIMCONNECT_DATA_SET_FLAG.DEFAULT, flightInfoStructFbc);

                        // The stored position becomes the new one, with resting attitude.
                        this.fbcPosition.Altitude = flightInfoStructFbc.altitude;
                        this.fbcPosition.Latitude = flightInfoStructFbc.latitude;
                        this.fbcPosition.Longitude = flightInfoStructFbc.longitude;
                        this.fbcPosition.Pitch = 0.0;
                        this.fbcPosition.Bank = 0.0;
                        this.fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                        this.fbcPosition.OnGround = 0U;
                        this.fbcPosition.Airspeed = 0U;
                    }
                    else
                    {
                        // Light arm for an unchanged position, starting from the resting heading.
                        RecordFlightInfo.RecordFlightInfoStructFBCLight flightInfoStructFbcLight = new RecordFlightInfo.RecordFlightInfoStructFBCLight()
                        {
                            pitch = 0.0,
                            bank = 0.0,
                            heading = RecordFlightInfo.NormalizeAngle(angle + 90.0)
                        };

                        Console.WriteLine(flightInfoStructFbcLight.heading.ToString());
                        // Same (360 + bearing) - heading formula, flipped for positive distance.
                        double val2 = 360 + numBearingEnd < 270
                            ? -(flightInfoStructFbcLight.heading - (360 + numBearingEnd))
                            : 360 + numBearingEnd - flightInfoStructFbcLight.heading;

                        if (distance > 0)
                            val2 *= -1;

                        // As above, the camera moves only on a changed correction.
                        if (lastFbcHeading != val2)
                        {
                            if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
                            {
                                simConnect.CameraSetRelative6DOF(30.0f, 5.0f, 8.0f, (float)(num6 / 2.0f), float.MaxValue, (float)val2);
                            }
                            else
                            {
                                simConnect.CameraSetRelative6DOF(8.0f, 5.0f, 8.0f, (float)(num6 / 2.0f), float.MaxValue, (float)val2);
                            }
                        }
                        lastFbcHeading = val2;

                        this.SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                        this.SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                        this.SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);
                        // Light struct with zero pitch and bank and the resting heading. The
                        // computed pitch goes only to the camera.
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight,
                            SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, flightInfoStructFbcLight);
                        // Attitude reset. Position already matches.
                        this.fbcPosition.Pitch = 0.0;
                        this.fbcPosition.Bank = 0.0;
                        this.fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(angle + 90.0);
                        this.fbcPosition.OnGround = 0U;
                        this.fbcPosition.Airspeed = 0U;
                    }
                }
                else
                {
                    // Reached when numBearingEnd is at or below -1, numBearing is between 0 and
                    // 180, and fbcDriftPendingNegativeBearing is clear. Only the camera and, on
                    // request, attitude are updated.
                    this.SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0);
                    this.SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0);
                    this.SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0);

                    // Both arms reduce to (360 + bearing) - Heading, with no sign flip on this
                    // path. Example: bearing -30 and Heading 135 give 195.
                    double num7 = 360 + numBearingEnd < 270
                        ? -(this.fbcPosition.Heading - (360 + numBearingEnd))
                        : 360 + numBearingEnd - this.fbcPosition.Heading;
                    // Seeded from the stored attitude, so a pending send repeats the stored pitch,
                    // heading and bank.
                    RecordFlightInfo.RecordFlightInfoStructFBCLight flightInfoStructFbcLight = new RecordFlightInfo.RecordFlightInfoStructFBCLight()
                    {
                        pitch = this.fbcPosition.Pitch,
                        heading = this.fbcPosition.Heading,
                        bank = this.fbcPosition.Bank,
                    };
                    // Measured from the stored position, which this path never changes.
                    double num4 = RecordFlightInfo.CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude,
                        lat, lon);

                    // Falling outside maxDistance, or within slant_str, sets fbcDriftPendingNegativeBearing, so the
                    // branch above re-places the helper on the next call.
                    if (num4 > maxDistance || num4 < slant_str)
                        fbcDriftPendingNegativeBearing = true;
                    num4 *= 1000.0;
                    // Elevation in degrees. Half of it is the camera pitch.
                    double num5 = Math.Atan((this.fbcPosition.Altitude - altitude_val) / num4);
                    num5 = RecordFlightInfo.ToDegrees(num5);
                    // Camera moved only when num7 differs from the last correction. The title
                    // picks offset 30 or 8 as elsewhere.
                    if (lastFbcHeading != num7)
                    {
                        if (!ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
                        {
                            simConnect.CameraSetRelative6DOF(8.0f, 5.0f, 8.0f, (float)(num5 / 2.0f), float.MaxValue, (float)num7);
                        }
                        else
                        {
                            simConnect.CameraSetRelative6DOF(30.0f, 5.0f, 8.0f, (float)(num5 / 2.0f), float.MaxValue, (float)num7);
                        }
                    }
                    // Stored even when the camera was not moved.
                    lastFbcHeading = num7;

                    // Same one-shot rule as the other camera-only path: one light-struct send per
                    // request, then the flag is cleared.
                    if (this.fbcPoseSendPending)
                    {
                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight,
                            SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, flightInfoStructFbcLight);
                        this.fbcPoseSendPending = false;
                    }
                }
            }
        }
    }
}
