/*
 * Builds a SimConnect data definition under the caller's enum id by adding twelve simulation
 * variables, then registers a record struct type so incoming data for that definition can be
 * unmarshaled. The definition is only built when the connection guard passes; otherwise the method
 * returns without doing anything.
 */
using Microsoft.FlightSimulator.SimConnect;
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        public void RegisterDataDefineVarGhostEx<T>(Enum i, Enum ivk, Type comp)
        {
            if (isConnectedToSimEngine || simConnect != null)
            {
                // SimConnect packs the variables in the order they are added, so the field order
                // of the registered struct must follow this sequence exactly.
                simConnect.AddToDataDefinition(i, "Plane Altitude", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // A string variable takes no unit, hence null, and STRING256 reserves a fixed
                // 256-byte field in the packed record.
                simConnect.AddToDataDefinition(i, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(i, "VELOCITY BODY Z", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(i, "VELOCITY BODY X", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(i, "VELOCITY BODY Y", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(i, "ACCELERATION BODY Z", "Feet per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(i, "ACCELERATION BODY X", "Feet per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(i, "ACCELERATION BODY Y", "Feet per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(i, "AIRSPEED TRUE RAW", "Knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(i, "AIRSPEED TRUE CALIBRATE", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(i, "AI DESIRED SPEED", "Knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(i, "G FORCE", "GForce", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The struct type is registered against the RecordFlightInfoStructGhostEx id from
                // DEFINITIONS_CUSTOM, not against the passed-in id.
                simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInfoStructGhostEx>((Enum)RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructGhostEx);
            }
        }
    }
}
