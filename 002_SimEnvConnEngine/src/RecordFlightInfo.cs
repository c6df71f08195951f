/*
 * Holds one recorded flight as a table of flight-state samples keyed by time, records into it,
 * saves and loads it as XML with an optional KML export, and derives highlight clips from it.
 * Samples arrive through RecordData or RecordDataFromExternalSource (the KML import feeds the
 * latter) and go into flightinfoHash, which is also the object serialized; several properties
 * write through to it so their values travel with the file. Load, ReLoad, LoadForInstantReplay and
 * ChangePositionInRecordedFrames each rebuild the same derived views: a SortedList ordered by
 * reverseComparer, a Stack built from it and an ArrayList copy of that stack. These views must be
 * rebuilt whenever the table changes. BuildHighlightsFromLoadedReplay scans the loaded samples for
 * flight events and writes HIGHLIGHT markers and a merged window list.
 * TrySaveHighlightOnlyReplayOnLoad then turns those markers into a second file that holds only the
 * frames near them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SimEnvConnEngine
{
    [Serializable()]
    public partial class RecordFlightInfo
    {
        private int iCount;
        private bool isPlaying;
        private bool isInRecording;
        /// <summary>
        /// Set only through the IsInstantReplayModeActive property; when true, RecordData rebuilds
        /// the replay views after every new sample.
        /// </summary>
        private bool isInstantReplayModeActive;
        private bool isInstantReplayModeInUse;
        private bool isInstantReplayInMoveMode;
        /// <summary>
        /// Set to true only after a load or rebuild finds a non-null sample table; it is never set
        /// back to false in this class.
        /// </summary>
        private bool hasLoadedData;

        private float initFrameForSecond;
        private float initSimRate;

        private int interpolateDelta;
        private int trashDelta;
        private int sampleRate;
        private int frameValue;
        private int tableFlightInitCount;
        private System.Timers.Timer timer;

        /// <summary>
        /// Directory and file name used by every save and by Load; SaveAll and the highlight export
        /// both write into filePath.
        /// </summary>
        private string filePath = string.Empty;
        private string fileName = string.Empty;
        private string modelName = string.Empty;
        private string tailNumber = string.Empty;

        private DateTime a1ToFind = DateTime.MinValue;
        /// <summary>
        /// Ordering used for every sortedHash built here, so it decides which entry ends on top of
        /// tableFlightInfoClone and first in tableFlightInfoClonePerf.
        /// </summary>
        private IComparer reverseComparer = new myReverserClass();

        public RecordFlightInfoHash flightinfoHash;
        /// <summary>
        /// Built from sortedHash by pushing its DictionaryEntry items in enumeration order, so the
        /// entry that sorts last under reverseComparer is on top.
        /// </summary>
        public Stack tableFlightInfoClone;
        public Stack tableFlightInfoInterpolate;
        /// <summary>
        /// Snapshot of tableFlightInfoClone in pop order (Stack.ToArray lists the top first),
        /// giving indexed access to the same sequence.
        /// </summary>
        public ArrayList tableFlightInfoClonePerf;
        public ArrayList tableFlightInfoClonePerf2;
        private Stack tableFlightInfoLocalClone;
        /// <summary>
        /// A copy of the sample table taken at the last load or rebuild; edits to the table do not
        /// show here until it is rebuilt.
        /// </summary>
        private SortedList sortedHash;
        public string AITitle = ""; // for AI save names
        public string AILivery = "";
        public string TimeCompressionRate = string.Empty;
        // Structure of current parameters
        public RecordFlightInfoStruct recordflightinfoStructure;

        /// <summary>
        /// Merged highlight time ranges in ascending start order, filled by
        /// BuildHighlightsFromLoadedReplay; _highlightsBuilt tells whether the list reflects the
        /// current data.
        /// </summary>
        private readonly List<HighlightWindow> _highlightWindows = new List<HighlightWindow>();
        private int _highlightWindowIndex;
        private bool _highlightsBuilt;
        private double _currentDynamicIndex;
        private double TargetDatasetFps = 60.0;  // assume original replay was 60 FPS
        private double _lastSimFps;
        private static DateTime startTimeReference;

        // ============================================================
        // Highlight helpers
        // ============================================================

        private static DateTime RoundToSecond(DateTime t)
        {
            // Truncates rather than rounds: 12:00:05.900 becomes 12:00:05.000. Any sub-millisecond
            // ticks are dropped as well, and the result has DateTimeKind.Unspecified whatever the
            // input kind was.
            return new DateTime(
                t.Year, t.Month, t.Day,
                t.Hour, t.Minute, t.Second,
                0);
        }

        /// <summary>
        /// Assumes min &lt;= max. Each highlight window is clamped to the first and last frame
        /// time, so a window never reaches past the replay.
        /// </summary>
        private static DateTime ClampTime(DateTime t, DateTime min, DateTime max)
        {
            if (t < min) return min;
            if (t > max) return max;
            return t;
        }

        /// <summary>
        /// Marks highlights as unbuilt, so the next TrySaveHighlightOnlyReplayOnLoad call rebuilds
        /// them before saving.
        /// </summary>
        private void ResetHighlightsState()
        {
            _highlightsBuilt = false;
            _highlightWindows.Clear();
            _highlightWindowIndex = 0;
        }

        /// <summary>
        /// Scans loaded replay samples and builds highlight windows.
        /// - Removes existing "HIGHLIGHT" markers (any casing)
        /// - Detects takeoff / landing / gear / large attitude changes
        /// - Adds 1‑s marker frames and builds a shared list of time windows
        /// </summary>
        public void BuildHighlightsFromLoadedReplay()
        {
            try
            {
                // With no sample table there is nothing to scan. The state is left unbuilt so that
                // a later call, after data has loaded, can try again.
                if (flightinfoHash == null||
                    flightinfoHash.tableFlightInfo        == null ||
                    flightinfoHash.tableFlightInfo._hashTable == null)
                {
                    ResetHighlightsState();
                    return;
                }

                // 1) remove existing highlight markers
                if (flightinfoHash.OptionalFrameAttachedEvents != null &&
                    flightinfoHash.OptionalFrameAttachedEvents.Count > 0)
                {
                    // Drops earlier HIGHLIGHT markers so repeated builds do not stack duplicates.
                    // Other event kinds and markers with a null name are kept.
                    flightinfoHash.OptionalFrameAttachedEvents
                        .RemoveAll(kv =>
                            kv.Value.Key != null &&
                            kv.Value.Key.Equals(
                                RecordFlightInfo.Optional_Frame_AttachedEvent
                                                .HIGHLIGHT.ToString(),
                                StringComparison.OrdinalIgnoreCase));
                }

                // OfType skips any key that is not a DateTime. Sorting gives frame order, because
                // the hashtable's own enumeration order is arbitrary.
                List<DateTime> orderedTimes = flightinfoHash
                    .tableFlightInfo
                    ._hashTable
                    .Keys
                    .Cast<object>()
                    .OfType<DateTime>()
                    .OrderBy(d => d)
                    .ToList();

                // A transition needs a previous and a current sample, so a table with zero or one
                // frame yields no highlights.
                if (orderedTimes.Count < 2)
                {
                    ResetHighlightsState();
                    return;
                }

                // replay bounds
                DateTime replayStart = orderedTimes[0];
                DateTime replayEnd = orderedTimes[orderedTimes.Count - 1];

                // 2) analyze transitions
                List<DateTime> eventMoments = new List<DateTime>();

                // The first frame seeds the previous-state values; it can never be an event moment
                // itself. A value of another type throws here and ends up in the catch.
                var firstStruct = (RecordFlightInfoStruct)
                    flightinfoHash.tableFlightInfo._hashTable[orderedTimes[0]];

                bool prevOnGround = firstStruct.IsSimOnGround;
                bool prevGear     = firstStruct.landGear;
                double prevIAS    = firstStruct.airspeedind;
                double prevAlt    = firstStruct.altitude;
                double prevPitch  = firstStruct.pitch;
                double prevBank   = firstStruct.bank;


                // Together with minGap, this makes AddMoment drop any moment less than 5 seconds
                // after the last accepted one. For example, 10:00:00.4 is accepted, 10:00:03 is
                // dropped (2.6 s later) and 10:00:06 is accepted.
                DateTime lastMoment = DateTime.MinValue;
                    TimeSpan minGap = TimeSpan.FromSeconds(5);

                        void AddMoment(DateTime when)
                            {
                                if (lastMoment != DateTime.MinValue && (when - lastMoment) < minGap)
                                    return;
                                lastMoment = when;
                                eventMoments.Add(when);
                            }

                
                // Compares each frame with the one before it. Every rule below may fire on the
                // same frame, but the gap check keeps at most one moment per frame, because a
                // repeated time gives a zero gap.
                for (int i = 1; i < orderedTimes.Count; i++)
                {
                    DateTime t     = orderedTimes[i];
                    var      curr  = (RecordFlightInfoStruct)
                                    flightinfoHash.tableFlightInfo._hashTable[t];

                    bool  onGround = curr.IsSimOnGround;
                    bool  gear     = curr.landGear;
                    double ias     = curr.airspeedind;
                    double alt     = curr.altitude;

                    // takeoff / touch‑down
                    if (prevOnGround && !onGround && ias > 30) AddMoment(t);
                    // The speed thresholds ignore ground-state flips at low speed: more than 30
                    // for leaving the ground and more than 20 for touching down.
                    if (!prevOnGround &&  onGround && ias > 20) AddMoment(t);

                    // gear up / down
                    if (prevGear && !gear) AddMoment(t);
                    if (!prevGear &&  gear) AddMoment(t);

                        // touch-down after a large altitude loss at speed
                        double altLoss = prevAlt - alt;
                        // A touchdown with more than 20 speed was already taken above at this same
                        // time, so this rule adds a moment only when the current speed is 20 or
                        // less while the previous one was above 60.
                        if (!prevOnGround && onGround && altLoss > 15)
                        {
                            if (prevIAS > 60 || ias > 60)
                                AddMoment(t);
                        }

                        // extreme attitude, or abrupt attitude change
                        if (Math.Abs(curr.bank) > 55 || Math.Abs(curr.pitch) > 25)
                        {
                            AddMoment(t);
                        }
                        else if (Math.Abs(curr.bank - prevBank) > 35 ||
                            Math.Abs(curr.pitch - prevPitch) > 20)
                        {
                            AddMoment(t);
                        }

                    // The previous-state values are updated on every frame, not just on event
                    // frames, so each rule compares adjacent samples only.
                    prevOnGround = onGround;
                    prevGear     = gear;
                    prevIAS      = ias;
                    prevAlt      = alt;
                    prevPitch    = curr.pitch;
                    prevBank     = curr.bank;
                }

                // 3) add clean 1‑second markers and build windows
                foreach (DateTime moment in eventMoments)
                {
                    // Markers are stored at whole-second times with the value "1". They go through
                    // the OptionalFrameAttachedEvents property, which creates the list if it is
                    // null.
                    DateTime secTime = RoundToSecond(moment);
                    OptionalFrameAttachedEvents.Add(
                        new KeyValuePair<DateTime, KeyValuePair<string, string>>(
                            secTime,
                            new KeyValuePair<string, string>(
                                Optional_Frame_AttachedEvent.HIGHLIGHT.ToString(),
                                "1")));
                }

                    // Clears the old windows only after the markers are written. The built flag is
                    // set again on both paths below, so an empty result is not rescanned.
                    ResetHighlightsState();

                if (eventMoments.Count == 0)
                {
                    _highlightsBuilt = true;
                    return;
                }

                // Moments are already appended in frame order, so this sort does not change their
                // order.
                eventMoments.Sort();

                List<HighlightWindow> rawWindows = new List<HighlightWindow>();

                foreach (DateTime moment in eventMoments)
                {
                    // Each moment becomes a window from 4 seconds before it to 4 seconds after it,
                    // clamped to the replay bounds. For example, a moment 2 s after the first
                    // frame gives a 6-second window.
                    HighlightWindow w = new HighlightWindow {
                        StartTime = ClampTime(
                            moment - TimeSpan.FromSeconds(4),
                            replayStart,
                            replayEnd),
                        EndTime    = ClampTime(
                            moment + TimeSpan.FromSeconds(4),
                            replayStart,
                            replayEnd)
                    };
                    rawWindows.Add(w);
                }

                rawWindows = rawWindows
                    .OrderBy(w => w.StartTime)
                    .ToList();

                HighlightWindow current = rawWindows[0];

                for (int i = 1; i < rawWindows.Count; i++)
                {
                    HighlightWindow next = rawWindows[i];

                    // Windows merge when the next one starts no more than 500 ms after the current
                    // one ends. For example, 10:00:00.4 and 10:00:06 give 09:59:56.4–10:00:04.4
                    // and 10:00:02–10:00:10, which merge into 09:59:56.4–10:00:10.
                    if (next.StartTime <=
                        current.EndTime +
                        TimeSpan.FromMilliseconds(500))
                    {
                        if (next.EndTime > current.EndTime)
                            current.EndTime = next.EndTime;
                    }
                    else
                    {
                        // HighlightWindow is added to the list as an object and its EndTime is
                        // extended in place while merging. The window that is still open is added
                        // after the loop.
                        _highlightWindows.Add(current);
                        current = next;
                    }
                }

                _highlightWindows.Add(current);
                _highlightWindowIndex = 0;
                _highlightsBuilt     = true;
            }
            catch
            {
                ResetHighlightsState();
                _highlightsBuilt = true;   // don't keep retrying per frame
            }
        }

        /// <summary>
        /// Writes a second replay that holds only the frames and attached events near HIGHLIGHT
        /// markers. Every failure returns quietly, so loading continues either way.
        /// </summary>
        public void TrySaveHighlightOnlyReplayOnLoad()
        {
            try
            {
                if (flightinfoHash == null ||
                    flightinfoHash.tableFlightInfo == null ||
                    flightinfoHash.tableFlightInfo._hashTable == null)
                    return;

                string currentName = fileName ?? string.Empty;
                if (currentName.Length == 0)
                    return;

                // only build from real replay files, not generated highlight files
                if (currentName.ToLowerInvariant().Contains("_highlights"))
                    return;

                // Builds the highlights once. When they are already built, the existing markers
                // are used as they stand.
                if (!_highlightsBuilt)
                    BuildHighlightsFromLoadedReplay();

                // An empty window list means no events were found (or the build failed), so no
                // file is written.
                if (_highlightWindows == null || _highlightWindows.Count == 0)
                    return;

                DateTime minKey;
                DateTime maxKey;
                // Also returns false for an empty table, or when a key is not a DateTime and the
                // cast throws.
                if (!TryGetMinMaxFrameKeys(out minKey, out maxKey))
                    return;

                // The output ranges come from the HIGHLIGHT markers rather than from
                // _highlightWindows. Each marker second is padded by 4 s on each side, and windows
                // merge only when they overlap or touch, with no 500 ms slack.
                List<HighlightWindow> mergedWindows =
                    BuildMergedHighlightWindows(minKey, maxKey, 4, 4);

                if (mergedWindows.Count == 0)
                    return;

                // Copies the recording metadata into the new file so that its replay timing and
                // model match the source.
                RecordFlightInfoHash highlightHash = new RecordFlightInfoHash();
                highlightHash.FCRVersion = flightinfoHash.FCRVersion;
                highlightHash.SampleRate = flightinfoHash.SampleRate;
                highlightHash.FrameValue = flightinfoHash.FrameValue;
                highlightHash.ModelName = flightinfoHash.ModelName;
                highlightHash.AvgFPSRecorded = flightinfoHash.AvgFPSRecorded;
                highlightHash.AvgSimRateRecorded = flightinfoHash.AvgSimRateRecorded;
                highlightHash.FCRType = flightinfoHash.FCRType;

                // Keeps every frame whose time lies inside a window, bounds included; all other
                // frames are left out.
                foreach (System.Collections.DictionaryEntry entry in flightinfoHash.tableFlightInfo._hashTable)
                {
                    DateTime key = (DateTime)entry.Key;
                    if (!IsInsideAnyWindow(key, mergedWindows))
                        continue;

                    highlightHash.tableFlightInfo._hashTable[key] = entry.Value;
                }

                // Attached events of any kind are carried over when their time falls inside a
                // window, so the kept frames keep their events.
                if (flightinfoHash.OptionalFrameAttachedEvents != null &&
                    flightinfoHash.OptionalFrameAttachedEvents.Count > 0)
                {
                    foreach (var kv in flightinfoHash.OptionalFrameAttachedEvents)
                    {
                        if (!IsInsideAnyWindow(kv.Key, mergedWindows))
                            continue;

                        highlightHash.OptionalFrameAttachedEvents.Add(kv);
                    }
                }

                // A file is written only when at least one frame was kept.
                if (highlightHash.tableFlightInfo._hashTable.Count == 0)
                    return;

                // The base name is the text before the first dot. For example, "flight.v2.iar"
                // becomes "flight_highlights.iarp", saved beside the source file in filePath.
                string baseName = fileName.Split('.')[0];
                string autoSaveName = baseName + "_highlights.iarp";

                RecordFlightInfoHash.CSerializeToXML(highlightHash, filePath, autoSaveName);
            }
            catch
            {
                // fail quietly; never block normal replay load
            }
        }
        /// <summary>
        /// Scans all keys once instead of sorting them. The out values stay DateTime.MinValue when
        /// the result is false.
        /// </summary>
        private bool TryGetMinMaxFrameKeys(out DateTime minKey, out DateTime maxKey)
        {
            minKey = DateTime.MinValue;
            maxKey = DateTime.MinValue;

            try
            {
                bool first = true;

                foreach (System.Collections.DictionaryEntry entry in flightinfoHash.tableFlightInfo._hashTable)
                {
                    DateTime key = (DateTime)entry.Key;

                    if (first)
                    {
                        minKey = key;
                        maxKey = key;
                        first = false;
                    }
                    else
                    {
                        if (key < minKey) minKey = key;
                        if (key > maxKey) maxKey = key;
                    }
                }

                // first is still true only when the table had no entries.
                return !first;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Linear scan with inclusive bounds; the windows do not need to be sorted.
        /// </summary>
        private static bool IsInsideAnyWindow(DateTime t, List<RecordFlightInfo.HighlightWindow> windows)
        {
            for (int i = 0; i < windows.Count; i++)
            {
                if (t >= windows[i].StartTime && t <= windows[i].EndTime)
                    return true;
            }
            return false;
        }

        private List<RecordFlightInfo.HighlightWindow> BuildMergedHighlightWindows(
            DateTime minKey,
            DateTime maxKey,
            int preSec,
            int postSec)
        {
            // The HashSet collapses markers that fall in the same truncated second into one window
            // centre.
            var markerSeconds = new HashSet<DateTime>();

            if (flightinfoHash.OptionalFrameAttachedEvents != null)
            {
                foreach (var kv in flightinfoHash.OptionalFrameAttachedEvents)
                {
                    // Matches "HIGHLIGHT" in any casing, the same way
                    // BuildHighlightsFromLoadedReplay removes markers.
                    if (string.Equals(kv.Value.Key, "HIGHLIGHT", StringComparison.OrdinalIgnoreCase))
                        markerSeconds.Add(RoundToSecond(kv.Key));
                }
            }

            var raw = new List<RecordFlightInfo.HighlightWindow>();

            foreach (var sec in markerSeconds)
            {
                DateTime start = sec.AddSeconds(-preSec);
                DateTime end   = sec.AddSeconds(postSec);

                // Clamps each window to the first and last frame time, so the file never asks for
                // frames outside the replay.
                if (start < minKey) start = minKey;
                if (end > maxKey) end = maxKey;

                raw.Add(new RecordFlightInfo.HighlightWindow
                {
                    StartTime = start,
                    EndTime = end
                });
            }

            if (raw.Count == 0)
                return raw;

            // HashSet order is undefined, so the windows are sorted by start time before the
            // single merge pass.
            raw.Sort(delegate (
            RecordFlightInfo.HighlightWindow a,
            RecordFlightInfo.HighlightWindow b)
            {
                return a.StartTime.CompareTo(b.StartTime);
            });

            var merged = new List<RecordFlightInfo.HighlightWindow>();
            var cur = raw[0];

            for (int i = 1; i < raw.Count; i++)
            {
                var next = raw[i];

                // merge if overlapping or touching
                if (next.StartTime <= cur.EndTime)
                {
                    if (next.EndTime > cur.EndTime)
                        cur.EndTime = next.EndTime;
                }
                else
                {
                    merged.Add(cur);
                    cur = next;
                }
            }

            merged.Add(cur);
            return merged;
        }
        /// <summary>
        /// Has the same effect as ResetHighlightsState: it empties the windows, rewinds the cursor
        /// and marks highlights as unbuilt.
        /// </summary>
        private void ResetHighlightState()
        {
            _highlightWindows.Clear();
            _highlightWindowIndex = 0;
            _highlightsBuilt = false;
        }

        //RecordFlightInfo events
        public event EventHandler<PlayFlightInfoEventArgs> PlayInfoEvent;

        public int InterpolateDelta
        {
            get { return interpolateDelta; }
            set { interpolateDelta = value; }
        }

        public int TrashDelta
        {
            get { return trashDelta; }
            set { trashDelta = value; }
        }

        public int FrameValue
        {
            get { return frameValue; }
            // Setting the value also writes it to flightinfoHash, so the frame rate is stored in
            // the saved file. flightinfoHash must not be null.
            set
            {
                frameValue = value;
                flightinfoHash.FrameValue = value;
            }
        }

        public float AvgFPSRecorded
        {
            get { return initFrameForSecond; }
            // Write-through to flightinfoHash, like FrameValue. Load copies the stored value back
            // into initFrameForSecond.
            set
            {
                initFrameForSecond = value;
                flightinfoHash.AvgFPSRecorded = value;
            }
        }

        public float AvgSimRateRecorded
        {
            get { return initSimRate; }
            set
            {
                initSimRate = value;
                flightinfoHash.AvgSimRateRecorded = value;
            }
        }

        public bool IsPlaying
        {
            get { return isPlaying; }
        }

        public bool IsInRecording
        {
            get { return isInRecording; }
        }

        //A soft set option – allow later the same item to changed before restart of start of program
        public bool IsInstantReplayModeActive
        {
            get { return isInstantReplayModeActive; }
            set { isInstantReplayModeActive = value; }
        }

        //A this indicator is to re-enable flags when stop playing
        public bool IsInstantReplayModeInUse
        {
            get { return isInstantReplayModeInUse; }
            set { isInstantReplayModeInUse = value; }
        }
        //This designates additional moves within the frames of the instant replay mode
        public bool IsInstantReplayInMoveMode { get { return isInstantReplayInMoveMode; } set { isInstantReplayInMoveMode = value; } }

        //Load Option – when disk load done
        public bool HasLoadedData
        {
            get { return hasLoadedData; }
        }

        public string ModelName
        {
            // The getter reads from flightinfoHash rather than the local field, so after Load it
            // reports the model name from the file.
            get { return flightinfoHash.ModelName; }
            set
            {
                modelName = value;
                flightinfoHash.ModelName = value;
            }
        }

        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public int SampleRate
        {
            // Changes the local field only. The constructor is what writes the sample rate into
            // flightinfoHash, and Load overwrites this field with the stored value.
            get { return sampleRate; }
            set { sampleRate = value; }
        }

        public List<KeyValuePair<DateTime, KeyValuePair<string, string>>> OptionalFrameAttachedEvents
        {
            get
            {
                // Creates the list on first access, so callers can always add to the result
                // without a null check.
                if (flightinfoHash.OptionalFrameAttachedEvents == null)
                {
                    flightinfoHash.OptionalFrameAttachedEvents = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
                    return flightinfoHash.OptionalFrameAttachedEvents;
                }
                return flightinfoHash.OptionalFrameAttachedEvents;
            }
            set { flightinfoHash.OptionalFrameAttachedEvents = value; }
        }

        public string TailNumber
        {
            get { return tailNumber; }
            set { tailNumber = value; }
        }

        public bool PlayOnlyHighlights { get; set; }

        //RecordFlightInfo events
        public event EventHandler<RecordedFlightInfoEventArgs> RecordedFlightInfo;

        //Constructor
        public RecordFlightInfo()
        {
            // Both objects are created so that the write-through properties and the record calls
            // can use flightinfoHash at once.
            recordflightinfoStructure = new RecordFlightInfoStruct();
            flightinfoHash = new RecordFlightInfoHash();
        }

        //Constructor
        public RecordFlightInfo(int aSampleRate, int aFrameValue)
        {
            // Stores sample rate and frame value both locally and in flightinfoHash, so a
            // recording saved without a later load carries them.
            recordflightinfoStructure = new RecordFlightInfoStruct();
            sampleRate        = aSampleRate;
            frameValue        = aFrameValue;
            flightinfoHash    = new RecordFlightInfoHash();
            flightinfoHash.SampleRate = aSampleRate;
            flightinfoHash.FrameValue = frameValue;
        }

        ////////
        //Methods
        ////////

        //Record Position, even if it's not moving arount for trashdelta & interpolatedelta
        public bool Record()
        {
            // Only sets the recording flag; calling it again changes nothing and still returns
            // true.
            if (isInRecording) return true; //no need record again

            isInRecording = true;
            return true;
        }

        public bool RecordDataFromExternalSource(RecordFlightInfoStruct aRecordFlightInfoStruct, DateTime timeStamp)
        {
            // Recording is refused while a replay is playing, so playback and capture never write
            // the same table.
            if (isPlaying) return false;
            else isPlaying = false;
            recordflightinfoStructure = aRecordFlightInfoStruct;
            if (flightinfoHash == null && isInRecording) return false;
            // The caller supplies the timestamp. ImportDataToKML relies on this so each imported
            // point is stored under its KML time.
            flightinfoHash.AddFlightInfoItem("", recordflightinfoStructure, timeStamp);
            return true;
        }

        public bool RecordData(RecordFlightInfoStruct aRecordFlightInfoStruct)
        {
            if (isPlaying) return false;
            else isPlaying = false;
            recordflightinfoStructure = aRecordFlightInfoStruct;
            if (flightinfoHash == null && isInRecording) return false;
            // Unlike the external-source variant, no timestamp is passed here.
            flightinfoHash.AddFlightInfoItem("", recordflightinfoStructure);
            // In instant replay mode the sorted views are rebuilt after every sample and the
            // RecordedFlightInfo event fires each time, so a replay can start from the latest
            // data.
            if (IsInstantReplayModeActive)
                LoadForInstantReplay();
            return true;
        }

        //Record Position, even if it's not moving arount for trashdelta & interpolatedelta
        //Version 6.0.0.9.87 - 5.1.7.131 integrate Custom Line Values (CLV's)
        public bool StopRecord(int aFrameRate, bool aIsAutoExportEnabled, List<KeyValuePair<string, string>> CLVList, bool CLVEnabled)
        {
            // Returns false when not recording, so a second StopRecord neither saves nor changes
            // the CLV values.
            if (!isInRecording) return false;
            isInRecording = false;

            #region CLV Values

            // The CLV settings are attached to the data before saving, so they are written into
            // the same file.
            flightinfoHash.CLVList = CLVList;
            flightinfoHash.IsCLVEnabled = CLVEnabled;

            #endregion CLV Values
            // A frame rate of 0 keeps the current FrameValue. Any other value goes through the
            // FrameValue property and is stored in flightinfoHash before the save.
            if (aFrameRate == 0)
            {
                SaveAll(aIsAutoExportEnabled);
            }
            else
            {
                FrameValue = aFrameRate;
                SaveAll(aIsAutoExportEnabled);
            }
            return true;
        }

        public bool SaveReplayWithOptionalFrameAttachedEvents(int aFrameRate, bool aIsAutoExportEnabled, List<KeyValuePair<string, string>> CLVList, bool CLVEnabled)
        {
            // Unlike StopRecord, this refuses to run while recording, so a saved replay cannot be
            // rewritten while capture is still going on.
            if (isInRecording) return false;
             isInRecording = false;

            #region CLV Values

            flightinfoHash.CLVList = CLVList;
            flightinfoHash.IsCLVEnabled = CLVEnabled;

            #endregion CLV Values
            if (aFrameRate == 0)
            {
                SaveAll(aIsAutoExportEnabled);
            }
            else
            {
                FrameValue = aFrameRate;
                SaveAll(aIsAutoExportEnabled);
            }
            return true;
        }

        public bool SaveFlightFromExtSource(int aFrameRate, bool aIsAutoExportEnabled)
        {
            if (aFrameRate == 0)
            {
                // Tags the data with FCRType "KML" before saving; the frame-rate rule is the same
                // as in StopRecord.
                SaveAllFromKML(aIsAutoExportEnabled, "KML"); //this is KML from an external source!
            }
            else
            {
                FrameValue = aFrameRate;
                SaveAllFromKML(aIsAutoExportEnabled, "KML");
            }
            return true;
        }

        //Save All *.iar + KML if wanted
        public bool SaveAll(bool aIsAutoExportEnabled)
        {
            // The save runs on the caller's thread. The target is the current filePath and
            // fileName.
            SaveAllThread(flightinfoHash, filePath, fileName, aIsAutoExportEnabled);
            return true;
        }
        public bool CutReplaySaveAll(bool aIsAutoExportEnabled)
        {
            // Writes beside the original under the same name with "(CutReplay)" appended.
            SaveAllThread(flightinfoHash, filePath, fileName+"(CutReplay)", aIsAutoExportEnabled);
            return true;
        }

        //Save All *.iar + KML if wanted
        public bool SaveAllFromKML(bool aIsAutoExportEnabled, string FCRType)
        {
            flightinfoHash.FCRType = FCRType;
            SaveAllThread(flightinfoHash, filePath, fileName, aIsAutoExportEnabled);
            return true;
        }

        private void SaveAllThread(RecordFlightInfoHash flightinfoHash, string filePath, string fileName, bool aIsAutoExportEnabled)
        {
            try
            {
                // CSerializeToXML is tried first; any exception falls back to SerializeToXML with
                // the same arguments.
                RecordFlightInfoHash.CSerializeToXML(flightinfoHash, filePath, fileName);
                if (flightinfoHash == null)
                {
                    RecordFlightInfoHash.SerializeToXML(flightinfoHash, filePath, fileName);
                }
            }
            catch (Exception)
            {
                RecordFlightInfoHash.SerializeToXML(flightinfoHash, filePath, fileName);
            }
            // The KML export is skipped while instant replay is in use, so frequent instant-replay
            // saves do not also write KML.
            if (aIsAutoExportEnabled && this.IsInstantReplayModeInUse == false)
            {
                //Let's save a KML file also
                new KMLFile(flightinfoHash.tableFlightInfo, filePath, fileName);
            }
        }

        //Export loaded data to KML
        public void ExportDataToKML(string filePath, string fileName)
        {          
            //Let's save a KML file also
            new KMLFile(flightinfoHash.tableFlightInfo, filePath, fileName);
        }

        //Import external KML --> IAR
        public void ImportDataToKML(string filePath, string fileName)
        {
            //Read the KML file into a cs object
            KMLFile kmlFile = new KMLFile(flightinfoHash.tableFlightInfo, filePath, fileName);
            // The file is parsed into kmlEntries. The same tableFlightInfo reference is handed to
            // KMLFile, as on export.
            kmlFile.ReadKMLFile();
            //
            int i = 0;
            // i tracks the position of kmlEntry in kmlEntries, so that the next and previous
            // entries can be fetched with ElementAt.
            foreach (KMLEntry kmlEntry in kmlFile.kmlEntries)
            {
                RecordFlightInfoStruct recInfo = new RecordFlightInfoStruct();
                //Altitude: meters to feet
                recInfo.altitude = kmlEntry.Altitude / 0.30480061;
                recInfo.latitude = kmlEntry.Latitude; //same position
                recInfo.longitude = kmlEntry.Longitude; //same position
                DictionaryEntry posA = new DictionaryEntry();
                DictionaryEntry posB = new DictionaryEntry();
                DictionaryEntry posC = new DictionaryEntry();
                DictionaryEntry adjustedEntry = new DictionaryEntry();
                DictionaryEntry adjustedNext = new DictionaryEntry();
                //Loop entire file
                if (i + 1 != kmlFile.kmlEntries.Count)
                {
                    //Not end  of list
                    //Next plane position
                    KMLEntry nextkmlEntry = kmlFile.kmlEntries.ElementAt(i + 1);
                    RecordFlightInfoStruct recordFlightInfoStruct2 = new RecordFlightInfoStruct();
                    recordFlightInfoStruct2.altitude = nextkmlEntry.Altitude / 0.30480061;
                    recordFlightInfoStruct2.latitude = nextkmlEntry.Latitude;
                    recordFlightInfoStruct2.longitude = nextkmlEntry.Longitude;
                    if (i - 1 >= 0)
                    {
                        //Previous the beginning of list
                        KMLEntry prevkmlEntry = kmlFile.kmlEntries.ElementAt(i - 1);
                        //Assigned Values to Dictionary entry
                        posA = new DictionaryEntry(kmlEntry.dateTime, recInfo);
                        posB = new DictionaryEntry(nextkmlEntry.dateTime, recordFlightInfoStruct2);
                        // The previous point is read back from the table, where the prior
                        // iteration stored its adjusted sample under the previous KML time. The
                        // order of insertion therefore matters.
                        posC = new DictionaryEntry(prevkmlEntry.dateTime, flightinfoHash.tableFlightInfo._hashTable[prevkmlEntry.dateTime]);
                        //Calltbe function for the modeling
                        this.AdjustPoints(posA, posB, out adjustedEntry, out adjustedNext, posC);
                    }
                    else
                    {
                        //Assigned Values to Dictionary entry
                        posA = new DictionaryEntry(kmlEntry.dateTime, recInfo);
                        posB = new DictionaryEntry(nextkmlEntry.dateTime, recordFlightInfoStruct2);
                        // A key of DateTime.MinValue in posC marks that there is no previous point
                        // for the first entry.
                        posC.Key = DateTime.MinValue;
                        //Used a NULL for no previous value = beginning of list
                        this.AdjustPoints(posA, posB, out adjustedEntry, out adjustedNext, posC);
                    }
                    // Only the adjusted current point is recorded; adjustedNext is discarded, and
                    // the next entry is adjusted again on its own turn.
                    posA = adjustedEntry;
                    //New replay value
                    RecordDataFromExternalSource((RecordFlightInfo.RecordFlightInfoStruct)posA.Value, (DateTime)posA.Key);
                    i++;
                }
                else //For the last item added
                {
                    // The last entry has no next point to adjust against, so it copies the
                    // orientation of the sample stored just before it.
                    KMLEntry prevkmlEntry = kmlFile.kmlEntries.ElementAt(i - 1);
                    //Use the last current plane orientation, otherwise time moves, and value is a "nudge upward" then readjustments
                    DictionaryEntry currentDictionaryEntry = new DictionaryEntry(prevkmlEntry.dateTime, flightinfoHash.tableFlightInfo._hashTable[prevkmlEntry.dateTime]);
                    RecordFlightInfoStruct currentEntry = (RecordFlightInfoStruct)currentDictionaryEntry.Value;
                    recInfo.pitch = currentEntry.pitch;
                    recInfo.bank = currentEntry.bank;
                    recInfo.heading = currentEntry.heading;
                    // Zeroes the body Z velocity on the final sample.
                    recInfo.velocityBodyZ = 0.0;
                    //New replay value
                    RecordDataFromExternalSource(recInfo, kmlEntry.dateTime); //Standard
                }
            }
        }

        //Load - main client/server mode
        public bool Load()
        {
            try
            {
                // Reads with CDeSerializeToXML first and falls back to DeSerializeToXML when that
                // returns null or throws.
                flightinfoHash = RecordFlightInfoHash.CDeSerializeToXML(filePath, fileName);
                if (flightinfoHash == null)
                {
                    flightinfoHash = RecordFlightInfoHash.DeSerializeToXML(filePath, fileName);
                }
            }
            catch (Exception)
            {
                flightinfoHash = RecordFlightInfoHash.DeSerializeToXML(filePath, fileName);
            }
            // Copies the stored recording settings into the local fields, replacing any values set
            // before the load.
            sampleRate                 = flightinfoHash.SampleRate;
            frameValue                 = flightinfoHash.FrameValue;
            initFrameForSecond         = flightinfoHash.AvgFPSRecorded;
            initSimRate                = flightinfoHash.AvgSimRateRecorded;

            if (flightinfoHash.tableFlightInfo._hashTable != null)
            {
                // Sort the Hash Table in Reserver order
                // This is important to get the most recent date (time) at the last iteration. 
                // In Replay() we read from the END to START (start to end date)
                //
                sortedHash        = new SortedList(flightinfoHash.tableFlightInfo._hashTable, reverseComparer);
                // Stack(ICollection) pushes the entries in enumeration order, so the entry that
                // sorts last under reverseComparer is popped first.
                tableFlightInfoClone      = new Stack(sortedHash);
                tableFlightInfoClonePerf  = new ArrayList(tableFlightInfoClone.ToArray());
                // Clearing the local clone makes any later use start again from the freshly loaded
                // data.
                tableFlightInfoLocalClone = null;
                tableFlightInitCount      = flightinfoHash.tableFlightInfo._hashTable.Count;
                hasLoadedData             = true;
                return true;
            }
            else
                return false;
        }

        //Load - main client/server mode
        public bool ReLoad()
        {
            // Rebuilds the same views as Load from the data already in memory, without reading the
            // disk.
            sampleRate = flightinfoHash.SampleRate;
            frameValue = flightinfoHash.FrameValue;
            initFrameForSecond = flightinfoHash.AvgFPSRecorded;
            initSimRate = flightinfoHash.AvgSimRateRecorded;

            if (flightinfoHash.tableFlightInfo._hashTable != null)
            {
                // Sort the Hash Table in Reserver order
                // This is important to get the most recent date (time) at the last iteration. 
                // In Replay() we read from the END to START (start to end date)
                //
                sortedHash = new SortedList(flightinfoHash.tableFlightInfo._hashTable, reverseComparer);
                tableFlightInfoClone = new Stack(sortedHash);
                tableFlightInfoClonePerf = new ArrayList(tableFlightInfoClone.ToArray());
                tableFlightInfoLocalClone = null;
                tableFlightInitCount = flightinfoHash.tableFlightInfo._hashTable.Count;
                hasLoadedData = true;
                return true;
            }
            else
                return false;
        }

        //Load specific Way for instant replay
        public bool LoadForInstantReplay()
        {
            // Like ReLoad, but tableFlightInfoLocalClone is left as it is, and listeners are told
            // the new frame count.
            sampleRate = flightinfoHash.SampleRate;
            frameValue = flightinfoHash.FrameValue;
            initFrameForSecond = flightinfoHash.AvgFPSRecorded;
            initSimRate = flightinfoHash.AvgSimRateRecorded;

            if (flightinfoHash.tableFlightInfo._hashTable != null)
            {
                // Sort the Hash Table in Reserver order
                // This is important to get the most recent date (time) at the last iteration. 
                // In Replay() we read from the END to START (start to end date)
                //
                sortedHash = new SortedList(flightinfoHash.tableFlightInfo._hashTable, reverseComparer);
                tableFlightInfoClone = new Stack(sortedHash);
                tableFlightInfoClonePerf = new ArrayList(tableFlightInfoClone.ToArray());
                tableFlightInitCount = flightinfoHash.tableFlightInfo._hashTable.Count;
                hasLoadedData = true;
                // The event carries the number of sorted entries; it fires only when a sample
                // table exists.
                RecordedFlightInfo?.Invoke(this, new RecordedFlightInfoEventArgs(sortedHash.Count));
                return true;
            }
            else
                return false;
        }

        //KML change positions on the fly
        public void ChangePositionInRecordedFrames(double distance, double altitude, double angle)
        {
            // tableFlightInfoClone is non-null only after a load or rebuild has also set
            // sortedHash, which the loop indexes.
            if (tableFlightInfoClone != null)
            {
                // Looping by index over sortedHash's key list avoids enumerating the Hashtable, so
                // assigning values below does not affect the iteration. sortedHash holds its own
                // copy of the keys.
                for (int i = 0; i < flightinfoHash.tableFlightInfo._hashTable.Count; i++)
                {
                    double lat1;
                    double lon1;
                    RecordFlightInfoStruct rfStruct = (RecordFlightInfoStruct)flightinfoHash.tableFlightInfo._hashTable[sortedHash.GetKeyList()[i]];
                    // The requested angle is added to each sample's heading, so the offset is
                    // applied relative to the aircraft's own heading and not as one fixed bearing.
                    double angle2 = rfStruct.heading + angle;
                    CalculateCoordsFromBearingAndDistance(((RecordFlightInfoStruct)flightinfoHash.tableFlightInfo._hashTable[sortedHash.GetKeyList()[i]]).latitude, ((RecordFlightInfoStruct)flightinfoHash.tableFlightInfo._hashTable[sortedHash.GetKeyList()[i]]).longitude, distance, angle2, out lat1, out lon1);
                    rfStruct.latitude = lat1;
                    rfStruct.longitude = lon1;
                    rfStruct.altitude += altitude;
                    // The changed sample is stored back under the same time key, so the new
                    // position is what the table holds.
                    flightinfoHash.tableFlightInfo._hashTable[sortedHash.GetKeyList()[i]] = rfStruct;
                }
                if (flightinfoHash.tableFlightInfo._hashTable != null)
                {
                    // Sort the Hash Table in Reserver order
                    // This is important to get the most recent date (time) at the last iteration. 
                    // In Replay() we read from the END to START (start to end date)
                    //
                    sortedHash = new SortedList(flightinfoHash.tableFlightInfo._hashTable, reverseComparer);
                    tableFlightInfoClone = new Stack(sortedHash);
                    tableFlightInfoClonePerf = new ArrayList(tableFlightInfoClone.ToArray());
                    tableFlightInitCount = flightinfoHash.tableFlightInfo._hashTable.Count;
                    hasLoadedData = true;
                }
            }
        }
    }
}
