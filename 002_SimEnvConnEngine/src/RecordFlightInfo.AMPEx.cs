/*
 * Fills the time gap between two flight-data records held in a Hashtable keyed by DateTime,
 * writing linearly interpolated records at fixed millisecond steps. AMPEx takes an earlier entry
 * a1 and a later entry b1, and takes the per-field differences between them. It then walks a1
 * forward by targettimeSlice, adding a fraction of each difference per step and storing each new
 * record in hashClone under its new time. The field a1ToFind carries state from one call to the
 * next: if it is set, earlier than the a1 passed in, and present in hashClone, the call starts
 * from that stored record. When a step reaches or passes b1's time, the record stored under b1's
 * key may be moved to the step's time. The loop ends there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo
    {

        #region Oversample method

        /// <summary>
        /// Interpolates between a1 and b1 in place inside hashClone and returns false only when the
        /// start time is later than b1's time. targettimeSlice is added as milliseconds per step.
        /// In the "KML" path, targetFrameRateValue is multiplied by a gap in seconds to give a
        /// sample count. addedSamples is the loop bound, and its reciprocal is the fraction of each
        /// difference added per step.
        /// </summary>
        public bool AMPEx(DictionaryEntry a1, DictionaryEntry b1, Hashtable hashClone, double addedSamples, double targettimeSlice, double targetFrameRateValue, bool isNormalS, string FCRType)
        {
            // a1ToFind holds the time one slice past the last record written by a previous call.
            // DateTime.MinValue means it is unset. The replacement happens only when that time is
            // earlier than the a1 passed in, so interpolation resumes from the stored record
            // rather than jumping ahead to the caller's a1.
            if(a1ToFind != DateTime.MinValue  && a1ToFind < (DateTime)a1.Key)
            {
                // The Hashtable indexer yields null for a missing key, so a1 is replaced only when
                // a record really exists at a1ToFind.
                if(hashClone[a1ToFind] != null)
                {
                    a1 = new DictionaryEntry(a1ToFind, (RecordFlightInfoStruct)hashClone[a1ToFind]);
                }
            }

            // This check runs after the possible swap above. A resumed a1 that is later than b1
            // makes the call return false before hashClone is touched.
            if((DateTime)a1.Key > (DateTime)b1.Key)
            {   return false;
            }

            // b1's time is the boundary of this gap. Once a step would reach it, the loop switches
            // to the end-of-gap branch.
            DateTime endOfTimeSlice = (DateTime)b1.Key;
            // ifMatched becomes true only when the end-of-gap branch moves a record and leaves the
            // loop.
            bool ifMatched = false;
            // toUpdRec starts as b1 and later tracks the last record inserted. The block after the
            // loop reads it.
            DictionaryEntry toUpdRec = b1;
            // Every difference below is b1 minus the starting a1. Each is taken once, before the
            // loop, so every step adds the same amount even though a1 moves forward.
            double latdiff= ((RecordFlightInfoStruct)b1.Value).latitude -((RecordFlightInfoStruct)a1.Value).latitude;
            double londiff = ((RecordFlightInfoStruct)b1.Value).longitude - ((RecordFlightInfoStruct)a1.Value).longitude;
            // altDiff pairs with groundAltitude and altDiff2 with altitude. Later additions keep
            // this pairing.
            double altDiff = ((RecordFlightInfoStruct)b1.Value).groundAltitude - ((RecordFlightInfoStruct)a1.Value).groundAltitude;
            double altDiff2 = ((RecordFlightInfoStruct)b1.Value).altitude - ((RecordFlightInfoStruct)a1.Value).altitude;
            double pitchDiff = ((RecordFlightInfoStruct)b1.Value).pitch - ((RecordFlightInfoStruct)a1.Value).pitch;
            // This is a plain subtraction for now. The two checks below replace it when the turn
            // crosses north.
            double heading= ((RecordFlightInfoStruct)b1.Value).heading - ((RecordFlightInfoStruct)a1.Value).heading;

            // This case covers a turn from the west side of north to the east side. For example,
            // a1 at 350 and b1 at 10 give tmpHdg 370 and a difference of 20, instead of -340.
            if (((RecordFlightInfoStruct)b1.Value).heading >= 0 && ((RecordFlightInfoStruct)b1.Value).heading < 90 && ((RecordFlightInfoStruct)a1.Value).heading > 270 && ((RecordFlightInfoStruct)a1.Value).heading <= 360)
            {
                double tmpHdg = 360 + ((RecordFlightInfoStruct)b1.Value).heading;
                heading = Math.Abs(((RecordFlightInfoStruct)a1.Value).heading - tmpHdg);
            }
            // This case covers a turn from the east side of north to the west side. For example,
            // a1 at 10 and b1 at 350 give tmpHdg 370 and a difference of 350 - 370 = -20, instead
            // of 340.
            if (((RecordFlightInfoStruct)a1.Value).heading >= 0 && ((RecordFlightInfoStruct)a1.Value).heading < 90 && ((RecordFlightInfoStruct)b1.Value).heading > 270 && ((RecordFlightInfoStruct)b1.Value).heading <= 360)
            {
                double tmpHdg = 360 + ((RecordFlightInfoStruct)a1.Value).heading;
                heading = ((RecordFlightInfoStruct)b1.Value).heading - tmpHdg;
            }
            // Bank gets no wrap handling. It is a plain difference, like all the control-surface,
            // speed and acceleration fields that follow.
            double bankDiff = ((RecordFlightInfoStruct)b1.Value).bank - ((RecordFlightInfoStruct)a1.Value).bank;
            double YOKEYPOSITIONDiff = ((RecordFlightInfoStruct)b1.Value).YOKEYPOSITION - ((RecordFlightInfoStruct)a1.Value).YOKEYPOSITION;
            double YOKEXPOSITIONDiff = ((RecordFlightInfoStruct)b1.Value).YOKEXPOSITION - ((RecordFlightInfoStruct)a1.Value).YOKEXPOSITION;

            double RUDDERPEDALPOSITIONDiff = ((RecordFlightInfoStruct)b1.Value).RUDDERPEDALPOSITION - ((RecordFlightInfoStruct)a1.Value).RUDDERPEDALPOSITION;
            double RUDDERPOSITIONDiff = ((RecordFlightInfoStruct)b1.Value).RUDDERPOSITION - ((RecordFlightInfoStruct)a1.Value).RUDDERPOSITION;
            double ELEVATORPOSITIONDiff = ((RecordFlightInfoStruct)b1.Value).ELEVATORPOSITION - ((RecordFlightInfoStruct)a1.Value).ELEVATORPOSITION;
            double AILERONPOSITIONDiff = ((RecordFlightInfoStruct)b1.Value).AILERONPOSITION - ((RecordFlightInfoStruct)a1.Value).AILERONPOSITION;

            double ELEVTRIMPOSITIONDiff = ((RecordFlightInfoStruct)b1.Value).ELEVTRIMPOSITION - ((RecordFlightInfoStruct)a1.Value).ELEVTRIMPOSITION;

            double throttleLevPos1Diff = ((RecordFlightInfoStruct)b1.Value).throttleLevPos1 - ((RecordFlightInfoStruct)a1.Value).throttleLevPos1;
            double throttleLevPos2Diff = ((RecordFlightInfoStruct)b1.Value).throttleLevPos2 - ((RecordFlightInfoStruct)a1.Value).throttleLevPos2;
            double throttleLevPos3Diff = ((RecordFlightInfoStruct)b1.Value).throttleLevPos3 - ((RecordFlightInfoStruct)a1.Value).throttleLevPos3;
            double throttleLevPos4Diff = ((RecordFlightInfoStruct)b1.Value).throttleLevPos4 - ((RecordFlightInfoStruct)a1.Value).throttleLevPos4;

            double airspeedindDiff = ((RecordFlightInfoStruct)b1.Value).airspeedind - ((RecordFlightInfoStruct)a1.Value).airspeedind;
            double velocityBodyZDiff = ((RecordFlightInfoStruct)b1.Value).velocityBodyZ - ((RecordFlightInfoStruct)a1.Value).velocityBodyZ;
            double velocityBodyXDiff = ((RecordFlightInfoStruct)b1.Value).velocityBodyX - ((RecordFlightInfoStruct)a1.Value).velocityBodyX;
            double velocityBodyYDiff = ((RecordFlightInfoStruct)b1.Value).velocityBodyY - ((RecordFlightInfoStruct)a1.Value).velocityBodyY;

            double velocityWorldZDiff = ((RecordFlightInfoStruct)b1.Value).velocityWorldZ - ((RecordFlightInfoStruct)a1.Value).velocityWorldZ;
            double velocityWorldXDiff = ((RecordFlightInfoStruct)b1.Value).velocityWorldX - ((RecordFlightInfoStruct)a1.Value).velocityWorldX;
            double velocityWorldYDiff = ((RecordFlightInfoStruct)b1.Value).velocityWorldY - ((RecordFlightInfoStruct)a1.Value).velocityWorldY;

            double accelerationWorldZDiff = ((RecordFlightInfoStruct)b1.Value).accelerationWorldZ - ((RecordFlightInfoStruct)a1.Value).accelerationWorldZ;
            double accelerationWorldXDiff = ((RecordFlightInfoStruct)b1.Value).accelerationWorldX - ((RecordFlightInfoStruct)a1.Value).accelerationWorldX;
            double accelerationWorldYDiff = ((RecordFlightInfoStruct)b1.Value).accelerationWorldY - ((RecordFlightInfoStruct)a1.Value).accelerationWorldY;

            double accelerationBodyZDiff = ((RecordFlightInfoStruct)b1.Value).accelerationBodyZ - ((RecordFlightInfoStruct)a1.Value).accelerationBodyZ;
            double accelerationBodyXDiff = ((RecordFlightInfoStruct)b1.Value).accelerationBodyX - ((RecordFlightInfoStruct)a1.Value).accelerationBodyX;
            double accelerationBodyYDiff = ((RecordFlightInfoStruct)b1.Value).accelerationBodyY - ((RecordFlightInfoStruct)a1.Value).accelerationBodyY;

            double rotVelBodyZDiff = ((RecordFlightInfoStruct)b1.Value).rotVelBodyZ - ((RecordFlightInfoStruct)a1.Value).rotVelBodyZ;
            double rotVelBodyXDiff = ((RecordFlightInfoStruct)b1.Value).rotVelBodyX - ((RecordFlightInfoStruct)a1.Value).rotVelBodyX;
            double rotVelBodyYDiff = ((RecordFlightInfoStruct)b1.Value).rotVelBodyY - ((RecordFlightInfoStruct)a1.Value).rotVelBodyY;

            double truespeedDiff = ((RecordFlightInfoStruct)b1.Value).truespeed - ((RecordFlightInfoStruct)a1.Value).truespeed;
            double verticalspeedDiff = ((RecordFlightInfoStruct)b1.Value).verticalspeed - ((RecordFlightInfoStruct)a1.Value).verticalspeed;
            // deltaheading is interpolated as a plain difference, with none of the wrap handling
            // that heading receives.
            double deltaheadingDiff = ((RecordFlightInfoStruct)b1.Value).deltaheading - ((RecordFlightInfoStruct)a1.Value).deltaheading;
            double truespeedcalibrateDiff = ((RecordFlightInfoStruct)b1.Value).truespeedcalibrate - ((RecordFlightInfoStruct)a1.Value).truespeedcalibrate;

            double rotAccBodyZDiff = ((RecordFlightInfoStruct)b1.Value).rotAccBodyZ - ((RecordFlightInfoStruct)a1.Value).rotAccBodyZ;
            double rotAccBodyXDiff = ((RecordFlightInfoStruct)b1.Value).rotAccBodyX - ((RecordFlightInfoStruct)a1.Value).rotAccBodyX;
            double rotAccBodyYDiff = ((RecordFlightInfoStruct)b1.Value).rotAccBodyY - ((RecordFlightInfoStruct)a1.Value).rotAccBodyY;

            double flapsPercDiff = ((RecordFlightInfoStruct)b1.Value).flapsPerc - ((RecordFlightInfoStruct)a1.Value).flapsPerc;

            double wingflex1Diff = ((RecordFlightInfoStruct)b1.Value).wingflex1 - ((RecordFlightInfoStruct)a1.Value).wingflex1;
            double wingflex2Diff = ((RecordFlightInfoStruct)b1.Value).wingflex2 - ((RecordFlightInfoStruct)a1.Value).wingflex2;

            double eng1N1CorrectDiff = ((RecordFlightInfoStruct)b1.Value).eng1N1Correct - ((RecordFlightInfoStruct)a1.Value).eng1N1Correct;
            double eng2N1CorrectDiff = ((RecordFlightInfoStruct)b1.Value).eng2N1Correct - ((RecordFlightInfoStruct)a1.Value).eng2N1Correct;

            double eng1N2CorrectDiff = ((RecordFlightInfoStruct)b1.Value).eng1N2Correct - ((RecordFlightInfoStruct)a1.Value).eng1N2Correct;
            double eng2N2CorrectDiff = ((RecordFlightInfoStruct)b1.Value).eng2N2Correct - ((RecordFlightInfoStruct)a1.Value).eng2N2Correct;

            double eng3N1CorrectDiff = ((RecordFlightInfoStruct)b1.Value).eng3N1Correct - ((RecordFlightInfoStruct)a1.Value).eng3N1Correct;
            double eng4N1CorrectDiff = ((RecordFlightInfoStruct)b1.Value).eng4N1Correct - ((RecordFlightInfoStruct)a1.Value).eng4N1Correct;

            double eng3N2CorrectDiff = ((RecordFlightInfoStruct)b1.Value).eng3N2Correct - ((RecordFlightInfoStruct)a1.Value).eng3N2Correct;
            double eng4N2CorrectDiff = ((RecordFlightInfoStruct)b1.Value).eng4N2Correct - ((RecordFlightInfoStruct)a1.Value).eng4N2Correct;

            // These four differences subtract a1's TurbEngN2 value, matching the later additions
            // that start from a1's TurbEngN2 value.
            double eng1TurbEngN2Diff = ((RecordFlightInfoStruct)b1.Value).eng1TurbEngN2 - ((RecordFlightInfoStruct)a1.Value).eng1TurbEngN2;
            double eng2TurbEngN2Diff = ((RecordFlightInfoStruct)b1.Value).eng2TurbEngN2 - ((RecordFlightInfoStruct)a1.Value).eng2TurbEngN2;
            double eng3TurbEngN2Diff = ((RecordFlightInfoStruct)b1.Value).eng3TurbEngN2 - ((RecordFlightInfoStruct)a1.Value).eng3TurbEngN2;
            double eng4TurbEngN2Diff = ((RecordFlightInfoStruct)b1.Value).eng4TurbEngN2 - ((RecordFlightInfoStruct)a1.Value).eng4TurbEngN2;

            // These four differences subtract a1's TurbEngN1 value, in the same way as the N2
            // differences above.
            double eng1TurbEngN1Diff = ((RecordFlightInfoStruct)b1.Value).eng1TurbEngN1 - ((RecordFlightInfoStruct)a1.Value).eng1TurbEngN1;
            double eng2TurbEngN1Diff = ((RecordFlightInfoStruct)b1.Value).eng2TurbEngN1 - ((RecordFlightInfoStruct)a1.Value).eng2TurbEngN1;
            double eng3TurbEngN1Diff = ((RecordFlightInfoStruct)b1.Value).eng3TurbEngN1 - ((RecordFlightInfoStruct)a1.Value).eng3TurbEngN1;
            double eng4TurbEngN1Diff = ((RecordFlightInfoStruct)b1.Value).eng4TurbEngN1 - ((RecordFlightInfoStruct)a1.Value).eng4TurbEngN1;

            // i_increments is the fraction of each difference added per step. The loop sets it to
            // 1/addedSamples whenever the loop gets past its first check, so the values set before
            // the loop reach the final block only when the loop body never gets that far.
            double i_increments;
            // targetFrameRateValue is a double divisor, so zero gives infinity rather than an
            // exception.
            i_increments = 1 / targetFrameRateValue;

            // The literal "KML" is the only FCRType value given special handling. Any other value
            // keeps the frame-rate step.
            if (FCRType == "KML")
            {   i_increments = 1 / (2 * Math.Round(addedSamples, 1));

                // The real gap between the two records, in seconds, decides whether the sample
                // count is recomputed.
                TimeSpan tsNew = (DateTime)b1.Key - (DateTime)a1.Key;
                double checkTshold = tsNew.TotalSeconds;
                // For gaps of a second or more, the caller's addedSamples is replaced. Shorter
                // gaps keep the value passed in.
                if (checkTshold >= 1)
                {
                    // For example, a 1.5 s gap at 20 per second gives 30 samples and a step of
                    // 1/30. This also changes the loop bound below.
                    addedSamples = checkTshold * targetFrameRateValue;
                    i_increments = 1 / addedSamples;
                }
            }

            int k;
            // The loop runs at most as many times as the smallest whole number not below
            // addedSamples. It ends early on a break from the end-of-gap branch.
            for (k = 0; k < addedSamples; k++)            
            {   if (addedSamples < 1)
                { break; }
                // Each step adds diff/addedSamples to the current a1 value. For example, a
                // latitude difference of 0.003 with 3 samples moves latitude by 0.001 per step.
                i_increments = 1 / addedSamples;

                // The candidate time is one slice after the current a1. For example, with a1 at 0
                // ms, b1 at 100 ms and a 40 ms slice, steps at 40 and 80 go to the normal insert,
                // and the third (120 ms) enters this branch.
                DateTime to = (DateTime)a1.Key;
                to = to.AddMilliseconds(targettimeSlice);
                if (to >= endOfTimeSlice)
                {   double latdiff1 = Math.Abs(((RecordFlightInfoStruct)a1.Value).latitude);
                    double latdiff2 = ((RecordFlightInfoStruct)b1.Value).latitude - (((RecordFlightInfoStruct)a1.Value).latitude + (i_increments * latdiff));

                    double londiff1 = Math.Abs(((RecordFlightInfoStruct)a1.Value).longitude);
                    double londiff2 = ((RecordFlightInfoStruct)b1.Value).longitude - (((RecordFlightInfoStruct)a1.Value).longitude + (i_increments * londiff));
                    // This traces as follows: a1 latitude 10, b1 latitude 10.003, step 0.001 gives
                    // latdiff2 = 0.002. Then 10 >= 0.002 holds and the branch is taken. If neither
                    // comparison holds, control falls through to the normal insert below.
                    if (latdiff1 >= latdiff2 ||
                        londiff1 >= londiff2)
                    {   DictionaryEntry hashClonetoUpd = default(DictionaryEntry);
                        // This fetches the record currently stored under b1's time. It becomes the
                        // base that is overwritten and moved.
                        if (hashClone[endOfTimeSlice] != null)
                        {   hashClonetoUpd = new DictionaryEntry(endOfTimeSlice, (RecordFlightInfoStruct)hashClone[endOfTimeSlice]);
                        }

                        // A default DictionaryEntry has a null Key, so this detects a missing
                        // record at b1's time. continue leaves a1 unchanged, so each remaining
                        // iteration repeats the same test and inserts nothing.
                        if (hashClonetoUpd.Key == null)
                        {
                            continue;
                        }                               

                        // These are the values one step past the current a1, computed the same way
                        // as in the normal insert below.
                        double latn = ((RecordFlightInfoStruct)a1.Value).latitude + (i_increments * latdiff);
                        double lonn = ((RecordFlightInfoStruct)a1.Value).longitude + (i_increments * londiff);
                        // This records the new time for the next call's resume check. The final
                        // block after the loop replaces it.
                        a1ToFind = ((DateTime)a1.Key).AddMilliseconds(targettimeSlice);
                        DateTime dt1 = a1ToFind;
                        double alt = ((RecordFlightInfoStruct)a1.Value).altitude + (i_increments * altDiff2);
                        double alt2 = ((RecordFlightInfoStruct)a1.Value).groundAltitude + (i_increments * altDiff);
                        double pitchn = ((RecordFlightInfoStruct)a1.Value).pitch + (i_increments * pitchDiff);
                        // heading holds the wrap-corrected difference, so a turn across north
                        // moves toward 0 or 360 rather than the long way round.
                        double headingn = ((RecordFlightInfoStruct)a1.Value).heading + (i_increments * heading);
                        // This folds the result into the 0 to 360 range. For example, -5 becomes 5
                        // and then 355. An exact 0 becomes 360, and the check below turns that
                        // back into 0.
                        if (headingn <= 0)
                        {   if (headingn < 0)
                            {   headingn *= -1;// subtract from 360
                            }
                            headingn = 360 - headingn;
                        }
                        // A single subtraction folds values just past a full turn. For example,
                        // 362 becomes 2.
                        if (headingn >= 360)
                        {   headingn = headingn - 360;
                        }
                        double bankn = ((RecordFlightInfoStruct)a1.Value).bank + (i_increments * bankDiff);
                        double YOKEYPOSITION = ((RecordFlightInfoStruct)a1.Value).YOKEYPOSITION + (i_increments * YOKEYPOSITIONDiff);
                        double YOKEXPOSITION = ((RecordFlightInfoStruct)a1.Value).YOKEXPOSITION + (i_increments * YOKEXPOSITIONDiff);
                        double RUDDERPEDALPOSITION = ((RecordFlightInfoStruct)a1.Value).RUDDERPEDALPOSITION + (i_increments * RUDDERPEDALPOSITIONDiff);
                        double RUDDERPOSITION = ((RecordFlightInfoStruct)a1.Value).RUDDERPOSITION + (i_increments * RUDDERPOSITIONDiff);
                        double ELEVATORPOSITION = ((RecordFlightInfoStruct)a1.Value).ELEVATORPOSITION + (i_increments * ELEVATORPOSITIONDiff);
                        double AILERONPOSITION = ((RecordFlightInfoStruct)a1.Value).AILERONPOSITION + (i_increments * AILERONPOSITIONDiff);
                        double ELEVTRIMPOSITION = ((RecordFlightInfoStruct)a1.Value).ELEVTRIMPOSITION + (i_increments * ELEVTRIMPOSITIONDiff);
                        double throttleLevPos1 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos1 + (i_increments * throttleLevPos1Diff);
                        double throttleLevPos2 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos2 + (i_increments * throttleLevPos2Diff);
                        double throttleLevPos3 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos3 + (i_increments * throttleLevPos3Diff);
                        double throttleLevPos4 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos4 + (i_increments * throttleLevPos4Diff);
                        double airspeedind = ((RecordFlightInfoStruct)a1.Value).airspeedind + (i_increments * airspeedindDiff);
                        double velocityBodyZ = ((RecordFlightInfoStruct)a1.Value).velocityBodyZ + (i_increments * velocityBodyZDiff);
                        double velocityBodyX = ((RecordFlightInfoStruct)a1.Value).velocityBodyX + (i_increments * velocityBodyXDiff);
                        double velocityBodyY = ((RecordFlightInfoStruct)a1.Value).velocityBodyY + (i_increments * velocityBodyYDiff);
                        double velocityWorldZ = ((RecordFlightInfoStruct)a1.Value).velocityWorldZ + (i_increments * velocityWorldZDiff);
                        double velocityWorldX = ((RecordFlightInfoStruct)a1.Value).velocityWorldX + (i_increments * velocityWorldXDiff);
                        double velocityWorldY = ((RecordFlightInfoStruct)a1.Value).velocityWorldY + (i_increments * velocityWorldYDiff);
                        double accelerationWorldZ = ((RecordFlightInfoStruct)a1.Value).accelerationWorldZ + (i_increments * accelerationWorldZDiff);
                        double accelerationWorldX = ((RecordFlightInfoStruct)a1.Value).accelerationWorldX + (i_increments * accelerationWorldXDiff);
                        double accelerationWorldY = ((RecordFlightInfoStruct)a1.Value).accelerationWorldY + (i_increments * accelerationWorldYDiff);
                        double accelerationBodyZ = ((RecordFlightInfoStruct)a1.Value).accelerationBodyZ + (i_increments * accelerationBodyZDiff);
                        double accelerationBodyX = ((RecordFlightInfoStruct)a1.Value).accelerationBodyX + (i_increments * accelerationBodyXDiff);
                        double accelerationBodyY = ((RecordFlightInfoStruct)a1.Value).accelerationBodyY + (i_increments * accelerationBodyYDiff);
                        double rotVelBodyZ = ((RecordFlightInfoStruct)a1.Value).rotVelBodyZ + (i_increments * rotVelBodyZDiff);
                        double rotVelBodyX = ((RecordFlightInfoStruct)a1.Value).rotVelBodyX + (i_increments * rotVelBodyXDiff);
                        double rotVelBodyY = ((RecordFlightInfoStruct)a1.Value).rotVelBodyY + (i_increments * rotVelBodyYDiff);
                        double truespeed = ((RecordFlightInfoStruct)a1.Value).truespeed + (i_increments * truespeedDiff);
                        double verticalspeed = ((RecordFlightInfoStruct)a1.Value).verticalspeed + (i_increments * verticalspeedDiff);
                        double deltaheading = ((RecordFlightInfoStruct)a1.Value).deltaheading + (i_increments * deltaheadingDiff);
                        double truespeedcalibrate = ((RecordFlightInfoStruct)a1.Value).truespeedcalibrate + (i_increments * truespeedcalibrateDiff);
                        double rotAccBodyZ = ((RecordFlightInfoStruct)a1.Value).rotAccBodyZ + (i_increments * rotAccBodyZDiff);
                        double rotAccBodyX = ((RecordFlightInfoStruct)a1.Value).rotAccBodyX + (i_increments * rotAccBodyXDiff);
                        double rotAccBodyY = ((RecordFlightInfoStruct)a1.Value).rotAccBodyY + (i_increments * rotAccBodyYDiff);
                        double flapsPerc = ((RecordFlightInfoStruct)a1.Value).flapsPerc + (i_increments * flapsPercDiff);
                        double eng1N1Correct = ((RecordFlightInfoStruct)a1.Value).eng1N1Correct + (i_increments * eng1N1CorrectDiff);
                        double eng2N1Correct = ((RecordFlightInfoStruct)a1.Value).eng2N1Correct + (i_increments * eng2N1CorrectDiff);
                        double eng3N1Correct = ((RecordFlightInfoStruct)a1.Value).eng3N1Correct + (i_increments * eng3N1CorrectDiff);
                        double eng4N1Correct = ((RecordFlightInfoStruct)a1.Value).eng4N1Correct + (i_increments * eng4N1CorrectDiff);

                        double eng1N2Correct = ((RecordFlightInfoStruct)a1.Value).eng1N2Correct + (i_increments * eng1N2CorrectDiff);
                        double eng2N2Correct = ((RecordFlightInfoStruct)a1.Value).eng2N2Correct + (i_increments * eng2N2CorrectDiff);
                        double eng3N2Correct = ((RecordFlightInfoStruct)a1.Value).eng3N2Correct + (i_increments * eng3N2CorrectDiff);
                        double eng4N2Correct = ((RecordFlightInfoStruct)a1.Value).eng4N2Correct + (i_increments * eng4N2CorrectDiff);

                        double eng1TurbEngN2 = ((RecordFlightInfoStruct)a1.Value).eng1TurbEngN2 + (i_increments * eng1TurbEngN2Diff);

                        double eng1TurbEngN1 = ((RecordFlightInfoStruct)a1.Value).eng1TurbEngN1 + (i_increments * eng1TurbEngN1Diff);

                        double wingflex1 = ((RecordFlightInfoStruct)a1.Value).wingflex1 + (i_increments * wingflex1Diff);
                        double wingflex2 = ((RecordFlightInfoStruct)a1.Value).wingflex2 + (i_increments * wingflex2Diff);

                        if (dt1.Millisecond == 411 || dt1.Millisecond == 395)
                        {   System.Console.Write("");
                        }

                        RecordFlightInfoStruct rfis;
                        // The base is b1's stored record. Any field not assigned below keeps b1's
                        // value.
                        rfis = (RecordFlightInfoStruct)hashClonetoUpd.Value;

                        rfis.eng1N1Correct = eng1N1Correct;
                        rfis.eng2N1Correct = eng2N1Correct;
                        rfis.eng3N1Correct = eng3N1Correct;
                        rfis.eng4N1Correct = eng4N1Correct;

                        rfis.eng1N2Correct = eng1N2Correct;
                        rfis.eng2N2Correct = eng2N2Correct;
                        rfis.eng3N2Correct = eng3N2Correct;
                        rfis.eng4N2Correct = eng4N2Correct;

                        // Engines 2 to 4 receive engine 1's interpolated TurbEngN2 value rather
                        // than their own.
                        rfis.eng1TurbEngN2 = eng1TurbEngN2;
                        rfis.eng2TurbEngN2 = eng1TurbEngN2;
                        rfis.eng3TurbEngN2 = eng1TurbEngN2;
                        rfis.eng4TurbEngN2 = eng1TurbEngN2;

                        // Likewise, all four TurbEngN1 fields take engine 1's interpolated value.
                        rfis.eng1TurbEngN1 = eng1TurbEngN1;
                        rfis.eng2TurbEngN1 = eng1TurbEngN1;
                        rfis.eng3TurbEngN1 = eng1TurbEngN1;
                        rfis.eng4TurbEngN1 = eng1TurbEngN1;

                        rfis.wingflex1 = wingflex1;
                        rfis.wingflex2 = wingflex2;

                        rfis.latitude = latn;
                        rfis.longitude = lonn;
                        rfis.altitude = alt;
                        rfis.groundAltitude = alt2;
                        rfis.pitch = pitchn;
                        rfis.heading = headingn;

                        rfis.bank = bankn;
                        rfis.YOKEYPOSITION = YOKEYPOSITION;
                        rfis.YOKEXPOSITION = YOKEXPOSITION;
                        rfis.RUDDERPEDALPOSITION = RUDDERPEDALPOSITION;

                        rfis.RUDDERPOSITION = RUDDERPOSITION;
                        rfis.ELEVATORPOSITION = ELEVATORPOSITION;
                        rfis.AILERONPOSITION = AILERONPOSITION;
                        rfis.ELEVTRIMPOSITION = ELEVTRIMPOSITION;

                        // spoilerLevPercent is copied from a1 unchanged rather than interpolated.
                        rfis.spoilerLevPercent = ((RecordFlightInfoStruct)a1.Value).spoilerLevPercent;
                        rfis.throttleLevPos1 = throttleLevPos1;
                        rfis.throttleLevPos2 = throttleLevPos2;
                        rfis.throttleLevPos3 = throttleLevPos3;
                        rfis.throttleLevPos4 = throttleLevPos4;

                        rfis.airspeedind = airspeedind;
                        rfis.velocityBodyZ = velocityBodyZ;
                        rfis.velocityBodyX = velocityBodyX;
                        rfis.velocityBodyY = velocityBodyY;

                        rfis.velocityWorldZ = velocityWorldZ;
                        rfis.velocityWorldX = velocityWorldX;
                        rfis.velocityWorldY = velocityWorldY;

                        rfis.accelerationWorldZ = accelerationWorldZ;
                        rfis.accelerationWorldX = accelerationWorldX;
                        rfis.accelerationWorldY = accelerationWorldY;

                        rfis.accelerationBodyZ = accelerationBodyZ;
                        rfis.accelerationBodyX = accelerationBodyX;
                        rfis.accelerationBodyY = accelerationBodyY;
                        rfis.rotVelBodyZ = rotVelBodyZ;
                        rfis.rotVelBodyX = rotVelBodyX;
                        rfis.rotVelBodyY = rotVelBodyY;

                        rfis.truespeed = truespeed;
                        rfis.verticalspeed = verticalspeed;
                        rfis.deltaheading = deltaheading;
                        rfis.truespeedcalibrate = truespeedcalibrate;

                        rfis.rotAccBodyZ = rotAccBodyZ;
                        rfis.rotAccBodyX = rotAccBodyX;
                        rfis.rotAccBodyY = rotAccBodyY;
                        // verticalspeed and deltaheading are assigned a second time here with the
                        // same values as above, so the result does not change.
                        rfis.verticalspeed = verticalspeed;
                        rfis.deltaheading = deltaheading;
                        rfis.flapsPerc = flapsPerc;

                        // The record at b1's time is removed, then added again under dt1. Only
                        // b1's key is removed, so Hashtable.Add throws ArgumentException if dt1
                        // differs from it and is already a key.
                        if (hashClone.ContainsKey(hashClonetoUpd.Key))
                        { hashClone.Remove(hashClonetoUpd.Key);
                        }
                        hashClone.Add(dt1, rfis);
                        // The moved record becomes the new a1. The block after the loop steps once
                        // more from here.
                        a1 = new DictionaryEntry(dt1, rfis);
                        ifMatched = true;
                        // This leaves the loop, so a matched end of gap writes exactly one moved
                        // record.
                        break;
                    }
                }
                // This point is reached only when the end-of-gap branch neither moved a record nor
                // skipped the iteration. Clearing the field stops a later call from resuming at an
                // old time.
                a1ToFind = DateTime.MinValue;

                // These values are one step past the current a1. Because a1 advances each
                // iteration, after n steps a field stands at the start value plus n times the
                // step.
                double latn1 = ((RecordFlightInfoStruct)a1.Value).latitude + (i_increments * latdiff);
                double lonn1 = ((RecordFlightInfoStruct)a1.Value).longitude + (i_increments * londiff);
                DateTime to11 = (DateTime)a1.Key;
                // dt2 is the key for the new sample. It can be at or past b1's time when the
                // end-of-gap test did not hold.
                DateTime dt2 = to11.AddMilliseconds(targettimeSlice);
                double alt1 = ((RecordFlightInfoStruct)a1.Value).altitude + (i_increments * altDiff2);
                double alt21 = ((RecordFlightInfoStruct)a1.Value).groundAltitude + (i_increments * altDiff);
                double pitchn1 = ((RecordFlightInfoStruct)a1.Value).pitch + (i_increments * pitchDiff);
                double headingn1 = ((RecordFlightInfoStruct)a1.Value).heading + (i_increments * heading);
                // This uses the same heading fold as the end-of-gap branch. For example, 360.4
                // becomes 0.4.
                if (headingn1 <= 0)
                {   if (headingn1 < 0)
                    {   headingn1 *= -1;
                    }
                    headingn1 = 360 - headingn1;
                }
                if (headingn1 >= 360)
                {   headingn1 = headingn1 - 360;
                }
                double bankn1 = ((RecordFlightInfoStruct)a1.Value).bank + (i_increments * bankDiff);
                double YOKEYPOSITION1 = ((RecordFlightInfoStruct)a1.Value).YOKEYPOSITION + (i_increments * YOKEYPOSITIONDiff);
                double YOKEXPOSITION1 = ((RecordFlightInfoStruct)a1.Value).YOKEXPOSITION + (i_increments * YOKEXPOSITIONDiff);
                double RUDDERPEDALPOSITION1 = ((RecordFlightInfoStruct)a1.Value).RUDDERPEDALPOSITION + (i_increments * RUDDERPEDALPOSITIONDiff);
                double RUDDERPOSITION1 = ((RecordFlightInfoStruct)a1.Value).RUDDERPOSITION + (i_increments * RUDDERPOSITIONDiff);
                double ELEVATORPOSITION1 = ((RecordFlightInfoStruct)a1.Value).ELEVATORPOSITION + (i_increments * ELEVATORPOSITIONDiff);
                double AILERONPOSITION1 = ((RecordFlightInfoStruct)a1.Value).AILERONPOSITION + (i_increments * AILERONPOSITIONDiff);
                double ELEVTRIMPOSITION1 = ((RecordFlightInfoStruct)a1.Value).ELEVTRIMPOSITION + (i_increments * ELEVTRIMPOSITIONDiff);
                double throttleLevPos11 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos1 + (i_increments * throttleLevPos1Diff);
                double throttleLevPos21 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos2 + (i_increments * throttleLevPos2Diff);
                double throttleLevPos31 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos3 + (i_increments * throttleLevPos3Diff);
                double throttleLevPos41 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos4 + (i_increments * throttleLevPos4Diff);
                double airspeedind1 = ((RecordFlightInfoStruct)a1.Value).airspeedind + (i_increments * airspeedindDiff);
                double velocityBodyZ1 = ((RecordFlightInfoStruct)a1.Value).velocityBodyZ + (i_increments * velocityBodyZDiff);
                double velocityBodyX1 = ((RecordFlightInfoStruct)a1.Value).velocityBodyX + (i_increments * velocityBodyXDiff);
                double velocityBodyY1 = ((RecordFlightInfoStruct)a1.Value).velocityBodyY + (i_increments * velocityBodyYDiff);
                double velocityWorldZ1 = ((RecordFlightInfoStruct)a1.Value).velocityWorldZ + (i_increments * velocityWorldZDiff);
                double velocityWorldX1 = ((RecordFlightInfoStruct)a1.Value).velocityWorldX + (i_increments * velocityWorldXDiff);
                double velocityWorldY1 = ((RecordFlightInfoStruct)a1.Value).velocityWorldY + (i_increments * velocityWorldYDiff);
                double accelerationWorldZ1 = ((RecordFlightInfoStruct)a1.Value).accelerationWorldZ + (i_increments * accelerationWorldZDiff);
                double accelerationWorldX1 = ((RecordFlightInfoStruct)a1.Value).accelerationWorldX + (i_increments * accelerationWorldXDiff);
                double accelerationWorldY1 = ((RecordFlightInfoStruct)a1.Value).accelerationWorldY + (i_increments * accelerationWorldYDiff);
                double accelerationBodyZ1 = ((RecordFlightInfoStruct)a1.Value).accelerationBodyZ + (i_increments * accelerationBodyZDiff);
                double accelerationBodyX1 = ((RecordFlightInfoStruct)a1.Value).accelerationBodyX + (i_increments * accelerationBodyXDiff);
                double accelerationBodyY1 = ((RecordFlightInfoStruct)a1.Value).accelerationBodyY + (i_increments * accelerationBodyYDiff);
                double rotVelBodyZ1 = ((RecordFlightInfoStruct)a1.Value).rotVelBodyZ + (i_increments * rotVelBodyZDiff);
                double rotVelBodyX1 = ((RecordFlightInfoStruct)a1.Value).rotVelBodyX + (i_increments * rotVelBodyXDiff);
                double rotVelBodyY1 = ((RecordFlightInfoStruct)a1.Value).rotVelBodyY + (i_increments * rotVelBodyYDiff);
                double truespeed1 = ((RecordFlightInfoStruct)a1.Value).truespeed + (i_increments * truespeedDiff);
                double verticalspeed1 = ((RecordFlightInfoStruct)a1.Value).verticalspeed + (i_increments * verticalspeedDiff);
                double deltaheading1 = ((RecordFlightInfoStruct)a1.Value).deltaheading + (i_increments * deltaheadingDiff);
                double truespeedcalibrate1 = ((RecordFlightInfoStruct)a1.Value).truespeedcalibrate + (i_increments * truespeedcalibrateDiff);
                double rotAccBodyZ1 = ((RecordFlightInfoStruct)a1.Value).rotAccBodyZ + (i_increments * rotAccBodyZDiff);
                double rotAccBodyX1 = ((RecordFlightInfoStruct)a1.Value).rotAccBodyX + (i_increments * rotAccBodyXDiff);
                double rotAccBodyY1 = ((RecordFlightInfoStruct)a1.Value).rotAccBodyY + (i_increments * rotAccBodyYDiff);
                double flapsPerc1 = ((RecordFlightInfoStruct)a1.Value).flapsPerc + (i_increments * flapsPercDiff);
                double eng1N1Correct1 = ((RecordFlightInfoStruct)a1.Value).eng1N1Correct + (i_increments * eng1N1CorrectDiff);
                double eng2N1Correct1 = ((RecordFlightInfoStruct)a1.Value).eng2N1Correct + (i_increments * eng2N1CorrectDiff);
                double eng3N1Correct1 = ((RecordFlightInfoStruct)a1.Value).eng3N1Correct + (i_increments * eng3N1CorrectDiff);
                double eng4N1Correct1 = ((RecordFlightInfoStruct)a1.Value).eng4N1Correct + (i_increments * eng4N1CorrectDiff);
                double eng1N2Correct1 = ((RecordFlightInfoStruct)a1.Value).eng1N2Correct + (i_increments * eng1N2CorrectDiff);
                double eng2N2Correct1 = ((RecordFlightInfoStruct)a1.Value).eng2N2Correct + (i_increments * eng2N2CorrectDiff);
                double eng3N2Correct1 = ((RecordFlightInfoStruct)a1.Value).eng3N2Correct + (i_increments * eng3N2CorrectDiff);
                double eng4N2Correct1 = ((RecordFlightInfoStruct)a1.Value).eng4N2Correct + (i_increments * eng4N2CorrectDiff);
                double eng1TurbEngN21 = ((RecordFlightInfoStruct)a1.Value).eng1TurbEngN2 + (i_increments * eng1TurbEngN2Diff);
                double eng1TurbEngN11 = ((RecordFlightInfoStruct)a1.Value).eng1TurbEngN1 + (i_increments * eng1TurbEngN1Diff);
                double wingflex11 = ((RecordFlightInfoStruct)a1.Value).wingflex1 + (i_increments * wingflex1Diff);
                double wingflex21 = ((RecordFlightInfoStruct)a1.Value).wingflex2 + (i_increments * wingflex2Diff);

                if (dt2.Millisecond == 411 || dt2.Millisecond == 395)
                {   System.Console.Write("");
                }

                RecordFlightInfoStruct rfis1;

                // ifMatched is set only just before the break, so this condition holds every time
                // this line is reached.
                if (!ifMatched)
                { rfis1 = (RecordFlightInfoStruct)a1.Value;

                    rfis1.eng1N1Correct = eng1N1Correct1;
                    rfis1.eng2N1Correct = eng2N1Correct1;
                    rfis1.eng3N1Correct = eng3N1Correct1;
                    rfis1.eng4N1Correct = eng4N1Correct1;

                    rfis1.eng1N2Correct = eng1N2Correct1;
                    rfis1.eng2N2Correct = eng2N2Correct1;
                    rfis1.eng3N2Correct = eng3N2Correct1;
                    rfis1.eng4N2Correct = eng4N2Correct1;

                    // As in the end-of-gap branch, engines 2 to 4 take engine 1's TurbEngN2 and
                    // TurbEngN1 values.
                    rfis1.eng1TurbEngN2 = eng1TurbEngN21;
                    rfis1.eng2TurbEngN2 = eng1TurbEngN21;
                    rfis1.eng3TurbEngN2 = eng1TurbEngN21;
                    rfis1.eng4TurbEngN2 = eng1TurbEngN21;

                    rfis1.eng1TurbEngN1 = eng1TurbEngN11;
                    rfis1.eng2TurbEngN1 = eng1TurbEngN11;
                    rfis1.eng3TurbEngN1 = eng1TurbEngN11;
                    rfis1.eng4TurbEngN1 = eng1TurbEngN11;

                    rfis1.wingflex1 = wingflex11;
                    rfis1.wingflex2 = wingflex21;

                    rfis1.latitude = latn1;
                    rfis1.longitude = lonn1;

                    rfis1.altitude = alt1;
                    rfis1.groundAltitude = alt21;
                    rfis1.pitch = pitchn1;
                    rfis1.heading = headingn1;
                    rfis1.bank = bankn1;
                    rfis1.YOKEYPOSITION = YOKEYPOSITION1;
                    rfis1.YOKEXPOSITION = YOKEXPOSITION1;
                    rfis1.RUDDERPEDALPOSITION = RUDDERPEDALPOSITION1;

                    rfis1.RUDDERPOSITION = RUDDERPOSITION1;
                    rfis1.ELEVATORPOSITION = ELEVATORPOSITION1;
                    rfis1.AILERONPOSITION = AILERONPOSITION1;
                    rfis1.ELEVTRIMPOSITION = ELEVTRIMPOSITION1;

                    rfis1.spoilerLevPercent = ((RecordFlightInfoStruct)a1.Value).spoilerLevPercent;
                    rfis1.throttleLevPos1 = throttleLevPos11;
                    rfis1.throttleLevPos2 = throttleLevPos21;
                    rfis1.throttleLevPos3 = throttleLevPos31;
                    rfis1.throttleLevPos4 = throttleLevPos41;
                    rfis1.airspeedind = airspeedind1;
                    rfis1.velocityBodyZ = velocityBodyZ1;
                    rfis1.velocityBodyX = velocityBodyX1;
                    rfis1.velocityBodyY = velocityBodyY1;
                    rfis1.velocityWorldZ = velocityWorldZ1;
                    rfis1.velocityWorldX = velocityWorldX1;
                    rfis1.velocityWorldY = velocityWorldY1;
                    rfis1.accelerationWorldZ = accelerationWorldZ1;
                    rfis1.accelerationWorldX = accelerationWorldX1;
                    rfis1.accelerationWorldY = accelerationWorldY1;
                    rfis1.accelerationBodyZ = accelerationBodyZ1;
                    rfis1.accelerationBodyX = accelerationBodyX1;
                    rfis1.accelerationBodyY = accelerationBodyY1;
                    rfis1.rotVelBodyZ = rotVelBodyZ1;
                    rfis1.rotVelBodyX = rotVelBodyX1;
                    rfis1.rotVelBodyY = rotVelBodyY1;
                    rfis1.truespeed = truespeed1;
                    rfis1.verticalspeed = verticalspeed1;
                    rfis1.deltaheading = deltaheading1;
                    rfis1.truespeedcalibrate = truespeedcalibrate1;
                    rfis1.rotAccBodyZ = rotAccBodyZ1;
                    rfis1.rotAccBodyX = rotAccBodyX1;
                    rfis1.rotAccBodyY = rotAccBodyY1;
                    rfis1.verticalspeed = verticalspeed1;
                    rfis1.deltaheading = deltaheading1;
                    rfis1.flapsPerc = flapsPerc1;

                    // Removing first lets an existing record at dt2 be replaced, instead of
                    // Hashtable.Add throwing on the duplicate key.
                    if (hashClone.ContainsKey(dt2))
                    { hashClone.Remove(dt2);
                    }
                    hashClone.Add(dt2, rfis1);
                    // toUpdRec and a1 both point to the new sample. The next iteration steps from
                    // here, and the block after the loop starts from it.
                    toUpdRec = new DictionaryEntry(dt2, rfis1);
                    a1 = toUpdRec;
                }             
            }            
            // toUpdRec starts as b1 and is only ever given the key dt2 or b1's key. The check
            // therefore fails only if such a key is DateTime.MinValue.
            if ((DateTime)toUpdRec.Key != DateTime.MinValue)
            {   if (hashClone[b1.Key] != null)
                {   toUpdRec = new DictionaryEntry(b1.Key, (RecordFlightInfoStruct)hashClone[b1.Key]);
                }
                // This takes one more step from the final a1, using whatever i_increments the loop
                // last set.
                double latn2 = ((RecordFlightInfoStruct)a1.Value).latitude + (i_increments * latdiff);
                double lonn2 = ((RecordFlightInfoStruct)a1.Value).longitude + (i_increments * londiff);
                // This replaces any value set inside the loop. On return, a1ToFind is the final a1
                // time plus one slice, and the next call resumes there if that record exists.
                a1ToFind = ((DateTime)a1.Key).AddMilliseconds(targettimeSlice);

                double alt2 = ((RecordFlightInfoStruct)a1.Value).altitude + (i_increments * altDiff2);
                double alt3 = ((RecordFlightInfoStruct)a1.Value).groundAltitude + (i_increments * altDiff);
                double pitchn2 = ((RecordFlightInfoStruct)a1.Value).pitch + (i_increments * pitchDiff);
                // This is the same heading fold as in the loop. For example, a start of 10, a
                // difference of -20 and a step of 0.5 give 0, then 360, then 0.
                double headingn2 = ((RecordFlightInfoStruct)a1.Value).heading + (i_increments * heading);
                if (headingn2 <= 0)
                {   if (headingn2 < 0)
                    {   headingn2 *= -1;
                    }
                    headingn2 = 360 - headingn2;
                }
                if (headingn2 >= 360)
                {   headingn2 = headingn2 - 360;
                }
                double bankn2 = ((RecordFlightInfoStruct)a1.Value).bank + (i_increments * bankDiff);
                double YOKEYPOSITION2 = ((RecordFlightInfoStruct)a1.Value).YOKEYPOSITION + (i_increments * YOKEYPOSITIONDiff);
                double YOKEXPOSITION2 = ((RecordFlightInfoStruct)a1.Value).YOKEXPOSITION + (i_increments * YOKEXPOSITIONDiff);
                double RUDDERPEDALPOSITION2 = ((RecordFlightInfoStruct)a1.Value).RUDDERPEDALPOSITION + (i_increments * RUDDERPEDALPOSITIONDiff);
                double RUDDERPOSITION2 = ((RecordFlightInfoStruct)a1.Value).RUDDERPOSITION + (i_increments * RUDDERPOSITIONDiff);
                double ELEVATORPOSITION2 = ((RecordFlightInfoStruct)a1.Value).ELEVATORPOSITION + (i_increments * ELEVATORPOSITIONDiff);
                double AILERONPOSITION2 = ((RecordFlightInfoStruct)a1.Value).AILERONPOSITION + (i_increments * AILERONPOSITIONDiff);
                double ELEVTRIMPOSITION2 = ((RecordFlightInfoStruct)a1.Value).ELEVTRIMPOSITION + (i_increments * ELEVTRIMPOSITIONDiff);
                double throttleLevPos12 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos1 + (i_increments * throttleLevPos1Diff);
                double throttleLevPos22 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos2 + (i_increments * throttleLevPos2Diff);
                double throttleLevPos32 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos3 + (i_increments * throttleLevPos3Diff);
                double throttleLevPos42 = ((RecordFlightInfoStruct)a1.Value).throttleLevPos4 + (i_increments * throttleLevPos4Diff);
                double airspeedind2 = ((RecordFlightInfoStruct)a1.Value).airspeedind + (i_increments * airspeedindDiff);
                double velocityBodyZ2 = ((RecordFlightInfoStruct)a1.Value).velocityBodyZ + (i_increments * velocityBodyZDiff);
                double velocityBodyX2 = ((RecordFlightInfoStruct)a1.Value).velocityBodyX + (i_increments * velocityBodyXDiff);
                double velocityBodyY2 = ((RecordFlightInfoStruct)a1.Value).velocityBodyY + (i_increments * velocityBodyYDiff);
                double velocityWorldZ2 = ((RecordFlightInfoStruct)a1.Value).velocityWorldZ + (i_increments * velocityWorldZDiff);
                double velocityWorldX2 = ((RecordFlightInfoStruct)a1.Value).velocityWorldX + (i_increments * velocityWorldXDiff);
                double velocityWorldY2 = ((RecordFlightInfoStruct)a1.Value).velocityWorldY + (i_increments * velocityWorldYDiff);
                double accelerationWorldZ2 = ((RecordFlightInfoStruct)a1.Value).accelerationWorldZ + (i_increments * accelerationWorldZDiff);
                double accelerationWorldX2 = ((RecordFlightInfoStruct)a1.Value).accelerationWorldX + (i_increments * accelerationWorldXDiff);
                double accelerationWorldY2 = ((RecordFlightInfoStruct)a1.Value).accelerationWorldY + (i_increments * accelerationWorldYDiff);
                double accelerationBodyZ2 = ((RecordFlightInfoStruct)a1.Value).accelerationBodyZ + (i_increments * accelerationBodyZDiff);
                double accelerationBodyX2 = ((RecordFlightInfoStruct)a1.Value).accelerationBodyX + (i_increments * accelerationBodyXDiff);
                double accelerationBodyY2 = ((RecordFlightInfoStruct)a1.Value).accelerationBodyY + (i_increments * accelerationBodyYDiff);
                double rotVelBodyZ2 = ((RecordFlightInfoStruct)a1.Value).rotVelBodyZ + (i_increments * rotVelBodyZDiff);
                double rotVelBodyX2 = ((RecordFlightInfoStruct)a1.Value).rotVelBodyX + (i_increments * rotVelBodyXDiff);
                double rotVelBodyY2 = ((RecordFlightInfoStruct)a1.Value).rotVelBodyY + (i_increments * rotVelBodyYDiff);
                double truespeed2 = ((RecordFlightInfoStruct)a1.Value).truespeed + (i_increments * truespeedDiff);
                double verticalspeed2 = ((RecordFlightInfoStruct)a1.Value).verticalspeed + (i_increments * verticalspeedDiff);
                double deltaheading2 = ((RecordFlightInfoStruct)a1.Value).deltaheading + (i_increments * deltaheadingDiff);
                double truespeedcalibrate2 = ((RecordFlightInfoStruct)a1.Value).truespeedcalibrate + (i_increments * truespeedcalibrateDiff);
                double rotAccBodyZ2 = ((RecordFlightInfoStruct)a1.Value).rotAccBodyZ + (i_increments * rotAccBodyZDiff);
                double rotAccBodyX2 = ((RecordFlightInfoStruct)a1.Value).rotAccBodyX + (i_increments * rotAccBodyXDiff);
                double rotAccBodyY2 = ((RecordFlightInfoStruct)a1.Value).rotAccBodyY + (i_increments * rotAccBodyYDiff);
                double flapsPerc2 = ((RecordFlightInfoStruct)a1.Value).flapsPerc + (i_increments * flapsPercDiff);

                double eng1N1Correct2 = ((RecordFlightInfoStruct)a1.Value).eng1N1Correct + (i_increments * eng1N1CorrectDiff);
                double eng2N1Correct2 = ((RecordFlightInfoStruct)a1.Value).eng2N1Correct + (i_increments * eng2N1CorrectDiff);
                double eng3N1Correct2 = ((RecordFlightInfoStruct)a1.Value).eng3N1Correct + (i_increments * eng3N1CorrectDiff);
                double eng4N1Correct2 = ((RecordFlightInfoStruct)a1.Value).eng4N1Correct + (i_increments * eng4N1CorrectDiff);

                double eng1N2Correct2 = ((RecordFlightInfoStruct)a1.Value).eng1N2Correct + (i_increments * eng1N2CorrectDiff);
                double eng2N2Correct2 = ((RecordFlightInfoStruct)a1.Value).eng2N2Correct + (i_increments * eng2N2CorrectDiff);
                double eng3N2Correct2 = ((RecordFlightInfoStruct)a1.Value).eng3N2Correct + (i_increments * eng3N2CorrectDiff);
                double eng4N2Correct2 = ((RecordFlightInfoStruct)a1.Value).eng4N2Correct + (i_increments * eng4N2CorrectDiff);

                // Only engine 1's TurbEngN2 and TurbEngN1 are stepped here. The four-engine
                // assignments below reuse these values.
                double eng1TurbEngN22 = ((RecordFlightInfoStruct)a1.Value).eng1TurbEngN2 + (i_increments * eng1TurbEngN2Diff);

                double eng1TurbEngN21 = ((RecordFlightInfoStruct)a1.Value).eng1TurbEngN1 + (i_increments * eng1TurbEngN1Diff);

                double wingflex12 = ((RecordFlightInfoStruct)a1.Value).wingflex1 + (i_increments * wingflex1Diff);
                double wingflex22 = ((RecordFlightInfoStruct)a1.Value).wingflex2 + (i_increments * wingflex2Diff);

                RecordFlightInfoStruct rfis2;
                // The base is the record chosen above, either b1's current stored record or the
                // last inserted sample. The same field-by-field assignments as the inserts follow.
                rfis2 = (RecordFlightInfoStruct)toUpdRec.Value;

                rfis2.eng1N1Correct = eng1N1Correct2;
                rfis2.eng2N1Correct = eng2N1Correct2;
                rfis2.eng3N1Correct = eng3N1Correct2;
                rfis2.eng4N1Correct = eng4N1Correct2;

                rfis2.eng1N2Correct = eng1N2Correct2;
                rfis2.eng2N2Correct = eng2N2Correct2;
                rfis2.eng3N2Correct = eng3N2Correct2;
                rfis2.eng4N2Correct = eng4N2Correct2;

                // Engines 2 to 4 again take engine 1's TurbEngN2 and TurbEngN1 values.
                rfis2.eng1TurbEngN2 = eng1TurbEngN22;
                rfis2.eng2TurbEngN2 = eng1TurbEngN22;
                rfis2.eng3TurbEngN2 = eng1TurbEngN22;
                rfis2.eng4TurbEngN2 = eng1TurbEngN22;

                rfis2.eng1TurbEngN1 = eng1TurbEngN21;
                rfis2.eng2TurbEngN1 = eng1TurbEngN21;
                rfis2.eng3TurbEngN1 = eng1TurbEngN21;
                rfis2.eng4TurbEngN1 = eng1TurbEngN21;

                rfis2.wingflex1 = wingflex12;
                rfis2.wingflex2 = wingflex22;

                rfis2.latitude = latn2;
                rfis2.longitude = lonn2;

                rfis2.altitude = alt2;
                rfis2.groundAltitude = alt3;
                rfis2.heading = headingn2;
                rfis2.pitch = pitchn2;
                rfis2.bank = bankn2;
                rfis2.YOKEYPOSITION = YOKEYPOSITION2;
                rfis2.YOKEXPOSITION = YOKEXPOSITION2;
                rfis2.RUDDERPEDALPOSITION = RUDDERPEDALPOSITION2;

                rfis2.RUDDERPOSITION = RUDDERPOSITION2;
                rfis2.ELEVATORPOSITION = ELEVATORPOSITION2;
                rfis2.AILERONPOSITION = AILERONPOSITION2;
                rfis2.ELEVTRIMPOSITION = ELEVTRIMPOSITION2;

                // spoilerLevPercent again comes from a1 rather than being interpolated.
                rfis2.spoilerLevPercent = ((RecordFlightInfoStruct)a1.Value).spoilerLevPercent;
                rfis2.throttleLevPos1 = throttleLevPos12;
                rfis2.throttleLevPos2 = throttleLevPos22;
                rfis2.throttleLevPos3 = throttleLevPos32;
                rfis2.throttleLevPos4 = throttleLevPos42;
                rfis2.airspeedind = airspeedind2;
                rfis2.velocityBodyZ = velocityBodyZ2;
                rfis2.velocityBodyX = velocityBodyX2;
                rfis2.velocityBodyY = velocityBodyY2;
                rfis2.velocityWorldZ = velocityWorldZ2;
                rfis2.velocityWorldX = velocityWorldX2;
                rfis2.velocityWorldY = velocityWorldY2;
                rfis2.accelerationWorldZ = accelerationWorldZ2;
                rfis2.accelerationWorldX = accelerationWorldX2;
                rfis2.accelerationWorldY = accelerationWorldY2;
                rfis2.accelerationBodyZ = accelerationBodyZ2;
                rfis2.accelerationBodyX = accelerationBodyX2;
                rfis2.accelerationBodyY = accelerationBodyY2;
                rfis2.rotVelBodyZ = rotVelBodyZ2;
                rfis2.rotVelBodyX = rotVelBodyX2;
                rfis2.rotVelBodyY = rotVelBodyY2;
                rfis2.truespeed = truespeed2;
                rfis2.verticalspeed = verticalspeed2;
                rfis2.deltaheading = deltaheading2;
                rfis2.truespeedcalibrate = truespeedcalibrate2;

                rfis2.rotAccBodyZ = rotAccBodyZ2;
                rfis2.rotAccBodyX = rotAccBodyX2;
                rfis2.rotAccBodyY = rotAccBodyY2;
                // verticalspeed and deltaheading are assigned a second time with the same values,
                // as in the other branches.
                rfis2.verticalspeed = verticalspeed2;
                rfis2.deltaheading = deltaheading2;
                rfis2.flapsPerc = flapsPerc2;
            }
            // Every path that gets past the early time-order check returns true, whether or not
            // any sample was written.
            return true;
        }
        #endregion Oversample method
    }
}
