/*
 * Fills gaps in a flight recording keyed by DateTime, thins the playback list, and supplies
 * spherical-earth geometry helpers. AMP inserts linearly interpolated samples between two recorded
 * entries in a Hashtable, then replaces the later entry with one more interpolated point. It
 * leaves that point's time in the a1ToFind field, so the next call starts from it instead of from
 * the entry it is given. RemovePoints drains tableFlightInfoClonePerf, passes every Nth key to
 * RemoveItemToPlay, then rebuilds sortedHash, tableFlightInfoClone, tableFlightInfoClonePerf and
 * tableFlightInitCount from flightinfoHash.tableFlightInfo._hashTable. GetNextPoint reads the head
 * of that rebuilt list. The static helpers keep no state and take and return angles in degrees.
 */
namespace SimEnvConnEngine
{
	using System;
	using System.Collections;
	using System.Xml.Serialization;

	public partial class RecordFlightInfo
	{
		/// <summary>
		/// Returns false, changing nothing in hashClone, when a1 is later than b1; otherwise it
		/// adds about addedSamples points after a1 and returns true. Latitude, longitude, altitude
		/// and ground altitude move by the caller's totals (Lat_to_Travel, Long_to_Travel,
		/// Alt_to_Reach, Alt_to_ReachGround) scaled by 1/addedSamples. Every other interpolated
		/// field moves by its b1 minus a1 difference. addedSamples must be positive: at zero the
		/// increment is infinite and the loop is skipped.
		/// </summary>
		public bool AMP(DictionaryEntry a1, DictionaryEntry b1, Hashtable hashClone, double addedSamples, double targettimeSlice, DictionaryEntry oneSecEntry, double Lat_to_Travel, double Long_to_Travel, TimeSpan Time_to_Travel, double Alt_to_ReachGround, double Alt_to_Reach)
        {

			// A time left in a1ToFind by an earlier call overrides the a1 argument with the entry
			// stored under that key, so chained calls continue from the replacement point. If no
			// key matches, a1 stays as passed.
			if (a1ToFind != DateTime.MinValue)
			{
				foreach (DictionaryEntry nn in hashClone)
				{
					// Equals on boxed DateTime keys compares tick values, so only an exact time
					// match replaces a1.
					if(nn.Key.Equals(a1ToFind) == true)
                    {
						a1 = new DictionaryEntry(nn.Key, nn.Value);
						break;
					}
				}

			}


			// Equal times are allowed: the diffs are then taken between two entries with the same
			// key.
			if ((DateTime)a1.Key <= (DateTime)b1.Key)
			{
				DateTime t1 = (DateTime)a1.Key;
				DateTime t2 = (DateTime)b1.Key;

				double timeDiff = (t2 - t1).TotalMilliseconds;
				// Differences are taken once from the original endpoints, before a1 is advanced in
				// the loop. Heading is a plain subtraction, so 350 to 10 gives -340, not +20.
				double Pitch_original_diff = ((RecordFlightInfoStruct)b1.Value).pitch - ((RecordFlightInfoStruct)a1.Value).pitch;
				double Heading_original_diff = ((RecordFlightInfoStruct)b1.Value).heading - ((RecordFlightInfoStruct)a1.Value).heading;
				double Bank_original_diff = ((RecordFlightInfoStruct)b1.Value).bank - ((RecordFlightInfoStruct)a1.Value).bank;


				double YOKEYPOSITION_original_diff = ((RecordFlightInfoStruct)b1.Value).YOKEYPOSITION - ((RecordFlightInfoStruct)a1.Value).YOKEYPOSITION;
				double YOKEXPOSITION_original_diff = ((RecordFlightInfoStruct)b1.Value).YOKEXPOSITION - ((RecordFlightInfoStruct)a1.Value).YOKEXPOSITION;
				double RUDDERPEDALPOSITION_original_diff = ((RecordFlightInfoStruct)b1.Value).RUDDERPEDALPOSITION - ((RecordFlightInfoStruct)a1.Value).RUDDERPEDALPOSITION;
				double RUDDERPOSITION_original_diff = ((RecordFlightInfoStruct)b1.Value).RUDDERPOSITION - ((RecordFlightInfoStruct)a1.Value).RUDDERPOSITION;
				double ELEVATORPOSITION_original_diff = ((RecordFlightInfoStruct)b1.Value).ELEVATORPOSITION - ((RecordFlightInfoStruct)a1.Value).ELEVATORPOSITION;
				double AILERONPOSITION_original_diff = ((RecordFlightInfoStruct)b1.Value).AILERONPOSITION - ((RecordFlightInfoStruct)a1.Value).AILERONPOSITION;
				double ELEVTRIMPOSITION_original_diff = ((RecordFlightInfoStruct)b1.Value).ELEVTRIMPOSITION - ((RecordFlightInfoStruct)a1.Value).ELEVTRIMPOSITION;
				double spoilerLevPercent_original_diff = ((RecordFlightInfoStruct)b1.Value).spoilerLevPercent - ((RecordFlightInfoStruct)a1.Value).spoilerLevPercent;
				double throttleLevPos1_original_diff = ((RecordFlightInfoStruct)b1.Value).throttleLevPos1 - ((RecordFlightInfoStruct)a1.Value).throttleLevPos1;
				double throttleLevPos2_original_diff = ((RecordFlightInfoStruct)b1.Value).throttleLevPos2 - ((RecordFlightInfoStruct)a1.Value).throttleLevPos2;
				double throttleLevPos3_original_diff = ((RecordFlightInfoStruct)b1.Value).throttleLevPos3 - ((RecordFlightInfoStruct)a1.Value).throttleLevPos3;
				double throttleLevPos4_original_diff = ((RecordFlightInfoStruct)b1.Value).throttleLevPos4 - ((RecordFlightInfoStruct)a1.Value).throttleLevPos4;
				
				double airspeedind_original_diff = ((RecordFlightInfoStruct)b1.Value).airspeedind - ((RecordFlightInfoStruct)a1.Value).airspeedind;
				double velocityBodyZ_original_diff = ((RecordFlightInfoStruct)b1.Value).velocityBodyZ - ((RecordFlightInfoStruct)a1.Value).velocityBodyZ;
				double velocityBodyX_original_diff = ((RecordFlightInfoStruct)b1.Value).velocityBodyX - ((RecordFlightInfoStruct)a1.Value).velocityBodyX;
				double velocityBodyY_original_diff = ((RecordFlightInfoStruct)b1.Value).velocityBodyY - ((RecordFlightInfoStruct)a1.Value).velocityBodyY;

				double velocityWorldZ_original_diff = ((RecordFlightInfoStruct)b1.Value).velocityWorldZ - ((RecordFlightInfoStruct)a1.Value).velocityWorldZ;
				double velocityWorldX_original_diff = ((RecordFlightInfoStruct)b1.Value).velocityWorldX - ((RecordFlightInfoStruct)a1.Value).velocityWorldX;
				double velocityWorldY_original_diff = ((RecordFlightInfoStruct)b1.Value).velocityWorldY - ((RecordFlightInfoStruct)a1.Value).velocityWorldY;
				double accelerationWorldZ_original_diff = ((RecordFlightInfoStruct)b1.Value).accelerationWorldZ - ((RecordFlightInfoStruct)a1.Value).accelerationWorldZ;
				double accelerationWorldX_original_diff = ((RecordFlightInfoStruct)b1.Value).accelerationWorldX - ((RecordFlightInfoStruct)a1.Value).accelerationWorldX;
				double accelerationWorldY_original_diff = ((RecordFlightInfoStruct)b1.Value).accelerationWorldY - ((RecordFlightInfoStruct)a1.Value).accelerationWorldY;
				double accelerationBodyZ_original_diff = ((RecordFlightInfoStruct)b1.Value).accelerationBodyZ - ((RecordFlightInfoStruct)a1.Value).accelerationBodyZ;
				double accelerationBodyX_original_diff = ((RecordFlightInfoStruct)b1.Value).accelerationBodyX - ((RecordFlightInfoStruct)a1.Value).accelerationBodyX;
				double accelerationBodyY_original_diff = ((RecordFlightInfoStruct)b1.Value).accelerationBodyY - ((RecordFlightInfoStruct)a1.Value).accelerationBodyY;
				double rotVelBodyZ_original_diff = ((RecordFlightInfoStruct)b1.Value).rotVelBodyZ - ((RecordFlightInfoStruct)a1.Value).rotVelBodyZ;
				double rotVelBodyX_original_diff = ((RecordFlightInfoStruct)b1.Value).rotVelBodyX - ((RecordFlightInfoStruct)a1.Value).rotVelBodyX;
				double rotVelBodyY_original_diff = ((RecordFlightInfoStruct)b1.Value).rotVelBodyY - ((RecordFlightInfoStruct)a1.Value).rotVelBodyY;
				double truespeed_original_diff = ((RecordFlightInfoStruct)b1.Value).truespeed - ((RecordFlightInfoStruct)a1.Value).truespeed;
				double verticalspeed_original_diff = ((RecordFlightInfoStruct)b1.Value).verticalspeed - ((RecordFlightInfoStruct)a1.Value).verticalspeed;
				double deltaheading_original_diff = ((RecordFlightInfoStruct)b1.Value).deltaheading - ((RecordFlightInfoStruct)a1.Value).deltaheading;
				double truespeedcalibrate_original_diff = ((RecordFlightInfoStruct)b1.Value).truespeedcalibrate - ((RecordFlightInfoStruct)a1.Value).truespeedcalibrate;
				double rotAccBodyZ_original_diff = ((RecordFlightInfoStruct)b1.Value).rotAccBodyZ - ((RecordFlightInfoStruct)a1.Value).rotAccBodyZ;
				double rotAccBodyX_original_diff = ((RecordFlightInfoStruct)b1.Value).rotAccBodyX - ((RecordFlightInfoStruct)a1.Value).rotAccBodyX;
				double rotAccBodyY_original_diff = ((RecordFlightInfoStruct)b1.Value).rotAccBodyY - ((RecordFlightInfoStruct)a1.Value).rotAccBodyY;
				double flapsPerc_original_diff = ((RecordFlightInfoStruct)b1.Value).flapsPerc - ((RecordFlightInfoStruct)a1.Value).flapsPerc;

				// With addedSamples 4, increment is 0.25, so four steps cover the full b1 minus a1
				// difference.
				double increment = 1.0 / addedSamples;

				// The double bound runs the body ceil(addedSamples) times, so 2.5 gives 3 steps.
				// Each step adds increment times diff to the previous generated point. Pitch from
				// 2 to 6 with 4 samples yields 3, 4, 5 and 6.
				for (int i = 0; i < addedSamples; i++)
				{
					// Cleared on every step so that, if b1 is then not found, no stale redirect
					// survives into the next call.
					a1ToFind = DateTime.MinValue;

					double lat2 = ((RecordFlightInfoStruct)a1.Value).latitude + (increment * Lat_to_Travel);
					double long2 = ((RecordFlightInfoStruct)a1.Value).longitude + (increment * Long_to_Travel);
					DateTime time_all = ((DateTime)a1.Key);
					// Generated times step by targettimeSlice from a1, not by the a1-to-b1 gap.
					// The k-th point lands at a1's time plus k slices, whatever b1's time is.
					DateTime time2 = time_all.AddMilliseconds(targettimeSlice);


					// Position and altitude use the caller-supplied totals rather than endpoint
					// differences, so they move by the same amount each step.
					double altitude_inNew = ((RecordFlightInfoStruct)a1.Value).altitude + (increment * Alt_to_Reach);
					double altitude_inNewGround = ((RecordFlightInfoStruct)a1.Value).groundAltitude + (increment * Alt_to_ReachGround);
					double pitch_inNew = ((RecordFlightInfoStruct)a1.Value).pitch + (increment * Pitch_original_diff);
					double heading_inNew = ((RecordFlightInfoStruct)a1.Value).heading + (increment * Heading_original_diff);
					double bank_inNew = ((RecordFlightInfoStruct)a1.Value).bank + (increment * Bank_original_diff);


					double YOKEYPOSITION_new = ((RecordFlightInfoStruct)a1.Value).YOKEYPOSITION + (increment * YOKEYPOSITION_original_diff);
					double YOKEXPOSITION_new = ((RecordFlightInfoStruct)a1.Value).YOKEXPOSITION + (increment * YOKEXPOSITION_original_diff);
					double RUDDERPEDALPOSITION_new = ((RecordFlightInfoStruct)a1.Value).RUDDERPEDALPOSITION + (increment * RUDDERPEDALPOSITION_original_diff);
					double RUDDERPOSITION_new = ((RecordFlightInfoStruct)a1.Value).RUDDERPOSITION + (increment * RUDDERPOSITION_original_diff);
					double ELEVATORPOSITION_new = ((RecordFlightInfoStruct)a1.Value).ELEVATORPOSITION + (increment * ELEVATORPOSITION_original_diff);

					double AILERONPOSITION_new = ((RecordFlightInfoStruct)a1.Value).AILERONPOSITION + (increment * AILERONPOSITION_original_diff);
					double ELEVTRIMPOSITION_new = ((RecordFlightInfoStruct)a1.Value).ELEVTRIMPOSITION + (increment * ELEVTRIMPOSITION_original_diff);
					double spoilerLevPercent_new = ((RecordFlightInfoStruct)a1.Value).spoilerLevPercent + (increment * spoilerLevPercent_original_diff);
					double throttleLevPos1_new = ((RecordFlightInfoStruct)a1.Value).throttleLevPos1 + (increment * throttleLevPos1_original_diff);
					double throttleLevPos2_new = ((RecordFlightInfoStruct)a1.Value).throttleLevPos2 + (increment * throttleLevPos2_original_diff);
					double throttleLevPos3_new = ((RecordFlightInfoStruct)a1.Value).throttleLevPos3 + (increment * throttleLevPos3_original_diff);
					double throttleLevPos4_new = ((RecordFlightInfoStruct)a1.Value).throttleLevPos4 + (increment * throttleLevPos4_original_diff);

					double airspeedind_new = ((RecordFlightInfoStruct)a1.Value).airspeedind + (increment * airspeedind_original_diff);
					double velocityBodyZ_new = ((RecordFlightInfoStruct)a1.Value).velocityBodyZ + (increment * velocityBodyZ_original_diff);
					double velocityBodyX_new = ((RecordFlightInfoStruct)a1.Value).velocityBodyX + (increment * velocityBodyX_original_diff);
					double velocityBodyY_new = ((RecordFlightInfoStruct)a1.Value).velocityBodyY + (increment * velocityBodyY_original_diff);

					double velocityWorldZ_new = ((RecordFlightInfoStruct)a1.Value).velocityWorldZ + (increment * velocityWorldZ_original_diff);
					double velocityWorldX_new = ((RecordFlightInfoStruct)a1.Value).velocityWorldX + (increment * velocityWorldX_original_diff);
					double velocityWorldY_new = ((RecordFlightInfoStruct)a1.Value).velocityWorldY + (increment * velocityWorldY_original_diff);
					double accelerationWorldZ_new = ((RecordFlightInfoStruct)a1.Value).accelerationWorldZ + (increment * accelerationWorldZ_original_diff);
					double accelerationWorldX_new = ((RecordFlightInfoStruct)a1.Value).accelerationWorldX + (increment * accelerationWorldX_original_diff);
					double accelerationWorldY_new = ((RecordFlightInfoStruct)a1.Value).accelerationWorldY + (increment * accelerationWorldY_original_diff);
					double accelerationBodyZ_new = ((RecordFlightInfoStruct)a1.Value).accelerationBodyZ + (increment * accelerationBodyZ_original_diff);
					double accelerationBodyX_new = ((RecordFlightInfoStruct)a1.Value).accelerationBodyX + (increment * accelerationBodyX_original_diff);
					double accelerationBodyY_new = ((RecordFlightInfoStruct)a1.Value).accelerationBodyY + (increment * accelerationBodyY_original_diff);
					double rotVelBodyZ_new = ((RecordFlightInfoStruct)a1.Value).rotVelBodyZ + (increment * rotVelBodyZ_original_diff);
					double rotVelBodyX_new = ((RecordFlightInfoStruct)a1.Value).rotVelBodyX + (increment * rotVelBodyX_original_diff);
					double rotVelBodyY_new = ((RecordFlightInfoStruct)a1.Value).rotVelBodyY + (increment * rotVelBodyY_original_diff);
					double truespeed_new = ((RecordFlightInfoStruct)a1.Value).truespeed + (increment * truespeed_original_diff);
					double verticalspeed_new = ((RecordFlightInfoStruct)a1.Value).verticalspeed + (increment * verticalspeed_original_diff);
					double deltaheading_new = ((RecordFlightInfoStruct)a1.Value).deltaheading + (increment * deltaheading_original_diff);
					double truespeedcalibrate_new = ((RecordFlightInfoStruct)a1.Value).truespeedcalibrate + (increment * truespeedcalibrate_original_diff);
					double rotAccBodyZ_new = ((RecordFlightInfoStruct)a1.Value).rotAccBodyZ + (increment * rotAccBodyZ_original_diff);
					double rotAccBodyX_new = ((RecordFlightInfoStruct)a1.Value).rotAccBodyX + (increment * rotAccBodyX_original_diff);
					double rotAccBodyY_new = ((RecordFlightInfoStruct)a1.Value).rotAccBodyY + (increment * rotAccBodyY_original_diff);
					double flapsPerc_new = ((RecordFlightInfoStruct)a1.Value).flapsPerc + (increment * flapsPerc_original_diff);


					RecordFlightInfoStruct zzz;
					// Starting from a1's value means any field not reassigned below carries a1's
					// value into the new point.
					zzz = ((RecordFlightInfoStruct)a1.Value);
					zzz.latitude = lat2;
					zzz.longitude = long2;
					zzz.altitude = altitude_inNew;
					zzz.groundAltitude = altitude_inNewGround;
					zzz.pitch = pitch_inNew;
					zzz.heading = heading_inNew;
					zzz.bank = bank_inNew;

					zzz.YOKEYPOSITION = YOKEYPOSITION_new;
					zzz.YOKEXPOSITION = YOKEXPOSITION_new;
					zzz.RUDDERPEDALPOSITION = RUDDERPEDALPOSITION_new;
					zzz.RUDDERPOSITION = RUDDERPOSITION_new;
					zzz.ELEVATORPOSITION = ELEVATORPOSITION_new;
					zzz.AILERONPOSITION = AILERONPOSITION_new;
					zzz.ELEVTRIMPOSITION = ELEVTRIMPOSITION_new;
					zzz.spoilerLevPercent = spoilerLevPercent_new;
					zzz.throttleLevPos1 = throttleLevPos1_new;
					zzz.throttleLevPos2 = throttleLevPos2_new;
					zzz.throttleLevPos3 = throttleLevPos3_new;
					zzz.throttleLevPos4 = throttleLevPos4_new;
					zzz.airspeedind = airspeedind_new;
					zzz.velocityBodyZ = velocityBodyZ_new;
					zzz.velocityBodyX = velocityBodyX_new;
					zzz.velocityBodyY = velocityBodyY_new;

					zzz.velocityWorldZ = velocityWorldZ_new;
					zzz.velocityWorldX = velocityWorldX_new;
					zzz.velocityWorldY = velocityWorldY_new;
					zzz.accelerationWorldZ = accelerationWorldZ_new;
					zzz.accelerationWorldX = accelerationWorldX_new;
					zzz.accelerationWorldY = accelerationWorldY_new;
					zzz.accelerationBodyZ = accelerationBodyZ_new;
					zzz.accelerationBodyX = accelerationBodyX_new;
					zzz.accelerationBodyY = accelerationBodyY_new;
					zzz.rotVelBodyZ = rotVelBodyZ_new;
					zzz.rotVelBodyX = rotVelBodyX_new;
					zzz.rotVelBodyY = rotVelBodyY_new;
					zzz.truespeed = truespeed_new;
					zzz.verticalspeed = verticalspeed_new;
					zzz.deltaheading = deltaheading_new;
					zzz.truespeedcalibrate = truespeedcalibrate_new;
					zzz.rotAccBodyZ = rotAccBodyZ_new;
					zzz.rotAccBodyX = rotAccBodyX_new;
					zzz.rotAccBodyY = rotAccBodyY_new;

					zzz.verticalspeed = verticalspeed_new;
					zzz.deltaheading = deltaheading_new;
					zzz.flapsPerc = flapsPerc_new;
					// Hashtable.Add throws ArgumentException if time2 is already a key, for
					// example when a step lands exactly on an existing sample's time.
					hashClone.Add(time2, zzz);
					// The new point becomes the base for the next step, which is what makes the
					// steps cumulative.
					a1 = new DictionaryEntry(time2, zzz);
				}
				// A default DictionaryEntry has a null Key, and it stays that way if b1's time is
				// not in hashClone.
				DictionaryEntry d_old = new DictionaryEntry();
				foreach (DictionaryEntry ddd in hashClone)
				{
					if (ddd.Key.Equals((DateTime)b1.Key))
					{
						DictionaryEntry dddff = new DictionaryEntry(ddd.Key, ddd.Value);

						d_old = ddd;
						break;
					}
				}
				// b1 is still present, so it is replaced by a point one increment past the last
				// loop point. Continuing the pitch example, the value is 7, at a1's time plus five
				// slices.
				if (d_old.Key != null)
				{
					double lat2 = ((RecordFlightInfoStruct)a1.Value).latitude + (increment * Lat_to_Travel);
					double long2 = ((RecordFlightInfoStruct)a1.Value).longitude + (increment * Long_to_Travel);
					// Saved so that the next call's lookup at the top picks up this replacement
					// point as its a1.
					a1ToFind = ((DateTime)a1.Key).AddMilliseconds(targettimeSlice);
					DateTime time2 = ((DateTime)a1.Key).AddMilliseconds(targettimeSlice);


					double altitude_inNew = ((RecordFlightInfoStruct)a1.Value).altitude + (increment * Alt_to_Reach);
					double altitude_inNewGround = ((RecordFlightInfoStruct)a1.Value).groundAltitude + (increment * Alt_to_ReachGround);
					double pitch_inNew = ((RecordFlightInfoStruct)a1.Value).pitch + (increment * Pitch_original_diff);
					double heading_inNew = ((RecordFlightInfoStruct)a1.Value).heading + (increment * Heading_original_diff);
					double bank_inNew = ((RecordFlightInfoStruct)a1.Value).bank + (increment * Bank_original_diff);


					double YOKEYPOSITION_new = ((RecordFlightInfoStruct)a1.Value).YOKEYPOSITION + (increment * YOKEYPOSITION_original_diff);
					double YOKEXPOSITION_new = ((RecordFlightInfoStruct)a1.Value).YOKEXPOSITION + (increment * YOKEXPOSITION_original_diff);
					double RUDDERPEDALPOSITION_new = ((RecordFlightInfoStruct)a1.Value).RUDDERPEDALPOSITION + (increment * RUDDERPEDALPOSITION_original_diff);
					double RUDDERPOSITION_new = ((RecordFlightInfoStruct)a1.Value).RUDDERPOSITION + (increment * RUDDERPOSITION_original_diff);
					double ELEVATORPOSITION_new = ((RecordFlightInfoStruct)a1.Value).ELEVATORPOSITION + (increment * ELEVATORPOSITION_original_diff);
					double AILERONPOSITION_new = ((RecordFlightInfoStruct)a1.Value).AILERONPOSITION + (increment * AILERONPOSITION_original_diff);
					double ELEVTRIMPOSITION_new = ((RecordFlightInfoStruct)a1.Value).ELEVTRIMPOSITION + (increment * ELEVTRIMPOSITION_original_diff);
					double spoilerLevPercent_new = ((RecordFlightInfoStruct)a1.Value).spoilerLevPercent + (increment * spoilerLevPercent_original_diff);
					double throttleLevPos1_new = ((RecordFlightInfoStruct)a1.Value).throttleLevPos1 + (increment * throttleLevPos1_original_diff);
					double throttleLevPos2_new = ((RecordFlightInfoStruct)a1.Value).throttleLevPos2 + (increment * throttleLevPos2_original_diff);
					double throttleLevPos3_new = ((RecordFlightInfoStruct)a1.Value).throttleLevPos3 + (increment * throttleLevPos3_original_diff);
					double throttleLevPos4_new = ((RecordFlightInfoStruct)a1.Value).throttleLevPos4 + (increment * throttleLevPos4_original_diff);

					double airspeedind_new = ((RecordFlightInfoStruct)a1.Value).airspeedind + (increment * airspeedind_original_diff);
					double velocityBodyZ_new = ((RecordFlightInfoStruct)a1.Value).velocityBodyZ + (increment * velocityBodyZ_original_diff);
					double velocityBodyX_new = ((RecordFlightInfoStruct)a1.Value).velocityBodyX + (increment * velocityBodyX_original_diff);
					double velocityBodyY_new = ((RecordFlightInfoStruct)a1.Value).velocityBodyY + (increment * velocityBodyY_original_diff);

					double velocityWorldZ_new = ((RecordFlightInfoStruct)a1.Value).velocityWorldZ + (increment * velocityWorldZ_original_diff);
					double velocityWorldX_new = ((RecordFlightInfoStruct)a1.Value).velocityWorldX + (increment * velocityWorldX_original_diff);
					double velocityWorldY_new = ((RecordFlightInfoStruct)a1.Value).velocityWorldY + (increment * velocityWorldY_original_diff);
					double accelerationWorldZ_new = ((RecordFlightInfoStruct)a1.Value).accelerationWorldZ + (increment * accelerationWorldZ_original_diff);
					double accelerationWorldX_new = ((RecordFlightInfoStruct)a1.Value).accelerationWorldX + (increment * accelerationWorldX_original_diff);
					double accelerationWorldY_new = ((RecordFlightInfoStruct)a1.Value).accelerationWorldY + (increment * accelerationWorldY_original_diff);
					double accelerationBodyZ_new = ((RecordFlightInfoStruct)a1.Value).accelerationBodyZ + (increment * accelerationBodyZ_original_diff);
					double accelerationBodyX_new = ((RecordFlightInfoStruct)a1.Value).accelerationBodyX + (increment * accelerationBodyX_original_diff);
					double accelerationBodyY_new = ((RecordFlightInfoStruct)a1.Value).accelerationBodyY + (increment * accelerationBodyY_original_diff);
					double rotVelBodyZ_new = ((RecordFlightInfoStruct)a1.Value).rotVelBodyZ + (increment * rotVelBodyZ_original_diff);
					double rotVelBodyX_new = ((RecordFlightInfoStruct)a1.Value).rotVelBodyX + (increment * rotVelBodyX_original_diff);
					double rotVelBodyY_new = ((RecordFlightInfoStruct)a1.Value).rotVelBodyY + (increment * rotVelBodyY_original_diff);
					double truespeed_new = ((RecordFlightInfoStruct)a1.Value).truespeed + (increment * truespeed_original_diff);
					double verticalspeed_new = ((RecordFlightInfoStruct)a1.Value).verticalspeed + (increment * verticalspeed_original_diff);
					double deltaheading_new = ((RecordFlightInfoStruct)a1.Value).deltaheading + (increment * deltaheading_original_diff);
					double truespeedcalibrate_new = ((RecordFlightInfoStruct)a1.Value).truespeedcalibrate + (increment * truespeedcalibrate_original_diff);
					double rotAccBodyZ_new = ((RecordFlightInfoStruct)a1.Value).rotAccBodyZ + (increment * rotAccBodyZ_original_diff);
					double rotAccBodyX_new = ((RecordFlightInfoStruct)a1.Value).rotAccBodyX + (increment * rotAccBodyX_original_diff);
					double rotAccBodyY_new = ((RecordFlightInfoStruct)a1.Value).rotAccBodyY + (increment * rotAccBodyY_original_diff);
					double flapsPerc_new = ((RecordFlightInfoStruct)a1.Value).flapsPerc + (increment * flapsPerc_original_diff);


					RecordFlightInfoStruct zzz;
					// The template comes from b1 here, not a1, so fields not reassigned below keep
					// b1's values.
					zzz = ((RecordFlightInfoStruct)b1.Value);
					zzz.latitude = lat2;
					zzz.longitude = long2;
					zzz.altitude = altitude_inNew;
					zzz.groundAltitude = altitude_inNewGround;
					zzz.pitch = pitch_inNew;
					zzz.heading = heading_inNew;
					zzz.bank = bank_inNew;

					zzz.YOKEYPOSITION = YOKEYPOSITION_new;
					zzz.YOKEXPOSITION = YOKEXPOSITION_new;
					zzz.RUDDERPEDALPOSITION = RUDDERPEDALPOSITION_new;
					zzz.RUDDERPOSITION = RUDDERPOSITION_new;
					zzz.ELEVATORPOSITION = ELEVATORPOSITION_new;
					zzz.AILERONPOSITION = AILERONPOSITION_new;
					zzz.ELEVTRIMPOSITION = ELEVTRIMPOSITION_new;
					zzz.spoilerLevPercent = spoilerLevPercent_new;
					zzz.throttleLevPos1 = throttleLevPos1_new;
					zzz.throttleLevPos2 = throttleLevPos2_new;
					zzz.throttleLevPos3 = throttleLevPos3_new;
					zzz.throttleLevPos4 = throttleLevPos4_new;
					zzz.airspeedind = airspeedind_new;
					zzz.velocityBodyZ = velocityBodyZ_new;
					zzz.velocityBodyX = velocityBodyX_new;
					zzz.velocityBodyY = velocityBodyY_new;

					zzz.velocityWorldZ = velocityWorldZ_new;
					zzz.velocityWorldX = velocityWorldX_new;
					zzz.velocityWorldY = velocityWorldY_new;
					zzz.accelerationWorldZ = accelerationWorldZ_new;
					zzz.accelerationWorldX = accelerationWorldX_new;
					zzz.accelerationWorldY = accelerationWorldY_new;
					zzz.accelerationBodyZ = accelerationBodyZ_new;
					zzz.accelerationBodyX = accelerationBodyX_new;
					zzz.accelerationBodyY = accelerationBodyY_new;
					zzz.rotVelBodyZ = rotVelBodyZ_new;
					zzz.rotVelBodyX = rotVelBodyX_new;
					zzz.rotVelBodyY = rotVelBodyY_new;
					zzz.truespeed = truespeed_new;
					zzz.verticalspeed = verticalspeed_new;
					zzz.deltaheading = deltaheading_new;
					zzz.truespeedcalibrate = truespeedcalibrate_new;
					zzz.rotAccBodyZ = rotAccBodyZ_new;
					zzz.rotAccBodyX = rotAccBodyX_new;
					zzz.rotAccBodyY = rotAccBodyY_new;

					zzz.verticalspeed = verticalspeed_new;
					zzz.deltaheading = deltaheading_new;
					zzz.flapsPerc = flapsPerc_new;
					// Added before the old key is removed. If time2 equals b1's own time, Add
					// throws because that key is still present.
					hashClone.Add(time2, zzz);
					hashClone.Remove(d_old.Key);
					return true;
				}
				else
                {
					// b1 was not found: the interpolated points stay in hashClone and a1ToFind
					// remains cleared.
					return true;
                }
			}
			else
			{
				// Nothing is added. a1ToFind keeps whatever value it had on entry.
				return false;
			}

		}

		/// <summary>
		/// Walks the current playback list once and calls RemoveItemToPlay for every
		/// addedSamples-th entry. It then rebuilds all derived collections from the underlying
		/// table and always returns true.
		/// </summary>
		public bool RemovePoints(int addedSamples)
		{

			int i = 0;

			// The snapshot keeps the original entries readable by index while the live list is
			// emptied from the front.
			Array tableFlightInfoClonePerf_arr = tableFlightInfoClonePerf.ToArray();

			// The bound comes from the snapshot, so every entry is visited while the list shrinks.
			for (int i_2 = 0; i_2 < tableFlightInfoClonePerf_arr.Length; i_2++)
			{
				i++;
				// Every pass drops the head. By the end of the loop the live list is empty, unless
				// the loop stopped early, and it is replaced below in either case.
				tableFlightInfoClonePerf.RemoveAt(0);
				// i reaches addedSamples on every Nth pass. With 3, snapshot positions 2, 5 and 8
				// are passed on. An addedSamples of zero or less never matches, because i is at
				// least 1 here.
				if (i == addedSamples)
				{

					// i is reset to zero after each match, and the snapshot is read at the current
					// position i_2.
					DictionaryEntry n1 = (DictionaryEntry)tableFlightInfoClonePerf_arr.GetValue(i_2);

					// An entry with a null key stops the walk; the rebuild below still runs.
					if (n1.Key == null)
					{
						break;
					}
					DateTime date1 = (DateTime)n1.Key;
					RemoveItemToPlay(date1);

					i = 0;

				}
				
			}
			// The sorted view, the stack and the list are all regenerated from
			// flightinfoHash.tableFlightInfo._hashTable, ordered by reverseComparer.
			sortedHash = new SortedList(flightinfoHash.tableFlightInfo._hashTable, reverseComparer);
			tableFlightInfoClone = new Stack(sortedHash);
			// Stack(ICollection) pushes in enumeration order and ToArray returns the last pushed
			// first. The list therefore holds the entries in the opposite order to sortedHash.
			tableFlightInfoClonePerf = new ArrayList(tableFlightInfoClone.ToArray());
			// Records the table size after removal alongside the rebuilt list.
			tableFlightInitCount = flightinfoHash.tableFlightInfo._hashTable.Count;
			return true;
		}



		/// <summary>
		/// Returns the head of tableFlightInfoClonePerf without removing it.
		/// </summary>
		public DictionaryEntry GetNextPoint()
		{
			// The whole list is copied to an array just to read index 0. An empty list throws
			// IndexOutOfRangeException.
			return (DictionaryEntry)tableFlightInfoClonePerf.ToArray().GetValue(0);
		}

		/// <summary>
		/// Returns the climb angle in degrees from horizontal distance and height change. Both
		/// arguments must be in the same unit.
		/// </summary>
		public static double CalculatePitch(double distance, double dalt)
		{
			// Distance 100 and dalt 100 give atan(1), which is 45 degrees. Zero or negative
			// distance gives +90 for a climb and -90 otherwise, including when dalt is also zero.
			var pitch_rad = distance > 0
				? Math.Atan(dalt / distance)
				: dalt > 0 ? Math.PI / 2 : -Math.PI / 2;
			var pitch = pitch_rad * 180 / Math.PI;

			return pitch;
		}

		/// <summary>
		/// Initial great-circle course from point 1 to point 2, in degrees from 0 up to but
		/// excluding 360.
		/// </summary>
		public static double CalculateHeading(double lat1, double long1, double lat2, double long2)
		{
			double lat1_rad = lat1 * Math.PI / 180;
			double long1_rad = long1 * Math.PI / 180;
			double lat2_rad = lat2 * Math.PI / 180;
			double long2_rad = long2 * Math.PI / 180;

			// The east-west term is zero when the longitudes match or point 2 is at a pole. The
			// course is then due north if point 2 has the higher latitude, otherwise 180, so
			// identical points also give 180.
			if (Math.Cos(lat2_rad) * Math.Sin(long2_rad - long1_rad) != 0)
			{
				// Adding 360 before the modulo maps atan2's -180..180 into 0..360. From (0,0) to
				// (0,1), atan2(sin 1°, 0) is 90, which is east.
				return (Math.Atan2((Math.Cos(lat2_rad) * Math.Sin(long2_rad - long1_rad)), (Math.Sin(lat2_rad) * Math.Cos(lat1_rad) - Math.Sin(lat1_rad) * Math.Cos(lat2_rad) * Math.Cos(long2_rad - long1_rad))) * 180 / Math.PI + 360) % 360;
			}
			else if (lat2_rad > lat1_rad)
			{
				return 0;
			}
			else
			{
				return 180;
			}





		}
		/// <summary>
		/// 1.609344 is the exact number of kilometres in an international mile.
		/// </summary>
		public static double ToKm(double miles)
		{
			//Source: http://www.metric-conversions.org/length/miles-to-kilometers.htm
			return miles * 1.609344;
		}

		/// <summary>
		/// Inverse of ToKm, using the same factor.
		/// </summary>
		public static double ToMiles(double km)
		{
			//Source: http://www.metric-conversions.org/length/kilometers-to-miles.htm
			return km / 1.609344;
		}

		/// <summary>
		/// Same conversion as DegreesToRadians below.
		/// </summary>
		public static double ToRad(double degrees)
		{
			return degrees * (Math.PI / 180);
		}

		/// <summary>
		/// Inverse of ToRad.
		/// </summary>
		public static double ToDegrees(double radians)
		{
			return radians * 180 / Math.PI;
		}

		/// <summary>
		/// -π/2 radians becomes -90 degrees, and adding 360 with modulo gives 270.
		/// </summary>
		public static double ToBearing(double radians)
		{
			// convert radians to degrees (as bearing: 0...360)
			return (ToDegrees(radians) + 360) % 360;
		}

		/// <summary>
		/// Used only by CalculateBearing.
		/// </summary>
		private static double DegreesToRadians(double degrees)
		{
			return degrees * Math.PI / 180;
		}

		/// <summary>
		/// Same initial-course formula as CalculateHeading, without the zero-term special case or
		/// normalisation. The result lies in -180..180, so a course due west returns -90, not 270.
		/// </summary>
		public static double CalculateBearing(double lat1, double lon1, double lat2, double lon2)
		{
			var latitude1 = DegreesToRadians(lat1);
			var longitude1 = DegreesToRadians(lon1);
			var latitude2 = DegreesToRadians(lat2);
			var longitude2 = DegreesToRadians(lon2);
			var longDiff = longitude2 - longitude1;
			var y = Math.Sin(longDiff) * Math.Cos(latitude2);
			var x = Math.Cos(latitude1) * Math.Sin(latitude2) - Math.Sin(latitude1) * Math.Cos(latitude2) * Math.Cos(longDiff);
			return Math.Atan2(y, x) * 180 / Math.PI;
		}

		/// <summary>
		/// Destination point reached by travelling distance miles from the origin along a great
		/// circle starting on bearing angle degrees. The result is in degrees.
		/// </summary>
		public static void CalculateCoordsFromBearingAndDistance(double originalLat, double originalLon, double distance, double angle, out double lat, out double lon)
		{
			lat = 0;
			lon = 0;

			// Kilometres, matching d after the miles conversion below. CalculateDistance uses 6371
			// instead.
			double R = 6378.1; //Radius of the Earth
			double brng = ToRad(angle); //Bearing converted to radians.
			// The distance argument is read as miles, while CalculateDistance returns kilometres,
			// so convert with ToMiles before passing its result here.
			double d = ToKm(distance); //Distance in km
			double lat1 = ToRad(originalLat);
			double lon1 = ToRad(originalLon);

			//lat2
			lat = Math.Asin(Math.Sin(lat1) * Math.Cos(d / R) +
						Math.Cos(lat1) * Math.Sin(d / R) * Math.Cos(brng));

			// Uses the new latitude, still in radians, so it must run before the degree conversion
			// below. A zero distance makes the atan2 term zero and returns the origin.
			lon = lon1 + Math.Atan2(Math.Sin(brng) * Math.Sin(d / R) * Math.Cos(lat1), Math.Cos(d / R) - Math.Sin(lat1) * Math.Sin(lat));
			lat = lat * 180 / Math.PI;
			// Longitude is not wrapped back into -180..180, so crossing the antimeridian can give
			// a value beyond 180.
			lon = lon * 180 / Math.PI;
		}

		/// <summary>
		/// Maps any angle into 0 up to but excluding 360: 725 gives 5, -30 gives 330, and 360 gives
		/// 0.
		/// </summary>
		public static double NormalizeAngle(double angle)
		{
			// C# % keeps the dividend's sign, so negative inputs stay negative here and need the
			// correction on the next line.
			angle %= 360;
			if (angle < 0) angle += 360;
			return angle;
		}


		/// <summary>
		/// Great-circle distance in kilometres between two points given in degrees, using the
		/// haversine formula.
		/// </summary>
		public static double CalculateDistance(double lat1, double long1, double lat2, double long2)
		{
			long1 = ToRad(long1);
			long2 = ToRad(long2);
			lat1 = ToRad(lat1);
			lat2 = ToRad(lat2);
			//Delta values.
			double dLon = long2 - long1;
			// sql is the haversine of the central angle: sin² of half the latitude difference plus
			// the cosines times sin² of half the longitude difference.
			double sql = Math.Pow(Math.Sin((lat2 - lat1) / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
			// Inverting the haversine gives the central angle in radians. For (0,0) to (0,1), sql
			// is about 7.615e-5, and this gives about 0.017453 radians.
			double dcsql = 2 * Math.Asin(Math.Sqrt(sql));
			double mR = 6371; //Radius of Earth in Kilometers
			// 0.017453 times 6371 is about 111.19 km for one degree along the equator.
			return dcsql * mR;
		}


	}
}
