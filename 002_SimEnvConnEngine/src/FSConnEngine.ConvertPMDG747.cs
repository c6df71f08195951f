/*
 * Copies a recorded flight snapshot, field by field, into two record shapes named for the PMDG747:
 * one for rendering and one for full replay. The two methods are independent. Each reads only its
 * argument, builds a new target with an object initializer followed by member assignments, and
 * touches no class state. Both outputs share the radio, lighting, fuel, engine, position and
 * heading fields. Only ConvertToPMDG747Format also copies control positions and velocities, and it
 * doubles the yoke Y and elevator values. Both set SmokeEnabled to true without reading it from
 * the source.
 */
namespace SimEnvConnEngine
{
  using System;

  /// <summary>
  ///   Converts recorded flight info into aircraft specific record formats.
  /// </summary>
  public partial class FSConnEngine : SimEnvConnEngine
  {
    /// <summary>
    ///   Convert to PMDG747 rendering record-assets struct format.
    /// </summary>
    /// <param name="asset">.</param>
    /// <returns></returns>
    public RecordFlightInfo.RecordFlightInfoStructPMDG747Rendering ConvertToPMDG747RenderingFormat( RecordFlightInfo.RecordFlightInfoStruct asset )
    {
      // Builds the rendering record. Every initializer entry and later assignment is a plain
      // one-to-one copy with no scaling or unit change, except SmokeEnabled, which is fixed at
      // true. No yoke, rudder, elevator, aileron or trim positions and no body or world velocities
      // are copied here. Any such members the rendering type has keep the value its constructor
      // gives them.
      var item
        = new RecordFlightInfo.RecordFlightInfoStructPMDG747Rendering
        {
          ADF1 = asset.ADF1,
          ADF2 = asset.ADF2,
          ADFEXT1 = asset.ADFEXT1,
          pitch = asset.pitch,

          bank = asset.bank,

          heading = asset.heading,
          parkingBrakes = asset.parkingBrakes,
          spoilerLevPercent = asset.spoilerLevPercent, // i
          fuelCenter1 = asset.fuelCenter1, // i
          fuelCenter2 = asset.fuelCenter2, // i
          fuelCenter3 = asset.fuelCenter3, // i
          fuelLeftMain = asset.fuelLeftMain, // i
          fuelLeftAux = asset.fuelLeftAux, // i
          fuelLeftTip = asset.fuelLeftTip, // i
          fuelRightMain = asset.fuelRightMain,// i
          fuelRightAux = asset.fuelRightAux,// i
          fuelRightTip = asset.fuelRightTip,// i
          fuelExternal1 = asset.fuelExternal1,// i
          fuelExternal2 = asset.fuelExternal2,// i
          title = asset.title,
          flapsPerc = asset.flapsPerc, // i
          IsSimOnGround = asset.IsSimOnGround, // i
          SmokeEnabled = true, // i
          Exit1 = asset.Exit1, // i
          Exit2 = asset.Exit2, // i
          Exit3 = asset.Exit3, // i
          Exit4 = asset.Exit4, // i
          flapsIndex = asset.flapsIndex,
          spoilerArmed = asset.spoilerArmed,
          ADFEXT2 = asset.ADFEXT2,
          XNPDR = asset.XNPDR,
          InnerMarker = asset.InnerMarker,
          MiddleMarker = asset.MiddleMarker,
          OuterMarker = asset.OuterMarker,
          COM1 = asset.COM1,
          COM2 = asset.COM2,
          COMSTANDBY1 = asset.COMSTANDBY1,
          COMSTANDBY2 = asset.COMSTANDBY2,
          NAV1 = asset.NAV1,
          NAV2 = asset.NAV2,
          NAVSTANDBY1 = asset.NAVSTANDBY1,
          NAVSTANDBY2 = asset.NAVSTANDBY2,
          OBS1 = asset.OBS1,
          OBS2 = asset.OBS2,
          CONCORDENOSE = asset.CONCORDENOSE,
          LStrobe = asset.LStrobe,
          LPanel = asset.LPanel,
          LLanding = asset.LLanding,
          LTaxi = asset.LTaxi,
          LBeacon = asset.LBeacon,
          LNav = asset.LNav,
          LLogo = asset.LLogo,
          LWing = asset.LWing,
          LReco = asset.LReco,
          LCabin = asset.LCabin
        };

      // Engine values come in two groups: unnumbered fields here (propeller lever, mixture lever,
      // prop RPM, combustion, starter, generator) and numbered per-engine fields below. A change
      // to the engine layout has to keep both groups in step, or a value will be copied in one
      // group and missed in the other.
      item.engPropellerLev = asset.engPropellerLev; // f
      item.engMixtureLev = asset.engMixtureLev; // f
      item.propRPM = asset.propRPM; // f
      item.engComb = asset.engComb;
      item.engStarter = asset.engStarter;
      item.engGen = asset.engGen;

      // Throttle positions for engines 1 to 4, copied unchanged.
      item.eng1ThrottleP = asset.eng1ThrottleP;
      item.eng2ThrottleP = asset.eng2ThrottleP;
      item.eng3ThrottleP = asset.eng3ThrottleP;
      item.eng4ThrottleP = asset.eng4ThrottleP;

      // Turbine N1 and N2 for engines 1 to 4; each engine's pair is copied separately, so none is
      // derived from another.
      item.eng1TurbEngN1 = asset.eng1TurbEngN1;
      item.eng2TurbEngN1 = asset.eng2TurbEngN1;
      item.eng3TurbEngN1 = asset.eng3TurbEngN1;
      item.eng4TurbEngN1 = asset.eng4TurbEngN1;
      item.eng1TurbEngN2 = asset.eng1TurbEngN2;
      item.eng2TurbEngN2 = asset.eng2TurbEngN2;
      item.eng3TurbEngN2 = asset.eng3TurbEngN2;
      item.eng4TurbEngN2 = asset.eng4TurbEngN2;
      // Combustion, mixture lever and propeller lever are copied with numbered fields only for
      // engines 2 to 4. Their unnumbered counterparts are assigned above.
      item.eng2Comb = asset.eng2Comb;
      item.eng3Comb = asset.eng3Comb;
      item.eng4Comb = asset.eng4Comb;
      item.eng2MixtureLev = asset.eng2MixtureLev;
      item.eng3MixtureLev = asset.eng3MixtureLev;
      item.eng4MixtureLev = asset.eng4MixtureLev;
      item.eng2PropellerLev = asset.eng2PropellerLev;
      item.eng3PropellerLev = asset.eng3PropellerLev;

      item.eng4PropellerLev = asset.eng4PropellerLev;
      item.eng1ExGasTemp = asset.eng1ExGasTemp;

      item.eng2ExGasTemp = asset.eng2ExGasTemp;

      item.eng3ExGasTemp = asset.eng3ExGasTemp;

      item.eng4ExGasTemp = asset.eng4ExGasTemp;
      // Starters are assigned for engines 3, 4 and then 2. The order has no effect because each
      // line writes a different member and reads only the source.
      item.eng3Starter = asset.eng3Starter;
      item.eng4Starter = asset.eng4Starter;
      item.eng2Starter = asset.eng2Starter;
      item.eng1OilTemp = asset.eng1OilTemp;
      item.eng2OilTemp = asset.eng2OilTemp;
      item.eng3OilTemp = asset.eng3OilTemp;
      item.eng4OilTemp = asset.eng4OilTemp;

      // Generators are copied both as the unnumbered engGen above and as numbered fields for all
      // four engines.
      item.eng1Gen = asset.eng1Gen;
      item.eng2Gen = asset.eng2Gen;
      item.eng3Gen = asset.eng3Gen;
      item.eng4Gen = asset.eng4Gen;

      // From here to the ITT block, each property is copied for engines 1 to 4 in turn. A missing
      // line for one engine would leave that engine's value at its default while the other three
      // are copied.
      item.eng1FP = asset.eng1FP;
      item.eng2FP = asset.eng2FP;
      item.eng3FP = asset.eng3FP;
      item.eng4FP = asset.eng4FP;

      item.eng1Cowl = asset.eng1Cowl;
      item.eng2Cowl = asset.eng2Cowl;
      item.eng3Cowl = asset.eng3Cowl;
      item.eng4Cowl = asset.eng4Cowl;

      item.eng1Primer = asset.eng1Primer;
      item.eng2Primer = asset.eng2Primer;
      item.eng3Primer = asset.eng3Primer;
      item.eng4Primer = asset.eng4Primer;

      item.eng1Manif = asset.eng1Manif;
      item.eng2Manif = asset.eng2Manif;
      item.eng3Manif = asset.eng3Manif;
      item.eng4Manif = asset.eng4Manif;
      item.eng1AlternateAir = asset.eng1AlternateAir;
      item.eng2AlternateAir = asset.eng2AlternateAir;
      item.eng3AlternateAir = asset.eng3AlternateAir;
      item.eng4AlternateAir = asset.eng4AlternateAir;

      item.eng1Coolant = asset.eng1Coolant;
      item.eng2Coolant = asset.eng2Coolant;
      item.eng3Coolant = asset.eng3Coolant;
      item.eng4Coolant = asset.eng4Coolant;
      item.eng1InletTemp = asset.eng1InletTemp;
      item.eng2InletTemp = asset.eng2InletTemp;
      item.eng3InletTemp = asset.eng3InletTemp;
      item.eng4InletTemp = asset.eng4InletTemp;
      item.eng1CylTemp = asset.eng1CylTemp;
      item.eng2CylTemp = asset.eng2CylTemp;
      item.eng3CylTemp = asset.eng3CylTemp;
      item.eng4CylTemp = asset.eng4CylTemp;
      item.eng1RadTemp = asset.eng1RadTemp;
      item.eng2RadTemp = asset.eng2RadTemp;
      item.eng3RadTemp = asset.eng3RadTemp;
      item.eng4RadTemp = asset.eng4RadTemp;
      item.eng1FuelFlow = asset.eng1FuelFlow;
      item.eng2FuelFlow = asset.eng2FuelFlow;
      item.eng3FuelFlow = asset.eng3FuelFlow;

      item.eng4FuelFlow = asset.eng4FuelFlow;
      item.eng1CarbTemp = asset.eng1CarbTemp;
      item.eng2CarbTemp = asset.eng2CarbTemp;
      item.eng3CarbTemp = asset.eng3CarbTemp;
      item.eng4CarbTemp = asset.eng4CarbTemp;
      item.eng1MixRatio = asset.eng1MixRatio;
      item.eng2MixRatio = asset.eng2MixRatio;
      item.eng3MixRatio = asset.eng3MixRatio;
      item.eng4MixRatio = asset.eng4MixRatio;
      item.eng1N1Correct = asset.eng1N1Correct;
      item.eng2N1Correct = asset.eng2N1Correct;
      item.eng3N1Correct = asset.eng3N1Correct;
      item.eng4N1Correct = asset.eng4N1Correct;
      item.eng1N2Correct = asset.eng1N2Correct;
      item.eng2N2Correct = asset.eng2N2Correct;
      item.eng3N2Correct = asset.eng3N2Correct;
      item.eng4N2Correct = asset.eng4N2Correct;
      item.eng1FFCorrect = asset.eng1FFCorrect;
      item.eng2FFCorrect = asset.eng2FFCorrect;
      item.eng3FFCorrect = asset.eng3FFCorrect;
      item.eng4FFCorrect = asset.eng4FFCorrect;
      item.eng1MaxTorque = asset.eng1MaxTorque;
      item.eng2MaxTorque = asset.eng2MaxTorque;
      item.eng3MaxTorque = asset.eng3MaxTorque;
      item.eng4MaxTorque = asset.eng4MaxTorque;
      item.eng1PressRatio = asset.eng1PressRatio;
      item.eng2PressRatio = asset.eng2PressRatio;
      item.eng3PressRatio = asset.eng3PressRatio;
      item.eng4PressRatio = asset.eng4PressRatio;
      item.eng1ITT = asset.eng1ITT;
      item.eng2ITT = asset.eng2ITT;
      item.eng3ITT = asset.eng3ITT;
      item.eng4ITT = asset.eng4ITT;

      // Per-engine fire flags, copied as-is, so a fire state in the snapshot appears in the
      // rendered record.
      item.eng1OnFire = asset.eng1OnFire;
      item.eng2OnFire = asset.eng2OnFire;
      item.eng3OnFire = asset.eng3OnFire;
      item.eng4OnFire = asset.eng4OnFire;

      // Both wing-flex values are passed through unchanged.
      item.wingflex1 = asset.wingflex1;
      item.wingflex2 = asset.wingflex2;

      // Fuel quantity fields are separate members from the fuelCenter1…fuelExternal2 entries set
      // in the initializer, so both sets have to be copied for the fuel state to be complete.
      item.fuelCenterqty = asset.fuelCenterqty;
      item.fuelCenter2qty = asset.fuelCenter2qty;
      item.fuelCenter3qty = asset.fuelCenter3qty;
      item.fuelLeftMainqty = asset.fuelLeftMainqty;
      item.fuelLeftAuxqty = asset.fuelLeftAuxqty;
      item.fuelLeftTipqty = asset.fuelLeftTipqty;
      item.fuelRightMainqty = asset.fuelRightMainqty;
      item.fuelRightAuxqty = asset.fuelRightAuxqty;
      item.fuelRightTipqty = asset.fuelRightTipqty;
      item.fuelExternal1qty = asset.fuelExternal1qty;
      item.fuelExternal2qty = asset.fuelExternal2qty;
      // Vertical speed and the geographic position (latitude, longitude, altitude) are copied
      // without conversion.
      item.verticalspeed = asset.verticalspeed;
      item.latitude = asset.latitude;
      item.longitude = asset.longitude;
      item.altitude = asset.altitude;

      // Heading change, calibrated true speed and the two rotor switches are copied whatever the
      // aircraft type, so values recorded on other aircraft still pass through.
      item.deltaheading = asset.deltaheading;
      item.truespeedcalibrate = asset.truespeedcalibrate;
      item.rotorGovSwitch = asset.rotorGovSwitch;
      item.rotorClutchSwitch = asset.rotorClutchSwitch;

      // Returns the newly built object. The source argument is only read and is left unchanged.
      return item;
    }

    /// <summary>
    ///   Convert to PMDG747 record-assets struct format.
    /// </summary>
    /// <param name="ident">.</param>
    /// <returns></returns>
    public RecordFlightInfo.RecordFlightInfoStructPMDG747 ConvertToPMDG747Format( RecordFlightInfo.RecordFlightInfoStruct ident )
    {
      // Builds the full replay record. It copies the same groups as
      // ConvertToPMDG747RenderingFormat and adds the control positions plus body and world linear
      // velocities and body rotation rates. YOKEYPOSITION and ELEVATORPOSITION are multiplied by
      // 2. Every other field passes through unchanged, apart from SmokeEnabled, which is fixed at
      // true.
      var item
        = new RecordFlightInfo.RecordFlightInfoStructPMDG747
        {
          ADF1 = ident.ADF1,
          ADF2 = ident.ADF2,
          ADFEXT1 = ident.ADFEXT1,

          YOKEYPOSITION = ident.YOKEYPOSITION * 2,
          YOKEXPOSITION = ident.YOKEXPOSITION,
          RUDDERPEDALPOSITION = ident.RUDDERPEDALPOSITION,
          RUDDERPOSITION = ident.RUDDERPOSITION,
          ELEVATORPOSITION = ident.ELEVATORPOSITION * 2,
          AILERONPOSITION = ident.AILERONPOSITION,
          ELEVTRIMPOSITION = ident.ELEVTRIMPOSITION,

          pitch = ident.pitch,

          bank = ident.bank,

          heading = ident.heading,
          parkingBrakes = ident.parkingBrakes,
          spoilerLevPercent = ident.spoilerLevPercent, // i
          fuelCenter1 = ident.fuelCenter1, // i
          fuelCenter2 = ident.fuelCenter2, // i
          fuelCenter3 = ident.fuelCenter3, // i
          fuelLeftMain = ident.fuelLeftMain, // i
          fuelLeftAux = ident.fuelLeftAux, // i
          fuelLeftTip = ident.fuelLeftTip, // i
          fuelRightMain = ident.fuelRightMain,// i
          fuelRightAux = ident.fuelRightAux,// i
          fuelRightTip = ident.fuelRightTip,// i
          fuelExternal1 = ident.fuelExternal1,// i
          fuelExternal2 = ident.fuelExternal2,// i
          title = ident.title,

          flapsPerc = ident.flapsPerc, // i
          IsSimOnGround = ident.IsSimOnGround, // i
          SmokeEnabled = true, // i
          Exit1 = ident.Exit1, // i
          Exit2 = ident.Exit2, // i
          Exit3 = ident.Exit3, // i
          Exit4 = ident.Exit4, // i
          flapsIndex = ident.flapsIndex,
          spoilerArmed = ident.spoilerArmed,
          ADFEXT2 = ident.ADFEXT2,
          XNPDR = ident.XNPDR,
          InnerMarker = ident.InnerMarker,
          MiddleMarker = ident.MiddleMarker,
          OuterMarker = ident.OuterMarker,
          COM1 = ident.COM1,
          COM2 = ident.COM2,
          COMSTANDBY1 = ident.COMSTANDBY1,
          COMSTANDBY2 = ident.COMSTANDBY2,
          NAV1 = ident.NAV1,
          NAV2 = ident.NAV2,
          NAVSTANDBY1 = ident.NAVSTANDBY1,
          NAVSTANDBY2 = ident.NAVSTANDBY2,
          OBS1 = ident.OBS1,
          OBS2 = ident.OBS2,
          CONCORDENOSE = ident.CONCORDENOSE,
          LStrobe = ident.LStrobe,
          LPanel = ident.LPanel,
          LLanding = ident.LLanding,
          LTaxi = ident.LTaxi,
          LBeacon = ident.LBeacon,
          LNav = ident.LNav,
          LLogo = ident.LLogo,
          LWing = ident.LWing,
          LReco = ident.LReco,
          LCabin = ident.LCabin
        };

      // Unnumbered engine values, matching the rendering conversion. The numbered per-engine
      // copies follow.
      item.engPropellerLev = ident.engPropellerLev; // f
      item.engMixtureLev = ident.engMixtureLev; // f
      item.propRPM = ident.propRPM; // f
      item.engComb = ident.engComb;
      item.engStarter = ident.engStarter;
      item.engGen = ident.engGen;

      // Throttle positions for engines 1 to 4, copied unchanged.
      item.eng1ThrottleP = ident.eng1ThrottleP;
      item.eng2ThrottleP = ident.eng2ThrottleP;
      item.eng3ThrottleP = ident.eng3ThrottleP;
      item.eng4ThrottleP = ident.eng4ThrottleP;

      item.eng1TurbEngN1 = ident.eng1TurbEngN1;
      item.eng2TurbEngN1 = ident.eng2TurbEngN1;
      item.eng3TurbEngN1 = ident.eng3TurbEngN1;
      item.eng4TurbEngN1 = ident.eng4TurbEngN1;
      item.eng1TurbEngN2 = ident.eng1TurbEngN2;
      item.eng2TurbEngN2 = ident.eng2TurbEngN2;
      item.eng3TurbEngN2 = ident.eng3TurbEngN2;
      item.eng4TurbEngN2 = ident.eng4TurbEngN2;
      // Combustion, mixture lever and propeller lever have numbered copies only for engines 2 to
      // 4. Their unnumbered counterparts are assigned above.
      item.eng2Comb = ident.eng2Comb;
      item.eng3Comb = ident.eng3Comb;
      item.eng4Comb = ident.eng4Comb;
      item.eng2MixtureLev = ident.eng2MixtureLev;
      item.eng3MixtureLev = ident.eng3MixtureLev;
      item.eng4MixtureLev = ident.eng4MixtureLev;
      item.eng2PropellerLev = ident.eng2PropellerLev;
      item.eng3PropellerLev = ident.eng3PropellerLev;

      item.eng4PropellerLev = ident.eng4PropellerLev;
      item.eng1ExGasTemp = ident.eng1ExGasTemp;

      item.eng2ExGasTemp = ident.eng2ExGasTemp;

      item.eng3ExGasTemp = ident.eng3ExGasTemp;

      item.eng4ExGasTemp = ident.eng4ExGasTemp;
      // Starters for engines 3, 4 and then 2. Order does not matter since each line reads only the
      // source.
      item.eng3Starter = ident.eng3Starter;
      item.eng4Starter = ident.eng4Starter;
      item.eng2Starter = ident.eng2Starter;
      item.eng1OilTemp = ident.eng1OilTemp;
      item.eng2OilTemp = ident.eng2OilTemp;
      item.eng3OilTemp = ident.eng3OilTemp;
      item.eng4OilTemp = ident.eng4OilTemp;

      item.eng1Gen = ident.eng1Gen;
      item.eng2Gen = ident.eng2Gen;
      item.eng3Gen = ident.eng3Gen;
      item.eng4Gen = ident.eng4Gen;

      // From fuel pump through ITT, each property is copied for engines 1 to 4. Dropping one
      // engine's line would leave only that engine at its default.
      item.eng1FP = ident.eng1FP;
      item.eng2FP = ident.eng2FP;
      item.eng3FP = ident.eng3FP;
      item.eng4FP = ident.eng4FP;

      item.eng1Cowl = ident.eng1Cowl;
      item.eng2Cowl = ident.eng2Cowl;
      item.eng3Cowl = ident.eng3Cowl;
      item.eng4Cowl = ident.eng4Cowl;

      item.eng1Primer = ident.eng1Primer;
      item.eng2Primer = ident.eng2Primer;
      item.eng3Primer = ident.eng3Primer;
      item.eng4Primer = ident.eng4Primer;

      item.eng1Manif = ident.eng1Manif;
      item.eng2Manif = ident.eng2Manif;
      item.eng3Manif = ident.eng3Manif;
      item.eng4Manif = ident.eng4Manif;
      item.eng1AlternateAir = ident.eng1AlternateAir;
      item.eng2AlternateAir = ident.eng2AlternateAir;
      item.eng3AlternateAir = ident.eng3AlternateAir;
      item.eng4AlternateAir = ident.eng4AlternateAir;

      item.eng1Coolant = ident.eng1Coolant;
      item.eng2Coolant = ident.eng2Coolant;
      item.eng3Coolant = ident.eng3Coolant;
      item.eng4Coolant = ident.eng4Coolant;
      item.eng1InletTemp = ident.eng1InletTemp;
      item.eng2InletTemp = ident.eng2InletTemp;
      item.eng3InletTemp = ident.eng3InletTemp;
      item.eng4InletTemp = ident.eng4InletTemp;
      item.eng1CylTemp = ident.eng1CylTemp;
      item.eng2CylTemp = ident.eng2CylTemp;
      item.eng3CylTemp = ident.eng3CylTemp;
      item.eng4CylTemp = ident.eng4CylTemp;
      item.eng1RadTemp = ident.eng1RadTemp;
      item.eng2RadTemp = ident.eng2RadTemp;
      item.eng3RadTemp = ident.eng3RadTemp;
      item.eng4RadTemp = ident.eng4RadTemp;
      item.eng1FuelFlow = ident.eng1FuelFlow;
      item.eng2FuelFlow = ident.eng2FuelFlow;
      item.eng3FuelFlow = ident.eng3FuelFlow;
      item.eng4FuelFlow = ident.eng4FuelFlow;
      item.eng1CarbTemp = ident.eng1CarbTemp;
      item.eng2CarbTemp = ident.eng2CarbTemp;
      item.eng3CarbTemp = ident.eng3CarbTemp;
      item.eng4CarbTemp = ident.eng4CarbTemp;
      item.eng1MixRatio = ident.eng1MixRatio;
      item.eng2MixRatio = ident.eng2MixRatio;
      item.eng3MixRatio = ident.eng3MixRatio;
      item.eng4MixRatio = ident.eng4MixRatio;
      item.eng1N1Correct = ident.eng1N1Correct;
      item.eng2N1Correct = ident.eng2N1Correct;
      item.eng3N1Correct = ident.eng3N1Correct;
      item.eng4N1Correct = ident.eng4N1Correct;
      item.eng1N2Correct = ident.eng1N2Correct;
      item.eng2N2Correct = ident.eng2N2Correct;
      item.eng3N2Correct = ident.eng3N2Correct;
      item.eng4N2Correct = ident.eng4N2Correct;
      item.eng1FFCorrect = ident.eng1FFCorrect;
      item.eng2FFCorrect = ident.eng2FFCorrect;
      item.eng3FFCorrect = ident.eng3FFCorrect;
      item.eng4FFCorrect = ident.eng4FFCorrect;
      item.eng1MaxTorque = ident.eng1MaxTorque;
      item.eng2MaxTorque = ident.eng2MaxTorque;
      item.eng3MaxTorque = ident.eng3MaxTorque;
      item.eng4MaxTorque = ident.eng4MaxTorque;
      item.eng1PressRatio = ident.eng1PressRatio;
      item.eng2PressRatio = ident.eng2PressRatio;
      item.eng3PressRatio = ident.eng3PressRatio;
      item.eng4PressRatio = ident.eng4PressRatio;
      item.eng1ITT = ident.eng1ITT;
      item.eng2ITT = ident.eng2ITT;
      item.eng3ITT = ident.eng3ITT;
      item.eng4ITT = ident.eng4ITT;

      // Fire flags for each engine, copied as-is.
      item.eng1OnFire = ident.eng1OnFire;
      item.eng2OnFire = ident.eng2OnFire;
      item.eng3OnFire = ident.eng3OnFire;
      item.eng4OnFire = ident.eng4OnFire;

      item.wingflex1 = ident.wingflex1;
      item.wingflex2 = ident.wingflex2;

      // Fuel quantity fields, kept separate from the fuelCenter1…fuelExternal2 members set in the
      // initializer.
      item.fuelCenterqty = ident.fuelCenterqty;
      item.fuelCenter2qty = ident.fuelCenter2qty;
      item.fuelCenter3qty = ident.fuelCenter3qty;
      item.fuelLeftMainqty = ident.fuelLeftMainqty;
      item.fuelLeftAuxqty = ident.fuelLeftAuxqty;
      item.fuelLeftTipqty = ident.fuelLeftTipqty;
      item.fuelRightMainqty = ident.fuelRightMainqty;
      item.fuelRightAuxqty = ident.fuelRightAuxqty;
      item.fuelRightTipqty = ident.fuelRightTipqty;
      item.fuelExternal1qty = ident.fuelExternal1qty;
      item.fuelExternal2qty = ident.fuelExternal2qty;

      // Linear velocities in body and world axes and body rotation rates, each copied for Z, X and
      // Y. The rendering conversion does not copy these.
      item.velocityBodyZ = ident.velocityBodyZ;
      item.velocityBodyX = ident.velocityBodyX;
      item.velocityBodyY = ident.velocityBodyY;
      item.velocityWorldZ = ident.velocityWorldZ;
      item.velocityWorldX = ident.velocityWorldX;
      item.velocityWorldY = ident.velocityWorldY;
      item.rotVelBodyZ = ident.rotVelBodyZ;
      item.rotVelBodyX = ident.rotVelBodyX;
      item.rotVelBodyY = ident.rotVelBodyY;
      item.verticalspeed = ident.verticalspeed;
      // The control positions are assigned again after the initializer. Each right-hand side reads
      // the unchanged source, so the stored values match what the initializer set.
      item.YOKEXPOSITION = ident.YOKEXPOSITION;
      // The doubling reads from ident, not item, so the factor does not stack with the
      // initializer's: a source YOKEYPOSITION of 0.3 ends as 0.6, not 1.2. Reading item here
      // instead would double the value twice.
      item.YOKEYPOSITION = ident.YOKEYPOSITION * 2;
      item.AILERONPOSITION = ident.AILERONPOSITION;
      item.RUDDERPOSITION = ident.RUDDERPOSITION;
      // The elevator position is scaled the same way from the source: 0.25 becomes 0.5. The trim,
      // rudder, aileron and pedal values around it are not scaled.
      item.ELEVATORPOSITION = ident.ELEVATORPOSITION * 2;
      item.ELEVTRIMPOSITION = ident.ELEVTRIMPOSITION;
      item.RUDDERPEDALPOSITION = ident.RUDDERPEDALPOSITION;
      // Geographic position copied without conversion, as in the rendering record.
      item.latitude = ident.latitude;
      item.longitude = ident.longitude;
      item.altitude = ident.altitude;

      // Heading change, calibrated true speed and rotor switches are copied unchanged.
      item.deltaheading = ident.deltaheading;
      item.truespeedcalibrate = ident.truespeedcalibrate;
      item.rotorGovSwitch = ident.rotorGovSwitch;
      item.rotorClutchSwitch = ident.rotorClutchSwitch;

      // Returns the new record. The source argument is only read and stays as it was.
      return item;
    }
  } // end class
}
