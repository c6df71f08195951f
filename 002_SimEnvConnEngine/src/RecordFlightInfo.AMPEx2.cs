/*
 * Fills the time gap between two flight samples with evenly spaced synthetic samples and writes
 * them into a shared Hashtable keyed by DateTime. It splits the span into sub-intervals, blends
 * each field of the two RecordFlightInfoStruct values at every interior fraction, and stores the
 * result under a matching timestamp. Heading is blended along the shorter turn, and the other
 * fields set here are blended linearly. The two endpoint entries themselves are never written.
 */
using System;
using System.Collections;

namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo
    {
        public bool AMPEx2(DictionaryEntry a1, DictionaryEntry b1, Hashtable hashClone, double iresample, double targetFrameRateValue, double targettimeSlice, bool isNormalS, string FCRType)
        {
            Func<double, double, double, double> Lerp;
            Func<double, double, double, double> LerpHeading;
            DateTime time2 = (DateTime)a1.Key;
            DateTime time3 = (DateTime)b1.Key;

            // Pairs that are out of order or share a timestamp are rejected before any cast, and
            // hashClone is left untouched.
            if (time2 >= time3)
            {
                return false;
            }

            RecordFlightInfoStruct p1 = (RecordFlightInfoStruct)a1.Value;
            RecordFlightInfoStruct p2 = (RecordFlightInfoStruct)b1.Value;

            double spanMs = (time3 - time2).TotalMilliseconds;
            if (spanMs <= 0)
            {
                return false;
            }

            // A positive iresample fixes the sub-interval count. Otherwise the span is divided by
            // targettimeSlice, rounded, and raised to at least 1. For example, 1000 ms with a 250
            // ms slice gives 4, so step is 0.25 and samples land at 250, 500 and 750 ms. A span
            // under half a slice rounds to 0, becomes 1 and adds nothing.
            double num7 = (iresample <= 0) ? Math.Max(1.0, Math.Round(spanMs / targettimeSlice)) : iresample;
            double step = 1.0 / num7;

            // Plain blend where u = 0 gives v1 and u = 1 gives v2.
            Lerp = (v1, v2, u) => v1 + (v2 - v1) * u;
            LerpHeading = (h1, h2, u) =>
            {
                // For headings from 0 to 360, delta falls in [-180, 180), so the turn is the
                // shorter one. From 350 to 10, delta is ((10 - 350 + 540) % 360) - 180 = 20, and
                // at u = 0.5 the result is (350 + 10 + 360) % 360 = 0, not 180. Adding 360 keeps
                // the result non-negative.
                double delta = ((h2 - h1 + 540.0) % 360.0) - 180.0;
                return (h1 + u * delta + 360.0) % 360.0;
            };

            // With a whole num7, starting at 1 and stopping before num7 keeps u strictly between 0
            // and 1, so only the num7 - 1 interior points are made.
            for (int i = 1; i < num7; i++)
            {
                double u = i * step;
                // Each timestamp is the fraction u of the span after a1, so it matches the
                // interpolated values and stays strictly between a1 and b1.
                DateTime targetTime = time2.AddTicks((long)(u * (time3 - time2).Ticks));

                // Every field set here uses the same fraction u, so the sample agrees with
                // targetTime.
                RecordFlightInfoStruct synthetic = new RecordFlightInfoStruct
                {
                    latitude = Lerp(p1.latitude, p2.latitude, u),
                    longitude = Lerp(p1.longitude, p2.longitude, u),
                    altitude = Lerp(p1.altitude, p2.altitude, u),
                    groundAltitude = Lerp(p1.groundAltitude, p2.groundAltitude, u),
                    pitch = Lerp(p1.pitch, p2.pitch, u),
                    bank = Lerp(p1.bank, p2.bank, u),
                    heading = LerpHeading(p1.heading, p2.heading, u),
                    airspeedind = Lerp(p1.airspeedind, p2.airspeedind, u),
                    truespeed = Lerp(p1.truespeed, p2.truespeed, u),
                    truespeedcalibrate = Lerp(p1.truespeedcalibrate, p2.truespeedcalibrate, u),
                    verticalspeed = Lerp(p1.verticalspeed, p2.verticalspeed, u),
                    YOKEYPOSITION = Lerp(p1.YOKEYPOSITION, p2.YOKEYPOSITION, u),
                    YOKEXPOSITION = Lerp(p1.YOKEXPOSITION, p2.YOKEXPOSITION, u),
                    RUDDERPEDALPOSITION = Lerp(p1.RUDDERPEDALPOSITION, p2.RUDDERPEDALPOSITION, u),
                    RUDDERPOSITION = Lerp(p1.RUDDERPOSITION, p2.RUDDERPOSITION, u),
                    ELEVATORPOSITION = Lerp(p1.ELEVATORPOSITION, p2.ELEVATORPOSITION, u),
                    AILERONPOSITION = Lerp(p1.AILERONPOSITION, p2.AILERONPOSITION, u),
                    ELEVTRIMPOSITION = Lerp(p1.ELEVTRIMPOSITION, p2.ELEVTRIMPOSITION, u),
                    spoilerLevPercent = Lerp(p1.spoilerLevPercent, p2.spoilerLevPercent, u),
                    flapsPerc = Lerp(p1.flapsPerc, p2.flapsPerc, u),
                    eng1N1Correct = Lerp(p1.eng1N1Correct, p2.eng1N1Correct, u),
                    eng2N1Correct = Lerp(p1.eng2N1Correct, p2.eng2N1Correct, u),
                    eng3N1Correct = Lerp(p1.eng3N1Correct, p2.eng3N1Correct, u),
                    eng4N1Correct = Lerp(p1.eng4N1Correct, p2.eng4N1Correct, u),
                    eng1N2Correct = Lerp(p1.eng1N2Correct, p2.eng1N2Correct, u),
                    eng2N2Correct = Lerp(p1.eng2N2Correct, p2.eng2N2Correct, u),
                    eng3N2Correct = Lerp(p1.eng3N2Correct, p2.eng3N2Correct, u),
                    eng4N2Correct = Lerp(p1.eng4N2Correct, p2.eng4N2Correct, u),
                    velocityBodyX = Lerp(p1.velocityBodyX, p2.velocityBodyX, u),
                    velocityBodyY = Lerp(p1.velocityBodyY, p2.velocityBodyY, u),
                    velocityBodyZ = Lerp(p1.velocityBodyZ, p2.velocityBodyZ, u),
                    velocityWorldX = Lerp(p1.velocityWorldX, p2.velocityWorldX, u),
                    velocityWorldY = Lerp(p1.velocityWorldY, p2.velocityWorldY, u),
                    velocityWorldZ = Lerp(p1.velocityWorldZ, p2.velocityWorldZ, u),
                    accelerationBodyX = Lerp(p1.accelerationBodyX, p2.accelerationBodyX, u),
                    accelerationBodyY = Lerp(p1.accelerationBodyY, p2.accelerationBodyY, u),
                    accelerationBodyZ = Lerp(p1.accelerationBodyZ, p2.accelerationBodyZ, u),
                    accelerationWorldX = Lerp(p1.accelerationWorldX, p2.accelerationWorldX, u),
                    accelerationWorldY = Lerp(p1.accelerationWorldY, p2.accelerationWorldY, u),
                    accelerationWorldZ = Lerp(p1.accelerationWorldZ, p2.accelerationWorldZ, u)
                };

                // Hashtable.Add throws on an existing key, so any entry already at this exact time
                // is removed first and replaced.
                if (hashClone.ContainsKey(targetTime))
                {
                    hashClone.Remove(targetTime);
                }

                hashClone.Add(targetTime, synthetic);
            }

            // True means the span was valid, not that any sample was added.
            return true;
        }
    }
}
