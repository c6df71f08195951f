using Microsoft.FlightSimulator.SimConnect;
using System;

namespace SimEnvConnEngine
{
    /// <summary>
    /// Connection Engine for Microsoft Flight Simulator 2020
    /// </summary>
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Registers to Liss
        /// </summary>
        /// <typeparam name="T">The request enum</typeparam>
        /// <param name="asset">The request enum value</param>
        public void RegisterToLiss<T>(Enum asset, Enum vis, Type rule)
        {
            if (!(isConnectedToSimEngine) && (simConnect == null))
            {
                return;
            }

            // Clearing first keeps repeated calls from stacking the same variable onto this
            // definition.
            simConnect.ClearDataDefinition(asset);
            // An epsilon of 0 reports any change, and uint.MaxValue is SimConnect's unused value,
            // so no datum ID is assigned.
            simConnect.AddToDataDefinition(asset, "L:TLS_EXTERNAL_REPLAY_TOOL_CODE", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
            simConnect.RegisterDataDefineStruct<T>(asset);
        }
    }
}
