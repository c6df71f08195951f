/*
 * Edits the per-second event list attached to a recorded replay and re-saves the replay. It also
 * registers SimConnect data definitions for sampling aircraft state and for a replay-mode flag.
 * Events are stored as (timestamp, (kind, value)) pairs. The timestamp is cut to whole seconds,
 * and the altitude-offset entry is keyed by DateTime.MaxValue instead of a real second. The save
 * and delete methods each scan the list and collect matching indexes by kind. They then overwrite
 * or rebuild the list and hand it to SaveReplayWithOptionalFrameAttachedEvents. The register
 * methods only add fields to a definition id, and each field's position sets the layout of the
 * data the simulator returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FlightSimulator.SimConnect;

namespace SimEnvConnEngine
{
	public partial class FSConnEngine : SimEnvConnEngine
	{
		/// <summary>
		/// Returns false when there is no recorder object or the recorded flight table is empty.
		/// Otherwise it upserts the dynamic text, camera, altitude offset and gear entries for the
		/// given second, saves the replay and returns true.
		/// </summary>
		public bool SaveReplayWithDynamicTextAttached(DateTime dynamicStartTime, string dynamicText, string cameraNo, double dynamicAltitude, string activateOADactivateGears)
		{
			if (recordFlightInfoClass != null)
			{
				if (recordFlightInfoClass.flightinfoHash.tableFlightInfo.Count == 0)
					return false;
				// Drops the milliseconds because stored keys are compared with ==. For example,
				// 12:00:05.730 becomes 12:00:05.000 and then matches an entry saved for that
				// second.
				DateTime tempDateTime = new DateTime(dynamicStartTime.Year, dynamicStartTime.Month, dynamicStartTime.Day, dynamicStartTime.Hour, dynamicStartTime.Minute, dynamicStartTime.Second, 0);
				// k runs alongside the foreach so each entry can also be read by index. The list
				// is not changed inside the loop, since changing a List during foreach throws.
				int k = 0;
				bool found = false;
				List<int> indexesToDelete = new List<int>();
				List<int> indexesToDeleteCC = new List<int>();
				List<int> indexesToDeleteOA = new List<int>();
				List<int> indexesToDeleteLG = new List<int>();

				foreach (KeyValuePair<DateTime, KeyValuePair<string, string>> kv in recordFlightInfoClass.OptionalFrameAttachedEvents)
				{
					if (kv.Key == tempDateTime)
					{
						//Finding and adding to list the indexesToDelete for them to be deleted from the list
						if (recordFlightInfoClass.OptionalFrameAttachedEvents[k].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.DYNAMICTEXT.ToString())
							indexesToDelete.Add(k);
						if (recordFlightInfoClass.OptionalFrameAttachedEvents[k].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.CHANGECAMERA.ToString())
							indexesToDeleteCC.Add(k);
						// The offset entry is queued for replacement only when dynamicAltitude is
						// nonzero, so passing 0 keeps whatever offset is already stored.
						if (recordFlightInfoClass.OptionalFrameAttachedEvents[k].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.ALTITUDEOFFSET.ToString() && dynamicAltitude != 0)
							indexesToDeleteOA.Add(k);
						if (recordFlightInfoClass.OptionalFrameAttachedEvents[k].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.LANDINGGEARS.ToString())
							indexesToDeleteLG.Add(k);
						// An entry of any kind other than HIGHLIGHT at this second counts as an
						// existing set. A second holding only a highlight therefore gets the full
						// set of four entries appended.
						if (recordFlightInfoClass.OptionalFrameAttachedEvents[k].Value.Key != RecordFlightInfo.Optional_Frame_AttachedEvent.HIGHLIGHT.ToString())
							found = true;
					}
					// The altitude offset lives under DateTime.MaxValue rather than under a
					// second, so a nonzero dynamicAltitude also queues that entry for replacement,
					// whatever second was passed.
					if (kv.Key == DateTime.MaxValue && recordFlightInfoClass.OptionalFrameAttachedEvents[k].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.ALTITUDEOFFSET.ToString() && dynamicAltitude != 0)
						indexesToDeleteOA.Add(k);
					k++;
				}
				if (!found)
				{
					// Appends four entries. The altitude one is keyed by DateTime.MaxValue and
					// stores dynamicAltitude as text, including "0" when zero was passed.
					recordFlightInfoClass.OptionalFrameAttachedEvents.Add(new KeyValuePair<DateTime, KeyValuePair<string, string>>(tempDateTime, new KeyValuePair<string, string>(RecordFlightInfo.Optional_Frame_AttachedEvent.DYNAMICTEXT.ToString(), dynamicText)));
					recordFlightInfoClass.OptionalFrameAttachedEvents.Add(new KeyValuePair<DateTime, KeyValuePair<string, string>>(tempDateTime, new KeyValuePair<string, string>(RecordFlightInfo.Optional_Frame_AttachedEvent.CHANGECAMERA.ToString(), cameraNo)));
					DateTime maxDateTime = System.DateTime.MaxValue;
					recordFlightInfoClass.OptionalFrameAttachedEvents.Add(new KeyValuePair<DateTime, KeyValuePair<string, string>>(maxDateTime, new KeyValuePair<string, string>(RecordFlightInfo.Optional_Frame_AttachedEvent.ALTITUDEOFFSET.ToString(), dynamicAltitude.ToString())));
					recordFlightInfoClass.OptionalFrameAttachedEvents.Add(new KeyValuePair<DateTime, KeyValuePair<string, string>>(tempDateTime, new KeyValuePair<string, string>(RecordFlightInfo.Optional_Frame_AttachedEvent.LANDINGGEARS.ToString(), activateOADactivateGears.ToString())));
				}
				else
				{
					// Overwrites in place at the collected indexes, so the list keeps its order
					// and length. Only kinds already present are updated. If a second holds only
					// DYNAMICTEXT and CHANGECAMERA, those two are replaced and no gear entry is
					// added.
					foreach (int kvp in indexesToDelete)
					{
						recordFlightInfoClass.OptionalFrameAttachedEvents[kvp] = new KeyValuePair<DateTime, KeyValuePair<string, string>>(tempDateTime, new KeyValuePair<string, string>(RecordFlightInfo.Optional_Frame_AttachedEvent.DYNAMICTEXT.ToString(), dynamicText));
					}
					foreach (int kvp in indexesToDeleteCC)
					{
						recordFlightInfoClass.OptionalFrameAttachedEvents[kvp] = new KeyValuePair<DateTime, KeyValuePair<string, string>>(tempDateTime, new KeyValuePair<string, string>(RecordFlightInfo.Optional_Frame_AttachedEvent.CHANGECAMERA.ToString(), cameraNo));
					}
					foreach (int kvp in indexesToDeleteOA)
					{
						// Keeps the DateTime.MaxValue key so the rewritten offset is still found
						// by the MaxValue checks in this method and in the delete method.
						recordFlightInfoClass.OptionalFrameAttachedEvents[kvp] = new KeyValuePair<DateTime, KeyValuePair<string, string>>(DateTime.MaxValue, new KeyValuePair<string, string>(RecordFlightInfo.Optional_Frame_AttachedEvent.ALTITUDEOFFSET.ToString(), dynamicAltitude.ToString()));
					}
					foreach (int kvp in indexesToDeleteLG)
					{
						recordFlightInfoClass.OptionalFrameAttachedEvents[kvp] = new KeyValuePair<DateTime, KeyValuePair<string, string>>(tempDateTime, new KeyValuePair<string, string>(RecordFlightInfo.Optional_Frame_AttachedEvent.LANDINGGEARS.ToString(), activateOADactivateGears.ToString()));
					}
				}
				// When FrameValue is -1 the sim frame rate is passed, otherwise 0. The int cast
				// drops any fractional part of simFrameRate.
				if (recordFlightInfoClass.FrameValue != -1)
				{
					recordFlightInfoClass.SaveReplayWithOptionalFrameAttachedEvents(0, false /*IsExitOccurred*/, CLVList, IsCLVEnabled);
				}
				else
				{
					recordFlightInfoClass.SaveReplayWithOptionalFrameAttachedEvents((int)simFrameRate, false /*IsExitOccurred*/, CLVList, IsCLVEnabled);
				}
				// Reports true whenever the list was processed, even if no entry changed.
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Returns false when there is no recorder object or the flight table is empty. Otherwise
		/// it removes the text, camera, offset and gear entries for the given second, saves and
		/// returns true. It also resets the live playback offset and gear override, so playback
		/// stops using the removed values.
		/// </summary>
		public bool DeleteReplayWithDynamicTextAttached(DateTime dynamicStartTime)
		{
			if (recordFlightInfoClass == null)
				return false;
			if (recordFlightInfoClass.flightinfoHash.tableFlightInfo.Count != 0)
			{
				// Truncated to whole seconds for the same == match against stored keys as in the
				// save method.
				DateTime tempDateTime = new DateTime(dynamicStartTime.Year, dynamicStartTime.Month, dynamicStartTime.Day, dynamicStartTime.Hour, dynamicStartTime.Minute, dynamicStartTime.Second, 0);
				int k = 0;
				bool removed = false;
				List<int> indexesToDelete = new List<int>();
				List<int> indexesToDeleteCC = new List<int>();
				List<int> indexesToDeleteOA = new List<int>();
				List<int> indexesToDeleteLG = new List<int>();

				foreach (KeyValuePair<DateTime, KeyValuePair<string, string>> kv in recordFlightInfoClass.OptionalFrameAttachedEvents)
				{
					if (kv.Key == tempDateTime)
					{
						if (recordFlightInfoClass.OptionalFrameAttachedEvents[k].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.DYNAMICTEXT.ToString())
							indexesToDelete.Add(k);
						if (recordFlightInfoClass.OptionalFrameAttachedEvents[k].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.CHANGECAMERA.ToString())
							indexesToDeleteCC.Add(k);
						if (recordFlightInfoClass.OptionalFrameAttachedEvents[k].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.ALTITUDEOFFSET.ToString())
						{
							// Clears the offset currently applied to playback along with its
							// entry, so the change shows without reloading.
							this.playAltitudeOffset = 0;
							indexesToDeleteOA.Add(k);
						}
						if (recordFlightInfoClass.OptionalFrameAttachedEvents[k].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.LANDINGGEARS.ToString())
						{
							// Sets the gear override back to -1 once the gear entry for this
							// second is queued for removal.
							this.gearOverride = -1;
							indexesToDeleteLG.Add(k);
						}
						if (recordFlightInfoClass.OptionalFrameAttachedEvents[k].Value.Key != RecordFlightInfo.Optional_Frame_AttachedEvent.HIGHLIGHT.ToString())
							removed = true;
					}
					// Any DateTime.MaxValue entry makes removed true. The global altitude offset
					// entry is also queued for deletion, so deleting any second clears the offset
					// for the whole replay.
					if (kv.Key == DateTime.MaxValue)
					{
						if (recordFlightInfoClass.OptionalFrameAttachedEvents[k].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.ALTITUDEOFFSET.ToString())
						{
							this.playAltitudeOffset = 0;
							indexesToDeleteOA.Add(k);
						}
						removed = true;
					}
					k++;
				}
				// Builds a filtered copy instead of calling RemoveAt. Removing by index would
				// shift the later entries and make the collected indexes point at the wrong items.
				if (removed)
				{
					int i = 0;
					List<KeyValuePair<DateTime, KeyValuePair<string, string>>> tempKvList = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
					foreach (KeyValuePair<DateTime, KeyValuePair<string, string>> kv in recordFlightInfoClass.OptionalFrameAttachedEvents)
					{
						// An entry of one of the four handled kinds is kept only when its index is
						// not in that kind's delete list. The original order is preserved.
						if (!indexesToDelete.Contains(i))
						{
							if (recordFlightInfoClass.OptionalFrameAttachedEvents[i].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.DYNAMICTEXT.ToString())
								tempKvList.Add(recordFlightInfoClass.OptionalFrameAttachedEvents[i]);
						}
						if (!indexesToDeleteCC.Contains(i))
						{
							if (recordFlightInfoClass.OptionalFrameAttachedEvents[i].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.CHANGECAMERA.ToString())
								tempKvList.Add(recordFlightInfoClass.OptionalFrameAttachedEvents[i]);
						}
						if (!indexesToDeleteOA.Contains(i))
						{
							if (recordFlightInfoClass.OptionalFrameAttachedEvents[i].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.ALTITUDEOFFSET.ToString())
								tempKvList.Add(recordFlightInfoClass.OptionalFrameAttachedEvents[i]);
						}
						if (!indexesToDeleteLG.Contains(i))
						{
							if (recordFlightInfoClass.OptionalFrameAttachedEvents[i].Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.LANDINGGEARS.ToString())
								tempKvList.Add(recordFlightInfoClass.OptionalFrameAttachedEvents[i]);
						}
						// Entries of every other kind, such as HIGHLIGHT, are always copied over
						// unchanged.
						string eventKey = recordFlightInfoClass.OptionalFrameAttachedEvents[i].Value.Key;
						if (eventKey != RecordFlightInfo.Optional_Frame_AttachedEvent.DYNAMICTEXT.ToString()
							&& eventKey != RecordFlightInfo.Optional_Frame_AttachedEvent.CHANGECAMERA.ToString()
							&& eventKey != RecordFlightInfo.Optional_Frame_AttachedEvent.ALTITUDEOFFSET.ToString()
							&& eventKey != RecordFlightInfo.Optional_Frame_AttachedEvent.LANDINGGEARS.ToString())
							tempKvList.Add(recordFlightInfoClass.OptionalFrameAttachedEvents[i]);
						i++;
					}
					// Both fields now reference the same new list instance, so a later change
					// through one is seen through the other.
					recordFlightInfoClass.OptionalFrameAttachedEvents = tempKvList;
					lastShownFrameEvents = tempKvList;
				}
				// Saves even when nothing was removed, using the same frame-rate choice as the
				// save method.
				if (recordFlightInfoClass.FrameValue != -1)
				{
					recordFlightInfoClass.SaveReplayWithOptionalFrameAttachedEvents(0, false /*IsExitOccurred*/, CLVList, IsCLVEnabled);
				}
				else
				{
					recordFlightInfoClass.SaveReplayWithOptionalFrameAttachedEvents((int)simFrameRate, false /*IsExitOccurred*/, CLVList, IsCLVEnabled);
				}
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// Adds 27 fields to defineId in a fixed order: attitude, gear handle and on-ground flags,
		/// body and world velocity, world and body acceleration, body rotation velocity, then
		/// control surface positions. A struct read through this id must declare matching fields in
		/// this exact order. T, requestId and type are not used here. No ClearDataDefinition is
		/// made first, so calling this twice for one id appends every field again.
		/// </summary>
		public void RegisterDataDefineVarPosEx<T>(Enum defineId, Enum requestId, Type type)
		{
			if (this.isConnectedToSimEngine || this.simConnect != null)
			{
				// Unlike RegisterDataDefineVarPos, this set has no latitude, longitude or
				// altitude; it starts directly with pitch.
				simConnect.AddToDataDefinition(defineId, "Plane Pitch Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "Plane Bank Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "Plane Heading Degrees True", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				// Gear
				simConnect.AddToDataDefinition(defineId, "GEAR HANDLE POSITION", "Bool", SIMCONNECT_DATATYPE.INT32, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT32, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "VELOCITY BODY Z", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "VELOCITY BODY X", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "VELOCITY BODY Y", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "VELOCITY WORLD Z", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "VELOCITY WORLD X", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "VELOCITY WORLD Y", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ACCELERATION WORLD Z", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ACCELERATION WORLD X", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ACCELERATION WORLD Y", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ACCELERATION BODY Z", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ACCELERATION BODY X", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ACCELERATION BODY Y", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				//Rotation
				simConnect.AddToDataDefinition(defineId, "ROTATION VELOCITY BODY Z", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ROTATION VELOCITY BODY X", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ROTATION VELOCITY BODY Y", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				//Additional aircraft control surfaces
				simConnect.AddToDataDefinition(defineId, "YOKE Y POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "YOKE X POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "RUDDER PEDAL POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "RUDDER POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "AILERON POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ELEVATOR TRIM POSITION", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
			}
		}

		/// <summary>
		/// Adds 24 fields to defineId. They are latitude, longitude and altitude, then attitude,
		/// the gear and ground flags, world velocity and world acceleration, then controls. The
		/// last three are the gear extension percentages. There are no body-frame or rotation
		/// fields, and the same rule applies: a reading struct must follow this order and types.
		/// The definition is not cleared first, and T, requestId and type are unused.
		/// </summary>
		public void RegisterDataDefineVarPos<T>(Enum defineId, Enum requestId, Type type)
		{
			if (this.isConnectedToSimEngine || this.simConnect != null)
			{
				simConnect.AddToDataDefinition(defineId, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "PLANE ALTITUDE", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "Plane Pitch Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "Plane Bank Degrees", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "Plane Heading Degrees True", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				// Gear
				simConnect.AddToDataDefinition(defineId, "GEAR HANDLE POSITION", "Bool", SIMCONNECT_DATATYPE.INT32, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT32, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "VELOCITY WORLD Z", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "VELOCITY WORLD X", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "VELOCITY WORLD Y", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				//Acceleration
				simConnect.AddToDataDefinition(defineId, "ACCELERATION WORLD Z", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ACCELERATION WORLD X", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ACCELERATION WORLD Y", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				//Additional aircraft control surfaces
				simConnect.AddToDataDefinition(defineId, "YOKE Y POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "YOKE X POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "RUDDER PEDAL POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "RUDDER POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "AILERON POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "ELEVATOR TRIM POSITION", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				// The three gear position percentages come last, so a reading struct ends with
				// three doubles after the elevator trim.
				simConnect.AddToDataDefinition(defineId, "GEAR LEFT POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "GEAR RIGHT POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
				simConnect.AddToDataDefinition(defineId, "GEAR CENTER POSITION", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0f, SimConnect.SIMCONNECT_UNUSED);
			}
		}
		/// <summary>
		/// Clears defineId before adding, so repeated calls leave exactly one field rather than
		/// stacking copies. It then registers the replay-mode struct for reading.
		/// </summary>
		public void RegisterDataDefineVarIsRep<T>(Enum defineId, Enum requestId, Type type)
		{
			if (this.isConnectedToSimEngine || this.simConnect != null)
			{
				simConnect.ClearDataDefinition(defineId);
				// Reads the L: variable as a single FLOAT64, so the registered struct must hold
				// one double.
				simConnect.AddToDataDefinition(defineId, "L:IS_REPLAY_MODE_ACTIVE", "Number", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// The struct is registered under the fixed RecordFlightInfoStructIsReplayEnabled
				// id, not under defineId. The layout only lines up when the caller passes that
				// same id as defineId.
				simConnect.RegisterDataDefineStruct<RecordFlightInfo.RecordFlightInfoStructIsReplayEnabled>(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructIsReplayEnabled);
			}
		}
	}
}
