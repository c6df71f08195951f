/*
 * Builds one SimConnect data definition that describes a wide snapshot of aircraft state: flight
 * controls, position and attitude, gear, exits, fuel, radios, lights, readings for up to four
 * engines, body and world motion, and rotor switches. The single method appends each simulation
 * variable, in a fixed order, to the definition whose id is param. It then tells the managed
 * SimConnect wrapper to marshal data received for
 * RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftPerfMode into the
 * RecordFlightInfoStructDefaultAircraftPerfMode struct. The order of the calls is the layout of
 * the data block the simulator returns, so the struct's fields must match it one for one in order
 * and size. The method relies on the simConnect instance and the isConnectedToSimEngine flag
 * shared across the partial FSConnEngine class, and it must run before any data request that uses
 * this definition.
 */
using Microsoft.FlightSimulator.SimConnect;
using SimEnvConnEngine;
using System;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Each AddToDataDefinition call appends one field to the definition with id param, and
        /// SimConnect keeps that list until the definition is cleared. Calling this method twice
        /// with the same param therefore appends the whole set a second time, doubling the returned
        /// block so that it no longer matches the struct. Errors such as an unknown variable name
        /// or unit do not surface as return values here; SimConnect reports them later through its
        /// exception messages.
        /// </summary>
        public void RegisterDataDefineVarDefaultAircraftPerfMode<T>(
         Enum param, Enum token, Type dic)
        {
            // Registration runs when the connection flag is set or a SimConnect instance exists.
            // If neither holds, the method returns without adding any fields or registering the
            // struct.
            if (isConnectedToSimEngine || simConnect != null)
            {
                // Every call passes the same last three arguments. The datatype sets how many
                // bytes the field takes in the returned block: FLOAT64 is an 8-byte double, INT32
                // a 4-byte integer and STRING256 a fixed 256 bytes. The 0.0f epsilon only matters
                // for requests that report changes only. uint.MaxValue is SimConnect's
                // SIMCONNECT_UNUSED datum id, so no field carries a tag. Yoke Y is the first
                // field, so it sits at byte offset 0.
                simConnect.AddToDataDefinition(param, "YOKE Y POSITION",
                    "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "YOKE X POSITION",
                    "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Pedal position and rudder surface position are separate variables, so both are
                // read. Each is a double in the Position scale, at bytes 16 and 24 of the block.
                simConnect.AddToDataDefinition(param, "RUDDER PEDAL POSITION",
                    "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RUDDER POSITION",
                   "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "ELEVATOR POSITION",
                    "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "AILERON POSITION",
                   "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Trim comes back in radians rather than the Position scale used by the controls
                // above, so it does not share their range. It is the seventh double, so it
                // occupies bytes 48 to 55.
                simConnect.AddToDataDefinition(param, "ELEVATOR TRIM POSITION",
                    "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Latitude and longitude are in degrees and altitude is in feet. Latitude is the
                // first non-control field and starts at byte 56, after seven 8-byte doubles.
                simConnect.AddToDataDefinition(param, "Plane Latitude",
                    "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "Plane Longitude",
                    "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "Plane Altitude"
                    , "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Pitch, bank and true heading follow in degrees. The heading is the true-heading
                // variable, so it is not corrected for magnetic variation.
                simConnect.AddToDataDefinition(param, "Plane Pitch Degrees",
                    "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "Plane Bank Degrees",
                    "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "Plane Heading Degrees True",
                    "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // This is the first INT32 field. Thirteen doubles precede it, so it occupies bytes
                // 104 to 107 and the next double starts at byte 108. A Bool unit read as INT32
                // arrives as 0 or 1. Changing any datatype here shifts every later offset, so the
                // struct member types must change with it.
                simConnect.AddToDataDefinition(param, "GEAR HANDLE POSITION",
                    "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                // The parking brake uses the generic number unit as a double rather than Bool as
                // INT32. Its struct member is therefore an 8-byte double at byte 108, not a 4-byte
                // integer.
                simConnect.AddToDataDefinition(param, "BRAKE PARKING POSITION",
                    "number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The spoiler handle is in percent and ends at byte 123, which puts the first
                // throttle lever at byte 124.
                simConnect.AddToDataDefinition(param, "SPOILERS HANDLE POSITION",
                        "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The throttle levers for engines 1 to 4 are read in percent, filling bytes 124 to
                // 155. The same four variables are added again further down. Because each call
                // adds its own field, both copies take slots in the block, and the struct needs a
                // member for each.
                simConnect.AddToDataDefinition(param, "GENERAL ENG THROTTLE LEVER POSITION:1",
                        "percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG THROTTLE LEVER POSITION:2"
                        , "percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG THROTTLE LEVER POSITION:3"
                        , "percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG THROTTLE LEVER POSITION:4"
                        , "percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Eleven tank levels follow, in percent of capacity, filling bytes 156 to 243. A
                // tank the loaded aircraft lacks still keeps its slot, so the layout stays the
                // same whatever aircraft is flown.
                simConnect.AddToDataDefinition(param, "FUEL TANK CENTER LEVEL",
                        "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK CENTER2 LEVEL"
                        , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK CENTER3 LEVEL"
                        , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK LEFT MAIN LEVEL"
                        , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK LEFT AUX LEVEL"
                       , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK LEFT TIP LEVEL"
                       , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK RIGHT MAIN LEVEL"
                       , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK RIGHT AUX LEVEL"
                       , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK RIGHT TIP LEVEL"
                       , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK EXTERNAL1 LEVEL"
                       , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK EXTERNAL2 LEVEL"
                       , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // TITLE has no unit, so null is passed. STRING256 reserves 256 bytes regardless of
                // the title's length, so in this block it spans bytes 244 to 499 and the flaps
                // handle percent starts at byte 500. The matching struct member must marshal as a
                // fixed 256-byte string for every later offset to line up.
                simConnect.AddToDataDefinition(param, "TITLE"
                       , null, SIMCONNECT_DATATYPE.STRING256, 0.0f, uint.MaxValue);
                // The flaps handle is read in percent at bytes 500 to 507. The detent index for
                // the same handle is read separately further down.
                simConnect.AddToDataDefinition(param, "FLAPS HANDLE PERCENT"
                  , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The on-ground flag is a 4-byte 0 or 1 at bytes 508 to 511.
                simConnect.AddToDataDefinition(param, "SIM ON GROUND"
                  , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                // INNER MARKER is added here and again in the marker group below. Each occurrence
                // is its own 4-byte slot, at bytes 512 to 515 in this first case.
                simConnect.AddToDataDefinition(param, "INNER MARKER"
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                //Flaps and gear
                simConnect.AddToDataDefinition(param, "GEAR LEFT POSITION"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The left, right and center gear positions are doubles in percent extended. They
                // are separate from the INT32 gear handle read earlier, so handle and gear can
                // disagree while the gear is in transit.
                simConnect.AddToDataDefinition(param, "GEAR RIGHT POSITION"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GEAR CENTER POSITION"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Exits 0 to 3 are read as percent open. An aircraft with fewer exits still fills
                // all four slots.
                simConnect.AddToDataDefinition(param, "EXIT OPEN:0"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "EXIT OPEN:1"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "EXIT OPEN:2"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "EXIT OPEN:3"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The flaps handle index is a detent number read as a double with the number unit.
                // It sits beside the handle percent read earlier, not next to it in the block.
                simConnect.AddToDataDefinition(param, "FLAPS HANDLE INDEX"
                 , "number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Spoilers armed is a 4-byte Bool, 0 or 1.
                simConnect.AddToDataDefinition(param, "SPOILERS ARMED"
                  , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                //Avionics
                simConnect.AddToDataDefinition(param, "ADF FREQUENCY:1"
                    , "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The active ADF frequencies use the Frequency BCD16 unit. Each double therefore
                // holds a binary-coded-decimal value rather than a plain frequency and has to be
                // decoded digit by digit before display.
                simConnect.AddToDataDefinition(param, "ADF FREQUENCY:2"
                    , "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The standby ADF frequencies use Hz instead of BCD, so active and standby ADF
                // values reach the struct in two different encodings.
                simConnect.AddToDataDefinition(param, "ADF STANDBY FREQUENCY:1"
                    , "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "ADF STANDBY FREQUENCY:2"
                    , "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TRANSPONDER CODE:1"
                    , "BCO16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                //MARKERS
                simConnect.AddToDataDefinition(param, "INNER MARKER"
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                // The middle and outer markers complete the marker booleans, each a 4-byte 0 or 1
                // following the second INNER MARKER slot.
                simConnect.AddToDataDefinition(param, "MIDDLE MARKER"
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "OUTER MARKER"
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                // The COM active and standby frequencies for radios 1 and 2 are BCD16, encoded
                // like the active ADF values.
                simConnect.AddToDataDefinition(param, "COM ACTIVE FREQUENCY:1"
                    , "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "COM ACTIVE FREQUENCY:2"
                    , "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "COM STANDBY FREQUENCY:1"
                    , "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "COM STANDBY FREQUENCY:2"
                    , "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The NAV frequencies use MHz, so these doubles are plain decimal values, unlike
                // the BCD-encoded COM values just before them.
                simConnect.AddToDataDefinition(param, "NAV ACTIVE FREQUENCY:1"
                    , "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "NAV ACTIVE FREQUENCY:2"
                    , "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "NAV STANDBY FREQUENCY:1"
                    , "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "NAV STANDBY FREQUENCY:2"
                    , "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // These are the OBS course settings for NAV receivers 1 and 2, in degrees.
                simConnect.AddToDataDefinition(param, "NAV OBS:1"
                    , "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "NAV OBS:2"
                    , "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                //CONCORDE
                simConnect.AddToDataDefinition(param, "CONCORDE VISOR NOSE HANDLE"
                    , "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                //Light
                simConnect.AddToDataDefinition(param, "LIGHT STROBE" //LIGHT STROBE ON
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                // Each light state is a 4-byte Bool, 0 or 1. The variable registered is the string
                // argument, not the name in the trailing note.
                simConnect.AddToDataDefinition(param, "LIGHT PANEL" // LIGHT PANEL ON
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "LIGHT LANDING"  //LIGHT LANDING ON
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);

                simConnect.AddToDataDefinition(param, "LIGHT TAXI"  //LIGHT TAXI ON
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);

                simConnect.AddToDataDefinition(param, "LIGHT BEACON"  //LIGHT BEACON ON
                   , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);

                simConnect.AddToDataDefinition(param, "LIGHT NAV" //LIGHT NAV ON
                     , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);

                simConnect.AddToDataDefinition(param, "LIGHT LOGO"  //LIGHT LOGO ON
                     , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);

                simConnect.AddToDataDefinition(param, "LIGHT WING"  //LIGHT WING ON
                     , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                // The recognition and cabin lights are the last two light Booleans before the
                // per-engine fields begin.
                simConnect.AddToDataDefinition(param, "LIGHT RECOGNITION"
                     , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "LIGHT CABIN"
                     , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);

                // The propeller and mixture levers for engine 1 come first. The same levers for
                // engines 2 to 4 are added much later, so per-engine values are not contiguous in
                // the block, and the struct has to follow this exact interleaving.
                simConnect.AddToDataDefinition(param, "GENERAL ENG PROPELLER LEVER POSITION:1"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);

                simConnect.AddToDataDefinition(param, "GENERAL ENG MIXTURE LEVER POSITION:1"
                   , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);

                // Propeller RPM is registered for engine 1 only and comes back as a double in RPM.
                simConnect.AddToDataDefinition(param, "PROP RPM:1"
                     , "Rpm", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);

                // Combustion for engine 1 is a 4-byte Bool. Engines 2 to 4 follow after the
                // turbine N1 and N2 block.
                simConnect.AddToDataDefinition(param, "GENERAL ENG COMBUSTION:1"
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);

                // The starter for engine 1 is a 4-byte Bool. The starters for the other engines
                // come later and in a different order.
                simConnect.AddToDataDefinition(param, "GENERAL ENG STARTER:1"
                   , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);

                // Generator active for engine 1 is registered here and again in the generator
                // group further down, so it takes two 4-byte slots.
                simConnect.AddToDataDefinition(param, "GENERAL ENG GENERATOR ACTIVE:1"
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);

                // This second set of throttle levers 1 to 4 repeats the variables read near the
                // top, with Percent written in a different case. The simulator returns each as its
                // own double.
                simConnect.AddToDataDefinition(param, "GENERAL ENG THROTTLE LEVER POSITION:1"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG THROTTLE LEVER POSITION:2"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG THROTTLE LEVER POSITION:3"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG THROTTLE LEVER POSITION:4"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);

                // Turbine N1 for engines 1 to 4 is in percent as doubles. Piston aircraft still
                // fill these slots.
                simConnect.AddToDataDefinition(param, "TURB ENG N1:1"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG N1:2"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG N1:3"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG N1:4"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Turbine N2 for engines 1 to 4 follows directly after N1, in the same percent
                // unit.
                simConnect.AddToDataDefinition(param, "TURB ENG N2:1"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG N2:2"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG N2:3"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG N2:4"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Combustion for engines 2 to 4 completes the set whose first member was added
                // after the mixture lever for engine 1.
                simConnect.AddToDataDefinition(param, "GENERAL ENG COMBUSTION:2"
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG COMBUSTION:3"
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG COMBUSTION:4"
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                // The mixture levers for engines 2 to 4 are in percent. Engine 1's mixture lever
                // sits well before these in the block.
                simConnect.AddToDataDefinition(param, "GENERAL ENG MIXTURE LEVER POSITION:2"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG MIXTURE LEVER POSITION:3"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG MIXTURE LEVER POSITION:4"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The propeller levers for engines 2 to 4 are in percent, matching engine 1's
                // entry near the start of the engine fields.
                simConnect.AddToDataDefinition(param, "GENERAL ENG PROPELLER LEVER POSITION:2"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG PROPELLER LEVER POSITION:3"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG PROPELLER LEVER POSITION:4"
                    , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Exhaust gas temperature is requested in Rankine. Subtracting 459.67 gives
                // Fahrenheit, so 1000 Rankine reads as 540.33 degrees Fahrenheit.
                simConnect.AddToDataDefinition(param, "GENERAL ENG EXHAUST GAS TEMPERATURE:1"
                    , "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG EXHAUST GAS TEMPERATURE:2"
                   , "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG EXHAUST GAS TEMPERATURE:3"
                   , "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG EXHAUST GAS TEMPERATURE:4"
                   , "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The starters are added in the order 3, 4, 2. The struct members for them must
                // follow that order, not numeric order, or starter values land on the wrong
                // engine.
                simConnect.AddToDataDefinition(param, "GENERAL ENG STARTER:3"
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG STARTER:4"
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG STARTER:2"
                    , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);

                // Oil temperature for engines 1 to 4 is also in Rankine, the same unit as the
                // exhaust gas temperature above.
                simConnect.AddToDataDefinition(param, "GENERAL ENG OIL TEMPERATURE:1"
                  , "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);

                simConnect.AddToDataDefinition(param, "GENERAL ENG OIL TEMPERATURE:2"
                 , "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG OIL TEMPERATURE:3"
                 , "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG OIL TEMPERATURE:4"
                 , "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);

                // Generator active for engines 1 to 4 is read as Booleans. Engine 1 here is its
                // second slot, after the one added beside the starter for engine 1.
                simConnect.AddToDataDefinition(param, "GENERAL ENG GENERATOR ACTIVE:1"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG GENERATOR ACTIVE:2"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG GENERATOR ACTIVE:3"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG GENERATOR ACTIVE:4"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                // Fuel pressure for engines 1 to 4 is in psi, as doubles.
                simConnect.AddToDataDefinition(param, "GENERAL ENG FUEL PRESSURE:1"
                 , "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG FUEL PRESSURE:2"
                 , "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG FUEL PRESSURE:3"
                 , "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "GENERAL ENG FUEL PRESSURE:4"
                 , "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The cowl flap positions for engines 1 to 4 are in percent.
                simConnect.AddToDataDefinition(param, "RECIP ENG COWL FLAP POSITION:1"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG COWL FLAP POSITION:2"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG COWL FLAP POSITION:3"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG COWL FLAP POSITION:4"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The primer states for engines 1 to 4 are 4-byte Booleans.
                simConnect.AddToDataDefinition(param, "RECIP ENG PRIMER:1"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG PRIMER:2"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG PRIMER:3"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG PRIMER:4"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                // Manifold pressure is requested in psi rather than inches of mercury. A standard
                // 29.92 inHg reads as roughly 14.7 here.
                simConnect.AddToDataDefinition(param, "RECIP ENG MANIFOLD PRESSURE:1"
                 , "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG MANIFOLD PRESSURE:2"
                 , "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG MANIFOLD PRESSURE:3"
                 , "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG MANIFOLD PRESSURE:4"
                 , "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The alternate air positions for engines 1 to 4 use the Position scale.
                simConnect.AddToDataDefinition(param, "RECIP ENG ALTERNATE AIR POSITION:1"
                 , "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG ALTERNATE AIR POSITION:2"
                 , "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG ALTERNATE AIR POSITION:3"
                 , "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG ALTERNATE AIR POSITION:4"
                 , "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The coolant reservoir levels for engines 1 to 4 are in percent.
                simConnect.AddToDataDefinition(param, "RECIP ENG COOLANT RESERVOIR PERCENT:1"
               , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG COOLANT RESERVOIR PERCENT:2"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG COOLANT RESERVOIR PERCENT:3"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG COOLANT RESERVOIR PERCENT:4"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Turbine inlet temperature is in Celsius. Temperature fields in this definition
                // therefore mix Rankine and Celsius, and each struct member must be read in the
                // unit used for it here.
                simConnect.AddToDataDefinition(param, "RECIP ENG TURBINE INLET TEMPERATURE:1"
                  , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG TURBINE INLET TEMPERATURE:2"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG TURBINE INLET TEMPERATURE:3"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG TURBINE INLET TEMPERATURE:4"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Cylinder head temperature for engines 1 to 4 is in Celsius.
                simConnect.AddToDataDefinition(param, "RECIP ENG CYLINDER HEAD TEMPERATURE:1"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG CYLINDER HEAD TEMPERATURE:2"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG CYLINDER HEAD TEMPERATURE:3"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG CYLINDER HEAD TEMPERATURE:4"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Radiator temperature for engines 1 to 4 is in Celsius.
                simConnect.AddToDataDefinition(param, "RECIP ENG RADIATOR TEMPERATURE:1"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG RADIATOR TEMPERATURE:2"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG RADIATOR TEMPERATURE:3"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG RADIATOR TEMPERATURE:4"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Piston fuel flow for engines 1 to 4 is in pounds per hour.
                simConnect.AddToDataDefinition(param, "RECIP ENG FUEL FLOW:1"
                 , "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG FUEL FLOW:2"
                 , "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG FUEL FLOW:3"
                 , "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP ENG FUEL FLOW:4"
                 , "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Carburetor temperature for engines 1 to 4 is in Celsius.
                simConnect.AddToDataDefinition(param, "RECIP CARBURETOR TEMPERATURE:1"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP CARBURETOR TEMPERATURE:2"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP CARBURETOR TEMPERATURE:3"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP CARBURETOR TEMPERATURE:4"
                 , "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The mixture ratio for engines 1 to 4 is a plain ratio double.
                simConnect.AddToDataDefinition(param, "RECIP MIXTURE RATIO:1"
                 , "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP MIXTURE RATIO:2"
                 , "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP MIXTURE RATIO:3"
                 , "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "RECIP MIXTURE RATIO:4"
                 , "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Corrected N1 for engines 1 to 4 is in percent. It is a separate variable from
                // the raw N1 read earlier, and both are kept.
                simConnect.AddToDataDefinition(param, "TURB ENG CORRECTED N1:1"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG CORRECTED N1:2"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG CORRECTED N1:3"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG CORRECTED N1:4"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Corrected N2 for engines 1 to 4 is in percent, following the corrected N1
                // values.
                simConnect.AddToDataDefinition(param, "TURB ENG CORRECTED N2:1"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG CORRECTED N2:2"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG CORRECTED N2:3"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG CORRECTED N2:4"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Corrected fuel flow for engines 1 to 4 is in pounds per hour, the same unit as
                // the piston fuel flow.
                simConnect.AddToDataDefinition(param, "TURB ENG CORRECTED FF:1"
                 , "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG CORRECTED FF:2"
                 , "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG CORRECTED FF:3"
                 , "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG CORRECTED FF:4"
                 , "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The maximum torque percentage for engines 1 to 4 is in percent.
                simConnect.AddToDataDefinition(param, "TURB ENG MAX TORQUE PERCENT:1"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG MAX TORQUE PERCENT:2"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG MAX TORQUE PERCENT:3"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG MAX TORQUE PERCENT:4"
                 , "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The engine pressure ratio for engines 1 to 4 is a unitless ratio double.
                simConnect.AddToDataDefinition(param, "TURB ENG PRESSURE RATIO:1"
                 , "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG PRESSURE RATIO:2"
                 , "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG PRESSURE RATIO:3"
                 , "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG PRESSURE RATIO:4"
                 , "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The interstage turbine temperature for engines 1 to 4 is in Rankine, like
                // exhaust gas and oil temperature.
                simConnect.AddToDataDefinition(param, "TURB ENG ITT:1"
                 , "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG ITT:2"
                 , "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG ITT:3"
                 , "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "TURB ENG ITT:4"
                 , "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The engine fire flags for engines 1 to 4 are 4-byte Booleans, 0 or 1.
                simConnect.AddToDataDefinition(param, "ENG ON FIRE:1"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "ENG ON FIRE:2"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "ENG ON FIRE:3"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "ENG ON FIRE:4"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                // Percent over 100 returns a fraction, so full wing flex reads as 1.0 rather than
                // 100. This holds for both wings.
                simConnect.AddToDataDefinition(param, "WING FLEX PCT:1"
                 , "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "WING FLEX PCT:2"
                 , "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The fuel quantities are in gallons for the same eleven tanks whose levels were
                // read in percent near the top. Each tank therefore appears twice, in two units
                // and far apart in the block.
                simConnect.AddToDataDefinition(param, "FUEL TANK CENTER QUANTITY"
                 , "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK CENTER2 QUANTITY"
                 , "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK CENTER3 QUANTITY"
                 , "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK LEFT MAIN QUANTITY"
                 , "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK LEFT AUX QUANTITY"
                 , "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK LEFT TIP QUANTITY"
                 , "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK RIGHT MAIN QUANTITY"
                 , "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK RIGHT AUX QUANTITY"
                 , "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK RIGHT TIP QUANTITY"
                 , "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK EXTERNAL1 QUANTITY"
                 , "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "FUEL TANK EXTERNAL2 QUANTITY"
                 , "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Body-axis velocity is in metres per second. It is ordered Z, X, Y rather than X,
                // Y, Z, and the struct members must keep that order.
                simConnect.AddToDataDefinition(param, "VELOCITY BODY Z"
                 , "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "VELOCITY BODY X"
                 , "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "VELOCITY BODY Y"
                 , "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // World-axis velocity is in metres per second, in the same Z, X, Y order as the
                // body velocity.
                simConnect.AddToDataDefinition(param, "VELOCITY WORLD Z"
                 , "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "VELOCITY WORLD X"
                 , "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "VELOCITY WORLD Y"
                 , "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // World-axis acceleration is in metres per second squared, again in Z, X, Y order.
                simConnect.AddToDataDefinition(param, "ACCELERATION WORLD Z"
                , "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "ACCELERATION WORLD X"
                 , "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "ACCELERATION WORLD Y"
                 , "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Body-axis acceleration is in metres per second squared, in Z, X, Y order.
                simConnect.AddToDataDefinition(param, "ACCELERATION BODY Z"
                 , "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "ACCELERATION BODY X"
                 , "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "ACCELERATION BODY Y"
                 , "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Body rotation rates are in radians per second, in Z, X, Y order. Multiplying by
                // about 57.3 gives degrees per second.
                simConnect.AddToDataDefinition(param, "ROTATION VELOCITY BODY Z"
                 , "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "ROTATION VELOCITY BODY X"
                 , "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "ROTATION VELOCITY BODY Y"
                 , "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The rotor clutch and governor switch positions are 4-byte Booleans. They are the
                // last fields, so any new variable added after them extends the block at its end,
                // and the struct needs a matching trailing member.
                simConnect.AddToDataDefinition(param, "ROTOR CLUTCH SWITCH POS"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(param, "ROTOR GOV SWITCH POS"
                 , "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);

                // Binds the struct type under the fixed DEFINITIONS_CUSTOM value rather than under
                // param. Data arrives as this struct only for a definition id equal to that value.
                // The struct's sequential fields must mirror every call above in order and byte
                // size, since the wrapper copies the returned block into it without checking
                // names.
                simConnect
                    .RegisterDataDefineStruct<
                    RecordFlightInfo.RecordFlightInfoStructDefaultAircraftPerfMode
                    >(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftPerfMode);
            }
        }
    }
}
