/*
 * Converts one recorded flight sample into one of two replay structures, through
 * ConvertToOrniAircraftFormat or ConvertToDefaultHeliFormat. Both methods start from a default
 * struct and copy most fields across unchanged. A few values are derived rather than copied: wheel
 * RPM and the ground flag come from IsSimOnGround, yoke Y and elevator are doubled, altitude is
 * shifted by playAltitudeOffset, and the landing gear is forced by gearOverride unless it is -1.0.
 * Both methods also write the shared fields lastConvertTicks, lastLatitude and lastLongitude, so
 * after any call these fields describe the latest sample converted by either method. The
 * helicopter converter also sets gear leg positions, replaces the rudder with the tail pedal and
 * maps the Fthr channels onto named fields.
 */
using Microsoft.FlightSimulator.SimConnect;
using System.Diagnostics;
using static SimEnvConnEngine.RecordFlightInfo;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Builds one replay sample from a recorded sample and returns it by value, so the caller
        /// gets its own struct. The input struct is only read and is not changed. Besides the
        /// returned value, this method changes instance state: lastConvertTicks, lastLatitude and
        /// lastLongitude are overwritten on every call. playAltitudeOffset and gearOverride are
        /// only read, so their current values at call time shape the result.
        /// </summary>
        public RecordFlightInfo.RecordFlightInfoStructOrni ConvertToOrniAircraftFormat(RecordFlightInfo.RecordFlightInfoStruct i)
        {
            // Starting from default means every field of the result that is not assigned below
            // keeps zero, false or null. A field added to the struct later therefore shows up as
            // zero in replay until a line copying it is added here.
            RecordFlightInfo.RecordFlightInfoStructOrni result = default(RecordFlightInfo.RecordFlightInfoStructOrni);

            // Both speed fields get the same raw recorded airspeed, with no scaling or unit
            // change, so they always hold equal values in the result.
            result.airspeedraw = i.airspeedraw;
            result.aidesideredspeed = i.airspeedraw;

            // The wheel and gear-contact values are not taken from the recording. They are chosen
            // only by IsSimOnGround, so each sample gets one of two fixed sets of values.
            if (!i.IsSimOnGround)
            {
                // In the air all three wheel RPMs are set to zero and isgearonground is set to
                // 0.0. The ground flag is a double here, not a bool.
                result.rightWheelRpm = 0.0;
                result.leftWheelRpm = 0.0;
                result.centerWheelRpm = 0.0;
                result.isgearonground = 0.0;
            }
            else
            {
                // On the ground every wheel gets the same fixed 10000.0 and isgearonground becomes
                // 1.0, whatever the recorded aircraft speed. A slow taxi and a fast landing roll
                // therefore replay the same wheel value.
                result.rightWheelRpm = 10000.0;
                result.leftWheelRpm = 10000.0;
                result.centerWheelRpm = 10000.0;
                result.isgearonground = 1.0;
            }

            // The ADF values are copied as recorded. The same three fields are written again
            // further down with the same source values, so the final result is the same whichever
            // assignment a maintainer edits, as long as both stay in step.
            result.ADF1 = i.ADF1;
            result.ADF2 = i.ADF2;
            result.ADFEXT1 = i.ADFEXT1;

            // Yoke Y and elevator are doubled, while yoke X, aileron, rudder, pedal and trim pass
            // through. For example, a recorded YOKEYPOSITION of 0.25 becomes 0.5, and an
            // ELEVATORPOSITION of -0.3 becomes -0.6. No clamp is applied, so a recorded 0.8
            // becomes 1.6.
            result.YOKEYPOSITION = i.YOKEYPOSITION * 2.0;
            result.YOKEXPOSITION = i.YOKEXPOSITION;
            result.RUDDERPEDALPOSITION = i.RUDDERPEDALPOSITION;
            result.RUDDERPOSITION = i.RUDDERPOSITION;
            result.ELEVATORPOSITION = i.ELEVATORPOSITION * 2.0;
            result.AILERONPOSITION = i.AILERONPOSITION;
            result.ELEVTRIMPOSITION = i.ELEVTRIMPOSITION;

            // Attitude and parking brake are copied as recorded, with no unit conversion.
            result.pitch = i.pitch;
            result.bank = i.bank;
            result.heading = i.heading;
            result.parkingBrakes = i.parkingBrakes;

            result.spoilerLevPercent = i.spoilerLevPercent;

            // These are the per-tank fuel values. The matching qty fields are copied separately
            // further down, and both groups must be kept so that neither set stays at its default
            // zero.
            result.fuelCenter1 = i.fuelCenter1;
            result.fuelCenter2 = i.fuelCenter2;
            result.fuelCenter3 = i.fuelCenter3;
            result.fuelLeftMain = i.fuelLeftMain;
            result.fuelLeftAux = i.fuelLeftAux;
            result.fuelLeftTip = i.fuelLeftTip;
            result.fuelRightMain = i.fuelRightMain;
            result.fuelRightAux = i.fuelRightAux;
            result.fuelRightTip = i.fuelRightTip;
            result.fuelExternal1 = i.fuelExternal1;
            result.fuelExternal2 = i.fuelExternal2;
            result.title = i.title;

            result.flapsPerc = i.flapsPerc;
            // IsSimOnGround is passed on as recorded. It stays consistent with the wheel values
            // above because both come from the same input flag.
            result.IsSimOnGround = i.IsSimOnGround;
            // Smoke is always switched off in the result, regardless of anything in the recording.
            result.SmokeEnabled = false;
            result.Exit1 = i.Exit1;
            result.Exit2 = i.Exit2;
            result.Exit3 = i.Exit3;
            result.Exit4 = i.Exit4;

            result.flapsIndex = i.flapsIndex;
            result.spoilerArmed = i.spoilerArmed;

            // This group repeats the first three ADF copies and adds ADFEXT2 and XNPDR, which are
            // copied only here.
            result.ADF1 = i.ADF1;
            result.ADF2 = i.ADF2;
            result.ADFEXT1 = i.ADFEXT1;
            result.ADFEXT2 = i.ADFEXT2;
            result.XNPDR = i.XNPDR;

            result.InnerMarker = i.InnerMarker;
            result.MiddleMarker = i.MiddleMarker;
            result.OuterMarker = i.OuterMarker;

            // Radio frequencies, standby values and OBS settings pass through unchanged. No
            // swapping between active and standby happens during conversion.
            result.COM1 = i.COM1;
            result.COM2 = i.COM2;
            result.COMSTANDBY1 = i.COMSTANDBY1;
            result.COMSTANDBY2 = i.COMSTANDBY2;
            result.NAV1 = i.NAV1;
            result.NAV2 = i.NAV2;
            result.NAVSTANDBY1 = i.NAVSTANDBY1;
            result.NAVSTANDBY2 = i.NAVSTANDBY2;
            result.OBS1 = i.OBS1;
            result.OBS2 = i.OBS2;

            // CONCORDENOSE and the light switches are copied one to one.
            result.CONCORDENOSE = i.CONCORDENOSE;
            result.LStrobe = i.LStrobe;
            result.LPanel = i.LPanel;
            result.LLanding = i.LLanding;
            result.LTaxi = i.LTaxi;
            result.LBeacon = i.LBeacon;
            result.LNav = i.LNav;
            result.LLogo = i.LLogo;
            result.LWing = i.LWing;
            result.LReco = i.LReco;
            result.LCabin = i.LCabin;

            // The unnumbered engPropellerLev, engMixtureLev, engComb, engStarter and engGen sit
            // beside numbered eng2 to eng4 versions further down. Both sets are copied, so a
            // change to one group needs the matching change to the other.
            result.engPropellerLev = i.engPropellerLev;
            result.engMixtureLev = i.engMixtureLev;
            result.propRPM = i.propRPM;

            result.engComb = i.engComb;
            result.engStarter = i.engStarter;
            result.engGen = i.engGen;

            // Four engine slots are always copied, with no check on how many engines the recorded
            // aircraft has. Unused slots simply carry whatever the recording holds for them.
            result.eng1ThrottleP = i.eng1ThrottleP;
            result.eng2ThrottleP = i.eng2ThrottleP;
            result.eng3ThrottleP = i.eng3ThrottleP;
            result.eng4ThrottleP = i.eng4ThrottleP;

            result.eng1TurbEngN1 = i.eng1TurbEngN1;
            result.eng2TurbEngN1 = i.eng2TurbEngN1;
            result.eng3TurbEngN1 = i.eng3TurbEngN1;
            result.eng4TurbEngN1 = i.eng4TurbEngN1;

            result.eng1TurbEngN2 = i.eng1TurbEngN2;
            result.eng2TurbEngN2 = i.eng2TurbEngN2;
            result.eng3TurbEngN2 = i.eng3TurbEngN2;
            result.eng4TurbEngN2 = i.eng4TurbEngN2;

            result.eng2Comb = i.eng2Comb;
            result.eng3Comb = i.eng3Comb;
            result.eng4Comb = i.eng4Comb;

            result.eng2MixtureLev = i.eng2MixtureLev;
            result.eng3MixtureLev = i.eng3MixtureLev;
            result.eng4MixtureLev = i.eng4MixtureLev;

            result.eng2PropellerLev = i.eng2PropellerLev;
            result.eng3PropellerLev = i.eng3PropellerLev;
            result.eng4PropellerLev = i.eng4PropellerLev;

            // Engine temperatures, gauges, corrections and fire states are copied slot by slot
            // with no unit change. Each engine number maps to the same engine number in the
            // result.
            result.eng1ExGasTemp = i.eng1ExGasTemp;
            result.eng2ExGasTemp = i.eng2ExGasTemp;
            result.eng3ExGasTemp = i.eng3ExGasTemp;
            result.eng4ExGasTemp = i.eng4ExGasTemp;

            result.eng3Starter = i.eng3Starter;
            result.eng4Starter = i.eng4Starter;
            result.eng2Starter = i.eng2Starter;

            result.eng1OilTemp = i.eng1OilTemp;
            result.eng2OilTemp = i.eng2OilTemp;
            result.eng3OilTemp = i.eng3OilTemp;
            result.eng4OilTemp = i.eng4OilTemp;

            result.eng1Gen = i.eng1Gen;
            result.eng2Gen = i.eng2Gen;
            result.eng3Gen = i.eng3Gen;
            result.eng4Gen = i.eng4Gen;

            result.eng1FP = i.eng1FP;
            result.eng2FP = i.eng2FP;
            result.eng3FP = i.eng3FP;
            result.eng4FP = i.eng4FP;
            result.eng1Cowl = i.eng1Cowl;
            result.eng2Cowl = i.eng2Cowl;
            result.eng3Cowl = i.eng3Cowl;
            result.eng4Cowl = i.eng4Cowl;
            result.eng1Primer = i.eng1Primer;
            result.eng2Primer = i.eng2Primer;
            result.eng3Primer = i.eng3Primer;
            result.eng4Primer = i.eng4Primer;
            result.eng1Manif = i.eng1Manif;
            result.eng2Manif = i.eng2Manif;
            result.eng3Manif = i.eng3Manif;
            result.eng4Manif = i.eng4Manif;
            result.eng1AlternateAir = i.eng1AlternateAir;
            result.eng2AlternateAir = i.eng2AlternateAir;
            result.eng3AlternateAir = i.eng3AlternateAir;
            result.eng4AlternateAir = i.eng4AlternateAir;
            result.eng1Coolant = i.eng1Coolant;
            result.eng2Coolant = i.eng2Coolant;
            result.eng3Coolant = i.eng3Coolant;
            result.eng4Coolant = i.eng4Coolant;
            result.eng1InletTemp = i.eng1InletTemp;
            result.eng2InletTemp = i.eng2InletTemp;
            result.eng3InletTemp = i.eng3InletTemp;
            result.eng4InletTemp = i.eng4InletTemp;
            result.eng1CylTemp = i.eng1CylTemp;
            result.eng2CylTemp = i.eng2CylTemp;
            result.eng3CylTemp = i.eng3CylTemp;
            result.eng4CylTemp = i.eng4CylTemp;
            result.eng1RadTemp = i.eng1RadTemp;
            result.eng2RadTemp = i.eng2RadTemp;
            result.eng3RadTemp = i.eng3RadTemp;
            result.eng4RadTemp = i.eng4RadTemp;
            result.eng1FuelFlow = i.eng1FuelFlow;
            result.eng2FuelFlow = i.eng2FuelFlow;
            result.eng3FuelFlow = i.eng3FuelFlow;
            result.eng4FuelFlow = i.eng4FuelFlow;
            result.eng1CarbTemp = i.eng1CarbTemp;
            result.eng2CarbTemp = i.eng2CarbTemp;
            result.eng3CarbTemp = i.eng3CarbTemp;
            result.eng4CarbTemp = i.eng4CarbTemp;
            result.eng1MixRatio = i.eng1MixRatio;
            result.eng2MixRatio = i.eng2MixRatio;
            result.eng3MixRatio = i.eng3MixRatio;
            result.eng4MixRatio = i.eng4MixRatio;
            result.eng1N1Correct = i.eng1N1Correct;
            result.eng2N1Correct = i.eng2N1Correct;
            result.eng3N1Correct = i.eng3N1Correct;
            result.eng4N1Correct = i.eng4N1Correct;
            result.eng1N2Correct = i.eng1N2Correct;
            result.eng2N2Correct = i.eng2N2Correct;
            result.eng3N2Correct = i.eng3N2Correct;
            result.eng4N2Correct = i.eng4N2Correct;
            result.eng1FFCorrect = i.eng1FFCorrect;
            result.eng2FFCorrect = i.eng2FFCorrect;
            result.eng3FFCorrect = i.eng3FFCorrect;
            result.eng4FFCorrect = i.eng4FFCorrect;
            result.eng1MaxTorque = i.eng1MaxTorque;
            result.eng2MaxTorque = i.eng2MaxTorque;
            result.eng3MaxTorque = i.eng3MaxTorque;
            result.eng4MaxTorque = i.eng4MaxTorque;
            result.eng1PressRatio = i.eng1PressRatio;
            result.eng2PressRatio = i.eng2PressRatio;
            result.eng3PressRatio = i.eng3PressRatio;
            result.eng4PressRatio = i.eng4PressRatio;
            result.eng1ITT = i.eng1ITT;
            result.eng2ITT = i.eng2ITT;
            result.eng3ITT = i.eng3ITT;
            result.eng4ITT = i.eng4ITT;
            result.eng1OnFire = i.eng1OnFire;
            result.eng2OnFire = i.eng2OnFire;
            result.eng3OnFire = i.eng3OnFire;
            result.eng4OnFire = i.eng4OnFire;

            // Wing flex values pass through unchanged.
            result.wingflex1 = i.wingflex1;
            result.wingflex2 = i.wingflex2;

            // Fuel quantities are copied alongside the tank values above, with no recomputation
            // from one group to the other.
            result.fuelCenterqty = i.fuelCenterqty;
            result.fuelCenter2qty = i.fuelCenter2qty;
            result.fuelCenter3qty = i.fuelCenter3qty;
            result.fuelLeftMainqty = i.fuelLeftMainqty;
            result.fuelLeftAuxqty = i.fuelLeftAuxqty;
            result.fuelLeftTipqty = i.fuelLeftTipqty;
            result.fuelRightMainqty = i.fuelRightMainqty;
            result.fuelRightAuxqty = i.fuelRightAuxqty;
            result.fuelRightTipqty = i.fuelRightTipqty;
            result.fuelExternal1qty = i.fuelExternal1qty;
            result.fuelExternal2qty = i.fuelExternal2qty;

            // Body-frame and world-frame velocity, acceleration and rotation components are copied
            // axis by axis. No frame conversion or axis swap is applied, so X, Y and Z keep their
            // recorded meaning.
            result.velocityBodyZ = i.velocityBodyZ;
            result.velocityBodyX = i.velocityBodyX;
            result.velocityBodyY = i.velocityBodyY;

            result.velocityWorldZ = i.velocityWorldZ;
            result.velocityWorldX = i.velocityWorldX;
            result.velocityWorldY = i.velocityWorldY;

            result.accelerationWorldZ = i.accelerationWorldZ;
            result.accelerationWorldX = i.accelerationWorldX;
            result.accelerationWorldY = i.accelerationWorldY;

            result.accelerationBodyZ = i.accelerationBodyZ;
            result.accelerationBodyX = i.accelerationBodyX;
            result.accelerationBodyY = i.accelerationBodyY;

            result.rotVelBodyZ = i.rotVelBodyZ;
            result.rotVelBodyX = i.rotVelBodyX;
            result.rotVelBodyY = i.rotVelBodyY;

            // True speed and vertical speed pass through unchanged.
            result.truespeed = i.truespeed;
            result.verticalspeed = i.verticalspeed;

            // The control-surface fields are written here with the same rules as the earlier
            // control group. These are the values that stand in the returned struct. For example,
            // an ELEVATORPOSITION of 0.4 ends as 0.8 and an AILERONPOSITION of 0.4 stays 0.4.
            result.YOKEXPOSITION = i.YOKEXPOSITION;
            result.YOKEYPOSITION = i.YOKEYPOSITION * 2.0;
            result.AILERONPOSITION = i.AILERONPOSITION;
            result.RUDDERPOSITION = i.RUDDERPOSITION;
            result.ELEVATORPOSITION = i.ELEVATORPOSITION * 2.0;
            result.ELEVTRIMPOSITION = i.ELEVTRIMPOSITION;
            result.RUDDERPEDALPOSITION = i.RUDDERPEDALPOSITION;

            long nowTicks, ticksPerSecond;
            // Both values are read from Stopwatch. Only nowTicks is kept, stored in
            // lastConvertTicks. The latitude and longitude are also stored in fields, so after each
            // call these fields hold the values from the most recently converted sample, whichever
            // converter ran.
            ticksPerSecond = Stopwatch.Frequency;
            // GetTimestamp returns ticks in units of Stopwatch.Frequency. lastConvertTicks is
            // therefore only meaningful against other Stopwatch timestamps: dividing a difference
            // of two readings by Frequency gives seconds.
            nowTicks = Stopwatch.GetTimestamp();
            lastConvertTicks = nowTicks;
            // The assignment stores the latitude in lastLatitude and in the result at once. The
            // longitude on the next line works the same way with lastLongitude.
            result.latitude = lastLatitude = i.latitude;
            result.longitude = lastLongitude = i.longitude;
            // The altitude is shifted by playAltitudeOffset, in whatever unit the recorded altitude
            // uses. For example, a recorded 1500 with an offset of 20 becomes 1520. A negative
            // offset lowers the replay, and nothing here stops the result from falling below the
            // ground.
            result.altitude = i.altitude + playAltitudeOffset;
            // The rotor governor and clutch switches are copied as recorded.
            result.rotorGovSwitch = i.rotorGovSwitch;
            result.rotorClutchSwitch = i.rotorClutchSwitch;

            // When gearOverride is exactly -1.0 the recorded gear state passes through. Any
            // other value forces the gear, and only exactly 1.0 gives true. For example, 0.0 gives
            // false and 0.5 also gives false. The test is exact floating-point equality, so a
            // value such as 0.9999 does not count as 1.0.
            result.landGear = gearOverride == (-1.0) ? i.landGear : gearOverride == 1.0;

            // The collective and the remaining light and brake fields pass through unchanged.
            result.collPos = i.collPos;
            result.lightpanel = i.lightpanel;
            result.lightCabin = i.lightCabin;
            result.lightLand = i.lightLand;
            result.wingsBrake = i.wingsBrake;

            result.afterB = i.afterB;

            // xmlLAB and xmlRAB are copied, but both wing fold positions are fixed at 50.0
            // whatever was recorded. The fold switches on the next lines are still copied, so the
            // replayed switch states and fold positions can differ.
            result.xmlLAB = i.xmlLAB;
            result.xmlRAB = i.xmlRAB;
            result.wingsFoldR = 50.0;
            result.wingsFoldL = 50.0;

            result.wingsFoldRSwitch = i.wingsFoldRSwitch;
            result.wingsFoldLSwitch = i.wingsFoldLSwitch;
            // The remaining fields, down to goal1, are copied unchanged.
            result.glide = i.glide;
            result.d = i.d;
            result.circuit = i.circuit;
            result.gAlt = i.gAlt;
            result.gVel = i.gVel;
            result.int1 = i.int1;
            result.goal1 = i.goal1;
            
            // The struct is returned by value. Apart from the instance fields written above, the
            // conversion leaves no trace.
            return result;
        }

        /// <summary>
        /// Builds one default-helicopter replay sample from a recorded sample. It applies the same
        /// rules as the flapping-wing converter, and adds gear leg positions driven by
        /// gearOverride and the tail pedal used as the rudder. It also maps the recorded Fthr
        /// channels onto the helicopter's named fields. Instance fields are updated as a side
        /// effect.
        /// </summary>
        public RecordFlightInfo.RecordFlightInfoStructDefaultHeli ConvertToDefaultHeliFormat(RecordFlightInfo.RecordFlightInfoStruct param)
        {
            // As in the other converter, any field not written below stays at its default value in
            // the helicopter struct.
            RecordFlightInfo.RecordFlightInfoStructDefaultHeli result = default(RecordFlightInfo.RecordFlightInfoStructDefaultHeli);

            // This is the same ground rule as in ConvertToOrniAircraftFormat: zero wheel RPM and
            // 0.0 in the air, and a fixed 10000.0 with 1.0 on the ground.
            if (!param.IsSimOnGround)
            {
                result.rightWheelRpm = 0.0;
                result.leftWheelRpm = 0.0;
                result.centerWheelRpm = 0.0;
                result.isgearonground = 0.0;
            }
            else
            {
                result.rightWheelRpm = 10000.0;
                result.leftWheelRpm = 10000.0;
                result.centerWheelRpm = 10000.0;
                result.isgearonground = 1.0;
            }

            result.ADF1 = param.ADF1;
            result.ADF2 = param.ADF2;
            result.ADFEXT1 = param.ADFEXT1;

            // Same doubling as the other converter. A YOKEYPOSITION of -0.5 becomes -1.0, with no
            // clamp.
            result.YOKEYPOSITION = param.YOKEYPOSITION * 2.0;
            result.YOKEXPOSITION = param.YOKEXPOSITION;
            result.RUDDERPEDALPOSITION = param.RUDDERPEDALPOSITION;
            result.RUDDERPOSITION = param.RUDDERPOSITION;
            result.ELEVATORPOSITION = param.ELEVATORPOSITION * 2.0;
            result.AILERONPOSITION = param.AILERONPOSITION;
            result.ELEVTRIMPOSITION = param.ELEVTRIMPOSITION;

            // Attitude, brakes, spoiler, fuel, title, flaps and exits follow the same one-to-one
            // copying as the other converter. Smoke is always turned off here as well.
            result.pitch = param.pitch;
            result.bank = param.bank;
            result.heading = param.heading;
            result.parkingBrakes = param.parkingBrakes;

            result.spoilerLevPercent = param.spoilerLevPercent;

            result.fuelCenter1 = param.fuelCenter1;
            result.fuelCenter2 = param.fuelCenter2;
            result.fuelCenter3 = param.fuelCenter3;
            result.fuelLeftMain = param.fuelLeftMain;
            result.fuelLeftAux = param.fuelLeftAux;
            result.fuelLeftTip = param.fuelLeftTip;
            result.fuelRightMain = param.fuelRightMain;
            result.fuelRightAux = param.fuelRightAux;
            result.fuelRightTip = param.fuelRightTip;
            result.fuelExternal1 = param.fuelExternal1;
            result.fuelExternal2 = param.fuelExternal2;
            result.title = param.title;

            result.flapsPerc = param.flapsPerc;
            result.IsSimOnGround = param.IsSimOnGround;
            result.SmokeEnabled = false;
            result.Exit1 = param.Exit1;
            result.Exit2 = param.Exit2;
            result.Exit3 = param.Exit3;
            result.Exit4 = param.Exit4;

            result.flapsIndex = param.flapsIndex;
            result.spoilerArmed = param.spoilerArmed;

            // ADFEXT2 and XNPDR are set only in this group. The other ADF fields repeat the
            // earlier copies with the same values.
            result.ADF1 = param.ADF1;
            result.ADF2 = param.ADF2;
            result.ADFEXT1 = param.ADFEXT1;
            result.ADFEXT2 = param.ADFEXT2;
            result.XNPDR = param.XNPDR;

            result.InnerMarker = param.InnerMarker;
            result.MiddleMarker = param.MiddleMarker;
            result.OuterMarker = param.OuterMarker;

            result.COM1 = param.COM1;
            result.COM2 = param.COM2;
            result.COMSTANDBY1 = param.COMSTANDBY1;
            result.COMSTANDBY2 = param.COMSTANDBY2;
            result.NAV1 = param.NAV1;
            result.NAV2 = param.NAV2;
            result.NAVSTANDBY1 = param.NAVSTANDBY1;
            result.NAVSTANDBY2 = param.NAVSTANDBY2;
            result.OBS1 = param.OBS1;
            result.OBS2 = param.OBS2;

            result.CONCORDENOSE = param.CONCORDENOSE;
            result.LStrobe = param.LStrobe;
            result.LPanel = param.LPanel;
            result.LLanding = param.LLanding;
            result.LTaxi = param.LTaxi;
            result.LBeacon = param.LBeacon;
            result.LNav = param.LNav;
            result.LLogo = param.LLogo;
            result.LWing = param.LWing;
            result.LReco = param.LReco;
            result.LCabin = param.LCabin;

            // The engine, radio, light, fuel-quantity and motion groups below match the other
            // converter field for field. A change to one method's copying usually needs the same
            // change in the other.
            result.engPropellerLev = param.engPropellerLev;
            result.engMixtureLev = param.engMixtureLev;
            result.propRPM = param.propRPM;

            result.engComb = param.engComb;
            result.engStarter = param.engStarter;
            result.engGen = param.engGen;

            result.eng1ThrottleP = param.eng1ThrottleP;
            result.eng2ThrottleP = param.eng2ThrottleP;
            result.eng3ThrottleP = param.eng3ThrottleP;
            result.eng4ThrottleP = param.eng4ThrottleP;

            result.eng1TurbEngN1 = param.eng1TurbEngN1;
            result.eng2TurbEngN1 = param.eng2TurbEngN1;
            result.eng3TurbEngN1 = param.eng3TurbEngN1;
            result.eng4TurbEngN1 = param.eng4TurbEngN1;

            result.eng1TurbEngN2 = param.eng1TurbEngN2;
            result.eng2TurbEngN2 = param.eng2TurbEngN2;
            result.eng3TurbEngN2 = param.eng3TurbEngN2;
            result.eng4TurbEngN2 = param.eng4TurbEngN2;

            result.eng2Comb = param.eng2Comb;
            result.eng3Comb = param.eng3Comb;
            result.eng4Comb = param.eng4Comb;

            result.eng2MixtureLev = param.eng2MixtureLev;
            result.eng3MixtureLev = param.eng3MixtureLev;
            result.eng4MixtureLev = param.eng4MixtureLev;

            result.eng2PropellerLev = param.eng2PropellerLev;
            result.eng3PropellerLev = param.eng3PropellerLev;
            result.eng4PropellerLev = param.eng4PropellerLev;

            result.eng1ExGasTemp = param.eng1ExGasTemp;
            result.eng2ExGasTemp = param.eng2ExGasTemp;
            result.eng3ExGasTemp = param.eng3ExGasTemp;
            result.eng4ExGasTemp = param.eng4ExGasTemp;

            result.eng3Starter = param.eng3Starter;
            result.eng4Starter = param.eng4Starter;
            result.eng2Starter = param.eng2Starter;

            result.eng1OilTemp = param.eng1OilTemp;
            result.eng2OilTemp = param.eng2OilTemp;
            result.eng3OilTemp = param.eng3OilTemp;
            result.eng4OilTemp = param.eng4OilTemp;

            result.eng1Gen = param.eng1Gen;
            result.eng2Gen = param.eng2Gen;
            result.eng3Gen = param.eng3Gen;
            result.eng4Gen = param.eng4Gen;

            result.eng1FP = param.eng1FP;
            result.eng2FP = param.eng2FP;
            result.eng3FP = param.eng3FP;
            result.eng4FP = param.eng4FP;
            result.eng1Cowl = param.eng1Cowl;
            result.eng2Cowl = param.eng2Cowl;
            result.eng3Cowl = param.eng3Cowl;
            result.eng4Cowl = param.eng4Cowl;
            result.eng1Primer = param.eng1Primer;
            result.eng2Primer = param.eng2Primer;
            result.eng3Primer = param.eng3Primer;
            result.eng4Primer = param.eng4Primer;
            result.eng1Manif = param.eng1Manif;
            result.eng2Manif = param.eng2Manif;
            result.eng3Manif = param.eng3Manif;
            result.eng4Manif = param.eng4Manif;
            result.eng1AlternateAir = param.eng1AlternateAir;
            result.eng2AlternateAir = param.eng2AlternateAir;
            result.eng3AlternateAir = param.eng3AlternateAir;
            result.eng4AlternateAir = param.eng4AlternateAir;
            result.eng1Coolant = param.eng1Coolant;
            result.eng2Coolant = param.eng2Coolant;
            result.eng3Coolant = param.eng3Coolant;
            result.eng4Coolant = param.eng4Coolant;
            result.eng1InletTemp = param.eng1InletTemp;
            result.eng2InletTemp = param.eng2InletTemp;
            result.eng3InletTemp = param.eng3InletTemp;
            result.eng4InletTemp = param.eng4InletTemp;
            result.eng1CylTemp = param.eng1CylTemp;
            result.eng2CylTemp = param.eng2CylTemp;
            result.eng3CylTemp = param.eng3CylTemp;
            result.eng4CylTemp = param.eng4CylTemp;
            result.eng1RadTemp = param.eng1RadTemp;
            result.eng2RadTemp = param.eng2RadTemp;
            result.eng3RadTemp = param.eng3RadTemp;
            result.eng4RadTemp = param.eng4RadTemp;
            result.eng1FuelFlow = param.eng1FuelFlow;
            result.eng2FuelFlow = param.eng2FuelFlow;
            result.eng3FuelFlow = param.eng3FuelFlow;
            result.eng4FuelFlow = param.eng4FuelFlow;
            result.eng1CarbTemp = param.eng1CarbTemp;
            result.eng2CarbTemp = param.eng2CarbTemp;
            result.eng3CarbTemp = param.eng3CarbTemp;
            result.eng4CarbTemp = param.eng4CarbTemp;
            result.eng1MixRatio = param.eng1MixRatio;
            result.eng2MixRatio = param.eng2MixRatio;
            result.eng3MixRatio = param.eng3MixRatio;
            result.eng4MixRatio = param.eng4MixRatio;
            result.eng1N1Correct = param.eng1N1Correct;
            result.eng2N1Correct = param.eng2N1Correct;
            result.eng3N1Correct = param.eng3N1Correct;
            result.eng4N1Correct = param.eng4N1Correct;
            result.eng1N2Correct = param.eng1N2Correct;
            result.eng2N2Correct = param.eng2N2Correct;
            result.eng3N2Correct = param.eng3N2Correct;
            result.eng4N2Correct = param.eng4N2Correct;
            result.eng1FFCorrect = param.eng1FFCorrect;
            result.eng2FFCorrect = param.eng2FFCorrect;
            result.eng3FFCorrect = param.eng3FFCorrect;
            result.eng4FFCorrect = param.eng4FFCorrect;
            result.eng1MaxTorque = param.eng1MaxTorque;
            result.eng2MaxTorque = param.eng2MaxTorque;
            result.eng3MaxTorque = param.eng3MaxTorque;
            result.eng4MaxTorque = param.eng4MaxTorque;
            result.eng1PressRatio = param.eng1PressRatio;
            result.eng2PressRatio = param.eng2PressRatio;
            result.eng3PressRatio = param.eng3PressRatio;
            result.eng4PressRatio = param.eng4PressRatio;
            result.eng1ITT = param.eng1ITT;
            result.eng2ITT = param.eng2ITT;
            result.eng3ITT = param.eng3ITT;
            result.eng4ITT = param.eng4ITT;
            result.eng1OnFire = param.eng1OnFire;
            result.eng2OnFire = param.eng2OnFire;
            result.eng3OnFire = param.eng3OnFire;
            result.eng4OnFire = param.eng4OnFire;

            result.wingflex1 = param.wingflex1;
            result.wingflex2 = param.wingflex2;

            result.fuelCenterqty = param.fuelCenterqty;
            result.fuelCenter2qty = param.fuelCenter2qty;
            result.fuelCenter3qty = param.fuelCenter3qty;
            result.fuelLeftMainqty = param.fuelLeftMainqty;
            result.fuelLeftAuxqty = param.fuelLeftAuxqty;
            result.fuelLeftTipqty = param.fuelLeftTipqty;
            result.fuelRightMainqty = param.fuelRightMainqty;
            result.fuelRightAuxqty = param.fuelRightAuxqty;
            result.fuelRightTipqty = param.fuelRightTipqty;
            result.fuelExternal1qty = param.fuelExternal1qty;
            result.fuelExternal2qty = param.fuelExternal2qty;

            result.velocityBodyZ = param.velocityBodyZ;
            result.velocityBodyX = param.velocityBodyX;
            result.velocityBodyY = param.velocityBodyY;

            result.velocityWorldZ = param.velocityWorldZ;
            result.velocityWorldX = param.velocityWorldX;
            result.velocityWorldY = param.velocityWorldY;

            result.accelerationWorldZ = param.accelerationWorldZ;
            result.accelerationWorldX = param.accelerationWorldX;
            result.accelerationWorldY = param.accelerationWorldY;

            result.accelerationBodyZ = param.accelerationBodyZ;
            result.accelerationBodyX = param.accelerationBodyX;
            result.accelerationBodyY = param.accelerationBodyY;

            result.rotVelBodyZ = param.rotVelBodyZ;
            result.rotVelBodyX = param.rotVelBodyX;
            result.rotVelBodyY = param.rotVelBodyY;

            result.truespeed = param.truespeed;
            result.verticalspeed = param.verticalspeed;

            // The control-surface fields are written again with the same scaling. RUDDERPOSITION
            // set here does not survive, because it is replaced by the tail pedal further down.
            result.YOKEXPOSITION = param.YOKEXPOSITION;
            result.YOKEYPOSITION = param.YOKEYPOSITION * 2.0;
            result.AILERONPOSITION = param.AILERONPOSITION;
            result.RUDDERPOSITION = param.RUDDERPOSITION;
            result.ELEVATORPOSITION = param.ELEVATORPOSITION * 2.0;
            result.ELEVTRIMPOSITION = param.ELEVTRIMPOSITION;
            result.RUDDERPEDALPOSITION = param.RUDDERPEDALPOSITION;

            long nowTicks, ticksPerSecond;
            // Like the other converter, this updates lastConvertTicks, lastLatitude and lastLongitude
            // as a side effect. Converting one sample therefore changes state that the next
            // conversion from either method reads or overwrites.
            ticksPerSecond = Stopwatch.Frequency;
            // The timestamp, latitude and longitude are stored the same way as in
            // ConvertToOrniAircraftFormat, so both methods keep the shared fields in the same
            // form.
            nowTicks = Stopwatch.GetTimestamp();
            lastConvertTicks = nowTicks;
            result.latitude = lastLatitude = param.latitude;
            result.longitude = lastLongitude = param.longitude;
            // The same playAltitudeOffset offset is added as in the other converter, so both formats
            // replay at the same shifted height.
            result.altitude = param.altitude + playAltitudeOffset;

            // Rotor governor and clutch switch states are copied as recorded.
            result.rotorGovSwitch = param.rotorGovSwitch;
            result.rotorClutchSwitch = param.rotorClutchSwitch;

            // Same landGear rule as the other converter. With gearOverride at 0.0, landGear
            // becomes false and the legs below go to 0. With 1.0, landGear becomes true and the
            // legs go to 100. The flag and the leg positions therefore agree whenever the gear is
            // forced.
            result.landGear = gearOverride == (-1.0) ? param.landGear : gearOverride == 1.0;

            // Gear extension follows gearOverride as well. Exactly 1.0 sets all three legs to
            // 100, exactly 0.0 sets them to 0, and any other value, -1.0 included, copies the
            // recorded leg positions. A value other than -1, 0 or 1 gives landGear false while the
            // leg positions still come from the recording.
            if (gearOverride != 1.0)
            {
                // This branch is reached only when gearOverride is not exactly 1.0. The inner test
                // then separates a forced-up 0.0 from every other value, and every other value
                // keeps the recorded legs.
                if (gearOverride != 0.0)
                {
                    result.GearCenter = param.GearCenter;
                    result.GearRight = param.GearRight;
                    result.GearLeft = param.GearLeft;
                }
                else
                {
                    result.GearCenter = 0.0;
                    result.GearRight = 0.0;
                    result.GearLeft = 0.0;
                }
            }
            else
            {
                // Forced-down gear puts all three legs at 100.0, regardless of the recorded
                // positions.
                result.GearCenter = 100.0;
                result.GearRight = 100.0;
                result.GearLeft = 100.0;
            }

            // Collective, master battery, alternator, fuel pump switch and the two trim
            // percentages are copied unchanged.
            result.coll = param.coll;
            result.eMastBat = param.eMastBat;
            result.eAlter = param.eAlter;
            result.eFuelPumpSwitch = param.eFuelPumpSwitch;
            result.rLongTrimPct = param.rLongTrimPct;
            result.rLatTrimPct = param.rLatTrimPct;
            result.rTailRPedal = param.rTailRPedal;
            // The tail pedal replaces the rudder value written earlier, so this line must stay
            // after those copies or the plain rudder copy would win. For example, with a recorded
            // RUDDERPOSITION of 0.2 and an rTailRPedal of -0.4, the result holds -0.4 in both
            // fields.
            result.RUDDERPOSITION = param.rTailRPedal;
            // The four magneto values are copied as recorded.
            result.leftMagneto1 = param.leftMagneto1;
            result.leftMagneto2 = param.leftMagneto2;
            result.rightMagneto1 = param.rightMagneto1;
            result.rightMagneto2 = param.rightMagneto2;
            // isRHEnabled is always 1.0 in a helicopter sample, whatever the recording holds.
            result.isRHEnabled = 1.0;

            // The recorded channels Fthr2 through Fthr13 map in order onto twelve named fields,
            // starting with LCX and ending with CARGO_L. The order is positional. Shifting one
            // channel moves every later field, so the channel numbers and target names must stay
            // matched pairwise.
            result.LCX = param.Fthr2;
            result.LCY = param.Fthr3;
            result.CTT = param.Fthr4;
            result.PDL = param.Fthr5;
            result.MAIN1 = param.Fthr6;
            result.MAIN2 = param.Fthr7;
            result.COCKPIT_R = param.Fthr8;
            result.COCKPIT_L = param.Fthr9;
            result.PAX_R = param.Fthr10;
            result.PAX_L = param.Fthr11;
            result.CARGO_R = param.Fthr12;
            result.CARGO_L = param.Fthr13;

            // The helicopter struct is returned by value. The shared instance fields now hold this
            // sample's timestamp, latitude and longitude.
            return result;
        }

    }

}
