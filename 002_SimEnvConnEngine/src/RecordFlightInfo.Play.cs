/*
 * Plays back a recorded flight from a working list, tableFlightInfoClonePerf, that Play(int)
 * builds from sortedHash; the getters then read from that list. GetItemToPlayEx consumes entries
 * from the front of the list. GetItemToPlay(out, scale, ...) leaves the list intact and moves the
 * fractional _currentDynamicIndex, blending neighbouring samples. When PlayOnlyHighlights is set,
 * both modes are pulled into the next highlight time window. Any getter that finds nothing clears
 * isPlaying, so playback stops by itself. AMP writes extra samples between two records into
 * flightinfoHash, and heading_delta gives the signed shortest difference between two angles.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo
    {
        #region Playback

        /// <summary>
        /// Releases loaded data only when some is loaded and no recording is running, and returns
        /// false otherwise without changing anything. tableFlightInfoClonePerf is left as it is
        /// here.
        /// </summary>
        public bool UnLoad()
        {
            if (hasLoadedData && !isInRecording)
            {
                hasLoadedData = false;

                flightinfoHash.tableFlightInfo._hashTable = null;
                tableFlightInfoClone = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resumes from the current position: neither the working list nor _currentDynamicIndex is
        /// rebuilt or moved.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        /// <summary>
        /// Playback, and load up the data array from the chosen starting point
        /// </summary>
        /// <param name="iStartIndex">The index to start in the current array.</param>
        public void Play(int iStartIndex)
        {
            // Without sortedHash, the list, the index and isPlaying all stay unchanged. Otherwise
            // the list is rebuilt through a Stack. Stack.ToArray returns items in pop order, so
            // the list holds them in the reverse of sortedHash's enumeration order. The binary
            // search and highlight seeking below expect the list to be ascending by timestamp key.
            if (sortedHash == null)
                return;

            // initialize the _currentDynamicIndex to the chosen starting point
            _currentDynamicIndex = iStartIndex;

            // - initialize tableFlightInfoClone with all interpolated values
            tableFlightInfoClone = new Stack(sortedHash);
            // - tableclone stack is now populated with each interpolated array item.
            //   as such, we can prepare a clone of this data for use
            tableFlightInfoClonePerf = new ArrayList(tableFlightInfoClone.ToArray());
            

            // ensure we are within the proper window
            if (iStartIndex < 0)
            {
                // Only the local iStartIndex is clamped; it is used just to pick the timestamp for
                // the highlight seek, and _currentDynamicIndex keeps the value assigned above.
                iStartIndex = 0;
            }

            // Count itself is allowed; the lookup below takes Math.Min with Count - 1, so a start
            // of Count reads the last entry.
            if (iStartIndex > tableFlightInfoClonePerf.Count)
            {
                iStartIndex = tableFlightInfoClonePerf.Count;
            }

            // if user has requested highlights only, then ensure highlights have been precalculated.
            // if so, then set an appropriate window start point.
            if (PlayOnlyHighlights == true)
            {
                // In highlights mode, every entry before the start of the window that covers or
                // follows the start timestamp is removed, so consuming playback opens at a window
                // start.
                EnsureHighlightsBuilt();

                // An empty list has no timestamp to seek from, so no entries are dropped and the
                // window index is not touched.
                if (tableFlightInfoClonePerf.Count > 0)
                {
                    // KEY is datetime stamp
                    DateTime timestamp = (DateTime)((DictionaryEntry)tableFlightInfoClonePerf[Math.Min(iStartIndex, tableFlightInfoClonePerf.Count - 1)]).Key;

                    SeekToNearestHighlightStart(timestamp);
                }
            }

            isPlaying = true;
        }

        private void EnsureHighlightsBuilt()
        {
            // The flag makes the build a one-off. While it stays false, each call runs
            // BuildHighlightsFromLoadedReplay again.
            if (_highlightsBuilt == true)
                return;

            BuildHighlightsFromLoadedReplay();
        }

        /// <summary>
        /// Lower-bound binary search over the timestamp keys. Example with keys 10:00:00, 10:00:01
        /// and 10:00:02 and a target of 10:00:01.5: mid=1 is earlier, so lo=2; mid=2 is not
        /// earlier, so result=2 and hi=1, and the search ends returning 2. A null or empty list
        /// gives 0.
        /// </summary>
        private int FindIndexAtOrAfter(DateTime target)
        {
            if (tableFlightInfoClonePerf == null || tableFlightInfoClonePerf.Count == 0)
                return 0;

            // binary search, find the first index whose datetimestamp >= target
            int lo = 0;
            int hi = tableFlightInfoClonePerf.Count - 1;

            // Count is the result when every key is earlier than the target; callers read that as
            // past the end and clear or clamp.
            int result = tableFlightInfoClonePerf.Count;

            // sorted by key timestamp
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                DateTime midTime = (DateTime)((DictionaryEntry)tableFlightInfoClonePerf[mid]).Key;

                // On an equal key the search keeps moving left, so among duplicate timestamps the
                // first one is found.
                if (midTime >= target)
                {
                    result = mid;
                    hi = mid - 1;
                }
                else
                {
                    lo = mid + 1;
                }
            }

            if (result < 0)
                result = 0;

            if (result > tableFlightInfoClonePerf.Count)
                result = tableFlightInfoClonePerf.Count;

            return result;
        }

        /// <summary>
        /// Returns the first window in list order whose EndTime is at or after t, or Count when t
        /// lies past every window. Windows [10,20] and [30,40] with t=25 give 1, and t=45 gives 2.
        /// A t before a window's start still returns that window, so callers compare against
        /// StartTime themselves.
        /// </summary>
        private int FindWindowIndexForTime(DateTime t)
        {
            if (_highlightWindows.Count == 0)
                return 0;

            // first window whose end >= t
            int idx = 0;
            for (; idx < _highlightWindows.Count; idx++)
            {
                if (t <= _highlightWindows[idx].EndTime)
                    break;
            }

            return idx;
        }
        private void SeekToNearestHighlightStart(DateTime desiredTime)
        {
            if (_highlightWindows.Count == 0)
                return;

            int wi = FindWindowIndexForTime(desiredTime);

            // Past the last window, emptying the list makes the next getter find nothing and clear
            // isPlaying.
            if (wi >= _highlightWindows.Count)
            {
                // past last window, nothing to play
                tableFlightInfoClonePerf.Clear();
                return;
            }

            DateTime start = _highlightWindows[wi].StartTime;
            int idx = FindIndexAtOrAfter(start);

            // An idx of 0 means the list already starts at or after the window start, so nothing
            // is removed.
            if (idx > 0 && idx < tableFlightInfoClonePerf.Count)
                tableFlightInfoClonePerf.RemoveRange(0, idx);
            else if (idx >= tableFlightInfoClonePerf.Count)
                tableFlightInfoClonePerf.Clear();

            // The window index is recorded only after a successful seek; the early returns above
            // leave it unchanged.
            _highlightWindowIndex = wi;
        }

        /// <summary>
        /// Jump to window that contains the current element.
        /// </summary>
        private void JumpToRelevantHighlightWindow()
        {
            // Consuming-mode check, driven by the front entry, which is the next one
            // GetItemToPlayEx will hand out.
            if (_highlightWindows.Count == 0 || tableFlightInfoClonePerf == null || tableFlightInfoClonePerf.Count == 0)
                return;

            // KEY is datetimestamp
            DateTime front = (DateTime)((DictionaryEntry)tableFlightInfoClonePerf[0]).Key;

            int wi = FindWindowIndexForTime(front);

            if (wi >= _highlightWindows.Count)
            {
                // - beyond last window
                tableFlightInfoClonePerf.Clear();

                return;
            }

            // FindWindowIndexForTime already guarantees front is at or before EndTime, so this
            // branch means front lies in the gap before the window. Seeking drops the entries up
            // to that window's start.
            if (front < _highlightWindows[wi].StartTime || front > _highlightWindows[wi].EndTime)
            {
                // seek to nearest highlight start aka gap between windows
                SeekToNearestHighlightStart(front);
                return;
            }

            _highlightWindowIndex = wi;
        }

        /// <summary>
        /// Index-mode counterpart of JumpToRelevantHighlightWindow: it moves _currentDynamicIndex
        /// instead of removing entries, so the list stays whole for wrapping.
        /// </summary>
        private void SnapDynamicIndexIntoHighlightWindow()
        {
            if (_highlightWindows.Count == 0 || tableFlightInfoClonePerf == null || tableFlightInfoClonePerf.Count == 0)
                return;

            // Floor and clamp turn the fractional index into a valid list position before its
            // timestamp is read.
            int intIndex = (int)Math.Floor(_currentDynamicIndex);
            if (intIndex < 0)
                intIndex = 0;

            if (intIndex >= tableFlightInfoClonePerf.Count)
                intIndex = tableFlightInfoClonePerf.Count - 1;

            DateTime current = (DateTime)((DictionaryEntry)tableFlightInfoClonePerf[intIndex]).Key;
            int wi = FindWindowIndexForTime(current);

            if (wi < _highlightWindows.Count)
            {
                if (current < _highlightWindows[wi].StartTime || current > _highlightWindows[wi].EndTime)
                {
                    // moves the index to 1st sample of the window
                    int snapIdx = FindIndexAtOrAfter(_highlightWindows[wi].StartTime);
                    // A window start later than every sample clamps to the last entry rather than
                    // indexing past the end.
                    if (snapIdx >= tableFlightInfoClonePerf.Count)
                        snapIdx = tableFlightInfoClonePerf.Count - 1;

                    _currentDynamicIndex = snapIdx;
                }

                _highlightWindowIndex = wi;
            }
            else
            {
                // Past the last window, the index parks on the last entry. The next advance in
                // GetItemToPlay hits the Count - 1 wrap and restarts from 0.
                _currentDynamicIndex = tableFlightInfoClonePerf.Count - 1;
            }
        }
        /// <summary>
        /// StopPlay and PausePlay both only clear isPlaying. The position and working list survive,
        /// so Play() continues where it stopped.
        /// </summary>
        public void StopPlay()
        {
            isPlaying = false;
        }

        public void PausePlay()
        {
            isPlaying = false;
        }
        /// <summary>
        /// Removes a record from the keyed table only; the working list still holds it, but
        /// GetItemToPlay(DateTime) will then miss that key and stop playback.
        /// </summary>
        public void RemoveItemToPlay(DateTime aTimeToStartPlay)
        {
            if (flightinfoHash.tableFlightInfo._hashTable != null &&
                flightinfoHash.tableFlightInfo._hashTable.Count > 0)
            {
                flightinfoHash.tableFlightInfo._hashTable.Remove(aTimeToStartPlay);
            }
        }
        #region Interpolated methods of Play
        /// <summary>
        /// Finds the working-list entry whose key equals the requested time exactly, by a linear
        /// scan, and returns it without removing it.
        /// </summary>
        public DictionaryEntry GetItemToPlayInterpolated(DateTime aTimeToStartPlay, out int aItemIndex, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> optionalAttachedEvent)
        {
            optionalAttachedEvent = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();

            // The item index is the number of entries consumed so far, measured against
            // tableFlightInitCount. It is computed before any lookup.
            aItemIndex = tableFlightInitCount - tableFlightInfoClonePerf.Count;

            if (tableFlightInfoClonePerf != null && tableFlightInfoClonePerf.Count > 0)
            {
                DictionaryEntry dEntryToRemove = new DictionaryEntry();
                int iCount = 0;
                foreach (DictionaryEntry dEntry in tableFlightInfoClonePerf)
                {
                    if ((DateTime)dEntry.Key == aTimeToStartPlay)
                    {
                        dEntryToRemove = dEntry;
                        break;
                    }
                    else
                    {
                        iCount++;
                    }
                }
                // No matching entry leaves this empty and
                // stops playback.
                if (dEntryToRemove.Value == null)
                {
                    optionalAttachedEvent = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
                    isPlaying = false;
                    return new DictionaryEntry();
                }
                else
                {
                    // Truncates to whole seconds so events stored per second match every frame in
                    // that second. For example, 10:15:30.750 becomes 10:15:30.000.
                    DateTime mProcesFactoryKeyComparator = new DateTime(aTimeToStartPlay.Year, aTimeToStartPlay.Month, aTimeToStartPlay.Day, aTimeToStartPlay.Hour, aTimeToStartPlay.Minute, aTimeToStartPlay.Second, 0);
                    // Events keyed DateTime.MaxValue match every frame, so they come back on each
                    // call alongside the per-second matches.
                    optionalAttachedEvent = OptionalFrameAttachedEvents.FindAll(delegate (KeyValuePair<DateTime, KeyValuePair<string, string>> value) { return value.Key == mProcesFactoryKeyComparator || value.Key == DateTime.MaxValue; });
                    return dEntryToRemove;
                }
            }
            return new DictionaryEntry();
        }
        #endregion
        #region Non interpolated methods of play
        /// <summary>
        /// Looks the time up directly in the keyed table. The working list is only read, to compute
        /// the item index.
        /// </summary>
        public DictionaryEntry GetItemToPlay(DateTime aTimeToStartPlay, out int aItemIndex, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> optionalAttachedEvent)
        {
            object foundEntry = null;

            aItemIndex = tableFlightInitCount - tableFlightInfoClonePerf.Count;

            if (flightinfoHash.tableFlightInfo._hashTable != null && flightinfoHash.tableFlightInfo._hashTable.Count > 0)
            {
                // A Hashtable indexer returns null for a missing key, so an absent time falls
                // through to the stop branch below.
                foundEntry = flightinfoHash.tableFlightInfo._hashTable[aTimeToStartPlay];
            }

            if (foundEntry == null)
            {
                optionalAttachedEvent = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
                isPlaying = false;
                return new DictionaryEntry();
            }

            // - pull the optional flight event, if there is one
            // - there may be none, but there could be one or more.
            DateTime mInterceptorFactoryKeyComparator = new DateTime(aTimeToStartPlay.Year, aTimeToStartPlay.Month, aTimeToStartPlay.Day, aTimeToStartPlay.Hour, aTimeToStartPlay.Minute, aTimeToStartPlay.Second, 0);
            optionalAttachedEvent = OptionalFrameAttachedEvents.FindAll(
                delegate (KeyValuePair<DateTime, KeyValuePair<string, string>> last)
                {
                    return last.Key == mInterceptorFactoryKeyComparator || last.Key == DateTime.MaxValue;
                });

            // The result pairs the requested time with the stored value rather than reusing a
            // stored DictionaryEntry.
            return new DictionaryEntry(aTimeToStartPlay, foundEntry);
        }

        /// <summary>
        /// Consuming playback: each call takes and removes the front entry after first discarding
        /// aScale entries. An aScale of 2 drops two entries and returns the third, and 0 or a
        /// negative value returns the next entry. currentSimFps is not read here.
        /// </summary>
        public DictionaryEntry GetItemToPlayEx(out int aItemIndex, int aScale, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> optionalAttachedEvent, double currentSimFps = 60.0)
        {
            object foundEntry = null;

            if (PlayOnlyHighlights == true)
            {
                // jump to the dataset window nearest the current playback location.
                EnsureHighlightsBuilt();
                JumpToRelevantHighlightWindow();
            }

            // Skipped entries are removed before the returned one, so playback speed rises with
            // aScale at the cost of dropped samples.
            for (var iCount = 0; iCount < aScale; iCount++)
            {
                aItemIndex = tableFlightInitCount - tableFlightInfoClonePerf.Count;

                if (tableFlightInfoClonePerf.Count != 0)
                {
                    tableFlightInfoClonePerf.RemoveAt(0);
                }
            }

            // This is measured before the returned entry is removed, so it is that entry's
            // position counted from tableFlightInitCount.
            aItemIndex = tableFlightInitCount - tableFlightInfoClonePerf.Count;

            if (tableFlightInfoClonePerf.Count != 0)
            {
                // Taking the front and removing it makes every entry returned at most once; an
                // empty list gives the stop branch below.
                foundEntry = tableFlightInfoClonePerf[0];
                tableFlightInfoClonePerf.RemoveAt(0);
            }

            if (foundEntry == null)
            {
                optionalAttachedEvent = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
                isPlaying = false;
                return new DictionaryEntry();
            }

            DictionaryEntry dEntryMain = (DictionaryEntry)foundEntry;

            // - pull the optional flight event, if there is one
            // - there may be none, but there could be one or more.
            DateTime pInterceptorFactoryKeyComparator = (DateTime)dEntryMain.Key;

            DateTime mKeyComparator = new DateTime(pInterceptorFactoryKeyComparator.Year, pInterceptorFactoryKeyComparator.Month, pInterceptorFactoryKeyComparator.Day, pInterceptorFactoryKeyComparator.Hour, pInterceptorFactoryKeyComparator.Minute, pInterceptorFactoryKeyComparator.Second, 0);
            optionalAttachedEvent = OptionalFrameAttachedEvents.FindAll(
                delegate (KeyValuePair<DateTime, KeyValuePair<string, string>> entry)
                {
                    return entry.Key == mKeyComparator || entry.Key == DateTime.MaxValue;
                });

            return (DictionaryEntry)foundEntry;
        }

        public DictionaryEntry GetItemToPlay(out int aItemIndex, int aScale, out List<KeyValuePair<DateTime, KeyValuePair<string, string>>> optionalAttachedEvent, double currentSimFps = 60.0)
        {
            // The step converts simulator frames into dataset samples. With FrameValue 30 and a
            // sim at 60 fps, stepPerSimFrame is 2, so each call moves 0.5 samples, or 1.0 with
            // aScale 2. The 0.01 floor caps the move at 100 samples per unit of aScale. A
            // FrameValue of 0 makes the ratio infinite and the step 0.
            _lastSimFps = TargetDatasetFps = FrameValue;
            double stepPerSimFrame = Math.Max(0.01, currentSimFps / TargetDatasetFps);
            double normalizedStepSize = 1.0 / stepPerSimFrame;

            _currentDynamicIndex += (normalizedStepSize * aScale);

            // Reaching the last index wraps to the start, so this mode loops instead of ending. An
            // empty list gives Count - 1 = -1, which also resets to 0, and the check below then
            // stops playback.
            if (_currentDynamicIndex >= tableFlightInfoClonePerf.Count - 1)
                _currentDynamicIndex = 0;
            if (_currentDynamicIndex < 0)
                _currentDynamicIndex = 0;

            if (PlayOnlyHighlights == true)
            {
                // jump to the dataset window nearest the current playback location.
                EnsureHighlightsBuilt();
                SnapDynamicIndexIntoHighlightWindow();
            }

            // The next index is clamped so the last entry blends with itself instead of reading
            // past the end.
            int currentIndex_int = (int)Math.Floor(_currentDynamicIndex);
            int nextIndex_int = Math.Min(currentIndex_int + 1, tableFlightInfoClonePerf.Count - 1);

            // Fraction between the two samples. An index of 12.25 blends entry 12 and entry 13
            // with t = 0.25.
            double interpolationT = _currentDynamicIndex - currentIndex_int;

            // The empty case is tested only after the index math, which is harmless because no
            // list element has been read yet.
            if (tableFlightInfoClonePerf.Count == 0)
            {
                aItemIndex = 0;
                optionalAttachedEvent = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
                isPlaying = false;
                return new DictionaryEntry();
            }

            DictionaryEntry entryCurrent = (DictionaryEntry)tableFlightInfoClonePerf[currentIndex_int];
            DictionaryEntry entryNext = (DictionaryEntry)tableFlightInfoClonePerf[nextIndex_int];

            RecordFlightInfoStruct dataCurrent = (RecordFlightInfoStruct)entryCurrent.Value;
            RecordFlightInfoStruct dataNext = (RecordFlightInfoStruct)entryNext.Value;

            // The result starts as the current sample, so every field not blended below keeps the
            // current sample's value.
            RecordFlightInfoStruct interpolatedData = (RecordFlightInfoStruct)entryCurrent.Value;

            // With t = 0.25 and altitudes of 1000 and 1040, the blended altitude is 1010.
            interpolatedData.latitude = Lerp(dataCurrent.latitude, dataNext.latitude, interpolationT);
            interpolatedData.longitude = Lerp(dataCurrent.longitude, dataNext.longitude, interpolationT);
            interpolatedData.altitude = Lerp(dataCurrent.altitude, dataNext.altitude, interpolationT);
            interpolatedData.groundAltitude = Lerp(dataCurrent.groundAltitude, dataNext.groundAltitude, interpolationT);

            // Pitch and bank also use the angle blend, so they come back in the 0 to 360 range:
            // -10 and -20 at t = 0.5 give 345.
            interpolatedData.heading = LerpAngle(dataCurrent.heading, dataNext.heading, interpolationT);
            interpolatedData.pitch = LerpAngle(dataCurrent.pitch, dataNext.pitch, interpolationT);
            interpolatedData.bank = LerpAngle(dataCurrent.bank, dataNext.bank, interpolationT);

            interpolatedData.airspeedind = Lerp(dataCurrent.airspeedind, dataNext.airspeedind, interpolationT);
            interpolatedData.truespeed = Lerp(dataCurrent.truespeed, dataNext.truespeed, interpolationT);
            interpolatedData.verticalspeed = Lerp(dataCurrent.verticalspeed, dataNext.verticalspeed, interpolationT);

            DictionaryEntry interpolatedEntry = new DictionaryEntry(entryCurrent.Key, interpolatedData);

            // The reported index truncates the fractional position, and its key is the current
            // entry's timestamp.
            aItemIndex = (int)_currentDynamicIndex;

            // optional user event data is not interpolated.
            DateTime pAuthenticationFactoryKeyComparator = (DateTime)entryCurrent.Key;

            DateTime mKeyComparator = new DateTime(pAuthenticationFactoryKeyComparator.Year, pAuthenticationFactoryKeyComparator.Month, pAuthenticationFactoryKeyComparator.Day, pAuthenticationFactoryKeyComparator.Hour, pAuthenticationFactoryKeyComparator.Minute, pAuthenticationFactoryKeyComparator.Second, 0);
            optionalAttachedEvent = OptionalFrameAttachedEvents.FindAll(
                delegate (KeyValuePair<DateTime, KeyValuePair<string, string>> param)
                {
                    return param.Key == mKeyComparator || param.Key == DateTime.MaxValue;
                });

            // After each call _lastSimFps holds the caller's sim fps, overwriting the FrameValue
            // assigned at the top.
            _lastSimFps = currentSimFps;
            return interpolatedEntry;

            // inline helper function.
            // lerp interpolate double values.
            double Lerp(double a, double z, double t)
            {
                return a + (z - a) * t;
            }

            // special support for lerp of degree angle's
            double LerpAngle(double a, double z, double t)
            {
                // Takes the short way round. From 350 to 10 at t = 0.5, the difference of 340
                // exceeds 180, so z becomes 370; the result is 360, which wraps to 0.
                if (Math.Abs(z - a) > 180.0)
                {
                    // if delta is greater than 180 degrees, adjust by 360.
                    if (z > a)
                        a = a + 360.0;
                    else
                        z = z + 360.0;
                }

                double result = a + (z - a) * t;
                // The C# % operator keeps the dividend's sign, so negative results are shifted up
                // by 360 below.
                result = result % 360.0;

                // convert to positive.
                if (result < 0)
                    result += 360.0;

                return result;
            }
        }
        #endregion
        #region Peek at next item
        /// <summary>
        /// Returns the front entry without removing it, so the following GetItemToPlayEx still
        /// returns that same entry when aScale is 0. An empty list clears isPlaying.
        /// </summary>
        public DictionaryEntry PeekItemToPlay(out int aItemIndex)
        {
            object foundEntry = null;

            aItemIndex = tableFlightInitCount - tableFlightInfoClonePerf.Count;

            if (tableFlightInfoClonePerf.Count != 0)
            {
                foundEntry = tableFlightInfoClonePerf[0];
            }
            if (foundEntry != null)
            {
                return (DictionaryEntry)foundEntry;
            }
            else
            {
                isPlaying = false;
                return new DictionaryEntry();
            }
        }
        #endregion

        /// <summary>
        /// Caches a Stack copy of sortedHash and rebuilds it only when the counts differ, so a
        /// change that keeps the count returns the old copy. If sortedHash is null, whatever is
        /// cached is returned, which may be null.
        /// </summary>
        public Stack GetAllOriginalItemsToPlay()
        {
            if (sortedHash != null)
            {
                if (tableFlightInfoLocalClone != null)
                {
                    if (tableFlightInfoLocalClone.Count != sortedHash.Count)
                    {
                        tableFlightInfoLocalClone = new Stack(sortedHash);
                    }
                }
                else
                {
                    tableFlightInfoLocalClone = new Stack(sortedHash);
                }
            }
            return tableFlightInfoLocalClone;
        }

        /// <summary>
        /// Get the total count of the record.
        /// </summary>
        /// <returns>Total count of the array</returns>
        public double GetAllInterpolatedItemsCountToPlay()
        {
            // Counts sortedHash, not the working list, so the value ignores entries already
            // consumed or removed by highlight seeking.
            if (sortedHash != null)
            {
                return sortedHash.Count;
            }

            return 0;
        }

        public Stack GetAllInterpolatedItemsToPlay()
        {
            if (tableFlightInfoClonePerf != null)
            {
                // A Stack built from a list pushes items in list order, so popping yields the
                // remaining entries last-first. A null list returns null.
                return new Stack(tableFlightInfoClonePerf);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Writes up to addedSamples intermediate records between a1 and b1, each 15 ms after the
        /// previous one, into flightinfoHash.tableFlightInfo. Returns true when the loop runs out
        /// without stopping early, and false when it reaches b1's values or a step fails the check
        /// below. Heading, pitch and bank step by plain differences, with no 360-degree wrap.
        /// </summary>
        public bool AMP(DictionaryEntry a1, DictionaryEntry b1, Hashtable hashClone, float addedSamples)
        {
            RecordFlightInfoStruct aData = (RecordFlightInfoStruct)a1.Value;
            RecordFlightInfoStruct bData = (RecordFlightInfoStruct)b1.Value;

            double ad = bData.latitude - aData.latitude;
            double bd = bData.longitude - aData.longitude;

            double dd = bData.altitude - aData.altitude;

            double id = bData.pitch - aData.pitch;
            double kd = bData.heading - aData.heading;
            double rd = bData.bank - aData.bank;

            // Each step adds one addedSamples-th of the total change. With addedSamples 4 and
            // altitudes of 1000 to 1040, the steps are 1010, 1020 and 1030. The fourth step equals
            // b1's altitude, and with latitude and longitude unchanged that ends the loop and
            // returns false.
            double sd = 1d / addedSamples;

            DictionaryEntry dEntry = a1;
            bool isDone = false;
            for (int cnt = 0; cnt < addedSamples; cnt++)
            {
                // Once the next timestamp would pass b1, the remaining iterations do nothing. With
                // b1 50 ms after a1, only samples at 15, 30 and 45 ms are written, and the method
                // returns true.
                if (!(((DateTime)dEntry.Key).AddMilliseconds(15) > (DateTime)b1.Key))
                {
                    RecordFlightInfoStruct previous = (RecordFlightInfoStruct)dEntry.Value;

                    double latDiff = previous.latitude + (sd * ad);
                    double longDiff = previous.longitude + (sd * bd);
                    var timeStampDiff = ((DateTime)dEntry.Key).AddMilliseconds(15);

                    double altitudeDiff = previous.altitude + (sd * dd);

                    double pitchDiff = previous.pitch + (sd * id);
                    double headingDiff = previous.heading + (sd * kd);
                    double bankDiff = previous.bank + (sd * rd);

                    RecordFlightInfoStruct Next = (RecordFlightInfoStruct)dEntry.Value;

                    Next.latitude = latDiff;
                    Next.longitude = longDiff;
                    Next.altitude = altitudeDiff;
                    Next.pitch = pitchDiff;
                    Next.heading = headingDiff;
                    Next.bank = bankDiff;

                    // Latitude and longitude are compared at 13 decimals, so floating-point drift
                    // from repeated addition still counts as reaching b1.
                    if ((altitudeDiff != bData.altitude) ||
                    (Math.Round(latDiff, 13) != Math.Round(bData.latitude, 13)) ||
                    (Math.Round(longDiff, 13) != Math.Round(bData.longitude, 13)) ||
                    (altitudeDiff != bData.altitude))
                    {
                        // A step identical to a1 is skipped, and dEntry does not advance, so zero
                        // deltas add nothing on any iteration.
                        if ((altitudeDiff == aData.altitude) &&
                        (Math.Round(latDiff, 13) == Math.Round(aData.latitude, 13)) &&
                        (Math.Round(longDiff, 13) == Math.Round(aData.longitude, 13)) &&
                        (altitudeDiff == aData.altitude))
                        {
                            // we do not add in repeated lat and long arrays.
                            continue;
                        }

                        // When this check passes, the new sample is stored and becomes the base of
                        // the next step; otherwise generation stops.
                        if ((aData.altitude != bData.altitude) ||
                        (aData.latitude != Math.Round(bData.latitude, 13)) ||
                        (Math.Round(aData.latitude, 13) != Math.Round(bData.longitude, 13)) ||
                        (aData.altitude != bData.altitude))
                        {
                            var nvNext = new DictionaryEntry(timeStampDiff, Next);
                            // we've created a duplicate of the previous, but raised +- +- increments,etc.
                            lock (hashClone.SyncRoot)
                            {
                            }

                            flightinfoHash.tableFlightInfo.Add(new System.Collections.DictionaryEntry(timeStampDiff, Next));

                            dEntry = nvNext;
                        }
                        else
                        {
                            isDone = true;
                            break;
                        }
                    }else
                    {
                        isDone = true;
                        break;
                    }
                }
            }
            // isDone is set only by the early breaks, so true means every iteration ran or was
            // skipped.
            if (!isDone)
            {

                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// Signed shortest difference from current to desired. Assuming ToRad and ToDegrees convert
        /// between degrees and radians, desired 10 with current 350 gives 20, and desired 350 with
        /// current 10 gives -20.
        /// </summary>
        public double heading_delta(double desired, double current)
        {
            desired = ToRad(desired);
            current = ToRad(current);
            var fp = 4 * Math.Atan(1);
            // fp is pi. Adding 2pi and taking the remainder again lifts the negative remainders
            // from C# % into [0, 2pi).
            double phi = ((desired - current) % (2 * fp)
                    + (2 * fp)) % (2 * fp);
            // Values above pi are shifted down by 2pi, giving a range of (-pi, pi], so a turn of
            // exactly 180 degrees stays positive.
            phi = phi <= fp ? phi : phi - (2 * fp);
            return ToDegrees(phi);

        }
    }
}
