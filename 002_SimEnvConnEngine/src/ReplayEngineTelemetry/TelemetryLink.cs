using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimEnvConnEngine;

namespace ReplayEngineTelemetry
{
    /// <summary>
    /// One neutral telemetry row — a flat snapshot suitable for chart consumers.
    /// Values are taken as stored by the underlying recorder.
    /// </summary>
    public sealed class TelemetrySample
    {
        /// <summary>
        /// Equals zero for the earliest sample after the rows are sorted by time in
        /// BuildFromLoadedReplay.
        /// </summary>
        public double T { get; set; }          // seconds since the first recorded sample
        public double AltFt { get; set; }
        /// <summary>
        /// Filled from the recorder's true speed field, not from an indicated-airspeed value.
        /// </summary>
        public double IasKt { get; set; }      // recorder's true speed
        public double VsFpm { get; set; }
        public double PitchDeg { get; set; }
        public double BankDeg { get; set; }
        public double HdgDeg { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double AccelerationBodyX { get; set; }
        public double AccelerationBodyY { get; set; }
        public double AccelerationBodyZ { get; set; }
        public double Eng1 { get; set; }
        public double Eng2 { get; set; }
        public double Eng3 { get; set; }
        public double Eng4 { get; set; }
        public bool   OnGround { get; set; }
        public double GAlt { get; set; }
        public double GVel { get; set; }
    }

    /// <summary>
    /// Discrete event attached to the recorded stream.
    /// </summary>
    public sealed class TelemetryEvent
    {
        public double T { get; set; }          // seconds since the first recorded sample
        public string Tag { get; set; }
        public TelemetryEvent(double t, string tag)
        {
            T = t;
            Tag = tag;
        }
    }

    /// <summary>
    /// Adapter sitting on top of FSConnEngine.  Loads the active recorded stream
    /// from <c>CurrentRecordFlightInfo.GetAllInterpolatedItemsToPlay()</c>, turns
    /// it into <see cref="TelemetrySample"/> rows exposed through properties, and
    /// forwards seek and rate requests to the engine.
    /// </summary>
    public sealed class TelemetryLink : IDisposable
    {
        private readonly FSConnEngine _Simulation;

        /// <summary>Turns one buffered recorder row into a bridge sample.</summary>
        private TelemetrySample MapEntry(DictionaryEntry init) => MapSample(
            (DateTime)init.Key,
            (RecordFlightInfo.RecordFlightInfoStruct)init.Value,
            _firstSampleTime);

        /// <summary>Samples whose altitude is Kalman-smoothed; empty unless smoothing was requested.</summary>
        public TelemetrySample[] Smooth
        {
            // Stays an empty array, never null, until a build with smoothing requested succeeds.
            get { return _smooth; }
            private set { _smooth = value; }
        }

        /// <summary>Samples mapped from the loaded replay, in time order.</summary>
        public TelemetrySample[] Raw { get; private set; } = Array.Empty<TelemetrySample>();

        /// <summary>
        /// Sample times are measured from the first recorded sample, so the lower bound is always
        /// zero.
        /// </summary>
        public double MinTimeSeconds => 0;

        /// <summary>Seconds between the first and the last recorded sample; 0 when nothing is loaded.</summary>
        public double MaxTimeSeconds => (_lastSampleTime == DateTime.MinValue || _firstSampleTime == DateTime.MinValue)
            ? 0.0
            : (_lastSampleTime - _firstSampleTime).TotalSeconds;

        /// <summary>Convert a recorder slot into the bridge type.</summary>
        private static TelemetrySample MapSample(DateTime t, RecordFlightInfo.RecordFlightInfoStruct s, DateTime anchor)
        {
            return new TelemetrySample
            {
                T   = (t      - anchor).TotalSeconds,
                AltFt   = s.altitude,
                IasKt   = s.truespeed,
                VsFpm   = s.verticalspeed,
                PitchDeg= s.pitch,
                BankDeg = s.bank,
                HdgDeg  = s.heading,
                Latitude= s.latitude,
                Longitude = s.longitude,
                AccelerationBodyX = s.accelerationBodyX,
                AccelerationBodyY = s.accelerationBodyY,
                AccelerationBodyZ = s.accelerationBodyZ,
                Eng1 = s.eng1ThrottleP,
                Eng2 = s.eng2ThrottleP,
                Eng3 = s.eng3ThrottleP,
                Eng4 = s.eng4ThrottleP,
                OnGround = s.IsSimOnGround,
                GAlt  = s.gAlt,
                GVel    = s.gVel,
            };
        }

        /// <summary>Time of the first recorded sample.</summary>
        private DateTime _firstSampleTime = DateTime.MinValue;

        /// <summary>Current frame time in seconds since the first recorded sample.</summary>
        public double CurrentTimeSeconds
        {
            get { return _currentTimeSeconds; }
            private set { _currentTimeSeconds = value; }
        }

        /// <summary>Fires after CurrentTimeSeconds is updated from a played frame.</summary>
        public event EventHandler CurrentTimeChanged
        {
            // Lock-free add: retries the compare-exchange until no other thread has replaced the
            // delegate between reading and writing it.
            add
            {
                EventHandler before, after;
                do
                {
                    before = _currentTimeChanged;
                    EventHandler combined = (EventHandler)Delegate.Combine(before, value);
                    after = System.Threading.Interlocked.CompareExchange(ref _currentTimeChanged, combined, before);
                }
                while (!ReferenceEquals(after, before));
            }
            // Same retry loop as add, so a concurrent add and remove cannot drop each other's
            // change.
            remove
            {
                EventHandler before, after;
                do
                {
                    before = _currentTimeChanged;
                    EventHandler combined = (EventHandler)Delegate.Remove(before, value);
                    after = System.Threading.Interlocked.CompareExchange(ref _currentTimeChanged, combined, before);
                }
                while (!ReferenceEquals(after, before));
            }
        }

        /// <summary>Time of the last recorded sample.</summary>
        private DateTime _lastSampleTime = DateTime.MinValue;

        public double sliderMax;
        public double sliderTick;
        public TelemetryEvent[] Events { get; private set; } = Array.Empty<TelemetryEvent>();

        private TelemetrySample[] _smooth = Array.Empty<TelemetrySample>();
        private double _currentTimeSeconds;

        private EventHandler _currentTimeChanged;

        /// <summary>Hooks the engine's play-frame notification.</summary>
        public TelemetryLink(FSConnEngine spec)
        {
            _Simulation = spec;
            _Simulation.InfoPlayFrame += OnInfoPlayFrame;
        }

        /// <summary>
        /// (Re)hydrate the in-memory samples from the engine's loaded replay.  Safe
        /// to call repeatedly — each call drops the prior snapshot.
        /// </summary>
        public void BuildFromLoadedReplay(bool islast)
        {
            RecordFlightInfo recorder = _Simulation.RecordFlightInfoClass;
            // With no recorder or an empty buffer the previous samples, events and times are kept
            // unchanged.
            if (recorder == null) return;

            Stack buffered = recorder.GetAllInterpolatedItemsToPlay();
            if (buffered == null || buffered.Count == 0) return;

            // Stack iterates LIFO — flatten into a chronological list first.
            List<DictionaryEntry> slots = new List<DictionaryEntry>(buffered.Count);
            // Copies the stack before sorting so the recorder's own stack is not reordered.
            foreach (DictionaryEntry entry in buffered) slots.Add(entry);
            slots.Sort(delegate(DictionaryEntry a, DictionaryEntry b)
                       { return ((DateTime)a.Key).CompareTo((DateTime)b.Key); });

            // With one sample, first and last times are equal and MaxTimeSeconds is 0.
            _firstSampleTime = (DateTime)slots[0].Key;
            _lastSampleTime   = (DateTime)slots[slots.Count - 1].Key;

            // All times are relative to the sorted first key; a sample 2.5 s after it gets T =
            // 2.5.
            Raw = slots.Select(init => MapSample((DateTime)init.Key, (RecordFlightInfo.RecordFlightInfoStruct)init.Value, _firstSampleTime)).ToArray();

            // Events are rebuilt on every call, whether or not smoothing is requested.
            Events = MapEvents(recorder, _firstSampleTime);

            // Without smoothing the previous smoothed set is cleared, so Smooth never describes an
            // older load.
            if (!islast)
            {
                Smooth = Array.Empty<TelemetrySample>();
                return;
            }

            var kalmanSmoother = new KalmanReplaySmoother();
            var parsedStructs = new SortedList<DateTime, RecordFlightInfo.RecordFlightInfoStruct>(slots.Count);
            // Keyed by time; rows sharing a timestamp collapse into one entry and the last one
            // wins.
            foreach (DictionaryEntry entry in slots) parsedStructs[(DateTime)entry.Key] = (RecordFlightInfo.RecordFlightInfoStruct)entry.Value;

            // The smoother returns the collection used from here on; smoothed rows are looked up
            // by the original timestamps below.
            parsedStructs = kalmanSmoother.ApplyKalmanSmoothing(parsedStructs, 0.00001, 0.001);

            var smoothedSamples = new TelemetrySample[slots.Count];
            for (int i = 0; i < slots.Count; i++)
            {
                DateTime currentTime = (DateTime)slots[i].Key;
                var originalStruct = (RecordFlightInfo.RecordFlightInfoStruct)slots[i].Value;
                // Assumes the smoother keeps every input timestamp as a key; a missing key throws
                // KeyNotFoundException.
                var opt_smoothedStruct = parsedStructs[currentTime];
                var sample = MapSample(currentTime, originalStruct, _firstSampleTime);
                // Only altitude is taken from the smoothed row; every other field stays as
                // recorded.
                sample.AltFt = opt_smoothedStruct.altitude;
                smoothedSamples[i] = sample;
            }
            Smooth = smoothedSamples;
        }

        /// <summary>Jump playback relative to the first recorded sample (seconds); delegates to FSConnEngine.</summary>
        public void SeekSeconds(double instance)
        {
            // Ignored until a replay has been loaded, since no anchor time exists yet.
            if (_firstSampleTime == DateTime.MinValue) return;
            // Clamps to the loaded range; for a 120 s replay, a request of 150 seeks to 120 and -5
            // seeks to 0.
            instance = Math.Max(0.0, Math.Min(MaxTimeSeconds, instance));
            DateTime when = _firstSampleTime.AddSeconds(instance);
            _Simulation.PlayRecordFlightInfoOneStep(when);
        }

        /// <summary>Passes the playback rate on to the engine.</summary>
        public void SetRate(double init)
        {
            _Simulation.SetSpeedPlayFromUi(init);
        }

        /// <summary>Handles _Simulation.InfoPlayFrame: updates the current time and raises CurrentTimeChanged.</summary>
        private void OnInfoPlayFrame(object sender, SimEnvInfoPlayFrameEventArgs e)
        {
            // Frames that arrive before a load, or that carry no row time, leave the current time
            // unchanged and raise nothing.
            if (_firstSampleTime == DateTime.MinValue) return;
            if (e == null) return;
            if (e.DateLogRow == DateTime.MinValue) return;
            CurrentTimeSeconds = (e.DateLogRow - _firstSampleTime).TotalSeconds;

            // Raised on the thread that delivered the play frame, not marshalled to the UI thread.
            _currentTimeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Maps the recorder's attached events, skipping those stamped DateTime.MaxValue; never null.</summary>
        private static TelemetryEvent[] MapEvents(RecordFlightInfo recorder, DateTime anchor)
        {
            List<KeyValuePair<DateTime, KeyValuePair<string, string>>> optionalEvents = recorder.OptionalFrameAttachedEvents;
            if (optionalEvents == null || optionalEvents.Count == 0)
                return Array.Empty<TelemetryEvent>();

            // Event times may be negative or beyond MaxTimeSeconds; only DateTime.MaxValue stamps
            // are filtered out.
            return optionalEvents
                   .Where(param => param.Key != DateTime.MaxValue)
                   .Select(param => new TelemetryEvent((param.Key - anchor).TotalSeconds, param.Value.Key + ": " + param.Value.Value))
                   .ToArray();
        }

        /// <summary>Detach the InfoPlayFrame handler.</summary>
        public void Dispose()
        {
            // Unhooks from the engine so it stops calling into this instance and keeping it
            // reachable.
            _Simulation.InfoPlayFrame -= OnInfoPlayFrame;
        }
    }
}
