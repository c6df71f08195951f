/*
 * Converts one recorded flight sample into three other record shapes used when a recording is
 * played back or stored more compactly. Each method reads only its parameter, builds a new result,
 * fills it and returns it. None of them reads or writes engine state, so they can be called in any
 * order, repeatedly, or on the same sample more than once. ConvertToPMDG737Format and
 * ConvertToPMDG737FormatPerfMode copy nearly every field one to one, double two control values and
 * always turn the smoke flag on. ConvertTov2Format keeps only attitude, title, ground altitude and
 * body-axis motion, and rounds the motion values to fifteen decimals.
 */
using System;
using Microsoft.FlightSimulator.SimConnect;
using System.Windows.Forms;


namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// struct to PMGD737 for playback
        /// </summary>
        /// <param name="item"> from recordFlightInfoStruct</param>
        /// <returns>PMGD737 polayback struct</returns>
        public RecordFlightInfo.RecordFlightInfoStructPMDG737 ConvertToPMDG737Format(RecordFlightInfo.RecordFlightInfoStruct item)
        {
            // The result starts as a new instance and is filled field by field. Any field of the
            // playback type that no line below names keeps whatever its construction gives it.
            // When a field is added to the playback type, a matching copy line has to be added
            // here, or played-back records will carry that default instead of the recorded value.
            RecordFlightInfo.RecordFlightInfoStructPMDG737 strucPlayback = new RecordFlightInfo.RecordFlightInfoStructPMDG737();
            strucPlayback.ADF1 = item.ADF1;
            strucPlayback.ADF2 = item.ADF2;
            strucPlayback.ADFEXT1 = item.ADFEXT1;
            // The recorded vertical yoke position is multiplied by two before playback. A recorded
            // 0.25 is written as 0.5, -0.4 becomes -0.8, and 0 stays 0. The product is not
            // clamped, so a recorded 0.6 comes out as 1.2. Further down this field is assigned
            // again with the same factor; if the factor changes, it must change in both places for
            // this method to stay consistent.
            strucPlayback.YOKEYPOSITION = item.YOKEYPOSITION * 2;
            strucPlayback.YOKEXPOSITION = item.YOKEXPOSITION;
            strucPlayback.RUDDERPEDALPOSITION = item.RUDDERPEDALPOSITION;
            strucPlayback.RUDDERPOSITION = item.RUDDERPOSITION;
            // The elevator position is scaled by the same factor of two as the vertical yoke. A
            // recorded 0.1 plays back as 0.2, and the sign is kept, so -0.3 becomes -0.6. The
            // horizontal yoke, aileron, rudder, pedal and trim values around it are copied
            // unscaled.
            strucPlayback.ELEVATORPOSITION = item.ELEVATORPOSITION*2;
            strucPlayback.AILERONPOSITION = item.AILERONPOSITION;
            strucPlayback.ELEVTRIMPOSITION = item.ELEVTRIMPOSITION;
            // Pitch, bank and heading pass through unchanged. This method does not convert units
            // or normalise angles, so the playback record holds exactly the numbers the sample was
            // recorded with.
            strucPlayback.pitch = item.pitch;
            strucPlayback.bank = item.bank;
            strucPlayback.heading = item.heading;
            // Gear handle, parking brake and spoiler lever values are copied as recorded. The
            // later GearLeft, GearRight and GearCenter fields are copied independently, so the
            // handle value and the per-leg values can disagree in the output exactly as they did
            // in the sample.
            strucPlayback.landGear = item.landGear;
            strucPlayback.parkingBrakes = item.parkingBrakes;
            strucPlayback.spoilerLevPercent = item.spoilerLevPercent;
            // The percentage-style tank fields are copied here. The matching *qty fields for the
            // same tanks are copied separately near the end, so the playback record holds both
            // sets exactly as the sample had them, with no check that they agree.
            strucPlayback.fuelCenter1 = item.fuelCenter1;
            strucPlayback.fuelCenter2 = item.fuelCenter2;
            strucPlayback.fuelCenter3 = item.fuelCenter3;
            strucPlayback.fuelLeftMain = item.fuelLeftMain;
            strucPlayback.fuelLeftAux = item.fuelLeftAux;
            strucPlayback.fuelLeftTip = item.fuelLeftTip;
            strucPlayback.fuelRightMain = item.fuelRightMain;
            strucPlayback.fuelRightAux = item.fuelRightAux;
            strucPlayback.fuelRightTip = item.fuelRightTip;
            strucPlayback.fuelExternal1 = item.fuelExternal1;
            strucPlayback.fuelExternal2 = item.fuelExternal2;
            // The aircraft title is copied as is, with no trimming, length check or substitution.
            strucPlayback.title = item.title;
            strucPlayback.flapsPerc = item.flapsPerc;
            strucPlayback.IsSimOnGround = item.IsSimOnGround;
            // The smoke flag is not taken from the sample. Every record this method produces has
            // SmokeEnabled set to true, whatever value was recorded.
            strucPlayback.SmokeEnabled = true;
            strucPlayback.GearLeft = item.GearLeft;
            strucPlayback.GearRight = item.GearRight;
            strucPlayback.GearCenter = item.GearCenter;
            // The four exit values are copied directly; the method does not check how many exits
            // the recorded aircraft actually has.
            strucPlayback.Exit1 = item.Exit1;
            strucPlayback.Exit2 = item.Exit2;
            strucPlayback.Exit3 = item.Exit3;
            strucPlayback.Exit4 = item.Exit4;
            strucPlayback.flapsIndex = item.flapsIndex;
            strucPlayback.spoilerArmed = item.spoilerArmed;
            strucPlayback.ADF1 = item.ADF1;
            strucPlayback.ADF2 = item.ADF2;
            strucPlayback.ADFEXT1 = item.ADFEXT1;
            strucPlayback.ADFEXT2 = item.ADFEXT2;
            // Transponder, marker beacon, COM and NAV active and standby frequencies, and both OBS
            // settings are copied verbatim. No frequency formatting or conversion happens here.
            strucPlayback.XNPDR = item.XNPDR;
            strucPlayback.InnerMarker = item.InnerMarker;
            strucPlayback.MiddleMarker = item.MiddleMarker;
            strucPlayback.OuterMarker = item.OuterMarker;
            strucPlayback.COM1 = item.COM1;
            strucPlayback.COM2 = item.COM2;
            strucPlayback.COMSTANDBY1 = item.COMSTANDBY1;
            strucPlayback.COMSTANDBY2 = item.COMSTANDBY2;
            strucPlayback.NAV1 = item.NAV1;
            strucPlayback.NAV2 = item.NAV2;
            strucPlayback.NAVSTANDBY1 = item.NAVSTANDBY1;
            strucPlayback.NAVSTANDBY2 = item.NAVSTANDBY2;
            strucPlayback.OBS1 = item.OBS1;
            strucPlayback.OBS2 = item.OBS2;
            // CONCORDENOSE is copied for every sample regardless of aircraft. The conversion never
            // looks at title to decide which fields apply, so fields that mean nothing for the
            // recorded aircraft still carry their recorded values.
            strucPlayback.CONCORDENOSE = item.CONCORDENOSE;
            // Each light switch field is copied one to one. A light that was on in the recording
            // is on in the playback record.
            strucPlayback.LStrobe = item.LStrobe;
            strucPlayback.LPanel = item.LPanel;
            strucPlayback.LLanding = item.LLanding;
            strucPlayback.LTaxi = item.LTaxi;
            strucPlayback.LBeacon = item.LBeacon;
            strucPlayback.LNav = item.LNav;
            strucPlayback.LLogo = item.LLogo;
            strucPlayback.LWing = item.LWing;
            strucPlayback.LReco = item.LReco;
            strucPlayback.LCabin = item.LCabin;
            // The fields without an engine number are copied first; the numbered eng2 to eng4
            // versions of the same quantities follow below. Each is copied on its own, so a change
            // to one group does not affect the other.
            strucPlayback.engPropellerLev = item.engPropellerLev;
            strucPlayback.engMixtureLev = item.engMixtureLev;
            strucPlayback.propRPM = item.propRPM;
            strucPlayback.engComb = item.engComb;
            strucPlayback.engStarter = item.engStarter;
            strucPlayback.engGen = item.engGen;
            // From here on, per-engine values for engines 1 through 4 are copied for each
            // quantity, even when the recorded aircraft has fewer engines. No engine count is
            // checked, so unused slots simply carry whatever the sample held.
            strucPlayback.eng1ThrottleP = item.eng1ThrottleP;
            strucPlayback.eng2ThrottleP = item.eng2ThrottleP;
            strucPlayback.eng3ThrottleP = item.eng3ThrottleP;
            strucPlayback.eng4ThrottleP = item.eng4ThrottleP;
            strucPlayback.eng1TurbEngN1 = item.eng1TurbEngN1;
            strucPlayback.eng2TurbEngN1 = item.eng2TurbEngN1;
            strucPlayback.eng3TurbEngN1 = item.eng3TurbEngN1;
            strucPlayback.eng4TurbEngN1 = item.eng4TurbEngN1;
            strucPlayback.eng1TurbEngN2 = item.eng1TurbEngN2;
            strucPlayback.eng2TurbEngN2 = item.eng2TurbEngN2;
            strucPlayback.eng3TurbEngN2 = item.eng3TurbEngN2;
            strucPlayback.eng4TurbEngN2 = item.eng4TurbEngN2;
            // Combustion, mixture and propeller lever values are copied only for engines 2 to 4
            // here; engine 1's values for these come from the unnumbered fields copied above.
            strucPlayback.eng2Comb = item.eng2Comb;
            strucPlayback.eng3Comb = item.eng3Comb;
            strucPlayback.eng4Comb = item.eng4Comb;
            strucPlayback.eng2MixtureLev = item.eng2MixtureLev;
            strucPlayback.eng3MixtureLev = item.eng3MixtureLev;
            strucPlayback.eng4MixtureLev = item.eng4MixtureLev;
            strucPlayback.eng2PropellerLev = item.eng2PropellerLev;
            strucPlayback.eng3PropellerLev = item.eng3PropellerLev;
            strucPlayback.eng4PropellerLev = item.eng4PropellerLev;
            // Temperatures, generator, fuel pressure, cowl, primer, manifold and similar engine
            // readings are copied for all four engines without range checks, so out-of-range or
            // zero readings pass through unchanged.
            strucPlayback.eng1ExGasTemp = item.eng1ExGasTemp;
            strucPlayback.eng2ExGasTemp = item.eng2ExGasTemp;
            strucPlayback.eng3ExGasTemp = item.eng3ExGasTemp;
            strucPlayback.eng4ExGasTemp = item.eng4ExGasTemp;
            strucPlayback.eng3Starter = item.eng3Starter;
            strucPlayback.eng4Starter = item.eng4Starter;
            strucPlayback.eng2Starter = item.eng2Starter;
            strucPlayback.eng1OilTemp = item.eng1OilTemp;
            strucPlayback.eng2OilTemp = item.eng2OilTemp;
            strucPlayback.eng3OilTemp = item.eng3OilTemp;
            strucPlayback.eng4OilTemp = item.eng4OilTemp;
            strucPlayback.eng1Gen = item.eng1Gen;
            strucPlayback.eng2Gen = item.eng2Gen;
            strucPlayback.eng3Gen = item.eng3Gen;
            strucPlayback.eng4Gen = item.eng4Gen;
            strucPlayback.eng1FP = item.eng1FP;
            strucPlayback.eng2FP = item.eng2FP;
            strucPlayback.eng3FP = item.eng3FP;
            strucPlayback.eng4FP = item.eng4FP;
            strucPlayback.eng1Cowl = item.eng1Cowl;
            strucPlayback.eng2Cowl = item.eng2Cowl;
            strucPlayback.eng3Cowl = item.eng3Cowl;
            strucPlayback.eng4Cowl = item.eng4Cowl;
            strucPlayback.eng1Primer = item.eng1Primer;
            strucPlayback.eng2Primer = item.eng2Primer;
            strucPlayback.eng3Primer = item.eng3Primer;
            strucPlayback.eng4Primer = item.eng4Primer;
            strucPlayback.eng1Manif = item.eng1Manif;
            strucPlayback.eng2Manif = item.eng2Manif;
            strucPlayback.eng3Manif = item.eng3Manif;
            strucPlayback.eng4Manif = item.eng4Manif;
            strucPlayback.eng1AlternateAir = item.eng1AlternateAir;
            strucPlayback.eng2AlternateAir = item.eng2AlternateAir;
            strucPlayback.eng3AlternateAir = item.eng3AlternateAir;
            strucPlayback.eng4AlternateAir = item.eng4AlternateAir;
            strucPlayback.eng1Coolant = item.eng1Coolant;
            strucPlayback.eng2Coolant = item.eng2Coolant;
            strucPlayback.eng3Coolant = item.eng3Coolant;
            strucPlayback.eng4Coolant = item.eng4Coolant;
            strucPlayback.eng1InletTemp = item.eng1InletTemp;
            strucPlayback.eng2InletTemp = item.eng2InletTemp;
            strucPlayback.eng3InletTemp = item.eng3InletTemp;
            strucPlayback.eng4InletTemp = item.eng4InletTemp;
            strucPlayback.eng1CylTemp = item.eng1CylTemp;
            strucPlayback.eng2CylTemp = item.eng2CylTemp;
            strucPlayback.eng3CylTemp = item.eng3CylTemp;
            strucPlayback.eng4CylTemp = item.eng4CylTemp;
            strucPlayback.eng1RadTemp = item.eng1RadTemp;
            strucPlayback.eng2RadTemp = item.eng2RadTemp;
            strucPlayback.eng3RadTemp = item.eng3RadTemp;
            strucPlayback.eng4RadTemp = item.eng4RadTemp;
            strucPlayback.eng1FuelFlow = item.eng1FuelFlow;
            strucPlayback.eng2FuelFlow = item.eng2FuelFlow;
            strucPlayback.eng3FuelFlow = item.eng3FuelFlow;
            strucPlayback.eng4FuelFlow = item.eng4FuelFlow;
            strucPlayback.eng1CarbTemp = item.eng1CarbTemp;
            strucPlayback.eng2CarbTemp = item.eng2CarbTemp;
            strucPlayback.eng3CarbTemp = item.eng3CarbTemp;
            strucPlayback.eng4CarbTemp = item.eng4CarbTemp;
            strucPlayback.eng1MixRatio = item.eng1MixRatio;
            strucPlayback.eng2MixRatio = item.eng2MixRatio;
            strucPlayback.eng3MixRatio = item.eng3MixRatio;
            strucPlayback.eng4MixRatio = item.eng4MixRatio;
            strucPlayback.eng1N1Correct = item.eng1N1Correct;
            strucPlayback.eng2N1Correct = item.eng2N1Correct;
            strucPlayback.eng3N1Correct = item.eng3N1Correct;
            strucPlayback.eng4N1Correct = item.eng4N1Correct;
            strucPlayback.eng1N2Correct = item.eng1N2Correct;
            strucPlayback.eng2N2Correct = item.eng2N2Correct;
            strucPlayback.eng3N2Correct = item.eng3N2Correct;
            strucPlayback.eng4N2Correct = item.eng4N2Correct;
            strucPlayback.eng1FFCorrect = item.eng1FFCorrect;
            strucPlayback.eng2FFCorrect = item.eng2FFCorrect;
            strucPlayback.eng3FFCorrect = item.eng3FFCorrect;
            strucPlayback.eng4FFCorrect = item.eng4FFCorrect;
            strucPlayback.eng1MaxTorque = item.eng1MaxTorque;
            strucPlayback.eng2MaxTorque = item.eng2MaxTorque;
            strucPlayback.eng3MaxTorque = item.eng3MaxTorque;
            strucPlayback.eng4MaxTorque = item.eng4MaxTorque;
            strucPlayback.eng1PressRatio = item.eng1PressRatio;
            strucPlayback.eng2PressRatio = item.eng2PressRatio;
            strucPlayback.eng3PressRatio = item.eng3PressRatio;
            strucPlayback.eng4PressRatio = item.eng4PressRatio;
            strucPlayback.eng1ITT = item.eng1ITT;
            strucPlayback.eng2ITT = item.eng2ITT;
            strucPlayback.eng3ITT = item.eng3ITT;
            strucPlayback.eng4ITT = item.eng4ITT;
            // The four engine fire flags are copied as recorded, so a fire present in the sample
            // is present in the playback record.
            strucPlayback.eng1OnFire = item.eng1OnFire;
            strucPlayback.eng2OnFire = item.eng2OnFire;
            strucPlayback.eng3OnFire = item.eng3OnFire;
            strucPlayback.eng4OnFire = item.eng4OnFire;
            // Both wing flex values are carried over unchanged.
            strucPlayback.wingflex1 = item.wingflex1;
            strucPlayback.wingflex2 = item.wingflex2;
            // The fuel quantity fields are copied alongside the tank percentages above; neither
            // set is derived from the other.
            strucPlayback.fuelCenterqty = item.fuelCenterqty;
            strucPlayback.fuelCenter2qty = item.fuelCenter2qty;
            strucPlayback.fuelCenter3qty = item.fuelCenter3qty;
            strucPlayback.fuelLeftMainqty = item.fuelLeftMainqty;
            strucPlayback.fuelLeftAuxqty = item.fuelLeftAuxqty;
            strucPlayback.fuelLeftTipqty = item.fuelLeftTipqty;
            strucPlayback.fuelRightMainqty = item.fuelRightMainqty;
            strucPlayback.fuelRightAuxqty = item.fuelRightAuxqty;
            strucPlayback.fuelRightTipqty = item.fuelRightTipqty;
            strucPlayback.fuelExternal1qty = item.fuelExternal1qty;
            strucPlayback.fuelExternal2qty = item.fuelExternal2qty;
            // Body-axis and world-axis velocities, accelerations and body rotation rates are
            // copied at full precision. ConvertTov2Format, by contrast, rounds the body-axis
            // velocity and rotation values.
            strucPlayback.velocityBodyZ = item.velocityBodyZ;
            strucPlayback.velocityBodyX = item.velocityBodyX;
            strucPlayback.velocityBodyY = item.velocityBodyY;
            strucPlayback.velocityWorldZ = item.velocityWorldZ;
            strucPlayback.velocityWorldX = item.velocityWorldX;
            strucPlayback.velocityWorldY = item.velocityWorldY;
            strucPlayback.accelerationWorldZ = item.accelerationWorldZ;
            strucPlayback.accelerationWorldX = item.accelerationWorldX;
            strucPlayback.accelerationWorldY = item.accelerationWorldY;
            strucPlayback.accelerationBodyZ = item.accelerationBodyZ;
            strucPlayback.accelerationBodyX = item.accelerationBodyX;
            strucPlayback.accelerationBodyY = item.accelerationBodyY;
            strucPlayback.rotVelBodyZ = item.rotVelBodyZ;
            strucPlayback.rotVelBodyX = item.rotVelBodyX;
            strucPlayback.rotVelBodyY = item.rotVelBodyY;
            // Vertical speed is copied here, but this method has no copy of true airspeed. Only
            // the PerfMode variant carries truespeed.
            strucPlayback.verticalspeed = item.verticalspeed;
            // The control-surface block is set a second time with the same mapping as at the top
            // of the method. Because these assignments come later, they decide the final values,
            // so any change to the mapping must be made here as well.
            strucPlayback.YOKEXPOSITION = item.YOKEXPOSITION;
            // With the factor of two, a recorded vertical yoke of -0.5 plays back as -1.0, and
            // 0.75 plays back as 1.5.
            strucPlayback.YOKEYPOSITION = item.YOKEYPOSITION * 2;
            strucPlayback.AILERONPOSITION = item.AILERONPOSITION;
            strucPlayback.RUDDERPOSITION = item.RUDDERPOSITION;
            // The elevator is doubled here too: a recorded 0.2 ends up as 0.4 in the returned
            // record.
            strucPlayback.ELEVATORPOSITION = item.ELEVATORPOSITION*2;
            strucPlayback.ELEVTRIMPOSITION = item.ELEVTRIMPOSITION;
            strucPlayback.RUDDERPEDALPOSITION = item.RUDDERPEDALPOSITION;
            // Latitude and longitude are copied only in this method.
            // ConvertToPMDG737FormatPerfMode assigns neither, so they hold their default values in
            // that output.
            strucPlayback.latitude = item.latitude;
            strucPlayback.longitude = item.longitude;
            strucPlayback.altitude = item.altitude;
            strucPlayback.altitude = item.altitude;
            // The heading change and calibrated-speed fields are copied without any recomputation
            // from heading or speed.
            strucPlayback.deltaheading = item.deltaheading;
            strucPlayback.truespeedcalibrate = item.truespeedcalibrate;
            // The rotor governor and clutch switch values are copied as well, even though the
            // target type is the 737 playback record.
            strucPlayback.rotorGovSwitch = item.rotorGovSwitch;
            strucPlayback.rotorClutchSwitch = item.rotorClutchSwitch;
            // The filled record is returned. The method writes nothing back to item, so the
            // caller's recorded sample is left unchanged.
            return strucPlayback;
        }

        /// <summary>
        /// Builds the performance-mode playback record. The field mapping is the same as
        /// ConvertToPMDG737Format, including the doubled yoke and elevator values and the forced
        /// smoke flag. There are two differences: this method also copies truespeed, and it does
        /// not copy latitude or longitude. Callers that need position in the playback record must
        /// use the other method.
        /// </summary>
        public RecordFlightInfo.RecordFlightInfoStructPMDG737PerfMode ConvertToPMDG737FormatPerfMode(RecordFlightInfo.RecordFlightInfoStruct item)
        {
            // The result is a new instance. Fields that this method does not assign, such as
            // latitude and longitude, keep whatever the type's construction gives them.
            RecordFlightInfo.RecordFlightInfoStructPMDG737PerfMode strucPlayback = new RecordFlightInfo.RecordFlightInfoStructPMDG737PerfMode();
            strucPlayback.ADF1 = item.ADF1;
            strucPlayback.ADF2 = item.ADF2;
            strucPlayback.ADFEXT1 = item.ADFEXT1;
            // As in ConvertToPMDG737Format, the vertical yoke position is doubled, so a recorded
            // 0.3 becomes 0.6. There is no clamp.
            strucPlayback.YOKEYPOSITION = item.YOKEYPOSITION * 2;
            strucPlayback.YOKEXPOSITION = item.YOKEXPOSITION;
            strucPlayback.RUDDERPEDALPOSITION = item.RUDDERPEDALPOSITION;
            strucPlayback.RUDDERPOSITION = item.RUDDERPOSITION;
            // The elevator position is doubled the same way: a recorded -0.2 becomes -0.4.
            strucPlayback.ELEVATORPOSITION = item.ELEVATORPOSITION * 2;
            strucPlayback.AILERONPOSITION = item.AILERONPOSITION;
            strucPlayback.ELEVTRIMPOSITION = item.ELEVTRIMPOSITION;
            strucPlayback.pitch = item.pitch;
            strucPlayback.bank = item.bank;
            strucPlayback.heading = item.heading;
            strucPlayback.landGear = item.landGear;
            strucPlayback.parkingBrakes = item.parkingBrakes;
            strucPlayback.spoilerLevPercent = item.spoilerLevPercent;
            strucPlayback.fuelCenter1 = item.fuelCenter1;
            strucPlayback.fuelCenter2 = item.fuelCenter2;
            strucPlayback.fuelCenter3 = item.fuelCenter3;
            strucPlayback.fuelLeftMain = item.fuelLeftMain;
            strucPlayback.fuelLeftAux = item.fuelLeftAux;
            strucPlayback.fuelLeftTip = item.fuelLeftTip;
            strucPlayback.fuelRightMain = item.fuelRightMain;
            strucPlayback.fuelRightAux = item.fuelRightAux;
            strucPlayback.fuelRightTip = item.fuelRightTip;
            strucPlayback.fuelExternal1 = item.fuelExternal1;
            strucPlayback.fuelExternal2 = item.fuelExternal2;
            strucPlayback.title = item.title;
            strucPlayback.flapsPerc = item.flapsPerc;
            strucPlayback.IsSimOnGround = item.IsSimOnGround;
            // The smoke flag is forced to true here as well, independent of the sample.
            strucPlayback.SmokeEnabled = true;
            strucPlayback.GearLeft = item.GearLeft;
            strucPlayback.GearRight = item.GearRight;
            strucPlayback.GearCenter = item.GearCenter;
            strucPlayback.Exit1 = item.Exit1;
            strucPlayback.Exit2 = item.Exit2;
            strucPlayback.Exit3 = item.Exit3;
            strucPlayback.Exit4 = item.Exit4;
            strucPlayback.flapsIndex = item.flapsIndex;
            strucPlayback.spoilerArmed = item.spoilerArmed;
            strucPlayback.ADF1 = item.ADF1;
            strucPlayback.ADF2 = item.ADF2;
            strucPlayback.ADFEXT1 = item.ADFEXT1;
            strucPlayback.ADFEXT2 = item.ADFEXT2;
            strucPlayback.XNPDR = item.XNPDR;
            strucPlayback.InnerMarker = item.InnerMarker;
            strucPlayback.MiddleMarker = item.MiddleMarker;
            strucPlayback.OuterMarker = item.OuterMarker;
            strucPlayback.COM1 = item.COM1;
            strucPlayback.COM2 = item.COM2;
            strucPlayback.COMSTANDBY1 = item.COMSTANDBY1;
            strucPlayback.COMSTANDBY2 = item.COMSTANDBY2;
            strucPlayback.NAV1 = item.NAV1;
            strucPlayback.NAV2 = item.NAV2;
            strucPlayback.NAVSTANDBY1 = item.NAVSTANDBY1;
            strucPlayback.NAVSTANDBY2 = item.NAVSTANDBY2;
            strucPlayback.OBS1 = item.OBS1;
            strucPlayback.OBS2 = item.OBS2;
            // CONCORDENOSE and the light switches are copied unconditionally, with no check on
            // aircraft title, exactly as in the non-performance method.
            strucPlayback.CONCORDENOSE = item.CONCORDENOSE;
            strucPlayback.LStrobe = item.LStrobe;
            strucPlayback.LPanel = item.LPanel;
            strucPlayback.LLanding = item.LLanding;
            strucPlayback.LTaxi = item.LTaxi;
            strucPlayback.LBeacon = item.LBeacon;
            strucPlayback.LNav = item.LNav;
            strucPlayback.LLogo = item.LLogo;
            strucPlayback.LWing = item.LWing;
            strucPlayback.LReco = item.LReco;
            strucPlayback.LCabin = item.LCabin;
            strucPlayback.engPropellerLev = item.engPropellerLev;
            strucPlayback.engMixtureLev = item.engMixtureLev;
            strucPlayback.propRPM = item.propRPM;
            strucPlayback.engComb = item.engComb;
            strucPlayback.engStarter = item.engStarter;
            strucPlayback.engGen = item.engGen;
            // The per-engine values for four engines are copied one to one, with no engine-count
            // check and no range validation.
            strucPlayback.eng1ThrottleP = item.eng1ThrottleP;
            strucPlayback.eng2ThrottleP = item.eng2ThrottleP;
            strucPlayback.eng3ThrottleP = item.eng3ThrottleP;
            strucPlayback.eng4ThrottleP = item.eng4ThrottleP;
            strucPlayback.eng1TurbEngN1 = item.eng1TurbEngN1;
            strucPlayback.eng2TurbEngN1 = item.eng2TurbEngN1;
            strucPlayback.eng3TurbEngN1 = item.eng3TurbEngN1;
            strucPlayback.eng4TurbEngN1 = item.eng4TurbEngN1;
            strucPlayback.eng1TurbEngN2 = item.eng1TurbEngN2;
            strucPlayback.eng2TurbEngN2 = item.eng2TurbEngN2;
            strucPlayback.eng3TurbEngN2 = item.eng3TurbEngN2;
            strucPlayback.eng4TurbEngN2 = item.eng4TurbEngN2;
            strucPlayback.eng2Comb = item.eng2Comb;
            strucPlayback.eng3Comb = item.eng3Comb;
            strucPlayback.eng4Comb = item.eng4Comb;
            strucPlayback.eng2MixtureLev = item.eng2MixtureLev;
            strucPlayback.eng3MixtureLev = item.eng3MixtureLev;
            strucPlayback.eng4MixtureLev = item.eng4MixtureLev;
            strucPlayback.eng2PropellerLev = item.eng2PropellerLev;
            strucPlayback.eng3PropellerLev = item.eng3PropellerLev;
            strucPlayback.eng4PropellerLev = item.eng4PropellerLev;
            strucPlayback.eng1ExGasTemp = item.eng1ExGasTemp;
            strucPlayback.eng2ExGasTemp = item.eng2ExGasTemp;
            strucPlayback.eng3ExGasTemp = item.eng3ExGasTemp;
            strucPlayback.eng4ExGasTemp = item.eng4ExGasTemp;
            strucPlayback.eng3Starter = item.eng3Starter;
            strucPlayback.eng4Starter = item.eng4Starter;
            strucPlayback.eng2Starter = item.eng2Starter;
            strucPlayback.eng1OilTemp = item.eng1OilTemp;
            strucPlayback.eng2OilTemp = item.eng2OilTemp;
            strucPlayback.eng3OilTemp = item.eng3OilTemp;
            strucPlayback.eng4OilTemp = item.eng4OilTemp;
            strucPlayback.eng1Gen = item.eng1Gen;
            strucPlayback.eng2Gen = item.eng2Gen;
            strucPlayback.eng3Gen = item.eng3Gen;
            strucPlayback.eng4Gen = item.eng4Gen;
            strucPlayback.eng1FP = item.eng1FP;
            strucPlayback.eng2FP = item.eng2FP;
            strucPlayback.eng3FP = item.eng3FP;
            strucPlayback.eng4FP = item.eng4FP;
            strucPlayback.eng1Cowl = item.eng1Cowl;
            strucPlayback.eng2Cowl = item.eng2Cowl;
            strucPlayback.eng3Cowl = item.eng3Cowl;
            strucPlayback.eng4Cowl = item.eng4Cowl;
            strucPlayback.eng1Primer = item.eng1Primer;
            strucPlayback.eng2Primer = item.eng2Primer;
            strucPlayback.eng3Primer = item.eng3Primer;
            strucPlayback.eng4Primer = item.eng4Primer;
            strucPlayback.eng1Manif = item.eng1Manif;
            strucPlayback.eng2Manif = item.eng2Manif;
            strucPlayback.eng3Manif = item.eng3Manif;
            strucPlayback.eng4Manif = item.eng4Manif;
            strucPlayback.eng1AlternateAir = item.eng1AlternateAir;
            strucPlayback.eng2AlternateAir = item.eng2AlternateAir;
            strucPlayback.eng3AlternateAir = item.eng3AlternateAir;
            strucPlayback.eng4AlternateAir = item.eng4AlternateAir;
            strucPlayback.eng1Coolant = item.eng1Coolant;
            strucPlayback.eng2Coolant = item.eng2Coolant;
            strucPlayback.eng3Coolant = item.eng3Coolant;
            strucPlayback.eng4Coolant = item.eng4Coolant;
            strucPlayback.eng1InletTemp = item.eng1InletTemp;
            strucPlayback.eng2InletTemp = item.eng2InletTemp;
            strucPlayback.eng3InletTemp = item.eng3InletTemp;
            strucPlayback.eng4InletTemp = item.eng4InletTemp;
            strucPlayback.eng1CylTemp = item.eng1CylTemp;
            strucPlayback.eng2CylTemp = item.eng2CylTemp;
            strucPlayback.eng3CylTemp = item.eng3CylTemp;
            strucPlayback.eng4CylTemp = item.eng4CylTemp;
            strucPlayback.eng1RadTemp = item.eng1RadTemp;
            strucPlayback.eng2RadTemp = item.eng2RadTemp;
            strucPlayback.eng3RadTemp = item.eng3RadTemp;
            strucPlayback.eng4RadTemp = item.eng4RadTemp;
            strucPlayback.eng1FuelFlow = item.eng1FuelFlow;
            strucPlayback.eng2FuelFlow = item.eng2FuelFlow;
            strucPlayback.eng3FuelFlow = item.eng3FuelFlow;
            strucPlayback.eng4FuelFlow = item.eng4FuelFlow;
            strucPlayback.eng1CarbTemp = item.eng1CarbTemp;
            strucPlayback.eng2CarbTemp = item.eng2CarbTemp;
            strucPlayback.eng3CarbTemp = item.eng3CarbTemp;
            strucPlayback.eng4CarbTemp = item.eng4CarbTemp;
            strucPlayback.eng1MixRatio = item.eng1MixRatio;
            strucPlayback.eng2MixRatio = item.eng2MixRatio;
            strucPlayback.eng3MixRatio = item.eng3MixRatio;
            strucPlayback.eng4MixRatio = item.eng4MixRatio;
            strucPlayback.eng1N1Correct = item.eng1N1Correct;
            strucPlayback.eng2N1Correct = item.eng2N1Correct;
            strucPlayback.eng3N1Correct = item.eng3N1Correct;
            strucPlayback.eng4N1Correct = item.eng4N1Correct;
            strucPlayback.eng1N2Correct = item.eng1N2Correct;
            strucPlayback.eng2N2Correct = item.eng2N2Correct;
            strucPlayback.eng3N2Correct = item.eng3N2Correct;
            strucPlayback.eng4N2Correct = item.eng4N2Correct;
            strucPlayback.eng1FFCorrect = item.eng1FFCorrect;
            strucPlayback.eng2FFCorrect = item.eng2FFCorrect;
            strucPlayback.eng3FFCorrect = item.eng3FFCorrect;
            strucPlayback.eng4FFCorrect = item.eng4FFCorrect;
            strucPlayback.eng1MaxTorque = item.eng1MaxTorque;
            strucPlayback.eng2MaxTorque = item.eng2MaxTorque;
            strucPlayback.eng3MaxTorque = item.eng3MaxTorque;
            strucPlayback.eng4MaxTorque = item.eng4MaxTorque;
            strucPlayback.eng1PressRatio = item.eng1PressRatio;
            strucPlayback.eng2PressRatio = item.eng2PressRatio;
            strucPlayback.eng3PressRatio = item.eng3PressRatio;
            strucPlayback.eng4PressRatio = item.eng4PressRatio;
            strucPlayback.eng1ITT = item.eng1ITT;
            strucPlayback.eng2ITT = item.eng2ITT;
            strucPlayback.eng3ITT = item.eng3ITT;
            strucPlayback.eng4ITT = item.eng4ITT;
            strucPlayback.eng1OnFire = item.eng1OnFire;
            strucPlayback.eng2OnFire = item.eng2OnFire;
            strucPlayback.eng3OnFire = item.eng3OnFire;
            strucPlayback.eng4OnFire = item.eng4OnFire;
            // Wing flex and fuel quantity values follow unchanged, matching the non-performance
            // mapping.
            strucPlayback.wingflex1 = item.wingflex1;
            strucPlayback.wingflex2 = item.wingflex2;
            strucPlayback.fuelCenterqty = item.fuelCenterqty;
            strucPlayback.fuelCenter2qty = item.fuelCenter2qty;
            strucPlayback.fuelCenter3qty = item.fuelCenter3qty;
            strucPlayback.fuelLeftMainqty = item.fuelLeftMainqty;
            strucPlayback.fuelLeftAuxqty = item.fuelLeftAuxqty;
            strucPlayback.fuelLeftTipqty = item.fuelLeftTipqty;
            strucPlayback.fuelRightMainqty = item.fuelRightMainqty;
            strucPlayback.fuelRightAuxqty = item.fuelRightAuxqty;
            strucPlayback.fuelRightTipqty = item.fuelRightTipqty;
            strucPlayback.fuelExternal1qty = item.fuelExternal1qty;
            strucPlayback.fuelExternal2qty = item.fuelExternal2qty;
            // Body and world motion values and rotation rates are copied at full precision, not
            // rounded.
            strucPlayback.velocityBodyZ = item.velocityBodyZ;
            strucPlayback.velocityBodyX = item.velocityBodyX;
            strucPlayback.velocityBodyY = item.velocityBodyY;
            strucPlayback.velocityWorldZ = item.velocityWorldZ;
            strucPlayback.velocityWorldX = item.velocityWorldX;
            strucPlayback.velocityWorldY = item.velocityWorldY;
            strucPlayback.accelerationWorldZ = item.accelerationWorldZ;
            strucPlayback.accelerationWorldX = item.accelerationWorldX;
            strucPlayback.accelerationWorldY = item.accelerationWorldY;
            strucPlayback.accelerationBodyZ = item.accelerationBodyZ;
            strucPlayback.accelerationBodyX = item.accelerationBodyX;
            strucPlayback.accelerationBodyY = item.accelerationBodyY;
            strucPlayback.rotVelBodyZ = item.rotVelBodyZ;
            strucPlayback.rotVelBodyX = item.rotVelBodyX;
            strucPlayback.rotVelBodyY = item.rotVelBodyY;
            // True airspeed is carried only in this variant; ConvertToPMDG737Format leaves it out.
            strucPlayback.truespeed = item.truespeed;
            strucPlayback.verticalspeed = item.verticalspeed;
            // The control-surface block is written again with the same mapping, and these later
            // assignments set the final values. Keep these lines in step with the ones at the top.
            strucPlayback.YOKEXPOSITION = item.YOKEXPOSITION;
            // The final vertical yoke value is double the recorded one: 0.1 becomes 0.2.
            strucPlayback.YOKEYPOSITION = item.YOKEYPOSITION * 2;
            strucPlayback.AILERONPOSITION = item.AILERONPOSITION;
            strucPlayback.RUDDERPOSITION = item.RUDDERPOSITION;
            strucPlayback.ELEVATORPOSITION = item.ELEVATORPOSITION * 2;
            strucPlayback.ELEVTRIMPOSITION = item.ELEVTRIMPOSITION;
            strucPlayback.RUDDERPEDALPOSITION = item.RUDDERPEDALPOSITION;
            // Altitude is copied, but latitude and longitude are not, so the output's horizontal
            // position is left at its default.
            strucPlayback.altitude = item.altitude;
            strucPlayback.altitude = item.altitude;
            strucPlayback.deltaheading = item.deltaheading;
            strucPlayback.truespeedcalibrate = item.truespeedcalibrate;
            strucPlayback.rotorGovSwitch = item.rotorGovSwitch;
            strucPlayback.rotorClutchSwitch = item.rotorClutchSwitch;
            // The record is returned. item is not modified.
            return strucPlayback;
        }

        /// <summary>
        /// Produces the compact second-format record. Only pitch, bank, heading, title, ground
        /// altitude and the six body-axis velocity and rotation-rate values are carried over; every
        /// other field of the result keeps its default. The rest of the recorded sample, including
        /// position, controls, engines and fuel, is dropped by this conversion.
        /// </summary>
        public RecordFlightInfo.RecordFlightInfoStructV2 ConvertTov2Format(RecordFlightInfo.RecordFlightInfoStruct init)
        {

            // The object initializer sets the kept fields. The attitude values, title and
            // groundAltitude are copied unchanged. The six body-axis values go through Math.Round
            // with 15 digits, the largest digit count that overload accepts. For example,
            // 0.30000000000000004 rounds to 0.3, and a value of 3e-17 rounds to 0, so
            // floating-point noise below fifteen decimals is removed. Values that already have
            // fifteen or fewer fractional digits come out unchanged.
            RecordFlightInfo.RecordFlightInfoStructV2 result = new RecordFlightInfo.RecordFlightInfoStructV2()
            {
                pitch = init.pitch,
                bank = init.bank,
                heading = init.heading,
                title = init.title,

                groundAltitude = init.groundAltitude,

                velocityBodyZ = Math.Round(init.velocityBodyZ, 15),
                velocityBodyX = Math.Round(init.velocityBodyX, 15),
                velocityBodyY = Math.Round(init.velocityBodyY, 15),

                rotVelBodyZ = Math.Round(init.rotVelBodyZ, 15),
                rotVelBodyX = Math.Round(init.rotVelBodyX, 15),
                rotVelBodyY = Math.Round(init.rotVelBodyY, 15),
            };

            // The new record is returned, and init is left as it was.
            return result;
        }
    }
}
