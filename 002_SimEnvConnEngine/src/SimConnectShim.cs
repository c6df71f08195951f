/*
 * Lets callers written against the SimConnect managed wrapper run over a replay client taken from
 * the process-wide port. Every Enum id a caller passes is shifted into this client's own id window
 * (idBase plus the value) before its command is posted. Every id that comes back in a received
 * message is shifted back out before handlers see it, so callers keep using their own small enum
 * values. Sink callbacks from the client only queue messages and set the host's wait handle. All
 * handlers run later, inside ReceiveMessage, on whichever thread the host uses to pump the
 * connection.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.FlightSimulator.SimConnect;

/// <summary>
/// API-compatible stand-in for the Microsoft SimConnect managed wrapper class
/// of the same name. Each call is forwarded to the replay client as one
/// command; received messages are queued and dispatched by ReceiveMessage.
/// </summary>
public sealed partial class SimConnect : IDisposable, ReplayBridge.IReplaySimSink
{
    /// <summary>
    /// Equals uint.MaxValue; Map returns it unshifted, so an id meaning "unused" keeps that meaning
    /// on the client side.
    /// </summary>
    public const uint SIMCONNECT_UNUSED = 4294967295u;
    public const uint SIMCONNECT_OBJECT_ID_USER = 0u;
    public const uint SIMCONNECT_OBJECT_ID_USER_AIRCRAFT = 0u;
    public const uint SIMCONNECT_OBJECT_ID_USER_AVATAR = 4294967168u;
    public const uint SIMCONNECT_OBJECT_ID_USER_CURRENT = 4294967169u;
    public const float SIMCONNECT_CAMERA_IGNORE_FIELD = float.MaxValue;
    public const uint SIMCONNECT_GROUP_PRIORITY_HIGHEST = 1u;
    public const uint SIMCONNECT_GROUP_PRIORITY_HIGHEST_MASKABLE = 10000000u;
    public const uint SIMCONNECT_GROUP_PRIORITY_STANDARD = 1900000000u;
    public const uint SIMCONNECT_GROUP_PRIORITY_DEFAULT = 2000000000u;
    public const uint SIMCONNECT_GROUP_PRIORITY_LOWEST = 4000000000u;
    public const uint SIMCONNECT_OPEN_CONFIGINDEX_LOCAL = 4294967295u;
    public const uint INITPOSITION_AIRSPEED_CRUISE = 4294967295u;
    public const uint INITPOSITION_AIRSPEED_KEEP = 4294967294u;

    /// <summary>
    /// Every send goes through this client, and both Dispose and a disconnect callback dispose it.
    /// </summary>
    private readonly ReplayBridge.IReplaySimClient client;          // replay client handle
    /// <summary>
    /// Null when the handle passed to the constructor is not an EventWaitHandle; Enqueue then only
    /// queues, and the host must call ReceiveMessage without being woken.
    /// </summary>
    private readonly EventWaitHandle signal;           // host event for frame pumping
    /// <summary>
    /// Offset added to each in-range id by Map and removed by Back; read from the client only after
    /// it reports a connection.
    /// </summary>
    private readonly uint idBase;
    /// <summary>
    /// Width of this client's id window: caller ids below it are shifted, and Back only shifts
    /// values in [idBase, idBase + stride).
    /// </summary>
    private readonly uint stride;

    /// <summary>
    /// 0 until the first out-of-range id is seen; Interlocked.Exchange flips it to 1, so the
    /// warning is traced at most once per instance even with concurrent callers.
    /// </summary>
    private int reportedOutOfRange;

    // One queue per client object, drained synchronously by
    // ReceiveMessage on the thread that pumps the connection.
    private readonly ConcurrentQueue<SIMCONNECT_RECV> inbox;

    // The connection comes from the process-wide port (ReplaySimPort.Current).
    public SimConnect(string szName, IntPtr hWnd, uint UserEventWin32,
                      WaitHandle hEventHandle, uint ConfigIndex)
    {
        var port = ReplayBridge.ReplaySimPort.Current;
        if (port == null) {
            // 0x80004005 is the generic E_FAIL HRESULT; the same exception is thrown when the port
            // is missing and when the opened client is not connected.
            throw new COMException("SimConnect is not available (no simulator connection)",
                                   unchecked((int)0x80004005));
        }

        // The `as` cast gives null for any other WaitHandle type rather than throwing.
        signal = hEventHandle as EventWaitHandle;
        // The queue must exist before Open receives `this` as the sink, because every sink
        // callback enqueues into it.
        inbox = new ConcurrentQueue<SIMCONNECT_RECV>();
        client = port.Open(szName, this);
        if (!client.Connected) {
            // The caller never gets an object to dispose when the constructor throws, so the
            // opened client is released here.
            client.Dispose();
            throw new COMException("SimConnect is not available (no simulator connection)",
                                   unchecked((int)0x80004005));
        }

        idBase = client.IdBase;
        stride = client.Stride;
    }

    public event RecvOpenEventHandler OnRecvOpen;
    public event RecvQuitEventHandler OnRecvQuit;
    public event RecvExceptionEventHandler OnRecvException;
    public event RecvEventEventHandler OnRecvEvent;
    public event RecvEventFrameEventHandler OnRecvEventFrame;
    public event RecvEventFilenameEventHandler OnRecvEventFilename;
    public event RecvCustomActionEventHandler OnRecvCustomAction;
    public event RecvAssignedObjectIdEventHandler OnRecvAssignedObjectId;
    public event RecvSimobjectDataEventHandler OnRecvSimobjectData;
    public event RecvSimobjectDataBytypeEventHandler OnRecvSimobjectDataBytype;
    public event RecvSystemStateEventHandler OnRecvSystemState;
    public event RecvCameraStatusEventHandler OnRecvCameraStatus;
    public event RecvCameraDataEventHandler OnRecvCameraData;
    public event RecvEnumerateSimobjectAndLiveryListEventHandler OnRecvEnumerateSimobjectAndLiveryList;
    public event RecvEnumerateInputEventsEventHandler OnRecvEnumerateInputEvents;

    // --- id mapping --------------------------------------------------------

    private Enum Map(Enum id)
    {
        // Convert.ToUInt32 reads the enum's underlying value and throws OverflowException if it is
        // negative or does not fit in a uint.
        return Map(Convert.ToUInt32(id));
    }

    private Enum Map(uint v)
    {
        if (v == SIMCONNECT_UNUSED) return (SimConnect.Id)v;
        // Example with idBase 5000 and stride 1000: id 7 becomes 5007, while id 1200 is sent
        // unchanged as 1200 and triggers the one-time warning.
        if (v >= stride) {
            if (Interlocked.Exchange(ref reportedOutOfRange, 1) == 0) {
                Trace.TraceWarning(
                    "Replay SimConnect shim: id {0} is outside the client range and is passed through unchanged", v);
            }
            return (SimConnect.Id)v;
        }
        return (SimConnect.Id)(idBase + v);
    }

    // Inverse of Map: ids inside the client range lose the base offset,
    // any other value passes through unchanged.
    private uint Back(uint v)
    {
        // Testing v < idBase first keeps the unsigned subtraction from wrapping. With idBase 5000
        // and stride 1000, 5007 returns 7, 4999 stays 4999, and 6000 stays 6000 because 6000 -
        // 5000 is not below the stride.
        if (v < idBase || v - idBase >= stride) return v;
        return v - idBase;
    }

    // --- send operations ---------------------------------------------------

    // One client command per wrapper call; queue order is preserved.
    private void Post(Action<Microsoft.FlightSimulator.SimConnect.SimConnect> call)
    {
        // Commands run later against the client's own wrapper instance, so a failure inside one
        // does not surface from this call.
        client.Post(call);
    }

    public void AddToDataDefinition(Enum DefineID, string DatumName, string UnitsName,
                                    SIMCONNECT_DATATYPE DatumType, float fEpsilon, uint DatumID)
    {
        // Mapping runs here on the calling thread, and the lambda captures only the shifted id, so
        // the client never sees the caller's raw value.
        Enum def = Map(DefineID);
        Post(s => s.AddToDataDefinition(def, DatumName, UnitsName, DatumType, fEpsilon, DatumID));
    }

    public void ClearDataDefinition(Enum DefineID)
    {
        Enum def = Map(DefineID);
        Post(s => s.ClearDataDefinition(def));
    }

    public void RegisterDataDefineStruct<T>(Enum dwID)
    {
        Enum def = Map(dwID);
        // The type argument T travels inside the lambda unchanged; only the definition id is
        // shifted.
        Post(s => s.RegisterDataDefineStruct<T>(def));
    }

    public void RequestDataOnSimObject(Enum RequestID, Enum DefineID, uint ObjectID,
                                       SIMCONNECT_PERIOD Period, SIMCONNECT_DATA_REQUEST_FLAG Flags,
                                       uint origin = 0, uint interval = 0, uint limit = 0)
    {
        Enum req = Map(RequestID);
        Enum def = Map(DefineID);
        // ObjectID, period, flags and the origin/interval/limit values are not ids in the client
        // window, so they are passed on as given.
        Post(s => s.RequestDataOnSimObject(req, def, ObjectID, Period, Flags, origin, interval, limit));
    }

    public void RequestDataOnSimObjectType(Enum RequestID, Enum DefineID, uint dwRadiusMeters,
                                           SIMCONNECT_SIMOBJECT_TYPE type)
    {
        Enum req = Map(RequestID);
        Enum def = Map(DefineID);
        // The reply's dwRequestID and dwDefineID are shifted back in Dispatch before
        // OnRecvSimobjectDataBytype runs.
        Post(s => s.RequestDataOnSimObjectType(req, def, dwRadiusMeters, type));
    }

    public void SetDataOnSimObject(Enum DefineID, uint ObjectID, SIMCONNECT_DATA_SET_FLAG Flags, object pDataSet)
    {
        Enum def = Map(DefineID);
        Post(s => s.SetDataOnSimObject(def, ObjectID, Flags, pDataSet));
    }

    public void MapClientEventToSimEvent(Enum EventID, string EventName)
    {
        Enum evt = Map(EventID);
        Post(s => s.MapClientEventToSimEvent(evt, EventName));
    }

    public void TransmitClientEvent(uint ObjectID, Enum EventID, uint dwData, Enum GroupID,
                                    SIMCONNECT_EVENT_FLAG Flags)
    {
        Enum evt = Map(EventID);
        // With GROUPID_IS_PRIORITY the group argument is a priority value
        // and is passed on unmapped.
        Enum group = (Flags & SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY) != 0
            ? (SimConnect.Id)Convert.ToUInt32(GroupID) : Map(GroupID);
        Post(s => s.TransmitClientEvent(ObjectID, evt, dwData, group, Flags));
    }

    public void AddClientEventToNotificationGroup(Enum GroupID, Enum EventID, bool bMaskable)
    {
        Enum group = Map(GroupID);
        Enum evt = Map(EventID);
        Post(s => s.AddClientEventToNotificationGroup(group, evt, bMaskable));
    }

    public void SetNotificationGroupPriority(Enum GroupID, uint uPriority)
    {
        Enum group = Map(GroupID);
        Post(s => s.SetNotificationGroupPriority(group, uPriority));
    }

    public void MapInputEventToClientEvent(Enum GroupID, string szInputDefinition,
                                           Enum DownEventID, uint DownValue, Enum UpEventID, uint UpValue,
                                           bool bMaskable)
    {
        Enum group = Map(GroupID);
        Enum down = Map(DownEventID);
        Enum up = Map(UpEventID);
        // Each of the three ids is shifted on its own; one equal to SIMCONNECT_UNUSED stays
        // unused.
        Post(s => s.MapInputEventToClientEvent(group, szInputDefinition, down, DownValue, up, UpValue, bMaskable));
    }

    public void SetInputGroupState(Enum GroupID, uint dwState)
    {
        Enum group = Map(GroupID);
        Post(s => s.SetInputGroupState(group, dwState));
    }

    public void SubscribeToSystemEvent(Enum EventID, string SystemEventName)
    {
        Enum evt = Map(EventID);
        Post(s => s.SubscribeToSystemEvent(evt, SystemEventName));
    }

    public void UnsubscribeFromSystemEvent(Enum EventID)
    {
        Enum evt = Map(EventID);
        Post(s => s.UnsubscribeFromSystemEvent(evt));
    }

    public void SetSystemEventState(Enum EventID, SIMCONNECT_STATE dwState)
    {
        Enum evt = Map(EventID);
        Post(s => s.SetSystemEventState(evt, dwState));
    }

    public void SetInputEvent(ulong Hash, object Value)
    {
        // The hash is not an Enum id, so nothing is shifted.
        Post(s => s.SetInputEvent(Hash, Value));
    }

    public void EnumerateInputEvents(Enum RequestID)
    {
        Enum req = Map(RequestID);
        Post(s => s.EnumerateInputEvents(req));
    }

    public void AICreateNonATCAircraft(string szContainerTitle, string szTailNumber,
                                       SIMCONNECT_DATA_INITPOSITION InitPos, Enum RequestID)
    {
        Enum req = Map(RequestID);
        // The matching ASSIGNED_OBJECT_ID reply has its dwRequestID shifted back in Dispatch, so
        // the handler sees the caller's original request id.
        Post(s => s.AICreateNonATCAircraft(szContainerTitle, szTailNumber, InitPos, req));
    }

    public void AICreateNonATCAircraft_EX1(string szContainerTitle, string szLivery, string szTailNumber,
                                           SIMCONNECT_DATA_INITPOSITION InitPos, Enum RequestID)
    {
        Enum req = Map(RequestID);
        Post(s => s.AICreateNonATCAircraft_EX1(szContainerTitle, szLivery, szTailNumber, InitPos, req));
    }

    public void AICreateSimulatedObject(string szContainerTitle, SIMCONNECT_DATA_INITPOSITION InitPos, Enum RequestID)
    {
        Enum req = Map(RequestID);
        Post(s => s.AICreateSimulatedObject(szContainerTitle, InitPos, req));
    }

    public void AICreateSimulatedObject_EX1(string szContainerTitle, string szLivery,
                                            SIMCONNECT_DATA_INITPOSITION InitPos, Enum RequestID)
    {
        Enum req = Map(RequestID);
        Post(s => s.AICreateSimulatedObject_EX1(szContainerTitle, szLivery, InitPos, req));
    }

    public void AIReleaseControl(uint ObjectID, Enum RequestID)
    {
        Enum req = Map(RequestID);
        Post(s => s.AIReleaseControl(ObjectID, req));
    }

    public void AIRemoveObject(uint ObjectID, Enum RequestID)
    {
        Enum req = Map(RequestID);
        Post(s => s.AIRemoveObject(ObjectID, req));
    }

    public void EnumerateSimObjectsAndLiveries(Enum RequestID, SIMCONNECT_SIMOBJECT_TYPE Type)
    {
        Enum req = Map(RequestID);
        Post(s => s.EnumerateSimObjectsAndLiveries(req, Type));
    }

    public void CameraAcquire(string szName)
    {
        // Camera calls carry no ids and are forwarded verbatim.
        Post(s => s.CameraAcquire(szName));
    }

    public void CameraRelease(string szName)
    {
        Post(s => s.CameraRelease(szName));
    }

    public void CameraSet(SIMCONNECT_DATA_CAMERA data, uint flags)
    {
        Post(s => s.CameraSet(data, flags));
    }

    public void CameraGet(uint flags)
    {
        Post(s => s.CameraGet(flags));
    }

    public void CameraGetStatus()
    {
        Post(s => s.CameraGetStatus());
    }

    public void CameraSetRelative6DOF(float fDeltaX, float fDeltaY, float fDeltaZ,
                                      float fPitchDeg, float fBankDeg, float fHeadingDeg)
    {
        Post(s => s.CameraSetRelative6DOF(fDeltaX, fDeltaY, fDeltaZ, fPitchDeg, fBankDeg, fHeadingDeg));
    }

    public void SubscribeToCameraStatusUpdate()
    {
        Post(s => s.SubscribeToCameraStatusUpdate());
    }

    public void UnsubscribeToCameraStatusUpdate()
    {
        Post(s => s.UnsubscribeToCameraStatusUpdate());
    }

    public void FlightLoad(string szFileName)
    {
        Post(s => s.FlightLoad(szFileName));
    }

    public void FlightSave(string szFileName, string szTitle, string szDescription, uint Flags)
    {
        Post(s => s.FlightSave(szFileName, szTitle, szDescription, Flags));
    }

    public void Text(SIMCONNECT_TEXT_TYPE type, float fTimeSeconds, Enum EventID, object pDataSet)
    {
        Enum evt = Map(EventID);
        // Only the event id is shifted; the text payload object is handed to the lambda as is.
        Post(s => s.Text(type, fTimeSeconds, evt, pDataSet));
    }

    public void MenuAddSubItem(Enum MenuEventID, string szMenuItem, Enum SubMenuEventID, uint dwData)
    {
        Enum menu = Map(MenuEventID);
        Enum sub = Map(SubMenuEventID);
        // Both the menu and sub-menu ids are shifted, so MenuDeleteSubItem must receive the same
        // unshifted caller values to address the same items.
        Post(s => s.MenuAddSubItem(menu, szMenuItem, sub, dwData));
    }

    public void MenuDeleteSubItem(Enum MenuEventID, Enum SubMenuEventID)
    {
        Enum menu = Map(MenuEventID);
        Enum sub = Map(SubMenuEventID);
        Post(s => s.MenuDeleteSubItem(menu, sub));
    }

    public uint GetLastSentPacketID()
    {
        // Always returns 0; this class keeps no packet counter.
        return 0;
    }

    public void Dispose()
    {
        // Only the client is released; messages still in the inbox stay there and a later
        // ReceiveMessage still dispatches them.
        client.Dispose();
    }

    // --- IReplaySimSink ------------------------------------------------------

    void ReplayBridge.IReplaySimSink.OnConnected(SIMCONNECT_RECV_OPEN open)
    {
        // The open message is only queued; OnRecvOpen runs later from ReceiveMessage.
        Enqueue(open);
    }

    void ReplayBridge.IReplaySimSink.OnDisconnected()
    {
        // A bare SIMCONNECT_RECV with dwID set to QUIT matches none of Dispatch's type tests and
        // reaches the final dwID check, which raises OnRecvQuit.
        SIMCONNECT_RECV quit = new SIMCONNECT_RECV();
        quit.dwID = (uint)SIMCONNECT_RECV_ID.QUIT;
        Enqueue(quit);
        // The quit message stays queued for the host while the client connection is released at
        // once.
        client.Dispose();
    }

    void ReplayBridge.IReplaySimSink.OnMessage(SIMCONNECT_RECV data)
    {
        Enqueue(data);
    }

    private void Enqueue(SIMCONNECT_RECV data)
    {
        // Enqueueing before Set ensures that a host woken by the signal finds the message already
        // in the queue.
        inbox.Enqueue(data);
        if (signal != null) signal.Set();
    }

    // --- receive -------------------------------------------------------------

    public void ReceiveMessage()
    {
        SIMCONNECT_RECV data;
        // Drains until empty, including messages that arrive during dispatch. Each message has its
        // own try, so one failing handler does not stop the rest from being delivered.
        while (inbox.TryDequeue(out data)) {
            try {
                Dispatch(data);
            } catch (Exception e) {
                // The exception is traced and swallowed; ReceiveMessage itself never throws
                // because of a handler.
                Trace.TraceWarning("Replay SimConnect shim: handler failed: {0}", e);
            }
        }
    }

    private void Dispatch(SIMCONNECT_RECV d)
    {
        // Each received type goes to exactly one event, and the first matching test wins.
        SIMCONNECT_RECV_OPEN open = d as SIMCONNECT_RECV_OPEN;
        if (open != null) {
            var h = OnRecvOpen;
            if (h != null) h(this, open);
            return;
        }

        SIMCONNECT_RECV_EXCEPTION exc = d as SIMCONNECT_RECV_EXCEPTION;
        if (exc != null) {
            var h = OnRecvException;
            if (h != null) h(this, exc);
            return;
        }

        // BYTYPE is tested before SIMOBJECT_DATA, and FRAME and FILENAME before EVENT, because in
        // the wrapper those types extend the later ones. Moving a base test earlier would send
        // derived messages to the base handler.
        SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE bytype = d as SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE;
        if (bytype != null) {
            // Ids are rewritten in place on the message object before the handler runs. Example
            // with idBase 5000: a dwRequestID of 5003 reaches the handler as 3.
            bytype.dwRequestID = Back(bytype.dwRequestID);
            bytype.dwDefineID = Back(bytype.dwDefineID);
            var h = OnRecvSimobjectDataBytype;
            if (h != null) h(this, bytype);
            return;
        }

        SIMCONNECT_RECV_SIMOBJECT_DATA data = d as SIMCONNECT_RECV_SIMOBJECT_DATA;
        if (data != null) {
            data.dwRequestID = Back(data.dwRequestID);
            data.dwDefineID = Back(data.dwDefineID);
            var h = OnRecvSimobjectData;
            if (h != null) h(this, data);
            return;
        }

        SIMCONNECT_RECV_CUSTOM_ACTION action = d as SIMCONNECT_RECV_CUSTOM_ACTION;
        if (action != null) {
            // Custom actions are tested ahead of the plain event case, and both their event and
            // group ids are shifted back.
            action.uEventID = Back(action.uEventID);
            action.uGroupID = Back(action.uGroupID);
            var h = OnRecvCustomAction;
            if (h != null) h(this, action);
            return;
        }

        SIMCONNECT_RECV_EVENT_FRAME frame = d as SIMCONNECT_RECV_EVENT_FRAME;
        if (frame != null) {
            frame.uEventID = Back(frame.uEventID);
            frame.uGroupID = Back(frame.uGroupID);
            var h = OnRecvEventFrame;
            if (h != null) h(this, frame);
            return;
        }

        SIMCONNECT_RECV_EVENT_FILENAME filename = d as SIMCONNECT_RECV_EVENT_FILENAME;
        if (filename != null) {
            filename.uEventID = Back(filename.uEventID);
            filename.uGroupID = Back(filename.uGroupID);
            var h = OnRecvEventFilename;
            if (h != null) h(this, filename);
            return;
        }

        SIMCONNECT_RECV_EVENT ev = d as SIMCONNECT_RECV_EVENT;
        if (ev != null) {
            ev.uEventID = Back(ev.uEventID);
            ev.uGroupID = Back(ev.uGroupID);
            var h = OnRecvEvent;
            if (h != null) h(this, ev);
            return;
        }

        SIMCONNECT_RECV_ASSIGNED_OBJECT_ID assigned = d as SIMCONNECT_RECV_ASSIGNED_OBJECT_ID;
        if (assigned != null) {
            // Only the request id is shifted back; the assigned object id is the simulator's and
            // is left as is.
            assigned.dwRequestID = Back(assigned.dwRequestID);
            var h = OnRecvAssignedObjectId;
            if (h != null) h(this, assigned);
            return;
        }

        SIMCONNECT_RECV_SYSTEM_STATE state = d as SIMCONNECT_RECV_SYSTEM_STATE;
        if (state != null) {
            // The dwRequestID is shifted back before OnRecvSystemState runs.
            state.dwRequestID = Back(state.dwRequestID);
            var h = OnRecvSystemState;
            if (h != null) h(this, state);
            return;
        }

        SIMCONNECT_RECV_ENUMERATE_SIMOBJECT_AND_LIVERY_LIST lists =
            d as SIMCONNECT_RECV_ENUMERATE_SIMOBJECT_AND_LIVERY_LIST;
        if (lists != null) {
            lists.dwRequestID = Back(lists.dwRequestID);
            var h = OnRecvEnumerateSimobjectAndLiveryList;
            if (h != null) h(this, lists);
            return;
        }

        SIMCONNECT_RECV_ENUMERATE_INPUT_EVENTS inputs = d as SIMCONNECT_RECV_ENUMERATE_INPUT_EVENTS;
        if (inputs != null) {
            // The dwRequestID is restored so the caller can match the reply to its
            // EnumerateInputEvents call.
            inputs.dwRequestID = Back(inputs.dwRequestID);
            var h = OnRecvEnumerateInputEvents;
            if (h != null) h(this, inputs);
            return;
        }

        SIMCONNECT_RECV_CAMERA_STATUS camera = d as SIMCONNECT_RECV_CAMERA_STATUS;
        if (camera != null) {
            // Camera messages carry no window ids, so nothing is shifted before the handler runs.
            var h = OnRecvCameraStatus;
            if (h != null) h(this, camera);
            return;
        }

        SIMCONNECT_RECV_CAMERA_DATA cameraData = d as SIMCONNECT_RECV_CAMERA_DATA;
        if (cameraData != null) {
            var h = OnRecvCameraData;
            if (h != null) h(this, cameraData);
            return;
        }

        // Only a QUIT id raises an event here; any other message matching no test above is
        // consumed without a handler call.
        if (d.dwID == (uint)SIMCONNECT_RECV_ID.QUIT) {
            var h = OnRecvQuit;
            if (h != null) h(this, d);
        }
    }
}
