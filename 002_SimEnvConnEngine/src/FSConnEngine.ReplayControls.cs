using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Windows.Forms;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Called once per replayed sample. Gear, spoiler arm and reverse-thrust commands are sent
        /// only when the recorded state changes, which is tracked in the fields lastGearCommand,
        /// lastSpoilerArmed, lastSpoilerLeverPercent and lastReverseCommand. Axis positions are sent on every call.
        /// </summary>
        internal void ReplayControls(RecordFlightInfo.RecordFlightInfoStruct value, uint pol)
        {
            // A sample without a title falls back to the initial aircraft title. Every later
            // branch calls ToLowerInvariant on it, so it must not stay null.
            if (value.title == null)
            {
                value.title = ActualPlaneRecordFlightInfoStructInit.title;
            }
            // Matching is a case-insensitive substring test, so any title containing "146" or
            // "ifly" also qualifies. Only these titles get gear, spoiler, flap and thrust
            // handling. A Fenix title skips this whole block and reaches only the block at the
            // end.
            if (value.title.ToLowerInvariant().Contains("flybywire")
                || value.title.ToLowerInvariant().Contains("pmdg")
                || value.title.ToLowerInvariant().Contains("a310")
                || value.title.ToLowerInvariant().Contains("a350")
                || value.title.ToLowerInvariant().Contains("146")
                || value.title.ToLowerInvariant().Contains("fokker")
                || value.title.ToLowerInvariant().Contains("ifly")
                || value.title.ToLowerInvariant().Contains("a320neo v2"))
            {

                // In frame-by-frame rendering every state field is cleared on each call, so the
                // once-per-change guards below do not hold between samples there.
                if (IsVideoRenderingFrameByFrameEnabled)
                {
                    //Reset values for next playback
                    lastFlapsBand = 0;
                    // lastGearCommand holds the last gear command sent: -1 none yet, 0 gear up, 1
                    // gear down.
                    lastGearCommand = -1;                   
                    lastSpoilerLeverPercent = 0;
                    // lastSpoilerArmed is true once SPOILERS_ARM_ON has been sent by the arming logic
                    // below.
                    lastSpoilerArmed = false;
                }

                if (value.title.ToLowerInvariant().Contains("pmdg"))
                {
                    // Entered when gear is recorded down or the last command sent was gear up. The
                    // inner test sends GEAR_DOWN once; later samples with gear down do nothing, so
                    // the user can still operate the gear.
                    if (value.landGear || lastGearCommand == 0)
                    {
                        
                        // Example: with lastGearCommand at -1 (start) and gear recorded down,
                        // GEAR_DOWN is sent and the state becomes 1. Further gear-down samples are
                        // then ignored.
                        if (value.landGear && lastGearCommand != 1)
                        {

                            //Note: The flight recorder data is containing wrong gear values. We must get it from the user aircraft. This can be initialized from the RecorderPlayback.cs
                            //and saved it before moving on. Otherwise, value.GearRight and so on set to -1 wont work, as we wont have the actual updated universal variable values.

                            simConnect.TransmitClientEvent(userObjectId, EVENTS.GEAR_DOWN, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            lastGearCommand = 1;
                            value.GearCenter = -1;
                            value.GearLeft = -1;
                            value.GearRight = -1;
                        }
                    }

                    else
                    {
                        // Reached whenever gear is recorded up and the last command was not gear
                        // up, including the -1 start state. GEAR_UP is sent and the state becomes
                        // 0, so later gear-up samples are also ignored.
                        simConnect.TransmitClientEvent(userObjectId, EVENTS.GEAR_UP, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        lastGearCommand = 0;

                        //Another failsafe to not put gear down if not actually gear up
                        value.GearCenter = -1;
                        value.GearLeft = -1;
                        value.GearRight = -1;
                    }
                }

                //FBW A320 added, triggering the GEAR_UP/GEAR_DOWN only once to allow manual operation
                if (value.title.ToLowerInvariant().Contains("flybywire"))
                {
                    
                    // Same once-per-change gear logic as the PMDG branch. Both blocks share
                    // lastGearCommand, so a title matching both would send each command only once.
                    if (value.landGear || lastGearCommand == 0)
                    {

                        if (value.landGear && lastGearCommand != 1)
                        {
                            
                            //Note: The flight recorder data is containing wrong gear values. We must get it from the user aircraft. This can be initialized from the RecorderPlayback.cs
                            //and saved it before moving on. Otherwise, value.GearRight and so on set to -1 wont work, as we wont have the actual updated universal variable values.

                            simConnect.TransmitClientEvent(userObjectId, EVENTS.GEAR_DOWN, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            lastGearCommand = 1;
                            value.GearCenter = -1;
                            value.GearLeft = -1;
                            value.GearRight = -1;
                        }
                    }

                    else
                    {
                        // In this branch only GearRight is overwritten when gear goes up.
                        simConnect.TransmitClientEvent(userObjectId, EVENTS.GEAR_UP, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        lastGearCommand = 0;

                        //Another failsafe to not put gear down if not actually gear up
                        value.GearRight = -1;
                    }
                }

                //FBW A320 added, triggering the GEAR_DOWN only once or resetting lastGearCommand to allow manual operation + triggering GEAR_UP one time only
                if (value.title.ToLowerInvariant().Contains("a310") || value.title.ToLowerInvariant().Contains("a350") ||  value.title.ToLowerInvariant().Contains("a320neo v2"))
                {
                    // Gear up is sent only on a change away from the down or initial state. Gear
                    // down is sent on a change away from the up or initial state. GEAR_DOWN is
                    // transmitted twice for these models.
                    if (!value.landGear && lastGearCommand != 0)
                    {
                        simConnect.TransmitClientEvent(userObjectId, EVENTS.GEAR_UP, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        lastGearCommand = 0;

                        //Another failsafe to not put gear down if not actually gear up
                        value.GearCenter = -1;
                        value.GearLeft = -1;
                        value.GearRight = -1;
                    }

                    else if (value.landGear && lastGearCommand != 1)
                    {
                        //Note: The flight recorder data is containing wrong gear values. We must get it from the user aircraft. This can be initialized from the RecorderPlayback.cs
                        //and saved it before moving on. Otherwise, value.GearRight and so on set to -1 wont work, as we wont have the actual updated universal variable values.  

                        simConnect.TransmitClientEvent(userObjectId, EVENTS.GEAR_DOWN, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        simConnect.TransmitClientEvent(userObjectId, EVENTS.GEAR_DOWN, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        lastGearCommand = 1;
                        // Unlike the other branches, the gear positions are set to 0 here rather
                        // than -1.
                        value.GearCenter = 0;
                        value.GearLeft = 0;
                        value.GearRight = 0;
                    }
                }

                Console.WriteLine(value.GearCenter.ToString());
                Console.WriteLine(value.GearLeft.ToString());
                Console.WriteLine(value.GearRight.ToString());

                Console.WriteLine(value.gearLeveler.ToString());
                Console.WriteLine(value.landGear.ToString());

                // Always true here, because Fenix titles never enter this block.
                if (!value.title.ToLowerInvariant().Contains("fenix"))
                {
                    //dont change ground spoiler arming
                    if (value.spoilerArmed && !lastSpoilerArmed)
                    {
                        // The arm state is sent only on a change, and lastSpoilerArmed records what
                        // was sent last.
                        SetOperation("SPOILERS_ARM_ON", "0", "double");
                        lastSpoilerArmed = true;
                    }
                    //dont change ground spoiler unarming
                    if (!value.spoilerArmed && lastSpoilerArmed)
                    {
                        SetOperation("SPOILERS_ARM_OFF", "0", "double");
                        lastSpoilerArmed = false;
                    }

                    //test spoiler reset to 0 for not popping spoilers on rollout
                    if (value.spoilerLevPercent != 0 || lastSpoilerLeverPercent == 0)
                    {
                        // Arming is sent once above 100% if the stored value is under 100.
                        // Otherwise it is sent once above 69% if the stored value is under 10.
                        // Example: a 75% sample after 0 arms and stores 75, so a later 80% sends
                        // nothing.
                        if (value.spoilerLevPercent > 100 && lastSpoilerLeverPercent < 100)
                        {
                            SetOperation("SPOILERS_ARM_ON", "0", "double");
                            lastSpoilerLeverPercent = value.spoilerLevPercent;
                        }
                        else if (value.spoilerLevPercent > 69 && lastSpoilerLeverPercent < 10)
                        {
                            SetOperation("SPOILERS_ARM_ON", "0", "double");
                            lastSpoilerLeverPercent = value.spoilerLevPercent;
                        }
                    }
                    else
                    {
                        // Reached only when the spoiler is 0 and the stored value is not 0.
                        // Disarming is sent and 0 is stored, so repeated 0 samples disarm once.
                        SetOperation("SPOILERS_ARM_OFF", "0", "double");
                        lastSpoilerLeverPercent = value.spoilerLevPercent;
                    }
                }

                //Flaps set for FBW, it works similarly in reality, each increment should be 0.2
                if (value.title.ToLowerInvariant().Contains("flybywire"))
                {
                    // Each 20% of recorded flap equals one FLAPS_INCR after a full FLAPS_UP.
                    // Example: 60 gives UP, then three increments. Any value that is not a
                    // multiple of 20, such as 30, sends no flap command. The flap command is
                    // resent on every matching sample.
                    if (value.flapsPerc == 0)
                    {
                        lastFlapsBand = 0;
                        SetOperation("FLAPS_UP", "0", "double");
                    }
                    if (value.flapsPerc == 20)
                    {
                        lastFlapsBand = 20;
                        SetOperation("FLAPS_UP", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                    }
                    if (value.flapsPerc == 40)
                    {
                        lastFlapsBand = 40;
                        SetOperation("FLAPS_UP", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                    }
                    if (value.flapsPerc == 60)
                    {
                        lastFlapsBand = 60;
                        SetOperation("FLAPS_UP", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                    }
                    if (value.flapsPerc == 80)
                    {
                        lastFlapsBand = 80;
                        SetOperation("FLAPS_UP", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                    }
                    if (value.flapsPerc == 100)
                    {
                        lastFlapsBand = 100;
                        SetOperation("FLAPS_UP", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                        SetOperation("FLAPS_INCR", "0", "double");
                    }
                }

                if (
                    value.title.ToLowerInvariant().Contains("flybywire") ||  
                    value.title.ToLowerInvariant().Contains("pmdg") || 
                    value.title.ToLowerInvariant().Contains("a310") || 
                    value.title.ToLowerInvariant().Contains("a350") ||
                    value.title.ToLowerInvariant().Contains("146") ||
                    value.title.ToLowerInvariant().Contains("fokker") ||
                    value.title.ToLowerInvariant().Contains("ifly") ||
                    value.title.ToLowerInvariant().Contains("a320neo v2")
                    )
                {
                    // The condition has no braces, so it guards only the spoilerLevPercent == 0
                    // test. A title cannot contain both "a310" and "a350", so the condition is
                    // always true.
                    if (  
                        value.title.ToLowerInvariant().Contains("fenix") || 
                        !value.title.ToLowerInvariant().Contains("a310") || 
                        !value.title.ToLowerInvariant().Contains("a350") 
                        || value.title.ToLowerInvariant().Contains("146")
                        || value.title.ToLowerInvariant().Contains("fokker")
                        || value.title.ToLowerInvariant().Contains("a320neo v2")
                        )

                        //try to keep the spoiler trick and it seems it works as spoilers dont reactivate
                        if (value.spoilerLevPercent == 0)
                    {
                        // At 0% spoiler, the arm, disarm, off and disarm sequence is sent in this
                        // order so the spoilers do not redeploy.
                        SetOperation("SPOILERS_ARM_ON", "0", "double");
                        SetOperation("SPOILERS_ARM_OFF", "1", "double");
                        SetOperation("SPOILERS_OFF", "1", "double");
                        SetOperation("SPOILERS_ARM_OFF", "1", "double");
                    }

                    // lastReverseCommand tracks reverse thrust: 2 means reverse was engaged, 1 means
                    // throttles were cut after leaving reverse (A320neo v2 only), and -1 means
                    // reverse has been released.
                    if (value.throttleLevPos1 < 0 && lastReverseCommand == 2 && value.title.ToLowerInvariant().Contains("a320neo v2"))
                    {
                        // For the A320neo v2, five THROTTLE_CUT commands are sent once when
                        // leaving the engaged state 2.
                        SetOperation("THROTTLE_CUT", "0", "double");                      
                        SetOperation("THROTTLE_CUT", "0", "double");
                        SetOperation("THROTTLE_CUT", "0", "double"); 
                        SetOperation("THROTTLE_CUT", "0", "double");
                        SetOperation("THROTTLE_CUT", "0", "double");

                        lastReverseCommand = 1;
                    }
                    
                    if (value.throttleLevPos1 >= 0 || lastReverseCommand == 1)
                    {
                        // Reverse is released once, when the recorded lever is non-negative after
                        // the cut state 1. The exact sequence and its order are kept as is.
                        // lastReverseCommand becomes -1 so the sequence does not repeat.
                        if (value.throttleLevPos1 >= 0 && lastReverseCommand == 1)
                        {
                            SetOperation("SPOILERS_ARM_ON", "1", "double");
                            if (!value.title.ToLowerInvariant().Contains("a320neo v2"))
                            {
                                // Other models toggle reverse off, step the throttle, set 80, step
                                // again, then cut four times.
                                SetOperation("THROTTLE_REVERSE_THRUST_TOGGLE", "0", "double");
                                SetOperation("THROTTLE_INCR", "0", "double");
                                SetOperation("THROTTLE_INCR", "0", "double");
                                SetOperation("THROTTLE_INCR", "0", "double");
                                SetOperation("THROTTLE_INCR", "0", "double");
                                SetOperation("THROTTLE_INCR", "0", "double");
                                SetOperation("THROTTLE_80", "0", "double");
                                SetOperation("THROTTLE_INCR", "0", "double");
                                SetOperation("THROTTLE_INCR", "0", "double");
                                SetOperation("THROTTLE_INCR", "0", "double");
                                SetOperation("THROTTLE_INCR", "0", "double");
                                SetOperation("THROTTLE_INCR", "0", "double");
                                SetOperation("FLY_BY_WIRE_SEC_TOGGLE", "1", "double");


                                SetOperation("THROTTLE_CUT", "0", "double");
                                SetOperation("THROTTLE_CUT", "0", "double");
                                SetOperation("THROTTLE_CUT", "0", "double");
                                SetOperation("THROTTLE_CUT", "0", "double");
                            }
                            else
                            {
                                SetOperation("THROTTLE_REVERSE_THRUST_TOGGLE", "0", "double");
                            }
                            lastReverseCommand = -1;
                        }
                    }
                    else
                    {
                        // A negative lever position means reverse. This sequence is resent on
                        // every reverse sample and leaves lastReverseCommand at 2.
                        if (!value.title.ToLowerInvariant().Contains("a320neo v2"))
                        {
                            SetOperation("SPOILERS_ARM_ON", "1", "double");
                            SetOperation("THROTTLE_REVERSE_THRUST_TOGGLE", "0", "double");
                            SetOperation("THROTTLE_INCR", "0", "double");
                            SetOperation("THROTTLE_INCR", "0", "double");
                            SetOperation("THROTTLE_INCR", "0", "double");
                            SetOperation("THROTTLE_INCR", "0", "double");
                            SetOperation("THROTTLE_INCR", "0", "double");
                            SetOperation("THROTTLE_INCR", "0", "double");
                        }
                        else
                        {
                            SetOperation("SPOILERS_ARM_ON", "1", "double");
                            SetOperation("THROTTLE_CUT", "0", "double");
                            SetOperation("THROTTLE_REVERSE_THRUST_TOGGLE", "0", "double");
                            SetOperation("THROTTLE_CUT", "0", "double");
                            SetOperation("THROTTLE_CUT", "0", "double");
                            SetOperation("THROTTLE_CUT", "0", "double");
                            SetOperation("THROTTLE_CUT", "0", "double");
                            SetOperation("THROTTLE_CUT", "0", "double");
                        }
                        lastReverseCommand = 2;
                    }

                    // double Axis COULD BE 16383 if used animation position from gauges
                    if (value.spoilerLevPercent >= 50)
                    {
                        // && binds before ||. These listed models always qualify, while the other
                        // titles qualify only in the air.
                        if (!value.title.ToLowerInvariant().Contains("fenix") && !value.IsSimOnGround ||
                            value.title.ToLowerInvariant().Contains("a310") ||
                            value.title.ToLowerInvariant().Contains("a350") ||
                            value.title.ToLowerInvariant().Contains("146") ||
                            value.title.ToLowerInvariant().Contains("fokker") ||
                            value.title.ToLowerInvariant().Contains("ifly") ||
                            value.title.ToLowerInvariant().Contains("a320neo v2")
                            )
                        {
                            // The axis runs from -16383 at 0% to about +16317 at 100% (100 * 327 -
                            // 16383). Example: 50% gives 16350 - 16383 = -33.
                            var axistospoileradoption = 327d; // /16383= 0.019968
                                                              //16383 corresponds to 100% spoiler, 16383 vs 32766 at FBW, 32766 at default aircraft setting
                            var Spoilerpercentage = value.spoilerLevPercent * axistospoileradoption - 16383;

                            Console.WriteLine("SpoilerPerc SET " + Spoilerpercentage.ToString());
                            // A negative value cast to uint carries the signed axis value through
                            // the unsigned event parameter.
                            simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_SPOILER_SET, (uint)(int)Math.Truncate(Spoilerpercentage), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                    }
                    else if (value.spoilerLevPercent > 0 && value.spoilerLevPercent < 50)
                    {
                        if (!value.title.ToLowerInvariant().Contains("fenix") && !value.IsSimOnGround ||
                            value.title.ToLowerInvariant().Contains("a310") ||
                            value.title.ToLowerInvariant().Contains("a350") ||
                            value.title.ToLowerInvariant().Contains("146") ||
                            value.title.ToLowerInvariant().Contains("fokker") ||
                            value.title.ToLowerInvariant().Contains("ifly") ||
                            value.title.ToLowerInvariant().Contains("a320neo v2")
                            )
                        {
                            // Same mapping as above. Example: 25% gives 8175 - 16383 = -8208.
                            var axistospoileradoption = 327d; // /16383= 0.019968
                                                              //16383 corresponds to 100% spoiler, 16383 vs 32766 at FBW, 32766 at default aircraft setting
                            var Spoilerpercentage = value.spoilerLevPercent * axistospoileradoption - 16383;

                            Console.WriteLine("SpoilerPerc SET " + Spoilerpercentage.ToString());
                            simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_SPOILER_SET, (uint)(int)Math.Truncate(Spoilerpercentage), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                            //resetting spoilers fenix due to its particularity on retraction
                            if (value.title.ToLowerInvariant().Contains("fenix") && value.spoilerLevPercent == 0 && !value.title.ToLowerInvariant().Contains("a320neo v2"))
                            {
                                SetOperation("SPOILERS_ARM_ON", "0", "double");
                                SetOperation("SPOILERS_ARM_OFF", "1", "double");
                                SetOperation("SPOILERS_OFF", "1", "double");
                                SetOperation("SPOILERS_ARM_OFF", "1", "double");
                            }
                        }
                    }
                    else if (value.spoilerLevPercent == 0)
                    {
                        //fenix owns the !.axis spoiler event only on call back/onground, also with iFly it seems... but not with a320neo v2
                        if (value.title.ToLowerInvariant().Contains("fenix") && value.IsSimOnGround || value.title.ToLowerInvariant().Contains("ifly"))
                        {
                            //Spoiler full un-deploy on retraction or a310
                            Console.WriteLine("SpoilerPerc SET " + (-16383d).ToString());
                            // The log prints -16383, and the same signed value is transmitted through the unsigned parameter.
                            simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_SPOILER_SET, unchecked((uint)-16383), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        }
                        //FBW seems paradoxal, only released upon flaps 50% movement, so putting just a spoiler_off !.event
                        if (value.title.ToLowerInvariant().Contains("a320neo v2"))
                        {
                            SetOperation("SPOILERS_ARM_ON", "0", "double");
                            SetOperation("SPOILERS_ARM_OFF", "1", "double");
                            SetOperation("SPOILERS_OFF", "1", "double");
                            SetOperation("SPOILERS_ARM_OFF", "1", "double");
                        }
                    }
                }

                if (value.title.ToLowerInvariant().Contains("fenix") 
                    || value.title.ToLowerInvariant().Contains("flybywire") 
                    || value.title.ToLowerInvariant().Contains("pmdg") 
                    || value.title.ToLowerInvariant().Contains("a350")
                    || value.title.ToLowerInvariant().Contains("a310")
                    || value.title.ToLowerInvariant().Contains("146")
                    || value.title.ToLowerInvariant().Contains("fokker")
                    || value.title.ToLowerInvariant().Contains("a320neo v2")
                    )
                {
                    //Ailerons and so on like this, magic value to adjust max deflection less than 332767 which is the max despite of claims
                    double Aileronsset = 16383 * value.AILERONPOSITION * -1;

                    if (!value.title.ToLowerInvariant().Contains("pmdg"))
                    {                       
                        // Convert.ToInt16 rounds, and it throws OverflowException outside -32768
                        // to 32767. That limits this position to about ±2.
                        simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_AILERONS_SET, (uint)Convert.ToInt16(Aileronsset), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }

                    simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_RUDDER_SET, (uint)Convert.ToInt16(Math.Truncate(16383d * value.RUDDERPOSITION * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                    //Trim for fine adjustments, blend with elevator
                    simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_ELEV_TRIM_SET, (uint)Convert.ToInt16(Math.Truncate(16383d * value.ELEVTRIMPOSITION * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                    // The elevator is doubled, so full deflection ±1 gives ∓32766. Any position
                    // beyond about ±1.0001 overflows Int16 and throws.
                    simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_ELEVATOR_SET, (uint)Convert.ToInt16(Math.Truncate(16383d * value.ELEVATORPOSITION * 2.0 * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                }
            }

            // Checked independently of the block above, so Fenix aircraft get only these axes, at
            // double scale. Example: rudder 0.5 becomes -16383.
            if (value.title.ToLowerInvariant().Contains("fenix"))
            {
                //Feenix A320 rudder does not work with FS2020's logic... setting directly also adding trim indicator, elevator and also *2 magicAvValue
                simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_RUDDER_SET, (uint)Convert.ToInt16(Math.Truncate(32766d * value.RUDDERPOSITION * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                //Tweak for fine adjustments on high speed, may help take ff spikes out
                simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_ELEV_TRIM_SET, (uint)Convert.ToInt16(Math.Truncate(32766d * value.ELEVTRIMPOSITION * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                // At 32766 scale, a position beyond about ±1 overflows Convert.ToInt16 and throws.
                simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_ELEVATOR_SET, (uint)Convert.ToInt16(Math.Truncate(32766d * value.ELEVATORPOSITION * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
        }
    }
}
