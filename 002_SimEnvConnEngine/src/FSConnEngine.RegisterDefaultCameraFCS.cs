/*
 * Registers a SimConnect data definition under the given ID that returns the aircraft's latitude
 * and longitude in degrees and its altitude in feet, received as struct T.
 */
using System;
using System.Threading;

using Timer = System.Timers.Timer;

using Microsoft.FlightSimulator.SimConnect;
using Microsoft.Win32.SafeHandles;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
    public void RegisterDataDefineVarDefaultAircraftCameraFCS<T>(Enum v, Enum pol, Type dic)
        {
            if(isConnectedToSimEngine || simConnect != null)
            {
                // T's fields must match the order and types of the additions below: three 64-bit
                // floats for latitude, longitude and altitude.
                simConnect.RegisterDataDefineStruct<T>(v);
                simConnect.AddToDataDefinition(v, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(v, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Altitude is added last, so it fills T's third field.
                simConnect.AddToDataDefinition(v, "Plane Altitude", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            }
        }
    }
}
