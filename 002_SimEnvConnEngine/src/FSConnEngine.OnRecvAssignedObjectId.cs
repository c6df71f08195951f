/*
 * Handles the simulator's reply that gives an object ID to an AI object this client asked to
 * create, and uses the reply's request ID to decide what kind of object it is. Each matched object
 * is taken out of AI control and frozen in position, altitude and attitude. Its ID then goes into
 * a field or, for path markers, into the per-record marker maps. Path-marker replies are paired,
 * in arrival order, with entries queued in sentMarkerCreates under markerLock, and an object whose
 * entry is missing or no longer current is removed again. The request ID goes through two switches
 * in sequence, first as a CreateSnapTag and then as a RecordFlightInfo.DATA_REQUESTS_CUSTOM value,
 * so both run for every reply.
 */
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// connection.dwObjectID is the ID the simulator gave the new object, and
        /// connection.dwRequestID is the request ID sent with the create call. Nothing is returned:
        /// every result is a field or map written here, or a call sent back through simConnect.
        /// </summary>
        protected override void simConnect_OnRecvAssignedObjectId(
            SimConnect reference, SIMCONNECT_RECV_ASSIGNED_OBJECT_ID connection)
        {
            // The base class sees the reply first, and the two switches below run only after it
            // returns; an exception thrown there would skip them both.
            base.simConnect_OnRecvAssignedObjectId(reference, connection);

            // Casting the raw uint to an enum never throws, so a request ID with no matching case
            // simply passes through this switch and goes on to the second one.
            switch ((CreateSnapTag)connection.dwRequestID)
            {
                // The discard pattern with a when guard matches any value from 9901 to 9940
                // inclusive, 40 IDs in all, whether or not the value has an enum name; for
                // example, request 9905 lands here. Cases are tried in order, so this one wins
                // over any named case below whose value falls in that range.
                case CreateSnapTag _
                    when connection.dwRequestID >= 9901
                      && connection.dwRequestID <= 9940:
                {
                    // The object is taken out of AI control first. The three events then pin
                    // latitude/longitude, altitude and attitude with value 1, sent through the
                    // GROUPAI notification group with the priority flag.
                    simConnect.AIReleaseControl(connection.dwObjectID,
                        (CreateSnapTag)connection.dwRequestID);
                    simConnect.TransmitClientEvent(
                        connection.dwObjectID,
                        EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1,
                        NOTIFICATION_GROUPS.GROUPAI,
                        SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(
                        connection.dwObjectID,
                        EVENTS.FREEZE_ALTITUDE_SET, 1,
                        NOTIFICATION_GROUPS.GROUPAI,
                        SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(
                        connection.dwObjectID,
                        EVENTS.FREEZE_ATTITUDE_SET, 1,
                        NOTIFICATION_GROUPS.GROUPAI,
                        SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    // All 40 request IDs in the range share this one field. If a reply for 9903
                    // arrives after one for 9920, ID ends up holding the 9903 object and the
                    // earlier ID is no longer stored here.
                    ID = connection.dwObjectID;
                    break;
                }

                // A path-marker reply carries no record ID, so it is paired with the oldest entry
                // still in sentMarkerCreates. The pairing is correct only as long as replies
                // arrive in the same order their entries were enqueued.
                case CreateSnapTag.REQUEST_CreatePathMarker:
                {
                    // Any exception raised in this case is swallowed by the outer catch, so the
                    // second switch below still runs for the same reply.
                    try
                    {
                        (int recordId, int actionCode,
                            RecordFlightInfo.RecordFlightInfoStruct payload) entry;
                        // The entry is copied out under the lock and used after the lock is
                        // released, so markerLock is held only for the dequeue itself and not
                        // during the SimConnect calls.
                        bool dequeued = false;
                        // The queue is guarded by the markerLock lock, not by its own object.
                        // Every producer that enqueues into sentMarkerCreates has to take the same
                        // lock.
                        lock (markerLock)
                        {
                            if (sentMarkerCreates.Count > 0)
                            {
                                entry = sentMarkerCreates.Dequeue();
                                dequeued = true;
                            }
                            else entry = default;
                        }

                        // An empty queue means no pending creation matches this reply. The new
                        // object is removed at once, because no map will ever record its ID.
                        if (!dequeued)
                        {
                            try
                            {
                                simConnect.AIRemoveObject(connection.dwObjectID,
                                    CreateSnapTag.REQUEST_RemovePathMarker);
                            }
                            catch { }
                            // This break leaves the whole switch, skipping the freeze and
                            // bookkeeping steps below; only the remove call above has run.
                            break;
                        }

                        // Release and freeze happen before the lock is taken again. A marker that
                        // the checks below then reject is still released and frozen before it is
                        // removed.
                        simConnect.AIReleaseControl(connection.dwObjectID,
                            CreateSnapTag.REQUEST_CreatePathMarker);
                        // SetOperation gets the event name, the value "1", the type "double" and
                        // the target object ID. Together the three calls freeze the marker in
                        // altitude, attitude and latitude/longitude.
                        SetOperation("FREEZE_ALTITUDE_SET", "1", "double",
                            connection.dwObjectID);
                        SetOperation("FREEZE_ATTITUDE_SET", "1", "double",
                            connection.dwObjectID);
                        SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double",
                            connection.dwObjectID);

                        // stored is set only in the accepted branch, so every other outcome of the
                        // checks leads to removal below. For example, entry (recordId 7,
                        // actionCode 3) is kept when markerGenerations[7] is still 3 and
                        // markerObjectIds has no key 7. If markerGenerations[7] has meanwhile
                        // become 4, or record 7 already has a marker, the object is removed.
                        bool stored = false;
                        lock (markerLock)
                        {
                            // ReleasePendingCreate runs inside the lock, before the checks read
                            // markerGenerations, so any state it refreshes is visible to the test
                            // that follows.
                            ReleasePendingCreate(entry.recordId);
                            // The marker is kept only when markers are still enabled,
                            // markersSuspended is not set, the record's current action code still
                            // equals the one captured at enqueue time, and the record has no
                            // marker yet. A stale or duplicate creation fails one of these checks
                            // and the object is removed.
                            if (IsPathMarkerEnabled && !markersSuspended
                                && markerGenerations.TryGetValue(
                                    entry.recordId, out int actionCode)
                                && actionCode == entry.actionCode
                                && !markerObjectIds.ContainsKey(entry.recordId))
                            {
                                // markerObjectIds maps record to object, and createdMarkerObjectIds collects
                                // the same object IDs. Both are written together under the lock,
                                // so they stay in step.
                                markerObjectIds[entry.recordId] =
                                    connection.dwObjectID;
                                // When this branch is taken, createdMarkerObjectIds grows by one
                                // ID per accepted marker, alongside the new record-to-object entry
                                // above.
                                createdMarkerObjectIds.Add(connection.dwObjectID);
                                stored = true;
                            }
                        }

                        // Removal runs outside the lock, so a slow or failing SimConnect call does
                        // not hold markerLock. Errors from the remove call are ignored.
                        if (!stored)
                        {
                            try
                            {
                                simConnect.AIRemoveObject(connection.dwObjectID,
                                    CreateSnapTag.REQUEST_RemovePathMarker);
                            }
                            catch { }
                        }
                    }
                    catch { }
                    // Reached after acceptance, after rejection, and after any swallowed
                    // exception; in each case control goes on to the second switch.
                    break;
                }
            }

            // The same dwRequestID is read again as a RecordFlightInfo.DATA_REQUESTS_CUSTOM value
            // for every reply, including replies already handled above. A request ID that matches
            // a case in both enums is therefore handled twice.
            switch ((RecordFlightInfo.DATA_REQUESTS_CUSTOM)connection.dwRequestID)
            {
                // The FBC object is released, its ID is stored in IDFBC, and then it is frozen
                // through SetOperation rather than through direct events.
                case RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC:
                {
                    simConnect.AIReleaseControl(connection.dwObjectID,
                        RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);
                    // IDFBC must be assigned before the three SetOperation calls, because they
                    // target the stored field and not connection.dwObjectID.
                    IDFBC = connection.dwObjectID;
                    SetOperation("FREEZE_ALTITUDE_SET", "1", "double", IDFBC);
                    SetOperation("FREEZE_ATTITUDE_SET", "1", "double", IDFBC);
                    SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", IDFBC);
                    break;
                }
            // This case freezes through TransmitClientEvent with the GROUPAI group, like the range
            // case above, and sends latitude/longitude first, then altitude and attitude.
            case RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag:
                {
                    simConnect.AIReleaseControl(connection.dwObjectID, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, NOTIFICATION_GROUPS.GROUPAI, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ALTITUDE_SET, 1, NOTIFICATION_GROUPS.GROUPAI, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ATTITUDE_SET, 1, NOTIFICATION_GROUPS.GROUPAI, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    // A later reply for the same request overwrites AIObjectID; the earlier
                    // object's ID is not kept anywhere here.
                    AIObjectID = connection.dwObjectID;
                    break;
                }

                // Cases SnapTag1 to SnapTag10 follow one pattern: release, then freeze altitude,
                // attitude and latitude/longitude in that order, then store the object in the
                // AIObjectID field with the same number as the tag.
                case RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1:
                {
                    simConnect.AIReleaseControl(connection.dwObjectID, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    // Each numbered tag owns exactly one field, so a second reply for SnapTag1
                    // replaces AIObjectID1 with the newer object ID.
                    AIObjectID1 = connection.dwObjectID;
                    break;
                }

                case RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2:
                {
                    simConnect.AIReleaseControl(connection.dwObjectID, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag2, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    // AIObjectID2 is written only after the three freeze events have been sent, so
                    // it is updated only if none of those calls throws.
                    AIObjectID2 = connection.dwObjectID;
                    break;
                }

                case RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3:
                {
                    simConnect.AIReleaseControl(connection.dwObjectID, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag3, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    AIObjectID3 = connection.dwObjectID;
                    break;
                }

                case RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4:
                {
                    simConnect.AIReleaseControl(connection.dwObjectID, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag4, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    // As with the other numbered tags, AIObjectID4 holds only the most recent
                    // object created under SnapTag4.
                    AIObjectID4 = connection.dwObjectID;
                    break;
                }

                case RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5:
                {
                    simConnect.AIReleaseControl(connection.dwObjectID, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag5, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    AIObjectID5 = connection.dwObjectID;
                    break;
                }

                case RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6:
                {
                    simConnect.AIReleaseControl(connection.dwObjectID, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag6, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    AIObjectID6 = connection.dwObjectID;
                    break;
                }

                case RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7:
                {
                    simConnect.AIReleaseControl(connection.dwObjectID, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag7, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    AIObjectID7 = connection.dwObjectID;
                    break;
                }

                case RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8:
                {
                    simConnect.AIReleaseControl(connection.dwObjectID, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag8, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    AIObjectID8 = connection.dwObjectID;
                    break;
                }

                case RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9:
                {
                    simConnect.AIReleaseControl(connection.dwObjectID, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag9, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    AIObjectID9 = connection.dwObjectID;
                    break;
                }

                // SnapTag10 is the highest numbered tag handled here; its object goes to
                // AIObjectID10 in the same way as the others.
                case RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10:
                {
                    simConnect.AIReleaseControl(connection.dwObjectID, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ALTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_ATTITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(connection.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_SET, 1, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag10, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    AIObjectID10 = connection.dwObjectID;
                    break;
                }

                // The ghost follows the FBC pattern: released, stored in IDGHOST, then frozen
                // through SetOperation using the stored ID.
                case RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateGhost:
                {
                    simConnect.AIReleaseControl(connection.dwObjectID, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateGhost);
                    // IDGHOST is set before the SetOperation calls below, which target it, so the
                    // freeze reaches the object from this reply.
                    IDGHOST = connection.dwObjectID;
                    SetOperation("FREEZE_ALTITUDE_SET", "1", "double", IDGHOST);
                    SetOperation("FREEZE_ATTITUDE_SET", "1", "double", IDGHOST);
                    SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", IDGHOST);
                    break;
                }
            }
        }
    }
}
