/*
 * Defines the fixed-layout value types that SimConnect copies requested simulation data into,
 * nested in the partial RecordFlightInfo class. Each struct is only meaningful when paired with a
 * data definition whose entries match its fields one for one, in the same order and with matching
 * data types, because the received block is copied by byte position, not by name. The large
 * aircraft structs share an identical first 124 bytes and then diverge, so a block requested for
 * one cannot be read as another. The small camera structs reuse short runs of doubles, some of
 * which also form the tail of a larger struct.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
	public partial class RecordFlightInfo
	{
		// ====================================================================
		// SimConnect data structures
		// ====================================================================

		[Serializable()]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct RecordFlightInfoStruct
		{
			/// <summary>
			/// Layout of the widest aircraft record. With Pack = 1 and sequential layout no padding
			/// is inserted, so each field starts right after the previous one: the seven
			/// control-surface doubles fill offsets 0 to 55.
			/// </summary>
			public double YOKEYPOSITION;
			public double YOKEXPOSITION;
			public double RUDDERPEDALPOSITION;
			public double RUDDERPOSITION;
			public double ELEVATORPOSITION;
			public double AILERONPOSITION;
			public double ELEVTRIMPOSITION;

			/// <summary>
			/// Position and attitude occupy six doubles from offset 56 to 103, in the order
			/// latitude, longitude, altitude, pitch, bank, heading; the definition must list them
			/// in this order.
			/// </summary>
			public double latitude;
			public double longitude;
			public double altitude;
			public double pitch;
			public double bank;
			public double heading;

			/// <summary>
			/// Under default interop marshaling a bool field takes four bytes, with zero read as
			/// false and any nonzero value as true. The definition entry must therefore be a 32-bit
			/// integer. Here landGear spans offsets 104 to 107, so parkingBrakes starts at 108 and
			/// spoilerLevPercent at 116.
			/// </summary>
			public bool landGear;
			public double parkingBrakes;
			public double spoilerLevPercent;

			/// <summary>
			/// At offset 124 this struct places the four throttle doubles, where the
			/// default-aircraft struct places fuelCenter1 instead. From here on the two layouts no
			/// longer line up.
			/// </summary>
			public double throttleLevPos1;
			public double throttleLevPos2;
			public double throttleLevPos3;
			public double throttleLevPos4;

			public double fuelCenter1;
			public double fuelCenter2;
			public double fuelCenter3;
			public double fuelLeftMain;
			public double fuelLeftAux;
			public double fuelLeftTip;
			public double fuelRightMain;
			public double fuelRightAux;
			public double fuelRightTip;
			public double fuelExternal1;
			public double fuelExternal2;

			/// <summary>
			/// ByValTStr with SizeConst 256 embeds the string inline as 256 bytes, single-byte
			/// characters under the default ANSI char set. The managed value is the text up to the
			/// first null byte inside that span. In this struct the title span covers offsets 244
			/// to 499.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string  title;

			/// <summary>
			/// groundAltitude and airspeedind sit between title and flapsPerc only in this struct.
			/// The default-aircraft and camera variants place flapsPerc right after title.
			/// </summary>
			public double groundAltitude;
			public double airspeedind;
			public double flapsPerc;
			/// <summary>
			/// The two consecutive bools take eight bytes in total, so SmokeEnabled follows
			/// IsSimOnGround at a four-byte step, not a one-byte step.
			/// </summary>
			public bool IsSimOnGround;
			public bool SmokeEnabled;

			public double GearLeft;
			public double GearRight;
			public double GearCenter;
			public double Exit1;
			public double Exit2;
			public double Exit3;
			public double Exit4;

			public double flapsIndex;
			public bool spoilerArmed;

			public double ADF1;
			public double ADF2;
			public double ADFEXT1;
			public double ADFEXT2;
			public double XNPDR;
			/// <summary>
			/// The three marker bools are 12 bytes together and are immediately followed by the
			/// double COM1 with no alignment gap, because Pack = 1 suppresses padding.
			/// </summary>
			public bool InnerMarker;
			public bool MiddleMarker;
			public bool OuterMarker;

			public double COM1;
			public double COM2;
			public double COMSTANDBY1;
			public double COMSTANDBY2;
			public double NAV1;
			public double NAV2;
			public double NAVSTANDBY1;
			public double NAVSTANDBY2;
			public double OBS1;
			public double OBS2;
			public double CONCORDENOSE;
			/// <summary>
			/// The ten light bools form a 40-byte run, one 32-bit integer per light in the
			/// definition, in the listed order from LStrobe to LCabin.
			/// </summary>
			public bool LStrobe;
			public bool LPanel;
			public bool LLanding;
			public bool LTaxi;
			public bool LBeacon;
			public bool LNav;
			public bool LLogo;
			public bool LWing;
			public bool LReco;
			public bool LCabin;

			public double engPropellerLev;
			public double engMixtureLev;
			public double propRPM;
			/// <summary>
			/// Starter and generator state for the single-engine fields are bools, while the lever
			/// positions before them are doubles. Swapping a type here shifts every later offset by
			/// four bytes.
			/// </summary>
			public bool engComb;
			public bool engStarter;
			public bool engGen;

			public double eng1ThrottleP;
			public double eng2ThrottleP;
			public double eng3ThrottleP;
			public double eng4ThrottleP;
			public double eng1TurbEngN1;
			public double eng2TurbEngN1;
			public double eng3TurbEngN1;
			public double eng4TurbEngN1;
			public double eng1TurbEngN2;
			public double eng2TurbEngN2;
			public double eng3TurbEngN2;
			public double eng4TurbEngN2;
			/// <summary>
			/// There is no eng1Comb entry in this run; the combustion bools start at engine 2, and
			/// engine 1's flag is the earlier engComb field.
			/// </summary>
			public bool eng2Comb;
			public bool eng3Comb;
			public bool eng4Comb;
			public double eng2MixtureLev;
			public double eng3MixtureLev;
			public double eng4MixtureLev;
			public double eng2PropellerLev;
			public double eng3PropellerLev;
			public double eng4PropellerLev;
			public double eng1ExGasTemp;
			public double eng2ExGasTemp;
			public double eng3ExGasTemp;
			public double eng4ExGasTemp;
			/// <summary>
			/// The starter bools run 3, 4, 2, not 2, 3, 4. The definition must request them in this
			/// same order or the values land in the wrong fields.
			/// </summary>
			public bool eng3Starter;
			public bool eng4Starter;
			public bool eng2Starter;
			public double eng1OilTemp;
			public double eng2OilTemp;
			public double eng3OilTemp;
			public double eng4OilTemp;
			public bool eng1Gen;
			public bool eng2Gen;
			public bool eng3Gen;
			public bool eng4Gen;
			public double eng1FP;
			public double eng2FP;
			public double eng3FP;
			public double eng4FP;
			public double eng1Cowl;
			public double eng2Cowl;
			public double eng3Cowl;
			public double eng4Cowl;
			public bool eng1Primer;
			public bool eng2Primer;
			public bool eng3Primer;
			public bool eng4Primer;
			public double eng1Manif;
			public double eng2Manif;
			public double eng3Manif;
			public double eng4Manif;
			public double eng1AlternateAir;
			public double eng2AlternateAir;
			public double eng3AlternateAir;
			public double eng4AlternateAir;
			public double eng1Coolant;
			public double eng2Coolant;
			public double eng3Coolant;
			public double eng4Coolant;
			public double eng1InletTemp;
			public double eng2InletTemp;
			public double eng3InletTemp;
			public double eng4InletTemp;
			public double eng1CylTemp;
			public double eng2CylTemp;
			public double eng3CylTemp;
			public double eng4CylTemp;
			public double eng1RadTemp;
			public double eng2RadTemp;
			public double eng3RadTemp;
			public double eng4RadTemp;

			public double eng1FuelFlow;//turboEng
			public double eng2FuelFlow;//turboEng
			public double eng3FuelFlow;
			public double eng4FuelFlow;
			public double eng1CarbTemp;
			public double eng2CarbTemp;
			public double eng3CarbTemp;
			public double eng4CarbTemp;
			public double eng1MixRatio;
			public double eng2MixRatio;
			public double eng3MixRatio;
			public double eng4MixRatio;
			public double eng1N1Correct;
			public double eng2N1Correct;
			public double eng3N1Correct;
			public double eng4N1Correct;
			public double eng1N2Correct;
			public double eng2N2Correct;
			public double eng3N2Correct;
			public double eng4N2Correct;
			public double eng1FFCorrect;
			public double eng2FFCorrect;
			public double eng3FFCorrect;
			public double eng4FFCorrect;
			public double eng1MaxTorque;
			public double eng2MaxTorque;
			public double eng3MaxTorque;
			public double eng4MaxTorque;
			public double eng1PressRatio;
			public double eng2PressRatio;
			public double eng3PressRatio;
			public double eng4PressRatio;
			public double eng1ITT;
			public double eng2ITT;
			public double eng3ITT;
			public double eng4ITT;
			public bool eng1OnFire;
			public bool eng2OnFire;
			public bool eng3OnFire;
			public bool eng4OnFire;

			public double wingflex1;
			public double wingflex2;

			public double fuelCenterqty;//f3_y1, center1
			public double fuelCenter2qty;//k7l_y1, center2
			public double fuelCenter3qty;//k7m_y1, center3
			public double fuelLeftMainqty;//2c0_f3, f3_L1 (c185?), k7j_q31(PC12) 153_q31, k7j_q31_ (TBM400)
			public double fuelLeftAuxqty;//2c0_f4
			public double fuelLeftTipqty;
			public double fuelRightMainqty;
			public double fuelRightAuxqty;
			public double fuelRightTipqty;

			public double fuelExternal1qty;
			public double fuelExternal2qty;

			/// <summary>
			/// Each comma-separated declarator is a separate field laid out in source order, so the
			/// block expects Z, then X, then Y. The same ordering holds for every vector line
			/// below.
			/// </summary>
			public double velocityBodyZ, velocityBodyX, velocityBodyY;
			public double velocityWorldZ, velocityWorldX, velocityWorldY;
			public double accelerationWorldZ, accelerationWorldX, accelerationWorldY;
			public double accelerationBodyZ, accelerationBodyX, accelerationBodyY;
			public double rotVelBodyZ, rotVelBodyX, rotVelBodyY;
			public double truespeed;
			public double verticalspeed;
			public double deltaheading;
			public double truespeedcalibrate;

			/// <summary>
			/// The rotor switches are bools, as is gearLeveler, but hiddenFPS and the rotational
			/// accelerations that follow are doubles.
			/// </summary>
			public bool rotorClutchSwitch;
			public bool rotorGovSwitch;
			public bool gearLeveler;
			public double hiddenFPS;
			public double rotAccBodyZ, rotAccBodyX, rotAccBodyY;
			public double coll;
			/// <summary>
			/// Each rotor, electrical and magneto flag below is read as a four-byte integer. A
			/// definition entry of a different width would shift all the following fields.
			/// </summary>
			public bool rBrakeA;
			public bool rBrakeHandlePos;
			public bool rClutchActive;
			public bool rClutchHandlePos;
			public bool rGovActive;
			public bool rGovSwitchPos;
			public bool eMastBat;
			public bool eAlter;
			public bool eFuelPumpSwitch;
			public double rLongTrimPct;
			public double rLatTrimPct;
			public double rTailRPedal;
			public bool leftMagneto1;
			public bool leftMagneto2;
			public bool rightMagneto1;
			public bool rightMagneto2;

			/// <summary>
			/// The camera-related doubles start here and continue through HDGVel, twelve fields or
			/// 96 bytes.
			/// </summary>
			public double EyeZ;
			public double EyeBckw;
			public double EyeFwd;
			public double BankC;
			public double HDGC;
			public double EyeX;
			public double EyeY;
			public double PitchC;
			public double PitchVel;
			public double BankVel;
			public double EyeVel;
			public double HDGVel;

			public double airspeedraw;
			public double steercontrol;
			public double collPos;
			public double lightpanel;
			public double lightCabin;
			public double lightLand;
			public double wingsBrake;
			public double afterB;
			public double xmlLAB;
			public double xmlRAB;
			public double wingsFoldR;
			public double wingsFoldL;
			public double wingsFoldRSwitch;
			public double wingsFoldLSwitch;
			public double glide;
			public double d;
			public double circuit;
			public double gAlt;
			public double gVel;
			public double int1;
			public double goal1;

			/// <summary>
			/// The 61 Fthr doubles close the struct and occupy 488 bytes. A field added after them
			/// only needs a matching entry appended at the end of the definition; inserting one
			/// elsewhere requires the definition to change at the same position.
			/// </summary>
			public double Fthr1;
			public double Fthr2;
			public double Fthr3;
			public double Fthr4;
			public double Fthr5;
			public double Fthr6;
			public double Fthr7;
			public double Fthr8;
			public double Fthr9;
			public double Fthr10;
			public double Fthr11;
			public double Fthr12;
			public double Fthr13;
			public double Fthr14;
			public double Fthr15;
			public double Fthr16;
			public double Fthr17;
			public double Fthr18;
			public double Fthr19;
			public double Fthr20;
			public double Fthr21;
			public double Fthr22;
			public double Fthr23;
			public double Fthr24;
			public double Fthr25;
			public double Fthr26;
			public double Fthr27;
			public double Fthr28;
			public double Fthr29;
			public double Fthr30;
			public double Fthr31;
			public double Fthr32;
			public double Fthr33;
			public double Fthr34;
			public double Fthr35;
			public double Fthr36;
			public double Fthr37;
			public double Fthr38;
			public double Fthr39;
			public double Fthr40;
			public double Fthr41;
			public double Fthr42;
			public double Fthr43;
			public double Fthr44;
			public double Fthr45;
			public double Fthr46;
			public double Fthr47;
			public double Fthr48;
			public double Fthr49;
			public double Fthr50;
			public double Fthr51;
			public double Fthr52;
			public double Fthr53;
			public double Fthr54;
			public double Fthr55;
			public double Fthr56;
			public double Fthr57;
			public double Fthr58;
			public double Fthr59;
			public double Fthr60;
			public double Fthr61;
		}
		
		/// <summary>
		/// Default-aircraft layout. Its first 124 bytes match RecordFlightInfoStruct, but there are
		/// no throttle fields, so fuelCenter1 sits at offset 124 and title spans offsets 212 to
		/// 467. It needs its own data definition.
		/// </summary>
		[Serializable()]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct RecordFlightInfoStructDefaultAircraft
		{
			public double YOKEYPOSITION;
			public double YOKEXPOSITION;
			public double RUDDERPEDALPOSITION;
			public double RUDDERPOSITION;
			public double ELEVATORPOSITION;
			public double AILERONPOSITION;
			public double ELEVTRIMPOSITION;

			public double latitude;
			public double longitude;
			public double altitude;
			public double pitch;
			public double bank;
			public double heading;

			public bool landGear;
			public double parkingBrakes;
			public double spoilerLevPercent;

			public double fuelCenter1;
			public double fuelCenter2;
			public double fuelCenter3;
			public double fuelLeftMain;
			public double fuelLeftAux;
			public double fuelLeftTip;
			public double fuelRightMain;
			public double fuelRightAux;
			public double fuelRightTip;
			public double fuelExternal1;
			public double fuelExternal2;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string  title;

			/// <summary>
			/// flapsPerc follows title directly at offset 468. There are no groundAltitude or
			/// airspeedind fields in between here.
			/// </summary>
			public double flapsPerc;
			public bool IsSimOnGround;
			public bool SmokeEnabled;

			public double GearLeft;
			public double GearRight;
			public double GearCenter;
			public double Exit1;
			public double Exit2;
			public double Exit3;
			public double Exit4;

			public double flapsIndex;
			public bool spoilerArmed;

			public double ADF1;
			public double ADF2;
			public double ADFEXT1;
			public double ADFEXT2;
			public double XNPDR;
			public bool InnerMarker;
			public bool MiddleMarker;
			public bool OuterMarker;

			public double COM1;
			public double COM2;
			public double COMSTANDBY1;
			public double COMSTANDBY2;
			public double NAV1;
			public double NAV2;
			public double NAVSTANDBY1;
			public double NAVSTANDBY2;
			public double OBS1;
			public double OBS2;
			public double CONCORDENOSE;
			public bool LStrobe;
			public bool LPanel;
			public bool LLanding;
			public bool LTaxi;
			public bool LBeacon;
			public bool LNav;
			public bool LLogo;
			public bool LWing;
			public bool LReco;
			public bool LCabin;

			public double engPropellerLev;
			public double engMixtureLev;
			public double propRPM;
			public bool engComb;
			public bool engStarter;
			public bool engGen;

			public double eng1ThrottleP;
			public double eng2ThrottleP;
			public double eng3ThrottleP;
			public double eng4ThrottleP;
			public double eng1TurbEngN1;
			public double eng2TurbEngN1;
			public double eng3TurbEngN1;
			public double eng4TurbEngN1;
			public double eng1TurbEngN2;
			public double eng2TurbEngN2;
			public double eng3TurbEngN2;
			public double eng4TurbEngN2;
			public bool eng2Comb;
			public bool eng3Comb;
			public bool eng4Comb;
			public double eng2MixtureLev;
			public double eng3MixtureLev;
			public double eng4MixtureLev;
			public double eng2PropellerLev;
			public double eng3PropellerLev;
			public double eng4PropellerLev;
			public double eng1ExGasTemp;
			public double eng2ExGasTemp;
			public double eng3ExGasTemp;
			public double eng4ExGasTemp;
			public bool eng3Starter;
			public bool eng4Starter;
			public bool eng2Starter;
			public double eng1OilTemp;
			public double eng2OilTemp;
			public double eng3OilTemp;
			public double eng4OilTemp;
			public bool eng1Gen;
			public bool eng2Gen;
			public bool eng3Gen;
			public bool eng4Gen;
			public double eng1FP;
			public double eng2FP;
			public double eng3FP;
			public double eng4FP;
			public double eng1Cowl;
			public double eng2Cowl;
			public double eng3Cowl;
			public double eng4Cowl;
			public bool eng1Primer;
			public bool eng2Primer;
			public bool eng3Primer;
			public bool eng4Primer;
			public double eng1Manif;
			public double eng2Manif;
			public double eng3Manif;
			public double eng4Manif;
			public double eng1AlternateAir;
			public double eng2AlternateAir;
			public double eng3AlternateAir;
			public double eng4AlternateAir;
			public double eng1Coolant;
			public double eng2Coolant;
			public double eng3Coolant;
			public double eng4Coolant;
			public double eng1InletTemp;
			public double eng2InletTemp;
			public double eng3InletTemp;
			public double eng4InletTemp;
			public double eng1CylTemp;
			public double eng2CylTemp;
			public double eng3CylTemp;
			public double eng4CylTemp;
			public double eng1RadTemp;
			public double eng2RadTemp;
			public double eng3RadTemp;
			public double eng4RadTemp;

			public double eng1FuelFlow;//turboEng
			public double eng2FuelFlow;//turboEng
			public double eng3FuelFlow;
			public double eng4FuelFlow;
			public double eng1CarbTemp;
			public double eng2CarbTemp;
			public double eng3CarbTemp;
			public double eng4CarbTemp;
			public double eng1MixRatio;
			public double eng2MixRatio;
			public double eng3MixRatio;
			public double eng4MixRatio;
			public double eng1N1Correct;
			public double eng2N1Correct;
			public double eng3N1Correct;
			public double eng4N1Correct;
			public double eng1N2Correct;
			public double eng2N2Correct;
			public double eng3N2Correct;
			public double eng4N2Correct;
			public double eng1FFCorrect;
			public double eng2FFCorrect;
			public double eng3FFCorrect;
			public double eng4FFCorrect;
			public double eng1MaxTorque;
			public double eng2MaxTorque;
			public double eng3MaxTorque;
			public double eng4MaxTorque;
			public double eng1PressRatio;
			public double eng2PressRatio;
			public double eng3PressRatio;
			public double eng4PressRatio;
			public double eng1ITT;
			public double eng2ITT;
			public double eng3ITT;
			public double eng4ITT;
			public bool eng1OnFire;
			public bool eng2OnFire;
			public bool eng3OnFire;
			public bool eng4OnFire;

			public double wingflex1;
			public double wingflex2;

			/// <summary>
			/// The fuel quantity block matches the other aircraft structs field for field, apart
			/// from the wording of the trailing comments.
			/// </summary>
			public double fuelCenterqty;//f3_y1, center1
			public double fuelCenter2qty;//k7l_y1, center2
			public double fuelCenter3qty;//k7m_y1, center3
			public double fuelLeftMainqty;//2c0_f3, f3_L1 (c185?), k7j_q31(PC12) 153_q31, k7j_q31_ (TBM400), f3_L1
			public double fuelLeftAuxqty;//2c0_f4
			public double fuelLeftTipqty;//2c0_f5
			public double fuelRightMainqty;//2c0_f6, f3_R1 (c185?), k7k_q1(PC12) 153_q1, k7k_q1_ (TBM400), f3_R1
			public double fuelRightAuxqty;//2c0_f7
			public double fuelRightTipqty;//2c0_f8

			public double fuelExternal1qty;//f3_tank_ext1, f3_extank1 (beech queen, ext1-external), 
			public double fuelExternal2qty;//f3_tank_ext2, f3_extank2 (beech queen, ext2-external)

			/// <summary>
			/// The velocity and acceleration vectors follow the fuel quantities directly, each in
			/// Z, X, Y order as declared.
			/// </summary>
			public double velocityBodyZ, velocityBodyX, velocityBodyY;
			public double velocityWorldZ, velocityWorldX, velocityWorldY;
			public double accelerationWorldZ, accelerationWorldX, accelerationWorldY;
			public double accelerationBodyZ, accelerationBodyX, accelerationBodyY;
			public double rotVelBodyZ, rotVelBodyX, rotVelBodyY;
			/// <summary>
			/// truespeed and verticalspeed appear here without the deltaheading and
			/// truespeedcalibrate fields that follow them in RecordFlightInfoStruct.
			/// </summary>
			public double truespeed;
			public double verticalspeed;

			public bool rotorClutchSwitch;
			public bool rotorGovSwitch;
			/// <summary>
			/// The three wheel speeds are read in the order right, left, center. This order is not
			/// the left, right, center order used by the GearLeft, GearRight and GearCenter fields.
			/// </summary>
			public double rightWheelRpm, leftWheelRpm, centerWheelRpm;

			/// <summary>
			/// isgearonground is a double, so the definition must supply an eight-byte
			/// floating-point value here, not a four-byte integer as for the bool flags.
			/// </summary>
			public double isgearonground;
			/// <summary>
			/// airspeedraw and aidesideredspeed are the last two fields, in that order; the struct
			/// ends immediately after them.
			/// </summary>
			public double airspeedraw, aidesideredspeed;
		}
		
		/// <summary>
		/// Five generic double slots, 40 bytes in total. The meaning of each param is set only by
		/// the data definition that fills them.
		/// </summary>
		[Serializable()]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct RecordFlightInfoStructCLV
		{
			public double param1;
			public double param2;
			public double param3;
			public double param4;
			public double param5;
		}
		
		/// <summary>
		/// Per-object record. Its size works out as 48 bytes of position and attitude, 8 for the
		/// two bools, 256 for title and 6 × 256 for the string line below, plus 8 for airspeed,
		/// giving 1856 bytes.
		/// </summary>
		[Serializable()]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct RecordFlightInfoStructAIAircraft
		{
			public double latitude;
			public double longitude;
			public double altitude;
			public double pitch;
			public double bank;
			public double heading;

			public bool landGear;

			/// <summary>
			/// isUserSim is a four-byte bool at offset 52, so title starts at offset 56.
			/// </summary>
			public bool isUserSim;
			
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string  title;
			/// <summary>
			/// An attribute on a multi-declarator field line applies to every declarator. Each of
			/// the six strings is therefore an inline 256-byte span, laid out in the order airline,
			/// flightnumber, id, model, heavy, type, from offset 312 to 1847.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string  airline, flightnumber, id, model, heavy, type;
			/// <summary>
			/// airspeed is the only field after the strings, at offset 1848. Any text field that
			/// ran past 256 bytes would shift it, which is why every string has a fixed size.
			/// </summary>
			public double airspeed;
		}
		
		/// <summary>
		/// Byte-identical to RecordFlightInfoStructDefaultAircraft up through fuelExternal2qty.
		/// After that it drops the motion vectors and instead adds the two rotor bools followed by
		/// three camera doubles.
		/// </summary>
		[Serializable()]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct RecordFlightInfoStructDefaultAircraftCameraEx
		{
			public double YOKEYPOSITION;
			public double YOKEXPOSITION;
			public double RUDDERPEDALPOSITION;
			public double RUDDERPOSITION;
			public double ELEVATORPOSITION;
			public double AILERONPOSITION;
			public double ELEVTRIMPOSITION;

			public double latitude;
			public double longitude;
			public double altitude;
			public double pitch;
			public double bank;
			public double heading;

			public bool landGear;
			public double parkingBrakes;
			public double spoilerLevPercent;

			public double fuelCenter1;
			public double fuelCenter2;
			public double fuelCenter3;
			public double fuelLeftMain;
			public double fuelLeftAux;
			public double fuelLeftTip;
			public double fuelRightMain;
			public double fuelRightAux;
			public double fuelRightTip;
			public double fuelExternal1;
			public double fuelExternal2;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string  title;

			public double flapsPerc;
			public bool IsSimOnGround;
			public bool SmokeEnabled;

			public double GearLeft;
			public double GearRight;
			public double GearCenter;
			public double Exit1;
			public double Exit2;
			public double Exit3;
			public double Exit4;

			public double flapsIndex;
			public bool spoilerArmed;

			public double ADF1;
			public double ADF2;
			public double ADFEXT1;
			public double ADFEXT2;
			public double XNPDR;
			public bool InnerMarker;
			public bool MiddleMarker;
			public bool OuterMarker;

			public double COM1;
			public double COM2;
			public double COMSTANDBY1;
			public double COMSTANDBY2;
			public double NAV1;
			public double NAV2;
			public double NAVSTANDBY1;
			public double NAVSTANDBY2;
			public double OBS1;
			public double OBS2;
			public double CONCORDENOSE;
			public bool LStrobe;
			public bool LPanel;
			public bool LLanding;
			public bool LTaxi;
			public bool LBeacon;
			public bool LNav;
			public bool LLogo;
			public bool LWing;
			public bool LReco;
			public bool LCabin;

			public double engPropellerLev;
			public double engMixtureLev;
			public double propRPM;
			public bool engComb;
			public bool engStarter;
			public bool engGen;

			public double eng1ThrottleP;
			public double eng2ThrottleP;
			public double eng3ThrottleP;
			public double eng4ThrottleP;
			public double eng1TurbEngN1;
			public double eng2TurbEngN1;
			public double eng3TurbEngN1;
			public double eng4TurbEngN1;
			public double eng1TurbEngN2;
			public double eng2TurbEngN2;
			public double eng3TurbEngN2;
			public double eng4TurbEngN2;
			public bool eng2Comb;
			public bool eng3Comb;
			public bool eng4Comb;
			public double eng2MixtureLev;
			public double eng3MixtureLev;
			public double eng4MixtureLev;
			public double eng2PropellerLev;
			public double eng3PropellerLev;
			public double eng4PropellerLev;
			public double eng1ExGasTemp;
			public double eng2ExGasTemp;
			public double eng3ExGasTemp;
			public double eng4ExGasTemp;
			public bool eng3Starter;
			public bool eng4Starter;
			public bool eng2Starter;
			public double eng1OilTemp;
			public double eng2OilTemp;
			public double eng3OilTemp;
			public double eng4OilTemp;
			public bool eng1Gen;
			public bool eng2Gen;
			public bool eng3Gen;
			public bool eng4Gen;
			public double eng1FP;
			public double eng2FP;
			public double eng3FP;
			public double eng4FP;
			public double eng1Cowl;
			public double eng2Cowl;
			public double eng3Cowl;
			public double eng4Cowl;
			public bool eng1Primer;
			public bool eng2Primer;
			public bool eng3Primer;
			public bool eng4Primer;
			public double eng1Manif;
			public double eng2Manif;
			public double eng3Manif;
			public double eng4Manif;
			public double eng1AlternateAir;
			public double eng2AlternateAir;
			public double eng3AlternateAir;
			public double eng4AlternateAir;
			public double eng1Coolant;
			public double eng2Coolant;
			public double eng3Coolant;
			public double eng4Coolant;
			public double eng1InletTemp;
			public double eng2InletTemp;
			public double eng3InletTemp;
			public double eng4InletTemp;
			public double eng1CylTemp;
			public double eng2CylTemp;
			public double eng3CylTemp;
			public double eng4CylTemp;
			public double eng1RadTemp;
			public double eng2RadTemp;
			public double eng3RadTemp;
			public double eng4RadTemp;

			/// <summary>
			/// Unlike the other two aircraft structs, these fuel-flow fields carry no trailing
			/// notes, but their types and positions are unchanged.
			/// </summary>
			public double eng1FuelFlow;
			public double eng2FuelFlow;
			public double eng3FuelFlow;
			public double eng4FuelFlow;
			public double eng1CarbTemp;
			public double eng2CarbTemp;
			public double eng3CarbTemp;
			public double eng4CarbTemp;
			public double eng1MixRatio;
			public double eng2MixRatio;
			public double eng3MixRatio;
			public double eng4MixRatio;
			public double eng1N1Correct;
			public double eng2N1Correct;
			public double eng3N1Correct;
			public double eng4N1Correct;
			public double eng1N2Correct;
			public double eng2N2Correct;
			public double eng3N2Correct;
			public double eng4N2Correct;
			public double eng1FFCorrect;
			public double eng2FFCorrect;
			public double eng3FFCorrect;
			public double eng4FFCorrect;
			public double eng1MaxTorque;
			public double eng2MaxTorque;
			public double eng3MaxTorque;
			public double eng4MaxTorque;
			public double eng1PressRatio;
			public double eng2PressRatio;
			public double eng3PressRatio;
			public double eng4PressRatio;
			public double eng1ITT;
			public double eng2ITT;
			public double eng3ITT;
			public double eng4ITT;
			public bool eng1OnFire;
			public bool eng2OnFire;
			public bool eng3OnFire;
			public bool eng4OnFire;

			public double wingflex1;
			public double wingflex2;

			public double fuelCenterqty;//f3_y1, center1
			public double fuelCenter2qty;//k7l_y1, center2
			public double fuelCenter3qty;//k7m_y1, center3
			public double fuelLeftMainqty;//2c0_f3, f3_L1 (c185?), k7j_q31(PC12) 153_q31, k7j_q31_ (TBM400)
			public double fuelLeftAuxqty;//2c0_f4
			public double fuelLeftTipqty;//2c0_f5
			public double fuelRightMainqty;//2c0_f6, f3_R1 (c185?), k7k_q1(PC12) 153_q1, k7k_q1_ (TBM400)
			public double fuelRightAuxqty;//2c0_f7
			public double fuelRightTipqty;//2c0_f8

			public double fuelExternal1qty;//f3_tank_ext1, f3_extank1 (beech queen, ext1-external), 
			public double fuelExternal2qty;//f3_tank_ext2, f3_extank2 (beech queen, ext2-external)

			/// <summary>
			/// The rotor switch bools come directly after the fuel quantities here. In the
			/// default-aircraft struct the motion fields come first.
			/// </summary>
			public bool rotorClutchSwitch;
			public bool rotorGovSwitch;

			/// <summary>
			/// The last 24 bytes, CAMERASTATE, TYPE1 and TYPE2, have the same order and types as
			/// RecordFlightInfoStructCameraCycle.
			/// </summary>
			public double CAMERASTATE;
			public double TYPE1;
			public double TYPE2;
		}
		/// <summary>
		/// Three doubles, 24 bytes, with the camera state first. It matches the tail of the
		/// extended default-aircraft struct.
		/// </summary>
		[Serializable()]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct RecordFlightInfoStructCameraCycle
		{
			public double CAMERASTATE;
			public double TYPE1;
			public double TYPE2;
		}
		/// <summary>
		/// Also three doubles, 24 bytes. Only the name of the second field differs from the
		/// camera-cycle struct, so the byte layout is the same.
		/// </summary>
		[Serializable()]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct RecordFlightInfoStructCameraForFBC
		{
			public double CAMERASTATE;
			public double CAMERASUBSTATE;
			public double TYPE2;
		}
		/// <summary>
		/// Two doubles, 16 bytes, which are the first two fields of
		/// RecordFlightInfoStructCameraForFBC without the trailing TYPE2.
		/// </summary>
		[Serializable()]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct RecordFlightInfoStructCameraForFBCEx
		{
			public double CAMERASTATE;
			public double CAMERASUBSTATE;
		}
		/// <summary>
		/// A single double, 8 bytes, so its definition must contain exactly one float64 entry.
		/// </summary>
		[Serializable()]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct RecordFlightInfoStructCameraForFBCEx2
		{
			public double CAMERAREQUESTACTION;
		}
		
		/// <summary>
		/// Two doubles, 16 bytes; DF is read first and DL second.
		/// </summary>
		[Serializable()]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct RecordFlightInfoStructCameraForFBCEx3
		{
			public double DF;//keyA, keyD
			public double DL;//keyW, keyS
		}
		
		/// <summary>
		/// Two doubles, 16 bytes, with DSPEED first and DROTSPD second. The definition must list
		/// them in that order.
		/// </summary>
		[Serializable()]
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct RecordFlightInfoStructCameraForFBCEx4
		{
			public double DSPEED;//uSpeed, dSpeed
			public double DROTSPD;//rSpeed, lSpeed
		}
	}
}
