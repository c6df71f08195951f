using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.FlightSimulator.SimConnect;
using SimEnvConnEngine;

namespace SimEnvConnEngine 
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        public void RegisterDataDefineCLV<T>(Enum key, Enum vis, Type pool)
        {
            if (isConnectedToSimEngine || simConnect != null)
            {
                // Clears earlier entries under this key so that registering again replaces the
                // definition rather than appending to it.
                simConnect.ClearDataDefinition(key);
                int i = 0;
                foreach (KeyValuePair<string, string> kvp in CLVList)
                {
                    simConnect.AddToDataDefinition(key, kvp.Key, kvp.Value, SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    i++;
                }

                if (i <= 4)
                {
                    // Pads through index four, so a list of two variables gets three placeholder
                    // entries for five in total; a list of five or more gets none.
                    for (; i <= 4; i++)
                    {
                        simConnect.AddToDataDefinition(key, "L:Wings_FoldR", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    }
                }

                // Binds after all fields are added, each FLOAT64, in list order.
                simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInfoStructCLV>(key);
            }
        }
    }
}
