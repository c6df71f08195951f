/*
 * Adds eleven simulation variables to a SimConnect data definition keyed by the given enum, so a
 * later request on that definition returns aircraft attitude, title, height above ground and
 * body-axis linear and angular velocities as one block.
 */
namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        public void RegisterDataDefineVarV2<T>(System.Enum v, System.Enum cust, System.Type filter)
        {
            // Registration is skipped only when the engine reports no connection and holds no
            // SimConnect instance.
            if (this.isConnectedToSimEngine || this.simConnect != null)
            {
                // SimConnect packs fields in the order added, so a receiving struct must declare
                // three doubles, a 256-byte string, then seven doubles, in this order.
                this.simConnect.AddToDataDefinition(v, "Plane Pitch Degrees", "degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0f, uint.MaxValue);
                this.simConnect.AddToDataDefinition(v, "Plane Bank Degrees", "degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0f, uint.MaxValue);
                this.simConnect.AddToDataDefinition(v, "Plane Heading Degrees True", "degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0f, uint.MaxValue);
                // TITLE takes no units, hence null.
                this.simConnect.AddToDataDefinition(v, "TITLE", null, Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.STRING256, 0f, uint.MaxValue);
                this.simConnect.AddToDataDefinition(v, "PLANE ALT ABOVE GROUND", "Feet", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0f, uint.MaxValue);
                this.simConnect.AddToDataDefinition(v, "VELOCITY BODY Z", "Meters per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0f, uint.MaxValue);
                this.simConnect.AddToDataDefinition(v, "VELOCITY BODY X", "Meters per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0f, uint.MaxValue);
                this.simConnect.AddToDataDefinition(v, "VELOCITY BODY Y", "Meters per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0f, uint.MaxValue);

                // Rotation rates arrive in radians per second while the attitude angles above are
                // in degrees.
                this.simConnect.AddToDataDefinition(v, "ROTATION VELOCITY BODY Z", "Radians per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0f, uint.MaxValue);
                this.simConnect.AddToDataDefinition(v, "ROTATION VELOCITY BODY X", "Radians per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0f, uint.MaxValue);
                this.simConnect.AddToDataDefinition(v, "ROTATION VELOCITY BODY Y", "Radians per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0f, uint.MaxValue);
            }
        }
    }
}
