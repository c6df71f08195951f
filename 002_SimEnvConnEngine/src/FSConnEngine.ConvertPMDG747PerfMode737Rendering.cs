/*
 * Copies one general flight record into two aircraft-specific record shapes, one field at a time.
 * ConvertToPMDG747FormatPerfMode and ConvertToPMDG737RenderingFormat each take a
 * RecordFlightInfo.RecordFlightInfoStruct, create a new target object, fill it and return it.
 * Neither method reads or writes any member of FSConnEngine, so they share no state and can be
 * called in any order, or repeatedly on the same input. Nearly every value passes through
 * unchanged. The exceptions are ELEVATORPOSITION, which the 747 mapping doubles, and SmokeEnabled,
 * which both mappings set to true. The two methods copy different subsets, so a field filled in
 * one output can be left at its starting value in the other.
 */
namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Builds the 747 performance-mode record from init. Only init is read, and none of its
        /// fields is assigned, so the caller's record is left as it was. The input's landGear,
        /// GearLeft, GearRight, GearCenter, latitude and longitude are never read here, unlike in
        /// the 737 mapping. Any matching fields in the result therefore keep the values a new
        /// instance starts with.
        /// </summary>
        public RecordFlightInfo.RecordFlightInfoStructPMDG747PerfMode ConvertToPMDG747FormatPerfMode(RecordFlightInfo.RecordFlightInfoStruct init)
        {
            // A fresh target is created on every call, so each result holds only what this method
            // assigns plus whatever the type's construction sets.
            RecordFlightInfo.RecordFlightInfoStructPMDG747PerfMode pmdg747_r = new RecordFlightInfo.RecordFlightInfoStructPMDG747PerfMode();
            // Copying starts here. If init is a reference type and is null, this first field read
            // throws a NullReferenceException and no record is returned.
            pmdg747_r.ADF1 = init.ADF1;
            pmdg747_r.ADF2 = init.ADF2;
            pmdg747_r.ADFEXT1 = init.ADFEXT1;
            pmdg747_r.RUDDERPOSITION = init.RUDDERPOSITION;
            // The elevator position is the one value scaled on the way through. It is multiplied
            // by 2, so an input of 0.25 becomes 0.5 and -0.4 becomes -0.8, while aileron, rudder
            // and trim pass unchanged. The same doubled assignment is made again further down. It
            // reads init rather than the output, so the final value is still twice the input, not
            // four times.
            pmdg747_r.ELEVATORPOSITION = init.ELEVATORPOSITION*2;
            pmdg747_r.AILERONPOSITION = init.AILERONPOSITION;
            pmdg747_r.ELEVTRIMPOSITION = init.ELEVTRIMPOSITION;
            pmdg747_r.pitch = init.pitch;
            pmdg747_r.bank = init.bank;
            pmdg747_r.heading = init.heading;
            pmdg747_r.parkingBrakes = init.parkingBrakes;
            pmdg747_r.spoilerLevPercent = init.spoilerLevPercent;
            // Fuel is copied in two groups: these per-tank fields here and the ...qty fields
            // further down. Both groups pass through as they are, with no conversion between them.
            pmdg747_r.fuelCenter1 = init.fuelCenter1;
            pmdg747_r.fuelCenter2 = init.fuelCenter2;
            pmdg747_r.fuelCenter3 = init.fuelCenter3;
            pmdg747_r.fuelLeftMain = init.fuelLeftMain;
            pmdg747_r.fuelLeftAux = init.fuelLeftAux;
            pmdg747_r.fuelLeftTip = init.fuelLeftTip;
            pmdg747_r.fuelRightMain = init.fuelRightMain;
            pmdg747_r.fuelRightAux = init.fuelRightAux;
            pmdg747_r.fuelRightTip = init.fuelRightTip;
            pmdg747_r.fuelExternal1 = init.fuelExternal1;
            pmdg747_r.fuelExternal2 = init.fuelExternal2;
            pmdg747_r.title = init.title;
            pmdg747_r.flapsPerc = init.flapsPerc;
            pmdg747_r.IsSimOnGround = init.IsSimOnGround;
            // SmokeEnabled is not taken from init. Every record produced here has it set to true,
            // whatever the input holds.
            pmdg747_r.SmokeEnabled = true;
            pmdg747_r.Exit1 = init.Exit1;
            pmdg747_r.Exit2 = init.Exit2;
            pmdg747_r.Exit3 = init.Exit3;
            pmdg747_r.Exit4 = init.Exit4;
            pmdg747_r.flapsIndex = init.flapsIndex;
            pmdg747_r.spoilerArmed = init.spoilerArmed;
            // ADF1, ADF2 and ADFEXT1 were already copied at the top. These lines read the same
            // init fields again, so the values end up identical, and only ADFEXT2 is new in this
            // group.
            pmdg747_r.ADF1 = init.ADF1;
            pmdg747_r.ADF2 = init.ADF2;
            pmdg747_r.ADFEXT1 = init.ADFEXT1;
            pmdg747_r.ADFEXT2 = init.ADFEXT2;
            pmdg747_r.XNPDR = init.XNPDR;
            pmdg747_r.InnerMarker = init.InnerMarker;
            pmdg747_r.MiddleMarker = init.MiddleMarker;
            pmdg747_r.OuterMarker = init.OuterMarker;
            // COM, NAV, standby and OBS values are copied raw, with no change of units or format,
            // so the output keeps whatever encoding the input record uses.
            pmdg747_r.COM1 = init.COM1;
            pmdg747_r.COM2 = init.COM2;
            pmdg747_r.COMSTANDBY1 = init.COMSTANDBY1;
            pmdg747_r.COMSTANDBY2 = init.COMSTANDBY2;
            pmdg747_r.NAV1 = init.NAV1;
            pmdg747_r.NAV2 = init.NAV2;
            pmdg747_r.NAVSTANDBY1 = init.NAVSTANDBY1;
            pmdg747_r.NAVSTANDBY2 = init.NAVSTANDBY2;
            pmdg747_r.OBS1 = init.OBS1;
            pmdg747_r.OBS2 = init.OBS2;
            pmdg747_r.CONCORDENOSE = init.CONCORDENOSE;
            // Light states are copied one field each. Nothing combines them or checks their
            // values.
            pmdg747_r.LStrobe = init.LStrobe;
            pmdg747_r.LPanel = init.LPanel;
            pmdg747_r.LLanding = init.LLanding;
            pmdg747_r.LTaxi = init.LTaxi;
            pmdg747_r.LBeacon = init.LBeacon;
            pmdg747_r.LNav = init.LNav;
            pmdg747_r.LLogo = init.LLogo;
            pmdg747_r.LWing = init.LWing;
            pmdg747_r.LReco = init.LReco;
            pmdg747_r.LCabin = init.LCabin;
            // The unnumbered engPropellerLev, engMixtureLev, engComb, engStarter and engGen fields
            // are copied here. The later combustion, mixture, propeller and starter groups use
            // numbered fields from eng2 to eng4 only, and no eng1Comb, eng1MixtureLev,
            // eng1PropellerLev or eng1Starter is read anywhere in this method.
            pmdg747_r.engPropellerLev = init.engPropellerLev;
            pmdg747_r.engMixtureLev = init.engMixtureLev;
            pmdg747_r.propRPM = init.propRPM;
            pmdg747_r.engComb = init.engComb;
            pmdg747_r.engStarter = init.engStarter;
            pmdg747_r.engGen = init.engGen;
            // Throttle, N1 and N2 are copied for engines 1 to 4 in index order, with no scaling.
            pmdg747_r.eng1ThrottleP = init.eng1ThrottleP;
            pmdg747_r.eng2ThrottleP = init.eng2ThrottleP;
            pmdg747_r.eng3ThrottleP = init.eng3ThrottleP;
            pmdg747_r.eng4ThrottleP = init.eng4ThrottleP;
            pmdg747_r.eng1TurbEngN1 = init.eng1TurbEngN1;
            pmdg747_r.eng2TurbEngN1 = init.eng2TurbEngN1;
            pmdg747_r.eng3TurbEngN1 = init.eng3TurbEngN1;
            pmdg747_r.eng4TurbEngN1 = init.eng4TurbEngN1;
            pmdg747_r.eng1TurbEngN2 = init.eng1TurbEngN2;
            pmdg747_r.eng2TurbEngN2 = init.eng2TurbEngN2;
            pmdg747_r.eng3TurbEngN2 = init.eng3TurbEngN2;
            pmdg747_r.eng4TurbEngN2 = init.eng4TurbEngN2;
            // These three groups start at eng2. Besides the unnumbered fields above, they have no
            // other source.
            pmdg747_r.eng2Comb = init.eng2Comb;
            pmdg747_r.eng3Comb = init.eng3Comb;
            pmdg747_r.eng4Comb = init.eng4Comb;
            pmdg747_r.eng2MixtureLev = init.eng2MixtureLev;
            pmdg747_r.eng3MixtureLev = init.eng3MixtureLev;
            pmdg747_r.eng4MixtureLev = init.eng4MixtureLev;
            pmdg747_r.eng2PropellerLev = init.eng2PropellerLev;
            pmdg747_r.eng3PropellerLev = init.eng3PropellerLev;
            pmdg747_r.eng4PropellerLev = init.eng4PropellerLev;
            pmdg747_r.eng1ExGasTemp = init.eng1ExGasTemp;
            pmdg747_r.eng2ExGasTemp = init.eng2ExGasTemp;
            pmdg747_r.eng3ExGasTemp = init.eng3ExGasTemp;
            pmdg747_r.eng4ExGasTemp = init.eng4ExGasTemp;
            // Starters are copied in the order 3, 4, 2. The order changes nothing, because each
            // line writes its own field straight from init.
            pmdg747_r.eng3Starter = init.eng3Starter;
            pmdg747_r.eng4Starter = init.eng4Starter;
            pmdg747_r.eng2Starter = init.eng2Starter;
            // From here through the ITT group, each per-engine value is copied for engines 1 to 4,
            // with no unit conversion or range check. Whatever the input holds, including
            // out-of-range values, reaches the output as is.
            pmdg747_r.eng1OilTemp = init.eng1OilTemp;
            pmdg747_r.eng2OilTemp = init.eng2OilTemp;
            pmdg747_r.eng3OilTemp = init.eng3OilTemp;
            pmdg747_r.eng4OilTemp = init.eng4OilTemp;
            pmdg747_r.eng1Gen = init.eng1Gen;
            pmdg747_r.eng2Gen = init.eng2Gen;
            pmdg747_r.eng3Gen = init.eng3Gen;
            pmdg747_r.eng4Gen = init.eng4Gen;
            pmdg747_r.eng1FP = init.eng1FP;
            pmdg747_r.eng2FP = init.eng2FP;
            pmdg747_r.eng3FP = init.eng3FP;
            pmdg747_r.eng4FP = init.eng4FP;
            pmdg747_r.eng1Cowl = init.eng1Cowl;
            pmdg747_r.eng2Cowl = init.eng2Cowl;
            pmdg747_r.eng3Cowl = init.eng3Cowl;
            pmdg747_r.eng4Cowl = init.eng4Cowl;
            pmdg747_r.eng1Primer = init.eng1Primer;
            pmdg747_r.eng2Primer = init.eng2Primer;
            pmdg747_r.eng3Primer = init.eng3Primer;
            pmdg747_r.eng4Primer = init.eng4Primer;
            pmdg747_r.eng1Manif = init.eng1Manif;
            pmdg747_r.eng2Manif = init.eng2Manif;
            pmdg747_r.eng3Manif = init.eng3Manif;
            pmdg747_r.eng4Manif = init.eng4Manif;
            pmdg747_r.eng1AlternateAir = init.eng1AlternateAir;
            pmdg747_r.eng2AlternateAir = init.eng2AlternateAir;
            pmdg747_r.eng3AlternateAir = init.eng3AlternateAir;
            pmdg747_r.eng4AlternateAir = init.eng4AlternateAir;
            pmdg747_r.eng1Coolant = init.eng1Coolant;
            pmdg747_r.eng2Coolant = init.eng2Coolant;
            pmdg747_r.eng3Coolant = init.eng3Coolant;
            pmdg747_r.eng4Coolant = init.eng4Coolant;
            pmdg747_r.eng1InletTemp = init.eng1InletTemp;
            pmdg747_r.eng2InletTemp = init.eng2InletTemp;
            pmdg747_r.eng3InletTemp = init.eng3InletTemp;
            pmdg747_r.eng4InletTemp = init.eng4InletTemp;
            pmdg747_r.eng1CylTemp = init.eng1CylTemp;
            pmdg747_r.eng2CylTemp = init.eng2CylTemp;
            pmdg747_r.eng3CylTemp = init.eng3CylTemp;
            pmdg747_r.eng4CylTemp = init.eng4CylTemp;
            pmdg747_r.eng1RadTemp = init.eng1RadTemp;
            pmdg747_r.eng2RadTemp = init.eng2RadTemp;
            pmdg747_r.eng3RadTemp = init.eng3RadTemp;
            pmdg747_r.eng4RadTemp = init.eng4RadTemp;
            pmdg747_r.eng1FuelFlow = init.eng1FuelFlow;
            pmdg747_r.eng2FuelFlow = init.eng2FuelFlow;
            pmdg747_r.eng3FuelFlow = init.eng3FuelFlow;
            pmdg747_r.eng4FuelFlow = init.eng4FuelFlow;
            pmdg747_r.eng1CarbTemp = init.eng1CarbTemp;
            pmdg747_r.eng2CarbTemp = init.eng2CarbTemp;
            pmdg747_r.eng3CarbTemp = init.eng3CarbTemp;
            pmdg747_r.eng4CarbTemp = init.eng4CarbTemp;
            pmdg747_r.eng1MixRatio = init.eng1MixRatio;
            pmdg747_r.eng2MixRatio = init.eng2MixRatio;
            pmdg747_r.eng3MixRatio = init.eng3MixRatio;
            pmdg747_r.eng4MixRatio = init.eng4MixRatio;
            pmdg747_r.eng1N1Correct = init.eng1N1Correct;
            pmdg747_r.eng2N1Correct = init.eng2N1Correct;
            pmdg747_r.eng3N1Correct = init.eng3N1Correct;
            pmdg747_r.eng4N1Correct = init.eng4N1Correct;
            pmdg747_r.eng1N2Correct = init.eng1N2Correct;
            pmdg747_r.eng2N2Correct = init.eng2N2Correct;
            pmdg747_r.eng3N2Correct = init.eng3N2Correct;
            pmdg747_r.eng4N2Correct = init.eng4N2Correct;
            pmdg747_r.eng1FFCorrect = init.eng1FFCorrect;
            pmdg747_r.eng2FFCorrect = init.eng2FFCorrect;
            pmdg747_r.eng3FFCorrect = init.eng3FFCorrect;
            pmdg747_r.eng4FFCorrect = init.eng4FFCorrect;
            pmdg747_r.eng1MaxTorque = init.eng1MaxTorque;
            pmdg747_r.eng2MaxTorque = init.eng2MaxTorque;
            pmdg747_r.eng3MaxTorque = init.eng3MaxTorque;
            pmdg747_r.eng4MaxTorque = init.eng4MaxTorque;
            pmdg747_r.eng1PressRatio = init.eng1PressRatio;
            pmdg747_r.eng2PressRatio = init.eng2PressRatio;
            pmdg747_r.eng3PressRatio = init.eng3PressRatio;
            pmdg747_r.eng4PressRatio = init.eng4PressRatio;
            pmdg747_r.eng1ITT = init.eng1ITT;
            pmdg747_r.eng2ITT = init.eng2ITT;
            pmdg747_r.eng3ITT = init.eng3ITT;
            pmdg747_r.eng4ITT = init.eng4ITT;
            // Fire flags are copied directly, so the output shows a fire state only where init
            // does.
            pmdg747_r.eng1OnFire = init.eng1OnFire;
            pmdg747_r.eng2OnFire = init.eng2OnFire;
            pmdg747_r.eng3OnFire = init.eng3OnFire;
            pmdg747_r.eng4OnFire = init.eng4OnFire;
            pmdg747_r.wingflex1 = init.wingflex1;
            pmdg747_r.wingflex2 = init.wingflex2;
            // The quantity group uses fuelCenterqty without a number for its first center entry,
            // then fuelCenter2qty and fuelCenter3qty. The values are copied without change.
            pmdg747_r.fuelCenterqty = init.fuelCenterqty;
            pmdg747_r.fuelCenter2qty = init.fuelCenter2qty;
            pmdg747_r.fuelCenter3qty = init.fuelCenter3qty;
            pmdg747_r.fuelLeftMainqty = init.fuelLeftMainqty;
            pmdg747_r.fuelLeftAuxqty = init.fuelLeftAuxqty;
            pmdg747_r.fuelLeftTipqty = init.fuelLeftTipqty;
            pmdg747_r.fuelRightMainqty = init.fuelRightMainqty;
            pmdg747_r.fuelRightAuxqty = init.fuelRightAuxqty;
            pmdg747_r.fuelRightTipqty = init.fuelRightTipqty;
            pmdg747_r.fuelExternal1qty = init.fuelExternal1qty;
            pmdg747_r.fuelExternal2qty = init.fuelExternal2qty;
            // Body and world velocities, accelerations and rotation rates are copied per axis in
            // Z, X, Y order. The order has no effect on the result. These motion values are read
            // only in this 747 mapping, not in the 737 one.
            pmdg747_r.velocityBodyZ = init.velocityBodyZ;
            pmdg747_r.velocityBodyX = init.velocityBodyX;
            pmdg747_r.velocityBodyY = init.velocityBodyY;
            pmdg747_r.velocityWorldZ = init.velocityWorldZ;
            pmdg747_r.velocityWorldX = init.velocityWorldX;
            pmdg747_r.velocityWorldY = init.velocityWorldY;
            pmdg747_r.accelerationWorldZ = init.accelerationWorldZ;
            pmdg747_r.accelerationWorldX = init.accelerationWorldX;
            pmdg747_r.accelerationWorldY = init.accelerationWorldY;
            pmdg747_r.accelerationBodyZ = init.accelerationBodyZ;
            pmdg747_r.accelerationBodyX = init.accelerationBodyX;
            pmdg747_r.accelerationBodyY = init.accelerationBodyY;
            pmdg747_r.rotVelBodyZ = init.rotVelBodyZ;
            pmdg747_r.rotVelBodyX = init.rotVelBodyX;
            pmdg747_r.rotVelBodyY = init.rotVelBodyY;
            pmdg747_r.verticalspeed = init.verticalspeed;
            // Aileron and rudder are assigned again from init, giving the same values as the
            // earlier copies.
            pmdg747_r.AILERONPOSITION = init.AILERONPOSITION;
            pmdg747_r.RUDDERPOSITION = init.RUDDERPOSITION;
            // Doubled again from init, not from the already doubled output, so an input of 0.3
            // still yields 0.6.
            pmdg747_r.ELEVATORPOSITION = init.ELEVATORPOSITION*2;
            pmdg747_r.ELEVTRIMPOSITION = init.ELEVTRIMPOSITION;
            // altitude, deltaheading and truespeedcalibrate pass through unchanged. latitude and
            // longitude are not copied in this mapping.
            pmdg747_r.altitude = init.altitude;
            pmdg747_r.deltaheading = init.deltaheading;
            pmdg747_r.truespeedcalibrate = init.truespeedcalibrate;
            pmdg747_r.rotorGovSwitch = init.rotorGovSwitch;
            pmdg747_r.rotorClutchSwitch = init.rotorClutchSwitch;
            // Rotational accelerations are copied in Z, Y, X order. They are the last values set
            // before the object is returned.
            pmdg747_r.rotAccBodyZ = init.rotAccBodyZ;
            pmdg747_r.rotAccBodyY = init.rotAccBodyY;
            pmdg747_r.rotAccBodyX = init.rotAccBodyX;
            // The filled object goes back to the caller. Nothing in FSConnEngine keeps it.
            return pmdg747_r;
        }

        /// <summary>
        /// Builds the 737 rendering record from config, field by field like the 747 mapping, but
        /// with a different field set. It adds landGear, GearLeft, GearRight, GearCenter, latitude
        /// and longitude. It leaves out the control-surface positions, trim, body and world
        /// velocities, accelerations and rotation values. No value is scaled, because
        /// ELEVATORPOSITION is not read at all. config is only read, never assigned.
        /// </summary>
        public RecordFlightInfo.RecordFlightInfoStructPMDG737Rendering ConvertToPMDG737RenderingFormat(RecordFlightInfo.RecordFlightInfoStruct config)
        {
            // A new target is created on each call, so results from separate calls are independent
            // objects.
            RecordFlightInfo.RecordFlightInfoStructPMDG737Rendering pmdg_object = new RecordFlightInfo.RecordFlightInfoStructPMDG737Rendering();
            // If config is a reference type and is null, this first read throws a
            // NullReferenceException before anything is returned.
            pmdg_object.ADF1 = config.ADF1;
            pmdg_object.ADF2 = config.ADF2;
            pmdg_object.ADFEXT1 = config.ADFEXT1;
            pmdg_object.pitch = config.pitch;
            pmdg_object.bank = config.bank;
            pmdg_object.heading = config.heading;
            // Gear state is copied only in this mapping: landGear here and the three per-gear
            // fields below.
            pmdg_object.landGear = config.landGear;
            pmdg_object.parkingBrakes = config.parkingBrakes;
            pmdg_object.spoilerLevPercent = config.spoilerLevPercent;
            pmdg_object.fuelCenter1 = config.fuelCenter1;
            pmdg_object.fuelCenter2 = config.fuelCenter2;
            pmdg_object.fuelCenter3 = config.fuelCenter3;
            pmdg_object.fuelLeftMain = config.fuelLeftMain;
            pmdg_object.fuelLeftAux = config.fuelLeftAux;
            pmdg_object.fuelLeftTip = config.fuelLeftTip;
            pmdg_object.fuelRightMain = config.fuelRightMain;
            pmdg_object.fuelRightAux = config.fuelRightAux;
            pmdg_object.fuelRightTip = config.fuelRightTip;
            pmdg_object.fuelExternal1 = config.fuelExternal1;
            pmdg_object.fuelExternal2 = config.fuelExternal2;
            pmdg_object.title = config.title;
            pmdg_object.flapsPerc = config.flapsPerc;
            pmdg_object.IsSimOnGround = config.IsSimOnGround;
            // As in the 747 mapping, SmokeEnabled is forced to true instead of being copied from
            // config.
            pmdg_object.SmokeEnabled = true;
            // GearLeft, GearRight and GearCenter are copied as separate values. Nothing checks
            // that they agree with landGear.
            pmdg_object.GearLeft = config.GearLeft;
            pmdg_object.GearRight = config.GearRight;
            pmdg_object.GearCenter = config.GearCenter;
            pmdg_object.Exit1 = config.Exit1;
            pmdg_object.Exit2 = config.Exit2;
            pmdg_object.Exit3 = config.Exit3;
            pmdg_object.Exit4 = config.Exit4;
            pmdg_object.flapsIndex = config.flapsIndex;
            pmdg_object.spoilerArmed = config.spoilerArmed;
            // The first three ADF fields are written a second time from the same config fields, so
            // their values do not change. ADFEXT2 is the only new one in this group.
            pmdg_object.ADF1 = config.ADF1;
            pmdg_object.ADF2 = config.ADF2;
            pmdg_object.ADFEXT1 = config.ADFEXT1;
            pmdg_object.ADFEXT2 = config.ADFEXT2;
            pmdg_object.XNPDR = config.XNPDR;
            pmdg_object.InnerMarker = config.InnerMarker;
            pmdg_object.MiddleMarker = config.MiddleMarker;
            pmdg_object.OuterMarker = config.OuterMarker;
            pmdg_object.COM1 = config.COM1;
            pmdg_object.COM2 = config.COM2;
            pmdg_object.COMSTANDBY1 = config.COMSTANDBY1;
            pmdg_object.COMSTANDBY2 = config.COMSTANDBY2;
            pmdg_object.NAV1 = config.NAV1;
            pmdg_object.NAV2 = config.NAV2;
            pmdg_object.NAVSTANDBY1 = config.NAVSTANDBY1;
            pmdg_object.NAVSTANDBY2 = config.NAVSTANDBY2;
            pmdg_object.OBS1 = config.OBS1;
            pmdg_object.OBS2 = config.OBS2;
            pmdg_object.CONCORDENOSE = config.CONCORDENOSE;
            pmdg_object.LStrobe = config.LStrobe;
            pmdg_object.LPanel = config.LPanel;
            pmdg_object.LLanding = config.LLanding;
            pmdg_object.LTaxi = config.LTaxi;
            pmdg_object.LBeacon = config.LBeacon;
            pmdg_object.LNav = config.LNav;
            pmdg_object.LLogo = config.LLogo;
            pmdg_object.LWing = config.LWing;
            pmdg_object.LReco = config.LReco;
            pmdg_object.LCabin = config.LCabin;
            // The same unnumbered engine fields are used as in the 747 mapping, and the numbered
            // combustion, mixture, propeller and starter groups again begin at eng2.
            pmdg_object.engPropellerLev = config.engPropellerLev;
            pmdg_object.engMixtureLev = config.engMixtureLev;
            pmdg_object.propRPM = config.propRPM;
            pmdg_object.engComb = config.engComb;
            pmdg_object.engStarter = config.engStarter;
            pmdg_object.engGen = config.engGen;
            pmdg_object.eng1ThrottleP = config.eng1ThrottleP;
            pmdg_object.eng2ThrottleP = config.eng2ThrottleP;
            pmdg_object.eng3ThrottleP = config.eng3ThrottleP;
            pmdg_object.eng4ThrottleP = config.eng4ThrottleP;
            pmdg_object.eng1TurbEngN1 = config.eng1TurbEngN1;
            pmdg_object.eng2TurbEngN1 = config.eng2TurbEngN1;
            pmdg_object.eng3TurbEngN1 = config.eng3TurbEngN1;
            pmdg_object.eng4TurbEngN1 = config.eng4TurbEngN1;
            pmdg_object.eng1TurbEngN2 = config.eng1TurbEngN2;
            pmdg_object.eng2TurbEngN2 = config.eng2TurbEngN2;
            pmdg_object.eng3TurbEngN2 = config.eng3TurbEngN2;
            pmdg_object.eng4TurbEngN2 = config.eng4TurbEngN2;
            pmdg_object.eng2Comb = config.eng2Comb;
            pmdg_object.eng3Comb = config.eng3Comb;
            pmdg_object.eng4Comb = config.eng4Comb;
            pmdg_object.eng2MixtureLev = config.eng2MixtureLev;
            pmdg_object.eng3MixtureLev = config.eng3MixtureLev;
            pmdg_object.eng4MixtureLev = config.eng4MixtureLev;
            pmdg_object.eng2PropellerLev = config.eng2PropellerLev;
            pmdg_object.eng3PropellerLev = config.eng3PropellerLev;
            pmdg_object.eng4PropellerLev = config.eng4PropellerLev;
            pmdg_object.eng1ExGasTemp = config.eng1ExGasTemp;
            pmdg_object.eng2ExGasTemp = config.eng2ExGasTemp;
            pmdg_object.eng3ExGasTemp = config.eng3ExGasTemp;
            pmdg_object.eng4ExGasTemp = config.eng4ExGasTemp;
            // Starter order is 3, 4, 2 here too. Each line sets a separate field, so the result is
            // the same in any order.
            pmdg_object.eng3Starter = config.eng3Starter;
            pmdg_object.eng4Starter = config.eng4Starter;
            pmdg_object.eng2Starter = config.eng2Starter;
            pmdg_object.eng1OilTemp = config.eng1OilTemp;
            pmdg_object.eng2OilTemp = config.eng2OilTemp;
            pmdg_object.eng3OilTemp = config.eng3OilTemp;
            pmdg_object.eng4OilTemp = config.eng4OilTemp;
            pmdg_object.eng1Gen = config.eng1Gen;
            pmdg_object.eng2Gen = config.eng2Gen;
            pmdg_object.eng3Gen = config.eng3Gen;
            pmdg_object.eng4Gen = config.eng4Gen;
            pmdg_object.eng1FP = config.eng1FP;
            pmdg_object.eng2FP = config.eng2FP;
            pmdg_object.eng3FP = config.eng3FP;
            pmdg_object.eng4FP = config.eng4FP;
            pmdg_object.eng1Cowl = config.eng1Cowl;
            pmdg_object.eng2Cowl = config.eng2Cowl;
            pmdg_object.eng3Cowl = config.eng3Cowl;
            pmdg_object.eng4Cowl = config.eng4Cowl;
            pmdg_object.eng1Primer = config.eng1Primer;
            pmdg_object.eng2Primer = config.eng2Primer;
            pmdg_object.eng3Primer = config.eng3Primer;
            pmdg_object.eng4Primer = config.eng4Primer;
            pmdg_object.eng1Manif = config.eng1Manif;
            pmdg_object.eng2Manif = config.eng2Manif;
            pmdg_object.eng3Manif = config.eng3Manif;
            pmdg_object.eng4Manif = config.eng4Manif;
            pmdg_object.eng1AlternateAir = config.eng1AlternateAir;
            pmdg_object.eng2AlternateAir = config.eng2AlternateAir;
            pmdg_object.eng3AlternateAir = config.eng3AlternateAir;
            pmdg_object.eng4AlternateAir = config.eng4AlternateAir;
            pmdg_object.eng1Coolant = config.eng1Coolant;
            pmdg_object.eng2Coolant = config.eng2Coolant;
            pmdg_object.eng3Coolant = config.eng3Coolant;
            pmdg_object.eng4Coolant = config.eng4Coolant;
            pmdg_object.eng1InletTemp = config.eng1InletTemp;
            pmdg_object.eng2InletTemp = config.eng2InletTemp;
            pmdg_object.eng3InletTemp = config.eng3InletTemp;
            pmdg_object.eng4InletTemp = config.eng4InletTemp;
            pmdg_object.eng1CylTemp = config.eng1CylTemp;
            pmdg_object.eng2CylTemp = config.eng2CylTemp;
            pmdg_object.eng3CylTemp = config.eng3CylTemp;
            pmdg_object.eng4CylTemp = config.eng4CylTemp;
            pmdg_object.eng1RadTemp = config.eng1RadTemp;
            pmdg_object.eng2RadTemp = config.eng2RadTemp;
            pmdg_object.eng3RadTemp = config.eng3RadTemp;
            pmdg_object.eng4RadTemp = config.eng4RadTemp;
            pmdg_object.eng1FuelFlow = config.eng1FuelFlow;
            pmdg_object.eng2FuelFlow = config.eng2FuelFlow;
            pmdg_object.eng3FuelFlow = config.eng3FuelFlow;
            pmdg_object.eng4FuelFlow = config.eng4FuelFlow;
            pmdg_object.eng1CarbTemp = config.eng1CarbTemp;
            pmdg_object.eng2CarbTemp = config.eng2CarbTemp;
            pmdg_object.eng3CarbTemp = config.eng3CarbTemp;
            pmdg_object.eng4CarbTemp = config.eng4CarbTemp;
            pmdg_object.eng1MixRatio = config.eng1MixRatio;
            pmdg_object.eng2MixRatio = config.eng2MixRatio;
            pmdg_object.eng3MixRatio = config.eng3MixRatio;
            pmdg_object.eng4MixRatio = config.eng4MixRatio;
            pmdg_object.eng1N1Correct = config.eng1N1Correct;
            pmdg_object.eng2N1Correct = config.eng2N1Correct;
            pmdg_object.eng3N1Correct = config.eng3N1Correct;
            pmdg_object.eng4N1Correct = config.eng4N1Correct;
            pmdg_object.eng1N2Correct = config.eng1N2Correct;
            pmdg_object.eng2N2Correct = config.eng2N2Correct;
            pmdg_object.eng3N2Correct = config.eng3N2Correct;
            pmdg_object.eng4N2Correct = config.eng4N2Correct;
            pmdg_object.eng1FFCorrect = config.eng1FFCorrect;
            pmdg_object.eng2FFCorrect = config.eng2FFCorrect;
            pmdg_object.eng3FFCorrect = config.eng3FFCorrect;
            pmdg_object.eng4FFCorrect = config.eng4FFCorrect;
            pmdg_object.eng1MaxTorque = config.eng1MaxTorque;
            pmdg_object.eng2MaxTorque = config.eng2MaxTorque;
            pmdg_object.eng3MaxTorque = config.eng3MaxTorque;
            pmdg_object.eng4MaxTorque = config.eng4MaxTorque;
            pmdg_object.eng1PressRatio = config.eng1PressRatio;
            pmdg_object.eng2PressRatio = config.eng2PressRatio;
            pmdg_object.eng3PressRatio = config.eng3PressRatio;
            pmdg_object.eng4PressRatio = config.eng4PressRatio;
            pmdg_object.eng1ITT = config.eng1ITT;
            pmdg_object.eng2ITT = config.eng2ITT;
            pmdg_object.eng3ITT = config.eng3ITT;
            pmdg_object.eng4ITT = config.eng4ITT;
            pmdg_object.eng1OnFire = config.eng1OnFire;
            pmdg_object.eng2OnFire = config.eng2OnFire;
            pmdg_object.eng3OnFire = config.eng3OnFire;
            pmdg_object.eng4OnFire = config.eng4OnFire;
            // Wing flex and the per-engine values above are copied without change, exactly as in
            // the 747 mapping.
            pmdg_object.wingflex1 = config.wingflex1;
            pmdg_object.wingflex2 = config.wingflex2;
            // Fuel quantities follow the same naming as the 747 mapping, starting with
            // fuelCenterqty for the first center entry.
            pmdg_object.fuelCenterqty = config.fuelCenterqty;
            pmdg_object.fuelCenter2qty = config.fuelCenter2qty;
            pmdg_object.fuelCenter3qty = config.fuelCenter3qty;
            pmdg_object.fuelLeftMainqty = config.fuelLeftMainqty;
            pmdg_object.fuelLeftAuxqty = config.fuelLeftAuxqty;
            pmdg_object.fuelLeftTipqty = config.fuelLeftTipqty;
            pmdg_object.fuelRightMainqty = config.fuelRightMainqty;
            pmdg_object.fuelRightAuxqty = config.fuelRightAuxqty;
            pmdg_object.fuelRightTipqty = config.fuelRightTipqty;
            pmdg_object.fuelExternal1qty = config.fuelExternal1qty;
            pmdg_object.fuelExternal2qty = config.fuelExternal2qty;
            // verticalspeed is the only motion value this mapping copies. Position comes from
            // latitude, longitude and altitude, which follow.
            pmdg_object.verticalspeed = config.verticalspeed;
            pmdg_object.latitude = config.latitude;
            pmdg_object.longitude = config.longitude;
            pmdg_object.altitude = config.altitude;
            // altitude is written twice from the same source, so the output holds config.altitude
            // either way.
            pmdg_object.altitude = config.altitude;
            pmdg_object.deltaheading = config.deltaheading;
            pmdg_object.truespeedcalibrate = config.truespeedcalibrate;
            // The rotor switches are the last fields set. Any field of the target not named in
            // this method keeps its starting value.
            pmdg_object.rotorGovSwitch = config.rotorGovSwitch;
            pmdg_object.rotorClutchSwitch = config.rotorClutchSwitch;

            // The caller receives the filled object. Nothing in FSConnEngine keeps a reference to
            // it.
            return pmdg_object;
        }
    }
}
