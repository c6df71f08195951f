/*
 * Builds a reduced-precision copy of a recorded flight sample. It reads every value from the
 * passed-in record, writes it to a new record, and changes only a small set of fields. Attitude,
 * speeds, altitudes and body velocities are rounded to whole numbers, position to six decimal
 * places, and control positions to four decimal places, with the yoke Y and elevator positions
 * doubled first. The method keeps no state between calls and only reads its argument, so it can be
 * called on any sample in any order.
 */
using System;
using Microsoft.FlightSimulator.SimConnect;
using static SimEnvConnEngine.RecordFlightInfo;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Returns a new record rather than changing spec. Fields are filled in a fixed order, and
        /// for several fields a later line overwrites an earlier one, so the value returned is the
        /// one from the last assignment to that field. Fields of the record that are not named
        /// below keep whatever value the parameterless construction gives them.
        /// </summary>
        public RecordFlightInfoStruct RoundV1Format(RecordFlightInfoStruct spec)
        {
            // Each field assigned below is copied from spec, so the two records differ only in the
            // rounded, scaled or overwritten fields.
            RecordFlightInfoStruct roundStruct = new RecordFlightInfoStruct();

            // Most of the following lines copy a value unchanged. Only the lines that call
            // Math.Round or multiply by 2.0 change the number.
            roundStruct.ADF1 = spec.ADF1;
            roundStruct.ADF2 = spec.ADF2;
            roundStruct.ADFEXT1 = spec.ADFEXT1;
            // The doubling comes before the four-place rounding further down, so the rounding acts
            // on the doubled number. For example, 0.123456 becomes 0.246912 here and then 0.2469
            // after rounding.
            roundStruct.YOKEYPOSITION = spec.YOKEYPOSITION * 2.0;
            // Yoke X is copied as is here. It is rounded to four places later, without any
            // scaling.
            roundStruct.YOKEXPOSITION = spec.YOKEXPOSITION;
            roundStruct.RUDDERPEDALPOSITION = spec.RUDDERPEDALPOSITION;
            roundStruct.RUDDERPOSITION = spec.RUDDERPOSITION;
            // The elevator position is also doubled before it is rounded. For example, -0.31111
            // becomes -0.62222 here and then -0.6222.
            roundStruct.ELEVATORPOSITION = spec.ELEVATORPOSITION * 2.0;
            roundStruct.AILERONPOSITION = spec.AILERONPOSITION;
            roundStruct.ELEVTRIMPOSITION = spec.ELEVTRIMPOSITION;
            // Pitch, bank and heading are rounded to whole numbers with the default Math.Round
            // overload, which rounds midpoints to the nearest even number. So 12.5 becomes 12 and
            // 13.5 becomes 14.
            roundStruct.pitch = Math.Round(spec.pitch);
            roundStruct.bank = Math.Round(spec.bank);
            roundStruct.heading = Math.Round(spec.heading);
            roundStruct.landGear = spec.landGear;
            roundStruct.parkingBrakes = spec.parkingBrakes;
            roundStruct.spoilerLevPercent = spec.spoilerLevPercent;
            // Only the first throttle lever is rounded, to four decimal places; 0.876543 becomes
            // 0.8765. Levers 2 to 4 pass through unchanged, so their values can keep more digits
            // than lever 1.
            roundStruct.throttleLevPos1 = Math.Round(spec.throttleLevPos1, 4);
            roundStruct.throttleLevPos2 = spec.throttleLevPos2;
            roundStruct.throttleLevPos3 = spec.throttleLevPos3;
            roundStruct.throttleLevPos4 = spec.throttleLevPos4;
            // Fuel values for all tanks are copied without rounding.
            roundStruct.fuelCenter1 = spec.fuelCenter1;
            roundStruct.fuelCenter2 = spec.fuelCenter2;
            roundStruct.fuelCenter3 = spec.fuelCenter3;
            roundStruct.fuelLeftMain = spec.fuelLeftMain;
            roundStruct.fuelLeftAux = spec.fuelLeftAux;
            roundStruct.fuelLeftTip = spec.fuelLeftTip;
            roundStruct.fuelRightMain = spec.fuelRightMain;
            roundStruct.fuelRightAux = spec.fuelRightAux;
            roundStruct.fuelRightTip = spec.fuelRightTip;
            roundStruct.fuelExternal1 = spec.fuelExternal1;
            roundStruct.fuelExternal2 = spec.fuelExternal2;
            // The title is copied as it stands, with no change to its content.
            roundStruct.title = spec.title;
            roundStruct.groundAltitude = spec.groundAltitude;
            roundStruct.airspeedind = Math.Round(spec.airspeedind);
            roundStruct.flapsPerc = spec.flapsPerc;
            // Ground, smoke, gear, exit, flap and spoiler values are copied unchanged.
            roundStruct.IsSimOnGround = spec.IsSimOnGround;
            roundStruct.SmokeEnabled = spec.SmokeEnabled;
            roundStruct.GearLeft = spec.GearLeft;
            roundStruct.GearRight = spec.GearRight;
            roundStruct.GearCenter = spec.GearCenter;
            roundStruct.Exit1 = spec.Exit1;
            roundStruct.Exit2 = spec.Exit2;
            roundStruct.Exit3 = spec.Exit3;
            roundStruct.Exit4 = spec.Exit4;
            roundStruct.flapsIndex = spec.flapsIndex;
            roundStruct.spoilerArmed = spec.spoilerArmed;
            roundStruct.ADF1 = spec.ADF1;
            roundStruct.ADF2 = spec.ADF2;
            roundStruct.ADFEXT1 = spec.ADFEXT1;
            roundStruct.ADFEXT2 = spec.ADFEXT2;
            // Transponder, marker, radio frequency and course values are copied unchanged, with no
            // rounding applied.
            roundStruct.XNPDR = spec.XNPDR;
            roundStruct.InnerMarker = spec.InnerMarker;
            roundStruct.MiddleMarker = spec.MiddleMarker;
            roundStruct.OuterMarker = spec.OuterMarker;
            roundStruct.COM1 = spec.COM1;
            roundStruct.COM2 = spec.COM2;
            roundStruct.COMSTANDBY1 = spec.COMSTANDBY1;
            roundStruct.COMSTANDBY2 = spec.COMSTANDBY2;
            roundStruct.NAV1 = spec.NAV1;
            roundStruct.NAV2 = spec.NAV2;
            roundStruct.NAVSTANDBY1 = spec.NAVSTANDBY1;
            roundStruct.NAVSTANDBY2 = spec.NAVSTANDBY2;
            roundStruct.OBS1 = spec.OBS1;
            roundStruct.OBS2 = spec.OBS2;
            roundStruct.CONCORDENOSE = spec.CONCORDENOSE;
            // Each light state is copied unchanged.
            roundStruct.LStrobe = spec.LStrobe;
            roundStruct.LPanel = spec.LPanel;
            roundStruct.LLanding = spec.LLanding;
            roundStruct.LTaxi = spec.LTaxi;
            roundStruct.LBeacon = spec.LBeacon;
            roundStruct.LNav = spec.LNav;
            roundStruct.LLogo = spec.LLogo;
            roundStruct.LWing = spec.LWing;
            roundStruct.LReco = spec.LReco;
            roundStruct.LCabin = spec.LCabin;
            // Engine values for engines 1 to 4 are copied unchanged, from lever positions and
            // temperatures to fire state. None of them is rounded, so the full precision of spec
            // is kept.
            roundStruct.engPropellerLev = spec.engPropellerLev;
            roundStruct.engMixtureLev = spec.engMixtureLev;
            roundStruct.propRPM = spec.propRPM;
            roundStruct.engComb = spec.engComb;
            roundStruct.engStarter = spec.engStarter;
            roundStruct.engGen = spec.engGen;
            roundStruct.eng1ThrottleP = spec.eng1ThrottleP;
            roundStruct.eng2ThrottleP = spec.eng2ThrottleP;
            roundStruct.eng3ThrottleP = spec.eng3ThrottleP;
            roundStruct.eng4ThrottleP = spec.eng4ThrottleP;
            roundStruct.eng1TurbEngN1 = spec.eng1TurbEngN1;
            roundStruct.eng2TurbEngN1 = spec.eng2TurbEngN1;
            roundStruct.eng3TurbEngN1 = spec.eng3TurbEngN1;
            roundStruct.eng4TurbEngN1 = spec.eng4TurbEngN1;
            roundStruct.eng1TurbEngN2 = spec.eng1TurbEngN2;
            roundStruct.eng2TurbEngN2 = spec.eng2TurbEngN2;
            roundStruct.eng3TurbEngN2 = spec.eng3TurbEngN2;
            roundStruct.eng4TurbEngN2 = spec.eng4TurbEngN2;
            roundStruct.eng2Comb = spec.eng2Comb;
            roundStruct.eng3Comb = spec.eng3Comb;
            roundStruct.eng4Comb = spec.eng4Comb;
            roundStruct.eng2MixtureLev = spec.eng2MixtureLev;
            roundStruct.eng3MixtureLev = spec.eng3MixtureLev;
            roundStruct.eng4MixtureLev = spec.eng4MixtureLev;
            roundStruct.eng2PropellerLev = spec.eng2PropellerLev;
            roundStruct.eng3PropellerLev = spec.eng3PropellerLev;
            roundStruct.eng4PropellerLev = spec.eng4PropellerLev;
            roundStruct.eng1ExGasTemp = spec.eng1ExGasTemp;
            roundStruct.eng2ExGasTemp = spec.eng2ExGasTemp;
            roundStruct.eng3ExGasTemp = spec.eng3ExGasTemp;
            roundStruct.eng4ExGasTemp = spec.eng4ExGasTemp;
            roundStruct.eng3Starter = spec.eng3Starter;
            roundStruct.eng4Starter = spec.eng4Starter;
            roundStruct.eng2Starter = spec.eng2Starter;
            roundStruct.eng1OilTemp = spec.eng1OilTemp;
            roundStruct.eng2OilTemp = spec.eng2OilTemp;
            roundStruct.eng3OilTemp = spec.eng3OilTemp;
            roundStruct.eng4OilTemp = spec.eng4OilTemp;
            roundStruct.eng1Gen = spec.eng1Gen;
            roundStruct.eng2Gen = spec.eng2Gen;
            roundStruct.eng3Gen = spec.eng3Gen;
            roundStruct.eng4Gen = spec.eng4Gen;
            roundStruct.eng1FP = spec.eng1FP;
            roundStruct.eng2FP = spec.eng2FP;
            roundStruct.eng3FP = spec.eng3FP;
            roundStruct.eng4FP = spec.eng4FP;
            roundStruct.eng1Cowl = spec.eng1Cowl;
            roundStruct.eng2Cowl = spec.eng2Cowl;
            roundStruct.eng3Cowl = spec.eng3Cowl;
            roundStruct.eng4Cowl = spec.eng4Cowl;
            roundStruct.eng1Primer = spec.eng1Primer;
            roundStruct.eng2Primer = spec.eng2Primer;
            roundStruct.eng3Primer = spec.eng3Primer;
            roundStruct.eng4Primer = spec.eng4Primer;
            roundStruct.eng1Manif = spec.eng1Manif;
            roundStruct.eng2Manif = spec.eng2Manif;
            roundStruct.eng3Manif = spec.eng3Manif;
            roundStruct.eng4Manif = spec.eng4Manif;
            roundStruct.eng1AlternateAir = spec.eng1AlternateAir;
            roundStruct.eng2AlternateAir = spec.eng2AlternateAir;
            roundStruct.eng3AlternateAir = spec.eng3AlternateAir;
            roundStruct.eng4AlternateAir = spec.eng4AlternateAir;
            roundStruct.eng1Coolant = spec.eng1Coolant;
            roundStruct.eng2Coolant = spec.eng2Coolant;
            roundStruct.eng3Coolant = spec.eng3Coolant;
            roundStruct.eng4Coolant = spec.eng4Coolant;
            roundStruct.eng1InletTemp = spec.eng1InletTemp;
            roundStruct.eng2InletTemp = spec.eng2InletTemp;
            roundStruct.eng3InletTemp = spec.eng3InletTemp;
            roundStruct.eng4InletTemp = spec.eng4InletTemp;
            roundStruct.eng1CylTemp = spec.eng1CylTemp;
            roundStruct.eng2CylTemp = spec.eng2CylTemp;
            roundStruct.eng3CylTemp = spec.eng3CylTemp;
            roundStruct.eng4CylTemp = spec.eng4CylTemp;
            roundStruct.eng1RadTemp = spec.eng1RadTemp;
            roundStruct.eng2RadTemp = spec.eng2RadTemp;
            roundStruct.eng3RadTemp = spec.eng3RadTemp;
            roundStruct.eng4RadTemp = spec.eng4RadTemp;
            roundStruct.eng1FuelFlow = spec.eng1FuelFlow;
            roundStruct.eng2FuelFlow = spec.eng2FuelFlow;
            roundStruct.eng3FuelFlow = spec.eng3FuelFlow;
            roundStruct.eng4FuelFlow = spec.eng4FuelFlow;
            roundStruct.eng1CarbTemp = spec.eng1CarbTemp;
            roundStruct.eng2CarbTemp = spec.eng2CarbTemp;
            roundStruct.eng3CarbTemp = spec.eng3CarbTemp;
            roundStruct.eng4CarbTemp = spec.eng4CarbTemp;
            roundStruct.eng1MixRatio = spec.eng1MixRatio;
            roundStruct.eng2MixRatio = spec.eng2MixRatio;
            roundStruct.eng3MixRatio = spec.eng3MixRatio;
            roundStruct.eng4MixRatio = spec.eng4MixRatio;
            roundStruct.eng1N1Correct = spec.eng1N1Correct;
            roundStruct.eng2N1Correct = spec.eng2N1Correct;
            roundStruct.eng3N1Correct = spec.eng3N1Correct;
            roundStruct.eng4N1Correct = spec.eng4N1Correct;
            roundStruct.eng1N2Correct = spec.eng1N2Correct;
            roundStruct.eng2N2Correct = spec.eng2N2Correct;
            roundStruct.eng3N2Correct = spec.eng3N2Correct;
            roundStruct.eng4N2Correct = spec.eng4N2Correct;
            roundStruct.eng1FFCorrect = spec.eng1FFCorrect;
            roundStruct.eng2FFCorrect = spec.eng2FFCorrect;
            roundStruct.eng3FFCorrect = spec.eng3FFCorrect;
            roundStruct.eng4FFCorrect = spec.eng4FFCorrect;
            roundStruct.eng1MaxTorque = spec.eng1MaxTorque;
            roundStruct.eng2MaxTorque = spec.eng2MaxTorque;
            roundStruct.eng3MaxTorque = spec.eng3MaxTorque;
            roundStruct.eng4MaxTorque = spec.eng4MaxTorque;
            roundStruct.eng1PressRatio = spec.eng1PressRatio;
            roundStruct.eng2PressRatio = spec.eng2PressRatio;
            roundStruct.eng3PressRatio = spec.eng3PressRatio;
            roundStruct.eng4PressRatio = spec.eng4PressRatio;
            roundStruct.eng1ITT = spec.eng1ITT;
            roundStruct.eng2ITT = spec.eng2ITT;
            roundStruct.eng3ITT = spec.eng3ITT;
            roundStruct.eng4ITT = spec.eng4ITT;
            roundStruct.eng1OnFire = spec.eng1OnFire;
            roundStruct.eng2OnFire = spec.eng2OnFire;
            roundStruct.eng3OnFire = spec.eng3OnFire;
            roundStruct.eng4OnFire = spec.eng4OnFire;
            // Wing flex values and fuel tank quantities are copied unchanged.
            roundStruct.wingflex1 = spec.wingflex1;
            roundStruct.wingflex2 = spec.wingflex2;
            roundStruct.fuelCenterqty = spec.fuelCenterqty;
            roundStruct.fuelCenter2qty = spec.fuelCenter2qty;
            roundStruct.fuelCenter3qty = spec.fuelCenter3qty;
            roundStruct.fuelLeftMainqty = spec.fuelLeftMainqty;
            roundStruct.fuelLeftAuxqty = spec.fuelLeftAuxqty;
            roundStruct.fuelLeftTipqty = spec.fuelLeftTipqty;
            roundStruct.fuelRightMainqty = spec.fuelRightMainqty;
            roundStruct.fuelRightAuxqty = spec.fuelRightAuxqty;
            roundStruct.fuelRightTipqty = spec.fuelRightTipqty;
            roundStruct.fuelExternal1qty = spec.fuelExternal1qty;
            roundStruct.fuelExternal2qty = spec.fuelExternal2qty;
            // The body-frame velocities are rounded to whole numbers. Math.Round with zero digits
            // gives the same result as the overload without digits, so 4.5 becomes 4 and -2.7
            // becomes -3.
            roundStruct.velocityBodyZ = Math.Round(spec.velocityBodyZ, 0);
            roundStruct.velocityBodyX = Math.Round(spec.velocityBodyX, 0);
            roundStruct.velocityBodyY = Math.Round(spec.velocityBodyY, 0);
            // World-frame velocities, all accelerations and body rotation velocities are not
            // rounded. Only the body-frame velocity components lose their fractions.
            roundStruct.velocityWorldZ = spec.velocityWorldZ;
            roundStruct.velocityWorldX = spec.velocityWorldX;
            roundStruct.velocityWorldY = spec.velocityWorldY;
            roundStruct.accelerationWorldZ = spec.accelerationWorldZ;
            roundStruct.accelerationWorldX = spec.accelerationWorldX;
            roundStruct.accelerationWorldY = spec.accelerationWorldY;
            roundStruct.accelerationBodyZ = spec.accelerationBodyZ;
            roundStruct.accelerationBodyX = spec.accelerationBodyX;
            roundStruct.accelerationBodyY = spec.accelerationBodyY;
            roundStruct.rotVelBodyZ = spec.rotVelBodyZ;
            roundStruct.rotVelBodyX = spec.rotVelBodyX;
            roundStruct.rotVelBodyY = spec.rotVelBodyY;
            // Vertical speed is rounded to a whole number; 512.5 becomes 512 and -3.5 becomes -4.
            roundStruct.verticalspeed = Math.Round(spec.verticalspeed);
            // This is the second pass over the control positions. It reads the values already
            // stored in roundStruct above, not the values in spec, and rounds them to four places.
            roundStruct.YOKEXPOSITION = Math.Round(roundStruct.YOKEXPOSITION, 4);
            // The value read here was already multiplied by 2.0 when it was copied from spec, so
            // it is only rounded. For example, 0.1 is stored as 0.2.
            roundStruct.YOKEYPOSITION = Math.Round(roundStruct.YOKEYPOSITION, 4);
            // These roundings must stay after the copies above. If a copy from spec came after its
            // rounding, it would replace the rounded value with the raw one.
            roundStruct.AILERONPOSITION = Math.Round(roundStruct.AILERONPOSITION, 4);
            // The rudder is rounded to four places from the unscaled value copied earlier;
            // 0.333333 becomes 0.3333.
            roundStruct.RUDDERPOSITION = Math.Round(roundStruct.RUDDERPOSITION, 4);
            // The elevator position follows the same pattern as the yoke Y position. It was
            // doubled on copy and is only rounded here, so 0.05 is stored as 0.1.
            roundStruct.ELEVATORPOSITION = Math.Round(roundStruct.ELEVATORPOSITION, 4);
            // The elevator trim is rounded to four places without any doubling.
            roundStruct.ELEVTRIMPOSITION = Math.Round(roundStruct.ELEVTRIMPOSITION, 4);
            // This rounded rudder pedal value does not last: a later line assigns the field again.
            roundStruct.RUDDERPEDALPOSITION = Math.Round(roundStruct.RUDDERPEDALPOSITION, 4);
            // Latitude and longitude keep six decimal places; 47.1234567 becomes 47.123457. Unlike
            // the other values, they are taken straight from spec, because no earlier line copies
            // them.
            roundStruct.latitude = Math.Round(spec.latitude, 6);
            roundStruct.longitude = Math.Round(spec.longitude, 6);
            // Altitude and ground altitude are rounded to whole numbers. Ground altitude was
            // already copied unrounded earlier, and this line replaces that value with the rounded
            // one.
            roundStruct.altitude = Math.Round(spec.altitude);
            roundStruct.groundAltitude = Math.Round(spec.groundAltitude);
            roundStruct.altitude = Math.Round(spec.altitude);
            // True speed is rounded to a whole number; 250.5 becomes 250 because midpoints go to
            // the even neighbour.
            roundStruct.truespeed = Math.Round(spec.truespeed);
            roundStruct.airspeedind = spec.airspeedind;
            // From here on, nearly every field is copied unchanged, including the heading delta,
            // calibrated speed and rotor switch values.
            roundStruct.deltaheading = spec.deltaheading;
            roundStruct.truespeedcalibrate = spec.truespeedcalibrate;
            roundStruct.rotorGovSwitch = spec.rotorGovSwitch;
            roundStruct.rotorClutchSwitch = spec.rotorClutchSwitch;
            roundStruct.gearLeveler = spec.gearLeveler;
            // The hiddenFPS value and the body rotation accelerations pass through unchanged.
            roundStruct.hiddenFPS = spec.hiddenFPS;
            roundStruct.rotAccBodyZ = spec.rotAccBodyZ;
            roundStruct.rotAccBodyY = spec.rotAccBodyY;
            roundStruct.rotAccBodyX = spec.rotAccBodyX;
            // The Eye position, direction and velocity values and the pitch, bank and heading
            // values with the C and Vel suffixes are copied unrounded, even though the plain
            // pitch, bank and heading fields were rounded above.
            roundStruct.EyeX = spec.EyeX;
            roundStruct.EyeY = spec.EyeY;
            roundStruct.EyeZ = spec.EyeZ;
            roundStruct.EyeBckw = spec.EyeBckw;
            roundStruct.EyeFwd = spec.EyeFwd;
            roundStruct.PitchC = spec.PitchC;
            roundStruct.BankC = spec.BankC;
            roundStruct.HDGC = spec.HDGC;
            roundStruct.PitchVel = spec.PitchVel;
            roundStruct.BankVel = spec.BankVel;
            roundStruct.HDGVel = spec.HDGVel;
            roundStruct.EyeVel = spec.EyeVel;
            // Rotor brake, clutch, governor, electrical, trim and tail pedal values are copied
            // unchanged.
            roundStruct.coll = spec.coll;
            roundStruct.rBrakeA = spec.rBrakeA;
            roundStruct.rBrakeHandlePos = spec.rBrakeHandlePos;
            roundStruct.rClutchActive = spec.rClutchActive;
            roundStruct.rClutchHandlePos = spec.rClutchHandlePos;
            roundStruct.rGovActive = spec.rGovActive;
            roundStruct.rGovSwitchPos = spec.rGovSwitchPos;
            roundStruct.eMastBat = spec.eMastBat;
            roundStruct.eAlter = spec.eAlter;
            roundStruct.eFuelPumpSwitch = spec.eFuelPumpSwitch;
            roundStruct.rLongTrimPct = spec.rLongTrimPct;
            roundStruct.rLatTrimPct = spec.rLatTrimPct;
            roundStruct.rTailRPedal = spec.rTailRPedal;
            // The rudder pedal field is assigned here for the last time, from the tail rotor pedal
            // value in spec. So the returned record carries that raw value, not the rudder pedal
            // value rounded to four places above.
            roundStruct.RUDDERPEDALPOSITION = spec.rTailRPedal;
            // The four magneto values are copied unchanged.
            roundStruct.leftMagneto1 = spec.leftMagneto1;
            roundStruct.leftMagneto2 = spec.leftMagneto2;
            roundStruct.rightMagneto1 = spec.rightMagneto1;
            roundStruct.rightMagneto2 = spec.rightMagneto2;
            // Fthr1 through Fthr61, sixty-one fields in all, are each copied unchanged, one line
            // per field.
            roundStruct.Fthr1 = spec.Fthr1;
            roundStruct.Fthr2 = spec.Fthr2;
            roundStruct.Fthr3 = spec.Fthr3;
            roundStruct.Fthr4 = spec.Fthr4;
            roundStruct.Fthr5 = spec.Fthr5;
            roundStruct.Fthr6 = spec.Fthr6;
            roundStruct.Fthr7 = spec.Fthr7;
            roundStruct.Fthr8 = spec.Fthr8;
            roundStruct.Fthr9 = spec.Fthr9;
            roundStruct.Fthr10 = spec.Fthr10;
            roundStruct.Fthr11 = spec.Fthr11;
            roundStruct.Fthr12 = spec.Fthr12;
            roundStruct.Fthr13 = spec.Fthr13;
            roundStruct.Fthr14 = spec.Fthr14;
            roundStruct.Fthr15 = spec.Fthr15;
            roundStruct.Fthr16 = spec.Fthr16;
            roundStruct.Fthr17 = spec.Fthr17;
            roundStruct.Fthr18 = spec.Fthr18;
            roundStruct.Fthr19 = spec.Fthr19;
            roundStruct.Fthr20 = spec.Fthr20;
            roundStruct.Fthr21 = spec.Fthr21;
            roundStruct.Fthr22 = spec.Fthr22;
            roundStruct.Fthr23 = spec.Fthr23;
            roundStruct.Fthr24 = spec.Fthr24;
            roundStruct.Fthr25 = spec.Fthr25;
            roundStruct.Fthr26 = spec.Fthr26;
            roundStruct.Fthr27 = spec.Fthr27;
            roundStruct.Fthr28 = spec.Fthr28;
            roundStruct.Fthr29 = spec.Fthr29;
            roundStruct.Fthr30 = spec.Fthr30;
            roundStruct.Fthr31 = spec.Fthr31;
            roundStruct.Fthr32 = spec.Fthr32;
            roundStruct.Fthr33 = spec.Fthr33;
            roundStruct.Fthr34 = spec.Fthr34;
            roundStruct.Fthr35 = spec.Fthr35;
            roundStruct.Fthr36 = spec.Fthr36;
            roundStruct.Fthr37 = spec.Fthr37;
            roundStruct.Fthr38 = spec.Fthr38;
            roundStruct.Fthr39 = spec.Fthr39;
            roundStruct.Fthr40 = spec.Fthr40;
            roundStruct.Fthr41 = spec.Fthr41;
            roundStruct.Fthr42 = spec.Fthr42;
            roundStruct.Fthr43 = spec.Fthr43;
            roundStruct.Fthr44 = spec.Fthr44;
            roundStruct.Fthr45 = spec.Fthr45;
            roundStruct.Fthr46 = spec.Fthr46;
            roundStruct.Fthr47 = spec.Fthr47;
            roundStruct.Fthr48 = spec.Fthr48;
            roundStruct.Fthr49 = spec.Fthr49;
            roundStruct.Fthr50 = spec.Fthr50;
            roundStruct.Fthr51 = spec.Fthr51;
            roundStruct.Fthr52 = spec.Fthr52;
            roundStruct.Fthr53 = spec.Fthr53;
            roundStruct.Fthr54 = spec.Fthr54;
            roundStruct.Fthr55 = spec.Fthr55;
            roundStruct.Fthr56 = spec.Fthr56;
            roundStruct.Fthr57 = spec.Fthr57;
            roundStruct.Fthr58 = spec.Fthr58;
            roundStruct.Fthr59 = spec.Fthr59;
            roundStruct.Fthr60 = spec.Fthr60;
            roundStruct.Fthr61 = spec.Fthr61;
            // The remaining fields are copied unchanged, including the raw airspeed, collective,
            // lights, wing brake and fold values, and the fields with short names.
            roundStruct.airspeedraw = spec.airspeedraw;
            roundStruct.collPos = spec.collPos;
            roundStruct.lightpanel = spec.lightpanel;
            roundStruct.lightCabin = spec.lightCabin;
            roundStruct.lightLand = spec.lightLand;
            roundStruct.wingsBrake = spec.wingsBrake;
            roundStruct.afterB = spec.afterB;
            roundStruct.xmlLAB = spec.xmlLAB;
            roundStruct.xmlRAB = spec.xmlRAB;
            roundStruct.wingsFoldR = spec.wingsFoldR;
            roundStruct.wingsFoldL = spec.wingsFoldL;
            roundStruct.wingsFoldRSwitch = spec.wingsFoldRSwitch;
            roundStruct.wingsFoldLSwitch = spec.wingsFoldLSwitch;
            roundStruct.glide = spec.glide;
            roundStruct.d = spec.d;
            roundStruct.circuit = spec.circuit;
            roundStruct.gAlt = spec.gAlt;
            roundStruct.gVel = spec.gVel;
            roundStruct.int1 = spec.int1;
            roundStruct.goal1 = spec.goal1;
            roundStruct.steercontrol = spec.steercontrol;

            // Only the new record holds the rounded and overwritten values, because spec is read
            // and never assigned in this method.
            return roundStruct;
        }
    }
}
