/*
 * Two conversions turn one recorded flight sample into a playback record: one format leaves
 * altitude unset, and the camera format adds three caller-supplied integers and an offset
 * altitude. Each conversion starts from a zeroed struct and copies controls, radios, lights,
 * engines, fuel and gear one field at a time. Yoke Y and elevator positions are doubled on the
 * way, and SmokeEnabled is always forced to false. Both methods also write the engine's
 * lastConvertTicks, lastLatitude and lastLongitude, so these shared fields reflect whichever
 * conversion ran most recently. Calls do not depend on each other's order beyond that shared
 * state.
 */
using Microsoft.FlightSimulator.SimConnect;
using System.Diagnostics;
using SimEnvConnEngine;
using System.Windows.Forms;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Builds the no-altitude record from one sample passed as task. Every field this method
        /// does not name keeps the zero, false or null it had in the default value. Apart from the
        /// two doubled control positions and SmokeEnabled, each value is copied unchanged, with no
        /// unit conversion, clamping or validation. Besides returning the record, the call updates
        /// lastConvertTicks, lastLatitude and lastLongitude on this instance.
        /// </summary>
        public RecordFlightInfo.RecordFlightInfoStructDefaultAircraftNoAltitude
            ConvertToDefaultAircraftNoAltitudeFormat(RecordFlightInfo.RecordFlightInfoStruct task)
        {
            // The local starts as default(...), the zeroed value of the struct. The assignments
            // below fill in this local, and the return hands back its final contents.
            RecordFlightInfo.RecordFlightInfoStructDefaultAircraftNoAltitude RecordFlightInfoStructDefaultAircraftNoAltitude =
                (default(RecordFlightInfo.RecordFlightInfoStructDefaultAircraftNoAltitude));
            // These three ADF values are copied again from the same source fields in the radio
            // group further down, so both writes store identical values.
            RecordFlightInfoStructDefaultAircraftNoAltitude.ADF1 = task.ADF1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.ADF2 = task.ADF2;
            RecordFlightInfoStructDefaultAircraftNoAltitude.ADFEXT1 = task.ADFEXT1;
            // YOKEYPOSITION is doubled: a recorded 0.25 becomes 0.5 and -0.4 becomes -0.8.
            // YOKEXPOSITION on the next line is copied unscaled. The same doubling is repeated in
            // the control block near the end of the method, and that later write runs last, so it
            // sets the final value. A change to the factor only shows in the result if that later
            // line changes too.
            RecordFlightInfoStructDefaultAircraftNoAltitude.YOKEYPOSITION = task.YOKEYPOSITION * 2.0;
            RecordFlightInfoStructDefaultAircraftNoAltitude.YOKEXPOSITION = task.YOKEXPOSITION;
            // Rudder pedal and rudder surface positions are separate fields, each copied as
            // stored. Neither one is derived from the other.
            RecordFlightInfoStructDefaultAircraftNoAltitude.RUDDERPEDALPOSITION = task.RUDDERPEDALPOSITION;
            RecordFlightInfoStructDefaultAircraftNoAltitude.RUDDERPOSITION = task.RUDDERPOSITION;
            // ELEVATORPOSITION gets the same doubling as the yoke Y axis: 0.1 in the sample is
            // written as 0.2. No clamp follows, so a recorded 0.6 leaves as 1.2.
            RecordFlightInfoStructDefaultAircraftNoAltitude.ELEVATORPOSITION = task.ELEVATORPOSITION * 2.0;
            RecordFlightInfoStructDefaultAircraftNoAltitude.AILERONPOSITION = task.AILERONPOSITION;
            // Elevator trim is copied unchanged, unlike the elevator position above it.
            RecordFlightInfoStructDefaultAircraftNoAltitude.ELEVTRIMPOSITION = task.ELEVTRIMPOSITION;
            // Pitch, bank and heading pass through without unit conversion or wrapping. Whatever
            // range the recorder stored is what the result carries.
            RecordFlightInfoStructDefaultAircraftNoAltitude.pitch = task.pitch;
            RecordFlightInfoStructDefaultAircraftNoAltitude.bank = task.bank;
            RecordFlightInfoStructDefaultAircraftNoAltitude.heading = task.heading;
            // Parking brake and spoiler lever percentage are copied directly. The spoiler armed
            // flag is copied separately further down.
            RecordFlightInfoStructDefaultAircraftNoAltitude.parkingBrakes = task.parkingBrakes;
            RecordFlightInfoStructDefaultAircraftNoAltitude.spoilerLevPercent = task.spoilerLevPercent;
            // The eleven tank fields from fuelCenter1 to fuelExternal2 are copied unchanged. The
            // matching quantity fields ending in qty form a separate group copied much later in
            // the method. A tank added to the struct needs a line in each group to reach the
            // result.
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelCenter1 = task.fuelCenter1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelCenter2 = task.fuelCenter2;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelCenter3 = task.fuelCenter3;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelLeftMain = task.fuelLeftMain;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelLeftAux = task.fuelLeftAux;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelLeftTip = task.fuelLeftTip;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelRightMain = task.fuelRightMain;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelRightAux = task.fuelRightAux;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelRightTip = task.fuelRightTip;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelExternal1 = task.fuelExternal1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelExternal2 = task.fuelExternal2;
            // title is assigned directly from the sample, with no trimming or check done here.
            RecordFlightInfoStructDefaultAircraftNoAltitude.title = task.title;
            RecordFlightInfoStructDefaultAircraftNoAltitude.flapsPerc = task.flapsPerc;
            // IsSimOnGround comes from the sample itself, not from a fresh reading taken when the
            // conversion runs.
            RecordFlightInfoStructDefaultAircraftNoAltitude.IsSimOnGround = task.IsSimOnGround;
            // SmokeEnabled is set to false on every call, whatever the sample holds. It is the
            // only field in this method set from a constant instead of from task.
            RecordFlightInfoStructDefaultAircraftNoAltitude.SmokeEnabled = false;
            // The four exit values are copied one to one: Exit1 to Exit1, and so on up to Exit4.
            RecordFlightInfoStructDefaultAircraftNoAltitude.Exit1 = task.Exit1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.Exit2 = task.Exit2;
            RecordFlightInfoStructDefaultAircraftNoAltitude.Exit3 = task.Exit3;
            RecordFlightInfoStructDefaultAircraftNoAltitude.Exit4 = task.Exit4;
            // flapsIndex is carried next to flapsPerc, which was copied earlier. No consistency
            // check is made between the two flap values.
            RecordFlightInfoStructDefaultAircraftNoAltitude.flapsIndex = task.flapsIndex;
            RecordFlightInfoStructDefaultAircraftNoAltitude.spoilerArmed = task.spoilerArmed;
            // The radio group begins by rewriting ADF1, ADF2 and ADFEXT1 with the values already
            // set at the top. ADFEXT2 is assigned only here.
            RecordFlightInfoStructDefaultAircraftNoAltitude.ADF1 = task.ADF1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.ADF2 = task.ADF2;
            RecordFlightInfoStructDefaultAircraftNoAltitude.ADFEXT1 = task.ADFEXT1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.ADFEXT2 = task.ADFEXT2;
            // XNPDR and the inner, middle and outer marker values are copied as stored.
            RecordFlightInfoStructDefaultAircraftNoAltitude.XNPDR = task.XNPDR;
            RecordFlightInfoStructDefaultAircraftNoAltitude.InnerMarker = task.InnerMarker;
            RecordFlightInfoStructDefaultAircraftNoAltitude.MiddleMarker = task.MiddleMarker;
            RecordFlightInfoStructDefaultAircraftNoAltitude.OuterMarker = task.OuterMarker;
            // Active and standby COM and NAV values are copied in pairs, active first. The method
            // does not swap them or check their ranges, so a standby value in the sample stays
            // standby in the result.
            RecordFlightInfoStructDefaultAircraftNoAltitude.COM1 = task.COM1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.COM2 = task.COM2;
            RecordFlightInfoStructDefaultAircraftNoAltitude.COMSTANDBY1 = task.COMSTANDBY1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.COMSTANDBY2 = task.COMSTANDBY2;
            RecordFlightInfoStructDefaultAircraftNoAltitude.NAV1 = task.NAV1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.NAV2 = task.NAV2;
            RecordFlightInfoStructDefaultAircraftNoAltitude.NAVSTANDBY1 = task.NAVSTANDBY1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.NAVSTANDBY2 = task.NAVSTANDBY2;
            // OBS1, OBS2 and CONCORDENOSE are copied unchanged, like the radio values before them.
            RecordFlightInfoStructDefaultAircraftNoAltitude.OBS1 = task.OBS1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.OBS2 = task.OBS2;
            RecordFlightInfoStructDefaultAircraftNoAltitude.CONCORDENOSE = task.CONCORDENOSE;
            // The ten light fields from LStrobe to LCabin are copied one by one. A light missing
            // from this list would keep its zero or false default in the result.
            RecordFlightInfoStructDefaultAircraftNoAltitude.LStrobe = task.LStrobe;
            RecordFlightInfoStructDefaultAircraftNoAltitude.LPanel = task.LPanel;
            RecordFlightInfoStructDefaultAircraftNoAltitude.LLanding = task.LLanding;
            RecordFlightInfoStructDefaultAircraftNoAltitude.LTaxi = task.LTaxi;
            RecordFlightInfoStructDefaultAircraftNoAltitude.LBeacon = task.LBeacon;
            RecordFlightInfoStructDefaultAircraftNoAltitude.LNav = task.LNav;
            RecordFlightInfoStructDefaultAircraftNoAltitude.LLogo = task.LLogo;
            RecordFlightInfoStructDefaultAircraftNoAltitude.LWing = task.LWing;
            RecordFlightInfoStructDefaultAircraftNoAltitude.LReco = task.LReco;
            RecordFlightInfoStructDefaultAircraftNoAltitude.LCabin = task.LCabin;

            // Combustion, mixture, propeller lever and starter are each copied as an unprefixed
            // field plus eng2 to eng4 versions, with no eng1 name. Generators have both engGen and
            // eng1Gen to eng4Gen. propRPM is a single field.
            RecordFlightInfoStructDefaultAircraftNoAltitude.engPropellerLev = task.engPropellerLev;
            RecordFlightInfoStructDefaultAircraftNoAltitude.engMixtureLev = task.engMixtureLev;
            RecordFlightInfoStructDefaultAircraftNoAltitude.propRPM = task.propRPM;
            RecordFlightInfoStructDefaultAircraftNoAltitude.engComb = task.engComb;
            RecordFlightInfoStructDefaultAircraftNoAltitude.engStarter = task.engStarter;
            RecordFlightInfoStructDefaultAircraftNoAltitude.engGen = task.engGen;
            // Throttle, N1 and N2 each come in four numbered fields for engines 1 to 4, copied in
            // engine order.
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1ThrottleP = task.eng1ThrottleP;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2ThrottleP = task.eng2ThrottleP;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3ThrottleP = task.eng3ThrottleP;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4ThrottleP = task.eng4ThrottleP;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1TurbEngN1 = task.eng1TurbEngN1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2TurbEngN1 = task.eng2TurbEngN1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3TurbEngN1 = task.eng3TurbEngN1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4TurbEngN1 = task.eng4TurbEngN1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1TurbEngN2 = task.eng1TurbEngN2;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2TurbEngN2 = task.eng2TurbEngN2;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3TurbEngN2 = task.eng3TurbEngN2;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4TurbEngN2 = task.eng4TurbEngN2;
            // These are the eng2 to eng4 partners of the unprefixed combustion, mixture and
            // propeller lever fields copied above.
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2Comb = task.eng2Comb;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3Comb = task.eng3Comb;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4Comb = task.eng4Comb;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2MixtureLev = task.eng2MixtureLev;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3MixtureLev = task.eng3MixtureLev;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4MixtureLev = task.eng4MixtureLev;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2PropellerLev = task.eng2PropellerLev;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3PropellerLev = task.eng3PropellerLev;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4PropellerLev = task.eng4PropellerLev;
            // Exhaust gas temperatures for engines 1 to 4 are copied unchanged.
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1ExGasTemp = task.eng1ExGasTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2ExGasTemp = task.eng2ExGasTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3ExGasTemp = task.eng3ExGasTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4ExGasTemp = task.eng4ExGasTemp;
            // Starters are copied in the order 3, 4, 2. Each line writes a different field, so the
            // order does not change the result.
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3Starter = task.eng3Starter;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4Starter = task.eng4Starter;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2Starter = task.eng2Starter;

            // Each per-engine reading from oil temperature down to fire state uses four lines, one
            // for each of engines 1 to 4, copied unchanged. A new per-engine value needs four
            // lines here and four in the camera conversion to appear in both formats.
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1OilTemp = task.eng1OilTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2OilTemp = task.eng2OilTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3OilTemp = task.eng3OilTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4OilTemp = task.eng4OilTemp;
            // These numbered generator fields are copied in addition to the unprefixed engGen
            // above. Both sets reach the result.
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1Gen = task.eng1Gen;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2Gen = task.eng2Gen;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3Gen = task.eng3Gen;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4Gen = task.eng4Gen;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1FP = task.eng1FP;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2FP = task.eng2FP;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3FP = task.eng3FP;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4FP = task.eng4FP;
            // Cowl, primer, manifold and alternate air values follow the same four-engine pattern
            // without scaling.
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1Cowl = task.eng1Cowl;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2Cowl = task.eng2Cowl;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3Cowl = task.eng3Cowl;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4Cowl = task.eng4Cowl;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1Primer = task.eng1Primer;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2Primer = task.eng2Primer;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3Primer = task.eng3Primer;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4Primer = task.eng4Primer;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1Manif = task.eng1Manif;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2Manif = task.eng2Manif;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3Manif = task.eng3Manif;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4Manif = task.eng4Manif;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1AlternateAir = task.eng1AlternateAir;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2AlternateAir = task.eng2AlternateAir;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3AlternateAir = task.eng3AlternateAir;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4AlternateAir = task.eng4AlternateAir;
            // Coolant, inlet, cylinder and radiator temperatures are copied as raw values. No unit
            // change happens in this method.
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1Coolant = task.eng1Coolant;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2Coolant = task.eng2Coolant;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3Coolant = task.eng3Coolant;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4Coolant = task.eng4Coolant;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1InletTemp = task.eng1InletTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2InletTemp = task.eng2InletTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3InletTemp = task.eng3InletTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4InletTemp = task.eng4InletTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1CylTemp = task.eng1CylTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2CylTemp = task.eng2CylTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3CylTemp = task.eng3CylTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4CylTemp = task.eng4CylTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1RadTemp = task.eng1RadTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2RadTemp = task.eng2RadTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3RadTemp = task.eng3RadTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4RadTemp = task.eng4RadTemp;
            // Fuel flow and carburetor temperature for each engine are copied unchanged.
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1FuelFlow = task.eng1FuelFlow;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2FuelFlow = task.eng2FuelFlow;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3FuelFlow = task.eng3FuelFlow;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4FuelFlow = task.eng4FuelFlow;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1CarbTemp = task.eng1CarbTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2CarbTemp = task.eng2CarbTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3CarbTemp = task.eng3CarbTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4CarbTemp = task.eng4CarbTemp;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1MixRatio = task.eng1MixRatio;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2MixRatio = task.eng2MixRatio;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3MixRatio = task.eng3MixRatio;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4MixRatio = task.eng4MixRatio;
            // The corrected N1, N2 and fuel flow fields are copied as stored. This method does not
            // compute them from the raw N1, N2 or fuel flow values.
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1N1Correct = task.eng1N1Correct;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2N1Correct = task.eng2N1Correct;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3N1Correct = task.eng3N1Correct;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4N1Correct = task.eng4N1Correct;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1N2Correct = task.eng1N2Correct;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2N2Correct = task.eng2N2Correct;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3N2Correct = task.eng3N2Correct;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4N2Correct = task.eng4N2Correct;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1FFCorrect = task.eng1FFCorrect;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2FFCorrect = task.eng2FFCorrect;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3FFCorrect = task.eng3FFCorrect;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4FFCorrect = task.eng4FFCorrect;
            // Max torque, pressure ratio and ITT fields pass through unchanged for all four
            // engines.
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1MaxTorque = task.eng1MaxTorque;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2MaxTorque = task.eng2MaxTorque;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3MaxTorque = task.eng3MaxTorque;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4MaxTorque = task.eng4MaxTorque;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1PressRatio = task.eng1PressRatio;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2PressRatio = task.eng2PressRatio;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3PressRatio = task.eng3PressRatio;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4PressRatio = task.eng4PressRatio;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1ITT = task.eng1ITT;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2ITT = task.eng2ITT;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3ITT = task.eng3ITT;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4ITT = task.eng4ITT;
            // The four fire flags are only copied into the result. The conversion takes no other
            // action on them.
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng1OnFire = task.eng1OnFire;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng2OnFire = task.eng2OnFire;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng3OnFire = task.eng3OnFire;
            RecordFlightInfoStructDefaultAircraftNoAltitude.eng4OnFire = task.eng4OnFire;
            // Both wing flex values are copied unchanged.
            RecordFlightInfoStructDefaultAircraftNoAltitude.wingflex1 = task.wingflex1;
            RecordFlightInfoStructDefaultAircraftNoAltitude.wingflex2 = task.wingflex2;
            // The eleven quantity fields mirror the eleven fuel fields copied near the top, tank
            // for tank.
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelCenterqty = task.fuelCenterqty;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelCenter2qty = task.fuelCenter2qty;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelCenter3qty = task.fuelCenter3qty;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelLeftMainqty = task.fuelLeftMainqty;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelLeftAuxqty = task.fuelLeftAuxqty;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelLeftTipqty = task.fuelLeftTipqty;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelRightMainqty = task.fuelRightMainqty;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelRightAuxqty = task.fuelRightAuxqty;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelRightTipqty = task.fuelRightTipqty;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelExternal1qty = task.fuelExternal1qty;
            RecordFlightInfoStructDefaultAircraftNoAltitude.fuelExternal2qty = task.fuelExternal2qty;
            // Body and world velocities are copied axis by axis in Z, X, Y order, followed by the
            // three body rotation rates. The camera conversion assigns none of these fields.
            RecordFlightInfoStructDefaultAircraftNoAltitude.velocityBodyZ = task.velocityBodyZ;
            RecordFlightInfoStructDefaultAircraftNoAltitude.velocityBodyX = task.velocityBodyX;
            RecordFlightInfoStructDefaultAircraftNoAltitude.velocityBodyY = task.velocityBodyY;
            RecordFlightInfoStructDefaultAircraftNoAltitude.velocityWorldZ = task.velocityWorldZ;
            RecordFlightInfoStructDefaultAircraftNoAltitude.velocityWorldX = task.velocityWorldX;
            RecordFlightInfoStructDefaultAircraftNoAltitude.velocityWorldY = task.velocityWorldY;
            RecordFlightInfoStructDefaultAircraftNoAltitude.rotVelBodyZ = task.rotVelBodyZ;
            RecordFlightInfoStructDefaultAircraftNoAltitude.rotVelBodyX = task.rotVelBodyX;
            RecordFlightInfoStructDefaultAircraftNoAltitude.rotVelBodyY = task.rotVelBodyY;
            // truespeed and verticalspeed are copied here. The camera conversion does not assign
            // them either.
            RecordFlightInfoStructDefaultAircraftNoAltitude.truespeed = task.truespeed;
            RecordFlightInfoStructDefaultAircraftNoAltitude.verticalspeed = task.verticalspeed;

            // This block writes all seven control fields again with the same expressions used near
            // the top, so the stored values do not change. Because these lines run later, they are
            // the ones that set the final values.
            RecordFlightInfoStructDefaultAircraftNoAltitude.YOKEXPOSITION = task.YOKEXPOSITION;
            RecordFlightInfoStructDefaultAircraftNoAltitude.YOKEYPOSITION = task.YOKEYPOSITION * 2.0;
            RecordFlightInfoStructDefaultAircraftNoAltitude.AILERONPOSITION = task.AILERONPOSITION;
            RecordFlightInfoStructDefaultAircraftNoAltitude.RUDDERPOSITION = task.RUDDERPOSITION;
            RecordFlightInfoStructDefaultAircraftNoAltitude.ELEVATORPOSITION = task.ELEVATORPOSITION * 2.0;
            RecordFlightInfoStructDefaultAircraftNoAltitude.ELEVTRIMPOSITION = task.ELEVTRIMPOSITION;
            RecordFlightInfoStructDefaultAircraftNoAltitude.RUDDERPEDALPOSITION = task.RUDDERPEDALPOSITION;

            // Both Stopwatch reads run on every conversion, before the position is stored. The
            // frequency value is not used afterward in this method.
            long frequency = Stopwatch.Frequency;
            // The timestamp is widened to double in lastConvertTicks. For example,
            // 123456789 becomes 123456789.0. Values above 2^53 can lose their low digits in the
            // conversion.
            long v = Stopwatch.GetTimestamp();
            // lastConvertTicks holds raw Stopwatch ticks, not seconds or DateTime ticks. To turn
            // the gap between two conversions into seconds, divide it by Stopwatch.Frequency: a
            // gap of 5,000,000 ticks at a frequency of 10,000,000 is 0.5 seconds.
            lastConvertTicks = v * 1.0;

            // latitude and longitude are copied into the result and into lastLatitude and
            // lastLongitude in one chained assignment. The instance fields always hold the
            // position from the last conversion, whichever of the two methods ran.
            RecordFlightInfoStructDefaultAircraftNoAltitude.latitude = lastLatitude = task.latitude;
            // The chained assignment runs right to left: task.longitude goes into lastLongitude
            // first, and the result takes that stored value. After the call, the field and the
            // returned longitude are always equal.
            RecordFlightInfoStructDefaultAircraftNoAltitude.longitude = lastLongitude = task.longitude;
            // The rotor governor and clutch switches are copied after the position, and their
            // place in the sequence does not affect the result.
            RecordFlightInfoStructDefaultAircraftNoAltitude.rotorGovSwitch = task.rotorGovSwitch;
            RecordFlightInfoStructDefaultAircraftNoAltitude.rotorClutchSwitch = task.rotorClutchSwitch;
            // The landing gear value and the center, right and left gear positions are copied
            // unchanged, each into its own field.
            RecordFlightInfoStructDefaultAircraftNoAltitude.landGear = task.landGear;
            RecordFlightInfoStructDefaultAircraftNoAltitude.GearCenter = task.GearCenter;
            RecordFlightInfoStructDefaultAircraftNoAltitude.GearRight = task.GearRight;
            RecordFlightInfoStructDefaultAircraftNoAltitude.GearLeft = task.GearLeft;

            // The struct is returned by value. Later changes by the caller do not reach lastLatitude,
            // lastLongitude or lastConvertTicks.
            return RecordFlightInfoStructDefaultAircraftNoAltitude;
        }

        /// <summary>
        /// Builds the camera record. It copies the same controls, radios, lights, engines and fuel
        /// as the no-altitude conversion, stores the three int parameters, and writes altitude with
        /// playAltitudeOffset added. It does not assign body or world velocities, rotation rates,
        /// truespeed or verticalspeed, so any such field in this struct keeps its default. It
        /// updates the same shared last-position and tick fields as the other conversion.
        /// </summary>
        public RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraEx
            ConvertToDefaultAircraftFormatCameraEx(RecordFlightInfo.RecordFlightInfoStruct instance, int pred_X, int versionthird, int map2_start)
        {
            // The local starts as the zeroed default of the camera struct, and every field not
            // assigned below keeps that value.
            RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraEx RecordFlightInfoStructDefaultAircraftCameraEx =
                (default(RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraEx));

            // The three int parameters are stored without any range check or mapping. pred_X goes
            // to CAMERASTATE, versionthird to TYPE1 and map2_start to TYPE2. Passing 2, 0 and 5
            // produces exactly those three values in the result.
            RecordFlightInfoStructDefaultAircraftCameraEx.CAMERASTATE = pred_X;
            RecordFlightInfoStructDefaultAircraftCameraEx.TYPE1 = versionthird;
            RecordFlightInfoStructDefaultAircraftCameraEx.TYPE2 = map2_start;

            // The ADF values are copied here and again at the start of the radio group below, from
            // the same source fields.
            RecordFlightInfoStructDefaultAircraftCameraEx.ADF1 = instance.ADF1;
            RecordFlightInfoStructDefaultAircraftCameraEx.ADF2 = instance.ADF2;
            RecordFlightInfoStructDefaultAircraftCameraEx.ADFEXT1 = instance.ADFEXT1;
            // Yoke Y is doubled as in the other conversion: 0.3 becomes 0.6. The control block
            // near the end of this method repeats this write and sets the final value.
            RecordFlightInfoStructDefaultAircraftCameraEx.YOKEYPOSITION = instance.YOKEYPOSITION * 2.0;
            RecordFlightInfoStructDefaultAircraftCameraEx.YOKEXPOSITION = instance.YOKEXPOSITION;
            RecordFlightInfoStructDefaultAircraftCameraEx.RUDDERPEDALPOSITION = instance.RUDDERPEDALPOSITION;
            RecordFlightInfoStructDefaultAircraftCameraEx.RUDDERPOSITION = instance.RUDDERPOSITION;
            // Elevator position is doubled with no clamp. A recorded -0.55 is stored as -1.1.
            RecordFlightInfoStructDefaultAircraftCameraEx.ELEVATORPOSITION = instance.ELEVATORPOSITION * 2.0;
            RecordFlightInfoStructDefaultAircraftCameraEx.AILERONPOSITION = instance.AILERONPOSITION;
            RecordFlightInfoStructDefaultAircraftCameraEx.ELEVTRIMPOSITION = instance.ELEVTRIMPOSITION;
            // Attitude, brakes, spoiler and fuel tank fields are copied unchanged, in the same
            // order as the no-altitude conversion.
            RecordFlightInfoStructDefaultAircraftCameraEx.pitch = instance.pitch;
            RecordFlightInfoStructDefaultAircraftCameraEx.bank = instance.bank;
            RecordFlightInfoStructDefaultAircraftCameraEx.heading = instance.heading;
            RecordFlightInfoStructDefaultAircraftCameraEx.parkingBrakes = instance.parkingBrakes;
            RecordFlightInfoStructDefaultAircraftCameraEx.spoilerLevPercent = instance.spoilerLevPercent;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelCenter1 = instance.fuelCenter1;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelCenter2 = instance.fuelCenter2;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelCenter3 = instance.fuelCenter3;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelLeftMain = instance.fuelLeftMain;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelLeftAux = instance.fuelLeftAux;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelLeftTip = instance.fuelLeftTip;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelRightMain = instance.fuelRightMain;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelRightAux = instance.fuelRightAux;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelRightTip = instance.fuelRightTip;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelExternal1 = instance.fuelExternal1;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelExternal2 = instance.fuelExternal2;
            RecordFlightInfoStructDefaultAircraftCameraEx.title = instance.title;
            RecordFlightInfoStructDefaultAircraftCameraEx.flapsPerc = instance.flapsPerc;
            RecordFlightInfoStructDefaultAircraftCameraEx.IsSimOnGround = instance.IsSimOnGround;
            // SmokeEnabled is forced to false here too, independent of the sample.
            RecordFlightInfoStructDefaultAircraftCameraEx.SmokeEnabled = false;
            RecordFlightInfoStructDefaultAircraftCameraEx.Exit1 = instance.Exit1;
            RecordFlightInfoStructDefaultAircraftCameraEx.Exit2 = instance.Exit2;
            RecordFlightInfoStructDefaultAircraftCameraEx.Exit3 = instance.Exit3;
            RecordFlightInfoStructDefaultAircraftCameraEx.Exit4 = instance.Exit4;
            RecordFlightInfoStructDefaultAircraftCameraEx.flapsIndex = instance.flapsIndex;
            RecordFlightInfoStructDefaultAircraftCameraEx.spoilerArmed = instance.spoilerArmed;
            // The radio group rewrites ADF1, ADF2 and ADFEXT1 with the same values, then adds
            // ADFEXT2, the transponder, the markers and the COM and NAV values, all copied
            // unchanged.
            RecordFlightInfoStructDefaultAircraftCameraEx.ADF1 = instance.ADF1;
            RecordFlightInfoStructDefaultAircraftCameraEx.ADF2 = instance.ADF2;
            RecordFlightInfoStructDefaultAircraftCameraEx.ADFEXT1 = instance.ADFEXT1;
            RecordFlightInfoStructDefaultAircraftCameraEx.ADFEXT2 = instance.ADFEXT2;
            RecordFlightInfoStructDefaultAircraftCameraEx.XNPDR = instance.XNPDR;
            RecordFlightInfoStructDefaultAircraftCameraEx.InnerMarker = instance.InnerMarker;
            RecordFlightInfoStructDefaultAircraftCameraEx.MiddleMarker = instance.MiddleMarker;
            RecordFlightInfoStructDefaultAircraftCameraEx.OuterMarker = instance.OuterMarker;
            RecordFlightInfoStructDefaultAircraftCameraEx.COM1 = instance.COM1;
            RecordFlightInfoStructDefaultAircraftCameraEx.COM2 = instance.COM2;
            RecordFlightInfoStructDefaultAircraftCameraEx.COMSTANDBY1 = instance.COMSTANDBY1;
            RecordFlightInfoStructDefaultAircraftCameraEx.COMSTANDBY2 = instance.COMSTANDBY2;
            RecordFlightInfoStructDefaultAircraftCameraEx.NAV1 = instance.NAV1;
            RecordFlightInfoStructDefaultAircraftCameraEx.NAV2 = instance.NAV2;
            RecordFlightInfoStructDefaultAircraftCameraEx.NAVSTANDBY1 = instance.NAVSTANDBY1;
            RecordFlightInfoStructDefaultAircraftCameraEx.NAVSTANDBY2 = instance.NAVSTANDBY2;
            RecordFlightInfoStructDefaultAircraftCameraEx.OBS1 = instance.OBS1;
            RecordFlightInfoStructDefaultAircraftCameraEx.OBS2 = instance.OBS2;
            RecordFlightInfoStructDefaultAircraftCameraEx.CONCORDENOSE = instance.CONCORDENOSE;
            // The same ten light fields as in the other conversion are copied one by one.
            RecordFlightInfoStructDefaultAircraftCameraEx.LStrobe = instance.LStrobe;
            RecordFlightInfoStructDefaultAircraftCameraEx.LPanel = instance.LPanel;
            RecordFlightInfoStructDefaultAircraftCameraEx.LLanding = instance.LLanding;
            RecordFlightInfoStructDefaultAircraftCameraEx.LTaxi = instance.LTaxi;
            RecordFlightInfoStructDefaultAircraftCameraEx.LBeacon = instance.LBeacon;
            RecordFlightInfoStructDefaultAircraftCameraEx.LNav = instance.LNav;
            RecordFlightInfoStructDefaultAircraftCameraEx.LLogo = instance.LLogo;
            RecordFlightInfoStructDefaultAircraftCameraEx.LWing = instance.LWing;
            RecordFlightInfoStructDefaultAircraftCameraEx.LReco = instance.LReco;
            RecordFlightInfoStructDefaultAircraftCameraEx.LCabin = instance.LCabin;

            // Engine fields follow the same mapping as the no-altitude conversion: the unprefixed
            // fields, the numbered throttle, N1 and N2 fields, then the eng2 to eng4 partners.
            RecordFlightInfoStructDefaultAircraftCameraEx.engPropellerLev = instance.engPropellerLev;
            RecordFlightInfoStructDefaultAircraftCameraEx.engMixtureLev = instance.engMixtureLev;
            RecordFlightInfoStructDefaultAircraftCameraEx.propRPM = instance.propRPM;
            RecordFlightInfoStructDefaultAircraftCameraEx.engComb = instance.engComb;
            RecordFlightInfoStructDefaultAircraftCameraEx.engStarter = instance.engStarter;
            RecordFlightInfoStructDefaultAircraftCameraEx.engGen = instance.engGen;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1ThrottleP = instance.eng1ThrottleP;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2ThrottleP = instance.eng2ThrottleP;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3ThrottleP = instance.eng3ThrottleP;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4ThrottleP = instance.eng4ThrottleP;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1TurbEngN1 = instance.eng1TurbEngN1;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2TurbEngN1 = instance.eng2TurbEngN1;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3TurbEngN1 = instance.eng3TurbEngN1;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4TurbEngN1 = instance.eng4TurbEngN1;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1TurbEngN2 = instance.eng1TurbEngN2;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2TurbEngN2 = instance.eng2TurbEngN2;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3TurbEngN2 = instance.eng3TurbEngN2;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4TurbEngN2 = instance.eng4TurbEngN2;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2Comb = instance.eng2Comb;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3Comb = instance.eng3Comb;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4Comb = instance.eng4Comb;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2MixtureLev = instance.eng2MixtureLev;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3MixtureLev = instance.eng3MixtureLev;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4MixtureLev = instance.eng4MixtureLev;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2PropellerLev = instance.eng2PropellerLev;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3PropellerLev = instance.eng3PropellerLev;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4PropellerLev = instance.eng4PropellerLev;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1ExGasTemp = instance.eng1ExGasTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2ExGasTemp = instance.eng2ExGasTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3ExGasTemp = instance.eng3ExGasTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4ExGasTemp = instance.eng4ExGasTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3Starter = instance.eng3Starter;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4Starter = instance.eng4Starter;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2Starter = instance.eng2Starter;

            // The per-engine block from oil temperature to fire state matches the other conversion
            // line for line. A field added to one method without the other makes the two formats
            // differ.
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1OilTemp = instance.eng1OilTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2OilTemp = instance.eng2OilTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3OilTemp = instance.eng3OilTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4OilTemp = instance.eng4OilTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1Gen = instance.eng1Gen;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2Gen = instance.eng2Gen;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3Gen = instance.eng3Gen;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4Gen = instance.eng4Gen;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1FP = instance.eng1FP;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2FP = instance.eng2FP;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3FP = instance.eng3FP;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4FP = instance.eng4FP;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1Cowl = instance.eng1Cowl;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2Cowl = instance.eng2Cowl;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3Cowl = instance.eng3Cowl;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4Cowl = instance.eng4Cowl;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1Primer = instance.eng1Primer;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2Primer = instance.eng2Primer;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3Primer = instance.eng3Primer;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4Primer = instance.eng4Primer;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1Manif = instance.eng1Manif;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2Manif = instance.eng2Manif;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3Manif = instance.eng3Manif;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4Manif = instance.eng4Manif;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1AlternateAir = instance.eng1AlternateAir;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2AlternateAir = instance.eng2AlternateAir;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3AlternateAir = instance.eng3AlternateAir;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4AlternateAir = instance.eng4AlternateAir;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1Coolant = instance.eng1Coolant;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2Coolant = instance.eng2Coolant;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3Coolant = instance.eng3Coolant;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4Coolant = instance.eng4Coolant;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1InletTemp = instance.eng1InletTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2InletTemp = instance.eng2InletTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3InletTemp = instance.eng3InletTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4InletTemp = instance.eng4InletTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1CylTemp = instance.eng1CylTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2CylTemp = instance.eng2CylTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3CylTemp = instance.eng3CylTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4CylTemp = instance.eng4CylTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1RadTemp = instance.eng1RadTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2RadTemp = instance.eng2RadTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3RadTemp = instance.eng3RadTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4RadTemp = instance.eng4RadTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1FuelFlow = instance.eng1FuelFlow;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2FuelFlow = instance.eng2FuelFlow;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3FuelFlow = instance.eng3FuelFlow;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4FuelFlow = instance.eng4FuelFlow;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1CarbTemp = instance.eng1CarbTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2CarbTemp = instance.eng2CarbTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3CarbTemp = instance.eng3CarbTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4CarbTemp = instance.eng4CarbTemp;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1MixRatio = instance.eng1MixRatio;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2MixRatio = instance.eng2MixRatio;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3MixRatio = instance.eng3MixRatio;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4MixRatio = instance.eng4MixRatio;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1N1Correct = instance.eng1N1Correct;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2N1Correct = instance.eng2N1Correct;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3N1Correct = instance.eng3N1Correct;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4N1Correct = instance.eng4N1Correct;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1N2Correct = instance.eng1N2Correct;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2N2Correct = instance.eng2N2Correct;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3N2Correct = instance.eng3N2Correct;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4N2Correct = instance.eng4N2Correct;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1FFCorrect = instance.eng1FFCorrect;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2FFCorrect = instance.eng2FFCorrect;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3FFCorrect = instance.eng3FFCorrect;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4FFCorrect = instance.eng4FFCorrect;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1MaxTorque = instance.eng1MaxTorque;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2MaxTorque = instance.eng2MaxTorque;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3MaxTorque = instance.eng3MaxTorque;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4MaxTorque = instance.eng4MaxTorque;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1PressRatio = instance.eng1PressRatio;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2PressRatio = instance.eng2PressRatio;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3PressRatio = instance.eng3PressRatio;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4PressRatio = instance.eng4PressRatio;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1ITT = instance.eng1ITT;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2ITT = instance.eng2ITT;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3ITT = instance.eng3ITT;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4ITT = instance.eng4ITT;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng1OnFire = instance.eng1OnFire;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng2OnFire = instance.eng2OnFire;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng3OnFire = instance.eng3OnFire;
            RecordFlightInfoStructDefaultAircraftCameraEx.eng4OnFire = instance.eng4OnFire;
            // Wing flex and the eleven fuel quantity fields close the copied data. This method has
            // no velocity block after them.
            RecordFlightInfoStructDefaultAircraftCameraEx.wingflex1 = instance.wingflex1;
            RecordFlightInfoStructDefaultAircraftCameraEx.wingflex2 = instance.wingflex2;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelCenterqty = instance.fuelCenterqty;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelCenter2qty = instance.fuelCenter2qty;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelCenter3qty = instance.fuelCenter3qty;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelLeftMainqty = instance.fuelLeftMainqty;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelLeftAuxqty = instance.fuelLeftAuxqty;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelLeftTipqty = instance.fuelLeftTipqty;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelRightMainqty = instance.fuelRightMainqty;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelRightAuxqty = instance.fuelRightAuxqty;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelRightTipqty = instance.fuelRightTipqty;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelExternal1qty = instance.fuelExternal1qty;
            RecordFlightInfoStructDefaultAircraftCameraEx.fuelExternal2qty = instance.fuelExternal2qty;

            // The seven control fields are written again with the same expressions, and these
            // later writes set the final values.
            RecordFlightInfoStructDefaultAircraftCameraEx.YOKEXPOSITION = instance.YOKEXPOSITION;
            RecordFlightInfoStructDefaultAircraftCameraEx.YOKEYPOSITION = instance.YOKEYPOSITION * 2.0;
            RecordFlightInfoStructDefaultAircraftCameraEx.AILERONPOSITION = instance.AILERONPOSITION;
            RecordFlightInfoStructDefaultAircraftCameraEx.RUDDERPOSITION = instance.RUDDERPOSITION;
            RecordFlightInfoStructDefaultAircraftCameraEx.ELEVATORPOSITION = instance.ELEVATORPOSITION * 2.0;
            RecordFlightInfoStructDefaultAircraftCameraEx.ELEVTRIMPOSITION = instance.ELEVTRIMPOSITION;
            RecordFlightInfoStructDefaultAircraftCameraEx.RUDDERPEDALPOSITION = instance.RUDDERPEDALPOSITION;

            // Both Stopwatch reads run on every conversion, before the position is stored. The
            // frequency value is not used afterward in this method.
            long frequency = Stopwatch.Frequency;
            // The timestamp is widened to double in lastConvertTicks, as in the
            // no-altitude conversion. Values above 2^53 can lose their low digits in the
            // conversion.
            long v = Stopwatch.GetTimestamp();
            // This updates the same lastConvertTicks field as the no-altitude conversion, so a
            // later call to either method replaces this value.
            lastConvertTicks = v * 1.0;

            // latitude and longitude are copied into the result and into lastLatitude and
            // lastLongitude in one chained assignment. The instance fields always hold the
            // position from the last conversion, whichever of the two methods ran.
            RecordFlightInfoStructDefaultAircraftCameraEx.latitude = lastLatitude = instance.latitude;
            // The returned longitude and lastLongitude receive the same value through the chained
            // assignment.
            RecordFlightInfoStructDefaultAircraftCameraEx.longitude = lastLongitude = instance.longitude;
            // The altitude written here is the recorded altitude plus playAltitudeOffset, read at call
            // time. For example, a recorded altitude of 1000.0 with playAltitudeOffset at 50.0 is stored
            // as 1050.0. The no-altitude conversion never sets altitude.
            RecordFlightInfoStructDefaultAircraftCameraEx.altitude = instance.altitude + playAltitudeOffset;
            // playAltitudeOffset may be negative or zero: a recorded 1000.0 with an offset of
            // -200.0 is stored as 800.0, and an offset of 0.0 leaves it unchanged. The rotor
            // switches that follow are copied unchanged.
            RecordFlightInfoStructDefaultAircraftCameraEx.rotorGovSwitch = instance.rotorGovSwitch;
            RecordFlightInfoStructDefaultAircraftCameraEx.rotorClutchSwitch = instance.rotorClutchSwitch;
            // Landing gear and the three gear positions are the last fields copied, and each is
            // taken directly from the sample.
            RecordFlightInfoStructDefaultAircraftCameraEx.landGear = instance.landGear;
            RecordFlightInfoStructDefaultAircraftCameraEx.GearCenter = instance.GearCenter;
            RecordFlightInfoStructDefaultAircraftCameraEx.GearRight = instance.GearRight;
            RecordFlightInfoStructDefaultAircraftCameraEx.GearLeft = instance.GearLeft;

            // The struct is returned by value. Later changes by the caller do not reach lastLatitude,
            // lastLongitude or lastConvertTicks.
            return RecordFlightInfoStructDefaultAircraftCameraEx;
        }
    }
}
