/*
 * Converts one recorded flight sample into one of three replay layouts: a larger format for a
 * specific aircraft, a default aircraft format, and a small test format with only body velocity
 * and position. Most values are copied field by field. A few are derived: wheel RPM and
 * gear-on-ground flags come from IsSimOnGround, yoke Y and elevator positions are doubled,
 * altitude is shifted by playAltitudeOffset, and gear state follows gearOverride. All three
 * conversions also write lastLatitude and lastLongitude on the engine, and the two larger ones
 * also write lastConvertTicks. Changing playAltitudeOffset or gearOverride between calls therefore
 * changes every sample converted after that point.
 */
using Microsoft.FlightSimulator.SimConnect;
using System.Diagnostics;
using static SimEnvConnEngine.RecordFlightInfo;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Builds one replay sample for this aircraft format from one recorded sample. The recorded
        /// struct is only read. Besides filling the result, each call overwrites lastConvertTicks,
        /// lastLatitude and lastLongitude, so the last converted sample leaves its coordinates and
        /// counter value on the engine.
        /// </summary>
        public RecordFlightInfoStructFenixAircraft ConvertToFenixAircraftFormat(RecordFlightInfoStruct asset)
        {
            // The result starts from its default state. Any field this method never assigns keeps
            // that default, and the caller's recorded sample is only read.
            RecordFlightInfoStructFenixAircraft aircraft = new RecordFlightInfoStructFenixAircraft();
            // The wheel fields are derived from the ground flag rather than copied. Airborne
            // samples get 0 for all three wheel RPMs and 0 for isgearonground. Samples on the
            // ground get 10000 and 1.
            if (asset.IsSimOnGround == false)
            {
                aircraft.rightWheelRpm = 0;
                aircraft.leftWheelRpm = 0;
                aircraft.centerWheelRpm = 0;
                aircraft.isgearonground = 0;
            }
            else
            {
                // Every on-ground sample gets the same RPM value whatever the recorded ground
                // speed. A taxiing sample and a parked sample both produce 10000 on each wheel.
                aircraft.rightWheelRpm = 10000;
                aircraft.leftWheelRpm = 10000;
                aircraft.centerWheelRpm = 10000;
                aircraft.isgearonground = 1;
            }
            // From here on, most fields are straight copies with no scaling or range check. Values
            // that were out of range when recorded reach the replay unchanged.
            aircraft.ADF1 = asset.ADF1;
            aircraft.ADF2 = asset.ADF2;
            aircraft.ADFEXT1 = asset.ADFEXT1;
            // Yoke Y is doubled here, while yoke X stays as recorded. For example, a recorded 0.25
            // becomes 0.5 and a recorded -0.4 becomes -0.8. Nothing clamps the doubled value, so
            // any recorded value past half the range comes out past full range.
            aircraft.YOKEYPOSITION = asset.YOKEYPOSITION*2;
            aircraft.YOKEXPOSITION = asset.YOKEXPOSITION;
            aircraft.RUDDERPEDALPOSITION = asset.RUDDERPEDALPOSITION;
            aircraft.RUDDERPOSITION = asset.RUDDERPOSITION;
            // Elevator position gets the same doubling as yoke Y. A recorded 0.1 replays as 0.2.
            // Aileron, rudder, rudder pedal and elevator trim are not scaled.
            aircraft.ELEVATORPOSITION = asset.ELEVATORPOSITION*2;
            aircraft.AILERONPOSITION = asset.AILERONPOSITION;
            aircraft.ELEVTRIMPOSITION = asset.ELEVTRIMPOSITION;
            // The attitude angles pitch, bank and heading are copied in whatever unit the
            // recording stored them in. No conversion happens here.
            aircraft.pitch = asset.pitch;
            aircraft.bank = asset.bank;
            aircraft.heading = asset.heading;
            aircraft.parkingBrakes = asset.parkingBrakes;
            aircraft.spoilerLevPercent = asset.spoilerLevPercent; 
            // The per-tank fuel values are copied one tank at a time. The separate qty fields for
            // the same tanks are copied further down.
            aircraft.fuelCenter1 = asset.fuelCenter1;
            aircraft.fuelCenter2 = asset.fuelCenter2;
            aircraft.fuelCenter3 = asset.fuelCenter3;
            aircraft.fuelLeftMain = asset.fuelLeftMain;
            aircraft.fuelLeftAux = asset.fuelLeftAux;
            aircraft.fuelLeftTip = asset.fuelLeftTip;
            aircraft.fuelRightMain = asset.fuelRightMain;
            aircraft.fuelRightAux = asset.fuelRightAux;
            aircraft.fuelRightTip = asset.fuelRightTip;
            aircraft.fuelExternal1 = asset.fuelExternal1;
            aircraft.fuelExternal2 = asset.fuelExternal2;
            // title is copied as it stands. Nothing here checks it or maps it to a different
            // aircraft.
            aircraft.title = asset.title;
            aircraft.flapsPerc = asset.flapsPerc;
            // The ground flag is copied as well as being used above for the wheel values, so both
            // forms reach the replay.
            aircraft.IsSimOnGround = asset.IsSimOnGround;
            // Smoke is set to false on every sample. Nothing from the recording is read for it.
            aircraft.SmokeEnabled = false;
            // The four exit values are copied by index without change.
            aircraft.Exit1 = asset.Exit1;
            aircraft.Exit2 = asset.Exit2;
            aircraft.Exit3 = asset.Exit3;
            aircraft.Exit4 = asset.Exit4;
            aircraft.flapsIndex = asset.flapsIndex;
            aircraft.spoilerArmed = asset.spoilerArmed;
            aircraft.ADF1 = asset.ADF1;
            aircraft.ADF2 = asset.ADF2;
            aircraft.ADFEXT1 = asset.ADFEXT1;
            aircraft.ADFEXT2 = asset.ADFEXT2;
            // The transponder value and the three marker values are copied without change.
            aircraft.XNPDR = asset.XNPDR;
            aircraft.InnerMarker = asset.InnerMarker;
            aircraft.MiddleMarker = asset.MiddleMarker;
            aircraft.OuterMarker = asset.OuterMarker;
            // The active and standby COM and NAV frequencies, plus both OBS values, are copied in
            // the recorded encoding with no conversion.
            aircraft.COM1 = asset.COM1;
            aircraft.COM2 = asset.COM2;
            aircraft.COMSTANDBY1 = asset.COMSTANDBY1;
            aircraft.COMSTANDBY2 = asset.COMSTANDBY2;
            aircraft.NAV1 = asset.NAV1;
            aircraft.NAV2 = asset.NAV2;
            aircraft.NAVSTANDBY1 = asset.NAVSTANDBY1;
            aircraft.NAVSTANDBY2 = asset.NAVSTANDBY2;
            aircraft.OBS1 = asset.OBS1;
            aircraft.OBS2 = asset.OBS2;
            aircraft.CONCORDENOSE = asset.CONCORDENOSE;
            // Each light state is copied individually. A light left out of this list keeps its
            // default in the result.
            aircraft.LStrobe = asset.LStrobe;
            aircraft.LPanel = asset.LPanel;
            aircraft.LLanding = asset.LLanding;
            aircraft.LTaxi = asset.LTaxi;
            aircraft.LBeacon = asset.LBeacon;
            aircraft.LNav = asset.LNav;
            aircraft.LLogo = asset.LLogo;
            aircraft.LWing = asset.LWing;
            aircraft.LReco = asset.LReco;
            aircraft.LCabin = asset.LCabin;
            // These engine fields carry no index. The numbered eng2 to eng4 fields for the same
            // controls follow below.
            aircraft.engPropellerLev = asset.engPropellerLev;
            aircraft.engMixtureLev = asset.engMixtureLev;
            aircraft.propRPM = asset.propRPM;
            aircraft.engComb = asset.engComb;
            aircraft.engStarter = asset.engStarter;
            aircraft.engGen = asset.engGen;
            // Per-engine values are copied for four engine slots, 1 to 4, every time. A
            // single-engine recording still fills the slots for engines 2 to 4 with whatever it
            // stored.
            aircraft.eng1ThrottleP = asset.eng1ThrottleP;
            aircraft.eng2ThrottleP = asset.eng2ThrottleP;
            aircraft.eng3ThrottleP = asset.eng3ThrottleP;
            aircraft.eng4ThrottleP = asset.eng4ThrottleP;
            aircraft.eng1TurbEngN1 = asset.eng1TurbEngN1;
            aircraft.eng2TurbEngN1 = asset.eng2TurbEngN1;
            aircraft.eng3TurbEngN1 = asset.eng3TurbEngN1;
            aircraft.eng4TurbEngN1 = asset.eng4TurbEngN1;
            aircraft.eng1TurbEngN2 = asset.eng1TurbEngN2;
            aircraft.eng2TurbEngN2 = asset.eng2TurbEngN2;
            aircraft.eng3TurbEngN2 = asset.eng3TurbEngN2;
            aircraft.eng4TurbEngN2 = asset.eng4TurbEngN2;
            aircraft.eng2Comb = asset.eng2Comb;
            aircraft.eng3Comb = asset.eng3Comb;
            aircraft.eng4Comb = asset.eng4Comb;
            aircraft.eng2MixtureLev = asset.eng2MixtureLev;
            aircraft.eng3MixtureLev = asset.eng3MixtureLev;
            aircraft.eng4MixtureLev = asset.eng4MixtureLev;
            aircraft.eng2PropellerLev = asset.eng2PropellerLev;
            aircraft.eng3PropellerLev = asset.eng3PropellerLev;
            aircraft.eng4PropellerLev = asset.eng4PropellerLev;
            // Exhaust, oil, coolant, inlet, cylinder, radiator and carburettor temperatures are
            // all copied without unit conversion.
            aircraft.eng1ExGasTemp = asset.eng1ExGasTemp;
            aircraft.eng2ExGasTemp = asset.eng2ExGasTemp;
            aircraft.eng3ExGasTemp = asset.eng3ExGasTemp;
            aircraft.eng4ExGasTemp = asset.eng4ExGasTemp;
            aircraft.eng3Starter = asset.eng3Starter;
            aircraft.eng4Starter = asset.eng4Starter;
            aircraft.eng2Starter = asset.eng2Starter;
            aircraft.eng1OilTemp = asset.eng1OilTemp;
            aircraft.eng2OilTemp = asset.eng2OilTemp;
            aircraft.eng3OilTemp = asset.eng3OilTemp;
            aircraft.eng4OilTemp = asset.eng4OilTemp;
            aircraft.eng1Gen = asset.eng1Gen;
            aircraft.eng2Gen = asset.eng2Gen;
            aircraft.eng3Gen = asset.eng3Gen;
            aircraft.eng4Gen = asset.eng4Gen;
            aircraft.eng1FP = asset.eng1FP;
            aircraft.eng2FP = asset.eng2FP;
            aircraft.eng3FP = asset.eng3FP;
            aircraft.eng4FP = asset.eng4FP;
            aircraft.eng1Cowl = asset.eng1Cowl;
            aircraft.eng2Cowl = asset.eng2Cowl;
            aircraft.eng3Cowl = asset.eng3Cowl;
            aircraft.eng4Cowl = asset.eng4Cowl;
            aircraft.eng1Primer = asset.eng1Primer;
            aircraft.eng2Primer = asset.eng2Primer;
            aircraft.eng3Primer = asset.eng3Primer;
            aircraft.eng4Primer = asset.eng4Primer;
            aircraft.eng1Manif = asset.eng1Manif;
            aircraft.eng2Manif = asset.eng2Manif;
            aircraft.eng3Manif = asset.eng3Manif;
            aircraft.eng4Manif = asset.eng4Manif;
            aircraft.eng1AlternateAir = asset.eng1AlternateAir;
            aircraft.eng2AlternateAir = asset.eng2AlternateAir;
            aircraft.eng3AlternateAir = asset.eng3AlternateAir;
            aircraft.eng4AlternateAir = asset.eng4AlternateAir;
            aircraft.eng1Coolant = asset.eng1Coolant;
            aircraft.eng2Coolant = asset.eng2Coolant;
            aircraft.eng3Coolant = asset.eng3Coolant;
            aircraft.eng4Coolant = asset.eng4Coolant;
            aircraft.eng1InletTemp = asset.eng1InletTemp;
            aircraft.eng2InletTemp = asset.eng2InletTemp;
            aircraft.eng3InletTemp = asset.eng3InletTemp;
            aircraft.eng4InletTemp = asset.eng4InletTemp;
            aircraft.eng1CylTemp = asset.eng1CylTemp;
            aircraft.eng2CylTemp = asset.eng2CylTemp;
            aircraft.eng3CylTemp = asset.eng3CylTemp;
            aircraft.eng4CylTemp = asset.eng4CylTemp;
            aircraft.eng1RadTemp = asset.eng1RadTemp;
            aircraft.eng2RadTemp = asset.eng2RadTemp;
            aircraft.eng3RadTemp = asset.eng3RadTemp;
            aircraft.eng4RadTemp = asset.eng4RadTemp;
            aircraft.eng1FuelFlow = asset.eng1FuelFlow;
            aircraft.eng2FuelFlow = asset.eng2FuelFlow;
            aircraft.eng3FuelFlow = asset.eng3FuelFlow;
            aircraft.eng4FuelFlow = asset.eng4FuelFlow;
            aircraft.eng1CarbTemp = asset.eng1CarbTemp;
            aircraft.eng2CarbTemp = asset.eng2CarbTemp;
            aircraft.eng3CarbTemp = asset.eng3CarbTemp;
            aircraft.eng4CarbTemp = asset.eng4CarbTemp;
            aircraft.eng1MixRatio = asset.eng1MixRatio;
            aircraft.eng2MixRatio = asset.eng2MixRatio;
            aircraft.eng3MixRatio = asset.eng3MixRatio;
            aircraft.eng4MixRatio = asset.eng4MixRatio;
            // The corrected N1, N2 and fuel-flow values are copied as recorded. They are not
            // recomputed from the raw N1 and N2 copied above.
            aircraft.eng1N1Correct = asset.eng1N1Correct;
            aircraft.eng2N1Correct = asset.eng2N1Correct;
            aircraft.eng3N1Correct = asset.eng3N1Correct;
            aircraft.eng4N1Correct = asset.eng4N1Correct;
            aircraft.eng1N2Correct = asset.eng1N2Correct;
            aircraft.eng2N2Correct = asset.eng2N2Correct;
            aircraft.eng3N2Correct = asset.eng3N2Correct;
            aircraft.eng4N2Correct = asset.eng4N2Correct;
            aircraft.eng1FFCorrect = asset.eng1FFCorrect;
            aircraft.eng2FFCorrect = asset.eng2FFCorrect;
            aircraft.eng3FFCorrect = asset.eng3FFCorrect;
            aircraft.eng4FFCorrect = asset.eng4FFCorrect;
            aircraft.eng1MaxTorque = asset.eng1MaxTorque;
            aircraft.eng2MaxTorque = asset.eng2MaxTorque;
            aircraft.eng3MaxTorque = asset.eng3MaxTorque;
            aircraft.eng4MaxTorque = asset.eng4MaxTorque;
            aircraft.eng1PressRatio = asset.eng1PressRatio;
            aircraft.eng2PressRatio = asset.eng2PressRatio;
            aircraft.eng3PressRatio = asset.eng3PressRatio;
            aircraft.eng4PressRatio = asset.eng4PressRatio;
            aircraft.eng1ITT = asset.eng1ITT;
            aircraft.eng2ITT = asset.eng2ITT;
            aircraft.eng3ITT = asset.eng3ITT;
            aircraft.eng4ITT = asset.eng4ITT;
            // Fire state is copied per engine, so a recorded fire replays as a fire.
            aircraft.eng1OnFire = asset.eng1OnFire;
            aircraft.eng2OnFire = asset.eng2OnFire;
            aircraft.eng3OnFire = asset.eng3OnFire;
            aircraft.eng4OnFire = asset.eng4OnFire;
            aircraft.wingflex1 = asset.wingflex1;
            aircraft.wingflex2 = asset.wingflex2;
            // The tank quantities are copied separately from the tank values above. No consistency
            // is enforced between the two sets.
            aircraft.fuelCenterqty = asset.fuelCenterqty;
            aircraft.fuelCenter2qty = asset.fuelCenter2qty;
            aircraft.fuelCenter3qty = asset.fuelCenter3qty;
            aircraft.fuelLeftMainqty = asset.fuelLeftMainqty;
            aircraft.fuelLeftAuxqty = asset.fuelLeftAuxqty;
            aircraft.fuelLeftTipqty = asset.fuelLeftTipqty;
            aircraft.fuelRightMainqty = asset.fuelRightMainqty;
            aircraft.fuelRightAuxqty = asset.fuelRightAuxqty;
            aircraft.fuelRightTipqty = asset.fuelRightTipqty;
            aircraft.fuelExternal1qty = asset.fuelExternal1qty;
            aircraft.fuelExternal2qty = asset.fuelExternal2qty;
            // Body-frame and world-frame linear velocities are copied unchanged. This conversion
            // does not read the acceleration fields that the default conversion copies.
            aircraft.velocityBodyZ = asset.velocityBodyZ;
            aircraft.velocityBodyX = asset.velocityBodyX;
            aircraft.velocityBodyY = asset.velocityBodyY;
            aircraft.velocityWorldZ = asset.velocityWorldZ;
            aircraft.velocityWorldX = asset.velocityWorldX;
            aircraft.velocityWorldY = asset.velocityWorldY;
            // The body rotation rates, true speed and vertical speed are copied without scaling.
            aircraft.rotVelBodyZ = asset.rotVelBodyZ;
            aircraft.rotVelBodyX = asset.rotVelBodyX;
            aircraft.rotVelBodyY = asset.rotVelBodyY;
            aircraft.truespeed = asset.truespeed;
            aircraft.verticalspeed = asset.verticalspeed;
            // These control-surface assignments produce the same values as the ones near the top.
            // Yoke Y and elevator come out doubled again from the recorded value, not from the
            // already-doubled result.
            aircraft.YOKEXPOSITION = asset.YOKEXPOSITION;
            aircraft.YOKEYPOSITION = asset.YOKEYPOSITION*2;
            aircraft.AILERONPOSITION = asset.AILERONPOSITION;
            aircraft.RUDDERPOSITION = asset.RUDDERPOSITION;
            aircraft.ELEVATORPOSITION = asset.ELEVATORPOSITION*2;
            aircraft.ELEVTRIMPOSITION = asset.ELEVTRIMPOSITION;
            aircraft.RUDDERPEDALPOSITION = asset.RUDDERPEDALPOSITION;
            

            // Both counters are read from Stopwatch. The frequency is read before the timestamp,
            // and only the timestamp is kept. qpc3 is dropped once the method
            // returns.
            long qpc2;
            long qpc3;
            qpc3 = Stopwatch.Frequency;
            qpc2 = Stopwatch.GetTimestamp();
            // lastConvertTicks holds a raw Stopwatch tick count, not seconds. To get elapsed time,
            // divide the difference between two readings by Stopwatch.Frequency. For example, with
            // a frequency of 10,000,000, a difference of 5,000,000 is half a second.
            lastConvertTicks = qpc2;

            // The chained assignment also saves the coordinates in lastLatitude and lastLongitude.
            // Code reading those fields after a call sees the position of the last converted
            // sample, whichever format produced it.
            aircraft.latitude = lastLatitude = asset.latitude;
            aircraft.longitude = lastLongitude = asset.longitude;

            // The recorded altitude is shifted by playAltitudeOffset on every sample. For example, a
            // recorded 1000 with an offset of 50 replays at 1050; a zero offset leaves it as
            // recorded.
            aircraft.altitude = asset.altitude + playAltitudeOffset;
            // The two rotor switch values are copied unchanged.
            aircraft.rotorGovSwitch= asset.rotorGovSwitch;
            aircraft.rotorClutchSwitch= asset.rotorClutchSwitch;
            // Gear override. When gearOverride is -1, the recorded gear state passes through.
            // When it is 1, the gear is forced to true. Any other value, 0 included, forces it to
            // false.
            aircraft.landGear = gearOverride == -1 ? asset.landGear : gearOverride == 1;
            // The three recorded gear positions travel in the fields fuelRightTip2, fuelRightTip3
            // and fuelRightTip4, in the order center, right, left. Here they are always copied as
            // recorded. Unlike the default conversion, gearOverride does not change them.
            aircraft.fuelRightTip2 = asset.GearCenter;
            aircraft.fuelRightTip3 = asset.GearRight;
            aircraft.fuelRightTip4 = asset.GearLeft;
            // Fthr1 through Fthr61 are copied by index without change.
            aircraft.Fthr1 = asset.Fthr1;
            aircraft.Fthr2 = asset.Fthr2;
            aircraft.Fthr1 = asset.Fthr1;
            aircraft.Fthr2 = asset.Fthr2;
            aircraft.Fthr3 = asset.Fthr3;
            aircraft.Fthr4 = asset.Fthr4;
            aircraft.Fthr5 = asset.Fthr5;
            aircraft.Fthr6 = asset.Fthr6;
            aircraft.Fthr7 = asset.Fthr7;
            aircraft.Fthr8 = asset.Fthr8;
            aircraft.Fthr9 = asset.Fthr9;
            aircraft.Fthr10 = asset.Fthr10;
            aircraft.Fthr11 = asset.Fthr11;
            aircraft.Fthr12 = asset.Fthr12;
            aircraft.Fthr13 = asset.Fthr13;
            aircraft.Fthr14 = asset.Fthr14;
            aircraft.Fthr15 = asset.Fthr15;
            aircraft.Fthr16 = asset.Fthr16;
            aircraft.Fthr17 = asset.Fthr17;
            aircraft.Fthr18 = asset.Fthr18;
            aircraft.Fthr19 = asset.Fthr19;
            aircraft.Fthr20 = asset.Fthr20;
            aircraft.Fthr21 = asset.Fthr21;
            aircraft.Fthr22 = asset.Fthr22;
            aircraft.Fthr23 = asset.Fthr23;
            aircraft.Fthr24 = asset.Fthr24;
            aircraft.Fthr25 = asset.Fthr25;
            aircraft.Fthr26 = asset.Fthr26;
            aircraft.Fthr27 = asset.Fthr27;
            aircraft.Fthr28 = asset.Fthr28;
            aircraft.Fthr29 = asset.Fthr29;
            aircraft.Fthr30 = asset.Fthr30;
            aircraft.Fthr31 = asset.Fthr31;
            aircraft.Fthr32 = asset.Fthr32;
            aircraft.Fthr33 = asset.Fthr33;
            aircraft.Fthr34 = asset.Fthr34;
            aircraft.Fthr35 = asset.Fthr35;
            aircraft.Fthr36 = asset.Fthr36;
            aircraft.Fthr37 = asset.Fthr37;
            aircraft.Fthr38 = asset.Fthr38;
            aircraft.Fthr39 = asset.Fthr39;
            aircraft.Fthr40 = asset.Fthr40;
            aircraft.Fthr41 = asset.Fthr41;
            aircraft.Fthr42 = asset.Fthr42;
            aircraft.Fthr43 = asset.Fthr43;
            aircraft.Fthr44 = asset.Fthr44;
            aircraft.Fthr45 = asset.Fthr45;
            aircraft.Fthr46 = asset.Fthr46;
            aircraft.Fthr47 = asset.Fthr47;
            aircraft.Fthr48 = asset.Fthr48;
            aircraft.Fthr49 = asset.Fthr49;
            aircraft.Fthr50 = asset.Fthr50;
            aircraft.Fthr51 = asset.Fthr51;
            aircraft.Fthr52 = asset.Fthr52;
            aircraft.Fthr53 = asset.Fthr53;
            aircraft.Fthr54 = asset.Fthr54;
            aircraft.Fthr55 = asset.Fthr55;
            aircraft.Fthr56 = asset.Fthr56;
            aircraft.Fthr57 = asset.Fthr57;
            aircraft.Fthr58 = asset.Fthr58;
            aircraft.Fthr59 = asset.Fthr59;
            aircraft.Fthr60 = asset.Fthr60;
            aircraft.Fthr61 = asset.Fthr61;
            // The result is returned, and the engine now holds this sample's coordinates and
            // timestamp. Two calls in a row leave only the second sample's values.
            return aircraft;
        }

        /// <summary>
        /// Minimal format containing body velocity and position only. The altitude is copied
        /// without the playAltitudeOffset shift, so this output sits at a different height from the other
        /// two formats whenever the offset is not zero.
        /// </summary>
        public RecordFlightInfoStructTest ConvertToDefaultAircraftFormatTest(RecordFlightInfoStruct def)
        {
            // Only six values are filled here. Unlike the other two conversions, this one does not
            // update lastConvertTicks, although it does update lastLatitude and lastLongitude.
            return new RecordFlightInfoStructTest()
            {
                velocityBodyZ = def.velocityBodyZ,
                velocityBodyX = def.velocityBodyX,
                velocityBodyY = def.velocityBodyY,
                latitude = lastLatitude = def.latitude,
                longitude = lastLongitude = def.longitude,
                altitude = def.altitude
            };
        }

        /// <summary>
        /// Builds the default aircraft format from one recorded sample. It mostly mirrors the Fenix
        /// conversion, with a few differences. It also copies airspeed and the six acceleration
        /// components. It does not copy the Fthr fields. It sets the three gear positions according
        /// to gearOverride.
        /// </summary>
        public RecordFlightInfoStructDefaultAircraft ConvertToDefaultAircraftFormat(RecordFlightInfoStruct v)
        {
            RecordFlightInfoStructDefaultAircraft ds = new RecordFlightInfoStructDefaultAircraft();
            // The raw airspeed is written to two result fields, airspeedraw and aidesideredspeed,
            // so both hold the same number.
            ds.airspeedraw = v.airspeedraw;
            ds.aidesideredspeed = v.airspeedraw;
            // The ground logic matches the Fenix conversion with its branches swapped. On the
            // ground gives 10000 RPM and isgearonground 1. Airborne gives 0 and 0.
            if (v.IsSimOnGround)
            {
                ds.rightWheelRpm = 10000;
                ds.leftWheelRpm = 10000;
                ds.centerWheelRpm = 10000;
                ds.isgearonground = 1;
            }
            else
            {
                ds.rightWheelRpm = 0;
                ds.leftWheelRpm = 0;
                ds.centerWheelRpm = 0;
                ds.isgearonground = 0;
            }
            ds.ADF1 = v.ADF1;
            ds.ADF2 = v.ADF2;
            ds.ADFEXT1 = v.ADFEXT1;
            ds.RUDDERPEDALPOSITION = v.RUDDERPEDALPOSITION;
            ds.RUDDERPOSITION = v.RUDDERPOSITION;
            // Elevator is doubled, for example 0.15 becomes 0.3. Yoke Y is not set at this point
            // and is first assigned, also doubled, further down.
            ds.ELEVATORPOSITION = v.ELEVATORPOSITION*2;
            ds.AILERONPOSITION = v.AILERONPOSITION;
            ds.ELEVTRIMPOSITION = v.ELEVTRIMPOSITION;
            ds.pitch = v.pitch;
            ds.bank = v.bank;
            ds.heading = v.heading;
            ds.parkingBrakes = v.parkingBrakes;
            ds.spoilerLevPercent = v.spoilerLevPercent; 
            ds.fuelCenter1 = v.fuelCenter1;
            ds.fuelCenter2 = v.fuelCenter2;
            ds.fuelCenter3 = v.fuelCenter3;
            ds.fuelLeftMain = v.fuelLeftMain;
            ds.fuelLeftAux = v.fuelLeftAux;
            ds.fuelLeftTip = v.fuelLeftTip;
            ds.fuelRightMain = v.fuelRightMain;
            ds.fuelRightAux = v.fuelRightAux;
            ds.fuelRightTip = v.fuelRightTip;
            ds.fuelExternal1 = v.fuelExternal1;
            ds.fuelExternal2 = v.fuelExternal2;
            // title is copied unchanged, and smoke is set to false on every sample just below.
            ds.title = v.title;
            ds.flapsPerc = v.flapsPerc;
            ds.IsSimOnGround = v.IsSimOnGround;
            ds.SmokeEnabled = false;
            ds.Exit1 = v.Exit1;
            ds.Exit2 = v.Exit2;
            ds.Exit3 = v.Exit3;
            ds.Exit4 = v.Exit4;
            ds.flapsIndex = v.flapsIndex;
            ds.spoilerArmed = v.spoilerArmed;
            ds.ADF1 = v.ADF1;
            ds.ADF2 = v.ADF2;
            ds.ADFEXT1 = v.ADFEXT1;
            ds.ADFEXT2 = v.ADFEXT2;
            ds.XNPDR = v.XNPDR;
            ds.InnerMarker = v.InnerMarker;
            ds.MiddleMarker = v.MiddleMarker;
            ds.OuterMarker = v.OuterMarker;
            ds.COM1 = v.COM1;
            ds.COM2 = v.COM2;
            ds.COMSTANDBY1 = v.COMSTANDBY1;
            ds.COMSTANDBY2 = v.COMSTANDBY2;
            ds.NAV1 = v.NAV1;
            ds.NAV2 = v.NAV2;
            ds.NAVSTANDBY1 = v.NAVSTANDBY1;
            ds.NAVSTANDBY2 = v.NAVSTANDBY2;
            ds.OBS1 = v.OBS1;
            ds.OBS2 = v.OBS2;
            ds.CONCORDENOSE = v.CONCORDENOSE;
            // The light states are copied one by one, the same as in the Fenix conversion.
            ds.LStrobe = v.LStrobe;
            ds.LPanel = v.LPanel;
            ds.LLanding = v.LLanding;
            ds.LTaxi = v.LTaxi;
            ds.LBeacon = v.LBeacon;
            ds.LNav = v.LNav;
            ds.LLogo = v.LLogo;
            ds.LWing = v.LWing;
            ds.LReco = v.LReco;
            ds.LCabin = v.LCabin;
            ds.engPropellerLev = v.engPropellerLev;
            ds.engMixtureLev = v.engMixtureLev;
            ds.propRPM = v.propRPM;
            ds.engComb = v.engComb;
            ds.engStarter = v.engStarter;
            ds.engGen = v.engGen;
            // The four numbered engine slots are filled from the recording whatever the aircraft's
            // actual engine count.
            ds.eng1ThrottleP = v.eng1ThrottleP;
            ds.eng2ThrottleP = v.eng2ThrottleP;
            ds.eng3ThrottleP = v.eng3ThrottleP;
            ds.eng4ThrottleP = v.eng4ThrottleP;
            ds.eng1TurbEngN1 = v.eng1TurbEngN1;
            ds.eng2TurbEngN1 = v.eng2TurbEngN1;
            ds.eng3TurbEngN1 = v.eng3TurbEngN1;
            ds.eng4TurbEngN1 = v.eng4TurbEngN1;
            ds.eng1TurbEngN2 = v.eng1TurbEngN2;
            ds.eng2TurbEngN2 = v.eng2TurbEngN2;
            ds.eng3TurbEngN2 = v.eng3TurbEngN2;
            ds.eng4TurbEngN2 = v.eng4TurbEngN2;
            ds.eng2Comb = v.eng2Comb;
            ds.eng3Comb = v.eng3Comb;
            ds.eng4Comb = v.eng4Comb;
            ds.eng2MixtureLev = v.eng2MixtureLev;
            ds.eng3MixtureLev = v.eng3MixtureLev;
            ds.eng4MixtureLev = v.eng4MixtureLev;
            ds.eng2PropellerLev = v.eng2PropellerLev;
            ds.eng3PropellerLev = v.eng3PropellerLev;
            ds.eng4PropellerLev = v.eng4PropellerLev;
            ds.eng1ExGasTemp = v.eng1ExGasTemp;
            ds.eng2ExGasTemp = v.eng2ExGasTemp;
            ds.eng3ExGasTemp = v.eng3ExGasTemp;
            ds.eng4ExGasTemp = v.eng4ExGasTemp;
            ds.eng3Starter = v.eng3Starter;
            ds.eng4Starter = v.eng4Starter;
            ds.eng2Starter = v.eng2Starter;
            ds.eng1OilTemp = v.eng1OilTemp;
            ds.eng2OilTemp = v.eng2OilTemp;
            ds.eng3OilTemp = v.eng3OilTemp;
            ds.eng4OilTemp = v.eng4OilTemp;
            ds.eng1Gen = v.eng1Gen;
            ds.eng2Gen = v.eng2Gen;
            ds.eng3Gen = v.eng3Gen;
            ds.eng4Gen = v.eng4Gen;
            ds.eng1FP = v.eng1FP;
            ds.eng2FP = v.eng2FP;
            ds.eng3FP = v.eng3FP;
            ds.eng4FP = v.eng4FP;
            ds.eng1Cowl = v.eng1Cowl;
            ds.eng2Cowl = v.eng2Cowl;
            ds.eng3Cowl = v.eng3Cowl;
            ds.eng4Cowl = v.eng4Cowl;
            ds.eng1Primer = v.eng1Primer;
            ds.eng2Primer = v.eng2Primer;
            ds.eng3Primer = v.eng3Primer;
            ds.eng4Primer = v.eng4Primer;
            ds.eng1Manif = v.eng1Manif;
            ds.eng2Manif = v.eng2Manif;
            ds.eng3Manif = v.eng3Manif;
            ds.eng4Manif = v.eng4Manif;
            ds.eng1AlternateAir = v.eng1AlternateAir;
            ds.eng2AlternateAir = v.eng2AlternateAir;
            ds.eng3AlternateAir = v.eng3AlternateAir;
            ds.eng4AlternateAir = v.eng4AlternateAir;
            ds.eng1Coolant = v.eng1Coolant;
            ds.eng2Coolant = v.eng2Coolant;
            ds.eng3Coolant = v.eng3Coolant;
            ds.eng4Coolant = v.eng4Coolant;
            ds.eng1InletTemp = v.eng1InletTemp;
            ds.eng2InletTemp = v.eng2InletTemp;
            ds.eng3InletTemp = v.eng3InletTemp;
            ds.eng4InletTemp = v.eng4InletTemp;
            ds.eng1CylTemp = v.eng1CylTemp;
            ds.eng2CylTemp = v.eng2CylTemp;
            ds.eng3CylTemp = v.eng3CylTemp;
            ds.eng4CylTemp = v.eng4CylTemp;
            ds.eng1RadTemp = v.eng1RadTemp;
            ds.eng2RadTemp = v.eng2RadTemp;
            ds.eng3RadTemp = v.eng3RadTemp;
            ds.eng4RadTemp = v.eng4RadTemp;
            ds.eng1FuelFlow = v.eng1FuelFlow;
            ds.eng2FuelFlow = v.eng2FuelFlow;
            ds.eng3FuelFlow = v.eng3FuelFlow;
            ds.eng4FuelFlow = v.eng4FuelFlow;
            ds.eng1CarbTemp = v.eng1CarbTemp;
            ds.eng2CarbTemp = v.eng2CarbTemp;
            ds.eng3CarbTemp = v.eng3CarbTemp;
            ds.eng4CarbTemp = v.eng4CarbTemp;
            ds.eng1MixRatio = v.eng1MixRatio;
            ds.eng2MixRatio = v.eng2MixRatio;
            ds.eng3MixRatio = v.eng3MixRatio;
            ds.eng4MixRatio = v.eng4MixRatio;
            ds.eng1N1Correct = v.eng1N1Correct;
            ds.eng2N1Correct = v.eng2N1Correct;
            ds.eng3N1Correct = v.eng3N1Correct;
            ds.eng4N1Correct = v.eng4N1Correct;
            ds.eng1N2Correct = v.eng1N2Correct;
            ds.eng2N2Correct = v.eng2N2Correct;
            ds.eng3N2Correct = v.eng3N2Correct;
            ds.eng4N2Correct = v.eng4N2Correct;
            ds.eng1FFCorrect = v.eng1FFCorrect;
            ds.eng2FFCorrect = v.eng2FFCorrect;
            ds.eng3FFCorrect = v.eng3FFCorrect;
            ds.eng4FFCorrect = v.eng4FFCorrect;
            ds.eng1MaxTorque = v.eng1MaxTorque;
            ds.eng2MaxTorque = v.eng2MaxTorque;
            ds.eng3MaxTorque = v.eng3MaxTorque;
            ds.eng4MaxTorque = v.eng4MaxTorque;
            ds.eng1PressRatio = v.eng1PressRatio;
            ds.eng2PressRatio = v.eng2PressRatio;
            ds.eng3PressRatio = v.eng3PressRatio;
            ds.eng4PressRatio = v.eng4PressRatio;
            ds.eng1ITT = v.eng1ITT;
            ds.eng2ITT = v.eng2ITT;
            ds.eng3ITT = v.eng3ITT;
            ds.eng4ITT = v.eng4ITT;
            ds.eng1OnFire = v.eng1OnFire;
            ds.eng2OnFire = v.eng2OnFire;
            ds.eng3OnFire = v.eng3OnFire;
            ds.eng4OnFire = v.eng4OnFire;
            ds.wingflex1 = v.wingflex1;
            ds.wingflex2 = v.wingflex2;
            ds.fuelCenterqty = v.fuelCenterqty;
            ds.fuelCenter2qty = v.fuelCenter2qty;
            ds.fuelCenter3qty = v.fuelCenter3qty;
            ds.fuelLeftMainqty = v.fuelLeftMainqty;
            ds.fuelLeftAuxqty = v.fuelLeftAuxqty;
            ds.fuelLeftTipqty = v.fuelLeftTipqty;
            ds.fuelRightMainqty = v.fuelRightMainqty;
            ds.fuelRightAuxqty = v.fuelRightAuxqty;
            ds.fuelRightTipqty = v.fuelRightTipqty;
            ds.fuelExternal1qty = v.fuelExternal1qty;
            ds.fuelExternal2qty = v.fuelExternal2qty;
            ds.velocityBodyZ = v.velocityBodyZ;
            ds.velocityBodyX = v.velocityBodyX;
            ds.velocityBodyY = v.velocityBodyY;
            ds.velocityWorldZ = v.velocityWorldZ;
            ds.velocityWorldX = v.velocityWorldX;
            ds.velocityWorldY = v.velocityWorldY;
            // World-frame and body-frame accelerations are copied unchanged. This is the only
            // conversion that passes them on.
            ds.accelerationWorldZ = v.accelerationWorldZ;
            ds.accelerationWorldX = v.accelerationWorldX;
            ds.accelerationWorldY = v.accelerationWorldY;
            ds.accelerationBodyZ = v.accelerationBodyZ;
            ds.accelerationBodyX = v.accelerationBodyX;
            ds.accelerationBodyY = v.accelerationBodyY;
            ds.rotVelBodyZ = v.rotVelBodyZ;
            ds.rotVelBodyX = v.rotVelBodyX;
            ds.rotVelBodyY = v.rotVelBodyY;
            ds.truespeed = v.truespeed;
            ds.verticalspeed = v.verticalspeed;
            // Yoke X and the surface positions are set here. Yoke Y and elevator are doubled from
            // the recorded value. For example, a recorded 0.2 replays as 0.4.
            ds.YOKEXPOSITION = v.YOKEXPOSITION;
            ds.YOKEYPOSITION = v.YOKEYPOSITION * 2;
            ds.AILERONPOSITION = v.AILERONPOSITION;
            ds.RUDDERPOSITION = v.RUDDERPOSITION;
            ds.ELEVATORPOSITION = v.ELEVATORPOSITION * 2;
            ds.ELEVTRIMPOSITION = v.ELEVTRIMPOSITION;
            ds.RUDDERPEDALPOSITION = v.RUDDERPEDALPOSITION;
            long qpc2;
            long qpc3;
            qpc3 = Stopwatch.Frequency;
            qpc2 = Stopwatch.GetTimestamp();
            // lastConvertTicks takes the raw Stopwatch timestamp, the same as in the Fenix
            // conversion. The frequency read on the line before is not stored anywhere.
            lastConvertTicks = qpc2;


            // The coordinates are written to the result and to lastLatitude and lastLongitude in
            // one chained assignment. Any code reading those fields sees this sample's position.
            ds.latitude = lastLatitude = v.latitude;
            ds.longitude = lastLongitude = v.longitude;
            // Altitude gets the same offset as in the Fenix conversion. For example, a recorded
            // 2000 with an offset of -20 replays at 1980.
            ds.altitude = v.altitude + playAltitudeOffset;
            ds.rotorGovSwitch = v.rotorGovSwitch;
            ds.rotorClutchSwitch = v.rotorClutchSwitch;
            // With gearOverride at -1, the recorded landGear passes through. With 1 it is forced
            // to true. Any other value gives false.
            ds.landGear = gearOverride == -1 ? v.landGear : gearOverride == 1;

            // The per-gear positions follow the same override. When forced down, all three are set
            // to 100; when gearOverride is 0, all three are set to 0.
            if (gearOverride == 1)
			{
                // With gearOverride at 1, all three gear positions are forced to 100 whatever the
                // recording says.
                ds.GearCenter = 100;
                ds.GearRight = 100;
                ds.GearLeft = 100;
            }
            else if (gearOverride == 0)
            {
                ds.GearCenter = 0;
                ds.GearRight = 0;
                ds.GearLeft = 0;
            } else
			{
                // This branch runs for -1 and for any value other than 0 or 1. A value such as 2
                // therefore sets landGear to false while the three positions still come from the
                // recording.
                ds.GearCenter = v.GearCenter;
                ds.GearRight = v.GearRight;
                ds.GearLeft = v.GearLeft;
            }
            // All fields this method does not assign, such as the Fthr values, keep their defaults
            // in the returned result.
            return ds;
        }


    }
}
