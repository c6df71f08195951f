/*
 * Turns one captured RecordFlightInfoStruct sample into either of two narrower output records
 * inside the partial FSConnEngine class. Each converter builds a fresh target, copies values
 * across by matching field name, doubles the yoke Y and elevator positions, and sets SmokeEnabled
 * to false. Neither reads or changes any state of the engine object, so they can be called in any
 * order and any number of times on the same input. The PerfMode form also carries throttleLevPos1
 * to 4. The CustomV1 form also carries verticalspeed, groundAltitude, truespeed,
 * truespeedcalibrate and deltaheading.
 */
using static SimEnvConnEngine.RecordFlightInfo;
using static SimEnvConnEngine.SimEnvConnEngine;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine

    {
        /// <summary>
        /// Builds the CustomV1 record from one source sample, which is only read. The result
        /// depends on nothing but the argument, so converting the same sample twice gives equal
        /// results.
        /// </summary>
        public RecordFlightInfoStructDefaultAircraftCustomv1 ConvertToDefaultAircraftFormatCustomV1(RecordFlightInfoStruct item)
        {
            // Each call starts from a newly constructed target. Any field this method never
            // assigns keeps its constructed value; it is not carried over from an earlier
            // conversion.
            RecordFlightInfoStructDefaultAircraftCustomv1 singleRecordFlight = new RecordFlightInfoStructDefaultAircraftCustomv1();
            // The three radio direction fields are written here and again further down from the
            // same source fields, so the second write leaves them unchanged.
            singleRecordFlight.ADF1 = item.ADF1;
            singleRecordFlight.ADF2 = item.ADF2;
            singleRecordFlight.ADFEXT1 = item.ADFEXT1;
            // Yoke Y is doubled while yoke X is copied as is. A source value of 0.25 becomes 0.5,
            // and -0.4 becomes -0.8.
            singleRecordFlight.YOKEYPOSITION = item.YOKEYPOSITION * 2;
            singleRecordFlight.YOKEXPOSITION = item.YOKEXPOSITION;
            singleRecordFlight.RUDDERPEDALPOSITION = item.RUDDERPEDALPOSITION;
            singleRecordFlight.RUDDERPOSITION = item.RUDDERPOSITION;
            // Elevator position gets the same factor of two as yoke Y. Aileron, rudder, rudder
            // pedal and elevator trim keep their source scale. Comparing this record with the
            // source therefore means dividing out the factor for these two fields only.
            singleRecordFlight.ELEVATORPOSITION = item.ELEVATORPOSITION * 2;
            singleRecordFlight.AILERONPOSITION = item.AILERONPOSITION;
            singleRecordFlight.ELEVTRIMPOSITION = item.ELEVTRIMPOSITION;
            singleRecordFlight.pitch = item.pitch;
            singleRecordFlight.bank = item.bank;
            singleRecordFlight.heading = item.heading;
            singleRecordFlight.parkingBrakes = item.parkingBrakes;
            singleRecordFlight.spoilerLevPercent = item.spoilerLevPercent;
            // These eleven tank fields are copied directly. The matching fields ending in qty
            // follow much later with the same tank names. The two groups are separate assignments,
            // and neither is computed from the other.
            singleRecordFlight.fuelCenter1 = item.fuelCenter1;
            singleRecordFlight.fuelCenter2 = item.fuelCenter2;
            singleRecordFlight.fuelCenter3 = item.fuelCenter3;
            singleRecordFlight.fuelLeftMain = item.fuelLeftMain;
            singleRecordFlight.fuelLeftAux = item.fuelLeftAux;
            singleRecordFlight.fuelLeftTip = item.fuelLeftTip;
            singleRecordFlight.fuelRightMain = item.fuelRightMain;
            singleRecordFlight.fuelRightAux = item.fuelRightAux;
            singleRecordFlight.fuelRightTip = item.fuelRightTip;
            singleRecordFlight.fuelExternal1 = item.fuelExternal1;
            singleRecordFlight.fuelExternal2 = item.fuelExternal2;
            // The title is assigned straight across, with no trimming or formatting.
            singleRecordFlight.title = item.title;
            singleRecordFlight.flapsPerc = item.flapsPerc;
            singleRecordFlight.IsSimOnGround = item.IsSimOnGround;
            // SmokeEnabled is not taken from the sample at all. It is set to false on every
            // conversion, so no smoke state from the source reaches this record.
            singleRecordFlight.SmokeEnabled = false;
            // All four exit fields are copied whether or not the aircraft has that many exits.
            singleRecordFlight.Exit1 = item.Exit1;
            singleRecordFlight.Exit2 = item.Exit2;
            singleRecordFlight.Exit3 = item.Exit3;
            singleRecordFlight.Exit4 = item.Exit4;
            // flapsPerc above and flapsIndex here are copied independently. Nothing checks that
            // they agree with each other.
            singleRecordFlight.flapsIndex = item.flapsIndex;
            singleRecordFlight.spoilerArmed = item.spoilerArmed;
            // These three repeat assignments made at the top of the method from the same source
            // fields, so the values end up the same. ADFEXT2 is first written on the line after
            // them.
            singleRecordFlight.ADF1 = item.ADF1;
            singleRecordFlight.ADF2 = item.ADF2;
            singleRecordFlight.ADFEXT1 = item.ADFEXT1;
            singleRecordFlight.ADFEXT2 = item.ADFEXT2;
            singleRecordFlight.XNPDR = item.XNPDR;
            singleRecordFlight.InnerMarker = item.InnerMarker;
            singleRecordFlight.MiddleMarker = item.MiddleMarker;
            singleRecordFlight.OuterMarker = item.OuterMarker;
            // Active and standby COM and NAV values are copied as separate fields with no
            // swapping. For example, COM1 always comes from COM1 and COMSTANDBY1 always from
            // COMSTANDBY1.
            singleRecordFlight.COM1 = item.COM1;
            singleRecordFlight.COM2 = item.COM2;
            singleRecordFlight.COMSTANDBY1 = item.COMSTANDBY1;
            singleRecordFlight.COMSTANDBY2 = item.COMSTANDBY2;
            singleRecordFlight.NAV1 = item.NAV1;
            singleRecordFlight.NAV2 = item.NAV2;
            singleRecordFlight.NAVSTANDBY1 = item.NAVSTANDBY1;
            singleRecordFlight.NAVSTANDBY2 = item.NAVSTANDBY2;
            singleRecordFlight.OBS1 = item.OBS1;
            singleRecordFlight.OBS2 = item.OBS2;
            singleRecordFlight.CONCORDENOSE = item.CONCORDENOSE;
            // The ten light fields, from LStrobe to LCabin, are copied one to one and are not
            // combined into any single value.
            singleRecordFlight.LStrobe = item.LStrobe;
            singleRecordFlight.LPanel = item.LPanel;
            singleRecordFlight.LLanding = item.LLanding;
            singleRecordFlight.LTaxi = item.LTaxi;
            singleRecordFlight.LBeacon = item.LBeacon;
            singleRecordFlight.LNav = item.LNav;
            singleRecordFlight.LLogo = item.LLogo;
            singleRecordFlight.LWing = item.LWing;
            singleRecordFlight.LReco = item.LReco;
            singleRecordFlight.LCabin = item.LCabin;
            // The unnumbered engine fields and propRPM are copied before the numbered groups. For
            // combustion, mixture lever, propeller lever and starter, the numbered copies below
            // run only from engine 2 to 4. In this method, engine 1 values for those four are
            // carried only by the unnumbered fields.
            singleRecordFlight.engPropellerLev = item.engPropellerLev;
            singleRecordFlight.engMixtureLev = item.engMixtureLev;
            singleRecordFlight.propRPM = item.propRPM;
            singleRecordFlight.engComb = item.engComb;
            singleRecordFlight.engStarter = item.engStarter;
            singleRecordFlight.engGen = item.engGen;
            // The throttle, N1 and N2 groups are copied for engines 1 to 4. An aircraft with fewer
            // engines still gets all four slots filled with whatever the source holds.
            singleRecordFlight.eng1ThrottleP = item.eng1ThrottleP;
            singleRecordFlight.eng2ThrottleP = item.eng2ThrottleP;
            singleRecordFlight.eng3ThrottleP = item.eng3ThrottleP;
            singleRecordFlight.eng4ThrottleP = item.eng4ThrottleP;
            singleRecordFlight.eng1TurbEngN1 = item.eng1TurbEngN1;
            singleRecordFlight.eng2TurbEngN1 = item.eng2TurbEngN1;
            singleRecordFlight.eng3TurbEngN1 = item.eng3TurbEngN1;
            singleRecordFlight.eng4TurbEngN1 = item.eng4TurbEngN1;
            singleRecordFlight.eng1TurbEngN2 = item.eng1TurbEngN2;
            singleRecordFlight.eng2TurbEngN2 = item.eng2TurbEngN2;
            singleRecordFlight.eng3TurbEngN2 = item.eng3TurbEngN2;
            singleRecordFlight.eng4TurbEngN2 = item.eng4TurbEngN2;
            // The combustion, mixture and propeller lever groups start at engine 2; engine 1 comes
            // from the unnumbered fields above.
            singleRecordFlight.eng2Comb = item.eng2Comb;
            singleRecordFlight.eng3Comb = item.eng3Comb;
            singleRecordFlight.eng4Comb = item.eng4Comb;
            singleRecordFlight.eng2MixtureLev = item.eng2MixtureLev;
            singleRecordFlight.eng3MixtureLev = item.eng3MixtureLev;
            singleRecordFlight.eng4MixtureLev = item.eng4MixtureLev;
            singleRecordFlight.eng2PropellerLev = item.eng2PropellerLev;
            singleRecordFlight.eng3PropellerLev = item.eng3PropellerLev;
            singleRecordFlight.eng4PropellerLev = item.eng4PropellerLev;
            singleRecordFlight.eng1ExGasTemp = item.eng1ExGasTemp;
            singleRecordFlight.eng2ExGasTemp = item.eng2ExGasTemp;
            singleRecordFlight.eng3ExGasTemp = item.eng3ExGasTemp;
            singleRecordFlight.eng4ExGasTemp = item.eng4ExGasTemp;
            // The starters are written in the order 3, 4, 2. The order has no effect because each
            // assignment touches a different field.
            singleRecordFlight.eng3Starter = item.eng3Starter;
            singleRecordFlight.eng4Starter = item.eng4Starter;
            singleRecordFlight.eng2Starter = item.eng2Starter;
            singleRecordFlight.eng1OilTemp = item.eng1OilTemp;
            singleRecordFlight.eng2OilTemp = item.eng2OilTemp;
            singleRecordFlight.eng3OilTemp = item.eng3OilTemp;
            singleRecordFlight.eng4OilTemp = item.eng4OilTemp;
            // Generator values are copied for engines 1 to 4 as well as through the unnumbered
            // engGen above, so engine 1 appears in both places.
            singleRecordFlight.eng1Gen = item.eng1Gen;
            singleRecordFlight.eng2Gen = item.eng2Gen;
            singleRecordFlight.eng3Gen = item.eng3Gen;
            singleRecordFlight.eng4Gen = item.eng4Gen;
            // From here down to the fire flags, every per-engine group is a plain one-to-one copy
            // for engines 1 to 4, with no scaling or unit change.
            singleRecordFlight.eng1FP = item.eng1FP;
            singleRecordFlight.eng2FP = item.eng2FP;
            singleRecordFlight.eng3FP = item.eng3FP;
            singleRecordFlight.eng4FP = item.eng4FP;
            singleRecordFlight.eng1Cowl = item.eng1Cowl;
            singleRecordFlight.eng2Cowl = item.eng2Cowl;
            singleRecordFlight.eng3Cowl = item.eng3Cowl;
            singleRecordFlight.eng4Cowl = item.eng4Cowl;
            singleRecordFlight.eng1Primer = item.eng1Primer;
            singleRecordFlight.eng2Primer = item.eng2Primer;
            singleRecordFlight.eng3Primer = item.eng3Primer;
            singleRecordFlight.eng4Primer = item.eng4Primer;
            singleRecordFlight.eng1Manif = item.eng1Manif;
            singleRecordFlight.eng2Manif = item.eng2Manif;
            singleRecordFlight.eng3Manif = item.eng3Manif;
            singleRecordFlight.eng4Manif = item.eng4Manif;
            singleRecordFlight.eng1AlternateAir = item.eng1AlternateAir;
            singleRecordFlight.eng2AlternateAir = item.eng2AlternateAir;
            singleRecordFlight.eng3AlternateAir = item.eng3AlternateAir;
            singleRecordFlight.eng4AlternateAir = item.eng4AlternateAir;
            singleRecordFlight.eng1Coolant = item.eng1Coolant;
            singleRecordFlight.eng2Coolant = item.eng2Coolant;
            singleRecordFlight.eng3Coolant = item.eng3Coolant;
            singleRecordFlight.eng4Coolant = item.eng4Coolant;
            singleRecordFlight.eng1InletTemp = item.eng1InletTemp;
            singleRecordFlight.eng2InletTemp = item.eng2InletTemp;
            singleRecordFlight.eng3InletTemp = item.eng3InletTemp;
            singleRecordFlight.eng4InletTemp = item.eng4InletTemp;
            singleRecordFlight.eng1CylTemp = item.eng1CylTemp;
            singleRecordFlight.eng2CylTemp = item.eng2CylTemp;
            singleRecordFlight.eng3CylTemp = item.eng3CylTemp;
            singleRecordFlight.eng4CylTemp = item.eng4CylTemp;
            singleRecordFlight.eng1RadTemp = item.eng1RadTemp;
            singleRecordFlight.eng2RadTemp = item.eng2RadTemp;
            singleRecordFlight.eng3RadTemp = item.eng3RadTemp;
            singleRecordFlight.eng4RadTemp = item.eng4RadTemp;
            singleRecordFlight.eng1FuelFlow = item.eng1FuelFlow;
            singleRecordFlight.eng2FuelFlow = item.eng2FuelFlow;
            singleRecordFlight.eng3FuelFlow = item.eng3FuelFlow;
            singleRecordFlight.eng4FuelFlow = item.eng4FuelFlow;
            singleRecordFlight.eng1CarbTemp = item.eng1CarbTemp;
            singleRecordFlight.eng2CarbTemp = item.eng2CarbTemp;
            singleRecordFlight.eng3CarbTemp = item.eng3CarbTemp;
            singleRecordFlight.eng4CarbTemp = item.eng4CarbTemp;
            singleRecordFlight.eng1MixRatio = item.eng1MixRatio;
            singleRecordFlight.eng2MixRatio = item.eng2MixRatio;
            singleRecordFlight.eng3MixRatio = item.eng3MixRatio;
            singleRecordFlight.eng4MixRatio = item.eng4MixRatio;
            // Corrected N1, N2 and fuel flow are taken straight from the source rather than
            // derived from the raw values copied above. They can only disagree here if they
            // already disagree in the source.
            singleRecordFlight.eng1N1Correct = item.eng1N1Correct;
            singleRecordFlight.eng2N1Correct = item.eng2N1Correct;
            singleRecordFlight.eng3N1Correct = item.eng3N1Correct;
            singleRecordFlight.eng4N1Correct = item.eng4N1Correct;
            singleRecordFlight.eng1N2Correct = item.eng1N2Correct;
            singleRecordFlight.eng2N2Correct = item.eng2N2Correct;
            singleRecordFlight.eng3N2Correct = item.eng3N2Correct;
            singleRecordFlight.eng4N2Correct = item.eng4N2Correct;
            singleRecordFlight.eng1FFCorrect = item.eng1FFCorrect;
            singleRecordFlight.eng2FFCorrect = item.eng2FFCorrect;
            singleRecordFlight.eng3FFCorrect = item.eng3FFCorrect;
            singleRecordFlight.eng4FFCorrect = item.eng4FFCorrect;
            singleRecordFlight.eng1MaxTorque = item.eng1MaxTorque;
            singleRecordFlight.eng2MaxTorque = item.eng2MaxTorque;
            singleRecordFlight.eng3MaxTorque = item.eng3MaxTorque;
            singleRecordFlight.eng4MaxTorque = item.eng4MaxTorque;
            singleRecordFlight.eng1PressRatio = item.eng1PressRatio;
            singleRecordFlight.eng2PressRatio = item.eng2PressRatio;
            singleRecordFlight.eng3PressRatio = item.eng3PressRatio;
            singleRecordFlight.eng4PressRatio = item.eng4PressRatio;
            singleRecordFlight.eng1ITT = item.eng1ITT;
            singleRecordFlight.eng2ITT = item.eng2ITT;
            singleRecordFlight.eng3ITT = item.eng3ITT;
            singleRecordFlight.eng4ITT = item.eng4ITT;
            // Fire flags are copied as stored, so a set flag in the sample stays set in the
            // output.
            singleRecordFlight.eng1OnFire = item.eng1OnFire;
            singleRecordFlight.eng2OnFire = item.eng2OnFire;
            singleRecordFlight.eng3OnFire = item.eng3OnFire;
            singleRecordFlight.eng4OnFire = item.eng4OnFire;
            singleRecordFlight.wingflex1 = item.wingflex1;
            singleRecordFlight.wingflex2 = item.wingflex2;
            // These quantity fields pair with the eleven tank fields copied near the top. Note
            // that the first one is fuelCenterqty, not fuelCenter1qty.
            singleRecordFlight.fuelCenterqty = item.fuelCenterqty;
            singleRecordFlight.fuelCenter2qty = item.fuelCenter2qty;
            singleRecordFlight.fuelCenter3qty = item.fuelCenter3qty;
            singleRecordFlight.fuelLeftMainqty = item.fuelLeftMainqty;
            singleRecordFlight.fuelLeftAuxqty = item.fuelLeftAuxqty;
            singleRecordFlight.fuelLeftTipqty = item.fuelLeftTipqty;
            singleRecordFlight.fuelRightMainqty = item.fuelRightMainqty;
            singleRecordFlight.fuelRightAuxqty = item.fuelRightAuxqty;
            singleRecordFlight.fuelRightTipqty = item.fuelRightTipqty;
            singleRecordFlight.fuelExternal1qty = item.fuelExternal1qty;
            singleRecordFlight.fuelExternal2qty = item.fuelExternal2qty;
            // Body and world velocity, acceleration and body rotation velocity are copied per axis
            // in Z, X, Y order. Each axis is its own assignment, so the order has no effect, and
            // no conversion is made between body and world frames.
            singleRecordFlight.velocityBodyZ = item.velocityBodyZ;
            singleRecordFlight.velocityBodyX = item.velocityBodyX;
            singleRecordFlight.velocityBodyY = item.velocityBodyY;
            singleRecordFlight.velocityWorldZ = item.velocityWorldZ;
            singleRecordFlight.velocityWorldX = item.velocityWorldX;
            singleRecordFlight.velocityWorldY = item.velocityWorldY;
            singleRecordFlight.accelerationWorldZ = item.accelerationWorldZ;
            singleRecordFlight.accelerationWorldX = item.accelerationWorldX;
            singleRecordFlight.accelerationWorldY = item.accelerationWorldY;
            singleRecordFlight.accelerationBodyZ = item.accelerationBodyZ;
            singleRecordFlight.accelerationBodyX = item.accelerationBodyX;
            singleRecordFlight.accelerationBodyY = item.accelerationBodyY;
            singleRecordFlight.rotVelBodyZ = item.rotVelBodyZ;
            singleRecordFlight.rotVelBodyX = item.rotVelBodyX;
            singleRecordFlight.rotVelBodyY = item.rotVelBodyY;
            // verticalspeed is copied only by this converter; the PerfMode form does not receive
            // it.
            singleRecordFlight.verticalspeed = item.verticalspeed;
            // This block repeats the control-surface assignments from the top of the method, again
            // reading the unmodified source. Yoke Y and elevator therefore stay at twice the
            // source value: 0.25 still gives 0.5, not 1.0.
            singleRecordFlight.YOKEXPOSITION = item.YOKEXPOSITION;
            singleRecordFlight.YOKEYPOSITION = item.YOKEYPOSITION * 2;
            singleRecordFlight.AILERONPOSITION = item.AILERONPOSITION;
            singleRecordFlight.RUDDERPOSITION = item.RUDDERPOSITION;
            singleRecordFlight.ELEVATORPOSITION = item.ELEVATORPOSITION * 2;
            singleRecordFlight.ELEVTRIMPOSITION = item.ELEVTRIMPOSITION;
            singleRecordFlight.RUDDERPEDALPOSITION = item.RUDDERPEDALPOSITION;
            // Position is copied without rounding or range checks.
            singleRecordFlight.latitude = item.latitude;
            singleRecordFlight.longitude = item.longitude;
            singleRecordFlight.altitude = item.altitude;
            // groundAltitude is written only here and not in PerfMode. altitude is assigned twice
            // from the same source field, so its value does not change.
            singleRecordFlight.groundAltitude = item.groundAltitude;
            singleRecordFlight.altitude = item.altitude;
            // truespeed, deltaheading and truespeedcalibrate are also specific to this form. The
            // PerfMode converter leaves the equivalent fields, if its type has them, at their
            // constructed values.
            singleRecordFlight.truespeed = item.truespeed;
            singleRecordFlight.deltaheading = item.deltaheading;
            singleRecordFlight.truespeedcalibrate = item.truespeedcalibrate;
            singleRecordFlight.rotorGovSwitch = item.rotorGovSwitch;
            singleRecordFlight.rotorClutchSwitch = item.rotorClutchSwitch;
            // The overall gear value and the three per-wheel gear fields are copied separately, so
            // they match only as far as the source values match.
            singleRecordFlight.landGear = item.landGear;
            singleRecordFlight.GearCenter = item.GearCenter;
            singleRecordFlight.GearRight = item.GearRight;
            singleRecordFlight.GearLeft = item.GearLeft;
            // No value is clamped or validated, so out-of-range input passes through. For example,
            // a source elevator of 0.8 comes out as 1.6.
            return singleRecordFlight;
        }
        /// <summary>
        /// Builds the PerfMode record using the same copy-and-double rules as the CustomV1
        /// converter. It adds throttleLevPos1 to 4 and omits verticalspeed, groundAltitude,
        /// truespeed, deltaheading and truespeedcalibrate. Like the other converter, it uses
        /// nothing but its argument.
        /// </summary>
        public RecordFlightInfoStructDefaultAircraftPerfMode ConvertToDefaultAircraftFormatPerfMode(RecordFlightInfoStruct def)
        {
            // Starting from a freshly constructed target means the fields this method skips hold
            // their constructed values, never data from another sample.
            RecordFlightInfoStructDefaultAircraftPerfMode perfMode = new RecordFlightInfoStructDefaultAircraftPerfMode();
            perfMode.ADF1 = def.ADF1;
            perfMode.ADF2 = def.ADF2;
            perfMode.ADFEXT1 = def.ADFEXT1;
            // Yoke Y and elevator are doubled here just as in the CustomV1 converter. A source
            // yoke Y of -0.3 becomes -0.6, while yoke X, aileron, rudder and trim keep their
            // source scale.
            perfMode.YOKEYPOSITION = def.YOKEYPOSITION * 2;
            perfMode.YOKEXPOSITION = def.YOKEXPOSITION;
            perfMode.RUDDERPEDALPOSITION = def.RUDDERPEDALPOSITION;
            perfMode.RUDDERPOSITION = def.RUDDERPOSITION;
            perfMode.ELEVATORPOSITION = def.ELEVATORPOSITION * 2;
            perfMode.AILERONPOSITION = def.AILERONPOSITION;
            perfMode.ELEVTRIMPOSITION = def.ELEVTRIMPOSITION;
            perfMode.pitch = def.pitch;
            perfMode.bank = def.bank;
            perfMode.heading = def.heading;
            perfMode.parkingBrakes = def.parkingBrakes;
            perfMode.spoilerLevPercent = def.spoilerLevPercent;
            // The four throttle lever positions are copied only by this converter. The CustomV1
            // form gets throttle data only through the eng1ThrottleP to eng4ThrottleP group, which
            // both converters copy.
            perfMode.throttleLevPos1 = def.throttleLevPos1;
            perfMode.throttleLevPos2 = def.throttleLevPos2;
            perfMode.throttleLevPos3 = def.throttleLevPos3;
            perfMode.throttleLevPos4 = def.throttleLevPos4;
            perfMode.fuelCenter1 = def.fuelCenter1;
            perfMode.fuelCenter2 = def.fuelCenter2;
            perfMode.fuelCenter3 = def.fuelCenter3;
            perfMode.fuelLeftMain = def.fuelLeftMain;
            perfMode.fuelLeftAux = def.fuelLeftAux;
            perfMode.fuelLeftTip = def.fuelLeftTip;
            perfMode.fuelRightMain = def.fuelRightMain;
            perfMode.fuelRightAux = def.fuelRightAux;
            perfMode.fuelRightTip = def.fuelRightTip;
            perfMode.fuelExternal1 = def.fuelExternal1;
            perfMode.fuelExternal2 = def.fuelExternal2;
            perfMode.title = def.title;
            perfMode.flapsPerc = def.flapsPerc;
            perfMode.IsSimOnGround = def.IsSimOnGround;
            // As in the other converter, smoke is always reported as off, whatever the sample
            // holds.
            perfMode.SmokeEnabled = false;
            perfMode.Exit1 = def.Exit1;
            perfMode.Exit2 = def.Exit2;
            perfMode.Exit3 = def.Exit3;
            perfMode.Exit4 = def.Exit4;
            perfMode.flapsIndex = def.flapsIndex;
            perfMode.spoilerArmed = def.spoilerArmed;
            // These repeat the first three assignments from the same source fields, so their
            // values do not change. ADFEXT2 is first written after them.
            perfMode.ADF1 = def.ADF1;
            perfMode.ADF2 = def.ADF2;
            perfMode.ADFEXT1 = def.ADFEXT1;
            perfMode.ADFEXT2 = def.ADFEXT2;
            perfMode.XNPDR = def.XNPDR;
            perfMode.InnerMarker = def.InnerMarker;
            perfMode.MiddleMarker = def.MiddleMarker;
            perfMode.OuterMarker = def.OuterMarker;
            perfMode.COM1 = def.COM1;
            perfMode.COM2 = def.COM2;
            perfMode.COMSTANDBY1 = def.COMSTANDBY1;
            perfMode.COMSTANDBY2 = def.COMSTANDBY2;
            perfMode.NAV1 = def.NAV1;
            perfMode.NAV2 = def.NAV2;
            perfMode.NAVSTANDBY1 = def.NAVSTANDBY1;
            perfMode.NAVSTANDBY2 = def.NAVSTANDBY2;
            perfMode.OBS1 = def.OBS1;
            perfMode.OBS2 = def.OBS2;
            perfMode.CONCORDENOSE = def.CONCORDENOSE;
            perfMode.LStrobe = def.LStrobe;
            perfMode.LPanel = def.LPanel;
            perfMode.LLanding = def.LLanding;
            perfMode.LTaxi = def.LTaxi;
            perfMode.LBeacon = def.LBeacon;
            perfMode.LNav = def.LNav;
            perfMode.LLogo = def.LLogo;
            perfMode.LWing = def.LWing;
            perfMode.LReco = def.LReco;
            perfMode.LCabin = def.LCabin;
            perfMode.engPropellerLev = def.engPropellerLev;
            perfMode.engMixtureLev = def.engMixtureLev;
            perfMode.propRPM = def.propRPM;
            perfMode.engComb = def.engComb;
            perfMode.engStarter = def.engStarter;
            perfMode.engGen = def.engGen;
            perfMode.eng1ThrottleP = def.eng1ThrottleP;
            perfMode.eng2ThrottleP = def.eng2ThrottleP;
            perfMode.eng3ThrottleP = def.eng3ThrottleP;
            perfMode.eng4ThrottleP = def.eng4ThrottleP;
            // The engine groups below mirror the CustomV1 converter line for line. A change to one
            // converter's engine mapping usually needs the same change in the other to keep the
            // two forms consistent.
            perfMode.eng1TurbEngN1 = def.eng1TurbEngN1;
            perfMode.eng2TurbEngN1 = def.eng2TurbEngN1;
            perfMode.eng3TurbEngN1 = def.eng3TurbEngN1;
            perfMode.eng4TurbEngN1 = def.eng4TurbEngN1;
            perfMode.eng1TurbEngN2 = def.eng1TurbEngN2;
            perfMode.eng2TurbEngN2 = def.eng2TurbEngN2;
            perfMode.eng3TurbEngN2 = def.eng3TurbEngN2;
            perfMode.eng4TurbEngN2 = def.eng4TurbEngN2;
            // These groups start at engine 2; engine 1 is carried by the unnumbered engComb,
            // engMixtureLev and engPropellerLev copied above.
            perfMode.eng2Comb = def.eng2Comb;
            perfMode.eng3Comb = def.eng3Comb;
            perfMode.eng4Comb = def.eng4Comb;
            perfMode.eng2MixtureLev = def.eng2MixtureLev;
            perfMode.eng3MixtureLev = def.eng3MixtureLev;
            perfMode.eng4MixtureLev = def.eng4MixtureLev;
            perfMode.eng2PropellerLev = def.eng2PropellerLev;
            perfMode.eng3PropellerLev = def.eng3PropellerLev;
            perfMode.eng4PropellerLev = def.eng4PropellerLev;
            perfMode.eng1ExGasTemp = def.eng1ExGasTemp;
            perfMode.eng2ExGasTemp = def.eng2ExGasTemp;
            perfMode.eng3ExGasTemp = def.eng3ExGasTemp;
            perfMode.eng4ExGasTemp = def.eng4ExGasTemp;
            // The starters are written in the order 3, 4, 2; only the unnumbered engStarter holds
            // engine 1 here.
            perfMode.eng3Starter = def.eng3Starter;
            perfMode.eng4Starter = def.eng4Starter;
            perfMode.eng2Starter = def.eng2Starter;
            perfMode.eng1OilTemp = def.eng1OilTemp;
            perfMode.eng2OilTemp = def.eng2OilTemp;
            perfMode.eng3OilTemp = def.eng3OilTemp;
            perfMode.eng4OilTemp = def.eng4OilTemp;
            perfMode.eng1Gen = def.eng1Gen;
            perfMode.eng2Gen = def.eng2Gen;
            perfMode.eng3Gen = def.eng3Gen;
            perfMode.eng4Gen = def.eng4Gen;
            perfMode.eng1FP = def.eng1FP;
            perfMode.eng2FP = def.eng2FP;
            perfMode.eng3FP = def.eng3FP;
            perfMode.eng4FP = def.eng4FP;
            perfMode.eng1Cowl = def.eng1Cowl;
            perfMode.eng2Cowl = def.eng2Cowl;
            perfMode.eng3Cowl = def.eng3Cowl;
            perfMode.eng4Cowl = def.eng4Cowl;
            perfMode.eng1Primer = def.eng1Primer;
            perfMode.eng2Primer = def.eng2Primer;
            perfMode.eng3Primer = def.eng3Primer;
            perfMode.eng4Primer = def.eng4Primer;
            perfMode.eng1Manif = def.eng1Manif;
            perfMode.eng2Manif = def.eng2Manif;
            perfMode.eng3Manif = def.eng3Manif;
            perfMode.eng4Manif = def.eng4Manif;
            perfMode.eng1AlternateAir = def.eng1AlternateAir;
            perfMode.eng2AlternateAir = def.eng2AlternateAir;
            perfMode.eng3AlternateAir = def.eng3AlternateAir;
            perfMode.eng4AlternateAir = def.eng4AlternateAir;
            perfMode.eng1Coolant = def.eng1Coolant;
            perfMode.eng2Coolant = def.eng2Coolant;
            perfMode.eng3Coolant = def.eng3Coolant;
            perfMode.eng4Coolant = def.eng4Coolant;
            perfMode.eng1InletTemp = def.eng1InletTemp;
            perfMode.eng2InletTemp = def.eng2InletTemp;
            perfMode.eng3InletTemp = def.eng3InletTemp;
            perfMode.eng4InletTemp = def.eng4InletTemp;
            perfMode.eng1CylTemp = def.eng1CylTemp;
            perfMode.eng2CylTemp = def.eng2CylTemp;
            perfMode.eng3CylTemp = def.eng3CylTemp;
            perfMode.eng4CylTemp = def.eng4CylTemp;
            perfMode.eng1RadTemp = def.eng1RadTemp;
            perfMode.eng2RadTemp = def.eng2RadTemp;
            perfMode.eng3RadTemp = def.eng3RadTemp;
            perfMode.eng4RadTemp = def.eng4RadTemp;
            perfMode.eng1FuelFlow = def.eng1FuelFlow;
            perfMode.eng2FuelFlow = def.eng2FuelFlow;
            perfMode.eng3FuelFlow = def.eng3FuelFlow;
            perfMode.eng4FuelFlow = def.eng4FuelFlow;
            perfMode.eng1CarbTemp = def.eng1CarbTemp;
            perfMode.eng2CarbTemp = def.eng2CarbTemp;
            perfMode.eng3CarbTemp = def.eng3CarbTemp;
            perfMode.eng4CarbTemp = def.eng4CarbTemp;
            perfMode.eng1MixRatio = def.eng1MixRatio;
            perfMode.eng2MixRatio = def.eng2MixRatio;
            perfMode.eng3MixRatio = def.eng3MixRatio;
            perfMode.eng4MixRatio = def.eng4MixRatio;
            perfMode.eng1N1Correct = def.eng1N1Correct;
            perfMode.eng2N1Correct = def.eng2N1Correct;
            perfMode.eng3N1Correct = def.eng3N1Correct;
            perfMode.eng4N1Correct = def.eng4N1Correct;
            perfMode.eng1N2Correct = def.eng1N2Correct;
            perfMode.eng2N2Correct = def.eng2N2Correct;
            perfMode.eng3N2Correct = def.eng3N2Correct;
            perfMode.eng4N2Correct = def.eng4N2Correct;
            perfMode.eng1FFCorrect = def.eng1FFCorrect;
            perfMode.eng2FFCorrect = def.eng2FFCorrect;
            perfMode.eng3FFCorrect = def.eng3FFCorrect;
            perfMode.eng4FFCorrect = def.eng4FFCorrect;
            perfMode.eng1MaxTorque = def.eng1MaxTorque;
            perfMode.eng2MaxTorque = def.eng2MaxTorque;
            perfMode.eng3MaxTorque = def.eng3MaxTorque;
            perfMode.eng4MaxTorque = def.eng4MaxTorque;
            perfMode.eng1PressRatio = def.eng1PressRatio;
            perfMode.eng2PressRatio = def.eng2PressRatio;
            perfMode.eng3PressRatio = def.eng3PressRatio;
            perfMode.eng4PressRatio = def.eng4PressRatio;
            perfMode.eng1ITT = def.eng1ITT;
            perfMode.eng2ITT = def.eng2ITT;
            perfMode.eng3ITT = def.eng3ITT;
            perfMode.eng4ITT = def.eng4ITT;
            // Fire flags for all four engines are copied as stored.
            perfMode.eng1OnFire = def.eng1OnFire;
            perfMode.eng2OnFire = def.eng2OnFire;
            perfMode.eng3OnFire = def.eng3OnFire;
            perfMode.eng4OnFire = def.eng4OnFire;
            perfMode.wingflex1 = def.wingflex1;
            perfMode.wingflex2 = def.wingflex2;
            // These tank quantities are independent of the tank fields copied near the top;
            // neither group is computed from the other.
            perfMode.fuelCenterqty = def.fuelCenterqty;
            perfMode.fuelCenter2qty = def.fuelCenter2qty;
            perfMode.fuelCenter3qty = def.fuelCenter3qty;
            perfMode.fuelLeftMainqty = def.fuelLeftMainqty;
            perfMode.fuelLeftAuxqty = def.fuelLeftAuxqty;
            perfMode.fuelLeftTipqty = def.fuelLeftTipqty;
            perfMode.fuelRightMainqty = def.fuelRightMainqty;
            perfMode.fuelRightAuxqty = def.fuelRightAuxqty;
            perfMode.fuelRightTipqty = def.fuelRightTipqty;
            perfMode.fuelExternal1qty = def.fuelExternal1qty;
            perfMode.fuelExternal2qty = def.fuelExternal2qty;
            // Motion values are copied per axis, with no frame conversion between body and world.
            perfMode.velocityBodyZ = def.velocityBodyZ;
            perfMode.velocityBodyX = def.velocityBodyX;
            perfMode.velocityBodyY = def.velocityBodyY;
            perfMode.velocityWorldZ = def.velocityWorldZ;
            perfMode.velocityWorldX = def.velocityWorldX;
            perfMode.velocityWorldY = def.velocityWorldY;
            perfMode.accelerationWorldZ = def.accelerationWorldZ;
            perfMode.accelerationWorldX = def.accelerationWorldX;
            perfMode.accelerationWorldY = def.accelerationWorldY;
            perfMode.accelerationBodyZ = def.accelerationBodyZ;
            perfMode.accelerationBodyX = def.accelerationBodyX;
            perfMode.accelerationBodyY = def.accelerationBodyY;
            perfMode.rotVelBodyZ = def.rotVelBodyZ;
            perfMode.rotVelBodyX = def.rotVelBodyX;
            perfMode.rotVelBodyY = def.rotVelBodyY;
            // This repeat of the control-surface block reads the unmodified source again, so yoke
            // Y and elevator remain exactly twice the source value.
            perfMode.YOKEXPOSITION = def.YOKEXPOSITION;
            perfMode.YOKEYPOSITION = def.YOKEYPOSITION * 2;
            perfMode.AILERONPOSITION = def.AILERONPOSITION;
            perfMode.RUDDERPOSITION = def.RUDDERPOSITION;
            perfMode.ELEVATORPOSITION = def.ELEVATORPOSITION * 2;
            perfMode.ELEVTRIMPOSITION = def.ELEVTRIMPOSITION;
            perfMode.RUDDERPEDALPOSITION = def.RUDDERPEDALPOSITION;
            // Position stops at latitude, longitude and altitude here; this form is given no
            // ground altitude.
            perfMode.latitude = def.latitude;
            perfMode.longitude = def.longitude;
            perfMode.altitude = def.altitude;
            // The rotor switches are copied even for aircraft without rotors.
            perfMode.rotorGovSwitch = def.rotorGovSwitch;
            perfMode.rotorClutchSwitch = def.rotorClutchSwitch;
            // The gear fields are copied separately, as in the other converter.
            perfMode.landGear = def.landGear;
            perfMode.GearCenter = def.GearCenter;
            perfMode.GearRight = def.GearRight;
            perfMode.GearLeft = def.GearLeft;
            // The record is returned without any clamping, so a source elevator of -0.7 comes out
            // as -1.4.
            return perfMode;
        }
    }
}
