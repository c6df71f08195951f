/*
 * Builds one SimConnect data definition, keyed by def, that gathers flight controls, position and
 * attitude, fuel, radios, lights, engines 1 to 4, body and world velocities, and a long run of L:
 * local variables of the loaded aircraft. Each AddToDataDefinition call appends one field in call
 * order, so the sequence of calls is the record layout the simulator uses for def. The generic
 * struct T must declare matching fields in that same order and type: double for FLOAT64, int for
 * INT32, and a 256-character fixed string for STRING256. T is bound to def partway through the
 * list, and more fields are appended under the same id after that point. The method works through
 * simConnect and isConnectedToSimEngine, both members of this partial class.
 */
using System;

namespace SimEnvConnEngine
{
	public partial class FSConnEngine : SimEnvConnEngine
	{
		/// <summary>
		/// Appends 278 fields to def on the shared simConnect client and binds T to def along the
		/// way. It returns nothing and catches nothing, so an exception raised by any SimConnect
		/// call leaves def partly built and propagates to the caller. The Enum passed as def is the
		/// definition id SimConnect files every field under, so later data requests must use the
		/// same value.
		/// </summary>
		public void RegisterDataDefineVarFenixAircraft<T>(Enum def, Enum connection, Type temp)
		{
			// The body runs when the engine reports a connection or a SimConnect client object
			// exists. When the flag is false and simConnect is null, the method returns without
			// adding anything, and def is left with no fields.
			if ((isConnectedToSimEngine || simConnect != null))
			{
				// Every call here passes a unit string, a SimConnect datatype, an epsilon of 0 and
				// uint.MaxValue as the datum id, which is SIMCONNECT_UNUSED, so fields are
				// identified only by their position in the definition. The yoke and control
				// positions come back as FLOAT64 and are read into double fields of T.
				simConnect.AddToDataDefinition(def, "YOKE Y POSITION", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "YOKE X POSITION", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RUDDER PEDAL POSITION", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RUDDER POSITION", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "ELEVATOR POSITION", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "AILERON POSITION", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// The trim position is requested in radians rather than degrees, so readers of T
				// have to convert it themselves; for example 0.1 rad is about 5.73 degrees.
				simConnect.AddToDataDefinition(def, "ELEVATOR TRIM POSITION", "Radians", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Latitude, longitude and altitude are FLOAT64, matching the trailing double
				// notes. With the seven control fields before them, every field so far is 8 bytes,
				// so after altitude the record has grown to 10 doubles, 80 bytes.
				simConnect.AddToDataDefinition(def, "Plane Latitude", "degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue); //double
				simConnect.AddToDataDefinition(def, "Plane Longitude", "degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue); //double
				simConnect.AddToDataDefinition(def, "Plane Altitude", "Feet", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue); //double
				
				// Attitude angles are requested in degrees, unlike the elevator trim above, which
				// is in radians.
				simConnect.AddToDataDefinition(def, "Plane Pitch Degrees", "degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "Plane Bank Degrees", "degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "Plane Heading Degrees True", "degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// This is the first INT32 field, so T's matching member has to be a 4-byte int
				// rather than a bool or a double. A wrong type here shifts the offset of every
				// field that follows in the record.
				simConnect.AddToDataDefinition(def, "GEAR HANDLE POSITION", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				// The parking brake is requested with the unit "number" but still as FLOAT64, so T
				// holds it as a double.
				simConnect.AddToDataDefinition(def, "BRAKE PARKING POSITION", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "SPOILERS HANDLE POSITION", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Tank levels use the Percent unit, so 50 means half of that tank's capacity; the
				// absolute amounts in gallons for the same tanks are added much later in the list.
				simConnect.AddToDataDefinition(def, "FUEL TANK CENTER LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK CENTER2 LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK CENTER3 LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK LEFT MAIN LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK LEFT AUX LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK LEFT TIP LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK RIGHT MAIN LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK RIGHT AUX LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK RIGHT TIP LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK EXTERNAL1 LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK EXTERNAL2 LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// TITLE is a string, so it takes no unit (null) and uses STRING256. T's matching
				// member has to marshal as a fixed 256-character string, or the bytes of every
				// later field will be misread.
				simConnect.AddToDataDefinition(def, "TITLE", null, Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.STRING256, 0, uint.MaxValue);
				// Flaps are read twice in this list: this call returns the handle as a percentage,
				// and the FLAPS HANDLE INDEX call further down returns the detent number.
				simConnect.AddToDataDefinition(def, "FLAPS HANDLE PERCENT", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// On-ground is an INT32 Bool, so T receives 0 or a nonzero int rather than a C#
				// bool.
				simConnect.AddToDataDefinition(def, "SIM ON GROUND", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue); //bool
				simConnect.AddToDataDefinition(def, "INNER MARKER", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				// This name is already in the list. Each repeat still appends its own FLOAT64
				// slot, so T needs a separate double for this call and for the two that follow, or
				// later offsets move.
				simConnect.AddToDataDefinition(def, "FUEL TANK RIGHT TIP LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                simConnect.AddToDataDefinition(def, "FUEL TANK RIGHT TIP LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                simConnect.AddToDataDefinition(def, "FUEL TANK RIGHT TIP LEVEL", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// The :n suffix selects the exit instance, here 0 through 3. Each instance is a
				// separate field in its own slot.
				simConnect.AddToDataDefinition(def, "EXIT OPEN:0", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                simConnect.AddToDataDefinition(def, "EXIT OPEN:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                simConnect.AddToDataDefinition(def, "EXIT OPEN:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                simConnect.AddToDataDefinition(def, "EXIT OPEN:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// The flap detent index is requested as FLOAT64 with unit "number", so a detent of
				// 2 arrives as 2.0 in a double field.
				simConnect.AddToDataDefinition(def, "FLAPS HANDLE INDEX", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Spoilers armed is an INT32 Bool and sits right after a FLOAT64, so the int
				// member in T must come exactly here.
				simConnect.AddToDataDefinition(def, "SPOILERS ARMED", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);

                // add Data Set Variables
                      simConnect.AddToDataDefinition(def, "ADF FREQUENCY:1", "Frequency BCD16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);        
                      // The second ADF active frequency uses the same BCD16 encoding as the first,
                      // delivered inside a FLOAT64. The decimal digits are packed four bits each
                      // rather than stored as a plain number.
                      simConnect.AddToDataDefinition(def, "ADF FREQUENCY:2", "Frequency BCD16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0,  uint.MaxValue);
                      // The ADF standby frequencies use Hz, not BCD16, so active and standby
                      // values arrive in different encodings; a 350 kHz standby reads as 350000.0.
                      simConnect.AddToDataDefinition(def, "ADF STANDBY FREQUENCY:1", "Hz", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);         
                      simConnect.AddToDataDefinition(def, "ADF STANDBY FREQUENCY:2", "Hz", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                simConnect.AddToDataDefinition(def, "TRANSPONDER CODE:1", "BCO16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue); 
                      // INNER MARKER also appears earlier in the list, so this call adds a second
                      // INT32 slot that T must reserve as its own int.
                      simConnect.AddToDataDefinition(def, "INNER MARKER", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);     
                      simConnect.AddToDataDefinition(def, "MIDDLE MARKER", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);        
                      simConnect.AddToDataDefinition(def, "OUTER MARKER", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
                      // COM frequencies use Frequency BCD16 inside a FLOAT64. For example, 118.30
                      // MHz is packed as the digits 1830, which is 0x1830 or 6192.0 in the double,
                      // so the value needs BCD decoding before display.
                      simConnect.AddToDataDefinition(def, "COM ACTIVE FREQUENCY:1", "Frequency BCD16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                      simConnect.AddToDataDefinition(def, "COM ACTIVE FREQUENCY:2", "Frequency BCD16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                      simConnect.AddToDataDefinition(def, "COM STANDBY FREQUENCY:1", "Frequency BCD16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                      simConnect.AddToDataDefinition(def, "COM STANDBY FREQUENCY:2", "Frequency BCD16", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                      // NAV frequencies use MHz rather than BCD16, so 110.50 MHz arrives directly
                      // as 110.5 and needs no decoding, unlike the COM fields just above.
                      simConnect.AddToDataDefinition(def, "NAV ACTIVE FREQUENCY:1", "MHz", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                      simConnect.AddToDataDefinition(def, "NAV ACTIVE FREQUENCY:2", "MHz", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                      simConnect.AddToDataDefinition(def, "NAV STANDBY FREQUENCY:1", "MHz", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                      simConnect.AddToDataDefinition(def, "NAV STANDBY FREQUENCY:2", "MHz", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                      // The OBS course for each NAV receiver comes back in degrees as a double.
                      simConnect.AddToDataDefinition(def, "NAV OBS:1", "Degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                      simConnect.AddToDataDefinition(def, "NAV OBS:2", "Degrees", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
                // T is bound to def at this point, after 58 fields have been added. The 220 calls
                // that follow keep appending to the same def, so the layout of T still has to line
                // up with every field in the list, before and after this call.
                simConnect.RegisterDataDefineStruct<T>(def);
				// From here on, fields continue under the same definition id. Their order still
				// decides where each value sits in the record read for def.
				simConnect.AddToDataDefinition(def, "CONCORDE VISOR NOSE HANDLE", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// The light switches are INT32 Bool fields, so this run of ten calls needs ten
				// consecutive int members in T.
				simConnect.AddToDataDefinition(def, "LIGHT STROBE", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "LIGHT PANEL", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "LIGHT LANDING", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "LIGHT TAXI", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
                simConnect.AddToDataDefinition(def, "LIGHT BEACON", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
                simConnect.AddToDataDefinition(def, "LIGHT NAV", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "LIGHT LOGO", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "LIGHT WING", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "LIGHT RECOGNITION", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "LIGHT CABIN", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				// The :1 suffix selects engine 1. Engine 1's propeller and mixture come before its
				// RPM and the other engines, so T follows call order, not engine order.
				simConnect.AddToDataDefinition(def, "GENERAL ENG PROPELLER LEVER POSITION:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Propeller RPM uses the Rpm unit as a double; a reading of 2400 is 2400
				// revolutions per minute.
				simConnect.AddToDataDefinition(def, "PROP RPM:1", "Rpm", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Engine 1 combustion, starter and generator are INT32 Bool values placed here.
				// The same properties for engines 2 to 4 appear much later, so these three ints
				// sit apart from their siblings in T.
				simConnect.AddToDataDefinition(def, "GENERAL ENG COMBUSTION:1", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG STARTER:1", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				// The four throttle lever positions are Percent, so full forward reads 100 and
				// idle reads 0, in engine order 1 to 4.
				simConnect.AddToDataDefinition(def, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// N1 and N2 for engines 1 to 4 are consecutive Percent doubles, eight fields in
				// all.
				simConnect.AddToDataDefinition(def, "TURB ENG N1:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG N1:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG N1:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG N1:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG N2:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG N2:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG N2:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG N2:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Combustion for engines 2 to 4 follows here, while engine 1's combustion was
				// added earlier. T's combustion members are therefore split across two places.
				simConnect.AddToDataDefinition(def, "GENERAL ENG COMBUSTION:2", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG COMBUSTION:3", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG COMBUSTION:4", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG PROPELLER LEVER POSITION:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG PROPELLER LEVER POSITION:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG PROPELLER LEVER POSITION:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Exhaust gas temperature is requested in Rankine. To get Celsius, multiply by 5/9
				// and subtract 273.15, so 1000 degrees Rankine is about 282.4 C.
				simConnect.AddToDataDefinition(def, "GENERAL ENG EXHAUST GAS TEMPERATURE:1", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG EXHAUST GAS TEMPERATURE:2", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG EXHAUST GAS TEMPERATURE:3", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG EXHAUST GAS TEMPERATURE:4", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// The starters are added in the order 3, 4, 2, with engine 1's starter earlier.
				// T's members must follow this exact order, not the engine number.
				simConnect.AddToDataDefinition(def, "GENERAL ENG STARTER:3", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG STARTER:4", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG STARTER:2", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				// Oil temperatures also use Rankine, so they need the same conversion as the
				// exhaust gas fields above before display in Celsius or Fahrenheit.
				simConnect.AddToDataDefinition(def, "GENERAL ENG OIL TEMPERATURE:1", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG OIL TEMPERATURE:2", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG OIL TEMPERATURE:3", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG OIL TEMPERATURE:4", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Generator 1 is requested a second time here, so it gets another INT32 slot. The
				// four generator ints that start here are separate from the one added earlier.
				simConnect.AddToDataDefinition(def, "GENERAL ENG GENERATOR ACTIVE:1", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG GENERATOR ACTIVE:2", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG GENERATOR ACTIVE:3", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG GENERATOR ACTIVE:4", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				// Fuel pressure for engines 1 to 4 is in Psi as doubles.
				simConnect.AddToDataDefinition(def, "GENERAL ENG FUEL PRESSURE:1", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG FUEL PRESSURE:2", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG FUEL PRESSURE:3", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "GENERAL ENG FUEL PRESSURE:4", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Cowl flap positions are Percent, so a half-open flap reads 50.
				simConnect.AddToDataDefinition(def, "RECIP ENG COWL FLAP POSITION:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG COWL FLAP POSITION:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG COWL FLAP POSITION:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG COWL FLAP POSITION:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Primer states are INT32 Bool, which adds four more int slots in engine order.
				simConnect.AddToDataDefinition(def, "RECIP ENG PRIMER:1", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG PRIMER:2", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG PRIMER:3", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG PRIMER:4", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				// Manifold pressure is requested in Psi here, so 14.7 corresponds to about one
				// standard atmosphere.
				simConnect.AddToDataDefinition(def, "RECIP ENG MANIFOLD PRESSURE:1", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG MANIFOLD PRESSURE:2", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG MANIFOLD PRESSURE:3", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG MANIFOLD PRESSURE:4", "Psi", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Alternate air uses the Position unit and arrives as a double per engine.
				simConnect.AddToDataDefinition(def, "RECIP ENG ALTERNATE AIR POSITION:1", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG ALTERNATE AIR POSITION:2", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG ALTERNATE AIR POSITION:3", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG ALTERNATE AIR POSITION:4", "Position", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Coolant reservoir levels are Percent values for engines 1 to 4.
				simConnect.AddToDataDefinition(def, "RECIP ENG COOLANT RESERVOIR PERCENT:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG COOLANT RESERVOIR PERCENT:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG COOLANT RESERVOIR PERCENT:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG COOLANT RESERVOIR PERCENT:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Turbine inlet, cylinder head, radiator and carburetor temperatures below use
				// Celsius directly. The exhaust gas, oil and ITT fields elsewhere use Rankine
				// instead.
				simConnect.AddToDataDefinition(def, "RECIP ENG TURBINE INLET TEMPERATURE:1", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG TURBINE INLET TEMPERATURE:2", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG TURBINE INLET TEMPERATURE:3", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG TURBINE INLET TEMPERATURE:4", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG CYLINDER HEAD TEMPERATURE:1", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG CYLINDER HEAD TEMPERATURE:2", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG CYLINDER HEAD TEMPERATURE:3", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG CYLINDER HEAD TEMPERATURE:4", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG RADIATOR TEMPERATURE:1", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG RADIATOR TEMPERATURE:2", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG RADIATOR TEMPERATURE:3", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG RADIATOR TEMPERATURE:4", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Piston fuel flow is in pounds per hour, so 60 means one pound per minute.
				simConnect.AddToDataDefinition(def, "RECIP ENG FUEL FLOW:1", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG FUEL FLOW:2", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG FUEL FLOW:3", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP ENG FUEL FLOW:4", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP CARBURETOR TEMPERATURE:1", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP CARBURETOR TEMPERATURE:2", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP CARBURETOR TEMPERATURE:3", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP CARBURETOR TEMPERATURE:4", "Celsius", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Mixture ratio uses the Ratio unit, a plain double with no percentage scaling.
				simConnect.AddToDataDefinition(def, "RECIP MIXTURE RATIO:1", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP MIXTURE RATIO:2", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP MIXTURE RATIO:3", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "RECIP MIXTURE RATIO:4", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Corrected N1 and N2 are Percent doubles, added after the uncorrected N1 and N2
				// values from earlier in the list.
				simConnect.AddToDataDefinition(def, "TURB ENG CORRECTED N1:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG CORRECTED N1:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG CORRECTED N1:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG CORRECTED N1:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG CORRECTED N2:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG CORRECTED N2:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG CORRECTED N2:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG CORRECTED N2:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Corrected fuel flow for turbines is in pounds per hour, the same unit as the
				// piston fuel flow fields above.
				simConnect.AddToDataDefinition(def, "TURB ENG CORRECTED FF:1", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG CORRECTED FF:2", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG CORRECTED FF:3", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG CORRECTED FF:4", "Pounds per hour", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Maximum torque is Percent per engine, four doubles in engine order.
				simConnect.AddToDataDefinition(def, "TURB ENG MAX TORQUE PERCENT:1", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG MAX TORQUE PERCENT:2", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG MAX TORQUE PERCENT:3", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG MAX TORQUE PERCENT:4", "Percent", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Pressure ratio uses the Ratio unit as a double for each engine.
				simConnect.AddToDataDefinition(def, "TURB ENG PRESSURE RATIO:1", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG PRESSURE RATIO:2", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG PRESSURE RATIO:3", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG PRESSURE RATIO:4", "Ratio", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// ITT is in Rankine, like exhaust gas and oil temperature. For example, 1400
				// Rankine is about 504.6 C.
				simConnect.AddToDataDefinition(def, "TURB ENG ITT:1", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG ITT:2", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG ITT:3", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "TURB ENG ITT:4", "Rankine", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Engine fire flags are INT32 Bool, four int slots in engine order.
				simConnect.AddToDataDefinition(def, "ENG ON FIRE:1", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "ENG ON FIRE:2", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "ENG ON FIRE:3", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "ENG ON FIRE:4", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				// Percent over 100 is a fraction, not a percentage, so 0.25 here means 25 percent.
				// This differs from the Percent unit, where the same flex would read 25.
				simConnect.AddToDataDefinition(def, "WING FLEX PCT:1", "Percent over 100", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "WING FLEX PCT:2", "Percent over 100", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Tank quantities are in gallons and cover the same tanks as the Percent levels
				// near the top, in the same tank order.
				simConnect.AddToDataDefinition(def, "FUEL TANK CENTER QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK CENTER2 QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK CENTER3 QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK LEFT MAIN QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK LEFT AUX QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK LEFT TIP QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK RIGHT MAIN QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK RIGHT AUX QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK RIGHT TIP QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK EXTERNAL1 QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "FUEL TANK EXTERNAL2 QUANTITY", "Gallons", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Body-axis velocities come back in meters per second, with Z added first, then X
				// and Y. For example, 100 m/s is about 194.4 knots.
				simConnect.AddToDataDefinition(def, "VELOCITY BODY Z", "Meters per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "VELOCITY BODY X", "Meters per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "VELOCITY BODY Y", "Meters per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// World-axis velocities follow the same Z, X, Y order and units as the body-axis
				// set, so T's six velocity members pair up in that order.
				simConnect.AddToDataDefinition(def, "VELOCITY WORLD Z", "Meters per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "VELOCITY WORLD X", "Meters per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "VELOCITY WORLD Y", "Meters per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Rotation rates are in radians per second; 0.1 rad/s is about 5.73 degrees per
				// second.
				simConnect.AddToDataDefinition(def, "ROTATION VELOCITY BODY Z", "Radians per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "ROTATION VELOCITY BODY X", "Radians per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "ROTATION VELOCITY BODY Y", "Radians per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// True airspeed is in knots, unlike the meters per second used by the velocity
				// fields above.
				simConnect.AddToDataDefinition(def, "AIRSPEED TRUE", "Knots", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Vertical speed is requested in feet per second, so 10 corresponds to 600 feet
				// per minute.
				simConnect.AddToDataDefinition(def, "VERTICAL SPEED", "Feet per second", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// The two rotor switches are INT32 Bool, which places two ints between the doubles
				// around them.
				simConnect.AddToDataDefinition(def, "ROTOR CLUTCH SWITCH POS", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "ROTOR GOV SWITCH POS", "Bool", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.INT32, 0, uint.MaxValue);
				// Wheel speeds are in Rpm as doubles, added right, left, then center.
				simConnect.AddToDataDefinition(def, "RIGHT WHEEL RPM", "Rpm", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "LEFT WHEEL RPM", "Rpm", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "CENTER WHEEL RPM", "Rpm", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Gear on ground uses the Number unit but FLOAT64, so T stores it as a double,
				// unlike the INT32 SIM ON GROUND near the top.
				simConnect.AddToDataDefinition(def, "GEAR IS ON GROUND", "Number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// From here to the end, names beginning with L: are local variables of the loaded
				// aircraft, not built-in simulation variables. Each one is requested as a FLOAT64
				// with unit "number", so every matching member in T is a double.
				simConnect.AddToDataDefinition(def, "L:A_FC_SPEEDBRAKE", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A_FC_THROTTLE_RIGHT_INPUT", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A_FC_THROTTLE_LEFT_INPUT", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_MIP_GEAR", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// This run of L: entries is added in the exact order shown, and T must mirror it
				// one double per call, or every later value is read from the wrong slot.
				simConnect.AddToDataDefinition(def, "L:S_FCU_SPD_MACH", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_FCU_HDGVS_TRKFPA", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_FCU_AP1", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_FCU_AP2", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_FCU_METRIC_ALT", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_FCU_LOC", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_FCU_ATHR", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_FCU_EXPED", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_FCU_APPR", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// The speed, heading, altitude and vertical speed L: values are plain doubles; any
				// scaling or encoding they use is left to the code that reads T.
				simConnect.AddToDataDefinition(def, "L:E_FCU_SPEED", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:E_FCU_HEADING", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:E_FCU_ALTITUDE", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_FCU_ALTITUDE_SCALE", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:E_FCU_VS", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// These L: entries sit between the ones above and the engine start entries below,
				// each holding its own double slot in call order.
				simConnect.AddToDataDefinition(def, "L:I_FCU_LOC", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:I_FCU_EXPED", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:I_FCU_ATHR", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:I_FCU_APPR", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:I_FCU_AP2", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:I_FCU_AP1", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Engine 2's entry is added before engine 1's here, and the same 2-then-1 order
				// repeats for the S_ manual start pair below. T has to match that order.
				simConnect.AddToDataDefinition(def, "L:I_OH_ENG_MANSTART_2_L", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:I_OH_ENG_MANSTART_1_L", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_FC_FLAPS", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:N_FCU_LIGHTING", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:N_FCU_LIGHTING_TEXT", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// This L: entry is a double like the rest, placed between the lighting text entry
				// and the manual start switches.
				simConnect.AddToDataDefinition(def, "L:S_ENG_MODE", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_OH_ENG_MANSTART_2_L", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_OH_ENG_MANSTART_1_L", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// The two engine master L: entries follow in 1, 2 order as separate doubles.
				simConnect.AddToDataDefinition(def, "L:S_ENG_MASTER_1", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_ENG_MASTER_2", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// These exterior light L: entries are separate from the LIGHT simulation variables
				// added earlier. Both sets are read, one as doubles and the other as ints.
				simConnect.AddToDataDefinition(def, "L:S_OH_EXT_LT_STROBE", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_OH_EXT_LT_BEACON", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_OH_EXT_LT_WING", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_OH_EXT_LT_NAV_LOGO", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_OH_EXT_LT_RWY_TURNOFF", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Left, right and combined landing light entries are three separate doubles, added
				// in that order.
				simConnect.AddToDataDefinition(def, "L:S_OH_EXT_LT_LANDING_L", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_OH_EXT_LT_LANDING_R", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_OH_EXT_LT_LANDING_BOTH", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_OH_EXT_LT_NOSE", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// The two disconnect entries and the elevator trim entry are doubles with unit
				// "number"; any scaling they carry is not applied here.
				simConnect.AddToDataDefinition(def, "L:S_FC_THR_INST_DISCONNECT1", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:S_FC_THR_INST_DISCONNECT2", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A_FC_ELEVATOR_TRIM", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// The three gear L: entries are added left, right, nose, and T's members must
				// follow that order.
				simConnect.AddToDataDefinition(def, "L:A320_GEAR_LEFT", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A320_GEAR_RIGHT", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A320_GEAR_NOSE", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// The left aileron entry is added before the right one, and each is its own
				// double.
				simConnect.AddToDataDefinition(def, "L:A320_FC_AIL_L", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A320_FC_AIL_R", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// Right spoilers 1 to 5 are added before left spoilers 1 to 5, so T needs ten
				// doubles in that right-then-left order.
				simConnect.AddToDataDefinition(def, "L:A320_FC_R_SPLR_1", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A320_FC_R_SPLR_2", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A320_FC_R_SPLR_3", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A320_FC_R_SPLR_4", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A320_FC_R_SPLR_5", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A320_FC_L_SPLR_1", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A320_FC_L_SPLR_2", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A320_FC_L_SPLR_3", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				simConnect.AddToDataDefinition(def, "L:A320_FC_L_SPLR_4", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
				// This is the final field of def. T's last member must correspond to this left
				// spoiler 5 entry, ending a record of 278 fields.
				simConnect.AddToDataDefinition(def, "L:A320_FC_L_SPLR_5", "number", Microsoft.FlightSimulator.SimConnect.SIMCONNECT_DATATYPE.FLOAT64, 0, uint.MaxValue);
			}
		}
	}
}
