using System;

namespace SimEnvConnEngine
{
    public abstract partial class SimEnvConnEngine
    {
        /// <summary>
        /// Client event ids: the simulator's system events the engine subscribes to, its input keys
        /// and its menu items. A recording keeps the number of its sample-rate event (SampleRate),
        /// so the order of these names is part of the replay file.
        /// </summary>
        public enum SYSTEMEVENTS : uint
        {
            DEFAULT,
            FOURSECS,
            SIXHERTZ,
            ONESEC,
            AIRLOADED,
            SIMSTART,
            SIMSTOP,
            FLIGHTLOADED,
            FLIGHTSAVED,
            FRAME,
            PAUSED,
            UNPAUSED,
            VIEW,
            CRASHED,
            FLIGHTLOADEDEX,
            SHOWTEXT_CONNECTED,
            PUSH_TO_TALK_DOWN,
            PLAY_KEY_DOWN,
            PLAY_KEY_UP,
            LOAD_KEY_DOWN,
            LOAD_KEY_UP,
            FWD_KEY_DOWN,
            FWD_KEY_UP,
            BKW_KEY_DOWN,
            BKW_KEY_UP,
            GoToEnd_KEY_DOWN,
            GoToEnd_KEY_UP,
            GoToStart_KEY_DOWN,
            GoToStart_KEY_UP,
            SLIDER_BKW_KEY_DOWN,
            SLIDER_BKW_KEY_UP,
            SLIDER_FWD_KEY_DOWN,
            SLIDER_FWD_KEY_UP,
            RECORD_KEY_DOWN,
            RECORD_KEY_UP,
            PitchUp_KEY_DOWN,
            PitchUp_KEY_UP,
            PitchDown_KEY_DOWN,
            PitchDown_KEY_UP,
            BankRight_KEY_DOWN,
            BankRight_KEY_UP,
            BankLeft_KEY_DOWN,
            BankLeft_KEY_UP,
            HDGRight_KEY_DOWN,
            HDGRight_KEY_UP,
            HDGLeft_KEY_DOWN,
            HDGLeft_KEY_UP,
            EyeUp_KEY_DOWN,
            EyeUp_KEY_UP,
            EyeDown_KEY_DOWN,
            EyeDown_KEY_UP,
            EyeRight_KEY_DOWN,
            EyeRight_KEY_UP,
            EyeLeft_KEY_DOWN,
            EyeLeft_KEY_UP,
            EyeBackward_KEY_DOWN,
            EyeBackward_KEY_UP,
            EyeForward_KEY_DOWN,
            EyeForward_KEY_UP,
            EVENT_MENU_ENTRYRENDERING,
            EVENT_MENU_REC,
            EVENT_MENU_PLAY,
            EVENT_MENU_STOP,
            EVENT_MENU_LOAD,
            EVENT_MENU_RESUME,
            EVENT_MENU_STARTCAPTUREVIDEO,
            EVENT_MENU_STOPCAPTUREVIDEO,
        }

        /// <summary>
        /// The same client event ids as simconnect_OnRecvEvent reads them, followed by the simulator events the
        /// engine maps and sends (freezes, slew, gear, axes, throttles) and those SetOperation sends
        /// by name.
        /// </summary>
        public enum EVENTS : uint
        {
            DEFAULT = SYSTEMEVENTS.DEFAULT,
            FOURSECS = SYSTEMEVENTS.FOURSECS,
            SIXHERTZ = SYSTEMEVENTS.SIXHERTZ,
            ONESEC = SYSTEMEVENTS.ONESEC,
            AIRLOADED = SYSTEMEVENTS.AIRLOADED,
            SIMSTART = SYSTEMEVENTS.SIMSTART,
            SIMSTOP = SYSTEMEVENTS.SIMSTOP,
            FLIGHTLOADED = SYSTEMEVENTS.FLIGHTLOADED,
            FLIGHTSAVED = SYSTEMEVENTS.FLIGHTSAVED,
            _MENU_PAUSED = SYSTEMEVENTS.PAUSED,
            _MENU_UNPAUSED = SYSTEMEVENTS.UNPAUSED,
            CHANGECAMERA = SYSTEMEVENTS.VIEW,
            SET_OPERATING_MODE = SYSTEMEVENTS.CRASHED,
            PUSH_TO_TALK = SYSTEMEVENTS.PUSH_TO_TALK_DOWN,
            PLAY_KEY = SYSTEMEVENTS.PLAY_KEY_DOWN,
            LOAD = SYSTEMEVENTS.LOAD_KEY_DOWN,
            SHIFT_FWD_KEY = SYSTEMEVENTS.FWD_KEY_DOWN,
            SHIFT_BKW_KEY = SYSTEMEVENTS.BKW_KEY_DOWN,
            GoToEnd_KeyDown = SYSTEMEVENTS.GoToEnd_KEY_DOWN,
            GoToStart_KeyDown = SYSTEMEVENTS.GoToStart_KEY_DOWN,
            SHIFT_SLIDER_BKW_KEY = SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN,
            CTRL_SLIDER_BKW_KEY = SYSTEMEVENTS.SLIDER_BKW_KEY_UP,
            SHIFT_SLIDER_FWD_KEY = SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN,
            CTRL_SLIDER_FWD_KEY = SYSTEMEVENTS.SLIDER_FWD_KEY_UP,
            RECORD_KEY = SYSTEMEVENTS.RECORD_KEY_DOWN,
            PitchUp_KeyDown = SYSTEMEVENTS.PitchUp_KEY_DOWN,
            PitchUp_KeyUp = SYSTEMEVENTS.PitchUp_KEY_UP,
            PitchDown_KeyDown = SYSTEMEVENTS.PitchDown_KEY_DOWN,
            PitchDown_KeyUp = SYSTEMEVENTS.PitchDown_KEY_UP,
            BankRight_KeyDown = SYSTEMEVENTS.BankRight_KEY_DOWN,
            BankRight_KeyUp = SYSTEMEVENTS.BankRight_KEY_UP,
            BankLeft_KeyDown = SYSTEMEVENTS.BankLeft_KEY_DOWN,
            BankLeft_KeyUp = SYSTEMEVENTS.BankLeft_KEY_UP,
            HDGRight_KeyDown = SYSTEMEVENTS.HDGRight_KEY_DOWN,
            HDGRight_KeyUp = SYSTEMEVENTS.HDGRight_KEY_UP,
            HDGLeft_KeyDown = SYSTEMEVENTS.HDGLeft_KEY_DOWN,
            HDGLeft_KeyUp = SYSTEMEVENTS.HDGLeft_KEY_UP,
            EyeUp_KeyDown = SYSTEMEVENTS.EyeUp_KEY_DOWN,
            EyeUp_KeyUp = SYSTEMEVENTS.EyeUp_KEY_UP,
            EyeDown_KeyDown = SYSTEMEVENTS.EyeDown_KEY_DOWN,
            EyeDown_KeyUp = SYSTEMEVENTS.EyeDown_KEY_UP,
            EyeRight_KeyDown = SYSTEMEVENTS.EyeRight_KEY_DOWN,
            EyeRight_KeyUp = SYSTEMEVENTS.EyeRight_KEY_UP,
            EyeLeft_KeyDown = SYSTEMEVENTS.EyeLeft_KEY_DOWN,
            EyeLeft_KeyUp = SYSTEMEVENTS.EyeLeft_KEY_UP,
            EyeBackward_KeyDown = SYSTEMEVENTS.EyeBackward_KEY_DOWN,
            EyeBackward_KeyUp = SYSTEMEVENTS.EyeBackward_KEY_UP,
            EyeForward_KeyDown = SYSTEMEVENTS.EyeForward_KEY_DOWN,
            EyeForward_KeyUp = SYSTEMEVENTS.EyeForward_KEY_UP,
            _MENU_REC = SYSTEMEVENTS.EVENT_MENU_REC,
            _MENU_PLAY = SYSTEMEVENTS.EVENT_MENU_PLAY,
            _MENU_STOP = SYSTEMEVENTS.EVENT_MENU_STOP,
            _MENU_LOAD = SYSTEMEVENTS.EVENT_MENU_LOAD,
            _MENU_RESUME = SYSTEMEVENTS.EVENT_MENU_RESUME,
            _MENU_STARTCAPTUREVIDEO = SYSTEMEVENTS.EVENT_MENU_STARTCAPTUREVIDEO,
            _MENU_STOPCAPTUREVIDEO = SYSTEMEVENTS.EVENT_MENU_STOPCAPTUREVIDEO,
            LABEL_P3D,
            LABEL_MSFS,
            SLEW_SET,
            FREEZE_ALTITUDE_SET,
            FREEZE_ATTITUDE_SET,
            FREEZE_LATITUDE_LONGITUDE_SET,
            GEAR_UP,
            GEAR_DOWN,
            AXIS_ELEVATOR_SET,
            AXIS_AILERONS_SET,
            AXIS_RUDDER_SET,
            AXIS_ELEV_TRIM_SET,
            AXIS_SPOILER_SET,
            AXIS_STEERING_SET,
            THROTTLE_CUT,
            SET_REVERSE_THRUST_ON,
            SET_REVERSE_THRUST_OFF,
            THROTTLE_REVERSE_THRUST_TOGGLE,
            THROTTLE1_INCREASE_EX1,
            THROTTLE2_INCREASE_EX1,
            THROTTLE1_AXIS_SET_EX1,
            THROTTLE2_AXIS_SET_EX1,
            THROTTLE3_AXIS_SET_EX1,
            THROTTLE4_AXIS_SET_EX1,
            SET_THROTTLE1_REVERSE_THRUST_OFF,
            SET_THROTTLE2_REVERSE_THRUST_OFF,
            SET_THROTTLE3_REVERSE_THRUST_OFF,
            SET_THROTTLE4_REVERSE_THRUST_OFF,
            ENGINE1_REVERSE_TOGGLE,
            ENGINE1_REVERSE_TOGGLE_1,
            ENGINE2_REVERSE_TOGGLE,
            ENGINE3_REVERSE_TOGGLE,
            ENGINE4_REVERSE_TOGGLE,
            PAUSE_OFF,
            PAUSE_ON,
            KEY_PC_CROUCH_SET,
            PLANE_CONTROL,
            SPOILERS_ARM_ON,
            SPOILERS_ARM_OFF,
            FLAPS_UP,
            FLAPS_INCR,
            SPOILERS_SET,
            SPOILERS_OFF,
            THROTTLE_AXIS_SET_EX1,
            THROTTLE_REVERSE_THRUST_HOLD,
            THROTTLE_IDLE,
            FLY_BY_WIRE_SEC_TOGGLE,
            THROTTLE_INCR,
            THROTTLE_80,
            THROTTLE_DECR,
            AUTO_THROTTLE_DISCONNECT,
            THROTTLE_10,
            ROTOR_BRAKE_ON,
            ROTOR_BRAKE_OFF,
            ROTOR_CLUTCH_SWITCH_SET,
            ROTOR_GOV_SWITCH_SET,
            ROTOR_LATERAL_TRIM_SET,
            ROTOR_LONGITUDINAL_TRIM_SET,
            ALTERNATOR_ON,
            ALTERNATOR_OFF,
            NAV_LIGHTS_ON,
            NAV_LIGHTS_OFF,
            NAV1_RADIO_SET,
            NAV1_STBY_SET,
            NAV2_RADIO_SET,
            NAV2_STBY_SET,
            COM_RADIO_SET,
            COM_STBY_RADIO_SET,
            LANDING_LIGHTS_SET,
            STROBES_SET,
            PANEL_LIGHTS_SET,
            RELOAD_USER_AIRCRAFT,
            SIM_RESET,
        }

        /// <summary>The same client event ids under the simulator-side names RunExpression reads.</summary>
        public static class EventSim
        {
            public const SYSTEMEVENTS EVENT_CUSTOM_DEFAULTRATE = SYSTEMEVENTS.DEFAULT;
            public const SYSTEMEVENTS EVENT_FOUR_SECS = SYSTEMEVENTS.FOURSECS;
            public const SYSTEMEVENTS EVENT_CUSTOM_SIXHZ = SYSTEMEVENTS.SIXHERTZ;
            public const SYSTEMEVENTS EVENT_CUSTOM_1SEC = SYSTEMEVENTS.ONESEC;
            public const SYSTEMEVENTS EVENT_SIM_AIRLOADED = SYSTEMEVENTS.AIRLOADED;
            public const SYSTEMEVENTS EVENT_SIM_START = SYSTEMEVENTS.SIMSTART;
            public const SYSTEMEVENTS EVENT_SIM_STOP = SYSTEMEVENTS.SIMSTOP;
            public const SYSTEMEVENTS EVENT_SIM_LOADED = SYSTEMEVENTS.FLIGHTLOADED;
            public const SYSTEMEVENTS EVENT_FLIGHT_SAVED = SYSTEMEVENTS.FLIGHTSAVED;
            public const SYSTEMEVENTS EV_PAUSED = SYSTEMEVENTS.PAUSED;
            public const SYSTEMEVENTS EV_UNPAUSED = SYSTEMEVENTS.UNPAUSED;
            public const SYSTEMEVENTS EVENT_TRACK_WORLD = SYSTEMEVENTS.VIEW;
            public const SYSTEMEVENTS EVENT_QW_3DCAM_RESET = SYSTEMEVENTS.CRASHED;
            public const SYSTEMEVENTS EVENT_PUSH_TO_TALK_DOWN = SYSTEMEVENTS.PUSH_TO_TALK_DOWN;
            public const SYSTEMEVENTS EVENT_PLAY_KEY_DOWN = SYSTEMEVENTS.PLAY_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SET_GLANCE_CAMERA_VIEW_DOWN = SYSTEMEVENTS.LOAD_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_FWD_KEY_DOWN = SYSTEMEVENTS.FWD_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_BKW_KEY_DOWN = SYSTEMEVENTS.BKW_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SLIDER_BKW_KEY_DOWN = SYSTEMEVENTS.SLIDER_BKW_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SLIDER_BKW_KEY_UP = SYSTEMEVENTS.SLIDER_BKW_KEY_UP;
            public const SYSTEMEVENTS EVENT_SLIDER_FWD_KEY_DOWN = SYSTEMEVENTS.SLIDER_FWD_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SLIDER_FWD_KEY_UP = SYSTEMEVENTS.SLIDER_FWD_KEY_UP;
            public const SYSTEMEVENTS EVENT_RECORD_KEY_DOWN = SYSTEMEVENTS.RECORD_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_VIEW_REAR = SYSTEMEVENTS.PitchUp_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_VIEW_EXTERNAL = SYSTEMEVENTS.PitchUp_KEY_UP;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_VIEW_DOWN = SYSTEMEVENTS.PitchDown_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_VIEW_LEFT = SYSTEMEVENTS.PitchDown_KEY_UP;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_VIEW_RIGHT = SYSTEMEVENTS.BankRight_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_VIEW_FORWARD = SYSTEMEVENTS.BankRight_KEY_UP;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_POS = SYSTEMEVENTS.BankLeft_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_KL = SYSTEMEVENTS.BankLeft_KEY_UP;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_STOPMODE = SYSTEMEVENTS.HDGRight_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_8x = SYSTEMEVENTS.HDGRight_KEY_UP;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_WIDE = SYSTEMEVENTS.HDGLeft_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_TRACK = SYSTEMEVENTS.HDGLeft_KEY_UP;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_PAN = SYSTEMEVENTS.EyeUp_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_UP_DIAG = SYSTEMEVENTS.EyeUp_KEY_UP;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_DOWN_DIAG = SYSTEMEVENTS.EyeDown_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_OPEN = SYSTEMEVENTS.EyeDown_KEY_UP;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_DOWN = SYSTEMEVENTS.EyeRight_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_UP = SYSTEMEVENTS.EyeRight_KEY_UP;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_ON = SYSTEMEVENTS.EyeLeft_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_SET_CAMERA_OFF = SYSTEMEVENTS.EyeLeft_KEY_UP;
            public const SYSTEMEVENTS EVENT_QW_CAMERA_DOWN = SYSTEMEVENTS.EyeBackward_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_QW_CAMERA_UP = SYSTEMEVENTS.EyeBackward_KEY_UP;
            public const SYSTEMEVENTS EVENT_QW_CAMERA_ON = SYSTEMEVENTS.EyeForward_KEY_DOWN;
            public const SYSTEMEVENTS EVENT_QW_CAMERA_OFF = SYSTEMEVENTS.EyeForward_KEY_UP;
            public const SYSTEMEVENTS EVENT_MENU_REC = SYSTEMEVENTS.EVENT_MENU_REC;
            public const SYSTEMEVENTS EVENT_MENU_PLAY = SYSTEMEVENTS.EVENT_MENU_PLAY;
            public const SYSTEMEVENTS EVENT_MENU_STOP = SYSTEMEVENTS.EVENT_MENU_STOP;
            public const SYSTEMEVENTS EVENT_MENU_LOAD = SYSTEMEVENTS.EVENT_MENU_LOAD;
            public const SYSTEMEVENTS EVENT_MENU_RESUME = SYSTEMEVENTS.EVENT_MENU_RESUME;
            public const SYSTEMEVENTS EVENT_MENU_STARTCAPTUREVIDEO = SYSTEMEVENTS.EVENT_MENU_STARTCAPTUREVIDEO;
            public const SYSTEMEVENTS EVENT_MENU_STOPCAPTUREVIDEO = SYSTEMEVENTS.EVENT_MENU_STOPCAPTUREVIDEO;

            public enum EventsEx1 : uint
            {
                ATC_MENU_1 = EVENTS.SIM_RESET + 1,
                ATC_MENU_2,
            }
        }

        public enum NOTIFICATION_GROUPS : uint
        {
            GROUP0,
            GROUPAI,
            GROUPCUSTOMEVENT,
            GROUP_MENU,
        }

        public enum NOTIFICATION_GROUPS_INPUT : uint
        {
            GROUP2 = NOTIFICATION_GROUPS.GROUP_MENU + 1,
            GROUP3,
            GROUP4,
            GROUP5,
        }

        /// <summary>Data definition and request of the failure-trigger watch; clear of the recording ids.</summary>
        public enum DEFINITIONS : uint
        {
            FailureTriggerCondStruct = 1,
        }

        public enum DATA_REQUESTS : uint
        {
            FAILURE_CONSTRAINT = 1,
        }

        /// <summary>CameraSet flags of the dynamic camera.</summary>
        public enum TypeCam : uint
        {
            DYNAMIC_FREE,
            DYNAMIC_PODIUM,
        }

        /// <summary>Steps GetItemToPlay advances: read the current sample or play on.</summary>
        public static class VISIFRMAPAction
        {
            public const int RETRIEVE_DATA_FROM_PLANE = 0;
            public const int PLAYNOTIFY = 1;
        }

        public enum SLEWACTION : uint
        {
            OFF,
            ON,
        }

        /// <summary>Values of the camera-status fields before the simulator reports them.</summary>
        public static class CAMERA_CONFIG
        {
            public const int inactive = 0;
        }
    }
}
