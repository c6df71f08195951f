/*
 * Replays recorded flight-state records onto the aircraft object IDGHOST through SimConnect,
 * turning each record into control-axis events and discrete key events. The aircraft type is
 * chosen by case-insensitive substring tests on the record's title. PrintBase covers generic
 * titles and titles containing pmdg, 737, 777, airbus or a310, while CancelBase covers fenix and
 * pmdg gear, flaps, spoilers, reverse thrust and the spoiler axis. Both methods share the cached
 * last-sent values lastSpoilerArmed, lastSpoilerLeverPercent, lastFlapsBand, lastGearCommand and
 * lastReverseCommand, so most discrete events go out only when the recorded state changes. The
 * file also spawns a recorded position as a non-ATC AI aircraft and shuts recording down when the
 * simulator quits.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Linq;
using System.Windows.Forms;

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {
		/// <summary>
		/// Sends one record's controls to IDGHOST. Non-airliner titles get only spoiler events.
		/// Airliner titles get spoiler arm events, one of two flap detent tables and, for some
		/// titles, the four primary axes.
		/// </summary>
		internal void PrintBase(RecordFlightInfo.RecordFlightInfoStruct init)
        {
			// A record without a title falls back to the current plane's title, because every
			// later branch matches substrings of it.
			if (init.title == null)
			{
				init.title = ActualPlaneRecordFlightInfoStructInit.title;
			}
			if (init.IsSimOnGround)
			{
				// Steering is scaled to the ±16383 axis range and inverted. For example,
				// steercontrol 0.5 gives -8191.5, which truncates to -8191. Casting the Int16 to
				// uint wraps negatives into two's complement.
				simConnect.TransmitClientEvent(IDGHOST, EVENTS.AXIS_STEERING_SET, (uint)Convert.ToInt16(Math.Truncate(16383.0 * init.steercontrol * -1.0)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
			// This branch is taken only when the title contains none of pmdg, 737, 777, airbus or
			// a310. Such titles get just the spoiler handling below and then return.
			if (!init.title.ToLowerInvariant().Contains("pmdg") && !init.title.ToLowerInvariant().Contains("737") && !init.title.ToLowerInvariant().Contains("777") && !init.title.ToLowerInvariant().Contains("airbus") && !init.title.ToLowerInvariant().Contains("a310"))
			{
				if (init.title.ToLowerInvariant().Contains("fenix"))
				{
					// Titles containing fenix and none of the airliner substrings send nothing
					// from PrintBase.
					return;
				}
				// lastSpoilerArmed mirrors the spoiler arm state last sent. An event goes out only
				// when the recorded state differs from it.
				if (init.spoilerArmed && !lastSpoilerArmed)
				{
					SetOperation("SPOILERS_ARM_ON", "0", "double", IDGHOST);
					lastSpoilerArmed = true;
				}
				if (!init.spoilerArmed && lastSpoilerArmed)
				{
					SetOperation("SPOILERS_ARM_OFF", "0", "double", IDGHOST);
					lastSpoilerArmed = false;
				}
				// lastSpoilerLeverPercent keeps the last spoiler percent acted on. An event is sent only
				// when crossing to 0 or to 99 and above, so intermediate positions are never
				// transmitted on this path.
				if (init.spoilerLevPercent == 0.0)
				{
					if (lastSpoilerLeverPercent != 0.0)
					{
						SetOperation("SPOILERS_SET", "0", "double", IDGHOST);
						lastSpoilerLeverPercent = init.spoilerLevPercent;
					}
				}
				else if (init.spoilerLevPercent >= 99.0 && lastSpoilerLeverPercent < 100.0)
				{
					// For example, going 0 → 50 → 100 sends SPOILERS_SET 1 only at 100. A value of
					// 0 later sends SPOILERS_SET 0.
					SetOperation("SPOILERS_SET", "1", "double", IDGHOST);
					lastSpoilerLeverPercent = init.spoilerLevPercent;
				}
				return;
			}
			// The arm-state handling matches the generic branch, but the lever position below is
			// turned into arm events instead of SPOILERS_SET.
			if (init.spoilerArmed && !lastSpoilerArmed)
			{
				SetOperation("SPOILERS_ARM_ON", "0", "double", IDGHOST);
				lastSpoilerArmed = true;
			}
			if (!init.spoilerArmed && lastSpoilerArmed)
			{
				SetOperation("SPOILERS_ARM_OFF", "0", "double", IDGHOST);
				lastSpoilerArmed = false;
			}
			// Lever 0 sends ARM_OFF. Above 100, or above 69 after a cached value under 10, it
			// sends ARM_ON. Values in between leave the cache unchanged.
			if (init.spoilerLevPercent == 0.0 && lastSpoilerLeverPercent != 0.0)
			{
				SetOperation("SPOILERS_ARM_OFF", "0", "double", IDGHOST);
				lastSpoilerLeverPercent = init.spoilerLevPercent;
			}
			else if (init.spoilerLevPercent > 100.0 && lastSpoilerLeverPercent < 100.0)
			{
				SetOperation("SPOILERS_ARM_ON", "0", "double", IDGHOST);
				lastSpoilerLeverPercent = init.spoilerLevPercent;
			}
			else if (init.spoilerLevPercent > 69.0 && lastSpoilerLeverPercent < 10.0)
			{
				SetOperation("SPOILERS_ARM_ON", "0", "double", IDGHOST);
				lastSpoilerLeverPercent = init.spoilerLevPercent;
			}
			// The eight-detent table, in 12.5% steps. A title containing only 737 matches neither
			// flap table nor the axis block, so it gets spoiler events alone.
			if ((init.title.ToLowerInvariant().Contains("pmdg") || init.title.ToLowerInvariant().Contains("airbus") || init.title.ToLowerInvariant().Contains("a310")) && !init.title.ToLowerInvariant().Contains("777"))
			{
				if (init.flapsPerc == 0.0 && lastFlapsBand != 0.0)
				{
					lastFlapsBand = 0.0;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
				}
				// For example, a recorded 12.7% falls in 12–13, so FLAPS_UP and one FLAPS_INCR are
				// sent and lastFlapsBand becomes 12.5. Values outside every band, such as 30%,
				// send nothing.
				if (init.flapsPerc >= 12.0 && init.flapsPerc < 13.0 && lastFlapsBand != 12.5)
				{
					lastFlapsBand = 12.5;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
				// lastFlapsBand holds the last flap detent sent. Every detent is reached by going
				// fully up and then stepping down N times, so the result does not depend on where
				// the flaps started.
				if (init.flapsPerc >= 25.0 && init.flapsPerc < 26.0 && lastFlapsBand != 25.0)
				{
					lastFlapsBand = 25.0;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
				if (init.flapsPerc >= 37.0 && init.flapsPerc < 38.0 && lastFlapsBand != 37.5)
				{
					lastFlapsBand = 37.5;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
				if (init.flapsPerc >= 50.0 && init.flapsPerc < 51.0 && lastFlapsBand != 50.0)
				{
					lastFlapsBand = 50.0;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
				if (init.flapsPerc >= 62.0 && init.flapsPerc < 63.0 && lastFlapsBand != 62.5)
				{
					lastFlapsBand = 62.5;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
				if (init.flapsPerc >= 75.0 && init.flapsPerc < 76.0 && lastFlapsBand != 75.0)
				{
					lastFlapsBand = 75.0;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
				if (init.flapsPerc >= 87.0 && init.flapsPerc < 87.6 && lastFlapsBand != 87.5)
				{
					lastFlapsBand = 87.5;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
				// Anything from 87.7 up counts as full flaps. The guard compares against 87.7
				// instead of 100, so once lastFlapsBand is 100 this is not resent.
				if (init.flapsPerc >= 87.7 && lastFlapsBand < 87.7)
				{
					lastFlapsBand = 100.0;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
			}
			// The six-detent table, in steps of about 16.7%. Titles containing airbus or a310
			// without 777 pass through both tables, which share lastFlapsBand. At 50% the first
			// table sends and sets 50, so this table skips. At 33% only this table matches.
			if (init.title.ToLowerInvariant().Contains("777") || init.title.ToLowerInvariant().Contains("airbus") || init.title.ToLowerInvariant().Contains("a310"))
			{
				if (init.flapsPerc == 0.0 && lastFlapsBand != 0.0)
				{
					lastFlapsBand = 0.0;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
				}
				if (init.flapsPerc >= 16.0 && init.flapsPerc < 17.0 && lastFlapsBand != 16.6)
				{
					lastFlapsBand = 16.6;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
				if (init.flapsPerc >= 33.0 && init.flapsPerc < 34.0 && lastFlapsBand != 33.3)
				{
					lastFlapsBand = 33.3;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
				if (init.flapsPerc >= 50.0 && init.flapsPerc < 51.0 && lastFlapsBand != 50.0)
				{
					lastFlapsBand = 50.0;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
				if (init.flapsPerc >= 66.0 && init.flapsPerc < 67.0 && lastFlapsBand != 66.6)
				{
					lastFlapsBand = 66.6;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
				if (init.flapsPerc >= 83.0 && init.flapsPerc < 84.0 && lastFlapsBand != 83.3)
				{
					lastFlapsBand = 83.3;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
				// Only 100 and above counts as full here. After the eight-detent table has set
				// lastFlapsBand to 100 from 87.7 or more, this check skips.
				if (init.flapsPerc >= 100.0 && lastFlapsBand != 100.0)
				{
					lastFlapsBand = 100.0;
					SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
				}
			}
			// Primary flight-control axes are sent on every call, with no caching, and only for
			// titles containing one of these substrings.
			if (init.title.ToLowerInvariant().Contains("777") || init.title.ToLowerInvariant().Contains("pmdg") || init.title.ToLowerInvariant().Contains("airbus") || init.title.ToLowerInvariant().Contains("fenix") || init.title.ToLowerInvariant().Contains("a310"))
			{
				// Elevator is doubled before scaling. ELEVATORPOSITION 0.25 gives -8191.
				// Convert.ToInt16 throws OverflowException once a product leaves -32768..32767,
				// which is any elevator magnitude above about 1.0.
				simConnect.TransmitClientEvent(IDGHOST, EVENTS.AXIS_ELEVATOR_SET, (uint)Convert.ToInt16(Math.Truncate(16383.0 * init.ELEVATORPOSITION * 2.0 * -1.0)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
				simConnect.TransmitClientEvent(IDGHOST, EVENTS.AXIS_AILERONS_SET, (uint)Convert.ToInt16(Math.Truncate(16383.0 * init.AILERONPOSITION * -1.0)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
				simConnect.TransmitClientEvent(IDGHOST, EVENTS.AXIS_RUDDER_SET, (uint)Convert.ToInt16(Math.Truncate(16383.0 * init.RUDDERPOSITION * -1.0)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
				simConnect.TransmitClientEvent(IDGHOST, EVENTS.AXIS_ELEV_TRIM_SET, (uint)Convert.ToInt16(Math.Truncate(16383.0 * init.ELEVTRIMPOSITION * -1.0)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
		}

		/// <summary>
		/// Handles records whose title contains fenix or pmdg: gear, flap detents, spoiler arm
		/// events, reverse thrust and the spoiler axis. Every other title passes through and
		/// returns at the title check below it.
		/// </summary>
		internal void CancelBase(RecordFlightInfo.RecordFlightInfoStruct ident)
		{
			if (ident.title == null)
			{
				ident.title = ActualPlaneRecordFlightInfoStructInit.title;
			}
			// Gear, spoiler and flap handling in this block is shared by both families. A title
			// with both substrings runs both gear blocks, but the second one sees the updated
			// lastGearCommand and sends nothing more.
			if (ident.title.ToLowerInvariant().Contains("fenix") || ident.title.ToLowerInvariant().Contains("pmdg"))
			{
				// In frame-by-frame rendering the cached states are reset, so gear, flaps and
				// spoilers are re-evaluated and resent on the next frame. A lastGearCommand value of
				// -1 matches neither 0 (up) nor 1 (down).
				if (IsVideoRenderingFrameByFrameEnabled)
				{
					lastFlapsBand = 0.0;
					lastGearCommand = -1;
					lastSpoilerLeverPercent = 0.0;
					lastSpoilerArmed = false;
				}
				if (ident.title.ToLowerInvariant().Contains("pmdg"))
				{
					// lastGearCommand records the gear state last sent. GEAR_UP or GEAR_DOWN is
					// transmitted only on a change.
					if ((!ident.landGear) && lastGearCommand != 0)
					{
						simConnect.TransmitClientEvent(userObjectId, EVENTS.GEAR_UP, 1u, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
						lastGearCommand = 0;
						ident.GearCenter = -1;
						ident.GearLeft = -1;
						ident.GearRight = -1;
					}
					else if (ident.landGear && lastGearCommand != 1)
					{
						simConnect.TransmitClientEvent(IDGHOST, EVENTS.GEAR_DOWN, 1u, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
						lastGearCommand = 1;
						ident.GearCenter = -1;
						ident.GearLeft = -1;
						ident.GearRight = -1;
					}
				}
				if (ident.title.ToLowerInvariant().Contains("fenix"))
				{
					if ((!ident.landGear) && lastGearCommand != 0)
					{
						simConnect.TransmitClientEvent(IDGHOST, EVENTS.GEAR_UP, 1u, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
						lastGearCommand = 0;
						ident.GearCenter = -1;
						ident.GearLeft = -1;
						ident.GearRight = -1;
					}
					else if (ident.landGear && lastGearCommand != 1)
					{
						simConnect.TransmitClientEvent(IDGHOST, EVENTS.GEAR_DOWN, 1u, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
						lastGearCommand = 1;
						ident.GearCenter = -1;
						ident.GearLeft = -1;
						ident.GearRight = -1;
					}
				}
				// Writes the gear fields and the gear inputs of the record to the console on every
				// call.
				Console.WriteLine(ident.GearCenter);
				Console.WriteLine(ident.GearLeft);
				Console.WriteLine(ident.GearRight);
				Console.WriteLine(ident.gearLeveler);
				Console.WriteLine(ident.landGear);
				if (ident.spoilerArmed && !lastSpoilerArmed)
				{
					SetOperation("SPOILERS_ARM_ON", "0", "double", IDGHOST);
					lastSpoilerArmed = true;
				}
				if (!ident.spoilerArmed && lastSpoilerArmed)
				{
					SetOperation("SPOILERS_ARM_OFF", "0", "double", IDGHOST);
					lastSpoilerArmed = false;
				}
				// The lever maps onto arm events as in PrintBase. The third test is written as !(x
				// <= 69.0), which unlike x > 69.0 is also true for NaN.
				if (ident.spoilerLevPercent == 0.0 && lastSpoilerLeverPercent != 0.0)
				{
					SetOperation("SPOILERS_ARM_OFF", "0", "double", IDGHOST);
					lastSpoilerLeverPercent = ident.spoilerLevPercent;
				}
				else if (ident.spoilerLevPercent > 100.0 && lastSpoilerLeverPercent < 100.0)
				{
					SetOperation("SPOILERS_ARM_ON", "0", "double", IDGHOST);
					lastSpoilerLeverPercent = ident.spoilerLevPercent;
				}
				else if (!(ident.spoilerLevPercent <= 69.0) && lastSpoilerLeverPercent < 10.0)
				{
					SetOperation("SPOILERS_ARM_ON", "0", "double", IDGHOST);
					lastSpoilerLeverPercent = ident.spoilerLevPercent;
				}
				if (ident.title.ToLowerInvariant().Contains("fenix"))
				{
					// These tests use exact equality and do not consult lastFlapsBand. FLAPS_UP
					// plus the steps is therefore resent on every call while the value sits on a
					// detent, and a value such as 19.9 sends nothing.
					if (ident.flapsPerc == 0.0)
					{
						lastFlapsBand = 0.0;
						SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					}
					if (ident.flapsPerc == 20.0)
					{
						lastFlapsBand = 20.0;
						SetOperation("FLAPS_UP", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					}
					if (ident.flapsPerc == 40.0)
					{
						lastFlapsBand = 40.0;
						SetOperation("FLAPS_UP", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					}
					if (ident.flapsPerc == 60.0)
					{
						lastFlapsBand = 60.0;
						SetOperation("FLAPS_UP", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					}
					if (ident.flapsPerc == 80.0)
					{
						lastFlapsBand = 80.0;
						SetOperation("FLAPS_UP", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					}
					if (ident.flapsPerc == 100.0)
					{
						lastFlapsBand = 100.0;
						SetOperation("FLAPS_UP", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					}
					Console.WriteLine("FlapsPerc " + ident.flapsPerc);
					Console.WriteLine("SpoilerArmed " + ident.spoilerArmed);
					Console.WriteLine("SpoilerPerc " + ident.spoilerLevPercent);
					Console.WriteLine("ELEV " + ident.ELEVATORPOSITION);
					Console.WriteLine("Throttle " + ident.eng1ThrottleP);
					Console.WriteLine("Throttle LEV POS " + ident.throttleLevPos1);
				}
				if (ident.title.ToLowerInvariant().Contains("pmdg"))
				{
					// The pmdg table stops at 80% with four increments and has no 100% case, so a
					// recorded 100 sends no flap event.
					if (ident.flapsPerc == 0.0)
					{
						lastFlapsBand = 0.0;
						SetOperation("FLAPS_UP", "0", "double", IDGHOST);
					}
					if (ident.flapsPerc == 20.0)
					{
						lastFlapsBand = 20.0;
						SetOperation("FLAPS_UP", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					}
					if (ident.flapsPerc == 40.0)
					{
						lastFlapsBand = 40.0;
						SetOperation("FLAPS_UP", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					}
					if (ident.flapsPerc == 60.0)
					{
						lastFlapsBand = 60.0;
						SetOperation("FLAPS_UP", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					}
					if (ident.flapsPerc == 80.0)
					{
						lastFlapsBand = 80.0;
						SetOperation("FLAPS_UP", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
						SetOperation("FLAPS_INCR", "0", "double", IDGHOST);
					}
					Console.WriteLine("FlapsPerc " + ident.flapsPerc);
					Console.WriteLine("SpoilerArmed " + ident.spoilerArmed);
					Console.WriteLine("SpoilerPerc " + ident.spoilerLevPercent);
					Console.WriteLine("ELEV " + ident.ELEVATORPOSITION);
					Console.WriteLine("Throttle " + ident.eng1ThrottleP);
					Console.WriteLine("Throttle LEV POS " + ident.throttleLevPos1);
				}
			}
			// Titles without fenix or pmdg return here, so reverse thrust and the spoiler axis
			// apply only to those two families.
			if (!ident.title.ToLowerInvariant().Contains("fenix") && !ident.title.ToLowerInvariant().Contains("pmdg"))
			{
				return;
			}
			if (ident.title.ToLowerInvariant().Contains("fenix") && ident.spoilerLevPercent == 0.0)
			{
				// For fenix at lever 0, this arm/disarm/off sequence is sent on every call, since
				// no cache guards it.
				SetOperation("SPOILERS_ARM_ON", "0", "double", IDGHOST);
				SetOperation("SPOILERS_ARM_OFF", "1", "double", IDGHOST);
				SetOperation("SPOILERS_OFF", "1", "double", IDGHOST);
				SetOperation("SPOILERS_ARM_OFF", "1", "double", IDGHOST);
			}
			// lastReverseCommand is 1 while reverse thrust has been engaged. The toggle is sent once on
			// entering negative lever position and once on leaving it.
			if ((ident.throttleLevPos1 < 0.0) && lastReverseCommand != 1)
			{
				// Entering reverse sends one toggle, then five THROTTLE_DECR steps. Setting
				// lastReverseCommand to 1 keeps the toggle from repeating while the lever stays
				// negative.
				SetOperation("THROTTLE_REVERSE_THRUST_TOGGLE", "0", "double", IDGHOST);
				SetOperation("THROTTLE_DECR", "0", "double", IDGHOST);
				SetOperation("THROTTLE_DECR", "0", "double", IDGHOST);
				SetOperation("THROTTLE_DECR", "0", "double", IDGHOST);
				SetOperation("THROTTLE_DECR", "0", "double", IDGHOST);
				SetOperation("THROTTLE_DECR", "0", "double", IDGHOST);
				lastReverseCommand = 1;
			}
			else if ((ident.throttleLevPos1) >= 0.0 && lastReverseCommand == 1)
			{
				// Leaving reverse toggles back, steps the throttle up five times and ends with
				// THROTTLE_10. The exit needs lastReverseCommand to equal 1, so a non-negative
				// lever from any other state sends nothing.
				SetOperation("THROTTLE_REVERSE_THRUST_TOGGLE", "0", "double", IDGHOST);
				SetOperation("THROTTLE_INCR", "0", "double", IDGHOST);
				SetOperation("THROTTLE_INCR", "0", "double", IDGHOST);
				SetOperation("THROTTLE_INCR", "0", "double", IDGHOST);
				SetOperation("THROTTLE_INCR", "0", "double", IDGHOST);
				SetOperation("THROTTLE_INCR", "0", "double", IDGHOST);
				SetOperation("THROTTLE_10", "0", "double", IDGHOST);
				lastReverseCommand = -1;
			}
			if (ident.spoilerLevPercent >= 50.0)
			{
				// This branch is taken for 50% and above, where num2 is still negative up to 50.1%.
				double num = 327.0;
				// Spoiler percent is mapped linearly onto the axis range around zero. 0% gives
				// -16383, 50% gives -33 and 100% gives 16317.
				double num2 = ident.spoilerLevPercent * num - 16383.0;
				Console.WriteLine("SpoilerPerc SET " + num2);
				// The truncated value goes through int to uint, so negative axis values wrap into
				// two's complement.
				simConnect.TransmitClientEvent(IDGHOST, EVENTS.AXIS_SPOILER_SET, (uint)(int)Math.Truncate(num2), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
			else if (ident.spoilerLevPercent > 0.0 && ident.spoilerLevPercent < 50.0)
			{
				// Same mapping as the upper branch, for the open interval 0–50. For example, 25%
				// gives 8175 - 16383 = -8208. A lever of exactly 0 matches neither branch, so no
				// axis event is sent.
				double num3 = 327.0;
				double num4 = ident.spoilerLevPercent * num3 - 16383.0;
				Console.WriteLine("SpoilerPerc SET " + num4);
				simConnect.TransmitClientEvent(IDGHOST, EVENTS.AXIS_SPOILER_SET, (uint)(int)Math.Truncate(num4), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
		}

		/// <summary>
		/// Spawns the recorded position as an AI aircraft. The reply is matched through
		/// REQUEST_CreateSnapTag.
		/// </summary>
		public void SetSnapTagToSimulator(Enum param, Enum selection, object tag)
		{
			// The tag must hold a RecordFlightInfoStruct, or the cast throws.
			RecordFlightInfo.RecordFlightInfoStruct recordFlightInfoStruct = (RecordFlightInfo.RecordFlightInfoStruct)tag;
			SIMCONNECT_DATA_INITPOSITION initPosition = default(SIMCONNECT_DATA_INITPOSITION);
			initPosition.Altitude = recordFlightInfoStruct.altitude;
			initPosition.Latitude = recordFlightInfoStruct.latitude;
			initPosition.Longitude = recordFlightInfoStruct.longitude;
			initPosition.Pitch = recordFlightInfoStruct.pitch;
			initPosition.Bank = recordFlightInfoStruct.bank;
			initPosition.Heading = recordFlightInfoStruct.heading;
			// The aircraft is placed airborne with zero airspeed at the recorded position and
			// attitude.
			initPosition.OnGround = 0u;
			initPosition.Airspeed = 0u;
			// An empty title creates nothing, since the title selects the aircraft to spawn.
			if (recordFlightInfoStruct.title.Length > 0)
			{
				// SimConnect creates the aircraft asynchronously and reports its object ID later
				// under this request ID.
				simConnect.AICreateNonATCAircraft(recordFlightInfoStruct.title, "N1001", initPosition, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateSnapTag);
			}
		}

		/// <summary>
		/// Runs when the simulator ends the session. It stops any active recording, turns off the
		/// physics control and then lets the base class handle the quit.
		/// </summary>
		protected override void simconnect_OnRecvQuit(SimConnect item, SIMCONNECT_RECV cont)
		{
			if (recordFlightInfoClass != null)
			{
				// The recording is stopped while the recorder still exists, with the current CLV
				// list and its enabled flag.
				recordFlightInfoClass.StopRecord(0, false, CLVList, IsCLVEnabled);
			}
			controlSimPhysics(false);
			// Clearing the recorder after stopping means a second quit notification skips
			// StopRecord.
			recordFlightInfoClass = null;
			// The base handler runs last, after the recording state has been torn down.
			base.simconnect_OnRecvQuit(item, cont);
		}
	}
	
}
