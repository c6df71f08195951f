/*
 * Places a viewpoint beside a target aircraft and keeps it aimed at that target, one step per
 * call, with the state kept in fields between calls. A start value of IDFBC triggers setup: the
 * viewpoint's spot is computed at minDistance from the target along targetHeading plus
 * bearingOffset, stored in fbcPosition, and the call ends. Later calls take the bearing from that
 * stored spot to the target. They then either re-place the viewpoint or only re-aim it, using the
 * drift flags, forcePlacement and the last-sent values to decide when a full write is needed. When
 * bearingOffset exceeds 10000, the user object is moved and frozen and the camera is turned
 * relative to it; otherwise the camera itself is set by position or by rotation.
 */
using System;
using System.Linq;
using Microsoft.FlightSimulator.SimConnect;
using SimEnvConnEngine;
using System.Windows.Forms;

namespace SimEnvConnEngine
{
	public partial class FSConnEngine : SimEnvConnEngine
	{
		/// <summary>
		/// Does nothing unless IsCameraAcquired is true. There are three paths: bearingOffset above
		/// 10000 moves the user object; any IDFBC other than 99999 drives the camera directly;
		/// IDFBC equal to 99999 with bearingOffset at most 10000 sets up the camera path.
		/// minDistance and maxDistance are compared with CalculateDistance results, and the
		/// altitudes passed in are in feet.
		/// </summary>
		public void CheckAndChangeFBCPositionNew(string aircraftTitle, double minDistance, double altitudeFeet, double bearingOffset, double targetLatitude, double targetLongitude, double targetHeading, double maxDistance)
		{
			// The field of view is read once and reused by every CameraSet call made during this
			// pass.
			double fov = FlyByFOV;
			if (IsCameraAcquired)
			{
				// Feet are converted to metres and 5 is added, e.g. 3000 ft gives 914.4 and then
				// 919.4; the result is used only as the camera's vertical position in the full
				// CameraSet writes.
				double cameraAltitude = altitudeFeet * 0.3048;
				cameraAltitude += 5.0;
				// On this path the user object is written to the viewpoint spot and frozen there,
				// and the camera is turned with relative 6DOF calls.
				if (bearingOffset > 10000.0)
				{
					// With IDFBC at 99999 this call only does setup: it stores the start spot, may
					// request an aircraft there, sets IDFBC to 99998 and returns without touching
					// the camera.
					if (IDFBC == 99999)
					{
						if (IDFBC != 99998)
						{
							double newLatitude;
							double newLongitude;
							// The start spot lies minDistance from the target on the angle
							// targetHeading + bearingOffset, which is passed here without
							// normalising.
							RecordFlightInfo.CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, minDistance, targetHeading + bearingOffset, out newLatitude, out newLongitude);
							fbcPosition.Altitude = altitudeFeet;
							fbcPosition.Latitude = newLatitude;
							fbcPosition.Longitude = newLongitude;
							fbcPosition.Pitch = 0.0;
							fbcPosition.Bank = 0.0;
							// Every write to fbcPosition.Heading in this method uses the same
							// rule: targetHeading plus 90, passed through NormalizeAngle.
							fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
							fbcPosition.OnGround = 0u;
							fbcPosition.Airspeed = 0u;
							// An empty title skips the creation request, yet IDFBC still becomes
							// 99998 below, so later calls go on to track the stored spot.
							if (aircraftTitle.Length != 0)
							{
								// The stored fbcPosition is the initial position for the request,
								// tagged with REQUEST_CreateFBC.
								simConnect.AICreateNonATCAircraft(aircraftTitle, "I-FBC", fbcPosition, RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_CreateFBC);
							}
							IDFBC = 99998u;
						}
						return;
					}
					// From here on the call tracks the stored spot; ID takes IDFBC, whereas the
					// camera path sets ID to 0.
					ID = IDFBC;
					double bearingToTarget;
					// bearingToTarget points from the stored spot to the target, and
					// bearingFromTarget below points the reverse way; values at or below -1 go to
					// the negative branch, whose offset formulas add 360, e.g. -30 is treated as
					// 330.
					bearingToTarget = RecordFlightInfo.CalculateBearing(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
					Console.WriteLine(bearingToTarget.ToString());
					double bearingFromTarget = RecordFlightInfo.CalculateBearing(targetLatitude, targetLongitude, fbcPosition.Latitude, fbcPosition.Longitude);
					// flightInfo starts zeroed, and its fields are filled only in the branches
					// that write a full position.
					RecordFlightInfo.RecordFlightInfoStructFBC flightInfo = default(RecordFlightInfo.RecordFlightInfoStructFBC);
					if (bearingToTarget <= -1.0)
					{
						// fbcDriftPendingNegativeBearing is set when the observer drifted outside the allowed
						// distance band. It forces the next call to place the observer again, even
						// if the bearing alone would not.
						if (bearingFromTarget > 180.0 || bearingFromTarget < 0.0 || fbcDriftPendingNegativeBearing)
						{
							// Clearing both flags here lets one placement consume a pending drift
							// from either branch.
							fbcDriftPendingNegativeBearing = false;
							fbcDriftPendingPositiveBearing = false;
							double newLatitude;
							double newLongitude;
							// The spot is derived exactly as in setup, so if the target has not
							// moved since the last placement the coordinates match and only
							// attitude is written below.
							RecordFlightInfo.CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, minDistance, targetHeading + bearingOffset, out newLatitude, out newLongitude);
							double distance = RecordFlightInfo.CalculateDistance(newLatitude, newLongitude, targetLatitude, targetLongitude);
							// The distance is scaled by 1000 before it serves as the run of the
							// pitch slope against the altitude difference.
							distance *= 1000.0;
							double pitchAngle = 0.0;
							if (flightInfo.altitude != 0.0)
							{
								pitchAngle = Math.Atan((flightInfo.altitude - altitudeFeet) / distance);
							}
							pitchAngle = RecordFlightInfo.ToDegrees(pitchAngle);
							// If the coordinates changed, the full position is written; otherwise
							// the else branch sends only pitch, bank and heading through the light
							// struct.
							if (fbcPosition.Longitude != newLongitude || fbcPosition.Latitude != newLatitude)
							{
								flightInfo.altitude = altitudeFeet;
								flightInfo.latitude = newLatitude;
								flightInfo.longitude = newLongitude;
								flightInfo.pitch = 0.0;
								flightInfo.bank = 0.0;
								flightInfo.heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
								Console.WriteLine(flightInfo.heading.ToString());
								// The offset works out to (360 + bearingToTarget) minus the
								// heading; e.g. bearing -30 and heading 100 give 330 - 100 = 230,
								// which the next step turns into -230 when bearingOffset is
								// positive.
								double headingOffset = ((360.0 + bearingToTarget < 270.0) ? ((flightInfo.heading - (360.0 + bearingToTarget)) * -1.0) : (360.0 + bearingToTarget - flightInfo.heading));
								if (bearingOffset > 0.0)
								{
									headingOffset *= -1.0;
								}
								// The relative camera call is skipped when the offset equals the
								// last one used, so identical turns are not resent; lastFbcHeading
								// is updated either way.
								if (lastFbcHeading != headingOffset)
								{
									// A title containing "787", compared in lower case, changes
									// only the first offset, 30 instead of 8. The other two
									// offsets stay at 5 and 8, the pitch is half the computed
									// pitch, and float.MaxValue goes in the bank slot.
									if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
									{
										simConnect.CameraSetRelative6DOF(30f, 5f, 8f, (float)pitchAngle / 2f, 3.40282347E+38f, (float)headingOffset);
									}
									else
									{
										simConnect.CameraSetRelative6DOF(8f, 5f, 8f, (float)pitchAngle / 2f, 3.40282347E+38f, (float)headingOffset);
									}
								}
								lastFbcHeading = headingOffset;
								// The three freeze settings are requested with value 1 on every
								// placement, just before the position is written.
								SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0u);
								SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0u);
								SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0u);
								// The full struct is written to the user object, so the user
								// object is what moves to the new spot.
								simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, flightInfo);
								// fbcPosition mirrors what was written, so the next call's bearing
								// and coordinate comparison start from this spot.
								fbcPosition.Altitude = flightInfo.altitude;
								fbcPosition.Latitude = flightInfo.latitude;
								fbcPosition.Longitude = flightInfo.longitude;
								fbcPosition.Pitch = 0.0;
								fbcPosition.Bank = 0.0;
								fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
								fbcPosition.OnGround = 0u;
								fbcPosition.Airspeed = 0u;
							}
							else
							{
								// The coordinates are unchanged, so only attitude is written; the
								// stored latitude, longitude and altitude are left as they are.
								RecordFlightInfo.RecordFlightInfoStructFBCLight lightInfo = new RecordFlightInfo.RecordFlightInfoStructFBCLight
								{
									pitch = 0.0,
									bank = 0.0,
									heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0)
								};
								Console.WriteLine(lightInfo.heading.ToString());
								// The offset is the same (360 + bearing) minus heading rule, taken
								// from the heading just set.
								double headingOffset = ((360.0 + bearingToTarget < 270.0) ? ((lightInfo.heading - (360.0 + bearingToTarget)) * -1.0) : (360.0 + bearingToTarget - lightInfo.heading));
								if (bearingOffset > 0.0)
								{
									headingOffset *= -1.0;
								}
								if (lastFbcHeading != headingOffset)
								{
									if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
									{
										simConnect.CameraSetRelative6DOF(30f, 5f, 8f, (float)pitchAngle / 2f, 3.40282347E+38f, (float)headingOffset);
									}
									else
									{
										simConnect.CameraSetRelative6DOF(8f, 5f, 8f, (float)pitchAngle / 2f, 3.40282347E+38f, (float)headingOffset);
									}
								}
								lastFbcHeading = headingOffset;
								SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0u);
								SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0u);
								SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0u);
								simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, lightInfo);
								fbcPosition.Pitch = 0.0;
								fbcPosition.Bank = 0.0;
								fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
								fbcPosition.OnGround = 0u;
								fbcPosition.Airspeed = 0u;
							}
						}
						else
						{
							// This branch tracks without re-placing; the freezes are still
							// requested on each call.
							SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0u);
							SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0u);
							SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0u);
							// Here the offset is taken from the stored heading rather than a
							// freshly computed one.
							double headingOffset = ((360.0 + bearingToTarget < 270.0) ? ((fbcPosition.Heading - (360.0 + bearingToTarget)) * -1.0) : (360.0 + bearingToTarget - fbcPosition.Heading));
							RecordFlightInfo.RecordFlightInfoStructFBCLight lightInfo = new RecordFlightInfo.RecordFlightInfoStructFBCLight
							{
								pitch = fbcPosition.Pitch,
								heading = fbcPosition.Heading,
								bank = fbcPosition.Bank
							};
							// A distance outside minDistance..maxDistance sets the negative drift
							// flag, which forces placement the next time this branch is reached;
							// e.g. with a band of 1 to 3, a distance of 3.2 sets it.
							double distance = RecordFlightInfo.CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
							if (distance > maxDistance || distance < minDistance)
							{
								fbcDriftPendingNegativeBearing = true;
							}
							distance *= 1000.0;
							// Pitch is atan(altitude difference / scaled distance), in degrees.
							// For example, stored 3000 ft, current 3500 ft and scaled distance
							// 2000 give atan(-0.25) ≈ -14.04°, and -7.02° is sent.
							double pitchAngle = Math.Atan((fbcPosition.Altitude - altitudeFeet) / distance);
							pitchAngle = RecordFlightInfo.ToDegrees(pitchAngle);
							if (lastFbcHeading != headingOffset)
							{
								if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
								{
									simConnect.CameraSetRelative6DOF(30f, 5f, 8f, (float)pitchAngle / 2f, 3.40282347E+38f, (float)headingOffset);
								}
								else
								{
									simConnect.CameraSetRelative6DOF(8f, 5f, 8f, (float)pitchAngle / 2f, 3.40282347E+38f, (float)headingOffset);
								}
							}
							lastFbcHeading = headingOffset;
							// The attitude write in this branch is sent once each time fbcPoseSendPending
							// is set, and then the flag is cleared.
							if (fbcPoseSendPending)
							{
								simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, lightInfo);
								fbcPoseSendPending = false;
							}
						}
						return;
					}
					// The same logic applies for bearings that are not negative. Bearings outside
					// 0 to 180, or a pending fbcDriftPendingPositiveBearing, trigger placement.
					if (bearingToTarget < 0.0 || bearingToTarget > 180.0 || fbcDriftPendingPositiveBearing)
					{
						// This placement mirrors the negative-branch one, but it is chosen by
						// bearingToTarget rather than by the reverse bearing.
						fbcDriftPendingNegativeBearing = false;
						fbcDriftPendingPositiveBearing = false;
						double newLatitude;
						double newLongitude;
						RecordFlightInfo.CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, minDistance, targetHeading + bearingOffset, out newLatitude, out newLongitude);
						double distance = RecordFlightInfo.CalculateDistance(newLatitude, newLongitude, targetLatitude, targetLongitude);
						distance *= 1000.0;
						double pitchAngle = 0.0;
						if (flightInfo.altitude != 0.0)
						{
							pitchAngle = Math.Atan((flightInfo.altitude - altitudeFeet) / distance);
						}
						pitchAngle = RecordFlightInfo.ToDegrees(pitchAngle);
						if (fbcPosition.Longitude != newLongitude || fbcPosition.Latitude != newLatitude)
						{
							flightInfo.altitude = altitudeFeet;
							flightInfo.latitude = newLatitude;
							flightInfo.longitude = newLongitude;
							flightInfo.pitch = 0.0;
							flightInfo.bank = 0.0;
							flightInfo.heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
							Console.WriteLine(flightInfo.heading.ToString());
							double headingOffset;
							// Both choices of bearingOffset give the same result: bearing minus
							// heading, plus 360 when the heading is strictly between 180 and 360
							// and the bearing is under 90. For example, heading 270 and bearing 30
							// give 120, while heading 100 and bearing 120 give 20.
							headingOffset = ((bearingOffset > 0.0) ? ((flightInfo.heading > 180.0 && flightInfo.heading < 360.0 && bearingToTarget < 90.0) ? (360.0 + bearingToTarget - flightInfo.heading) : ((bearingToTarget >= 90.0) ? ((flightInfo.heading - bearingToTarget) * -1.0) : (bearingToTarget - flightInfo.heading))) : ((flightInfo.heading > 180.0 && flightInfo.heading < 360.0 && bearingToTarget < 90.0) ? (360.0 + bearingToTarget - flightInfo.heading) : ((bearingToTarget >= 90.0) ? ((flightInfo.heading - bearingToTarget) * -1.0) : (bearingToTarget - flightInfo.heading))));
							if (lastFbcHeading != headingOffset)
							{
								if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
								{
									simConnect.CameraSetRelative6DOF(30f, 5f, 8f, (float)pitchAngle / 2f, 3.40282347E+38f, (float)headingOffset);
								}
								else
								{
									simConnect.CameraSetRelative6DOF(8f, 5f, 8f, (float)pitchAngle / 2f, 3.40282347E+38f, (float)headingOffset);
								}
							}
							lastFbcHeading = headingOffset;
							SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0u);
							SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0u);
							SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0u);
							simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBC, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, flightInfo);
							fbcPosition.Altitude = flightInfo.altitude;
							fbcPosition.Latitude = flightInfo.latitude;
							fbcPosition.Longitude = flightInfo.longitude;
							fbcPosition.Pitch = 0.0;
							fbcPosition.Bank = 0.0;
							fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
							fbcPosition.OnGround = 0u;
							fbcPosition.Airspeed = 0u;
						}
						else
						{
							// Only attitude is sent here, since the coordinates did not change.
							RecordFlightInfo.RecordFlightInfoStructFBCLight lightInfo = new RecordFlightInfo.RecordFlightInfoStructFBCLight
							{
								pitch = 0.0,
								bank = 0.0,
								heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0)
							};
							Console.WriteLine(flightInfo.heading.ToString());
							double headingOffset;
							// This gives the same result as the full-placement formula above:
							// bearing minus heading, with 360 added when the heading lies in (180,
							// 360) and the bearing is under 90.
							headingOffset = ((!(bearingOffset > 0.0)) ? ((!(lightInfo.heading > 180.0) || !(lightInfo.heading < 360.0) || !(bearingToTarget < 90.0)) ? ((bearingToTarget < 90.0) ? ((lightInfo.heading - bearingToTarget) * -1.0) : (bearingToTarget - lightInfo.heading)) : (360.0 + bearingToTarget - lightInfo.heading)) : ((lightInfo.heading > 180.0 && lightInfo.heading < 360.0 && bearingToTarget < 90.0) ? (360.0 + bearingToTarget - lightInfo.heading) : ((bearingToTarget < 90.0) ? ((lightInfo.heading - bearingToTarget) * -1.0) : (bearingToTarget - lightInfo.heading))));
							if (lastFbcHeading != headingOffset)
							{
								if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
								{
									simConnect.CameraSetRelative6DOF(30f, 5f, 8f, (float)pitchAngle / 2f, 3.40282347E+38f, (float)headingOffset);
								}
								else
								{
									simConnect.CameraSetRelative6DOF(8f, 5f, 8f, (float)pitchAngle / 2f, 3.40282347E+38f, (float)headingOffset);
								}
							}
							lastFbcHeading = headingOffset;
							SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0u);
							SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0u);
							SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0u);
							simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, lightInfo);
							fbcPosition.Pitch = 0.0;
							fbcPosition.Bank = 0.0;
							fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
							fbcPosition.OnGround = 0u;
							fbcPosition.Airspeed = 0u;
						}
					}
					else
					{
						// Tracking for bearings from 0 to 180 with no pending drift: freeze,
						// re-aim, and check the distance band.
						SetOperation("FREEZE_ALTITUDE_SET", "1", "double", 0u);
						SetOperation("FREEZE_ATTITUDE_SET", "1", "double", 0u);
						SetOperation("FREEZE_LATITUDE_LONGITUDE_SET", "1", "double", 0u);
						double headingOffset;
						// The offset is bearing minus the stored heading, with the same 360 wrap
						// as the placement formulas.
						headingOffset = ((fbcPosition.Heading > 180.0 && fbcPosition.Heading < 360.0 && bearingToTarget < 90.0) ? (360.0 + bearingToTarget - fbcPosition.Heading) : ((bearingToTarget >= 90.0) ? ((fbcPosition.Heading - bearingToTarget) * -1.0) : (bearingToTarget - fbcPosition.Heading)));
						RecordFlightInfo.RecordFlightInfoStructFBCLight lightInfo = new RecordFlightInfo.RecordFlightInfoStructFBCLight
						{
							pitch = fbcPosition.Pitch,
							heading = fbcPosition.Heading,
							bank = fbcPosition.Bank
						};
						double distance = RecordFlightInfo.CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
						// Leaving the band here sets fbcDriftPendingPositiveBearing, the flag checked in the
						// non-negative bearing branch.
						if (distance > maxDistance || distance < minDistance)
						{
							fbcDriftPendingPositiveBearing = true;
						}
						distance *= 1000.0;
						// The pitch follows the same atan slope as in the negative branch, using
						// the stored altitude against the current altitudeFeet.
						double pitchAngle = Math.Atan((fbcPosition.Altitude - altitudeFeet) / distance);
						pitchAngle = RecordFlightInfo.ToDegrees(pitchAngle);
						if (lastFbcHeading != headingOffset)
						{
							if (ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("787"))
							{
								simConnect.CameraSetRelative6DOF(30f, 5f, 8f, (float)pitchAngle / 2f, 3.40282347E+38f, (float)headingOffset);
							}
							else
							{
								simConnect.CameraSetRelative6DOF(8f, 5f, 8f, (float)pitchAngle / 2f, 3.40282347E+38f, (float)headingOffset);
							}
						}
						lastFbcHeading = headingOffset;
						// Same one-shot attitude write as in the negative tracking branch.
						if (fbcPoseSendPending)
						{
							simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFBCLight, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, lightInfo);
							fbcPoseSendPending = false;
						}
					}
				}
				else if (IDFBC != 99999)
				{
					// chaseAircraftRequested records whether a chase aircraft was requested. It chooses
					// between the full camera set, which includes position, and the rotation-only
					// set.
					if (IDFBC == 99998)
					{
						chaseAircraftRequested = true;
					}
					else
					{
						chaseAircraftRequested = false;
					}
					// The camera path always sets ID to 0, whatever IDFBC holds.
					ID = 0u;
					double bearingToTarget;
					// Bearings above -1 take the first branch below, and those at or below -1 take
					// the two later ones.
					bearingToTarget = RecordFlightInfo.CalculateBearing(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
					Console.WriteLine(bearingToTarget.ToString());
					RecordFlightInfo.RecordFlightInfoStructFBC flightInfo = default(RecordFlightInfo.RecordFlightInfoStructFBC);
					if (!(bearingToTarget <= -1.0))
					{
						// Placement happens when the bearing is above 180 or when a positive drift
						// is pending, for example one set by camera setup.
						if (bearingToTarget < -1.0 || bearingToTarget > 180.0 || fbcDriftPendingPositiveBearing)
						{
							fbcDriftPendingNegativeBearing = false;
							fbcDriftPendingPositiveBearing = false;
							double newLatitude;
							double newLongitude;
							// The angle is not normalised here, unlike the negative-bearing
							// placement further down.
							RecordFlightInfo.CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, minDistance, targetHeading + bearingOffset, out newLatitude, out newLongitude);
							double distance = RecordFlightInfo.CalculateDistance(newLatitude, newLongitude, targetLatitude, targetLongitude);
							distance *= 1000.0;
							double pitchAngle = 0.0;
							if (flightInfo.altitude != 0.0)
							{
								pitchAngle = Math.Atan((flightInfo.altitude - altitudeFeet) / distance);
							}
							pitchAngle = RecordFlightInfo.ToDegrees(pitchAngle);
							// forcePlacement forces one full placement even when the coordinates
							// did not change. It is cleared once that placement is done.
							if (fbcPosition.Longitude != newLongitude || fbcPosition.Latitude != newLatitude || forcePlacement)
							{
								flightInfo.altitude = altitudeFeet;
								flightInfo.latitude = newLatitude;
								flightInfo.longitude = newLongitude;
								flightInfo.pitch = 0.0;
								flightInfo.bank = 0.0;
								flightInfo.heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
								Console.WriteLine(flightInfo.heading.ToString());
								double headingOffset;
								// This gives the same result as the other non-negative formulas:
								// bearing minus heading, plus 360 when the heading is in (180,
								// 360) and the bearing is under 90.
								headingOffset = ((!(bearingOffset > 0.0)) ? ((!(flightInfo.heading > 180.0) || !(flightInfo.heading < 360.0) || !(bearingToTarget < 90.0)) ? ((bearingToTarget < 90.0) ? ((flightInfo.heading - bearingToTarget) * -1.0) : (bearingToTarget - flightInfo.heading)) : (360.0 + bearingToTarget - flightInfo.heading)) : ((!(flightInfo.heading > 180.0) || !(flightInfo.heading < 360.0) || !(bearingToTarget < 90.0)) ? ((bearingToTarget < 90.0) ? ((flightInfo.heading - bearingToTarget) * -1.0) : (bearingToTarget - flightInfo.heading)) : (360.0 + bearingToTarget - flightInfo.heading)));
								flightInfo.pitch = pitchAngle / 2.0;
								// The stored heading from the previous placement is read before
								// fbcPosition is overwritten below, so moving those writes above
								// this line would change the camera heading.
								flightInfo.heading = fbcPosition.Heading + headingOffset;
								// The full camera write fills in position (latitude, longitude,
								// cameraAltitude), rotation and field of view and passes 3u; the
								// rotation-only writes pass 2u and leave Position at its default.
								SIMCONNECT_DATA_CAMERA camera = default(SIMCONNECT_DATA_CAMERA);
								camera.Position.x = flightInfo.latitude;
								camera.Position.y = flightInfo.longitude;
								camera.Position.z = cameraAltitude;
								camera.Pbh.Pitch = (float)flightInfo.pitch;
								camera.Pbh.Bank = (float)flightInfo.bank;
								camera.Pbh.Heading = (float)flightInfo.heading;
								camera.Fov = fov;
								camera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
								camera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
								simConnect.CameraSet(camera, 3u);
								fbcPosition.Altitude = flightInfo.altitude;
								fbcPosition.Latitude = flightInfo.latitude;
								fbcPosition.Longitude = flightInfo.longitude;
								fbcPosition.Pitch = 0.0;
								fbcPosition.Bank = 0.0;
								fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
								fbcPosition.OnGround = 0u;
								fbcPosition.Airspeed = 0u;
								// Setting the last-sent values to -1 makes the next rotation-only
								// check see a change, so a rotation write follows any full set
								// unless the new values are exactly -1.
								lastSentBank = -1.0;
								lastSentHeading = -1.0;
								lastSentPitch = -1.0;
								if (forcePlacement)
								{
									forcePlacement = false;
								}
							}
							else
							{
								// The coordinates are unchanged, so only a rotation write is made:
								// pitch and bank 0, heading targetHeading plus 90.
								RecordFlightInfo.RecordFlightInfoStructFBCLight lightInfo = new RecordFlightInfo.RecordFlightInfoStructFBCLight
								{
									pitch = 0.0,
									bank = 0.0,
									heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0)
								};
								SIMCONNECT_DATA_CAMERA camera = default(SIMCONNECT_DATA_CAMERA);
								// The stored values are compared with the float-converted new
								// ones, and the write happens only if at least one differs; each
								// sent value is recorded as it is set.
								if (lastSentPitch != (float)lightInfo.pitch || lastSentBank != (float)lightInfo.bank || lastSentHeading != (float)lightInfo.heading)
								{
									camera.Pbh.Pitch = (float)lightInfo.pitch;
									lastSentPitch = camera.Pbh.Pitch;
									camera.Pbh.Bank = (float)lightInfo.bank;
									lastSentBank = camera.Pbh.Bank;
									camera.Pbh.Heading = (float)lightInfo.heading;
									lastSentHeading = camera.Pbh.Heading;
									camera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
									camera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
									camera.Fov = fov;
									simConnect.CameraSet(camera, 2u);
								}
								fbcPosition.Pitch = 0.0;
								fbcPosition.Bank = 0.0;
								fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
								fbcPosition.OnGround = 0u;
								fbcPosition.Airspeed = 0u;
							}
						}
						else
						{
							// Tracking without placement: the camera is aimed from the stored spot
							// using the current bearing.
							double headingOffset;
							headingOffset = ((fbcPosition.Heading > 180.0 && fbcPosition.Heading < 360.0 && bearingToTarget < 90.0) ? (360.0 + bearingToTarget - fbcPosition.Heading) : ((bearingToTarget >= 90.0) ? ((fbcPosition.Heading - bearingToTarget) * -1.0) : (bearingToTarget - fbcPosition.Heading)));
							double distance = RecordFlightInfo.CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
							// Only going beyond maxDistance sets the drift flag here; being closer
							// than minDistance does not.
							if (distance > maxDistance)
							{
								fbcDriftPendingPositiveBearing = true;
							}
							distance *= 1000.0;
							double pitchAngle = Math.Atan((fbcPosition.Altitude - altitudeFeet) / distance);
							pitchAngle = RecordFlightInfo.ToDegrees(pitchAngle);
							// When a chase aircraft was requested, the full camera set, including
							// position, is resent on every call with no change check, and the
							// last-sent values are reset.
							if (chaseAircraftRequested)
							{
								flightInfo.latitude = fbcPosition.Latitude;
								flightInfo.longitude = fbcPosition.Longitude;
								flightInfo.altitude = fbcPosition.Altitude;
								flightInfo.pitch = pitchAngle / 2.0;
								flightInfo.heading = fbcPosition.Heading + headingOffset;
								flightInfo.bank = fbcPosition.Bank;
								SIMCONNECT_DATA_CAMERA camera = default(SIMCONNECT_DATA_CAMERA);
								camera.Position.x = flightInfo.latitude;
								camera.Position.y = flightInfo.longitude;
								camera.Position.z = cameraAltitude;
								camera.Pbh.Pitch = (float)flightInfo.pitch;
								camera.Pbh.Bank = (float)flightInfo.bank;
								camera.Pbh.Heading = (float)flightInfo.heading;
								camera.Fov = fov;
								camera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
								camera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
								simConnect.CameraSet(camera, 3u);
								lastSentBank = -1.0;
								lastSentHeading = -1.0;
								lastSentPitch = -1.0;
							}
							else
							{
								// Otherwise only rotation is sent, and only when it differs from
								// the last values sent.
								RecordFlightInfo.RecordFlightInfoStructFBCLight lightInfo = new RecordFlightInfo.RecordFlightInfoStructFBCLight
								{
									pitch = pitchAngle / 2.0,
									heading = fbcPosition.Heading + headingOffset,
									bank = fbcPosition.Bank
								};
								SIMCONNECT_DATA_CAMERA camera = default(SIMCONNECT_DATA_CAMERA);
								if (lastSentPitch != (float)lightInfo.pitch || lastSentBank != (float)lightInfo.bank || lastSentHeading != (float)lightInfo.heading)
								{
									camera.Pbh.Pitch = (float)lightInfo.pitch;
									lastSentPitch = camera.Pbh.Pitch;
									camera.Pbh.Bank = (float)lightInfo.bank;
									lastSentBank = camera.Pbh.Bank;
									camera.Pbh.Heading = (float)lightInfo.heading;
									lastSentHeading = camera.Pbh.Heading;
									camera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
									camera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
									camera.Fov = fov;
									simConnect.CameraSet(camera, 2u);
								}
							}
						}
					}
					else if ((360.0 + bearingToTarget >= 180.0 || 360.0 + bearingToTarget <= 0.0) && !fbcDriftPendingNegativeBearing)
					{
						// The offset is (360 + bearing) minus the stored heading.
						double headingOffset = ((360.0 + bearingToTarget < 270.0) ? ((fbcPosition.Heading - (360.0 + bearingToTarget)) * -1.0) : (360.0 + bearingToTarget - fbcPosition.Heading));
						if (!chaseAircraftRequested)
						{
							RecordFlightInfo.RecordFlightInfoStructFBCLight lightInfo = new RecordFlightInfo.RecordFlightInfoStructFBCLight
							{
								pitch = fbcPosition.Pitch,
								heading = fbcPosition.Heading,
								bank = fbcPosition.Bank
							};
							double distance = RecordFlightInfo.CalculateDistance(fbcPosition.Latitude, fbcPosition.Longitude, targetLatitude, targetLongitude);
							// The band here has a 0.5 margin on both ends; e.g. with minDistance 1
							// and maxDistance 3, the flag is set only below 0.5 or above 3.5.
							if (distance > maxDistance + 0.5 || distance + 0.5 < minDistance)
							{
								fbcDriftPendingNegativeBearing = true;
							}
							distance *= 1000.0;
							double pitchAngle = Math.Atan((fbcPosition.Altitude - altitudeFeet) / distance);
							pitchAngle = RecordFlightInfo.ToDegrees(pitchAngle);
							// The initial values copied from fbcPosition are replaced by the
							// computed pitch, the aimed heading and the stored bank before the
							// change check.
							lightInfo.pitch = pitchAngle / 2.0;
							lightInfo.heading = fbcPosition.Heading + headingOffset;
							lightInfo.bank = fbcPosition.Bank;
							SIMCONNECT_DATA_CAMERA camera = default(SIMCONNECT_DATA_CAMERA);
							if (lastSentPitch != (float)lightInfo.pitch || lastSentBank != (float)lightInfo.bank || lastSentHeading != (float)lightInfo.heading)
							{
								camera.Pbh.Pitch = (float)lightInfo.pitch;
								lastSentPitch = camera.Pbh.Pitch;
								camera.Pbh.Bank = (float)lightInfo.bank;
								lastSentBank = camera.Pbh.Bank;
								camera.Pbh.Heading = (float)lightInfo.heading;
								lastSentHeading = camera.Pbh.Heading;
								camera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
								camera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
								camera.Fov = fov;
								simConnect.CameraSet(camera, 2u);
							}
						}
						else
						{
							// The stored pose is copied first so that distance and pitch come from
							// the stored altitude; the altitude is then switched to cameraAltitude
							// for the camera position.
							flightInfo.latitude = fbcPosition.Latitude;
							flightInfo.longitude = fbcPosition.Longitude;
							flightInfo.altitude = fbcPosition.Altitude;
							flightInfo.pitch = fbcPosition.Pitch;
							flightInfo.heading = fbcPosition.Heading;
							flightInfo.bank = fbcPosition.Bank;
							double distance = RecordFlightInfo.CalculateDistance(flightInfo.latitude, flightInfo.longitude, targetLatitude, targetLongitude);
							if (distance > maxDistance + 0.5 || distance + 0.5 < minDistance)
							{
								fbcDriftPendingNegativeBearing = true;
							}
							distance *= 1000.0;
							double pitchAngle = Math.Atan((flightInfo.altitude - altitudeFeet) / distance);
							pitchAngle = RecordFlightInfo.ToDegrees(pitchAngle);
							flightInfo.latitude = fbcPosition.Latitude;
							flightInfo.longitude = fbcPosition.Longitude;
							flightInfo.altitude = cameraAltitude;
							flightInfo.pitch = pitchAngle / 2.0;
							flightInfo.heading = fbcPosition.Heading + headingOffset;
							flightInfo.bank = fbcPosition.Bank;
							SIMCONNECT_DATA_CAMERA camera = default(SIMCONNECT_DATA_CAMERA);
							camera.Position.x = flightInfo.latitude;
							camera.Position.y = flightInfo.longitude;
							camera.Position.z = flightInfo.altitude;
							camera.Pbh.Pitch = (float)flightInfo.pitch;
							camera.Pbh.Bank = (float)flightInfo.bank;
							camera.Pbh.Heading = (float)flightInfo.heading;
							camera.Fov = fov;
							camera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
							camera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
							simConnect.CameraSet(camera, 3u);
							lastSentBank = -1.0;
							lastSentHeading = -1.0;
							lastSentPitch = -1.0;
						}
					}
					else
					{
						// Placement for bearings at or below -1 that fail the tracking test, or
						// that have a pending negative drift; both flags are cleared.
						fbcDriftPendingNegativeBearing = false;
						fbcDriftPendingPositiveBearing = false;
						double newLatitude;
						double newLongitude;
						// The angle is normalised here before the spot is computed.
						RecordFlightInfo.CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, minDistance, RecordFlightInfo.NormalizeAngle(targetHeading + bearingOffset), out newLatitude, out newLongitude);
						double distance = RecordFlightInfo.CalculateDistance(newLatitude, newLongitude, targetLatitude, targetLongitude);
						distance *= 1000.0;
						double pitchAngle = 0.0;
						if (flightInfo.altitude != 0.0)
						{
							pitchAngle = Math.Atan((flightInfo.altitude - altitudeFeet) / distance);
						}
						pitchAngle = RecordFlightInfo.ToDegrees(pitchAngle);
						if (fbcPosition.Longitude != newLongitude || fbcPosition.Latitude != newLatitude || forcePlacement)
						{
							flightInfo.altitude = altitudeFeet;
							flightInfo.latitude = newLatitude;
							flightInfo.longitude = newLongitude;
							flightInfo.pitch = 0.0;
							flightInfo.bank = 0.0;
							flightInfo.heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
							Console.WriteLine(flightInfo.heading.ToString());
							// Same (360 + bearing) minus heading rule, negated for a positive
							// bearingOffset; e.g. bearing -200 and heading 100 give 160 - 100 =
							// 60, or -60.
							double headingOffset = ((360.0 + bearingToTarget < 270.0) ? ((flightInfo.heading - (360.0 + bearingToTarget)) * -1.0) : (360.0 + bearingToTarget - flightInfo.heading));
							if (bearingOffset > 0.0)
							{
								headingOffset *= -1.0;
							}
							flightInfo.pitch = pitchAngle / 2.0;
							// As in the other placement, the stored heading is read before
							// fbcPosition is updated below.
							flightInfo.heading = fbcPosition.Heading + headingOffset;
							SIMCONNECT_DATA_CAMERA camera = default(SIMCONNECT_DATA_CAMERA);
							camera.Position.x = flightInfo.latitude;
							camera.Position.y = flightInfo.longitude;
							camera.Position.z = cameraAltitude;
							camera.Pbh.Pitch = (float)flightInfo.pitch;
							camera.Pbh.Bank = (float)flightInfo.bank;
							camera.Pbh.Heading = (float)flightInfo.heading;
							camera.Fov = fov;
							camera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
							camera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
							simConnect.CameraSet(camera, 3u);
							fbcPosition.Altitude = flightInfo.altitude;
							fbcPosition.Latitude = flightInfo.latitude;
							fbcPosition.Longitude = flightInfo.longitude;
							fbcPosition.Pitch = 0.0;
							fbcPosition.Bank = 0.0;
							fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
							fbcPosition.OnGround = 0u;
							fbcPosition.Airspeed = 0u;
							lastSentBank = -1.0;
							lastSentHeading = -1.0;
							lastSentPitch = -1.0;
							if (forcePlacement)
							{
								forcePlacement = false;
							}
						}
						else
						{
							// The spot is unchanged, so only rotation is sent, and only when it
							// differs from the last values sent.
							RecordFlightInfo.RecordFlightInfoStructFBCLight lightInfo = new RecordFlightInfo.RecordFlightInfoStructFBCLight
							{
								pitch = 0.0,
								bank = 0.0
							};
							lightInfo.heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
							Console.WriteLine(lightInfo.heading.ToString());
							double headingOffset = ((360.0 + bearingToTarget < 270.0) ? ((lightInfo.heading - (360.0 + bearingToTarget)) * -1.0) : (360.0 + bearingToTarget - lightInfo.heading));
							if (bearingOffset > 0.0)
							{
								headingOffset *= -1.0;
							}
							lightInfo.pitch = pitchAngle / 2.0;
							lightInfo.heading = fbcPosition.Heading + headingOffset;
							SIMCONNECT_DATA_CAMERA camera = default(SIMCONNECT_DATA_CAMERA);
							if (lastSentPitch != (float)lightInfo.pitch || lastSentBank != (float)lightInfo.bank || lastSentHeading != (float)lightInfo.heading)
							{
								camera.Pbh.Pitch = (float)lightInfo.pitch;
								lastSentPitch = camera.Pbh.Pitch;
								camera.Pbh.Bank = (float)lightInfo.bank;
								lastSentBank = camera.Pbh.Bank;
								camera.Pbh.Heading = (float)lightInfo.heading;
								lastSentHeading = camera.Pbh.Heading;
								camera.PositionReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
								camera.RotationReferential = SIMCONNECT_POSITION_REFERENTIAL.POSITION_AND_SPEED;
								camera.Fov = fov;
								simConnect.CameraSet(camera, 2u);
							}
							// The stored latitude and longitude are set to the computed spot even
							// in this rotation-only case.
							fbcPosition.Pitch = 0.0;
							fbcPosition.Bank = 0.0;
							fbcPosition.Latitude = newLatitude;
							fbcPosition.Longitude = newLongitude;
							fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
							fbcPosition.OnGround = 0u;
							fbcPosition.Airspeed = 0u;
						}
					}
				}
				else
				{
					if (IDFBC != 99998)
					{
						// Camera-path setup stores the start spot without touching the camera; the
						// next call does the first placement.
						double newLatitude;
						double newLongitude;
						RecordFlightInfo.CalculateCoordsFromBearingAndDistance(targetLatitude, targetLongitude, minDistance, targetHeading + bearingOffset, out newLatitude, out newLongitude);
						fbcPosition.Altitude = altitudeFeet;
						fbcPosition.Latitude = newLatitude;
						fbcPosition.Longitude = newLongitude;
						fbcPosition.Pitch = 0.0;
						fbcPosition.Bank = 0.0;
						fbcPosition.Heading = RecordFlightInfo.NormalizeAngle(targetHeading + 90.0);
						fbcPosition.OnGround = 0u;
						fbcPosition.Airspeed = 0u;
						// IDFBC ends at 79, so later calls take the camera path with
						// chaseAircraftRequested false. Setting both flags forces placement on the
						// next call: non-negative bearings meet the positive flag, and negative
						// ones fail the tracking test and fall into placement.
						IDFBC = 99998u;
						IDFBC = 79u;
						fbcDriftPendingPositiveBearing = true;
						fbcDriftPendingNegativeBearing = true;
					}
				}
			}
		}
	}
}
