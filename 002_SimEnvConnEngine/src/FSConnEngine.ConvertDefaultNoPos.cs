/*
 * Converts one recorded flight snapshot of type RecordFlightInfoStruct into one of two replay
 * records, one without position and one with position, by copying members one-to-one under the
 * same names. Both conversions treat the same members specially. They derive wheel speed and the
 * ground flag from IsSimOnGround, double the elevator and yoke Y values, force smoke off, and let
 * the instance field gearOverride replace the recorded gear handle. Both also write the current
 * Stopwatch timestamp to lastConvertTicks. The position conversion also stores latitude and
 * longitude in lastLatitude and lastLongitude, and it raises altitude by playAltitudeOffset.
 * Neither method depends on the other having run first.
 */
using Microsoft.FlightSimulator.SimConnect;
using System.Diagnostics;
using static SimEnvConnEngine.RecordFlightInfo;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Builds the no-position replay record. Controls, fuel, lights, radios and engine values
        /// are copied from the recorded state. Wheel speed and the ground flag are set from
        /// IsSimOnGround, and the gear handle and gear positions may be replaced by the
        /// gearOverride override. The method reads a timer and writes the counter to
        /// lastConvertTicks.
        /// </summary>
        public RecordFlightInfoStructDefaultAircraftNoPos ConvertToDefaultAircraftFormatNoPos(RecordFlightInfoStruct ident)
        {
            // The record starts from its default value, so any member that is not assigned below
            // keeps that default in the returned record.
            RecordFlightInfoStructDefaultAircraftNoPos result = default(RecordFlightInfoStructDefaultAircraftNoPos);
            // No recorded wheel speed is read. All three wheel values and isgearonground depend
            // only on IsSimOnGround. On the ground each wheel is set to 10000.0 and the ground
            // flag to 1.0, so the flag is carried as a double and not as a bool.
            if (ident.IsSimOnGround)
            {
                result.rightWheelRpm = 10000.0;
                result.leftWheelRpm = 10000.0;
                result.centerWheelRpm = 10000.0;
                result.isgearonground = 1.0;
            }
            else
            {
                // In the air all three wheels are set to 0.0 and the ground flag to 0.0, so a
                // frame recorded in the air never shows spinning wheels on replay.
                result.rightWheelRpm = 0.0;
                result.leftWheelRpm = 0.0;
                result.centerWheelRpm = 0.0;
                result.isgearonground = 0.0;
            }
            // From here on, most members are copied unchanged from ident under the same name. The
            // exceptions are the doubled elevator and yoke Y values, the forced smoke flag and the
            // gear members at the end. The radio values assigned here are assigned again further
            // down from the same source, so the result is the same.
            result.ADF1 = ident.ADF1;
            result.ADF2 = ident.ADF2;
            result.ADFEXT1 = ident.ADFEXT1;
            result.RUDDERPEDALPOSITION = ident.RUDDERPEDALPOSITION;
            result.RUDDERPOSITION = ident.RUDDERPOSITION;
            // The elevator value is doubled on the way into the record: a recorded 0.25 becomes
            // 0.5 and -0.4 becomes -0.8. The scaling reads from ident, not from result.
            result.ELEVATORPOSITION = ident.ELEVATORPOSITION * 2.0;
            result.AILERONPOSITION = ident.AILERONPOSITION;
            result.ELEVTRIMPOSITION = ident.ELEVTRIMPOSITION;
            // Pitch, bank and heading are copied with no unit conversion, so the record carries
            // the attitude in the same units in which it was recorded.
            result.pitch = ident.pitch;
            result.bank = ident.bank;
            result.heading = ident.heading;
            result.parkingBrakes = ident.parkingBrakes;
            result.spoilerLevPercent = ident.spoilerLevPercent;
            // The tank values are copied as they stand. The quantity members further down form a
            // separate group, and neither group is computed from the other here.
            result.fuelCenter1 = ident.fuelCenter1;
            result.fuelCenter2 = ident.fuelCenter2;
            result.fuelCenter3 = ident.fuelCenter3;
            result.fuelLeftMain = ident.fuelLeftMain;
            result.fuelLeftAux = ident.fuelLeftAux;
            result.fuelLeftTip = ident.fuelLeftTip;
            result.fuelRightMain = ident.fuelRightMain;
            result.fuelRightAux = ident.fuelRightAux;
            result.fuelRightTip = ident.fuelRightTip;
            result.fuelExternal1 = ident.fuelExternal1;
            result.fuelExternal2 = ident.fuelExternal2;
            // The title is copied along with the numeric state, so the replay record keeps the
            // same title as the recording.
            result.title = ident.title;
            result.flapsPerc = ident.flapsPerc;
            // The raw ground flag is copied as well, so the record holds both IsSimOnGround and
            // the wheel speed and isgearonground values derived from it above. The two always
            // agree because both come from the same input.
            result.IsSimOnGround = ident.IsSimOnGround;
            // Smoke is forced off whatever the recording held. The position conversion below does
            // the same, so neither replay record can turn smoke on.
            result.SmokeEnabled = false;
            // Exit, flap index and spoiler-arm values pass through unchanged. The flap index is
            // copied separately from flapsPerc above, and neither is derived from the other.
            result.Exit1 = ident.Exit1;
            result.Exit2 = ident.Exit2;
            result.Exit3 = ident.Exit3;
            result.Exit4 = ident.Exit4;
            result.flapsIndex = ident.flapsIndex;
            result.spoilerArmed = ident.spoilerArmed;
            result.ADF1 = ident.ADF1;
            result.ADF2 = ident.ADF2;
            result.ADFEXT1 = ident.ADFEXT1;
            result.ADFEXT2 = ident.ADFEXT2;
            // The transponder, marker, COM, NAV and OBS values are copied exactly as recorded,
            // including the standby frequencies. Replay therefore sets the same radio state that
            // was recorded.
            result.XNPDR = ident.XNPDR;
            result.InnerMarker = ident.InnerMarker;
            result.MiddleMarker = ident.MiddleMarker;
            result.OuterMarker = ident.OuterMarker;
            result.COM1 = ident.COM1;
            result.COM2 = ident.COM2;
            result.COMSTANDBY1 = ident.COMSTANDBY1;
            result.COMSTANDBY2 = ident.COMSTANDBY2;
            result.NAV1 = ident.NAV1;
            result.NAV2 = ident.NAV2;
            result.NAVSTANDBY1 = ident.NAVSTANDBY1;
            result.NAVSTANDBY2 = ident.NAVSTANDBY2;
            result.OBS1 = ident.OBS1;
            result.OBS2 = ident.OBS2;
            result.CONCORDENOSE = ident.CONCORDENOSE;
            // Each light switch is copied on its own, so the replay record reproduces the recorded
            // on/off state of each light.
            result.LStrobe = ident.LStrobe;
            result.LPanel = ident.LPanel;
            result.LLanding = ident.LLanding;
            result.LTaxi = ident.LTaxi;
            result.LBeacon = ident.LBeacon;
            result.LNav = ident.LNav;
            result.LLogo = ident.LLogo;
            result.LWing = ident.LWing;
            result.LReco = ident.LReco;
            result.LCabin = ident.LCabin;
            // The engine members from here to the fire flags are copied without scaling or range
            // checks. Out-of-range recorded values, if any, reach the record unchanged.
            result.engPropellerLev = ident.engPropellerLev;
            result.engMixtureLev = ident.engMixtureLev;
            result.propRPM = ident.propRPM;
            result.engComb = ident.engComb;
            result.engStarter = ident.engStarter;
            result.engGen = ident.engGen;
            result.eng1ThrottleP = ident.eng1ThrottleP;
            result.eng2ThrottleP = ident.eng2ThrottleP;
            result.eng3ThrottleP = ident.eng3ThrottleP;
            result.eng4ThrottleP = ident.eng4ThrottleP;
            // Turbine N1 and N2 are copied per engine, so a recording taken on an aircraft with
            // fewer engines simply passes through whatever the unused engine slots held.
            result.eng1TurbEngN1 = ident.eng1TurbEngN1;
            result.eng2TurbEngN1 = ident.eng2TurbEngN1;
            result.eng3TurbEngN1 = ident.eng3TurbEngN1;
            result.eng4TurbEngN1 = ident.eng4TurbEngN1;
            result.eng1TurbEngN2 = ident.eng1TurbEngN2;
            result.eng2TurbEngN2 = ident.eng2TurbEngN2;
            result.eng3TurbEngN2 = ident.eng3TurbEngN2;
            result.eng4TurbEngN2 = ident.eng4TurbEngN2;
            result.eng2Comb = ident.eng2Comb;
            result.eng3Comb = ident.eng3Comb;
            result.eng4Comb = ident.eng4Comb;
            result.eng2MixtureLev = ident.eng2MixtureLev;
            result.eng3MixtureLev = ident.eng3MixtureLev;
            result.eng4MixtureLev = ident.eng4MixtureLev;
            result.eng2PropellerLev = ident.eng2PropellerLev;
            result.eng3PropellerLev = ident.eng3PropellerLev;
            result.eng4PropellerLev = ident.eng4PropellerLev;
            // The temperature, pressure and flow groups that follow are all straight copies. No
            // member in them is computed from another, so changing one group has no effect on the
            // others.
            result.eng1ExGasTemp = ident.eng1ExGasTemp;
            result.eng2ExGasTemp = ident.eng2ExGasTemp;
            result.eng3ExGasTemp = ident.eng3ExGasTemp;
            result.eng4ExGasTemp = ident.eng4ExGasTemp;
            result.eng3Starter = ident.eng3Starter;
            result.eng4Starter = ident.eng4Starter;
            result.eng2Starter = ident.eng2Starter;
            result.eng1OilTemp = ident.eng1OilTemp;
            result.eng2OilTemp = ident.eng2OilTemp;
            result.eng3OilTemp = ident.eng3OilTemp;
            result.eng4OilTemp = ident.eng4OilTemp;
            result.eng1Gen = ident.eng1Gen;
            result.eng2Gen = ident.eng2Gen;
            result.eng3Gen = ident.eng3Gen;
            result.eng4Gen = ident.eng4Gen;
            result.eng1FP = ident.eng1FP;
            result.eng2FP = ident.eng2FP;
            result.eng3FP = ident.eng3FP;
            result.eng4FP = ident.eng4FP;
            result.eng1Cowl = ident.eng1Cowl;
            result.eng2Cowl = ident.eng2Cowl;
            result.eng3Cowl = ident.eng3Cowl;
            result.eng4Cowl = ident.eng4Cowl;
            result.eng1Primer = ident.eng1Primer;
            result.eng2Primer = ident.eng2Primer;
            result.eng3Primer = ident.eng3Primer;
            result.eng4Primer = ident.eng4Primer;
            result.eng1Manif = ident.eng1Manif;
            result.eng2Manif = ident.eng2Manif;
            result.eng3Manif = ident.eng3Manif;
            result.eng4Manif = ident.eng4Manif;
            result.eng1AlternateAir = ident.eng1AlternateAir;
            result.eng2AlternateAir = ident.eng2AlternateAir;
            result.eng3AlternateAir = ident.eng3AlternateAir;
            result.eng4AlternateAir = ident.eng4AlternateAir;
            result.eng1Coolant = ident.eng1Coolant;
            result.eng2Coolant = ident.eng2Coolant;
            result.eng3Coolant = ident.eng3Coolant;
            result.eng4Coolant = ident.eng4Coolant;
            result.eng1InletTemp = ident.eng1InletTemp;
            result.eng2InletTemp = ident.eng2InletTemp;
            result.eng3InletTemp = ident.eng3InletTemp;
            result.eng4InletTemp = ident.eng4InletTemp;
            result.eng1CylTemp = ident.eng1CylTemp;
            result.eng2CylTemp = ident.eng2CylTemp;
            result.eng3CylTemp = ident.eng3CylTemp;
            result.eng4CylTemp = ident.eng4CylTemp;
            result.eng1RadTemp = ident.eng1RadTemp;
            result.eng2RadTemp = ident.eng2RadTemp;
            result.eng3RadTemp = ident.eng3RadTemp;
            result.eng4RadTemp = ident.eng4RadTemp;
            result.eng1FuelFlow = ident.eng1FuelFlow;
            result.eng2FuelFlow = ident.eng2FuelFlow;
            result.eng3FuelFlow = ident.eng3FuelFlow;
            result.eng4FuelFlow = ident.eng4FuelFlow;
            result.eng1CarbTemp = ident.eng1CarbTemp;
            result.eng2CarbTemp = ident.eng2CarbTemp;
            result.eng3CarbTemp = ident.eng3CarbTemp;
            result.eng4CarbTemp = ident.eng4CarbTemp;
            result.eng1MixRatio = ident.eng1MixRatio;
            result.eng2MixRatio = ident.eng2MixRatio;
            result.eng3MixRatio = ident.eng3MixRatio;
            result.eng4MixRatio = ident.eng4MixRatio;
            result.eng1N1Correct = ident.eng1N1Correct;
            result.eng2N1Correct = ident.eng2N1Correct;
            result.eng3N1Correct = ident.eng3N1Correct;
            result.eng4N1Correct = ident.eng4N1Correct;
            result.eng1N2Correct = ident.eng1N2Correct;
            result.eng2N2Correct = ident.eng2N2Correct;
            result.eng3N2Correct = ident.eng3N2Correct;
            result.eng4N2Correct = ident.eng4N2Correct;
            result.eng1FFCorrect = ident.eng1FFCorrect;
            result.eng2FFCorrect = ident.eng2FFCorrect;
            result.eng3FFCorrect = ident.eng3FFCorrect;
            result.eng4FFCorrect = ident.eng4FFCorrect;
            result.eng1MaxTorque = ident.eng1MaxTorque;
            result.eng2MaxTorque = ident.eng2MaxTorque;
            result.eng3MaxTorque = ident.eng3MaxTorque;
            result.eng4MaxTorque = ident.eng4MaxTorque;
            result.eng1PressRatio = ident.eng1PressRatio;
            result.eng2PressRatio = ident.eng2PressRatio;
            result.eng3PressRatio = ident.eng3PressRatio;
            result.eng4PressRatio = ident.eng4PressRatio;
            result.eng1ITT = ident.eng1ITT;
            result.eng2ITT = ident.eng2ITT;
            result.eng3ITT = ident.eng3ITT;
            result.eng4ITT = ident.eng4ITT;
            // Fire flags are copied per engine, so a fire present in the recording is also present
            // in the replay record.
            result.eng1OnFire = ident.eng1OnFire;
            result.eng2OnFire = ident.eng2OnFire;
            result.eng3OnFire = ident.eng3OnFire;
            result.eng4OnFire = ident.eng4OnFire;
            // The wing flex values are copied unchanged, like the surrounding groups.
            result.wingflex1 = ident.wingflex1;
            result.wingflex2 = ident.wingflex2;
            // The per-tank quantities are assigned after the tank values earlier in the method.
            // Both groups come straight from ident, so the order of the two groups does not
            // matter.
            result.fuelCenterqty = ident.fuelCenterqty;
            result.fuelCenter2qty = ident.fuelCenter2qty;
            result.fuelCenter3qty = ident.fuelCenter3qty;
            result.fuelLeftMainqty = ident.fuelLeftMainqty;
            result.fuelLeftAuxqty = ident.fuelLeftAuxqty;
            result.fuelLeftTipqty = ident.fuelLeftTipqty;
            result.fuelRightMainqty = ident.fuelRightMainqty;
            result.fuelRightAuxqty = ident.fuelRightAuxqty;
            result.fuelRightTipqty = ident.fuelRightTipqty;
            result.fuelExternal1qty = ident.fuelExternal1qty;
            result.fuelExternal2qty = ident.fuelExternal2qty;
            // This record carries only the body-axis velocities. World velocities, rotation rates,
            // true and vertical speed and position are written only by the position conversion
            // below.
            result.velocityBodyZ = ident.velocityBodyZ;
            result.velocityBodyX = ident.velocityBodyX;
            result.velocityBodyY = ident.velocityBodyY;
            // The control block is assigned a second time. Because every expression reads ident
            // and not result, the doubling does not compound: a recorded ELEVATORPOSITION of 0.3
            // ends as 0.6, not 1.2, and a YOKEYPOSITION of 0.1 ends as 0.2.
            result.YOKEXPOSITION = ident.YOKEXPOSITION;
            result.YOKEYPOSITION = ident.YOKEYPOSITION * 2.0;
            result.AILERONPOSITION = ident.AILERONPOSITION;
            result.RUDDERPOSITION = ident.RUDDERPOSITION;
            result.ELEVATORPOSITION = ident.ELEVATORPOSITION * 2.0;
            result.ELEVTRIMPOSITION = ident.ELEVTRIMPOSITION;
            result.RUDDERPEDALPOSITION = ident.RUDDERPEDALPOSITION;
            // The timer is sampled on every conversion and the counter is stored in
            // lastConvertTicks, which replaces the previous sample. The frequency read on the next
            // line is not used afterwards in this method.
            long counter, frequency;
            frequency = Stopwatch.Frequency;
            counter = Stopwatch.GetTimestamp();
            lastConvertTicks = counter;
            // The rotor governor and clutch switches are copied after the timer sample. Neither
            // switch depends on the timer, so the position of this step in the method has no
            // effect on their values.
            result.rotorGovSwitch = ident.rotorGovSwitch;
            result.rotorClutchSwitch = ident.rotorClutchSwitch;
            // gearOverride acts as a three-state gear override: -1.0 keeps the recorded gear
            // handle, 1.0 forces it down (true) and any other value, 0.0 included, forces it up
            // (false). The test is an exact floating-point comparison, so the field must hold
            // exactly -1.0, 0.0 or 1.0 for the intended branch to be taken.
            result.landGear = ((gearOverride == -1.0) ? ident.landGear : (gearOverride == 1.0));
            // When gearOverride is exactly 1.0, all three gear positions are set to 100.0. This
            // matches the handle, which the expression above sets to true for the same value.
            if (gearOverride == 1.0)
            {
                result.GearCenter = 100.0;
                result.GearRight = 100.0;
                result.GearLeft = 100.0;
            }
            else if (gearOverride == 0.0)
            {
                // When gearOverride is exactly 0.0, all three gear positions are set to 0.0,
                // together with a handle written as false above.
                result.GearCenter = 0.0;
                result.GearRight = 0.0;
                result.GearLeft = 0.0;
            }
            else
            {
                // This branch runs for -1.0 and for any value other than 1.0 or 0.0. With 0.5, for
                // example, the handle above is written as false, yet the three positions still
                // follow the recording.
                result.GearCenter = ident.GearCenter;
                result.GearRight = ident.GearRight;
                result.GearLeft = ident.GearLeft;
            }

            // The caller receives the filled record. By this point lastConvertTicks has already
            // been overwritten by this call.
            return result;
        }

        /// <summary>
        /// Builds the position-carrying replay record. It copies the same groups as the no-position
        /// conversion and adds airspeed, world and body velocities, rotation rates and position,
        /// with altitude shifted by playAltitudeOffset. Only the gear handle is overridden here, and
        /// calling this method updates lastLatitude, lastLongitude and lastConvertTicks.
        /// </summary>
        public RecordFlightInfoStructDefaultAircraftWithoutGears
            ConvertToDefaultAircraftFormatWithoutGears(
                RecordFlightInfoStruct value)
        {
            // As in the no-position conversion, the record starts from its default value, so any
            // member left unassigned keeps its default.
            RecordFlightInfoStructDefaultAircraftWithoutGears
                RecordingValues = default(RecordFlightInfoStructDefaultAircraftWithoutGears);
            // The raw airspeed is written to two members, airspeedraw and aidesideredspeed. Both
            // get the same unconverted value, so a recorded 120 appears as 120 in each.
            RecordingValues.airspeedraw = value.airspeedraw;
            RecordingValues.aidesideredspeed = value.airspeedraw;

            // Same ground rule as the no-position conversion. On the ground, each wheel value is
            // 10000.0 and isgearonground is 1.0, whatever the recording held for wheels.
            if (value.IsSimOnGround)
            {
                RecordingValues.rightWheelRpm = 10000.0;
                RecordingValues.leftWheelRpm = 10000.0;
                RecordingValues.centerWheelRpm = 10000.0;
                RecordingValues.isgearonground = 1.0;
            }
            else
            {
                // In the air the wheels and the ground flag are all 0.0.
                RecordingValues.rightWheelRpm = 0.0;
                RecordingValues.leftWheelRpm = 0.0;
                RecordingValues.centerWheelRpm = 0.0;
                RecordingValues.isgearonground = 0.0;
            }

            // The copy sequence that follows mirrors the no-position conversion member for member,
            // so the two records carry the same control, fuel, radio, light and engine values for
            // the same input.
            RecordingValues.ADF1 = value.ADF1;
            RecordingValues.ADF2 = value.ADF2;
            RecordingValues.ADFEXT1 = value.ADFEXT1;
            // Yoke Y is doubled here, early in the sequence, and again in the control block near
            // the end. Both assignments read from value, so a recorded 0.2 ends as 0.4.
            RecordingValues.YOKEYPOSITION = value.YOKEYPOSITION * 2.0;
            RecordingValues.YOKEXPOSITION = value.YOKEXPOSITION;
            RecordingValues.RUDDERPEDALPOSITION = value.RUDDERPEDALPOSITION;
            RecordingValues.RUDDERPOSITION = value.RUDDERPOSITION;
            // The elevator is doubled the same way as in the no-position conversion: -0.5 becomes
            // -1.0.
            RecordingValues.ELEVATORPOSITION = value.ELEVATORPOSITION * 2.0;
            RecordingValues.AILERONPOSITION = value.AILERONPOSITION;
            RecordingValues.ELEVTRIMPOSITION = value.ELEVTRIMPOSITION;
            // Attitude is copied unchanged. Position, altitude and the extra velocities are
            // handled later in the method.
            RecordingValues.pitch = value.pitch;
            RecordingValues.bank = value.bank;
            RecordingValues.heading = value.heading;
            RecordingValues.parkingBrakes = value.parkingBrakes;
            RecordingValues.spoilerLevPercent = value.spoilerLevPercent;
            RecordingValues.fuelCenter1 = value.fuelCenter1;
            RecordingValues.fuelCenter2 = value.fuelCenter2;
            RecordingValues.fuelCenter3 = value.fuelCenter3;
            RecordingValues.fuelLeftMain = value.fuelLeftMain;
            RecordingValues.fuelLeftAux = value.fuelLeftAux;
            RecordingValues.fuelLeftTip = value.fuelLeftTip;
            RecordingValues.fuelRightMain = value.fuelRightMain;
            RecordingValues.fuelRightAux = value.fuelRightAux;
            RecordingValues.fuelRightTip = value.fuelRightTip;
            RecordingValues.fuelExternal1 = value.fuelExternal1;
            RecordingValues.fuelExternal2 = value.fuelExternal2;
            // The title is copied unchanged, as in the no-position record.
            RecordingValues.title = value.title;
            RecordingValues.flapsPerc = value.flapsPerc;
            RecordingValues.IsSimOnGround = value.IsSimOnGround;
            // Smoke is forced off here too, so neither conversion can produce a record with smoke
            // on.
            RecordingValues.SmokeEnabled = false;
            RecordingValues.Exit1 = value.Exit1;
            RecordingValues.Exit2 = value.Exit2;
            RecordingValues.Exit3 = value.Exit3;
            RecordingValues.Exit4 = value.Exit4;
            RecordingValues.flapsIndex = value.flapsIndex;
            RecordingValues.spoilerArmed = value.spoilerArmed;
            RecordingValues.ADF1 = value.ADF1;
            RecordingValues.ADF2 = value.ADF2;
            RecordingValues.ADFEXT1 = value.ADFEXT1;
            RecordingValues.ADFEXT2 = value.ADFEXT2;
            // Transponder, markers and radio frequencies pass through unchanged, matching the
            // no-position record.
            RecordingValues.XNPDR = value.XNPDR;
            RecordingValues.InnerMarker = value.InnerMarker;
            RecordingValues.MiddleMarker = value.MiddleMarker;
            RecordingValues.OuterMarker = value.OuterMarker;
            RecordingValues.COM1 = value.COM1;
            RecordingValues.COM2 = value.COM2;
            RecordingValues.COMSTANDBY1 = value.COMSTANDBY1;
            RecordingValues.COMSTANDBY2 = value.COMSTANDBY2;
            RecordingValues.NAV1 = value.NAV1;
            RecordingValues.NAV2 = value.NAV2;
            RecordingValues.NAVSTANDBY1 = value.NAVSTANDBY1;
            RecordingValues.NAVSTANDBY2 = value.NAVSTANDBY2;
            RecordingValues.OBS1 = value.OBS1;
            RecordingValues.OBS2 = value.OBS2;
            RecordingValues.CONCORDENOSE = value.CONCORDENOSE;
            // Light switches are copied one by one, with the same result as in the other
            // conversion.
            RecordingValues.LStrobe = value.LStrobe;
            RecordingValues.LPanel = value.LPanel;
            RecordingValues.LLanding = value.LLanding;
            RecordingValues.LTaxi = value.LTaxi;
            RecordingValues.LBeacon = value.LBeacon;
            RecordingValues.LNav = value.LNav;
            RecordingValues.LLogo = value.LLogo;
            RecordingValues.LWing = value.LWing;
            RecordingValues.LReco = value.LReco;
            RecordingValues.LCabin = value.LCabin;
            // The engine groups from here to the fire flags are straight copies, identical to
            // those in the no-position conversion.
            RecordingValues.engPropellerLev = value.engPropellerLev;
            RecordingValues.engMixtureLev = value.engMixtureLev;
            RecordingValues.propRPM = value.propRPM;
            RecordingValues.engComb = value.engComb;
            RecordingValues.engStarter = value.engStarter;
            RecordingValues.engGen = value.engGen;
            RecordingValues.eng1ThrottleP = value.eng1ThrottleP;
            RecordingValues.eng2ThrottleP = value.eng2ThrottleP;
            RecordingValues.eng3ThrottleP = value.eng3ThrottleP;
            RecordingValues.eng4ThrottleP = value.eng4ThrottleP;
            RecordingValues.eng1TurbEngN1 = value.eng1TurbEngN1;
            RecordingValues.eng2TurbEngN1 = value.eng2TurbEngN1;
            RecordingValues.eng3TurbEngN1 = value.eng3TurbEngN1;
            RecordingValues.eng4TurbEngN1 = value.eng4TurbEngN1;
            RecordingValues.eng1TurbEngN2 = value.eng1TurbEngN2;
            RecordingValues.eng2TurbEngN2 = value.eng2TurbEngN2;
            RecordingValues.eng3TurbEngN2 = value.eng3TurbEngN2;
            RecordingValues.eng4TurbEngN2 = value.eng4TurbEngN2;
            RecordingValues.eng2Comb = value.eng2Comb;
            RecordingValues.eng3Comb = value.eng3Comb;
            RecordingValues.eng4Comb = value.eng4Comb;
            RecordingValues.eng2MixtureLev = value.eng2MixtureLev;
            RecordingValues.eng3MixtureLev = value.eng3MixtureLev;
            RecordingValues.eng4MixtureLev = value.eng4MixtureLev;
            RecordingValues.eng2PropellerLev = value.eng2PropellerLev;
            RecordingValues.eng3PropellerLev = value.eng3PropellerLev;
            RecordingValues.eng4PropellerLev = value.eng4PropellerLev;
            RecordingValues.eng1ExGasTemp = value.eng1ExGasTemp;
            RecordingValues.eng2ExGasTemp = value.eng2ExGasTemp;
            RecordingValues.eng3ExGasTemp = value.eng3ExGasTemp;
            RecordingValues.eng4ExGasTemp = value.eng4ExGasTemp;
            RecordingValues.eng3Starter = value.eng3Starter;
            RecordingValues.eng4Starter = value.eng4Starter;
            RecordingValues.eng2Starter = value.eng2Starter;
            RecordingValues.eng1OilTemp = value.eng1OilTemp;
            RecordingValues.eng2OilTemp = value.eng2OilTemp;
            RecordingValues.eng3OilTemp = value.eng3OilTemp;
            RecordingValues.eng4OilTemp = value.eng4OilTemp;
            RecordingValues.eng1Gen = value.eng1Gen;
            RecordingValues.eng2Gen = value.eng2Gen;
            RecordingValues.eng3Gen = value.eng3Gen;
            RecordingValues.eng4Gen = value.eng4Gen;
            RecordingValues.eng1FP = value.eng1FP;
            RecordingValues.eng2FP = value.eng2FP;
            RecordingValues.eng3FP = value.eng3FP;
            RecordingValues.eng4FP = value.eng4FP;
            RecordingValues.eng1Cowl = value.eng1Cowl;
            RecordingValues.eng2Cowl = value.eng2Cowl;
            RecordingValues.eng3Cowl = value.eng3Cowl;
            RecordingValues.eng4Cowl = value.eng4Cowl;
            RecordingValues.eng1Primer = value.eng1Primer;
            RecordingValues.eng2Primer = value.eng2Primer;
            RecordingValues.eng3Primer = value.eng3Primer;
            RecordingValues.eng4Primer = value.eng4Primer;
            RecordingValues.eng1Manif = value.eng1Manif;
            RecordingValues.eng2Manif = value.eng2Manif;
            RecordingValues.eng3Manif = value.eng3Manif;
            RecordingValues.eng4Manif = value.eng4Manif;
            RecordingValues.eng1AlternateAir = value.eng1AlternateAir;
            RecordingValues.eng2AlternateAir = value.eng2AlternateAir;
            RecordingValues.eng3AlternateAir = value.eng3AlternateAir;
            RecordingValues.eng4AlternateAir = value.eng4AlternateAir;
            RecordingValues.eng1Coolant = value.eng1Coolant;
            RecordingValues.eng2Coolant = value.eng2Coolant;
            RecordingValues.eng3Coolant = value.eng3Coolant;
            RecordingValues.eng4Coolant = value.eng4Coolant;
            RecordingValues.eng1InletTemp = value.eng1InletTemp;
            RecordingValues.eng2InletTemp = value.eng2InletTemp;
            RecordingValues.eng3InletTemp = value.eng3InletTemp;
            RecordingValues.eng4InletTemp = value.eng4InletTemp;
            RecordingValues.eng1CylTemp = value.eng1CylTemp;
            RecordingValues.eng2CylTemp = value.eng2CylTemp;
            RecordingValues.eng3CylTemp = value.eng3CylTemp;
            RecordingValues.eng4CylTemp = value.eng4CylTemp;
            RecordingValues.eng1RadTemp = value.eng1RadTemp;
            RecordingValues.eng2RadTemp = value.eng2RadTemp;
            RecordingValues.eng3RadTemp = value.eng3RadTemp;
            RecordingValues.eng4RadTemp = value.eng4RadTemp;
            RecordingValues.eng1FuelFlow = value.eng1FuelFlow;
            RecordingValues.eng2FuelFlow = value.eng2FuelFlow;
            RecordingValues.eng3FuelFlow = value.eng3FuelFlow;
            RecordingValues.eng4FuelFlow = value.eng4FuelFlow;
            RecordingValues.eng1CarbTemp = value.eng1CarbTemp;
            RecordingValues.eng2CarbTemp = value.eng2CarbTemp;
            RecordingValues.eng3CarbTemp = value.eng3CarbTemp;
            RecordingValues.eng4CarbTemp = value.eng4CarbTemp;
            RecordingValues.eng1MixRatio = value.eng1MixRatio;
            RecordingValues.eng2MixRatio = value.eng2MixRatio;
            RecordingValues.eng3MixRatio = value.eng3MixRatio;
            RecordingValues.eng4MixRatio = value.eng4MixRatio;
            RecordingValues.eng1N1Correct = value.eng1N1Correct;
            RecordingValues.eng2N1Correct = value.eng2N1Correct;
            RecordingValues.eng3N1Correct = value.eng3N1Correct;
            RecordingValues.eng4N1Correct = value.eng4N1Correct;
            RecordingValues.eng1N2Correct = value.eng1N2Correct;
            RecordingValues.eng2N2Correct = value.eng2N2Correct;
            RecordingValues.eng3N2Correct = value.eng3N2Correct;
            RecordingValues.eng4N2Correct = value.eng4N2Correct;
            RecordingValues.eng1FFCorrect = value.eng1FFCorrect;
            RecordingValues.eng2FFCorrect = value.eng2FFCorrect;
            RecordingValues.eng3FFCorrect = value.eng3FFCorrect;
            RecordingValues.eng4FFCorrect = value.eng4FFCorrect;
            RecordingValues.eng1MaxTorque = value.eng1MaxTorque;
            RecordingValues.eng2MaxTorque = value.eng2MaxTorque;
            RecordingValues.eng3MaxTorque = value.eng3MaxTorque;
            RecordingValues.eng4MaxTorque = value.eng4MaxTorque;
            RecordingValues.eng1PressRatio = value.eng1PressRatio;
            RecordingValues.eng2PressRatio = value.eng2PressRatio;
            RecordingValues.eng3PressRatio = value.eng3PressRatio;
            RecordingValues.eng4PressRatio = value.eng4PressRatio;
            RecordingValues.eng1ITT = value.eng1ITT;
            RecordingValues.eng2ITT = value.eng2ITT;
            RecordingValues.eng3ITT = value.eng3ITT;
            RecordingValues.eng4ITT = value.eng4ITT;
            // Engine fire flags are carried through per engine, unchanged.
            RecordingValues.eng1OnFire = value.eng1OnFire;
            RecordingValues.eng2OnFire = value.eng2OnFire;
            RecordingValues.eng3OnFire = value.eng3OnFire;
            RecordingValues.eng4OnFire = value.eng4OnFire;
            RecordingValues.wingflex1 = value.wingflex1;
            RecordingValues.wingflex2 = value.wingflex2;
            // Tank quantities are copied unchanged, in the same order as in the no-position
            // record.
            RecordingValues.fuelCenterqty = value.fuelCenterqty;
            RecordingValues.fuelCenter2qty = value.fuelCenter2qty;
            RecordingValues.fuelCenter3qty = value.fuelCenter3qty;
            RecordingValues.fuelLeftMainqty = value.fuelLeftMainqty;
            RecordingValues.fuelLeftAuxqty = value.fuelLeftAuxqty;
            RecordingValues.fuelLeftTipqty = value.fuelLeftTipqty;
            RecordingValues.fuelRightMainqty = value.fuelRightMainqty;
            RecordingValues.fuelRightAuxqty = value.fuelRightAuxqty;
            RecordingValues.fuelRightTipqty = value.fuelRightTipqty;
            RecordingValues.fuelExternal1qty = value.fuelExternal1qty;
            RecordingValues.fuelExternal2qty = value.fuelExternal2qty;
            // Body-axis velocities are shared with the no-position record. The members that follow
            // are written only in this position-carrying format.
            RecordingValues.velocityBodyZ = value.velocityBodyZ;
            RecordingValues.velocityBodyX = value.velocityBodyX;
            RecordingValues.velocityBodyY = value.velocityBodyY;
            // World-axis velocities and body rotation rates are copied unchanged. None of them is
            // recomputed from position, attitude or another velocity.
            RecordingValues.velocityWorldZ = value.velocityWorldZ;
            RecordingValues.velocityWorldX = value.velocityWorldX;
            RecordingValues.velocityWorldY = value.velocityWorldY;
            RecordingValues.rotVelBodyZ = value.rotVelBodyZ;
            RecordingValues.rotVelBodyX = value.rotVelBodyX;
            RecordingValues.rotVelBodyY = value.rotVelBodyY;
            // True speed and vertical speed are copied as recorded. Neither is recomputed from the
            // velocity components above or from airspeedraw.
            RecordingValues.truespeed = value.truespeed;
            RecordingValues.verticalspeed = value.verticalspeed;
            // The control block is repeated here, with reads from value, so the doubled members
            // keep a single factor of 2.
            RecordingValues.YOKEXPOSITION = value.YOKEXPOSITION;
            RecordingValues.YOKEYPOSITION = value.YOKEYPOSITION * 2.0;
            RecordingValues.AILERONPOSITION = value.AILERONPOSITION;
            RecordingValues.RUDDERPOSITION = value.RUDDERPOSITION;
            RecordingValues.ELEVATORPOSITION = value.ELEVATORPOSITION * 2.0;
            RecordingValues.ELEVTRIMPOSITION = value.ELEVTRIMPOSITION;
            RecordingValues.RUDDERPEDALPOSITION = value.RUDDERPEDALPOSITION;
            // Same timer sample as in the no-position conversion; lastConvertTicks always holds the
            // counter read by whichever conversion ran last.
            long counter, frequency;
            frequency = Stopwatch.Frequency;
            // The timestamp is taken before the position is stored. A reader that compares
            // lastConvertTicks with lastLatitude and lastLongitude sees values written by the same
            // call once this method returns.
            counter = Stopwatch.GetTimestamp();
            lastConvertTicks = counter;
            // Latitude and longitude are also kept in lastLatitude and lastLongitude, so each call
            // replaces the last position held by this instance. Any code that reads those fields
            // sees the position from the most recent conversion.
            RecordingValues.latitude = (lastLatitude = value.latitude);
            // Longitude follows the same rule as latitude: it is written to the instance field and
            // to the record, without offset or conversion.
            RecordingValues.longitude = (lastLongitude = value.longitude);
            // The altitude is shifted by playAltitudeOffset before it is stored; a recorded 1500 with an
            // offset of 20 is written as 1520. Latitude and longitude are stored unchanged, so
            // only the vertical position moves.
            RecordingValues.altitude = value.altitude + playAltitudeOffset;
            // The rotor switches are copied unchanged after the position and altitude are set. No
            // member of the record depends on them.
            RecordingValues.rotorGovSwitch = value.rotorGovSwitch;
            RecordingValues.rotorClutchSwitch = value.rotorClutchSwitch;
            // Same three-state override as in the no-position conversion, but this record format
            // has no GearCenter, GearRight or GearLeft, so only the handle is overridden. For
            // example, with gearOverride at 0.0 the handle is written as false whatever was
            // recorded.
            RecordingValues.landGear = (gearOverride == -1.0) ? value.landGear : (gearOverride == 1.0);

            // The record is returned with altitude offset by playAltitudeOffset. lastLatitude and
            // lastLongitude hold the recorded values, and no altitude is stored on the instance.
            return RecordingValues;
        }
    }
}
