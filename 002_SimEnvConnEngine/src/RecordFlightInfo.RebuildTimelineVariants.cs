/*
 * Fills the time gap between two recorded flight samples with interpolated samples written
 * straight into a caller-supplied Hashtable keyed by DateTime, in three variants that share one
 * skeleton. Each variant works out how many slice steps to try and places new times one slice
 * apart, either counted from the first sample or on a grid anchored by the class field
 * startTimeReference. That field is set by the first strict-grid call of any variant and reused by
 * later calls. Times at or past the second sample, or already stored, are skipped. The variants
 * differ in the curve used and in how a new sample is checked against the latest stored one. Each
 * returns false when the second time is not after the first, and otherwise ends by spacing every
 * key in the table at least 1 ms after its predecessor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.FlightSimulator.SimConnect;
using System.Reflection.Emit;
using System.Xml.Serialization;
using System.Collections.Concurrent;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;

namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo
    {
        /// <summary>
        /// Adaptive variant. It rates how much altitude, heading and true speed change from A to B,
        /// and picks a Hermite, monotone Catmull-Rom or linear curve for latitude, longitude and
        /// altitude from that rating and from whether a neighbour sample was passed. Heading, pitch
        /// and bank always use the angle-aware Catmull-Rom. A sample that jumps too far from the
        /// latest stored entry is pulled part-way back toward it. With adaptiveInterpolation false,
        /// the position curve depends only on the neighbour test, while the damping factor still
        /// follows the rating.
        /// </summary>
        public bool AMPEx_RebuildTimelineSmart(DictionaryEntry a1, DictionaryEntry b1, Hashtable hashClone, double targetFrameRateValue, double targettimeSlice, bool isNormalS, string FCRType, bool strictGrid = false, double iReSample = 0, DictionaryEntry? b0Opt = null, DictionaryEntry? a2Opt = null, bool isViewChange = false, bool adaptiveInterpolation = true)
        {
            // Keys are unboxed as DateTime and values as RecordFlightInfoStruct, so entries
            // holding other types throw on the cast rather than returning false.
            DateTime dtA = (DateTime)a1.Key;
            DateTime dtB = (DateTime)b1.Key;
            if (dtA >= dtB) return false;

            var dataA = (RecordFlightInfoStruct)a1.Value;
            var dataB = (RecordFlightInfoStruct)b1.Value;
            // When b0Opt is missing, the neighbour before A is A itself, and when a2Opt is
            // missing, the one after B is B. This changes the tangent at that end: the monotone
            // curve gets a zero slope there, and the Hermite branch gets half the A-to-B
            // difference.
            var dataP = b0Opt != null ? (RecordFlightInfoStruct)b0Opt.Value.Value : dataA; // 头外推依据
            var dataQ = a2Opt != null ? (RecordFlightInfoStruct)a2Opt.Value.Value : dataB; // 尾外推依据

            double totalMs = (dtB - dtA).TotalMilliseconds;
            if (totalMs <= 0) return false;

            // sampleCount bounds how many slice steps are tried, not their spacing. iReSample
            // overrides it. Otherwise it is the segment length in slices, for example 100 ms with
            // a 16.67 ms slice gives 6. A segment shorter than half a slice, or a view change,
            // tries just one step.
            int sampleCount;
            if (iReSample > 0)
                sampleCount = Math.Max(1, (int)Math.Round(iReSample));
            else
            {
                sampleCount = Math.Max(1, (int)Math.Round(totalMs / targettimeSlice));
                if (totalMs < targettimeSlice * 0.5 || isViewChange)
                    sampleCount = 1;
            }
            double step = 1.0 / sampleCount;

            bool useExtrapolation = (b0Opt != null || a2Opt != null);

            // With a 16.67 ms slice over 100 ms, the proposals are A+16.67 up to A+100.02, and the
            // last is at or past dtB, so at most five samples are added.
            for (int i = 1; i <= sampleCount; i++)
            {
                // t is the fraction of the A to B segment. It is recomputed from dtNew below, so
                // the interpolated values match the stored time.
                double t = i * step;
                DateTime dtNew;

                if (strictGrid)
                {
                    // startTimeReference is shared by every call and all three variants. The first
                    // strict-grid call anchors it to its own dtA, and later calls reuse that
                    // anchor, so segments rebuilt one after another land on one grid.
                    if (startTimeReference == DateTime.MinValue)
                        startTimeReference = dtA;

                    // offset snaps dtA to the nearest grid line. With the anchor at 0, dtA at 1003
                    // ms and a 10 ms slice, 100.3 rounds to 100, so offset is 1000 ms and the
                    // first proposal is 1010 ms.
                    double offset = Math.Round((dtA - startTimeReference).TotalMilliseconds / targettimeSlice) * targettimeSlice;
                    dtNew = startTimeReference.AddMilliseconds(offset + i * targettimeSlice);

                    // Never emits a grid time at or before the newest stored key ahead of dtB, so
                    // the timeline only moves forward. Max() is a full scan of the keys on every
                    // sample.
                    if (hashClone.Count > 0)
                    {
                        // The newest key before dtB may be dtA itself or a sample stored by an
                        // earlier pass of this loop. A stored B is excluded, so it does not push
                        // proposals past the segment. When no key is earlier than dtB,
                        // DefaultIfEmpty yields DateTime.MinValue and dtNew is left as it is.
                        var maxTime = hashClone.Keys.Cast<DateTime>().Where(k => k < dtB).DefaultIfEmpty().Max();
                        if (dtNew <= maxTime)
                            dtNew = maxTime.AddMilliseconds(targettimeSlice);
                    }
                }
                else
                {
                    // Without the grid, proposals are whole slices after dtA whatever sampleCount
                    // is, so iReSample changes how many are tried but not how far apart they are.
                    dtNew = dtA.AddMilliseconds(i * targettimeSlice);
                }

                // A dropped proposal is not replaced, so fewer than sampleCount samples may be
                // added, and none at all when the first slice already reaches dtB.
                if (dtNew >= dtB || hashClone.ContainsKey(dtNew)) continue;
                t = (dtNew - dtA).TotalMilliseconds / totalMs;

                // Only the fields assigned below come from A and B; any other field of the new
                // sample keeps whatever the constructor gives it.
                RecordFlightInfoStruct s = new RecordFlightInfoStruct();

                // ===== 自适应插值计算 =====
                double changeMagnitude = Math.Abs(dataB.altitude - dataA.altitude) +
                                         Math.Abs(dataB.heading - dataA.heading) * 0.1 +
                                         Math.Abs(dataB.truespeed - dataA.truespeed) * 0.02;

                // changeMagnitude counts altitude fully, heading at 0.1 and true speed at 0.02.
                // For example, 40 altitude, 20 heading and 100 speed give 40 + 2 + 2 = 44, which
                // is neither high (over 50) nor low (under 10). The heading difference is not
                // wrapped, so headings of 350 and 10 add 34 by themselves.
                bool isHighDynamic = changeMagnitude > 50;
                bool isLowDynamic = changeMagnitude < 10;

                // High change takes the Hermite branch. The middle band takes the monotone curve.
                // Low change uses the monotone curve only when a neighbour was passed, and
                // otherwise straight lines.
                bool useReducedExtrapolation = adaptiveInterpolation && isHighDynamic;
                bool useCatmullRom = adaptiveInterpolation && !isHighDynamic && !isLowDynamic;

                if (useReducedExtrapolation)
                {
                    // The tangents are half the chord across the neighbours, (B − P)/2 at A and (Q
                    // − A)/2 at B, with none of the sign tests of MonotonicCatmull, so this curve
                    // can pass beyond A or B between them.
                    s.latitude = Hermite(dataA.latitude, (dataB.latitude - dataP.latitude) * 0.5, dataB.latitude, (dataQ.latitude - dataA.latitude) * 0.5, t);
                    s.longitude = Hermite(dataA.longitude, (dataB.longitude - dataP.longitude) * 0.5, dataB.longitude, (dataQ.longitude - dataA.longitude) * 0.5, t);
                    s.altitude = Hermite(dataA.altitude, (dataB.altitude - dataP.altitude) * 0.5, dataB.altitude, (dataQ.altitude - dataA.altitude) * 0.5, t);
                }
                else if (useCatmullRom || useExtrapolation)
                {
                    // Reached for the middle band, or for any band with a neighbour present, as
                    // long as the high-change branch did not win.
                    s.latitude = MonotonicCatmull(dataP.latitude, dataA.latitude, dataB.latitude, dataQ.latitude, t);
                    s.longitude = MonotonicCatmull(dataP.longitude, dataA.longitude, dataB.longitude, dataQ.longitude, t);
                    s.altitude = MonotonicCatmull(dataP.altitude, dataA.altitude, dataB.altitude, dataQ.altitude, t);
                }
                else
                {
                    s.latitude = Lerp(dataA.latitude, dataB.latitude, t);
                    s.longitude = Lerp(dataA.longitude, dataB.longitude, t);
                    s.altitude = Lerp(dataA.altitude, dataB.altitude, t);
                }

                // Ground altitude and the three speeds below are always linear in t, whatever
                // curve the position uses.
                s.groundAltitude = Lerp(dataA.groundAltitude, dataB.groundAltitude, t);

                // 方向角始终使用 Catmull-Rom
                s.heading = CatmullRomAngle(dataP.heading, dataA.heading, dataB.heading, dataQ.heading, t);
                // Pitch and bank go through the same 0–360 wrap as heading, so a steady pitch of
                // −5 comes back as 355.
                s.pitch = CatmullRomAngle(dataP.pitch, dataA.pitch, dataB.pitch, dataQ.pitch, t);
                s.bank = CatmullRomAngle(dataP.bank, dataA.bank, dataB.bank, dataQ.bank, t);

                s.airspeedind = Lerp(dataA.airspeedind, dataB.airspeedind, t);
                s.truespeed = Lerp(dataA.truespeed, dataB.truespeed, t);
                s.verticalspeed = Lerp(dataA.verticalspeed, dataB.verticalspeed, t);

                // ===== 增强的限幅处理 =====
                if (hashClone.Count > 0)
                {
                    // lastTime is the latest key in the whole table, not only before dtB. If B or
                    // later samples are already stored, the new sample is compared with that later
                    // one. The scan runs once for each added sample.
                    var lastTime = hashClone.Keys.Cast<DateTime>().Max();
                    var lastData = (RecordFlightInfoStruct)hashClone[lastTime];

                    // Differences are taken raw, without wrapping, so headings of 359 and 1 count
                    // as a 358-degree change and trigger the damping below.
                    double headingChange = Math.Abs(s.heading - lastData.heading);
                    double pitchChange = Math.Abs(s.pitch - lastData.pitch);
                    double bankChange = Math.Abs(s.bank - lastData.bank);
                    double altitudeChange = Math.Abs(s.altitude - lastData.altitude);
                    double speedChange = Math.Abs(s.truespeed - lastData.truespeed);

                    // A view change decides the factor before the dynamic rating does. A larger
                    // factor keeps more of the new value.
                    double lerpFactor = 0.4;
                    if (isViewChange) lerpFactor = 0.3;
                    else if (isHighDynamic) lerpFactor = 0.5;
                    else if (isLowDynamic) lerpFactor = 0.2;

                    double hdgThreshold = 15.0;
                    double pitchThreshold = 8.0;
                    double bankThreshold = 10.0;
                    double altThreshold = 30.0;
                    double spdThreshold = 25.0;

                    // Any one limit exceeded damps all five fields together; latitude and
                    // longitude are never damped. For example, a stored altitude of 1000, a new
                    // one of 1100 and a factor of 0.4 give 1000 + 100 × 0.4 = 1040.
                    if (headingChange > hdgThreshold ||
                        pitchChange > pitchThreshold ||
                        bankChange > bankThreshold ||
                        altitudeChange > altThreshold ||
                        speedChange > spdThreshold)
                    {
                        s.heading = LerpAngle(lastData.heading, s.heading, lerpFactor);
                        s.pitch = LerpAngle(lastData.pitch, s.pitch, lerpFactor);
                        s.bank = LerpAngle(lastData.bank, s.bank, lerpFactor);
                        s.truespeed = Lerp(lastData.truespeed, s.truespeed, lerpFactor);
                        s.altitude = Lerp(lastData.altitude, s.altitude, lerpFactor);
                    }
                }

                // Once stored, the new key counts for the next pass's existing-key test, its
                // newest-key search on the grid, and its damping reference.
                hashClone[dtNew] = s;
            }

            // ToList copies the keys so the final loop can change the table without enumerating
            // it. The local functions below are in scope for the whole method, which is why the
            // sample loop above can already call them.
            var sortedKeys = hashClone.Keys.Cast<DateTime>().OrderBy(k => k).ToList();

            // Uniform Catmull-Rom in polynomial form. It returns p1 at t = 0 and p2 at t = 1, with
            // tangents (p2 − p0)/2 at p1 and (p3 − p1)/2 at p2.
            double CatmullRom(double p0, double p1, double p2, double p3, double t)
            {
                double t2 = t * t;
                double t3 = t2 * t;
                return 0.5 * ((2 * p1) + (-p0 + p2) * t +
                             (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 +
                             (-p0 + 3 * p1 - 3 * p2 + p3) * t3);
            }

            double CatmullRomAngle(double p0, double p1, double p2, double p3, double t)
            {
                // 累积式非规整化: 用 while 循环将值尽量拉近到 p1/p2 参考值, 
                // 更有效地提供角度连续性
                double a0 = p0, a1_ = p1, a2_ = p2, a3_ = p3;
                // Example: with p0 = 350, p1 = 350, p2 = 10 and p3 = 10, a2_ and a3_ both become
                // 370. The midpoint is then 360, which the modulo below turns into 0.
                for (; a0 - a1_ > 180; a0 -= 360) { }
                for (; a1_ - a0 > 180; a0 += 360) { }
                for (; a2_ - a1_ > 180; a2_ -= 360) { }
                for (; a1_ - a2_ > 180; a2_ += 360) { }
                for (; a3_ - a2_ > 180; a3_ -= 360) { }
                for (; a2_ - a3_ > 180; a3_ += 360) { }

                double val = CatmullRom(a0, a1_, a2_, a3_, t);
                // The C# remainder keeps the sign of the dividend, so a negative value needs the
                // extra 360 to land in the 0–360 range.
                val %= 360.0;
                if (val < 0) val += 360.0;
                return val;
            }

            // Cubic Hermite from p0 to p1 with end tangents m0 and m1 per unit of t. The four
            // basis weights on the points sum to 1, so equal points with zero tangents return that
            // point for every t.
            double Hermite(double p0, double m0, double p1, double m1, double t)
            {
                double t2 = t * t;
                double t3 = t2 * t;
                return (2 * t3 - 3 * t2 + 1) * p0 + (t3 - 2 * t2 + t) * m0 +
                       (-2 * t3 + 3 * t2) * p1 + (t3 - t2) * m1;
            }

            double Lerp(double v1, double v2, double t) { return v1 + (v2 - v1) * t; }

            // When the ends are more than 180 apart, the smaller one is raised by a turn so the
            // blend goes the short way. For example, 350 to 10 at 0.5 becomes 350 to 370, which
            // gives 360 and then 0.
            double LerpAngle(double from, double to, double t)
            {
                if (Math.Abs(to - from) > 180)
                {
                    if (to > from) from += 360; else to += 360;
                }
                double result = from + (to - from) * t;
                result %= 360.0;
                if (result < 0) result += 360.0;
                return result;
            }

            // Example: with P = 0, A = 10 and B = 5, (5 − 10) × (10 − 0) is negative, so m1 is 0
            // and the curve leaves A flat instead of still rising. A missing neighbour makes P
            // equal A, so the product is 0 and that end is flat too.
            double MonotonicCatmull(double p0, double p1, double p2, double p3, double t)
            {
                double m1 = (p2 - p0) * 0.5;
                double m2 = (p3 - p1) * 0.5;
                if ((p2 - p1) * (p1 - p0) <= 0) m1 = 0;
                if ((p3 - p2) * (p2 - p1) <= 0) m2 = 0;
                return Hermite(p1, m1, p2, m2, t);
            }

            // Walks every key in the table, including keys from before this call. Any key less
            // than 1 ms after its predecessor moves to predecessor + 1 ms, and because the list
            // entry is updated, moves cascade: keys at 0, 0.4 and 0.8 ms end at 0, 1 and 2 ms.
            for (int i = 1; i < sortedKeys.Count; i++)
            {
                if ((sortedKeys[i] - sortedKeys[i - 1]).TotalMilliseconds < 1)
                {
                    var newTime = sortedKeys[i - 1].AddMilliseconds(1);
                    var value = hashClone[sortedKeys[i]];
                    hashClone.Remove(sortedKeys[i]);
                    hashClone[newTime] = value;
                    sortedKeys[i] = newTime;
                }
            }

            // Returns true even when nothing was added, for example when every proposal fell at or
            // past dtB.
            return true;
        }

        /// <summary>
        /// Variant whose curve depends only on whether a neighbour was passed. With one, position
        /// uses the monotone Catmull-Rom and attitude the angle-aware Catmull-Rom. With neither,
        /// both use straight lines, and angles take the short way round. Damping against the latest
        /// stored sample uses fixed limits and a fixed factor, and a view change forces damping.
        /// </summary>
        public bool AMPEx_RebuildTimeline3(DictionaryEntry a1, DictionaryEntry b1, Hashtable hashClone,
                                    double targetFrameRateValue, double targettimeSlice,
                                    bool isNormalS, string FCRType,
                                    bool strictGrid = false, double iReSample = 0,
                                    DictionaryEntry? b0Opt = null, DictionaryEntry? a2Opt = null, bool isViewChange = false)
        {
            DateTime dtA = (DateTime)a1.Key;
            DateTime dtB = (DateTime)b1.Key;
            if (dtA >= dtB) return false;

            var dataA = (RecordFlightInfoStruct)a1.Value;
            var dataB = (RecordFlightInfoStruct)b1.Value;
            var dataP = b0Opt != null ? (RecordFlightInfoStruct)b0Opt.Value.Value : dataA; // 头外推依据
            var dataQ = a2Opt != null ? (RecordFlightInfoStruct)a2Opt.Value.Value : dataB; // 尾外推依据   

            // 统一采样间隔
            double totalMs = (dtB - dtA).TotalMilliseconds;
            if (totalMs <= 0) return false;

            // Same count rule as the adaptive variant. Unless iReSample is given, a view change
            // tries a single slice step, so at most one sample is added for that segment.
            int sampleCount;
            if (iReSample > 0)
                sampleCount = Math.Max(1, (int)Math.Round(iReSample));
            else
            {
                sampleCount = Math.Max(1, (int)Math.Round(totalMs / targettimeSlice));
                if (totalMs < targettimeSlice * 0.5 || isViewChange)
                    sampleCount = 1;
            }
            double step = 1.0 / sampleCount;

            // 判断是否启用 Catmull-Rom (P或Q存在即启用)
            bool useCatmullRom = (b0Opt != null || a2Opt != null);


            for (int i = 1; i <= sampleCount; i++)
            {
                // Example: a 30 ms segment with a 10 ms slice gives 3 proposals at 10, 20 and 30
                // ms. The last is dropped, and the other two get t of 1/3 and 2/3 from the
                // recomputation below.
                double t = i * step;
                DateTime dtNew;

                if (strictGrid)
                {
                    // Uses the same anchor field as the other variants, so mixing variants in
                    // strict-grid mode still keeps to one grid.
                    if (startTimeReference == DateTime.MinValue)
                        startTimeReference = dtA;

                    double offset = Math.Round((dtA - startTimeReference).TotalMilliseconds / targettimeSlice) * targettimeSlice;
                    dtNew = startTimeReference.AddMilliseconds(offset + i * targettimeSlice);

                    if (hashClone.Count > 0)
                    {
                        var maxTime = hashClone.Keys.Cast<DateTime>().Where(k => k < dtB).DefaultIfEmpty().Max();
                        if (dtNew <= maxTime)
                            dtNew = maxTime.AddMilliseconds(targettimeSlice);
                    }
                }
                else
                {
                    dtNew = dtA.AddMilliseconds(i * targettimeSlice);
                }

                if (dtNew >= dtB || hashClone.ContainsKey(dtNew)) continue;
                t = (dtNew - dtA).TotalMilliseconds / totalMs;

                RecordFlightInfoStruct s = new RecordFlightInfoStruct();

                // 位置与高度使用 Catmull-Rom
                if (useCatmullRom)
                {
                    // With one neighbour missing, that end uses A or B as its own neighbour, whose
                    // sign test zeroes the tangent there.
                    s.latitude = MonotonicCatmull(dataP.latitude, dataA.latitude, dataB.latitude, dataQ.latitude, t);
                    s.longitude = MonotonicCatmull(dataP.longitude, dataA.longitude, dataB.longitude, dataQ.longitude, t);
                    s.altitude = MonotonicCatmull(dataP.altitude, dataA.altitude, dataB.altitude, dataQ.altitude, t);
                }
                else
                {
                    s.latitude = Lerp(dataA.latitude, dataB.latitude, t);
                    s.longitude = Lerp(dataA.longitude, dataB.longitude, t);
                    s.altitude = Lerp(dataA.altitude, dataB.altitude, t);
                }
                s.groundAltitude = Lerp(dataA.groundAltitude, dataB.groundAltitude, t);

                if (useCatmullRom)
                {
                    s.heading = CatmullRomAngle(dataP.heading, dataA.heading, dataB.heading, dataQ.heading, t);
                    s.pitch = CatmullRomAngle(dataP.pitch, dataA.pitch, dataB.pitch, dataQ.pitch, t);
                    s.bank = CatmullRomAngle(dataP.bank, dataA.bank, dataB.bank, dataQ.bank, t);
                }
                else
                {
                    // With no neighbour, attitude blends linearly along the shorter arc, and the
                    // result is also wrapped into 0–360.
                    s.heading = LerpAngle(dataA.heading, dataB.heading, t);
                    s.pitch = LerpAngle(dataA.pitch, dataB.pitch, t);
                    s.bank = LerpAngle(dataA.bank, dataB.bank, t);
                }

                s.airspeedind = Lerp(dataA.airspeedind, dataB.airspeedind, t);
                s.truespeed = Lerp(dataA.truespeed, dataB.truespeed, t);
                s.verticalspeed = Lerp(dataA.verticalspeed, dataB.verticalspeed, t);

                // 柔和化限制
                if (hashClone.Count > 0)
                {
                    // As in the adaptive variant, the reference is the latest key anywhere in the
                    // table, which may lie after dtB.
                    var lastTime = hashClone.Keys.Cast<DateTime>().Max();
                    var lastData = (RecordFlightInfoStruct)hashClone[lastTime];

                    double headingChange = Math.Abs(s.heading - lastData.heading);
                    double pitchChange = Math.Abs(s.pitch - lastData.pitch);
                    double bankChange = Math.Abs(s.bank - lastData.bank);
                    double altitudeChange = Math.Abs(s.altitude - lastData.altitude);
                    double speedChange = Math.Abs(s.truespeed - lastData.truespeed);

                    // Attitude limits of 20, 10 and 15 are looser than in the adaptive variant and
                    // are tested apart from speed and altitude. Either group, or a view change
                    // alone, damps all five fields by 0.4, so a heading of 30 after a stored 0
                    // becomes 12.
                    bool needsSmoothing = headingChange > 20 || pitchChange > 10 || bankChange > 15;
                    bool needsSpeedSmoothing = speedChange > 25 || altitudeChange > 30;

                    if (needsSmoothing || needsSpeedSmoothing || isViewChange)
                    {
                        double lerpFactor = 0.4;

                        s.heading = LerpAngle(lastData.heading, s.heading, lerpFactor);
                        s.pitch = LerpAngle(lastData.pitch, s.pitch, lerpFactor);
                        s.bank = LerpAngle(lastData.bank, s.bank, lerpFactor);
                        s.truespeed = Lerp(lastData.truespeed, s.truespeed, lerpFactor);
                        s.altitude = Lerp(lastData.altitude, s.altitude, lerpFactor);
                    }
                }

                hashClone[dtNew] = s;
            }

            var sortedKeys = hashClone.Keys.Cast<DateTime>().OrderBy(k => k).ToList();

            // 内部方法定义
            double CatmullRom(double p0, double p1, double p2, double p3, double t)
            {
                double t2 = t * t;
                double t3 = t2 * t;
                return 0.5 * ((2 * p1) + (-p0 + p2) * t +
                             (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 +
                             (-p0 + 3 * p1 - 3 * p2 + p3) * t3);
            }  

            double CatmullRomAngle(double p0, double p1, double p2, double p3, double t)
            {
                // 累积式非规整化: 用 while 循环将值尽量拉近到 p1/p2 参考值, 
                // 更有效地提供角度连续性
                double a0 = p0, a1_ = p1, a2_ = p2, a3_ = p3;
                for (; a0 - a1_ > 180; a0 -= 360) { }
                for (; a1_ - a0 > 180; a0 += 360) { }
                for (; a2_ - a1_ > 180; a2_ -= 360) { }
                for (; a1_ - a2_ > 180; a2_ += 360) { }
                for (; a3_ - a2_ > 180; a3_ -= 360) { }
                for (; a2_ - a3_ > 180; a3_ += 360) { }

                double val = CatmullRom(a0, a1_, a2_, a3_, t);
                val %= 360.0;
                if (val < 0) val += 360.0;
                return val;
            }
          

            double Hermite(double p0, double m0, double p1, double m1, double t)
            {
                double t2 = t * t;
                double t3 = t2 * t;
                return (2 * t3 - 3 * t2 + 1) * p0 +
                       (t3 - 2 * t2 + t) * m0 +
                       (-2 * t3 + 3 * t2) * p1 +
                       (t3 - t2) * m1;
            }

            double Lerp(double v1, double v2, double t) { return v1 + (v2 - v1) * t; }
            double LerpAngle(double from, double to, double t)
            {
                if (Math.Abs(to - from) > 180)
                {
                    if (to > from) from += 360; else to += 360;
                }
                double diff = from + (to - from) * t;
                diff %= 360.0;
                if (diff < 0) diff += 360;
                return diff;
            }
            double MonotonicCatmull(double p0, double p1, double p2, double p3, double t)
            {
                // 计算 Hermite 形式的切线 m1 (p1),  m2 (p2)
                double m1 = (p2 - p0) * 0.5;
                double m2 = (p3 - p1) * 0.5;

                // 如果该段是极值 (趋势改变), 将对应切线置零, 防止过冲
                if ((p2 - p1) * (p1 - p0) <= 0) m1 = 0;
                if ((p3 - p2) * (p2 - p1) <= 0) m2 = 0;

                return Hermite(p1, m1, p2, m2, t);
            }

            // 验证时间戳严格递增
            for (int i = 1; i < sortedKeys.Count; i++)
            {
                if ((sortedKeys[i] - sortedKeys[i - 1]).TotalMilliseconds < 1)
                {
                    // 将冲突的 key 重新命名到下一个合法时间
                    var newTime = sortedKeys[i - 1].AddMilliseconds(1);
                    var value = hashClone[sortedKeys[i]];
                    hashClone.Remove(sortedKeys[i]);
                    hashClone[newTime] = value;
                    sortedKeys[i] = newTime;
                }
            }

            return true;
        }



        /// <summary>
        /// Variant that uses plain Catmull-Rom for position when a neighbour was passed, which can
        /// pass beyond A or B because no tangent is zeroed. It applies no damping. Instead, a new
        /// sample that barely differs in position and altitude from the latest stored entry is
        /// given a later time.
        /// </summary>
        public bool AMPEx_RebuildTimeline2(DictionaryEntry a1, DictionaryEntry b1, Hashtable hashClone,
                                    double targetFrameRateValue, double targettimeSlice,
                                    bool isNormalS, string FCRType,
                                    bool strictGrid = false, double iReSample = 0,
                                    DictionaryEntry? b0Opt = null, DictionaryEntry? a2Opt = null, bool isViewChange = false)
        {
            DateTime dtA = (DateTime)a1.Key;
            DateTime dtB = (DateTime)b1.Key;
            if (dtA >= dtB) return false;

            var dataA = (RecordFlightInfoStruct)a1.Value;
            var dataB = (RecordFlightInfoStruct)b1.Value;
            var dataP = b0Opt != null ? (RecordFlightInfoStruct)b0Opt.Value.Value : dataA; // 头外推依据
            var dataQ = a2Opt != null ? (RecordFlightInfoStruct)a2Opt.Value.Value : dataB; // 尾外推依据   

            // 统一采样间隔
            double totalMs = (dtB - dtA).TotalMilliseconds;
            if (totalMs <= 0) return false;

            int sampleCount;
            if (iReSample > 0)
                sampleCount = Math.Max(1, (int)Math.Round(iReSample));
            else
            {
                sampleCount = Math.Max(1, (int)Math.Round(totalMs / targettimeSlice));
                if (totalMs < targettimeSlice * 0.5 || isViewChange)
                    sampleCount = 1;
            }
            double step = 1.0 / sampleCount;

            // 判断是否启用 Catmull-Rom (P或Q存在即启用)
            bool useCatmullRom = (b0Opt != null || a2Opt != null);


            for (int i = 1; i <= sampleCount; i++)
            {
                double t = i * step;    
                DateTime dtNew;

                if (strictGrid)
                {
                    if (startTimeReference == DateTime.MinValue)
                        startTimeReference = dtA;

                    double offset = Math.Round((dtA - startTimeReference).TotalMilliseconds / targettimeSlice) * targettimeSlice;
                    dtNew = startTimeReference.AddMilliseconds(offset + i * targettimeSlice);

                    if (hashClone.Count > 0)
                    {
                        var maxTime = hashClone.Keys.Cast<DateTime>().Where(k => k < dtB).DefaultIfEmpty().Max();
                        if (dtNew <= maxTime)
                            dtNew = maxTime.AddMilliseconds(targettimeSlice);
                    }
                }
                else
                {
                    dtNew = dtA.AddMilliseconds(i * targettimeSlice);
                }

                if (dtNew >= dtB || hashClone.ContainsKey(dtNew)) continue;
                t = (dtNew - dtA).TotalMilliseconds / totalMs;

                RecordFlightInfoStruct s = new RecordFlightInfoStruct();

                // 位置与高度使用 Catmull-Rom
                if (useCatmullRom)
                {
                    // With one neighbour missing, that end point stands in as its own neighbour,
                    // so the tangent there is half the A-to-B difference rather than zero.
                    s.latitude = CatmullRom(dataP.latitude, dataA.latitude, dataB.latitude, dataQ.latitude, t);
                    s.longitude = CatmullRom(dataP.longitude, dataA.longitude, dataB.longitude, dataQ.longitude, t);
                    s.altitude = CatmullRom(dataP.altitude, dataA.altitude, dataB.altitude, dataQ.altitude, t);
                }
                else
                {
                    s.latitude = Lerp(dataA.latitude, dataB.latitude, t);
                    s.longitude = Lerp(dataA.longitude, dataB.longitude, t);
                    s.altitude = Lerp(dataA.altitude, dataB.altitude, t);
                }
                s.groundAltitude = Lerp(dataA.groundAltitude, dataB.groundAltitude, t);

                if (useCatmullRom)
                {
                    s.heading = CatmullRomAngle(dataP.heading, dataA.heading, dataB.heading, dataQ.heading, t);
                    s.pitch = CatmullRomAngle(dataP.pitch, dataA.pitch, dataB.pitch, dataQ.pitch, t);
                    s.bank = CatmullRomAngle(dataP.bank, dataA.bank, dataB.bank, dataQ.bank, t);
                }
                else
                {
                    s.heading = LerpAngle(dataA.heading, dataB.heading, t);
                    s.pitch = LerpAngle(dataA.pitch, dataB.pitch, t);
                    s.bank = LerpAngle(dataA.bank, dataB.bank, t);
                }

                s.airspeedind = Lerp(dataA.airspeedind, dataB.airspeedind, t);
                s.truespeed = Lerp(dataA.truespeed, dataB.truespeed, t);
                s.verticalspeed = Lerp(dataA.verticalspeed, dataB.verticalspeed, t);

                if (hashClone.Count > 0)
                {
                    var lastTime = hashClone.Keys.Cast<DateTime>().Max();
                    var lastData = (RecordFlightInfoStruct)hashClone[lastTime];

                    // Only position and altitude are compared. With the same coordinates as a
                    // stored sample at altitude 1000, a new one at 1000.005 is moved, while one at
                    // 1000.02 keeps its time.
                    double alcheck = Math.Abs(s.altitude - lastData.altitude);
                    double latcheck = Math.Abs(s.latitude - lastData.latitude);
                    double lngcheck = Math.Abs(s.longitude- lastData.longitude);

                    // When the new point barely differs from the last stored one in position and
                    // altitude, its time is moved to one slice after that sample. The moved time
                    // is checked against dtB and existing keys again before storing.
                    if (alcheck < 0.01 && latcheck < 0.00001 && lngcheck < 0.00001)
                    {                        
                        dtNew = lastTime.AddMilliseconds(targettimeSlice);
                    }

                }

                // The second check matters when the latest stored key is B or later. One slice
                // after it is then past B, so the moved sample is dropped.
                if (dtNew >= dtB || hashClone.ContainsKey(dtNew)) continue;

                hashClone[dtNew] = s;
            }

            var sortedKeys = hashClone.Keys.Cast<DateTime>().OrderBy(k => k).ToList();

            // 内部方法定义
            double CatmullRom(double p0, double p1, double p2, double p3, double t)
            {
                double t2 = t * t;
                double t3 = t2 * t;
                return 0.5 * ((2 * p1) + (-p0 + p2) * t +
                             (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 +
                             (-p0 + 3 * p1 - 3 * p2 + p3) * t3);
            }

            double CatmullRomAngle(double p0, double p1, double p2, double p3, double t)
            {
                // 累积式非规整化: 用 while 循环将值尽量拉近到 p1/p2 参考值, 
                // 更有效地提供角度连续性
                double a0 = p0, a1_ = p1, a2_ = p2, a3_ = p3;
                for (; a0 - a1_ > 180; a0 -= 360) { }
                for (; a1_ - a0 > 180; a0 += 360) { }
                for (; a2_ - a1_ > 180; a2_ -= 360) { }
                for (; a1_ - a2_ > 180; a2_ += 360) { }
                for (; a3_ - a2_ > 180; a3_ -= 360) { }
                for (; a2_ - a3_ > 180; a3_ += 360) { }

                double val = CatmullRom(a0, a1_, a2_, a3_, t);
                val %= 360.0;
                if (val < 0) val += 360.0;
                return val;
            }


            double Lerp(double v1, double v2, double t) { return v1 + (v2 - v1) * t; }
            double LerpAngle(double from, double to, double t)
            {
                if (Math.Abs(to - from) > 180)
                {
                    if (to > from) from += 360; else to += 360;
                }
                double diff = from + (to - from) * t;
                // Wraps by one turn each way instead of using a modulo. For inputs already in
                // 0–360, the blend stays below 720, so one subtraction is enough.
                if (diff >= 360) diff -= 360;
                if (diff < 0) diff += 360;
                return diff;
            }

            // 验证时间戳严格递增
            for (int i = 1; i < sortedKeys.Count; i++)
            {
                // Same spacing pass as the other variants, run over every key in the table after
                // this segment's samples are stored.
                if ((sortedKeys[i] - sortedKeys[i - 1]).TotalMilliseconds < 1)
                {
                    // 将冲突的 key 重新命名到下一个合法时间
                    var newTime = sortedKeys[i - 1].AddMilliseconds(1);
                    var value = hashClone[sortedKeys[i]];
                    hashClone.Remove(sortedKeys[i]);
                    hashClone[newTime] = value;
                    sortedKeys[i] = newTime;
                }
            }

            return true;
        }




    }


}
