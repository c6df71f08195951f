using System;
using System.Collections.Generic;
using SimEnvConnEngine;

namespace ReplayEngineTelemetry
{
    /// <summary>
    /// Smooths a recorded path with a one-dimensional Kalman filter (random-walk model) on
    /// latitude, longitude and altitude; the other fields stay as recorded.
    /// </summary>
    public class KalmanReplaySmoother
    {
        /// <summary>
        /// An empty input returns an empty list. Every key comes through unchanged.
        /// </summary>
        public SortedList<DateTime, RecordFlightInfo.RecordFlightInfoStruct> ApplyKalmanSmoothing(
            SortedList<DateTime, RecordFlightInfo.RecordFlightInfoStruct> frames, double processNoise, double measurementNoise)
        {
            var result = new SortedList<DateTime, RecordFlightInfo.RecordFlightInfoStruct>(frames.Count);
            if (frames.Count == 0) return result;
            var first = frames.Values[0];
            // Each filter starts at the first frame's value, so the first output equals the first
            // measurement exactly.
            var lat = new Filter(first.latitude, processNoise, measurementNoise);
            var lon = new Filter(first.longitude, processNoise, measurementNoise);
            var alt = new Filter(first.altitude, processNoise, measurementNoise);
            foreach (var frame in frames)
            {
                var s = frame.Value;
                s.latitude = lat.Update(s.latitude);
                s.longitude = lon.Update(s.longitude);
                s.altitude = alt.Update(s.altitude);
                result.Add(frame.Key, s);
            }
            return result;
        }

        private sealed class Filter
        {
            private readonly double q;
            private readonly double r;
            private double estimate;
            private double error = 1;

            public Filter(double start, double processNoise, double measurementNoise)
            {
                estimate = start;
                q = processNoise;
                r = measurementNoise;
            }

            public double Update(double measurement)
            {
                error += q;
                // With processNoise 0.01 and measurementNoise 1, error becomes 1.01 and gain about
                // 0.50. The estimate then moves about halfway toward the reading, and error drops
                // to about 0.50. If both noises are 0, the second call computes 0/0 and returns
                // NaN.
                double gain = error / (error + r);
                estimate += gain * (measurement - estimate);
                error *= 1 - gain;
                return estimate;
            }
        }
    }
}
