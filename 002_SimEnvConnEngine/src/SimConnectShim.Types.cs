using Microsoft.FlightSimulator.SimConnect;

/// <summary>
/// The shim's id type and handler delegates, named as the managed wrapper names them
/// (SimConnect.RecvOpenEventHandler…), with the shim as sender.
/// </summary>
public sealed partial class SimConnect
{
    /// <summary>Carries an id after it was moved into the client's range.</summary>
    public enum Id : uint
    {
    }

    /// <summary>
    /// Each delegate takes the receive struct from Microsoft.FlightSimulator.SimConnect without
    /// change; only the sender is the shim. A handler that uses only the data parameter binds to
    /// either one without any change to its body.
    /// </summary>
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
}
