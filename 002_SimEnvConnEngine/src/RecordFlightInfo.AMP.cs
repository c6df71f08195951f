/*
 * Fills the time gap between two recorded flight samples with evenly spaced, linearly interpolated
 * samples and writes them into a Hashtable keyed by DateTime. AMP takes an earlier entry a1 and a
 * later entry b1, and computes the difference of each numeric field once. It then runs a loop once
 * per requested sample. Each pass adds a fixed fraction of those differences to the current a1,
 * stores the result under an interpolated timestamp, and makes that result the new a1 for the next
 * pass. World velocity fields are carried over from a1 instead of being interpolated. Any entry
 * already stored under a generated timestamp is replaced, and the class member a1ToFind is reset
 * on every pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Microsoft.FlightSimulator.SimConnect;
using System.Timers;
using System.Xml.Linq;

namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo
    {
        /// <summary>
        /// Keys must be DateTime and values RecordFlightInfoStruct, or the casts below throw.
        /// addedSamples is rounded half away from zero to get the number of records to insert into
        /// hashClone. a1 is a by-value parameter, so moving it inside the loop never changes the
        /// caller's entry. The result is true whenever a1's time is not after b1's, even if no
        /// sample is written. Otherwise the result is false.
        /// </summary>
        public bool AMP(DictionaryEntry a1, DictionaryEntry b1, Hashtable hashClone, double addedSamples, double targettimeSlice)
        {


            // Equal timestamps pass this test. deltaTime is then zero, so every sample is stamped
            // with a1's time. Each pass replaces the previous one under that single key, so
            // hashClone ends up holding only the last sample.
            if (((DateTime)a1.Key) <= ((DateTime)b1.Key))
            {
                // correctVar is never set to true in this method, so the branch inside the loop
                // runs on every pass.
                bool correctVar = false;

                // Every delta below is taken once, from the original a1 and b1, before the loop
                // moves a1. Each pass therefore adds the same fixed increment, and the samples
                // stay evenly spaced. For example, with nineteen added samples, a latitude change
                // of 0.002 gives 0.0001 per step.
                var latAcceleration = ((RecordFlightInfoStruct)b1.Value).latitude - ((RecordFlightInfoStruct)a1.Value).latitude;
                var lonAcceleration = ((RecordFlightInfoStruct)b1.Value).longitude - ((RecordFlightInfoStruct)a1.Value).longitude;

                // This TimeSpan is spread over the samples in milliseconds when each timestamp is
                // built.
                var deltaTime = ((DateTime)b1.Key - (DateTime)a1.Key);

                var deltagrndal = (((RecordFlightInfoStruct)b1.Value).groundAltitude - ((RecordFlightInfoStruct)a1.Value).groundAltitude);
                var deltaal = (((RecordFlightInfoStruct)b1.Value).altitude - ((RecordFlightInfoStruct)a1.Value).altitude);
                var deltapitch = (((RecordFlightInfoStruct)b1.Value).pitch - ((RecordFlightInfoStruct)a1.Value).pitch);
                var deltahead = (((RecordFlightInfoStruct)b1.Value).heading - ((RecordFlightInfoStruct)a1.Value).heading);
                var deltaBank = (((RecordFlightInfoStruct)b1.Value).bank - ((RecordFlightInfoStruct)a1.Value).bank);

                // Yoke, rudder, elevator and aileron readings get the same linear treatment as
                // position and attitude.
                var deltaY = (((RecordFlightInfoStruct)b1.Value).YOKEYPOSITION - ((RecordFlightInfoStruct)a1.Value).YOKEYPOSITION);
                var deltaX = (((RecordFlightInfoStruct)b1.Value).YOKEXPOSITION - ((RecordFlightInfoStruct)a1.Value).YOKEXPOSITION);
                var deltaRudd = (((RecordFlightInfoStruct)b1.Value).RUDDERPEDALPOSITION - ((RecordFlightInfoStruct)a1.Value).RUDDERPEDALPOSITION);
                var deltaRuddPos = (((RecordFlightInfoStruct)b1.Value).RUDDERPOSITION - ((RecordFlightInfoStruct)a1.Value).RUDDERPOSITION);
                var deltaElevPos = (((RecordFlightInfoStruct)b1.Value).ELEVATORPOSITION - ((RecordFlightInfoStruct)a1.Value).ELEVATORPOSITION);
                var deltaAilPos = (((RecordFlightInfoStruct)b1.Value).AILERONPOSITION - ((RecordFlightInfoStruct)a1.Value).AILERONPOSITION);

                // Every interpolated field needs three things: a delta here, a sample value in the
                // loop and an assignment to l. A field that misses any of these keeps a1's value
                // in every generated sample.
                var deltaElevTrimPos = (((RecordFlightInfoStruct)b1.Value).ELEVTRIMPOSITION - ((RecordFlightInfoStruct)a1.Value).ELEVTRIMPOSITION);

                var deltaspoilerLevPercent = (((RecordFlightInfoStruct)b1.Value).spoilerLevPercent - ((RecordFlightInfoStruct)a1.Value).spoilerLevPercent);
                var deltathrottleLevPos1 = (((RecordFlightInfoStruct)b1.Value).throttleLevPos1 - ((RecordFlightInfoStruct)a1.Value).throttleLevPos1);
                var deltathrottleLevPos2 = (((RecordFlightInfoStruct)b1.Value).throttleLevPos2 - ((RecordFlightInfoStruct)a1.Value).throttleLevPos2);
                var deltathrottleLevPos3 = (((RecordFlightInfoStruct)b1.Value).throttleLevPos3 - ((RecordFlightInfoStruct)a1.Value).throttleLevPos3);
                var deltathrottleLevPos4 = (((RecordFlightInfoStruct)b1.Value).throttleLevPos4 - ((RecordFlightInfoStruct)a1.Value).throttleLevPos4);


                // Indicated airspeed, body velocities, accelerations, rotation rates, speeds and
                // flaps follow the same pattern, one delta per field.
                var deltaairspeedind = (((RecordFlightInfoStruct)b1.Value).airspeedind - ((RecordFlightInfoStruct)a1.Value).airspeedind);
                //#Body 
                var deltavelocityBodyZ = (((RecordFlightInfoStruct)b1.Value).velocityBodyZ - ((RecordFlightInfoStruct)a1.Value).velocityBodyZ);
                var deltavelocityBodyX = (((RecordFlightInfoStruct)b1.Value).velocityBodyX - ((RecordFlightInfoStruct)a1.Value).velocityBodyX);
                var deltavelocityBodyY = (((RecordFlightInfoStruct)b1.Value).velocityBodyY - ((RecordFlightInfoStruct)a1.Value).velocityBodyY);

                //#World
                var deltaaccelerationWorldZ = (((RecordFlightInfoStruct)b1.Value).accelerationWorldZ - ((RecordFlightInfoStruct)a1.Value).accelerationWorldZ);
                // World acceleration is interpolated, unlike world velocity, which has no delta
                // here and is copied from a1 in the loop.
                var deltaaccelerationWorldX = (((RecordFlightInfoStruct)b1.Value).accelerationWorldX - ((RecordFlightInfoStruct)a1.Value).accelerationWorldX);
                var deltaaccelerationWorldY = (((RecordFlightInfoStruct)b1.Value).accelerationWorldY - ((RecordFlightInfoStruct)a1.Value).accelerationWorldY);

                //#Body
                var deltaaccelerationBodyZ = (((RecordFlightInfoStruct)b1.Value).accelerationBodyZ - ((RecordFlightInfoStruct)a1.Value).accelerationBodyZ);
                var deltaaccelerationBodyX = (((RecordFlightInfoStruct)b1.Value).accelerationBodyX - ((RecordFlightInfoStruct)a1.Value).accelerationBodyX);
                var deltaaccelerationBodyY = (((RecordFlightInfoStruct)b1.Value).accelerationBodyY - ((RecordFlightInfoStruct)a1.Value).accelerationBodyY);

                //#rotVelBodyZ Body
                var deltarotVelBodyZ = (((RecordFlightInfoStruct)b1.Value).rotVelBodyZ - ((RecordFlightInfoStruct)a1.Value).rotVelBodyZ);
                var deltarotVelBodyX = (((RecordFlightInfoStruct)b1.Value).rotVelBodyX - ((RecordFlightInfoStruct)a1.Value).rotVelBodyX);
                var deltarotVelBodyY = (((RecordFlightInfoStruct)b1.Value).rotVelBodyY - ((RecordFlightInfoStruct)a1.Value).rotVelBodyY);
                // truespeed, verticalspeed and deltaheading take their deltas from the same two
                // records as the rest, so all fields move in step.
                var deltatruespeed = (((RecordFlightInfoStruct)b1.Value).truespeed - ((RecordFlightInfoStruct)a1.Value).truespeed);
                var deltaverticalspeed = (((RecordFlightInfoStruct)b1.Value).verticalspeed - ((RecordFlightInfoStruct)a1.Value).verticalspeed);
                var deltadeltaheading = (((RecordFlightInfoStruct)b1.Value).deltaheading - ((RecordFlightInfoStruct)a1.Value).deltaheading);

                var deltatruespeedcalibrate = (((RecordFlightInfoStruct)b1.Value).truespeedcalibrate - ((RecordFlightInfoStruct)a1.Value).truespeedcalibrate);
                var deltaRotAccBodyZ = (((RecordFlightInfoStruct)b1.Value).rotAccBodyZ - ((RecordFlightInfoStruct)a1.Value).rotAccBodyZ);
                var deltaRotAccBodyX = (((RecordFlightInfoStruct)b1.Value).rotAccBodyX - ((RecordFlightInfoStruct)a1.Value).rotAccBodyX);
                var deltaRotAccBodyY = (((RecordFlightInfoStruct)b1.Value).rotAccBodyY - ((RecordFlightInfoStruct)a1.Value).rotAccBodyY);


                var deltaflapsPerc = (((RecordFlightInfoStruct)b1.Value).flapsPerc - ((RecordFlightInfoStruct)a1.Value).flapsPerc);
                // This is the share of each delta added per step. The requested samples split the
                // a1-to-b1 difference into equal parts, so the last one stays short of b1.
                double stepFraction = 1.0 / (Math.Round(addedSamples, MidpointRounding.AwayFromZero) + 1);

                // The count is rounded each time the condition is checked, but addedSamples does
                // not change, so the count is fixed. For example, 2.5 gives three passes and 2.4
                // gives two. A value below 0.5 rounds to zero, so the loop is skipped and
                // hashClone is left unchanged.
                for (int i = 0; i < Math.Round(addedSamples, MidpointRounding.AwayFromZero); i++)
                {
                    // a1ToFind is a member of this class. It goes back to DateTime.MinValue at the
                    // start of every pass.
                    a1ToFind = DateTime.MinValue;

                    // Each value is the current a1 plus one step, and a1 becomes the newest sample
                    // at the end of the pass. After k passes a field therefore equals its original
                    // value plus k times stepFraction times its delta. For example, latitude
                    // 10.000 to 10.003 with two samples gives stepFraction 1/3 and values 10.001
                    // and 10.002.
                    double slatitude = ((RecordFlightInfoStruct)a1.Value).latitude + stepFraction * latAcceleration;
                    double slongitude = ((RecordFlightInfoStruct)a1.Value).longitude + stepFraction * lonAcceleration;
                    // The timestamp moves by the same fraction of the interval. With b1 one second
                    // after a1 and three samples, stepFraction is 0.25. The samples then land 250,
                    // 500 and 750 milliseconds after a1, and b1's own time is never written here.
                    DateTime sTimeStamp = ((DateTime)a1.Key).AddMilliseconds(stepFraction * deltaTime.TotalMilliseconds);
                    double saltitude = ((RecordFlightInfoStruct)a1.Value).altitude + stepFraction * deltaal;
                    double sgroundAltitude = ((RecordFlightInfoStruct)a1.Value).groundAltitude + stepFraction * deltagrndal;
                    double spitch = ((RecordFlightInfoStruct)a1.Value).pitch + stepFraction * deltapitch;
                    // Heading, pitch and bank are interpolated on their plain numeric differences,
                    // like every other field.
                    double sheading = ((RecordFlightInfoStruct)a1.Value).heading + stepFraction * deltahead;
                    double sbank = ((RecordFlightInfoStruct)a1.Value).bank + stepFraction * deltaBank;

                    // Control positions use the same step as the other fields, so each one ends
                    // the loop at the same fraction of its change.
                    double sYOKEYPOSITION = ((RecordFlightInfoStruct)a1.Value).YOKEYPOSITION + stepFraction * deltaY;
                    double sYOKEXPOSITION = ((RecordFlightInfoStruct)a1.Value).YOKEXPOSITION + stepFraction * deltaX;
                    double sRUDDERPEDALPOSITION = ((RecordFlightInfoStruct)a1.Value).RUDDERPEDALPOSITION + stepFraction * deltaRudd;
                    double sRUDDERPOSITION = ((RecordFlightInfoStruct)a1.Value).RUDDERPOSITION + stepFraction * deltaRuddPos;
                    double sELEVATORPOSITION = ((RecordFlightInfoStruct)a1.Value).ELEVATORPOSITION + stepFraction * deltaElevPos;
                    double sAILERONPOSITION = ((RecordFlightInfoStruct)a1.Value).AILERONPOSITION + stepFraction * deltaAilPos;

                    double sELEVTRIMPOSITION = ((RecordFlightInfoStruct)a1.Value).ELEVTRIMPOSITION + stepFraction * deltaElevTrimPos;

                    double sspoilerLevPercent = ((RecordFlightInfoStruct)a1.Value).spoilerLevPercent + stepFraction * deltaspoilerLevPercent;
                    double sthrottleLevPos1 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos1 + stepFraction * deltathrottleLevPos1;
                    double sthrottleLevPos2 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos2 + stepFraction * deltathrottleLevPos2;
                    double sthrottleLevPos3 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos3 + stepFraction * deltathrottleLevPos3;
                    double sthrottleLevPos4 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos4 + stepFraction * deltathrottleLevPos4;

                    // Indicated airspeed steps the same way as the other speeds below.
                    double sairspeedind = ((RecordFlightInfoStruct)a1.Value).airspeedind + stepFraction * deltaairspeedind;

                    //#Body 
                    double svelocityBodyZ = ((RecordFlightInfoStruct)a1.Value).velocityBodyZ + stepFraction * deltavelocityBodyZ;
                    double svelocityBodyX = ((RecordFlightInfoStruct)a1.Value).velocityBodyX + stepFraction * deltavelocityBodyX;
                    double svelocityBodyY = ((RecordFlightInfoStruct)a1.Value).velocityBodyY + stepFraction * deltavelocityBodyY;

                    //#World
                    double svelocityWorldZ = ((RecordFlightInfoStruct)a1.Value).velocityWorldZ;
                    // These world velocity values take a1's values with no delta added. Because a1
                    // becomes each new sample, every generated sample keeps the world velocity of
                    // the original a1.
                    double svelocityWorldX = ((RecordFlightInfoStruct)a1.Value).velocityWorldX;
                    double svelocityWorldY = ((RecordFlightInfoStruct)a1.Value).velocityWorldY;

                    //#World 
                    double saccelerationWorldZ = ((RecordFlightInfoStruct)a1.Value).accelerationWorldZ + stepFraction * deltaaccelerationWorldZ;
                    double saccelerationWorldX = ((RecordFlightInfoStruct)a1.Value).accelerationWorldX + stepFraction * deltaaccelerationWorldX;
                    double saccelerationWorldY = ((RecordFlightInfoStruct)a1.Value).accelerationWorldY + stepFraction * deltaaccelerationWorldY;

                    //#Body 
                    double saccelerationBodyZ = ((RecordFlightInfoStruct)a1.Value).accelerationBodyZ + stepFraction * deltaaccelerationBodyZ;
                    double saccelerationBodyX = ((RecordFlightInfoStruct)a1.Value).accelerationBodyX + stepFraction * deltaaccelerationBodyX;
                    double saccelerationBodyY = ((RecordFlightInfoStruct)a1.Value).accelerationBodyY + stepFraction * deltaaccelerationBodyY;

                    //#rotVelBodyZ Body
                    double srotVelBodyZ = ((RecordFlightInfoStruct)a1.Value).rotVelBodyZ + stepFraction * deltarotVelBodyZ;
                    double srotVelBodyX = ((RecordFlightInfoStruct)a1.Value).rotVelBodyX + stepFraction * deltarotVelBodyX;
                    double srotVelBodyY = ((RecordFlightInfoStruct)a1.Value).rotVelBodyY + stepFraction * deltarotVelBodyY;
                    // The speeds and deltaheading advance by the same per-step share as position.
                    double struespeed = ((RecordFlightInfoStruct)a1.Value).truespeed + stepFraction * deltatruespeed;
                    double sverticalspeed = ((RecordFlightInfoStruct)a1.Value).verticalspeed + stepFraction * deltaverticalspeed;
                    double sdeltaheading = ((RecordFlightInfoStruct)a1.Value).deltaheading + stepFraction * deltadeltaheading;

                    double struespeedcalibrate = ((RecordFlightInfoStruct)a1.Value).truespeedcalibrate + stepFraction * deltatruespeedcalibrate;
                    // Rotational acceleration about the body axes steps the same way as rotational
                    // velocity above.
                    double srotAccBodyZ = ((RecordFlightInfoStruct)a1.Value).rotAccBodyZ + stepFraction * deltaRotAccBodyZ;
                    double srotAccBodyX = ((RecordFlightInfoStruct)a1.Value).rotAccBodyX + stepFraction * deltaRotAccBodyX;
                    double srotAccBodyY = ((RecordFlightInfoStruct)a1.Value).rotAccBodyY + stepFraction * deltaRotAccBodyY;

                    //#Flaps

                    double sflapsPerc = ((RecordFlightInfoStruct)a1.Value).flapsPerc + stepFraction * deltaflapsPerc;

                    RecordFlightInfoStruct l;
                    if (correctVar == false)
                    {
                        // l starts from a1's record. Any field of RecordFlightInfoStruct not
                        // assigned below keeps a1's value in each generated sample.
                        l = (RecordFlightInfoStruct)a1.Value;
                        l.latitude = slatitude;
                        l.longitude = slongitude;
                        l.altitude = saltitude;
                        l.groundAltitude = sgroundAltitude;
                        l.pitch = spitch;
                        l.heading = sheading;
                        l.bank = sbank;
                        l.YOKEYPOSITION = sYOKEYPOSITION;
                        l.YOKEXPOSITION = sYOKEXPOSITION;
                        l.RUDDERPEDALPOSITION = sRUDDERPEDALPOSITION;
                        l.RUDDERPOSITION = sRUDDERPOSITION;
                        l.ELEVATORPOSITION = sELEVATORPOSITION;
                        l.AILERONPOSITION = sAILERONPOSITION;
                        l.ELEVTRIMPOSITION = sELEVTRIMPOSITION;
                        l.spoilerLevPercent = sspoilerLevPercent;
                        l.throttleLevPos1 = sthrottleLevPos1;
                        l.throttleLevPos2 = sthrottleLevPos2;
                        l.throttleLevPos3 = sthrottleLevPos3;
                        l.throttleLevPos4 = sthrottleLevPos4;
                        l.airspeedind = sairspeedind;

                        //#Body 
                        l.velocityBodyZ = svelocityBodyZ;
                        l.velocityBodyX = svelocityBodyX;
                        l.velocityBodyY = svelocityBodyY;

                        //#World
                        l.velocityWorldZ = svelocityWorldZ;
                        // These world velocity assignments write back values taken unchanged from
                        // a1.
                        l.velocityWorldX = svelocityWorldX;
                        l.velocityWorldY = svelocityWorldY;

                        //#World 
                        l.accelerationWorldZ = saccelerationWorldZ;
                        l.accelerationWorldX = saccelerationWorldX;
                        l.accelerationWorldY = saccelerationWorldY;

                        //#Body
                        l.accelerationBodyZ = saccelerationBodyZ;
                        l.accelerationBodyX = saccelerationBodyX;
                        l.accelerationBodyY = saccelerationBodyY;

                        //#rotVelBodyZ Body
                        l.rotVelBodyZ = srotVelBodyZ;
                        l.rotVelBodyX = srotVelBodyX;
                        l.rotVelBodyY = srotVelBodyY;
                        // The speed and heading-change fields receive their stepped values here.
                        l.truespeed = struespeed;
                        l.verticalspeed = sverticalspeed;
                        l.deltaheading = sdeltaheading;

                        l.truespeedcalibrate = struespeedcalibrate;
                        l.rotAccBodyZ = srotAccBodyZ;
                        l.rotAccBodyX = srotAccBodyX;
                        l.rotAccBodyY = srotAccBodyY;

                        l.verticalspeed = sverticalspeed;
                        l.deltaheading = sdeltaheading;
                        // Flaps is the last interpolated field written before the record is
                        // stored.
                        l.flapsPerc = sflapsPerc;

                        // Hashtable.Add throws ArgumentException when the key already exists.
                        // Removing first lets a new sample replace whatever sits at that
                        // timestamp, such as an existing recorded sample or a1 itself when the two
                        // times are equal.
                        if (hashClone.ContainsKey(sTimeStamp))
                        {
                            hashClone.Remove(sTimeStamp);
                        }
                            hashClone.Add(sTimeStamp, l);
                        // The next pass builds from this sample, while the deltas still come from
                        // the original pair. This gives the constant spacing described above.
                        a1 = new DictionaryEntry(sTimeStamp, l);
                    }

                    
                }

                // true is returned after all passes, including the case where the rounded count
                // was zero.
                return true;
            }

            // Reached only when a1's time is after b1's. No entry is written and a1ToFind is not
            // touched.
            return false;
        }
    }

}
