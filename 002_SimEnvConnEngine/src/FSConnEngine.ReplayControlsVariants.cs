/*
 * Replays recorded flight-control samples into the simulator over SimConnect, choosing a command
 * set from case-insensitive tokens in the aircraft title. ReplayControlsLatched and CreateBase
 * each take one sample and a target object ID. They turn its steering, gear, flap percent, spoiler
 * arm and lever, reverse thrust and surface positions into named events sent through SetOperation,
 * or into axis events sent through TransmitClientEvent. Both methods read and write the shared
 * last-sent fields lastFlapsBand, lastSpoilerLeverPercent and lastSpoilerArmed, and CreateBase
 * also uses lastGearCommand and lastReverseCommand. Calling one method after the other therefore
 * continues from whatever state the other left. Most commands fire only when a sample differs from
 * the latched state, so samples are expected in recording order.
 */
using System;
using System.Windows.Forms;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Object ID that receives the four surface-axis events in ReplayControlsLatched; every
        /// other command there goes to attrlow. It is read on every call and stays 0 until it is
        /// assigned.
        /// </summary>
        public uint IDGHOST { get; set; }

        /// <summary>
        /// Last flap detent sent, as a percent; both methods read and write it.
        /// ReplayControlsLatched stores the band's nominal value (12.5, 16.6, 33.3, 100 and so on),
        /// not the raw sample, and compares it against those exact constants. Its starting value of
        /// 0 means a first sample at 0% sends no FLAPS_UP.
        /// </summary>
        private double lastFlapsBand;

        /// <summary>
        /// Lever percent recorded when a spoiler lever command last fired. It changes only inside a
        /// branch that sends a command, so samples that trigger nothing leave it unchanged. It
        /// starts at 0, so a first sample at 0 sends nothing.
        /// </summary>
        private double lastSpoilerLeverPercent;

        /// <summary>
        /// Spoiler arm state last commanded. It starts false, so a recording that begins armed
        /// sends SPOILERS_ARM_ON on its first sample, and one that begins disarmed sends nothing.
        /// </summary>
        private bool lastSpoilerArmed;

        /// <summary>
        /// Replays one recorded sample. Fields such as lastSpoilerArmed (spoiler arm), lastSpoilerLeverPercent
        /// (last spoiler percent) and lastFlapsBand (last flap band) hold the last state sent, so a
        /// command goes out only when the recording changes. Changing a latch without its command,
        /// or the reverse, makes the sim and the latch disagree until the next change.
        /// </summary>
        internal void ReplayControlsLatched(RecordFlightInfo.RecordFlightInfoStruct i, uint attrlow)
        {
            // A missing title falls back to the initial aircraft record's title. Every token test
            // below calls ToLowerInvariant on the title, so the fallback must be non-null as well.
            if (i.title == null)
                i.title = ActualPlaneRecordFlightInfoStructInit.title;

            // Steering is sent on every call whose sample is on the ground, for every title,
            // including the fenix titles that return early further down.
            if (i.IsSimOnGround)
            {
                // The steering axis uses a ±16383 scale with the sign flipped. Example:
                // steercontrol 0.5 gives -8191.5, which truncates to -8191; in the default
                // unchecked context the uint cast keeps the two's-complement bits, giving
                // 4294959105. Convert.ToInt16 throws OverflowException once the product leaves
                // -32768..32767, which means a steercontrol magnitude above roughly 2.
                simConnect.TransmitClientEvent(
                    attrlow,
                    EVENTS.AXIS_STEERING_SET,
                    (uint)Convert.ToInt16(Math.Truncate(16383 * i.steercontrol * -1)),
                    NOTIFICATION_GROUPS.GROUP0,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }

            // Title tokens are matched case-insensitively. A title can satisfy several later
            // sub-blocks at once, and those sub-blocks share lastFlapsBand.
            if (i.title.ToLowerInvariant().Contains("pmdg")
                || i.title.ToLowerInvariant().Contains("737")
                || i.title.ToLowerInvariant().Contains("777")
                || i.title.ToLowerInvariant().Contains("airbus")
                || i.title.ToLowerInvariant().Contains("a310"))
            {
                // Arm changes are edge-triggered. ARM_ON goes out only when the sample turns true
                // while lastSpoilerArmed is false, and ARM_OFF only on the reverse transition;
                // each one updates the latch straight after sending.
                if (i.spoilerArmed && !lastSpoilerArmed)
                {
                    // SetOperation receives the event name, a value string, the type string
                    // "double" and the target ID. The arm and flap events in this method always
                    // pass "0".
                    SetOperation("SPOILERS_ARM_ON", "0", "double", attrlow);
                    lastSpoilerArmed = true;
                }
                if (!i.spoilerArmed && lastSpoilerArmed)
                {
                    SetOperation("SPOILERS_ARM_OFF", "0", "double", attrlow);
                    lastSpoilerArmed = false;
                }
                // Lever handling is a priority chain, so at most one command fires per sample.
                // Example: with the latch at 0, a sample of 80 fails the first two tests and hits
                // the third, which sends SPOILERS_ARM_ON and stores 80; a later sample of 0 then
                // sends SPOILERS_ARM_OFF and stores 0. A sample of 40 after 0 matches no test and
                // leaves the latch at 0.
                if (i.spoilerLevPercent == 0 && lastSpoilerLeverPercent != 0)
                {
                    SetOperation("SPOILERS_ARM_OFF", "0", "double", attrlow);
                    lastSpoilerLeverPercent = i.spoilerLevPercent;
                }
                else if (i.spoilerLevPercent > 100 && lastSpoilerLeverPercent < 100)
                {
                    // The test is strict, so a lever of exactly 100 does not qualify here. Only a
                    // value above 100 arms, and only when the latch is below 100.
                    SetOperation("SPOILERS_ARM_ON", "0", "double", attrlow);
                    lastSpoilerLeverPercent = i.spoilerLevPercent;
                }
                else if (i.spoilerLevPercent > 69 && lastSpoilerLeverPercent < 10)
                {
                    SetOperation("SPOILERS_ARM_ON", "0", "double", attrlow);
                    lastSpoilerLeverPercent = i.spoilerLevPercent;
                }
                // Detent table with eight steps of 12.5%, used for titles containing pmdg, airbus
                // or a310. Titles with airbus or a310 also enter the six-step table below, which
                // runs after this one on the same sample and against the same lastFlapsBand.
                if (i.title.ToLowerInvariant().Contains("pmdg") || i.title.ToLowerInvariant().Contains("airbus") || i.title.ToLowerInvariant().Contains("a310"))
                {
                    // Each flap band first sends FLAPS_UP, then counts FLAPS_INCR notches from
                    // fully retracted. The sim therefore lands on the detent whatever its current
                    // setting. The number of INCRs is the detent index, and lastFlapsBand records the
                    // band so that the sequence is not repeated while the recording stays in it.
                    if (i.flapsPerc == 0 && lastFlapsBand != 0)
                    {
                        lastFlapsBand = 0;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                    }
                    // The 12–13 % band stores 12.5 in lastFlapsBand, so it is sent once per change,
                    // from any other band.
                    if (i.flapsPerc >= 12 && i.flapsPerc < 13)
                    {
                        if (lastFlapsBand != 12.5)
                        {
                            lastFlapsBand = 12.5;
                            SetOperation("FLAPS_UP", "0", "double", attrlow);
                            SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        }
                    }

                    // Each later band is a one-percent window that starts at its detent, such as
                    // 25 to just under 26. A sample between windows, such as 30, matches nothing
                    // and leaves both the sim and lastFlapsBand as they were.
                    if (i.flapsPerc >= 25 && i.flapsPerc < 26 && lastFlapsBand != 25)
                    {
                        lastFlapsBand = 25;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                    }

                    if (i.flapsPerc >= 37 && i.flapsPerc < 38 && lastFlapsBand != 37.5)
                    {
                        lastFlapsBand = 37.5;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                    }


                    if (i.flapsPerc >= 50 && i.flapsPerc < 51 && lastFlapsBand != 50)
                    {
                        lastFlapsBand = 50;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                    }

                    if (i.flapsPerc >= 62 && i.flapsPerc < 63 && lastFlapsBand != 62.5)
                    {
                        lastFlapsBand = 62.5;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                    }
                    if (i.flapsPerc >= 75 && i.flapsPerc < 76 && lastFlapsBand != 75)
                    {
                        lastFlapsBand = 75;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                    }

                    // This window is narrower, 87 to under 87.6, so a sample from 87.6 up to 87.7
                    // matches neither this band nor the full-flap case.
                    if (i.flapsPerc >= 87 && i.flapsPerc < 87.6 && lastFlapsBand != 87.5)
                    {
                        lastFlapsBand = 87.5;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                    }
                    // Full flaps test lastFlapsBand < 87.7 rather than != 100; the stored 100
                    // still blocks repeats. Any sample from 87.7 upward, including values above
                    // 100, lands here and sends eight INCRs.
                    if (i.flapsPerc >= 87.7 && lastFlapsBand < 87.7)
                    {
                        lastFlapsBand = 100;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                    }
                }

                // Six-step table of 16.6% detents for titles containing 777, airbus or a310. For
                // airbus and a310 the table above has already run on this sample. At 50% that
                // table stores 50 and sends four INCRs, so the 50 check here skips. At 16.5% that
                // table matches nothing, and this block sends one INCR and stores 16.6.
                if (i.title.ToLowerInvariant().Contains("777") || i.title.ToLowerInvariant().Contains("airbus") || i.title.ToLowerInvariant().Contains("a310"))
                {
                    if (i.flapsPerc == 0 && lastFlapsBand != 0)
                    {
                        lastFlapsBand = 0;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                    }
                    // The stored values 16.6, 33.3, 66.6 and 83.3 are double literals compared
                    // against the same literals, so the latch holds exactly even though they are
                    // rounded thirds.
                    if (i.flapsPerc >= 16 && i.flapsPerc < 17 && lastFlapsBand != 16.6)
                    {
                        lastFlapsBand = 16.6;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                    }
                    if (i.flapsPerc >= 33 && i.flapsPerc < 34 && lastFlapsBand != 33.3)
                    {
                        lastFlapsBand = 33.3;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                    }
                    if (i.flapsPerc >= 50 && i.flapsPerc < 51 && lastFlapsBand != 50)
                    {
                        lastFlapsBand = 50;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                    }

                    if (i.flapsPerc >= 66 && i.flapsPerc < 67 && lastFlapsBand != 66.6)
                    {
                        lastFlapsBand = 66.6;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                    }
                    if (i.flapsPerc >= 83 && i.flapsPerc < 84 && lastFlapsBand != 83.3)
                    {
                        lastFlapsBand = 83.3;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                    }
                    // In this table full flaps need a sample of at least 100 and take six INCRs,
                    // while the eight-step table reaches full flaps from 87.7 with eight.
                    if (i.flapsPerc >= 100 && lastFlapsBand != 100)
                    {
                        lastFlapsBand = 100;
                        SetOperation("FLAPS_UP", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                        SetOperation("FLAPS_INCR", "0", "double", attrlow);
                    }
                }
                // Surface axes go to IDGHOST, not attrlow, and are sent on every call with no
                // change check. The fenix token in this list only matters when the title also
                // holds one of the outer tokens, because a fenix-only title never enters the
                // enclosing branch.
                if (i.title.ToLowerInvariant().Contains("777")
                    || i.title.ToLowerInvariant().Contains("pmdg")
                    || i.title.ToLowerInvariant().Contains("airbus")
                    || i.title.ToLowerInvariant().Contains("fenix")
                    || i.title.ToLowerInvariant().Contains("a310"))
                {
                    // The elevator scale is doubled: ELEVATORPOSITION 0.25 gives -8191.5, which
                    // truncates to -8191. Any magnitude above about 1.00003 (32767 / 32766)
                    // exceeds Int16, and Convert.ToInt16 throws OverflowException.
                    simConnect.TransmitClientEvent(IDGHOST,
                                                   EVENTS.AXIS_ELEVATOR_SET,
                                                   (uint)Convert.ToInt16(Math.Truncate(16383 * i.ELEVATORPOSITION * 2 * -1)),
                                                   NOTIFICATION_GROUPS.GROUP0,
                                                   SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    // Ailerons and rudder use the plain ±16383 scale with the sign flipped, so a
                    // position of 0.5 gives -8191.
                    simConnect.TransmitClientEvent(IDGHOST,
                                                   EVENTS.AXIS_AILERONS_SET,
                                                   (uint)Convert.ToInt16(Math.Truncate(16383 * i.AILERONPOSITION * -1)),
                                                   NOTIFICATION_GROUPS.GROUP0,
                                                   SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(IDGHOST,
                                                   EVENTS.AXIS_RUDDER_SET,
                                                   (uint)Convert.ToInt16(Math.Truncate(16383 * i.RUDDERPOSITION * -1)),
                                                   NOTIFICATION_GROUPS.GROUP0,
                                                   SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    // Trim uses the same plain scale: ELEVTRIMPOSITION -0.1 gives 1638.3, which
                    // truncates to 1638.
                    simConnect.TransmitClientEvent(IDGHOST,
                                                   EVENTS.AXIS_ELEV_TRIM_SET,
                                                   (uint)Convert.ToInt16(Math.Truncate(16383 * i.ELEVTRIMPOSITION * -1)),
                                                   NOTIFICATION_GROUPS.GROUP0,
                                                   SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);


                }
            }
            else
            {
                // Titles with none of the outer tokens reach this branch. Fenix titles stop here,
                // so for them only the on-ground steering above has been sent on this call.
                if (i.title.ToLowerInvariant().Contains("fenix"))
                {
                    return;
                }


                // These are the same edge-triggered arm rules as in the branch above, sharing
                // lastSpoilerArmed.
                if (i.spoilerArmed && !lastSpoilerArmed)
                {
                    SetOperation("SPOILERS_ARM_ON", "0", "double", attrlow);
                    lastSpoilerArmed = true;
                }
                if (!i.spoilerArmed && lastSpoilerArmed)
                {
                    SetOperation("SPOILERS_ARM_OFF", "0", "double", attrlow);
                    lastSpoilerArmed = false;
                }
                // Here the lever is driven with SPOILERS_SET rather than arm events: value 0 when
                // the lever returns to 0, and "1" once the sample reaches 99 with the latch below
                // 100. Example: with the latch at 0, a sample of 99.5 sends SPOILERS_SET 1 and
                // stores 99.5. A following 100 passes again, because 99.5 is below 100, and stores
                // 100; after that, further full samples send nothing. Samples between 0 and 99
                // send nothing.
                if (i.spoilerLevPercent == 0 && lastSpoilerLeverPercent != 0)
                {
                    SetOperation("SPOILERS_SET", "0", "double", attrlow);
                    lastSpoilerLeverPercent = i.spoilerLevPercent;
                }
                else if (i.spoilerLevPercent >= 99 && lastSpoilerLeverPercent < 100)
                {
                    SetOperation("SPOILERS_SET", Convert.ToString(1), "double", attrlow);
                    lastSpoilerLeverPercent = i.spoilerLevPercent;
                }
            }
        }

        /// <summary>
        /// Replays one sample for the three title tokens checked below: gear, spoiler arm and
        /// lever, flaps, reverse thrust, then surface axes. Unlike ReplayControlsLatched, this method sends flap
        /// commands on every call where the percent equals a detent value exactly, with no latch
        /// check.
        /// </summary>
        internal void CreateBase(RecordFlightInfo.RecordFlightInfoStruct asset, uint index_cust)
        {
            // This is the same null-title fallback as in ReplayControlsLatched. It runs before the
            // token filter, so a null title is judged by the fallback's tokens.
            if (asset.title == null)
                asset.title = ActualPlaneRecordFlightInfoStructInit.title;

            // Only titles containing fenix, pmdg or a310 are replayed here. Every other title
            // returns before any latch or command is touched.
            if (!asset.title.ToLowerInvariant().Contains("fenix"
                            ) && !asset.title.ToLowerInvariant().Contains("pmdg")
                            && !asset.title.ToLowerInvariant().Contains("a310"))
                return;

            // In frame-by-frame mode every latch is reset on each call, so every state comparison
            // below fails and all commands are re-sent each frame. lastGearCommand = -1 matches
            // neither gear state, so the next gear command always fires.
            if (IsVideoRenderingFrameByFrameEnabled)
            {
                lastFlapsBand = 0;
                lastGearCommand = -1;
                lastSpoilerLeverPercent = 0;
                lastSpoilerArmed = false;
            }

            // The gear blocks run in the order pmdg, fenix, a310. Each one updates
            // lastGearCommand, so for a title holding two tokens the first matching block sends
            // the command and the later block finds the latch already set.
            if (asset.title.ToLowerInvariant().Contains("pmdg"))
            {
                // lastGearCommand is the last gear command sent: 0 means up, 1 means down, -1 means
                // unknown. The gear fields are set to -1 only on the local copy, and the console
                // lines below show them.
                if (!asset.landGear && lastGearCommand != 0)
                {
                    // GEAR_UP and GEAR_DOWN go to index_cust with data value 1. Because of the
                    // else-if, each block sends at most one gear event per call.
                    simConnect.TransmitClientEvent(index_cust, EVENTS.GEAR_UP, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    lastGearCommand = 0;
                    asset.GearCenter = -1;
                    asset.GearLeft = -1;
                    asset.GearRight = -1;
                }
                else if (asset.landGear && lastGearCommand != 1)
                {
                    simConnect.TransmitClientEvent(index_cust, EVENTS.GEAR_DOWN, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    lastGearCommand = 1;
                    asset.GearCenter = -1;
                    asset.GearLeft = -1;
                    asset.GearRight = -1;
                }
            }

            if (asset.title.ToLowerInvariant().Contains("fenix"))
            {
                if (!asset.landGear && lastGearCommand != 0)
                {
                    simConnect.TransmitClientEvent(index_cust, EVENTS.GEAR_UP, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    lastGearCommand = 0;
                    asset.GearCenter = -1;
                    asset.GearLeft = -1;
                    asset.GearRight = -1;
                }
                else if (asset.landGear && lastGearCommand != 1)
                {
                    simConnect.TransmitClientEvent(index_cust, EVENTS.GEAR_DOWN, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    lastGearCommand = 1;
                    asset.GearCenter = -1;
                    asset.GearLeft = -1;
                    asset.GearRight = -1;
                }
            }

            if (asset.title.ToLowerInvariant().Contains("a310"))
            {
                if (!asset.landGear && lastGearCommand != 0)
                {
                    simConnect.TransmitClientEvent(index_cust, EVENTS.GEAR_UP, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    lastGearCommand = 0;
                    asset.GearCenter = -1;
                    asset.GearLeft = -1;
                    asset.GearRight = -1;
                }
                else if (asset.landGear && lastGearCommand != 1)
                {
                    // The a310 block sends GEAR_DOWN twice back to back, whereas its GEAR_UP is
                    // sent once.
                    simConnect.TransmitClientEvent(index_cust, EVENTS.GEAR_DOWN, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simConnect.TransmitClientEvent(index_cust, EVENTS.GEAR_DOWN, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    lastGearCommand = 1;
                    asset.GearCenter = -1;
                    asset.GearLeft = -1;
                    asset.GearRight = -1;
                }
            }

            // Diagnostic dump on every call. The gear fields print -1 on a call that sent a gear
            // command and the recorded values otherwise.
            Console.WriteLine(asset.GearCenter.ToString());
            Console.WriteLine(asset.GearLeft.ToString());
            Console.WriteLine(asset.GearRight.ToString());
            Console.WriteLine(asset.gearLeveler.ToString());
            Console.WriteLine(asset.landGear.ToString());

            // Arm and lever use the same edge-triggered rules as the first branch of
            // ReplayControlsLatched, on the shared latches. In frame-by-frame mode the reset above
            // makes an armed sample, or one with the lever above 69, fire again every frame.
            if (asset.spoilerArmed && !lastSpoilerArmed)
            {
                SetOperation("SPOILERS_ARM_ON", "0", "double", index_cust);
                lastSpoilerArmed = true;
            }
            if (!asset.spoilerArmed && lastSpoilerArmed)
            {
                SetOperation("SPOILERS_ARM_OFF", "0", "double", index_cust);
                lastSpoilerArmed = false;
            }
            if (asset.spoilerLevPercent == 0 && lastSpoilerLeverPercent != 0)
            {
                SetOperation("SPOILERS_ARM_OFF", "0", "double", index_cust);
                lastSpoilerLeverPercent = asset.spoilerLevPercent;
            }
            else if (asset.spoilerLevPercent > 100 && lastSpoilerLeverPercent < 100)
            {
                SetOperation("SPOILERS_ARM_ON", "0", "double", index_cust);
                lastSpoilerLeverPercent = asset.spoilerLevPercent;
            }
            else if (asset.spoilerLevPercent > 69 && lastSpoilerLeverPercent < 10)
            {
                SetOperation("SPOILERS_ARM_ON", "0", "double", index_cust);
                lastSpoilerLeverPercent = asset.spoilerLevPercent;
            }


            if (asset.title.ToLowerInvariant().Contains("fenix"))
            {
                // Fenix flaps use exact equality on 20% steps with five detents. Every call whose
                // sample sits on a detent re-sends FLAPS_UP plus its INCR sequence. lastFlapsBand
                // is written here but not consulted, and a sample between detents, such as 30,
                // sends nothing.
                if (asset.flapsPerc == 0)
                {
                    lastFlapsBand = 0;
                    SetOperation("FLAPS_UP", "0", "double", index_cust);
                }
                if (asset.flapsPerc == 20)
                {
                    lastFlapsBand = 20;
                    SetOperation("FLAPS_UP", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                }
                if (asset.flapsPerc == 40)
                {
                    lastFlapsBand = 40;
                    SetOperation("FLAPS_UP", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                }
                if (asset.flapsPerc == 60)
                {
                    lastFlapsBand = 60;
                    SetOperation("FLAPS_UP", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                }
                if (asset.flapsPerc == 80)
                {
                    lastFlapsBand = 80;
                    SetOperation("FLAPS_UP", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                }
                if (asset.flapsPerc == 100)
                {
                    lastFlapsBand = 100;
                    SetOperation("FLAPS_UP", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                }
                // Per-call diagnostic output of the sample's flap, spoiler, elevator and throttle
                // values.
                Console.WriteLine("FlapsPerc " + asset.flapsPerc.ToString());
                Console.WriteLine("SpoilerArmed " + asset.spoilerArmed.ToString());
                Console.WriteLine("SpoilerPerc " + asset.spoilerLevPercent.ToString());
                Console.WriteLine("ELEV " + asset.ELEVATORPOSITION.ToString());
                Console.WriteLine("Throttle " + asset.eng1ThrottleP.ToString());
                Console.WriteLine("Throttle LEV POS " + asset.throttleLevPos1.ToString());
            }

            if (asset.title.ToLowerInvariant().Contains("pmdg"))
            {
                // The pmdg table uses the same 20% steps as fenix but stops at 80 with four INCRs,
                // so a sample of 100 sends no flap command in this method.
                if (asset.flapsPerc == 0)
                {
                    lastFlapsBand = 0;
                    SetOperation("FLAPS_UP", "0", "double", index_cust);
                }
                if (asset.flapsPerc == 20)
                {
                    lastFlapsBand = 20;
                    SetOperation("FLAPS_UP", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                }
                if (asset.flapsPerc == 40)
                {
                    lastFlapsBand = 40;
                    SetOperation("FLAPS_UP", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                }
                if (asset.flapsPerc == 60)
                {
                    lastFlapsBand = 60;
                    SetOperation("FLAPS_UP", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                }
                if (asset.flapsPerc == 80)
                {
                    lastFlapsBand = 80;
                    SetOperation("FLAPS_UP", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                    SetOperation("FLAPS_INCR", "0", "double", index_cust);
                }
                Console.WriteLine("FlapsPerc " + asset.flapsPerc.ToString());
                Console.WriteLine("SpoilerArmed " + asset.spoilerArmed.ToString());
                Console.WriteLine("SpoilerPerc " + asset.spoilerLevPercent.ToString());
                Console.WriteLine("ELEV " + asset.ELEVATORPOSITION.ToString());
                Console.WriteLine("Throttle " + asset.eng1ThrottleP.ToString());
                Console.WriteLine("Throttle LEV POS " + asset.throttleLevPos1.ToString());
            }

            if (asset.title.ToLowerInvariant().Contains("fenix") || asset.title.ToLowerInvariant().Contains("pmdg") || asset.title.ToLowerInvariant().Contains("a310")
            )
            {
                //Spoilers
                if (asset.title.ToLowerInvariant().Contains("fenix") || asset.title.ToLowerInvariant().Contains("a310"))
                {
                    // For fenix and a310, a lever sample of exactly 0 sends this four-event
                    // spoiler sequence on every call, with no latch. It follows any arm events
                    // already sent above on the same call.
                    if (asset.spoilerLevPercent == 0)
                    {
                        SetOperation("SPOILERS_ARM_ON", "0", "double", index_cust);
                        SetOperation("SPOILERS_ARM_OFF", "1", "double", index_cust);
                        SetOperation("SPOILERS_OFF", "1", "double", index_cust);
                        SetOperation("SPOILERS_ARM_OFF", "1", "double", index_cust);
                    }
                }

                //Throttle
                if (asset.throttleLevPos1 < 0 && lastReverseCommand != 1)
                {
                    // Reverse thrust is latched by lastReverseCommand. A negative lever position,
                    // with the latch not at 1, toggles reverse and steps the throttle down five
                    // times, then sets the latch to 1, so continuing negative samples send nothing
                    // more.
                    SetOperation("SPOILERS_ARM_ON", "1", "double", index_cust);
                    SetOperation("THROTTLE_REVERSE_THRUST_TOGGLE", "0", "double", index_cust);
                    SetOperation("THROTTLE_DECR", "0", "double", index_cust);
                    SetOperation("THROTTLE_DECR", "0", "double", index_cust);
                    SetOperation("THROTTLE_DECR", "0", "double", index_cust);
                    SetOperation("THROTTLE_DECR", "0", "double", index_cust);
                    SetOperation("THROTTLE_DECR", "0", "double", index_cust);
                    lastReverseCommand = 1;
                }
                else if (asset.throttleLevPos1 >= 0 && lastReverseCommand == 1)
                {
                    // When the lever returns to 0 or above after reverse was engaged, reverse is
                    // toggled back and the throttle is stepped, set and cut in this fixed order,
                    // then the latch becomes -1. The exit sequence therefore runs once per reverse
                    // episode. With any latch other than 1 and a non-negative lever, neither
                    // sequence is sent.
                    SetOperation("SPOILERS_ARM_ON", "1", "double", index_cust);
                    SetOperation("THROTTLE_REVERSE_THRUST_TOGGLE", "0", "double", index_cust);
                    SetOperation("THROTTLE_INCR", "0", "double", index_cust);
                    SetOperation("THROTTLE_INCR", "0", "double", index_cust);
                    SetOperation("THROTTLE_INCR", "0", "double", index_cust);
                    SetOperation("THROTTLE_INCR", "0", "double", index_cust);
                    SetOperation("THROTTLE_INCR", "0", "double", index_cust);
                    SetOperation("THROTTLE_80", "0", "double", index_cust);
                    SetOperation("THROTTLE_INCR", "0", "double", index_cust);
                    SetOperation("THROTTLE_INCR", "0", "double", index_cust);
                    SetOperation("THROTTLE_INCR", "0", "double", index_cust);
                    SetOperation("THROTTLE_INCR", "0", "double", index_cust);
                    SetOperation("THROTTLE_INCR", "0", "double", index_cust);
                    SetOperation("FLY_BY_WIRE_SEC_TOGGLE", "1", "double", index_cust);
                    SetOperation("AUTO_THROTTLE_DISCONNECT", "1", "double", index_cust);
                    SetOperation("THROTTLE_CUT", "0", "double", index_cust);
                    SetOperation("THROTTLE_CUT", "0", "double", index_cust);
                    SetOperation("THROTTLE_CUT", "0", "double", index_cust);
                    SetOperation("THROTTLE_CUT", "0", "double", index_cust);
                    lastReverseCommand = -1;
                }

                // The spoiler axis is sent only when the title contains a310, or when it lacks
                // fenix and the sample is airborne; below 50 the lever must also be above 0. The
                // scale is percent × 327 − 16383, so 30 gives -6573 and 100 gives 16317. In the
                // default unchecked context, the (int) then (uint) casts keep the two's-complement
                // bits of negative results.
                if (asset.spoilerLevPercent < 50)
                {
                    if (asset.spoilerLevPercent > 0 && asset.spoilerLevPercent < 50
                        && (((!asset.title.ToLowerInvariant().Contains("fenix") && !asset.IsSimOnGround) || asset.title.ToLowerInvariant().Contains("a310"))))
                    {
                        double mult = 327;
                        double spoA = asset.spoilerLevPercent * mult - 16383;
                        Console.WriteLine("SpoilerPerc SET " + spoA.ToString());
                        simConnect.TransmitClientEvent(index_cust, EVENTS.AXIS_SPOILER_SET, (uint)(int)Math.Truncate(spoA),
                                                                    NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (asset.title.ToLowerInvariant().Contains("fenix") && asset.spoilerLevPercent == 0)
                        {
                            SetOperation("SPOILERS_ARM_ON", "0", "double", index_cust);
                            SetOperation("SPOILERS_ARM_OFF", "1", "double", index_cust);
                            SetOperation("SPOILERS_OFF", "1", "double", index_cust);
                            SetOperation("SPOILERS_ARM_OFF", "1", "double", index_cust);
                        }
                    }
                }
                else if ((!asset.title.ToLowerInvariant().Contains("fenix") && !asset.IsSimOnGround) || asset.title.ToLowerInvariant().Contains("a310"))
                {
                    // From 50% upward the same title and ground condition and the same scale apply
                    // without the lower bound. For example, 50 gives 16350 − 16383 = -33.
                    double mult = 327;
                    double spoA = asset.spoilerLevPercent * mult - 16383;
                    Console.WriteLine("SpoilerPerc SET " + spoA.ToString());
                    simConnect.TransmitClientEvent(index_cust, EVENTS.AXIS_SPOILER_SET, (uint)(int)Math.Truncate(spoA),
                                                                NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                }
            }

            // Unlike ReplayControlsLatched, the axes here target index_cust rather than IDGHOST,
            // and they are sent in the order ailerons, rudder, trim, elevator.
            if (asset.title.ToLowerInvariant().Contains("fenix") || asset.title.ToLowerInvariant().Contains("pmdg") || asset.title.ToLowerInvariant().Contains("a310"))
            {
                // Surface axes are sent on every call without change detection, using the same
                // ±16383 sign-flipped scaling and overflow limits as in ReplayControlsLatched.
                simConnect.TransmitClientEvent(index_cust,
                                               EVENTS.AXIS_AILERONS_SET,
                                               (uint)Convert.ToInt16(Math.Truncate(16383 * asset.AILERONPOSITION * -1)),
                                               NOTIFICATION_GROUPS.GROUP0,
                                               SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simConnect.TransmitClientEvent(index_cust,
                                               EVENTS.AXIS_RUDDER_SET,
                                               (uint)Convert.ToInt16(Math.Truncate(16383 * asset.RUDDERPOSITION * -1)),
                                               NOTIFICATION_GROUPS.GROUP0,
                                               SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                simConnect.TransmitClientEvent(index_cust,
                                               EVENTS.AXIS_ELEV_TRIM_SET,
                                               (uint)Convert.ToInt16(Math.Truncate(16383 * asset.ELEVTRIMPOSITION * -1)),
                                               NOTIFICATION_GROUPS.GROUP0,
                                               SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                // The elevator keeps the doubled scale, so ELEVATORPOSITION 0.5 reaches -16383.
                // Magnitudes above about 1.00003 make Convert.ToInt16 throw OverflowException.
                simConnect.TransmitClientEvent(index_cust,
                                               EVENTS.AXIS_ELEVATOR_SET,
                                               (uint)Convert.ToInt16(Math.Truncate(16383 * asset.ELEVATORPOSITION * 2 * -1)),
                                               NOTIFICATION_GROUPS.GROUP0,
                                               SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
        }
    }
}
