/*
 * Turns callbacks from a SimConnect session into this engine's log entries and .NET events.
 * RunExpression maps each client event ID to one action: raising a key handler, clearing a repeat
 * flag, issuing SetOperation calls, or calling an On... method before the matching subscribers.
 * Many key cases keep a per-key repeat flag. While the flag is set, a press starts a background
 * thread that sleeps 1 or 2 ms and then passes the same SimConnect object and event message to
 * simconnect_OnRecvEvent. One case makes that call inline instead, and a separate release event
 * clears each flag. The open and quit callbacks track the connection through SimVer,
 * isConnectedToSimEngine and messageThread, while the frame and object-data callbacks pass frame
 * rates and failure-trigger data on to their consumers.
 */
using System;
using Microsoft.FlightSimulator.SimConnect;
using System.Threading;

namespace SimEnvConnEngine
{
    public abstract partial class SimEnvConnEngine
    {
        /// <summary>
        /// Dispatches one SimConnect client event by uEventID. Key events act only when dwData is
        /// non-zero, so a zero-valued event of the same ID is ignored. Each handled case logs
        /// through RaiseEventLogForSystemEvent first and then raises its own handler if one is subscribed. IDs with
        /// no case fall through and do nothing.
        /// </summary>
        private void RunExpression(SimConnect spec, SIMCONNECT_RECV_EVENT pol, bool consumerstop)
        {

            // The raw uEventID is compared with EventSim members cast to UInt32. The cases fall
            // into three kinds: press cases gated on dwData, release cases that only clear a
            // repeat flag, and menu, timer and simulator-state cases. Neither the release cases
            // nor the state cases read dwData, so a release with dwData 0 still clears its flag.
            switch (pol.uEventID)
            {
                case (UInt32)EventSim.EVENT_RECORD_KEY_DOWN:
                    // For example, a record event with dwData 1 logs once and raises
                    // recordKeyPressedHandlers once. The same ID with dwData 0 is dropped before
                    // the log call, so it leaves no log entry either.
                    if (pol.dwData != 0x0)
                    {
                        // The log entry is written before any subscriber runs, so it is present
                        // even if a subscriber throws. Nothing in RunExpression catches, so such
                        // an exception leaves this method.
                        RaiseEventLogForSystemEvent("Push To Talk Key Pressed Down", SYSTEMEVENTS.RECORD_KEY_DOWN);
                        if (recordKeyPressedHandlers != null)
                        {
                            // Each subscriber gets a SimEnvEventArgs built for this one call,
                            // carrying the SYSTEMEVENTS value both as its name string and as the
                            // enum value.
                            recordKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.RECORD_KEY_DOWN.ToString(), SYSTEMEVENTS.RECORD_KEY_DOWN));
                        }
                    }
                    break;

                case (UInt32)EventSim.EVENT_PLAY_KEY_DOWN:
                    if (pol.dwData != 0x0)
                    {
                        System.Console.WriteLine("PLAY_KEY_DOWN Key Pressed Down with recEvent = 0");
                        RaiseEventLogForSystemEvent("Push To Talk Key Pressed Down", SYSTEMEVENTS.PLAY_KEY_DOWN);
                        if (playKeyPressedHandlers != null)
                        {
                            playKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.PLAY_KEY_DOWN.ToString(), SYSTEMEVENTS.PLAY_KEY_DOWN));
                        }
                    }
                    break;

                // The backward and forward keys have no repeat flag and start no thread, so each
                // non-zero event produces exactly one log entry and one handler call.
                case (UInt32)EventSim.EVENT_BKW_KEY_DOWN:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("Backward Key Pressed Down", SYSTEMEVENTS.BKW_KEY_DOWN);
                        if (backwardKeyPressedHandlers != null)
                        {
                            backwardKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.BKW_KEY_DOWN.ToString(), SYSTEMEVENTS.BKW_KEY_DOWN));
                        }
                    }
                    break;

                case (UInt32)EventSim.EVENT_FWD_KEY_DOWN:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("Forward Key Pressed Down", SYSTEMEVENTS.FWD_KEY_DOWN);
                        if (forwardKeyPressedHandlers != null)
                        {
                            forwardKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.FWD_KEY_DOWN.ToString(), SYSTEMEVENTS.FWD_KEY_DOWN));
                        }
                    }
                    break;

                case (UInt32)EventSim.EVENT_SLIDER_FWD_KEY_DOWN:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("Slider Forward Key Pressed Down", SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN);
                        if (sliderForwardKeyPressedHandlers != null)
                        {
                            sliderForwardKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN.ToString(), SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN));
                        }
                        // This press always leaves sliderForwardRepeating false, whatever it was
                        // before. Trace: release (false to true), press (back to false), release
                        // (false to true) schedules nothing. Release, release schedules one thread
                        // on the second release.
                        sliderForwardRepeating = false;
                    }
                    break;

                // The release case raises sliderForwardKeyPressedHandlers with
                // SLIDER_FWD_KEY_DOWN, so subscribers receive the same event kind for this release
                // as for the press above.
                case (UInt32)EventSim.EVENT_SLIDER_FWD_KEY_UP:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("Slider Forward Key Pressed Down", SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN);
                        if (sliderForwardKeyPressedHandlers != null)
                        {
                            sliderForwardKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN.ToString(), SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN));
                        }

                        // The first slider-forward release only arms sliderForwardRepeating. A second
                        // release while it is still armed schedules simconnect_OnRecvEvent. A slider-forward
                        // press clears the flag again, so the revert needs two releases with no
                        // press between them.
                        if (sliderForwardRepeating == false)
                        {
                            sliderForwardRepeating = true;
                        }
                        else
                        {
                            // simconnect_OnRecvEvent runs on a background thread after a 1 ms sleep, so this
                            // handler returns first. The closure holds the same spec and pol that
                            // reached this call. IsBackground keeps a pending revert from holding
                            // the process open at exit.
                            sliderForwardRepeatThread = new System.Threading.Thread(delegate ()
                            {
                                System.Threading.Thread.Sleep(1);
                                simconnect_OnRecvEvent(spec, pol);
                            });

                            sliderForwardRepeatThread.IsBackground = true;
                            sliderForwardRepeatThread.Start();

                        }
                    }
                    break;

                // The backward slider swaps roles with the forward one. Its release raises the
                // same press handler and then disarms sliderBackwardRepeating, while the press
                // case below arms the flag and schedules the call.
                case (UInt32)EventSim.EVENT_SLIDER_BKW_KEY_UP:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("Slider Backward Key Pressed Down", SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN);
                        if (sliderBackwardKeyPressedHandlers != null)
                        {
                            sliderBackwardKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN.ToString(), SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN));
                        }
                        sliderBackwardRepeating = false;

                    }
                    break;

                case (UInt32)EventSim.EVENT_SLIDER_BKW_KEY_DOWN:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("Slider Backward Key Pressed Down", SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN);
                        if (sliderBackwardKeyPressedHandlers != null)
                        {
                            sliderBackwardKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN.ToString(), SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN));
                        }

                        // The first slider-backward press only arms sliderBackwardRepeating. A second press
                        // with no release in between schedules simconnect_OnRecvEvent.
                        if (!sliderBackwardRepeating)
                        {
                            sliderBackwardRepeating = true;
                        }
                        else
                        {
                            // As in the forward slider, the flag stays set in this branch. Trace:
                            // press arms, press starts a thread, press starts another, release
                            // disarms, and the next press only arms again.
                            sliderBackwardRepeatThread = new System.Threading.Thread(delegate ()
                            {
                                System.Threading.Thread.Sleep(1);
                                simconnect_OnRecvEvent(spec, pol);
                            });

                            sliderBackwardRepeatThread.IsBackground = true;
                            sliderBackwardRepeatThread.Start();
                        }

                    }
                    break;
                // No menu case checks dwData, so each one logs and raises its handler for any data
                // value, zero included. None of them touches a repeat flag or starts a thread.
                case (UInt32)EventSim.EVENT_MENU_LOAD:
                    RaiseEventLogForSystemEvent("EVENT_MENU_LOAD", SYSTEMEVENTS.EVENT_MENU_LOAD);
                    if (loadMenuPressedHandlers != null)
                    {
                        loadMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_LOAD.ToString(), SYSTEMEVENTS.EVENT_MENU_LOAD));
                    }
                    break;
                case (UInt32)EventSim.EVENT_MENU_RESUME:
                    RaiseEventLogForSystemEvent("EVENT_MENU_RESUME", SYSTEMEVENTS.EVENT_MENU_RESUME);
                    if (resumeFlightMenuPressedHandlers != null)
                    {
                        resumeFlightMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_RESUME.ToString(), SYSTEMEVENTS.EVENT_MENU_RESUME));
                    }
                    break;
                case (UInt32)EventSim.EVENT_MENU_PLAY:
                    RaiseEventLogForSystemEvent("EVENT_MENU_PLAY", SYSTEMEVENTS.EVENT_MENU_PLAY);
                    if (startPausePlayMenuPressedHandlers != null)
                    {
                        startPausePlayMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_PLAY.ToString(), SYSTEMEVENTS.EVENT_MENU_PLAY));
                    }
                    break;
                case (UInt32)EventSim.EVENT_MENU_REC:
                    RaiseEventLogForSystemEvent("EVENT_MENU_REC", SYSTEMEVENTS.EVENT_MENU_REC);
                    if (startStopRecordingMenuPressedHandlers != null)
                    {
                        startStopRecordingMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_REC.ToString(), SYSTEMEVENTS.EVENT_MENU_REC));
                    }
                    break;
                case (UInt32)EventSim.EVENT_MENU_STOP:
                    RaiseEventLogForSystemEvent("EVENT_MENU_STOP", SYSTEMEVENTS.EVENT_MENU_STOP);
                    if (stopPlayMenuPressedHandlers != null)
                    {
                        stopPlayMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_STOP.ToString(), SYSTEMEVENTS.EVENT_MENU_STOP));
                    }
                    break;
                case (UInt32)EventSim.EVENT_MENU_STARTCAPTUREVIDEO:
                    RaiseEventLogForSystemEvent("EVENT_MENU_STARTCAPTUREVIDEO", SYSTEMEVENTS.EVENT_MENU_STARTCAPTUREVIDEO);
                    if (startVideoRenderingMenuPressedHandlers != null)
                    {
                        startVideoRenderingMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_STARTCAPTUREVIDEO.ToString(), SYSTEMEVENTS.EVENT_MENU_STARTCAPTUREVIDEO));
                    }
                    break;
                case (UInt32)EventSim.EVENT_MENU_STOPCAPTUREVIDEO:
                    RaiseEventLogForSystemEvent("EVENT_MENU_STOPCAPTUREVIDEO", SYSTEMEVENTS.EVENT_MENU_STOPCAPTUREVIDEO);
                    if (stopVideoRenderingMenuPressedHandlers != null)
                    {
                        stopVideoRenderingMenuPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EVENT_MENU_STOPCAPTUREVIDEO.ToString(), SYSTEMEVENTS.EVENT_MENU_STOPCAPTUREVIDEO));
                    }
                    break;
                case (UInt32)EventSim.EV_PAUSED:
                    // OnPaused runs before the subscribers. The two calls receive separate
                    // SimEnvEventArgs instances built with the same text and kind.
                    OnPaused(new SimEnvEventArgs("PAUSED", SYSTEMEVENTS.PAUSED));
                    if (recvPAUSEDEventHandlers != null)
                    {
                        recvPAUSEDEventHandlers(this, new SimEnvEventArgs("PAUSED", SYSTEMEVENTS.PAUSED));
                    }
                    break;
                case (UInt32)EventSim.EV_UNPAUSED:
                    // Unpause mirrors pause: OnUnpaused first, then recvUNPAUSEDEventHandlers,
                    // each with its own argument object.
                    OnUnpaused(new SimEnvEventArgs("UNPAUSED", SYSTEMEVENTS.UNPAUSED));
                    if (recvUNPAUSEDEventHandlers != null)
                    {
                        recvUNPAUSEDEventHandlers(this, new SimEnvEventArgs("UNPAUSED", SYSTEMEVENTS.UNPAUSED));
                    }
                    break;
                case (UInt32)EventSim.EVENT_TRACK_WORLD:
                    // Any EVENT_TRACK_WORLD, whatever its dwData, drops the previous
                    // recordflightinfoStructureCamera and puts a newly constructed
                    // RecordFlightCamera in its place. Nothing is logged or raised here.
                    recordflightinfoStructureCamera = new RecordFlightInfo.RecordFlightCamera();
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_ON:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("EyeLeft_KEY_DOWN", SYSTEMEVENTS.EyeLeft_KEY_DOWN);
                        if (eyeLeftPressedHandlers != null)
                        {
                            eyeLeftPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EyeLeft_KEY_DOWN.ToString(), SYSTEMEVENTS.EyeLeft_KEY_DOWN));
                        }
                        // Unlike the slider toggles, this case never sets its flag.
                        // IsEyeLeftPressed only gates the repeat, and within this switch the only
                        // assignment to it is the false in EVENT_SET_CAMERA_OFF.
                        if (IsEyeLeftPressed)
                        {
                            // A new thread is created for each qualifying event, so
                            // eyeLeftRepeatThread refers only to the latest one. Nothing here
                            // joins or stops earlier threads.
                            eyeLeftRepeatThread = new System.Threading.Thread(delegate ()
                            {
                                // These camera cases wait 2 ms before simconnect_OnRecvEvent, while the slider
                                // cases wait 1 ms.
                                System.Threading.Thread.Sleep(2);
                                simconnect_OnRecvEvent(spec, pol);
                            });
                            eyeLeftRepeatThread.IsBackground = true;
                            eyeLeftRepeatThread.Start();
                        }
                    }
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_OFF:
                    // The release clears the flag with no dwData check. A thread already started
                    // still makes its call after its sleep, but from then on the eye-left case
                    // starts no thread until the flag is set again.
                    IsEyeLeftPressed = false;
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_DOWN:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("EyeRight_KEY_DOWN", SYSTEMEVENTS.EyeRight_KEY_DOWN);
                        if (eyeRightPressedHandlers != null)
                        {
                            eyeRightPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EyeRight_KEY_DOWN.ToString(), SYSTEMEVENTS.EyeRight_KEY_DOWN));
                        }

                        // EyeRight is driven by EVENT_SET_CAMERA_DOWN and released by
                        // EVENT_SET_CAMERA_UP, which clears IsEyeRightPressed. Key bindings have
                        // to be traced through these case labels.
                        if (IsEyeRightPressed)
                        {
                            eyeRightRepeatThread = new System.Threading.Thread(delegate ()
                            {
                                System.Threading.Thread.Sleep(2);
                                simconnect_OnRecvEvent(spec, pol);
                            });
                            eyeRightRepeatThread.IsBackground = true;
                            eyeRightRepeatThread.Start();
                        }
                    }
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_UP:
                    IsEyeRightPressed = false;
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_OPEN:
                    // Case order in a C# switch has no effect on which case runs, so this release
                    // for EyeDown can sit above its press case, EVENT_SET_CAMERA_DOWN_DIAG.
                    eyeDownRepeating = false;
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_DOWN_DIAG:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("EyeDown_KEY_DOWN", SYSTEMEVENTS.EyeDown_KEY_DOWN);
                        if (eyeDownPressedHandlers != null)
                        {
                            eyeDownPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EyeDown_KEY_DOWN.ToString(), SYSTEMEVENTS.EyeDown_KEY_DOWN));
                        }

                        // eyeDownRepeating is cleared by EVENT_SET_CAMERA_OPEN.
                        if (eyeDownRepeating)
                        {
                            // Same pattern as eye left: each press while eyeDownRepeating is set
                            // starts its own background thread and overwrites eyeDownRepeatThread.
                            eyeDownRepeatThread = new System.Threading.Thread(delegate ()
                            {
                                System.Threading.Thread.Sleep(2);
                                simconnect_OnRecvEvent(spec, pol);
                            });
                            eyeDownRepeatThread.IsBackground = true;
                            eyeDownRepeatThread.Start();
                        }
                    }
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_UP_DIAG:
                    // EVENT_SET_CAMERA_UP_DIAG is the release for EyeUp, whose press is handled by
                    // EVENT_SET_CAMERA_PAN below.
                    eyeUpRepeating = false;
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_PAN:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("EyeUp_KEY_DOWN", SYSTEMEVENTS.EyeUp_KEY_DOWN);
                        if (eyeUpPressedHandlers != null)
                        {
                            eyeUpPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EyeUp_KEY_DOWN.ToString(), SYSTEMEVENTS.EyeUp_KEY_DOWN));
                        }

                        // This case calls simconnect_OnRecvEvent on the calling thread, not on a new one. The
                        // 1 ms sleep therefore blocks event dispatch while it runs.
                        if (eyeUpRepeating)
                        {
                            System.Threading.Thread.Sleep(1);
                            // The call is nested inside this invocation, so RunExpression does not
                            // return until simconnect_OnRecvEvent has returned.
                            simconnect_OnRecvEvent(spec, pol);
                        }

                    }
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_WIDE:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("HDGLeft_KEY_DOWN", SYSTEMEVENTS.HDGLeft_KEY_DOWN);
                        if (hdgLeftPressedHandlers != null)
                        {
                            hdgLeftPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.HDGLeft_KEY_DOWN.ToString(), SYSTEMEVENTS.HDGLeft_KEY_DOWN));
                        }

                        // hdgLeftRepeating is cleared by EVENT_SET_CAMERA_TRACK.
                        if (hdgLeftRepeating)
                        {
                            // Every press while hdgLeftRepeating is set starts one thread. The
                            // flag is not changed here, so the gate stays open until the release
                            // arrives.
                            hdgLeftRepeatThread = new System.Threading.Thread(delegate ()
                            {
                                System.Threading.Thread.Sleep(2);
                                simconnect_OnRecvEvent(spec, pol);
                            });
                            hdgLeftRepeatThread.IsBackground = true;
                            hdgLeftRepeatThread.Start();
                        }
                    }
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_TRACK:
                    hdgLeftRepeating = false;
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_8x:
                    // EVENT_SET_CAMERA_8x is the release for HDGRight, whose press case is
                    // EVENT_SET_CAMERA_STOPMODE just below.
                    hdgRightRepeating = false;
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_STOPMODE:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("HDGRight_KEY_DOWN", SYSTEMEVENTS.HDGRight_KEY_DOWN);
                        if (hdgRightPressedHandlers != null)
                        {
                            hdgRightPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.HDGRight_KEY_DOWN.ToString(), SYSTEMEVENTS.HDGRight_KEY_DOWN));
                        }

                        // This case works like the slider toggles, not like the other camera
                        // cases. The first press arms hdgRightRepeating, and a later press schedules
                        // the revert. EVENT_SET_CAMERA_8x clears the flag.
                        if (hdgRightRepeating == false)
                        {
                            hdgRightRepeating = true;
                        }
                        else
                        {
                            // Because this branch leaves hdgRightRepeating true, from the second
                            // press on each press starts a thread. Trace: press arms, press starts
                            // a thread, press starts another, 8x clears, and the next press only
                            // arms.
                            hdgRightRepeatThread = new System.Threading.Thread(delegate ()
                            {
                                System.Threading.Thread.Sleep(2);
                                simconnect_OnRecvEvent(spec, pol);
                            });
                            hdgRightRepeatThread.IsBackground = true;
                            hdgRightRepeatThread.Start();
                        }
                    }
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_KL:
                    // EVENT_SET_CAMERA_KL releases BankLeft, whose press is EVENT_SET_CAMERA_POS.
                    bankLeftRepeating = false;
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_POS:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("BankLeft_KEY_DOWN", SYSTEMEVENTS.BankLeft_KEY_DOWN);
                        if (bankLeftPressedHandlers != null)
                        {
                            bankLeftPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.BankLeft_KEY_DOWN.ToString(), SYSTEMEVENTS.BankLeft_KEY_DOWN));
                        }

                        // bankLeftRepeating is cleared by EVENT_SET_CAMERA_KL.
                        if (bankLeftRepeating)
                        {
                            bankLeftRepeatThread = new System.Threading.Thread(delegate ()
                            {
                                System.Threading.Thread.Sleep(2);
                                simconnect_OnRecvEvent(spec, pol);
                            });

                            bankLeftRepeatThread.IsBackground = true;
                            bankLeftRepeatThread.Start();

                        }
                    }
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_VIEW_FORWARD:
                    // EVENT_SET_CAMERA_VIEW_FORWARD releases BankRight, whose press is
                    // EVENT_SET_CAMERA_VIEW_RIGHT.
                    bankRightRepeating = false;
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_VIEW_RIGHT:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("BankRight_KEY_DOWN", SYSTEMEVENTS.BankRight_KEY_DOWN);
                        if (bankRightPressedHandlers != null)
                        {
                            bankRightPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.BankRight_KEY_DOWN.ToString(), SYSTEMEVENTS.BankRight_KEY_DOWN));
                        }

                        // bankRightRepeating is cleared by EVENT_SET_CAMERA_VIEW_FORWARD.
                        if (bankRightRepeating)
                        {
                            bankRightRepeatThread = new System.Threading.Thread(delegate ()
                            {
                                System.Threading.Thread.Sleep(2);
                                simconnect_OnRecvEvent(spec, pol);
                            });
                            bankRightRepeatThread.IsBackground = true;
                            bankRightRepeatThread.Start();
                        }
                    }
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_VIEW_LEFT:
                    // EVENT_SET_CAMERA_VIEW_LEFT releases PitchDown, whose press is
                    // EVENT_SET_CAMERA_VIEW_DOWN just below.
                    pitchDownRepeating = false;
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_VIEW_DOWN:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("PitchDown_KEY_DOWN", SYSTEMEVENTS.PitchDown_KEY_DOWN);
                        if (pitchDownPressedHandlers != null)
                        {
                            pitchDownPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.PitchDown_KEY_DOWN.ToString(), SYSTEMEVENTS.PitchDown_KEY_DOWN));
                        }

                        // pitchDownRepeating is cleared by EVENT_SET_CAMERA_VIEW_LEFT.
                        if (pitchDownRepeating)
                        {
                            pitchDownRepeatThread = new System.Threading.Thread(delegate ()
                            {
                                System.Threading.Thread.Sleep(2);
                                simconnect_OnRecvEvent(spec, pol);
                            });
                            pitchDownRepeatThread.IsBackground = true;
                            pitchDownRepeatThread.Start();
                        }
                    }
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_VIEW_REAR:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("PitchUp_KEY_DOWN", SYSTEMEVENTS.PitchUp_KEY_DOWN);
                        if (pitchUpPressedHandlers != null)
                        {
                            pitchUpPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.PitchUp_KEY_DOWN.ToString(), SYSTEMEVENTS.PitchUp_KEY_DOWN));
                        }

                        // pitchUpRepeating is cleared by EVENT_SET_CAMERA_VIEW_EXTERNAL.
                        if (pitchUpRepeating)
                        {
                            // Each press while pitchUpRepeating is set starts one thread and
                            // replaces the pitchUpRepeatThread reference.
                            pitchUpRepeatThread = new System.Threading.Thread(delegate ()
                            {
                                System.Threading.Thread.Sleep(2);
                                simconnect_OnRecvEvent(spec, pol);
                            });
                            pitchUpRepeatThread.IsBackground = true;
                            pitchUpRepeatThread.Start();
                        }
                    }
                    break;
                case (UInt32)EventSim.EVENT_SET_CAMERA_VIEW_EXTERNAL:
                    pitchUpRepeating = false;
                    break;

                case (UInt32)EventSim.EVENT_QW_3DCAM_RESET:
                    // These five SetOperation calls run in a fixed order, each passing "1" typed
                    // as "double": PAUSE_ON, RELOAD_USER_AIRCRAFT, SIM_RESET, PAUSE_OFF, then
                    // SIM_RESET again. So the first SIM_RESET request falls between the pause
                    // requests and the second comes after PAUSE_OFF. The case does not check
                    // dwData.
                    SetOperation("PAUSE_ON", "1", "double");
                    SetOperation("RELOAD_USER_AIRCRAFT", "1", "double");
                    SetOperation("SIM_RESET", "1", "double");
                    SetOperation("PAUSE_OFF", "1", "double");
                    SetOperation("SIM_RESET", "1", "double");
                    break;
                case (UInt32)EventSim.EVENT_QW_CAMERA_ON:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("EyeForward_KEY_DOWN", SYSTEMEVENTS.EyeForward_KEY_DOWN);
                        if (eyeForwardPressedHandlers != null)
                        {
                            eyeForwardPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EyeForward_KEY_DOWN.ToString(), SYSTEMEVENTS.EyeForward_KEY_DOWN));
                        }

                        // eyeForwardRepeating is cleared by EVENT_QW_CAMERA_OFF.
                        if ( eyeForwardRepeating)
                        {
                            // The eye-forward repeat stores its thread in qwCameraRepeatThread,
                            // not in a field of its own.
                            qwCameraRepeatThread = new System.Threading.Thread(delegate ()
                            {
                                System.Threading.Thread.Sleep(2);
                                simconnect_OnRecvEvent(spec, pol);
                            });
                            qwCameraRepeatThread.IsBackground = true;
                            qwCameraRepeatThread.Start();
                        }
                    }
                    break;
                case (UInt32)EventSim.EVENT_QW_CAMERA_OFF:
                    // EVENT_QW_CAMERA_OFF is the release for EyeForward and runs for any dwData.
                    eyeForwardRepeating = false;
                    break;
                case (UInt32)EventSim.EVENT_QW_CAMERA_DOWN:
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("EyeBackward_KEY_DOWN", SYSTEMEVENTS.EyeBackward_KEY_DOWN);
                        if (eyeBackwardPressedHandlers != null)
                        {
                            eyeBackwardPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.EyeBackward_KEY_DOWN.ToString(), SYSTEMEVENTS.EyeBackward_KEY_DOWN));
                        }

                        // eyeBackwardRepeating is cleared by EVENT_QW_CAMERA_UP.
                        if (eyeBackwardRepeating)
                        {
                            // qwCameraRepeatThread is also used by the EyeForward case, so the field keeps
                            // only the most recently started thread of the two.
                            qwCameraRepeatThread = new System.Threading.Thread(delegate ()
                            {
                                System.Threading.Thread.Sleep(2);
                                simconnect_OnRecvEvent(spec, pol);
                            });
                            qwCameraRepeatThread.IsBackground = true;
                            qwCameraRepeatThread.Start();
                        }
                    }
                    break;
                case (UInt32)EventSim.EVENT_QW_CAMERA_UP:
                    // EVENT_QW_CAMERA_UP is the release for EyeBackward and runs for any dwData.
                    eyeBackwardRepeating = false;
                    break;

                case (UInt32)EventSim.EVENT_SET_GLANCE_CAMERA_VIEW_DOWN:
                    // EVENT_SET_GLANCE_CAMERA_VIEW_DOWN is mapped to LOAD_KEY_DOWN and
                    // loadKeyPressedHandlers. It has no repeat flag, so one non-zero event raises
                    // the handler once.
                    if (pol.dwData != 0x0)
                    {
                        RaiseEventLogForSystemEvent("Push To Talk Key Pressed Down", SYSTEMEVENTS.LOAD_KEY_DOWN);
                        if (loadKeyPressedHandlers != null)
                        {
                            loadKeyPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.LOAD_KEY_DOWN.ToString(), SYSTEMEVENTS.LOAD_KEY_DOWN));
                        }
                    }
                    break;
                case (UInt32)EventSim.EVENT_PUSH_TO_TALK_DOWN:
                    // Unlike the press cases above, push-to-talk is not gated on dwData, so it
                    // logs and raises pttPressedHandlers for a zero value too.
                    RaiseEventLogForSystemEvent("Push To Talk Key Pressed Down", SYSTEMEVENTS.PUSH_TO_TALK_DOWN);
                    if (pttPressedHandlers != null)
                    {
                        pttPressedHandlers(this, new SimEnvEventArgs(SYSTEMEVENTS.PUSH_TO_TALK_DOWN.ToString(), SYSTEMEVENTS.PUSH_TO_TALK_DOWN));
                    }
                    break;

                case (UInt32)EventSim.EventsEx1.ATC_MENU_1:
                    // Both ATC menu IDs are matched only to write an empty console line. They log
                    // nothing and raise no handler.
                    System.Console.WriteLine("");
                    break;
                case (UInt32)EventSim.EventsEx1.ATC_MENU_2:
                    System.Console.WriteLine("");
                    break;
                case (UInt32)EventSim.EVENT_FOUR_SECS:
                    // The timer and simulator-state cases from here on share one pattern: call the
                    // matching On... method first, then the subscribers, each with its own
                    // SimEnvEventArgs. None of them reads dwData.
                    OnFourSeconds(new SimEnvEventArgs("FOURSECS", SYSTEMEVENTS.FOURSECS));
                    if (recvFOURSECSEventHandlers != null)
                    {
                        recvFOURSECSEventHandlers(this, new SimEnvEventArgs("FOURSECS", SYSTEMEVENTS.FOURSECS));
                    }
                    break;
                case (UInt32)EventSim.EVENT_CUSTOM_SIXHZ:
                    // The six-hertz event reaches the OnOneHertz method, while its subscribers are
                    // recvSIXHERTZEventHandlers. Code overriding the method and code subscribing
                    // to the event meet it through differently named members.
                    OnOneHertz(new SimEnvEventArgs("SIXHERTZ", SYSTEMEVENTS.SIXHERTZ));
                    if (recvSIXHERTZEventHandlers != null)
                    {
                        recvSIXHERTZEventHandlers(this, new SimEnvEventArgs("SIXHERTZ", SYSTEMEVENTS.SIXHERTZ));
                    }
                    break;

                case (UInt32)EventSim.EVENT_CUSTOM_1SEC:
                    OnOneSecond(new SimEnvEventArgs("ONESEC", SYSTEMEVENTS.ONESEC));
                    if (recvONESECEventHandlers != null)
                    {
                        recvONESECEventHandlers(this, new SimEnvEventArgs("ONESEC", SYSTEMEVENTS.ONESEC));
                    }
                    break;

                case (UInt32)EventSim.EVENT_SIM_AIRLOADED:
                    // EVENT_SIM_AIRLOADED is reported as AIRLOADED and is separate from
                    // EVENT_SIM_LOADED, which is reported as FLIGHTLOADED further down.
                    OnAircraftLoaded(new SimEnvEventArgs("AIRLOADED", SYSTEMEVENTS.AIRLOADED));
                    if (recvAIRLOADEDEventHandlers != null)
                    {
                        recvAIRLOADEDEventHandlers(this, new SimEnvEventArgs("AIRLOADED", SYSTEMEVENTS.AIRLOADED));
                    }
                    break;
                case (UInt32)EventSim.EVENT_SIM_START:
                    OnSimStart(new SimEnvEventArgs("SIMSTART", SYSTEMEVENTS.SIMSTART));
                    if (recvSIMSTARTEventHandlers != null)
                    {
                        recvSIMSTARTEventHandlers(this, new SimEnvEventArgs("SIMSTART", SYSTEMEVENTS.SIMSTART));
                    }
                    break;
                case (UInt32)EventSim.EVENT_SIM_STOP:
                    // Sim stop only raises events here. The connection state fields are changed in
                    // simconnect_OnRecvQuit, not in this case.
                    OnSimStop(new SimEnvEventArgs("SIMSTOP", SYSTEMEVENTS.SIMSTOP));
                    if (recvSIMSTOPEventHandlers != null)
                    {
                        recvSIMSTOPEventHandlers(this, new SimEnvEventArgs("SIMSTOP", SYSTEMEVENTS.SIMSTOP));
                    }
                    break;
                case (UInt32)EventSim.EVENT_CUSTOM_DEFAULTRATE:
                    OnDefaultRate(new SimEnvEventArgs("DEFAULT", SYSTEMEVENTS.DEFAULT));
                    // The default-rate event raises the same recvONESECEventHandlers handler as the
                    // one-second timer. Subscribers have to read the event kind to tell the two
                    // apart.
                    if (recvONESECEventHandlers != null)
                    {
                        recvONESECEventHandlers(this, new SimEnvEventArgs("DEFAULT", SYSTEMEVENTS.DEFAULT));
                    }
                    break;
                case (UInt32)EventSim.EVENT_FLIGHT_SAVED:
                    OnFlightSaved(new SimEnvEventArgs("FLIGHTSAVED", SYSTEMEVENTS.FLIGHTSAVED));
                    if (recvFLIGHTSAVEDEventHandlers != null)
                    {
                        recvFLIGHTSAVEDEventHandlers(this, new SimEnvEventArgs("FLIGHTSAVED", SYSTEMEVENTS.FLIGHTSAVED));
                    }
                    break;
                case (UInt32)EventSim.EVENT_SIM_LOADED:
                    // EVENT_SIM_LOADED goes through OnFlightLoaded and
                    // recvFLIGHTLOADEDEventHandlers as FLIGHTLOADED, so subscribers to aircraft
                    // loading do not see it.
                    OnFlightLoaded(new SimEnvEventArgs("FLIGHTLOADED", SYSTEMEVENTS.FLIGHTLOADED));
                    if (recvFLIGHTLOADEDEventHandlers != null)
                    {
                        recvFLIGHTLOADEDEventHandlers(this, new SimEnvEventArgs("FLIGHTLOADED", SYSTEMEVENTS.FLIGHTLOADED));
                    }
                    break;
            }

        }
        protected virtual void simconnect_OnRecvOpen(SimConnect reference, SIMCONNECT_RECV_OPEN ord)
        {
            // Subscribers to connectedHandlers run before SimVer is assigned. A handler that reads
            // SimVer during this callback sees its previous value, not the version in ord.
            if (connectedHandlers != null)
            {
                connectedHandlers(this, new SimEnvEventArgs("Connected"));
            }

            // Only the major part of the application version is kept. The minor and build numbers
            // in ord are not stored here.
            SimVer = ord.dwApplicationVersionMajor;
        }
        protected virtual void simconnect_OnRecvQuit(SimConnect asset, SIMCONNECT_RECV attr)
        {
            RaiseEventLog("FSX has exited");
            // The flag is cleared after the log line but before disconnectedHandlers run, so a
            // subscriber that checks isConnectedToSimEngine already sees false.
            isConnectedToSimEngine = false;

            if (disconnectedHandlers != null)
            {
                disconnectedHandlers(this,new SimEnvEventArgs("Disconnected"));
            }

            // This handler runs on the worker thread itself (ReceiveMessage dispatches on the
            // thread that pumps), which cannot suspend and then abort itself: letting go of it
            // ends its loop in MessagePump once the handler returns.
            messageThread = null;

            // These status lines are logged once the worker thread has been let go.
            RaiseEventLog("Connection closing...");


            // This last status line is written after disconnectedHandlers have run, so subscribers
            // finish before it appears in the log.
            RaiseEventLog("Disconnected to FSX");
        }
        protected virtual void simConnect_OnRecvAssignedObjectId(SimConnect task, SIMCONNECT_RECV_ASSIGNED_OBJECT_ID vis)
        {

        }
        protected virtual void simConnect_OnRecvEventFrame(SimConnect last, SIMCONNECT_RECV_EVENT_FRAME cust)
        {
            // The try covers both OnFrame and the subscribers. If OnFrame throws, no subscriber is
            // raised, and an exception from one subscriber stops the later ones in the same
            // invocation list. Either way the exception is discarded and the frame callback
            // returns normally.
            try
            {
                // fFrameRate and fSimSpeed from the frame message are passed unchanged into both
                // argument objects, one for OnFrame and one for the subscribers.
                OnFrame(new SimEnvEventArgs("FRAME", SYSTEMEVENTS.FRAME, cust.fFrameRate, cust.fSimSpeed));
                if (recvFRAMEEventHandlers != null)
                {
                    recvFRAMEEventHandlers(this, new SimEnvEventArgs("FRAME", SYSTEMEVENTS.FRAME, cust.fFrameRate, cust.fSimSpeed));
                }
            }

            catch (Exception)
            {
            }
        }
        protected virtual void simConnect_OnRecvSimobjectData(SimConnect res, SIMCONNECT_RECV_SIMOBJECT_DATA pred)
        {
            // Only FAILURE_CONSTRAINT requests are decoded. Any other request ID is logged with
            // its number, for example "Unknown request ID: 3", and its data is ignored.
            if (pred.dwRequestID != (UInt32)DATA_REQUESTS.FAILURE_CONSTRAINT)
            {
                RaiseEventLog("Unknown request ID: " + pred.dwRequestID);
            }

            else
            {
                // dwData is an object array, and element 0 holds the data SimConnect returned for
                // the request. The cast throws InvalidCastException if that element is another
                // type, and nothing in this method catches it.
                FailureTriggerCondStruct precond = (FailureTriggerCondStruct)pred.dwData[0];

                // The four values are logged before evaluation, so the log shows the inputs even
                // if EvaluateTriggerDataFromSim throws.
                RaiseEventLog(" Actual Speed: " + precond.speed);
                RaiseEventLog(" Actual Lat:   " + precond.latitude);
                RaiseEventLog(" Actual Lon:   " + precond.longitude);
                RaiseEventLog(" Actual Alt:   " + precond.altitude);
                // EvaluateTriggerDataFromSim receives the whole struct, so it works on the same
                // speed, latitude, longitude and altitude that were just logged.
                EvaluateTriggerDataFromSim(precond);
            }

        }


    }
}
