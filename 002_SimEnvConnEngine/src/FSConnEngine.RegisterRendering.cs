/*
 * Builds one SimConnect data definition, identified by the enum passed in, from a long fixed list
 * of simulation variables, so the whole list can be moved as a single struct of type T. Each
 * AddToDataDefinition call appends one datum, and the order of the calls fixes the byte layout.
 * T's fields must therefore follow the same sequence and types: a double for FLOAT64, an int for
 * INT32 and a 256-byte string for STRING256. The struct is registered partway through, after the
 * flight-control, position, fuel-level and radio group. The light, engine, fuel-quantity and rotor
 * datums are then appended to the same definition id. Nothing is added unless the connection flag
 * is set or the simConnect field is non-null.
 */
using System;

namespace SimEnvConnEngine
{
    // Separating out engine specific functionality into child classes. This
    // allows the possibility of one engine error not crashing the entire application (unless it's a developer error.)
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Every datum and the struct registration use value as the definition id, so they all
        /// collect in one definition whose layout T has to mirror exactly. SimConnect appends to an
        /// existing definition rather than replacing it, so this method should run once per id. A
        /// second call with the same enum would add the whole list again and the definition would
        /// no longer match T.
        /// </summary>
        public void RegisterDataDefineVarRendering<T>(Enum value, Enum result, Type temp)
        {
            // The body runs when either the connection flag is true or a SimConnect instance
            // exists. If neither holds, the method returns without adding any datum or registering
            // T, and the definition id stays empty.
            if (isConnectedToSimEngine || simConnect != null)
            {
                // Register data which is read-only.
                //NOTE: These show up in the SimVars "Simulation Variables for MSFS 2024" PDF, under Aircraft SimVars.
                simConnect.AddToDataDefinition(value, "YOKE Y POSITION", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Each call passes the variable name, its units string, the datatype sent over the
                // wire, an epsilon and a datum id. uint.MaxValue is the SimConnect unused marker,
                // so datums are found by their position in the definition rather than by a tag.
                // Each FLOAT64 takes eight bytes, so yoke Y sits at offset 0 and this yoke X at
                // offset 8.
                simConnect.AddToDataDefinition(value, "YOKE X POSITION", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RUDDER PEDAL POSITION", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RUDDER POSITION", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The seven FLOAT64 flight-control datums from yoke Y to elevator trim fill
                // offsets 0 through 55. That places latitude, the first of the position values, at
                // offset 56 in T.
                simConnect.AddToDataDefinition(value, "ELEVATOR POSITION", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "AILERON POSITION", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Elevator trim is the only control surface here read in radians; the others use
                // the Position unit. Its T field therefore holds an angle rather than a deflection
                // fraction.
                simConnect.AddToDataDefinition(value, "ELEVATOR TRIM POSITION", "Radians", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Latitude and longitude come in degrees as doubles, so a position north of the
                // equator arrives as a positive latitude, for example 47.5 rather than a
                // degrees-minutes pair.
                simConnect.AddToDataDefinition(value, "Plane Latitude", "degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "Plane Longitude", "degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // Altitude is requested in feet, while pitch, bank and true heading below are in
                // degrees. The T fields for these four must be doubles in exactly this order.
                simConnect.AddToDataDefinition(value, "Plane Altitude", "Feet", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "Plane Pitch Degrees", "degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "Plane Bank Degrees", "degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "Plane Heading Degrees True", "degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // 0.100000001490116f is the single-precision value nearest 0.1, written out in
                // full. The epsilon is the amount a value must change before a request made with
                // the changed-only flag reports it again. With 0.1, a reading moving from 40.00 to
                // 40.05 is not reported, while a move from 40.00 to 40.20 is.
                simConnect.AddToDataDefinition(value, "BRAKE PARKING POSITION", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "SPOILERS HANDLE POSITION", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                // Eleven tank levels follow in a fixed order: center, center2, center3, left main,
                // left aux, left tip, right main, right aux, right tip, external1 and external2.
                // The fuel quantities appended near the end repeat this same tank order, in
                // gallons.
                simConnect.AddToDataDefinition(value, "FUEL TANK CENTER LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK CENTER2 LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK CENTER3 LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK LEFT MAIN LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK LEFT AUX LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK LEFT TIP LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK RIGHT MAIN LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK RIGHT AUX LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK RIGHT TIP LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK EXTERNAL1 LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK EXTERNAL2 LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                // TITLE is a string, so it passes no units and uses STRING256, which reserves 256
                // bytes. The 26 doubles before it end at offset 208, so TITLE spans 208 to 463 and
                // flaps handle percent starts at 464. T needs a fixed-length 256-character field
                // at this point, or every later field shifts.
                simConnect.AddToDataDefinition(value, "TITLE", null, Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.STRING256, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FLAPS HANDLE PERCENT", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                // INT32 datums take four bytes instead of eight, so their T fields must be ints.
                // Bool units deliver 0 or 1 in them.
                simConnect.AddToDataDefinition(value, "SIM ON GROUND", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                // INNER MARKER is added here with epsilon 1.0 and again further down with epsilon
                // 0.0. Each call takes its own slot, so T carries two separate int fields for it.
                simConnect.AddToDataDefinition(value, "INNER MARKER", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                // The number after the colon selects an indexed variable. These four calls read
                // exits 0 to 3 as separate doubles in percent.
                simConnect.AddToDataDefinition(value, "EXIT OPEN:0", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "EXIT OPEN:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "EXIT OPEN:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "EXIT OPEN:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FLAPS HANDLE INDEX", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue); // 1.0 delta epsilon, picks up on any change.
                // Spoilers armed is another four-byte Bool, placed between two FLOAT64 datums. The
                // surrounding double fields in T do not land on eight-byte offsets unless T is
                // laid out to match.
                simConnect.AddToDataDefinition(value, "SPOILERS ARMED", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                // The active ADF frequencies use the Frequency BCD16 unit, but the standby ADF
                // frequencies two lines down use Hz. Both arrive as doubles, so the active and
                // standby fields in T hold values in different encodings.
                simConnect.AddToDataDefinition(value, "ADF FREQUENCY:1", "Frequency BCD16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "ADF FREQUENCY:2", "Frequency BCD16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "ADF STANDBY FREQUENCY:1", "Hz", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "ADF STANDBY FREQUENCY:2", "Hz", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The transponder code is requested with the units string exactly as written and
                // is delivered as a double.
                simConnect.AddToDataDefinition(value, "TRANSPONDER CODE:1", "BCO16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // This second INNER MARKER slot and the middle and outer markers use epsilon 0.0,
                // so under a changed-only request any change is reported. The first INNER MARKER
                // slot above uses epsilon 1.0.
                simConnect.AddToDataDefinition(value, "INNER MARKER", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "MIDDLE MARKER", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "OUTER MARKER", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0.0f, uint.MaxValue);
                // The COM active and standby frequencies, radios 1 and 2, all use the Frequency
                // BCD16 unit and arrive as doubles. T needs four consecutive double fields here,
                // in the order active 1, active 2, standby 1, standby 2.
                simConnect.AddToDataDefinition(value, "COM ACTIVE FREQUENCY:1", "Frequency BCD16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "COM ACTIVE FREQUENCY:2", "Frequency BCD16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "COM STANDBY FREQUENCY:1", "Frequency BCD16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "COM STANDBY FREQUENCY:2", "Frequency BCD16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // NAV frequencies are requested in MHz, unlike the COM frequencies, so a tuned
                // frequency of 110.50 arrives directly as the double 110.5.
                simConnect.AddToDataDefinition(value, "NAV ACTIVE FREQUENCY:1", "MHz", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "NAV ACTIVE FREQUENCY:2", "MHz", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "NAV STANDBY FREQUENCY:1", "MHz", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "NAV STANDBY FREQUENCY:2", "MHz", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // The OBS settings for NAV 1 and 2 come in degrees. NAV OBS:2 is the last datum
                // added before T is registered.
                simConnect.AddToDataDefinition(value, "NAV OBS:1", "Degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "NAV OBS:2", "Degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.0f, uint.MaxValue);
                // This call tells the managed SimConnect wrapper to unpack data for this
                // definition id into T. The calls after it still use value, so they append further
                // datums to the same definition rather than starting a new one.
                simConnect.RegisterDataDefineStruct<T>(value);

                // Register data which is writeable.
                simConnect.AddToDataDefinition(value, "CONCORDE VISOR NOSE HANDLE", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Eleven light switches are added as four-byte Bool ints with epsilon 1.0: strobe,
                // panel, landing, taxi, beacon, nav, logo, wing, recognition and cabin. T needs
                // one int field for each, in this order, after the double for the visor nose
                // handle.
                simConnect.AddToDataDefinition(value, "LIGHT STROBE", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "LIGHT PANEL", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "LIGHT LANDING", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "LIGHT TAXI", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "LIGHT BEACON", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "LIGHT NAV", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "LIGHT LOGO", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "LIGHT WING", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "LIGHT RECOGNITION", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "LIGHT CABIN", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                // For engine 1, the propeller and mixture levers use the finer 0.1 epsilon. The
                // same levers for engines 2 to 4 further down use 1.0, so under a changed-only
                // request engine 1 reports smaller lever movements.
                simConnect.AddToDataDefinition(value, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                // Propeller RPM is taken only for engine 1, in Rpm, with the 0.1 epsilon.
                simConnect.AddToDataDefinition(value, "PROP RPM:1", "Rpm", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0.100000001490116f, uint.MaxValue);
                // Combustion for engine 1 is an INT32 Bool with epsilon 0.1. Combustion for
                // engines 2 to 4 is added later with epsilon 1.0.
                simConnect.AddToDataDefinition(value, "GENERAL ENG COMBUSTION:1", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0.100000001490116f, uint.MaxValue);
                
                // Starter 1 is added here on its own. Starters 2 to 4 come much later in the order
                // 3, 4, 2, and T's fields have to follow that same order.
                simConnect.AddToDataDefinition(value, "GENERAL ENG STARTER:1", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                // Generator active for engine 1 appears here and again with the other three
                // generators further down. Each call occupies its own four-byte slot, so T holds
                // two int fields for this variable.
                simConnect.AddToDataDefinition(value, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                
                // The throttle lever positions for engines 1 to 4 come in percent as four
                // consecutive doubles. The indexed groups that follow each repeat this pattern of
                // indices 1 to 4 in ascending order, except the starters.
                simConnect.AddToDataDefinition(value, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                // N1 for engines 1 to 4 and then N2 for engines 1 to 4 are requested in percent,
                // eight doubles in total in this order.
                simConnect.AddToDataDefinition(value, "TURB ENG N1:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG N1:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG N1:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG N1:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG N2:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG N2:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG N2:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG N2:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Combustion for engines 2 to 4 follows directly after the N2 block. Engine 1's
                // combustion flag sits earlier, after the propeller RPM, so the four combustion
                // ints are not adjacent in T.
                simConnect.AddToDataDefinition(value, "GENERAL ENG COMBUSTION:2", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG COMBUSTION:3", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG COMBUSTION:4", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);

                // The mixture levers for engines 2 to 4 use epsilon 1.0. Engine 1's mixture lever
                // was added earlier with 0.1, so the four mixture fields are split across two
                // places in T.
                simConnect.AddToDataDefinition(value, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // The propeller levers for engines 2 to 4 follow the same split as the mixture
                // levers: engine 1 is earlier with a finer epsilon, and engines 2 to 4 sit here
                // together.
                simConnect.AddToDataDefinition(value, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG PROPELLER LEVER POSITION:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG PROPELLER LEVER POSITION:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Exhaust gas temperature is requested in Rankine, an absolute scale in
                // Fahrenheit-sized degrees. To convert, subtract 459.67 for Fahrenheit, so a
                // reading of 1000 means 540.33 °F.
                simConnect.AddToDataDefinition(value, "GENERAL ENG EXHAUST GAS TEMPERATURE:1", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG EXHAUST GAS TEMPERATURE:2", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG EXHAUST GAS TEMPERATURE:3", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG EXHAUST GAS TEMPERATURE:4", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // The starters are appended as 3, 4, 2, not ascending. Reordering these three
                // lines to look tidy would swap which T field receives which engine's starter.
                simConnect.AddToDataDefinition(value, "GENERAL ENG STARTER:3", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG STARTER:4", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG STARTER:2", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);

                // Oil temperature also uses Rankine, while the turbine inlet, cylinder head,
                // radiator and carburetor temperatures further down use Celsius. To convert
                // Rankine to Celsius, multiply by 5/9 and subtract 273.15, so 900 R becomes 500 −
                // 273.15 = 226.85 °C.
                simConnect.AddToDataDefinition(value, "GENERAL ENG OIL TEMPERATURE:1", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG OIL TEMPERATURE:2", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG OIL TEMPERATURE:3", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG OIL TEMPERATURE:4", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Generators 1 to 4 form a full block here, adding a second int slot for generator
                // 1 after the one added near the start of the writeable group.
                simConnect.AddToDataDefinition(value, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG GENERATOR ACTIVE:2", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG GENERATOR ACTIVE:3", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG GENERATOR ACTIVE:4", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);

                // Fuel pressure for engines 1 to 4 comes in psi as doubles.
                simConnect.AddToDataDefinition(value, "GENERAL ENG FUEL PRESSURE:1", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG FUEL PRESSURE:2", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG FUEL PRESSURE:3", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "GENERAL ENG FUEL PRESSURE:4", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Cowl flap positions are in percent, four doubles with epsilon 1.0. Under a
                // changed-only request, a move from 30.0 to 30.6 percent would not be reported.
                simConnect.AddToDataDefinition(value, "RECIP ENG COWL FLAP POSITION:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG COWL FLAP POSITION:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG COWL FLAP POSITION:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG COWL FLAP POSITION:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // The primer state for engines 1 to 4 is four Bool ints, so T switches from
                // doubles to ints for these four fields and back to doubles for manifold pressure.
                simConnect.AddToDataDefinition(value, "RECIP ENG PRIMER:1", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG PRIMER:2", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG PRIMER:3", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG PRIMER:4", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);

                // Manifold pressure is requested in psi, not inches of mercury. Standard sea-level
                // pressure of about 29.92 inHg therefore arrives as roughly 14.7.
                simConnect.AddToDataDefinition(value, "RECIP ENG MANIFOLD PRESSURE:1", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG MANIFOLD PRESSURE:2", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG MANIFOLD PRESSURE:3", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG MANIFOLD PRESSURE:4", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // The alternate air position for each engine uses the Position unit and arrives as
                // a double.
                simConnect.AddToDataDefinition(value, "RECIP ENG ALTERNATE AIR POSITION:1", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG ALTERNATE AIR POSITION:2", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG ALTERNATE AIR POSITION:3", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG ALTERNATE AIR POSITION:4", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Coolant reservoir fill for engines 1 to 4 comes in percent.
                simConnect.AddToDataDefinition(value, "RECIP ENG COOLANT RESERVOIR PERCENT:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG COOLANT RESERVOIR PERCENT:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG COOLANT RESERVOIR PERCENT:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG COOLANT RESERVOIR PERCENT:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Turbine inlet temperature is in Celsius, unlike EGT and oil temperature above.
                // Code that compares temperatures across these fields must convert them first.
                simConnect.AddToDataDefinition(value, "RECIP ENG TURBINE INLET TEMPERATURE:1", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG TURBINE INLET TEMPERATURE:2", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG TURBINE INLET TEMPERATURE:3", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG TURBINE INLET TEMPERATURE:4", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Cylinder head temperatures for engines 1 to 4 are also in Celsius.
                simConnect.AddToDataDefinition(value, "RECIP ENG CYLINDER HEAD TEMPERATURE:1", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG CYLINDER HEAD TEMPERATURE:2", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG CYLINDER HEAD TEMPERATURE:3", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG CYLINDER HEAD TEMPERATURE:4", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Radiator temperatures for engines 1 to 4 come in Celsius as doubles.
                simConnect.AddToDataDefinition(value, "RECIP ENG RADIATOR TEMPERATURE:1", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG RADIATOR TEMPERATURE:2", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG RADIATOR TEMPERATURE:3", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG RADIATOR TEMPERATURE:4", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Fuel flow is in pounds per hour. With epsilon 1.0, a changed-only request
                // ignores a shift from 60.0 to 60.8 pph but reports 60.0 to 61.5.
                simConnect.AddToDataDefinition(value, "RECIP ENG FUEL FLOW:1", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG FUEL FLOW:2", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG FUEL FLOW:3", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP ENG FUEL FLOW:4", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Carburetor temperatures for engines 1 to 4 are in Celsius.
                simConnect.AddToDataDefinition(value, "RECIP CARBURETOR TEMPERATURE:1", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP CARBURETOR TEMPERATURE:2", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP CARBURETOR TEMPERATURE:3", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP CARBURETOR TEMPERATURE:4", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // The mixture ratio uses the Ratio unit, a plain number, for engines 1 to 4.
                simConnect.AddToDataDefinition(value, "RECIP MIXTURE RATIO:1", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP MIXTURE RATIO:2", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP MIXTURE RATIO:3", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "RECIP MIXTURE RATIO:4", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Corrected N1 for engines 1 to 4 comes in percent, followed by corrected N2 in
                // the next block. Both are separate datums from the plain N1 and N2 requested
                // earlier.
                simConnect.AddToDataDefinition(value, "TURB ENG CORRECTED N1:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG CORRECTED N1:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG CORRECTED N1:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG CORRECTED N1:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                simConnect.AddToDataDefinition(value, "TURB ENG CORRECTED N2:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG CORRECTED N2:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG CORRECTED N2:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG CORRECTED N2:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Corrected fuel flow uses pounds per hour, the same unit as the reciprocating
                // fuel flow block.
                simConnect.AddToDataDefinition(value, "TURB ENG CORRECTED FF:1", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG CORRECTED FF:2", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG CORRECTED FF:3", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG CORRECTED FF:4", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // The maximum torque percentage for engines 1 to 4 comes as doubles in percent.
                simConnect.AddToDataDefinition(value, "TURB ENG MAX TORQUE PERCENT:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG MAX TORQUE PERCENT:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG MAX TORQUE PERCENT:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG MAX TORQUE PERCENT:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // The turbine pressure ratio uses the Ratio unit for engines 1 to 4.
                simConnect.AddToDataDefinition(value, "TURB ENG PRESSURE RATIO:1", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG PRESSURE RATIO:2", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG PRESSURE RATIO:3", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG PRESSURE RATIO:4", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // ITT comes in Rankine like EGT, so the same conversion applies: subtract 459.67
                // for Fahrenheit.
                simConnect.AddToDataDefinition(value, "TURB ENG ITT:1", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG ITT:2", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG ITT:3", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "TURB ENG ITT:4", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // The engine fire flags for engines 1 to 4 are Bool ints delivering 0 or 1.
                simConnect.AddToDataDefinition(value, "ENG ON FIRE:1", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "ENG ON FIRE:2", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "ENG ON FIRE:3", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "ENG ON FIRE:4", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);

                // Percent over 100 yields a fraction rather than a percentage, so 0.25 means 25
                // percent. Only indices 1 and 2 are requested.
                simConnect.AddToDataDefinition(value, "WING FLEX PCT:1", "Percent over 100", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "WING FLEX PCT:2", "Percent over 100", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Fuel quantities in gallons repeat the eleven tanks of the level group in the
                // same order. With epsilon 1.0, a changed-only request reports a tank only after
                // it moves by more than one gallon.
                simConnect.AddToDataDefinition(value, "FUEL TANK CENTER QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK CENTER2 QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK CENTER3 QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK LEFT MAIN QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK LEFT AUX QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK LEFT TIP QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK RIGHT MAIN QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK RIGHT AUX QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK RIGHT TIP QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK EXTERNAL1 QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "FUEL TANK EXTERNAL2 QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // Vertical speed is in feet per second, not per minute, so a climb of 600 feet per
                // minute arrives as 10.
                simConnect.AddToDataDefinition(value, "VERTICAL SPEED", "Feet per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);
                // The heading rate comes in radians per second, so 0.1 arrives for a turn of about
                // 5.73 degrees per second.
                simConnect.AddToDataDefinition(value, "DELTA HEADING RATE", "Radians per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // This datum is requested with the units string exactly as written and is
                // delivered as a double.
                simConnect.AddToDataDefinition(value, "AIRSPEED TRUE CALIBRATE", "Degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 1.0f, uint.MaxValue);

                // The two rotor switch Bools are the last datums in the definition. A new variable
                // appended after them needs a matching field added at the end of T, while one
                // inserted anywhere else shifts every later field.
                simConnect.AddToDataDefinition(value, "ROTOR CLUTCH SWITCH POS", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
                simConnect.AddToDataDefinition(value, "ROTOR GOV SWITCH POS", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 1.0f, uint.MaxValue);
            }
        }
    }
}
