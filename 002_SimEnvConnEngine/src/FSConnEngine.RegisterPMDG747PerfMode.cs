/*
 * Builds one SimConnect data definition from a long, fixed list of simulation variables: flight
 * controls and attitude, fuel levels and quantities, radios, lights, engine readouts for up to
 * four engines, velocities and accelerations. Each AddToDataDefinition call appends one datum
 * under the reference ID, so the order of the calls fixes the order and byte offsets of the block
 * the simulator sends back. After the last datum, T is registered with the managed wrapper under
 * col, so that received data for that ID can be marshalled into a T. The work uses the simConnect
 * field shared across the partial class and is skipped when the guard fails. The method has to run
 * before any data request that relies on these IDs.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// reference is the definition ID that every datum is appended to, and col is the ID that T
        /// is registered under. T must be a sequential struct with one field per
        /// AddToDataDefinition call below, in the same order, with a matching size for each field.
        /// Because SimConnect appends to a definition, a second call with the same reference adds
        /// the whole list again after the first copy. The struct layout then no longer lines up
        /// with the data.
        /// </summary>
        public void RegisterDataDefineVarPMDG747PerfMode<T>(Enum reference, Enum col, Type control)
        {
            // The test uses ||, so the body runs whenever simConnect is non-null, even if
            // isConnectedToSimEngine is false. When the test fails, nothing is added and T is not
            // registered. The method returns without an error or a result in that case.
            if (isConnectedToSimEngine || simConnect != null)
            {
                // The arguments are the definition ID, the simulation variable name, the unit, the
                // wire data type, the epsilon and the datum ID. FLOAT64 means the matching field
                // in T is an 8-byte double. An epsilon of 0 means that, under a change-only
                // request, any difference at all in this value counts as a change.
                // SIMCONNECT_UNUSED as the datum ID leaves the value untagged, so it is found only
                // by its position in the block.
                simConnect.AddToDataDefinition(reference, "RUDDER POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "AILERON POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                // Trim is requested in radians, not in degrees like the attitude values below. A
                // trim of 5 degrees arrives as about 0.0873, and a display in degrees has to
                // multiply by 180/π.
                simConnect.AddToDataDefinition(reference, "ELEVATOR TRIM POSITION", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                // Altitude is in feet with epsilon 0, so every altitude change, however small, is
                // reported under a change-only request.
                simConnect.AddToDataDefinition(reference, "Plane Altitude", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                // Pitch, bank and true heading are requested in degrees, so the simulator converts
                // them before sending. T gets 270.0 for a westerly heading, not a radian value.
                simConnect.AddToDataDefinition(reference, "Plane Pitch Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "Plane Bank Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "Plane Heading Degrees True", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);

                // From here the epsilon is 0.1. Under a change-only request, a move of the parking
                // brake or spoiler handle by less than 0.1 in the requested unit is not reported.
                // For example, spoilers going from 40.0 to 40.05 percent would not count.
                simConnect.AddToDataDefinition(reference, "BRAKE PARKING POSITION", "number", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "SPOILERS HANDLE POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);

                // Tank levels arrive as a percent of each tank's own capacity, not as a volume.
                // The matching volumes in gallons are added further down in the same tank order. T
                // therefore holds two views of each tank at different offsets.
                simConnect.AddToDataDefinition(reference, "FUEL TANK CENTER LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK CENTER2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK CENTER3 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK LEFT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK LEFT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK LEFT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK RIGHT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK RIGHT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK RIGHT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK EXTERNAL1 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK EXTERNAL2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);

                // TITLE is the only string datum, and its unit is null because a string has no
                // unit. STRING256 means T needs a fixed 256-character string field at this
                // position, typically declared with MarshalAs ByValTStr and SizeConst 256. Every
                // field after it starts 256 bytes later.
                simConnect.AddToDataDefinition(reference, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0f, SimConnect.SIMCONNECT_UNUSED);

                // Flap handle percent uses epsilon 1. Under a change-only request, a move from
                // 10.0 to 10.5 percent is not reported on its own, while a move to 11.5 is.
                simConnect.AddToDataDefinition(reference, "FLAPS HANDLE PERCENT", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // A Bool unit with INT32 gives an int field in T that holds 0 or 1. The field
                // takes 4 bytes instead of the 8 of a FLOAT64 field, which shifts the offsets of
                // everything after it.
                simConnect.AddToDataDefinition(reference, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                // INNER MARKER is added here with epsilon 1 and again in the radio block with
                // epsilon 0. Each call creates its own slot, so T needs an int field at both
                // positions.
                simConnect.AddToDataDefinition(reference, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                // The :0 to :3 suffix is the simulation variable index. Each of the four exits is
                // delivered as its own percent value.
                simConnect.AddToDataDefinition(reference, "EXIT OPEN:0", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "EXIT OPEN:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "EXIT OPEN:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "EXIT OPEN:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // The flap handle index arrives as a whole-numbered double, for example 2.0, while
                // the percent above gives the handle's position along its travel.
                simConnect.AddToDataDefinition(reference, "FLAPS HANDLE INDEX", "number", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "SPOILERS ARMED", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                // The unit "Frequency BCD16" packs the frequency as binary-coded decimal, where
                // each four-bit group holds one decimal digit. The value has to be unpacked digit
                // by digit before it reads as a normal number.
                simConnect.AddToDataDefinition(reference, "ADF FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "ADF FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);

                // Standby ADF frequencies are requested in Hz rather than BCD. These two fields
                // hold plain numbers, unlike the two active ADF fields just before them.
                simConnect.AddToDataDefinition(reference, "ADF STANDBY FREQUENCY:1", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "ADF STANDBY FREQUENCY:2", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);

                // The radio and marker data from here to the NAV OBS values use epsilon 0. Under a
                // change-only request, any change in a frequency, code or marker state is
                // reported.
                simConnect.AddToDataDefinition(reference, "TRANSPONDER CODE:1", "BCO16", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "MIDDLE MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "OUTER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0f, SimConnect.SIMCONNECT_UNUSED);
                // The COM frequencies use the same BCD16 unit as the active ADF frequencies, so
                // they also need digit-by-digit decoding before display.
                simConnect.AddToDataDefinition(reference, "COM ACTIVE FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "COM ACTIVE FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "COM STANDBY FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "COM STANDBY FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                // NAV frequencies are requested in MHz, so T receives a plain value such as 110.5
                // that needs no decoding.
                simConnect.AddToDataDefinition(reference, "NAV ACTIVE FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "NAV ACTIVE FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(reference, "NAV STANDBY FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "NAV STANDBY FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                // The OBS values are in degrees, one per NAV receiver index, and follow the four
                // NAV frequency fields.
                simConnect.AddToDataDefinition(reference, "NAV OBS:1", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "NAV OBS:2", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);

                // The visor nose handle uses the Position unit with epsilon 1 and sits alone
                // between the radio block and the lights.
                simConnect.AddToDataDefinition(reference, "CONCORDE VISOR NOSE HANDLE", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);

                //Lights
                simConnect.AddToDataDefinition(reference, "LIGHT STROBE", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Every light switch is a separate int field holding 0 or 1. They follow each
                // other in the order strobe, panel, landing, taxi, beacon, nav, logo, wing,
                // recognition, cabin.
                simConnect.AddToDataDefinition(reference, "LIGHT PANEL", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "LIGHT LANDING", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "LIGHT TAXI", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "LIGHT BEACON", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "LIGHT NAV", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "LIGHT LOGO", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "LIGHT WING", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "LIGHT RECOGNITION", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "LIGHT CABIN", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);

                //PROPS
                simConnect.AddToDataDefinition(reference, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // The engine 1 propeller lever, mixture lever, RPM and combustion use epsilon 0.1,
                // while the starter, generator and throttle after them use 1. The :1 index selects
                // the first engine only.
                simConnect.AddToDataDefinition(reference, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // Propeller RPM is in revolutions per minute. With epsilon 0.1, a drift from
                // 2400.00 to 2400.05 is not a reported change.
                simConnect.AddToDataDefinition(reference, "PROP RPM:1", "Rpm", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG COMBUSTION:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG STARTER:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Throttle 1 is added here and again at the start of the jet block, so T has two
                // double fields for this lever at different offsets. The epsilon here is the int
                // literal 1, which C# converts implicitly to the float 1f.
                simConnect.AddToDataDefinition(reference, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);

                //JET ENGINES
                simConnect.AddToDataDefinition(reference, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // N1 and N2 are in percent, with epsilon 1. Under a change-only request, a change
                // from 85.2 to 85.9 is not reported.
                simConnect.AddToDataDefinition(reference, "TURB ENG N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Combustion for engines 2 to 4 is added here, while engine 1's combustion sits
                // back in the propeller block. The four combustion flags are therefore not next to
                // each other in T.
                simConnect.AddToDataDefinition(reference, "GENERAL ENG COMBUSTION:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG COMBUSTION:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG COMBUSTION:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Mixture and propeller levers for engines 2 to 4 are added here, while engine 1's
                // levers sit in the propeller block with epsilon 0.1 instead of 1.
                simConnect.AddToDataDefinition(reference, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG PROPELLER LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG PROPELLER LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Exhaust gas temperature is in Rankine; subtracting 459.67 gives Fahrenheit, so
                // 1659.67 R is 1200 °F. With epsilon 1, changes under one degree Rankine are not
                // reported.
                simConnect.AddToDataDefinition(reference, "GENERAL ENG EXHAUST GAS TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG EXHAUST GAS TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG EXHAUST GAS TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG EXHAUST GAS TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // The starters are added in the order 3, 4, 2, so the starter fields in T must
                // follow that order, not ascending index. Starter 1 sits back in the propeller
                // block.
                simConnect.AddToDataDefinition(reference, "GENERAL ENG STARTER:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG STARTER:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG STARTER:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Oil temperature is also in Rankine; 639.67 R is 180 °F.
                simConnect.AddToDataDefinition(reference, "GENERAL ENG OIL TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG OIL TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG OIL TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG OIL TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Generator 1 is added here a second time, after its first entry in the propeller
                // block. It is followed by generators 2 to 4, so these four fields are contiguous
                // while the earlier copy keeps its own offset.
                simConnect.AddToDataDefinition(reference, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG GENERATOR ACTIVE:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG GENERATOR ACTIVE:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG GENERATOR ACTIVE:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Fuel pressure is in psi for each of the four engine indices, and these four
                // fields end the jet block.
                simConnect.AddToDataDefinition(reference, "GENERAL ENG FUEL PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG FUEL PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG FUEL PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "GENERAL ENG FUEL PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);

                //PISTON
                simConnect.AddToDataDefinition(reference, "RECIP ENG COWL FLAP POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Each piston group is four consecutive fields indexed 1 to 4. They are doubles,
                // except for the primer flags, which are ints.
                simConnect.AddToDataDefinition(reference, "RECIP ENG COWL FLAP POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG COWL FLAP POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG COWL FLAP POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG PRIMER:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG PRIMER:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG PRIMER:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG PRIMER:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Manifold pressure is requested in psi, not inches of mercury. Multiplying by
                // about 2.036 converts it, so 14.7 psi is about 29.92 inHg.
                simConnect.AddToDataDefinition(reference, "RECIP ENG MANIFOLD PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG MANIFOLD PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG MANIFOLD PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG MANIFOLD PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Alternate air uses the Position unit, one double per engine index.
                simConnect.AddToDataDefinition(reference, "RECIP ENG ALTERNATE AIR POSITION:1", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG ALTERNATE AIR POSITION:2", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG ALTERNATE AIR POSITION:3", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG ALTERNATE AIR POSITION:4", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG COOLANT RESERVOIR PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG COOLANT RESERVOIR PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG COOLANT RESERVOIR PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG COOLANT RESERVOIR PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Turbine inlet, cylinder head, radiator and carburetor temperatures are in
                // Celsius, unlike the Rankine exhaust and oil temperatures in the jet block. Code
                // that shows them side by side must convert per field.
                simConnect.AddToDataDefinition(reference, "RECIP ENG TURBINE INLET TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG TURBINE INLET TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG TURBINE INLET TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG TURBINE INLET TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG CYLINDER HEAD TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG CYLINDER HEAD TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG CYLINDER HEAD TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG CYLINDER HEAD TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG RADIATOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG RADIATOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG RADIATOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG RADIATOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Fuel flow is in pounds per hour. With epsilon 1, a change from 12.3 to 12.9 is
                // not reported under a change-only request.
                simConnect.AddToDataDefinition(reference, "RECIP ENG FUEL FLOW:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG FUEL FLOW:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG FUEL FLOW:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP ENG FUEL FLOW:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP CARBURETOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP CARBURETOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP CARBURETOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP CARBURETOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // The mixture ratio uses the Ratio unit and ends the piston block.
                simConnect.AddToDataDefinition(reference, "RECIP MIXTURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP MIXTURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP MIXTURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "RECIP MIXTURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);

                //TURBOPROP
                simConnect.AddToDataDefinition(reference, "TURB ENG CORRECTED N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Corrected N1 and N2 are indexed 1 to 4. The blank line between :2 and :3 adds no
                // datum, so all four stay contiguous in T.
                simConnect.AddToDataDefinition(reference, "TURB ENG CORRECTED N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(reference, "TURB ENG CORRECTED N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG CORRECTED N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG CORRECTED N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG CORRECTED N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG CORRECTED N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG CORRECTED N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Corrected fuel flow is in pounds per hour, the same unit as the piston fuel
                // flow.
                simConnect.AddToDataDefinition(reference, "TURB ENG CORRECTED FF:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG CORRECTED FF:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG CORRECTED FF:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG CORRECTED FF:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Maximum torque is one percent field per engine index.
                simConnect.AddToDataDefinition(reference, "TURB ENG MAX TORQUE PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG MAX TORQUE PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG MAX TORQUE PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG MAX TORQUE PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Pressure ratio uses the Ratio unit, four doubles.
                simConnect.AddToDataDefinition(reference, "TURB ENG PRESSURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG PRESSURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG PRESSURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG PRESSURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Interstage turbine temperature is in Rankine, like exhaust gas temperature.
                // These four fields end the turboprop block.
                simConnect.AddToDataDefinition(reference, "TURB ENG ITT:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG ITT:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG ITT:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "TURB ENG ITT:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);

                //FIRE
                simConnect.AddToDataDefinition(reference, "ENG ON FIRE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Fire states for engines 1 to 4 follow each other as int fields that hold 0 or 1.
                simConnect.AddToDataDefinition(reference, "ENG ON FIRE:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "ENG ON FIRE:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "ENG ON FIRE:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);

                //Wing Flex for Fuel Dump
                simConnect.AddToDataDefinition(reference, "WING FLEX PCT:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // "Percent over 100" turns a percent into a fraction, so 25 percent of wing flex
                // arrives as 0.25. With epsilon 1, a change-only request counts a change in this
                // field only when the value moves by more than the whole 0 to 1 span of a
                // fraction.
                simConnect.AddToDataDefinition(reference, "WING FLEX PCT:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);

                //QUANTITIES
                simConnect.AddToDataDefinition(reference, "FUEL TANK CENTER QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // Quantities are in gallons and follow the same tank order as the level fields. A
                // tank's level and quantity sit at the same position within their two runs of
                // eleven fields.
                simConnect.AddToDataDefinition(reference, "FUEL TANK CENTER2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK CENTER3 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK LEFT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK LEFT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK LEFT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK RIGHT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK RIGHT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK RIGHT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK EXTERNAL1 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "FUEL TANK EXTERNAL2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);

                //VELOCITY
                simConnect.AddToDataDefinition(reference, "VELOCITY BODY Z", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                // Body velocities follow the aircraft's own axes, with Z forward, X sideways and Y
                // up, and use epsilon 0. The world velocities after them use world axes and
                // epsilon 0.1.
                simConnect.AddToDataDefinition(reference, "VELOCITY BODY X", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "VELOCITY BODY Y", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                // World velocity, world acceleration, body acceleration and rotation velocity are
                // each added in Z, X, Y order. The fields in T must use that order, not X, Y, Z.
                simConnect.AddToDataDefinition(reference, "VELOCITY WORLD Z", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "VELOCITY WORLD X", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "VELOCITY WORLD Y", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // Accelerations are in meters per second squared with epsilon 0.1. A change of
                // 0.05 m/s² is not reported under a change-only request.
                simConnect.AddToDataDefinition(reference, "ACCELERATION WORLD Z", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "ACCELERATION WORLD X", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "ACCELERATION WORLD Y", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "ACCELERATION BODY Z", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "ACCELERATION BODY X", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "ACCELERATION BODY Y", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // Rotation velocity is in radians per second, so a turn of 3 degrees per second
                // arrives as about 0.0524.
                simConnect.AddToDataDefinition(reference, "ROTATION VELOCITY BODY Z", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "ROTATION VELOCITY BODY X", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "ROTATION VELOCITY BODY Y", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);

                //VERTICAL SPEED
                simConnect.AddToDataDefinition(reference, "VERTICAL SPEED", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);

                //DELTA_TURN_RATE
                simConnect.AddToDataDefinition(reference, "DELTA HEADING RATE", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);

                //AIRSPEED
                simConnect.AddToDataDefinition(reference, "AIRSPEED TRUE CALIBRATE", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);

                //CLUTCH SWITCH-CYC OR COLL
                simConnect.AddToDataDefinition(reference, "ROTOR CLUTCH SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                //GOVERNER SWITCH - OFF OR ON
                simConnect.AddToDataDefinition(reference, "ROTOR GOV SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);

                //ROTATION ACCELERATION
                simConnect.AddToDataDefinition(reference, "ROTATION ACCELERATION BODY Z", "Radians per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                // The rotation acceleration block is also added Z first and ends the definition.
                // Above it, vertical speed is in feet per second, so 1000 ft/min arrives as about
                // 16.7. Delta heading rate is in radians per second, and the rotor clutch and
                // governor switches are int fields.
                simConnect.AddToDataDefinition(reference, "ROTATION ACCELERATION BODY X", "Radians per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(reference, "ROTATION ACCELERATION BODY Y", "Radians per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);

                // Registers T with the managed wrapper under col, so data received for that ID can
                // be marshalled into a T instance. T's fields must match every datum above in
                // order and type: double for FLOAT64, int for INT32, and a 256-character fixed
                // string for STRING256.
                simConnect.RegisterDataDefineStruct<T>(col);
            }
        }
    }
}
