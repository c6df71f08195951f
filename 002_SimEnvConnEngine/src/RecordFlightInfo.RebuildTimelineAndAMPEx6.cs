/*
 * Fills the gap between two time-keyed flight samples by writing blended RecordFlightInfoStruct
 * values into a caller's Hashtable at times strictly between them. AMPEx_RebuildTimeline steps by
 * the target time slice, keeps any key already present and, in strict-grid mode, snaps output to a
 * grid anchored on the shared startTimeReference. AMPEx6 and AMPEx6_Monotonic split the span into
 * equal parts and replace whatever sits at those times. Passing the sample before or after the
 * pair switches position and attitude to cubic curves; otherwise values blend linearly. Local
 * helpers inside each method take precedence over the same-named static ones, so ClampDiff is the
 * only static helper reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo
    {
        /// <summary>
        /// Writes samples at start plus whole multiples of targettimeSlice, or at grid times when
        /// strictGrid is set, that fall strictly before end and are not yet keys of hashClone. Only
        /// latitude, longitude, altitude, groundAltitude, heading, pitch, bank, airspeedind,
        /// truespeed and verticalspeed are set on each new sample; every other field keeps what a
        /// fresh RecordFlightInfoStruct holds. Returns false only when end is not after start; true
        /// is returned even when no sample was added.
        /// </summary>
        public bool AMPEx_RebuildTimeline(DictionaryEntry a1, DictionaryEntry b1, Hashtable hashClone, double targetFrameRateValue, double targettimeSlice, bool isNormalS, string FCRType, bool strictGrid = false, double iReSample = 0, DictionaryEntry? b0Opt = null, DictionaryEntry? a2Opt = null)
        {
            // Uniform Catmull-Rom cubic that passes through p1 at num6 = 0 and p2 at num6 = 1,
            // with p0 and p3 shaping the tangents; for p = 0, 10, 20, 30 and num6 = 0.5 it gives
            // 15.
            double CatmullRom(double p0, double p1, double p2, double p3, double num6)
            {
                double num7 = num6 * num6;
                double num8 = num7 * num6;

                return 0.5 * (
                    (2.0 * p1) +
                    (-p0 + p2) * num6 +
                    (2.0 * p0 - 5.0 * p1 + 4.0 * p2 - p3) * num7 +
                    (-p0 + 3.0 * p1 - 3.0 * p2 + p3) * num8
                );
            }
            // Unwraps the neighbors so each sits within 180 degrees of the one before it: num6 and
            // a2_ against a1_, then a3_ against the unwrapped a2_, so the curve never runs the
            // long way round. For 350, 355, 5, 10 the chain becomes 350, 355, 365, 370, and t2 =
            // 0.5 gives 360, which the modulo below turns into 0.
            double CatmullRomAngle(double num6, double a1_, double a2_, double a3_, double t2)
            {
                double v1a = num6;
                double v2a = a2_;
                double v3a = a3_;
                while (v1a - a1_ > 180) v1a -= 360;
                while (a1_ - v1a > 180) v1a += 360;
                while (v2a - a1_ > 180) v2a -= 360;
                while (a1_ - v2a > 180) v2a += 360;
                while (v3a - v2a > 180) v3a -= 360;
                while (v2a - v3a > 180) v3a += 360;

                double result = CatmullRom(v1a, a1_, v2a, v3a, t2);
                // C# % keeps the sign of the dividend, so a negative curve value stays negative
                // here and the next line lifts it into [0, 360).
                result %= 360;
                if (result < 0) result += 360;
                return result;
            }
            double Lerp(double v1, double v2, double num5)
            {
                return v1 + (v2 - v1) * num5;
            }
            // When the two angles are more than 180 apart, the smaller one gains a full turn so
            // the blend takes the short way: 350 and 10 become 350 and 370, and num8 = 0.5 yields
            // 360, wrapped to 0. Only one 360 correction is applied each way, so the result lands
            // in [0, 360) when both inputs already lie there.
            double LerpAngle(double num6, double num5, double num8)
            {
                if (Math.Abs(num5 - num6) > 180)
                {
                    if (num5 > num6) num6 += 360;
                    else num5 += 360;
                }
                double result = num6 + (num5 - num6) * num8;
                if (result >= 360) result -= 360;
                if (result < 0) result += 360;
                return result;
            }
            // The casts need a1 and b1 to carry DateTime keys and RecordFlightInfoStruct values;
            // any other entry type throws here.
            var start = (DateTime)a1.Key;
            var end = (DateTime)b1.Key;
            // Reversed or equal keys return before anything is written, so hashClone is left
            // untouched.
            if (start >= end) return false;
            var valFirst = (RecordFlightInfoStruct)a1.Value;
            var valSecond = (RecordFlightInfoStruct)b1.Value;
            // A missing outer neighbor falls back to the nearer segment endpoint, so the spline
            // still has four points when only one side is known.
            var v0 = b0Opt.HasValue ? (RecordFlightInfoStruct)b0Opt.Value.Value : valFirst;
            var v3 = a2Opt.HasValue ? (RecordFlightInfoStruct)a2Opt.Value.Value : valSecond;
            double totalMs = (end - start).TotalMilliseconds;
            if (totalMs <= 0) return false;
            // With a 100 ms span and a 25 ms slice, steps is 4 and the candidates are 25, 50, 75
            // and 100 ms; the last equals end and is skipped. iReSample changes only how many
            // slice-spaced candidates are tried, not their spacing, so iReSample 10 over the same
            // span still keeps just 25, 50 and 75. A 10 ms span gives steps 1, whose only
            // candidate at 25 ms lies past end, so nothing is added.
            int steps;
            if (iReSample > 0) { steps = Math.Max(1, (int)Math.Round(iReSample)); }
            else { steps = Math.Max(1, (int)Math.Round(totalMs / targettimeSlice)); if (totalMs < targettimeSlice * 0.5) steps = 1; }
            double denom = 1.0 / steps;
            bool useCatmull = b0Opt.HasValue || a2Opt.HasValue;
            for (int j = 1; j <= steps; j++)
            {
                double t = j * denom;
                DateTime t6;
                if (strictGrid)
                {
                    // startTimeReference is kept outside this call, so the first strict-grid call
                    // anchors the grid at its own start and later calls stay aligned to that
                    // anchor for as long as it is not set back to DateTime.MinValue.
                    if (startTimeReference == DateTime.MinValue) startTimeReference = start;
                    // Rounds the segment start to the nearest grid line: with a 20 ms slice and
                    // start 45 ms after the anchor, tReferenceMs is 40 and the candidates are 60,
                    // 80 and onward. Math.Round rounds halves to even by default, so a start 50 ms
                    // after the anchor gives 2.5, rounded to 2 slices (40), not 3.
                    double tReferenceMs = System.Math.Round((start - startTimeReference).TotalMilliseconds / targettimeSlice) * targettimeSlice;
                    t6 = startTimeReference.AddMilliseconds(tReferenceMs + j * targettimeSlice);
                    if (hashClone.Count > 0)
                    {
                        // Scans every key on each step, so the cost grows with the size of
                        // hashClone. A grid time at or before the newest key ahead of the end is
                        // pushed one slice past it, so output only ever extends the timeline forward.
                        var maxExisting = hashClone.Keys.Cast<DateTime>().Where(k => k < end).DefaultIfEmpty().Max();
                        // With a 20 ms slice and the newest key before end at 70 ms, a grid time
                        // of 60 becomes 90; the sample written there makes the next grid time, 80,
                        // become 110, which drifts off the grid until the re-keying pass below.
                        if (t6 <= maxExisting) t6 = maxExisting.AddMilliseconds(targettimeSlice);
                    }
                }
                else
                {
                    t6 = start.AddMilliseconds(j * targettimeSlice);
                }
                // Candidates only grow with j, so once one reaches end every later one does too;
                // the remaining iterations add nothing.
                if (t6 >= end) continue;
                // Existing keys win: a recorded sample or an earlier call's output at exactly t6
                // stays as it is, whereas AMPEx6 and AMPEx6_Monotonic replace it.
                if (hashClone.ContainsKey(t6)) continue;
                // The blend fraction comes from where t6 actually lands, which matters for
                // grid-snapped or pushed times that do not sit at j / steps; t6 35 ms into a 100
                // ms span gives t = 0.35.
                t = (t6 - start).TotalMilliseconds / totalMs;
                var interp = new RecordFlightInfoStruct();
                // Either outer neighbor is enough to switch on the spline; the absent side uses
                // the segment endpoint as its outer point.
                if (useCatmull)
                {
                    interp.latitude = CatmullRom(v0.latitude, valFirst.latitude, valSecond.latitude, v3.latitude, t);
                    interp.longitude = CatmullRom(v0.longitude, valFirst.longitude, valSecond.longitude, v3.longitude, t);
                    interp.altitude = CatmullRom(v0.altitude, valFirst.altitude, valSecond.altitude, v3.altitude, t);
                }
                else
                {
                    interp.latitude = Lerp(valFirst.latitude, valSecond.latitude, t);
                    interp.longitude = Lerp(valFirst.longitude, valSecond.longitude, t);
                    interp.altitude = Lerp(valFirst.altitude, valSecond.altitude, t);
                }
                // groundAltitude and the three speeds are blended linearly even when the spline is
                // used for position and attitude.
                interp.groundAltitude = Lerp(valFirst.groundAltitude, valSecond.groundAltitude, t);
                if (useCatmull)
                {
                    interp.heading = CatmullRomAngle(v0.heading, valFirst.heading, valSecond.heading, v3.heading, t);
                    interp.pitch = CatmullRomAngle(v0.pitch, valFirst.pitch, valSecond.pitch, v3.pitch, t);
                    interp.bank = CatmullRomAngle(v0.bank, valFirst.bank, valSecond.bank, v3.bank, t);
                }
                else
                {
                    // Heading, pitch and bank all go through the wrap-aware blend here, so 350 to
                    // 10 passes through 0 instead of 180.
                    interp.heading = LerpAngle(valFirst.heading, valSecond.heading, t);
                    interp.pitch = LerpAngle(valFirst.pitch, valSecond.pitch, t);
                    interp.bank = LerpAngle(valFirst.bank, valSecond.bank, t);
                }
                interp.airspeedind = Lerp(valFirst.airspeedind, valSecond.airspeedind, t);
                interp.truespeed = Lerp(valFirst.truespeed, valSecond.truespeed, t);
                interp.verticalspeed = Lerp(valFirst.verticalspeed, valSecond.verticalspeed, t);
                hashClone[t6] = interp;
            }
            // Every key in hashClone, including recorded samples and output from earlier calls, is
            // matched against an even grid starting at the earliest key: the q-th key in time
            // order moves to gridStart plus q slices when that slot is empty. With a 20 ms slice
            // and keys 0, 20, 45, 60, the value at 45 moves to 40, giving 0, 20, 40, 60. The moved
            // value is not re-blended for its new time, and a key whose slot is held by another
            // key stays put.
            if (strictGrid)
            {
                // ToList copies the sorted keys first, so hashClone can be changed inside the loop
                // without disturbing this enumeration.
                var ordered = hashClone.Keys.Cast<DateTime>().OrderBy(k => k).ToList();
                if (ordered.Count > 1)
                {
                    var gridStart = ordered.First();
                    for (int q = 0; q < ordered.Count; q++)
                    {
                        var target = gridStart.AddMilliseconds(q * targettimeSlice);
                        if (!hashClone.ContainsKey(target))
                        {
                            hashClone[target] = hashClone[ordered[q]];
                            hashClone.Remove(ordered[q]);
                            ordered[q] = target;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Divides the span into addedSamples equal parts and writes a sample at each inner
        /// division point, replacing any key already at that time. Position uses MonotonicCatmull
        /// and attitude uses the local CatmullRomAngle only when an outer neighbor exists and the
        /// segment is not a jump. The remaining fields, many more of the struct's members than
        /// AMPEx_RebuildTimeline sets, are blended linearly. Returns false only when end is not
        /// after start.
        /// </summary>
        public bool AMPEx6_Monotonic(DictionaryEntry a1, DictionaryEntry b1, Hashtable hashClone, double addedSamples, double targetFrameRateValue, double targettimeSlice, bool isNormalS, string FCRType, DictionaryEntry? b0Opt = null, DictionaryEntry? a2Opt = null)
        {
            double CatmullRom(double p0, double p1, double p2, double p3, double num3)
            {
                double num4 = num3 * num3;
                double num5 = num4 * num3;
                return 0.5 * ((2.0 * p1) + (-p0 + p2) * num3 + (2.0 * p0 - 5.0 * p1 + 4.0 * p2 - p3) * num4 + (-p0 + 3.0 * p1 - 3.0 * p2 + p3) * num5);
            }
            double CatmullRomAngle(double num3, double a1_, double a2_, double a3_, double t2)
            {
                double v1 = num3;
                double v2 = a2_;
                double v3a = a3_;
                while (v1 - a1_ > 180) v1 -= 360;
                while (a1_ - v1 > 180) v1 += 360;
                while (v2 - a1_ > 180) v2 -= 360;
                while (a1_ - v2 > 180) v2 += 360;
                while (v3a - v2 > 180) v3a -= 360;
                while (v2 - v3a > 180) v3a += 360;
                double result = CatmullRom(v1, a1_, v2, v3a, t2) % 360;
                if (result < 0) result += 360;
                return result;
            }
            double Lerp(double v1, double v2, double num2)
            {
                return v1 + (v2 - v1) * num2;
            }
            double LerpAngle(double num3, double num2, double num5)
            {
                // Handle wrap-around ONLY if they cross the 180/-180 boundary
                if (Math.Abs(num2 - num3) > 180)
                {
                    if (num2 > num3) num3 += 360;
                    else num2 += 360;
                }

                double result = num3 + (num2 - num3) * num5;

                // Normalize back to 0-360
                if (result >= 360) result -= 360;
                if (result < 0) result += 360;

                return result;
            }
            // Cubic Hermite between p1 and p2 whose end tangents start as the Catmull-Rom ones but
            // drop to 0 when p1 or p2 is a peak, valley or flat point; it still passes through p1
            // at num5 = 0 and p2 at num5 = 1. Without an outer neighbor p0 equals p1, or p3 equals
            // p2, so that tangent becomes 0. For 0, 10, 10, 20 both tangents are 0 and every num5
            // returns 10, while plain Catmull-Rom gives about 10.47 at 0.25 and 9.53 at 0.75.
            double MonotonicCatmull(double p0, double p1, double p2, double p3, double num5)
            {
                double m1 = (p2 - p0) * 0.5;
                double m2 = (p3 - p1) * 0.5;

                // Rule 1: Peak/Valley Detection
                // If p1 is a local peak or valley, its slope should be 0
                if ((p2 - p1) * (p1 - p0) <= 0) m1 = 0;

                // Rule 2: Peak/Valley Detection for the end point
                if ((p3 - p2) * (p2 - p1) <= 0) m2 = 0;

                // Hermite Basis Functions (same as Catmull-Rom, but with custom tangents)
                double t2 = num5 * num5;
                double t3 = t2 * num5;

                double h1 = 2 * t3 - 3 * t2 + 1;
                double h2 = t3 - 2 * t2 + num5;
                double h3 = -2 * t3 + 3 * t2;
                double h4 = t3 - t2;

                return h1 * p1 + h2 * m1 + h3 * p2 + h4 * m2;
            }
            var start = (DateTime)a1.Key;
            var end = (DateTime)b1.Key;
            if (start >= end) return false;

            var valFirst = (RecordFlightInfoStruct)a1.Value;
            var valSecond = (RecordFlightInfoStruct)b1.Value;
            var v0 = b0Opt.HasValue ? (RecordFlightInfoStruct)b0Opt.Value.Value : valFirst;
            var v3 = a2Opt.HasValue ? (RecordFlightInfoStruct)a2Opt.Value.Value : valSecond;

            double totalMs = (end - start).TotalMilliseconds;
            if (totalMs <= 0) return false;

            // Use addedSamples if provided; otherwise derive from timeslice
            if (addedSamples <= 0) addedSamples = Math.Max(1, totalMs / targettimeSlice);
            double denom = 1.0 / addedSamples;

            for (int j = 1; j < addedSamples; j++)
            {
                double t = j * denom;
                // The timestamp is placed at the same fraction of the span as the blend, so it
                // stays strictly between the two endpoints.
                DateTime t6 = start.AddMilliseconds(t * totalMs);
                var interp = new RecordFlightInfoStruct();

                // Check if we have the outer points (v0 and v3) to make Catmull smooth
                bool useCatmull = (b0Opt.HasValue || a2Opt.HasValue);

                // If the segment is a jump (huge distance between points), fallback to Lerp to be safe
                bool isJump = !(Math.Abs(valSecond.latitude - valFirst.latitude) < 0.01 &&
                              Math.Abs(valSecond.longitude - valFirst.longitude) < 0.01 &&
                              Math.Abs(valSecond.altitude - valFirst.altitude) < 200);

                // isJump is true when latitude or longitude changes by 0.01 or more, altitude by
                // 200 or more, or any of those differences is NaN, since the comparisons then
                // fail; such segments use the linear blends for both position and angles.
                if (useCatmull && !isJump)
                {
                    // USE MONOTONIC CATMULL FOR POSITION
                    interp.latitude = MonotonicCatmull(v0.latitude, valFirst.latitude, valSecond.latitude, v3.latitude, t);
                    interp.longitude = MonotonicCatmull(v0.longitude, valFirst.longitude, valSecond.longitude, v3.longitude, t);
                    interp.altitude = MonotonicCatmull(v0.altitude, valFirst.altitude, valSecond.altitude, v3.altitude, t);
                }
                else
                {
                    // Standard linear interpolation for position
                    interp.latitude = Lerp(valFirst.latitude, valSecond.latitude, t);
                    interp.longitude = Lerp(valFirst.longitude, valSecond.longitude, t);
                    interp.altitude = Lerp(valFirst.altitude, valSecond.altitude, t);
                }

                // groundAltitude is blended linearly whatever the spline and jump checks decide.
                interp.groundAltitude = Lerp(valFirst.groundAltitude, valSecond.groundAltitude, t);

                // ANGLES: Use standard CatmullRomAngle (which uses CatmullRom internally)
                if (useCatmull && !isJump)
                {
                    interp.heading = CatmullRomAngle(v0.heading, valFirst.heading, valSecond.heading, v3.heading, t);
                    interp.pitch = CatmullRomAngle(v0.pitch, valFirst.pitch, valSecond.pitch, v3.pitch, t);
                    interp.bank = CatmullRomAngle(v0.bank, valFirst.bank, valSecond.bank, v3.bank, t);
                }
                else
                {
                    interp.heading = LerpAngle(valFirst.heading, valSecond.heading, t);
                    interp.pitch = LerpAngle(valFirst.pitch, valSecond.pitch, t);
                    interp.bank = LerpAngle(valFirst.bank, valSecond.bank, t);
                }
                // Limit airspeed change to reasonable acceleration
                interp.airspeedind = ClampDiff(
                    valFirst.airspeedind,
                    Lerp(valFirst.airspeedind, valSecond.airspeedind, t),
                    maxDelta: 60); // knots per hop
                                   // Limit VS to avoid impossible 10000fpm instant changes
                interp.verticalspeed = ClampDiff(
                    valFirst.verticalspeed,
                    Lerp(valFirst.verticalspeed, valSecond.verticalspeed, t),
                    maxDelta: 1200);
                interp.truespeed = Lerp(valFirst.truespeed, valSecond.truespeed, t);
                interp.truespeedcalibrate = Lerp(valFirst.truespeedcalibrate, valSecond.truespeedcalibrate, t);
                interp.YOKEYPOSITION = Lerp(valFirst.YOKEYPOSITION, valSecond.YOKEYPOSITION, t);
                interp.YOKEXPOSITION = Lerp(valFirst.YOKEXPOSITION, valSecond.YOKEXPOSITION, t);
                interp.RUDDERPEDALPOSITION = Lerp(valFirst.RUDDERPEDALPOSITION, valSecond.RUDDERPEDALPOSITION, t);
                interp.RUDDERPOSITION = Lerp(valFirst.RUDDERPOSITION, valSecond.RUDDERPOSITION, t);
                interp.ELEVATORPOSITION = Lerp(valFirst.ELEVATORPOSITION, valSecond.ELEVATORPOSITION, t);
                interp.AILERONPOSITION = Lerp(valFirst.AILERONPOSITION, valSecond.AILERONPOSITION, t);
                interp.ELEVTRIMPOSITION = Lerp(valFirst.ELEVTRIMPOSITION, valSecond.ELEVTRIMPOSITION, t);
                interp.spoilerLevPercent = Lerp(valFirst.spoilerLevPercent, valSecond.spoilerLevPercent, t);
                interp.flapsPerc = Lerp(valFirst.flapsPerc, valSecond.flapsPerc, t);
                interp.eng1N1Correct = Lerp(valFirst.eng1N1Correct, valSecond.eng1N1Correct, t);
                interp.eng2N1Correct = Lerp(valFirst.eng2N1Correct, valSecond.eng2N1Correct, t);
                interp.eng3N1Correct = Lerp(valFirst.eng3N1Correct, valSecond.eng3N1Correct, t);
                interp.eng4N1Correct = Lerp(valFirst.eng4N1Correct, valSecond.eng4N1Correct, t);
                interp.eng1N2Correct = Lerp(valFirst.eng1N2Correct, valSecond.eng1N2Correct, t);
                interp.eng2N2Correct = Lerp(valFirst.eng2N2Correct, valSecond.eng2N2Correct, t);
                interp.eng3N2Correct = Lerp(valFirst.eng3N2Correct, valSecond.eng3N2Correct, t);
                interp.eng4N2Correct = Lerp(valFirst.eng4N2Correct, valSecond.eng4N2Correct, t);
                interp.velocityBodyX = Lerp(valFirst.velocityBodyX, valSecond.velocityBodyX, t);
                interp.velocityBodyY = Lerp(valFirst.velocityBodyY, valSecond.velocityBodyY, t);
                interp.velocityBodyZ = Lerp(valFirst.velocityBodyZ, valSecond.velocityBodyZ, t);
                interp.velocityWorldX = Lerp(valFirst.velocityWorldX, valSecond.velocityWorldX, t);
                interp.velocityWorldY = Lerp(valFirst.velocityWorldY, valSecond.velocityWorldY, t);
                interp.velocityWorldZ = Lerp(valFirst.velocityWorldZ, valSecond.velocityWorldZ, t);
                interp.accelerationBodyX = Lerp(valFirst.accelerationBodyX, valSecond.accelerationBodyX, t);
                interp.accelerationBodyY = Lerp(valFirst.accelerationBodyY, valSecond.accelerationBodyY, t);
                interp.accelerationBodyZ = Lerp(valFirst.accelerationBodyZ, valSecond.accelerationBodyZ, t);
                interp.accelerationWorldX = Lerp(valFirst.accelerationWorldX, valSecond.accelerationWorldX, t);
                interp.accelerationWorldY = Lerp(valFirst.accelerationWorldY, valSecond.accelerationWorldY, t);
                interp.accelerationWorldZ = Lerp(valFirst.accelerationWorldZ, valSecond.accelerationWorldZ, t);
                interp.eng1TurbEngN2 = Lerp(valFirst.eng1TurbEngN2, valSecond.eng1TurbEngN2, t);
                interp.eng2TurbEngN2 = Lerp(valFirst.eng2TurbEngN2, valSecond.eng2TurbEngN2, t);
                interp.eng3TurbEngN2 = Lerp(valFirst.eng3TurbEngN2, valSecond.eng3TurbEngN2, t);
                interp.eng4TurbEngN2 = Lerp(valFirst.eng4TurbEngN2, valSecond.eng4TurbEngN2, t);
                interp.eng1TurbEngN1 = Lerp(valFirst.eng1TurbEngN1, valSecond.eng1TurbEngN1, t);
                interp.eng2TurbEngN1 = Lerp(valFirst.eng2TurbEngN1, valSecond.eng2TurbEngN1, t);
                interp.eng3TurbEngN1 = Lerp(valFirst.eng3TurbEngN1, valSecond.eng3TurbEngN1, t);
                interp.eng4TurbEngN1 = Lerp(valFirst.eng4TurbEngN1, valSecond.eng4TurbEngN1, t);
                interp.wingflex1 = Lerp(valFirst.wingflex1, valSecond.wingflex1, t);
                interp.wingflex2 = Lerp(valFirst.wingflex2, valSecond.wingflex2, t);
                interp.throttleLevPos1 = Lerp(valFirst.throttleLevPos1, valSecond.throttleLevPos1, t);
                interp.throttleLevPos2 = Lerp(valFirst.throttleLevPos2, valSecond.throttleLevPos2, t);
                interp.throttleLevPos3 = Lerp(valFirst.throttleLevPos3, valSecond.throttleLevPos3, t);
                interp.throttleLevPos4 = Lerp(valFirst.throttleLevPos4, valSecond.throttleLevPos4, t);
                interp.airspeedind = Lerp(valFirst.airspeedind, valSecond.airspeedind, t);
                interp.rotVelBodyZ = Lerp(valFirst.rotVelBodyZ, valSecond.rotVelBodyZ, t);
                interp.rotVelBodyX = Lerp(valFirst.rotVelBodyX, valSecond.rotVelBodyX, t);
                interp.rotVelBodyY = Lerp(valFirst.rotVelBodyY, valSecond.rotVelBodyY, t);
                interp.deltaheading = Lerp(valFirst.deltaheading, valSecond.deltaheading, t);
                interp.truespeedcalibrate = Lerp(valFirst.truespeedcalibrate, valSecond.truespeedcalibrate, t);
                interp.throttleLevPos2 = Lerp(valFirst.throttleLevPos2, valSecond.throttleLevPos2, t);
                interp.rotAccBodyZ = Lerp(valFirst.rotAccBodyZ, valSecond.rotAccBodyZ, t);
                interp.rotAccBodyX = Lerp(valFirst.rotAccBodyX, valSecond.rotAccBodyX, t);
                interp.rotAccBodyY = Lerp(valFirst.rotAccBodyY, valSecond.rotAccBodyY, t);
                interp.verticalspeed = Lerp(valFirst.verticalspeed, valSecond.verticalspeed, t);
                // A recorded sample that falls exactly on a division point is replaced by the
                // blended one; Remove followed by Add avoids the duplicate-key exception Add would
                // throw.
                if (hashClone.ContainsKey(t6)) hashClone.Remove(t6);
                hashClone.Add(t6, interp);
            }
            return true;
        }
        /// <summary>
        /// Same sampling and replacement rules as AMPEx6_Monotonic. Whenever an outer neighbor
        /// exists, position uses the plain Catmull-Rom with no jump check, so a large position
        /// change is still curved and the curve can overshoot between samples. Returns false only
        /// when end is not after start.
        /// </summary>
        public bool AMPEx6(DictionaryEntry a1, DictionaryEntry b1, Hashtable hashClone, double addedSamples, double targetFrameRateValue, double targettimeSlice, bool isNormalS, string FCRType, DictionaryEntry? b0Opt = null, DictionaryEntry? a2Opt = null)
        {
            double CatmullRom(double p0, double p1, double p2, double p3, double num3)
            {
                double num4 = num3 * num3;
                double num5 = num4 * num3;

                double result =
                    0.5 * (
                        (2.0 * p1) +
                        (-p0 + p2) * num3 +
                        (2.0 * p0 - 5.0 * p1 + 4.0 * p2 - p3) * num4 +
                        (-p0 + 3.0 * p1 - 3.0 * p2 + p3) * num5
                    );

                return result;
            }

            double CatmullRomAngle(double num3, double a1_, double a2_, double num6, double t2)
            {
                double v1 = num3;
                double v2 = a2_;
                double v3a = num6;

                // Unwrap v1 relative to a1_
                while (v1 - a1_ > 180) v1 -= 360;
                while (a1_ - v1 > 180) v1 += 360;

                // Unwrap v2 relative to a1_
                while (v2 - a1_ > 180) v2 -= 360;
                while (a1_ - v2 > 180) v2 += 360;

                // Unwrap v3 relative to v2 (prevents explosion)
                while (v3a - v2 > 180) v3a -= 360;
                while (v2 - v3a > 180) v3a += 360;

                double result = CatmullRom(v1, a1_, v2, v3a, t2) % 360;
                if (result < 0) result += 360;
                return result;
            }

            double Lerp(double v1, double v2, double num2)
            {
                return v1 + (v2 - v1) * num2;
            }

            double LerpAngle(double num3, double num2, double num5)
            {
                // Handle wrap-around ONLY if they cross the 180/-180 boundary
                if (Math.Abs(num2 - num3) > 180)
                {
                    if (num2 > num3) num3 += 360;
                    else num2 += 360;
                }

                double result = num3 + (num2 - num3) * num5;

                // Normalize back to 0-360
                if (result >= 360) result -= 360;
                if (result < 0) result += 360;

                return result;
            }
            var start = (DateTime)a1.Key;
            var end = (DateTime)b1.Key;
            if (start >= end) return false;

            var valFirst = (RecordFlightInfoStruct)a1.Value;
            var valSecond = (RecordFlightInfoStruct)b1.Value;
            var v0 = b0Opt.HasValue ? (RecordFlightInfoStruct)b0Opt.Value.Value : valFirst;
            var v3 = a2Opt.HasValue ? (RecordFlightInfoStruct)a2Opt.Value.Value : valSecond;

            double totalMs = (end - start).TotalMilliseconds;
            if (totalMs <= 0) return false;

            // Use addedSamples if provided; otherwise derive from timeslice
            if (addedSamples <= 0) addedSamples = Math.Max(1, totalMs / targettimeSlice);
            double denom = 1.0 / addedSamples;

            for (int j = 1; j < addedSamples; j++)
            {
                double t = j * denom;
                // The timestamp and the blend share the same fraction of the span; with
                // addedSamples 4 over 100 ms the three samples land at 25, 50 and 75 ms.
                DateTime t6 = start.AddMilliseconds(t * totalMs);

                var interp = new RecordFlightInfoStruct();

                bool useCatmull = (b0Opt.HasValue || a2Opt.HasValue);
                if (useCatmull)
                {
                    interp.latitude = CatmullRom(v0.latitude, valFirst.latitude, valSecond.latitude, v3.latitude, t);
                    interp.longitude = CatmullRom(v0.longitude, valFirst.longitude, valSecond.longitude, v3.longitude, t);
                    interp.altitude = CatmullRom(v0.altitude, valFirst.altitude, valSecond.altitude, v3.altitude, t);
                }
                else
                {
                    interp.latitude = Lerp(valFirst.latitude, valSecond.latitude, t);
                    interp.longitude = Lerp(valFirst.longitude, valSecond.longitude, t);
                    interp.altitude = Lerp(valFirst.altitude, valSecond.altitude, t);
                }
                interp.groundAltitude = Lerp(valFirst.groundAltitude, valSecond.groundAltitude, t);

                if (useCatmull)
                {
                    interp.heading = CatmullRomAngle(v0.heading, valFirst.heading, valSecond.heading, v3.heading, t);
                    interp.pitch = CatmullRomAngle(v0.pitch, valFirst.pitch, valSecond.pitch, v3.pitch, t);
                    interp.bank = CatmullRomAngle(v0.bank, valFirst.bank, valSecond.bank, v3.bank, t);
                }
                else
                {
                    interp.heading = LerpAngle(valFirst.heading, valSecond.heading, t);
                    // Only heading goes through the wrap-aware blend in this branch; pitch and
                    // bank are blended as plain numbers, so 350 and 10 give 180 at t = 0.5.
                    interp.pitch = Lerp(valFirst.pitch, valSecond.pitch, t);
                    interp.bank = Lerp(valFirst.bank, valSecond.bank, t);
                }
                // Limit airspeed change to reasonable acceleration
                interp.airspeedind = ClampDiff(
                    valFirst.airspeedind,
                    Lerp(valFirst.airspeedind, valSecond.airspeedind, t),
                    maxDelta: 60); // knots per hop
                                   // Limit VS to avoid impossible 10000fpm instant changes
                interp.verticalspeed = ClampDiff(
                    valFirst.verticalspeed,
                    Lerp(valFirst.verticalspeed, valSecond.verticalspeed, t),
                    maxDelta: 1200);
                interp.truespeed = Lerp(valFirst.truespeed, valSecond.truespeed, t);
                interp.truespeedcalibrate = Lerp(valFirst.truespeedcalibrate, valSecond.truespeedcalibrate, t);
                interp.YOKEYPOSITION = Lerp(valFirst.YOKEYPOSITION, valSecond.YOKEYPOSITION, t);
                interp.YOKEXPOSITION = Lerp(valFirst.YOKEXPOSITION, valSecond.YOKEXPOSITION, t);
                interp.RUDDERPEDALPOSITION = Lerp(valFirst.RUDDERPEDALPOSITION, valSecond.RUDDERPEDALPOSITION, t);
                interp.RUDDERPOSITION = Lerp(valFirst.RUDDERPOSITION, valSecond.RUDDERPOSITION, t);
                interp.ELEVATORPOSITION = Lerp(valFirst.ELEVATORPOSITION, valSecond.ELEVATORPOSITION, t);
                interp.AILERONPOSITION = Lerp(valFirst.AILERONPOSITION, valSecond.AILERONPOSITION, t);
                interp.ELEVTRIMPOSITION = Lerp(valFirst.ELEVTRIMPOSITION, valSecond.ELEVTRIMPOSITION, t);
                interp.spoilerLevPercent = Lerp(valFirst.spoilerLevPercent, valSecond.spoilerLevPercent, t);
                interp.flapsPerc = Lerp(valFirst.flapsPerc, valSecond.flapsPerc, t);
                interp.eng1N1Correct = Lerp(valFirst.eng1N1Correct, valSecond.eng1N1Correct, t);
                interp.eng2N1Correct = Lerp(valFirst.eng2N1Correct, valSecond.eng2N1Correct, t);
                interp.eng3N1Correct = Lerp(valFirst.eng3N1Correct, valSecond.eng3N1Correct, t);
                interp.eng4N1Correct = Lerp(valFirst.eng4N1Correct, valSecond.eng4N1Correct, t);
                interp.eng1N2Correct = Lerp(valFirst.eng1N2Correct, valSecond.eng1N2Correct, t);
                interp.eng2N2Correct = Lerp(valFirst.eng2N2Correct, valSecond.eng2N2Correct, t);
                interp.eng3N2Correct = Lerp(valFirst.eng3N2Correct, valSecond.eng3N2Correct, t);
                interp.eng4N2Correct = Lerp(valFirst.eng4N2Correct, valSecond.eng4N2Correct, t);
                interp.velocityBodyX = Lerp(valFirst.velocityBodyX, valSecond.velocityBodyX, t);
                interp.velocityBodyY = Lerp(valFirst.velocityBodyY, valSecond.velocityBodyY, t);
                interp.velocityBodyZ = Lerp(valFirst.velocityBodyZ, valSecond.velocityBodyZ, t);
                interp.velocityWorldX = Lerp(valFirst.velocityWorldX, valSecond.velocityWorldX, t);
                interp.velocityWorldY = Lerp(valFirst.velocityWorldY, valSecond.velocityWorldY, t);
                interp.velocityWorldZ = Lerp(valFirst.velocityWorldZ, valSecond.velocityWorldZ, t);
                interp.accelerationBodyX = Lerp(valFirst.accelerationBodyX, valSecond.accelerationBodyX, t);
                interp.accelerationBodyY = Lerp(valFirst.accelerationBodyY, valSecond.accelerationBodyY, t);
                interp.accelerationBodyZ = Lerp(valFirst.accelerationBodyZ, valSecond.accelerationBodyZ, t);
                interp.accelerationWorldX = Lerp(valFirst.accelerationWorldX, valSecond.accelerationWorldX, t);
                interp.accelerationWorldY = Lerp(valFirst.accelerationWorldY, valSecond.accelerationWorldY, t);
                interp.accelerationWorldZ = Lerp(valFirst.accelerationWorldZ, valSecond.accelerationWorldZ, t);
                interp.eng1TurbEngN2 = Lerp(valFirst.eng1TurbEngN2, valSecond.eng1TurbEngN2, t);
                interp.eng2TurbEngN2 = Lerp(valFirst.eng2TurbEngN2, valSecond.eng2TurbEngN2, t);
                interp.eng3TurbEngN2 = Lerp(valFirst.eng3TurbEngN2, valSecond.eng3TurbEngN2, t);
                interp.eng4TurbEngN2 = Lerp(valFirst.eng4TurbEngN2, valSecond.eng4TurbEngN2, t);
                interp.eng1TurbEngN1 = Lerp(valFirst.eng1TurbEngN1, valSecond.eng1TurbEngN1, t);
                interp.eng2TurbEngN1 = Lerp(valFirst.eng2TurbEngN1, valSecond.eng2TurbEngN1, t);
                interp.eng3TurbEngN1 = Lerp(valFirst.eng3TurbEngN1, valSecond.eng3TurbEngN1, t);
                interp.eng4TurbEngN1 = Lerp(valFirst.eng4TurbEngN1, valSecond.eng4TurbEngN1, t);
                interp.wingflex1 = Lerp(valFirst.wingflex1, valSecond.wingflex1, t);
                interp.wingflex2 = Lerp(valFirst.wingflex2, valSecond.wingflex2, t);
                interp.throttleLevPos1 = Lerp(valFirst.throttleLevPos1, valSecond.throttleLevPos1, t);
                interp.throttleLevPos2 = Lerp(valFirst.throttleLevPos2, valSecond.throttleLevPos2, t);
                interp.throttleLevPos3 = Lerp(valFirst.throttleLevPos3, valSecond.throttleLevPos3, t);
                interp.throttleLevPos4 = Lerp(valFirst.throttleLevPos4, valSecond.throttleLevPos4, t);
                interp.airspeedind = Lerp(valFirst.airspeedind, valSecond.airspeedind, t);
                interp.rotVelBodyZ = Lerp(valFirst.rotVelBodyZ, valSecond.rotVelBodyZ, t);
                interp.rotVelBodyX = Lerp(valFirst.rotVelBodyX, valSecond.rotVelBodyX, t);
                interp.rotVelBodyY = Lerp(valFirst.rotVelBodyY, valSecond.rotVelBodyY, t);
                interp.deltaheading = Lerp(valFirst.deltaheading, valSecond.deltaheading, t);
                interp.truespeedcalibrate = Lerp(valFirst.truespeedcalibrate, valSecond.truespeedcalibrate, t);
                interp.throttleLevPos2 = Lerp(valFirst.throttleLevPos2, valSecond.throttleLevPos2, t);
                interp.rotAccBodyZ = Lerp(valFirst.rotAccBodyZ, valSecond.rotAccBodyZ, t);
                interp.rotAccBodyX = Lerp(valFirst.rotAccBodyX, valSecond.rotAccBodyX, t);
                interp.rotAccBodyY = Lerp(valFirst.rotAccBodyY, valSecond.rotAccBodyY, t);
                interp.verticalspeed = Lerp(valFirst.verticalspeed, valSecond.verticalspeed, t);
                // As in AMPEx6_Monotonic, any entry already at t6 is replaced rather than kept.
                if (hashClone.ContainsKey(t6)) hashClone.Remove(t6);
                hashClone.Add(t6, interp);
            }
            return true;
        }
        /// <summary>
        /// Folds a finite angle into [0, 360): % keeps the sign of a, so -30 stays -30 and is
        /// lifted to 330, while 725 becomes 5.
        /// </summary>
        private static double Wrap360(double a)
        {
            double r = a % 360.0;
            if (r < 0) r += 360.0;
            return r;
        }
        /// <summary>
        /// Shifts angle by whole turns until it lies within 180 degrees of reference, leaving an
        /// exact 180 difference as is; 10 against 350 becomes 370, and 700 against 0 becomes -20.
        /// </summary>
        private static double UnwrapToRef(double angle, double reference)
        {
            double a = angle;
            while (a - reference > 180.0) a -= 360.0;
            while (reference - a > 180.0) a += 360.0;
            return a;
        }
        /// <summary>
        /// Same uniform Catmull-Rom cubic as the methods' local versions; inside those methods the
        /// local functions are the ones called.
        /// </summary>
        private static double CatmullRom(double p0, double p1, double p2, double p3, double t)
        {
            double t2 = t * t;
            double t3 = t2 * t;
            return 0.5 * ((2.0 * p1) +
                          (-p0 + p2) * t +
                          (2.0 * p0 - 5.0 * p1 + 4.0 * p2 - p3) * t2 +
                          (-p0 + 3.0 * p1 - 3.0 * p2 + p3) * t3);
        }
        /// <summary>
        /// All three neighbors are unwrapped against a1, whereas the local versions unwrap a3
        /// against the unwrapped a2; a1 itself is used as given, and Wrap360 brings the result into
        /// [0, 360).
        /// </summary>
        private static double CatmullRomAngle(double a0, double a1, double a2, double a3, double t)
        {
            double v0 = UnwrapToRef(a0, a1);
            double v1 = UnwrapToRef(a2, a1);
            double v2 = UnwrapToRef(a3, a1);
            double r = CatmullRom(v0, a1, v1, v2, t);
            return Wrap360(r);
        }
        private static double Lerp(double a, double b, double t)
        {
            return a + (b - a) * t;
        }
        /// <summary>
        /// UnwrapToRef removes any number of whole turns from b before blending, then Wrap360 folds
        /// the result; a = 350, b = 10 and t = 0.25 give 355.
        /// </summary>
        private static double LerpAngle(double a, double b, double t)
        {
            double ub = UnwrapToRef(b, a);
            return Wrap360(a + (ub - a) * t);
        }
        /// <summary>
        /// Limits how far target may sit from start: within maxDelta, or when the difference is
        /// NaN, target comes back unchanged; otherwise the result is start moved exactly maxDelta
        /// toward target. With start 100 and maxDelta 60, target 180 gives 160 and target 30 gives
        /// 40.
        /// </summary>
        private static double ClampDiff(double start, double target, double maxDelta)
            {
                double delta = target - start;
                if (!(Math.Abs(delta) > maxDelta)) return target;
                return start + Math.Sign(delta) * maxDelta;
            }
    }
}
