/*
 * Declares four fixed-layout snapshot structs nested in RecordFlightInfo. Each is a flat run of
 * doubles, bools and one inline 256-character title, covering control positions, position and
 * attitude, fuel, radios, lights, engine groups and motion values. Sequential layout with Pack = 1
 * makes each struct's unmanaged image the fields back to back in declaration order with no
 * padding, so field order and field types alone fix every byte offset. The four share most of
 * their field list but branch at a few points: gear doubles after SmokeEnabled, latitude and
 * longitude at the head, the motion block, and the tail. Any buffer marshalled into one of them
 * must carry its values in exactly that struct's order and sizes, because names play no part in
 * the mapping.
 */
using System;
using System.Runtime.InteropServices;
#pragma warning disable 1591

namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo

    {
        /// <summary>
        /// Serializable lets the runtime formatters copy the struct field by field. Sequential with
        /// Pack = 1 lays the fields end to end, so the offsets traced below follow from sizes
        /// alone. Of the four structs, this one alone has no GearLeft, GearRight or GearCenter
        /// fields. It also alone carries the wheel RPMs and the long tail that ends at goal1. As a
        /// result, from Exit1 onward its offsets differ from those of the PMDG737 struct, even
        /// where the names match.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructOrni

        {
            /// <summary>
            /// The seven control positions open the struct at offsets 0, 8 and so on up to 48,
            /// eight bytes each. Any buffer read into this struct has to begin with these seven
            /// values in this order.
            /// </summary>
            public double YOKEYPOSITION;

            public double YOKEXPOSITION;

            public double RUDDERPEDALPOSITION;

            public double RUDDERPOSITION;

            public double ELEVATORPOSITION;

            public double AILERONPOSITION;

            public double ELEVTRIMPOSITION;

            /// <summary>
            /// latitude sits at offset 56, directly after ELEVTRIMPOSITION. The PerfMode struct
            /// leaves latitude and longitude out, so its altitude lands at 56 instead of the 72 it
            /// has here.
            /// </summary>
            public double latitude;

            public double longitude;

            public double altitude;

            public double pitch;

            public double bank;

            public double heading;

            /// <summary>
            /// In the marshalled form a C# bool defaults to a 4-byte Win32 BOOL, not one byte.
            /// landGear therefore fills offsets 104 to 107, and any nonzero 32-bit value there
            /// reads back as true.
            /// </summary>
            public bool landGear;

            /// <summary>
            /// Because Pack = 1 adds no alignment padding, parkingBrakes starts at 108: thirteen
            /// doubles (104 bytes) plus the 4-byte bool. Under default packing the double would be
            /// aligned to 112, and every later offset would change.
            /// </summary>
            public double parkingBrakes;

            public double spoilerLevPercent;

            /// <summary>
            /// The eleven fuel doubles run from offset 124 to 211 in this order: centers 1 to 3,
            /// left main, aux and tip, right main, aux and tip, then externals 1 and 2. The qty
            /// fields further down repeat the same order.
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
            /// ByValTStr embeds title inline as a fixed 256-element character array at offsets 212
            /// to 467, not as a pointer; with the default Ansi character set that is 256 bytes. The
            /// terminating null counts within the 256, so at most 255 characters come through, and
            /// a longer managed string is cut to fit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            /// <summary>
            /// flapsPerc follows the title at offset 468. Changing SizeConst above moves this
            /// field, and every field after it, by the same number of bytes.
            /// </summary>
            public double flapsPerc;

            /// <summary>
            /// IsSimOnGround takes the four bytes at 476 and SmokeEnabled those at 480. In this
            /// struct the exit values follow directly, so Exit1 lands at 484.
            /// </summary>
            public bool IsSimOnGround;

            public bool SmokeEnabled;

            /// <summary>
            /// Exit1 to Exit4 occupy 484 to 515. Both PMDG737-named structs put three gear doubles
            /// before this point, so in the PMDG737 struct the same names sit 24 bytes later,
            /// starting at 508.
            /// </summary>
            public double Exit1;

            public double Exit2;

            public double Exit3;

            public double Exit4;

            /// <summary>
            /// flapsIndex sits at 516 and is followed by the 4-byte spoilerArmed at 524, so ADF1
            /// begins at 528.
            /// </summary>
            public double flapsIndex;

            public bool spoilerArmed;

            public double ADF1;

            public double ADF2;

            public double ADFEXT1;

            public double ADFEXT2;

            /// <summary>
            /// XNPDR is the double at 560. The three marker bools after it sit at 568, 572 and 576,
            /// four bytes apiece, which puts COM1 at 580.
            /// </summary>
            public double XNPDR;

            public bool InnerMarker;

            public bool MiddleMarker;

            public bool OuterMarker;

            /// <summary>
            /// COM1, COM2, their standbys, NAV1, NAV2, their standbys, OBS1 and OBS2 are ten
            /// consecutive doubles from 580 to 659. Because marshalling ignores names, swapping two
            /// declarations here would silently swap their values instead of failing.
            /// </summary>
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

            /// <summary>
            /// CONCORDENOSE is the double at 660, the last value before the light switches.
            /// </summary>
            public double CONCORDENOSE;

            /// <summary>
            /// The ten light switches, LStrobe through LCabin, fill 40 bytes from 668 to 707, one
            /// 4-byte bool each. Adding an eleventh light anywhere in this run would shift every
            /// engine field after it by 4 bytes.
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
            /// engPropellerLev, engMixtureLev and propRPM carry no engine number and start at 708.
            /// The numbered lever fields declared later begin at eng2, not eng1.
            /// </summary>
            public double engPropellerLev;

            public double engMixtureLev;

            public double propRPM;

            /// <summary>
            /// engComb, engStarter and engGen are unnumbered bools at 732, 736 and 740, and
            /// numbered flags of the same kinds appear later. eng1ThrottleP therefore starts at
            /// 744.
            /// </summary>
            public bool engComb;

            public bool engStarter;

            public bool engGen;

            /// <summary>
            /// From here most engine quantities come as four consecutive fields, eng1 through eng4.
            /// Each such group spans 32 bytes when its fields are doubles and 16 bytes when they
            /// are bools.
            /// </summary>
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
            /// The combustion flags resume at eng2, and this group, the mixture group and the
            /// propeller group each hold three fields rather than four.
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
            /// The starter flags are declared in the order eng3, eng4, eng2. Declaration order, not
            /// the digit in the name, fixes their offsets, so a buffer must supply them in that
            /// sequence.
            /// </summary>
            public bool eng3Starter;

            public bool eng4Starter;

            public bool eng2Starter;

            public double eng1OilTemp;

            public double eng2OilTemp;

            public double eng3OilTemp;

            public double eng4OilTemp;

            /// <summary>
            /// Unlike the combustion and starter groups, the generator group has all four numbered
            /// flags, alongside the unnumbered engGen declared above.
            /// </summary>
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

            /// <summary>
            /// The three Correct groups, then MaxTorque, PressRatio and ITT, are six blocks of four
            /// doubles each, 192 bytes in total, with no bools between them.
            /// </summary>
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
            /// The four fire flags are 4-byte bools, 16 bytes together, and sit between the ITT
            /// doubles and the wingflex doubles.
            /// </summary>
            public bool eng1OnFire;

            public bool eng2OnFire;

            public bool eng3OnFire;

            public bool eng4OnFire;

            public double wingflex1;

            public double wingflex2;

            /// <summary>
            /// The qty doubles follow the same eleven-tank order as the fuel fields after
            /// spoilerLevPercent, so the k-th entry in one list pairs with the k-th entry in the
            /// other.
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
            /// Velocity, acceleration and rotational velocity each come as Z, X, Y triples, with Z
            /// first in every triple. That order is part of the layout, so reordering them to X, Y,
            /// Z would change what each field receives.
            /// </summary>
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

            /// <summary>
            /// In this struct truespeed and verticalspeed close the motion block. The PMDG737
            /// struct has no truespeed here and follows verticalspeed with deltaheading and
            /// truespeedcalibrate instead.
            /// </summary>
            public double truespeed;

            public double verticalspeed;

            /// <summary>
            /// The two rotor switches are 4-byte bools. In the other three structs they are the
            /// final fields, while here the Orni-only tail follows them.
            /// </summary>
            public bool rotorClutchSwitch;

            public bool rotorGovSwitch;

            /// <summary>
            /// The wheel RPM doubles and everything after them through goal1 appear in this struct
            /// alone. Since they form the end of the layout, new fields appended after goal1 leave
            /// every existing offset unchanged.
            /// </summary>
            public double rightWheelRpm;

            public double leftWheelRpm;

            public double centerWheelRpm;

            /// <summary>
            /// isgearonground is declared double and takes 8 bytes, whereas IsSimOnGround above is
            /// a 4-byte bool. Retyping either one changes the struct size and every offset after
            /// it.
            /// </summary>
            public double isgearonground;

            public double airspeedraw;

            public double aidesideredspeed;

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

            /// <summary>
            /// The two switch doubles come after the two fold doubles, and in each pair right
            /// precedes left; their slots are fixed by that order, not by the names.
            /// </summary>
            public double wingsFoldRSwitch;

            public double wingsFoldLSwitch;

            public double glide;

            public double d;

            public double circuit;

            public double gAlt;

            public double gVel;

            public double int1;

            /// <summary>
            /// goal1 is the last field. With Pack = 1 no trailing padding follows it, so the
            /// struct's marshalled size ends exactly at goal1's eight bytes.
            /// </summary>
            public double goal1;
        }

        /// <summary>
        /// Matches the Orni layout up to SmokeEnabled, then adds GearLeft, GearRight and
        /// GearCenter, and ends with verticalspeed, deltaheading, truespeedcalibrate and the two
        /// rotor switches. A buffer shaped for one of the two structs, if read as the other, would
        /// put values in the wrong fields from offset 484 onward.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructPMDG737

        {
            /// <summary>
            /// Offsets up to SmokeEnabled equal the Orni struct's: the controls from 0, latitude at
            /// 56, landGear at 104, the fuel doubles from 124, the title from 212 and flapsPerc at
            /// 468.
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
            /// landGear is again a 4-byte marshalled bool at 104 to 107, so parkingBrakes starts at
            /// 108, with no padding because of Pack = 1.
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
            /// The title occupies 256 inline bytes from 212 to 467, exactly as in the Orni struct,
            /// and is subject to the same 255-character limit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            public double flapsPerc;

            public bool IsSimOnGround;

            public bool SmokeEnabled;

            /// <summary>
            /// GearLeft, GearRight and GearCenter sit at 484, 492 and 500, which moves Exit1 to
            /// 508. Every field from here through rotVelBodyY is 24 bytes further along than its
            /// namesake in the Orni struct.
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

            /// <summary>
            /// With the 24-byte shift, ADF1 begins at 552 and the three marker bools below sit at
            /// 592, 596 and 600.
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

            public double CONCORDENOSE;

            /// <summary>
            /// The ten 4-byte light bools fill 692 to 731 here, so engPropellerLev starts at 732.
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
            /// The starters keep the same eng3, eng4, eng2 declaration order as in the Orni struct,
            /// and each block that follows keeps the Orni order too.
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

            /// <summary>
            /// The qty doubles mirror the eleven fuel fields near the top of the struct in the same
            /// tank order.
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

            /// <summary>
            /// verticalspeed follows rotVelBodyY directly, with no truespeed before it. The
            /// deltaheading and truespeedcalibrate doubles that follow have no counterpart in the
            /// Orni struct.
            /// </summary>
            public double verticalspeed;

            public double deltaheading;

            public double truespeedcalibrate;

            /// <summary>
            /// The rotor switches end the struct as two 4-byte bools. With Pack = 1 nothing is
            /// appended after them.
            /// </summary>
            public bool rotorClutchSwitch;

            public bool rotorGovSwitch;
        }

        /// <summary>
        /// Same field list as the PMDG737 struct, except that latitude and longitude are left out
        /// and truespeed comes before verticalspeed near the end. Dropping the two position doubles
        /// places every field from altitude onward 16 bytes earlier than in PMDG737, until
        /// truespeed adds eight bytes back near the tail.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructPMDG737PerfMode

        {
            public double YOKEYPOSITION;

            public double YOKEXPOSITION;

            public double RUDDERPEDALPOSITION;

            public double RUDDERPOSITION;

            public double ELEVATORPOSITION;

            public double AILERONPOSITION;

            public double ELEVTRIMPOSITION;

            /// <summary>
            /// altitude lands at 56, right after ELEVTRIMPOSITION. From there heading sits at 80,
            /// landGear at 88 and parkingBrakes at 92.
            /// </summary>
            public double altitude;

            public double pitch;

            public double bank;

            public double heading;

            public bool landGear;

            public double parkingBrakes;

            public double spoilerLevPercent;

            /// <summary>
            /// The eleven fuel doubles start at 108 here, 16 bytes earlier than in the PMDG737
            /// struct.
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
            /// The 256-byte title spans 196 to 451, so flapsPerc starts at 452.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            public double flapsPerc;

            public bool IsSimOnGround;

            public bool SmokeEnabled;

            /// <summary>
            /// The gear doubles sit at 468, 476 and 484, after IsSimOnGround at 460 and
            /// SmokeEnabled at 464, which puts Exit1 at 492.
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

            /// <summary>
            /// The ten 4-byte light bools occupy 676 to 715 in this struct.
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
            /// The starter order is again eng3, eng4, eng2 and must stay in step with the sequence
            /// the data arrives in.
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

            /// <summary>
            /// The Z, X, Y velocity, acceleration and rotational velocity triples are kept in full,
            /// unlike in the Rendering struct.
            /// </summary>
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

            /// <summary>
            /// truespeed placed ahead of verticalspeed is, apart from the absent position pair, the
            /// only point where this list departs from the PMDG737 struct. The eight bytes it adds
            /// sit just before the tail.
            /// </summary>
            public double truespeed;

            public double verticalspeed;

            public double deltaheading;

            public double truespeedcalibrate;

            public bool rotorClutchSwitch;

            /// <summary>
            /// The last field is the 4-byte rotGov bool, so the struct ends without padding.
            /// </summary>
            public bool rotorGovSwitch;
        }

        /// <summary>
        /// Keeps position, attitude, fuel, radios, lights and engines. It leaves out both the seven
        /// control positions at the head and the velocity, acceleration and rotational velocity
        /// block. Latitude therefore starts at offset 0, and the fuel quantities run straight into
        /// verticalspeed, deltaheading, truespeedcalibrate and the rotor switches.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructPMDG737Rendering

        {
            /// <summary>
            /// latitude sits at 0, heading at 40, landGear at 48 to 51, parkingBrakes at 52,
            /// spoilerLevPercent at 60, and the fuel doubles from 68 to 155.
            /// </summary>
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

            /// <summary>
            /// The title takes 156 to 411 inline, so flapsPerc sits at 412.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            public double flapsPerc;

            public bool IsSimOnGround;

            public bool SmokeEnabled;

            /// <summary>
            /// IsSimOnGround at 420 and SmokeEnabled at 424 put the gear doubles at 428, 436 and
            /// 444, with Exit1 following at 452.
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

            /// <summary>
            /// The ten light bools take four bytes each here as in the other structs, 40 bytes in a
            /// row.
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
            /// The eng3, eng4, eng2 starter order is shared with the other three structs.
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

            /// <summary>
            /// The qty doubles use the same tank order as the fuel fields at offset 68 onward.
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
            /// verticalspeed follows fuelExternal2qty directly, because this struct has no motion
            /// triples between them.
            /// </summary>
            public double verticalspeed;

            public double deltaheading;

            public double truespeedcalibrate;

            /// <summary>
            /// The two rotor switches are the last eight bytes of the struct, two 4-byte bools with
            /// no padding after them.
            /// </summary>
            public bool rotorClutchSwitch;

            public bool rotorGovSwitch;
        }

    }
}
