/*
 * Builds one SimConnect data definition, identified by the enum value passed in as first, by
 * appending a long fixed list of simulation variables, each with a unit string and a wire type. It
 * then ties struct T to that definition so the managed wrapper can unpack data the simulator sends
 * for it. The order of the AddToDataDefinition calls sets the order of values in every data block
 * returned for this definition, so that order is the contract T has to follow field by field. The
 * method reads the connection flag and the simConnect instance that the partial class holds, so
 * the connection has to be set up before it is called. It declares a layout and requests no data;
 * reading values needs a separate data request against the same definition ID.
 */
using System;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine: SimEnvConnEngine
    {
        /// <summary>
        /// Appends every variable below to definition first, in source order, and registers T for
        /// it partway through the list. T needs one field per call, in the same order, with a
        /// matching type: a double for each FLOAT64 entry, an int for each INT32 entry, and a
        /// 256-character fixed string for the STRING256 entry. Reordering, inserting or removing a
        /// call here without the same change to T moves every later value into the wrong field.
        /// </summary>
        public void RegisterDataDefineVarDefaultAircraftWithoutGears<T>(Enum first, Enum caller, Type state)
        {
            // The body runs when the connection flag is set or a SimConnect instance exists. When
            // neither holds, the method returns without adding anything and reports nothing, so
            // the caller gets no sign that the definition was left empty.
            if (isConnectedToSimEngine || simConnect != null)
            {
                // Every call in this method passes 0.0f as the epsilon and SIMCONNECT_UNUSED as
                // the datum ID. Epsilon is the smallest change that counts as a change for
                // requests that ask for updates only on change, so zero treats any difference as a
                // change. The unused datum ID means values are not tagged, so they are read purely
                // by position. The flight control positions come first and land in the first
                // fields of T.
                simConnect.AddToDataDefinition(first, "YOKE Y POSITION",
                      "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "YOKE X POSITION",
                    "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RUDDER PEDAL POSITION",
                    "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The rudder and the rudder pedal are separate variables, and both are kept. The
                // same split appears below for the elevator and the aileron.
                simConnect.AddToDataDefinition(first, "RUDDER POSITION",
                    "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "ELEVATOR POSITION",
                    "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "AILERON POSITION",
                    "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The trim is read in radians while the controls above use the Position unit. Code
                // that shows degrees has to convert, for example 0.1 rad × 180 / π ≈ 5.73°.
                simConnect.AddToDataDefinition(first, "ELEVATOR TRIM POSITION",
                    "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Latitude and longitude come in degrees and altitude in feet. All three are
                // doubles, so together they take 24 bytes of the block.
                simConnect.AddToDataDefinition(first, "Plane Latitude",
                    "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "Plane Longitude",
                    "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "Plane Altitude",
                    "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Pitch and bank are in degrees. The heading is the true heading, not the magnetic
                // one, so it differs from a magnetic compass reading by the local variation.
                simConnect.AddToDataDefinition(first, "Plane Pitch Degrees",
                    "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "Plane Bank Degrees",
                    "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "Plane Heading Degrees True",
                    "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // This is the first 4-byte field. If the fields sit end to end, the thirteen
                // doubles above take 13 × 8 = 104 bytes, so this int would begin at byte 104 and
                // the next double at byte 108. Giving T a double here, or a bool in place of the
                // int, shifts every value after it.
                simConnect.AddToDataDefinition(first, "GEAR HANDLE POSITION",
                    "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The parking brake is read as a plain number in a double, not as a Bool in an
                // int, so T needs a double in this slot.
                simConnect.AddToDataDefinition(first, "BRAKE PARKING POSITION",
                    "number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The spoiler handle is read in percent.
                simConnect.AddToDataDefinition(first, "SPOILERS HANDLE POSITION",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Eleven tank levels in percent begin here, in this order: center, center2,
                // center3, left main, left aux, left tip, right main, right aux, right tip,
                // external1 and external2. The same eleven tanks come back further down as
                // quantities in gallons, in the same order.
                simConnect.AddToDataDefinition(first, "FUEL TANK CENTER LEVEL",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK CENTER2 LEVEL",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK CENTER3 LEVEL",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK LEFT MAIN LEVEL",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK LEFT AUX LEVEL",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK LEFT TIP LEVEL",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK RIGHT MAIN LEVEL",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK RIGHT AUX LEVEL",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK RIGHT TIP LEVEL",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK EXTERNAL1 LEVEL",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK EXTERNAL2 LEVEL",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // TITLE passes null as its unit because string variables take none. STRING256
                // reserves a fixed 256-byte slot, so the matching field in T has to be a
                // fixed-length string of that size. Otherwise every field after it is read from
                // the wrong offset.
                simConnect.AddToDataDefinition(first, "TITLE",
                    null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The flap handle is read here as a percent. Further down it is read again as a
                // detent index in a double.
                simConnect.AddToDataDefinition(first, "FLAPS HANDLE PERCENT",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // SIM ON GROUND is a Bool read into a 32-bit int.
                simConnect.AddToDataDefinition(first, "SIM ON GROUND",
                    "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The inner marker flag is a Bool carried as an int.
                simConnect.AddToDataDefinition(first, "INNER MARKER",
                    "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The exits are addressed with the :0 to :3 suffixes, while the engine variables
                // below use :1 to :4. Each variable follows its own index numbering, so these
                // suffixes do not line up with the engine numbers.
                simConnect.AddToDataDefinition(first, "EXIT OPEN:0",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "EXIT OPEN:1",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "EXIT OPEN:2",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "EXIT OPEN:3",
                    "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The flap handle index is delivered as a double, so T reads it as a floating
                // value, not an integer.
                simConnect.AddToDataDefinition(first, "FLAPS HANDLE INDEX", "number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The spoilers-armed flag is a Bool in an int.
                simConnect.AddToDataDefinition(first, "SPOILERS ARMED", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The two ADF active frequencies use the Frequency BCD16 unit but arrive in a
                // double. Any BCD unpacking has to work on that double's value.
                simConnect.AddToDataDefinition(first, "ADF FREQUENCY:1", "Frequency BCD16",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "ADF FREQUENCY:2", "Frequency BCD16",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The ADF standby frequencies use Hz, not the BCD unit used for the active ones
                // just above. Code that compares active with standby has to convert one of the two
                // first.
                simConnect.AddToDataDefinition(first, "ADF STANDBY FREQUENCY:1", "Hz",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "ADF STANDBY FREQUENCY:2", "Hz",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The transponder code is delivered in a double with the unit string given here.
                simConnect.AddToDataDefinition(first, "TRANSPONDER CODE:1", "BCO16",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The three marker beacon flags follow as Bool ints, in the order inner, middle,
                // outer.
                simConnect.AddToDataDefinition(first, "INNER MARKER", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "MIDDLE MARKER", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "OUTER MARKER", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // COM active and standby frequencies for radios 1 and 2, all in Frequency BCD16
                // and all in doubles.
                simConnect.AddToDataDefinition(first, "COM ACTIVE FREQUENCY:1", "Frequency BCD16",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "COM ACTIVE FREQUENCY:2", "Frequency BCD16",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "COM STANDBY FREQUENCY:1", "Frequency BCD16",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "COM STANDBY FREQUENCY:2", "Frequency BCD16",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The NAV frequencies use MHz rather than the BCD unit used for COM, so they
                // arrive as ordinary decimal values.
                simConnect.AddToDataDefinition(first, "NAV ACTIVE FREQUENCY:1", "MHz",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "NAV ACTIVE FREQUENCY:2", "MHz",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "NAV STANDBY FREQUENCY:1", "MHz",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "NAV STANDBY FREQUENCY:2", "MHz",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The OBS course settings for NAV 1 and 2 are in degrees. These are the last
                // entries added before T is registered.
                simConnect.AddToDataDefinition(first, "NAV OBS:1", "Degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "NAV OBS:2", "Degrees",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // This associates struct T with definition first, so data received for that
                // definition is unpacked into T. The calls after this line still append to the
                // same definition and continue the same ordered layout, so T's field order has to
                // carry on through them as well.
                simConnect.RegisterDataDefineStruct<T>(first);

                // The visor and nose handle position is read with the Position unit, the same unit
                // used for the flight controls at the top.
                simConnect.AddToDataDefinition(first, "CONCORDE VISOR NOSE HANDLE",
                    "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Ten light switch states follow as Bool ints, in the order strobe, panel,
                // landing, taxi, beacon, nav, logo, wing, recognition and cabin.
                simConnect.AddToDataDefinition(first, "LIGHT STROBE",
                    "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "LIGHT PANEL",
                    "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "LIGHT LANDING",
                    "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "LIGHT TAXI",
                    "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "LIGHT BEACON",
                    "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "LIGHT NAV", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "LIGHT LOGO", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "LIGHT WING", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "LIGHT RECOGNITION", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "LIGHT CABIN", "Bool", SIMCONNECT_DATATYPE.INT32,
                    0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Engine 1 is read first on its own: propeller lever, mixture lever, propeller
                // RPM, combustion, starter and generator. The same variables for engines 2 to 4
                // appear further down in separate groups, so engine 1's values are not next to the
                // others in T.
                simConnect.AddToDataDefinition(first, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "PROP RPM:1", "Rpm",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG COMBUSTION:1", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG STARTER:1", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG GENERATOR ACTIVE:1", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Four throttle lever positions in percent, indexed by engine from :1 to :4.
                simConnect.AddToDataDefinition(first, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // N1 for engines 1 to 4, then N2 for engines 1 to 4, all in percent.
                simConnect.AddToDataDefinition(first, "TURB ENG N1:1", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG N1:2", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG N1:3", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG N1:4", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG N2:1", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG N2:2", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG N2:3", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG N2:4", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The combustion flags for engines 2 to 4 complete the set that engine 1 began
                // above.
                simConnect.AddToDataDefinition(first, "GENERAL ENG COMBUSTION:2", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG COMBUSTION:3", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG COMBUSTION:4", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The mixture levers for engines 2 to 4, in percent.
                simConnect.AddToDataDefinition(first, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The propeller levers for engines 2 to 4, in percent.
                simConnect.AddToDataDefinition(first, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG PROPELLER LEVER POSITION:3", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG PROPELLER LEVER POSITION:4", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Exhaust gas temperature is read in Rankine. Fahrenheit is Rankine minus 459.67,
                // so 960 °R is about 500.3 °F.
                simConnect.AddToDataDefinition(first, "GENERAL ENG EXHAUST GAS TEMPERATURE:1", "Rankine",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG EXHAUST GAS TEMPERATURE:2", "Rankine",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG EXHAUST GAS TEMPERATURE:3", "Rankine",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG EXHAUST GAS TEMPERATURE:4", "Rankine",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The starters come in the order 3, 4, 2, not by index. Positions in the block
                // follow the call order, so T's fields for these three must also run 3, 4, 2, or
                // engine 2 and engine 4 values are swapped.
                simConnect.AddToDataDefinition(first, "GENERAL ENG STARTER:3", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG STARTER:4", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG STARTER:2", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Oil temperatures for engines 1 to 4 are also in Rankine, while the piston
                // temperatures further down use Celsius. Readers of T have to convert each group
                // by its own unit.
                simConnect.AddToDataDefinition(first, "GENERAL ENG OIL TEMPERATURE:1", "Rankine",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG OIL TEMPERATURE:2", "Rankine",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG OIL TEMPERATURE:3", "Rankine",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG OIL TEMPERATURE:4", "Rankine",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Generator-active flags for engines 1 to 4, as Bool ints. GENERAL ENG GENERATOR
                // ACTIVE:1 is also added in the engine 1 group above, so it has a slot there and
                // another one here.
                simConnect.AddToDataDefinition(first, "GENERAL ENG GENERATOR ACTIVE:1", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG GENERATOR ACTIVE:2", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG GENERATOR ACTIVE:3", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG GENERATOR ACTIVE:4", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Fuel pressure for engines 1 to 4, in psi.
                simConnect.AddToDataDefinition(first, "GENERAL ENG FUEL PRESSURE:1", "Psi",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG FUEL PRESSURE:2", "Psi",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG FUEL PRESSURE:3", "Psi",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "GENERAL ENG FUEL PRESSURE:4", "Psi",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Piston engine cowl flap positions for engines 1 to 4, in percent.
                simConnect.AddToDataDefinition(first, "RECIP ENG COWL FLAP POSITION:1", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG COWL FLAP POSITION:2", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG COWL FLAP POSITION:3", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG COWL FLAP POSITION:4", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Primer states for engines 1 to 4, as Bool ints.
                simConnect.AddToDataDefinition(first, "RECIP ENG PRIMER:1", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG PRIMER:2", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG PRIMER:3", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG PRIMER:4", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Manifold pressure is read in psi here. A display in inches of mercury needs its
                // own conversion.
                simConnect.AddToDataDefinition(first, "RECIP ENG MANIFOLD PRESSURE:1", "Psi",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG MANIFOLD PRESSURE:2", "Psi",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG MANIFOLD PRESSURE:3", "Psi",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG MANIFOLD PRESSURE:4", "Psi",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Alternate air is read with the Position unit, for engines 1 to 4.
                simConnect.AddToDataDefinition(first, "RECIP ENG ALTERNATE AIR POSITION:1", "Position",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG ALTERNATE AIR POSITION:2", "Position",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG ALTERNATE AIR POSITION:3", "Position",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG ALTERNATE AIR POSITION:4", "Position",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Coolant reservoir levels for engines 1 to 4, in percent.
                simConnect.AddToDataDefinition(first, "RECIP ENG COOLANT RESERVOIR PERCENT:1", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG COOLANT RESERVOIR PERCENT:2", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG COOLANT RESERVOIR PERCENT:3", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG COOLANT RESERVOIR PERCENT:4", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // From here the piston temperatures use Celsius: turbine inlet, cylinder head,
                // radiator and carburetor, each for engines 1 to 4.
                simConnect.AddToDataDefinition(first, "RECIP ENG TURBINE INLET TEMPERATURE:1", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG TURBINE INLET TEMPERATURE:2", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG TURBINE INLET TEMPERATURE:3", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG TURBINE INLET TEMPERATURE:4", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Cylinder head temperatures for engines 1 to 4, in Celsius.
                simConnect.AddToDataDefinition(first, "RECIP ENG CYLINDER HEAD TEMPERATURE:1", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG CYLINDER HEAD TEMPERATURE:2", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG CYLINDER HEAD TEMPERATURE:3", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG CYLINDER HEAD TEMPERATURE:4", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Radiator temperatures for engines 1 to 4, in Celsius.
                simConnect.AddToDataDefinition(first, "RECIP ENG RADIATOR TEMPERATURE:1", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG RADIATOR TEMPERATURE:2", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG RADIATOR TEMPERATURE:3", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG RADIATOR TEMPERATURE:4", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Piston fuel flow for engines 1 to 4, in pounds per hour, not gallons.
                simConnect.AddToDataDefinition(first, "RECIP ENG FUEL FLOW:1", "Pounds per hour",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG FUEL FLOW:2", "Pounds per hour",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG FUEL FLOW:3", "Pounds per hour",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP ENG FUEL FLOW:4", "Pounds per hour",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Carburetor temperatures for engines 1 to 4, in Celsius.
                simConnect.AddToDataDefinition(first, "RECIP CARBURETOR TEMPERATURE:1", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP CARBURETOR TEMPERATURE:2", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP CARBURETOR TEMPERATURE:3", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP CARBURETOR TEMPERATURE:4", "Celsius",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The mixture ratio is a plain ratio for engines 1 to 4.
                simConnect.AddToDataDefinition(first, "RECIP MIXTURE RATIO:1", "Ratio",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP MIXTURE RATIO:2", "Ratio",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP MIXTURE RATIO:3", "Ratio",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "RECIP MIXTURE RATIO:4", "Ratio",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Corrected N1 for engines 1 to 4, in percent. It is kept apart from the
                // uncorrected N1 values above.
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N1:1", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N1:2", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N1:3", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N1:4", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Corrected N2 for engines 1 to 4, in percent.
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N2:1", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N2:2", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N2:3", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N2:4", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Turbine corrected fuel flow for engines 1 to 4, in pounds per hour, the same
                // unit as the piston fuel flow.
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED FF:1", "Pounds per hour",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED FF:2", "Pounds per hour",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED FF:3", "Pounds per hour",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED FF:4", "Pounds per hour",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The maximum torque share for engines 1 to 4, in percent.
                simConnect.AddToDataDefinition(first, "TURB ENG MAX TORQUE PERCENT:1", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG MAX TORQUE PERCENT:2", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG MAX TORQUE PERCENT:3", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG MAX TORQUE PERCENT:4", "Percent",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Turbine pressure ratio for engines 1 to 4, as a plain ratio.
                simConnect.AddToDataDefinition(first, "TURB ENG PRESSURE RATIO:1", "Ratio",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG PRESSURE RATIO:2", "Ratio",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG PRESSURE RATIO:3", "Ratio",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG PRESSURE RATIO:4", "Ratio",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Inter-turbine temperature for engines 1 to 4 is in Rankine, like the exhaust gas
                // and oil temperatures, not Celsius.
                simConnect.AddToDataDefinition(first, "TURB ENG ITT:1", "Rankine",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG ITT:2", "Rankine",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG ITT:3", "Rankine",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "TURB ENG ITT:4", "Rankine",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Engine fire flags for engines 1 to 4, as Bool ints.
                simConnect.AddToDataDefinition(first, "ENG ON FIRE:1", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "ENG ON FIRE:2", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "ENG ON FIRE:3", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "ENG ON FIRE:4", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Percent over 100 expresses a percentage as a fraction, so 0.25 stands for 25%.
                // Scale by 100 before showing it beside the plain percent fields.
                simConnect.AddToDataDefinition(first, "WING FLEX PCT:1", "Percent over 100",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "WING FLEX PCT:2", "Percent over 100",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The same eleven tanks as the level block above, now in gallons and in the same
                // order. The level and the quantity of each tank sit far apart in T.
                simConnect.AddToDataDefinition(first, "FUEL TANK CENTER QUANTITY", "Gallons",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK CENTER2 QUANTITY", "Gallons",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK CENTER3 QUANTITY", "Gallons",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK LEFT MAIN QUANTITY", "Gallons",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK LEFT AUX QUANTITY", "Gallons",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK LEFT TIP QUANTITY", "Gallons",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK RIGHT MAIN QUANTITY", "Gallons",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK RIGHT AUX QUANTITY", "Gallons",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK RIGHT TIP QUANTITY", "Gallons",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK EXTERNAL1 QUANTITY", "Gallons",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "FUEL TANK EXTERNAL2 QUANTITY", "Gallons",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Body-axis velocities are in meters per second, in the order Z, X, Y, not X, Y,
                // Z. T's fields must follow that same order.
                simConnect.AddToDataDefinition(first, "VELOCITY BODY Z", "Meters per second",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "VELOCITY BODY X", "Meters per second",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "VELOCITY BODY Y", "Meters per second",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // World-axis velocities, also in meters per second and also in the order Z, X, Y.
                simConnect.AddToDataDefinition(first, "VELOCITY WORLD Z", "Meters per second",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "VELOCITY WORLD X", "Meters per second",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "VELOCITY WORLD Y", "Meters per second",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Body rotation rates in radians per second, again in the order Z, X, Y.
                simConnect.AddToDataDefinition(first, "ROTATION VELOCITY BODY Z", "Radians per second",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "ROTATION VELOCITY BODY X", "Radians per second",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "ROTATION VELOCITY BODY Y", "Radians per second",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // True airspeed in knots. A raw version of it is read again near the end of the
                // list.
                simConnect.AddToDataDefinition(first, "AIRSPEED TRUE", "Knots",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Vertical speed is in feet per second, so 10 ft/s equals 600 ft/min on a climb
                // indicator.
                simConnect.AddToDataDefinition(first, "VERTICAL SPEED", "Feet per second",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The rotor clutch and governor switch positions are Bool ints.
                simConnect.AddToDataDefinition(first, "ROTOR CLUTCH SWITCH POS", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "ROTOR GOV SWITCH POS", "Bool",
                    SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Wheel speeds are in RPM, in the order right, left, center.
                simConnect.AddToDataDefinition(first, "RIGHT WHEEL RPM", "Rpm",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "LEFT WHEEL RPM", "Rpm",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "CENTER WHEEL RPM", "Rpm",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // GEAR IS ON GROUND is delivered as a number in a double, unlike SIM ON GROUND
                // above, which is an int.
                simConnect.AddToDataDefinition(first, "GEAR IS ON GROUND", "Number",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The raw true airspeed in knots, kept as a separate field from the value read
                // above.
                simConnect.AddToDataDefinition(first, "AIRSPEED TRUE RAW", "Knots",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // The AI desired speed in knots is the last entry, so it fills the final field of
                // the layout T has to match.
                simConnect.AddToDataDefinition(first, "AI DESIRED SPEED", "Knots",
                    SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            }
        }
    }
}
