/*
 * Declares, inside the partial class RecordFlightInfo, six fixed-layout value types that hold
 * flight-state records as flat byte images. There is a large Fenix aircraft record, a ghost record
 * with a short extension, two initialisation records and a one-field replay flag. Each uses
 * sequential layout with Pack = 1, so once marshaled its fields sit back to back in declaration
 * order with no padding, and every field's byte offset depends on all the fields declared before
 * it. The string fields are inline 256-character buffers and the bool fields marshal as 4-byte
 * values, so none of these types is blittable and their native images exist only through the
 * marshaler (Marshal.SizeOf, PtrToStructure, StructureToPtr). The types share no state and call
 * nothing; whatever fills or reads them must use exactly the same field list in the same order.
 */
using System;
using System.Runtime.InteropServices;

namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo
    {
        /// <summary>
        /// Record shaped for the Fenix aircraft. It opens with the same 13 control and position
        /// doubles as the ghost record, but after spoilerLevPercent it goes straight to the fuel
        /// tanks, with no throttleLevPos fields. From fuelCenter1 onward every offset therefore
        /// differs from RecordFlightInfoStructGhost. For example, title starts at byte 212 here: 7
        /// control doubles (56) + 6 position doubles (48) + landGear (4) + parkingBrakes and
        /// spoilerLevPercent (16) + 11 fuel doubles (88). In the ghost record it starts at 244, so
        /// one buffer cannot be read as both types.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructFenixAircraft { 
        /// <summary>
        /// These seven control doubles, followed by the six position and attitude doubles, form the
        /// same 104-byte opening shared by the Fenix, Ghost and InitEx records, so their first 13
        /// fields sit at matching offsets.
        /// </summary>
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
        /// <summary>
        /// No MarshalAs is given, so this bool marshals as a 4-byte value: it occupies bytes
        /// 104–107, and parkingBrakes begins at 108. Changing its marshaled size would move every
        /// later field.
        /// </summary>
        public bool landGear;
        public double parkingBrakes;
        /// <summary>
        /// spoilerLevPercent is the last field whose offset matches the ghost record; the next
        /// field sits where the ghost record keeps throttleLevPos1.
        /// </summary>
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
        /// ByValTStr with SizeConst 256 stores the text inline. Under the structure's default Ansi
        /// character set this is 256 bytes. When written out, longer text is cut to 255 characters
        /// plus a terminator, and when read back the text stops at the first null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string title;
        public double flapsPerc;
        /// <summary>
        /// IsSimOnGround and SmokeEnabled are each marshaled as 4 bytes, like every unannotated
        /// bool in these records.
        /// </summary>
        public bool IsSimOnGround;
        public bool SmokeEnabled;
        /// <summary>
        /// These three doubles sit between SmokeEnabled and Exit1, in the slot where the ghost and
        /// InitEx records hold GearLeft, GearRight and GearCenter. The names do not match across
        /// types, so a field-by-field copy between the types has to pair them deliberately.
        /// </summary>
        public double fuelRightTip2;
        public double fuelRightTip3;
        public double fuelRightTip4;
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
        /// Three 4-byte marker flags, 12 bytes in the marshaled image.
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
        /// Ten light flags, each a 4-byte bool, 40 bytes in all; adding or removing one shifts
        /// everything after them by 4 bytes.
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
        /// <summary>
        /// engPropellerLev, engMixtureLev, engComb and engStarter have no eng1-numbered twins;
        /// their numbered counterparts start at eng2. engGen, by contrast, is declared alongside
        /// eng1Gen through eng4Gen further down.
        /// </summary>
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
        /// <summary>
        /// The numbered eng2–eng4 fields complete the unnumbered ones declared above; there is no
        /// eng1Comb, eng1MixtureLev or eng1PropellerLev.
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
        /// The starter flags are declared in the order eng3, eng4, eng2. Offsets follow declaration
        /// order, so this order must stay exactly as it is for the image to line up with its
        /// source.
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
        /// Four 4-byte fire flags; they are the last bools before the run of doubles that ends the
        /// record, apart from the rotor switches below.
        /// </summary>
        public bool eng1OnFire;
        public bool eng2OnFire;
        public bool eng3OnFire;
        public bool eng4OnFire;
        public double wingflex1;
        public double wingflex2;
        /// <summary>
        /// These *qty doubles are separate fields from the fuelCenter1…fuelExternal2 doubles near
        /// the top, and follow the same tank order.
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
        /// The velocity and rotation fields are declared Z, X, Y rather than X, Y, Z, and that
        /// order is part of the layout.
        /// </summary>
        public double velocityBodyZ;
        public double velocityBodyX;
        public double velocityBodyY;
        public double velocityWorldZ;
        public double velocityWorldX;
        public double velocityWorldY;
        public double rotVelBodyZ;
        public double rotVelBodyX;
        public double rotVelBodyY;
        public double truespeed;
        public double verticalspeed;
        /// <summary>
        /// Two 4-byte rotor switch flags; they are the last bools in this record.
        /// </summary>
        public bool rotorClutchSwitch;
        public bool rotorGovSwitch;
        public double rightWheelRpm;
        public double leftWheelRpm;
        public double centerWheelRpm;
        /// <summary>
        /// isgearonground is an 8-byte double, unlike the 4-byte bool landGear, so the two cannot
        /// be swapped without moving the fields that follow.
        /// </summary>
        public double isgearonground;
        /// <summary>
        /// Fthr1 through Fthr61 are 61 consecutive doubles, 488 bytes at the tail. Any change in
        /// their count changes the size Marshal.SizeOf reports for the whole record.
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
        /// Ghost record. Its fields from YOKEYPOSITION through rotAccBodyY match
        /// RecordFlightInfoStructInitEx in name, type and order, so the two share identical offsets
        /// over that whole prefix. They differ only in their tails: twelve 4-byte floats here, six
        /// 256-character strings there. Compared with the Fenix record, it adds the throttle
        /// levers, groundAltitude, airspeedind, the gear doubles, the acceleration vectors and
        /// several trailing values, and it lacks the wheel, isgearonground and Fthr fields.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructGhost{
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
        /// <summary>
        /// The four throttleLevPos doubles add 32 bytes that the Fenix record lacks, which is why
        /// title lands at 244 here instead of 212.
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
        /// Same inline 256-character rule as in the Fenix record; here the text occupies bytes
        /// 244–499.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string title;
        /// <summary>
        /// groundAltitude and airspeedind sit between title and flapsPerc; the Fenix record has
        /// neither, so its flapsPerc comes directly after title.
        /// </summary>
        public double groundAltitude;
        public double airspeedind;
        public double flapsPerc;
        public bool IsSimOnGround;
        public bool SmokeEnabled;
        /// <summary>
        /// GearLeft, GearRight and GearCenter take the three-double slot that the Fenix record
        /// fills with fuelRightTip2–4.
        /// </summary>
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
        public double velocityBodyZ;
        public double velocityBodyX;
        public double velocityBodyY;
        public double velocityWorldZ;
        public double velocityWorldX;
        public double velocityWorldY;
        /// <summary>
        /// The world and body acceleration triples, 48 bytes, are present here and in InitEx but
        /// not in the Fenix record; they too are declared in Z, X, Y order.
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
        public double truespeed;
        public double verticalspeed;
        /// <summary>
        /// deltaheading and truespeedcalibrate follow verticalspeed directly, and in the Fenix
        /// record this position holds rotorClutchSwitch instead.
        /// </summary>
        public double deltaheading;
        public double truespeedcalibrate;
        public bool rotorClutchSwitch;
        public bool rotorGovSwitch;
        /// <summary>
        /// gearLeveler is a 4-byte bool, unlike the double gear fields above.
        /// </summary>
        public bool gearLeveler;
        /// <summary>
        /// hiddenFPS and the three rotAccBody doubles end the prefix shared with InitEx.
        /// </summary>
        public double hiddenFPS;
        public double rotAccBodyZ;
        public double rotAccBodyX;
        public double rotAccBodyY;
        /// <summary>
        /// The record ends with twelve floats, 4 bytes each, 48 bytes in total. They are single
        /// precision, unlike every other numeric field in the file, so any writer must supply
        /// 4-byte values here or the image drifts.
        /// </summary>
        public float EyeZ;
        public float EyeBckw;
        public float EyeFwd;
        public float BankC;
        public float HDGC;
        public float EyeX;
        public float EyeY;
        public float PitchC;
        public float PitchVel;
        public float BankVel;
        public float EyeVel;
        public float HDGVel;
    }

        /// <summary>
        /// Short companion record. Its marshaled size is 344 bytes: altitude (8) + title (256) +
        /// three body velocities (24) + three body accelerations (24) + three true-speed values
        /// (24) + gforce (8).
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructGhostEx
    {
        /// <summary>
        /// altitude comes first, so title starts at byte 8 in this record rather than after a block
        /// of controls.
        /// </summary>
        public double altitude;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string title;
        public double velocityBodyZ;
        public double velocityBodyX;
        public double velocityBodyY;
        /// <summary>
        /// Only the body-frame accelerations are carried here; the world-frame ones appear only in
        /// the full ghost and InitEx records.
        /// </summary>
        public double accelerationBodyZ;
        public double accelerationBodyX;
        public double accelerationBodyY;
        /// <summary>
        /// truespeed, truespeed2 and truespeed3 are three separate doubles in a row, followed by
        /// gforce as the final 8 bytes.
        /// </summary>
        public double truespeed;
        public double truespeed2;
        public double truespeed3;
        public double gforce;
    }

        /// <summary>
        /// Initialisation record of 348 marshaled bytes. It holds ten doubles (80), landGear (4),
        /// parkingBrakes (8) and title (256). Unlike the Fenix, Ghost and InitEx records, it opens
        /// with ground-relative altitude values rather than control positions, so its offsets match
        /// none of them.
        /// </summary>
        [Serializable] [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructInit
    {
        /// <summary>
        /// The three ground and altitude doubles plus airspeedind fill bytes 0–31, so latitude
        /// starts at byte 32 here, not at 56 as in the records that open with controls.
        /// </summary>
        public double groundAltitude;
        public double groundAltitudeMinusCG;
        public double altitudeAboveGround;
        public double airspeedind;
        public double latitude;
        public double longitude;
        public double altitude;
        public double pitch;
        public double bank;
        public double heading;
        /// <summary>
        /// This 4-byte bool covers bytes 80–83; parkingBrakes follows at 84 and title at 92.
        /// </summary>
        public bool landGear;
        public double parkingBrakes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string title;
    }

        /// <summary>
        /// Extended initialisation record. From YOKEYPOSITION through rotAccBodyY it repeats the
        /// ghost record field for field, so both place those fields at the same offsets. After that
        /// it carries six inline 256-character ATC strings instead of the ghost record's twelve
        /// floats.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructInitEx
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
        /// <summary>
        /// As in the ghost record, these four throttle doubles push title to byte 244.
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
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string title;
        public double groundAltitude;
        public double airspeedind;
        public double flapsPerc;
        public bool IsSimOnGround;
        public bool SmokeEnabled;
        /// <summary>
        /// The gear doubles occupy the same slot as in the ghost record, after SmokeEnabled and
        /// before Exit1.
        /// </summary>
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
        /// <summary>
        /// The starter flags keep the same eng3, eng4, eng2 order as the other full records.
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
        public double velocityBodyZ;
        public double velocityBodyX;
        public double velocityBodyY;
        public double velocityWorldZ;
        public double velocityWorldX;
        public double velocityWorldY;
        public double accelerationWorldZ;
        public double accelerationWorldX;
        public double accelerationWorldY;
        public double accelerationBodyZ;
        public double accelerationBodyX;
        public double accelerationBodyY;
        public double rotVelBodyZ;
        public double rotVelBodyX;
        public double rotVelBodyY;
        public double truespeed;
        public double verticalspeed;
        public double deltaheading;
        public double truespeedcalibrate;
        /// <summary>
        /// The two rotor switches and gearLeveler are 4-byte bools, as in the ghost record, keeping
        /// the shared prefix aligned.
        /// </summary>
        public bool rotorClutchSwitch;
        public bool rotorGovSwitch;
        public bool gearLeveler;
        public double hiddenFPS;
        public double rotAccBodyZ;
        public double rotAccBodyX;
        public double rotAccBodyY;
        /// <summary>
        /// Six ATC strings follow, each with the same inline 256-character rule as title. Together
        /// they add 1536 bytes, which is most of the difference in size between this record and the
        /// ghost record.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATCAIRLINE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATCFLIGHTNUMBER;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATCID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATCMODEL;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATCHEAVY;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATCTYPE;
    }

        /// <summary>
        /// One-field record holding rEnabled as a double, so it marshals to exactly 8 bytes. It is
        /// a double rather than a bool, so it takes 8 bytes and not 4, and a reader must treat it
        /// as a floating-point value.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructIsReplayEnabled
        {
            public double rEnabled;
        }
    }
}
