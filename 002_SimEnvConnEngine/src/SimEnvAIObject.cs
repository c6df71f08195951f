/*
 * Plain holder for one sim object's name, description, ID, user-object flag, distance from the
 * user, altitude and airspeed, with no behavior.
 */
using System;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    public class SimEnvAIObject
    {
        public string Name;
        public string Description;
        public uint ID;
        public Boolean IsUserObject;
        public double DistanceFromUser;
        public double Altitude;
        public double Airspeed;
    }
}
