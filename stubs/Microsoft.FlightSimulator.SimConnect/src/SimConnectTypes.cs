// Stand-in for the enums, structs and receive classes of the simulator's managed SimConnect
// library (Microsoft.FlightSimulator.SimConnect.dll), which only ships with the simulator. Only the
// members the program uses are here; the receive classes carry what the callers read.
namespace Microsoft.FlightSimulator.SimConnect;

public enum SIMCONNECT_DATATYPE : uint
{
    INT32 = 1,
    INT64 = 2,
    FLOAT32 = 3,
    FLOAT64 = 4,
    STRING256 = 9,
}

public enum SIMCONNECT_PERIOD : uint
{
    NEVER,
    ONCE,
    VISUAL_FRAME,
    SIM_FRAME,
    SECOND,
}

[Flags]
public enum SIMCONNECT_DATA_REQUEST_FLAG : uint
{
    DEFAULT = 0,
    CHANGED = 1,
}

[Flags]
public enum SIMCONNECT_DATA_SET_FLAG : uint
{
    DEFAULT = 0,
}

[Flags]
public enum SIMCONNECT_EVENT_FLAG : uint
{
    DEFAULT = 0,
    GROUPID_IS_PRIORITY = 0x10,
}

public enum SIMCONNECT_STATE : uint
{
    OFF,
    ON,
}

public enum SIMCONNECT_SIMOBJECT_TYPE : uint
{
    USER,
    ALL,
    AIRCRAFT,
    HELICOPTER,
    BOAT,
    GROUND,
}

/// <summary>Text kinds; the program parses these names from its settings, so the list is whole.</summary>
public enum SIMCONNECT_TEXT_TYPE : uint
{
    SCROLL_BLACK,
    SCROLL_WHITE,
    SCROLL_RED,
    SCROLL_GREEN,
    SCROLL_BLUE,
    SCROLL_YELLOW,
    SCROLL_MAGENTA,
    SCROLL_CYAN,
    PRINT_BLACK = 0x100,
    PRINT_WHITE,
    PRINT_RED,
    PRINT_GREEN,
    PRINT_BLUE,
    PRINT_YELLOW,
    PRINT_MAGENTA,
    PRINT_CYAN,
    MENU = 0x200,
}

public enum SIMCONNECT_POSITION_REFERENTIAL : uint
{
    POSITION_AND_SPEED,
    AXIS_ORIGIN,
    SEALEVEL,
}

public enum SIMCONNECT_RECV_ID : uint
{
    NULL,
    EXCEPTION,
    OPEN,
    QUIT,
    EVENT,
    EVENT_FILENAME = 6,
    EVENT_FRAME,
    SIMOBJECT_DATA,
    SIMOBJECT_DATA_BYTYPE,
    ASSIGNED_OBJECT_ID = 12,
    CUSTOM_ACTION = 14,
    SYSTEM_STATE,
    ENUMERATE_INPUT_EVENTS = 100,
    ENUMERATE_SIMOBJECT_AND_LIVERY_LIST,
    CAMERA_STATUS,
    CAMERA_DATA,
}

/// <summary>Simulator generations, compared with the major version an open message reports.</summary>
public static class SIMCONNECT_SIMULATOR_TYPE
{
    public const uint ACES = 10;
}

public struct SIMCONNECT_DATA_INITPOSITION
{
    public double Latitude;
    public double Longitude;
    public double Altitude;
    public double Pitch;
    public double Bank;
    public double Heading;
    public uint OnGround;
    public uint Airspeed;
}

public struct SIMCONNECT_DATA_XYZ
{
    public double x;
    public double y;
    public double z;
}

public struct SIMCONNECT_DATA_PBH
{
    public float Pitch;
    public float Bank;
    public float Heading;
}

public struct SIMCONNECT_DATA_CAMERA
{
    public SIMCONNECT_DATA_XYZ Position;
    public SIMCONNECT_DATA_PBH Pbh;
    public double Fov;
    public SIMCONNECT_POSITION_REFERENTIAL PositionReferential;
    public SIMCONNECT_POSITION_REFERENTIAL RotationReferential;
}

public struct SIMCONNECT_ENUMERATE_SIMOBJECT_LIVERY
{
    public string AircraftTitle;
    public string LiveryName;
}

public struct SIMCONNECT_INPUT_EVENT_DESCRIPTOR
{
    public string Name;
    public ulong Hash;
}

public class SIMCONNECT_RECV
{
    public uint dwSize;
    public uint dwVersion;
    public uint dwID;
}

public class SIMCONNECT_RECV_OPEN : SIMCONNECT_RECV
{
    public string szApplicationName = "";
    public uint dwApplicationVersionMajor;
    public uint dwApplicationVersionMinor;
}

public class SIMCONNECT_RECV_EXCEPTION : SIMCONNECT_RECV
{
    public uint dwException;
    public uint dwSendID;
    public uint dwIndex;
}

public class SIMCONNECT_RECV_EVENT : SIMCONNECT_RECV
{
    public uint uGroupID;
    public uint uEventID;
    public uint dwData;
}

public class SIMCONNECT_RECV_EVENT_FRAME : SIMCONNECT_RECV_EVENT
{
    public float fFrameRate;
    public float fSimSpeed;
}

public class SIMCONNECT_RECV_EVENT_FILENAME : SIMCONNECT_RECV_EVENT
{
    public string szFileName = "";
    public uint dwFlags;
}

public class SIMCONNECT_RECV_CUSTOM_ACTION : SIMCONNECT_RECV_EVENT
{
}

public class SIMCONNECT_RECV_SIMOBJECT_DATA : SIMCONNECT_RECV
{
    public uint dwRequestID;
    public uint dwObjectID;
    public uint dwDefineID;
    public uint dwFlags;
    public uint dwentrynumber;
    public uint dwoutof;
    public uint dwDefineCount;
    public object[] dwData = Array.Empty<object>();
}

public class SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE : SIMCONNECT_RECV_SIMOBJECT_DATA
{
}

public class SIMCONNECT_RECV_ASSIGNED_OBJECT_ID : SIMCONNECT_RECV
{
    public uint dwRequestID;
    public uint dwObjectID;
}

public class SIMCONNECT_RECV_SYSTEM_STATE : SIMCONNECT_RECV
{
    public uint dwRequestID;
    public uint dwInteger;
    public float fFloat;
    public string szString = "";
}

public class SIMCONNECT_RECV_ENUMERATE_SIMOBJECT_AND_LIVERY_LIST : SIMCONNECT_RECV
{
    public uint dwRequestID;
    public uint dwArraySize;
    public uint dwEntryNumber;
    public uint dwOutOf;
    public object[] rgData = Array.Empty<object>();
}

public class SIMCONNECT_RECV_ENUMERATE_INPUT_EVENTS : SIMCONNECT_RECV
{
    public uint dwRequestID;
    public uint dwArraySize;
    public uint dwEntryNumber;
    public uint dwOutOf;
    public object[] rgData = Array.Empty<object>();
}

public class SIMCONNECT_RECV_CAMERA_STATUS : SIMCONNECT_RECV
{
    public int bGameControlled;
    public int acquiredState;
}

public class SIMCONNECT_RECV_CAMERA_DATA : SIMCONNECT_RECV
{
    public SIMCONNECT_DATA_CAMERA CameraData;
}
