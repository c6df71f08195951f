using System;
using Microsoft.FlightSimulator.SimConnect;
using ReplayBridge;

/// <summary>
/// Handler signatures for each SimConnect receive message, typed to the matching SIMCONNECT_RECV
/// structure so subscribers get the specific payload.
/// </summary>
public delegate void RecvOpenEventHandler(SimConnect sender, SIMCONNECT_RECV_OPEN data);

public delegate void RecvQuitEventHandler(SimConnect sender, SIMCONNECT_RECV data);

public delegate void RecvEventEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT data);

public delegate void RecvSimobjectDataEventHandler(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data);

public delegate void RecvSimobjectDataBytypeEventHandler(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data);

public delegate void RecvExceptionEventHandler(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data);

public delegate void RecvEventFilenameEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT_FILENAME data);

public delegate void RecvEventFrameEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT_FRAME data);

public delegate void RecvSystemStateEventHandler(SimConnect sender, SIMCONNECT_RECV_SYSTEM_STATE data);

public delegate void RecvAssignedObjectIdEventHandler(SimConnect sender, SIMCONNECT_RECV_ASSIGNED_OBJECT_ID data);

public delegate void RecvCustomActionEventHandler(SimConnect sender, SIMCONNECT_RECV_CUSTOM_ACTION data);

public delegate void RecvEnumerateInputEventsEventHandler(SimConnect sender, SIMCONNECT_RECV_ENUMERATE_INPUT_EVENTS data);

/// <summary>
/// Camera and livery enumeration handlers, matching the receive structures of the newer simulator
/// SDK.
/// </summary>
public delegate void RecvCameraStatusEventHandler(SimConnect sender, SIMCONNECT_RECV_CAMERA_STATUS data);
public delegate void RecvCameraDataEventHandler(SimConnect sender, SIMCONNECT_RECV_CAMERA_DATA data);
public delegate void RecvEnumerateSimobjectAndLiveryListEventHandler(SimConnect sender, SIMCONNECT_RECV_ENUMERATE_SIMOBJECT_AND_LIVERY_LIST data);

namespace SimEnvConnEngine
{
    public partial class FSConnEngine
    {
    #region events

    /// <summary>
    /// Occurs when SimConnect has opened.
    /// </summary>
    public event RecvOpenEventHandler OnRecvOpen = null;

    /// <summary>
    /// Occurs when SimConnect has closed.
    /// </summary>
    public event RecvQuitEventHandler OnRecvQuit = null;

    /// <summary>
    /// Occurs when SimConnect has encountered an exception.
    /// </summary>
    public event RecvExceptionEventHandler OnRecvException = null;

    /// <summary>
    /// Occurs when a client event has been recieved
    /// </summary>
    public event RecvEventEventHandler OnRecvEvent = null;

    /// <summary>
    /// Occurs when a client event has been recieved
    /// </summary>
    public event RecvEventFilenameEventHandler OnRecvEventFilename = null;

    /// <summary>
    /// Occurs when a client event has been recieved
    /// </summary>
    public event RecvEventFrameEventHandler OnRecvEventFrame = null;

    /// <summary>
    /// Occurs when simconnect object data has been recieved
    /// </summary>
    public event RecvSimobjectDataEventHandler OnRecvSimobjectData = null;

    /// <summary>
    /// Occurs when simconnect object data has been recieved
    /// </summary>
    public event RecvSimobjectDataBytypeEventHandler OnRecvSimobjectDataBytype = null;

    /// <summary>
    /// Occurs when a system event occurs
    /// </summary>
    public event RecvSystemStateEventHandler OnRecvSystemState = null;

    /// <summary>
    /// Occurs when an assigned object id is retreived
    /// </summary>
    public event RecvAssignedObjectIdEventHandler OnRecvAssignedObjectId = null;

    /// <summary>
    /// Occurs when a custom action is received.
    /// </summary>
    public event RecvCustomActionEventHandler OnRecvCustomAction = null;

    /// <summary>
    /// Occurs in response to a call to the SimConnect RequestListInputEvents function.
    /// </summary>
    public event RecvEnumerateInputEventsEventHandler OnRecvEnumerateInputEvents = null;

    /// <summary>
    /// Occurs when the camera status changes.
    /// </summary>
    public event RecvCameraStatusEventHandler OnRecvCameraStatus = null;

    /// <summary>
    /// Occurs in response to a call to the SimConnect RequestCameraData function.
    /// </summary>
    public event RecvCameraDataEventHandler OnRecvCameraData = null;

    /// <summary>
    /// Occurs in response to a call to the SimConnect RequestEnumerateSimObjectAndLiveryList function
    /// </summary>
    public event RecvEnumerateSimobjectAndLiveryListEventHandler OnRecvEnumerateSimobjectAndLiveryList = null;


    #endregion

    #region dispatchers

    /// <summary>
    /// Called when errors occur in processing SimConnect events
    /// </summary>
    /// <param name="exception">The exception that occurred.</param>
    public void RaiseOnRecvError(Exception exception)
    {
        // Errors are only written to the console log; no event is raised and the exception is not
        // rethrown.
        ConsoleLog("\nREPLAY_STUDIO_ERROR: " + exception.ToString());
    }
        #endregion
    }
}
