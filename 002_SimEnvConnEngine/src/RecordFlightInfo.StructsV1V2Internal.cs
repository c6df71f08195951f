/*
 * Declares the fixed-layout record shapes that flight samples, camera settings, zoom levels and a
 * further set of values are captured into. Each struct marked StructLayout is sequential with Pack
 * = 1, so its fields sit back to back in declaration order with no padding, and a raw block of
 * bytes maps onto the fields by position alone. Every struct here is also Serializable, so the
 * same values can be written by BinaryFormatter, which matches fields by name rather than by
 * position. The structs are nested in the partial RecordFlightInfo class and have no methods, so
 * whatever fills or reads them decides what each slot holds.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo
    {
        /// <summary>
        /// Broadest sample shape, holding position, attitude, control surfaces, fuel, lights,
        /// avionics and four engine slots in one flat block. Because the layout is positional,
        /// inserting, removing, reordering or retyping any field shifts the offset of every later
        /// field, and the block stops lining up with data built for the old shape; new fields
        /// belong at the end, together with a matching change wherever the block is produced.
        /// </summary>
        [Serializable()]
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct RecordFlightInfoStructV1Legacy
        {
            /// <summary>
            /// Control inputs come first: with Pack = 1 the first double starts at offset 0 and
            /// each following double sits 8 bytes later, so the seventh, ELEVTRIMPOSITION, lands at
            /// offset 48.
            /// </summary>
            public double YOKEYPOSITION;	//controls pitch - AXIS_ELEVATOR_SET
            public double YOKEXPOSITION;	//controls roll - AXIS_AILERONS_SET
            public double RUDDERPEDALPOSITION;	//	AXIS_RUDDER_SET
            public double RUDDERPOSITION;	//	AXIS_RUDDER_SET

            public double ELEVATORPOSITION;	//Elevator Position - INDIVIDUAL ELEVATOR CONTROL SURFACE		
            public double AILERONPOSITION;	//Aileron Position - INDIVIDUAL AILERON CONTROL SURFACE		
            public double ELEVTRIMPOSITION;	// Elevator Trim Position

            /// <summary>
            /// latitude, longitude and altitude exist only in this shape; neither V2 struct
            /// declares them, which is why later shared fields sit 24 bytes lower in
            /// RecordFlightInfoStructV2WithoutSimOnGround.
            /// </summary>
            public double latitude;
            public double longitude;
            public double altitude;

            /// <summary>
            /// The attitude triple appears in all three sample shapes under the same names, but at
            /// different offsets: pitch is at 80 here (ten doubles before it), at 0 in
            /// RecordFlightInfoStructV2 and at 56 in RecordFlightInfoStructV2WithoutSimOnGround.
            /// </summary>
            public double pitch;
            public double bank;
            public double heading;

            /// <summary>
            /// Under default marshaling a bool field in a struct is a four-byte Win32 BOOL, not one
            /// byte, so each bool in these shapes advances later offsets by 4, and any nonzero
            /// value reads back as true.
            /// </summary>
            public bool landGear;

            public double parkingBrakes;
            public double spoilerLevPercent;

            /// <summary>
            /// The layout fixes four throttle slots whatever the engine count; nothing in the
            /// struct says how many of them are meaningful.
            /// </summary>
            public double throttleLevPos1;
            public double throttleLevPos2;
            public double throttleLevPos3;
            public double throttleLevPos4;

            /// <summary>
            /// Eleven tank values in the order center, left, right, external; the ...qty group at
            /// the end of the struct repeats this exact order, so the two groups pair up by
            /// position.
            /// </summary>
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
            /// ByValTStr with SizeConst 256 stores the title inline as a fixed 256-byte ANSI buffer
            /// rather than as a pointer; the marshaler keeps a terminating null, so at most 255
            /// characters fit and longer text is cut. This one field moves every later offset by
            /// exactly 256.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            /// <summary>
            /// groundAltitude and flapsPerc also exist in
            /// RecordFlightInfoStructV2WithoutSimOnGround, while airspeedind between them does not,
            /// so flapsPerc shifts a further 8 bytes in that shape.
            /// </summary>
            public double groundAltitude;
            public double airspeedind;
            public double flapsPerc;

            /// <summary>
            /// IsSimOnGround is the field whose absence gives
            /// RecordFlightInfoStructV2WithoutSimOnGround its name; dropping it there removes four
            /// more marshaled bytes.
            /// </summary>
            public bool IsSimOnGround;

            public bool SmokeEnabled;

            public double GearLeft;
            public double GearRight;
            public double GearCenter;

            /// <summary>
            /// Four exit slots in fixed order, reserved in every sample regardless of the aircraft.
            /// </summary>
            public double Exit1;
            public double Exit2;
            public double Exit3;
            public double Exit4;

            public double flapsIndex;

            public bool spoilerArmed;

            #region Avionics related properties

            /// <summary>
            /// Radio and navigation values are doubles, with three marker flags as bools in the
            /// middle; each of those flags adds four marshaled bytes, not eight.
            /// </summary>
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

            #endregion

            #region AIR FRANCE CONCORDE PROPERTIES
            /// <summary>
            /// A single aircraft-specific value carried in every sample; both this struct and
            /// RecordFlightInfoStructV2WithoutSimOnGround place it directly after OBS2.
            /// </summary>
            public double CONCORDENOSE;
            #endregion

            #region Light states

            /// <summary>
            /// Ten light states; as four-byte BOOLs they add 40 bytes to the marshaled block.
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

            #endregion

            #region Engine -> Piston Engines

            /// <summary>
            /// Mixture, propeller, combustion and starter for the first engine have no number in
            /// their names; engines two to four have numbered counterparts further down. Generator
            /// is the exception, with both engGen here and eng1Gen to eng4Gen later.
            /// </summary>
            public double engPropellerLev;
            public double engMixtureLev;
            public double propRPM;
            public bool engComb;
            public bool engStarter;
            public bool engGen;
            #endregion

            #region Engines -> Jets & Turbo Props

            /// <summary>
            /// Four doubles in one declaration are still laid out in the order written, eng1 to
            /// eng4, 8 bytes apart.
            /// </summary>
            public double eng1ThrottleP, eng2ThrottleP, eng3ThrottleP, eng4ThrottleP;

            public double eng1TurbEngN1;
            public double eng2TurbEngN1;
            public double eng3TurbEngN1;
            public double eng4TurbEngN1; 
            
            public double eng1TurbEngN2;
            public double eng2TurbEngN2;
            public double eng3TurbEngN2;
            public double eng4TurbEngN2;


            /// <summary>
            /// There is no eng1Comb; engine one's value is engComb above.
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
            /// Starters are declared 3, 4, 2 rather than 2, 3, 4; offsets follow declaration order,
            /// so any positional mapping has to use this order.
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
            /// <summary>
            /// Four more bools, 16 marshaled bytes in total, closing the per-engine section.
            /// </summary>
            public bool eng1OnFire;
            public bool eng2OnFire;
            public bool eng3OnFire;
            public bool eng4OnFire;
            #endregion

            public double wingflex1;
            public double wingflex2;

            /// <summary>
            /// A second set of tank values in the same eleven-tank order as fuelCenter1 to
            /// fuelExternal2; as the last fields of the struct, new fields can follow them without
            /// moving anything earlier.
            /// </summary>
            public double fuelCenterqty;
            public double fuelCenter2qty;
            public double fuelCenter3qty;

            public double fuelLeftMainqty;
            public double fuelLeftAuxqty;
            public double fuelLeftTipqty;

            public double fuelRightMainqty;
            public double fuelRightAuxqty;
            public double fuelRightTipqty;

            public double fuelExternal1qty;
            public double fuelExternal2qty;

        }

        /// <summary>
        /// Compact shape with attitude, title, ground altitude and body-axis linear and rotational
        /// velocities. Ten doubles plus the 256-byte title give a marshaled size of 80 + 256 = 336
        /// bytes.
        /// </summary>
        [Serializable()]
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct RecordFlightInfoStructV2
        {
            public double pitch;
            public double bank;
            public double heading;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            public double groundAltitude;

            /// <summary>
            /// Both velocity triples are ordered Z, X, Y rather than X, Y, Z; positional readers
            /// have to match this order.
            /// </summary>
            public double velocityBodyZ;
            public double velocityBodyX;
            public double velocityBodyY;

            public double rotVelBodyZ;
            public double rotVelBodyX;
            public double rotVelBodyY;
        }


        /// <summary>
        /// Same fields as RecordFlightInfoStructV1Legacy, minus latitude, longitude, altitude,
        /// airspeedind and IsSimOnGround, plus truespeed and verticalspeed at the end. The shared
        /// fields keep their relative order, so compared with the legacy shape, pitch through
        /// groundAltitude sit 24 bytes lower, flapsPerc sits 32 lower, and everything from
        /// SmokeEnabled onward sits 36 lower once the four-byte bool is counted.
        /// </summary>
        [Serializable()]
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct RecordFlightInfoStructV2WithoutSimOnGround
        {
            public double YOKEYPOSITION;	//controls pitch - AXIS_ELEVATOR_SET
            public double YOKEXPOSITION;	//controls roll - AXIS_AILERONS_SET
            public double RUDDERPEDALPOSITION;	//	AXIS_RUDDER_SET
            public double RUDDERPOSITION;	//	AXIS_RUDDER_SET
            public double ELEVATORPOSITION;	//Elevator Position - INDIVIDUAL ELEVATOR CONTROL SURFACE		
            public double AILERONPOSITION;	//Aileron Position - INDIVIDUAL AILERON CONTROL SURFACE		
            public double ELEVTRIMPOSITION; // Elevator Trim Position
            public double pitch;
            public double bank;
            public double heading;
            public bool landGear;
            public double parkingBrakes;
            public double spoilerLevPercent;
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
            /// Same 256-byte inline title as in the other shapes, here placed after the fuel
            /// values, so it shifts every field that follows it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;
            public double groundAltitude;
            public double flapsPerc;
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
            public double eng1ThrottleP, eng2ThrottleP, eng3ThrottleP, eng4ThrottleP;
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
            public double fuelCenterqty;
            public double fuelCenter2qty;
            public double fuelCenter3qty;
            public double fuelLeftMainqty;
            public double fuelLeftAuxqty;
            public double fuelLeftTipqty;
            public double fuelRightMainqty;
            public double fuelRightAuxqty;
            public double fuelRightTipqty;
            public double fuelExternal1qty;
            public double fuelExternal2qty;
            /// <summary>
            /// truespeed and verticalspeed exist only in this shape and come last, so appending
            /// them left every earlier offset unchanged.
            /// </summary>
            public double truespeed;
            public double verticalspeed;
        }
        /// <summary>
        /// Five doubles, so with Pack = 1 this block is exactly 40 bytes in declaration order.
        /// </summary>
        [Serializable()]
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct RecordFlightInternalCameraMSFS
        {
            public double CockpitSpeed;
            public double CockpitMomentum;
            public double ChaseSpeed;
            public double ChaseMomentum;
            public double DroneRotation;
        }

        /// <summary>
        /// Fifteen doubles. Unlike its neighbours this struct has no StructLayout attribute, but C#
        /// gives structs sequential layout by default, and with only doubles there is no padding,
        /// so it is 120 bytes either way.
        /// </summary>
        [Serializable()]
        public struct RecordFlightInternalSDK
        {
            public double startrecord;
            public double relive;
            public double refresh;
            public double goStart;
            public double goEnd;
            public double backw;
            public double forw;
            public double loadR;
            public double stoprecord;
            public double play;
            public double pause;
            public double stop;
            public double takeControl;
            public double cameraCycle;
            public double ghost;
        }

        /// <summary>
        /// Two doubles, 16 bytes, with ChaseZoom first and CockcpitZoom second.
        /// </summary>
        [Serializable()]
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct RecordFlightInternalZMSFS
        {
            public double ChaseZoom;
            public double CockcpitZoom;
        }

    }
}
