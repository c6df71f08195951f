/*
 * Fills the time gap between two consecutive recorded flight samples with generated samples, and
 * smooths a time-sorted series in place. Each of the three gap fillers (AMPEx5, AMPEx4, AMPEx3)
 * reads a start and end entry keyed by DateTime and decides how many steps to make. It spaces
 * timestamps evenly across the gap, skips any timestamp already in the caller's Hashtable, and
 * adds one new record per remaining step. The fillers differ in how they treat position, angles
 * and speed limits, and in whether the end timestamp itself is generated. PostSmoothInPlace
 * separately averages position and attitude over a sliding window of a SortedList, writing results
 * back under the same keys.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SimEnvConnEngine {
    public partial class RecordFlightInfo {
        /// <summary>
        /// Returns false only when the keys are not strictly increasing; every other path returns
        /// true, including the one that inserts nothing. Generated records go straight into
        /// hashClone, so the caller's table grows as a side effect. Passing b2Opt (the entry after
        /// b1) or a0Opt (the entry before a1) switches position and attitude from linear to spline
        /// interpolation.
        /// </summary>
        public bool AMPEx5(System.Collections.DictionaryEntry a1, System.Collections.DictionaryEntry b1, Hashtable hashClone, double iresample, double targetFrameRateValue, double targettimeSlice, bool isNormalS, string FCRType, DictionaryEntry? b2Opt = null, DictionaryEntry? a0Opt = null)
        {
            // The keys must be DateTime and the values RecordFlightInfoStruct; any other type
            // throws InvalidCastException here or in the next casts.
            DateTime timeStart = (DateTime)a1.Key;
            DateTime timeEnd = (DateTime)b1.Key;
            if (timeStart >= timeEnd)
                return false;

            RecordFlightInfoStruct p1 = (RecordFlightInfoStruct)a1.Value;
            RecordFlightInfoStruct p2 = (RecordFlightInfoStruct)b1.Value;
            // This can only be positive after the check above, so the second guard is a backstop
            // for the division below.
            double totalMs = (timeEnd - timeStart).TotalMilliseconds;
            if (totalMs <= 0.0) return false;

            //==============================================================
            // ✅ 改进的插值区间计算 - 让用户输入真正生效
            //==============================================================
            int framecount;

            // A positive iresample sets the step count directly and ignores the gap length. For
            // example, 0.3 rounds to 0 and is lifted to 1, and 4.6 becomes 5.
            if (iresample > 0)
            {
                // 用户显式指定了插值倍数 → 信任用户，直接使用
                framecount = Math.Max(1, (int)Math.Round(iresample));
            }
            else
            {
                // 自动计算：基于数据间隔和目标采样间隔
                double raw = totalMs / targettimeSlice;
                // Example: a 10 ms gap with a 33 ms slice gives raw ≈ 0.3, so nothing is
                // generated. A 40 ms gap gives raw ≈ 1.2, so one step is made.
                if (raw < 0.5)
                {
                    // 数据间隔远小于目标采样 → 跳过，不插值
                    framecount = 0;
                }
                else if (raw < 1.5)
                {
                    framecount = 1;
                }
                else
                {
                    // Math.Round rounds halves to even, so raw 2.5 gives 2 steps and raw 3.5 gives
                    // 4. A 100 ms gap with a 33.3 ms slice gives 3.
                    framecount = (int)Math.Round(raw);
                }
            }

            // Returning true here tells the caller the pair was valid even though no samples were
            // added.
            if (framecount == 0) return true; // 跳过插值

            // One neighbour is enough to turn the spline on. The missing side then reuses p1 or p2
            // as its outer control point (see below).
            bool useSpline = (b2Opt.HasValue || a0Opt.HasValue);

            // 有段首/段尾扩展点时做 CatmullRom 插值，否则降级为 Lerp
            double SplineOrLerp(double p0, double p1, double p2, double p3, double t)
            {
                if (!useSpline) return Lerp(p1, p2, t);
                return CatmullRom(p0, p1, p2, p3, t);
            }
            double SplineOrLerpAngle(double a0, double a1, double a2, double a3, double t)
            {
                if (!useSpline) return LerpAngle(a1, a2, t);
                return CatmullRomAngle(a0, a1, a2, a3, t);
            }
            // Without a0Opt, the outer control point at the start is p1 itself. Likewise
            // controlEnd falls back to p2 when b2Opt is absent.
            RecordFlightInfoStruct controlStart = a0Opt.HasValue ? (RecordFlightInfoStruct)a0Opt.Value.Value : p1;
            RecordFlightInfoStruct controlEnd = b2Opt.HasValue ? (RecordFlightInfoStruct)b2Opt.Value.Value : p2;

            // Unlike AMPEx4 and AMPEx3, the loop runs up to and including framecount. The last
            // step has tt = 1 and lands exactly on timeEnd, so that step is skipped whenever b1's
            // key is already in hashClone. With framecount 1, it is the only step.
            for (int step = 1; step <= framecount; step++)
            {
                double tt = (double)step / framecount;
                // Timestamps are spaced by the gap divided by framecount, so they stay inside the
                // gap. For example, a 90 ms gap and 3 frames give offsets of +30, +60 and +90 ms.
                DateTime timeA = timeStart.AddTicks((timeEnd - timeStart).Ticks * step / framecount);
                // Hashtable.Add throws ArgumentException on a duplicate key, so existing samples,
                // including real recorded ones, are never overwritten or duplicated.
                if (hashClone.ContainsKey(timeA)) continue;

                // Any field of the record not assigned below keeps its default value.
                RecordFlightInfoStruct x = default;

                x.latitude = SplineOrLerp(controlStart.latitude, p1.latitude, p2.latitude, controlEnd.latitude,tt);
                x.longitude = SplineOrLerp(controlStart.longitude, p1.longitude, p2.longitude, controlEnd.longitude, tt);
                x.altitude = SplineOrLerp(controlStart.altitude, p1.altitude, p2.altitude, controlEnd.altitude, tt);
                // Ground altitude stays linear even when the spline is active, so it ignores the
                // neighbour points.
                x.groundAltitude = Lerp(p1.groundAltitude, p2.groundAltitude, tt);
                x.heading = SplineOrLerpAngle(controlStart.heading, p1.heading, p2.heading, controlEnd.heading, tt);
                x.pitch = SplineOrLerpAngle(controlStart.pitch, p1.pitch, p2.pitch, controlEnd.pitch, tt);
                x.bank = SplineOrLerpAngle(controlStart.bank, p1.bank, p2.bank, controlEnd.bank, tt);
                x.airspeedind = ClampDiff(p1.airspeedind, Lerp(p1.airspeedind, p2.airspeedind, tt), 60);
                x.verticalspeed = ClampDiff(p1.verticalspeed, Lerp(p1.verticalspeed, p2.verticalspeed, tt), 1200);
                x.truespeed = Lerp(p1.truespeed, p2.truespeed, tt);
                x.truespeedcalibrate = Lerp(p1.truespeedcalibrate, p2.truespeedcalibrate, tt);
                x.YOKEYPOSITION = Lerp(p1.YOKEYPOSITION, p2.YOKEYPOSITION, tt);
                x.YOKEXPOSITION = Lerp(p1.YOKEXPOSITION, p2.YOKEXPOSITION, tt);
                x.RUDDERPEDALPOSITION = Lerp(p1.RUDDERPEDALPOSITION, p2.RUDDERPEDALPOSITION, tt);
                x.RUDDERPOSITION = Lerp(p1.RUDDERPOSITION, p2.RUDDERPOSITION, tt);
                x.ELEVATORPOSITION = Lerp(p1.ELEVATORPOSITION, p2.ELEVATORPOSITION, tt);
                x.AILERONPOSITION = Lerp(p1.AILERONPOSITION, p2.AILERONPOSITION, tt);
                x.ELEVTRIMPOSITION = Lerp(p1.ELEVTRIMPOSITION, p2.ELEVTRIMPOSITION, tt);
                x.spoilerLevPercent = Lerp(p1.spoilerLevPercent, p2.spoilerLevPercent, tt);
                x.flapsPerc = Lerp(p1.flapsPerc, p2.flapsPerc, tt);
                x.eng1N1Correct = Lerp(p1.eng1N1Correct, p2.eng1N1Correct, tt);
                x.eng2N1Correct = Lerp(p1.eng2N1Correct, p2.eng2N1Correct, tt);
                x.eng3N1Correct = Lerp(p1.eng3N1Correct, p2.eng3N1Correct, tt);
                x.eng4N1Correct = Lerp(p1.eng4N1Correct, p2.eng4N1Correct, tt);
                x.eng1N2Correct = Lerp(p1.eng1N2Correct, p2.eng1N2Correct, tt);
                x.eng2N2Correct = Lerp(p1.eng2N2Correct, p2.eng2N2Correct, tt);
                x.eng3N2Correct = Lerp(p1.eng3N2Correct, p2.eng3N2Correct, tt);
                x.eng4N2Correct = Lerp(p1.eng4N2Correct, p2.eng4N2Correct, tt);
                x.velocityBodyX = Lerp(p1.velocityBodyX, p2.velocityBodyX, tt);
                x.velocityBodyY = Lerp(p1.velocityBodyY, p2.velocityBodyY, tt);
                x.velocityBodyZ = Lerp(p1.velocityBodyZ, p2.velocityBodyZ, tt);
                x.velocityWorldX = Lerp(p1.velocityWorldX, p2.velocityWorldX, tt);
                x.velocityWorldY = Lerp(p1.velocityWorldY, p2.velocityWorldY, tt);
                x.velocityWorldZ = Lerp(p1.velocityWorldZ, p2.velocityWorldZ, tt);
                x.accelerationBodyX = Lerp(p1.accelerationBodyX, p2.accelerationBodyX, tt);
                x.accelerationBodyY = Lerp(p1.accelerationBodyY, p2.accelerationBodyY, tt);
                x.accelerationBodyZ = Lerp(p1.accelerationBodyZ, p2.accelerationBodyZ, tt);
                x.accelerationWorldX = Lerp(p1.accelerationWorldX, p2.accelerationWorldX, tt);
                x.accelerationWorldY = Lerp(p1.accelerationWorldY, p2.accelerationWorldY, tt);
                x.accelerationWorldZ = Lerp(p1.accelerationWorldZ, p2.accelerationWorldZ, tt);
                x.eng1TurbEngN2 = Lerp(p1.eng1TurbEngN2, p2.eng1TurbEngN2, tt);
                x.eng2TurbEngN2 = Lerp(p1.eng2TurbEngN2, p2.eng2TurbEngN2, tt);
                x.eng3TurbEngN2 = Lerp(p1.eng3TurbEngN2, p2.eng3TurbEngN2, tt);
                x.eng4TurbEngN2 = Lerp(p1.eng4TurbEngN2, p2.eng4TurbEngN2, tt);
                x.eng1TurbEngN1 = Lerp(p1.eng1TurbEngN1, p2.eng1TurbEngN1, tt);
                x.eng2TurbEngN1 = Lerp(p1.eng2TurbEngN1, p2.eng2TurbEngN1, tt);
                x.eng3TurbEngN1 = Lerp(p1.eng3TurbEngN1, p2.eng3TurbEngN1, tt);
                x.eng4TurbEngN1 = Lerp(p1.eng4TurbEngN1, p2.eng4TurbEngN1, tt);
                x.wingflex1 = Lerp(p1.wingflex1, p2.wingflex1, tt);
                x.wingflex2 = Lerp(p1.wingflex2, p2.wingflex2, tt);                
                x.throttleLevPos1 = Lerp(p1.throttleLevPos1, p2.throttleLevPos1, tt);
                x.throttleLevPos2 = Lerp(p1.throttleLevPos2, p2.throttleLevPos2, tt);
                x.throttleLevPos1 = Lerp(p1.throttleLevPos1, p2.throttleLevPos1, tt);
                x.throttleLevPos2 = Lerp(p1.throttleLevPos2, p2.throttleLevPos2, tt);
                x.throttleLevPos1 = Lerp(p1.throttleLevPos1, p2.throttleLevPos1, tt);
                x.throttleLevPos2 = Lerp(p1.throttleLevPos2, p2.throttleLevPos2, tt);
                x.throttleLevPos3 = Lerp(p1.throttleLevPos3, p2.throttleLevPos3, tt);
                x.throttleLevPos4 = Lerp(p1.throttleLevPos4, p2.throttleLevPos4, tt);
                x.airspeedind = Lerp(p1.airspeedind, p2.airspeedind, tt);
                x.rotVelBodyZ = Lerp(p1.rotVelBodyZ, p2.rotVelBodyZ, tt);
                x.rotVelBodyX = Lerp(p1.rotVelBodyX, p2.rotVelBodyX, tt);
                x.rotVelBodyY = Lerp(p1.rotVelBodyY, p2.rotVelBodyY, tt);
                x.deltaheading = Lerp(p1.deltaheading, p2.deltaheading, tt);
                x.truespeedcalibrate = Lerp(p1.truespeedcalibrate, p2.truespeedcalibrate, tt);
                x.throttleLevPos2 = Lerp(p1.throttleLevPos2, p2.throttleLevPos2, tt);
                x.rotAccBodyZ = Lerp(p1.rotAccBodyZ, p2.rotAccBodyZ, tt);
                x.rotAccBodyX = Lerp(p1.rotAccBodyX, p2.rotAccBodyX, tt);
                x.rotAccBodyY = Lerp(p1.rotAccBodyY, p2.rotAccBodyY, tt);
                x.verticalspeed = Lerp(p1.verticalspeed, p2.verticalspeed, tt);

                // The key is the exact tick-based timestamp computed above, and later lookups must
                // match it tick for tick.
                hashClone.Add(timeA, x);
            }
            return true;
        }
        /// <summary>
        /// Replaces latitude, longitude, altitude, heading, pitch and bank of each point with the
        /// average over a centred window of neighbours. All other fields are left as they were. A
        /// series with fewer entries than window is left unchanged.
        /// </summary>
        public void PostSmoothInPlace(SortedList<DateTime, RecordFlightInfoStruct> series, int window = 3 )
        {
            // List.Average throws on an empty list, but each window holds at least the point
            // itself.
            double Mean(List<double> v) => v.Average();

            // 角度均值（环形均值）：先转到同一参考下用平均值，再包回 [0,360)
            double unwrapAvg(List<double> vals, double refv)
            {
                return Wrap360(vals.Select(i => UnwrapToRef(i, refv)).Average());
            }

            if (series.Count < window) return;

            // The keys are copied once. Only values are replaced below, so the key set and its
            // order stay the same throughout the loop.
            var keys = series.Keys.ToList();
            // The window spans 2 * half + 1 points. Window 3 spans 3, but window 4 gives half = 2
            // and spans 5. The Count check above still compares against window, not the span.
            int half = window / 2;

            for (int i = 0; i < keys.Count; i++)
            {
                // Windows are clipped at the ends. With window 3, the first point averages keys
                // 0..1 and the last averages its own key and the one before it.
                int s = Math.Max(0, i - half);
                int e = Math.Min(keys.Count - 1, i + half);

                List<RecordFlightInfoStruct> seg = new();
                // Values are read from series, which this loop updates as it goes. Point i
                // therefore averages the already smoothed values of points before it with the raw
                // values of points after it, and the result depends on the forward order.
                for (int k = s; k <= e; k++)
                    seg.Add(series[keys[k]]);
                // Starting from the point's own record keeps every field not recalculated below.
                // It also provides the point's original heading, pitch and bank as the reference
                // angles.
                RecordFlightInfoStruct accum = series[keys[i]];

                // ✅ 关键连续量：lat/lon 用普通均值
                accum.latitude = Mean(seg.Select(s => s.latitude).ToList());
                accum.longitude = Mean(seg.Select(s => s.longitude).ToList());
                accum.altitude = Mean(seg.Select(s => s.altitude).ToList());

                // heading/pitch/bank：环形量（用 unwrapAvg）
                accum.heading = unwrapAvg(seg.Select(s => s.heading).ToList(), accum.heading);
                accum.pitch = unwrapAvg(seg.Select(s => s.pitch).ToList(), accum.pitch);
                accum.bank = unwrapAvg(seg.Select(s => s.bank).ToList(), accum.bank);

                // The key already exists, so the SortedList indexer replaces the value without
                // adding an entry.
                series[keys[i]] = accum;
            }
        }

        /// <summary>
        /// Earlier variant of the gap filler. Position is damped: it eases out of p1 and into p2.
        /// </summary>
        public bool AMPEx4(System.Collections.DictionaryEntry a1, System.Collections.DictionaryEntry b1, Hashtable hashClone, double iresample, double targetFrameRateValue, double targettimeSlice, bool isNormalS, string FCRType)
            {
                // Helper: 自适应平滑插值（根据时间间隔调整平滑程度）
                double AdaptiveSmooth(double start, double end, double t, double timeInterval)
                {
                    // Thresholds are relative to the target slice. Example with a 33.3 ms slice:
                    // an interval under 16.7 ms uses 0.05, one under 50 ms uses 0.15, and anything
                    // longer uses 0.25. In auto mode the interval is close to one slice, so 0.15
                    // is typical.
                    double smoothFactor = timeInterval < targettimeSlice * 0.5 ? 0.05 :
                                          timeInterval < targettimeSlice * 1.5 ? 0.15 : 0.25;
                    // The smaller the factor, the more the move eases in and out, as Lerp2 does for
                    // the other variant; the path still starts at start and ends at end.
                    return Lerp2(start, end, t, smoothFactor);
                }

                // Helper: 限制变化率（防止突变）
                double ClampDiff(double baseVal, double targetVal, double maxDelta)
                {
                    double delta = targetVal - baseVal;
                    if (Math.Abs(delta) > maxDelta)
                        return baseVal + Math.Sign(delta) * maxDelta;
                    return targetVal;
                }

                // Helper: 线性插值
                double Lerp(double a, double b, double ratio) => a + (b - a) * ratio;

                // Helper: 角度插值（处理0-360循环）
                double LerpAngle(double a, double b, double ratio)
                {
                    // When the two angles are more than 180 degrees apart, adding 360 to the
                    // smaller one makes the path go the short way round. Example: a = 350, b = 10
                    // gives b = 370; at ratio 0.5 the result is 360, which the wrap below turns
                    // into 0.
                    double delta = b - a;
                    if (Math.Abs(delta) > 180)
                    {
                        if (b > a) a += 360; else b += 360;
                    }
                    double result = a + (b - a) * ratio;
                    // Only one turn is corrected in each direction. This keeps results in [0, 360)
                    // as long as the inputs are within one turn of that range.
                    if (result >= 360) result -= 360;
                    if (result < 0) result += 360;
                    return result;
                }

                DateTime timeStart = (DateTime)a1.Key;
                DateTime timeEnd = (DateTime)b1.Key;
                if (timeStart >= timeEnd) return false;

                RecordFlightInfoStruct p1 = (RecordFlightInfoStruct)a1.Value;
                RecordFlightInfoStruct p2 = (RecordFlightInfoStruct)b1.Value;
                double totalMs = (timeEnd - timeStart).TotalMilliseconds;
                if (totalMs <= 0) return false;

                // A non-positive iresample means auto mode. In auto mode the count is the gap
                // divided by the slice, rounded half to even, and at least 1. A positive iresample
                // is used as given, fraction included.
                double framecount = iresample <= 0 ? Math.Max(1, Math.Round(totalMs / targettimeSlice)) : iresample;
                double delta = 1.0 / framecount;

                // Only interior points are generated: ends are excluded, so framecount - 1 points
                // are made. A 90 ms gap with framecount 3 yields +30 and +60 ms, and framecount 1
                // yields none. A fractional count such as 2.5 gives ratios 0.4 and 0.8.
                for (int i = 1; i < framecount; i++)
                {
                    double ratio = i * delta;
                    DateTime interTime = timeStart.AddMilliseconds(ratio * totalMs);
                    // Skipping existing keys avoids Hashtable.Add throwing on a duplicate.
                    if (hashClone.ContainsKey(interTime)) continue;

                    // The interval between generated points picks the smoothing factor in
                    // AdaptiveSmooth. It is the same for every step of one call.
                    double timeInterval = totalMs / framecount;
                    RecordFlightInfoStruct interp = new RecordFlightInfoStruct
                    {
                        // 基于阻尼的自适应平滑位置插值
                        latitude = AdaptiveSmooth(p1.latitude, p2.latitude, ratio, timeInterval),
                        longitude = AdaptiveSmooth(p1.longitude, p2.longitude, ratio, timeInterval),
                        altitude = AdaptiveSmooth(p1.altitude, p2.altitude, ratio, timeInterval),
                        groundAltitude = Lerp(p1.groundAltitude, p2.groundAltitude, ratio),

                        // 角度插值（处理循环）
                        heading = LerpAngle(p1.heading, p2.heading, ratio),
                        pitch = LerpAngle(p1.pitch, p2.pitch, ratio),
                        bank = LerpAngle(p1.bank, p2.bank, ratio),

                        // 速度量 - 基于数据类型的阻尼插值
                        airspeedind = ClampDiff(p1.airspeedind,
                            Lerp(p1.airspeedind, p2.airspeedind, ratio), 50),
                        verticalspeed = ClampDiff(p1.verticalspeed,
                            Lerp(p1.verticalspeed, p2.verticalspeed, ratio), 1000),
                        truespeed = Lerp(p1.truespeed, p2.truespeed, ratio),
                        truespeedcalibrate = Lerp(p1.truespeedcalibrate, p2.truespeedcalibrate, ratio),

                        // 全部控制参数走插值
                        YOKEYPOSITION = Lerp(p1.YOKEYPOSITION, p2.YOKEYPOSITION, ratio),
                        YOKEXPOSITION = Lerp(p1.YOKEXPOSITION, p2.YOKEXPOSITION, ratio),
                        RUDDERPEDALPOSITION = Lerp(p1.RUDDERPEDALPOSITION, p2.RUDDERPEDALPOSITION, ratio),
                        RUDDERPOSITION = Lerp(p1.RUDDERPOSITION, p2.RUDDERPOSITION, ratio),
                        ELEVATORPOSITION = Lerp(p1.ELEVATORPOSITION, p2.ELEVATORPOSITION, ratio),
                        AILERONPOSITION = Lerp(p1.AILERONPOSITION, p2.AILERONPOSITION, ratio),
                        ELEVTRIMPOSITION = Lerp(p1.ELEVTRIMPOSITION, p2.ELEVTRIMPOSITION, ratio),
                        spoilerLevPercent = Lerp(p1.spoilerLevPercent, p2.spoilerLevPercent, ratio),
                        flapsPerc = Lerp(p1.flapsPerc, p2.flapsPerc, ratio),
                        eng1N1Correct = Lerp(p1.eng1N1Correct, p2.eng1N1Correct, ratio),
                        eng2N1Correct = Lerp(p1.eng2N1Correct, p2.eng2N1Correct, ratio),
                        eng3N1Correct = Lerp(p1.eng3N1Correct, p2.eng3N1Correct, ratio),
                        eng4N1Correct = Lerp(p1.eng4N1Correct, p2.eng4N1Correct, ratio),
                        eng1N2Correct = Lerp(p1.eng1N2Correct, p2.eng1N2Correct, ratio),
                        eng2N2Correct = Lerp(p1.eng2N2Correct, p2.eng2N2Correct, ratio),
                        eng3N2Correct = Lerp(p1.eng3N2Correct, p2.eng3N2Correct, ratio),
                        eng4N2Correct = Lerp(p1.eng4N2Correct, p2.eng4N2Correct, ratio),
                        velocityBodyX = Lerp(p1.velocityBodyX, p2.velocityBodyX, ratio),
                        velocityBodyY = Lerp(p1.velocityBodyY, p2.velocityBodyY, ratio),
                        velocityBodyZ = Lerp(p1.velocityBodyZ, p2.velocityBodyZ, ratio),
                        velocityWorldX = Lerp(p1.velocityWorldX, p2.velocityWorldX, ratio),
                        velocityWorldY = Lerp(p1.velocityWorldY, p2.velocityWorldY, ratio),
                        velocityWorldZ = Lerp(p1.velocityWorldZ, p2.velocityWorldZ, ratio),
                        accelerationBodyX = Lerp(p1.accelerationBodyX, p2.accelerationBodyX, ratio),
                        accelerationBodyY = Lerp(p1.accelerationBodyY, p2.accelerationBodyY, ratio),
                        accelerationBodyZ = Lerp(p1.accelerationBodyZ, p2.accelerationBodyZ, ratio),
                        accelerationWorldX = Lerp(p1.accelerationWorldX, p2.accelerationWorldX, ratio),
                        accelerationWorldY = Lerp(p1.accelerationWorldY, p2.accelerationWorldY, ratio),
                        accelerationWorldZ = Lerp(p1.accelerationWorldZ, p2.accelerationWorldZ, ratio),
                        eng1TurbEngN2 = Lerp(p1.eng1TurbEngN2, p2.eng1TurbEngN2, ratio),
                        eng2TurbEngN2 = Lerp(p1.eng2TurbEngN2, p2.eng2TurbEngN2, ratio),
                        eng3TurbEngN2 = Lerp(p1.eng3TurbEngN2, p2.eng3TurbEngN2, ratio),
                        eng4TurbEngN2 = Lerp(p1.eng4TurbEngN2, p2.eng4TurbEngN2, ratio),
                        eng1TurbEngN1 = Lerp(p1.eng1TurbEngN1, p2.eng1TurbEngN1, ratio),
                        eng2TurbEngN1 = Lerp(p1.eng2TurbEngN1, p2.eng2TurbEngN1, ratio),
                        eng3TurbEngN1 = Lerp(p1.eng3TurbEngN1, p2.eng3TurbEngN1, ratio),
                        eng4TurbEngN1 = Lerp(p1.eng4TurbEngN1, p2.eng4TurbEngN1, ratio),
                        wingflex1 = Lerp(p1.wingflex1, p2.wingflex1, ratio),
                        wingflex2 = Lerp(p1.wingflex2, p2.wingflex2, ratio),
                        throttleLevPos1 = Lerp(p1.throttleLevPos1, p2.throttleLevPos1, ratio),
                        throttleLevPos2 = Lerp(p1.throttleLevPos2, p2.throttleLevPos2, ratio),
                        throttleLevPos3 = Lerp(p1.throttleLevPos3, p2.throttleLevPos3, ratio),
                        throttleLevPos4 = Lerp(p1.throttleLevPos4, p2.throttleLevPos4, ratio),
                        rotVelBodyZ = Lerp(p1.rotVelBodyZ, p2.rotVelBodyZ, ratio),
                        rotVelBodyX = Lerp(p1.rotVelBodyX, p2.rotVelBodyX, ratio),
                        rotVelBodyY = Lerp(p1.rotVelBodyY, p2.rotVelBodyY, ratio),
                        deltaheading = Lerp(p1.deltaheading, p2.deltaheading, ratio),
                        rotAccBodyZ = Lerp(p1.rotAccBodyZ, p2.rotAccBodyZ, ratio),
                        rotAccBodyX = Lerp(p1.rotAccBodyX, p2.rotAccBodyX, ratio),
                        rotAccBodyY = Lerp(p1.rotAccBodyY, p2.rotAccBodyY, ratio),
                    };
                    // Fields not named in the initializer keep their default values in the added
                    // record.
                    hashClone.Add(interTime, interp);
                }
                return true;
            }
        /// <summary>
        /// Earlier variant of the gap filler. Position is passed through Lerp2, speeds are rejected
        /// rather than capped.
        /// </summary>
        public bool AMPEx3(System.Collections.DictionaryEntry a1, System.Collections.DictionaryEntry b1, Hashtable hashClone, double iresample, double targetFrameRateValue, double targettimeSlice, bool isNormalS, string FCRType)
            {
           
                // When the change exceeds maxDelta, this variant keeps the start value instead of
                // capping the change. Example: airspeed 120 to 300 gives 210 at ratio 0.5, a
                // change of 90, which is kept. At ratio 0.75 it gives 255, a change of 135, so 120
                // is returned and the value jumps back to the start.
                double ClampDiff(double v1, double v2, double maxDelta)
                {
                    double diff = v2 - v1;
                    if (Math.Abs(diff) > maxDelta) return v1; 
                    return v2;
                }

                double LerpAngle(double a, double b, double ratio)
                {
                    // The signed short-way difference comes out in [-180, 180). Example: a = 350,
                    // b = 10 gives (200 % 360) - 180 = 20. C# % keeps the dividend's sign, and the
                    // +540 keeps the dividend positive for inputs within one turn.
                    double delta = ((b - a + 540) % 360) - 180;
                    // Continuing the example: at ratio 0.5, (350 + 10 + 360) % 360 = 0. The added
                    // 360 keeps results non-negative unless the sum drops below -360.
                    return (a + delta * ratio + 360) % 360;
                }

                DateTime timeStart = (DateTime)a1.Key;
                DateTime timeEnd = (DateTime)b1.Key;
                if (timeStart >= timeEnd) return false;

                RecordFlightInfoStruct p1 = (RecordFlightInfoStruct)a1.Value;
                RecordFlightInfoStruct p2 = (RecordFlightInfoStruct)b1.Value;

                double totalMs = (timeEnd - timeStart).TotalMilliseconds;
                if (totalMs <= 0) return false;

                // Same rule as AMPEx4: a positive iresample is used as given, otherwise the gap
                // divided by the slice is rounded half to even, with a minimum of 1.
                double framecount = iresample > 0 ? iresample : Math.Max(1, Math.Round(totalMs / targettimeSlice));
                double delta = 1.0 / framecount;

                // Like AMPEx4, only interior points are generated, and the end timestamp is never
                // produced.
                for (int i = 1; i < framecount; i++)
                {
                    double ratio = i * delta;
                    // Time offsets step by the gap divided by the count, as the values do.
                    DateTime interTime = timeStart.AddMilliseconds(ratio * totalMs);
                    if (hashClone.ContainsKey(interTime)) continue;

                    // Smoothing factor，数值越小越平滑，可调优
                    double posSmoothFactor = 0.15;

                    RecordFlightInfoStruct interp = new RecordFlightInfoStruct
                    {
                        // 位置平滑，线性插值
                        latitude = Lerp2(p1.latitude, p2.latitude, ratio, posSmoothFactor),
                        longitude = Lerp2(p1.longitude, p2.longitude, ratio, posSmoothFactor),
                        altitude = Lerp2(p1.altitude, p2.altitude, ratio, posSmoothFactor),
                        groundAltitude = Lerp(p1.groundAltitude, p2.groundAltitude, ratio),

                        // 角度插值
                        heading = LerpAngle(p1.heading, p2.heading, ratio),
                        pitch = LerpAngle(p1.pitch, p2.pitch, ratio),
                        bank = LerpAngle(p1.bank, p2.bank, ratio),

                        // 速度相关，防突变的线性插值
                        airspeedind = ClampDiff(p1.airspeedind, Lerp(p1.airspeedind, p2.airspeedind, ratio), 100),
                        verticalspeed = ClampDiff(p1.verticalspeed, Lerp(p1.verticalspeed, p2.verticalspeed, ratio), 2000),
                        truespeed = Lerp(p1.truespeed, p2.truespeed, ratio),
                        truespeedcalibrate = Lerp(p1.truespeedcalibrate, p2.truespeedcalibrate, ratio),

                        // 全部控制参数走插值，包括 YOKE, RUDDER, ELEVATOR, AILERON, ELEVTRIM, spoiler, flaps 等
                        YOKEYPOSITION = Lerp(p1.YOKEYPOSITION, p2.YOKEYPOSITION, ratio),
                        YOKEXPOSITION = Lerp(p1.YOKEXPOSITION, p2.YOKEXPOSITION, ratio),
                        RUDDERPEDALPOSITION = Lerp(p1.RUDDERPEDALPOSITION, p2.RUDDERPEDALPOSITION, ratio),
                        RUDDERPOSITION = Lerp(p1.RUDDERPOSITION, p2.RUDDERPOSITION, ratio),
                        ELEVATORPOSITION = Lerp(p1.ELEVATORPOSITION, p2.ELEVATORPOSITION, ratio),
                        AILERONPOSITION = Lerp(p1.AILERONPOSITION, p2.AILERONPOSITION, ratio),
                        ELEVTRIMPOSITION = Lerp(p1.ELEVTRIMPOSITION, p2.ELEVTRIMPOSITION, ratio),
                        spoilerLevPercent = Lerp(p1.spoilerLevPercent, p2.spoilerLevPercent, ratio),
                        flapsPerc = Lerp(p1.flapsPerc, p2.flapsPerc, ratio),
                        eng1N1Correct = Lerp(p1.eng1N1Correct, p2.eng1N1Correct, ratio),
                        eng2N1Correct = Lerp(p1.eng2N1Correct, p2.eng2N1Correct, ratio),
                        eng3N1Correct = Lerp(p1.eng3N1Correct, p2.eng3N1Correct, ratio),
                        eng4N1Correct = Lerp(p1.eng4N1Correct, p2.eng4N1Correct, ratio),
                        eng1N2Correct = Lerp(p1.eng1N2Correct, p2.eng1N2Correct, ratio),
                        eng2N2Correct = Lerp(p1.eng2N2Correct, p2.eng2N2Correct, ratio),
                        eng3N2Correct = Lerp(p1.eng3N2Correct, p2.eng3N2Correct, ratio),
                        eng4N2Correct = Lerp(p1.eng4N2Correct, p2.eng4N2Correct, ratio),
                        velocityBodyX = Lerp(p1.velocityBodyX, p2.velocityBodyX, ratio),
                        velocityBodyY = Lerp(p1.velocityBodyY, p2.velocityBodyY, ratio),
                        velocityBodyZ = Lerp(p1.velocityBodyZ, p2.velocityBodyZ, ratio),
                        velocityWorldX = Lerp(p1.velocityWorldX, p2.velocityWorldX, ratio),
                        velocityWorldY = Lerp(p1.velocityWorldY, p2.velocityWorldY, ratio),
                        velocityWorldZ = Lerp(p1.velocityWorldZ, p2.velocityWorldZ, ratio),
                        accelerationBodyX = Lerp(p1.accelerationBodyX, p2.accelerationBodyX, ratio),
                        accelerationBodyY = Lerp(p1.accelerationBodyY, p2.accelerationBodyY, ratio),
                        accelerationBodyZ = Lerp(p1.accelerationBodyZ, p2.accelerationBodyZ, ratio),
                        accelerationWorldX = Lerp(p1.accelerationWorldX, p2.accelerationWorldX, ratio),
                        accelerationWorldY = Lerp(p1.accelerationWorldY, p2.accelerationWorldY, ratio),
                        accelerationWorldZ = Lerp(p1.accelerationWorldZ, p2.accelerationWorldZ, ratio),
                        eng1TurbEngN2 = Lerp(p1.eng1TurbEngN2, p2.eng1TurbEngN2, ratio),
                        eng2TurbEngN2 = Lerp(p1.eng2TurbEngN2, p2.eng2TurbEngN2, ratio),
                        eng3TurbEngN2 = Lerp(p1.eng3TurbEngN2, p2.eng3TurbEngN2, ratio),
                        eng4TurbEngN2 = Lerp(p1.eng4TurbEngN2, p2.eng4TurbEngN2, ratio),
                        eng1TurbEngN1 = Lerp(p1.eng1TurbEngN1, p2.eng1TurbEngN1, ratio),
                        eng2TurbEngN1 = Lerp(p1.eng2TurbEngN1, p2.eng2TurbEngN1, ratio),
                        eng3TurbEngN1 = Lerp(p1.eng3TurbEngN1, p2.eng3TurbEngN1, ratio),
                        eng4TurbEngN1 = Lerp(p1.eng4TurbEngN1, p2.eng4TurbEngN1, ratio),
                        wingflex1 = Lerp(p1.wingflex1, p2.wingflex1, ratio),
                        wingflex2 = Lerp(p1.wingflex2, p2.wingflex2, ratio),
                        throttleLevPos1 = Lerp(p1.throttleLevPos1, p2.throttleLevPos1, ratio),
                        throttleLevPos2 = Lerp(p1.throttleLevPos2, p2.throttleLevPos2, ratio),
                        throttleLevPos3 = Lerp(p1.throttleLevPos3, p2.throttleLevPos3, ratio),
                        throttleLevPos4 = Lerp(p1.throttleLevPos4, p2.throttleLevPos4, ratio),
                        rotVelBodyZ = Lerp(p1.rotVelBodyZ, p2.rotVelBodyZ, ratio),
                        rotVelBodyX = Lerp(p1.rotVelBodyX, p2.rotVelBodyX, ratio),
                        rotVelBodyY = Lerp(p1.rotVelBodyY, p2.rotVelBodyY, ratio),
                        deltaheading = Lerp(p1.deltaheading, p2.deltaheading, ratio),
                        rotAccBodyZ = Lerp(p1.rotAccBodyZ, p2.rotAccBodyZ, ratio),
                        rotAccBodyX = Lerp(p1.rotAccBodyX, p2.rotAccBodyX, ratio),
                        rotAccBodyY = Lerp(p1.rotAccBodyY, p2.rotAccBodyY, ratio),
                    };
                    // The ContainsKey check above keeps this Add from throwing on an existing
                    // timestamp.
                    hashClone.Add(interTime, interp);
                }
                return true;
            }
    }
}
