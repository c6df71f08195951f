/*
 * Builds one SimConnect data definition, identified by the item enum, by appending a long, fixed
 * sequence of simulation variables with their units, data types and change thresholds. The first
 * 47 entries cover position, attitude, fuel levels, radios and a few cockpit flags; then
 * RegisterDataDefineStruct<T> ties the definition to the managed struct T; then more lights,
 * engine, fuel-quantity and motion variables are appended to the same definition. No data is
 * requested here: a later request that uses the same item gets back one record laid out in exactly
 * this call order. The order therefore forms a contract with the field order of T.
 */
using System;
using System.Windows.Forms;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {		
        /// <summary>
        /// Appends every variable to the definition named by item and registers T for it, but only
        /// when the guard below passes. T must be a sequential struct whose fields match the
        /// entries one for one, in order and type: FLOAT64 to double, INT32 to int, STRING256 to a
        /// 256-character fixed string. Calling this twice with the same item appends the whole list
        /// again instead of replacing it.
        /// </summary>
        public void RegisterDataDefineVarPMDG747Rendering<T>(Enum item, Enum cust, Type c)
        {
            // The body runs when either the connected flag is set or a SimConnect object exists.
            // When both are false the method returns silently, without defining anything and
            // without any error.
            if (isConnectedToSimEngine || simConnect != null)
            {
                // we just want the normal aircraft/stuff
                simConnect.AddToDataDefinition(item, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Each call adds one slot to the end of the record. Latitude was added first at
                // byte offset 0, so longitude follows at byte 8 and altitude at byte 16, because
                // every FLOAT64 takes 8 bytes.
                simConnect.AddToDataDefinition(item, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Altitude is requested in feet, while the other five entries of this group use
                // degrees. The same name with a different unit string yields a differently scaled
                // value.
                simConnect.AddToDataDefinition(item, "Plane Altitude", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Pitch and bank come back in degrees because of the unit string. The fifth
                // argument, 0.0, is the change threshold, so under a changed-only request any
                // movement at all counts as a change.
                simConnect.AddToDataDefinition(item, "Plane Pitch Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "Plane Bank Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // True heading closes the six position and attitude doubles, which fill bytes 0 to
                // 47. The next entry therefore starts at byte 48.
                simConnect.AddToDataDefinition(item, "Plane Heading Degrees True", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // These thirteen entries use a 0.1 threshold. Under a changed-only request, a
                // value moving from 50.00 to 50.05 stays below the threshold and is not reported
                // as changed, while a move to 50.2 is.
                simConnect.AddToDataDefinition(item, "BRAKE PARKING POSITION", "number", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // Spoiler handle position is in Percent, so it ranges from 0 to 100 rather than 0
                // to 1.
                simConnect.AddToDataDefinition(item, "SPOILERS HANDLE POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // The fuel tank levels here are percentages of each tank. The matching quantities
                // in gallons are appended much later in the definition, so the two sets land far
                // apart in T.
                simConnect.AddToDataDefinition(item, "FUEL TANK CENTER LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK CENTER2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK CENTER3 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // Left and right main, aux and tip tanks follow the three center tanks. All of
                // them are doubles, so T needs one double per tank in this same order.
                simConnect.AddToDataDefinition(item, "FUEL TANK LEFT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK LEFT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK LEFT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK RIGHT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK RIGHT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK RIGHT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // The two external tank levels end the fuel-level group. After them, 19 doubles
                // occupy bytes 0 to 151.
                simConnect.AddToDataDefinition(item, "FUEL TANK EXTERNAL1 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK EXTERNAL2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);

                // TITLE has no unit, hence the null, and it is a 256-byte string. It starts at
                // byte 152 and ends at byte 407, so the flaps entry that follows sits at byte 408.
                // The matching field in T must be a fixed 256-character string, or every later
                // field shifts.
                simConnect.AddToDataDefinition(item, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // From here on the threshold is mostly 1.0. Under a changed-only request, a flaps
                // percent moving from 10 to 10.5 does not count as a change.
                simConnect.AddToDataDefinition(item, "FLAPS HANDLE PERCENT", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // Bool variables are read as INT32, so each takes 4 bytes instead of 8. This
                // shifts the offsets of everything after it: SIM ON GROUND sits at byte 416 and
                // INNER MARKER at byte 420.
                simConnect.AddToDataDefinition(item, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // INNER MARKER is added again further down. Every call adds its own slot, so T
                // needs a field for each occurrence, in its own position.
                simConnect.AddToDataDefinition(item, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // The index after the colon selects which exit is read, 0 to 3. The four doubles
                // sit at bytes 424, 432, 440 and 448.
                simConnect.AddToDataDefinition(item, "EXIT OPEN:0", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "EXIT OPEN:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "EXIT OPEN:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "EXIT OPEN:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // Flaps handle index is a detent number requested as a double. It sits at byte
                // 456.
                simConnect.AddToDataDefinition(item, "FLAPS HANDLE INDEX", "number", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // SPOILERS ARMED is a 4-byte int at byte 464, so the double after it begins at
                // byte 468, which is not a multiple of 8. SimConnect packs the record without
                // padding, so T must use Pack = 1 or explicit offsets for the later fields to line
                // up.
                simConnect.AddToDataDefinition(item, "SPOILERS ARMED", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // ADF active frequencies use the Frequency BCD16 unit, so each digit of the value
                // is packed binary-coded decimal. The raw double has to be decoded digit by digit
                // rather than read as a plain number.
                simConnect.AddToDataDefinition(item, "ADF FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ADF FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The ADF standby frequencies use Hz rather than BCD16, so they come back as a
                // plain number on a different scale from the active ADF values just above.
                simConnect.AddToDataDefinition(item, "ADF STANDBY FREQUENCY:1", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ADF STANDBY FREQUENCY:2", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The transponder code uses the BCO16 unit, meaning octal digits packed four bits
                // each. Like the BCD values, it needs decoding before it is shown as a squawk
                // code.
                simConnect.AddToDataDefinition(item, "TRANSPONDER CODE:1", "BCO16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // This second INNER MARKER slot uses a 0.0 threshold, unlike the 1.0 used at its
                // first occurrence. The three marker flags here are each 4-byte ints.
                simConnect.AddToDataDefinition(item, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "MIDDLE MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "OUTER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // COM active and standby frequencies are BCD16 doubles for radios 1 and 2. The
                // order is active 1, active 2, standby 1, standby 2, and T must follow it.
                simConnect.AddToDataDefinition(item, "COM ACTIVE FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "COM ACTIVE FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "COM STANDBY FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "COM STANDBY FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // NAV frequencies use MHz, so unlike the COM values they come back as ordinary
                // decimal numbers.
                simConnect.AddToDataDefinition(item, "NAV ACTIVE FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "NAV ACTIVE FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "NAV STANDBY FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "NAV STANDBY FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The two NAV OBS course settings in degrees are the last entries before the
                // struct registration. They are entries 46 and 47 of the definition.
                simConnect.AddToDataDefinition(item, "NAV OBS:1", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "NAV OBS:2", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			    // This ties the definition to T so that the managed wrapper can hand received
			    // records back as T. It comes after the first 47 entries, and the calls below keep
			    // appending to the same item, so any record for item carries all of these entries
			    // as well.
			    simConnect.RegisterDataDefineStruct<T>(item);
                //end normal stuff


                //begin concorde stuff
                simConnect.AddToDataDefinition(item, "CONCORDE VISOR NOSE HANDLE", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // From here to LIGHT CABIN, ten light switches are each read as a 4-byte Bool int
                // with a 1.0 threshold. A change-only request therefore reports only a flip
                // between 0 and 1.
                simConnect.AddToDataDefinition(item, "LIGHT STROBE", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT PANEL", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT LANDING", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT TAXI", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT BEACON", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT NAV", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT LOGO", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT WING", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT RECOGNITION", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT CABIN", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);

                // Engine 1's propeller and mixture lever positions are in Percent with a 0.1
                // threshold. Engines 2 to 4 of the same levers are added much later, with a 1.0
                // threshold.
                simConnect.AddToDataDefinition(item, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // Prop RPM for engine 1 is a double in Rpm. There is no entry here for the other
                // engines.
                simConnect.AddToDataDefinition(item, "PROP RPM:1", "Rpm", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // Combustion for engine 1 is a Bool int with a 0.1 threshold. Combustion for
                // engines 2 to 4 follows the N2 block further down.
                simConnect.AddToDataDefinition(item, "GENERAL ENG COMBUSTION:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // The starter and generator entries for engine 1 come before the throttles. The
                // starters for engines 2 to 4 appear later, in a different order.
                simConnect.AddToDataDefinition(item, "GENERAL ENG STARTER:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // The suffixes :1 to :4 select engines 1 to 4. The four throttle lever percentages
                // are four consecutive doubles in T.
                simConnect.AddToDataDefinition(item, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // N1 for engines 1 to 4, then N2 for engines 1 to 4, all in Percent. T needs the
                // eight doubles in exactly this order.
                simConnect.AddToDataDefinition(item, "TURB ENG N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // Combustion flags for engines 2, 3 and 4 are three 4-byte ints. Together with
                // engine 1's flag much earlier, they complete the set, but in two separate places
                // in the record.
                simConnect.AddToDataDefinition(item, "GENERAL ENG COMBUSTION:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG COMBUSTION:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG COMBUSTION:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // Mixture and then propeller lever positions for engines 2 to 4 appear here, each
                // group ordered 2, 3, 4.
                simConnect.AddToDataDefinition(item, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG PROPELLER LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG PROPELLER LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // Exhaust gas temperature is requested in Rankine, so 0 means absolute zero.
                // Subtract 459.67 for Fahrenheit: 1000 Rankine is 540.33 °F.
                simConnect.AddToDataDefinition(item, "GENERAL ENG EXHAUST GAS TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG EXHAUST GAS TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "GENERAL ENG EXHAUST GAS TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "GENERAL ENG EXHAUST GAS TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // The starters come in the order 3, 4, 2, so the first int of this group is engine
                // 3, not engine 2. A T that lists them as 2, 3, 4 reads the wrong engine for each.
                simConnect.AddToDataDefinition(item, "GENERAL ENG STARTER:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "GENERAL ENG STARTER:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "GENERAL ENG STARTER:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Oil temperatures for engines 1 to 4 are also in Rankine, as four doubles.
                simConnect.AddToDataDefinition(item, "GENERAL ENG OIL TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "GENERAL ENG OIL TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "GENERAL ENG OIL TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "GENERAL ENG OIL TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // The generator flag for engine 1 is added a second time here, so it occupies two
                // separate int slots. Engines 1 to 4 then follow in order.
                simConnect.AddToDataDefinition(item, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "GENERAL ENG GENERATOR ACTIVE:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "GENERAL ENG GENERATOR ACTIVE:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "GENERAL ENG GENERATOR ACTIVE:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Fuel pressure for engines 1 to 4 is in Psi, as four doubles.
                simConnect.AddToDataDefinition(item, "GENERAL ENG FUEL PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "GENERAL ENG FUEL PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "GENERAL ENG FUEL PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "GENERAL ENG FUEL PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // From here the file adds piston-engine variables for four engines, each as a
                // group of four in engine order 1 to 4. The groups are cowl flaps, then primer,
                // manifold pressure, alternate air and coolant.
                simConnect.AddToDataDefinition(item, "RECIP ENG COWL FLAP POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG COWL FLAP POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG COWL FLAP POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG COWL FLAP POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // The primer states are four 4-byte Bool ints, which again shifts the byte offsets
                // of every double that follows.
                simConnect.AddToDataDefinition(item, "RECIP ENG PRIMER:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG PRIMER:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG PRIMER:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG PRIMER:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Manifold pressure is requested in Psi for engines 1 to 4.
                simConnect.AddToDataDefinition(item, "RECIP ENG MANIFOLD PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG MANIFOLD PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG MANIFOLD PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG MANIFOLD PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Alternate air uses the Position unit for each of the four engines.
                simConnect.AddToDataDefinition(item, "RECIP ENG ALTERNATE AIR POSITION:1", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG ALTERNATE AIR POSITION:2", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG ALTERNATE AIR POSITION:3", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG ALTERNATE AIR POSITION:4", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Coolant reservoir percent for engines 1 to 4 comes back in Percent.
                simConnect.AddToDataDefinition(item, "RECIP ENG COOLANT RESERVOIR PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG COOLANT RESERVOIR PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG COOLANT RESERVOIR PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG COOLANT RESERVOIR PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Turbine inlet, cylinder head and radiator temperatures here use Celsius, while
                // the exhaust and oil temperatures above use Rankine. Callers must convert
                // according to each field's unit.
                simConnect.AddToDataDefinition(item, "RECIP ENG TURBINE INLET TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG TURBINE INLET TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG TURBINE INLET TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG TURBINE INLET TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG CYLINDER HEAD TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG CYLINDER HEAD TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG CYLINDER HEAD TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG CYLINDER HEAD TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG RADIATOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG RADIATOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG RADIATOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG RADIATOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Fuel flow for engines 1 to 4 comes back in pounds per hour, followed by
                // carburetor temperatures in Celsius.
                simConnect.AddToDataDefinition(item, "RECIP ENG FUEL FLOW:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG FUEL FLOW:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG FUEL FLOW:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP ENG FUEL FLOW:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP CARBURETOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP CARBURETOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP CARBURETOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP CARBURETOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Mixture ratio for engines 1 to 4 uses the Ratio unit, so it is a plain fraction
                // rather than a percentage.
                simConnect.AddToDataDefinition(item, "RECIP MIXTURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP MIXTURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP MIXTURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "RECIP MIXTURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Corrected N1 and then corrected N2 for engines 1 to 4, in Percent. These come in
                // addition to the uncorrected N1 and N2 values earlier.
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Corrected fuel flow for engines 1 to 4, in pounds per hour.
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED FF:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED FF:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED FF:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED FF:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Maximum torque percent for engines 1 to 4.
                simConnect.AddToDataDefinition(item, "TURB ENG MAX TORQUE PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG MAX TORQUE PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG MAX TORQUE PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG MAX TORQUE PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Engine pressure ratio for engines 1 to 4, as a Ratio.
                simConnect.AddToDataDefinition(item, "TURB ENG PRESSURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG PRESSURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG PRESSURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG PRESSURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // ITT for engines 1 to 4 is in Rankine, like EGT and oil temperature.
                simConnect.AddToDataDefinition(item, "TURB ENG ITT:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG ITT:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG ITT:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "TURB ENG ITT:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Engine fire flags for engines 1 to 4 are 4-byte Bool ints.
                simConnect.AddToDataDefinition(item, "ENG ON FIRE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "ENG ON FIRE:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "ENG ON FIRE:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "ENG ON FIRE:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // The Percent over 100 unit scales values so that 100 percent reads as 1.0. A wing
                // flexed 25 percent therefore comes back as 0.25.
                simConnect.AddToDataDefinition(item, "WING FLEX PCT:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "WING FLEX PCT:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                // Fuel quantities come back in gallons, in the same tank order as the percentage
                // levels near the top: center, center2, center3, then left main, aux and tip,
                // right main, aux and tip, external1 and external2.
                simConnect.AddToDataDefinition(item, "FUEL TANK CENTER QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED );
                simConnect.AddToDataDefinition(item, "FUEL TANK CENTER2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK CENTER3 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK LEFT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK LEFT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK LEFT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK RIGHT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK RIGHT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK RIGHT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK EXTERNAL1 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK EXTERNAL2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // Vertical speed comes back in feet per second, not feet per minute. A 1200 ft/min
                // climb reads as 20.
                simConnect.AddToDataDefinition(item, "VERTICAL SPEED", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // Heading rate comes back in radians per second. Multiply by about 57.2958 for
                // degrees per second.
                simConnect.AddToDataDefinition(item, "DELTA HEADING RATE", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // The unit string given here is Degrees, so the value is returned as an angle on
                // that scale.
                simConnect.AddToDataDefinition(item, "AIRSPEED TRUE CALIBRATE", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                // The rotor clutch and governor switch positions are the last two entries, each a
                // 4-byte Bool int. The last field of T therefore has to be an int.
                simConnect.AddToDataDefinition(item, "ROTOR CLUTCH SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ROTOR GOV SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, 1.0f, SimConnect.SIMCONNECT_UNUSED);
            }
        }
    }
}
