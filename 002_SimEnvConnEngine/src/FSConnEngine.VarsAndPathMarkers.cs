/*
 * Part of the sim-connected engine class: it sets up the engine through several constructors,
 * spawns an AI aircraft at a recorded pose, prunes old instant-replay entries on a timer, saves
 * replays, and manages path markers, which are sim objects placed along a recorded flight track.
 * RebuildTrackTables turns the cloned recording into per-record times and cumulative distances,
 * plus marker snapshots at fixed spacing. UpdatePathMarkerWindow uses these tables to pick the
 * marker indices within a distance window around the current frame. A background worker then runs
 * OnPathMarkerWork, which unloads markers that left the window before loading new ones through
 * SimConnect. All marker bookkeeping is shared between the caller and that worker and is guarded
 * by markerLock, while SimConnect calls are made outside the lock; UpdatePathMarkerWindow rebuilds
 * the track tables whenever they are empty.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;
using System.Timers;
using Timer = System.Timers.Timer;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Linq;

using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        #region Vars
        private List<Hashtable> savedAIFrameTables = new List<Hashtable>();        

        private string recordMode="0";

        private bool adapterTests = true;

        private int lastGearCommand = -1;
        private int lastReverseCommand = -1;

        private int speedPlay = 1;

        private double specificationTests= 4;

        // Timers
        private int playFrame=-1;
        /// <summary>
        /// Interval is 3000 ms. StartThreadForLimitInstantReplayRecords hooks tmr_Evt to it, so
        /// recorded instant-replay entries are pruned at most once every three seconds.
        /// </summary>
        private System.Timers.Timer inputPollTimer = new System.Timers.Timer(3000);

        /// <summary>
        /// Timer intervals are in milliseconds; for example, 33 ms is about 30 ticks per second.
        /// </summary>
        private System.Timers.Timer aiObjectsTimer = new System.Timers.Timer(1000);
        private System.Timers.Timer pumpTimer = new System.Timers.Timer(33);
        private System.Timers.Timer cameraCycleTimer = new System.Timers.Timer(3000);
        private System.Timers.Timer filterTests = new System.Timers.Timer(5);
        private System.Timers.Timer recoveryTimer = new System.Timers.Timer(20000);

        private int lastLandingLightsSent = -1;
        public int PLAYAIFRAMEOFFSET = 4;

        private int lastStrobesSent = -1;
        
        private int lastPanelLightsSent=-1;

        private bool m_TokenizerTests = true;

        private double customerTests = 6372.8; // In kilometers

        private double serializerTests = Math.PI;

        private readonly Dictionary<uint, ReplayPredictionState> m_ListenerTests = new Dictionary<uint, ReplayPredictionState>();

        private readonly object exporterTests = new object();

        private HelperCameraList cameraList = new HelperCameraList();
        
        /// <summary>
        /// Spacing in feet, so 200 ft equals 60.96 m.
        /// </summary>
        private double pathMarkerSpacingFt = 200;
        private double pathMarkerWindowAheadMeters = 500000;
        private int pathMarkerCreateDelayMs = 10;
        
        private double identifierSchema = 200;
        private int maxPathMarkers = 5000;

        public uint MainAIObjectID = 9911;
        public uint AIObjectID = 991;
        public uint AIObjectID1 = 991;
        public uint AIObjectID2 = 991;
        public uint AIObjectID3 = 991;
        public uint AIObjectID4 = 991;
        public uint AIObjectID5 = 991;
        public uint AIObjectID6 = 991;
        public uint AIObjectID7 = 991;
        public uint AIObjectID8 = 991;
        public uint AIObjectID9 = 991;
        public uint AIObjectID10 = 991;

        private int m_ComposerTests = -1;

        private double hiddenFps =-1;

        /// <summary>
        /// Interpolated poses at fixed spacing along the track, each paired with its distance from
        /// the first record. The list is kept in ascending distance order so the binary searches
        /// work, and its position is the marker (trail) index used everywhere else.
        /// </summary>
        private readonly List<(double trackDistanceMeters, RecordFlightInfo.RecordFlightInfoStruct snapshot)> markerSnapshots = new List<(double, RecordFlightInfo.RecordFlightInfoStruct)>();
        /// <summary>
        /// Holds one cumulative distance per cloned record, parallel to trackTimes;
        /// UpdatePathMarkerWindow indexes it by frame.
        /// </summary>
        private readonly List<double> trackDistances = new List<double>();
        /// <summary>
        /// Holds the timestamp of each cloned record; RecordIndexAt searches it to map a time to a
        /// frame index.
        /// </summary>
        private readonly List<DateTime> trackTimes = new List<DateTime>();

        /// <summary>
        /// Maps a marker index to the sim object id of that marker; an index present here counts as
        /// loaded.
        /// </summary>
        private readonly Dictionary<int, uint> markerObjectIds = new Dictionary<int, uint>();

        /// <summary>
        /// Counts, per marker index, the creations requested but not yet resolved. Entries that
        /// reach zero are removed, so an absent entry means zero.
        /// </summary>
        private readonly Dictionary<int, int> pendingCreateCounts = new Dictionary<int, int>();
        /// <summary>
        /// Queued creation entries; UnloadPathMarker filters out the ones for an unloaded index and
        /// releases their pending counts.
        /// </summary>
        private readonly Queue<(int eventIndex, int markerIndex, RecordFlightInfo.RecordFlightInfoStruct snapshot)> pendingMarkerCreates =
            new Queue<(int, int, RecordFlightInfo.RecordFlightInfoStruct)>();
        /// <summary>
        /// Creation requests already sent to the sim; together with markerObjectIds they count
        /// toward the cap checked in LoadPathMarker.
        /// </summary>
        private readonly Queue<(int eventIndex, int markerIndex, RecordFlightInfo.RecordFlightInfoStruct snapshot)> sentMarkerCreates =
            new Queue<(int, int, RecordFlightInfo.RecordFlightInfoStruct)>();

        /// <summary>
        /// Per-index number that is bumped on each load and on each unload, and carried in each
        /// create entry as markerIndex.
        /// </summary>
        private readonly Dictionary<int, int> markerGenerations = new Dictionary<int, int>();
        /// <summary>
        /// Object ids that ResetPathMarkers collects in addition to markerObjectIds, so their
        /// objects are removed too. UnloadPathMarker drops an id here after requesting its removal.
        /// </summary>
        private readonly HashSet<uint> createdMarkerObjectIds = new HashSet<uint>();

        /// <summary>
        /// Guards all the marker and track collections above; sim calls are made outside it.
        /// </summary>
        private readonly object markerLock = new object();
        private AutoResetEvent exceptionSchema = new AutoResetEvent(false);
        /// <summary>
        /// Inclusive marker index range of the last computed window. A value of -1 for both means
        /// no window, which makes the next UpdatePathMarkerWindow recompute.
        /// </summary>
        private int markerWindowFirst = -1;
        private int markerWindowLast = -1;

        public List<SIMCONNECT_ENUMERATE_SIMOBJECT_LIVERY> TitleAndLiveries = new List<SIMCONNECT_ENUMERATE_SIMOBJECT_LIVERY>();
        public List<string> TitleAndLiveriesString = new List<string>();

        private DateTime _IteratorSchema = DateTime.MinValue;
        public bool IsLoopPlayEnabled = true;
        private double gearOverride = -1;
        private uint iDFBC = 99999;
        public uint AIObjectsRange = 1000;
        private bool fbcPoseSendPending = true;
        private bool fbcDriftPendingNegativeBearing = true;
        private bool fbcDriftPendingPositiveBearing = true;
        private double cutStartIndex = -1;
        private double cutEndIndex = -1;
        private DateTime cutEndDateTime = DateTime.Now;
        private DateTime cutStartDateTime = DateTime.Now;
        private double flyByFOV = 0.9;

        public List<KeyValuePair<string, string>> CLVList = new List<KeyValuePair<string, string>>();

        private bool forcePlacement = true;
        private DateTime lastAutoMixTime = DateTime.UtcNow;
        private Stopwatch _ParamSchema = new Stopwatch();
        /// <summary>
        /// Keys compare case-insensitively, so names that differ only in case share one entry.
        /// </summary>
        private readonly Dictionary<string, ulong> inputEventHashes = new Dictionary<string, ulong>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Distance kept behind the current position; UpdatePathMarkerWindow treats a negative
        /// value as 0.
        /// </summary>
        public double PathMarkerWindowBehindMeters { get; set; } = 500000;
        public double PathMarkerSegmentsMeters {get; set; } = 1000;
        /// <summary>
        /// While this is blank, UpdatePathMarkerWindow does nothing.
        /// </summary>
        public string PathMarkerSimObjectTitle { get; set; } = "";
       
        #endregion

        /// <summary>
        /// Connects right away. Any exception from ConnectToSim is swallowed, so construction still
        /// succeeds without a running sim. StartPump runs before the connect attempt.
        /// </summary>
        public FSConnEngine(string connectionName, List<string> names, bool isCustomV1, uint ruleId)
            : base(connectionName, names, ruleId)
        {
            userObjectId = ruleId;

            CustomV1 = isCustomV1;

            StartPump();


            recordFlightInfoClassesForAI = new List<RecordFlightInfo>();

            try
            {
                this.ConnectToSim(true, false);
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// Same setup as the constructor above, but no connection is attempted here.
        /// </summary>
        public FSConnEngine(string connectionName, List<string> names, bool isCustomV1, uint ruleId, bool skipConnect)
        : base(connectionName, names, ruleId)
        {
            userObjectId = ruleId;

            CustomV1 = isCustomV1;
            
            StartPump();


            recordFlightInfoClassesForAI = new List<RecordFlightInfo>();
        }

        /// <summary>
        /// Builds a main or secondary AI engine with base rule id 0. The request must be a boxed
        /// CreateSnapTag, because the cast throws InvalidCastException for any other enum type.
        /// Connects like the first constructor and ignores failures.
        /// </summary>
        public FSConnEngine(string connectionName, List<string> names, bool isCustomV1, bool isMainAI, Enum request)
            : base(connectionName, names, 0)
        {
            requestId = (CreateSnapTag)request;
            
            IsMainAI = isMainAI;

            CustomV1 = isCustomV1;
            
            StartPump();


            recordFlightInfoClassesForAI = new List<RecordFlightInfo>();

            try
            {
                this.ConnectToSim(true, false);
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// Same as the previous constructor, without the connection attempt.
        /// </summary>
        public FSConnEngine(string connectionName, List<string> names, bool isCustomV1, bool isMainAI, Enum request, bool skipConnect)
        : base(connectionName, names, 0)
        {
            requestId = (CreateSnapTag)request;
            
            IsMainAI = isMainAI;

            CustomV1 = isCustomV1;
            
            StartPump();


            recordFlightInfoClassesForAI = new List<RecordFlightInfo>();
        }

        /// <summary>
        /// Only sets CustomV1: there is no pump, no AI record list and no connection.
        /// </summary>
        public FSConnEngine(bool isCustomV1) : base()
        {
            CustomV1 = isCustomV1;

        }

        /// <summary>
        /// Spawns a non-ATC aircraft at the pose of the record item that GetItemToPlay returns for
        /// arguments 0 and 60. It uses the recorded title and the recording's TailNumber, and tags
        /// the reply with requestId. Requires an open simConnect.
        /// </summary>
        public void CreateAIAirplane(RecordFlightInfo recordFlightInfo)
        {
            RecordFlightInfo.RecordFlightInfoStruct flightInfo;
            SIMCONNECT_DATA_INITPOSITION initPosition;
            List<KeyValuePair<DateTime, KeyValuePair<string, string>>> attachedEvents;

            int itemIndex;

            var itemToPlay = recordFlightInfo.GetItemToPlay(out itemIndex, 0, out attachedEvents, 60);

            flightInfo = (RecordFlightInfo.RecordFlightInfoStruct)itemToPlay.Value;

            initPosition = new SIMCONNECT_DATA_INITPOSITION();
            initPosition.Altitude = flightInfo.altitude;
            initPosition.Latitude = flightInfo.latitude;
            initPosition.Longitude = flightInfo.longitude;
            initPosition.Pitch = flightInfo.pitch;
            initPosition.Bank = flightInfo.bank;
            initPosition.Heading = flightInfo.heading;
            initPosition.OnGround = (uint)(flightInfo.IsSimOnGround ? 1 : 0);
            // The aircraft is spawned at zero airspeed regardless of the recorded motion.
            initPosition.Airspeed = 0;



            this.simConnect.AICreateNonATCAircraft(flightInfo.title, recordFlightInfo.TailNumber, initPosition, requestId);

        }

        /// <summary>
        /// Returns false and does nothing unless instant replay mode is active. Otherwise each 3000
        /// ms tick of inputPollTimer calls tmr_Evt, which runs IK_Poll_WorkerDoWork on the worker.
        /// </summary>
        public bool StartThreadForLimitInstantReplayRecords()
        {
            if (this.IsInstantReplayModeActive == false)
                return false;

            //We'll use a worker and timer
            this.inputPollWorker = new BackgroundWorker();
            this.inputPollWorker.DoWork += new DoWorkEventHandler(IK_Poll_WorkerDoWork);

            this.inputPollTimer.Elapsed += new ElapsedEventHandler(tmr_Evt);
            this.inputPollTimer.Start();

            return true;
        }

        /// <summary>
        /// Skips the tick when there is no instant replay recording or the previous prune is still
        /// running, so only one prune runs at a time.
        /// </summary>
        void tmr_Evt(Object sender, ElapsedEventArgs e)
        {
            if (this.instantReplayRecordFlightInfoClass != null)
                if (this.inputPollWorker.IsBusy == false)
                    this.inputPollWorker.RunWorkerAsync(this.instantReplayRecordFlightInfoClass.flightinfoHash);

        }

        /// <summary>
        /// Removes entries whose DateTime key is more than two minutes older than DateTime.UtcNow;
        /// for example, a key of 12:00:00 is dropped from 12:02:00.001 on. It enumerates a clone,
        /// so removing from the live table does not break the loop. Any exception ends the pass
        /// silently.
        /// </summary>
        void IK_Poll_WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                RecordFlightInfoHash flightInfoHash = (RecordFlightInfoHash)e.Argument;

                TimeSpan maxAge = new TimeSpan(0, 2, 0);

                foreach (DictionaryEntry entry in (Hashtable)flightInfoHash.tableFlightInfo._hashTable.Clone())
                {
                    DateTime now = DateTime.UtcNow;

                    DateTime recordTime = (DateTime)entry.Key;

                    if ((now - recordTime) > maxAge)
                    {
                        flightInfoHash.tableFlightInfo._hashTable.Remove(recordTime);
                    }
                }


            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns false without saving when the recording table is empty; otherwise it saves and
        /// returns true.
        /// </summary>
        public bool SaveReplayWithOptionalFrameAttachedEvents()
        {
            if (this.recordFlightInfoClass.flightinfoHash.tableFlightInfo.Count == 0)
                return false;


            // FrameValue -1 selects a fixed frame taken from simFrameRate; any other value passes 0
            // for a varying frame.
            if (recordFlightInfoClass.FrameValue == -1)
            { //set a fixed frame
                recordFlightInfoClass.SaveReplayWithOptionalFrameAttachedEvents((int)simFrameRate, false, this.CLVList, this.IsCLVEnabled);
            }
            else
            { //sets a varying frame
                recordFlightInfoClass.SaveReplayWithOptionalFrameAttachedEvents(0, false, this.CLVList, this.IsCLVEnabled);
            }

            return true;
        }

        /// <summary>
        /// Bumps and returns a per-index counter, starting at 1. UnloadPathMarker also bumps it, so a
        /// marker reloaded after an unload gets a new number.
        /// </summary>
        private int NextMarkerGeneration(int trailIndex)
        {
            // Example: after two loads and one unload of index 7, the next call for index 7
            // returns 4.
            int count = 1;
            if (this.markerGenerations.TryGetValue(trailIndex, out int existing))
            {
                count = existing + 1;
            }

            this.markerGenerations[trailIndex] = count;
            return count;
        }


        /// <summary>
        /// Returns 0 for an index with no entry, which is also how a fully released count looks.
        /// </summary>
        private int PendingCreateCount(int trailIndex)
        {
            if (this.pendingCreateCounts.TryGetValue(trailIndex, out int count))
                return count;

            return 0;
        }

        /// <summary>
        /// Records one more outstanding creation for the index. Every call must be balanced by
        /// ReleasePendingCreate once the request fails or is dropped.
        /// </summary>
        private void AddPendingCreate(int trailIndex)
        {
            int count;

            if (!this.pendingCreateCounts.TryGetValue(trailIndex, out count))
            {
                this.pendingCreateCounts[trailIndex] = 1;
                return;
            }

            this.pendingCreateCounts[trailIndex] = count + 1;
        }

        /// <summary>
        /// Releases one outstanding creation and removes the entry when the count reaches zero, so
        /// PendingCreateCount returns 0 again.
        /// </summary>
        private void ReleasePendingCreate(int trailIndex)
        {
            if (!this.pendingCreateCounts.TryGetValue(trailIndex, out int count))
                return;

            // A call for an index without an entry does nothing, so extra releases cannot drive a
            // count negative.
            count--;
            if (count <= 0)
            {
                this.pendingCreateCounts.Remove(trailIndex);
                return;
            }

            this.pendingCreateCounts[trailIndex] = count;
        }

        /// <summary>
        /// Lower-bound binary search on marker track distance: returns the first marker index whose
        /// distance is &gt;= distanceMeters, or -1 when the list is empty or every marker lies
        /// before it. This relies on markerSnapshots being sorted by distance, which RebuildTrackTables
        /// builds in ascending order.
        /// </summary>
        private int FirstMarkerAtOrAfter(double distanceMeters)
        {
            if (this.markerSnapshots.Count == 0)
                return -1;

            int low = 0;
            int high = this.markerSnapshots.Count - 1;
            // Starts past the end, so when nothing matches it stays unchanged and maps to -1.
            int index = this.markerSnapshots.Count;

            while (low <= high)
            {
                int mid = low + ((high - low) / 2);
                // Example: with distances 0, 60.96 and 121.92 and a query of 100, mid 1 (60.96)
                // moves low to 2, then mid 2 (121.92) sets index to 2, so the result is 2.
                if (this.markerSnapshots[mid].trackDistanceMeters >= distanceMeters)
                {
                    index = mid;
                    high = mid - 1;
                }
                else
                {
                    low = mid + 1;
                }
            }

            if (index < this.markerSnapshots.Count)
                return index;

            return -1;
        }

        /// <summary>
        /// Mirror of FirstMarkerAtOrAfter: returns the last marker index whose distance is &lt;=
        /// distanceMeters, or -1 when the list is empty or every marker lies beyond it. With
        /// distances 0, 60.96 and 121.92 and a query of 100, it returns 1. It needs the same
        /// ascending order.
        /// </summary>
        private int LastMarkerAtOrBefore(double distanceMeters)
        {
            if (this.markerSnapshots.Count == 0)
                return -1;

            int low = 0;
            int high = this.markerSnapshots.Count - 1;
            int index = -1;

            while (low <= high)
            {
                int mid = low + ((high - low) / 2);
                if (this.markerSnapshots[mid].trackDistanceMeters <= distanceMeters)
                {
                    index = mid;
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }

            return index;
        }

        /// <summary>
        /// Forgets every loaded, pending and queued marker along with the current window. With
        /// removeObjects, the ids from markerObjectIds and createdMarkerObjectIds are deduplicated,
        /// since one id may appear in both, and id 0 is skipped. Each object is removed from the
        /// sim after the lock is released, so no sim call runs while markerLock is held. With
        /// removeObjects false, sim objects stay in place and only the bookkeeping is cleared.
        /// </summary>
        private void ResetPathMarkers(bool removeObjects = true)
        {
            var objectIds = new List<uint>();

            lock (this.markerLock)
            {
                this.markerWindowFirst = -1;
                this.markerWindowLast = -1;

                if (removeObjects)
                {
                    var uniqueIds = new HashSet<uint>();
                    foreach (KeyValuePair<int, uint> marker in this.markerObjectIds)
                    {
                        if (marker.Value != 0)
                            uniqueIds.Add(marker.Value);
                    }

                    foreach (uint pendingId in this.createdMarkerObjectIds)
                    {
                        if (pendingId != 0)
                            uniqueIds.Add(pendingId);
                    }

                    objectIds.AddRange(uniqueIds);
                }

                this.markerObjectIds.Clear();
                // Clearing the generations restarts numbering at 1 for every index.
                this.markerGenerations.Clear();
                this.pendingCreateCounts.Clear();
                this.createdMarkerObjectIds.Clear();
                while (this.pendingMarkerCreates.Count > 0) this.pendingMarkerCreates.Dequeue();
                while (this.sentMarkerCreates.Count > 0) this.sentMarkerCreates.Dequeue();
            }

            if (!removeObjects)
                return;

            try
            {
                // A failing removal is ignored so the remaining ids are still processed.
                foreach (uint objectId in objectIds)
                {
                    try
                    {
                        this.simConnect.AIRemoveObject(objectId, CreateSnapTag.REQUEST_RemovePathMarker);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the track tables so that UpdatePathMarkerWindow rebuilds them on the next frame.
        /// </summary>
        private void ClearTrackTables()
        {
            lock (this.markerLock)
            {
                this.markerSnapshots.Clear();
                this.trackDistances.Clear();
                this.trackTimes.Clear();
                this.markerWindowFirst = -1;
                this.markerWindowLast = -1;
            }
        }

/// <summary>
/// Rebuilds three parallel track tables from the cloned records: one time per record
/// (trackTimes), the cumulative distance per record (trackDistances), and interpolated marker
/// snapshots at every spacing step (markerSnapshots). The first record always seeds all three at
/// distance 0.
/// </summary>
private void RebuildTrackTables()
{
    // Tables are cleared first, so a disabled marker feature or a missing recording leaves them
    // empty.
    this.ClearTrackTables();

    if (!this.IsPathMarkerEnabled || this.recordFlightInfoClass == null)
        return;

    // Works on the cloned record list, whose entries are DictionaryEntry pairs of a DateTime key
    // and a RecordFlightInfoStruct value; the list order sets the track order.
    ArrayList records = this.recordFlightInfoClass.tableFlightInfoClonePerf;
    if (records == null || records.Count < 1)
        return;

    // Interpolated snapshots; spacing comes from PathMarkerSpacingFt.
    double spacingMeters = Math.Max(1.0, this.PathMarkerSpacingFt * 0.3048);
    double totalDistance = 0.0;
    double nextMarkerDistance;

    DictionaryEntry prev = (DictionaryEntry)records[0];
    DateTime startSnap = (DateTime)prev.Key;
    RecordFlightInfo.RecordFlightInfoStruct prevSnap =
        (RecordFlightInfo.RecordFlightInfoStruct)prev.Value;

    lock (this.markerLock)
    {
        this.trackTimes.Add(startSnap);
        this.trackDistances.Add(0.0);
        this.markerSnapshots.Add((0.0, prevSnap));
    }

    nextMarkerDistance = spacingMeters;

    for (int i = 1; i < records.Count; i++)
    {
        DictionaryEntry cur = (DictionaryEntry)records[i];
        DateTime curSnap = (DateTime)cur.Key;
        RecordFlightInfo.RecordFlightInfoStruct curInfo =
            (RecordFlightInfo.RecordFlightInfoStruct)cur.Value;

        // The CalculateDistance result is multiplied by 1000 to give metres. Only latitude and
        // longitude are used, so altitude changes add no distance.
        double segmentMeters = RecordFlightInfo.CalculateDistance(
            prevSnap.latitude, prevSnap.longitude,
            curInfo.latitude, curInfo.longitude) * 1000.0;

        double previousDistance = totalDistance;
        totalDistance += segmentMeters;

        lock (this.markerLock)
        {
            this.trackTimes.Add(curSnap);
            this.trackDistances.Add(totalDistance);
        }

        // Emits every marker distance that falls inside this segment. Example: with
        // previousDistance 50, segmentMeters 20 and the next marker at 60.96, c = 10.96 / 20 =
        // 0.548; the next target, 121.92, exceeds the total of 70, so the loop stops. Segments
        // under 0.0001 m are skipped to avoid dividing by almost zero, and their target carries
        // over to the next segment.
        while (segmentMeters > 0.0001 && totalDistance >= nextMarkerDistance)
        {
            double c = (nextMarkerDistance - previousDistance) / segmentMeters;
            // Clamping keeps the point on the segment, for example when a target was passed during
            // a skipped tiny segment and now lies before previousDistance.
            if (c < 0.0) c = 0.0;
            if (c > 1.0) c = 1.0;

            RecordFlightInfo.RecordFlightInfoStruct snap =
                InterpolateSnap(prevSnap, curInfo, c);

            lock (this.markerLock)
            {
                this.markerSnapshots.Add((nextMarkerDistance, snap));
            }

            nextMarkerDistance += spacingMeters;

            // Hard stop at 1e9 m so an extreme distance cannot keep the loop running.
            if (nextMarkerDistance > 1e9) break;
        }

        prevSnap = curInfo;
    }

    lock (this.markerLock)
    {
        if (this.markerSnapshots.Count == 0)
            this.markerSnapshots.Add((0.0, prevSnap));
    }
}

/// <summary>
/// Linear blend from a (t = 0) to b (t = 1) of position and attitude; every other field is taken
/// from a. IsSimOnGround is not blended but taken from whichever end is nearer, and t = 0.5 picks
/// b.
/// </summary>
private RecordFlightInfo.RecordFlightInfoStruct InterpolateSnap(
    RecordFlightInfo.RecordFlightInfoStruct a,
    RecordFlightInfo.RecordFlightInfoStruct b,
    double t)
{
    var r = a;
    r.latitude = a.latitude + (b.latitude - a.latitude) * t;
    r.longitude = a.longitude + (b.longitude - a.longitude) * t;
    r.altitude = a.altitude + (b.altitude - a.altitude) * t;
    r.pitch = (float)(a.pitch + (b.pitch - a.pitch) * t);
    r.bank = (float)(a.bank + (b.bank - a.bank) * t);
    r.heading = (float)(a.heading + (b.heading - a.heading) * t);
    r.IsSimOnGround = t < 0.5 ? a.IsSimOnGround : b.IsSimOnGround;
    return r;
}

        /// <summary>
        /// Finds the marker indices within PathMarkerWindowBehindMeters behind and
        /// PathMarkerWindowAheadMeters ahead of the frame's track distance, then hands the unload
        /// and load lists to a new background worker. It does nothing when markers are off, there
        /// is no sim connection or title, or a pass is running on a busy worker. frameIndex is a
        /// record index into trackDistances, and an out-of-range index does nothing.
        /// </summary>
        private void UpdatePathMarkerWindow(int frameIndex)
        {
            if (!this.IsPathMarkerEnabled || this.markerPassRunning && this.markerWorker.IsBusy || this.simConnect == null || string.IsNullOrWhiteSpace(this.PathMarkerSimObjectTitle))
                return;

            // Reaching this point clears a suspension, so LoadPathMarker accepts requests again.
            if (this.markersSuspended)
                this.markersSuspended = false;

            bool needsRebuild;
            lock (this.markerLock)
                needsRebuild = this.trackDistances.Count == 0 || this.markerSnapshots.Count == 0;

            // The rebuild runs outside markerLock because RebuildTrackTables takes the lock itself
            // in short steps.
            if (needsRebuild)
                this.RebuildTrackTables();

        int firstIndex;
        int lastIndex;

        lock (this.markerLock)
        {
            if (this.trackDistances.Count == 0 || this.markerSnapshots.Count == 0 || frameIndex < 0 || frameIndex >= this.trackDistances.Count)
                return;

            double currentTrackDistance = this.trackDistances[frameIndex];
            // Example: at 1000 m with 500000 m behind, the start clamps to 0. Negative window
            // settings count as 0, and the end is never before the start.
            double startDistance = Math.Max(0.0, currentTrackDistance - Math.Max(0.0, this.PathMarkerWindowBehindMeters));
            double endDistance = Math.Max(startDistance, currentTrackDistance + Math.Max(0.0, this.PathMarkerWindowAheadMeters));

            firstIndex = this.FirstMarkerAtOrAfter(startDistance);
            lastIndex = this.LastMarkerAtOrBefore(endDistance);

            // An empty range is normalised to -1/-1, which unloads every marker.
            if (firstIndex < 0 || lastIndex < 0 || lastIndex < firstIndex)
            {
                firstIndex = -1;
                lastIndex = -1;
            }
        }

        lock (this.markerLock)
        {
            // When the window is unchanged, it returns early only if every index is loaded or has
            // a pending create, so markers lost since the last pass are requested again.
            if (this.markerWindowFirst == firstIndex && this.markerWindowLast == lastIndex)
            {
                bool allPresent = true;
                if (firstIndex >= 0)
                {
                    for (int index = firstIndex; index <= lastIndex; index++)
                    {
                        // Markers still being created (pendingCreateCounts) count as present.
                        if (!this.markerObjectIds.ContainsKey(index) && this.PendingCreateCount(index) == 0) { allPresent = false; break; }
                    }
                }

                if (allPresent)
                    return;
            }

            this.markerWindowFirst = firstIndex;
            this.markerWindowLast = lastIndex;

            if (firstIndex >= 0 && lastIndex >= 0)
            {
                // Loaded markers outside the window are unloaded, and indices in the window with
                // neither an object nor a pending create are loaded. These lists are fields that
                // OnPathMarkerWork reads, and they are set here while the lock is held.
                this.markersToUnload = this.markerObjectIds.Keys.Where(markerIndex => markerIndex < firstIndex || markerIndex > lastIndex).ToList();
                this.markersToLoad = new List<int>();
                for (int index = firstIndex; index <= lastIndex; index++)
                {
                    // Markers still being created (pendingCreateCounts) count as present.
                    if (!this.markerObjectIds.ContainsKey(index) && this.PendingCreateCount(index) == 0)
                        this.markersToLoad.Add(index);
                }
            }
            else
            {
                this.markersToUnload = this.markerObjectIds.Keys.ToList();
                this.markersToLoad = new List<int>();
            }
        }

            // A fresh worker is created on each pass, and the handler is detached from the old one
            // first.
            if (this.markerWorker != null) this.markerWorker.DoWork -= this.OnPathMarkerWork;
            this.markerWorker = new BackgroundWorker();
            this.markerWorker.DoWork += new DoWorkEventHandler(this.OnPathMarkerWork);

            if (!this.markerWorker.IsBusy)
                this.markerWorker.RunWorkerAsync(this);
        }

        /// <summary>
        /// Unloads before loading, so removed markers leave markerObjectIds first and free room
        /// under the cap checked in LoadPathMarker. The argument is the engine whose
        /// markersToUnload and markersToLoad lists are read. markerPassRunning is true during the
        /// pass and is set false on both success and failure.
        /// </summary>
        private void OnPathMarkerWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.markerPassRunning = true;
                FSConnEngine engine = (FSConnEngine)e.Argument;

                foreach (int index in engine.markersToUnload) this.UnloadPathMarker(index);
                foreach (int index in engine.markersToLoad) this.LoadPathMarker(index);
            }
            catch (Exception)
            {
                this.markerPassRunning = false;
            }

            this.markerPassRunning = false;
        }

        /// <summary>
        /// Maps a time to a record index by binary search over a copy of trackTimes taken under the
        /// lock, so the search itself needs no lock. The target drops its milliseconds. A time
        /// before the first record gives 0, a time after the last gives the last index, an exact
        /// match gives its index, and otherwise the result is the last record earlier than the
        /// target. Example: records at 10:00:00, 10:00:01 and 10:00:03 with target 10:00:02.700
        /// give 1. Returns -1 when there are no track times.
        /// </summary>
        private int RecordIndexAt(DateTime time)
        {
            List<DateTime> times;
            lock (this.markerLock)
            {
                if (this.trackTimes == null || this.trackTimes.Count == 0)
                    return -1;

                times = new List<DateTime>(this.trackTimes);
            }

            DateTime target = new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, 0);
            int low = 0;
            int high = times.Count - 1;

            if (target <= times[0]) return 0;
            if (target >= times[high]) return high;

            while (low <= high)
            {
                int mid = low + ((high - low) / 2);
                DateTime midTime = times[mid];

                if (midTime == target) return mid;
                if (midTime < target)
                    low = mid + 1;
                else
                    high = mid - 1;
            }

            return Math.Max(0, Math.Min(times.Count - 1, high));
        }

        /// <summary>
        /// Updates the window only when the track tables hold at least one time.
        /// </summary>
        private void UpdatePathMarkerWindowAt(DateTime time)
        {
            int frameIndex = this.RecordIndexAt(time);
            if (frameIndex >= 0)
                this.UpdatePathMarkerWindow(frameIndex);
        }

        /// <summary>
        /// Requests one marker object at the snapshot for trailIndex. All checks and the pending
        /// count happen under the lock, and the sim call happens outside it. Nothing happens for an
        /// index that is out of range, already loaded or pending, while markers are disabled or
        /// suspended, without a sim connection, or once loaded markers plus sent creations reach
        /// MaxPathMarkers (treated as at least 1).
        /// </summary>
        private void LoadPathMarker(int trailIndex)
        {
            (int eventIndex, int markerIndex, RecordFlightInfo.RecordFlightInfoStruct snapshot) msg = default;
            string title = null;
            bool flag = false;

            lock (this.markerLock)
            {
                if (trailIndex < 0 || trailIndex >= this.markerSnapshots.Count || !this.IsPathMarkerEnabled || this.markersSuspended || this.simConnect == null || this.markerObjectIds.ContainsKey(trailIndex) || this.PendingCreateCount(trailIndex) > 0)
                    return;

                if (this.markerObjectIds.Count + this.sentMarkerCreates.Count >= Math.Max(1, this.MaxPathMarkers))
                    return;

                // Each request carries a fresh number for the index, stored as markerIndex in the
                // entry, while eventIndex holds trailIndex.
                int markerNumber = this.NextMarkerGeneration(trailIndex);
                var snap = this.markerSnapshots[trailIndex].snapshot;

                msg = (trailIndex, markerNumber, snap);
                this.AddPendingCreate(trailIndex);
                // Falls back to a fixed default title when none is set.
                title = !string.IsNullOrWhiteSpace(this.PathMarkerSimObjectTitle)
                    ? this.PathMarkerSimObjectTitle
                    : "Truck Fire Long 02";
                flag = true;
            }

            if (!flag) return;

            bool created = false;
            try
            {
                SIMCONNECT_DATA_INITPOSITION obj = new SIMCONNECT_DATA_INITPOSITION
                {
                    Latitude = msg.snapshot.latitude,
                    Longitude = msg.snapshot.longitude,
                    Altitude = msg.snapshot.altitude,
                    Pitch = msg.snapshot.pitch,
                    Bank = msg.snapshot.bank,
                    Heading = msg.snapshot.heading,
                    OnGround = (uint)(msg.snapshot.IsSimOnGround ? 1 : 0),
                    Airspeed = 0
                };

                this.simConnect.AICreateSimulatedObject_EX1(title, "", obj, CreateSnapTag.REQUEST_CreatePathMarker);
                created = true;
            }
            catch { }

            // A sent request is queued in sentMarkerCreates. A failed one gives back its pending
            // count, so the index can be tried again on a later pass.
            lock (this.markerLock)
            {
                if (created)
                    this.sentMarkerCreates.Enqueue(msg);
                else
                    this.ReleasePendingCreate(msg.eventIndex);
            }

            // Pauses after each successful request to space out creations on the worker thread;
            // for example, at 10 ms, loading 50 markers adds at least 500 ms to the pass.
            if (created && this.PathMarkerCreateDelayMs > 0)
            {
                try { Thread.Sleep(this.PathMarkerCreateDelayMs); } catch { }
            }
        }

        /// <summary>
        /// Removes one marker. It drops the marker's mapping, bumps the generation, and drops
        /// queued create entries for the index with one pending release each, then asks the sim to
        /// remove the object outside the lock. An index with no object still has its generation
        /// bumped and its queued entries purged.
        /// </summary>
        private void UnloadPathMarker(int trailIndex)
        {
            uint objectID = 0;

            lock (this.markerLock)
            {
                if (this.markerObjectIds.TryGetValue(trailIndex, out var id))
                {
                    objectID = id;
                    this.markerObjectIds.Remove(trailIndex);
                }

                this.NextMarkerGeneration(trailIndex);

                if (this.pendingMarkerCreates.Count > 0)
                {
                    // Queue<T> has no remove operation, so the queue is rebuilt from the entries
                    // for other indices, keeping their original order.
                    var remaining = this.pendingMarkerCreates.Where(pending => pending.eventIndex != trailIndex).ToList();
                    int removedCount = this.pendingMarkerCreates.Count - remaining.Count;

                    this.pendingMarkerCreates.Clear();
                    foreach (var entry in remaining)
                        this.pendingMarkerCreates.Enqueue(entry);

                    for (int i = 0; i < removedCount; i++)
                        this.ReleasePendingCreate(trailIndex);
                }
            }

            if (objectID != 0)
            {
                try
                {
                    this.simConnect.AIRemoveObject(objectID, CreateSnapTag.REQUEST_RemovePathMarker);
                }
                catch
                {
                }

                lock (this.markerLock)
                    this.createdMarkerObjectIds.Remove(objectID);
            }
        }

        /// <summary>
        /// Order matters. Turning the flag off and suspending first stops new passes and loads, and
        /// WaitForMarkerPass then lets a running pass finish. Only after that are objects removed
        /// and tables cleared, so a late load cannot re-add a marker after the reset.
        /// </summary>
        public void DisablePathMarkersAndDeleteObjects()
        {
            this.IsPathMarkerEnabled = false;
            this.markersSuspended = true;
            this.WaitForMarkerPass();
            this.ResetPathMarkers();
            this.ClearTrackTables();
        }

        /// <summary>
        /// Resets and removes existing markers, rebuilds the track tables from the current
        /// recording, then places markers with PlaceMarkersAroundFrame.
        /// </summary>
        public void EnablePathMarkersAndRebuild()
        {
            this.markersSuspended = false;
            this.IsPathMarkerEnabled = true;
            this.ResetPathMarkers();
            this.ClearTrackTables();
            this.RebuildTrackTables();
            this.PlaceMarkersAroundFrame();
        }

        /// <summary>
        /// Buckets the UI speed with 0.01 of slack: up to 0.51 gives -2, up to 1.01 gives 1, up to
        /// 2.01 gives 2, and anything higher gives 4. Example: 1.5 gives 2 and 3 gives 4.
        /// </summary>
        public void SetSpeedPlayFromUi(double speed)
        {
            if (speed <= 0.51)
            {
                this.speedPlay = -2; 
                return;
            }
            if (speed <= 1.01)
            {
                this.speedPlay = 1;
                return;
            }
            if (speed <= 2.01)
            {
                this.speedPlay = 2;
                return;
            }

            this.speedPlay = 4;
        }

    }//end class
}//end namespace
