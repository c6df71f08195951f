/*
 * Builds one SimConnect client data definition, identified by the enum value passed as first, from
 * a long fixed list of aircraft simulation variables: controls, position and attitude, gear, fuel,
 * radios, lights, readings for up to four engines, body and world motion, and rotor switches. Each
 * AddToDataDefinition call appends one variable, so the order of calls fixes the order and size of
 * the fields in every data block the simulator later returns for that definition. The struct type
 * T is registered against the same ID and must mirror that sequence field by field. The method
 * uses the class's shared simConnect and isConnectedToSimEngine members, so it runs after a
 * connection is opened and before any data request that uses first.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {

        /// <summary>
        /// Every entry goes into the same definition, first, with an epsilon of 0.0f and
        /// SIMCONNECT_UNUSED as the datum ID. An epsilon of zero means any change in a value counts
        /// as a change when a request asks only for changed data. The unused datum ID means the
        /// block is read as plain fields in order, not as tagged ones. A second call with the same
        /// first would add the whole list to that definition again.
        /// </summary>
        public void RegisterDataDefineVarDefaultAircraftCustomV1<T>(Enum first, Enum selection, Type filter)
        {
            if (isConnectedToSimEngine || simConnect != null)
            {
                // The first thirteen entries, up to and including the true heading, are all
                // FLOAT64. They arrive as 13 doubles, 13 × 8 = 104 bytes, before the first 32-bit
                // integer. Yoke Y comes before yoke X, so T's first field receives Y and its
                // second receives X; swapping those two fields in T would silently exchange the
                // two yoke axes.
                simConnect.AddToDataDefinition(first, "YOKE Y POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "YOKE X POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // RUDDER PEDAL POSITION reads the pilot's pedal input, and the next entries read
                // the rudder, elevator and aileron surfaces. T therefore holds input and surface
                // values as separate fields next to each other.
                simConnect.AddToDataDefinition(first, "RUDDER PEDAL POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RUDDER POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "AILERON POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Elevator trim is requested in radians, not in the "Position" units used above,
                // so T holds an angle. A trim of 0.05 arrives as 0.05 rad, about 2.9 degrees, not
                // as a fraction of travel.
                simConnect.AddToDataDefinition(first, "ELEVATOR TRIM POSITION", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Latitude and longitude arrive as plain degree doubles. North and east are
                // positive, so a position in the western hemisphere has a negative longitude
                // field.
                simConnect.AddToDataDefinition(first, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // This altitude is measured from sea level. PLANE ALT ABOVE GROUND, further down,
                // gives height over the terrain in the same unit. On a runway at 430 ft elevation,
                // this field reads about 430 and that one reads close to 0.
                simConnect.AddToDataDefinition(first, "Plane Altitude", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Pitch and bank are converted to degrees by the units string. With "Radians"
                // here, T would receive values about 57.3 times smaller in the same fields, and
                // every consumer would need to change with it.
                simConnect.AddToDataDefinition(first, "Plane Pitch Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "Plane Bank Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // True heading is referenced to true north, not magnetic north. The value is a
                // degree double, like the pitch and bank fields before it.
                simConnect.AddToDataDefinition(first, "Plane Heading Degrees True", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // This is the first 32-bit integer in the block. "Bool" units give 0 or 1, and
                // INT32 makes the field 4 bytes wide, so T needs an int at this position. A C#
                // bool or a double here would shift every later field out of place.
                simConnect.AddToDataDefinition(first, "GEAR HANDLE POSITION", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The parking brake uses the unit "number" with FLOAT64. Unlike the Bool entries
                // around it, it arrives in T as a double.
                simConnect.AddToDataDefinition(first, "BRAKE PARKING POSITION", "number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // "Percent" units run from 0 to 100, so a half-deployed spoiler handle reads 50.0,
                // not 0.5. The wing flex entries further down use "Percent over 100" and would
                // give 0.5 for the same position.
                simConnect.AddToDataDefinition(first, "SPOILERS HANDLE POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // This run of entries gives each tank's fill as a percentage of its capacity. The
                // QUANTITY entries further down report the same tanks in gallons, in the same
                // order. A 40-gallon tank holding 10 gallons reads 25.0 here and 10.0 there.
                simConnect.AddToDataDefinition(first, "FUEL TANK CENTER LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK CENTER2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK CENTER3 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK LEFT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK LEFT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK LEFT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK RIGHT MAIN LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK RIGHT AUX LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK RIGHT TIP LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK EXTERNAL1 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK EXTERNAL2 LEVEL", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // TITLE passes null as its units and uses STRING256, a fixed 256-byte text field.
                // T must declare a string marshaled with a fixed size of 256 at this position. A
                // string without a fixed size would break the offsets of every field that follows.
                simConnect.AddToDataDefinition(first, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // This height is measured over the terrain below the aircraft. It pairs with the
                // sea-level altitude near the top of the list.
                simConnect.AddToDataDefinition(first, "PLANE ALT ABOVE GROUND", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // FLAPS HANDLE PERCENT gives the handle's travel from 0 to 100. FLAPS HANDLE
                // INDEX, further down, gives the detent number for the same handle.
                simConnect.AddToDataDefinition(first, "FLAPS HANDLE PERCENT", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // SIM ON GROUND is delivered as a 4-byte int. It reads 1 while the aircraft rests
                // on the ground and 0 in flight.
                simConnect.AddToDataDefinition(first, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Each gear leg reports its own extension in percent. A fully retracted leg reads
                // 0, a fully extended leg reads 100, and a leg halfway through its travel reads
                // about 50.0.
                simConnect.AddToDataDefinition(first, "GEAR LEFT POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GEAR RIGHT POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GEAR CENTER POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // EXIT OPEN uses zero-based instance numbers, from :0 to :3. Four exits are
                // therefore read as four separate percent fields, in that order.
                simConnect.AddToDataDefinition(first, "EXIT OPEN:0", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "EXIT OPEN:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "EXIT OPEN:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "EXIT OPEN:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The flap detent comes as a FLOAT64 "number", so T receives an integral count as
                // a double. Index 0 is the retracted position, and the second detent reads 2.0.
                simConnect.AddToDataDefinition(first, "FLAPS HANDLE INDEX", "number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "SPOILERS ARMED", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // "Frequency BCD16" packs four decimal digits into 16 bits as binary-coded
                // decimal, and FLOAT64 delivers that code as a double. The field must be unpacked
                // four bits at a time, one decimal digit per group, before it can be used as a
                // frequency.
                simConnect.AddToDataDefinition(first, "ADF FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "ADF FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The standby ADF frequencies use Hz instead of BCD16. A 345 kHz station reads
                // 345000.0 directly, with no unpacking.
                simConnect.AddToDataDefinition(first, "ADF STANDBY FREQUENCY:1", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "ADF STANDBY FREQUENCY:2", "Hz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TRANSPONDER CODE:1", "BCO16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "INNER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "MIDDLE MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "OUTER MARKER", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // COM frequencies also use BCD16, with the leading 1 dropped. 121.50 MHz is coded
                // as the digits 2150, which is 0x2150, so T receives 8528.0 in this field.
                simConnect.AddToDataDefinition(first, "COM ACTIVE FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "COM ACTIVE FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "COM STANDBY FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "COM STANDBY FREQUENCY:2", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // NAV frequencies use MHz, so 110.30 arrives as 110.3 with no decoding. T still
                // needs a double at this position.
                simConnect.AddToDataDefinition(first, "NAV ACTIVE FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "NAV ACTIVE FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "NAV STANDBY FREQUENCY:1", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "NAV STANDBY FREQUENCY:2", "MHz", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // NAV OBS gives the course selected on each NAV receiver, in degrees. The suffixes
                // :1 and :2 choose receivers 1 and 2.
                simConnect.AddToDataDefinition(first, "NAV OBS:1", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "NAV OBS:2", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // RegisterDataDefineStruct<T> ties the managed type T to the definition ID first.
                // When data for that definition arrives, the SimConnect managed wrapper marshals
                // the raw block into a T. T therefore has to be a struct laid out sequentially,
                // with each field matching an entry's data type in order.
                simConnect.RegisterDataDefineStruct<T>(first);


                //concord stuff
                simConnect.AddToDataDefinition(first, "CONCORDE VISOR NOSE HANDLE", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);


                //lights:
                simConnect.AddToDataDefinition(first, "LIGHT STROBE", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Each light is a separate Bool sent as INT32. The ten lights from strobe to cabin
                // take ten consecutive 4-byte ints, so T needs one int per light, with strobe
                // first and cabin last.
                simConnect.AddToDataDefinition(first, "LIGHT PANEL", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "LIGHT LANDING", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "LIGHT TAXI", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "LIGHT BEACON", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "LIGHT NAV", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "LIGHT LOGO", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "LIGHT WING", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "LIGHT RECOGNITION", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "LIGHT CABIN", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);


                //engines
                simConnect.AddToDataDefinition(first, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The suffixes :1 to :4 on engine variables are engine numbers. Engine 1's
                // propeller, mixture, RPM, combustion, starter, generator and throttle entries
                // come first. After that the list is grouped by variable, so one engine's fields
                // are spread across the block rather than kept together.
                simConnect.AddToDataDefinition(first, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // This list reads propeller RPM for engine 1 only. The unit "Rpm" gives
                // revolutions per minute as a double.
                simConnect.AddToDataDefinition(first, "PROP RPM:1", "Rpm", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG COMBUSTION:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG STARTER:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Throttle levers 1 to 4 are read in percent. The number of fields comes from this
                // list, not from the loaded aircraft, so T keeps four throttle fields whatever the
                // aircraft's engine count.
                simConnect.AddToDataDefinition(first, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // N1 and N2 are given in percent. A reading of 85.0 means 85 percent. The four N1
                // fields come first, then the four N2 fields.
                simConnect.AddToDataDefinition(first, "TURB ENG N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Combustion for engines 2 to 4 is read here. Engine 1's combustion flag sits near
                // the start of the engine section, so in T it is not next to these three ints.
                simConnect.AddToDataDefinition(first, "GENERAL ENG COMBUSTION:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG COMBUSTION:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG COMBUSTION:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The mixture and propeller levers for engines 2 to 4 follow the same pattern.
                // Engine 1's lever entries sit at the top of the engine section, not in these
                // runs.
                simConnect.AddToDataDefinition(first, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG PROPELLER LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG PROPELLER LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Exhaust gas temperature uses Rankine, an absolute scale with Fahrenheit-sized
                // degrees. Subtract 459.67 to get Fahrenheit, so a reading of 1660 is about 1200
                // °F.
                simConnect.AddToDataDefinition(first, "GENERAL ENG EXHAUST GAS TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG EXHAUST GAS TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG EXHAUST GAS TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG EXHAUST GAS TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Starters are read in the order engine 3, engine 4, engine 2. T's three fields at
                // this position must follow that order. Engine 1's starter sits near the start of
                // the engine section.
                simConnect.AddToDataDefinition(first, "GENERAL ENG STARTER:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG STARTER:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG STARTER:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Oil temperature is also in Rankine, so 0 °C arrives as 491.67. A converter must
                // not treat these fields like the Celsius temperatures further down.
                simConnect.AddToDataDefinition(first, "GENERAL ENG OIL TEMPERATURE:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG OIL TEMPERATURE:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG OIL TEMPERATURE:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG OIL TEMPERATURE:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG GENERATOR ACTIVE:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG GENERATOR ACTIVE:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG GENERATOR ACTIVE:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Fuel pressure for each engine comes in pounds per square inch, as a double.
                simConnect.AddToDataDefinition(first, "GENERAL ENG FUEL PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG FUEL PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG FUEL PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "GENERAL ENG FUEL PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Cowl flap position for each engine is read in percent, from 0 to 100.
                simConnect.AddToDataDefinition(first, "RECIP ENG COWL FLAP POSITION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG COWL FLAP POSITION:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG COWL FLAP POSITION:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG COWL FLAP POSITION:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The primer state for each engine is a Bool sent as INT32. That gives four more
                // 4-byte int fields in T, between the cowl flap doubles and the manifold pressure
                // doubles.
                simConnect.AddToDataDefinition(first, "RECIP ENG PRIMER:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG PRIMER:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG PRIMER:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG PRIMER:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Manifold pressure is requested in psi rather than inches of mercury. Standard
                // sea-level pressure reads about 14.7 here, which is the same as 29.92 inHg.
                simConnect.AddToDataDefinition(first, "RECIP ENG MANIFOLD PRESSURE:1", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG MANIFOLD PRESSURE:2", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG MANIFOLD PRESSURE:3", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG MANIFOLD PRESSURE:4", "Psi", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Alternate air uses "Position" units, like the yoke and control surfaces at the
                // top of the list.
                simConnect.AddToDataDefinition(first, "RECIP ENG ALTERNATE AIR POSITION:1", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG ALTERNATE AIR POSITION:2", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG ALTERNATE AIR POSITION:3", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG ALTERNATE AIR POSITION:4", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Coolant reservoir level is read as a percentage for each engine.
                simConnect.AddToDataDefinition(first, "RECIP ENG COOLANT RESERVOIR PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG COOLANT RESERVOIR PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG COOLANT RESERVOIR PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG COOLANT RESERVOIR PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The turbine inlet, cylinder head and radiator temperatures use Celsius, unlike
                // the Rankine fields above. 100 °C reads 100.0 in these fields but would read
                // 671.67 in a Rankine field, so each field needs its own conversion.
                simConnect.AddToDataDefinition(first, "RECIP ENG TURBINE INLET TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG TURBINE INLET TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG TURBINE INLET TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG TURBINE INLET TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG CYLINDER HEAD TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG CYLINDER HEAD TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG CYLINDER HEAD TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG CYLINDER HEAD TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG RADIATOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG RADIATOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG RADIATOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG RADIATOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Fuel flow is in pounds per hour. A reading of 60 means one pound per minute.
                simConnect.AddToDataDefinition(first, "RECIP ENG FUEL FLOW:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG FUEL FLOW:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG FUEL FLOW:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP ENG FUEL FLOW:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Carburetor temperature is in Celsius, so it matches the other Celsius fields and
                // not the Rankine ones.
                simConnect.AddToDataDefinition(first, "RECIP CARBURETOR TEMPERATURE:1", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP CARBURETOR TEMPERATURE:2", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP CARBURETOR TEMPERATURE:3", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP CARBURETOR TEMPERATURE:4", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Mixture ratio uses "Ratio" units, a plain dimensionless double for each engine.
                simConnect.AddToDataDefinition(first, "RECIP MIXTURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP MIXTURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP MIXTURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "RECIP MIXTURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Corrected N1 and N2 are given in percent, like the uncorrected N1 and N2 fields
                // earlier. They are separate fields at a different place in T.
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N1:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N1:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N1:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N1:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N2:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N2:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N2:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED N2:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Corrected fuel flow uses pounds per hour, the same unit as the fuel flow entries
                // above.
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED FF:1", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED FF:2", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED FF:3", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG CORRECTED FF:4", "Pounds per hour", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Maximum torque is given as a percentage for each engine.
                simConnect.AddToDataDefinition(first, "TURB ENG MAX TORQUE PERCENT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG MAX TORQUE PERCENT:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG MAX TORQUE PERCENT:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG MAX TORQUE PERCENT:4", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Pressure ratio is a dimensionless double for each engine, given in "Ratio"
                // units.
                simConnect.AddToDataDefinition(first, "TURB ENG PRESSURE RATIO:1", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG PRESSURE RATIO:2", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG PRESSURE RATIO:3", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG PRESSURE RATIO:4", "Ratio", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Interstage turbine temperature is in Rankine, like exhaust gas and oil
                // temperature. Subtract 459.67 to get Fahrenheit.
                simConnect.AddToDataDefinition(first, "TURB ENG ITT:1", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG ITT:2", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG ITT:3", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "TURB ENG ITT:4", "Rankine", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The engine fire flags are Bools sent as INT32, giving four consecutive 4-byte
                // ints, one per engine.
                simConnect.AddToDataDefinition(first, "ENG ON FIRE:1", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "ENG ON FIRE:2", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "ENG ON FIRE:3", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "ENG ON FIRE:4", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);



                //WINGS FLEX
                //WING FLEX PCT
                simConnect.AddToDataDefinition(first, "WING FLEX PCT:1", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // "Percent over 100" scales the value to the range 0 to 1, so 50 percent flex
                // reads 0.5. The suffixes :1 and :2 give two separate fields.
                simConnect.AddToDataDefinition(first, "WING FLEX PCT:2", "Percent over 100", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                //fuel system
                simConnect.AddToDataDefinition(first, "FUEL TANK CENTER QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Tank quantities are in gallons, in the same tank order as the percentage levels
                // near the top of the list. Capacity can be derived from a pair of fields: 10
                // gallons at 25 percent means a 40-gallon tank.
                simConnect.AddToDataDefinition(first, "FUEL TANK CENTER2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK CENTER3 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK LEFT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK LEFT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK LEFT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK RIGHT MAIN QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK RIGHT AUX QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK RIGHT TIP QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK EXTERNAL1 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "FUEL TANK EXTERNAL2 QUANTITY", "Gallons", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Body velocities are in metres per second along the aircraft's own axes: Z
                // longitudinal, X lateral, Y vertical. They are read in the order Z, X, Y, so T's
                // three fields follow that order. 100 m/s is about 194 knots.
                simConnect.AddToDataDefinition(first, "VELOCITY BODY Z", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "VELOCITY BODY X", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "VELOCITY BODY Y", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // World velocities use the same unit along axes fixed to the earth: Z north, X
                // east, Y up. Their Z, X, Y order again sets T's field order.
                simConnect.AddToDataDefinition(first, "VELOCITY WORLD Z", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "VELOCITY WORLD X", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "VELOCITY WORLD Y", "Meters per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // Accelerations are in metres per second squared, world axes first and then body
                // axes, each in Z, X, Y order. 9.81 in a field means about 1 g.
                simConnect.AddToDataDefinition(first, "ACCELERATION WORLD Z", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "ACCELERATION WORLD X", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "ACCELERATION WORLD Y", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "ACCELERATION BODY Z", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "ACCELERATION BODY X", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "ACCELERATION BODY Y", "Meters per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);


                // Body rotation rates are in radians per second. 0.1 rad/s is about 5.7 degrees
                // per second.
                simConnect.AddToDataDefinition(first, "ROTATION VELOCITY BODY Z", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "ROTATION VELOCITY BODY X", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(first, "ROTATION VELOCITY BODY Y", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                //airspeed-vertical-velocity-turn-rotation-velocity

                simConnect.AddToDataDefinition(first, "AIRSPEED TRUE", "Knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Vertical speed is in feet per second, not per minute. A climb of 10 ft/s is 600
                // ft/min.
                simConnect.AddToDataDefinition(first, "VERTICAL SPEED", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Delta heading rate is in radians per second. A turn of 3 degrees per second
                // reads about 0.0524.
                simConnect.AddToDataDefinition(first, "DELTA HEADING RATE", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                simConnect.AddToDataDefinition(first, "AIRSPEED TRUE CALIBRATE", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);


                //helicopter settings:

                simConnect.AddToDataDefinition(first, "ROTOR CLUTCH SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The rotor clutch and governor switch positions are Bools sent as INT32. They are
                // the last two entries, so T ends with two ints.
                simConnect.AddToDataDefinition(first, "ROTOR GOV SWITCH POS", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

           }
        }
    }
}
