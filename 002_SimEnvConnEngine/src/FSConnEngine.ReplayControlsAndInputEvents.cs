/*
 * Replays one recorded flight sample at a time into a running SimConnect session. RunBase and
 * CollectBase read a RecordFlightInfoStruct and turn its steering, spoiler, flap, control-surface
 * and throttle values into SimConnect client events and named SetOperation calls. The aircraft
 * title, lower-cased and tested for substrings, decides which branches run. State that must
 * persist between samples is kept in the latch fields lastSpoilerArmed, lastSpoilerLeverPercent,
 * lastFlapsBand and lastReverseCommand, so most commands go out only when a value changes. Named
 * input events must be enumerated first: InitInputEventCache starts the request, the reply handler
 * fills inputEventHashes, and only then can TrySetInputEventByName set values.
 */
using System;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
	public partial class FSConnEngine : SimEnvConnEngine
	{
		/// <summary>
		/// Applies one recorded sample. It fills a missing title, sends the steering axis while on
		/// the ground, and then picks a branch by title: airliner titles get spoiler latches, flap
		/// tables and flight-control axes, and the remaining titles get only spoiler handling. It
		/// reads and updates the shared latch fields, so samples must arrive in recorded order.
		/// </summary>
		internal void RunBase(RecordFlightInfo.RecordFlightInfoStruct asset, uint size_connection)
		{
			// Every branch below calls ToLowerInvariant on the title, which would throw on null,
			// so the title of the aircraft loaded at start is used instead.
			if (asset.title == null)
			{
				asset.title = ActualPlaneRecordFlightInfoStructInit.title;
			}

			if (asset.IsSimOnGround)
			{
				// The recorded value is scaled to the ±16383 axis range with its sign inverted,
				// and the fraction is dropped. Example: steercontrol 0.5 gives -8191.5, which
				// truncates to -8191. The Int16 is then cast to uint, so a negative value travels
				// as its bit pattern. A steercontrol beyond about ±2 would overflow
				// Convert.ToInt16 and throw.
				simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_STEERING_SET, (uint)Convert.ToInt16(Math.Truncate(16383 * asset.steercontrol * (-1))), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}

			// A title containing any of these substrings, in any case, takes this airliner path.
			// Every other title, including one that contains only fenix, takes the else branch
			// further down.
			if (asset.title.ToLowerInvariant().Contains("pmdg") || asset.title.ToLowerInvariant().Contains("flybywire") || asset.title.ToLowerInvariant().Contains("737")
				|| asset.title.ToLowerInvariant().Contains("777") || asset.title.ToLowerInvariant().Contains("airbus") || asset.title.ToLowerInvariant().Contains("a310") || asset.title.ToLowerInvariant().Contains("a350")
				|| asset.title.ToLowerInvariant().Contains("fokker"))
			{

				// lastSpoilerArmed holds the arm state last sent, so ARM_ON and ARM_OFF go out only
				// when the recorded state changes, not on every sample.
				if (asset.spoilerArmed && lastSpoilerArmed == false)
				{
					SetOperation("SPOILERS_ARM_ON", "0", "double");
					lastSpoilerArmed = true;
				}
				if (!asset.spoilerArmed && lastSpoilerArmed == true)
				{
					SetOperation("SPOILERS_ARM_OFF", "0", "double");
					lastSpoilerArmed = false;
				}

				// lastSpoilerLeverPercent holds the last lever percent acted on. Each command fires once on
				// the transition into its band, and the value is then stored so the next sample
				// does not repeat it.
				if (asset.spoilerLevPercent == 0 && lastSpoilerLeverPercent != 0)
				{
					SetOperation("SPOILERS_ARM_OFF", "0", "double");
					lastSpoilerLeverPercent = asset.spoilerLevPercent;
				}
				else if ((asset.spoilerLevPercent > 100) && (lastSpoilerLeverPercent < 100))
				{
					SetOperation("SPOILERS_ARM_ON", "0", "double");
					lastSpoilerLeverPercent = asset.spoilerLevPercent;
				}
				else if ((asset.spoilerLevPercent > 69) && (lastSpoilerLeverPercent < 10))
				{
					SetOperation("SPOILERS_ARM_ON", "0", "double");
					lastSpoilerLeverPercent = asset.spoilerLevPercent;
				}

				// This test is true for any title without "flybywire" except "777" titles, so the block at 150 can
				// also run in the same call. Both blocks read and write the same lastFlapsBand latch.
				if ((asset.title.ToLowerInvariant().Contains("airbus") || asset.title.ToLowerInvariant().Contains("a310") || asset.title.ToLowerInvariant().Contains("a350") || !asset.title.ToLowerInvariant().Contains("flybywire")) && !asset.title.ToLowerInvariant().Contains("777"))
				{
					// The flap detents below are reached by sending FLAPS_UP and then n
					// FLAPS_INCR, which moves to detent n from fully retracted whatever the
					// current position is. lastFlapsBand stores the detent last commanded, so each
					// sequence is sent once per change.
					if((asset.flapsPerc == 0)&&(lastFlapsBand!=0))
					{
						lastFlapsBand = 0;
						SetOperation("FLAPS_UP", "0", "double");
					}
					// Each detent is matched by a one-unit window, here 12 up to but not including
					// 13. A sample between windows, such as 20, sends nothing and leaves
					// lastFlapsBand unchanged. Example: moving from 0 to 25.0 sends FLAPS_UP and
					// two FLAPS_INCR once, and later samples at 25.3 send nothing more.
					if ((asset.flapsPerc >= 12) && (asset.flapsPerc < 13))
					{
						if (lastFlapsBand != 12.5)
						{
							lastFlapsBand = 12.5;
							SetOperation("FLAPS_UP", "0", "double");
							SetOperation("FLAPS_INCR", "0", "double");
						}
					}

					if ((asset.flapsPerc >= 25) && (asset.flapsPerc < 26) && (lastFlapsBand != 25))
					{
						lastFlapsBand = 25;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}

					if ((asset.flapsPerc >= 37) && (asset.flapsPerc < 38) && (lastFlapsBand != 37.5))
					{
						lastFlapsBand = 37.5;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}

					if ((asset.flapsPerc >= 50) && (asset.flapsPerc < 51) && (lastFlapsBand != 50))
					{
						lastFlapsBand = 50;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}

					if ((asset.flapsPerc >= 62) && (asset.flapsPerc < 63) && (lastFlapsBand != 62.5))
					{
						lastFlapsBand = 62.5;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}

					if ((asset.flapsPerc >= 75) && (asset.flapsPerc < 76) && (lastFlapsBand != 75))
					{
						lastFlapsBand = 75;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}

					// This window ends at 87.6, so a value of 87.6 or more but below 87.7 matches
					// neither this test nor the full-flap test, and nothing is sent.
					if ((asset.flapsPerc >= 87) && (asset.flapsPerc < 87.6) && (lastFlapsBand != 87.5))
					{
						lastFlapsBand = 87.5;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}

					// Any value from 87.7 upward is the full-flap detent. Storing 100 keeps
					// lastFlapsBand above 87.7, so the sequence is not sent again.
					if ((asset.flapsPerc >= 87.7) && (lastFlapsBand < 87.7))
					{
						lastFlapsBand = 100;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}
				}

				// This table has six detents in sixths, from 16.6 up to 100, which is reached with
				// six FLAPS_INCR. Because they share lastFlapsBand, a detent the table above has
				// just stored, such as 0, 50 or 100, is skipped here. A title that contains
				// flybywire but none of 777, airbus, a310 or a350 runs neither table.
				if (asset.title.ToLowerInvariant().Contains("777") || asset.title.ToLowerInvariant().Contains("airbus") || asset.title.ToLowerInvariant().Contains("a310") || asset.title.ToLowerInvariant().Contains("a350") || !asset.title.ToLowerInvariant().Contains("flybywire"))
				{
					if ((asset.flapsPerc == 0) && (lastFlapsBand != 0))
					{
						lastFlapsBand = 0;
						SetOperation("FLAPS_UP", "0", "double");
					}

					if ((asset.flapsPerc >= 16) && (asset.flapsPerc < 17) && (lastFlapsBand != 16.6))
					{
						lastFlapsBand = 16.6;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}

					if ((asset.flapsPerc >= 33) && (asset.flapsPerc < 34) && (lastFlapsBand != 33.3))
					{
						lastFlapsBand = 33.3;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}

					if ((asset.flapsPerc >= 50) && (asset.flapsPerc < 51) && (lastFlapsBand != 50))
					{
						lastFlapsBand = 50;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}

					if ((asset.flapsPerc >= 66) && (asset.flapsPerc < 67) && (lastFlapsBand != 66.6))
					{
						lastFlapsBand = 66.6;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}

					if ((asset.flapsPerc >= 83) && (asset.flapsPerc < 84) && (lastFlapsBand != 83.3))
					{
						lastFlapsBand = 83.3;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}

					if ((asset.flapsPerc >= 100) && (lastFlapsBand != 100))
					{
						lastFlapsBand = 100;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}

				}

				// These are exact equality tests with no check of lastFlapsBand. The sequence is
				// resent on every call in which flapsPerc equals one of 0, 20, 40, 60, 80 or 100.
				if (asset.title.ToLowerInvariant().Contains("fokker"))
				{
					// A fokker title without flybywire has already been through both tables above,
					// so this block sends its sequence last. Example: at 100 with the latch at 80,
					// the first table sends FLAPS_UP and eight FLAPS_INCR, and then this block
					// sends FLAPS_UP and five FLAPS_INCR.
					if(asset.flapsPerc == 0)
					{
						lastFlapsBand = 0;
						SetOperation("FLAPS_UP", "0", "double");
					}

					if (asset.flapsPerc == 20)
					{
						lastFlapsBand = 20;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}
					if (asset.flapsPerc == 40)
					{
						lastFlapsBand = 40;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}
					if (asset.flapsPerc == 60)
					{
						lastFlapsBand = 60;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}
					if (asset.flapsPerc == 80)
					{
						lastFlapsBand = 80;
						SetOperation("FLAPS_UP", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
						SetOperation("FLAPS_INCR", "0", "double");
					}
					if (asset.flapsPerc == 100)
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

				if (asset.title.ToLowerInvariant().Contains("777") || asset.title.ToLowerInvariant().Contains("pmdg") || asset.title.ToLowerInvariant().Contains("airbus") || asset.title.ToLowerInvariant().Contains("fenix") || asset.title.ToLowerInvariant().Contains("a350") || asset.title.ToLowerInvariant().Contains("a310"))
				{
					if ((!asset.title.ToLowerInvariant().Contains("airbus")) && (!asset.title.ToLowerInvariant().Contains("fenix")) && (!asset.title.ToLowerInvariant().Contains("pmdg")) || (!asset.title.ToLowerInvariant().Contains("a350")) || (!asset.title.ToLowerInvariant().Contains("a310")))
					{
						// The elevator is scaled twice as hard as the other axes. Example:
						// ELEVATORPOSITION 0.25 gives -8191.5, which truncates to -8191. The input
						// must stay within about ±1, or Convert.ToInt16 throws.
						simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_ELEVATOR_SET, (uint)Convert.ToInt16(Math.Truncate(16383 * asset.ELEVATORPOSITION * 2 * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
					}

					// tmp is not truncated, so Convert.ToInt16 rounds it to the nearest whole
					// number, with ties going to the even one. Example: AILERONPOSITION 0.25 gives
					// -4095.75, which is sent as -4096.
					double tmp = 16383 * asset.AILERONPOSITION * -1;

					if (!asset.title.ToLowerInvariant().Contains("777")) //BROKEN IN ALL 777
					{
						simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_AILERONS_SET, (uint)Convert.ToInt16(tmp), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
					}

					// Rudder and elevator trim use the plain ±16383 scaling with the sign inverted
					// and the fraction truncated.
					simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_RUDDER_SET, (uint)Convert.ToInt16(Math.Truncate(16383 * asset.RUDDERPOSITION * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
					simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_ELEV_TRIM_SET, (uint)Convert.ToInt16(Math.Truncate(16383 * asset.ELEVTRIMPOSITION * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
				}
			}
			else// other plane except 737/CJ4 for developers purpose.
			{
				// For a fenix title this branch sends nothing, so such a sample only sets the
				// steering axis above.
				if (asset.title.ToLowerInvariant().Contains("fenix"))
				{
					//Just to debug apron tug width the steer control
				}
				else
				{
					if (asset.spoilerArmed && lastSpoilerArmed == false)
					{
						SetOperation("SPOILERS_ARM_ON", "0", "double");
						lastSpoilerArmed = true;
					}
					if (!asset.spoilerArmed && lastSpoilerArmed == true)
					{
						SetOperation("SPOILERS_ARM_OFF", "0", "double");
						lastSpoilerArmed = false;
					}

					// In this branch the lever is driven with SPOILERS_SET, either 0 or 1, with no
					// steps in between. Example: with the latch at 0, a sample of 99 sends "1" and
					// stores 99. A following sample of 100 sends "1" again because 99 < 100, and
					// only after that does the latch stop further sends.
					if (asset.spoilerLevPercent == 0 && lastSpoilerLeverPercent != 0)
					{
						SetOperation("SPOILERS_SET", "0", "double");
						lastSpoilerLeverPercent = asset.spoilerLevPercent;
					}
					else if ((asset.spoilerLevPercent >= 99) && (lastSpoilerLeverPercent < 100))
					{
						SetOperation("SPOILERS_SET", "1", "double");
						lastSpoilerLeverPercent = asset.spoilerLevPercent;
					}
				}
			}
		}
		/// <summary>
		/// Clamps the value to 0..100 and then divides by 100. Examples: -5 gives 0, 42 gives 0.42
		/// and 150 gives 1.0. NaN passes through both tests and comes back as NaN.
		/// </summary>
		private double PercentToFraction(double percent)
		{
			if (percent < 0)
			{
				percent = 0;
			}
			else
			{
				if (percent > 100)
				{
					percent = 100;
				}
			}

			return percent/100.0;
		}
		/// <summary>
		/// If simConnect is null, the method returns with the flag still false, so a later call
		/// after connecting can still make the request.
		/// </summary>
		public void InitInputEventCache()
		{
			if (simConnect == null) return;
			// inputEventEnumerationRequested makes sure the handler is attached and the enumeration requested only
			// once, even if this method is called repeatedly.
			if (!inputEventEnumerationRequested)
			{
				inputEventEnumerationRequested = true;
				simConnect.OnRecvEnumerateInputEvents += SimConnect_OnRecvEnumerateInputEvents;
				simConnect.EnumerateInputEvents(REQUESTS.EnumerateInputEvents);
			}
		}
		private void SimConnect_OnRecvEnumerateInputEvents(SimConnect sender,SIMCONNECT_RECV_ENUMERATE_INPUT_EVENTS data)
		{
			// The reply arrives asynchronously through the SimConnect message pump. Only after it
			// has been handled does inputEventsEnumerated allow name lookups.
			for (int i = 0; i < data.dwArraySize; i++)
			{
				var desc = (SIMCONNECT_INPUT_EVENT_DESCRIPTOR)data.rgData[i];
				// Descriptors with a null or empty name are skipped, because they could never be
				// looked up by name.
				string name = desc.Name ?? "";
				if (name.Length == 0) continue;
				// NB: se ci sono più handle per lo stesso nome, l'ultimo vince
				inputEventHashes[name] = desc.Hash;
				Console.WriteLine("ENUM INPUT EVENT: " + name + " Hash=" + desc.Hash);
			}
			inputEventsEnumerated = true;
		}
		/// <summary>
		/// Sets a named input event to a raw value through its enumerated hash. It returns false,
		/// with hash left at 0, when there is no connection, when the name is unknown, or when
		/// enumeration has not finished. The reply is handled later through the message pump, so a
		/// call that starts the enumeration returns false, and the caller has to try again later.
		/// </summary>
		public bool TrySetInputEventByName(string name, double value, out ulong hash)
		{
			hash = 0;

			if (simConnect == null) return false;

			if (!inputEventEnumerationRequested)
			{
				InitInputEventCache();
			}
			if (inputEventsEnumerated == true)
			{
				// lookup per nome
				if (!inputEventHashes.TryGetValue(name, out hash))
				{
					Console.WriteLine("InputEvent non trovato: " + name);
					return false;
				}
				simConnect.SetInputEvent(hash, value);
				Console.WriteLine("SetInputEvent OK: " + name + " Hash=" + hash + " Value=" + value);
				return true;
			}
			else
			{
				Console.WriteLine("Input events non ancora enumerati.");
				return false;
			}
		}
		/// <summary>
		/// Same as TrySetInputEventByName, but the value is a percent clamped to 0..100. Example:
		/// 150 is sent as 1.0.
		/// </summary>
		public bool TrySetInputEventByNamePercent(string name, double value, out ulong hash)
		{
			return TrySetInputEventByName(name, PercentToFraction(value), out hash);
		}
		/// <summary>
		/// When activating, engine 1 sends ENGINE1_REVERSE_TOGGLE_1 and the other engines send their
		/// own toggle event. Deactivating sends that engine's own toggle event. Toggle events flip state, so repeated calls
		/// alternate it.
		/// </summary>
		public void SetEngine1Reverse(bool blnActivate)
		{
			if (blnActivate)
			{
				// Object id 0 is SimConnect's id for the user aircraft. The axis events in this
				// class use userObjectId instead.
				simConnect.TransmitClientEvent(0, EVENTS.ENGINE1_REVERSE_TOGGLE_1, 0, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
			else
			{
				simConnect.TransmitClientEvent(0, EVENTS.ENGINE1_REVERSE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
		}
		public void SetEngine2Reverse(bool blnActivate)
		{
			if (blnActivate)
			{
				simConnect.TransmitClientEvent(0, EVENTS.ENGINE2_REVERSE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
			else
			{
				simConnect.TransmitClientEvent(0, EVENTS.ENGINE2_REVERSE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}

		}
		public void SetEngine3Reverse(bool blnActivate)
		{
			if (blnActivate)
			{
				simConnect.TransmitClientEvent(0, EVENTS.ENGINE3_REVERSE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
			else
			{
				simConnect.TransmitClientEvent(0, EVENTS.ENGINE3_REVERSE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
		}
		public void SetEngine4Reverse(bool blnActivate)
		{
			if (blnActivate)
			{
				simConnect.TransmitClientEvent(0, EVENTS.ENGINE4_REVERSE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
			else
			{
				simConnect.TransmitClientEvent(0, EVENTS.ENGINE4_REVERSE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
		}

		public void SetEngine1ReversePowerPercent(double dPowerPercent, uint uiSize)
		{
			// Any negative percent is forced to -100. PercentToAxis clamps that to 0, giving -16383,
			// the bottom of the axis. uiSize is passed as the object id of the event.
			if (dPowerPercent < 0)
			{
				dPowerPercent = -100;
				SetEngine1Reverse(true);
				uint dValue = (uint)Convert.ToInt16(PercentToAxis(dPowerPercent));
				simConnect.TransmitClientEvent(uiSize, EVENTS.THROTTLE1_AXIS_SET_EX1, dValue, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

			}
			else
			{
				SetEngine1Reverse(false);//Active Positive Thrust disabling Reverse
			}
		}

		/// <summary>
		/// Engines 2 to 4 follow the same pattern as engine 1, with their own reverse toggle and
		/// THROTTLEn_AXIS_SET_EX1 event. The toggle is sent before the axis value, and a
		/// non-negative percent sends only the toggle, with no axis value.
		/// </summary>
		public void SetEngine4ReversePowerPercent(double dPowerPercent, uint uiSize)
		{
			if (dPowerPercent < 0)
			{
				dPowerPercent = -100;
				SetEngine4Reverse(true);
				uint dValue = (uint)Convert.ToInt16(PercentToAxis(dPowerPercent));
				simConnect.TransmitClientEvent(uiSize, EVENTS.THROTTLE4_AXIS_SET_EX1, dValue, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
			else
			{
				SetEngine4Reverse(false);//Active Positive Thrust disabling Reverse
			}
		}

		public void SetEngine2ReversePowerPercent(double dPowerPercent, uint uiSize)
		{
			if (dPowerPercent < 0)
			{
				dPowerPercent = -100;
				SetEngine2Reverse(true);
				uint dValue = (uint)Convert.ToInt16(PercentToAxis(dPowerPercent));
				simConnect.TransmitClientEvent(uiSize, EVENTS.THROTTLE2_AXIS_SET_EX1, dValue, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
			else
			{
				SetEngine2Reverse(false);//Active Positive Thrust disabling Reverse
			}
		}

		public void SetEngine3ReversePowerPercent(double dPowerPercent, uint uiSize)
		{
			if (dPowerPercent < 0)
			{
				dPowerPercent = -100;
				SetEngine3Reverse(true);
				uint dValue = (uint)Convert.ToInt16(PercentToAxis(dPowerPercent));
				simConnect.TransmitClientEvent(uiSize, EVENTS.THROTTLE3_AXIS_SET_EX1, dValue, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
			else
			{
				SetEngine3Reverse(false);//Active Positive Thrust disabling Reverse
			}
		}
		/// <summary>
		/// Maps a percent linearly onto the signed throttle axis: 0 gives -16383, 50 gives 0 and
		/// 100 gives 16383. Values outside 0..100 are clamped first. Math.Round rounds ties to
		/// even, so 75 gives 8191.5, which becomes 8192.
		/// </summary>
		private double PercentToAxis(double percent)
		{// calcola con i parametri la percentuale su 3.2768 e ritorna il valore
			double y2 = Math.Max(0, Math.Min(100, percent));

			double throttlePos = Math.Round(y2 / 100d * 32766 - 16383);

			return throttlePos;
		}
		/// <summary>
		/// Applies spoiler and throttle state and sends the flight-control axes for one sample,
		/// with fenix titles skipping everything except a doubled set of axes. It shares the latch
		/// fields with RunBase. In frame-by-frame rendering mode it clears those latches first, so
		/// every sample is treated as a change. Unlike RunBase, it calls ToLowerInvariant on the
		/// title without first replacing a null title.
		/// </summary>
		internal void CollectBase(RecordFlightInfo.RecordFlightInfoStruct setup, uint result_Z)
		{
			///START RE-INITIALIZE
			if(setup.title.ToLowerInvariant().Contains("fenix"))
			{
				//Nothing
			}
			else
			{
				// Resetting the latches here makes the spoiler tests below send again on each
				// call. It also makes the next RunBase call resend its flap sequence, since
				// lastFlapsBand becomes 0.
				if (IsVideoRenderingFrameByFrameEnabled == true)
				{
					lastFlapsBand = 0;
					lastGearCommand = -1;
					lastSpoilerLeverPercent = 0;
					lastSpoilerArmed = false;
				}
				if (setup.spoilerArmed && lastSpoilerArmed == false)
				{
					SetOperation("SPOILERS_ARM_ON", "0", "double");
					lastSpoilerArmed = true;
				}
				if (!setup.spoilerArmed && lastSpoilerArmed == true)
				{
					SetOperation("SPOILERS_ARM_OFF", "0", "double");
					lastSpoilerArmed = false;
				}
				// After the reset above, lastSpoilerLeverPercent is 0 in frame-by-frame mode, so
				// the zero case cannot fire there. Instead, any sample above 69 sends
				// SPOILERS_ARM_ON on every call.
				if (setup.spoilerLevPercent == 0 && lastSpoilerLeverPercent != 0)
				{
					SetOperation("SPOILERS_ARM_ON", "0", "double");
					SetOperation("SPOILERS_ARM_OFF", "1", "double");
					SetOperation("SPOILERS_OFF", "1", "double");
					SetOperation("SPOILERS_ARM_OFF", "1", "double");
					lastSpoilerLeverPercent = setup.spoilerLevPercent;
				}
				else if ((setup.spoilerLevPercent > 100) && (lastSpoilerLeverPercent < 100))
				{
					SetOperation("SPOILERS_ARM_ON", "0", "double");
					lastSpoilerLeverPercent = setup.spoilerLevPercent;
				}
				else if ((setup.spoilerLevPercent > 69) && (lastSpoilerLeverPercent < 10))
				{
					SetOperation("SPOILERS_ARM_ON", "0", "double");
					lastSpoilerLeverPercent = setup.spoilerLevPercent;
				}
			}
			//END RE-INITIALIZE
			if (!setup.title.ToLowerInvariant().Contains("fenix"))
			{
				// A negative recorded throttle means reverse thrust. The axis is driven hard
				// negative, and the repeated THROTTLE_CUT events bring the levers to cut-off.
				// lastReverseCommand records 2 for reverse and -1 for forward thrust. The spoilers
				// are armed only when the sample has them armed.
				if(setup.throttleLevPos1 < 0)
				{
					if (setup.spoilerArmed) SetOperation("SPOILERS_ARM_ON", "1", "double");
					SetOperation("THROTTLE_AXIS_SET_EX1", "-64000", "double");
					SetOperation("THROTTLE_REVERSE_THRUST_HOLD", "0", "double");
					SetOperation("THROTTLE_IDLE", "0", "double");
					SetOperation("THROTTLE_CUT", "0", "double");
					SetOperation("THROTTLE_CUT", "0", "double");
					SetOperation("THROTTLE_CUT", "0", "double");
					SetOperation("THROTTLE_CUT", "0", "double");
					SetOperation("THROTTLE_CUT", "0", "double");
					lastReverseCommand = 2;
				}
				else if(setup.throttleLevPos1 >= 0)
				{
					if (setup.spoilerArmed) SetOperation("SPOILERS_ARM_ON", "1", "double");
					// The only difference for a320neo v2 titles is that FLY_BY_WIRE_SEC_TOGGLE is
					// not sent. Both paths clear reverse on all four throttles and set the
					// throttle axis to 0.
					if (setup.title.ToLowerInvariant().Contains("a320neo v2"))
					{
						SetOperation("SET_THROTTLE1_REVERSE_THRUST_OFF", "0", "double");
						SetOperation("SET_THROTTLE2_REVERSE_THRUST_OFF", "0", "double");
						SetOperation("SET_THROTTLE3_REVERSE_THRUST_OFF", "0", "double");
						SetOperation("SET_THROTTLE4_REVERSE_THRUST_OFF", "0", "double");
						SetOperation("THROTTLE_AXIS_SET_EX1", "0", "double");
					}
					else
					{
						SetOperation("SET_THROTTLE1_REVERSE_THRUST_OFF", "0", "double");
						SetOperation("SET_THROTTLE2_REVERSE_THRUST_OFF", "0", "double");
						SetOperation("SET_THROTTLE3_REVERSE_THRUST_OFF", "0", "double");
						SetOperation("SET_THROTTLE4_REVERSE_THRUST_OFF", "0", "double");
						SetOperation("THROTTLE_AXIS_SET_EX1", "0", "double");
						SetOperation("FLY_BY_WIRE_SEC_TOGGLE", "1", "double");
					}

					lastReverseCommand = -1;
				}

				// As in RunBase, the aileron value is rounded rather than truncated, for example
				// 0.25 becomes -4096. Here it is skipped for pmdg titles instead of 777 titles.
				double tmp = 16383 * setup.AILERONPOSITION * -1;

				if (!setup.title.ToLowerInvariant().Contains("pmdg")) //BROKEN IN ALL PMDG
				{
					simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_AILERONS_SET, (uint)Convert.ToInt16(tmp), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
				}

				simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_RUDDER_SET, (uint)Convert.ToInt16(Math.Truncate(16383 * setup.RUDDERPOSITION * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
				simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_ELEV_TRIM_SET, (uint)Convert.ToInt16(Math.Truncate(16383 * setup.ELEVTRIMPOSITION * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
				simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_ELEVATOR_SET, (uint)Convert.ToInt16(Math.Truncate(16383 * setup.ELEVATORPOSITION * 2 * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}
			else
			{
				// Fenix titles get doubled rudder, trim and elevator values, and no ailerons,
				// throttle or spoilers. Example: RUDDERPOSITION 0.5 gives -16383. Inputs beyond
				// about ±1 overflow Convert.ToInt16 and throw.
				simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_RUDDER_SET, (uint)Convert.ToInt16(Math.Truncate(16383 * 2 * setup.RUDDERPOSITION * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
				simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_ELEV_TRIM_SET, (uint)Convert.ToInt16(Math.Truncate(16383 * 2 * setup.ELEVTRIMPOSITION * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
				simConnect.TransmitClientEvent(userObjectId, EVENTS.AXIS_ELEVATOR_SET, (uint)Convert.ToInt16(Math.Truncate(16383 * 2 * setup.ELEVATORPOSITION * -1)), NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
			}

		}
	}
}
