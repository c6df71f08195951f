/*
 * Produces a record in the older V1 legacy layout from a recorded flight sample in the current
 * layout. The single method builds a new legacy record, copies each listed field from the source
 * by identical name, and returns it. Only two values change on the way: the yoke Y position and
 * the elevator position are multiplied by 2.0, and every other assignment passes the value through
 * unchanged. No state is shared, no lock is taken and no SimConnect call is made, so the result
 * depends only on the record passed in.
 */
using Microsoft.FlightSimulator.SimConnect;
using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using static SimEnvConnEngine.RecordFlightInfo;
using System.Xml.XPath;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Reads from res and never assigns to it, so this method leaves the caller's record as it
        /// was. Its only work is field assignment plus the two multiplications, so it cannot fail
        /// on a value range: large, negative or zero inputs all pass through.
        /// </summary>
        public RecordFlightInfoStructV1Legacy ConvertTov1LegacyFormat(RecordFlightInfo.RecordFlightInfoStruct res)
        {

            // Starts from a freshly constructed legacy record, so any legacy field that the
            // assignments below do not touch keeps whatever value construction gives it. Adding a
            // field to either layout means adding a matching copy line here, or the legacy record
            // silently carries that default.
            RecordFlightInfo.RecordFlightInfoStructV1Legacy legacyres = new RecordFlightInfo.RecordFlightInfoStructV1Legacy();

            legacyres.ADF1 = res.ADF1;
            legacyres.ADF2 = res.ADF2;
            legacyres.ADFEXT1 = res.ADFEXT1;
            // Yoke Y is the only control input scaled here: a source value of 0.25 is stored as
            // 0.5 and -0.4 as -0.8, while yoke X on the next line is copied as is. Both pitch-axis
            // values, this one and the elevator two lines down, get the same factor, so change
            // them together.
            legacyres.YOKEYPOSITION = res.YOKEYPOSITION * 2.0;
            legacyres.YOKEXPOSITION = res.YOKEXPOSITION;
            legacyres.RUDDERPEDALPOSITION = res.RUDDERPEDALPOSITION;
            legacyres.RUDDERPOSITION = res.RUDDERPOSITION;
            // Elevator position gets the same 2.0 factor as yoke Y, so 0.1 is stored as 0.2.
            // Rudder pedal, rudder, aileron and elevator trim around it are copied unscaled. The
            // value is multiplied, not clamped, so a reading outside any expected range stays
            // outside it, only twice as far.
            legacyres.ELEVATORPOSITION = res.ELEVATORPOSITION * 2.0;
            legacyres.AILERONPOSITION = res.AILERONPOSITION;
            legacyres.ELEVTRIMPOSITION = res.ELEVTRIMPOSITION;
            // Position and attitude are copied with no unit conversion or normalisation, so the
            // legacy record holds exactly the units the source record holds.
            legacyres.latitude = res.latitude;
            legacyres.longitude = res.longitude;
            legacyres.altitude = res.altitude;
            legacyres.pitch = res.pitch;
            legacyres.bank = res.bank;
            legacyres.heading = res.heading;
            legacyres.landGear = res.landGear;
            legacyres.parkingBrakes = res.parkingBrakes;
            legacyres.spoilerLevPercent = res.spoilerLevPercent;
            legacyres.throttleLevPos1 = res.throttleLevPos1;
            legacyres.throttleLevPos2 = res.throttleLevPos2;
            legacyres.throttleLevPos3 = res.throttleLevPos3;
            legacyres.throttleLevPos4 = res.throttleLevPos4;
            legacyres.fuelCenter1 = res.fuelCenter1;
            legacyres.fuelCenter2 = res.fuelCenter2;
            legacyres.fuelCenter3 = res.fuelCenter3;
            legacyres.fuelLeftMain = res.fuelLeftMain;
            legacyres.fuelLeftAux = res.fuelLeftAux;
            legacyres.fuelLeftTip = res.fuelLeftTip;
            legacyres.fuelRightMain = res.fuelRightMain;
            legacyres.fuelRightAux = res.fuelRightAux;
            legacyres.fuelRightTip = res.fuelRightTip;
            legacyres.fuelExternal1 = res.fuelExternal1;
            legacyres.fuelExternal2 = res.fuelExternal2;
            // The title is assigned directly like the numeric fields, with no trimming or length
            // check in this method.
            legacyres.title = res.title;
            legacyres.groundAltitude = res.groundAltitude;
            legacyres.airspeedind = res.airspeedind;
            legacyres.flapsPerc = res.flapsPerc;
            legacyres.IsSimOnGround = res.IsSimOnGround;
            legacyres.SmokeEnabled = res.SmokeEnabled;
            legacyres.GearLeft = res.GearLeft;
            legacyres.GearRight = res.GearRight;
            legacyres.GearCenter = res.GearCenter;
            legacyres.Exit1 = res.Exit1;
            legacyres.Exit2 = res.Exit2;
            legacyres.Exit3 = res.Exit3;
            legacyres.Exit4 = res.Exit4;
            legacyres.flapsIndex = res.flapsIndex;
            legacyres.spoilerArmed = res.spoilerArmed;

            // This block starts again with ADF1, ADF2 and ADFEXT1, which were already set above
            // from the same source fields. Writing them a second time stores the same values, so
            // the result does not change. ADFEXT2 and the fields after it are first assigned here.
            legacyres.ADF1 = res.ADF1;
            legacyres.ADF2 = res.ADF2;
            legacyres.ADFEXT1 = res.ADFEXT1;
            legacyres.ADFEXT2 = res.ADFEXT2;
            legacyres.XNPDR = res.XNPDR;
            legacyres.InnerMarker = res.InnerMarker;
            legacyres.MiddleMarker = res.MiddleMarker;
            legacyres.OuterMarker = res.OuterMarker;
            legacyres.COM1 = res.COM1;
            legacyres.COM2 = res.COM2;
            legacyres.COMSTANDBY1 = res.COMSTANDBY1;
            legacyres.COMSTANDBY2 = res.COMSTANDBY2;
            legacyres.NAV1 = res.NAV1;
            legacyres.NAV2 = res.NAV2;
            legacyres.NAVSTANDBY1 = res.NAVSTANDBY1;
            legacyres.NAVSTANDBY2 = res.NAVSTANDBY2;
            legacyres.OBS1 = res.OBS1;
            legacyres.OBS2 = res.OBS2;
            legacyres.CONCORDENOSE = res.CONCORDENOSE;
            legacyres.LStrobe = res.LStrobe;
            legacyres.LPanel = res.LPanel;
            legacyres.LLanding = res.LLanding;
            legacyres.LTaxi = res.LTaxi;
            legacyres.LBeacon = res.LBeacon;
            legacyres.LNav = res.LNav;
            legacyres.LLogo = res.LLogo;
            legacyres.LWing = res.LWing;
            legacyres.LReco = res.LReco;
            legacyres.LCabin = res.LCabin;
            // The unnumbered engine fields (propeller lever, mixture lever, propeller RPM,
            // combustion, starter, generator) are copied under the same names. Numbered
            // counterparts for engines 2 to 4 follow further down, and no eng1-prefixed field is
            // assigned in those groups, so a new field must be mapped by its exact name, not by
            // engine number.
            legacyres.engPropellerLev = res.engPropellerLev;
            legacyres.engMixtureLev = res.engMixtureLev;
            legacyres.propRPM = res.propRPM;
            legacyres.engComb = res.engComb;
            legacyres.engStarter = res.engStarter;
            legacyres.engGen = res.engGen;
            // These per-engine throttle values form a family separate from throttleLevPos1 to
            // throttleLevPos4 copied earlier. Both are passed through independently, and neither
            // is derived from the other here.
            legacyres.eng1ThrottleP = res.eng1ThrottleP;
            legacyres.eng2ThrottleP = res.eng2ThrottleP;
            legacyres.eng3ThrottleP = res.eng3ThrottleP;
            legacyres.eng4ThrottleP = res.eng4ThrottleP;
            // N1 and N2 and their corrected variants further down are separate fields, each copied
            // as read. Nothing here recomputes a corrected value from a raw one.
            legacyres.eng1TurbEngN1 = res.eng1TurbEngN1;
            legacyres.eng2TurbEngN1 = res.eng2TurbEngN1;
            legacyres.eng3TurbEngN1 = res.eng3TurbEngN1;
            legacyres.eng4TurbEngN1 = res.eng4TurbEngN1;
            legacyres.eng1TurbEngN2 = res.eng1TurbEngN2;
            legacyres.eng2TurbEngN2 = res.eng2TurbEngN2;
            legacyres.eng3TurbEngN2 = res.eng3TurbEngN2;
            legacyres.eng4TurbEngN2 = res.eng4TurbEngN2;
            legacyres.eng2Comb = res.eng2Comb;
            legacyres.eng3Comb = res.eng3Comb;
            legacyres.eng4Comb = res.eng4Comb;
            legacyres.eng2MixtureLev = res.eng2MixtureLev;
            legacyres.eng3MixtureLev = res.eng3MixtureLev;
            legacyres.eng4MixtureLev = res.eng4MixtureLev;
            legacyres.eng2PropellerLev = res.eng2PropellerLev;
            legacyres.eng3PropellerLev = res.eng3PropellerLev;
            legacyres.eng4PropellerLev = res.eng4PropellerLev;
            legacyres.eng1ExGasTemp = res.eng1ExGasTemp;
            legacyres.eng2ExGasTemp = res.eng2ExGasTemp;
            legacyres.eng3ExGasTemp = res.eng3ExGasTemp;
            legacyres.eng4ExGasTemp = res.eng4ExGasTemp;
            // The starters are assigned in the order 3, 4, 2. Order is irrelevant because each
            // assignment writes a different field and reads only from res.
            legacyres.eng3Starter = res.eng3Starter;
            legacyres.eng4Starter = res.eng4Starter;
            legacyres.eng2Starter = res.eng2Starter;
            legacyres.eng1OilTemp = res.eng1OilTemp;
            legacyres.eng2OilTemp = res.eng2OilTemp;
            legacyres.eng3OilTemp = res.eng3OilTemp;
            legacyres.eng4OilTemp = res.eng4OilTemp;
            legacyres.eng1Gen = res.eng1Gen;
            legacyres.eng2Gen = res.eng2Gen;
            legacyres.eng3Gen = res.eng3Gen;
            legacyres.eng4Gen = res.eng4Gen;
            legacyres.eng1FP = res.eng1FP;
            legacyres.eng2FP = res.eng2FP;
            legacyres.eng3FP = res.eng3FP;
            legacyres.eng4FP = res.eng4FP;
            legacyres.eng1Cowl = res.eng1Cowl;
            legacyres.eng2Cowl = res.eng2Cowl;
            legacyres.eng3Cowl = res.eng3Cowl;
            legacyres.eng4Cowl = res.eng4Cowl;
            legacyres.eng1Primer = res.eng1Primer;
            legacyres.eng2Primer = res.eng2Primer;
            legacyres.eng3Primer = res.eng3Primer;
            legacyres.eng4Primer = res.eng4Primer;
            legacyres.eng1Manif = res.eng1Manif;
            legacyres.eng2Manif = res.eng2Manif;
            legacyres.eng3Manif = res.eng3Manif;
            legacyres.eng4Manif = res.eng4Manif;
            legacyres.eng1AlternateAir = res.eng1AlternateAir;
            legacyres.eng2AlternateAir = res.eng2AlternateAir;
            legacyres.eng3AlternateAir = res.eng3AlternateAir;
            legacyres.eng4AlternateAir = res.eng4AlternateAir;
            legacyres.eng1Coolant = res.eng1Coolant;
            legacyres.eng2Coolant = res.eng2Coolant;
            legacyres.eng3Coolant = res.eng3Coolant;
            legacyres.eng4Coolant = res.eng4Coolant;
            legacyres.eng1InletTemp = res.eng1InletTemp;
            legacyres.eng2InletTemp = res.eng2InletTemp;
            legacyres.eng3InletTemp = res.eng3InletTemp;
            legacyres.eng4InletTemp = res.eng4InletTemp;
            legacyres.eng1CylTemp = res.eng1CylTemp;
            legacyres.eng2CylTemp = res.eng2CylTemp;
            legacyres.eng3CylTemp = res.eng3CylTemp;
            legacyres.eng4CylTemp = res.eng4CylTemp;
            legacyres.eng1RadTemp = res.eng1RadTemp;
            legacyres.eng2RadTemp = res.eng2RadTemp;
            legacyres.eng3RadTemp = res.eng3RadTemp;
            legacyres.eng4RadTemp = res.eng4RadTemp;
            legacyres.eng1FuelFlow = res.eng1FuelFlow;
            legacyres.eng2FuelFlow = res.eng2FuelFlow;
            legacyres.eng3FuelFlow = res.eng3FuelFlow;
            legacyres.eng4FuelFlow = res.eng4FuelFlow;
            legacyres.eng1CarbTemp = res.eng1CarbTemp;
            legacyres.eng2CarbTemp = res.eng2CarbTemp;
            legacyres.eng3CarbTemp = res.eng3CarbTemp;
            legacyres.eng4CarbTemp = res.eng4CarbTemp;
            legacyres.eng1MixRatio = res.eng1MixRatio;
            legacyres.eng2MixRatio = res.eng2MixRatio;
            legacyres.eng3MixRatio = res.eng3MixRatio;
            legacyres.eng4MixRatio = res.eng4MixRatio;
            legacyres.eng1N1Correct = res.eng1N1Correct;
            legacyres.eng2N1Correct = res.eng2N1Correct;
            legacyres.eng3N1Correct = res.eng3N1Correct;
            legacyres.eng4N1Correct = res.eng4N1Correct;
            legacyres.eng1N2Correct = res.eng1N2Correct;
            legacyres.eng2N2Correct = res.eng2N2Correct;
            legacyres.eng3N2Correct = res.eng3N2Correct;
            legacyres.eng4N2Correct = res.eng4N2Correct;
            legacyres.eng1FFCorrect = res.eng1FFCorrect;
            legacyres.eng2FFCorrect = res.eng2FFCorrect;
            legacyres.eng3FFCorrect = res.eng3FFCorrect;
            legacyres.eng4FFCorrect = res.eng4FFCorrect;
            legacyres.eng1MaxTorque = res.eng1MaxTorque;
            legacyres.eng2MaxTorque = res.eng2MaxTorque;
            legacyres.eng3MaxTorque = res.eng3MaxTorque;
            legacyres.eng4MaxTorque = res.eng4MaxTorque;
            legacyres.eng1PressRatio = res.eng1PressRatio;
            legacyres.eng2PressRatio = res.eng2PressRatio;
            legacyres.eng3PressRatio = res.eng3PressRatio;
            legacyres.eng4PressRatio = res.eng4PressRatio;
            legacyres.eng1ITT = res.eng1ITT;
            legacyres.eng2ITT = res.eng2ITT;
            legacyres.eng3ITT = res.eng3ITT;
            legacyres.eng4ITT = res.eng4ITT;
            // Fire flags are copied as they are, without being combined into a single flag or
            // acted on.
            legacyres.eng1OnFire = res.eng1OnFire;
            legacyres.eng2OnFire = res.eng2OnFire;
            legacyres.eng3OnFire = res.eng3OnFire;
            legacyres.eng4OnFire = res.eng4OnFire;

            // Both wing flex values pass through unscaled, unlike the yoke Y and elevator values
            // above.
            legacyres.wingflex1 = res.wingflex1;
            legacyres.wingflex2 = res.wingflex2;

            // These quantity fields are a second fuel family beside fuelCenter1 to fuelExternal2
            // copied earlier. Each is copied on its own, and neither family is computed from the
            // other, so a mismatch between them in the source carries into the legacy record.
            legacyres.fuelCenterqty = res.fuelCenterqty;
            legacyres.fuelCenter2qty = res.fuelCenter2qty;
            legacyres.fuelCenter3qty = res.fuelCenter3qty;
            legacyres.fuelLeftMainqty = res.fuelLeftMainqty;
            legacyres.fuelLeftAuxqty = res.fuelLeftAuxqty;
            legacyres.fuelLeftTipqty = res.fuelLeftTipqty;
            legacyres.fuelRightMainqty = res.fuelRightMainqty;
            legacyres.fuelRightAuxqty = res.fuelRightAuxqty;
            legacyres.fuelRightTipqty = res.fuelRightTipqty;
            legacyres.fuelExternal1qty = res.fuelExternal1qty;
            legacyres.fuelExternal2qty = res.fuelExternal2qty;
            // Returns the filled legacy record. Every value in it comes from res, unchanged or
            // doubled, or from the record's construction.
            return legacyres;
        }
    }
}
