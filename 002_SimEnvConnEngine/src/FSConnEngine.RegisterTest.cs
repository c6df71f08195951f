/*
 * Registers six aircraft position and body-velocity values, each as a 64-bit float, under one
 * SimConnect data definition, so later requests against that definition return them in this order.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        public void RegisterDataDefineVarTest<T>(Enum res, Enum b, Type rule)
        {
            // When neither condition holds, nothing is registered and the call returns silently.
            if (this.isConnectedToSimEngine || this.simConnect != null)
            {
                // A struct receiving this data must declare six doubles in this sequence:
                // latitude, longitude, altitude, then Z, X and Y velocity.
                this.simConnect.AddToDataDefinition(res, "Plane Latitude", "degrees",
                     SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                this.simConnect.AddToDataDefinition(res, "Plane Longitude", "degrees",
                     SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                this.simConnect.AddToDataDefinition(res, "Plane Altitude", "Feet",
                     SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The velocities are body-relative and in feet per second, while altitude is in
                // feet and position in degrees.
                this.simConnect.AddToDataDefinition(res, "VELOCITY BODY Z", "Feet per Second"
                    , SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                this.simConnect.AddToDataDefinition(res, "VELOCITY BODY X", "Feet per Second",
                     SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                this.simConnect.AddToDataDefinition(res, "VELOCITY BODY Y", "Feet per Second",
                     SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            }
        }
    }
}
