/*
 * Converts recorded flight samples into two output record shapes: a default-aircraft
 * performance-mode record built from a ghost record, and a rendering record built from the plain
 * record. Each method creates a fresh result object, copies the input into it field by field, and
 * returns it. Neither reads or writes any instance state of the engine, so calls need no
 * particular order and can repeat freely. Each method doubles the yoke Y and elevator positions,
 * forces the smoke flag rather than copying it, and copies a field set the other lacks
 * (velocities, accelerations and gear versus vertical speed, heading delta and calibrated speed).
 */
using System.Windows.Forms;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    #region engine public int API
    public partial class FSConnEngine: SimEnvConnEngine
    {
        /// <summary>
        /// Builds a performance-mode record from a ghost sample. The input is only read, never
        /// changed, so the caller can keep using it after the call. Any output field not named
        /// below keeps the value the result type's constructor gives it.
        /// </summary>
        public RecordFlightInfo.RecordFlightInfoStructDefaultAircraftPerfMode ConvertToDefaultAircraftFormatPerfMode(RecordFlightInfo.RecordFlightInfoStructGhost key)
        {
            // The result is created fresh on every call, so callers never share one output
            // instance between samples.
            RecordFlightInfo.RecordFlightInfoStructDefaultAircraftPerfMode r = new RecordFlightInfo.RecordFlightInfoStructDefaultAircraftPerfMode();
            // ADF1, ADF2 and ADFEXT1 are set here and again further down from the same source
            // fields, so the later assignments leave these values as they are.
            r.ADF1 = key.ADF1;
            r.ADF2 = key.ADF2;
            r.ADFEXT1 = key.ADFEXT1;
            // The yoke Y position is scaled by two on the way out. For example, a recorded 0.25
            // becomes 0.5. The later assignment to this field reads the unscaled source again, so
            // the value ends up doubled once, not quadrupled.
            r.YOKEYPOSITION = key.YOKEYPOSITION*2;
            // Yoke X, unlike yoke Y, is passed through unscaled, so the two yoke axes are not
            // scaled alike in the output.
            r.YOKEXPOSITION = key.YOKEXPOSITION;
            r.RUDDERPEDALPOSITION = key.RUDDERPEDALPOSITION;
            r.RUDDERPOSITION = key.RUDDERPOSITION;
            // The elevator position is doubled just like yoke Y. For example, -0.1 becomes -0.2.
            // The repeat further down also starts from the source value, so it gives the same
            // result.
            r.ELEVATORPOSITION = key.ELEVATORPOSITION* 2;
            r.AILERONPOSITION = key.AILERONPOSITION;
            r.ELEVTRIMPOSITION = key.ELEVTRIMPOSITION;
            // Attitude (pitch, bank, heading) is copied as is, with no conversion of units or
            // range.
            r.pitch = key.pitch;
            r.bank = key.bank;
            r.heading = key.heading;
            r.parkingBrakes = key.parkingBrakes;
            r.spoilerLevPercent = key.spoilerLevPercent;
            // The four throttle lever positions are copied only in this performance-mode
            // conversion. The rendering conversion below does not set them.
            r.throttleLevPos1 = key.throttleLevPos1;
            r.throttleLevPos2 = key.throttleLevPos2;
            r.throttleLevPos3 = key.throttleLevPos3;
            r.throttleLevPos4 = key.throttleLevPos4;
            // The fuel fields without the qty suffix are copied here, and their qty counterparts
            // are copied separately further down. The two groups are independent assignments.
            r.fuelCenter1 = key.fuelCenter1;
            r.fuelCenter2 = key.fuelCenter2;
            r.fuelCenter3 = key.fuelCenter3;
            r.fuelLeftMain = key.fuelLeftMain;
            r.fuelLeftAux = key.fuelLeftAux;
            r.fuelLeftTip = key.fuelLeftTip;
            r.fuelRightMain = key.fuelRightMain;
            r.fuelRightAux = key.fuelRightAux;
            r.fuelRightTip = key.fuelRightTip;
            r.fuelExternal1 = key.fuelExternal1;
            r.fuelExternal2 = key.fuelExternal2;
            // The aircraft title is assigned directly. If it is a reference type, the output and
            // the input share the same title object.
            r.title = key.title;
            r.flapsPerc = key.flapsPerc;
            r.IsSimOnGround = key.IsSimOnGround;
            // Smoke is always switched off in this output, whatever the recorded sample held. The
            // rendering conversion does the opposite.
            r.SmokeEnabled = false;
            // Exit states 1 to 4 are copied one for one.
            r.Exit1 = key.Exit1;
            r.Exit2 = key.Exit2;
            r.Exit3 = key.Exit3;
            r.Exit4 = key.Exit4;
            r.flapsIndex = key.flapsIndex;
            r.spoilerArmed = key.spoilerArmed;
            // This repeats the ADF assignments made at the top of the method. ADFEXT2 is assigned
            // only here.
            r.ADF1 = key.ADF1;
            r.ADF2 = key.ADF2;
            r.ADFEXT1 = key.ADFEXT1;
            r.ADFEXT2 = key.ADFEXT2;
            // The transponder, marker beacons, COM and NAV active and standby frequencies, and
            // both OBS values are copied without change.
            r.XNPDR = key.XNPDR;
            r.InnerMarker = key.InnerMarker;
            r.MiddleMarker = key.MiddleMarker;
            r.OuterMarker = key.OuterMarker;
            r.COM1 = key.COM1;
            r.COM2 = key.COM2;
            r.COMSTANDBY1 = key.COMSTANDBY1;
            r.COMSTANDBY2 = key.COMSTANDBY2;
            r.NAV1 = key.NAV1;
            r.NAV2 = key.NAV2;
            r.NAVSTANDBY1 = key.NAVSTANDBY1;
            r.NAVSTANDBY2 = key.NAVSTANDBY2;
            r.OBS1 = key.OBS1;
            r.OBS2 = key.OBS2;
            r.CONCORDENOSE = key.CONCORDENOSE;
            // Each light switch state is copied one for one.
            r.LStrobe = key.LStrobe;
            r.LPanel = key.LPanel;
            r.LLanding = key.LLanding;
            r.LTaxi = key.LTaxi;
            r.LBeacon = key.LBeacon;
            r.LNav = key.LNav;
            r.LLogo = key.LLogo;
            r.LWing = key.LWing;
            r.LReco = key.LReco;
            r.LCabin = key.LCabin;
            // The unnumbered engine fields (propeller lever, mixture lever, prop RPM, combustion,
            // starter, generator) are copied alongside the numbered ones. For combustion, mixture
            // lever, propeller lever and starter, the numbered copies below start at 2.
            r.engPropellerLev = key.engPropellerLev;
            r.engMixtureLev = key.engMixtureLev;
            r.propRPM = key.propRPM;
            r.engComb = key.engComb;
            r.engStarter = key.engStarter;
            r.engGen = key.engGen;
            // The per-engine fields from here on follow a fixed pattern of four assignments, for
            // suffixes 1 to 4. Adding an engine field to the output means adding all four lines
            // here and in the rendering conversion.
            r.eng1ThrottleP = key.eng1ThrottleP;
            r.eng2ThrottleP = key.eng2ThrottleP;
            r.eng3ThrottleP = key.eng3ThrottleP;
            r.eng4ThrottleP = key.eng4ThrottleP;
            r.eng1TurbEngN1 = key.eng1TurbEngN1;
            r.eng2TurbEngN1 = key.eng2TurbEngN1;
            r.eng3TurbEngN1 = key.eng3TurbEngN1;
            r.eng4TurbEngN1 = key.eng4TurbEngN1;
            r.eng1TurbEngN2 = key.eng1TurbEngN2;
            r.eng2TurbEngN2 = key.eng2TurbEngN2;
            r.eng3TurbEngN2 = key.eng3TurbEngN2;
            r.eng4TurbEngN2 = key.eng4TurbEngN2;
            // Combustion, mixture lever and propeller lever are copied only for engines 2 to 4.
            // Index 1 for these comes from the unnumbered fields above.
            r.eng2Comb = key.eng2Comb;
            r.eng3Comb = key.eng3Comb;
            r.eng4Comb = key.eng4Comb;
            r.eng2MixtureLev = key.eng2MixtureLev;
            r.eng3MixtureLev = key.eng3MixtureLev;
            r.eng4MixtureLev = key.eng4MixtureLev;
            r.eng2PropellerLev = key.eng2PropellerLev;
            r.eng3PropellerLev = key.eng3PropellerLev;
            r.eng4PropellerLev = key.eng4PropellerLev;
            r.eng1ExGasTemp = key.eng1ExGasTemp;
            r.eng2ExGasTemp = key.eng2ExGasTemp;
            r.eng3ExGasTemp = key.eng3ExGasTemp;
            r.eng4ExGasTemp = key.eng4ExGasTemp;
            // The starter is copied for 3, 4 and then 2, out of numeric order. Index 1 comes from
            // the unnumbered engStarter above, even though eng1Gen is copied explicitly below.
            r.eng3Starter = key.eng3Starter;
            r.eng4Starter = key.eng4Starter;
            r.eng2Starter = key.eng2Starter;
            r.eng1OilTemp = key.eng1OilTemp;
            r.eng2OilTemp = key.eng2OilTemp;
            r.eng3OilTemp = key.eng3OilTemp;
            r.eng4OilTemp = key.eng4OilTemp;
            r.eng1Gen = key.eng1Gen;
            r.eng2Gen = key.eng2Gen;
            r.eng3Gen = key.eng3Gen;
            r.eng4Gen = key.eng4Gen;
            r.eng1FP = key.eng1FP;
            r.eng2FP = key.eng2FP;
            r.eng3FP = key.eng3FP;
            r.eng4FP = key.eng4FP;
            r.eng1Cowl = key.eng1Cowl;
            r.eng2Cowl = key.eng2Cowl;
            r.eng3Cowl = key.eng3Cowl;
            r.eng4Cowl = key.eng4Cowl;
            r.eng1Primer = key.eng1Primer;
            r.eng2Primer = key.eng2Primer;
            r.eng3Primer = key.eng3Primer;
            r.eng4Primer = key.eng4Primer;
            r.eng1Manif = key.eng1Manif;
            r.eng2Manif = key.eng2Manif;
            r.eng3Manif = key.eng3Manif;
            r.eng4Manif = key.eng4Manif;
            r.eng1AlternateAir = key.eng1AlternateAir;
            r.eng2AlternateAir = key.eng2AlternateAir;
            r.eng3AlternateAir = key.eng3AlternateAir;
            r.eng4AlternateAir = key.eng4AlternateAir;
            r.eng1Coolant = key.eng1Coolant;
            r.eng2Coolant = key.eng2Coolant;
            r.eng3Coolant = key.eng3Coolant;
            r.eng4Coolant = key.eng4Coolant;
            r.eng1InletTemp = key.eng1InletTemp;
            r.eng2InletTemp = key.eng2InletTemp;
            r.eng3InletTemp = key.eng3InletTemp;
            r.eng4InletTemp = key.eng4InletTemp;
            r.eng1CylTemp = key.eng1CylTemp;
            r.eng2CylTemp = key.eng2CylTemp;
            r.eng3CylTemp = key.eng3CylTemp;
            r.eng4CylTemp = key.eng4CylTemp;
            r.eng1RadTemp = key.eng1RadTemp;
            r.eng2RadTemp = key.eng2RadTemp;
            r.eng3RadTemp = key.eng3RadTemp;
            r.eng4RadTemp = key.eng4RadTemp;
            r.eng1FuelFlow = key.eng1FuelFlow;
            r.eng2FuelFlow = key.eng2FuelFlow;
            r.eng3FuelFlow = key.eng3FuelFlow;
            r.eng4FuelFlow = key.eng4FuelFlow;
            r.eng1CarbTemp = key.eng1CarbTemp;
            r.eng2CarbTemp = key.eng2CarbTemp;
            r.eng3CarbTemp = key.eng3CarbTemp;
            r.eng4CarbTemp = key.eng4CarbTemp;
            r.eng1MixRatio = key.eng1MixRatio;
            r.eng2MixRatio = key.eng2MixRatio;
            r.eng3MixRatio = key.eng3MixRatio;
            r.eng4MixRatio = key.eng4MixRatio;
            r.eng1N1Correct = key.eng1N1Correct;
            r.eng2N1Correct = key.eng2N1Correct;
            r.eng3N1Correct = key.eng3N1Correct;
            r.eng4N1Correct = key.eng4N1Correct;
            r.eng1N2Correct = key.eng1N2Correct;
            r.eng2N2Correct = key.eng2N2Correct;
            r.eng3N2Correct = key.eng3N2Correct;
            r.eng4N2Correct = key.eng4N2Correct;
            r.eng1FFCorrect = key.eng1FFCorrect;
            r.eng2FFCorrect = key.eng2FFCorrect;
            r.eng3FFCorrect = key.eng3FFCorrect;
            r.eng4FFCorrect = key.eng4FFCorrect;
            r.eng1MaxTorque = key.eng1MaxTorque;
            r.eng2MaxTorque = key.eng2MaxTorque;
            r.eng3MaxTorque = key.eng3MaxTorque;
            r.eng4MaxTorque = key.eng4MaxTorque;
            r.eng1PressRatio = key.eng1PressRatio;
            r.eng2PressRatio = key.eng2PressRatio;
            r.eng3PressRatio = key.eng3PressRatio;
            r.eng4PressRatio = key.eng4PressRatio;
            r.eng1ITT = key.eng1ITT;
            r.eng2ITT = key.eng2ITT;
            r.eng3ITT = key.eng3ITT;
            r.eng4ITT = key.eng4ITT;
            // The fire states are copied, so a recorded fire reappears in the output unless the
            // consumer overrides it.
            r.eng1OnFire = key.eng1OnFire;
            r.eng2OnFire = key.eng2OnFire;
            r.eng3OnFire = key.eng3OnFire;
            r.eng4OnFire = key.eng4OnFire;
            // Both wing flex values are copied unchanged.
            r.wingflex1 = key.wingflex1;
            r.wingflex2 = key.wingflex2;
            // Tank quantities are copied as recorded, separately from the tank fields without the
            // qty suffix copied earlier.
            r.fuelCenterqty = key.fuelCenterqty;
            r.fuelCenter2qty = key.fuelCenter2qty;
            r.fuelCenter3qty = key.fuelCenter3qty;
            r.fuelLeftMainqty = key.fuelLeftMainqty;
            r.fuelLeftAuxqty = key.fuelLeftAuxqty;
            r.fuelLeftTipqty = key.fuelLeftTipqty;
            r.fuelRightMainqty = key.fuelRightMainqty;
            r.fuelRightAuxqty = key.fuelRightAuxqty;
            r.fuelRightTipqty = key.fuelRightTipqty;
            r.fuelExternal1qty = key.fuelExternal1qty;
            r.fuelExternal2qty = key.fuelExternal2qty;
            // Body-frame and world-frame velocities are copied only in this performance-mode
            // output. The rendering output carries vertical speed and a calibrated speed instead.
            r.velocityBodyZ = key.velocityBodyZ;
            r.velocityBodyX = key.velocityBodyX;
            r.velocityBodyY = key.velocityBodyY;
            r.velocityWorldZ = key.velocityWorldZ;
            r.velocityWorldX = key.velocityWorldX;
            r.velocityWorldY = key.velocityWorldY;
            // Both acceleration sets and the body rotational velocities are also specific to this
            // conversion.
            r.accelerationWorldZ = key.accelerationWorldZ;
            r.accelerationWorldX = key.accelerationWorldX;
            r.accelerationWorldY = key.accelerationWorldY;
            r.accelerationBodyZ = key.accelerationBodyZ;
            r.accelerationBodyX = key.accelerationBodyX;
            r.accelerationBodyY = key.accelerationBodyY;
            r.rotVelBodyZ = key.rotVelBodyZ;
            r.rotVelBodyX = key.rotVelBodyX;
            r.rotVelBodyY = key.rotVelBodyY;
            // The control-surface block is assigned a second time here. Each line reads the
            // original source again, so the values match the first pass. The scale factors are
            // yoke Y times two, elevator times two, and everything else unchanged.
            r.YOKEXPOSITION = key.YOKEXPOSITION;
            r.YOKEYPOSITION = key.YOKEYPOSITION*2;
            r.AILERONPOSITION = key.AILERONPOSITION;
            r.RUDDERPOSITION = key.RUDDERPOSITION;
            r.ELEVATORPOSITION = key.ELEVATORPOSITION*2;
            r.ELEVTRIMPOSITION = key.ELEVTRIMPOSITION;
            r.RUDDERPEDALPOSITION = key.RUDDERPEDALPOSITION;
            // Position (latitude, longitude, altitude) is copied with no offset or conversion.
            r.latitude = key.latitude;
            r.longitude = key.longitude;
            r.altitude = key.altitude;
            // The rotor governor and clutch switches are copied in both conversions.
            r.rotorGovSwitch = key.rotorGovSwitch;
            r.rotorClutchSwitch = key.rotorClutchSwitch;
            // The landing gear handle and the three gear positions are set only in this
            // conversion, so a rendering record never receives them from this code.
            r.landGear = key.landGear;
            r.GearCenter = key.GearCenter;
            r.GearRight = key.GearRight;
            r.GearLeft = key.GearLeft;
            // The caller receives the filled record. Nothing from the input is kept by the engine.
            return r;
        }
        /// <summary>
        /// Builds a rendering record from a plain recorded sample. It mirrors the conversion above,
        /// but it reads a different input type and forces smoke on. It also omits throttle levers,
        /// velocities, accelerations and gear, and adds vertical speed, heading delta and
        /// calibrated speed.
        /// </summary>
        public RecordFlightInfo.RecordFlightInfoStructRendering ConvertToRenderingFormat(RecordFlightInfo.RecordFlightInfoStruct ident)
        {
            // A new result is created on each call. Fields not assigned below keep whatever the
            // result type's constructor sets.
            RecordFlightInfo.RecordFlightInfoStructRendering r = new RecordFlightInfo.RecordFlightInfoStructRendering();
            // As in the other conversion, ADF1, ADF2 and ADFEXT1 are assigned here and again later
            // from the same source.
            r.ADF1 = ident.ADF1;
            r.ADF2 = ident.ADF2;
            r.ADFEXT1 = ident.ADFEXT1;
            // Yoke Y is doubled here too. For example, 0.4 becomes 0.8. The second assignment
            // later reads the source again, so the output stays at twice the input.
            r.YOKEYPOSITION = ident.YOKEYPOSITION * 2;
            r.YOKEXPOSITION = ident.YOKEXPOSITION;
            r.RUDDERPEDALPOSITION = ident.RUDDERPEDALPOSITION;
            r.RUDDERPOSITION = ident.RUDDERPOSITION;
            // The elevator is doubled the same way, so a sample of 0.3 yields 0.6 in the rendering
            // record.
            r.ELEVATORPOSITION = ident.ELEVATORPOSITION* 2;
            r.AILERONPOSITION = ident.AILERONPOSITION;
            r.ELEVTRIMPOSITION = ident.ELEVTRIMPOSITION;
            r.pitch = ident.pitch;
            r.bank = ident.bank;
            r.heading = ident.heading;
            r.parkingBrakes = ident.parkingBrakes;
            r.spoilerLevPercent = ident.spoilerLevPercent;
            // No throttle lever positions are copied in this conversion, so those output fields,
            // if the type has them, keep their constructed defaults.
            r.fuelCenter1 = ident.fuelCenter1;
            r.fuelCenter2 = ident.fuelCenter2;
            r.fuelCenter3 = ident.fuelCenter3;
            r.fuelLeftMain = ident.fuelLeftMain;
            r.fuelLeftAux = ident.fuelLeftAux;
            r.fuelLeftTip = ident.fuelLeftTip;
            r.fuelRightMain = ident.fuelRightMain;
            r.fuelRightAux = ident.fuelRightAux;
            r.fuelRightTip = ident.fuelRightTip;
            r.fuelExternal1 = ident.fuelExternal1;
            r.fuelExternal2 = ident.fuelExternal2;
            // The title is assigned directly, the same way as in the performance-mode conversion.
            r.title = ident.title;
            r.flapsPerc = ident.flapsPerc;
            r.IsSimOnGround = ident.IsSimOnGround;
            // Smoke is always switched on in rendering output, whatever the recorded sample held.
            // This is the reverse of the performance-mode conversion.
            r.SmokeEnabled = true;
            r.Exit1 = ident.Exit1;
            r.Exit2 = ident.Exit2;
            r.Exit3 = ident.Exit3;
            r.Exit4 = ident.Exit4;
            r.flapsIndex = ident.flapsIndex;
            r.spoilerArmed = ident.spoilerArmed;
            // This repeats the earlier ADF assignments. ADFEXT2, the transponder, the markers and
            // the radios are set only once, from here on.
            r.ADF1 = ident.ADF1;
            r.ADF2 = ident.ADF2;
            r.ADFEXT1 = ident.ADFEXT1;
            r.ADFEXT2 = ident.ADFEXT2;
            r.XNPDR = ident.XNPDR;
            r.InnerMarker = ident.InnerMarker;
            r.MiddleMarker = ident.MiddleMarker;
            r.OuterMarker = ident.OuterMarker;
            r.COM1 = ident.COM1;
            r.COM2 = ident.COM2;
            r.COMSTANDBY1 = ident.COMSTANDBY1;
            r.COMSTANDBY2 = ident.COMSTANDBY2;
            r.NAV1 = ident.NAV1;
            r.NAV2 = ident.NAV2;
            r.NAVSTANDBY1 = ident.NAVSTANDBY1;
            r.NAVSTANDBY2 = ident.NAVSTANDBY2;
            r.OBS1 = ident.OBS1;
            r.OBS2 = ident.OBS2;
            r.CONCORDENOSE = ident.CONCORDENOSE;
            r.LStrobe = ident.LStrobe;
            r.LPanel = ident.LPanel;
            r.LLanding = ident.LLanding;
            r.LTaxi = ident.LTaxi;
            r.LBeacon = ident.LBeacon;
            r.LNav = ident.LNav;
            r.LLogo = ident.LLogo;
            r.LWing = ident.LWing;
            r.LReco = ident.LReco;
            r.LCabin = ident.LCabin;
            // The engine block from here to the fire states uses the same field list and order as
            // the performance-mode conversion. A change to one list usually needs the same change
            // to the other.
            r.engPropellerLev = ident.engPropellerLev;
            r.engMixtureLev = ident.engMixtureLev;
            r.propRPM = ident.propRPM;
            r.engComb = ident.engComb;
            r.engStarter = ident.engStarter;
            r.engGen = ident.engGen;
            r.eng1ThrottleP = ident.eng1ThrottleP;
            r.eng2ThrottleP = ident.eng2ThrottleP;
            r.eng3ThrottleP = ident.eng3ThrottleP;
            r.eng4ThrottleP = ident.eng4ThrottleP;
            r.eng1TurbEngN1 = ident.eng1TurbEngN1;
            r.eng2TurbEngN1 = ident.eng2TurbEngN1;
            r.eng3TurbEngN1 = ident.eng3TurbEngN1;
            r.eng4TurbEngN1 = ident.eng4TurbEngN1;
            r.eng1TurbEngN2 = ident.eng1TurbEngN2;
            r.eng2TurbEngN2 = ident.eng2TurbEngN2;
            r.eng3TurbEngN2 = ident.eng3TurbEngN2;
            r.eng4TurbEngN2 = ident.eng4TurbEngN2;
            // Combustion, mixture and propeller levers are numbered only from 2 here as well.
            // Index 1 comes from the unnumbered fields just above.
            r.eng2Comb = ident.eng2Comb;
            r.eng3Comb = ident.eng3Comb;
            r.eng4Comb = ident.eng4Comb;
            r.eng2MixtureLev = ident.eng2MixtureLev;
            r.eng3MixtureLev = ident.eng3MixtureLev;
            r.eng4MixtureLev = ident.eng4MixtureLev;
            r.eng2PropellerLev = ident.eng2PropellerLev;
            r.eng3PropellerLev = ident.eng3PropellerLev;
            r.eng4PropellerLev = ident.eng4PropellerLev;
            r.eng1ExGasTemp = ident.eng1ExGasTemp;
            r.eng2ExGasTemp = ident.eng2ExGasTemp;
            r.eng3ExGasTemp = ident.eng3ExGasTemp;
            r.eng4ExGasTemp = ident.eng4ExGasTemp;
            // Starters are copied for 3, 4 and 2. Index 1 comes from engStarter.
            r.eng3Starter = ident.eng3Starter;
            r.eng4Starter = ident.eng4Starter;
            r.eng2Starter = ident.eng2Starter;
            r.eng1OilTemp = ident.eng1OilTemp;
            r.eng2OilTemp = ident.eng2OilTemp;
            r.eng3OilTemp = ident.eng3OilTemp;
            r.eng4OilTemp = ident.eng4OilTemp;
            r.eng1Gen = ident.eng1Gen;
            r.eng2Gen = ident.eng2Gen;
            r.eng3Gen = ident.eng3Gen;
            r.eng4Gen = ident.eng4Gen;
            r.eng1FP = ident.eng1FP;
            r.eng2FP = ident.eng2FP;
            r.eng3FP = ident.eng3FP;
            r.eng4FP = ident.eng4FP;
            r.eng1Cowl = ident.eng1Cowl;
            r.eng2Cowl = ident.eng2Cowl;
            r.eng3Cowl = ident.eng3Cowl;
            r.eng4Cowl = ident.eng4Cowl;
            r.eng1Primer = ident.eng1Primer;
            r.eng2Primer = ident.eng2Primer;
            r.eng3Primer = ident.eng3Primer;
            r.eng4Primer = ident.eng4Primer;
            r.eng1Manif = ident.eng1Manif;
            r.eng2Manif = ident.eng2Manif;
            r.eng3Manif = ident.eng3Manif;
            r.eng4Manif = ident.eng4Manif;
            r.eng1AlternateAir = ident.eng1AlternateAir;
            r.eng2AlternateAir = ident.eng2AlternateAir;
            r.eng3AlternateAir = ident.eng3AlternateAir;
            r.eng4AlternateAir = ident.eng4AlternateAir;
            r.eng1Coolant = ident.eng1Coolant;
            r.eng2Coolant = ident.eng2Coolant;
            r.eng3Coolant = ident.eng3Coolant;
            r.eng4Coolant = ident.eng4Coolant;
            r.eng1InletTemp = ident.eng1InletTemp;
            r.eng2InletTemp = ident.eng2InletTemp;
            r.eng3InletTemp = ident.eng3InletTemp;
            r.eng4InletTemp = ident.eng4InletTemp;
            r.eng1CylTemp = ident.eng1CylTemp;
            r.eng2CylTemp = ident.eng2CylTemp;
            r.eng3CylTemp = ident.eng3CylTemp;
            r.eng4CylTemp = ident.eng4CylTemp;
            r.eng1RadTemp = ident.eng1RadTemp;
            r.eng2RadTemp = ident.eng2RadTemp;
            r.eng3RadTemp = ident.eng3RadTemp;
            r.eng4RadTemp = ident.eng4RadTemp;
            r.eng1FuelFlow = ident.eng1FuelFlow;
            r.eng2FuelFlow = ident.eng2FuelFlow;
            r.eng3FuelFlow = ident.eng3FuelFlow;
            r.eng4FuelFlow = ident.eng4FuelFlow;
            r.eng1CarbTemp = ident.eng1CarbTemp;
            r.eng2CarbTemp = ident.eng2CarbTemp;
            r.eng3CarbTemp = ident.eng3CarbTemp;
            r.eng4CarbTemp = ident.eng4CarbTemp;
            r.eng1MixRatio = ident.eng1MixRatio;
            r.eng2MixRatio = ident.eng2MixRatio;
            r.eng3MixRatio = ident.eng3MixRatio;
            r.eng4MixRatio = ident.eng4MixRatio;
            r.eng1N1Correct = ident.eng1N1Correct;
            r.eng2N1Correct = ident.eng2N1Correct;
            r.eng3N1Correct = ident.eng3N1Correct;
            r.eng4N1Correct = ident.eng4N1Correct;
            r.eng1N2Correct = ident.eng1N2Correct;
            r.eng2N2Correct = ident.eng2N2Correct;
            r.eng3N2Correct = ident.eng3N2Correct;
            r.eng4N2Correct = ident.eng4N2Correct;
            r.eng1FFCorrect = ident.eng1FFCorrect;
            r.eng2FFCorrect = ident.eng2FFCorrect;
            r.eng3FFCorrect = ident.eng3FFCorrect;
            r.eng4FFCorrect = ident.eng4FFCorrect;
            r.eng1MaxTorque = ident.eng1MaxTorque;
            r.eng2MaxTorque = ident.eng2MaxTorque;
            r.eng3MaxTorque = ident.eng3MaxTorque;
            r.eng4MaxTorque = ident.eng4MaxTorque;
            r.eng1PressRatio = ident.eng1PressRatio;
            r.eng2PressRatio = ident.eng2PressRatio;
            r.eng3PressRatio = ident.eng3PressRatio;
            r.eng4PressRatio = ident.eng4PressRatio;
            r.eng1ITT = ident.eng1ITT;
            r.eng2ITT = ident.eng2ITT;
            r.eng3ITT = ident.eng3ITT;
            r.eng4ITT = ident.eng4ITT;
            // The fire states pass straight through to the rendering record.
            r.eng1OnFire = ident.eng1OnFire;
            r.eng2OnFire = ident.eng2OnFire;
            r.eng3OnFire = ident.eng3OnFire;
            r.eng4OnFire = ident.eng4OnFire;
            r.wingflex1 = ident.wingflex1;
            r.wingflex2 = ident.wingflex2;
            // Tank quantities are copied unchanged, as in the other conversion.
            r.fuelCenterqty = ident.fuelCenterqty;
            r.fuelCenter2qty = ident.fuelCenter2qty;
            r.fuelCenter3qty = ident.fuelCenter3qty;
            r.fuelLeftMainqty = ident.fuelLeftMainqty;
            r.fuelLeftAuxqty = ident.fuelLeftAuxqty;
            r.fuelLeftTipqty = ident.fuelLeftTipqty;
            r.fuelRightMainqty = ident.fuelRightMainqty;
            r.fuelRightAuxqty = ident.fuelRightAuxqty;
            r.fuelRightTipqty = ident.fuelRightTipqty;
            r.fuelExternal1qty = ident.fuelExternal1qty;
            r.fuelExternal2qty = ident.fuelExternal2qty;
            // Vertical speed is copied only into the rendering record. The performance-mode
            // conversion carries full velocity vectors instead.
            r.verticalspeed = ident.verticalspeed;
            // This is the second pass over the control surfaces. Every line reads the unmodified
            // source, so yoke Y and elevator end up exactly twice the input and the rest end up
            // equal to it.
            r.YOKEXPOSITION = ident.YOKEXPOSITION;
            r.YOKEYPOSITION = ident.YOKEYPOSITION*2;
            r.AILERONPOSITION = ident.AILERONPOSITION;
            r.RUDDERPOSITION = ident.RUDDERPOSITION;
            r.ELEVATORPOSITION = ident.ELEVATORPOSITION*2;
            r.ELEVTRIMPOSITION = ident.ELEVTRIMPOSITION;
            r.RUDDERPEDALPOSITION = ident.RUDDERPEDALPOSITION;
            // Position is copied unchanged.
            r.latitude = ident.latitude;
            r.longitude = ident.longitude;
            r.altitude = ident.altitude;
            // The heading delta and calibrated true speed are copied only in this conversion.
            r.deltaheading = ident.deltaheading;
            r.truespeedcalibrate = ident.truespeedcalibrate;
            // The rotor switches are copied last. There are no gear fields after them, unlike in
            // the performance-mode conversion.
            r.rotorGovSwitch = ident.rotorGovSwitch;
            r.rotorClutchSwitch = ident.rotorClutchSwitch;
            // The filled rendering record is returned to the caller, and the input sample is left
            // unchanged.
            return r;
        }
    }
    #endregion
}
