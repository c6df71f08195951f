/*
 * Binds the input strings held in the engine's binding fields to SimConnect client events, so that
 * pressing or releasing an input is reported back to the engine. The one method first switches
 * input groups GROUP2 to GROUP5 off. It then handles each binding that is not the empty string.
 * For each one it registers the binding's client events and adds them to one notification group.
 * It then maps the input string onto press and release slots with MapInputEventToClientEvent.
 * Whether a binding contains "joy" decides, per binding, which event goes in which slot and with
 * what value, and the four groups are switched back on at the end.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Linq;

namespace SimEnvConnEngine
{
    public abstract partial class SimEnvConnEngine
    {
        /// <summary>
        /// Callers must set simConnect to a non-null value first, or the first SetInputGroupState
        /// call throws NullReferenceException. Every binding field read below must also be
        /// non-null, because CompareTo is called on it directly. If a null binding throws, the
        /// groups stay off and the earlier blocks stay mapped, because the closing calls that
        /// switch the groups on are never reached.
        /// </summary>
        private void MapInputBindings()
        {
            // Holds SimConnect.SIMCONNECT_UNUSED and is never reassigned. The blocks below cast it
            // to SYSTEMEVENTS and pass it, with value 0, in whichever slot (press or release) the
            // binding should not report. The push-to-talk mapping passes it as the release value
            // instead.
            uint eventId = SimConnect.SIMCONNECT_UNUSED;
            // State 0 switches these input groups off while mappings are added. The closing lines
            // set state 1 again. GROUP5 is also switched on early, inside the push-to-talk block.
            this.simConnect.SetInputGroupState(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP2, 0U);
            this.simConnect.SetInputGroupState(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, 0U);
            this.simConnect.SetInputGroupState(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP4, 0U);
            this.simConnect.SetInputGroupState(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, 0U);

            // Every binding is compared with this empty string. A binding equal to it counts as
            // unset, and its whole block, including the client-event registration, is skipped.
            String input = string.Empty;            

            #region Joystick Settings:  
            // Push-to-talk registers only a down event and makes its own priority and state calls
            // for GROUP5. Unlike every later block, it does not test for "joy", so keyboard and
            // joystick bindings get the same mapping.
            if (this.pushToTalkKey.CompareTo(input) != 0)
            {
                // The client event is registered and then added to its group before the input
                // mapping that names it. Every block below keeps this order.
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.PUSH_TO_TALK_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.PUSH_TO_TALK_DOWN, false);
                // The press slot sends PUSH_TO_TALK_DOWN with value 1, the only mapping here that
                // uses value 1. The release slot gets null as its event and eventId as its value.
                this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, pushToTalkKey, SimEnvConnEngine.SYSTEMEVENTS.PUSH_TO_TALK_DOWN, 1U, null, eventId, false);
                // GROUP5 gets its priority and enabled state here. The priority is set again after
                // the play block, and the state again at the end of the method, so both calls
                // repeat later whether or not this block runs.
                this.simConnect.SetNotificationGroupPriority(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, 1U);
                this.simConnect.SetInputGroupState(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, 1U);
            }
            // Play and load both go in GROUP2. Both the _DOWN and _UP client events are registered
            // and grouped, but only PLAY_KEY_DOWN is put in a slot by either branch, always with
            // value 5.
            if (this.playKey.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.PLAY_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP2, SimEnvConnEngine.SYSTEMEVENTS.PLAY_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.PLAY_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP2, SimEnvConnEngine.SYSTEMEVENTS.PLAY_KEY_UP, false);
                // String.Contains(string) is an ordinal, case-sensitive test. Only the lowercase
                // substring "joy" selects the joystick branch, so a binding written with "Joy" or
                // "JOY" is mapped as a keyboard binding.
                if (!playKey.Contains("joy"))
                {                   
                    // Keyboard layout: the press slot gets the unused marker with value 0, and the
                    // release slot gets PLAY_KEY_DOWN with value 5. So PLAY_KEY_DOWN arrives when
                    // the key is let go, not when it is pressed.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP2, this.playKey, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, SimEnvConnEngine.SYSTEMEVENTS.PLAY_KEY_DOWN, 5U, false);
                }
                else
                {                    
                    // Joystick layout is the mirror image: PLAY_KEY_DOWN with value 5 on press,
                    // nothing on release. For example, one press-and-release of a binding
                    // containing "joy" yields one PLAY_KEY_DOWN at the press. The same action on
                    // any other binding yields one at the release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP2, this.playKey, SimEnvConnEngine.SYSTEMEVENTS.PLAY_KEY_DOWN, 5U, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, false);
                }
            }
            // All four groups get priority 1 here, whether or not any binding was mapped into
            // them. This runs between the play and load blocks, so load and every later block add
            // events to groups whose priority is already set.
            this.simConnect.SetNotificationGroupPriority(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP2, 1U);
            this.simConnect.SetNotificationGroupPriority(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, 1U);
            this.simConnect.SetNotificationGroupPriority(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP4, 1U);
            this.simConnect.SetNotificationGroupPriority(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, 1U);
            // Load shares GROUP2 with play and ends up with the same layout, even though its test
            // is written the other way round, with the "joy" case as the first branch.
            if (this.loadKey.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.LOAD_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP2, SimEnvConnEngine.SYSTEMEVENTS.LOAD_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.LOAD_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP2, SimEnvConnEngine.SYSTEMEVENTS.LOAD_KEY_UP, false);
                if (this.loadKey.Contains("joy"))
                {                    
                    // Joystick: LOAD_KEY_DOWN with value 5 on press, and the unused marker with
                    // value 0 on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP2, this.loadKey, SimEnvConnEngine.SYSTEMEVENTS.LOAD_KEY_DOWN, 5U, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, false);
                }
                else
                {                    
                    // Keyboard: the unused marker on press, and LOAD_KEY_DOWN with value 5 on
                    // release, matching the play key's keyboard layout.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP2, this.loadKey, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, SimEnvConnEngine.SYSTEMEVENTS.LOAD_KEY_DOWN, 5U, false);
                }
            }
            // Forward goes in GROUP3 and reverses the play and load timing: a joystick binding
            // reports on release, a keyboard binding on press. The value sent differs between the
            // two cases.
            if (this.forwardKey.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.FWD_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, SimEnvConnEngine.SYSTEMEVENTS.FWD_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.FWD_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, SimEnvConnEngine.SYSTEMEVENTS.FWD_KEY_UP, false);
                if (this.forwardKey.Contains("joy"))
                {
                    // Joystick: FWD_KEY_DOWN with value 5 on release, and nothing on press.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, forwardKey, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, SimEnvConnEngine.SYSTEMEVENTS.FWD_KEY_DOWN, 5U, false);
                }
                else
                {
                    // Keyboard: FWD_KEY_DOWN on press with value 3, not 5. For example, a keyboard
                    // press-and-release yields one FWD_KEY_DOWN carrying 3 at the press. A "joy"
                    // binding yields one carrying 5 at the release. A handler that reads the value
                    // can therefore tell the two cases apart.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, forwardKey, SimEnvConnEngine.SYSTEMEVENTS.FWD_KEY_DOWN, 3U, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, false);
                }
            }
            // Backward is placed in GROUP5, not in GROUP3 with forward. It follows forward's
            // timing but sends value 5 in both cases.
            if (this.backwardKey.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.BKW_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.BKW_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.BKW_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.BKW_KEY_UP, false);
                if (this.backwardKey.Contains("joy"))
                {
                    // Joystick: BKW_KEY_DOWN with value 5 on release, and the unused marker on
                    // press.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, this.backwardKey, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, SimEnvConnEngine.SYSTEMEVENTS.BKW_KEY_DOWN, 5U, false);
                }
                else
                {
                    // Keyboard: BKW_KEY_DOWN with value 5 on press, and the unused marker on
                    // release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, this.backwardKey, SimEnvConnEngine.SYSTEMEVENTS.BKW_KEY_DOWN, 5U, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, false);
                }
            }
            // Go-to-end sits in GROUP3 with forward and copies forward's layout and values. Its
            // test puts the non-"joy" case first.
            if (this.goToEndKey.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.GoToEnd_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, SimEnvConnEngine.SYSTEMEVENTS.GoToEnd_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.GoToEnd_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, SimEnvConnEngine.SYSTEMEVENTS.GoToEnd_KEY_UP, false);
                if (!this.goToEndKey.Contains("joy"))
                {                    
                    // Keyboard: GoToEnd_KEY_DOWN on press with value 3, and nothing on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, goToEndKey, SimEnvConnEngine.SYSTEMEVENTS.GoToEnd_KEY_DOWN, 3U, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, false);                    
                }
                else
                {                    
                    // Joystick: GoToEnd_KEY_DOWN on release with value 5, and nothing on press.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, goToEndKey, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, SimEnvConnEngine.SYSTEMEVENTS.GoToEnd_KEY_DOWN, 5U, false);
                }
            }
            // Go-to-start repeats the go-to-end layout in GROUP3 with its own events. A keyboard
            // press sends GoToStart_KEY_DOWN with value 3, and a joystick release sends it with
            // value 5.
            if (this.goToStartKey.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.GoToStart_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, SimEnvConnEngine.SYSTEMEVENTS.GoToStart_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.GoToStart_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, SimEnvConnEngine.SYSTEMEVENTS.GoToStart_KEY_UP, false);
                if (!this.goToStartKey.Contains("joy"))
                {                    
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, goToStartKey, SimEnvConnEngine.SYSTEMEVENTS.GoToStart_KEY_DOWN, 3U, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, false);
                }
                else
                {               
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, goToStartKey, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, SimEnvConnEngine.SYSTEMEVENTS.GoToStart_KEY_DOWN, 5U, false);
                }
            }
            // Slider back goes in GROUP5 and fills both slots, so each press and each release of
            // the binding produces an event.
            if (this.sliderBack.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.SLIDER_BKW_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.SLIDER_BKW_KEY_UP, false);
                // Both branches below pass the same arguments, so the result of this test makes no
                // difference. The press sends SLIDER_BKW_KEY_UP and the release sends
                // SLIDER_BKW_KEY_DOWN, each with value 5.
                if (!this.sliderBack.Contains("joy"))
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, sliderBack, SimEnvConnEngine.SYSTEMEVENTS.SLIDER_BKW_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN, 5U, false);
                }
                else
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, sliderBack, SimEnvConnEngine.SYSTEMEVENTS.SLIDER_BKW_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN, 5U, false);
                }
            }
            // Slider forward mirrors slider back in GROUP5, with its own pair of events.
            if (this.sliderFwd.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.SLIDER_FWD_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.SLIDER_FWD_KEY_UP, false);
                // As with slider back, both branches make the same call. The press sends
                // SLIDER_FWD_KEY_UP and the release sends SLIDER_FWD_KEY_DOWN, each with value 5,
                // for keyboard and joystick bindings alike.
                if (this.sliderFwd.Contains("joy"))
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, sliderFwd, SimEnvConnEngine.SYSTEMEVENTS.SLIDER_FWD_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN, 5U, false);
                }
                else
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, sliderFwd, SimEnvConnEngine.SYSTEMEVENTS.SLIDER_FWD_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN, 5U, false);
                }
            }
            // The record block is entered when recordKey is non-empty, and its branch tests
            // recordKey too, so the slot layout for record follows its own binding.
            if (this.recordKey.CompareTo(input) != 0)
            {
                // Record is the only binding placed in GROUP4, so that group's state and priority
                // affect only these two events.
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.RECORD_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP4, SimEnvConnEngine.SYSTEMEVENTS.RECORD_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.RECORD_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP4, SimEnvConnEngine.SYSTEMEVENTS.RECORD_KEY_UP, false);
                if (this.recordKey.Contains("joy"))
                {
                    // Joystick: RECORD_KEY_DOWN with value 5 on release, and the unused marker on
                    // press.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP4, recordKey, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, SimEnvConnEngine.SYSTEMEVENTS.RECORD_KEY_DOWN, 5U, false);
                }
                else
                {
                    // Keyboard: RECORD_KEY_DOWN with value 5 on press. This is the only mapping in
                    // the method passed with the maskable flag set to true. Every other mapping,
                    // including the joystick branch just above, passes false.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP4, recordKey, SimEnvConnEngine.SYSTEMEVENTS.RECORD_KEY_DOWN, 5U, (SimEnvConnEngine.SYSTEMEVENTS)(eventId), 0U, true);
                }
            }
            // The pitch, bank and heading blocks each choose their slot layout from their own
            // binding string. A non-joystick binding puts _KEY_DOWN on press and _KEY_UP on
            // release. A binding containing "joy" swaps the two.
            if (this.PitchUp.CompareTo(input) != 0)
            {
                // From here on, each block registers both events in GROUP5 and fills both slots
                // with value 5. A full press and release therefore always produces two events.
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.PitchUp_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.PitchUp_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.PitchUp_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.PitchUp_KEY_UP, false);
                if (!this.PitchUp.Contains("joy"))
                {
                    // Keyboard: PitchUp_KEY_DOWN on press, and PitchUp_KEY_UP on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, PitchUp, SimEnvConnEngine.SYSTEMEVENTS.PitchUp_KEY_DOWN, 5U, SimEnvConnEngine.SYSTEMEVENTS.PitchUp_KEY_UP, 5U, false);
                }
                else
                {
                    // Joystick: the same two events with their slots swapped, so a press arrives
                    // as PitchUp_KEY_UP. A handler keyed on the event name sees opposite meanings
                    // for keyboard and joystick bindings.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, PitchUp, SimEnvConnEngine.SYSTEMEVENTS.PitchUp_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.PitchUp_KEY_DOWN, 5U, false);
                }
            }
            // This block follows the PitchUp rule and tests its own binding as well.
            if (this.PitchDown.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.PitchDown_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.PitchDown_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.PitchDown_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.PitchDown_KEY_UP, false);
                if (!this.PitchDown.Contains("joy"))
                {
                    // Keyboard: PitchDown_KEY_DOWN on press, and PitchDown_KEY_UP on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, PitchDown, SimEnvConnEngine.SYSTEMEVENTS.PitchDown_KEY_DOWN, 5U, SimEnvConnEngine.SYSTEMEVENTS.PitchDown_KEY_UP, 5U, false);
                }
                else
                {
                    // Joystick: PitchDown_KEY_UP on press, and PitchDown_KEY_DOWN on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, PitchDown, SimEnvConnEngine.SYSTEMEVENTS.PitchDown_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.PitchDown_KEY_DOWN, 5U, false);
                }
            }
            // Bank right and bank left follow the PitchUp rule, keyed on their own bindings.
            if (this.BankRight.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.BankRight_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.BankRight_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.BankRight_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.BankRight_KEY_UP, false);
                if (!this.BankRight.Contains("joy"))
                {
                    // Keyboard: BankRight_KEY_DOWN on press, and BankRight_KEY_UP on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, BankRight, SimEnvConnEngine.SYSTEMEVENTS.BankRight_KEY_DOWN, 5U, SimEnvConnEngine.SYSTEMEVENTS.BankRight_KEY_UP, 5U, false);
                }
                else
                {
                    // Joystick: BankRight_KEY_UP on press, and BankRight_KEY_DOWN on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, BankRight, SimEnvConnEngine.SYSTEMEVENTS.BankRight_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.BankRight_KEY_DOWN, 5U, false);
                }
            }
            // BankLeft uses its own event pair. A keyboard press sends BankLeft_KEY_DOWN, and a
            // press of a "joy" binding sends BankLeft_KEY_UP.
            if (this.BankLeft.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.BankLeft_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.BankLeft_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.BankLeft_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.BankLeft_KEY_UP, false);
                if (!this.BankLeft.Contains("joy"))
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, BankLeft, SimEnvConnEngine.SYSTEMEVENTS.BankLeft_KEY_DOWN, 5U, SimEnvConnEngine.SYSTEMEVENTS.BankLeft_KEY_UP, 5U, false);
                }
                else
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, BankLeft, SimEnvConnEngine.SYSTEMEVENTS.BankLeft_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.BankLeft_KEY_DOWN, 5U, false);
                }
            }
            // Heading right and left follow the PitchUp rule, keyed on their own bindings.
            if (this.HDGRight.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.HDGRight_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.HDGRight_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.HDGRight_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.HDGRight_KEY_UP, false);
                if (!this.HDGRight.Contains("joy"))
                {
                    // Keyboard: HDGRight_KEY_DOWN on press, and HDGRight_KEY_UP on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, HDGRight, SimEnvConnEngine.SYSTEMEVENTS.HDGRight_KEY_DOWN, 5U, SimEnvConnEngine.SYSTEMEVENTS.HDGRight_KEY_UP, 5U, false);
                }
                else
                {
                    // Joystick: HDGRight_KEY_UP on press, and HDGRight_KEY_DOWN on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, HDGRight, SimEnvConnEngine.SYSTEMEVENTS.HDGRight_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.HDGRight_KEY_DOWN, 5U, false);
                }
            }
            // HDGLeft uses its own event pair. A keyboard press sends HDGLeft_KEY_DOWN, and a
            // press of a "joy" binding sends HDGLeft_KEY_UP, with value 5 either way.
            if (this.HDGLeft.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.HDGLeft_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.HDGLeft_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.HDGLeft_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.HDGLeft_KEY_UP, false);
                if (!this.HDGLeft.Contains("joy"))
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, HDGLeft, SimEnvConnEngine.SYSTEMEVENTS.HDGLeft_KEY_DOWN, 5U, SimEnvConnEngine.SYSTEMEVENTS.HDGLeft_KEY_UP, 5U, false);
                }
                else
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, HDGLeft, SimEnvConnEngine.SYSTEMEVENTS.HDGLeft_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.HDGLeft_KEY_DOWN, 5U, false);
                }
            }
            // Some eye blocks have the opposite test sense. For EyeUp and EyeForward, a
            // binding containing "joy" gives _KEY_UP on press. For EyeDown, EyeRight, EyeLeft and
            // EyeBackward, a binding without "joy" gives _KEY_DOWN on press.
            if (this.EyeUp.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_UP, false);
                // This block writes its test and its branches in the opposite order to EyeDown's,
                // so the two flips cancel. The outcome matches the pitch blocks: a keyboard press
                // sends EyeUp_KEY_DOWN, and a "joy" press sends EyeUp_KEY_UP, each with value 5.
                if (this.EyeUp.Contains("joy"))
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeUp, SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_DOWN, 5U, false);
                }
                else
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeUp, SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_DOWN, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_UP, 5U, false);
                }
            }
            // EyeDown takes _KEY_DOWN on press when its binding lacks "joy".
            if (this.EyeDown.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeDown_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeDown_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeDown_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeDown_KEY_UP, false);
                if (!this.EyeDown.Contains("joy"))
                {
                    // Keyboard: EyeDown_KEY_DOWN on press, and EyeDown_KEY_UP on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeDown, SimEnvConnEngine.SYSTEMEVENTS.EyeDown_KEY_DOWN, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeDown_KEY_UP, 5U, false);
                }
                else
                {
                    // Joystick: EyeDown_KEY_UP on press, and EyeDown_KEY_DOWN on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeDown, SimEnvConnEngine.SYSTEMEVENTS.EyeDown_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeDown_KEY_DOWN, 5U, false);
                }
            }
            // EyeRight follows the EyeDown test order with its own event pair. A keyboard press
            // sends EyeRight_KEY_DOWN, and a "joy" press sends EyeRight_KEY_UP.
            if (this.EyeRight.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeRight_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeRight_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeRight_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeRight_KEY_UP, false);
                if (!this.EyeRight.Contains("joy"))
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeRight, SimEnvConnEngine.SYSTEMEVENTS.EyeRight_KEY_DOWN, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeRight_KEY_UP, 5U, false);
                }
                else
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeRight, SimEnvConnEngine.SYSTEMEVENTS.EyeRight_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeRight_KEY_DOWN, 5U, false);
                }
            }
            // EyeLeft follows the EyeDown test order with its own event pair. A keyboard press
            // sends EyeLeft_KEY_DOWN, and a "joy" press sends EyeLeft_KEY_UP.
            if (this.EyeLeft.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeLeft_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeLeft_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeLeft_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeLeft_KEY_UP, false);
                if (!this.EyeLeft.Contains("joy"))
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeLeft, SimEnvConnEngine.SYSTEMEVENTS.EyeLeft_KEY_DOWN, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeLeft_KEY_UP, 5U, false);
                }
                else
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeLeft, SimEnvConnEngine.SYSTEMEVENTS.EyeLeft_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeLeft_KEY_DOWN, 5U, false);
                }
            }
            if (this.EyeUp.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_UP, false);
                if (this.EyeUp.Contains("joy"))
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeUp, SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_DOWN, 5U, false);
                }
                else
                {
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeUp, SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_DOWN, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeUp_KEY_UP, 5U, false);
                }
            }
            // EyeBackward uses the same layout as EyeDown, keyed on its own binding.
            if (this.EyeBackward.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeBackward_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeBackward_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeBackward_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeBackward_KEY_UP, false);
                if (!this.EyeBackward.Contains("joy"))
                {
                    // Keyboard: EyeBackward_KEY_DOWN on press, and EyeBackward_KEY_UP on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeBackward, SimEnvConnEngine.SYSTEMEVENTS.EyeBackward_KEY_DOWN, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeBackward_KEY_UP, 5U, false);
                }
                else
                {
                    // Joystick: EyeBackward_KEY_UP on press, and EyeBackward_KEY_DOWN on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeBackward, SimEnvConnEngine.SYSTEMEVENTS.EyeBackward_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeBackward_KEY_DOWN, 5U, false);
                }
            }
            // EyeForward uses the inverted test, like EyeUp. A binding containing "joy" sends
            // _KEY_UP on press.
            if (this.EyeForward.CompareTo(input) != 0)
            {
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeForward_KEY_DOWN, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeForward_KEY_DOWN, false);
                this.simConnect.MapClientEventToSimEvent(SimEnvConnEngine.SYSTEMEVENTS.EyeForward_KEY_UP, String.Empty);
                this.simConnect.AddClientEventToNotificationGroup(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, SimEnvConnEngine.SYSTEMEVENTS.EyeForward_KEY_UP, false);
                if (this.EyeForward.Contains("joy"))
                {
                    // Joystick: EyeForward_KEY_UP on press and EyeForward_KEY_DOWN on release.
                    // This is the same slot order every pitch, bank, heading and eye block gives a
                    // "joy" binding.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeForward, SimEnvConnEngine.SYSTEMEVENTS.EyeForward_KEY_UP, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeForward_KEY_DOWN, 5U, false);
                }
                else
                {
                    // Keyboard: EyeForward_KEY_DOWN on press, and EyeForward_KEY_UP on release.
                    this.simConnect.MapInputEventToClientEvent(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, EyeForward, SimEnvConnEngine.SYSTEMEVENTS.EyeForward_KEY_DOWN, 5U, SimEnvConnEngine.SYSTEMEVENTS.EyeForward_KEY_UP, 5U, false);
                }
            }
            #endregion

            // Switches all four groups on with state 1, including any group whose bindings were
            // all empty. This undoes the state 0 set at the start. It runs only if every block
            // above completed without throwing.
            this.simConnect.SetInputGroupState(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP2, 1U);
            this.simConnect.SetInputGroupState(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP3, 1U);
            this.simConnect.SetInputGroupState(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP4, 1U);
            this.simConnect.SetInputGroupState(SimEnvConnEngine.NOTIFICATION_GROUPS_INPUT.GROUP5, 1U);
        }
    }

}
