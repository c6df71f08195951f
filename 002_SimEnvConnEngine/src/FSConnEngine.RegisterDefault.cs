/*
 * Builds one SimConnect data definition describing a default aircraft's state: flight controls,
 * position and attitude, fuel, landing gear, radios, lights, engines indexed 1 to 4, body and
 * world motion, and ground contact. Every variable is appended to the same definition id, `item`,
 * in call order, and the simulator returns the values packed in that order. The struct type T
 * therefore needs one field of matching type for each call, in the same sequence. Midway through,
 * T is registered against the id so the managed client knows which type to marshal received data
 * into. The method only declares the layout and issues no data request.
 */
using System;
using Microsoft.FlightSimulator.SimConnect;
using System.Windows.Forms;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Set up all the SimConnect related data definitions
        /// </summary>
        public void RegisterDataDefineVarDefaultAircraft< T>(Enum item, Enum ord, Type res)
        {
            // The body runs when the connection flag is set or a SimConnect client object exists.
            // With neither, the method returns without adding anything, so calling it before a
            // connection is set up leaves the definition empty.
            if (isConnectedToSimEngine || simConnect != null)
            {
                // Each call passes, in order: the definition id, the simulation variable name, the
                // unit the simulator converts the value into, the wire data type, an epsilon of 0
                // and an untagged datum id. A FLOAT64 entry arrives as an 8-byte double, so T
                // needs a double field at the matching position. With an epsilon of 0, any change
                // in value counts as a change when data is requested only on change.
                simConnect.AddToDataDefinition(item, "YOKE Y POSITION", "position", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "YOKE X POSITION", "position", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                // The rudder pedal and the rudder surface are separate variables, each with its
                // own slot. Pedal input and surface position can be read independently even though
                // both use the same unit.
                simConnect.AddToDataDefinition(item, "RUDDER PEDAL POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RUDDER POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "AILERON POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                // Trim is reported in radians, not degrees, so display code has to convert it. For
                // example, 0.1 rad × 57.2958 ≈ 5.73°.
                simConnect.AddToDataDefinition(item, "ELEVATOR TRIM POSITION", "Radians", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // These are the aircraft's position and attitude. Latitude and longitude come in
                // degrees as doubles and altitude in feet. All six values are FLOAT64, which
                // brings the running total of 8-byte values to thirteen.
                simConnect.AddToDataDefinition(item, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "Plane Altitude", "Feet", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "Plane Pitch Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "Plane Bank Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "Plane Heading Degrees True", "degrees", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // This is the first INT32 entry. The "Bool" unit delivers 0 or 1 in a 4-byte
                // integer, so T needs an int field here, not a bool or a double. The thirteen
                // doubles above fill 104 bytes, so this value starts at byte 104.
                simConnect.AddToDataDefinition(item, "GEAR HANDLE POSITION", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                // The parking brake comes back as a plain "number" in a double, directly after the
                // 4-byte gear handle value. T has to switch back to a double field at this point.
                simConnect.AddToDataDefinition(item, "BRAKE PARKING POSITION", "number", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "SPOILERS HANDLE POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                // Tank levels use the "Percent" unit, which reads on a 0 to 100 scale. Eleven
                // tanks are listed, and each gets its own slot whether or not the aircraft has
                // that tank. The same eleven tanks reappear further down as quantities in gallons.
                simConnect.AddToDataDefinition(item, "FUEL TANK CENTER LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK CENTER2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK CENTER3 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK LEFT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK LEFT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK LEFT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK RIGHT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK RIGHT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK RIGHT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK EXTERNAL1 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK EXTERNAL2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                // TITLE is a text variable, so it has no unit, hence null. STRING256 delivers a
                // fixed 256-byte field, so the matching member of T must be marshalled as a
                // fixed-length string of that size. Otherwise every later field lands at the wrong
                // offset.
                simConnect.AddToDataDefinition(item, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FLAPS HANDLE PERCENT", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                // Ground contact and the inner marker come back as 0/1 integers. INNER MARKER is
                // added here and again in the marker group below. Each call adds its own slot, so
                // T needs a field at both positions, and removing either call shifts every field
                // after it.
                simConnect.AddToDataDefinition(item, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GEAR LEFT POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GEAR RIGHT POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GEAR CENTER POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                // The number after the colon selects which exit the variable refers to, so indexes
                // 0 to 3 give four separate slots. Each reports how far open that exit is, in
                // percent.
                simConnect.AddToDataDefinition(item, "EXIT OPEN:0", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "EXIT OPEN:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "EXIT OPEN:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "EXIT OPEN:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                // The flap detent index is requested as a double. A handle in detent 2 therefore
                // reads 2.0, and T needs a double field here rather than an integer.
                simConnect.AddToDataDefinition(item, "FLAPS HANDLE INDEX", "number", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "SPOILERS ARMED", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // "Frequency BCD16" packs one decimal digit into each 4-bit nibble, and the packed
                // integer arrives inside a double. For example, the digits 2, 3, 4, 5 pack to
                // 0x2345, which reads as 9029.0, and decoding means splitting that value back into
                // nibbles.
                simConnect.AddToDataDefinition(item, "ADF FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ADF FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // The standby ADF frequencies are requested in Hz, unlike the active ones just
                // above in BCD16. The two pairs therefore need different handling; a 350 kHz
                // standby setting reads 350000.0 directly.
                simConnect.AddToDataDefinition(item, "ADF STANDBY FREQUENCY:1", "Hz", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ADF STANDBY FREQUENCY:2", "Hz", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(item, "TRANSPONDER CODE:1", "BCO16", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // These are the three marker-beacon flags, each a 0/1 integer. This INNER MARKER
                // is the second slot for that variable in the definition.
                simConnect.AddToDataDefinition(item, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "MIDDLE MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "OUTER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                
                // Active and standby COM frequencies for radios 1 and 2 use the same BCD16 packing
                // as the ADF active frequencies. Their values must be unpacked nibble by nibble
                // before display.
                simConnect.AddToDataDefinition(item, "COM ACTIVE FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "COM ACTIVE FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "COM STANDBY FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "COM STANDBY FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // NAV frequencies are requested in MHz rather than BCD16, so they need no
                // decoding. For example, 110.50 MHz reads as 110.5.
                simConnect.AddToDataDefinition(item, "NAV ACTIVE FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "NAV ACTIVE FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "NAV STANDBY FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "NAV STANDBY FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // The OBS course for each NAV receiver is in degrees. These are the last variables
                // added before T is registered.
                simConnect.AddToDataDefinition(item, "NAV OBS:1", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "NAV OBS:2", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // This binds T to the definition id so that received data for `item` is marshalled
                // into T. The variables added after this call still append to the same id, so
                // their positions come after everything above.
                simConnect.RegisterDataDefineStruct<T>(item);

                // This entry continues the same packed layout after the struct registration. Its
                // field in T follows the NAV OBS 2 field directly.
                simConnect.AddToDataDefinition(item, "CONCORDE VISOR NOSE HANDLE", "Position", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // These are ten light switches, each a 0/1 INT32. Their ten consecutive 4-byte
                // slots need ten int fields in T, in this exact order.
                simConnect.AddToDataDefinition(item, "LIGHT STROBE", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT PANEL", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT LANDING", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT TAXI", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT BEACON", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT NAV", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT LOGO", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT WING", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT RECOGNITION", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LIGHT CABIN", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Only engine 1's propeller, mixture, propeller RPM, combustion, starter and
                // generator values are added here. Engines 2 to 4 of the same variables are added
                // further down, so within T these values are not grouped by variable.
                simConnect.AddToDataDefinition(item, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "PROP RPM:1", "Rpm", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG COMBUSTION:1", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG STARTER:1", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Throttle lever positions for engines 1 to 4 are in percent, from 0 to 100. Here
                // all four indexes are added together and in ascending order.
                simConnect.AddToDataDefinition(item, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // N1 and N2 are listed as all four N1 values first, then all four N2 values. T has
                // to follow that order: N1:1 through N1:4, then N2:1 through N2:4.
                simConnect.AddToDataDefinition(item, "TURB ENG N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Combustion for engines 2 to 4 sits here, well after combustion for engine 1 near
                // the top of the engine section. A field for one engine's combustion is therefore
                // not adjacent to the next engine's.
                simConnect.AddToDataDefinition(item, "GENERAL ENG COMBUSTION:2", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG COMBUSTION:3", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG COMBUSTION:4", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(item, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(item, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG PROPELLER LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG PROPELLER LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Exhaust gas temperature is in Rankine. Converting to Celsius means multiplying
                // by 5/9 and subtracting 273.15; for example, 1000 °R → 555.56 K → 282.41 °C.
                simConnect.AddToDataDefinition(item, "GENERAL ENG EXHAUST GAS TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG EXHAUST GAS TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG EXHAUST GAS TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG EXHAUST GAS TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // The starters are added in the order 3, 4, 2, and starter 1 is added earlier.
                // Slots follow call order, not index order, so T must list them as 3, 4, 2 here.
                simConnect.AddToDataDefinition(item, "GENERAL ENG STARTER:3", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG STARTER:4", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG STARTER:2", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Oil temperatures use Rankine, like exhaust gas temperature, and need the same
                // 5/9 then −273.15 conversion to reach Celsius.
                simConnect.AddToDataDefinition(item, "GENERAL ENG OIL TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG OIL TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG OIL TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG OIL TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // GENERAL ENG GENERATOR ACTIVE:1 is also added in the engine 1 group above. This
                // call gives it a second slot, and T needs a field at each position.
                simConnect.AddToDataDefinition(item, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG GENERATOR ACTIVE:2", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG GENERATOR ACTIVE:3", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG GENERATOR ACTIVE:4", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Fuel pressure for each engine is in psi, one double per engine.
                simConnect.AddToDataDefinition(item, "GENERAL ENG FUEL PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG FUEL PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG FUEL PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "GENERAL ENG FUEL PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // The RECIP ENG variables follow, four per variable in index order, beginning with
                // cowl flap positions in percent.
                simConnect.AddToDataDefinition(item, "RECIP ENG COWL FLAP POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG COWL FLAP POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG COWL FLAP POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG COWL FLAP POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // The primer state for each engine is a 0/1 INT32, which makes four 4-byte slots
                // among the surrounding doubles.
                simConnect.AddToDataDefinition(item, "RECIP ENG PRIMER:1", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG PRIMER:2", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG PRIMER:3", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG PRIMER:4", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Manifold pressure is requested in psi, not inches of mercury. Converting means
                // multiplying by about 2.036; for example, 14.7 psi ≈ 29.92 inHg.
                simConnect.AddToDataDefinition(item, "RECIP ENG MANIFOLD PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG MANIFOLD PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG MANIFOLD PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG MANIFOLD PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Alternate air position uses the "Position" unit, the same unit name as the
                // control surfaces near the top.
                simConnect.AddToDataDefinition(item, "RECIP ENG ALTERNATE AIR POSITION:1", "Position", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG ALTERNATE AIR POSITION:2", "Position", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG ALTERNATE AIR POSITION:3", "Position", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG ALTERNATE AIR POSITION:4", "Position", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Coolant reservoir level is in percent, one double per engine.
                simConnect.AddToDataDefinition(item, "RECIP ENG COOLANT RESERVOIR PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG COOLANT RESERVOIR PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG COOLANT RESERVOIR PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG COOLANT RESERVOIR PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // This block is in Celsius, unlike the exhaust gas and oil temperatures above in
                // Rankine. Code reading temperatures from T has to know which unit each field
                // carries.
                simConnect.AddToDataDefinition(item, "RECIP ENG TURBINE INLET TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG TURBINE INLET TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG TURBINE INLET TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG TURBINE INLET TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Cylinder head temperatures, also in Celsius, follow the turbine inlet values
                // directly.
                simConnect.AddToDataDefinition(item, "RECIP ENG CYLINDER HEAD TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG CYLINDER HEAD TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG CYLINDER HEAD TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG CYLINDER HEAD TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Radiator temperatures, also in Celsius, end the run of Celsius temperature
                // groups before fuel flow.
                simConnect.AddToDataDefinition(item, "RECIP ENG RADIATOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG RADIATOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG RADIATOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG RADIATOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Fuel flow is in pounds per hour. For example, 60 lb/h is 1 lb per minute.
                simConnect.AddToDataDefinition(item, "RECIP ENG FUEL FLOW:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG FUEL FLOW:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG FUEL FLOW:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP ENG FUEL FLOW:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Carburettor temperatures come back in Celsius, like the turbine inlet and
                // cylinder head temperatures above.
                simConnect.AddToDataDefinition(item, "RECIP CARBURETOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP CARBURETOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP CARBURETOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP CARBURETOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // The mixture ratio is a unitless double for each engine.
                simConnect.AddToDataDefinition(item, "RECIP MIXTURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP MIXTURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP MIXTURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "RECIP MIXTURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // The TURB ENG groups follow, each four indexes long, starting with corrected N1
                // in percent.
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Corrected N2 follows corrected N1 in the same four-engine pattern.
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Corrected fuel flow uses pounds per hour, the same unit as RECIP ENG FUEL FLOW,
                // so both can be compared without conversion.
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED FF:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED FF:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED FF:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG CORRECTED FF:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Maximum torque is given as a percentage for each engine.
                simConnect.AddToDataDefinition(item, "TURB ENG MAX TORQUE PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG MAX TORQUE PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG MAX TORQUE PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG MAX TORQUE PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // The engine pressure ratio is a unitless double for each engine.
                simConnect.AddToDataDefinition(item, "TURB ENG PRESSURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG PRESSURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG PRESSURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG PRESSURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Interstage turbine temperature is in Rankine, like exhaust gas and oil
                // temperature; for example, 1800 °R ≈ 726.85 °C.
                simConnect.AddToDataDefinition(item, "TURB ENG ITT:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG ITT:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG ITT:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "TURB ENG ITT:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Engine fire flags are 0/1 INT32 values, four 4-byte slots in index order.
                simConnect.AddToDataDefinition(item, "ENG ON FIRE:1", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ENG ON FIRE:2", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ENG ON FIRE:3", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ENG ON FIRE:4", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // "Percent over 100" reports a fraction rather than 0 to 100. For example, a 25%
                // flex reads 0.25, unlike the "Percent" fields elsewhere, which would read 25.
                simConnect.AddToDataDefinition(item, "WING FLEX PCT:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "WING FLEX PCT:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // These are the same eleven tanks as the percent levels above, now as volumes in
                // gallons. Each tank therefore has two fields in T, one from each group.
                simConnect.AddToDataDefinition(item, "FUEL TANK CENTER QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK CENTER2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK CENTER3 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK LEFT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK LEFT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK LEFT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK RIGHT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK RIGHT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK RIGHT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK EXTERNAL1 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "FUEL TANK EXTERNAL2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Body velocities are relative to the aircraft's own axes, and world velocities to
                // the earth frame. All are in metres per second, and each axis is listed as Z,
                // then X, then Y, so T must follow that order too.
                simConnect.AddToDataDefinition(item, "VELOCITY BODY Z", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "VELOCITY BODY X", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "VELOCITY BODY Y", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "VELOCITY WORLD Z", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "VELOCITY WORLD X", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "VELOCITY WORLD Y", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Accelerations list the world axes before the body axes, the reverse of the
                // velocity block. The Z, X, Y order is kept within each frame.
                simConnect.AddToDataDefinition(item, "ACCELERATION WORLD Z", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ACCELERATION WORLD X", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ACCELERATION WORLD Y", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ACCELERATION BODY Z", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ACCELERATION BODY X", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ACCELERATION BODY Y", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Rotation rates are in radians per second. For example, 0.1 rad/s ≈ 5.73°/s.
                simConnect.AddToDataDefinition(item, "ROTATION VELOCITY BODY Z", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ROTATION VELOCITY BODY X", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ROTATION VELOCITY BODY Y", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // True airspeed is in knots while the body velocities are in metres per second.
                // 100 kt ≈ 51.44 m/s, so comparing them needs a conversion.
                simConnect.AddToDataDefinition(item, "AIRSPEED TRUE", "Knots", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                // Vertical speed is in feet per second, not per minute. For example, 10 ft/s
                // corresponds to 600 ft/min.
                simConnect.AddToDataDefinition(item, "VERTICAL SPEED", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // The rotor clutch and governor switches are 0/1 INT32 values.
                simConnect.AddToDataDefinition(item, "ROTOR CLUTCH SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "ROTOR GOV SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // Wheel speeds are in revolutions per minute and are listed right, left, then
                // centre, in that order in T.
                simConnect.AddToDataDefinition(item, "RIGHT WHEEL RPM", "Rpm", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "LEFT WHEEL RPM", "Rpm", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "CENTER WHEEL RPM", "Rpm", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                // GEAR IS ON GROUND is requested as a double "Number", unlike SIM ON GROUND, which
                // is a 0/1 INT32. The field in T for this one must be a double.
                simConnect.AddToDataDefinition(item, "GEAR IS ON GROUND", "Number", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);

                // These two speeds are the last slots in the definition. A variable appended after
                // them leaves every earlier offset unchanged, while one inserted anywhere above
                // shifts all the fields that follow it.
                simConnect.AddToDataDefinition(item, "AIRSPEED TRUE RAW", "Knots", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(item, "AI DESIRED SPEED", "Knots", SIMCONNECT_DATATYPE.FLOAT64, (float)0.0, SimConnect.SIMCONNECT_UNUSED);
            }
        }

         
    }
}
