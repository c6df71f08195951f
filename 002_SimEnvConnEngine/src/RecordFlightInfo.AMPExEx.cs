/*
 * Fills the time gap between two flight records held in a Hashtable keyed by DateTime by writing
 * stepped records between them. Each step moves the stamp forward by a fixed number of
 * milliseconds and moves every interpolated field by a fixed fraction of its start-to-end
 * difference. Each step is then used as the start of the next one. When the next stamp reaches the
 * end stamp and a position test passes, the stored end record is moved to that step stamp and the
 * loop stops; one more step is then written after the loop. The instance field a1ToFind carries
 * the last step stamp from one call to the next, so a later call can resume from it instead of
 * from the start entry it was given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo
    {
        /// <summary>
        /// Interpolates from a1 toward b1 inside hashClone, whose keys must be DateTime and whose
        /// values must be RecordFlightInfoStruct, or the casts below throw. targettimeSlice is the
        /// time step in milliseconds. addedSamples is the step count and targetFrameRateValue
        /// replaces it only for gaps over one second. The method returns false and writes nothing
        /// when a1 is later than b1. Otherwise it writes records into hashClone and returns true.
        /// </summary>
        public bool AMPExEx(DictionaryEntry a1, DictionaryEntry b1, Hashtable hashClone, double addedSamples, double targettimeSlice, double targetFrameRateValue, bool isNormalS)
        {
            // a1ToFind holds the stamp of the last step a previous call wrote, or
            // DateTime.MinValue when there is none. The end-match branch and the final block set
            // it, and ordinary steps clear it.
            if(a1ToFind!=DateTime.MinValue)
            { 
                // The stored stamp replaces the start only when it is earlier than the given
                // start. For example, if the previous call ended by writing a record at .300 and
                // this call starts at .500, the walk starts again from the .300 record.
                if (a1ToFind < (DateTime)a1.Key)
                {
                    // The Hashtable indexer yields null for a key that is not present, so a stamp
                    // missing from the table leaves a1 as it was passed.
                    if (hashClone[a1ToFind] != null)
                        a1 = new DictionaryEntry(a1ToFind, hashClone[a1ToFind]);
                }
            }
            // Equal stamps still go on to interpolate. A start that is later than the end skips
            // all the work and returns false, leaving hashClone and a1ToFind untouched.
            if ((DateTime)a1.Key <= (DateTime)b1.Key)
            {
                // The end stamp is fixed here, even though a1 moves with every step. Both the
                // loop's exit test and the lookup of the stored end record rely on it.
                var endTimeS = (DateTime)b1.Key;
                // This flag is set only just before the loop breaks, so it is false for every step
                // that the loop takes.
                bool a1FoundA2S = false;
                // b1temp starts as the end entry and is moved to each new step as it is written.
                // After the loop, its key decides whether the final block runs, and its value can
                // become the base for the last record.
                DictionaryEntry b1temp = b1;
                // Every ...ToAdd value is the whole end-minus-start difference, taken once from
                // the start as it stands after the resume check. Steps add a fraction of these
                // fixed differences to the moving a1, and the differences are never recomputed.
                // For example, a latitude going from 10 to 12 gives latToAdd = 2.
                var latToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).latitude - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).latitude;
                var lonToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).longitude - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).longitude;
                // The span is used only for its length in seconds, which decides below whether the
                // step count is overridden.
                var diff = ((DateTime)b1.Key) - ((DateTime)a1.Key);
                var groundAltitudeToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).groundAltitude - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).groundAltitude;
                var altitudeToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).altitude - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).altitude;
                var pitchToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).pitch - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).pitch;

                // Starts as the plain end-minus-start heading. The two tests below replace it when
                // the turn crosses north, so that the change takes the short way round.
                double headingChange;

                // Diagnostic output: four blank lines, then the start and end bank values for this
                // call.
                Console.WriteLine("");
                Console.WriteLine("");
                Console.WriteLine("");
                Console.WriteLine("");
                Console.WriteLine("bank a:" + ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).bank + " b: " + ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).bank);

                // Plain case: a start of 90 and an end of 120 give +30.
                headingChange = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).heading - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).heading;

                //from 90 to 0; from 270 to 360
                if (((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).heading >= 0 && ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).heading < 90 && ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).heading > 270 && ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).heading <= 360)
                {
                    // Example: start 350, end 10 gives headingInv = 370 and a change of |350 −
                    // 370| = 20. The heading then climbs through 360, and each step wraps it back
                    // below 360.
                    var headingInv = 360 + ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).heading;
                    headingChange = Math.Abs((((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).heading) - headingInv);
                }
                //from90 to 0; from 270 to 360 inverted parameter
                if (((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).heading >= 0 && ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).heading < 90 && ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).heading > 270 && ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).heading <= 360)
                {
                    // Example: start 10, end 350 gives headingInv = 370 and a change of 350 − 370
                    // = −20. The heading then falls through 0, and each step wraps it back into
                    // range.
                    var headingInv = 360 + ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).heading;
                    headingChange = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).heading - (headingInv);
                }
                // Bank gets no wraparound handling. It is a straight difference, so −170 to 170
                // gives 340.
                var bankToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).bank - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).bank;
                Console.WriteLine("BanktoReach:" + bankToAdd);
                // The control, throttle, speed, acceleration, rotation and flap fields all get the
                // same straight difference. spoilerLevPercent and the world-frame velocities have
                // none: the steps copy those values instead of interpolating them.
                var YOKEYPOSITIONToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).YOKEYPOSITION - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).YOKEYPOSITION;
                var YOKEXPOSITIONToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).YOKEXPOSITION - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).YOKEXPOSITION;
                var RUDDERPEDALPOSITIONToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).RUDDERPEDALPOSITION - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).RUDDERPEDALPOSITION;
                var RUDDERPOSITIONToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).RUDDERPOSITION - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).RUDDERPOSITION;
                var ELEVATORPOSITIONToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).ELEVATORPOSITION - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).ELEVATORPOSITION;
                var AILERONPOSITIONToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).AILERONPOSITION - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).AILERONPOSITION;
                var ELEVTRIMPOSITIONToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).ELEVTRIMPOSITION - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).ELEVTRIMPOSITION;
                var throttleLevPos1ToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).throttleLevPos1 - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos1;
                var throttleLevPos2ToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).throttleLevPos2 - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos2;
                var throttleLevPos3ToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).throttleLevPos3 - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos3;
                var throttleLevPos4ToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).throttleLevPos4 - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos4;
                var airspeedToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).airspeedind - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).airspeedind;
                var velocityBodyZToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).velocityBodyZ - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityBodyZ;
                var velocityBodyXToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).velocityBodyX - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityBodyX;
                var velocityBodyYToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).velocityBodyY - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityBodyY;
                var accelerationWorldZToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).accelerationWorldZ - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationWorldZ;
                var accelerationWorldXToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).accelerationWorldX - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationWorldX;
                var accelerationWorldYToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).accelerationWorldY - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationWorldY;
                var accelerationBodyZToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).accelerationBodyZ - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationBodyZ;
                var accelerationBodyXToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).accelerationBodyX - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationBodyX;
                var accelerationBodyYToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).accelerationBodyY - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationBodyY;
                var rotVelBodyZToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).rotVelBodyZ - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotVelBodyZ;
                var rotVelBodyXToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).rotVelBodyX - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotVelBodyX;
                var rotVelBodyYToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).rotVelBodyY - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotVelBodyY;
                var truespeedToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).truespeed - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).truespeed;
                var verticalspeedToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).verticalspeed - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).verticalspeed;
                var deltaheadingToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).deltaheading - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).deltaheading;
                var truespeedcalibrateToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).truespeedcalibrate - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).truespeedcalibrate;
                var rotatioaccbodyzToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).rotAccBodyZ - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotAccBodyZ;
                var rotatioaccbodyxToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).rotAccBodyX - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotAccBodyX;
                var rotatioaccbodyyToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).rotAccBodyY - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotAccBodyY;
                var flapsPercToAdd = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).flapsPerc - ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).flapsPerc;
                // Sets the fraction of each difference added per step. For example, addedSamples =
                // 5 rounds to 5.0 and gives 1 / (2 × 5) = 0.1. Because a1 moves each step, after n
                // steps a field has moved n × 0.1 of its difference, so five steps cover half of
                // it. This is double division, so an addedSamples of 0 gives infinity here rather
                // than an exception.
                var addedSlice = (1.0 / (2 * Math.Round(addedSamples, 1)));


                var totalTime = diff.TotalSeconds;
                // Gaps longer than one second override both values, so that the steps cover the
                // whole difference. For example, a 2 s gap at a frame rate of 30 gives 60 steps
                // with a slice of 1/60 each. Gaps of one second or less keep the caller's count
                // and the halved slice above.
                if (totalTime > 1)
                {
                    addedSamples = totalTime * targetFrameRateValue;
                    diff = ((DateTime)b1.Key) - ((DateTime)a1.Key);
                    addedSlice = 1.0 / addedSamples;
                }
                //upsample temp
                for (int jh = 0; jh < addedSamples; jh++)
                {
                    // This is the stamp the next step would get. It is compared with the fixed end
                    // stamp just below.
                    var tempCheck = ((DateTime)a1.Key).AddMilliseconds(targettimeSlice);
                    // The end-match branch is taken only when the next stamp is at or past the end
                    // stamp and the absolute start latitude, or longitude, is at least the
                    // distance one more step would still leave to the end value. Example: a1 at
                    // .900, a slice of 100 ms and an end at 1.000 give tempCheck ≥ end. A latitude
                    // of 10 going to 12 at a slice of 0.1 leaves |12 − 10.2| = 1.8, and 10 ≥ 1.8,
                    // so the end is matched.
                    if (!(tempCheck >= endTimeS && (Math.Abs(((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).latitude) >= Math.Abs(((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).latitude - (((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).latitude +( addedSlice * latToAdd))) || Math.Abs(((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).longitude) >= Math.Abs(((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).longitude - (((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).longitude + ( addedSlice * lonToAdd))))))
                    {
                        // An ordinary step discards any resume stamp. The end-match branch and the
                        // final block set it again.
                        a1ToFind = DateTime.MinValue;
                        // Each field is the current a1 value plus addedSlice times the fixed
                        // difference. For example, a latitude of 10 with a slice of 0.1 and a
                        // difference of 2 becomes 10.2 on this step and 10.4 on the next, since a1
                        // moves forward each time.
                        var latTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).latitude + (addedSlice * latToAdd);
                        var lonTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).longitude + (addedSlice * lonToAdd);
                        // Example: a step from 12:00:00.100 with a 100 ms slice is stamped
                        // 12:00:00.200.
                        var timeTemp = ((DateTime)a1.Key).AddMilliseconds(targettimeSlice);
                        var altTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).altitude + (addedSlice * altitudeToAdd);
                        var groundAlt = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).groundAltitude + (addedSlice * groundAltitudeToAdd);
                        var pitchTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).pitch + (addedSlice * pitchToAdd);
                        // This uses headingChange, so a crossing of north steps the short way. For
                        // example, 350 + 0.1 × 20 = 352, and later steps pass 360 and wrap.
                        var headingTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).heading + (addedSlice * headingChange);
                        // Brings a heading at or below zero back up. For example, −5 becomes 5 and
                        // then 355. Exactly 0 becomes 360 here and then 0 at the next test.
                        if (headingTemp <= 0)
                        {
                            if (headingTemp < 0)
                                headingTemp *= -1;
                            headingTemp = 360 - headingTemp;
                        }
                        // A single subtraction brings one step past 360 back into range: 365
                        // becomes 5.
                        if (headingTemp >= 360)
                            headingTemp -= 360;

                        var bankTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).bank + (addedSlice * bankToAdd);
                        var YOKEYPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).YOKEYPOSITION + (addedSlice * YOKEYPOSITIONToAdd);
                        var YOKEXPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).YOKEXPOSITION + (addedSlice * YOKEXPOSITIONToAdd);
                        var RUDDERPEDALPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).RUDDERPEDALPOSITION + (addedSlice * RUDDERPEDALPOSITIONToAdd);
                        var RUDDERPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).RUDDERPOSITION + (addedSlice * RUDDERPOSITIONToAdd);
                        var ELEVATORPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).ELEVATORPOSITION + (addedSlice * ELEVATORPOSITIONToAdd);
                        var AILERONPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).AILERONPOSITION + (addedSlice * AILERONPOSITIONToAdd);
                        var ELEVTRIMPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).ELEVTRIMPOSITION + (addedSlice * ELEVTRIMPOSITIONToAdd);
                        // The spoiler value is held at this step's start value rather than moved
                        // toward the end record.
                        var spoilerLevPercentTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).spoilerLevPercent;
                        var throttleLevPos1Temp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos1 + (addedSlice * throttleLevPos1ToAdd);
                        var throttleLevPos2Temp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos2 + (addedSlice * throttleLevPos2ToAdd);
                        var throttleLevPos3Temp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos3 + (addedSlice * throttleLevPos3ToAdd);
                        var throttleLevPos4Temp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos4 + (addedSlice * throttleLevPos4ToAdd);
                        var airspeedTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).airspeedind + (addedSlice * airspeedToAdd);
                        var velocityBodyZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityBodyZ + (addedSlice * velocityBodyZToAdd);
                        var velocityBodyXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityBodyX + (addedSlice * velocityBodyXToAdd);
                        var velocityBodyYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityBodyY + (addedSlice * velocityBodyYToAdd);
                        // In ordinary steps the world-frame velocities are copied from a1
                        // unchanged. The end-match branch takes them from b1 instead.
                        var velocityWorldZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityWorldZ;
                        var velocityWorldXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityWorldX;
                        var velocityWorldYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityWorldY;
                        var accelerationWorldZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationWorldZ + (addedSlice * accelerationWorldZToAdd);
                        var accelerationWorldXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationWorldX + (addedSlice * accelerationWorldXToAdd);
                        var accelerationWorldYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationWorldY + (addedSlice * accelerationWorldYToAdd);
                        var accelerationBodyZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationBodyZ + (addedSlice * accelerationBodyZToAdd);
                        var accelerationBodyXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationBodyX + (addedSlice * accelerationBodyXToAdd);
                        var accelerationBodyYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationBodyY + (addedSlice * accelerationBodyYToAdd);
                        var rotVelBodyZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotVelBodyZ + (addedSlice * rotVelBodyZToAdd);
                        var rotVelBodyXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotVelBodyX + (addedSlice * rotVelBodyXToAdd);
                        var rotVelBodyYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotVelBodyY + (addedSlice * rotVelBodyYToAdd);
                        var truespeedTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).truespeed + (addedSlice * truespeedToAdd);
                        var verticalspeedTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).verticalspeed + (addedSlice * verticalspeedToAdd);
                        var deltaheadingTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).deltaheading + (addedSlice * deltaheadingToAdd);
                        var truespeedcalibrateTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).truespeedcalibrate + (addedSlice * truespeedcalibrateToAdd);
                        var rotatioaccbodyzTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotAccBodyZ + (addedSlice * rotatioaccbodyzToAdd);
                        var rotatioaccbodyxTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotAccBodyX + (addedSlice * rotatioaccbodyxToAdd);
                        var rotatioaccbodyyTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotAccBodyY + (addedSlice * rotatioaccbodyyToAdd);
                        var flapsPercTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).flapsPerc + (addedSlice * flapsPercToAdd);
                        if (timeTemp.Millisecond == 411 || timeTemp.Millisecond == 395)
                        {
                            Console.Write("");
                        }
                        RecordFlightInfoStruct currentStructDataS;
                        // Since the flag is set only just before break, this condition holds on
                        // every ordinary step, and each such step is stored.
                        if (!a1FoundA2S)
                        {
                            // The new record starts from the current a1 value, so any field not
                            // assigned below keeps a1's value.
                            currentStructDataS = (RecordFlightInfoStruct)a1.Value;
                            currentStructDataS.latitude = latTemp;
                            currentStructDataS.longitude = lonTemp;
                            currentStructDataS.altitude = altTemp;
                            currentStructDataS.groundAltitude = groundAlt;
                            currentStructDataS.pitch = pitchTemp;
                            currentStructDataS.heading = headingTemp;
                            currentStructDataS.bank = bankTemp;
                            currentStructDataS.YOKEYPOSITION = YOKEYPOSITIONTemp;
                            currentStructDataS.YOKEXPOSITION = YOKEXPOSITIONTemp;
                            currentStructDataS.RUDDERPEDALPOSITION = RUDDERPEDALPOSITIONTemp;
                            currentStructDataS.RUDDERPOSITION = RUDDERPOSITIONTemp;
                            currentStructDataS.ELEVATORPOSITION = ELEVATORPOSITIONTemp;
                            currentStructDataS.AILERONPOSITION = AILERONPOSITIONTemp;
                            currentStructDataS.ELEVTRIMPOSITION = ELEVTRIMPOSITIONTemp;
                            currentStructDataS.spoilerLevPercent = spoilerLevPercentTemp;
                            currentStructDataS.throttleLevPos1 = throttleLevPos1Temp;
                            currentStructDataS.throttleLevPos2 = throttleLevPos2Temp;
                            currentStructDataS.throttleLevPos3 = throttleLevPos3Temp;
                            currentStructDataS.throttleLevPos4 = throttleLevPos4Temp;
                            currentStructDataS.airspeedind = airspeedTemp;
                            currentStructDataS.velocityBodyZ = velocityBodyZTemp;
                            currentStructDataS.velocityBodyX = velocityBodyXTemp;
                            currentStructDataS.velocityBodyY = velocityBodyYTemp;
                            currentStructDataS.velocityWorldZ = velocityWorldZTemp;
                            currentStructDataS.velocityWorldX = velocityWorldXTemp;
                            currentStructDataS.velocityWorldY = velocityWorldYTemp;
                            currentStructDataS.accelerationWorldZ = accelerationWorldZTemp;
                            currentStructDataS.accelerationWorldX = accelerationWorldXTemp;
                            currentStructDataS.accelerationWorldY = accelerationWorldYTemp;
                            currentStructDataS.accelerationBodyZ = accelerationBodyZTemp;
                            currentStructDataS.accelerationBodyX = accelerationBodyXTemp;
                            currentStructDataS.accelerationBodyY = accelerationBodyYTemp;
                            currentStructDataS.rotVelBodyZ = rotVelBodyZTemp;
                            currentStructDataS.rotVelBodyX = rotVelBodyXTemp;
                            currentStructDataS.rotVelBodyY = rotVelBodyYTemp;
                            currentStructDataS.truespeed = truespeedTemp;
                            currentStructDataS.verticalspeed = verticalspeedTemp;
                            currentStructDataS.deltaheading = deltaheadingTemp;
                            currentStructDataS.truespeedcalibrate = truespeedcalibrateTemp;
                            currentStructDataS.rotAccBodyZ = rotatioaccbodyzTemp;
                            currentStructDataS.rotAccBodyX = rotatioaccbodyxTemp;
                            currentStructDataS.rotAccBodyY = rotatioaccbodyyTemp;
                            currentStructDataS.verticalspeed = verticalspeedTemp;
                            currentStructDataS.deltaheading = deltaheadingTemp;
                            currentStructDataS.flapsPerc = flapsPercTemp;
                            
                            // Removing the key before calling Add replaces any sample already at
                            // this stamp, because Hashtable.Add throws on a duplicate key.
                            if (hashClone.ContainsKey(timeTemp))
                                {
                                hashClone.Remove(timeTemp);
                                }
                            hashClone.Add(timeTemp, currentStructDataS);
                            // Both a1 and b1temp now point at the new step. The next iteration
                            // steps from it, and the final block sees the newest stamp.
                            b1temp = new DictionaryEntry(timeTemp, currentStructDataS);
                            a1 = b1temp;
                        }
                    }
                    else
                    {
                        //a1 value found
                        var a2Match = new DictionaryEntry();
                        // Looks up the record stored at the end stamp. A missing key leaves
                        // a2Match as a default entry whose Key is null.
                        if (hashClone[endTimeS] != null)
                        {
                            a2Match = new DictionaryEntry(endTimeS, hashClone[endTimeS]);
                        }
                        // When no end record is stored, nothing is written and a1 does not move.
                        // Each remaining iteration then reaches this same branch and does nothing,
                        // until the loop runs out and the final block runs.
                        if (a2Match.Key != null)
                        { 
                            var latTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).latitude + (addedSlice* latToAdd);
                            var lonTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).longitude + (addedSlice * lonToAdd);
                            // Records the new step stamp in the shared field, so a later call with
                            // a later start resumes from here through the opening check.
                            a1ToFind = ((DateTime)a1.Key).AddMilliseconds(targettimeSlice);
                            var timeTemp = a1ToFind;
                            var altTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).altitude + (addedSlice * altitudeToAdd);
                            var groundAlt = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).groundAltitude + (addedSlice * groundAltitudeToAdd);
                            var pitchTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).pitch + (addedSlice * pitchToAdd);
                            var headingTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).heading + (addedSlice * headingChange);
                            if (headingTemp <= 0)
                            {
                                if (headingTemp < 0)
                                    headingTemp *= -1;
                                headingTemp = 360 - headingTemp;
                            }
                            if (headingTemp >= 360)
                                headingTemp -= 360;
                            var bankTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).bank + (addedSlice * bankToAdd); ;
                            var YOKEYPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).YOKEYPOSITION + (addedSlice * YOKEYPOSITIONToAdd);
                            var YOKEXPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).YOKEXPOSITION + (addedSlice * YOKEXPOSITIONToAdd);
                            var RUDDERPEDALPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).RUDDERPEDALPOSITION + (addedSlice * RUDDERPEDALPOSITIONToAdd);
                            var RUDDERPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).RUDDERPOSITION + (addedSlice * RUDDERPOSITIONToAdd);
                            var ELEVATORPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).ELEVATORPOSITION + (addedSlice * ELEVATORPOSITIONToAdd);
                            var AILERONPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).AILERONPOSITION + (addedSlice * AILERONPOSITIONToAdd);
                            var ELEVTRIMPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).ELEVTRIMPOSITION + (addedSlice * ELEVTRIMPOSITIONToAdd);
                            var spoilerLevPercentTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).spoilerLevPercent;
                            var throttleLevPos1Temp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos1 + (addedSlice * throttleLevPos1ToAdd);
                            var throttleLevPos2Temp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos2 + (addedSlice * throttleLevPos2ToAdd);
                            var throttleLevPos3Temp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos3 + (addedSlice * throttleLevPos3ToAdd);
                            var throttleLevPos4Temp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos4 + (addedSlice * throttleLevPos4ToAdd);
                            var airspeedTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).airspeedind + (addedSlice * airspeedToAdd);
                            var velocityBodyZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityBodyZ + (addedSlice * velocityBodyZToAdd);
                            var velocityBodyXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityBodyX + (addedSlice * velocityBodyXToAdd);
                            var velocityBodyYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityBodyY + (addedSlice * velocityBodyYToAdd);
                            // Unlike ordinary steps, this step takes the world-frame velocities
                            // from the end record b1.
                            var velocityWorldZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).velocityWorldZ;
                            var velocityWorldXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).velocityWorldX;
                            var velocityWorldYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)b1.Value).velocityWorldY;
                            var accelerationWorldZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationWorldZ + (addedSlice * accelerationWorldZToAdd);
                            var accelerationWorldXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationWorldX + (addedSlice * accelerationWorldXToAdd);
                            var accelerationWorldYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationWorldY + (addedSlice * accelerationWorldYToAdd);
                            var accelerationBodyZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationBodyZ + (addedSlice * accelerationBodyZToAdd);
                            var accelerationBodyXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationBodyX + (addedSlice * accelerationBodyXToAdd);
                            var accelerationBodyYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationBodyY + (addedSlice * accelerationBodyYToAdd);
                            var rotVelBodyZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotVelBodyZ + (addedSlice * rotVelBodyZToAdd);
                            var rotVelBodyXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotVelBodyX + (addedSlice * rotVelBodyXToAdd);
                            var rotVelBodyYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotVelBodyY + (addedSlice * rotVelBodyYToAdd);
                            var truespeedTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).truespeed + (addedSlice * truespeedToAdd);
                            var verticalspeedTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).verticalspeed + (addedSlice * verticalspeedToAdd);
                            var deltaheadingTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).deltaheading + (addedSlice * deltaheadingToAdd);
                            var truespeedcalibrateTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).truespeedcalibrate + (addedSlice * truespeedcalibrateToAdd);
                            var rotatioaccbodyzTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotAccBodyZ + (addedSlice * rotatioaccbodyzToAdd);
                            var rotatioaccbodyxTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotAccBodyX + (addedSlice * rotatioaccbodyxToAdd);
                            var rotatioaccbodyyTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotAccBodyY + (addedSlice * rotatioaccbodyyToAdd);
                            var flapsPercTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).flapsPerc + (addedSlice * flapsPercToAdd);
                            if (timeTemp.Millisecond == 411 || timeTemp.Millisecond == 395)
                            {
                                Console.Write("");
                            }
                            RecordFlightInfoStruct currentStructDataE;
                            // The base is the record stored at the end stamp, not a1, so any field
                            // not assigned below keeps the end record's values.
                            currentStructDataE = (RecordFlightInfoStruct)a2Match.Value;
                            currentStructDataE.latitude = latTemp;
                            currentStructDataE.longitude = lonTemp;
                            currentStructDataE.altitude = altTemp;
                            currentStructDataE.groundAltitude = groundAlt;
                            currentStructDataE.pitch = pitchTemp;
                            currentStructDataE.heading = headingTemp;
                            currentStructDataE.bank = bankTemp;
                            currentStructDataE.YOKEYPOSITION = YOKEYPOSITIONTemp;
                            currentStructDataE.YOKEXPOSITION = YOKEXPOSITIONTemp;
                            currentStructDataE.RUDDERPEDALPOSITION = RUDDERPEDALPOSITIONTemp;
                            currentStructDataE.RUDDERPOSITION = RUDDERPOSITIONTemp;
                            currentStructDataE.ELEVATORPOSITION = ELEVATORPOSITIONTemp;
                            currentStructDataE.AILERONPOSITION = AILERONPOSITIONTemp;
                            currentStructDataE.ELEVTRIMPOSITION = ELEVTRIMPOSITIONTemp;
                            currentStructDataE.spoilerLevPercent = spoilerLevPercentTemp;
                            currentStructDataE.throttleLevPos1 = throttleLevPos1Temp;
                            currentStructDataE.throttleLevPos2 = throttleLevPos2Temp;
                            currentStructDataE.throttleLevPos3 = throttleLevPos3Temp;
                            currentStructDataE.throttleLevPos4 = throttleLevPos4Temp;
                            currentStructDataE.airspeedind = airspeedTemp;
                            currentStructDataE.velocityBodyZ = velocityBodyZTemp;
                            currentStructDataE.velocityBodyX = velocityBodyXTemp;
                            currentStructDataE.velocityBodyY = velocityBodyYTemp;
                            currentStructDataE.velocityWorldZ = velocityWorldZTemp;
                            currentStructDataE.velocityWorldX = velocityWorldXTemp;
                            currentStructDataE.velocityWorldY = velocityWorldYTemp;
                            currentStructDataE.accelerationWorldZ = accelerationWorldZTemp;
                            currentStructDataE.accelerationWorldX = accelerationWorldXTemp;
                            currentStructDataE.accelerationWorldY = accelerationWorldYTemp;
                            currentStructDataE.accelerationBodyZ = accelerationBodyZTemp;
                            currentStructDataE.accelerationBodyX = accelerationBodyXTemp;
                            currentStructDataE.accelerationBodyY = accelerationBodyYTemp;
                            currentStructDataE.rotVelBodyZ = rotVelBodyZTemp;
                            currentStructDataE.rotVelBodyX = rotVelBodyXTemp;
                            currentStructDataE.rotVelBodyY = rotVelBodyYTemp;
                            currentStructDataE.truespeed = truespeedTemp;
                            currentStructDataE.verticalspeed = verticalspeedTemp;
                            currentStructDataE.deltaheading = deltaheadingTemp;
                            currentStructDataE.truespeedcalibrate = truespeedcalibrateTemp;
                            currentStructDataE.rotAccBodyZ = rotatioaccbodyzTemp;
                            currentStructDataE.rotAccBodyX = rotatioaccbodyxTemp;
                            currentStructDataE.rotAccBodyY = rotatioaccbodyyTemp;
                            currentStructDataE.verticalspeed = verticalspeedTemp;
                            currentStructDataE.deltaheading = deltaheadingTemp;
                            currentStructDataE.flapsPerc = flapsPercTemp;

                            // Removes the record from the end stamp and adds it at the step stamp,
                            // which moves the end record to where the walk arrived. When the step
                            // stamp equals the end stamp, the record goes back under the same key.
                            // Hashtable.Add throws if the step stamp is a different key that is
                            // already present.
                            if (hashClone.ContainsKey(a2Match.Key))
                            {
                                hashClone.Remove(a2Match.Key);
                            }
                            hashClone.Add(timeTemp, currentStructDataE);
                            // The moved record becomes a1, so the final block below steps on from
                            // it.
                            a1 = new DictionaryEntry(timeTemp, currentStructDataE);
                            // Setting the flag and breaking ends the loop after this single move.
                            // The final block still runs afterwards.
                            a1FoundA2S = true;
                            break;
                        }
                    }
                }
                // b1temp's key is either b1's stamp or the newest step stamp. This block runs
                // unless that key is DateTime.MinValue, and it writes one more step past the last
                // a1.
                if ((DateTime)b1temp.Key != DateTime.MinValue)
                {
                    // Fetches the end record again by b1's stamp. If the end-match branch has
                    // already moved it away, the lookup yields null and b1temp keeps its earlier
                    // value: b1 as it was passed, or the last ordinary step.
                    if (hashClone[b1.Key] != null)
                        b1temp = new DictionaryEntry(b1.Key, hashClone[b1.Key]);
                    // Applies the same per-step fraction to a1, which by now is the start, the
                    // last ordinary step or the moved end record.
                    var latTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).latitude + (addedSlice * latToAdd);
                    var lonTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).longitude + (addedSlice * lonToAdd);
                    // The shared stamp is set again. Any call that reaches this point therefore
                    // leaves a stamp other than MinValue for the next call's opening check.
                    a1ToFind = ((DateTime)a1.Key).AddMilliseconds(targettimeSlice);
                    var timeTemp = a1ToFind;
                    var altTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).altitude + (addedSlice * altitudeToAdd);
                    var groundAlt = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).groundAltitude + (addedSlice * groundAltitudeToAdd);
                    var pitchTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).pitch + (addedSlice * pitchToAdd);
                    var headingTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).heading + (addedSlice * headingChange);
                    if (headingTemp <= 0)
                    {
                        if (headingTemp < 0)
                            headingTemp *= -1;
                        headingTemp = 360 - headingTemp;
                    }
                    if (headingTemp >= 360)
                        headingTemp -= 360;
                    var bankTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).bank + (addedSlice * bankToAdd); ;
                    var YOKEYPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).YOKEYPOSITION + (addedSlice * YOKEYPOSITIONToAdd);
                    var YOKEXPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).YOKEXPOSITION + (addedSlice * YOKEXPOSITIONToAdd);
                    var RUDDERPEDALPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).RUDDERPEDALPOSITION + (addedSlice * RUDDERPEDALPOSITIONToAdd);
                    var RUDDERPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).RUDDERPOSITION + (addedSlice * RUDDERPOSITIONToAdd);
                    var ELEVATORPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).ELEVATORPOSITION + (addedSlice * ELEVATORPOSITIONToAdd);
                    var AILERONPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).AILERONPOSITION + (addedSlice * AILERONPOSITIONToAdd);
                    var ELEVTRIMPOSITIONTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).ELEVTRIMPOSITION + (addedSlice * ELEVTRIMPOSITIONToAdd);
                    var spoilerLevPercentTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).spoilerLevPercent;
                    var throttleLevPos1Temp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos1 + (addedSlice * throttleLevPos1ToAdd);
                    var throttleLevPos2Temp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos2 + (addedSlice * throttleLevPos2ToAdd);
                    var throttleLevPos3Temp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos3 + (addedSlice * throttleLevPos3ToAdd);
                    var throttleLevPos4Temp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).throttleLevPos4 + (addedSlice * throttleLevPos4ToAdd);
                    var airspeedTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).airspeedind + (addedSlice * airspeedToAdd);
                    var velocityBodyZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityBodyZ + (addedSlice * velocityBodyZToAdd);
                    var velocityBodyXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityBodyX + (addedSlice * velocityBodyXToAdd);
                    var velocityBodyYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityBodyY + (addedSlice * velocityBodyYToAdd);
                    // Here the world-frame velocities are copied from a1, as they are in ordinary
                    // steps.
                    var velocityWorldZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityWorldZ;
                    var velocityWorldXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityWorldX;
                    var velocityWorldYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).velocityWorldY;
                    var accelerationWorldZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationWorldZ + (addedSlice * accelerationWorldZToAdd);
                    var accelerationWorldXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationWorldX + (addedSlice * accelerationWorldXToAdd);
                    var accelerationWorldYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationWorldY + (addedSlice * accelerationWorldYToAdd);
                    var accelerationBodyZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationBodyZ + (addedSlice * accelerationBodyZToAdd);
                    var accelerationBodyXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationBodyX + (addedSlice * accelerationBodyXToAdd);
                    var accelerationBodyYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).accelerationBodyY + (addedSlice * accelerationBodyYToAdd);
                    var rotVelBodyZTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotVelBodyZ + (addedSlice * rotVelBodyZToAdd);
                    var rotVelBodyXTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotVelBodyX + (addedSlice * rotVelBodyXToAdd);
                    var rotVelBodyYTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotVelBodyY + (addedSlice * rotVelBodyYToAdd);
                    var truespeedTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).truespeed + (addedSlice * truespeedToAdd);
                    var verticalspeedTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).verticalspeed + (addedSlice * verticalspeedToAdd);
                    var deltaheadingTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).deltaheading + (addedSlice * deltaheadingToAdd);
                    var truespeedcalibrateTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).truespeedcalibrate + (addedSlice * truespeedcalibrateToAdd);
                    var rotatioaccbodyzTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotAccBodyZ + (addedSlice * rotatioaccbodyzToAdd);
                    var rotatioaccbodyxTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotAccBodyX + (addedSlice * rotatioaccbodyxToAdd);
                    var rotatioaccbodyyTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).rotAccBodyY + (addedSlice * rotatioaccbodyyToAdd);
                    var flapsPercTemp = ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).flapsPerc + (addedSlice * flapsPercToAdd);
                    if (timeTemp.Millisecond == 411 || timeTemp.Millisecond == 395)
                    {
                        Console.Write("");
                    }
                    RecordFlightInfoStruct currentStructDataE;
                    // The base is b1temp's value: the stored end record if it is still under b1's
                    // stamp, otherwise the newest step or b1 itself. Fields not assigned below
                    // come from that record.
                    currentStructDataE = (RecordFlightInfoStruct)b1temp.Value;
                    currentStructDataE.latitude = latTemp;
                    currentStructDataE.longitude = lonTemp;
                    currentStructDataE.altitude = altTemp;
                    currentStructDataE.groundAltitude = groundAlt;
                    currentStructDataE.heading = headingTemp;
                    currentStructDataE.pitch = pitchTemp;
                    currentStructDataE.bank = bankTemp;
                    currentStructDataE.YOKEYPOSITION = YOKEYPOSITIONTemp;
                    currentStructDataE.YOKEXPOSITION = YOKEXPOSITIONTemp;
                    currentStructDataE.RUDDERPEDALPOSITION = RUDDERPEDALPOSITIONTemp;
                    currentStructDataE.RUDDERPOSITION = RUDDERPOSITIONTemp;
                    currentStructDataE.ELEVATORPOSITION = ELEVATORPOSITIONTemp;
                    currentStructDataE.AILERONPOSITION = AILERONPOSITIONTemp;
                    currentStructDataE.ELEVTRIMPOSITION = ELEVTRIMPOSITIONTemp;
                    currentStructDataE.spoilerLevPercent = spoilerLevPercentTemp;
                    currentStructDataE.throttleLevPos1 = throttleLevPos1Temp;
                    currentStructDataE.throttleLevPos2 = throttleLevPos2Temp;
                    currentStructDataE.throttleLevPos3 = throttleLevPos3Temp;
                    currentStructDataE.throttleLevPos4 = throttleLevPos4Temp;
                    currentStructDataE.airspeedind = airspeedTemp;
                    currentStructDataE.velocityBodyZ = velocityBodyZTemp;
                    currentStructDataE.velocityBodyX = velocityBodyXTemp;
                    currentStructDataE.velocityBodyY = velocityBodyYTemp;
                    currentStructDataE.velocityWorldZ = velocityWorldZTemp;
                    currentStructDataE.velocityWorldX = velocityWorldXTemp;
                    currentStructDataE.velocityWorldY = velocityWorldYTemp;
                    currentStructDataE.accelerationWorldZ = accelerationWorldZTemp;
                    currentStructDataE.accelerationWorldX = accelerationWorldXTemp;
                    currentStructDataE.accelerationWorldY = accelerationWorldYTemp;
                    currentStructDataE.accelerationBodyZ = accelerationBodyZTemp;
                    currentStructDataE.accelerationBodyX = accelerationBodyXTemp;
                    currentStructDataE.accelerationBodyY = accelerationBodyYTemp;
                    currentStructDataE.rotVelBodyZ = rotVelBodyZTemp;
                    currentStructDataE.rotVelBodyX = rotVelBodyXTemp;
                    currentStructDataE.rotVelBodyY = rotVelBodyYTemp;
                    currentStructDataE.truespeed = truespeedTemp;
                    currentStructDataE.verticalspeed = verticalspeedTemp;
                    currentStructDataE.deltaheading = deltaheadingTemp;
                    currentStructDataE.truespeedcalibrate = truespeedcalibrateTemp;
                    currentStructDataE.rotAccBodyZ = rotatioaccbodyzTemp;
                    currentStructDataE.rotAccBodyX = rotatioaccbodyxTemp;
                    currentStructDataE.rotAccBodyY = rotatioaccbodyyTemp;
                    currentStructDataE.verticalspeed = verticalspeedTemp;
                    currentStructDataE.deltaheading = deltaheadingTemp;
                    currentStructDataE.flapsPerc = flapsPercTemp;
                    // The final record is stored at the step stamp, replacing a sample already
                    // there, as the steps above store theirs.
                    hashClone[timeTemp] = currentStructDataE;

                    var tempCheck = (DateTime)b1temp.Key;
                    if (tempCheck.Millisecond == 968)
                    {
                        Console.WriteLine("");
                    }
                    // Diagnostic output: the bank of the last a1 next to the bank of the record
                    // used as the final base.
                    Console.WriteLine("bank a:" + ((RecordFlightInfo.RecordFlightInfoStruct)a1.Value).bank + " b1temp: " + ((RecordFlightInfo.RecordFlightInfoStruct)b1temp.Value).bank);
                }
                // Returns true whenever the start was not later than the end, however many steps
                // were written.
                return true;
            }
            return false;

        }
    }
}
