/*
 * Builds one SimConnect data definition, keyed by the caller's task enum, that lists 210
 * simulation variables: flight controls, position and attitude, radios, lights, per-engine
 * readings for four engines, fuel and velocities. It then binds the generic struct T to that
 * definition ID so incoming replies can be unpacked into it. Whether anything runs depends on the
 * simConnect field and the isConnectedToSimEngine flag, both kept elsewhere in the partial class.
 * Call it once the SimConnect session exists and before any data request that names the same ID.
 * The reply carries the datums in the exact order they are added here, so T's layout is tied to
 * this sequence of calls.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Register DataDefinition variables specifically for the PMDG 747.
        /// </summary>
        /// <typeparam name="T">The structure providing mappings for the data to retrieve</typeparam>
        /// <param name="task">The FetchData Registration Ennum value</param>
        /// <param name="col">The request number Enumeration</param>
        /// <param name="control">The control data struct type</param>
        public void RegisterDataDefineVarPMDG747<T>(Enum task, Enum col, Type control)
        {
            // Registration goes ahead when either the connection flag is set or a SimConnect
            // instance is present. When neither holds, the method returns without adding anything
            // and gives the caller no sign that nothing was registered. Every call inside the
            // block goes through simConnect, and each one appends one datum to the definition
            // named by task.
            if (isConnectedToSimEngine || simConnect != null)
            {
                //1
                simConnect.AddToDataDefinition(task, "YOKE Y POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // Each call passes, in order, the definition ID, the simulation variable name, the
                // unit the value is converted to, the wire data type, an epsilon and a datum ID.
                // SIMCONNECT_UNUSED as the datum ID means the data is not tagged, so the reply is
                // one packed block in the order of these calls. Epsilon matters only for requests
                // made with the changed-only flag: a datum counts as changed when it moves by more
                // than this amount. With 0, as on these control positions, any movement counts.
                simConnect.AddToDataDefinition(task, "YOKE X POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RUDDER PEDAL POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RUDDER POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "AILERON POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // Trim arrives in radians while attitude below arrives in degrees. A trim reading
                // of 0.1 radians is about 5.73 degrees, so code that compares trim with pitch must
                // convert one of them first.
                simConnect.AddToDataDefinition(task, "ELEVATOR TRIM POSITION", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // Latitude and longitude arrive as signed decimal degrees in FLOAT64. Their
                // epsilon of 0 keeps small position changes from being filtered out of
                // changed-only requests, which a coarser threshold would do, since one degree of
                // latitude spans tens of miles.
                simConnect.AddToDataDefinition(task, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // Altitude arrives in feet, so 10000 here is about 3048 metres. The heading two
                // lines below is the true heading rather than magnetic, so it can differ from a
                // cockpit compass by the local variation.
                simConnect.AddToDataDefinition(task, "Plane Altitude", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "Plane Pitch Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "Plane Bank Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "Plane Heading Degrees True", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // Starting here, the parking brake, spoiler handle and fuel tank levels use an
                // epsilon of 0.1 passed as a float. For a percent value this means a tank drifting
                // from 50.00 to 50.05 percent is not reported as changed, while a move to 50.2
                // percent is. Fuel levels for all eleven tank positions are requested, so T needs
                // a double for each, whether or not the loaded aircraft has that tank.
                simConnect.AddToDataDefinition(task, "BRAKE PARKING POSITION", "number", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "SPOILERS HANDLE POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK CENTER LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK CENTER2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK CENTER3 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK LEFT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK LEFT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK LEFT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK RIGHT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK RIGHT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK RIGHT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK EXTERNAL1 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK EXTERNAL2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // TITLE is the one string datum in the definition. It has no unit, hence null, and
                // uses STRING256, so it takes a fixed 256-byte slot in the packed reply. The
                // matching field in T must be marshalled as a fixed-length string of that size, or
                // every field after it is read from the wrong offset.
                simConnect.AddToDataDefinition(task, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0, SimConnect.SIMCONNECT_UNUSED);
                // From here on most entries use an epsilon of 1. For the flaps handle in percent,
                // a move from 20 to 20.5 percent is under the threshold. For Bool values any flip
                // between 0 and 1 already equals the whole threshold.
                simConnect.AddToDataDefinition(task, "FLAPS HANDLE PERCENT", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                // Bool variables are requested as INT32, so they arrive as 32-bit integers holding
                // 0 or 1. The matching fields in T must be 4-byte integers rather than bool or
                // double, or the layout of everything after them shifts.
                simConnect.AddToDataDefinition(task, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                // The suffix after the colon selects an index of an indexed simulation variable.
                // Here doors 0 through 3 each get their own percent value, in that order.
                simConnect.AddToDataDefinition(task, "EXIT OPEN:0", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "EXIT OPEN:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "EXIT OPEN:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "EXIT OPEN:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                // The flaps handle is read twice in different forms: as a percent above and as a
                // detent number here. The number arrives as a FLOAT64 even though it counts whole
                // positions, so T holds it as a double.
                simConnect.AddToDataDefinition(task, "FLAPS HANDLE INDEX", "number", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "SPOILERS ARMED", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                // The active ADF frequencies use the Frequency BCD16 unit. This packs decimal
                // digits four bits each into an integer, which arrives here as a double and must
                // be split digit by digit before display, rather than read as a plain number.
                simConnect.AddToDataDefinition(task, "ADF FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "ADF FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // The ADF standby frequencies, unlike the active ones above, are requested in Hz.
                // A standby set to 350 kHz therefore arrives as 350000, so the active and standby
                // values for the same receiver come in different forms.
                simConnect.AddToDataDefinition(task, "ADF STANDBY FREQUENCY:1", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "ADF STANDBY FREQUENCY:2", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TRANSPONDER CODE:1", "BCO16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // INNER MARKER is added a second time, this time with epsilon 0. It therefore
                // fills a second slot in the packed reply, and T needs a field for each occurrence
                // so that the middle and outer marker values that follow line up.
                simConnect.AddToDataDefinition(task, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "MIDDLE MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "OUTER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                // COM active and standby frequencies use BCD16 like the active ADF values. They
                // need the same digit unpacking before they can be shown as a frequency.
                simConnect.AddToDataDefinition(task, "COM ACTIVE FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "COM ACTIVE FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "COM STANDBY FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "COM STANDBY FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // NAV frequencies, by contrast, are requested in MHz. A radio tuned to 110.50
                // arrives directly as the double 110.5, with no unpacking.
                simConnect.AddToDataDefinition(task, "NAV ACTIVE FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "NAV ACTIVE FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "NAV STANDBY FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "NAV STANDBY FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // The OBS course for each NAV receiver arrives in degrees, so a selected course of
                // 270 comes through as 270.0 for receiver 1 or 2. These are the last of the 54
                // datums in the first group.
                simConnect.AddToDataDefinition(task, "NAV OBS:1", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "NAV OBS:2", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // Registers T as the managed type into which data for this definition ID is
                // unpacked. The datums added above, and the ones added after this call to the same
                // ID, all belong to one definition, so the reply for task holds every datum in
                // this method in call order. Field types in T must match: FLOAT64 as double, INT32
                // as int, and STRING256 as a 256-character string.
                simConnect.RegisterDataDefineStruct<T>(task);
                //2
                simConnect.AddToDataDefinition(task, "CONCORDE VISOR NOSE HANDLE", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                // The second group, 11 datums starting with the visor nose handle above, reads
                // lights as Bool INT32 values with epsilon 1. Each light switch therefore appears
                // in T as an int that is 0 or 1. A changed-only request reports any light being
                // switched on or off.
                simConnect.AddToDataDefinition(task, "LIGHT STROBE", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "LIGHT PANEL", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "LIGHT LANDING", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "LIGHT TAXI", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "LIGHT BEACON", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "LIGHT NAV", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "LIGHT LOGO", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "LIGHT WING", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "LIGHT RECOGNITION", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "LIGHT CABIN", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                //3
                simConnect.AddToDataDefinition(task, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // The third group holds 120 per-engine datums, where the number after the colon is
                // the engine index from 1 to 4. Its first few entries are for engine 1 only, with
                // an epsilon of 0.1 on the propeller lever, mixture lever, propeller RPM and
                // combustion flag. The remaining engines' versions of several of these come later,
                // further down the list, so the fields in T for one quantity are not always next
                // to each other.
                simConnect.AddToDataDefinition(task, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "PROP RPM:1", "Rpm", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // Combustion on engine 1 uses epsilon 0.1, while engines 2 to 4 further down use
                // 1. For a 0-or-1 value both thresholds catch every flip, so the difference does
                // not change what a changed-only request reports.
                simConnect.AddToDataDefinition(task, "GENERAL ENG COMBUSTION:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG STARTER:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                // The throttle lever positions for engines 1 through 4 are added in index order.
                // They are followed by N1, then N2, also in index order, so each quantity takes
                // four consecutive double fields in T.
                simConnect.AddToDataDefinition(task, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // N1 in percent with epsilon 1 means a change from 85.2 to 85.9 percent is under
                // the threshold in a changed-only request, while 85.2 to 86.4 is over it.
                simConnect.AddToDataDefinition(task, "TURB ENG N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG COMBUSTION:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG COMBUSTION:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG COMBUSTION:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1f, SimConnect.SIMCONNECT_UNUSED);
                // The mixture and propeller levers for engines 2 to 4 are added here, apart from
                // engine 1's values near the start of this group. The T fields for one lever are
                // therefore split across two places in the struct.
                simConnect.AddToDataDefinition(task, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG PROPELLER LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG PROPELLER LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                // Exhaust gas temperature arrives in Rankine, the absolute scale measured in
                // Fahrenheit-sized degrees. A reading of 1000 is about 540.3 degrees Fahrenheit,
                // found by subtracting 459.67.
                simConnect.AddToDataDefinition(task, "GENERAL ENG EXHAUST GAS TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG EXHAUST GAS TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG EXHAUST GAS TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG EXHAUST GAS TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                // The starters are added in the order engine 3, 4, then 2. Engine 1's starter is
                // near the start of this group. The fields in T must follow this same order, not
                // numeric order.
                simConnect.AddToDataDefinition(task, "GENERAL ENG STARTER:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG STARTER:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG STARTER:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG OIL TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG OIL TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG OIL TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG OIL TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                // GENERAL ENG GENERATOR ACTIVE:1 is added again, after its earlier entry near the
                // start of the group. It occupies its own slot, so T needs a field here too,
                // before the values for engines 2 to 4.
                simConnect.AddToDataDefinition(task, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG GENERATOR ACTIVE:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG GENERATOR ACTIVE:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG GENERATOR ACTIVE:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                // Fuel pressure, and manifold pressure further down, are requested in psi. For
                // example, 29.92 inches of mercury at sea level comes through as about 14.7.
                simConnect.AddToDataDefinition(task, "GENERAL ENG FUEL PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG FUEL PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG FUEL PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "GENERAL ENG FUEL PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG COWL FLAP POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG COWL FLAP POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG COWL FLAP POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG COWL FLAP POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG PRIMER:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG PRIMER:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG PRIMER:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG PRIMER:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG MANIFOLD PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG MANIFOLD PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG MANIFOLD PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG MANIFOLD PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG ALTERNATE AIR POSITION:1", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG ALTERNATE AIR POSITION:2", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG ALTERNATE AIR POSITION:3", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG ALTERNATE AIR POSITION:4", "Position", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG COOLANT RESERVOIR PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG COOLANT RESERVOIR PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG COOLANT RESERVOIR PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG COOLANT RESERVOIR PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                // The temperatures in this group do not share one unit. Exhaust gas, oil and ITT
                // arrive in Rankine, while turbine inlet, cylinder head, radiator and carburetor
                // temperatures arrive in Celsius. Code that compares or displays them together
                // must convert first.
                simConnect.AddToDataDefinition(task, "RECIP ENG TURBINE INLET TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG TURBINE INLET TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG TURBINE INLET TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG TURBINE INLET TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG CYLINDER HEAD TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG CYLINDER HEAD TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG CYLINDER HEAD TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG CYLINDER HEAD TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG RADIATOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG RADIATOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG RADIATOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG RADIATOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                // Fuel flow arrives in pounds per hour, as do the corrected fuel flow values
                // further down. A flow of 6000 is 100 pounds per minute.
                simConnect.AddToDataDefinition(task, "RECIP ENG FUEL FLOW:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG FUEL FLOW:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG FUEL FLOW:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP ENG FUEL FLOW:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP CARBURETOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP CARBURETOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP CARBURETOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP CARBURETOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                // Mixture and pressure ratios arrive as plain ratios with no unit scaling. The
                // value is used as it stands.
                simConnect.AddToDataDefinition(task, "RECIP MIXTURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP MIXTURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP MIXTURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "RECIP MIXTURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG CORRECTED N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG CORRECTED N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG CORRECTED N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG CORRECTED N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG CORRECTED N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG CORRECTED N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG CORRECTED N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG CORRECTED N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG CORRECTED FF:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG CORRECTED FF:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG CORRECTED FF:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG CORRECTED FF:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG MAX TORQUE PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG MAX TORQUE PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG MAX TORQUE PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG MAX TORQUE PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG PRESSURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG PRESSURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG PRESSURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG PRESSURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                // ITT arrives in Rankine like exhaust gas temperature, so the same subtraction of
                // 459.67 gives degrees Fahrenheit.
                simConnect.AddToDataDefinition(task, "TURB ENG ITT:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG ITT:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG ITT:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "TURB ENG ITT:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                // The engine fire flags are Bool INT32 values for engines 1 to 4 in order. With
                // epsilon 1, a changed-only request reports a fire starting or going out on any
                // engine.
                simConnect.AddToDataDefinition(task, "ENG ON FIRE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "ENG ON FIRE:2", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "ENG ON FIRE:3", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "ENG ON FIRE:4", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                // Percent over 100 scales a percent down to a fraction, so 50 percent arrives as
                // 0.5. The wing flex values therefore use a different range from the Percent
                // entries elsewhere in this method, and they are the last datums of the third
                // group.
                simConnect.AddToDataDefinition(task, "WING FLEX PCT:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "WING FLEX PCT:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                //4
                simConnect.AddToDataDefinition(task, "FUEL TANK CENTER QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // The fourth group, 25 datums, starts with fuel quantities in gallons for the same
                // eleven tank positions whose levels were read in percent in the first group. Both
                // forms are in T, in the same tank order, with epsilon 1 here instead of 0.1.
                simConnect.AddToDataDefinition(task, "FUEL TANK CENTER2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK CENTER3 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK LEFT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK LEFT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK LEFT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK RIGHT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK RIGHT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK RIGHT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK EXTERNAL1 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "FUEL TANK EXTERNAL2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // The body-axis velocities are in metres per second with epsilon 0, and are added
                // in the order Z, X, Y. A value of 100 is about 194 knots.
                simConnect.AddToDataDefinition(task, "VELOCITY BODY Z", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "VELOCITY BODY X", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "VELOCITY BODY Y", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // The world-axis velocities also come in Z, X, Y order, but with epsilon 0.1.
                // Changes smaller than 0.1 m/s are ignored by changed-only requests.
                simConnect.AddToDataDefinition(task, "VELOCITY WORLD Z", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "VELOCITY WORLD X", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "VELOCITY WORLD Y", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // The body rotation rates arrive in radians per second, again in Z, X, Y order. A
                // rate of 0.0524 is about 3 degrees per second.
                simConnect.AddToDataDefinition(task, "ROTATION VELOCITY BODY Z", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "ROTATION VELOCITY BODY X", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "ROTATION VELOCITY BODY Y", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.1f, SimConnect.SIMCONNECT_UNUSED);
                // Vertical speed arrives in feet per second, not the feet per minute of a cockpit
                // gauge. A value of 10 means a 600 feet per minute climb.
                simConnect.AddToDataDefinition(task, "VERTICAL SPEED", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 1f, SimConnect.SIMCONNECT_UNUSED);
                // The heading rate is in radians per second, so a turn of 3 degrees per second
                // arrives as about 0.0524. With epsilon 1 it is counted as changed only when it
                // moves by more than about 57 degrees per second.
                simConnect.AddToDataDefinition(task, "DELTA HEADING RATE", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "AIRSPEED TRUE CALIBRATE", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 1, SimConnect.SIMCONNECT_UNUSED);
                // The two rotor switch values are the last datums in the definition, both Bool
                // INT32. They map to the final two int fields of T. Any datum added after them
                // lands at the end of the packed reply.
                simConnect.AddToDataDefinition(task, "ROTOR CLUTCH SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(task, "ROTOR GOV SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, 1, SimConnect.SIMCONNECT_UNUSED);
            }
        }
    }
}
