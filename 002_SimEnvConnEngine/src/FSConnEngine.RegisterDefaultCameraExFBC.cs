/*
 * Builds one SimConnect data definition, identified by the enum passed as res, that lists aircraft
 * position, attitude, controls, fuel, radios, lights, engine readings for up to four engines, and
 * body and world motion. It then binds that definition to the caller's struct type T. Each
 * AddToDataDefinition call appends one simulation variable with its unit and wire type, so the
 * call order is the order of the values in every data block later returned for res. The method
 * relies on a SimConnect object already created on this class. Requesting the data and reading it
 * into T happen outside this method; this method only describes the layout.
 */
using System;
using System.Xml.Linq;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
       
        
        /// <summary>
        /// Adds the default aircraft data definitions to a previously initialized SimConnect object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="res"></param>
        /// <param name="vis"></param>
        /// <param name="role"></param>
        public  void RegisterDataDefineVarDefaultAircraftCameraExFBC<T>(Enum res, Enum vis, Type role)
        {
            // The body runs when either the connection flag is set or the simConnect field holds
            // an object. When neither is true the method returns with nothing added to res. Every
            // call below goes through this same simConnect instance, so the definition belongs to
            // that connection's session.
            if (this.isConnectedToSimEngine == true || this.simConnect != null)
            {
                #region heavy dependent code(NO touch) 
                //Plane Position Lat-Lon-Alt; Pitch-Bank-Heading(AHRS); exclude more than 1 pos source varaibles. 
                simConnect.AddToDataDefinition(res, "Plane Latitude", "degrees",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Together with latitude just above, longitude arrives in degrees as FLOAT64,
                // which maps to a C# double. The fields of T must be doubles in this same
                // sequence; if one is missing or has the wrong type, every later field is read
                // from the wrong byte offset.
                simConnect.AddToDataDefinition(res, "Plane Longitude", "degrees",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Every call passes 0.0f as epsilon and SIMCONNECT_UNUSED as the datum id. The
                // epsilon only matters when data is requested on change. The unused datum id means
                // values are identified by their position in the block rather than by a tag.
                // Altitude is in feet, so 1000.0 here is about 304.8 metres.
                simConnect.AddToDataDefinition(res, "Plane Altitude", "Feet",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Pitch, bank and true heading complete the attitude group, all in degrees as
                // doubles. They sit directly after altitude in T.
                simConnect.AddToDataDefinition(res, "Plane Pitch Degrees", "degrees",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "Plane Bank Degrees", "degrees",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "Plane Heading Degrees True", "degrees",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // A "Bool" unit sent as INT32 arrives as a 4-byte integer holding 0 or 1, so its
                // field in T must be an int, not a bool or double. Because INT32 and FLOAT64
                // entries are mixed throughout, each field type in T has to be checked against its
                // own call.
                simConnect.AddToDataDefinition(res, "GEAR HANDLE POSITION", "Bool",
             SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The parking brake is read with the unit "number" as a FLOAT64. Its field is
                // therefore a double, even though the gear handle entry just before it is an int.
                simConnect.AddToDataDefinition(res, "BRAKE PARKING POSITION", "number",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // "Percent" units run 0 to 100, so a spoiler handle at half travel reads 50.0, not
                // 0.5.
                simConnect.AddToDataDefinition(res, "SPOILERS HANDLE POSITION", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Fuel levels from here through the second external tank are percentages, in this
                // tank order: centre, centre 2, centre 3, left main, left aux, left tip, right
                // main, right aux, right tip, external 1, external 2. The gallon quantities near
                // the end of the list use the same tank order.
                simConnect.AddToDataDefinition(res, "FUEL TANK CENTER LEVEL", "Percent",
            SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "FUEL TANK CENTER2 LEVEL", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "FUEL TANK CENTER3 LEVEL", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "FUEL TANK LEFT MAIN LEVEL", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "FUEL TANK LEFT AUX LEVEL", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "FUEL TANK LEFT TIP LEVEL", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "FUEL TANK RIGHT MAIN LEVEL", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "FUEL TANK RIGHT AUX LEVEL", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "FUEL TANK RIGHT TIP LEVEL", "Percent",
            SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "FUEL TANK EXTERNAL1 LEVEL", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "FUEL TANK EXTERNAL2 LEVEL", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // TITLE is a string variable, so it takes a null unit and the STRING256 type,
                // which fills a fixed 256-byte slot in the block. Its field in T must be
                // marshalled as a fixed-length string of size 256, or every field after it is
                // misaligned.
                simConnect.AddToDataDefinition(res, "TITLE", null,
             SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The flaps handle percent runs 0 to 100 as a double. The flaps handle index
                // further down reports the same handle as a detent number instead.
                simConnect.AddToDataDefinition(res, "FLAPS HANDLE PERCENT", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // SIM ON GROUND is an INT32 flag: 1 while on the ground, 0 while airborne.
                simConnect.AddToDataDefinition(res, "SIM ON GROUND", "Bool",
             SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "INNER MARKER", "Bool",
             SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Gear positions for the left, right and centre legs are percentages in doubles,
                // so a fully travelled leg reads 100.0.
                simConnect.AddToDataDefinition(res, "GEAR LEFT POSITION", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "GEAR RIGHT POSITION", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "GEAR CENTER POSITION", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // EXIT OPEN takes an index after the colon, so these four entries read exits 0 to
                // 3 as separate percentages, one double field each.
                simConnect.AddToDataDefinition(res, "EXIT OPEN:0", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "EXIT OPEN:1", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "EXIT OPEN:2", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "EXIT OPEN:3", "Percent",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The flaps handle index is requested as a FLOAT64 number, so a detent of 2
                // arrives as 2.0 in a double field, not as an int.
                simConnect.AddToDataDefinition(res, "FLAPS HANDLE INDEX", "number",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Spoilers armed is an INT32 flag. The spoiler handle position earlier in the list
                // is a double percentage instead.
                simConnect.AddToDataDefinition(res, "SPOILERS ARMED", "Bool",
             SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // "Frequency BCD16" packs the frequency digits as binary-coded decimal, one digit
                // per four bits, delivered here inside a FLOAT64. The value must be unpacked digit
                // by digit rather than read as a plain number. The ADF standby entries that follow
                // use "Hz", so the active and standby values of the same receiver arrive in
                // different forms.
                simConnect.AddToDataDefinition(res, "ADF FREQUENCY:1", "Frequency BCD16",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "ADF FREQUENCY:2", "Frequency BCD16",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "ADF STANDBY FREQUENCY:1", "Hz",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "ADF STANDBY FREQUENCY:2", "Hz",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // BCO16 packs each octal squawk digit into four bits. A code of 7000 therefore
                // arrives as 0x7000, which is 28672.0 in the double field.
                simConnect.AddToDataDefinition(res, "TRANSPONDER CODE:1", "BCO16",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "INNER MARKER", "Bool",
             SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Middle and outer marker flags are INT32 values of 0 or 1, continuing the run of
                // int fields that starts just above.
                simConnect.AddToDataDefinition(res, "MIDDLE MARKER", "Bool",
             SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "OUTER MARKER", "Bool",
             SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // COM active and standby frequencies for radios 1 and 2 are BCD16 values with the
                // leading 1 not stored. For example, 121.50 MHz keeps the digits 2150 as 0x2150,
                // so the double holds 8528.0.
                simConnect.AddToDataDefinition(res, "COM ACTIVE FREQUENCY:1", "Frequency BCD16",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "COM ACTIVE FREQUENCY:2", "Frequency BCD16",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "COM STANDBY FREQUENCY:1", "Frequency BCD16",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "COM STANDBY FREQUENCY:2", "Frequency BCD16",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // NAV frequencies requested in MHz come back as plain decimals such as 110.5.
                // Unlike the BCD-packed COM entries above, they need no unpacking.
                simConnect.AddToDataDefinition(res, "NAV ACTIVE FREQUENCY:1", "MHz",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "NAV ACTIVE FREQUENCY:2", "MHz",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "NAV STANDBY FREQUENCY:1", "MHz",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "NAV STANDBY FREQUENCY:2", "MHz",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // NAV OBS for receivers 1 and 2 is the selected course in degrees, as two doubles.
                simConnect.AddToDataDefinition(res, "NAV OBS:1", "Degrees",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simConnect.AddToDataDefinition(res, "NAV OBS:2", "Degrees",
             SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// RegisterDataDefineStruct binds the definition id res to T, so each block
				// received for res is marshalled into a T. The definition keeps growing after this
				// call, and values are laid out in call order. T's fields therefore follow the
				// whole list: the entries added above, then every entry added below.
				simConnect.RegisterDataDefineStruct<T>(res);

			// The visor and nose handle is read with the unit "Position" as a double. The light
			// entries from strobe through cabin that follow are all INT32 flags.
			simConnect.AddToDataDefinition(res, "CONCORDE VISOR NOSE HANDLE", "Position",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "LIGHT STROBE", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "LIGHT PANEL", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "LIGHT LANDING", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "LIGHT TAXI", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "LIGHT BEACON", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Nav, logo, wing, recognition and cabin lights continue the same 0-or-1 int fields.
			simConnect.AddToDataDefinition(res, "LIGHT NAV", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);							
			simConnect.AddToDataDefinition(res, "LIGHT LOGO", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "LIGHT WING", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "LIGHT RECOGNITION", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "LIGHT CABIN", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Engine 1's propeller lever, mixture lever, prop RPM, combustion, starter and
			// generator entries come first. The same variables for engines 2 to 4 appear in later
			// groups, so one engine's fields in T are not contiguous.
			simConnect.AddToDataDefinition(res, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Prop RPM is a double in revolutions per minute; a cruising propeller might read
			// 2400.0.
			simConnect.AddToDataDefinition(res, "PROP RPM:1", "Rpm",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG COMBUSTION:1", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG STARTER:1", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG GENERATOR ACTIVE:1", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Throttle lever positions for engines 1 to 4 are percentages, 0 to 100, in four
			// consecutive double fields.
			simConnect.AddToDataDefinition(res, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// N1 and then N2 for turbine engines 1 to 4 are percentages, giving eight consecutive
			// doubles.
			simConnect.AddToDataDefinition(res, "TURB ENG N1:1", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG N1:2", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG N1:3", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG N1:4", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG N2:1", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG N2:2", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG N2:3", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG N2:4", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Combustion flags for engines 2 to 4 follow here, apart from engine 1's flag, which
			// sits in the earlier group with its starter.
			simConnect.AddToDataDefinition(res, "GENERAL ENG COMBUSTION:2", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG COMBUSTION:3", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG COMBUSTION:4", "Bool",
												SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Mixture and propeller lever positions for engines 2 to 4 continue the engine 1
			// entries listed earlier, in the same percent scale.
			simConnect.AddToDataDefinition(res, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG PROPELLER LEVER POSITION:3", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG PROPELLER LEVER POSITION:4", "Percent",
												SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Exhaust gas temperature is in Rankine. To get Celsius, multiply by 5/9 and subtract
			// 273.15; for example, 1000 °R becomes about 555.6 K, or about 282.4 °C.
			simConnect.AddToDataDefinition(res, "GENERAL ENG EXHAUST GAS TEMPERATURE:1", "Rankine",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG EXHAUST GAS TEMPERATURE:2", "Rankine",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG EXHAUST GAS TEMPERATURE:3", "Rankine",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG EXHAUST GAS TEMPERATURE:4", "Rankine",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// The starter flags here run in the order 3, 4, 2. The three matching int fields in T
			// must keep that order, not numeric order.
			simConnect.AddToDataDefinition(res, "GENERAL ENG STARTER:3", "Bool",
									SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG STARTER:4", "Bool",
									SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG STARTER:2", "Bool",
									SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Oil temperatures are also in Rankine: 1100 °R is about 611.1 K, or about 338 °C.
			simConnect.AddToDataDefinition(res, "GENERAL ENG OIL TEMPERATURE:1", "Rankine",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG OIL TEMPERATURE:2", "Rankine",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG OIL TEMPERATURE:3", "Rankine",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG OIL TEMPERATURE:4", "Rankine",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Generator flags for engines 1 to 4 are INT32 values of 0 or 1, in numeric order.
			simConnect.AddToDataDefinition(res, "GENERAL ENG GENERATOR ACTIVE:1", "Bool",
										SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG GENERATOR ACTIVE:2", "Bool",
										SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG GENERATOR ACTIVE:3", "Bool",
										SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG GENERATOR ACTIVE:4", "Bool",
										SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Fuel pressure for engines 1 to 4 is in psi, as doubles.
			simConnect.AddToDataDefinition(res, "GENERAL ENG FUEL PRESSURE:1", "Psi",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG FUEL PRESSURE:2", "Psi",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG FUEL PRESSURE:3", "Psi",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "GENERAL ENG FUEL PRESSURE:4", "Psi",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Cowl flap positions are percentages, 0 to 100, one double per engine.
			simConnect.AddToDataDefinition(res, "RECIP ENG COWL FLAP POSITION:1", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG COWL FLAP POSITION:2", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG COWL FLAP POSITION:3", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG COWL FLAP POSITION:4", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Primer state for engines 1 to 4 is INT32 0-or-1 flags, so the int fields resume here
			// among the doubles.
			simConnect.AddToDataDefinition(res, "RECIP ENG PRIMER:1", "Bool",
										SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG PRIMER:2", "Bool",
										SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG PRIMER:3", "Bool",
										SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG PRIMER:4", "Bool",
										SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Manifold pressure is requested in psi rather than inches of mercury. At about 2.036
			// inHg per psi, a reading of 14.7 equals roughly 29.9 inHg.
			simConnect.AddToDataDefinition(res, "RECIP ENG MANIFOLD PRESSURE:1", "Psi",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG MANIFOLD PRESSURE:2", "Psi",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG MANIFOLD PRESSURE:3", "Psi",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG MANIFOLD PRESSURE:4", "Psi",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Alternate air uses the unit "Position", the same unit as the visor handle above, as
			// a double per engine.
			simConnect.AddToDataDefinition(res, "RECIP ENG ALTERNATE AIR POSITION:1", "Position",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG ALTERNATE AIR POSITION:2", "Position",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG ALTERNATE AIR POSITION:3", "Position",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG ALTERNATE AIR POSITION:4", "Position",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Coolant reservoir level is a percentage, 0 to 100, for each of the four engines.
			simConnect.AddToDataDefinition(res, "RECIP ENG COOLANT RESERVOIR PERCENT:1", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG COOLANT RESERVOIR PERCENT:2", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG COOLANT RESERVOIR PERCENT:3", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG COOLANT RESERVOIR PERCENT:4", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Turbine inlet temperature is in Celsius, unlike the Rankine exhaust gas and oil
			// readings. Temperature fields in T therefore carry two different scales.
			simConnect.AddToDataDefinition(res, "RECIP ENG TURBINE INLET TEMPERATURE:1", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG TURBINE INLET TEMPERATURE:2", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG TURBINE INLET TEMPERATURE:3", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG TURBINE INLET TEMPERATURE:4", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Cylinder head temperature is also in Celsius, four doubles for engines 1 to 4.
			simConnect.AddToDataDefinition(res, "RECIP ENG CYLINDER HEAD TEMPERATURE:1", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG CYLINDER HEAD TEMPERATURE:2", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG CYLINDER HEAD TEMPERATURE:3", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG CYLINDER HEAD TEMPERATURE:4", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			
			// Radiator temperature continues the Celsius readings, one double per engine.
			simConnect.AddToDataDefinition(res, "RECIP ENG RADIATOR TEMPERATURE:1", "Celsius",
								SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG RADIATOR TEMPERATURE:2", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG RADIATOR TEMPERATURE:3", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG RADIATOR TEMPERATURE:4", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Fuel flow is in pounds per hour. At about 6 pounds per US gallon of avgas, 60.0 here
			// is about 10 gallons per hour.
			simConnect.AddToDataDefinition(res, "RECIP ENG FUEL FLOW:1", "Pounds per hour",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG FUEL FLOW:2", "Pounds per hour",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG FUEL FLOW:3", "Pounds per hour",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP ENG FUEL FLOW:4", "Pounds per hour",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Carburettor temperature is in Celsius, one double per engine.
			simConnect.AddToDataDefinition(res, "RECIP CARBURETOR TEMPERATURE:1", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP CARBURETOR TEMPERATURE:2", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP CARBURETOR TEMPERATURE:3", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP CARBURETOR TEMPERATURE:4", "Celsius",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Mixture ratio uses the unitless "Ratio", so the value is taken as delivered with no
			// scaling.
			simConnect.AddToDataDefinition(res, "RECIP MIXTURE RATIO:1", "Ratio",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP MIXTURE RATIO:2", "Ratio",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP MIXTURE RATIO:3", "Ratio",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "RECIP MIXTURE RATIO:4", "Ratio",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Corrected N1 for engines 1 to 4 is a percentage, like the raw N1 entries earlier.
			simConnect.AddToDataDefinition(res, "TURB ENG CORRECTED N1:1", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG CORRECTED N1:2", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG CORRECTED N1:3", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG CORRECTED N1:4", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Corrected N2 follows in the same percent scale, four doubles.
			simConnect.AddToDataDefinition(res, "TURB ENG CORRECTED N2:1", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG CORRECTED N2:2", "Percent",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG CORRECTED N2:3", "Percent",
								SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG CORRECTED N2:4", "Percent",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Corrected fuel flow is in pounds per hour, the same unit as the piston fuel flow
			// above.
			simConnect.AddToDataDefinition(res, "TURB ENG CORRECTED FF:1", "Pounds per hour",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG CORRECTED FF:2", "Pounds per hour",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG CORRECTED FF:3", "Pounds per hour",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG CORRECTED FF:4", "Pounds per hour",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Maximum torque percent for each engine runs 0 to 100.
			simConnect.AddToDataDefinition(res, "TURB ENG MAX TORQUE PERCENT:1", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG MAX TORQUE PERCENT:2", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG MAX TORQUE PERCENT:3", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG MAX TORQUE PERCENT:4", "Percent",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Pressure ratio uses the unitless "Ratio" for each of the four engines.
			simConnect.AddToDataDefinition(res, "TURB ENG PRESSURE RATIO:1", "Ratio",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG PRESSURE RATIO:2", "Ratio",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG PRESSURE RATIO:3", "Ratio",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG PRESSURE RATIO:4", "Ratio",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Interstage turbine temperature is in Rankine, so it needs the same conversion as
			// exhaust gas temperature: 1500 °R is about 833.3 K, or about 560 °C.
			simConnect.AddToDataDefinition(res, "TURB ENG ITT:1", "Rankine",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG ITT:2", "Rankine",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG ITT:3", "Rankine",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "TURB ENG ITT:4", "Rankine",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Engine fire state for engines 1 to 4 is INT32 0-or-1 flags.
			simConnect.AddToDataDefinition(res, "ENG ON FIRE:1", "Bool",
										SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "ENG ON FIRE:2", "Bool",
										SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "ENG ON FIRE:3", "Bool",
										SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "ENG ON FIRE:4", "Bool",
										SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// "Percent over 100" runs 0 to 1, so 0.25 here means what a plain "Percent" entry
			// would report as 25.0.
			simConnect.AddToDataDefinition(res, "WING FLEX PCT:1", "Percent over 100",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "WING FLEX PCT:2", "Percent over 100",
										SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Fuel quantities are in US gallons, in the same tank order as the percentage levels
			// near the top. Dividing a quantity by its level over 100 gives that tank's capacity:
			// 20 gallons at 50 percent means a 40-gallon tank.
			simConnect.AddToDataDefinition(res, "FUEL TANK CENTER QUANTITY", "Gallons",
								SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "FUEL TANK CENTER2 QUANTITY", "Gallons",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "FUEL TANK CENTER3 QUANTITY", "Gallons",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "FUEL TANK LEFT MAIN QUANTITY", "Gallons",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "FUEL TANK LEFT AUX QUANTITY", "Gallons",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "FUEL TANK LEFT TIP QUANTITY", "Gallons",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "FUEL TANK RIGHT MAIN QUANTITY", "Gallons",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "FUEL TANK RIGHT AUX QUANTITY", "Gallons",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "FUEL TANK RIGHT TIP QUANTITY", "Gallons",
								SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "FUEL TANK EXTERNAL1 QUANTITY", "Gallons",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "FUEL TANK EXTERNAL2 QUANTITY", "Gallons",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			//Velocity & Accelleration stuff...
			simConnect.AddToDataDefinition(res, "VELOCITY BODY Z", "Meters per second",
								SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Body velocities are requested in the order Z, X, Y, and T must follow that order
			// rather than alphabetical order. Speeds are in metres per second, so 100.0 is about
			// 194 knots.
			simConnect.AddToDataDefinition(res, "VELOCITY BODY X", "Meters per second",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "VELOCITY BODY Y", "Meters per second",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// World-frame velocities also come in the order Z, X, Y, in metres per second.
			simConnect.AddToDataDefinition(res, "VELOCITY WORLD Z", "Meters per second",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "VELOCITY WORLD X", "Meters per second",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "VELOCITY WORLD Y", "Meters per second",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// World accelerations are in metres per second squared, in the order Z, X, Y; 9.81 is
			// about one g.
			simConnect.AddToDataDefinition(res, "ACCELERATION WORLD Z", "Meters per second squared",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "ACCELERATION WORLD X", "Meters per second squared",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "ACCELERATION WORLD Y", "Meters per second squared",
								SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Body-frame accelerations repeat the Z, X, Y order in the same unit.
			simConnect.AddToDataDefinition(res, "ACCELERATION BODY Z", "Meters per second squared",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "ACCELERATION BODY X", "Meters per second squared",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "ACCELERATION BODY Y", "Meters per second squared",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// Body rotation rates are in radians per second, in the order Z, X, Y; 0.1 is about
			// 5.73 degrees per second.
			simConnect.AddToDataDefinition(res, "ROTATION VELOCITY BODY Z", "Radians per second",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "ROTATION VELOCITY BODY X", "Radians per second",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "ROTATION VELOCITY BODY Y", "Radians per second",
									SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			// The rotor clutch and governor switch flags are INT32 values and close the list. Any
			// entry appended after them needs a matching trailing field at the end of T.
			simConnect.AddToDataDefinition(res, "ROTOR CLUTCH SWITCH POS", "Bool",
									SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			simConnect.AddToDataDefinition(res, "ROTOR GOV SWITCH POS", "Bool",
									SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
			#endregion
           
		}
        }
    }
}
