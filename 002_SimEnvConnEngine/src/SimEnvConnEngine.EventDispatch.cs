/*
 * Turns incoming SimConnect messages into this engine's .NET events. MessagePump waits on
 * messageSignal and calls ReceiveMessage, and the received event ids reach simconnect_OnRecvEvent.
 * That method maps each EVENTS id to one of three outcomes: a log entry through
 * receiveEventLogHandlers, a per-key or per-menu event, or an On… method followed by its matching
 * event. Held navigation keys repeat through short-lived threads that re-enter the dispatcher with
 * the same message. Each key is guarded by its own bool flag, which a key-up or SHIFT case clears,
 * and by its own Thread field, which CanStartRepeat checks. SetInternalCMSFSSettings keeps the
 * flag that decides whether a camera change writes the stored internal-camera structure back to
 * the sim.
 */
using System;
using Microsoft.FlightSimulator.SimConnect;
using System.Threading;

namespace SimEnvConnEngine
{
    public abstract partial class SimEnvConnEngine
    {
        /// <summary>
        /// Raises receiveEventLogHandlers with an EVENTS value. With no subscriber the call does nothing, so
        /// callers need no null check of their own.
        /// </summary>
        private void RaiseEventLogForEvent(string item, EVENTS map)
        {
            if (receiveEventLogHandlers != null)
            {
                receiveEventLogHandlers(this, new SimEnvEventArgs(item, map));
            }
        }

        /// <summary>
        /// Raises receiveEventLogHandlers with a SYSTEMEVENTS token. Every key and menu case in simconnect_OnRecvEvent goes
        /// through here first, before its own dedicated event.
        /// </summary>
        private void RaiseEventLogForSystemEvent(string item, SYSTEMEVENTS token)
        {
            if (receiveEventLogHandlers != null)
            {
                receiveEventLogHandlers(this, new SimEnvEventArgs(item, token));
            }
        }

        /// <summary>
        /// Raises receiveEventLogHandlers with only a text message. ReportRecvException uses it to report SimConnect
        /// exceptions.
        /// </summary>
        private void RaiseEventLog(string info)
        {
            if (receiveEventLogHandlers != null)
            {
                receiveEventLogHandlers(this, new SimEnvEventArgs(info));
            }
        }

        /// <summary>
        /// Message pump for the SimConnect connection. Each pass blocks on messageSignal and then
        /// drains one round of messages, so nothing is dispatched until that handle is signalled.
        /// The loop runs until the engine lets go of its worker thread (the quit handler does), so
        /// it must run on its own thread.
        /// </summary>
        private void MessagePump()
        {
            // The loop test runs only after a pass has returned. After messageThread is cleared,
            // the loop ends only once messageSignal is set again and that last pass completes.
            while (messageThread != null)
            {
                try
                {
                    // WaitOne has no timeout, so with no signal this thread stays blocked here
                    // indefinitely. A stop request is noticed only after one more signal.
                    messageSignal.WaitOne();
                    // When simConnect is null, the signal is used up and nothing is read. The pass
                    // ends and the loop goes back to waiting.
                    if (simConnect != null)
                    {
                        // Handlers such as simconnect_OnRecvEvent and ReportRecvException run on this thread from inside
                        // ReceiveMessage. Any exception they throw is swallowed below, so one
                        // failing handler cannot stop the pump.
                        simConnect.ReceiveMessage();
                    }
                }
                catch (System.Exception)
                {
                }

            }
        }


        /// <summary>
        /// Handles SIMCONNECT_RECV_EXCEPTION. It logs the numeric dwException code as text first,
        /// then raises exceptionHandlers with the fixed label "Exception".
        /// </summary>
        private void ReportRecvException(SimConnect task, SIMCONNECT_RECV_EXCEPTION col)
        {
            // dwException is appended as a decimal number, so a code of 3 gives "Exception
            // received: 3". This log entry carries no EVENTS or SYSTEMEVENTS token.
            RaiseEventLog("Exception received: " + col.dwException);
            if (exceptionHandlers != null)
            {
                // The args hold only the fixed text and not the numeric code, so a subscriber that
                // needs the code must get it from the log event raised just before.
                exceptionHandlers(this, new SimEnvEventArgs("Exception"));
            }
        }

        /// <summary>
        /// Stores istask in keepInternalCameraSettings, which the parameterless overload reads on
        /// every CHANGECAMERA message. When istask is true, it also writes
        /// recordflightinfoStructureInternalCameraMSFS at once to sim object ID under the
        /// RecordFlightInternalCameraMSFS definition. When istask is false, it only clears the
        /// flag; nothing is sent to undo an earlier write.
        /// </summary>
        public void SetInternalCMSFSSettings(bool istask)
        {
            keepInternalCameraSettings = istask;
            if (istask)
            {
                try
                {
                    // Any failure is caught and dropped, including a null simConnect before a
                    // connection exists. The flag has already been stored above, so it stays set
                    // even when this write does not happen.
                    simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFS, ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordflightinfoStructureInternalCameraMSFS);
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Re-applies the stored internal-camera structure, but only while
        /// keepInternalCameraSettings is true. The CHANGECAMERA case calls this on each camera
        /// change, so the stored values are written again after every switch. Errors are swallowed,
        /// so a failed write does not interrupt the dispatcher.
        /// </summary>
        public void SetInternalCMSFSSettings()
        {
            if (keepInternalCameraSettings)
            {
                try
                {
                    simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFS, ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordflightinfoStructureInternalCameraMSFS);

                }
                catch (Exception)
                {
                }

            }
        }

        /// <summary>
        /// A key's repeat chain is started only when none of its threads is alive, or from that
        /// chain's own thread, so repeated key-downs do not pile up chains.
        /// </summary>
        private static bool CanStartRepeat(Thread repeatThread) =>
            repeatThread == null || (repeatThread.ThreadState & ThreadState.Stopped) != 0 || Thread.CurrentThread == repeatThread;

        /// <summary>
        /// Dispatcher for SIMCONNECT_RECV_EVENT. It casts uEventID to EVENTS and runs the matching
        /// case; an id with no case matches nothing and is ignored. It runs on the pump thread for
        /// real messages and also on the repeat threads started below, so subscribers of the
        /// repeating key events can be called from more than one thread. Most key cases act only on
        /// nonzero dwData, so a message with zero data raises nothing.
        /// </summary>
        private void simconnect_OnRecvEvent(SimConnect reference, SIMCONNECT_RECV_EVENT col)
        {
            switch ((EVENTS)col.uEventID)
            {
                // The two label ids only write an empty line to the console. They raise no event
                // and change no state.
                case EVENTS.LABEL_P3D:
                    {
                        Console.WriteLine("");
                        break;
                    }

                case EVENTS.LABEL_MSFS:
                    {
                        Console.WriteLine("");
                        break;
                    }
                // RECORD_KEY raises the shared receiveEventLogHandlers first and then its own event, both with
                // RECORD_KEY_DOWN.
                case EVENTS.RECORD_KEY:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("Push To Talk Key Pressed Down", SYSTEMEVENTS.RECORD_KEY_DOWN);
                        if (recordKeyPressedHandlers != null)
                        {
                            recordKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.RECORD_KEY_DOWN.ToString(), SYSTEMEVENTS.RECORD_KEY_DOWN));
                        }
                    }
                    break;
                // PLAY_KEY follows the RECORD_KEY shape: a nonzero key-down logs through
                // receiveEventLogHandlers, then raises playKeyPressedHandlers with PLAY_KEY_DOWN.
                // It also writes a fixed console line on each press.
                case EVENTS.PLAY_KEY:
                    if (col.dwData != 0)
                    {
                        Console.WriteLine("PLAY_KEY_DOWN Key Pressed Down with recEvent = 0");
                        RaiseEventLogForSystemEvent("Push To Talk Key Pressed Down", SYSTEMEVENTS.PLAY_KEY_DOWN);
                        if (playKeyPressedHandlers != null)
                        {
                            playKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.PLAY_KEY_DOWN.ToString(), SYSTEMEVENTS.PLAY_KEY_DOWN));
                        }
                    }
                    break;
                // SHIFT_BKW_KEY and SHIFT_FWD_KEY are single-shot. Each nonzero key-down logs and
                // raises its event once, with no repeat flag or thread.
                case EVENTS.SHIFT_BKW_KEY:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("Backward Key Pressed Down", SYSTEMEVENTS.BKW_KEY_DOWN);
                        if (backwardKeyPressedHandlers != null)
                        {
                            backwardKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.BKW_KEY_DOWN.ToString(), SYSTEMEVENTS.BKW_KEY_DOWN));
                        }
                    }
                    break;
                case EVENTS.SHIFT_FWD_KEY:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("Forward Key Pressed Down", SYSTEMEVENTS.FWD_KEY_DOWN);
                        if (forwardKeyPressedHandlers != null)
                        {
                            forwardKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.FWD_KEY_DOWN.ToString(), SYSTEMEVENTS.FWD_KEY_DOWN));
                        }
                    }
                    break;
                // The SHIFT slider key raises the same SLIDER_FWD_KEY_DOWN event as the CTRL
                // variant, then clears sliderForwardRepeating, the flag the CTRL case checks. A
                // running CTRL chain's next pass then finds the flag false, takes the else branch
                // and sets it true without starting a thread. The chain ends there, and the next
                // real CTRL key-down starts a new chain at once.
                case EVENTS.SHIFT_SLIDER_FWD_KEY:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("Slider Forward Key Pressed Down", SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN);
                        if (sliderForwardKeyPressedHandlers != null)
                        {
                            sliderForwardKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN.ToString(), SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN));
                        }
                        // The flag is cleared after the events are raised, so subscribers still
                        // receive this press. The stop only takes effect on the CTRL chain's next
                        // pass.
                        sliderForwardRepeating = false;
                    }
                    break;
                // Auto-repeat pattern, also used for the slider, heading, bank, pitch and eye
                // keys. The first key-down only sets the flag. A key-down that arrives while the
                // flag is set starts a thread. That thread re-enters simconnect_OnRecvEvent with the same
                // event, which raises the event again and, with the flag still set, starts the
                // next thread. The repeat continues until the flag is cleared.
                case EVENTS.CTRL_SLIDER_FWD_KEY:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("Slider Forward Key Pressed Down", SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN);
                        if (sliderForwardKeyPressedHandlers != null)
                        {
                            sliderForwardKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN.ToString(), SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN));
                        }
                        // Each pass starts a new thread rather than looping on one. Only the
                        // newest Thread object is kept in sliderForwardRepeatThread.
                        if (sliderForwardRepeating && CanStartRepeat(sliderForwardRepeatThread))
                        {
                            // Trace: press 1 finds the flag false and sets it. Press 2 finds it
                            // true with no live thread, so T1 starts. T1 sleeps 1 ms and re-enters
                            // with the same col, raising the event again. Because T1 is the
                            // current thread, it passes CanStartRepeat and starts T2, storing T2
                            // here before T1 ends. A real key-down arriving meanwhile sees T2
                            // alive and not current, so it only re-sets the already true flag.
                            sliderForwardRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(1);
                                // reference and col are passed on unchanged, so dwData is still
                                // nonzero and the same case is chosen on every pass.
                                simconnect_OnRecvEvent(reference, col);
                            });
                            // Background threads do not keep the process alive, so a chain still
                            // running when the program exits does not hold it open.
                            sliderForwardRepeatThread.IsBackground = true;
                            sliderForwardRepeatThread.Start();
                        }
                        else
                        {
                            // Reached on the first press, and also when CanStartRepeat refuses
                            // because a chain is running. In that second case the flag is already
                            // true, so the assignment changes nothing.
                            sliderForwardRepeating = true;
                        }
                    }
                    break;
                // Backward counterpart of SHIFT_SLIDER_FWD_KEY. It raises SLIDER_BKW_KEY_DOWN once
                // and clears sliderBackwardRepeating, which ends a running CTRL backward chain on
                // its next pass.
                case EVENTS.SHIFT_SLIDER_BKW_KEY:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("Slider Backward Key Pressed Down", SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN);
                        if (sliderBackwardKeyPressedHandlers != null)
                        {
                            sliderBackwardKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN.ToString(), SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN));
                        }
                        this.sliderBackwardRepeating = false;
                    }
                    break;
                case EVENTS.CTRL_SLIDER_BKW_KEY:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("Slider Backward Key Pressed Down", SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN);
                        if (sliderBackwardKeyPressedHandlers != null)
                        {
                            sliderBackwardKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN.ToString(), SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN));
                        }
                        // Same check as the forward slider but with sliderBackwardRepeating and
                        // sliderBackwardRepeatThread. The two directions keep separate state, so a
                        // forward and a backward chain can run at the same time.
                        if (sliderBackwardRepeating && CanStartRepeat(sliderBackwardRepeatThread))
                        {
                            sliderBackwardRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(1);
                                simconnect_OnRecvEvent(reference, col);
                            });
                            sliderBackwardRepeatThread.IsBackground = true;
                            sliderBackwardRepeatThread.Start();
                        }
                        else
                        {
                            sliderBackwardRepeating = true;
                        }
                    }
                    break;
                // Menu cases have no dwData check and no repeat. Every message with one of these
                // ids logs its SYSTEMEVENTS token and raises the matching menu event exactly once.
                case EVENTS._MENU_LOAD:
                    RaiseEventLogForSystemEvent("EVENT_MENU_LOAD", SYSTEMEVENTS.EVENT_MENU_LOAD);
                    if (loadMenuPressedHandlers != null)
                    {
                        loadMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_LOAD.ToString(), SYSTEMEVENTS.EVENT_MENU_LOAD));
                    }
                    break;
                case EVENTS._MENU_RESUME:
                    RaiseEventLogForSystemEvent("EVENT_MENU_RESUME", SYSTEMEVENTS.EVENT_MENU_RESUME);
                    if (resumeFlightMenuPressedHandlers != null)
                    {
                        resumeFlightMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_RESUME.ToString(), SYSTEMEVENTS.EVENT_MENU_RESUME));
                    }
                    break;
                case EVENTS._MENU_PLAY:
                    RaiseEventLogForSystemEvent("EVENT_MENU_PLAY", SYSTEMEVENTS.EVENT_MENU_PLAY);
                    if (startPausePlayMenuPressedHandlers != null)
                    {
                        startPausePlayMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_PLAY.ToString(), SYSTEMEVENTS.EVENT_MENU_PLAY));
                    }
                    break;
                // This code keeps no state between record or play menu presses. Whether a press
                // starts or stops something is decided entirely by the subscribers.
                case EVENTS._MENU_REC:
                    RaiseEventLogForSystemEvent("EVENT_MENU_REC", SYSTEMEVENTS.EVENT_MENU_REC);
                    if (startStopRecordingMenuPressedHandlers != null)
                    {
                        startStopRecordingMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_REC.ToString(), SYSTEMEVENTS.EVENT_MENU_REC));
                    }
                    break;
                case EVENTS._MENU_STOP:
                    RaiseEventLogForSystemEvent("EVENT_MENU_STOP", SYSTEMEVENTS.EVENT_MENU_STOP);
                    if (stopPlayMenuPressedHandlers != null)
                    {
                        stopPlayMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_STOP.ToString(), SYSTEMEVENTS.EVENT_MENU_STOP));
                    }
                    break;
                // Video capture start and stop arrive as two separate ids with separate events, so
                // subscribers do not need to track a toggle.
                case EVENTS._MENU_STARTCAPTUREVIDEO:
                    RaiseEventLogForSystemEvent("EVENT_MENU_STARTCAPTUREVIDEO", SYSTEMEVENTS.EVENT_MENU_STARTCAPTUREVIDEO);
                    if (startVideoRenderingMenuPressedHandlers != null)
                    {
                        startVideoRenderingMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_STARTCAPTUREVIDEO.ToString(), SYSTEMEVENTS.EVENT_MENU_STARTCAPTUREVIDEO));
                    }
                    break;
                case EVENTS._MENU_STOPCAPTUREVIDEO:
                    RaiseEventLogForSystemEvent("EVENT_MENU_STOPCAPTUREVIDEO", SYSTEMEVENTS.EVENT_MENU_STOPCAPTUREVIDEO);
                    if (stopVideoRenderingMenuPressedHandlers != null)
                    {
                        stopVideoRenderingMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_STOPCAPTUREVIDEO.ToString(), SYSTEMEVENTS.EVENT_MENU_STOPCAPTUREVIDEO));
                    }
                    break;
                // Pause and unpause do not log through receiveEventLogHandlers. OnPaused runs
                // first and recvPAUSEDEventHandlers second, and each receives its own newly built
                // SimEnvEventArgs.
                case EVENTS._MENU_PAUSED:
                    OnPaused(new SimEnvEventArgs("PAUSED", SYSTEMEVENTS.PAUSED));
                    if (recvPAUSEDEventHandlers != null)
                    {
                        recvPAUSEDEventHandlers(this, new SimEnvEventArgs("PAUSED", SYSTEMEVENTS.PAUSED));
                    }
                    break;
                // Same order as PAUSED: OnUnpaused runs first, then recvUNPAUSEDEventHandlers.
                case EVENTS._MENU_UNPAUSED:
                    OnUnpaused(new SimEnvEventArgs("UNPAUSED", SYSTEMEVENTS.UNPAUSED));
                    if (recvUNPAUSEDEventHandlers != null)
                    {
                        recvUNPAUSEDEventHandlers(this, new SimEnvEventArgs("UNPAUSED", SYSTEMEVENTS.UNPAUSED));
                    }
                    break;
                // A camera change does three things in order. It re-applies the stored
                // internal-camera settings if keepInternalCameraSettings is set. It replaces
                // recordflightinfoStructureCamera with a new default instance. Only then does it
                // notify subscribers, so a handler that reads that field sees the new instance.
                // The args carry the text CHANGECAMERA with the SIXHERTZ token, so a subscriber
                // must read the text to tell this apart from the six-hertz tick.
                case EVENTS.CHANGECAMERA:
                    SetInternalCMSFSSettings();
                    recordflightinfoStructureCamera = new RecordFlightInfo.RecordFlightCamera();
                    if (recvChangeCameraHandlers != null)
                    {
                        recvChangeCameraHandlers(this, new SimEnvEventArgs("CHANGECAMERA", SYSTEMEVENTS.SIXHERTZ));
                    }
                    break;
                // Eye-left raises eyeLeftPressedHandlers without any receiveEventLogHandlers
                // entry. Its repeat flag is IsEyeLeftPressed, cleared only by EyeLeft_KeyUp, and
                // each repeat pass waits 4 ms instead of 1 ms.
                case EVENTS.EyeLeft_KeyDown:
                    if (col.dwData != 0)
                    {
                        if (eyeLeftPressedHandlers != null)
                        {
                            eyeLeftPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EyeLeft_KEY_DOWN.ToString(), SYSTEMEVENTS.EyeLeft_KEY_DOWN));
                        }
                        if (!IsEyeLeftPressed)
                        {
                            IsEyeLeftPressed = true;
                        }
                        else if (CanStartRepeat(eyeLeftRepeatThread))
                        {
                            // Unlike the slider and heading threads, this thread is not marked
                            // IsBackground. It is therefore a foreground thread for the short time
                            // it sleeps and re-enters.
                            eyeLeftRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(4);
                                simconnect_OnRecvEvent(reference, col);
                            });
                            eyeLeftRepeatThread.Start();
                        }
                    }
                    break;
                case EVENTS.EyeLeft_KeyUp:
                    IsEyeLeftPressed = false;
                    break;
                // Eye-right mirrors eye-left using IsEyeRightPressed and eyeRightRepeatThread. It
                // also writes a console line on every pass, including passes made by the repeat
                // threads.
                case EVENTS.EyeRight_KeyDown:
                    if (col.dwData != 0)
                    {
                        Console.WriteLine("EyeRight_KeyDown");
                        if (eyeRightPressedHandlers != null)
                        {
                            eyeRightPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EyeRight_KEY_DOWN.ToString(), SYSTEMEVENTS.EyeRight_KEY_DOWN));
                        }
                        if (!IsEyeRightPressed)
                        {
                            IsEyeRightPressed = true;
                        }
                        else if (CanStartRepeat(eyeRightRepeatThread))
                        {
                            eyeRightRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(4);
                                simconnect_OnRecvEvent(reference, col);
                            });
                            eyeRightRepeatThread.Start();
                        }
                    }
                    break;
                // Clearing the flag does not stop a thread that is already sleeping. That thread
                // re-enters once more, raises the event, finds the flag false and sets it back to
                // true without starting another thread.
                case EVENTS.EyeRight_KeyUp:
                    IsEyeRightPressed = false;
                    break;
                // Clears eyeDownRepeating, the flag that EyeDown_KeyDown checks. This ends its
                // repeat loop.
                case EVENTS.EyeDown_KeyUp:
                    eyeDownRepeating = false;
                    break;
                // Eye-down tests the flag and CanStartRepeat together. When that test fails, the
                // else branch sets eyeDownRepeating, which is the first-press path and a no-op
                // while a chain is running. Its threads wait 4 ms and are not marked background.
                case EVENTS.EyeDown_KeyDown:
                    if (col.dwData != 0)
                    {
                        if (eyeDownPressedHandlers != null)
                        {
                            eyeDownPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EyeDown_KEY_DOWN.ToString(), SYSTEMEVENTS.EyeDown_KEY_DOWN));
                        }
                        if (eyeDownRepeating && CanStartRepeat(eyeDownRepeatThread))
                        {
                            eyeDownRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(4);
                                simconnect_OnRecvEvent(reference, col);
                            });
                            eyeDownRepeatThread.Start();
                        }
                        else
                        {
                            eyeDownRepeating = true;
                        }
                    }
                    break;
                // Clearing eyeUpRepeating sends the next EyeUp_KeyDown to the set-flag branch
                // instead of starting a thread.
                case EVENTS.EyeUp_KeyUp:
                    eyeUpRepeating = false;
                    break;
                // Unlike the other repeating keys, the repeat thread here calls RunExpression with
                // true instead of re-entering simconnect_OnRecvEvent. Whether the key keeps repeating
                // therefore depends on RunExpression.
                case EVENTS.EyeUp_KeyDown:
                    if (col.dwData != 0)
                    {
                        if (eyeUpPressedHandlers != null)
                        {
                            eyeUpPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EyeUp_KEY_DOWN.ToString(), SYSTEMEVENTS.EyeUp_KEY_DOWN));
                        }
                        // No CanStartRepeat check is made here. Each nonzero key-down that finds
                        // eyeUpRepeating set starts a new thread and overwrites eyeUpRepeatThread,
                        // even if an earlier thread is still running.
                        if (eyeUpRepeating)
                        {
                            eyeUpRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(4);
                                RunExpression(reference, col, true);
                            });
                            eyeUpRepeatThread.Start();
                        }
                        else
                        {
                            eyeUpRepeating = true;
                        }
                    }
                    break;
                // Heading, bank and pitch keys follow the same pattern. Each key-down raises
                // receiveEventLogHandlers and the key's own event. Its repeat flag is cleared only by the
                // matching _KeyUp case.
                case EVENTS.HDGLeft_KeyDown:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("HDGLeft_KEY_DOWN", SYSTEMEVENTS.HDGLeft_KEY_DOWN);
                        if (hdgLeftPressedHandlers != null)
                        {
                            hdgLeftPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.HDGLeft_KEY_DOWN.ToString(), SYSTEMEVENTS.HDGLeft_KEY_DOWN));
                        }
                        // The !flag then else-if shape used here behaves the same as the
                        // flag-and-check then else shape used by BankRight and others. The first
                        // press only sets the flag, and later passes start a thread only when
                        // CanStartRepeat allows it.
                        if (!hdgLeftRepeating)
                        {
                            hdgLeftRepeating = true;
                        }
                        else if (CanStartRepeat(hdgLeftRepeatThread))
                        {
                            // The 1 ms sleep is the gap between repeat passes. Thread creation and
                            // handler time add to it, so a held key repeats at most about once per
                            // millisecond.
                            hdgLeftRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(1);
                                simconnect_OnRecvEvent(reference, col);

                            });
                            hdgLeftRepeatThread.IsBackground = true;
                            hdgLeftRepeatThread.Start();
                        }
                    }
                    break;
                // A HDGLeft thread already sleeping when this runs still re-enters once more. It
                // raises the event again, finds the flag false and sets it back to true without
                // starting a thread, so the next key-down starts repeating at once.
                case EVENTS.HDGLeft_KeyUp:
                    hdgLeftRepeating = false;
                    break;
                case EVENTS.HDGRight_KeyUp:
                    hdgRightRepeating = false;
                    break;
                case EVENTS.HDGRight_KeyDown:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("HDGRight_KEY_DOWN", SYSTEMEVENTS.HDGRight_KEY_DOWN);
                        if (hdgRightPressedHandlers != null)
                        {
                            hdgRightPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.HDGRight_KEY_DOWN.ToString(), SYSTEMEVENTS.HDGRight_KEY_DOWN));
                        }
                        if (!hdgRightRepeating)
                        {
                            hdgRightRepeating = true;
                        }
                        else if (CanStartRepeat(hdgRightRepeatThread))
                        {
                            hdgRightRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(1);
                                simconnect_OnRecvEvent(reference, col);
                            });
                            hdgRightRepeatThread.IsBackground = true;
                            hdgRightRepeatThread.Start();
                        }
                    }
                    break;
                case EVENTS.BankLeft_KeyUp:
                    bankLeftRepeating = false;
                    break;
                // Bank, pitch and eye forward/backward keys reuse the heading pattern. Each has
                // its own flag and thread field; only the log text, SYSTEMEVENTS token and handler
                // differ.
                case EVENTS.BankLeft_KeyDown:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("BankLeft_KEY_DOWN", SYSTEMEVENTS.BankLeft_KEY_DOWN);
                        if (bankLeftPressedHandlers != null)
                        {
                            bankLeftPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.BankLeft_KEY_DOWN.ToString(), SYSTEMEVENTS.BankLeft_KEY_DOWN));
                        }
                        if (!bankLeftRepeating)
                        {
                            bankLeftRepeating = true;
                        }
                        else if (CanStartRepeat(bankLeftRepeatThread))
                        {
                            bankLeftRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(1);
                                simconnect_OnRecvEvent(reference, col);

                            });
                            bankLeftRepeatThread.IsBackground = true;
                            bankLeftRepeatThread.Start();
                        }
                    }
                    break;
                case EVENTS.BankRight_KeyUp:
                    bankRightRepeating = false;
                    break;
                case EVENTS.BankRight_KeyDown:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("BankRight_KEY_DOWN", SYSTEMEVENTS.BankRight_KEY_DOWN);
                        if (bankRightPressedHandlers != null)
                        {
                            bankRightPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.BankRight_KEY_DOWN.ToString(), SYSTEMEVENTS.BankRight_KEY_DOWN));
                        }
                        // Flag-first form: when CanStartRepeat refuses, the else branch re-sets
                        // bankRightRepeating, which is already true, so the result matches
                        // BankLeft's form.
                        if (bankRightRepeating && CanStartRepeat(bankRightRepeatThread))
                        {
                            bankRightRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(1);
                                simconnect_OnRecvEvent(reference, col);

                            });
                            bankRightRepeatThread.IsBackground = true;
                            bankRightRepeatThread.Start();
                        }
                        else
                        {
                            bankRightRepeating = true;
                        }
                    }
                    break;
                case EVENTS.PitchDown_KeyUp:
                    pitchDownRepeating = false;
                    break;
                // Each key keeps separate state, so holding PitchDown together with BankLeft runs
                // two independent repeat chains, each raising its own event.
                case EVENTS.PitchDown_KeyDown:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("PitchDown_KEY_DOWN", SYSTEMEVENTS.PitchDown_KEY_DOWN);
                        if (pitchDownPressedHandlers != null)
                        {
                            pitchDownPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.PitchDown_KEY_DOWN.ToString(), SYSTEMEVENTS.PitchDown_KEY_DOWN));
                        }
                        if (pitchDownRepeating && CanStartRepeat(pitchDownRepeatThread))
                        {
                            pitchDownRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(1);
                                simconnect_OnRecvEvent(reference, col);

                            });
                            pitchDownRepeatThread.IsBackground = true;
                            pitchDownRepeatThread.Start();
                        }
                        else
                        {
                            pitchDownRepeating = true;
                        }
                    }
                    break;
                case EVENTS.PitchUp_KeyUp:
                    pitchUpRepeating = false;
                    break;
                case EVENTS.PitchUp_KeyDown:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("PitchUp_KEY_DOWN", SYSTEMEVENTS.PitchUp_KEY_DOWN);
                        if (pitchUpPressedHandlers != null)
                        {
                            pitchUpPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.PitchUp_KEY_DOWN.ToString(), SYSTEMEVENTS.PitchUp_KEY_DOWN));
                        }
                        if (!pitchUpRepeating)
                        {
                            pitchUpRepeating = true;
                        }
                        else if (CanStartRepeat(pitchUpRepeatThread))
                        {
                            pitchUpRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(1);
                                simconnect_OnRecvEvent(reference, col);

                            });
                            pitchUpRepeatThread.IsBackground = true;
                            pitchUpRepeatThread.Start();
                        }
                    }
                    break;
                // Issues five SetOperation calls in a fixed order, each with value "1" and type
                // "double". The reload and the first SIM_RESET run between PAUSE_ON and PAUSE_OFF,
                // and a second SIM_RESET follows after PAUSE_OFF. Reordering these calls changes
                // which of them run while paused. This case ignores dwData.
                case EVENTS.SET_OPERATING_MODE:
                    SetOperation("PAUSE_ON", "1", "double");
                    SetOperation("RELOAD_USER_AIRCRAFT", "1", "double");
                    SetOperation("SIM_RESET", "1", "double");
                    SetOperation("PAUSE_OFF", "1", "double");
                    SetOperation("SIM_RESET", "1", "double");
                    break;
                // Eye forward and backward log through receiveEventLogHandlers and use 1 ms
                // background repeat threads, as the heading keys do, unlike the eye left, right,
                // down and up keys.
                case EVENTS.EyeForward_KeyDown:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("EyeForward_KEY_DOWN", SYSTEMEVENTS.EyeForward_KEY_DOWN);
                        if (eyeForwardPressedHandlers != null)
                        {
                            eyeForwardPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EyeForward_KEY_DOWN.ToString(), SYSTEMEVENTS.EyeForward_KEY_DOWN));
                        }
                        if (!eyeForwardRepeating)
                        {
                            eyeForwardRepeating = true;
                        }
                        else if (CanStartRepeat(eyeForwardRepeatThread))
                        {
                            eyeForwardRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(1);
                                simconnect_OnRecvEvent(reference, col);

                            });
                            eyeForwardRepeatThread.IsBackground = true;
                            eyeForwardRepeatThread.Start();
                        }
                    }
                    break;
                case EVENTS.EyeForward_KeyUp:
                    eyeForwardRepeating = false;
                    break;
                case EVENTS.EyeBackward_KeyDown:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("EyeBackward_KEY_DOWN", SYSTEMEVENTS.EyeBackward_KEY_DOWN);
                        if (eyeBackwardPressedHandlers != null)
                        {
                            eyeBackwardPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EyeBackward_KEY_DOWN.ToString(), SYSTEMEVENTS.EyeBackward_KEY_DOWN));
                        }
                        if (eyeBackwardRepeating && CanStartRepeat(eyeBackwardRepeatThread))
                        {
                            eyeBackwardRepeatThread = new Thread(delegate ()
                            {
                                Thread.Sleep(1);
                                simconnect_OnRecvEvent(reference, col);

                            });
                            eyeBackwardRepeatThread.IsBackground = true;
                            eyeBackwardRepeatThread.Start();
                        }
                        else
                        {
                            eyeBackwardRepeating = true;
                        }
                    }
                    break;
                case EVENTS.EyeBackward_KeyUp:
                    eyeBackwardRepeating = false;
                    break;
                // GoToEnd and GoToStart are single-shot. Their log entries carry BKW_KEY_DOWN
                // while their own events carry GoToEnd_KEY_DOWN and GoToStart_KEY_DOWN. A
                // receiveEventLogHandlers subscriber therefore sees the same token for these as
                // for the backward key and must use the text to separate them.
                case EVENTS.GoToEnd_KeyDown:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("GoToEnd Key Pressed Down", SYSTEMEVENTS.BKW_KEY_DOWN);
                        if (goToEndKeyPressedHandlers != null)
                        {
                            goToEndKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.GoToEnd_KEY_DOWN.ToString(), SYSTEMEVENTS.GoToEnd_KEY_DOWN));
                        }
                    }
                    break;
                case EVENTS.GoToStart_KeyDown:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("GoToStart Key Pressed Down", SYSTEMEVENTS.BKW_KEY_DOWN);
                        if (goToStartKeyPressedHandlers != null)
                        {
                            goToStartKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.GoToStart_KEY_DOWN.ToString(), SYSTEMEVENTS.GoToStart_KEY_DOWN));
                        }
                    }
                    break;
                // LOAD raises receiveEventLogHandlers and loadKeyPressedHandlers with LOAD_KEY_DOWN, and only when
                // dwData is nonzero.
                case EVENTS.LOAD:
                    if (col.dwData != 0)
                    {
                        RaiseEventLogForSystemEvent("Push To Talk Key Pressed Down", SYSTEMEVENTS.LOAD_KEY_DOWN);
                        if (loadKeyPressedHandlers != null)
                        {
                            loadKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.LOAD_KEY_DOWN.ToString(), SYSTEMEVENTS.LOAD_KEY_DOWN));
                        }
                    }
                    break;
                // PUSH_TO_TALK has no dwData check. Every message with this id logs and raises
                // pttPressedHandlers, whatever its data.
                case EVENTS.PUSH_TO_TALK:
                    RaiseEventLogForSystemEvent("Push To Talk Key Pressed Down", SYSTEMEVENTS.PUSH_TO_TALK_DOWN);
                    if (pttPressedHandlers != null)
                    {
                        pttPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.PUSH_TO_TALK_DOWN.ToString(), SYSTEMEVENTS.PUSH_TO_TALK_DOWN));
                    }
                    break;
                // The timer and system-state cases from here down never log through
                // receiveEventLogHandlers and ignore dwData. Each calls an On… method first, then
                // raises its recv…EventHandlers event, with a separate SimEnvEventArgs built from
                // the same text and token.
                case EVENTS.FOURSECS:
                    OnFourSeconds(new SimEnvEventArgs("FOURSECS", SYSTEMEVENTS.FOURSECS));
                    if (recvFOURSECSEventHandlers != null)
                    {
                        recvFOURSECSEventHandlers(this, new SimEnvEventArgs("FOURSECS", SYSTEMEVENTS.FOURSECS));
                    }
                    break;
                // SIXHERTZ is passed to OnOneHertz and then to recvSIXHERTZEventHandlers.
                case EVENTS.SIXHERTZ:
                    OnOneHertz(new SimEnvEventArgs("SIXHERTZ", SYSTEMEVENTS.SIXHERTZ));
                    if (recvSIXHERTZEventHandlers != null)
                    {
                        recvSIXHERTZEventHandlers(this, new SimEnvEventArgs("SIXHERTZ", SYSTEMEVENTS.SIXHERTZ));
                    }
                    break;
                case EVENTS.ONESEC:
                    OnOneSecond(new SimEnvEventArgs("ONESEC", SYSTEMEVENTS.ONESEC));
                    if (recvONESECEventHandlers != null)
                    {
                        recvONESECEventHandlers(this, new SimEnvEventArgs("ONESEC", SYSTEMEVENTS.ONESEC));
                    }
                    break;
                // DEFAULT and ONESEC both raise recvONESECEventHandlers. A subscriber has to look at the
                // event token to tell them apart.
                case EVENTS.DEFAULT:
                    OnDefaultRate(new SimEnvEventArgs("DEFAULT", SYSTEMEVENTS.DEFAULT));
                    if (recvONESECEventHandlers != null)
                    {
                        recvONESECEventHandlers(this, new SimEnvEventArgs("DEFAULT", SYSTEMEVENTS.DEFAULT));
                    }
                    break;
                // Saving and loading a flight follow the same order: the On… method runs first,
                // then subscribers.
                case EVENTS.FLIGHTSAVED:
                    OnFlightSaved(new SimEnvEventArgs("FLIGHTSAVED", SYSTEMEVENTS.FLIGHTSAVED));
                    if (recvFLIGHTSAVEDEventHandlers != null)
                    {
                        recvFLIGHTSAVEDEventHandlers(this, new SimEnvEventArgs("FLIGHTSAVED", SYSTEMEVENTS.FLIGHTSAVED));
                    }
                    break;
                case EVENTS.FLIGHTLOADED:
                    OnFlightLoaded(new SimEnvEventArgs("FLIGHTLOADED", SYSTEMEVENTS.FLIGHTLOADED));
                    if (recvFLIGHTLOADEDEventHandlers != null)
                    {
                        recvFLIGHTLOADEDEventHandlers(this, new SimEnvEventArgs("FLIGHTLOADED", SYSTEMEVENTS.FLIGHTLOADED));
                    }
                    break;
                // AIRLOADED runs OnAircraftLoaded before recvAIRLOADEDEventHandlers, so code in
                // OnAircraftLoaded finishes before any subscriber is called.
                case EVENTS.AIRLOADED:
                    OnAircraftLoaded(new SimEnvEventArgs("AIRLOADED", SYSTEMEVENTS.AIRLOADED));
                    if (recvAIRLOADEDEventHandlers != null)
                    {
                        recvAIRLOADEDEventHandlers(this, new SimEnvEventArgs("AIRLOADED", SYSTEMEVENTS.AIRLOADED));
                    }
                    break;
                // SIMSTART and SIMSTOP close the switch with the same On…-then-event order. No
                // state is kept, so repeated messages raise repeated events.
                case EVENTS.SIMSTART:
                    OnSimStart(new SimEnvEventArgs("SIMSTART", SYSTEMEVENTS.SIMSTART));
                    if (recvSIMSTARTEventHandlers != null)
                    {
                        recvSIMSTARTEventHandlers(this, new SimEnvEventArgs("SIMSTART", SYSTEMEVENTS.SIMSTART));
                    }
                    break;
                case EVENTS.SIMSTOP:
                    OnSimStop(new SimEnvEventArgs("SIMSTOP", SYSTEMEVENTS.SIMSTOP));
                    if (recvSIMSTOPEventHandlers != null)
                    {
                        recvSIMSTOPEventHandlers(this, new SimEnvEventArgs("SIMSTOP", SYSTEMEVENTS.SIMSTOP));
                    }
                    break;
            }
        }
    }
}
