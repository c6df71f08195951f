/*
 * Declares fixed binary layouts for flight-state records, each a value type read and written as
 * one contiguous block of bytes. Sequential layout with Pack = 1 makes declaration order the byte
 * order with no padding between fields. Under default marshaling each double takes 8 bytes, each
 * bool 4 bytes (a Win32 BOOL), and each title 256 bytes. The records share many field names but
 * not offsets, so the same name can sit at different positions in different records. Values must
 * therefore move between records field by field, not by copying bytes. Changing the order, type or
 * count of fields changes the layout every producer and consumer of these bytes must agree on.
 */
using System;
using System.Runtime.InteropServices;

namespace SimEnvConnEngine
{
    public partial class RecordFlightInfo
    {

        // 基本
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructPMDG747
        {
            /// <summary>
            /// The widest record here: seven control-position doubles, then position and attitude,
            /// fuel, the title string, switches, radios, lights, per-engine data, fuel quantities,
            /// body and world velocities, and rotor flags. The title field makes it non-blittable:
            /// the managed struct holds a string reference, so Marshal.PtrToStructure or
            /// StructureToPtr must convert it, and Marshal.SizeOf gives the unmanaged size rather
            /// than the managed one. [Serializable] only affects runtime serializers that honor it;
            /// the byte layout comes from the StructLayout and MarshalAs attributes.
            /// </summary>
            public double YOKEYPOSITION;
            public double YOKEXPOSITION;
            public double RUDDERPEDALPOSITION;
            public double RUDDERPOSITION;
            public double ELEVATORPOSITION;
            public double AILERONPOSITION;
            public double ELEVTRIMPOSITION;

            /// <summary>
            /// The seven control doubles above fill bytes 0 to 55, so latitude starts at offset 56.
            /// Inserting or removing a control field shifts every later field by 8 bytes per
            /// double.
            /// </summary>
            public double latitude;
            public double longitude;
            public double altitude;
            public double pitch;
            public double bank;
            public double heading;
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
            /// ByValTStr stores the string inline as a fixed buffer instead of a pointer.
            /// StructLayout defaults to CharSet.Ansi, so the buffer is 256 bytes; under
            /// CharSet.Unicode it would become 512 and shift everything after it. Here 26 doubles
            /// precede it, so it spans offsets 208 to 463. When marshaled out, a longer string is
            /// cut to 255 characters plus the terminator; when marshaled in, reading stops at the
            /// first null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            /// <summary>
            /// Follows the 256-byte title buffer, so flapsPerc sits at offset 464 (208 + 256).
            /// </summary>
            public double flapsPerc;
            /// <summary>
            /// Marshaled as 4-byte BOOLs, so IsSimOnGround sits at 472, SmokeEnabled at 476, and
            /// Exit1 at 480. Adding [MarshalAs(UnmanagedType.U1)] would shrink each flag to one
            /// byte and move every later field.
            /// </summary>
            public bool IsSimOnGround;
            public bool SmokeEnabled;
            public double Exit1;
            public double Exit2;
            public double Exit3;
            public double Exit4;

            public double flapsIndex;
            /// <summary>
            /// flapsIndex ends at 519, so this flag spans 520 to 523 and ADF1 begins at 524, which
            /// is not a multiple of 8. Pack = 1 is what permits the unaligned double. With natural
            /// packing the runtime would pad ADF1 out to 528, and the record would no longer match
            /// a packed source.
            /// </summary>
            public bool spoilerArmed;

            public double ADF1;
            public double ADF2;
            public double ADFEXT1;
            public double ADFEXT2;
            public double XNPDR;
            /// <summary>
            /// XNPDR ends at 563, so the three marker flags take 564 to 575. That returns COM1 to
            /// an 8-aligned offset of 576.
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
            /// The ten light flags occupy 40 contiguous bytes, 664 to 703, and engPropellerLev
            /// follows at 704. Adding or removing one flag moves every engine field by 4 bytes.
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
            /// After three doubles starting at 704, these three flags take 728 to 739.
            /// eng1ThrottleP therefore starts unaligned at 740.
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
            /// The numbered engine groups follow their own declaration order, and that order alone
            /// fixes offsets. Regrouping fields by engine instead of by quantity would change the
            /// byte layout.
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
            /// The starter flags are declared 3, 4, 2. Sorting them numerically would swap which
            /// bytes each name reads, even though the record's total size would stay the same.
            /// </summary>
            public bool eng3Starter;
            public bool eng4Starter;
            public bool eng2Starter;

            public double eng1OilTemp;
            public double eng2OilTemp;
            public double eng3OilTemp;
            public double eng4OilTemp;

            /// <summary>
            /// The eng1Gen to eng4Gen block is separate from engGen above, which sits at its own
            /// earlier offset. Writing one does not change the other.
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
            /// Four 4-byte flags sit between two runs of doubles. As with the other bool groups,
            /// their marshaled width shapes every offset after them.
            /// </summary>
            public bool eng1OnFire;
            public bool eng2OnFire;
            public bool eng3OnFire;
            public bool eng4OnFire;

            public double wingflex1;
            public double wingflex2;

            /// <summary>
            /// This second eleven-field fuel list pairs by position with the eleven fuel fields
            /// near the top of the record. By name, only its first entry breaks the pattern:
            /// fuelCenterqty corresponds to fuelCenter1. Code that maps the two lists by appending
            /// "qty" needs that one exception.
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
            /// Body velocities are declared Z, X, Y, and the world velocities and body rotation
            /// rates that follow use the same order. Code that reads these as a three-double run by
            /// index must follow that order, not X, Y, Z.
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
            /// <summary>
            /// These three doubles follow the nine velocity and rotation fields here. In
            /// RecordFlightInfoStructRendering they sit 72 bytes earlier, because that record omits
            /// those nine fields.
            /// </summary>
            public double verticalspeed;
            public double deltaheading;
            public double truespeedcalibrate;

            /// <summary>
            /// The last two fields of this record. Anything added after them extends the record
            /// without moving any earlier offset.
            /// </summary>
            public bool rotorClutchSwitch;
            public bool rotorGovSwitch;
        }

        /// <summary>
        /// A variant of the wide record with a different field set. It drops the yoke and pedal
        /// fields plus latitude and longitude, keeping four control doubles. It adds world and body
        /// accelerations after the velocities, and body rotation accelerations at the very end. The
        /// same names are shared with RecordFlightInfoStructPMDG747, but most of their offsets
        /// differ.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructPMDG747PerfMode
        {

            /// <summary>
            /// Starts directly with RUDDERPOSITION at offset 0, so the four control doubles fill 0
            /// to 31 where the wide record has seven.
            /// </summary>
            public double RUDDERPOSITION;
            public double ELEVATORPOSITION;
            public double AILERONPOSITION;
            public double ELEVTRIMPOSITION;


            /// <summary>
            /// With no latitude or longitude before it, altitude sits at offset 32, whereas in
            /// RecordFlightInfoStructPMDG747 it follows latitude and longitude at 72.
            /// </summary>
            public double altitude;
            public double pitch;
            public double bank;
            public double heading;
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
            /// Twenty-one doubles precede the title here, so it spans 168 to 423 and flapsPerc
            /// starts at 424. The same 256-byte Ansi buffer and truncation behavior apply as in the
            /// wide record.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            public double flapsPerc;
            public bool IsSimOnGround;
            public bool SmokeEnabled;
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
            /// Six acceleration doubles are inserted between the velocities and the rotation rates.
            /// rotVelBodyZ therefore lands 48 bytes later, relative to the velocity block, than in
            /// RecordFlightInfoStructPMDG747.
            /// </summary>
            public double accelerationWorldZ;
            public double accelerationWorldX;
            public double accelerationWorldY;
            public double accelerationBodyZ;
            public double accelerationBodyX;
            public double accelerationBodyY;

            /// <summary>
            /// Rotation rates come after both acceleration blocks and keep the Z, X, Y axis order.
            /// </summary>
            public double rotVelBodyZ;
            public double rotVelBodyX;
            public double rotVelBodyY;
            public double verticalspeed;
            public double deltaheading;
            public double truespeedcalibrate;

            public bool rotorClutchSwitch;
            public bool rotorGovSwitch;

            /// <summary>
            /// The rotation accelerations sit after the rotor flags, so they are the last 24 bytes
            /// of the record. Everything before them keeps its offset if they are removed.
            /// </summary>
            public double rotAccBodyZ;
            public double rotAccBodyX;
            public double rotAccBodyY;

        }


        /// <summary>
        /// Shaped like RecordFlightInfoStructRendering without its first seven control doubles.
        /// Every field here therefore sits exactly 56 bytes earlier than the same name there. Like
        /// that record, it carries no velocity vectors or rotation rates, and it begins with
        /// latitude at offset 0.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructPMDG747Rendering
        {
            public double latitude;
            public double longitude;
            public double altitude;
            public double pitch;
            public double bank;
            public double heading;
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
            /// Nineteen doubles precede the title, so it spans 152 to 407 and flapsPerc starts at
            /// 408. In RecordFlightInfoStructPMDG747 the same field starts at 464.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            public double flapsPerc;
            public bool IsSimOnGround;
            public bool SmokeEnabled;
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

            /// <summary>
            /// Follows the fuel quantities directly with no velocity block in between. That is what
            /// makes its offset differ from RecordFlightInfoStructPMDG747 by 72 bytes plus the
            /// 56-byte control block.
            /// </summary>
            public double verticalspeed;
            public double deltaheading;
            public double truespeedcalibrate;

            public bool rotorClutchSwitch;
            public bool rotorGovSwitch;
        }


        /// <summary>
        /// A compact blocked record: attitude, gear and ground flags, world velocity and
        /// acceleration, control positions, and three gear doubles. Marshaled size works out to 22
        /// doubles × 8 + 2 bools × 4 = 184 bytes. It holds no string, but its bools still require
        /// marshaling, so Marshal.SizeOf rather than the managed size gives the byte count.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructPos
        {
            public double latitude;
            public double longitude;
            public double altitude;
            public double pitch;
            public double bank;
            public double heading;
            /// <summary>
            /// Six doubles fill 0 to 47, so landGear takes 48 to 51 and IsSimOnGround takes 52 to
            /// 55. velocityWorldZ then starts at 56.
            /// </summary>
            public bool landGear;

            public bool IsSimOnGround;

            public double velocityWorldZ;
            public double velocityWorldX;
            public double velocityWorldY;

            /// <summary>
            /// World acceleration occupies 80 to 103, following the three world velocities at 56,
            /// 64 and 72. It keeps the Z, X, Y order.
            /// </summary>
            public double accelerationWorldZ;
            public double accelerationWorldX;
            public double accelerationWorldY;

            /// <summary>
            /// Twelve doubles plus the two 4-byte flags precede the controls, so YOKEYPOSITION sits
            /// at 104 (96 + 8). The seven control doubles run to 159.
            /// </summary>
            public double YOKEYPOSITION;
            public double YOKEXPOSITION;
            public double RUDDERPEDALPOSITION;
            public double RUDDERPOSITION;
            public double ELEVATORPOSITION;
            public double AILERONPOSITION;
            public double ELEVTRIMPOSITION;

            /// <summary>
            /// The three gear doubles take 160, 168 and 176, ending the record at 184. They are
            /// distinct from the landGear flag, which is a single 4-byte value near the start.
            /// </summary>
            public double GearLeft;
            public double GearRight;
            public double GearCenter;
        }

        //使用extended包，速度使用body类速度
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructPosEx
        {
            /// <summary>
            /// Shares its first eight fields, and their offsets, with RecordFlightInfoStructPos.
            /// After them it carries body velocity, world velocity, world and body acceleration,
            /// body rotation rates and the controls, with no gear doubles. Size works out to 28
            /// doubles × 8 + 2 × 4 = 232 bytes.
            /// </summary>
            public double latitude;
            public double longitude;
            public double altitude;
            public double pitch;
            public double bank;
            public double heading;
            public bool landGear;

            public bool IsSimOnGround;

            /// <summary>
            /// Placing the body velocities before the world velocities means velocityWorldZ is at
            /// 80 here but at 56 in RecordFlightInfoStructPos. The two records cannot be read
            /// through each other's layout.
            /// </summary>
            public double velocityBodyZ;
            public double velocityBodyX;
            public double velocityBodyY;

            public double velocityWorldZ;
            public double velocityWorldX;
            public double velocityWorldY;

            /// <summary>
            /// World acceleration spans 104 to 127, and body acceleration follows at 128 to 151.
            /// </summary>
            public double accelerationWorldZ;
            public double accelerationWorldX;
            public double accelerationWorldY;

            public double accelerationBodyZ;
            public double accelerationBodyX;
            public double accelerationBodyY;

            /// <summary>
            /// The rotation rates take 152 to 175, so YOKEYPOSITION starts at 176 and the seven
            /// controls end the record at 232. The control block is the same as in
            /// RecordFlightInfoStructPos but sits 72 bytes later.
            /// </summary>
            public double rotVelBodyZ;
            public double rotVelBodyX;
            public double rotVelBodyY;
            public double YOKEYPOSITION;
            public double YOKEXPOSITION;
            public double RUDDERPEDALPOSITION;
            public double RUDDERPOSITION;
            public double ELEVATORPOSITION;
            public double AILERONPOSITION;
            public double ELEVTRIMPOSITION;
        }
        /// <summary>
        /// Identical to RecordFlightInfoStructPMDG747 in order and offsets from YOKEYPOSITION
        /// through fuelExternal2qty. It then omits the nine body-velocity, world-velocity and
        /// rotation-rate doubles. Bytes read through either record agree up to that point and
        /// diverge only in the last fields.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructRendering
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
            /// Same position as in RecordFlightInfoStructPMDG747: 26 doubles before it, so the
            /// 256-byte buffer spans 208 to 463.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;

            public double flapsPerc;
            public bool IsSimOnGround;
            public bool SmokeEnabled;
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

            /// <summary>
            /// Without the nine velocity and rotation doubles before it, this field begins 72 bytes
            /// (9 × 8) earlier than verticalspeed in RecordFlightInfoStructPMDG747. The rotor flags
            /// after it shift by the same amount.
            /// </summary>
            public double verticalspeed;
            public double deltaheading;
            public double truespeedcalibrate;

            public bool rotorClutchSwitch;
            public bool rotorGovSwitch;
        }


        /// <summary>
        /// Six doubles and nothing else, so the record is blittable and needs no marshaling
        /// conversion. Its managed and marshaled sizes are both 48 bytes, with latitude at 0 and
        /// velocityBodyZ at 24.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructTest
        {
            public double latitude;
            public double longitude;
            public double altitude;
            /// <summary>
            /// Body velocity again uses Z, X, Y order, at offsets 24, 32 and 40.
            /// </summary>
            public double velocityBodyZ;
            public double velocityBodyX;
            public double velocityBodyY;

        }
        /// <summary>
        /// A single double, 8 bytes and blittable. Pack = 1 has no effect on a one-field record,
        /// but adding a bool or string later would change that.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordFlightInfoStructToLiss
        {
            public double TLR;
        }


    }
}
