/*
 * Holds the shared state of an abstract partial class built on SimConnect: the connection handle,
 * a wait handle and a thread for messages, static lock and signal objects, timers, two hashtables,
 * flight-record structures, key-binding strings and camera and position values. Its public events
 * come in two forms. Some are field-like, so the compiler stores their handlers. Others have
 * explicit accessors that pass a private delegate field by reference to AddHandler and
 * RemoveHandler. The thread and timer fields start null and hold nothing until code assigns them.
 */
using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Threading.Timer;

namespace SimEnvConnEngine
{
    public abstract partial class SimEnvConnEngine
    {
        /// <summary>
        /// Starts null and is a public field, so code outside the class can read or replace the
        /// SimConnect handle directly.
        /// </summary>
        public SimConnect simConnect = null;
       
        /// <summary>
        /// Both start null, so code must assign them before it waits on the signal or starts the
        /// thread.
        /// </summary>
        private EventWaitHandle messageSignal = null;
        private Thread messageThread = null;
        /// <summary>
        /// These are static, so locking on them serializes work across every instance of the class,
        /// not only within one.
        /// </summary>
        public static object ob = new object();
        public static object obC = new object();
        /// <summary>
        /// Static and created unsignaled: each Set releases one waiting thread and the event then
        /// resets itself, and all instances share it.
        /// </summary>
        public static AutoResetEvent autoResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Timer here is System.Threading.Timer through the alias above, so callbacks run on
        /// thread-pool threads, not the Windows Forms UI thread.
        /// </summary>
        public Timer customRateTimer;
        public Timer optionsApplyTimer;

        /// <summary>
        /// Non-generic Hashtables store keys and values as object, so every read must cast back to
        /// the stored type.
        /// </summary>
        private Hashtable failureTriggers = new Hashtable();
        private Hashtable callbackSchema = new Hashtable();


        /// <summary>
        /// Protected so derived classes can update it; the public property below also exposes a
        /// setter.
        /// </summary>
        protected bool isConnectedToSimEngine = false;
        private string _TaskInfo;
        private string _TagInfo;
        private string m_RefInfo;
        private string _GetterInfo;
        private string m_IndexerInfo;

        /// <summary>
        /// Each record structure is created along with the instance. Because they are public
        /// fields, callers can read them or replace them.
        /// </summary>
        public RecordFlightInfo.RecordFlightInfoStructInitEx ActualPlaneRecordFlightInfoStructInit = new RecordFlightInfo.RecordFlightInfoStructInitEx();
        public RecordFlightInfo.RecordFlightInfoStructGhost ActualPlaneRecordFlightInfoStructInitPlayASAI = new RecordFlightInfo.RecordFlightInfoStructGhost();
        public RecordFlightInfo.RecordFlightInfoStructGhost ActualPlaneRecordFlightInfoStructInitGhost = new RecordFlightInfo.RecordFlightInfoStructGhost();

        public RecordFlightInfo.RecordFlightInfoStructFBC ActualPlaneFlightInfoStructInitFBC = new RecordFlightInfo.RecordFlightInfoStructFBC();
        public RecordFlightInfo.RecordFlightInfoStructFBCRealP ActualPlaneRecordFlightInfoStructFBCRealP = new RecordFlightInfo.RecordFlightInfoStructFBCRealP();
        public RecordFlightInfo.RecordFlightInfoStructFBCBridge ActualFBCBridge = new RecordFlightInfo.RecordFlightInfoStructFBCBridge();

        public RecordFlightInfo.RecordFlightInternalCameraMSFS recordflightinfoStructureInternalCameraMSFS  = new RecordFlightInfo.RecordFlightInternalCameraMSFS();
        public RecordFlightInfo.RecordFlightCamera recordflightinfoStructureCamera = new RecordFlightInfo.RecordFlightCamera();
        
        /// <summary>
        /// A field-like event, so the compiler supplies its add and remove accessors and its
        /// backing delegate.
        /// </summary>
        public event EventHandler<SimEnvEventArgs> OperationCompletedSuccessfully;
        /// <summary>
        /// Subscriptions go through AddHandler and RemoveHandler with the backing delegate passed
        /// by ref, so each accessor must name the same field in both places.
        /// </summary>
        public event EventHandler<SimEnvEventArgs> ReceiveEventLog { add { AddHandler(ref receiveEventLogHandlers, value); } remove { RemoveHandler(ref receiveEventLogHandlers, value); } }
        public event EventHandler<SimEnvEventArgs> PTTPressed { add { AddHandler(ref pttPressedHandlers, value); } remove { RemoveHandler(ref pttPressedHandlers, value); } }
        /// <summary>
        /// Unlike PTTPressed, this Released event is field-like, so its handlers are kept in a
        /// compiler-generated field and not in one passed to AddHandler.
        /// </summary>
        public event EventHandler<SimEnvEventArgs> PTTReleased;
        public event EventHandler<SimEnvEventArgs> RecordKeyPressed { add { AddHandler(ref recordKeyPressedHandlers, value); } remove { RemoveHandler(ref recordKeyPressedHandlers, value); } }
        public event EventHandler<SimEnvEventArgs> RecordKeyReleased;
        public event EventHandler<SimEnvEventArgs> PlayKeyPressed { add { AddHandler(ref playKeyPressedHandlers, value); } remove { RemoveHandler(ref playKeyPressedHandlers, value); } }
        public event EventHandler<SimEnvEventArgs> PlayKeyReleased;
        public event EventHandler<SimEnvEventArgs> ForwardKeyPressed { add { AddHandler(ref forwardKeyPressedHandlers, value); } remove { RemoveHandler(ref forwardKeyPressedHandlers, value); } }
        public event EventHandler<SimEnvEventArgs> ForwardKeyReleased;
        public event EventHandler<SimEnvEventArgs> BackwardKeyPressed { add { AddHandler(ref backwardKeyPressedHandlers, value); } remove { RemoveHandler(ref backwardKeyPressedHandlers, value); } }
        public event EventHandler<SimEnvEventArgs> BackwardKeyReleased;
        public event EventHandler<SimEnvEventArgs> GoToEndKeyPressed { add { AddHandler(ref goToEndKeyPressedHandlers, value); } remove { RemoveHandler(ref goToEndKeyPressedHandlers, value); } }
        public event EventHandler<SimEnvEventArgs> GoToStartKeyPressed { add { AddHandler(ref goToStartKeyPressedHandlers, value); } remove { RemoveHandler(ref goToStartKeyPressedHandlers, value); } }
        public event EventHandler<SimEnvEventArgs> LoadKeyPressed { add { AddHandler(ref loadKeyPressedHandlers, value); } remove { RemoveHandler(ref loadKeyPressedHandlers, value); } }
        /// <summary>
        /// Each field holds the handlers of the event it is named after: the event passes the field
        /// to AddHandler and RemoveHandler (or adds to it directly), and this class raises it.
        /// </summary>
        private EventHandler<SimEnvEventArgs> sliderBackwardKeyPressedHandlers;
        /// <summary>
        /// A null field means no handler is attached, so code raising one of these must check for
        /// null before invoking it.
        /// </summary>
        private EventHandler<SimEnvEventArgs> sliderBackwardKeyReleasedHandlers;
        private EventHandler<SimEnvEventArgs> sliderForwardKeyPressedHandlers;
        private EventHandler<SimEnvEventArgs> sliderForwardKeyReleasedHandlers;
        private EventHandler<SimEnvEventArgs> hdgRightPressedHandlers;
        private EventHandler<SimEnvEventArgs> hdgLeftPressedHandlers;
        private EventHandler<SimEnvEventArgs> eyeUpPressedHandlers;
        private EventHandler<SimEnvEventArgs> eyeDownPressedHandlers;
        private EventHandler<SimEnvEventArgs> eyeBackwardPressedHandlers;
        private EventHandler<SimEnvEventArgs> eyeForwardPressedHandlers;
        private EventHandler<SimEnvEventArgs> eyeRightPressedHandlers;
        private EventHandler<SimEnvEventArgs> eyeLeftPressedHandlers;
        private EventHandler<SimEnvEventArgs> bankLeftPressedHandlers;
        private EventHandler<SimEnvEventArgs> bankRightPressedHandlers;
        private EventHandler<SimEnvEventArgs> pitchUpPressedHandlers;
        private EventHandler<SimEnvEventArgs> pitchDownPressedHandlers;
        private EventHandler<SimEnvEventArgs> loadMenuPressedHandlers;
        private EventHandler<SimEnvEventArgs> startStopRecordingMenuPressedHandlers;
        private EventHandler<SimEnvEventArgs> startPausePlayMenuPressedHandlers;
        private EventHandler<SimEnvEventArgs> stopPlayMenuPressedHandlers;
        private EventHandler<SimEnvEventArgs> resumeFlightMenuPressedHandlers;
        private EventHandler<SimEnvEventArgs> startVideoRenderingMenuPressedHandlers;
        private EventHandler<SimEnvEventArgs> stopVideoRenderingMenuPressedHandlers;
        /// <summary>
        /// These fields are typed the same way as the key fields, so connection, disconnection and
        /// exception notifications all carry SimEnvEventArgs.
        /// </summary>
        private EventHandler<SimEnvEventArgs> connectedHandlers;
        private EventHandler<SimEnvEventArgs> disconnectedHandlers;
        private EventHandler<SimEnvEventArgs> exceptionHandlers;
        private EventHandler<SimEnvEventArgs> recvSIMSTARTEventHandlers;
        private EventHandler<SimEnvEventArgs> recvSIMSTOPEventHandlers;
        private EventHandler<SimEnvEventArgs> recvDEFAULTEventHandlers;
        private EventHandler<SimEnvEventArgs> recvFRAMEEventHandlers;
        private EventHandler<SimEnvEventArgs> recvONESECEventHandlers;
        private EventHandler<SimEnvEventArgs> recvSIXHERTZEventHandlers;
        private EventHandler<SimEnvEventArgs> recvFOURSECSEventHandlers;
        private EventHandler<SimEnvEventArgs> recvAIRLOADEDEventHandlers;
        private EventHandler<SimEnvEventArgs> recvFLIGHTLOADEDEventHandlers;
        private EventHandler<SimEnvEventArgs> recvFLIGHTSAVEDEventHandlers;
        private EventHandler<SimEnvEventArgs> recvPAUSEDEventHandlers;
        private EventHandler<SimEnvEventArgs> recvUNPAUSEDEventHandlers;
        private EventHandler<SimEnvEventArgs> recvChangeCameraHandlers;

        /// <summary>
        /// Read and written through the public ID property, and it starts at 0 until assigned.
        /// </summary>
        private uint engineObjectId;

        /// <summary>
        /// Each key property passes its value straight through with no check, so null, empty or
        /// duplicate key strings are stored as given.
        /// </summary>
        public string PushToTalkKey { get { return pushToTalkKey; } set { pushToTalkKey = value; } }
        public string RecordKey { get { return recordKey; } set { recordKey = value; } }
        public string PlayKey { get { return playKey; } set { playKey = value; } }
        public string ForwardKey { get { return forwardKey; } set { forwardKey = value; } }
        public string BackwardKey { 
            get 
            { 
                return backwardKey; 
            } 
            set 
            {
            backwardKey = value;
            }
        }
        public string GoToEndKey { 
            get { 
                
                return goToEndKey; 
            } 
            set
            {
                goToEndKey = value;
            } 
        }
        public string GoToStartKey { 
            get 
            { 
                return goToStartKey; 
            } set 
            { 
                goToStartKey = value;         
            } 
        }
        public string SliderBack { 
            get { 
                
                return sliderBack; 
            } set 
            { 
                sliderBack = value; 
            } 
        }
        public string SliderFwd {

            get
            {
                return sliderFwd;
            }
            set
            {
                sliderFwd = value;

            }
        }

        /// <summary>
        /// Because the setter is public, any caller can change this flag without a connection
        /// actually being made or closed.
        /// </summary>
        public bool IsConnectedToSimEngine { get { return isConnectedToSimEngine; } set { isConnectedToSimEngine = value; } }
        public uint ID { get { return engineObjectId; } set { engineObjectId = value; } }
        
        /// <summary>
        /// A public uint field that holds 0 until something assigns it.
        /// </summary>
        public uint SimVer;

        /// <summary>
        /// Each thread field starts null; a null field means that thread has not been assigned.
        /// </summary>
        private Thread m_ExceptionMapper;
        private Thread eyeLeftRepeatThread;
        private Thread eyeRightRepeatThread;
        private Thread pitchUpRepeatThread;
        private Thread pitchDownRepeatThread;
        private Thread bankLeftRepeatThread;
        private Thread bankRightRepeatThread;
        private Thread hdgLeftRepeatThread;
        private Thread hdgRightRepeatThread;
        private Thread utilsMapper;
        private Thread eyeDownRepeatThread;
        private Thread eyeForwardRepeatThread;
        private Thread eyeBackwardRepeatThread;
        private Thread eyeUpRepeatThread;
        private Thread qwCameraRepeatThread;
        private Thread sliderBackwardRepeatThread;
        private Thread sliderForwardRepeatThread;
        /// <summary>
        /// Another System.Threading.Timer, so its callback also runs off the UI thread.
        /// </summary>
        private Timer m_StrategyMapper;
        /// <summary>
        /// The setter is private, so only this class can change the offset; it is 0.0 until set.
        /// </summary>
        public double GeoidAltOffset { get { return geoidAltOffset; } private set { geoidAltOffset = value; } }

        /// <summary>
        /// Starts at CAMERA_CONFIG.inactive, and since the setter is private, only this class can
        /// change it.
        /// </summary>
        public int IsCameraGameControlled { get; private set; } = CAMERA_CONFIG.inactive;
        /// <summary>
        /// Starts false, and only this class can set it.
        /// </summary>
        public bool IsCameraAcquired { get { return isCameraAcquired; } private set { isCameraAcquired = value; } }

        /// <summary>
        /// Both coordinates default to 0.0 until assigned.
        /// </summary>
        private double userLatitude;
        private double userLongitude;
        private double geoidAltOffset;
        private bool isCameraAcquired;
       /// <summary>
       /// A bool field, so it is false until assigned.
       /// </summary>
       private bool keepInternalCameraSettings;
    }
}
