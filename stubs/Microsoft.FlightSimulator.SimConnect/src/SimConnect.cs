// Stand-in for the managed SimConnect client class of the simulator's own library, which only
// ships with the simulator. A connection opens on the simulator stand-in (SimulatorStandIn.Current);
// data definitions and requests are answered from its table of simulation variables, what the
// program sets is stored there, and messages wait in a queue until ReceiveMessage raises them.
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace Microsoft.FlightSimulator.SimConnect;

public class SimConnect : IDisposable
{
    public const uint SIMCONNECT_UNUSED = uint.MaxValue;
    public const uint SIMCONNECT_OBJECT_ID_USER = 0;
    public const uint SIMCONNECT_GROUP_PRIORITY_HIGHEST = 1;
    public const uint SIMCONNECT_GROUP_PRIORITY_STANDARD = 1900000000;
    public const uint SIMCONNECT_GROUP_PRIORITY_DEFAULT = 2000000000;
    public const uint SIMCONNECT_GROUP_PRIORITY_LOWEST = 4000000000;

    public delegate void RecvOpenEventHandler(SimConnect sender, SIMCONNECT_RECV_OPEN data);
    public delegate void RecvQuitEventHandler(SimConnect sender, SIMCONNECT_RECV data);
    public delegate void RecvExceptionEventHandler(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data);
    public delegate void RecvEventEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT data);
    public delegate void RecvEventFrameEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT_FRAME data);
    public delegate void RecvEventFilenameEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT_FILENAME data);
    public delegate void RecvCustomActionEventHandler(SimConnect sender, SIMCONNECT_RECV_CUSTOM_ACTION data);
    public delegate void RecvAssignedObjectIdEventHandler(SimConnect sender, SIMCONNECT_RECV_ASSIGNED_OBJECT_ID data);
    public delegate void RecvSimobjectDataEventHandler(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data);
    public delegate void RecvSimobjectDataBytypeEventHandler(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data);
    public delegate void RecvSystemStateEventHandler(SimConnect sender, SIMCONNECT_RECV_SYSTEM_STATE data);
    public delegate void RecvCameraStatusEventHandler(SimConnect sender, SIMCONNECT_RECV_CAMERA_STATUS data);
    public delegate void RecvCameraDataEventHandler(SimConnect sender, SIMCONNECT_RECV_CAMERA_DATA data);
    public delegate void RecvEnumerateSimobjectAndLiveryListEventHandler(SimConnect sender, SIMCONNECT_RECV_ENUMERATE_SIMOBJECT_AND_LIVERY_LIST data);
    public delegate void RecvEnumerateInputEventsEventHandler(SimConnect sender, SIMCONNECT_RECV_ENUMERATE_INPUT_EVENTS data);

    public event RecvOpenEventHandler? OnRecvOpen;
    public event RecvQuitEventHandler? OnRecvQuit;
    public event RecvExceptionEventHandler? OnRecvException;
    public event RecvEventEventHandler? OnRecvEvent;
    public event RecvEventFrameEventHandler? OnRecvEventFrame;
    public event RecvEventFilenameEventHandler? OnRecvEventFilename;
    public event RecvCustomActionEventHandler? OnRecvCustomAction;
    public event RecvAssignedObjectIdEventHandler? OnRecvAssignedObjectId;
    public event RecvSimobjectDataEventHandler? OnRecvSimobjectData;
    public event RecvSimobjectDataBytypeEventHandler? OnRecvSimobjectDataBytype;
    public event RecvSystemStateEventHandler? OnRecvSystemState;
    public event RecvCameraStatusEventHandler? OnRecvCameraStatus;
    public event RecvCameraDataEventHandler? OnRecvCameraData;
    public event RecvEnumerateSimobjectAndLiveryListEventHandler? OnRecvEnumerateSimobjectAndLiveryList;
    public event RecvEnumerateInputEventsEventHandler? OnRecvEnumerateInputEvents;

    /// <summary>
    /// Raised (off the lock, on the thread that queued it) when messages wait for ReceiveMessage:
    /// stands in for the window message the real library posts to the hWnd it was given.
    /// </summary>
    public event EventHandler? MessageWaiting;

    // Exception codes the real library reports.
    internal const uint ExceptionError = 1;
    internal const uint ExceptionUnrecognizedId = 3;
    internal const uint ExceptionUnopened = 4;

    internal sealed class Datum
    {
        public string Name = "";
        public SIMCONNECT_DATATYPE Type;
    }

    internal sealed class Request
    {
        public uint RequestId, DefineId, ObjectId, Origin, Interval, Limit, Periods, Sent;
        public SIMCONNECT_PERIOD Period;
        public SIMCONNECT_DATA_REQUEST_FLAG Flags;
        public object[]? Last;
    }

    internal sealed class Subscription
    {
        public string Name = "";
        public bool On = true;
    }

    internal readonly SimulatorStandIn Sim;
    internal readonly string Name;
    internal readonly Dictionary<uint, List<Datum>> Definitions = new();
    internal readonly Dictionary<uint, Type> Structs = new();
    internal readonly List<Request> Requests = new();
    internal readonly Dictionary<uint, string> EventNames = new();
    internal readonly Dictionary<uint, uint> EventGroups = new();
    internal readonly Dictionary<uint, Subscription> Subscriptions = new();
    internal readonly List<(uint Group, string Input, uint Down, uint DownValue, uint Up, uint UpValue)> InputMaps = new();
    internal readonly HashSet<uint> InputGroupsOff = new();
    internal bool CameraStatusSubscribed;
    internal bool Closed;
    /// <summary>Numbers the calls sent, as the real library numbers its packets.</summary>
    internal uint LastPacket;

    private readonly ConcurrentQueue<SIMCONNECT_RECV> inbox = new();
    private readonly EventWaitHandle? handle;
    private readonly IntPtr window;

    /// <summary>
    /// Opens a connection to the simulator stand-in. Throws a COMException, as the real library
    /// does, when the simulator is not running.
    /// </summary>
    public SimConnect(string szName, IntPtr hWnd, uint UserEventWin32, WaitHandle? hEventHandle, uint ConfigIndex)
    {
        Name = szName;
        window = hWnd;
        handle = hEventHandle as EventWaitHandle;
        Sim = SimulatorStandIn.Current;
        Sim.Open(this);
    }

    // --- data ------------------------------------------------------------------------------------

    public void AddToDataDefinition(Enum DefineID, string DatumName, string UnitsName,
                                    SIMCONNECT_DATATYPE DatumType, float fEpsilon, uint DatumID)
    {
        Sim.Call(this, () =>
        {
            uint def = Id(DefineID);
            if (!Definitions.TryGetValue(def, out var list)) Definitions[def] = list = new List<Datum>();
            list.Add(new Datum { Name = SimulatorStandIn.Normalize(DatumName), Type = DatumType });
        });
    }

    public void ClearDataDefinition(Enum DefineID)
    {
        Sim.Call(this, () =>
        {
            if (!Definitions.Remove(Id(DefineID))) Sim.Exception(this, ExceptionUnrecognizedId);
        });
    }

    public void RegisterDataDefineStruct<T>(Enum dwID)
    {
        Sim.Call(this, () => Structs[Id(dwID)] = typeof(T));
    }

    public void RequestDataOnSimObject(Enum RequestID, Enum DefineID, uint ObjectID, SIMCONNECT_PERIOD Period,
                                       SIMCONNECT_DATA_REQUEST_FLAG Flags, uint origin, uint interval, uint limit)
    {
        Sim.Call(this, () =>
        {
            uint req = Id(RequestID);
            Requests.RemoveAll(r => r.RequestId == req);
            if (Period == SIMCONNECT_PERIOD.NEVER) return;
            if (!Definitions.ContainsKey(Id(DefineID))) { Sim.Exception(this, ExceptionUnrecognizedId); return; }
            var r = new Request
            {
                RequestId = req, DefineId = Id(DefineID), ObjectId = ObjectID, Period = Period, Flags = Flags,
                Origin = origin, Interval = interval, Limit = limit,
            };
            if (Period == SIMCONNECT_PERIOD.ONCE) Sim.Answer(this, r);
            else Requests.Add(r);
        });
    }

    public void RequestDataOnSimObjectType(Enum RequestID, Enum DefineID, uint dwRadiusMeters, SIMCONNECT_SIMOBJECT_TYPE type)
    {
        Sim.Call(this, () =>
        {
            if (!Definitions.ContainsKey(Id(DefineID))) { Sim.Exception(this, ExceptionUnrecognizedId); return; }
            Sim.AnswerByType(this, Id(RequestID), Id(DefineID), dwRadiusMeters, type);
        });
    }

    public void SetDataOnSimObject(Enum DefineID, uint ObjectID, SIMCONNECT_DATA_SET_FLAG Flags, object pDataSet)
    {
        Sim.Call(this, () =>
        {
            if (!Definitions.TryGetValue(Id(DefineID), out var data)) { Sim.Exception(this, ExceptionUnrecognizedId); return; }
            var values = Unpack(pDataSet);
            var set = new Dictionary<string, object>();
            for (int i = 0; i < data.Count && i < values.Count; i++) set[data[i].Name] = Convert(values[i], data[i].Type);
            Sim.Store(this, ObjectID, set);
        });
    }

    // --- weather (logged as "Weather" writes: the mode, then each observation) --------------------

    public void WeatherSetModeCustom()
    {
        Sim.Call(this, () => Sim.Log(this, "Weather", 0, "custom", null));
    }

    public void WeatherSetObservation(uint Seconds, string szMETAR)
    {
        Sim.Call(this, () => Sim.Log(this, "Weather", 0, "observation", szMETAR, new Dictionary<string, object> { ["Seconds"] = Seconds }));
    }

    // --- events ----------------------------------------------------------------------------------

    public void MapClientEventToSimEvent(Enum EventID, string EventName)
    {
        Sim.Call(this, () => EventNames[Id(EventID)] = EventName ?? "");
    }

    public void TransmitClientEvent(uint ObjectID, Enum EventID, uint dwData, Enum GroupID, SIMCONNECT_EVENT_FLAG Flags)
    {
        Sim.Call(this, () =>
        {
            if (!EventNames.TryGetValue(Id(EventID), out var name)) { Sim.Exception(this, ExceptionUnrecognizedId); return; }
            Sim.Transmit(this, ObjectID, name, dwData);
        });
    }

    public void AddClientEventToNotificationGroup(Enum GroupID, Enum EventID, bool bMaskable)
    {
        Sim.Call(this, () => EventGroups[Id(EventID)] = Id(GroupID));
    }

    public void SetNotificationGroupPriority(Enum GroupID, uint uPriority)
    {
        // The priority is ignored here. The real library gives the group that priority, which
        // decides the order in which clients receive its events.
        Sim.Call(this, () => { });
    }

    public void MapInputEventToClientEvent(Enum GroupID, string szInputDefinition, Enum DownEventID, uint DownValue,
                                           Enum UpEventID, uint UpValue, bool bMaskable)
    {
        Sim.Call(this, () => InputMaps.Add((Id(GroupID), SimulatorStandIn.Normalize(szInputDefinition), Id(DownEventID),
                                            DownValue, Id(UpEventID), UpValue)));
    }

    public void SetInputGroupState(Enum GroupID, uint dwState)
    {
        Sim.Call(this, () =>
        {
            if (dwState == (uint)SIMCONNECT_STATE.ON) InputGroupsOff.Remove(Id(GroupID));
            else InputGroupsOff.Add(Id(GroupID));
        });
    }

    public void SubscribeToSystemEvent(Enum EventID, string SystemEventName)
    {
        Sim.Call(this, () => Subscriptions[Id(EventID)] = new Subscription { Name = SystemEventName ?? "" });
    }

    public void UnsubscribeFromSystemEvent(Enum EventID)
    {
        Sim.Call(this, () => Subscriptions.Remove(Id(EventID)));
    }

    public void SetSystemEventState(Enum EventID, SIMCONNECT_STATE dwState)
    {
        Sim.Call(this, () =>
        {
            if (Subscriptions.TryGetValue(Id(EventID), out var s)) s.On = dwState == SIMCONNECT_STATE.ON;
        });
    }

    public void SetInputEvent(ulong Hash, object Value)
    {
        Sim.Call(this, () => Sim.Log(this, "InputEvent", SIMCONNECT_OBJECT_ID_USER, Hash.ToString(), Value));
    }

    public void EnumerateInputEvents(Enum RequestID)
    {
        Sim.Call(this, () => Sim.Post(this, new SIMCONNECT_RECV_ENUMERATE_INPUT_EVENTS
        {
            dwID = (uint)SIMCONNECT_RECV_ID.ENUMERATE_INPUT_EVENTS, dwRequestID = Id(RequestID),
            rgData = Sim.InputEvents.Cast<object>().ToArray(), dwArraySize = (uint)Sim.InputEvents.Count, dwOutOf = 1,
        }));
    }

    // --- AI objects ------------------------------------------------------------------------------

    public void AICreateNonATCAircraft(string szContainerTitle, string szTailNumber, SIMCONNECT_DATA_INITPOSITION InitPos, Enum RequestID)
    {
        Sim.Call(this, () => Sim.Create(this, szContainerTitle, szTailNumber, InitPos, Id(RequestID)));
    }

    public void AICreateNonATCAircraft_EX1(string szContainerTitle, string szLivery, string szTailNumber,
                                           SIMCONNECT_DATA_INITPOSITION InitPos, Enum RequestID)
    {
        // The livery is ignored, so this creates the same object as AICreateNonATCAircraft. The
        // real library uses the named livery.
        Sim.Call(this, () => Sim.Create(this, szContainerTitle, szTailNumber, InitPos, Id(RequestID)));
    }

    public void AICreateSimulatedObject(string szContainerTitle, SIMCONNECT_DATA_INITPOSITION InitPos, Enum RequestID)
    {
        Sim.Call(this, () => Sim.Create(this, szContainerTitle, "", InitPos, Id(RequestID)));
    }

    public void AICreateSimulatedObject_EX1(string szContainerTitle, string szLivery, SIMCONNECT_DATA_INITPOSITION InitPos, Enum RequestID)
    {
        // The livery is ignored here, unlike in the real library.
        Sim.Call(this, () => Sim.Create(this, szContainerTitle, "", InitPos, Id(RequestID)));
    }

    public void AIReleaseControl(uint ObjectID, Enum RequestID)
    {
        // Only logs the call and leaves control as it was. The real library hands the object back
        // to the simulator's AI.
        Sim.Call(this, () => Sim.Log(this, "AIReleaseControl", ObjectID, "", null));
    }

    public void AIRemoveObject(uint ObjectID, Enum RequestID)
    {
        Sim.Call(this, () => Sim.Remove(this, ObjectID));
    }

    public void EnumerateSimObjectsAndLiveries(Enum RequestID, SIMCONNECT_SIMOBJECT_TYPE Type)
    {
        Sim.Call(this, () => Sim.Post(this, new SIMCONNECT_RECV_ENUMERATE_SIMOBJECT_AND_LIVERY_LIST
        {
            dwID = (uint)SIMCONNECT_RECV_ID.ENUMERATE_SIMOBJECT_AND_LIVERY_LIST, dwRequestID = Id(RequestID),
            rgData = Sim.Liveries.Cast<object>().ToArray(), dwArraySize = (uint)Sim.Liveries.Count, dwOutOf = 1,
        }));
    }

    // --- camera ----------------------------------------------------------------------------------

    public void CameraAcquire(string szName) => Sim.Call(this, () => Sim.SetCameraOwner(this, szName));

    public void CameraRelease(string szName) => Sim.Call(this, () => Sim.SetCameraOwner(this, null));

    public void CameraSet(SIMCONNECT_DATA_CAMERA data, uint flags)
    {
        Sim.Call(this, () => { Sim.Camera = data; Sim.Log(this, "CameraSet", SIMCONNECT_OBJECT_ID_USER, "", data); });
    }

    public void CameraGet(uint flags)
    {
        Sim.Call(this, () => Sim.Post(this, new SIMCONNECT_RECV_CAMERA_DATA
        {
            dwID = (uint)SIMCONNECT_RECV_ID.CAMERA_DATA, CameraData = Sim.Camera,
        }));
    }

    public void CameraGetStatus() => Sim.Call(this, () => Sim.Post(this, Sim.CameraStatus()));

    public void CameraSetRelative6DOF(float fDeltaX, float fDeltaY, float fDeltaZ, float fPitchDeg, float fBankDeg, float fHeadingDeg)
    {
        Sim.Call(this, () => Sim.Log(this, "CameraSetRelative6DOF", SIMCONNECT_OBJECT_ID_USER, "",
            new[] { fDeltaX, fDeltaY, fDeltaZ, fPitchDeg, fBankDeg, fHeadingDeg }));
    }

    public void SubscribeToCameraStatusUpdate() => Sim.Call(this, () => CameraStatusSubscribed = true);

    public void UnsubscribeToCameraStatusUpdate() => Sim.Call(this, () => CameraStatusSubscribed = false);

    // --- flights, text and menus -----------------------------------------------------------------

    public void FlightLoad(string szFileName)
    {
        Sim.Call(this, () => { Sim.Log(this, "FlightLoad", SIMCONNECT_OBJECT_ID_USER, szFileName, null); Sim.FileEvent("FlightLoaded", szFileName); });
    }

    public void FlightSave(string szFileName, string szTitle, string szDescription, uint Flags)
    {
        Sim.Call(this, () => { Sim.Log(this, "FlightSave", SIMCONNECT_OBJECT_ID_USER, szFileName, szTitle); Sim.FileEvent("FlightSaved", szFileName); });
    }

    public void Text(SIMCONNECT_TEXT_TYPE type, float fTimeSeconds, Enum EventID, object pDataSet)
    {
        // Only logs the text, ignoring fTimeSeconds and EventID. The real library shows the text
        // in the simulator for that time.
        Sim.Call(this, () => Sim.Log(this, "Text", SIMCONNECT_OBJECT_ID_USER, type.ToString(), pDataSet));
    }

    public void MenuAddSubItem(Enum MenuEventID, string szMenuItem, Enum SubMenuEventID, uint dwData)
    {
        Sim.Call(this, () => Sim.Log(this, "MenuAddSubItem", SIMCONNECT_OBJECT_ID_USER, szMenuItem, Id(SubMenuEventID)));
    }

    public void MenuDeleteSubItem(Enum MenuEventID, Enum SubMenuEventID)
    {
        Sim.Call(this, () => Sim.Log(this, "MenuDeleteSubItem", SIMCONNECT_OBJECT_ID_USER, "", Id(SubMenuEventID)));
    }

    /// <summary>The number of the last call sent; an exception names the call it answers by this number.</summary>
    public uint GetLastSentPacketID() => LastPacket;

    // --- receive ---------------------------------------------------------------------------------

    /// <summary>Raises the handler event of every message waiting, in the order they came.</summary>
    public void ReceiveMessage()
    {
        if (Closed && inbox.IsEmpty) throw new COMException("SimConnect connection is closed", unchecked((int)0x80004005));
        while (inbox.TryDequeue(out var m)) Dispatch(m);
    }

    public void Dispose() => Sim.Close(this);

    internal void Enqueue(SIMCONNECT_RECV message) => inbox.Enqueue(message);

    /// <summary>Wakes the caller the way it asked to be woken: its wait handle, its window, the event.</summary>
    internal void Signal()
    {
        if (inbox.IsEmpty) return;
        handle?.Set();
        if (window != IntPtr.Zero && Control.FromHandle(window) is Control c && c.IsHandleCreated)
            c.BeginInvoke(new Action(() => { try { ReceiveMessage(); } catch (COMException) { } }));
        MessageWaiting?.Invoke(this, EventArgs.Empty);
    }

    private void Dispatch(SIMCONNECT_RECV m)
    {
        switch (m)
        {
            case SIMCONNECT_RECV_OPEN o: OnRecvOpen?.Invoke(this, o); break;
            case SIMCONNECT_RECV_EXCEPTION e: OnRecvException?.Invoke(this, e); break;
            case SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE b: OnRecvSimobjectDataBytype?.Invoke(this, b); break;
            case SIMCONNECT_RECV_SIMOBJECT_DATA d: OnRecvSimobjectData?.Invoke(this, d); break;
            case SIMCONNECT_RECV_CUSTOM_ACTION a: OnRecvCustomAction?.Invoke(this, a); break;
            case SIMCONNECT_RECV_EVENT_FRAME f: OnRecvEventFrame?.Invoke(this, f); break;
            case SIMCONNECT_RECV_EVENT_FILENAME n: OnRecvEventFilename?.Invoke(this, n); break;
            case SIMCONNECT_RECV_EVENT v: OnRecvEvent?.Invoke(this, v); break;
            case SIMCONNECT_RECV_ASSIGNED_OBJECT_ID i: OnRecvAssignedObjectId?.Invoke(this, i); break;
            case SIMCONNECT_RECV_SYSTEM_STATE s: OnRecvSystemState?.Invoke(this, s); break;
            case SIMCONNECT_RECV_ENUMERATE_SIMOBJECT_AND_LIVERY_LIST l: OnRecvEnumerateSimobjectAndLiveryList?.Invoke(this, l); break;
            case SIMCONNECT_RECV_ENUMERATE_INPUT_EVENTS ie: OnRecvEnumerateInputEvents?.Invoke(this, ie); break;
            case SIMCONNECT_RECV_CAMERA_STATUS cs: OnRecvCameraStatus?.Invoke(this, cs); break;
            case SIMCONNECT_RECV_CAMERA_DATA cd: OnRecvCameraData?.Invoke(this, cd); break;
            default:
                if (m.dwID == (uint)SIMCONNECT_RECV_ID.QUIT) OnRecvQuit?.Invoke(this, m);
                break;
        }
    }

    // --- helpers ---------------------------------------------------------------------------------

    internal static uint Id(Enum id) => unchecked((uint)System.Convert.ToInt64(id));

    /// <summary>The values of a data set in order: a number or string alone, else the fields by layout.</summary>
    internal static List<object?> Unpack(object data)
    {
        if (data is null) return new List<object?>();
        var t = data.GetType();
        if (t.IsPrimitive || data is string || data is decimal) return new List<object?> { data };
        if (data is System.Collections.IEnumerable seq) return seq.Cast<object?>().ToList();
        return Fields(t).Select(f => (object?)f.GetValue(data)).ToList();
    }

    /// <summary>Builds the caller's registered struct from values in definition order.</summary>
    internal static object Pack(Type t, IReadOnlyList<object> values)
    {
        object box = Activator.CreateInstance(t)!;
        var fields = Fields(t);
        for (int i = 0; i < fields.Count && i < values.Count; i++)
        {
            var ft = fields[i].FieldType;
            var v = values[i];
            fields[i].SetValue(box, ft.IsInstanceOfType(v) ? v : System.Convert.ChangeType(v, ft, System.Globalization.CultureInfo.InvariantCulture));
        }
        return box;
    }

    private static List<FieldInfo> Fields(Type t)
    {
        var fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).ToList();
        if (t.IsValueType && !t.IsAutoLayout)
        {
            try { return fields.OrderBy(f => Marshal.OffsetOf(t, f.Name).ToInt64()).ToList(); }
            catch (ArgumentException) { }
        }
        return fields.OrderBy(f => f.MetadataToken).ToList();
    }

    internal static object Convert(object? v, SIMCONNECT_DATATYPE type)
    {
        var inv = System.Globalization.CultureInfo.InvariantCulture;
        switch (type)
        {
            case SIMCONNECT_DATATYPE.INT32: return v is null ? 0 : System.Convert.ToInt32(v, inv);
            case SIMCONNECT_DATATYPE.INT64: return v is null ? 0L : System.Convert.ToInt64(v, inv);
            case SIMCONNECT_DATATYPE.FLOAT32: return v is null ? 0f : System.Convert.ToSingle(v, inv);
            case SIMCONNECT_DATATYPE.FLOAT64: return v is null ? 0d : System.Convert.ToDouble(v, inv);
            default: return v?.ToString() ?? "";
        }
    }
}
