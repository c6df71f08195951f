/*
 * Builds one SimConnect data definition by appending a long, fixed list of simulation variables to
 * the definition id the caller passes in. The method only registers fields and requests no data
 * itself. Each AddToDataDefinition call appends one field in call order, and the simulator returns
 * the values as one block in that same order. The struct type T handed to RegisterDataDefineStruct
 * must therefore declare matching fields, with matching sizes, in exactly this order. Nothing
 * happens unless the class's connection flag or its simConnect object indicates a session. The
 * list covers flight controls, position and attitude, fuel, radios, lights, up to four engines,
 * body and world motion, and a set of L: local variables.
 */
namespace SimEnvConnEngine
{
    using Microsoft.FlightSimulator.SimConnect;
    using System;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using static System.Net.Mime.MediaTypeNames;

    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Registers every field below under the single definition id given by instance, then binds
        /// struct type T to that id. The id is an enum value because the managed SimConnect wrapper
        /// takes enums for definition ids. Adding to an id that already has fields appends to them
        /// rather than replacing them. Calling this twice for the same id therefore doubles the
        /// field list and breaks the layout T expects, unless the definition is cleared first.
        /// </summary>
        public void RegisterDataDefineVarOrni<T>(Enum instance, Enum selection, Type helper)
        {
            // The body runs when either the connected flag is true or a SimConnect object exists.
            // When neither holds, the method returns silently with nothing registered, and the
            // caller gets no return value or exception to tell it so.
            if (isConnectedToSimEngine || simConnect != null)
            {
                // Every call passes an epsilon of zero and a datum id of UInt32.MaxValue,
                // SimConnect's unused marker, so no field carries a change threshold or a datum
                // id. Each FLOAT64 field occupies 8 bytes in the returned block, so these first
                // thirteen doubles fill bytes 0 to 103.
                simConnect.AddToDataDefinition(instance, "YOKE Y POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "YOKE X POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RUDDER PEDAL POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RUDDER POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "AILERON POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Trim is requested in radians, not degrees, so a consumer must convert it. For
                // example, 0.05 rad times 180/π gives about 2.86 degrees.
                simConnect.AddToDataDefinition(instance, "ELEVATOR TRIM POSITION", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Latitude and longitude are requested in degrees as doubles, so the struct
                // receives signed decimal degrees directly and needs no further scaling.
                simConnect.AddToDataDefinition(instance, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Altitude arrives in feet. A consumer wanting metres multiplies by 0.3048, so
                // 10000 ft gives 3048 m.
                simConnect.AddToDataDefinition(instance, "Plane Altitude", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Pitch, bank and heading all use the degrees unit, so the three attitude fields
                // share one scale.
                simConnect.AddToDataDefinition(instance, "Plane Pitch Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "Plane Bank Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "Plane Heading Degrees True", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The first INT32 field is 4 bytes wide. Following the thirteen doubles before it,
                // it sits at byte offset 104, and the next double starts at 108 with no padding in
                // between. T's layout must reproduce this tight packing, or every later field is
                // read from the wrong bytes.
                simConnect.AddToDataDefinition(instance, "GEAR HANDLE POSITION", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                // This uses the unit "number" with a FLOAT64 type, unlike the Bool/INT32 pairs
                // around it, so T's matching field must be a double, not an int.
                simConnect.AddToDataDefinition(instance, "BRAKE PARKING POSITION", "number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The "Percent" unit yields values on a 0 to 100 scale, so a half-deployed handle
                // reads 50, not 0.5.
                simConnect.AddToDataDefinition(instance, "SPOILERS HANDLE POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The fuel tank levels are read one tank per call in a fixed order: three center
                // tanks, left main, aux and tip, right main, aux and tip, then two external tanks.
                // T's fields must follow that order.
                simConnect.AddToDataDefinition(instance, "FUEL TANK CENTER LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK CENTER2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK CENTER3 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK LEFT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK LEFT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK LEFT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK RIGHT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK RIGHT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK RIGHT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK EXTERNAL1 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK EXTERNAL2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // TITLE is a string variable, so it is requested with no unit (null) and the fixed
                // STRING256 type. It occupies 256 bytes of the block; the double fields from the
                // previous fuel level through this one bring it to offset 212, so it spans bytes
                // 212 to 467. The matching member of T has to be a fixed 256-character ANSI string
                // for the following fields to line up.
                simConnect.AddToDataDefinition(instance, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, UInt32.MaxValue);
                // Numeric fields resume right after the 256-byte title, so this double starts at
                // byte 468.
                simConnect.AddToDataDefinition(instance, "FLAPS HANDLE PERCENT", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Boolean state is requested as INT32 with the Bool unit, so T receives 0 or 1 in
                // a 4-byte integer rather than a .NET bool.
                simConnect.AddToDataDefinition(instance, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                // The suffix after the colon selects the instance index of an indexed variable.
                // Four exits, indices 0 to 3, are each read as a percentage from 0 to 100.
                simConnect.AddToDataDefinition(instance, "EXIT OPEN:0", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "EXIT OPEN:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "EXIT OPEN:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "EXIT OPEN:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The flaps handle index is read as a double with the "number" unit, so a detent
                // index such as 2 arrives as 2.0 and must be cast if used as an integer.
                simConnect.AddToDataDefinition(instance, "FLAPS HANDLE INDEX", "number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "SPOILERS ARMED", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);

                // The ADF active frequencies use the "Frequency BCD16" unit while the two standby
                // frequencies that follow use "Hz", so the active and standby values of the same
                // radio do not share an encoding.
                simConnect.AddToDataDefinition(instance, "ADF FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ADF FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The standby ADF frequencies in Hz are plain doubles and can be compared or
                // scaled numerically without decoding.
                simConnect.AddToDataDefinition(instance, "ADF STANDBY FREQUENCY:1", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ADF STANDBY FREQUENCY:2", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The unit string here is passed to the simulator exactly as written; T gets
                // whatever double the simulator returns for it.
                simConnect.AddToDataDefinition(instance, "TRANSPONDER CODE:1", "BCO16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The three marker beacon flags are each a 4-byte Bool/INT32 field placed after
                // the radio block.
                simConnect.AddToDataDefinition(instance, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "MIDDLE MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "OUTER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);

                // COM frequencies, both active and standby for radios 1 and 2, are requested in
                // the "Frequency BCD16" unit and delivered as doubles, the same encoding as the
                // active ADF fields above.
                simConnect.AddToDataDefinition(instance, "COM ACTIVE FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "COM ACTIVE FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "COM STANDBY FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "COM STANDBY FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // NAV frequencies use MHz, unlike the COM block just above, so a NAV value such as
                // 110.5 can be shown directly while COM values carry the BCD16 encoding.
                simConnect.AddToDataDefinition(instance, "NAV ACTIVE FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "NAV ACTIVE FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "NAV STANDBY FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "NAV STANDBY FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The OBS settings for NAV 1 and 2 are in degrees, closing the radio section of
                // the definition.
                simConnect.AddToDataDefinition(instance, "NAV OBS:1", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "NAV OBS:2", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);

                // This binds struct type T to the definition id so the managed wrapper can marshal
                // incoming data for this id into T. It does not freeze the field list: every call
                // below still appends to the same definition, so T must also declare those later
                // fields in order, after all the ones above.
                simConnect.RegisterDataDefineStruct<T>(instance);

                // From here on, fields are appended to the definition that is already bound to T.
                // Their offsets continue from the end of the NAV OBS field.
                simConnect.AddToDataDefinition(instance, "CONCORDE VISOR NOSE HANDLE", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Each light switch is a 4-byte Bool/INT32 field, so this run of lights adds 40
                // bytes to the block in a fixed order from strobe to cabin.
                simConnect.AddToDataDefinition(instance, "LIGHT STROBE", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "LIGHT PANEL", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "LIGHT LANDING", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "LIGHT TAXI", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "LIGHT BEACON", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "LIGHT NAV", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "LIGHT LOGO", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "LIGHT WING", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "LIGHT RECOGNITION", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "LIGHT CABIN", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);

                // Engine 1 levers, RPM, combustion, starter and generator are read here as a
                // separate group. The remaining engines' matching values appear further down, so
                // engine data is not contiguous per engine.
                simConnect.AddToDataDefinition(instance, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Propeller speed for engine 1 is requested in rpm as a double.
                simConnect.AddToDataDefinition(instance, "PROP RPM:1", "Rpm", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG COMBUSTION:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG STARTER:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);


                // Throttle positions for engines 1 to 4 are percentages on a 0 to 100 scale, one
                // double each, in engine order.
                simConnect.AddToDataDefinition(instance, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // N1 and N2 for engines 1 to 4 are read as percentages. Aircraft with fewer
                // engines still reserve all four slots in the block, because the definition is
                // fixed regardless of aircraft.
                simConnect.AddToDataDefinition(instance, "TURB ENG N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The four N2 values follow directly after the four N1 values, so index k of N2
                // sits 32 bytes after index k of N1.
                simConnect.AddToDataDefinition(instance, "TURB ENG N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Combustion flags for engines 2 to 4 are added here as INT32 fields; engine 1's
                // flag was registered in the earlier engine 1 group.
                simConnect.AddToDataDefinition(instance, "GENERAL ENG COMBUSTION:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG COMBUSTION:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG COMBUSTION:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                // Mixture and propeller levers for engines 2 to 4 complete the engine 1 values
                // registered earlier in the list.
                simConnect.AddToDataDefinition(instance, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG PROPELLER LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG PROPELLER LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Exhaust gas temperature is requested in Rankine. A consumer wanting Fahrenheit
                // subtracts 459.67, so 1400 R is about 940.3 °F.
                simConnect.AddToDataDefinition(instance, "GENERAL ENG EXHAUST GAS TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG EXHAUST GAS TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG EXHAUST GAS TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG EXHAUST GAS TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The starter flags are appended in the order 3, 4, 2, not by ascending engine
                // number, so T's fields for them must follow that order, not 2, 3, 4.
                simConnect.AddToDataDefinition(instance, "GENERAL ENG STARTER:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG STARTER:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG STARTER:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                // Oil temperatures use Rankine like the exhaust temperatures. Subtracting 491.67
                // and multiplying by 5/9 gives Celsius: 600 R becomes about 60.2 °C.
                simConnect.AddToDataDefinition(instance, "GENERAL ENG OIL TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG OIL TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG OIL TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG OIL TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The generator flags are appended here for engines 1 to 4 as a block of four
                // INT32 fields.
                simConnect.AddToDataDefinition(instance, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG GENERATOR ACTIVE:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG GENERATOR ACTIVE:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG GENERATOR ACTIVE:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                // Fuel pressures for engines 1 to 4 arrive in psi as doubles.
                simConnect.AddToDataDefinition(instance, "GENERAL ENG FUEL PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG FUEL PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG FUEL PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "GENERAL ENG FUEL PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Cowl flap positions are percentages on a 0 to 100 scale, one per engine.
                simConnect.AddToDataDefinition(instance, "RECIP ENG COWL FLAP POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG COWL FLAP POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG COWL FLAP POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG COWL FLAP POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Primer states are Bool/INT32 fields, so this group adds 16 bytes for four
                // engines.
                simConnect.AddToDataDefinition(instance, "RECIP ENG PRIMER:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG PRIMER:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG PRIMER:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG PRIMER:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                // Manifold pressure is requested in psi rather than inches of mercury. Multiplying
                // by about 2.036 converts it, so 14.7 psi is roughly 29.9 inHg.
                simConnect.AddToDataDefinition(instance, "RECIP ENG MANIFOLD PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG MANIFOLD PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG MANIFOLD PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG MANIFOLD PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Alternate air positions use the "Position" unit as doubles, the same unit as the
                // yoke and pedal fields at the top of the definition.
                simConnect.AddToDataDefinition(instance, "RECIP ENG ALTERNATE AIR POSITION:1", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG ALTERNATE AIR POSITION:2", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG ALTERNATE AIR POSITION:3", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG ALTERNATE AIR POSITION:4", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Coolant reservoir levels are percentages on a 0 to 100 scale for engines 1 to 4.
                simConnect.AddToDataDefinition(instance, "RECIP ENG COOLANT RESERVOIR PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG COOLANT RESERVOIR PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG COOLANT RESERVOIR PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG COOLANT RESERVOIR PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Turbine inlet temperatures are in Celsius, unlike the Rankine exhaust and oil
                // temperatures above, so temperature fields in T do not share one scale.
                simConnect.AddToDataDefinition(instance, "RECIP ENG TURBINE INLET TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG TURBINE INLET TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG TURBINE INLET TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG TURBINE INLET TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Cylinder head and radiator temperatures are also in Celsius, four engines each.
                simConnect.AddToDataDefinition(instance, "RECIP ENG CYLINDER HEAD TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG CYLINDER HEAD TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG CYLINDER HEAD TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG CYLINDER HEAD TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG RADIATOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG RADIATOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG RADIATOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG RADIATOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Piston fuel flow is in pounds per hour. Dividing by roughly 6 gives US gallons
                // per hour for typical aviation gasoline, so 60 lb/h is about 10 gal/h.
                simConnect.AddToDataDefinition(instance, "RECIP ENG FUEL FLOW:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG FUEL FLOW:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG FUEL FLOW:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP ENG FUEL FLOW:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Carburetor temperatures for engines 1 to 4 use Celsius.
                simConnect.AddToDataDefinition(instance, "RECIP CARBURETOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP CARBURETOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP CARBURETOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP CARBURETOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The mixture ratio uses the "Ratio" unit, a dimensionless double per engine.
                simConnect.AddToDataDefinition(instance, "RECIP MIXTURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP MIXTURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP MIXTURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "RECIP MIXTURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The corrected N1 and N2 percentages follow the raw ones registered earlier,
                // again four engines each on a 0 to 100 scale.
                simConnect.AddToDataDefinition(instance, "TURB ENG CORRECTED N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG CORRECTED N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG CORRECTED N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG CORRECTED N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG CORRECTED N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG CORRECTED N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG CORRECTED N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG CORRECTED N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Corrected turbine fuel flow uses pounds per hour, the same unit as the piston
                // fuel flow above.
                simConnect.AddToDataDefinition(instance, "TURB ENG CORRECTED FF:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG CORRECTED FF:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG CORRECTED FF:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG CORRECTED FF:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Maximum torque percentage per engine is on a 0 to 100 scale.
                simConnect.AddToDataDefinition(instance, "TURB ENG MAX TORQUE PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG MAX TORQUE PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG MAX TORQUE PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG MAX TORQUE PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Turbine pressure ratios are dimensionless doubles, one per engine.
                simConnect.AddToDataDefinition(instance, "TURB ENG PRESSURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG PRESSURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG PRESSURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG PRESSURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Interstage turbine temperature is in Rankine. 1800 R minus 459.67 gives about
                // 1340 °F.
                simConnect.AddToDataDefinition(instance, "TURB ENG ITT:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG ITT:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG ITT:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "TURB ENG ITT:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The engine fire flags are Bool/INT32 fields for engines 1 to 4.
                simConnect.AddToDataDefinition(instance, "ENG ON FIRE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ENG ON FIRE:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ENG ON FIRE:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ENG ON FIRE:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                // The "Percent over 100" unit yields a 0 to 1 scale rather than 0 to 100, so 50
                // percent arrives as 0.5. This differs from the "Percent" fields elsewhere in the
                // definition.
                simConnect.AddToDataDefinition(instance, "WING FLEX PCT:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "WING FLEX PCT:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Fuel quantities repeat the tank order of the level fields near the top, but in
                // gallons rather than percent. A tank's level and quantity are therefore far apart
                // in the block.
                simConnect.AddToDataDefinition(instance, "FUEL TANK CENTER QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK CENTER2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK CENTER3 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK LEFT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK LEFT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK LEFT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK RIGHT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK RIGHT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK RIGHT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK EXTERNAL1 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "FUEL TANK EXTERNAL2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);

                // Body-axis velocities are in metres per second and are registered Z, X, Y, not X,
                // Y, Z. T's fields must follow that order.
                simConnect.AddToDataDefinition(instance, "VELOCITY BODY Z", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "VELOCITY BODY X", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "VELOCITY BODY Y", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // World-axis velocities also use the Z, X, Y order. Mixing up the axis order in T
                // would swap components without any error being raised.
                simConnect.AddToDataDefinition(instance, "VELOCITY WORLD Z", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "VELOCITY WORLD X", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "VELOCITY WORLD Y", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Accelerations are in metres per second squared, world axes first and then body
                // axes, each in Z, X, Y order.
                simConnect.AddToDataDefinition(instance, "ACCELERATION WORLD Z", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ACCELERATION WORLD X", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ACCELERATION WORLD Y", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ACCELERATION BODY Z", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ACCELERATION BODY X", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ACCELERATION BODY Y", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Rotation rates about the body axes are in radians per second, again in Z, X, Y
                // order. 0.1 rad/s is about 5.73 degrees per second.
                simConnect.AddToDataDefinition(instance, "ROTATION VELOCITY BODY Z", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ROTATION VELOCITY BODY X", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ROTATION VELOCITY BODY Y", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);


                // True airspeed is in knots. A later field reads a raw variant of it in the same
                // unit.
                simConnect.AddToDataDefinition(instance, "AIRSPEED TRUE", "Knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Vertical speed is requested in feet per second, not per minute, so 10 ft/s
                // corresponds to 600 ft/min on a typical display.
                simConnect.AddToDataDefinition(instance, "VERTICAL SPEED", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The rotor clutch and governor switches are Bool/INT32 fields, so each takes 4
                // bytes rather than 8.
                simConnect.AddToDataDefinition(instance, "ROTOR CLUTCH SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ROTOR GOV SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, UInt32.MaxValue);
                // Wheel speeds for the right, left and center wheels are in rpm, in that order.
                simConnect.AddToDataDefinition(instance, "RIGHT WHEEL RPM", "Rpm", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "LEFT WHEEL RPM", "Rpm", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "CENTER WHEEL RPM", "Rpm", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // This variable is read as a double with the "Number" unit, not as Bool/INT32, so
                // its member in T must be a double.
                simConnect.AddToDataDefinition(instance, "GEAR IS ON GROUND", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "AIRSPEED TRUE RAW", "Knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "AI DESIRED SPEED", "Knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The collective position is a double with the "Number" unit; its scale is
                // whatever the simulator returns for that unit.
                simConnect.AddToDataDefinition(instance, "COLLECTIVE POSITION", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);

                // Names with the L: prefix refer to local variables rather than built-in
                // simulation variables, and they use the "Number" unit. Each still takes an 8-byte
                // double slot in the same block.
                simConnect.AddToDataDefinition(instance, "L:LIGHTING_PANEL_1", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "L:LIGHTING_CABIN_1", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "L:LIGHTING_LANDING_1", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // These two local variable names carry an extra index segment after the L: prefix.
                // The name is passed to the simulator unchanged.
                simConnect.AddToDataDefinition(instance, "L:1:XMLVAR_WINGS_BRAKE_SET", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "L:1:XMLVAR_BOOST_MODE_SET", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Left and right stage values are read as separate doubles, left first.
                simConnect.AddToDataDefinition(instance, "L:XMLVAR_AB_L_Current_Stage", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "L:XMLVAR_AB_R_Current_Stage", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // The fold values and their switch variables use "Percent over 100", so a fully
                // folded wing reads 1.0 and a half-folded one reads 0.5 on that 0 to 1 scale.
                simConnect.AddToDataDefinition(instance, "L:Wings_FoldR", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "L:Wings_FoldL", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "L:Wings_FoldR_switch", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "L:Wings_FoldL_switch", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // These two mode flags are read as "Percent over 100" doubles rather than
                // Bool/INT32, so T receives values between 0 and 1 in 8-byte fields.
                simConnect.AddToDataDefinition(instance, "ORNITHOPTER GLIDE MODE ENABLED", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "ORNITHOPTER DIVE MODE ENABLED", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Circuit index 7 is the only circuit read by this definition, as a double with
                // the "Number" unit.
                simConnect.AddToDataDefinition(instance, "CIRCUIT SWITCH ON:7", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                // Goal and open values for interactive points 0 and 1 are interleaved goal then
                // open for each index. These are the last fields, so they end the block and T's
                // final four members must match this order.
                simConnect.AddToDataDefinition(instance, "INTERACTIVE POINT GOAL:0", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "INTERACTIVE POINT OPEN:0", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "INTERACTIVE POINT GOAL:1", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
                simConnect.AddToDataDefinition(instance, "INTERACTIVE POINT OPEN:1", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, UInt32.MaxValue);
            }
        }
    }
}
