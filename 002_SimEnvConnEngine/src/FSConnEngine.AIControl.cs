/*
 * Moves the user aircraft into AI control and steps a view target through the tracked AI object
 * IDs. AIChangeView without arguments cycles aiControlledObjectId from AIObjectID to AIObjectID4,
 * then back to 0.
 */
using System.Windows.Forms;
using Microsoft.FlightSimulator.SimConnect;
using System.ComponentModel.Design;
using System.Timers;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {

        public void AITakeControl()
        {
            // The flag is true only during this call, so controlSimPhysics receives false,
            // PAUSE_OFF is sent, and the flag ends false.
            IsTakeControlUserPlaneActive = true;
            controlSimPhysics(!IsTakeControlUserPlaneActive);
            if (IsTakeControlUserPlaneActive)
                SetOperation("PAUSE_OFF", "1", "double");
            IsTakeControlUserPlaneActive = false;
        }
        public void AIChangeView(uint value_high)
        {
            this.ID = value_high;
        }
        public void AIChangeView()
        {
            // Moves to the next slot only if its ID is not 991. For example, if the current ID is
            // AIObjectID1 and AIObjectID2 is 991, the ID resets to 0.
            if (this.aiControlledObjectId != 0)
            {
                if (this.aiControlledObjectId == this.AIObjectID && this.AIObjectID1 != 991)
                    this.aiControlledObjectId = this.AIObjectID1;
                else if (this.aiControlledObjectId == this.AIObjectID1 && this.AIObjectID2 != 991)
                    this.aiControlledObjectId = this.AIObjectID2;
                else if (this.aiControlledObjectId == this.AIObjectID2 && this.AIObjectID3 != 991)
                    this.aiControlledObjectId = this.AIObjectID3;
                else if (this.aiControlledObjectId == this.AIObjectID3 && this.AIObjectID4 != 991)
                    this.aiControlledObjectId = this.AIObjectID4;
                else
                    this.aiControlledObjectId = 0;
            }
            else
            {
                // From 0, this re-requests the user object's init record with radius 0 before the
                // cycle starts again at AIObjectID.
                this.simConnect.RequestDataOnSimObjectType(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoInit, RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructInit, 0, SIMCONNECT_SIMOBJECT_TYPE.USER);
                if (this.AIObjectID != 991)
                    this.aiControlledObjectId = this.AIObjectID;
            }
        }
    }
}
