using System;
using System.Collections;
using System.Linq;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    /// <summary>The handler fields and helpers the SimEnvConnEngine fragments use but none declares.</summary>
    public abstract partial class SimEnvConnEngine
    {
        private EventHandler<SimEnvEventArgs> receiveEventLogHandlers;
        private EventHandler<SimEnvEventArgs> recordKeyPressedHandlers;
        private EventHandler<SimEnvEventArgs> playKeyPressedHandlers;
        private EventHandler<SimEnvEventArgs> backwardKeyPressedHandlers;
        private EventHandler<SimEnvEventArgs> forwardKeyPressedHandlers;
        private EventHandler<SimEnvEventArgs> loadKeyPressedHandlers;
        private EventHandler<SimEnvEventArgs> pttPressedHandlers;
        private EventHandler<SimEnvEventArgs> goToEndKeyPressedHandlers;
        private EventHandler<SimEnvEventArgs> goToStartKeyPressedHandlers;

        /// <summary>Switches one system event of the connection on or off.</summary>
        protected void setSystemEvent(SYSTEMEVENTS systemEvent, SIMCONNECT_STATE state)
        {
            simConnect.SetSystemEventState(systemEvent, state);
        }

        /// <summary>Switches the per-frame event: on while connected, off when leaving.</summary>
        protected void setSystemEvent(SIMCONNECT_STATE state, bool connected)
        {
            simConnect.SetSystemEventState(SYSTEMEVENTS.FRAME, state);
        }

        /// <summary>
        /// Fires each failure trigger whose limits the aircraft reached (every non-zero limit:
        /// speed, Mach and altitude at or above it, latitude and longitude within 0.01 degree),
        /// once: the trigger is then dropped.
        /// </summary>
        private void EvaluateTriggerDataFromSim(FailureTriggerCondStruct actual)
        {
            foreach (DictionaryEntry trigger in failureTriggers.Cast<DictionaryEntry>().ToList())
            {
                var limit = (FailureTriggerCondStruct)trigger.Value;
                bool reached = (limit.speed == 0 || actual.speed >= limit.speed)
                    && (limit.mach == 0 || actual.mach >= limit.mach)
                    && (limit.altitude == 0 || actual.altitude >= limit.altitude)
                    && (limit.latitude == 0 || Math.Abs(actual.latitude - limit.latitude) <= 0.01)
                    && (limit.longitude == 0 || Math.Abs(actual.longitude - limit.longitude) <= 0.01);
                if (!reached) continue;
                var key = (ArrayList)trigger.Key;
                failureTriggers.Remove(trigger.Key);
                SetOperation(key[0].ToString(), (string)key[1], "double");
            }
        }
    }
}
