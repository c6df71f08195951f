/*
 * Sets up an abstract SimConnect engine that holds control key bindings, exposes subscription
 * events and sends client events to the simulator. The keyed constructor fills the bindings by
 * position from a string list. The empty constructor only creates the auto-reset wait handle that
 * both constructors share. The SetOperation overloads and SetOperationForFailureTriggers pass the
 * same checks first: they act only while connected, with a live simConnect and a name that parses
 * to EVENTS. SetOperation turns the text value into a uint, packing digits into nibbles for the
 * BCD templates, then transmits and logs it; SetOperationForFailureTriggers stores a trigger and
 * calls the virtual retrieval hook.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace SimEnvConnEngine
{
    //  Abstract class for connectivity with simulator engine
    public abstract partial class SimEnvConnEngine
    {
        /// <summary>
        /// Bindings stay empty strings unless the keyed constructor assigns them; the empty
        /// constructor leaves every one empty.
        /// </summary>
        private string pushToTalkKey = string.Empty;
        private string recordKey = string.Empty;
        private string playKey = String.Empty;
        private string forwardKey = String.Empty;
        private string backwardKey = String.Empty;
        private string sliderBack = String.Empty;
        private string sliderFwd = String.Empty;
        private string goToStartKey = String.Empty;
        private string goToEndKey = String.Empty;
        private string loadKey = String.Empty;
        public string PitchUp = string.Empty;
        public string PitchDown = string.Empty;
        public string BankRight = string.Empty;
        public string BankLeft = string.Empty;
        public string HDGRight = string.Empty;
        public string HDGLeft = string.Empty;
        public string EyeUp = string.Empty;
        public string EyeDown = string.Empty;
        public string EyeRight = string.Empty;
        public string EyeLeft = string.Empty;
        public string EyeForward = string.Empty;
        public string EyeBackward = string.Empty;
        /// <summary>
        /// Starts as an empty list, never null.
        /// </summary>
        public List<SimEnvAIObject> ReceivedAIObjectsList = new List<SimEnvAIObject>();
        public bool IsEyeLeftPressed = true;
        public bool IsEyeRightPressed = true;

        private bool eyeDownRepeating = true;
        private bool eyeUpRepeating = true;
        private bool pitchUpRepeating = true;
        private bool pitchDownRepeating = true;
        private bool eyeForwardRepeating = true;
        private bool eyeBackwardRepeating = true;
        private bool bankLeftRepeating = true;
        private bool bankRightRepeating = true;
        private bool hdgLeftRepeating = true;
        private bool hdgRightRepeating = true;
        private bool sliderBackwardRepeating = true;
        private bool sliderForwardRepeating = true;

        /// <summary>
        /// Each event here only forwards subscribe and unsubscribe to a private delegate field, so
        /// raising code invokes that field directly, as CheckStatus does for eye-up. The virtual
        /// ones let a derived engine replace the accessors.
        /// </summary>
        public event EventHandler<SimEnvEventArgs> Disconnected
        {
            add { disconnectedHandlers += value; }
            remove { disconnectedHandlers -= value; }
        }
        public event EventHandler<SimEnvEventArgs> Exception
        {
            add { exceptionHandlers += value; }
            remove { exceptionHandlers -= value; }
        }
        public virtual event EventHandler<SimEnvEventArgs> RecvSIMSTARTEvent
        {
            add { recvSIMSTARTEventHandlers += value; }
            remove { recvSIMSTARTEventHandlers -= value; }
        }
        public virtual event EventHandler<SimEnvEventArgs> RecvSIMSTOPEvent
        {
            add { recvSIMSTOPEventHandlers += value; }
            remove { recvSIMSTOPEventHandlers -= value; }
        }
        public virtual event EventHandler<SimEnvEventArgs> RecvDEFAULTEvent
        {
            add { recvDEFAULTEventHandlers += value; }
            remove { recvDEFAULTEventHandlers -= value; }
        }
        public virtual event EventHandler<SimEnvEventArgs> RecvFRAMEEvent
        {
            add { recvFRAMEEventHandlers += value; }
            remove { recvFRAMEEventHandlers -= value; }
        }
        public virtual event EventHandler<SimEnvEventArgs> RecvONESECEvent
        {
            add { recvONESECEventHandlers += value; }
            remove { recvONESECEventHandlers -= value; }
        }
        public virtual event EventHandler<SimEnvEventArgs> RecvSIXHERTZEvent
        {
            add { recvSIXHERTZEventHandlers += value; }
            remove { recvSIXHERTZEventHandlers -= value; }
        }
        public virtual event EventHandler<SimEnvEventArgs> RecvFOURSECSEvent
        {
            add { recvFOURSECSEventHandlers += value; }
            remove { recvFOURSECSEventHandlers -= value; }
        }
        public virtual event EventHandler<SimEnvEventArgs> RecvAIRLOADEDEvent
        {
            add { recvAIRLOADEDEventHandlers += value; }
            remove { recvAIRLOADEDEventHandlers -= value; }
        }
        public virtual event EventHandler<SimEnvEventArgs> RecvFLIGHTLOADEDEvent
        {
            add { recvFLIGHTLOADEDEventHandlers += value; }
            remove { recvFLIGHTLOADEDEventHandlers -= value; }
        }
        public virtual event EventHandler<SimEnvEventArgs> RecvFLIGHTSAVEDEvent
        {
            add { recvFLIGHTSAVEDEventHandlers += value; }
            remove { recvFLIGHTSAVEDEventHandlers -= value; }
        }
        public virtual event EventHandler<SimEnvEventArgs> RecvPAUSEDEvent
        {
            add { recvPAUSEDEventHandlers += value; }
            remove { recvPAUSEDEventHandlers -= value; }
        }
        public virtual event EventHandler<SimEnvEventArgs> RecvUNPAUSEDEvent
        {
            add { recvUNPAUSEDEventHandlers += value; }
            remove { recvUNPAUSEDEventHandlers -= value; }
        }
        public virtual event EventHandler<SimEnvEventArgs> RecvChangeCamera
        {
            add { recvChangeCameraHandlers += value; }
            remove { recvChangeCameraHandlers -= value; }
        }

        //  Instantiate instance with key assignments
        public SimEnvConnEngine(string info, List<string> second, uint tag_count)
        {
            // Set ahead of the key parsing, so both hold their values whatever the list contains.
            engineObjectId = tag_count;
            messageSignal = new EventWaitHandle(false, EventResetMode.AutoReset);
            this.PushToTalkKey = info;
            // An empty list leaves every binding except push-to-talk empty. Entries 0 to 20 map in
            // a fixed order, so the caller's list must follow it exactly.
            if (second.Count == 0) return;
            // A list with fewer than 21 entries throws at the first missing index. The empty catch
            // swallows it, so bindings before that index are set and the rest keep their previous
            // values. Likewise, a list of 22 to 25 entries sets only those extra fields whose
            // index exists.
            try
            {
                this.RecordKey = second[0];
                this.PlayKey = second[1];
                this.ForwardKey = second[2];
                this.BackwardKey = second[3];
                this.SliderBack = second[4];
                this.SliderFwd = second[5];
                this.PitchUp = second[6];
                this.PitchDown = second[7];
                this.BankRight = second[8];
                this.BankLeft = second[9];
                this.HDGRight = second[10];
                this.HDGLeft = second[11];
                this.EyeUp = second[12];
                this.EyeDown = second[13];
                this.EyeRight = second[14];
                this.EyeLeft = second[15];
                this.EyeForward = second[16];
                this.EyeBackward = second[17];
                this.GoToStartKey = second[18];
                this.GoToEndKey = second[19];
                this.loadKey = second[20];
                // Only lists longer than 21 entries reach this block. Here entries 21 onward
                // fill the second set of fields.
                if (second.Count > 21)
                {
                    this._TaskInfo = second[21];
                    this._TagInfo = second[22];
                    this.m_RefInfo = second[23];
                    this._GetterInfo = second[24];
                    this.m_IndexerInfo = second[25];
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Takes one object argument, the shape of a threading callback. config must be an
        /// AutoResetEvent or null; any other type throws on the cast. Raises eye-up key-down to any
        /// subscribers, then sets the handle, releasing one thread waiting on it.
        /// </summary>
        public void CheckStatus(object config)
        {
            AutoResetEvent signalExit = (AutoResetEvent)config;
            if (this.eyeUpPressedHandlers != null)
                this.eyeUpPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EyeUp_KEY_DOWN.ToString(), SYSTEMEVENTS.EyeUp_KEY_DOWN));
            if (signalExit != null)
                signalExit.Set();
        }

        //  Instantiate instance with nothing
        public SimEnvConnEngine()
        {
            // Only the wait handle is created; the object id and all bindings keep their defaults.
            this.messageSignal = new EventWaitHandle(false, EventResetMode.AutoReset);
        }

        /// <summary>
        /// Empty hook that derived engines can override.
        /// </summary>
        public virtual void SetSimVariables()
        {

        }

        /// <summary>
        /// Both methods delegate to static SimNetworkService helpers and do not touch engine state.
        /// </summary>
        public SimNetworkService GetNetWorkConfiguration()
        {
            return SimNetworkService.ReadSimConnectParams();
        }

        public bool SetNetWorkConfiguration(SimNetworkService instance)
        {
            return SimNetworkService.WriteSimConnectParams(instance);
        }

        /// <summary>
        /// Returns false when disconnected, when simConnect is null, or when first is not an EVENTS
        /// name; otherwise it stores the trigger and returns true.
        /// </summary>
        public bool SetOperationForFailureTriggers(string first, string attr, FailureTriggerCondStruct dir)
        {
            if (isConnectedToSimEngine)
            {
                Type A = typeof(EVENTS);
                if (simConnect == null) return false;
                EVENTS B;
                try
                {
                    // Enum.Parse is case-sensitive here, and it also accepts numeric text, even a
                    // number that matches no member.
                    B = (EVENTS)Enum.Parse(A, first);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    return false;
                }
                // The key is a new two-item list of the parsed event and attr, mapped to dir. It
                // is stored before the retrieval hook runs.
                ArrayList aList = new ArrayList();
                aList.Add(B);
                aList.Add(attr);
                failureTriggers.Add(aList, dir);
                this.StartRetreiveDataFromSimulator(null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Places each decimal digit in its own hex nibble. Example: 1234 gives 0x1234 (4660), and
        /// 0 gives 0. Inputs with more than eight digits need more than 32 bits.
        /// </summary>
        public static uint Dec2Bcd(uint nexttask)
        {
            return SimEnvConnEngine.RebaseDigits(nexttask, 10U, 0x10U);
        }

        /// <summary>
        /// Recursively splits off the lowest digit in base ivk_offset and rebuilds the number,
        /// scaling each digit by powers of fieldPtr. Trace for 1234 with 10 and 16: 1 gives 1, 12
        /// gives 1*16+2=18, 123 gives 18*16+3=291, and 1234 gives 291*16+4=4660. The recursion ends
        /// at zero, where quotient and remainder are both 0.
        /// </summary>
        private static uint RebaseDigits(uint position_key, uint ivk_offset, uint fieldPtr)
        {
            uint R;
            uint Q;
            uint result = 0;
            R = position_key % ivk_offset;
            Q = position_key / ivk_offset;
            if (Q != 0 || R != 0)
            {
                result += (RebaseDigits(Q, ivk_offset, fieldPtr) * fieldPtr) + R;
            }
            return result;
        }

        /// <summary>
        /// Sends event res with value pol to object cfg2_Position. Returns false without sending
        /// for the two sim-rate names, when disconnected, when simConnect is null, or when res is
        /// not an EVENTS name. Also returns false when conversion or transmission throws. Only a
        /// send that did not throw is logged.
        /// </summary>
        public bool SetOperation(string res, string pol, string proc, uint cfg2_Position)
        {
            if (res == "SIM_RATE_DECR" || res == "SIM_RATE_INCR")
                return false;
            if (isConnectedToSimEngine)
            {
                Type A = typeof(EVENTS);
                if (simConnect == null) return false;
                EVENTS B;
                try
                {
                    B = (EVENTS)Enum.Parse(A, res);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    return false;
                }
                try
                {
                    // An empty value sends 1; any other value is converted according to proc.
                    if (pol.Length != 0)
                    {
                        switch (proc)
                        {
                            // Packs a three-digit code into three nibbles: "123" gives 0x123 =
                            // 291. Codes of 1000 or more send 0. Text shorter than three
                            // characters throws, and the method returns false.
                            case "BCD-XPNDR":
                                double q = Double.Parse(pol);
                                string w = q.ToString();
                                int f = 0;
                                if (q < 1000)
                                    f = w[2] - '0' | (w[1] - '0') << 4 | (w[0] - '0') << 8;
                                this.simConnect.TransmitClientEvent(cfg2_Position, B, Convert.ToUInt32(f), SimEnvConnEngine.NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                break;
                            case "KOHLSMAN":
                                // Multiplies by 16 and rounds to the nearest uint: 29.92 gives
                                // 478.72, which is sent as 479. A negative result throws, and the
                                // method returns false.
                                double d = Double.Parse(pol) * 16;
                                this.simConnect.TransmitClientEvent(cfg2_Position, B, Convert.ToUInt32(d), SimEnvConnEngine.NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                break;
                            // Scales to five digits, then packs the first five characters into
                            // nibbles. 118.5 becomes 11850, sent as 0x11850 = 71760, and 1185 also
                            // becomes 11850. Values of 10000 and up are used unchanged. A result
                            // shorter than five characters, such as 5 becoming 500, throws, and
                            // the method returns false.
                            case "BCD":
                                double s = Double.Parse(pol);
                                if (s < 1000)
                                {
                                    s *= 100;
                                }
                                else if (s < 10000)
                                {
                                    s *= 10;
                                }
                                string o = s.ToString();
                                int u = o[4] - '0' | (o[3] - '0') << 4 | (o[2] - '0') << 8 | (o[1] - '0') << 12 | (o[0] - '0') << 0x10;
                                this.simConnect.TransmitClientEvent(cfg2_Position, B, Convert.ToUInt32(u), SimEnvConnEngine.NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                break;
                            // The value must be text for an unsigned integer; anything else
                            // throws, and the method returns false.
                            default:
                                if (pol.Length != 0)
                                    this.simConnect.TransmitClientEvent(cfg2_Position, B, Convert.ToUInt32(pol), SimEnvConnEngine.NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                break;
                        }
                    }
                    else
                    {
                        this.simConnect.TransmitClientEvent(cfg2_Position, B, 1, SimEnvConnEngine.NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    return false;
                }
                // Reached only after a send that did not throw, so failed sends leave no log
                // entry.
                var signature = string.Format("Set " + B.ToString());
                this.RaiseEventLogForEvent(signature, B);
                return true;
            }
            return false;

        }

        /// <summary>
        /// Follows the same checks and conversions as the four-argument overload. The difference is
        /// that every event goes to object 0, the user object in SimConnect, and template chooses
        /// the conversion.
        /// </summary>
        public bool SetOperation(string key, string pol, string template)
        {
            if (key == "SIM_RATE_DECR" || key == "SIM_RATE_INCR")
                return false;
            if (isConnectedToSimEngine)
            {
                Type A = typeof(EVENTS);
                if (simConnect == null) return false;
                EVENTS B;
                try
                {
                    B = (EVENTS)Enum.Parse(A, key);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    return false;
                }
                try
                {
                    if (pol.Length == 0)
                    {
                        // An empty value sends 1, as in the other overload.
                        this.simConnect.TransmitClientEvent(0, B, 1, SimEnvConnEngine.NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                    else
                    {
                        switch (template)
                        {
                            case "BCD-XPNDR":
                                // "123" is sent as 0x123 = 291; codes of 1000 or more send 0, and
                                // text shorter than three characters returns false.
                                double q = double.Parse(pol);
                                string w = q.ToString();
                                int f = 0;
                                if (q < 1000)
                                    f = w[2] - '0' | (w[1] - '0') << 4 | (w[0] - '0') << 8;
                                this.simConnect.TransmitClientEvent(0, B, Convert.ToUInt32(f), SimEnvConnEngine.NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                break;
                            case "KOHLSMAN":
                                // For example, 29.92 becomes 478.72 and is sent as 479.
                                double d = double.Parse(pol) * 16;
                                this.simConnect.TransmitClientEvent(0, B, Convert.ToUInt32(d), SimEnvConnEngine.NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                break;
                            case "BCD":
                                // For example, 118.5 and 1185 both become 11850, sent as 0x11850 =
                                // 71760.
                                double s = double.Parse(pol);
                                if (s < 1000)
                                {
                                    s *= 100;
                                }
                                else if (s < 10000)
                                {
                                    s *= 10;
                                }
                                string o = s.ToString();
                                int u = o[4] - '0' | (o[3] - '0') << 4 | (o[2] - '0') << 8 | (o[1] - '0') << 12 | (o[0] - '0') << 0x10;
                                this.simConnect.TransmitClientEvent(0, B, Convert.ToUInt32(u), SimEnvConnEngine.NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                break;
                            default:
                                // Empty values never reach this branch because the outer check
                                // handles them, so Convert.ToUInt32 only sees non-empty text.
                                this.simConnect.TransmitClientEvent(0, B, Convert.ToUInt32(pol), SimEnvConnEngine.NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                break;
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    return false;
                }
                var signature = string.Format("Set " + B.ToString());
                this.RaiseEventLogForEvent(signature, B);
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// Empty by default. SetOperationForFailureTriggers calls it with null after storing a
        /// trigger, so a derived engine can begin reading data here.
        /// </summary>
        public virtual void StartRetreiveDataFromSimulator(Object spec)
        {

        }
    }
}
