/*
 * Replays a single recorded flight frame into a SimConnect session. It runs optional fly-by camera
 * setup first, then per-frame control events such as rotor, radio and light settings, then three
 * base passes and an optional per-aircraft remap, and finally sends one or more data structs to
 * the object in ID. The struct layout comes from title keywords ("777 ", "737", "fenix", the rotor
 * keywords, "orni", "a320neo v2") combined with the performance, frame-by-frame rendering and
 * CustomV1 flags, and RecordMode then chooses between a data send, SetCPos, both, or neither.
 * Several fields carry state from call to call: the light and gear caches, lastFlyByFov,
 * hotkeyFired, gearOverride, playAltitudeOffset and m_SchemaSchema, so what one call sends depends
 * on what earlier calls sent. Frames with entries in lastShownFrameEvents take a separate path
 * that can send once per event and can start a hotkey press on a background task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.FlightSimulator.SimConnect;

#pragma warning disable CA1416

namespace SimEnvConnEngine
{
    public partial class FSConnEngine : SimEnvConnEngine
    {

        /// <summary>
        /// Pushes one recorded frame into the simulator. The payload must be a boxed
        /// RecordFlightInfo.RecordFlightInfoStruct, and a null or other type fails on the cast.
        /// When isconfig2 is true, the AdjustFrameForAircraft pass is skipped. The frame is sent to the object
        /// held in this.ID. RecordMode decides what happens: "0" sends the struct with
        /// SetDataOnSimObject, "1" calls SetCPos and then sends the struct, "2" calls SetCPos only,
        /// and any other value sends nothing.
        /// </summary>
        public void SetDataToSimulator(Enum asset, Enum visitor, object dic, bool isconfig2 = false)
        {
            // Every later step reads and edits this local recordFlightInfo: the title fallback,
            // the gear overrides and the AdjustFrameForAircraft result are all written back into
            // it, and the final WriteCustomValues call receives it in that edited state.
            RecordFlightInfo.RecordFlightInfoStruct recordFlightInfo = (RecordFlightInfo.RecordFlightInfoStruct)dic;

            // FBC mode only adds fly-by camera work ahead of the normal send; in both modes the
            // frame is still converted and sent by the code further down.
            if (this.FBCMode)
            {
                // In FBC mode, shotStartMs holds the current wall-clock time in milliseconds
                // since DateTime's epoch, taken from DateTime.Now. Outside FBC mode it is reset to
                // zero below, so a nonzero value marks a frame sent in FBC mode.
                this.shotStartMs = new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds;

                // The FOV is sent only when it differs from the last value sent and forcePlacement
                // is false. This keeps CameraSet from firing on every frame. The explicit cast to
                // bool means forcePlacement is a nullable or object-typed flag, and a null value
                // throws here.
                if (this.lastFlyByFov != this.FlyByFOV && !this.forcePlacement)
                {
                    // Starting from default leaves every camera field except Fov at its zero value
                    // when the struct is handed to CameraSet.
                    SIMCONNECT_DATA_CAMERA simconnect_DATA_CAMERA = default(SIMCONNECT_DATA_CAMERA);
                    // The chained assignment writes FlyByFOV into the camera struct and records it
                    // in lastFlyByFov in one step. Later frames with the same FOV therefore skip
                    // the call.
                    this.lastFlyByFov = (simconnect_DATA_CAMERA.Fov = this.FlyByFOV);
                    this.simConnect.CameraSet(simconnect_DATA_CAMERA, 8U);
                }

                // FBCPreparation runs before the null-title fallback below, so it receives the
                // title exactly as recorded, which can be null. Distance, angle and maximum
                // distance come from fields on this instance, while position, heading and ground
                // altitude come from the frame.
                this.FBCPreparation(recordFlightInfo.title, replayFlyByDistance, recordFlightInfo.groundAltitude, this.replayFlyByAngle, recordFlightInfo.latitude, recordFlightInfo.longitude, recordFlightInfo.heading, this.replayFlyByMaxDistance);

                // The camera data request is issued again on every FBC frame.
                // SIMCONNECT_PERIOD.SECOND asks for a result about once per second, and object id
                // 0 is the SimConnect user object. Results come back through the SimConnect
                // receive callbacks, not through this method.
                this.simConnect.RequestDataOnSimObject(RecordFlightInfo.DATA_REQUESTS_CUSTOM.REQUEST_RecordFlightInfoCameraForFBC, RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInternalCameraMSFSForFBC, 0U, SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0U, 0U, 0U);
            }
            if (!this.FBCMode)
            {
                this.shotStartMs = 0d;
            }

            // A frame with no title inherits the title of the current user aircraft, in normal
            // and in instant replay.
            if(recordFlightInfo.title == null) recordFlightInfo.title = ActualPlaneRecordFlightInfoStructInit.title; // Récupération du titre de l'avion pour les calculs

            // The keyword tests are case-insensitive substring matches on the frame title, so
            // "Bell 407" matches "bell", and any title containing "h135" also matches "h1". If
            // both the frame title and the current aircraft title are null, the ToLower call here
            // throws NullReferenceException.
            if (recordFlightInfo.title.ToLower().Contains("cabri") || recordFlightInfo.title.ToLower().Contains("bell") || recordFlightInfo.title.ToLower().Contains("h1") || recordFlightInfo.title.ToLower().Contains("hx")) 
            { 
                // Unlike the light settings further down, none of these rotor, alternator or nav
                // light operations is cached. Each one is sent on every frame whose title matches,
                // even when the value has not changed since the previous frame.
                if (recordFlightInfo.rBrakeA) SetOperation("ROTOR_BRAKE_ON", "1", "Double");
                else SetOperation("ROTOR_BRAKE_OFF", "1", "Double");
                // The clutch and governor booleans are sent as "1" or "0" set values. The brake,
                // alternator and nav lights instead choose between separate ON and OFF operations,
                // each with a fixed "1" argument.
                SetOperation("ROTOR_CLUTCH_SWITCH_SET",
                    (recordFlightInfo.rClutchHandlePos)?"1":"0", "Double");
                SetOperation("ROTOR_GOV_SWITCH_SET", (recordFlightInfo.rGovSwitchPos)?"1":"0", "Double");
                // The two trim values are sent as the field's own ToString text rather than a
                // fixed "0" or "1".
                SetOperation("ROTOR_LATERAL_TRIM_SET", recordFlightInfo.rLatTrimPct.ToString(), "Double");
                SetOperation("ROTOR_LONGITUDINAL_TRIM_SET", recordFlightInfo.rLongTrimPct.ToString(), "Double");
                // Alternator and nav light events are sent only for titles that match the rotor
                // keywords; other titles never get them from this method.
                if (recordFlightInfo.eAlter) SetOperation("ALTERNATOR_ON", "1", "Double");
                else SetOperation("ALTERNATOR_OFF", "1", "Double");
                if (recordFlightInfo.LNav) SetOperation("NAV_LIGHTS_ON", "1", "Double");
                else SetOperation("NAV_LIGHTS_OFF", "1", "Double");
            }

            // This test reads the title of the current user aircraft, not the frame title. A frame
            // recorded in one aircraft therefore has its radios set or skipped according to the
            // aircraft loaded now. A null current title counts as not "airbus", so the radios are
            // sent.
            if (ActualPlaneRecordFlightInfoStructInit.title == null || !ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("airbus"))
            {
                // All six frequencies are passed with the "BCD" tag instead of "Double". Each one
                // is sent on every frame with no change cache.
                SetOperation("NAV1_RADIO_SET", recordFlightInfo.NAV1.ToString(), "BCD");
                SetOperation("NAV1_STBY_SET", recordFlightInfo.NAVSTANDBY1.ToString(), "BCD");
                SetOperation("NAV2_RADIO_SET", recordFlightInfo.NAV2.ToString(), "BCD");
                SetOperation("NAV2_STBY_SET", recordFlightInfo.NAVSTANDBY2.ToString(), "BCD");
                SetOperation("COM_RADIO_SET", recordFlightInfo.COM1.ToString(), "BCD");
                SetOperation("COM_STBY_RADIO_SET", recordFlightInfo.COMSTANDBY1.ToString(), "BCD");
            }
            // Landing lights are sent only when their on/off state changes. lastLandingLightsSent caches
            // the last value sent as 0 or 1. If the cache starts at any other value, the first
            // frame always sends.
            if (Convert.ToInt32(recordFlightInfo.LLanding) != this.lastLandingLightsSent)
            {
                // Worked case: LLanding is true and lastLandingLightsSent is 0. Convert.ToInt32
                // gives 1, the values differ, "1" is sent and the cache becomes 1. On the next
                // frame with LLanding still true, 1 equals 1 and nothing is sent.
                if (recordFlightInfo.LLanding) SetOperation("LANDING_LIGHTS_SET", "1", "Double");
                else SetOperation("LANDING_LIGHTS_SET", "0", "Double");

                this.lastLandingLightsSent = Convert.ToInt32(recordFlightInfo.LLanding);
            }
            // Strobes follow the same send-on-change rule, with the last value sent cached in
            // lastStrobesSent.
            if (Convert.ToInt32(recordFlightInfo.LStrobe) != this.lastStrobesSent)
            {
                // Strobes and panel lights keep separate caches, so a change in one never causes
                // the other to be sent again.
                if (recordFlightInfo.LStrobe) SetOperation("STROBES_SET", "1", "Double");
                else SetOperation("STROBES_SET", "0", "Double");

                this.lastStrobesSent = Convert.ToInt32(recordFlightInfo.LStrobe);
            }
            // Panel lights follow the same send-on-change rule, with the last value sent cached in
            // lastPanelLightsSent.
            if (Convert.ToInt32(recordFlightInfo.LPanel) != this.lastPanelLightsSent)
            {
                // The negated test only reverses the branch order. False still sends "0" and true
                // sends "1", as for the other lights.
                if (!recordFlightInfo.LPanel) SetOperation("PANEL_LIGHTS_SET", "0", "Double");
                else SetOperation("PANEL_LIGHTS_SET", "1", "Double");
                this.lastPanelLightsSent = Convert.ToInt32(recordFlightInfo.LPanel);
            }
            if (ActualPlaneRecordFlightInfoStructInit.title == null || !ActualPlaneRecordFlightInfoStructInit.title.ToLower().Contains("airbus"))
            {
                SetOperation("NAV1_STBY_SET", recordFlightInfo.NAVSTANDBY1.ToString(), "BCD");
                SetOperation("NAV2_RADIO_SET", recordFlightInfo.NAV2.ToString(), "BCD");
                SetOperation("NAV2_STBY_SET", recordFlightInfo.NAVSTANDBY2.ToString(), "BCD");
            }

            // These five structs are declared at method scope so that values converted before the
            // title dispatch can be sent inside it. The 747, 747 PerfMode and generic rendering
            // structs filled just below are read later by the 777 branch and the default rendering
            // branch. The 737 and 747 rendering structs are filled only inside their own branches.
            RecordFlightInfo.RecordFlightInfoStructPMDG747PerfMode recordFlightInfoStructPMDG747PerfMode = default(RecordFlightInfo.RecordFlightInfoStructPMDG747PerfMode);
            RecordFlightInfo.RecordFlightInfoStructPMDG747 recordFlightInfoStructPMDG = default(RecordFlightInfo.RecordFlightInfoStructPMDG747);
            RecordFlightInfo.RecordFlightInfoStructRendering recordFlightInfoStructRendering = default(RecordFlightInfo.RecordFlightInfoStructRendering);
            RecordFlightInfo.RecordFlightInfoStructPMDG747Rendering recordFlightInfoStructPMDG747Rendering = default(RecordFlightInfo.RecordFlightInfoStructPMDG747Rendering);
            RecordFlightInfo.RecordFlightInfoStructPMDG737Rendering recordFlightInfoStructPMDG737Rendering = default(RecordFlightInfo.RecordFlightInfoStructPMDG737Rendering);

            // RunBase, ReplayControls and CollectBase all see the frame before the gear overrides
            // and before AdjustFrameForAircraft, so nothing those later steps change reaches these
            // three calls.
            this.RunBase(recordFlightInfo, 0U);
            this.ReplayControls(recordFlightInfo, 0U);
            this.CollectBase(recordFlightInfo, 0U);

            // For titles containing "orni", gear up and down is sent as a one-time client event.
            // lastGearCommand caches the last state sent: 0 means up and 1 means down. The gear
            // position fields on the local frame are then forced to 0 or 1 so that the later
            // conversion agrees with the event.
            if(recordFlightInfo.title.ToLowerInvariant().Contains("orni"))
            {
                // Worked case: lastGearCommand is 1 and a frame arrives with landGear false.
                // GEAR_UP is sent, the cache becomes 0 and the three gear fields are set to 0. The
                // next frame with landGear false fails both tests, so no event is sent and the
                // gear fields keep their recorded values. A cache that starts at any value other
                // than 0 or 1 makes the first frame send.
                if (!recordFlightInfo.landGear && this.lastGearCommand!=0)
                {
                    // The event goes to userObjectId, not to this.ID, which receives the data
                    // structs. With SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY, SimConnect treats
                    // the group argument as a priority value. The 1 is the event data.
                    this.simConnect.TransmitClientEvent(this.userObjectId, EVENTS.GEAR_UP,1,NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    this.lastGearCommand = 0;
                    // Only the frame that transmits the event gets forced gear values.
                    // AdjustFrameForAircraft then receives these forced values as part of the
                    // frame it may map.
                    recordFlightInfo.GearCenter = 0d;
                    recordFlightInfo.GearLeft = 0d;
                    recordFlightInfo.GearRight = 0d;
                }
                else
                {
                    // Reached when the gear is down, or when it is up and the up command was the
                    // last one sent. GEAR_DOWN goes out only for a down frame whose cache is not
                    // already 1.
                    if(recordFlightInfo.landGear && this.lastGearCommand != 1)
                    {
                        this.simConnect.TransmitClientEvent(this.userObjectId, EVENTS.GEAR_DOWN, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        this.lastGearCommand = 1;
                        recordFlightInfo.GearCenter = 1d;
                        recordFlightInfo.GearLeft = 1d;
                        recordFlightInfo.GearRight = 1d;
                    }
                }
            }

            // AdjustFrameForAircraft can replace the whole frame. Every conversion below therefore uses the
            // mapped frame, unless isconfig2 is true.
            if(!isconfig2)
                recordFlightInfo = AdjustFrameForAircraft(recordFlightInfo, 0u);

            // These conversions run before the title tests. recordFlightInfoStructPMDG and
            // recordFlightInfoStructPMDG747PerfMode are sent only in the 777 branch, and
            // recordFlightInfoStructRendering only in the default-aircraft rendering branch. The
            // 737 path and the other default paths build their own structs from recordFlightInfo
            // further down.
            if (!this.isPerformanceMode)
            {
                if (this.IsVideoRenderingFrameByFrameEnabled == false) recordFlightInfoStructPMDG = this.ConvertToPMDG747Format(recordFlightInfo);
                else recordFlightInfoStructRendering = this.ConvertToRenderingFormat(recordFlightInfo);
            }
            else
            {
                recordFlightInfoStructPMDG747PerfMode = this.ConvertToPMDG747FormatPerfMode(recordFlightInfo);
            }

            // Same fallback as the one at the top. It matters if AdjustFrameForAircraft returned a frame with
            // no title.
            if (!IsInstantReplayModeActive && recordFlightInfo.title == null) recordFlightInfo.title = ActualPlaneRecordFlightInfoStructInit.title; // Récupération du titre de l'avion pour les calculs

            // Worked case: "777 300ER" lowers to a string containing "777 " and goes to the 777
            // branch at the end. "777-300ER" has no space after the digits and falls through to
            // the "737" test. Because "777 " is tested first, a title containing both goes to the
            // 777 branch.
            if (!recordFlightInfo.title.ToLowerInvariant().Contains("777 "))
            {
                // "737" needs no trailing space, so "737-800" goes to the branch marked 737
                // Add-ons. Every other title falls to the default-aircraft handling.
                if (!recordFlightInfo.title.ToLowerInvariant().Contains("737"))
                {
                    // isPerformanceMode selects performance mode. When it is set, the slimmer
                    // PerfMode struct is sent and the event and camera handling is skipped.
                    if (!this.isPerformanceMode)
                    { // default aircraft
                        // With CustomV1 set, the event list, the title subtypes, the rendering
                        // flag, m_SchemaSchema and the plane-takeover flag are all bypassed. The
                        // CustomV1 struct is sent whenever RecordMode is "0" or "1".
                        if (!this.CustomV1)
                        {
                            // With frame-by-frame rendering on, the event list is not read at all,
                            // and the rendering branch further down sends instead.
                            if (this.IsVideoRenderingFrameByFrameEnabled == false)
                            {
                                // This struct is filled and sent only when a CHANGECAMERA payload
                                // has no ';' and the title lacks "fenix". On other paths it is
                                // never sent.
                                RecordFlightInfo.RecordFlightInfoStructDefaultAircraft recordFlightInfoStructAttachedEvent = default(RecordFlightInfo.RecordFlightInfoStructDefaultAircraft);
                                // lastShownFrameEvents holds the events attached to this frame, keyed
                                // by time. Each entry's Value is a pair: the event kind, then its
                                // payload string. With no events present, the else branch sends
                                // the regular struct for the aircraft type.
                                if (lastShownFrameEvents != null && lastShownFrameEvents.Count>0)
                                {
                                    // Each matching entry triggers its own conversion and send, so
                                    // a frame that carries two events can reach SetDataOnSimObject
                                    // twice in one call. An entry whose kind matches none of the
                                    // four tests sends nothing, so a frame whose entries are all
                                    // of unknown kinds sends no struct.
                                    foreach (KeyValuePair<DateTime, KeyValuePair<string, string>> item in lastShownFrameEvents)
                                    {
                                        // Kinds are compared as strings against the enum member
                                        // names from ToString(), so a key must match the name
                                        // exactly, including case.
                                        if (item.Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.CHANGECAMERA.ToString())
                                        {
                                            var data = item.Value.Value.Split(';');
                                            // A payload that contains ';' goes to the extended
                                            // camera path. A payload without ';', including the
                                            // empty string (which splits into one empty element),
                                            // goes to the else branch with a plain camera name or
                                            // hotkey.
                                            if (data.Length != 1)
                                            {
                                                var recordFlightInfoStructDefaultAircraftCameraEx = default(RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCameraEx);
                                                data = item.Value.Value.Split(';');
                                                if (data.Length > 1)
                                                {
                                                    // Worked case: "External;2-5" splits into "External"
                                                    // and "2-5", then into "2" and "5", giving
                                                    // ConvertToDefaultAircraftFormatCameraEx(frame, 3,
                                                    // 2, 5). A second part such as "2", with no '-',
                                                    // leaves the struct at its default, which is still
                                                    // sent below. A third number, as in "2-5-7", is
                                                    // ignored.
                                                    var num = data[1].Split('-');
                                                    if (num.Length > 1)
                                                    {
                                                        // The three names map to the second argument as
                                                        // External to 3, Showcase to 4 and Cockpit to 2. Any
                                                        // other first part also leaves the default struct to
                                                        // be sent. Convert.ToInt32 throws FormatException
                                                        // for a non-numeric part, including the empty first
                                                        // part that a leading minus sign produces.
                                                        if (data[0] == "External")
                                                            recordFlightInfoStructDefaultAircraftCameraEx = ConvertToDefaultAircraftFormatCameraEx(recordFlightInfo, 3, Convert.ToInt32(num[0]), Convert.ToInt32(num[1]));
                                                        if (data[0] == "Showcase")
                                                            recordFlightInfoStructDefaultAircraftCameraEx = ConvertToDefaultAircraftFormatCameraEx(recordFlightInfo, 4, Convert.ToInt32(num[0]), Convert.ToInt32(num[1]));
                                                        if (data[0] == "Cockpit")
                                                            recordFlightInfoStructDefaultAircraftCameraEx = ConvertToDefaultAircraftFormatCameraEx(recordFlightInfo, 2, Convert.ToInt32(num[0]), Convert.ToInt32(num[1]));
                                                    }
                                                }
                                                else
                                                {
                                                    if (item.Value.Value == "External")
                                                        recordFlightInfoStructDefaultAircraftCameraEx = ConvertToDefaultAircraftFormatCameraEx(recordFlightInfo, 3, -1, -1);
                                                    if (item.Value.Value == "Showcase")
                                                        recordFlightInfoStructDefaultAircraftCameraEx = ConvertToDefaultAircraftFormatCameraEx(recordFlightInfo, 4, -1, -1);
                                                    if (item.Value.Value == "Cockpit")
                                                        recordFlightInfoStructDefaultAircraftCameraEx = ConvertToDefaultAircraftFormatCameraEx(recordFlightInfo, 2, -1, -1);
                                                }

                                                // The m_SchemaSchema and plane-takeover tests guard
                                                // only the data send, so in modes "1" and "2"
                                                // SetCPos still runs while they block it. On this
                                                // camera path the takeover test has no
                                                // instant-replay exception.
                                                if (this.RecordMode == "0")
                                                {
                                                    if (!m_SchemaSchema && !this.IsTakeControlUserPlaneActive)
                                                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraEx, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraftCameraEx);
                                                }
                                                else if (this.RecordMode == "1")
                                                {
                                                    // SetCPos runs before the struct send, so in mode
                                                    // "1" the position step always comes first on the
                                                    // same frame.
                                                    SetCPos(recordFlightInfo);
                                                    if (!m_SchemaSchema && !this.IsTakeControlUserPlaneActive)
                                                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCameraEx, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraftCameraEx);
                                                }
                                                else
                                                {
                                                    if (this.RecordMode == "2")
                                                        SetCPos(recordFlightInfo);
                                                }
                                            }
                                            else
                                            {
                                                // A payload without ';' still sends the regular
                                                // struct for this frame first. Titles containing
                                                // "fenix" use the Fenix layout and all others the
                                                // default layout; the rotor, "orni" and "a320neo v2"
                                                // subtypes are not applied on this path.
                                                if (recordFlightInfo.title.ToLowerInvariant().Contains("fenix"))
                                                {
                                                    var recordFlightInfoStructFenixAircraft = default(RecordFlightInfo.RecordFlightInfoStructFenixAircraft);
                                                    recordFlightInfoStructFenixAircraft = ConvertToFenixAircraftFormat(recordFlightInfo);
                                                    if (this.RecordMode == "0")
                                                    {
                                                        // In the Fenix and default sends of this
                                                        // plain-payload path, the takeover test has no
                                                        // instant-replay exception, unlike the no-event path
                                                        // further down.
                                                        if (!this.m_SchemaSchema && !this.IsTakeControlUserPlaneActive)
                                                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFenixAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructFenixAircraft);
                                                    }
                                                    else
                                                    {
                                                        if (this.RecordMode == "1")
                                                        {
                                                            SetCPos(recordFlightInfo);
                                                            if (!this.m_SchemaSchema && (!this.IsTakeControlUserPlaneActive))
                                                                this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFenixAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructFenixAircraft);
                                                        }
                                                        else
                                                        {
                                                            if (this.RecordMode == "2")
                                                                SetCPos(recordFlightInfo);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    recordFlightInfoStructAttachedEvent = ConvertToDefaultAircraftFormat(recordFlightInfo);
                                                    if (this.RecordMode == "0")
                                                    {
                                                        if (!this.m_SchemaSchema && !this.IsTakeControlUserPlaneActive)
                                                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructAttachedEvent);
                                                    }
                                                    else
                                                    {
                                                        if (this.RecordMode == "1")
                                                        {
                                                            SetCPos(recordFlightInfo);
                                                            if (!this.m_SchemaSchema && (!this.IsTakeControlUserPlaneActive))
                                                                this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructAttachedEvent);
                                                        }
                                                        else
                                                        {
                                                            if (this.RecordMode == "2")
                                                                SetCPos(recordFlightInfo);
                                                        }
                                                    }
                                                }
                                                // hotkeyFired allows the hotkey to fire only once
                                                // per run of CHANGECAMERA frames. It is cleared
                                                // again by LANDINGGEARS, ALTITUDEOFFSET and
                                                // HIGHLIGHT events, or by any frame with no events.
                                                if (hotkeyFired == false)
                                                {
                                                    // Any non-empty first part that is not one of the
                                                    // three camera names is treated as a key
                                                    // combination. Worked case: "CTRL+SHIFT+F1" splits
                                                    // into "CTRL", "SHIFT" and "F1". These become "^",
                                                    // "+" and "{F1}", and the joined string is "^+{F1}"
                                                    // in SendKeys-style notation.
                                                    if (data[0] != "Cockpit" && data[0] != "Showcase" && data[0] != "External" && data[0] != "")
                                                    {
                                                        //Hotkey combinaison manage
                                                        string[] KeysCombo = data[0].ToString().Split('+');
                                                        // The clone supplies the original parts for the
                                                        // tests, while KeysCombo is overwritten in place, at
                                                        // the same index, with the converted tokens.
                                                        string[] CopyKeysCombo = (string[])KeysCombo.Clone();
                                                        //search in array of string special keys to use it as specific sendkeys string, for combinaison handle
                                                        string pressKey = "";
                                                        byte iindex = 0;
                                                        // The substring tests run in the order CTRL, ALT,
                                                        // SHIFT. A part such as "LCTRL" still becomes "^",
                                                        // and a part that contains both CTRL and ALT yields
                                                        // only "^". Every other part, such as "A", is
                                                        // wrapped in braces as "{A}".
                                                        foreach (string key in CopyKeysCombo) {
                                                            if (key.Contains("CTRL")) KeysCombo[iindex] = "^";
                                                            else if (key.Contains("ALT")) KeysCombo[iindex] = "%";
                                                            else if (key.Contains("SHIFT")) KeysCombo[iindex] = "+";
                                                            else KeysCombo[iindex] = "{" + KeysCombo[iindex] + "}";
                                                            iindex++;
                                                        }
                                                        // string.Concat joins the tokens with no separator,
                                                        // so the '+' splitters from the payload do not
                                                        // appear in the result except as the SHIFT token.
                                                        pressKey = string.Concat(KeysCombo);

                                                        // PressKey runs on a thread-pool task, so this
                                                        // method does not wait for it and returns without
                                                        // observing the task. hotkeyFired is set at once,
                                                        // before the press has happened.
                                                        Task.Factory.StartNew(() =>
                                                        {
                                                            this.cameraList.PressKey(pressKey, false);
                                                        });
                                                        hotkeyFired = true;
                                                    }
                                                }
                                            }
                                        }
                                        // A LANDINGGEARS event stores the parsed value in
                                        // gearOverride before the struct is converted. TryParse
                                        // leaves 0 on failure and follows the current culture.
                                        if (item.Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.LANDINGGEARS.ToString())
                                        {
                                            double landingGears = 0.00;
                                            double.TryParse(item.Value.Value, out landingGears);
                                            this.gearOverride = landingGears;
                                            this.hotkeyFired = false;
                                            // This branch always uses the default struct layout
                                            // whatever the title, so "fenix", rotor and orni
                                            // titles also get
                                            // RecordFlightInfoStructDefaultAircraft while a
                                            // LANDINGGEARS event is attached. The ALTITUDEOFFSET
                                            // and HIGHLIGHT branches do the same.
                                            RecordFlightInfo.RecordFlightInfoStructDefaultAircraft recordFlightInfoStructDefaultAircraft = default(RecordFlightInfo.RecordFlightInfoStructDefaultAircraft);
                                            recordFlightInfoStructDefaultAircraft = ConvertToDefaultAircraftFormat(recordFlightInfo);
                                            if (this.RecordMode == "0")
                                            {
                                                // Unlike the ALTITUDEOFFSET and HIGHLIGHT branches,
                                                // this send is blocked during plane takeover even
                                                // when instant replay is in use.
                                                if (!this.m_SchemaSchema && !this.IsTakeControlUserPlaneActive)
                                                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraft);
                                            }
                                            else
                                            {
                                                if (this.RecordMode == "1")
                                                {
                                                    SetCPos(recordFlightInfo);
                                                    if (!this.m_SchemaSchema && (!this.IsTakeControlUserPlaneActive))
                                                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraft);
                                                }
                                                else
                                                {
                                                    if (this.RecordMode == "2")
                                                        SetCPos(recordFlightInfo);
                                                }
                                            }
                                        }
                                        // An ALTITUDEOFFSET event stores its value in playAltitudeOffset
                                        // before the conversion. Here and in the later branches,
                                        // the send still happens during plane takeover when
                                        // instant replay is in use.
                                        if (item.Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.ALTITUDEOFFSET.ToString())
                                        {
                                            // A payload that does not parse leaves altitudeOffset
                                            // at 0.00, so a malformed value sets
                                            // playAltitudeOffset to zero rather than keeping the
                                            // previous offset.
                                            double altitudeOffset = 0.00;
                                            double.TryParse(item.Value.Value, out altitudeOffset);
                                            this.playAltitudeOffset = altitudeOffset;
                                            this.hotkeyFired = false;
                                            RecordFlightInfo.RecordFlightInfoStructDefaultAircraft recordFlightInfoStructDefaultAircraft = default(RecordFlightInfo.RecordFlightInfoStructDefaultAircraft);
                                            recordFlightInfoStructDefaultAircraft = ConvertToDefaultAircraftFormat(recordFlightInfo);
                                            if (this.RecordMode == "0")
                                            {
                                                // The nested ifs match the combined test used in
                                                // mode "1": m_SchemaSchema must be false, and either
                                                // no takeover is active or instant replay is in use.
                                                if ((!this.m_SchemaSchema))
                                                    if ((!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraft);
                                            }
                                            else
                                            {
                                                if (this.RecordMode == "1")
                                                {
                                                    SetCPos(recordFlightInfo);
                                                    if (!this.m_SchemaSchema && (!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraft);
                                                }
                                                else
                                                {
                                                    if (this.RecordMode == "2")
                                                        SetCPos(recordFlightInfo);
                                                }
                                            }
                                        }
                                        // A HIGHLIGHT event writes the same playAltitudeOffset field
                                        // that ALTITUDEOFFSET writes, so whichever of the two is
                                        // processed last in this frame wins.
                                        if (item.Value.Key == RecordFlightInfo.Optional_Frame_AttachedEvent.HIGHLIGHT.ToString())
                                        {
                                            // As with ALTITUDEOFFSET, a HIGHLIGHT payload that
                                            // fails to parse sets playAltitudeOffset to 0.
                                            double highlight = 0.00;
                                            double.TryParse(item.Value.Value, out highlight);
                                            this.playAltitudeOffset = highlight;
                                            this.hotkeyFired = false;
                                            // Apart from where its value comes from, this branch
                                            // repeats the ALTITUDEOFFSET conversion and send with
                                            // the same guards.
                                            RecordFlightInfo.RecordFlightInfoStructDefaultAircraft recordFlightInfoStructAttachedEventModificationPartie = default(RecordFlightInfo.RecordFlightInfoStructDefaultAircraft);
                                            recordFlightInfoStructAttachedEventModificationPartie = ConvertToDefaultAircraftFormat(recordFlightInfo);
                                            if (this.RecordMode == "0")
                                            {
                                                if ((!this.m_SchemaSchema))
                                                    if ((!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructAttachedEventModificationPartie);
                                            }
                                            else
                                            {
                                                if (this.RecordMode == "1")
                                                {
                                                    SetCPos(recordFlightInfo);
                                                    if (!this.m_SchemaSchema && (!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructAttachedEventModificationPartie);
                                                }
                                                else
                                                {
                                                    if (this.RecordMode == "2")
                                                        SetCPos(recordFlightInfo);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // With no attached events, the struct is chosen from the frame
                                    // title in this order: "fenix", the rotor keywords, "orni",
                                    // "a320neo v2", then the default layout. The first match wins.
                                    this.hotkeyFired = false;

                                    if (recordFlightInfo.title.ToLowerInvariant().Contains("fenix") == false)
                                    {
                                        // This keyword list adds "h135" to the one used for the
                                        // rotor operations above. A title containing "h135"
                                        // already contains "h1", so both lists accept the same
                                        // titles.
                                        if (recordFlightInfo.title.ToLower().Contains("h1") || recordFlightInfo.title.ToLower().Contains("hx") ||
                                        recordFlightInfo.title.ToLower().Contains("h135") || recordFlightInfo.title.ToLower().Contains("cabri") ||
                                        recordFlightInfo.title.ToLower().Contains("bell"))
                                        {
                                            RecordFlightInfo.RecordFlightInfoStructDefaultHeli recordFlightInfoStructDefaultHeli = default(RecordFlightInfo.RecordFlightInfoStructDefaultHeli);
                                            recordFlightInfoStructDefaultHeli = ConvertToDefaultHeliFormat(recordFlightInfo);
                                            // From here on, every send in the no-event path lets
                                            // instant replay override the plane-takeover block,
                                            // matching the ALTITUDEOFFSET and HIGHLIGHT branches.
                                            if (this.RecordMode == "0")
                                            {
                                                if ((!this.m_SchemaSchema))
                                                    if ((!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultHeli, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultHeli);
                                            }
                                            else
                                            {
                                                if (this.RecordMode == "1")
                                                {
                                                    SetCPos(recordFlightInfo);
                                                    if (!this.m_SchemaSchema && (!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultHeli, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultHeli);
                                                }
                                                else
                                                {
                                                    if (this.RecordMode == "2")
                                                        SetCPos(recordFlightInfo);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Orni titles send their own struct. Its gear fields
                                            // come from the values forced on the frame that sent a
                                            // gear event, unless AdjustFrameForAircraft replaced
                                            // them.
                                            if (recordFlightInfo.title.ToLower().Contains("orni"))
                                            {
                                                RecordFlightInfo.RecordFlightInfoStructOrni recordFlightInfoStructOrni = default(RecordFlightInfo.RecordFlightInfoStructOrni);
                                                recordFlightInfoStructOrni = ConvertToOrniAircraftFormat(recordFlightInfo);
                                                if (this.RecordMode == "0")
                                                {
                                                    if ((!this.m_SchemaSchema))
                                                        if ((!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructOrni, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructOrni);
                                                }
                                                else
                                                {
                                                    if (this.RecordMode == "1")
                                                    {
                                                        SetCPos(recordFlightInfo);
                                                        if (!this.m_SchemaSchema && (!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructOrni, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructOrni);
                                                    }
                                                    else
                                                    {
                                                        if (this.RecordMode == "2")
                                                            SetCPos(recordFlightInfo);
                                                    }
                                                }

                                            }
                                            else { 
                                                // Worked case: "A320neo V2" lowers to "a320neo v2"
                                                // and takes the layout without gear fields.
                                                // "A320neo" alone lacks " v2" and gets the full
                                                // default layout with gears.
                                                if (recordFlightInfo.title.ToLowerInvariant().Contains("a320neo v2"))
                                                {
                                                    RecordFlightInfo.RecordFlightInfoStructDefaultAircraftWithoutGears recordFlightInfoStructDefaultAircraftWithoutGears = default(RecordFlightInfo.RecordFlightInfoStructDefaultAircraftWithoutGears);
                                                    recordFlightInfoStructDefaultAircraftWithoutGears = ConvertToDefaultAircraftFormatWithoutGears(recordFlightInfo);
                                                    if (this.RecordMode == "0")
                                                    {
                                                        if ((!this.m_SchemaSchema))
                                                            if ((!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                                this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftWithoutGears, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraftWithoutGears);
                                                    }
                                                    else
                                                    {
                                                        if (this.RecordMode == "1")
                                                        {
                                                            SetCPos(recordFlightInfo);
                                                            if (!this.m_SchemaSchema && (!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                                this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftWithoutGears, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraftWithoutGears);
                                                        }
                                                        else
                                                        {
                                                            if (this.RecordMode == "2")
                                                                SetCPos(recordFlightInfo);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    RecordFlightInfo.RecordFlightInfoStructDefaultAircraft recordFlightInfoStructDefaultAircraft = default(RecordFlightInfo.RecordFlightInfoStructDefaultAircraft);
                                                    recordFlightInfoStructDefaultAircraft = ConvertToDefaultAircraftFormat(recordFlightInfo);
                                                    if (this.RecordMode == "0")
                                                    {
                                                        if ((!this.m_SchemaSchema))
                                                            if ((!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                                this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraft);
                                                    }
                                                    else
                                                    {
                                                        if (this.RecordMode == "1")
                                                        {
                                                            SetCPos(recordFlightInfo);
                                                            if (!this.m_SchemaSchema && (!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                                this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraft);
                                                        }
                                                        else
                                                        {
                                                            if (this.RecordMode == "2")
                                                                SetCPos(recordFlightInfo);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // "fenix" is tested before the other keywords, so the
                                        // Fenix layout wins even when the title also contains a
                                        // rotor keyword or "orni".
                                        RecordFlightInfo.RecordFlightInfoStructFenixAircraft recordFlightInfoStructFenixAircraft = default(RecordFlightInfo.RecordFlightInfoStructFenixAircraft);
                                        recordFlightInfoStructFenixAircraft = ConvertToFenixAircraftFormat(recordFlightInfo);
                                        if (this.RecordMode == "0")
                                        {
                                            if ((!this.m_SchemaSchema))
                                                if ((!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFenixAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructFenixAircraft);
                                        }
                                        else
                                        {
                                            if (this.RecordMode == "1")
                                            {
                                                SetCPos(recordFlightInfo);
                                                if (!this.m_SchemaSchema && (!this.IsTakeControlUserPlaneActive || this.IsInstantReplayModeInUse))
                                                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructFenixAircraft, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructFenixAircraft);
                                            }
                                            else
                                            {
                                                if (this.RecordMode == "2")
                                                    SetCPos(recordFlightInfo);
                                            }
                                        }
                                    }
                                }

                                // The flag is reset after every send attempt on this path. A true
                                // m_SchemaSchema set elsewhere therefore blocks the data send for
                                // only one call, while SetCPos in modes "1" and "2" still runs on
                                // that call.
                                m_SchemaSchema = false;
                            } else { //Default BGL Render
                                // The rendering send uses the struct converted before the title
                                // tests, ignores the event list and the title subtypes, and has no
                                // plane-takeover test.
                                if (this.RecordMode == "0")
                                {
                                    if (!this.m_SchemaSchema)
                                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructRendering, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructRendering);
                                }
                                else
                                {
                                    if (this.RecordMode == "1")
                                    {
                                        SetCPos(recordFlightInfo);
                                        if (!this.m_SchemaSchema)
                                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructRendering, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructRendering);
                                    }
                                    else
                                    {
                                        if (this.RecordMode == "2")
                                            SetCPos(recordFlightInfo);
                                    }
                                }
                                // This is the same one-call reset as on the non-rendering path, so
                                // the flag is cleared whether or not it blocked the send.
                                m_SchemaSchema = false;
                            }
                        } else {
                            RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCustomv1 recordFlightInfoStructDefaultAircraftCustomv1 = default(RecordFlightInfo.RecordFlightInfoStructDefaultAircraftCustomv1);
                            recordFlightInfoStructDefaultAircraftCustomv1 = ConvertToDefaultAircraftFormatCustomV1(recordFlightInfo);

                            // This path has no m_SchemaSchema or takeover test and does not reset
                            // m_SchemaSchema, so a true value stays set through CustomV1 frames.
                            if (this.RecordMode == "0")
                            {
                                this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCustomV1, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraftCustomv1);
                            }
                            else
                            {
                                if (this.RecordMode == "1")
                                {
                                    SetCPos(recordFlightInfo);
                                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftCustomV1, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraftCustomv1);
                                }
                                else
                                {
                                    if (this.RecordMode == "2")
                                        SetCPos(recordFlightInfo);
                                }
                            }
                        } // End of test is CustomV1
                    }
                    else
                    {

                        // Performance mode sends the slimmer default struct. It checks only the
                        // plane-takeover flag, with no instant-replay exception, and neither reads
                        // nor resets m_SchemaSchema.
                        RecordFlightInfo.RecordFlightInfoStructDefaultAircraftPerfMode recordFlightInfoStructDefaultAircraftPerfMode = default(RecordFlightInfo.RecordFlightInfoStructDefaultAircraftPerfMode);
                        recordFlightInfoStructDefaultAircraftPerfMode = ConvertToDefaultAircraftFormatPerfMode(recordFlightInfo);

                        if (this.RecordMode == "0")
                        {
                            if (!this.IsTakeControlUserPlaneActive)
                                this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftPerfMode, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraftPerfMode);
                        }
                        else
                        {
                            if (this.RecordMode == "1")
                            {
                                SetCPos(recordFlightInfo);
                                if (!this.IsTakeControlUserPlaneActive)
                                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructDefaultAircraftPerfMode, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructDefaultAircraftPerfMode);
                            }
                            else
                            {
                                if (this.RecordMode == "2")
                                    SetCPos(recordFlightInfo);
                            }
                        }
                    }

                } else { // 737 Add-ons
                    // The 737 branch builds its struct here from the mapped frame instead of using
                    // anything converted before the title tests.
                    if (!this.isPerformanceMode) { //Normal mode
                        if (this.IsVideoRenderingFrameByFrameEnabled == false)
                        {
                            RecordFlightInfo.RecordFlightInfoStructPMDG737 recordFlightInfoStructPMDG737 = ConvertToPMDG737Format(recordFlightInfo);
                            if (this.RecordMode == "0")
                            {
                                // Normal 737 sends are blocked during plane takeover, but the 737
                                // rendering and performance-mode sends below have no takeover
                                // test.
                                if (!this.IsTakeControlUserPlaneActive)
                                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG737, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructPMDG737);
                            }
                            else
                            {
                                if (this.RecordMode == "1")
                                {
                                    SetCPos(recordFlightInfo);
                                    if (!this.IsTakeControlUserPlaneActive)
                                        this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG737, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructPMDG737);
                                }
                                else
                                {
                                    if (this.RecordMode == "2")
                                        SetCPos(recordFlightInfo);
                                }
                            }
                        }
                        else
                        {
                            // The 737 rendering struct declared at the top of the method is filled
                            // only here.
                            recordFlightInfoStructPMDG737Rendering = ConvertToPMDG737RenderingFormat(recordFlightInfo);
                            if (this.RecordMode == "0")
                            {
                                this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG737Rendering, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructPMDG737Rendering);
                            }
                            else
                            {
                                if (this.RecordMode == "1")
                                {
                                    SetCPos(recordFlightInfo);
                                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG737Rendering, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructPMDG737Rendering);
                                }
                                else
                                {
                                    if (this.RecordMode == "2")
                                        SetCPos(recordFlightInfo);
                                }
                            }
                        }
                    } else { //Perfomance mode
                        // Performance mode for 737 titles sends its PerfMode struct with no
                        // takeover or m_SchemaSchema test in either send mode.
                        RecordFlightInfo.RecordFlightInfoStructPMDG737PerfMode recordFlightInfoStructPMDG747PerfMode_ = ConvertToPMDG737FormatPerfMode(recordFlightInfo);
                        if (this.RecordMode == "0")
                        {
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG737PerfMode, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructPMDG747PerfMode_);
                        }
                        else
                        {
                            if (this.RecordMode == "1")
                            {
                                SetCPos(recordFlightInfo);
                                this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG737PerfMode, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructPMDG747PerfMode_);
                            }
                            else
                            {
                                if (this.RecordMode == "2")
                                    SetCPos(recordFlightInfo);
                            }
                        }
                    }
                } // End of test is 737 Add-ons
            } else { // 777 titles
                // Every 777 title is sent with the 747 data definitions, using structs converted
                // before the title tests: recordFlightInfoStructPMDG747PerfMode in performance
                // mode and recordFlightInfoStructPMDG otherwise.
                if (this.isPerformanceMode) {
                    if (this.RecordMode == "0")
                    {
                        // The 777 performance and normal sends are blocked during plane takeover,
                        // with no instant-replay exception.
                        if (!this.IsTakeControlUserPlaneActive)
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG747PerfMode, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructPMDG747PerfMode);
                    }
                    else
                    {
                        if (this.RecordMode == "1")
                        {
                            SetCPos(recordFlightInfo);
                            if (!this.IsTakeControlUserPlaneActive)
                                this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG747PerfMode, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructPMDG747PerfMode);
                        }
                        else
                        {
                            if (this.RecordMode == "2")
                                SetCPos(recordFlightInfo);
                        }
                    }
                } else {
                    // In rendering mode the 747 rendering struct is converted here, because the
                    // conversion before the title tests filled the generic rendering struct
                    // instead.
                    if (!this.IsVideoRenderingFrameByFrameEnabled) {
                        if (this.RecordMode == "0")
                        {
                            if (!this.IsTakeControlUserPlaneActive)
                                this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG747, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructPMDG);
                        }
                        else
                        {
                            if (this.RecordMode == "1")
                            {
                                SetCPos(recordFlightInfo);
                                if (!this.IsTakeControlUserPlaneActive)
                                    this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG747, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructPMDG);
                            }
                            else
                            {
                                if (this.RecordMode == "2")
                                    SetCPos(recordFlightInfo);
                            }
                        }
                    } else {
                        recordFlightInfoStructPMDG747Rendering = ConvertToPMDG747RenderingFormat(recordFlightInfo);
                        if (this.RecordMode == "0")
                        {
                            // As with the 737 rendering sends, the 777 rendering sends have no
                            // takeover test.
                            this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG747Rendering, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructPMDG747Rendering);
                        }
                        else
                        {
                            if (this.RecordMode == "1")
                            {
                                SetCPos(recordFlightInfo);
                                this.simConnect.SetDataOnSimObject(RecordFlightInfo.DEFINITIONS_CUSTOM.RecordFlightInfoStructPMDG747Rendering, this.ID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, recordFlightInfoStructPMDG747Rendering);
                            }
                            else
                            {
                                if (this.RecordMode == "2")
                                    SetCPos(recordFlightInfo);
                            }
                        }
                    }
                }
            }
            
            // WriteCustomValues runs once at the end of every frame with the frame as mapped, in every
            // branch, even when RecordMode matched none of the cases.
            this.WriteCustomValues(recordFlightInfo, this.ID);
        }
    }
}
