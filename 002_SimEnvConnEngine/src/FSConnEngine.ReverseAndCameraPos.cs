/*
 * Controls a SimConnect session in three ways: reverse-thrust and throttle events, a write of five
 * custom values to a sim object, and camera moves. Every reverse and throttle event goes through
 * TransmitEvent. The camera state lives in recordflightinfoStructureCamera, which both kinds of
 * camera setter share. Each single-axis setter adds a step to one field and then resends all six
 * position and angle values. SetCPos replaces those values and sends them only when one of them
 * differs. The camera sends run under lock obC, and COM exceptions from them are swallowed.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using static SimEnvConnEngine.RecordFlightInfo;

namespace SimEnvConnEngine
{
	public partial class FSConnEngine : SimEnvConnEngine
    {
        /// <summary>
        /// Sends the event to object ID 0, which SimConnect treats as the user aircraft, with
        /// vis_end as the event's data value. GROUPID_IS_PRIORITY makes SimConnect read the GROUP0
        /// argument as a priority, not a group ID. Every event in this file passes through here, so
        /// changing the target or flags here changes all of them.
        /// </summary>
        private void TransmitEvent(EVENTS last, uint vis_end)
        {
            simConnect.TransmitClientEvent(0, last, vis_end, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
        }

        public void EnterReverse()
        {
			// Cutting the throttle first means SET_REVERSE_THRUST_ON is sent with the throttles
			// already cut.
			TransmitEvent(EVENTS.THROTTLE_CUT, 0);
            TransmitEvent(EVENTS.SET_REVERSE_THRUST_ON, 0);
			// The loop runs four times, but ToggleReverse sends an event only for index 1. The
			// result is a single THROTTLE_REVERSE_THRUST_TOGGLE carrying the data value 1.
			for (int i = 1; i <= 4; i++)
			{
				ToggleReverse(i);
			}
		}

        public void SetReversePowerPercent(double ident)
        {
            // Out-of-range input is clamped, so -5 becomes 0 and 150 becomes 100.
            if (ident < 0) ident = 0;
            if (ident > 100) ident = 100;

            // For example, ident 50 gives 0.5 * -16983 = -8491.5, which Math.Round's default
            // round-half-to-even turns into -8492 before the uint cast. An ident of 0 gives 0.
            uint caller_High = (uint)Math.Round((ident / 100) * -16983);

            // Only engines 1 and 2 get an event here, because SendThrottleIncrease has no case for
            // 3 or 4.
            for (int infocounter = 1; infocounter <= 4; infocounter++)
            {
				SendThrottleIncrease(infocounter, caller_High);
			}
        }

        /// <summary>
        /// The order matters. Reverse power is zeroed first, then reverse is switched off, then each
        /// engine's reverse is turned off, and the throttle is cut last so the engines end at idle.
        /// </summary>
        public void ExitReverse()
        {
			for (int i = 1; i <= 4; i++)
			{
				// Zero is sent as the event data. As in SetReversePowerPercent, only engines 1 and
				// 2 produce an event.
				SendThrottleIncrease(i, 0);
			}

			TransmitEvent(EVENTS.SET_REVERSE_THRUST_OFF, 0);

			for (int i = 1; i <= 4; i++)
			{
				// SetReverseThrustOff has a case for each of 1 to 4, so four per-engine off events
				// follow the global SET_REVERSE_THRUST_OFF.
				SetReverseThrustOff(i);
			}

			TransmitEvent(EVENTS.THROTTLE_CUT, 0);
		}

        /// <summary>
        /// Maps an engine index to its THROTTLEn_INCREASE_EX1 event. Any index other than 1 or 2
        /// falls through the switch and sends nothing.
        /// </summary>
        private void SendThrottleIncrease(int infocounter, uint caller_High)
        {
			switch (infocounter)
			{
				case 1:
					TransmitEvent(EVENTS.THROTTLE1_INCREASE_EX1, caller_High);
					break;
				case 2:
					TransmitEvent(EVENTS.THROTTLE2_INCREASE_EX1, caller_High);
					break;
			}
		}
        
        /// <summary>
        /// Sends the toggle only when sum_spec is 1, passing that 1 as the data value. Every other
        /// index does nothing.
        /// </summary>
        private void ToggleReverse(int sum_spec)
        {
            if (sum_spec == 1) TransmitEvent(EVENTS.THROTTLE_REVERSE_THRUST_TOGGLE, (uint)sum_spec);
        }

        /// <summary>
        /// Maps 1 to 4 to the matching per-engine reverse-off event. Any other value sends nothing,
        /// and the order of the cases has no effect.
        /// </summary>
        private void SetReverseThrustOff(int size_v)
        {
            switch(size_v)
            {
                case 4:
                    TransmitEvent(EVENTS.SET_THROTTLE4_REVERSE_THRUST_OFF, 0);
                    break;
				case 3:
					TransmitEvent(EVENTS.SET_THROTTLE3_REVERSE_THRUST_OFF, 0);
					break;
				case 2:
					TransmitEvent(EVENTS.SET_THROTTLE2_REVERSE_THRUST_OFF, 0);
					break;
				case 1:
					TransmitEvent(EVENTS.SET_THROTTLE1_REVERSE_THRUST_OFF, 0);
					break;
			}
        }

	    /// <summary>
	    /// Copies five fields of reference into a RecordFlightInfoStructCLV and writes it to the
	    /// sim object whose ID is selection_Position. Nothing is sent unless CLVList exists, is
	    /// non-empty and IsCLVEnabled is set.
	    /// </summary>
	    private void WriteCustomValues(RecordFlightInfoStruct reference, uint selection_Position)
        {
			// The null check has to come before the Count read, which would throw on a null list.
			if (CLVList != null)
			{
				if (CLVList.Count != 0)
				{
					if(IsCLVEnabled)
					{
						// The struct is passed whole to SetDataOnSimObject, so its field layout
						// has to line up with the data definition registered under
						// DEFINITIONS_CUSTOM.RecordFlightInfoStructCLV.
						RecordFlightInfoStructCLV v = new RecordFlightInfoStructCLV();
						v.param1 = reference.wingsBrake;
						v.param2 = reference.afterB;
						v.param3 = reference.xmlLAB;
						v.param4 = reference.xmlRAB;
						v.param5 = reference.wingsFoldR;
						simConnect.SetDataOnSimObject(DEFINITIONS_CUSTOM.RecordFlightInfoStructCLV, selection_Position, SIMCONNECT_DATA_SET_FLAG.DEFAULT, v);
					}
				}
			}

            
        }

        /// <summary>
        /// Sends the full stored position and angles after adding the step to X.
        /// </summary>
        public void SetCPosEX(float item)
        {
            // When not connected, EyeX is left unchanged. If the send throws a COMException, the
            // exception is swallowed but EyeX keeps the added step, so later calls build on it.
            try
            {
                if (IsConnectedToSimEngine)
                {
                    // For example, EyeX 0.5 plus item 0.25 gives 0.75, and then all six stored
                    // values are sent, not only X.
                    recordflightinfoStructureCamera.EyeX += item;

                    // Only the send is inside obC; the increment above runs before the lock is
                    // taken.
                    lock (obC)
                    {
                        simConnect.CameraSetRelative6DOF((float)recordflightinfoStructureCamera.EyeX,
                            (float)recordflightinfoStructureCamera.EyeY, (float)recordflightinfoStructureCamera.EyeZ,
                            PassThrough((float)recordflightinfoStructureCamera.PitchC), PassThrough((float)recordflightinfoStructureCamera.BankC),
                            PassThrough((float)recordflightinfoStructureCamera.HDGC));
                    }
                }
            }
            catch (COMException)
            {
                // Ignore COM exceptions
            }

        }

        /// <summary>
        /// Sends the full stored position and angles after adding the step to Y.
        /// </summary>
        public void SetCPosEY(float task)
        {
            // Follows the same pattern as SetCPosEX, applied to EyeY. The step is kept even if the
            // send fails.
            try
            {
                if (IsConnectedToSimEngine)
                {

                    recordflightinfoStructureCamera.EyeY += task;
                    lock (obC)
                    {
                        simConnect.CameraSetRelative6DOF((float)recordflightinfoStructureCamera.EyeX,
                        (float)recordflightinfoStructureCamera.EyeY, (float)recordflightinfoStructureCamera.EyeZ,
                        PassThrough((float)recordflightinfoStructureCamera.PitchC), PassThrough((float)recordflightinfoStructureCamera.BankC),
                        PassThrough((float)recordflightinfoStructureCamera.HDGC));
                    }
                }
            }
            catch (COMException)
            {
                // Ignore COM exceptions
            }

        }
        /// <summary>
        /// Adds info to EyeZ by plain addition, so a negative info moves the other way, and then
        /// resends all six stored values.
        /// </summary>
        public void SetCPosEZ(float info)
        {
            try
            {
                if (IsConnectedToSimEngine)
                {
                    recordflightinfoStructureCamera.EyeZ += info;

                    lock (obC)
                    {
                        simConnect.CameraSetRelative6DOF((float)recordflightinfoStructureCamera.EyeX,
                       (float)recordflightinfoStructureCamera.EyeY, (float)recordflightinfoStructureCamera.EyeZ,
                       PassThrough((float)recordflightinfoStructureCamera.PitchC),
                        PassThrough((float)recordflightinfoStructureCamera.BankC),
                      PassThrough((float)recordflightinfoStructureCamera.HDGC));
                    }
                }
            }
            catch (COMException)
            {
                // Ignore COM exceptions
            }

        }

        /// <summary>
        /// Pitch steps are accumulated with no wrapping or clamping, so calls of 10 starting from
        /// 85 give 95, then 105, and so on.
        /// </summary>
        public void SetCPosP(float asset)
        {
            try
            {
                if (IsConnectedToSimEngine)
                {

                    recordflightinfoStructureCamera.PitchC += asset;


                    lock (obC)
                    {
                        simConnect.CameraSetRelative6DOF((float)recordflightinfoStructureCamera.EyeX,
                       (float)recordflightinfoStructureCamera.EyeY, (float)recordflightinfoStructureCamera.EyeZ,
                       PassThrough((float)recordflightinfoStructureCamera.PitchC), PassThrough((float)recordflightinfoStructureCamera.BankC),
                       PassThrough((float)recordflightinfoStructureCamera.HDGC));
                    }
                }
            }
            catch (COMException)
            {
                // Ignore COM exceptions
            }

        }
        /// <summary>
        /// Bank steps accumulate the same way, and the full six-value set is resent after each one.
        /// </summary>
        public void SetCPosB(float asset)
        {
            try
            {
                if (IsConnectedToSimEngine)
                {


                    recordflightinfoStructureCamera.BankC += asset;

                    lock (obC)
                    {
                        simConnect.CameraSetRelative6DOF((float)recordflightinfoStructureCamera.EyeX,
                       (float)recordflightinfoStructureCamera.EyeY, (float)recordflightinfoStructureCamera.EyeZ,
                       PassThrough((float)recordflightinfoStructureCamera.PitchC), PassThrough((float)recordflightinfoStructureCamera.BankC),
                       PassThrough((float)recordflightinfoStructureCamera.HDGC));
                    }
                }
            }
            catch (COMException)
            {
                // Ignore COM exceptions
            }
        }
        /// <summary>
        /// Heading steps accumulate without wrapping, so 350 plus 20 is stored and sent as 370.
        /// </summary>
        public void SetCPosH(float def)
        {
            try
            {
                if (IsConnectedToSimEngine)
                {


                    recordflightinfoStructureCamera.HDGC += def;
                    lock (obC)
                    {
                        simConnect.CameraSetRelative6DOF((float)recordflightinfoStructureCamera.EyeX,
                     (float)recordflightinfoStructureCamera.EyeY, (float)recordflightinfoStructureCamera.EyeZ,
                     PassThrough((float)recordflightinfoStructureCamera.PitchC), PassThrough((float)recordflightinfoStructureCamera.BankC),
                     PassThrough((float)recordflightinfoStructureCamera.HDGC));
                    }

                }
            }
            catch (COMException)
            {
                // Ignore COM exceptions
            }
        }
        /// <summary>
        /// Replaces the six stored position and angle values and the three velocities with those
        /// from init. The camera is sent to only if one of the six differed. For example, if only
        /// HDGC changes from 90 to 95, the camera is sent; if init matches exactly, nothing is
        /// sent.
        /// </summary>
        public void SetCPos(RecordFlightInfoStruct init)
        {
            try
            {
                if (IsConnectedToSimEngine)
                {
                    // Only the six position and angle fields can set this flag.
                    bool cameraChanged = false;

                    // The stored value is overwritten in both branches. The comparison only
                    // decides whether cameraChanged is set.
                    if (recordflightinfoStructureCamera.EyeY == init.EyeY)
                    {
                        recordflightinfoStructureCamera.EyeY = init.EyeY;
                    }
                    else
                    {
                        cameraChanged = true;
                        recordflightinfoStructureCamera.EyeY = init.EyeY;
                    }
                    if (recordflightinfoStructureCamera.EyeX != init.EyeX)
                    {
                        cameraChanged = true;
                        recordflightinfoStructureCamera.EyeX = init.EyeX;
                    }
                    else
                    {
                        recordflightinfoStructureCamera.EyeX = init.EyeX;
                    }

                    if (recordflightinfoStructureCamera.EyeZ != init.EyeZ)
                    {
                        cameraChanged = true;
                        recordflightinfoStructureCamera.EyeZ = init.EyeZ;
                    }
                    else
                    {
                        recordflightinfoStructureCamera.EyeZ = init.EyeZ;
                    }

                    if (recordflightinfoStructureCamera.BankC != init.BankC)
                    {
                        cameraChanged = true;
                        recordflightinfoStructureCamera.BankC = init.BankC;
                    }
                    else
                    {
                        recordflightinfoStructureCamera.BankC = init.BankC;
                    }

                    if (recordflightinfoStructureCamera.HDGC == init.HDGC)
                    {
                        recordflightinfoStructureCamera.HDGC = init.HDGC;
                    }
                    else
                    {
                        cameraChanged = true;
                        recordflightinfoStructureCamera.HDGC = init.HDGC;
                    }

                    if (recordflightinfoStructureCamera.PitchC != init.PitchC)
                    {
                        cameraChanged = true;
                        recordflightinfoStructureCamera.PitchC = init.PitchC;
                    }
                    else
                    {
                        recordflightinfoStructureCamera.PitchC = init.PitchC;
                    }

                    // The velocities are copied every time but never compared. An init that
                    // differs only in these updates the stored values without any send.
                    recordflightinfoStructureCamera.PitchVel = init.PitchVel;
                    recordflightinfoStructureCamera.BankVel = init.BankVel;
                    recordflightinfoStructureCamera.HDGVel = init.HDGVel;
                    lock (obC)
                    {

                        

                        // Here the angles are sent as plain casts, while the single-axis setters
                        // pass them through PassThrough.
                        if (cameraChanged)
                        {
                            simConnect.CameraSetRelative6DOF((float)recordflightinfoStructureCamera.EyeX,
           (float)recordflightinfoStructureCamera.EyeY, (float)recordflightinfoStructureCamera.EyeZ,
           (float)recordflightinfoStructureCamera.PitchC, (float)recordflightinfoStructureCamera.BankC,
           (float)recordflightinfoStructureCamera.HDGC);
                        }

                    }
                }
            }
            catch (COMException)
            {
                // Ignore COM exceptions
            }
        }
        /// <summary>
        /// Returns its argument unchanged, so the single-axis setters send the same values that
        /// SetCPos sends with plain casts.
        /// </summary>
        private float PassThrough(float i)
        {
            return i;
        }




    }
}
