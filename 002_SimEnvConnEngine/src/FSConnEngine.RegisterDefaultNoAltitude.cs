/*
 * Builds one SimConnect data definition, keyed by the info enum, that lists aircraft simulation
 * variables: flight controls, latitude and longitude with attitude, gear, fuel, doors, radios,
 * lights, engine readings for up to four engines, velocities and two rotor switches, with no
 * altitude variable among them. Each AddToDataDefinition call appends one variable with its units
 * and wire type, and the order of the calls fixes the order and byte offset of each value in the
 * data block the simulator sends back, so the struct T has to mirror that sequence field for
 * field. RegisterDataDefineStruct<T> is called partway down the list, after the radio fields, and
 * more variables are then appended to the same info definition. All of the work sits inside one
 * guard, so when the guard fails the method adds nothing. A data request against info only returns
 * these fields once this method has run.
 */
using System;
using System.Windows.Forms;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {   
        // Define all data fields...
        public void RegisterDataDefineVarDefaultAircraftNoAltitude<T> ( Enum info, Enum caller, Type helper )
        {
            // The block runs when either the connection flag is set or a simConnect instance
            // exists. Every field below passes epsilon 0 and SIMCONNECT_UNUSED as the datum ID, so
            // no field is tagged and any change at all counts when a request asks only for changed
            // data.
            if (isConnectedToSimEngine || simConnect != null)
            {
                // FSX TEST
                simConnect.AddToDataDefinition(info, "YOKE Y POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // Yoke and control-surface positions are 8-byte doubles in the "Position" unit.
                // Values come back to back in call order, so yoke Y sits at byte 0, yoke X at byte
                // 8, and the seven doubles from yoke Y to elevator trim fill bytes 0 to 55.
                simConnect.AddToDataDefinition(info, "YOKE X POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RUDDER PEDAL POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RUDDER POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "AILERON POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // Elevator trim uses radians, unlike the positions above, so showing degrees means
                // multiplying by 180/π: 0.1 rad is about 5.73 degrees.
                simConnect.AddToDataDefinition(info, "ELEVATOR TRIM POSITION", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Latitude, longitude, pitch, bank and true heading follow at bytes 56 to 95, all
                // in degrees. Position is horizontal only, since no altitude variable appears
                // anywhere in this list.
                simConnect.AddToDataDefinition(info, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "Plane Pitch Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "Plane Bank Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "Plane Heading Degrees True", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // A Bool requested as INT32 takes 4 bytes and reads 0 or 1, so the gear handle
                // fills bytes 96 to 99 and the parking brake double starts at byte 100. Mixing
                // INT32 and FLOAT64 means later offsets are not all multiples of 8.
                simConnect.AddToDataDefinition(info, "GEAR HANDLE POSITION", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                // Parking brake uses the unitless "number" unit and comes as a double at bytes 100
                // to 107.
                simConnect.AddToDataDefinition(info, "BRAKE PARKING POSITION", "number", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Spoiler handle and the tank levels use Percent, read on a 0 to 100 scale. The
                // level group spans the center, left, right and external tanks, and the QUANTITY
                // variables near the end cover the same tanks in gallons.
                simConnect.AddToDataDefinition(info, "SPOILERS HANDLE POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK CENTER LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK CENTER2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK CENTER3 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Left tanks in the order main, aux, tip; the right tanks below use the same
                // order, so the two sides line up slot for slot.
                simConnect.AddToDataDefinition(info, "FUEL TANK LEFT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK LEFT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK LEFT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Right tanks, same main, aux, tip order as the left.
                simConnect.AddToDataDefinition(info, "FUEL TANK RIGHT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK RIGHT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK RIGHT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // The two external tanks close the level group, which ends at byte 203.
                simConnect.AddToDataDefinition(info, "FUEL TANK EXTERNAL1 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK EXTERNAL2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // The aircraft title is the one string in the definition. Units are null, as
                // SimConnect takes for strings, and STRING256 reserves a fixed 256-byte slot
                // whatever the title's length. Offset: 96 bytes of controls and attitude, plus the
                // 4-byte gear handle, the 8-byte brake and twelve 8-byte level doubles (96) gives
                // 204, so the title fills bytes 204 to 459.
                simConnect.AddToDataDefinition(info, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0, SimConnect.SIMCONNECT_UNUSED);

                // Flaps handle in percent; the discrete detent number comes separately as FLAPS
                // HANDLE INDEX a few fields down.
                simConnect.AddToDataDefinition(info, "FLAPS HANDLE PERCENT", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // On-ground and inner-marker flags are INT32 Bools at bytes 468 to 475. INNER
                // MARKER is requested again in the radio block, and each request takes its own
                // slot.
                simConnect.AddToDataDefinition(info, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);

                // Gear extension per leg in percent, in the order left, right, center.
                simConnect.AddToDataDefinition(info, "GEAR LEFT POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GEAR RIGHT POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GEAR CENTER POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Exit indexes here start at :0 and run to :3, while the engine variables further
                // down start at :1.
                simConnect.AddToDataDefinition(info, "EXIT OPEN:0", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "EXIT OPEN:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "EXIT OPEN:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "EXIT OPEN:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Flaps handle index is the detent as a double in the "number" unit. SPOILERS
                // ARMED, right after it, is the last field before the radio block, which starts at
                // byte 544.
                simConnect.AddToDataDefinition(info, "FLAPS HANDLE INDEX", "number", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "SPOILERS ARMED", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);

                /* Extra Data for Radios */
                simConnect.AddToDataDefinition(info, "ADF FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // ADF active frequencies use Frequency BCD16, where each hex nibble holds one
                // decimal digit, but they arrive as FLOAT64, so the double carries the packed
                // integer. The two ADF standby values use Hz instead, so active and standby ADF
                // need different decoding.
                simConnect.AddToDataDefinition(info, "ADF FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ADF STANDBY FREQUENCY:1", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ADF STANDBY FREQUENCY:2", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // Transponder code comes as a double using the unit string shown. The five ADF and
                // transponder doubles span bytes 544 to 583.
                simConnect.AddToDataDefinition(info, "TRANSPONDER CODE:1", "BCO16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Marker beacon flags are INT32 Bools. This INNER MARKER repeats the one requested
                // earlier, so the same value lands in a second slot, here at bytes 584 to 587.
                simConnect.AddToDataDefinition(info, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "MIDDLE MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "OUTER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);

                // COM frequencies are BCD16 carried in a double. Digits 2, 2, 8, 0 packed as
                // 0x2280 arrive as 8832.0, and reading that integer's hex digits back gives 22.80.
                simConnect.AddToDataDefinition(info, "COM ACTIVE FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "COM ACTIVE FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "COM STANDBY FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "COM STANDBY FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // NAV frequencies use plain MHz, so 110.50 arrives as 110.5 and needs no nibble
                // decoding, unlike the COM values just above.
                simConnect.AddToDataDefinition(info, "NAV ACTIVE FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "NAV ACTIVE FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "NAV STANDBY FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "NAV STANDBY FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // Course selectors for both NAV receivers, in degrees. NAV OBS:2 is the last field
                // before RegisterDataDefineStruct<T>, and the fields up to here total 676 bytes:
                // the marker flags end at 596 and ten doubles add 80.
                simConnect.AddToDataDefinition(info, "NAV OBS:1", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "NAV OBS:2", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                /* End of Extra Data for Radios */

                simConnect.RegisterDataDefineStruct<T>(info);

                // woof supersonic...
                simConnect.AddToDataDefinition(info, "CONCORDE VISOR NOSE HANDLE", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                /* Lights */
                simConnect.AddToDataDefinition(info, "LIGHT STROBE", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                // The lights, like the Concorde visor double above and everything after, are
                // appended to the same info definition after RegisterDataDefineStruct<T> is
                // called, so they come back in the same data block after the radio fields. The
                // visor takes bytes 676 to 683, and the ten light flags are INT32 Bools from byte
                // 684 to 723.
                simConnect.AddToDataDefinition(info, "LIGHT PANEL", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "LIGHT LANDING", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "LIGHT TAXI", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "LIGHT BEACON", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "LIGHT NAV", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "LIGHT LOGO", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "LIGHT WING", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "LIGHT RECOGNITION", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "LIGHT CABIN", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);

                // Engine 1 propeller, mixture, RPM, combustion, starter and generator come here.
                // The same variables for engines 2 to 4 appear only in the block further down, so
                // one engine's values are not contiguous in the layout.
                simConnect.AddToDataDefinition(info, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // Propeller RPM is requested for engine 1 only.
                simConnect.AddToDataDefinition(info, "PROP RPM:1", "Rpm", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG COMBUSTION:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG STARTER:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                // All four throttle lever positions are requested together, in engine order 1 to
                // 4, each a percent double.
                simConnect.AddToDataDefinition(info, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // N1 per engine in percent, engines 1 to 4 in order.
                simConnect.AddToDataDefinition(info, "TURB ENG N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // N2 per engine in percent, same engine order as N1.
                simConnect.AddToDataDefinition(info, "TURB ENG N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                /* FSX Advanced */
                simConnect.AddToDataDefinition(info, "GENERAL ENG COMBUSTION:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                // Combustion flags for engines 2 to 4 complete the set begun with engine 1 above;
                // each is an INT32 Bool.
                simConnect.AddToDataDefinition(info, "GENERAL ENG COMBUSTION:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG COMBUSTION:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);

                // Mixture lever positions for engines 2 to 4, continuing the engine 1 value
                // requested earlier.
                simConnect.AddToDataDefinition(info, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Propeller lever positions for engines 2 to 4, continuing the engine 1 value
                // requested earlier.
                simConnect.AddToDataDefinition(info, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG PROPELLER LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG PROPELLER LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Exhaust gas temperatures use Rankine. To show Celsius, multiply by 5/9 and
                // subtract 273.15, so 1000 R becomes about 282.4 °C.
                simConnect.AddToDataDefinition(info, "GENERAL ENG EXHAUST GAS TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG EXHAUST GAS TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG EXHAUST GAS TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG EXHAUST GAS TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Starters are added in the order 3, 4, 2, so the slots in this group run engine
                // 3, engine 4, engine 2. A field matched by position has to follow that order, not
                // numeric engine order.
                simConnect.AddToDataDefinition(info, "GENERAL ENG STARTER:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG STARTER:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG STARTER:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);

                // Oil temperatures also come in Rankine, while the reciprocating temperatures
                // below use Celsius, so each group converts differently.
                simConnect.AddToDataDefinition(info, "GENERAL ENG OIL TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG OIL TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG OIL TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG OIL TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Generator active is requested here for engines 1 to 4, although engine 1 was
                // already requested earlier, so the engine 1 value occupies two slots in the
                // block.
                simConnect.AddToDataDefinition(info, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG GENERATOR ACTIVE:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG GENERATOR ACTIVE:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG GENERATOR ACTIVE:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);

                // Fuel pressure per engine in psi.
                simConnect.AddToDataDefinition(info, "GENERAL ENG FUEL PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG FUEL PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG FUEL PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "GENERAL ENG FUEL PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Cowl flap position per engine in percent.
                simConnect.AddToDataDefinition(info, "RECIP ENG COWL FLAP POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG COWL FLAP POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG COWL FLAP POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG COWL FLAP POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Primer state per engine as INT32 Bools.
                simConnect.AddToDataDefinition(info, "RECIP ENG PRIMER:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG PRIMER:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG PRIMER:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG PRIMER:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);

                // Manifold pressure is requested in psi; showing another pressure unit means
                // converting from psi.
                simConnect.AddToDataDefinition(info, "RECIP ENG MANIFOLD PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG MANIFOLD PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG MANIFOLD PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG MANIFOLD PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Alternate air position per engine in the "Position" unit.
                simConnect.AddToDataDefinition(info, "RECIP ENG ALTERNATE AIR POSITION:1", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG ALTERNATE AIR POSITION:2", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG ALTERNATE AIR POSITION:3", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG ALTERNATE AIR POSITION:4", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Coolant reservoir level per engine in percent.
                simConnect.AddToDataDefinition(info, "RECIP ENG COOLANT RESERVOIR PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG COOLANT RESERVOIR PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG COOLANT RESERVOIR PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG COOLANT RESERVOIR PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Turbine inlet temperature per engine, in Celsius rather than the Rankine used
                // for EGT and oil.
                simConnect.AddToDataDefinition(info, "RECIP ENG TURBINE INLET TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG TURBINE INLET TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG TURBINE INLET TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG TURBINE INLET TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Cylinder head temperature per engine in Celsius.
                simConnect.AddToDataDefinition(info, "RECIP ENG CYLINDER HEAD TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG CYLINDER HEAD TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG CYLINDER HEAD TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG CYLINDER HEAD TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Radiator temperature per engine in Celsius.
                simConnect.AddToDataDefinition(info, "RECIP ENG RADIATOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG RADIATOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG RADIATOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG RADIATOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Reciprocating fuel flow per engine in pounds per hour; dividing by 60 gives
                // pounds per minute, so 120 pph is 2 lb/min.
                simConnect.AddToDataDefinition(info, "RECIP ENG FUEL FLOW:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG FUEL FLOW:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG FUEL FLOW:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP ENG FUEL FLOW:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Carburetor temperature per engine in Celsius.
                simConnect.AddToDataDefinition(info, "RECIP CARBURETOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP CARBURETOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP CARBURETOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP CARBURETOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Mixture ratio per engine as a unitless ratio.
                simConnect.AddToDataDefinition(info, "RECIP MIXTURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP MIXTURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP MIXTURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "RECIP MIXTURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Corrected N1 per engine in percent, alongside the uncorrected N1 requested
                // earlier.
                simConnect.AddToDataDefinition(info, "TURB ENG CORRECTED N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG CORRECTED N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG CORRECTED N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG CORRECTED N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Corrected N2 per engine in percent.
                simConnect.AddToDataDefinition(info, "TURB ENG CORRECTED N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG CORRECTED N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG CORRECTED N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG CORRECTED N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Corrected turbine fuel flow per engine in pounds per hour, the same unit as the
                // reciprocating fuel flow above.
                simConnect.AddToDataDefinition(info, "TURB ENG CORRECTED FF:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG CORRECTED FF:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG CORRECTED FF:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG CORRECTED FF:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Torque as a percent of maximum, per engine.
                simConnect.AddToDataDefinition(info, "TURB ENG MAX TORQUE PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG MAX TORQUE PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG MAX TORQUE PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG MAX TORQUE PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Engine pressure ratio per engine as a unitless ratio.
                simConnect.AddToDataDefinition(info, "TURB ENG PRESSURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG PRESSURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG PRESSURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG PRESSURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Interstage turbine temperature in Rankine: 1800 R × 5/9 = 1000 K, which is
                // 726.85 °C.
                simConnect.AddToDataDefinition(info, "TURB ENG ITT:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG ITT:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG ITT:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "TURB ENG ITT:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Engine fire flags, engines 1 to 4, as INT32 Bools.
                simConnect.AddToDataDefinition(info, "ENG ON FIRE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ENG ON FIRE:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ENG ON FIRE:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ENG ON FIRE:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);

                // "Percent over 100" returns a fraction, so half reads 0.5 here, where the Percent
                // unit used elsewhere would read 50.
                simConnect.AddToDataDefinition(info, "WING FLEX PCT:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "WING FLEX PCT:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Tank quantities in gallons, in the same center, left, right, external order as
                // the level percentages earlier.
                simConnect.AddToDataDefinition(info, "FUEL TANK CENTER QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK CENTER2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK CENTER3 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Left tank quantities in main, aux, tip order.
                simConnect.AddToDataDefinition(info, "FUEL TANK LEFT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK LEFT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK LEFT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Right tank quantities in main, aux, tip order.
                simConnect.AddToDataDefinition(info, "FUEL TANK RIGHT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK RIGHT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK RIGHT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // External tank quantities close the fuel group.
                simConnect.AddToDataDefinition(info, "FUEL TANK EXTERNAL1 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "FUEL TANK EXTERNAL2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Body-axis velocities in meters per second, added in the order Z, X, Y, so the
                // slots follow that order and not X, Y, Z.
                simConnect.AddToDataDefinition(info, "VELOCITY BODY Z", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "VELOCITY BODY X", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "VELOCITY BODY Y", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // World-axis velocities, also in Z, X, Y order and meters per second.
                simConnect.AddToDataDefinition(info, "VELOCITY WORLD Z", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "VELOCITY WORLD X", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "VELOCITY WORLD Y", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // Body-axis rotation rates in radians per second, again in Z, X, Y order.
                simConnect.AddToDataDefinition(info, "ROTATION VELOCITY BODY Z", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ROTATION VELOCITY BODY X", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ROTATION VELOCITY BODY Y", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // True airspeed in knots.
                simConnect.AddToDataDefinition(info, "AIRSPEED TRUE", "Knots", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                // Vertical speed is in feet per second, so showing feet per minute means
                // multiplying by 60: 10 ft/s is 600 ft/min.
                simConnect.AddToDataDefinition(info, "VERTICAL SPEED", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);

                // The two rotor switch positions are INT32 Bools and the last fields added to the
                // definition, so they end the returned data block.
                simConnect.AddToDataDefinition(info, "ROTOR CLUTCH SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(info, "ROTOR GOV SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, 0, SimConnect.SIMCONNECT_UNUSED);
            }
        }
    }
}
