/*
 * Declares nested fixed-layout structs inside RecordFlightInfo, each describing one flat record of
 * flight state as doubles, bools and one fixed-size title string. Because every struct uses
 * sequential layout with Pack = 1, marshalling maps each field onto a native memory block in
 * declaration order with no padding, so a block's contents must match a struct's field order and
 * types exactly. The variants share most of their fields and differ in which blocks they include:
 * control-surface positions, position, ground altitude, accelerations, speeds, or wheel data. The
 * structs hold data only; none of their members are methods.
 */
using System;
using System.Runtime.InteropServices;

namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo
    {
        /// <summary>
        /// Variant with position first (latitude at offset 0), no control-surface block, no ground
        /// altitude, and a full set of body and world velocities, accelerations and rotation rates
        /// before the two rotor flags. Marked Serializable so formatters that honour that attribute
        /// can write it field by field.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructDefaultAircraftCameraExFBC
        {

            /// <summary>
            /// Offsets in this struct follow declaration order: latitude 0, longitude 8, altitude
            /// 16, pitch 24, bank 32, heading 40. Inserting or moving a field shifts every later
            /// offset.
            /// </summary>
            public double latitude;

            public double longitude;

            public double altitude;

            public double pitch;

            public double bank;

            public double heading;

            /// <summary>
            /// Under default .NET marshalling a bool field maps to a 4-byte integer, not 1 byte, so
            /// landGear occupies offsets 48 to 51.
            /// </summary>
            public bool landGear;

            /// <summary>
            /// With Pack = 1 there is no padding after the 4-byte bool, so parkingBrakes starts at
            /// 52, not 56.
            /// </summary>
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

            /// <summary>
            /// ByValTStr stores the string inline as a 256-element buffer. The struct's CharSet is
            /// the default Ansi, so that buffer is 256 bytes. Worked offset: parkingBrakes at 52
            /// plus thirteen doubles (104 bytes) puts title at 156. When written to native memory,
            /// a longer string is cut to 255 characters plus a terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            /// <summary>
            /// Follows the 256-byte title buffer, so flapsPerc sits at 156 + 256 = 412.
            /// IsSimOnGround is then at 420 and SmokeEnabled at 424, 4 bytes each.
            /// </summary>
            public double flapsPerc;
            public bool IsSimOnGround;
            public bool SmokeEnabled;

            /// <summary>
            /// A comma-separated declaration lays its fields out left to right. GearLeft comes
            /// before GearRight, which comes before GearCenter, exactly as if they were declared on
            /// separate lines.
            /// </summary>
            public double GearLeft, GearRight, GearCenter;

            public double Exit1, Exit2, Exit3, Exit4;

            public double flapsIndex;
            public bool spoilerArmed;

            /// <summary>
            /// Five doubles in the order listed, followed by three 4-byte marker bools. Keep the
            /// order if the block feeding this struct changes.
            /// </summary>
            public double ADF1, ADF2, ADFEXT1, ADFEXT2, XNPDR;
            public bool InnerMarker, MiddleMarker, OuterMarker;

            public double COM1, COM2, COMSTANDBY1, COMSTANDBY2;
            public double NAV1, NAV2, NAVSTANDBY1, NAVSTANDBY2;
            public double OBS1, OBS2;

            public double CONCORDENOSE;

            /// <summary>
            /// Ten light flags, each a 4-byte bool when marshalled, so the two lines together take
            /// 40 bytes.
            /// </summary>
            public bool LStrobe, LPanel, LLanding, LTaxi;
            public bool LBeacon, LNav, LLogo, LWing, LReco, LCabin;

            /// <summary>
            /// The single-engine lever, RPM and switch fields here are separate from the numbered
            /// eng2–eng4 fields declared further down. Both sets are part of the layout.
            /// </summary>
            public double engPropellerLev;

            public double engMixtureLev;

            public double propRPM;

            public bool engComb;

            public bool engStarter;

            public bool engGen;

            /// <summary>
            /// Engine values are grouped by quantity rather than by engine: four throttles, then
            /// four N1 values, then four N2 values.
            /// </summary>
            public double eng1ThrottleP, eng2ThrottleP, eng3ThrottleP, eng4ThrottleP;

            public double eng1TurbEngN1, eng2TurbEngN1, eng3TurbEngN1, eng4TurbEngN1;

            public double eng1TurbEngN2, eng2TurbEngN2, eng3TurbEngN2, eng4TurbEngN2;

            /// <summary>
            /// Combustion flags exist only for engines 2 to 4 as numbered fields; engComb above is
            /// the only unnumbered one.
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
            /// The starter flags are declared in the order eng3, eng4, eng2. Putting them in
            /// numeric order would change which native slot feeds which field.
            /// </summary>
            public bool eng3Starter;

            public bool eng4Starter;

            public bool eng2Starter;

            /// <summary>
            /// Several declarations share one line; layout still follows their left-to-right order,
            /// engine 1 through engine 4.
            /// </summary>
            public double eng1OilTemp; public double eng2OilTemp; public double eng3OilTemp; public double eng4OilTemp;

            /// <summary>
            /// Generator flags are bools, so this line adds 16 bytes under default marshalling,
            /// unlike the 32 bytes of each four-double line.
            /// </summary>
            public bool eng1Gen; public bool eng2Gen; public bool eng3Gen; public bool eng4Gen;

            public double eng1FP; public double eng2FP; public double eng3FP; public double eng4FP;

            public double eng1Cowl; public double eng2Cowl; public double eng3Cowl; public double eng4Cowl;

            public bool eng1Primer; public bool eng2Primer; public bool eng3Primer; public bool eng4Primer;

            public double eng1Manif; public double eng2Manif; public double eng3Manif; public double eng4Manif;

            public double eng1AlternateAir; public double eng2AlternateAir; public double eng3AlternateAir; public double eng4AlternateAir;

            public double eng1Coolant; public double eng2Coolant; public double eng3Coolant; public double eng4Coolant;

            public double eng1InletTemp; public double eng2InletTemp; public double eng3InletTemp; public double eng4InletTemp;

            public double eng1CylTemp; public double eng2CylTemp; public double eng3CylTemp; public double eng4CylTemp;

            public double eng1RadTemp; public double eng2RadTemp; public double eng3RadTemp; public double eng4RadTemp;

            public double eng1FuelFlow; public double eng2FuelFlow; public double eng3FuelFlow; public double eng4FuelFlow;

            public double eng1CarbTemp; public double eng2CarbTemp; public double eng3CarbTemp; public double eng4CarbTemp;

            public double eng1MixRatio; public double eng2MixRatio; public double eng3MixRatio; public double eng4MixRatio;

            public double eng1N1Correct; public double eng2N1Correct; public double eng3N1Correct; public double eng4N1Correct;

            public double eng1N2Correct; public double eng2N2Correct; public double eng3N2Correct; public double eng4N2Correct;

            public double eng1FFCorrect; public double eng2FFCorrect; public double eng3FFCorrect; public double eng4FFCorrect;

            public double eng1MaxTorque; public double eng2MaxTorque; public double eng3MaxTorque; public double eng4MaxTorque;

            public double eng1PressRatio; public double eng2PressRatio; public double eng3PressRatio; public double eng4PressRatio;

            public double eng1ITT; public double eng2ITT; public double eng3ITT; public double eng4ITT;

            /// <summary>
            /// Four fire flags, 4 bytes each, followed by the two wing-flex doubles.
            /// </summary>
            public bool eng1OnFire; public bool eng2OnFire; public bool eng3OnFire; public bool eng4OnFire;

            public double wingflex1; public double wingflex2;

            /// <summary>
            /// The qty fields are separate from the fuelCenter1…fuelExternal2 fields declared
            /// before title. Both groups are kept, in the same tank order.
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

            /// <summary>
            /// Each vector is declared in Z, X, Y order, not X, Y, Z. A reader expecting X first
            /// would assign the values to the wrong axes.
            /// </summary>
            public double velocityBodyZ;
            public double velocityBodyX;
            public double velocityBodyY;

            public double velocityWorldZ;
            public double velocityWorldX;
            public double velocityWorldY;

            /// <summary>
            /// World-frame acceleration comes before body-frame acceleration here. Velocity, by
            /// contrast, lists body before world.
            /// </summary>
            public double accelerationWorldZ;
            public double accelerationWorldX;
            public double accelerationWorldY;

            public double accelerationBodyZ;
            public double accelerationBodyX;
            public double accelerationBodyY;

            public double rotVelBodyZ;
            public double rotVelBodyX;
            public double rotVelBodyY;

            /// <summary>
            /// The two rotor flags end the struct, so its size is the sum of all the fields above
            /// plus 8 bytes for these bools.
            /// </summary>
            public bool rotorClutchSwitch;
            public bool rotorGovSwitch;
        };

        /// <summary>
        /// Smallest variant: three doubles, so 24 bytes under marshalling, with latitude at 0,
        /// longitude at 8 and altitude at 16. These are the same first three fields as the struct
        /// above.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructDefaultAircraftCameraFCS
        {
            public double latitude;

            public double longitude;

            public double altitude;

        }

        /// <summary>
        /// Variant that prepends seven control-position doubles to the shared flight block. It also
        /// adds groundAltitude after title and four speed and heading values before the rotor
        /// flags.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructDefaultAircraftCustomv1
        {
            /// <summary>
            /// The seven control-position doubles take offsets 0 to 55, so everything shared with
            /// the first struct is shifted by 56 bytes.
            /// </summary>
            public double YOKEYPOSITION;
            public double YOKEXPOSITION;

            public double RUDDERPEDALPOSITION;
            public double RUDDERPOSITION;

            public double ELEVATORPOSITION;
            public double AILERONPOSITION;

            public double ELEVTRIMPOSITION;
            /// <summary>
            /// latitude starts at 56 here, versus 0 in the first struct. Code reading raw offsets
            /// cannot treat the variants as interchangeable.
            /// </summary>
            public double latitude;

            public double longitude;

            public double altitude;

            public double pitch;

            public double bank;

            public double heading;

            /// <summary>
            /// With the 56-byte prefix, landGear sits at 104 and parkingBrakes at 108.
            /// </summary>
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

            /// <summary>
            /// Worked offset: parkingBrakes at 108 plus thirteen doubles (104 bytes) gives 212 for
            /// the 256-byte title buffer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            /// <summary>
            /// Present only in this variant, at offset 212 + 256 = 468, directly after title and
            /// ahead of flapsPerc at 476.
            /// </summary>
            public double groundAltitude;
            public double flapsPerc;
            public bool IsSimOnGround;
            public bool SmokeEnabled;

            public double GearLeft, GearRight, GearCenter;

            public double Exit1, Exit2, Exit3, Exit4;

            public double flapsIndex;
            public bool spoilerArmed;

            public double ADF1, ADF2, ADFEXT1, ADFEXT2, XNPDR;
            public bool InnerMarker, MiddleMarker, OuterMarker;

            public double COM1, COM2, COMSTANDBY1, COMSTANDBY2;
            public double NAV1, NAV2, NAVSTANDBY1, NAVSTANDBY2;
            public double OBS1, OBS2;

            public double CONCORDENOSE;

            public bool LStrobe, LPanel, LLanding, LTaxi;
            public bool LBeacon, LNav, LLogo, LWing, LReco, LCabin;

            public double engPropellerLev;

            public double engMixtureLev;

            public double propRPM;

            public bool engComb;

            public bool engStarter;

            public bool engGen;

            public double eng1ThrottleP, eng2ThrottleP, eng3ThrottleP, eng4ThrottleP;

            public double eng1TurbEngN1, eng2TurbEngN1, eng3TurbEngN1, eng4TurbEngN1;

            public double eng1TurbEngN2, eng2TurbEngN2, eng3TurbEngN2, eng4TurbEngN2;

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

            public double eng1OilTemp; public double eng2OilTemp; public double eng3OilTemp; public double eng4OilTemp;

            public bool eng1Gen; public bool eng2Gen; public bool eng3Gen; public bool eng4Gen;

            public double eng1FP; public double eng2FP; public double eng3FP; public double eng4FP;

            public double eng1Cowl; public double eng2Cowl; public double eng3Cowl; public double eng4Cowl;

            public bool eng1Primer; public bool eng2Primer; public bool eng3Primer; public bool eng4Primer;

            public double eng1Manif; public double eng2Manif; public double eng3Manif; public double eng4Manif;

            public double eng1AlternateAir; public double eng2AlternateAir; public double eng3AlternateAir; public double eng4AlternateAir;

            public double eng1Coolant; public double eng2Coolant; public double eng3Coolant; public double eng4Coolant;

            public double eng1InletTemp; public double eng2InletTemp; public double eng3InletTemp; public double eng4InletTemp;

            public double eng1CylTemp; public double eng2CylTemp; public double eng3CylTemp; public double eng4CylTemp;

            public double eng1RadTemp; public double eng2RadTemp; public double eng3RadTemp; public double eng4RadTemp;

            public double eng1FuelFlow; public double eng2FuelFlow; public double eng3FuelFlow; public double eng4FuelFlow;

            public double eng1CarbTemp; public double eng2CarbTemp; public double eng3CarbTemp; public double eng4CarbTemp;

            public double eng1MixRatio; public double eng2MixRatio; public double eng3MixRatio; public double eng4MixRatio;

            public double eng1N1Correct; public double eng2N1Correct; public double eng3N1Correct; public double eng4N1Correct;

            public double eng1N2Correct; public double eng2N2Correct; public double eng3N2Correct; public double eng4N2Correct;

            public double eng1FFCorrect; public double eng2FFCorrect; public double eng3FFCorrect; public double eng4FFCorrect;

            public double eng1MaxTorque; public double eng2MaxTorque; public double eng3MaxTorque; public double eng4MaxTorque;

            public double eng1PressRatio; public double eng2PressRatio; public double eng3PressRatio; public double eng4PressRatio;

            public double eng1ITT; public double eng2ITT; public double eng3ITT; public double eng4ITT;

            public bool eng1OnFire; public bool eng2OnFire; public bool eng3OnFire; public bool eng4OnFire;

            public double wingflex1; public double wingflex2;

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

            public double velocityBodyZ;
            public double velocityBodyX;
            public double velocityBodyY;

            public double velocityWorldZ;
            public double velocityWorldX;
            public double velocityWorldY;

            /// <summary>
            /// Both acceleration blocks appear here as in the first struct, keeping the Z, X, Y
            /// order and world before body.
            /// </summary>
            public double accelerationWorldZ;
            public double accelerationWorldX;
            public double accelerationWorldY;

            public double accelerationBodyZ;
            public double accelerationBodyX;
            public double accelerationBodyY;

            public double rotVelBodyZ;
            public double rotVelBodyX;
            public double rotVelBodyY;

            /// <summary>
            /// Four doubles appended after the rotation rates and before the rotor flags. The rotor
            /// bools are therefore not at the same relative position as in the first struct.
            /// </summary>
            public double truespeed;
            public double verticalspeed;
            public double deltaheading;
            public double truespeedcalibrate;

            /// <summary>
            /// Still the last two fields, 4 bytes each under default bool marshalling.
            /// </summary>
            public bool rotorClutchSwitch;
            public bool rotorGovSwitch;
        };


        /// <summary>
        /// Variant with the seven-double control prefix and latitude and longitude but no altitude
        /// field. It also has no ground altitude and no acceleration blocks.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructDefaultAircraftNoAltitude
        {
            public double YOKEYPOSITION;
            public double YOKEXPOSITION;

            public double RUDDERPEDALPOSITION;
            public double RUDDERPOSITION;

            public double ELEVATORPOSITION;
            public double AILERONPOSITION;

            public double ELEVTRIMPOSITION;
            /// <summary>
            /// latitude at 56 and longitude at 64, as in Customv1. The missing altitude shifts
            /// every later field back by 8 bytes.
            /// </summary>
            public double latitude;

            public double longitude;


            /// <summary>
            /// Without altitude, pitch follows longitude directly at offset 72, then bank at 80 and
            /// heading at 88.
            /// </summary>
            public double pitch;

            public double bank;

            public double heading;

            /// <summary>
            /// landGear at 96; parkingBrakes follows at 100 because Pack = 1 adds no padding.
            /// </summary>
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

            /// <summary>
            /// Worked offset: 100 plus thirteen doubles (104 bytes) puts title at 204, so flapsPerc
            /// follows at 460.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            public double flapsPerc;
            public bool IsSimOnGround;
            public bool SmokeEnabled;

            public double GearLeft, GearRight, GearCenter;

            public double Exit1, Exit2, Exit3, Exit4;

            public double flapsIndex;
            public bool spoilerArmed;

            public double ADF1, ADF2, ADFEXT1, ADFEXT2, XNPDR;
            public bool InnerMarker, MiddleMarker, OuterMarker;

            public double COM1, COM2, COMSTANDBY1, COMSTANDBY2;
            public double NAV1, NAV2, NAVSTANDBY1, NAVSTANDBY2;
            public double OBS1, OBS2;

            public double CONCORDENOSE;

            public bool LStrobe, LPanel, LLanding, LTaxi;
            public bool LBeacon, LNav, LLogo, LWing, LReco, LCabin;

            public double engPropellerLev;

            public double engMixtureLev;

            public double propRPM;

            public bool engComb;

            public bool engStarter;

            public bool engGen;

            public double eng1ThrottleP, eng2ThrottleP, eng3ThrottleP, eng4ThrottleP;

            public double eng1TurbEngN1, eng2TurbEngN1, eng3TurbEngN1, eng4TurbEngN1;

            public double eng1TurbEngN2, eng2TurbEngN2, eng3TurbEngN2, eng4TurbEngN2;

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

            public double eng1OilTemp; public double eng2OilTemp; public double eng3OilTemp; public double eng4OilTemp;

            public bool eng1Gen; public bool eng2Gen; public bool eng3Gen; public bool eng4Gen;

            public double eng1FP; public double eng2FP; public double eng3FP; public double eng4FP;

            public double eng1Cowl; public double eng2Cowl; public double eng3Cowl; public double eng4Cowl;

            public bool eng1Primer; public bool eng2Primer; public bool eng3Primer; public bool eng4Primer;

            public double eng1Manif; public double eng2Manif; public double eng3Manif; public double eng4Manif;

            public double eng1AlternateAir; public double eng2AlternateAir; public double eng3AlternateAir; public double eng4AlternateAir;

            public double eng1Coolant; public double eng2Coolant; public double eng3Coolant; public double eng4Coolant;

            public double eng1InletTemp; public double eng2InletTemp; public double eng3InletTemp; public double eng4InletTemp;

            public double eng1CylTemp; public double eng2CylTemp; public double eng3CylTemp; public double eng4CylTemp;

            public double eng1RadTemp; public double eng2RadTemp; public double eng3RadTemp; public double eng4RadTemp;

            public double eng1FuelFlow; public double eng2FuelFlow; public double eng3FuelFlow; public double eng4FuelFlow;

            public double eng1CarbTemp; public double eng2CarbTemp; public double eng3CarbTemp; public double eng4CarbTemp;

            public double eng1MixRatio; public double eng2MixRatio; public double eng3MixRatio; public double eng4MixRatio;

            public double eng1N1Correct; public double eng2N1Correct; public double eng3N1Correct; public double eng4N1Correct;

            public double eng1N2Correct; public double eng2N2Correct; public double eng3N2Correct; public double eng4N2Correct;

            public double eng1FFCorrect; public double eng2FFCorrect; public double eng3FFCorrect; public double eng4FFCorrect;

            public double eng1MaxTorque; public double eng2MaxTorque; public double eng3MaxTorque; public double eng4MaxTorque;

            public double eng1PressRatio; public double eng2PressRatio; public double eng3PressRatio; public double eng4PressRatio;

            public double eng1ITT; public double eng2ITT; public double eng3ITT; public double eng4ITT;

            public bool eng1OnFire; public bool eng2OnFire; public bool eng3OnFire; public bool eng4OnFire;

            public double wingflex1; public double wingflex2;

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
            /// Both velocity vectors are present, but neither acceleration block is. The rotation
            /// rates follow the world velocity directly.
            /// </summary>
            public double velocityBodyZ;
            public double velocityBodyX;
            public double velocityBodyY;

            public double velocityWorldZ;
            public double velocityWorldX;
            public double velocityWorldY;


            /// <summary>
            /// Rotation rates keep the Z, X, Y order used throughout the file.
            /// </summary>
            public double rotVelBodyZ;
            public double rotVelBodyX;
            public double rotVelBodyY;
            /// <summary>
            /// Only truespeed and verticalspeed are included. The deltaheading and
            /// truespeedcalibrate fields of Customv1 are absent, so the rotor flags come right
            /// after these two doubles.
            /// </summary>
            public double truespeed;
            public double verticalspeed;
            public bool rotorClutchSwitch;
            public bool rotorGovSwitch;
        };

        /// <summary>
        /// Variant with the control prefix but no latitude, longitude or altitude. It ends with
        /// wheel RPM values and a ground-contact value after the rotor flags.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructDefaultAircraftNoPos
        {
            public double YOKEYPOSITION;
            public double YOKEXPOSITION;

            public double RUDDERPEDALPOSITION;
            public double RUDDERPOSITION;

            public double ELEVATORPOSITION;
            public double AILERONPOSITION;

            /// <summary>
            /// Still the seventh control double, occupying offsets 48 to 55.
            /// </summary>
            public double ELEVTRIMPOSITION;

            /// <summary>
            /// With no position fields, pitch starts at 56, immediately after the control block.
            /// </summary>
            public double pitch;

            public double bank;

            public double heading;

            /// <summary>
            /// landGear at 80 and parkingBrakes at 84. The title buffer then starts at 84 + 104 =
            /// 188.
            /// </summary>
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

            /// <summary>
            /// Same 256-byte inline Ansi buffer as the other variants, at offset 188 in this
            /// layout.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            public double flapsPerc;
            public bool IsSimOnGround;
            public bool SmokeEnabled;

            public double GearLeft, GearRight, GearCenter;

            public double Exit1, Exit2, Exit3, Exit4;

            public double flapsIndex;
            public bool spoilerArmed;

            public double ADF1, ADF2, ADFEXT1, ADFEXT2, XNPDR;
            public bool InnerMarker, MiddleMarker, OuterMarker;

            public double COM1, COM2, COMSTANDBY1, COMSTANDBY2;
            public double NAV1, NAV2, NAVSTANDBY1, NAVSTANDBY2;
            public double OBS1, OBS2;

            public double CONCORDENOSE;

            public bool LStrobe, LPanel, LLanding, LTaxi;
            public bool LBeacon, LNav, LLogo, LWing, LReco, LCabin;

            public double engPropellerLev;

            public double engMixtureLev;

            public double propRPM;

            public bool engComb;

            public bool engStarter;

            public bool engGen;

            public double eng1ThrottleP, eng2ThrottleP, eng3ThrottleP, eng4ThrottleP;

            public double eng1TurbEngN1, eng2TurbEngN1, eng3TurbEngN1, eng4TurbEngN1;

            public double eng1TurbEngN2, eng2TurbEngN2, eng3TurbEngN2, eng4TurbEngN2;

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

            public double eng1OilTemp; public double eng2OilTemp; public double eng3OilTemp; public double eng4OilTemp;

            public bool eng1Gen; public bool eng2Gen; public bool eng3Gen; public bool eng4Gen;

            public double eng1FP; public double eng2FP; public double eng3FP; public double eng4FP;

            public double eng1Cowl; public double eng2Cowl; public double eng3Cowl; public double eng4Cowl;

            public bool eng1Primer; public bool eng2Primer; public bool eng3Primer; public bool eng4Primer;

            public double eng1Manif; public double eng2Manif; public double eng3Manif; public double eng4Manif;

            public double eng1AlternateAir; public double eng2AlternateAir; public double eng3AlternateAir; public double eng4AlternateAir;

            public double eng1Coolant; public double eng2Coolant; public double eng3Coolant; public double eng4Coolant;

            public double eng1InletTemp; public double eng2InletTemp; public double eng3InletTemp; public double eng4InletTemp;

            public double eng1CylTemp; public double eng2CylTemp; public double eng3CylTemp; public double eng4CylTemp;

            public double eng1RadTemp; public double eng2RadTemp; public double eng3RadTemp; public double eng4RadTemp;

            public double eng1FuelFlow; public double eng2FuelFlow; public double eng3FuelFlow; public double eng4FuelFlow;

            public double eng1CarbTemp; public double eng2CarbTemp; public double eng3CarbTemp; public double eng4CarbTemp;

            public double eng1MixRatio; public double eng2MixRatio; public double eng3MixRatio; public double eng4MixRatio;

            public double eng1N1Correct; public double eng2N1Correct; public double eng3N1Correct; public double eng4N1Correct;

            public double eng1N2Correct; public double eng2N2Correct; public double eng3N2Correct; public double eng4N2Correct;

            public double eng1FFCorrect; public double eng2FFCorrect; public double eng3FFCorrect; public double eng4FFCorrect;

            public double eng1MaxTorque; public double eng2MaxTorque; public double eng3MaxTorque; public double eng4MaxTorque;

            public double eng1PressRatio; public double eng2PressRatio; public double eng3PressRatio; public double eng4PressRatio;

            public double eng1ITT; public double eng2ITT; public double eng3ITT; public double eng4ITT;

            public bool eng1OnFire; public bool eng2OnFire; public bool eng3OnFire; public bool eng4OnFire;

            public double wingflex1; public double wingflex2;

            /// <summary>
            /// Tank-quantity fields follow the same tank order as the fuel fields declared before
            /// title.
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

            /// <summary>
            /// Only body-frame velocity is kept. There is no world velocity, acceleration or
            /// rotation rate in this variant.
            /// </summary>
            public double velocityBodyZ;
            public double velocityBodyX;
            public double velocityBodyY;

            /// <summary>
            /// Unlike the other variants, the rotor flags are not last: the wheel fields follow
            /// them.
            /// </summary>
            public bool rotorClutchSwitch;
            public bool rotorGovSwitch;

            /// <summary>
            /// Three doubles declared in right, left, center order, which differs from the
            /// GearLeft, GearRight, GearCenter order used earlier.
            /// </summary>
            public double rightWheelRpm;
            public double leftWheelRpm;
            public double centerWheelRpm;
            /// <summary>
            /// Declared as a double (8 bytes), not a bool, so it marshals as a floating-point value
            /// and ends the struct.
            /// </summary>
            public double isgearonground;
        };




    }
}
