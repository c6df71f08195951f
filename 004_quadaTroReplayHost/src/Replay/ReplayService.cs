using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using quadaTro.Core.Auth;
using quadaTro.Core.Replay;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using NAudio.Wave;
using Serilog;
using SimEnvConnEngine;

namespace quadaTro.ReplayHost.Replay
{

    /// <summary>
    /// Progress, CameraNames, Liveries and AudioDevices can be read from any thread; every other
    /// member that changes state does its work inside an action run on the Replay thread.
    /// </summary>
    public sealed class ReplayService : IReplayService, IDisposable
    {
        /// <summary>
        /// Used to validate input files, to build the paths that are logged or checked for
        /// existence, and to delete a discarded background recording.
        /// </summary>
        public const string Extension = ".iarp";

        private static readonly ILogger log = Log.ForContext<ReplayService>();
        private readonly ReplayStore store;
        private readonly ISimHost sim;
        /// <summary>
        /// FIFO of work for the Replay thread; Post stops adding once Dispose has called
        /// CompleteAdding, so late requests are dropped instead of queued.
        /// </summary>
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;
        /// <summary>
        /// Holds one engine per additional recorded object (StartRecordObjects) or per additional
        /// loaded file (LoadMany); DropExtra disconnects and clears them, and ChangeView swaps
        /// entries with main.
        /// </summary>
        private readonly List<FSConnEngine> extra = new List<FSConnEngine>();

        /// <summary>
        /// The only engine whose events Hook forwards; ChangeView can replace it with one of the
        /// extra engines.
        /// </summary>
        private FSConnEngine main;
        /// <summary>
        /// Connected in ApplyRecovery when recovery is enabled, and stopped in OnDisconnected.
        /// </summary>
        private FSConnEngine recovery;
        /// <summary>
        /// Connected in OnConnected and used only by StartBackground and StopBackground.
        /// </summary>
        private FSConnEngine background;
        /// <summary>
        /// Path without extension of the running background recording; empty means none is running,
        /// which is how StartBackground detects Busy and StopBackground detects NotLoaded.
        /// </summary>
        private string backgroundPath = "";
        /// <summary>
        /// Volatile because Progress is read from other threads while Publish replaces it on the
        /// Replay thread.
        /// </summary>
        private volatile ReplayProgress progress = ReplayProgress.Idle;
        /// <summary>
        /// True while instant replay mode is on; blocks normal and multi-object recording, and is
        /// restored by OnConnected after a reconnect.
        /// </summary>
        private bool instantReplay;
        /// <summary>
        /// Set by OnDisconnected from main's instant replay data so InitInstantReplay can give it
        /// back to the new main after a reconnect; ToggleInstantReplay clears it.
        /// </summary>
        private RecordFlightInfo instantReplayBuffer;

        private bool playing;
        private bool recording;
        /// <summary>
        /// When true, OnPlayFrame ignores engine frame events and SeekCore moves engines one frame
        /// at a time; it is false only while playing or recording.
        /// </summary>
        private bool stepMode = true;
        /// <summary>
        /// Tells Setup whether playback should start at index or at the engine's own starting
        /// point.
        /// </summary>
        private bool positioned;
        /// <summary>
        /// Snapshot of the current frame source as DictionaryEntry items with a DateTime key and a
        /// RecordFlightInfoStruct value; index points into it, and null means nothing is loaded or
        /// it must be refilled.
        /// </summary>
        private ArrayList frames;
        private int index;
        /// <summary>
        /// Timestamp of the current frame; cut points and dynamic text use it truncated to whole
        /// seconds.
        /// </summary>
        private DateTime frameKey;
        private ReplaySpeed speed = ReplaySpeed.Pause;
        /// <summary>
        /// Cut state machine: both false means no cut, cutStart alone means a start point is set,
        /// both true means the cut has been applied and can be saved.
        /// </summary>
        private bool cutStart;
        private bool cutEnd;
        private bool highlights;
        private string highlightsOriginal = "";
        /// <summary>
        /// Text form of the sample event returned by the last load, passed back to the engine when
        /// playback starts.
        /// </summary>
        private string loadedSample = "FRAME";
        private string loadedFile = "";
        /// <summary>
        /// Frame rate returned by the last load, used by Setup outside instant replay.
        /// </summary>
        private int loadedFps = 60;
        /// <summary>
        /// OnFlightLoaded ignores events until this UTC time, so loads and restores done here do
        /// not start or stop auto-recording in the following five seconds.
        /// </summary>
        private DateTime muteFlightLoadedUntil = DateTime.MinValue;
        /// <summary>
        /// Set by OnConnected and cleared by OnDisconnected; Publish combines it with main's live
        /// link to report Connected.
        /// </summary>
        private bool connected;
        private static readonly TimeSpan FlightLoadedMute = TimeSpan.FromSeconds(5);

        public const string BridgePackage = "iareplay-bridge";

        private readonly UserSettings settings;
        private readonly ICommunityPackages community;


        /// <summary>
        /// 0 until the bridge package sync has been started, then 1; changed with Interlocked
        /// because License.Changed can fire on any thread.
        /// </summary>
        private int bridgeSynced;

        /// <summary>
        /// Options are loaded before the thread starts because queued actions read them; the first
        /// SyncConnection is posted last, after every handler is attached, so the engines are
        /// created on the Replay thread.
        /// </summary>
        public ReplayService(ReplayStore store, ISimHost sim, ReplayBackgroundRecording backgroundRecording, ICommunityPackages community, SettingsStore settings)
        {
            this.store = store;
            this.sim = sim;
            this.settings = settings.Current;
            // Background recordings are started and stopped by ReplayBackgroundRecording through
            // these two callbacks, which queue their work like any other operation.
            backgroundRecording.Attach(StartBackground, StopBackground);
            this.community = community;
            SyncBridge();
            // A license change retries the bridge sync and re-evaluates whether engines should be
            // connected.
            License.Changed += _ =>
            {
                SyncBridge();
                Post(SyncConnection);
            };
            Options = ReplayOptionsFile.Load();
            thread = new Thread(Loop) { IsBackground = true, Name = "Replay" };
            // All queued actions run on this single STA thread, so engines and audio objects are
            // created and called from it.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            sim.StateChanged += OnSimStateChanged;
            // Only a change to RecordingEnabled matters here; it can connect or disconnect the
            // engines.
            this.settings.PropertyChanged += (_, args) => {
                if (args.PropertyName == nameof(this.settings.RecordingEnabled)) {
                    Post(SyncConnection);
                } 
            };
            Post(SyncConnection);
        }

        /// <summary>
        /// Runs at most once per service: the flag is set only when the subscription is active, so
        /// an inactive subscription leaves the sync free to be retried on a later license change.
        /// The package sync runs on the thread pool and only its status is logged.
        /// </summary>
        private void SyncBridge()
        {
            if (!SubscriptionStatus.IsActive() || Interlocked.Exchange(ref bridgeSynced, 1) == 1) return;
            Task.Run(() =>
            {
                var result = community.Sync(BridgePackage);
                log.Information("Replay camera bridge package: {Status}", result.Status);
            });
        }

        /// <summary>
        /// Connect returns at once if main is already connected and Disconnect returns at once if
        /// main is null, so this can be posted as often as needed.
        /// </summary>
        private void SyncConnection()
        {
            if (sim.State == SimConnectionState.Connected && SubscriptionStatus.IsPurchased() && settings.RecordingEnabled)
                Connect();
            else
                Disconnect();
        }

        public ReplayOptions Options { get; }

        public string DefaultDirectory => ReplayOptionsFile.DefaultDirectory;

        public ReplayProgress Progress => progress;

        /// <summary>
        /// Read on the caller's thread; a null engine, null definitions or any exception give an
        /// empty list.
        /// </summary>
        public IReadOnlyList<string> CameraNames
        {
            get
            {
                try
                {
                    return main?.FlightLoadedCameraDefinitions?.Select(c => c.Title).ToList() ?? new List<string>();
                }
                catch (Exception)
                {
                    return new List<string>();
                }
            }
        }

        /// <summary>
        /// Later Post calls are ignored, and Loop finishes the actions already queued before the
        /// thread ends.
        /// </summary>
        public void Dispose()
        {
            sim.StateChanged -= OnSimStateChanged;
            queue.CompleteAdding();
        }

        /// <summary>
        /// Each action's exception is logged and swallowed so one failure cannot end the Replay
        /// thread.
        /// </summary>
        private void Loop()
        {
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    log.Warning(e, "Replay operation failed");
                }
            }
        }

        private void Post(Action action)
        {
            if (!queue.IsAddingCompleted) queue.Add(action);
        }

        /// <summary>
        /// Completes the task with op's result, or Failed when op throws, and always publishes
        /// afterwards so the UI sees the state left by a failing operation too. Continuations run
        /// asynchronously so awaiting code does not run inline on the Replay thread.
        /// </summary>
        private Task<ReplayResult> Run(Func<ReplayResult> op)
        {
            var tcs = new TaskCompletionSource<ReplayResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    tcs.SetResult(op());
                }
                catch (Exception e)
                {
                    log.Warning(e, "Replay operation failed");
                    tcs.SetResult(ReplayResult.Failed);
                }
                finally
                {
                    Publish();
                }
            });
            return tcs.Task;
        }

        /// <summary>
        /// The connection is checked when the action runs, not when it is queued, so a disconnect
        /// in between yields NotConnected.
        /// </summary>
        private Task<ReplayResult> RunConnected(Func<ReplayResult> op) =>
            Run(() => main != null && main.IsConnectedToSimEngine ? op() : ReplayResult.NotConnected);

        /// <summary>
        /// main is only null-checked, while extra engines must also be connected; callers copy the
        /// result with ToList before acting on the engines.
        /// </summary>
        private IEnumerable<FSConnEngine> Playback()
        {
            if (main != null) yield return main;
            foreach (var e in extra)
                if (e != null && e.IsConnectedToSimEngine) yield return e;
        }

        private void OnSimStateChanged(object sender, EventArgs e) => Post(SyncConnection);

        /// <summary>
        /// All three engines are recreated, but only main is hooked and connected here; recovery
        /// and background are connected from OnConnected once main reports its connection. Dynamic
        /// text and custom LVars are set before ConnectToSim.
        /// </summary>
        private void Connect()
        {
            if (main != null && main.IsConnectedToSimEngine) return;
            DropEngines();
            main = new FSConnEngine("", new List<string>(), Options.CustomV1, 0u, true);
            recovery = new FSConnEngine("", new List<string>(), Options.CustomV1, 0u, true);
            background = new FSConnEngine("", new List<string>(), Options.CustomV1, 0u, true);
            Hook(main);
            main.DynamicTextDuration = Options.DynamicTextDuration;
            main.DynamicTextType = Options.DynamicTextType ?? "";
            ApplyCustomLVars();
            main.ConnectToSim(true, true);
            log.Information("Replay engine connecting");
        }

        /// <summary>
        /// OnDisconnected runs first so recording, audio capture and the instant replay buffer are
        /// handled while main still exists, then phase-2 flags, playback audio and the engines are
        /// dropped.
        /// </summary>
        private void Disconnect()
        {
            if (main == null) return;
            OnDisconnected();
            ResetCameraAndAiState();
            CloseAudio();
            DropEngines();
        }

        /// <summary>
        /// Clearing backgroundPath here makes a later StopBackground return NotLoaded for a
        /// recording that was running on the dropped engine.
        /// </summary>
        private void DropEngines()
        {
            foreach (var engine in new[] { main, recovery, background }) DisconnectEngine(engine);
            DropExtra();
            main = recovery = background = null;
            backgroundPath = "";
        }

        private void DropExtra()
        {
            foreach (var engine in extra) DisconnectEngine(engine);
            extra.Clear();
        }

        /// <summary>
        /// A failing disconnect is logged at debug level and does not stop the remaining engines
        /// from being dropped.
        /// </summary>
        private void DisconnectEngine(FSConnEngine engine)
        {
            if (engine != null)
                try { engine.DisconnectToSim(); }
                catch (Exception e) { log.Debug(e, "Engine disconnect failed"); }
        }

        /// <summary>
        /// Posted from main's Connected event. Camera settings are applied before recovery and
        /// background start, stepMode is reset, instant replay is re-initialised if it was on
        /// before a disconnect, and ReliveFromStart switches it on otherwise.
        /// </summary>
        private void OnConnected()
        {
            if (main == null) return;
            connected = true;
            // The camera settings are changed on a local and assigned back before
            // SetInternalCMSFSSettings applies them.
            var cam = main.recordflightinfoStructureInternalCameraMSFS;
            cam.ChaseMomentum = cam.CockpitMomentum = Options.CameraMomentum;
            cam.ChaseSpeed = cam.CockpitSpeed = Options.CameraSpeed;
            cam.DroneRotation = Options.DroneRotation;
            main.recordflightinfoStructureInternalCameraMSFS = cam;
            main.SetInternalCMSFSSettings(Options.OverrideMsfsCamera);
            ApplyRecovery();
            if (background != null && !background.IsConnectedToSimEngine)
            {
                background.ConnectToSim(true, true);
                background.optionsApplyTimer = null;
            }

            stepMode = true;
            if (instantReplay) InitInstantReplay();
            main.RequestEnumerateLiveries();
            if (Options.ReliveFromStart && !instantReplay) ToggleInstantReplay(true);
            log.Information("Replay engine connected");
            Publish();
        }

        /// <summary>
        /// Returns early only when already disconnected and without an engine. Recording is stopped
        /// locally (flag and audio capture), and main's instant replay data is kept in
        /// instantReplayBuffer for the next OnConnected.
        /// </summary>
        private void OnDisconnected()
        {
            if (!connected && main == null) return;
            connected = false;
            playing = false;
            if (recording)
            {
                recording = false;
                StopAudioRecording();
                log.Information("Replay recording interrupted by disconnect");
            }
            if (main != null) instantReplayBuffer = main.instantReplayRecordFlightInfoClass;
            if (Options.RecoveryEnabled && recovery != null)
            {
                try { recovery.StopRecoverySystem(); }
                catch (Exception) { }
            }
            Publish();
        }

        /// <summary>
        /// Enabled: picks RecordDirectory when it exists, else the default, ensures it exists and
        /// always ends it with a separator (C:\Replays becomes C:\Replays\), then connects recovery
        /// and starts its recovery system if not active. Disabled: stops the system if active.
        /// </summary>
        private void ApplyRecovery()
        {
            if (recovery == null) return;
            if (Options.RecoveryEnabled)
            {
                var dir = !string.IsNullOrWhiteSpace(Options.RecordDirectory) && Directory.Exists(Options.RecordDirectory)
                    ? Options.RecordDirectory
                    : DefaultDirectory;
                // A directory that cannot be created is logged and the path is still handed to the
                // recovery system.
                try { Directory.CreateDirectory(dir); }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
                {
                    log.Warning(e, "Recovery directory unavailable: {Dir}", dir);
                }
                ReplayBridge.ReplayPaths.RecoveryDirectory = dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
                if (!recovery.IsConnectedToSimEngine)
                {
                    recovery.ConnectToSim(true, true);
                    recovery.optionsApplyTimer = null;
                }
                if (!recovery.IsRecoverySystemActivated) recovery.StartRecoverySystem();
            }
            else if (recovery.IsRecoverySystemActivated)
            {
                recovery.StopRecoverySystem();
            }
        }

        /// <summary>
        /// Keeps the first five entries with a non-blank name, trims the name and unit, and
        /// defaults a blank unit to Number: [(" X ", ""), ("", "ft")] becomes [("X", "Number")].
        /// Each engine, main and extras, gets its own copy of the list.
        /// </summary>
        private void ApplyCustomLVars()
        {
            var vars = (Options.CustomLVars ?? new List<ReplayLVar>())
                .Where(v => !string.IsNullOrWhiteSpace(v?.Name))
                .Take(5)
                .Select(v => new KeyValuePair<string, string>(v.Name.Trim(), string.IsNullOrWhiteSpace(v.Unit) ? "Number" : v.Unit.Trim()))
                .ToList();
            foreach (var engine in new[] { main }.Concat(extra))
            {
                if (engine == null) continue;
                engine.IsCLVEnabled = Options.CustomLVarsEnabled;
                engine.CLVList = new List<KeyValuePair<string, string>>(vars);
            }
        }


        /// <summary>
        /// Saves the file first, then pushes dynamic text settings to main, camera and recovery
        /// settings only while connected, and LVars to all engines.
        /// </summary>
        public Task SaveOptions() => Run(() =>
        {
            ReplayOptionsFile.Save(Options);
            if (main != null)
            {
                main.DynamicTextDuration = Options.DynamicTextDuration;
                main.DynamicTextType = Options.DynamicTextType ?? "";
                if (connected)
                {
                    var cam = main.recordflightinfoStructureInternalCameraMSFS;
                    cam.ChaseMomentum = cam.CockpitMomentum = Options.CameraMomentum;
                    cam.ChaseSpeed = cam.CockpitSpeed = Options.CameraSpeed;
                    cam.DroneRotation = Options.DroneRotation;
                    main.recordflightinfoStructureInternalCameraMSFS = cam;
                    main.SetInternalCMSFSSettings(Options.OverrideMsfsCamera);
                    ApplyRecovery();
                }
            }
            ApplyCustomLVars();
            return ReplayResult.Ok;
        });

        /// <summary>
        /// Busy while a background recording is running; the frame rate is raised to at least 1 and
        /// the recording always uses FRAME sampling and FltAndPlane mode, whatever the options say.
        /// The task's bool is true only for ReplayResult.Ok.
        /// </summary>
        private Task<bool> StartBackground(string pathWithoutExtension, int fps)
        {
            return Run(() =>
            {
                if (background == null || !background.IsConnectedToSimEngine) return ReplayResult.NotConnected;
                if (backgroundPath.Length > 0) return ReplayResult.Busy;
                var path = Path.GetFullPath(pathWithoutExtension);
                // GetDirectoryName plus a separator, because the engine takes the directory and
                // file name separately.
                var dir = Path.GetDirectoryName(path) + Path.DirectorySeparatorChar;
                Directory.CreateDirectory(dir);
                background.StartRecordFlightInfo(
                    dir,
                    Path.GetFileName(path),
                    SimEnvConnEngine.SimEnvConnEngine.SYSTEMEVENTS.FRAME,
                    Math.Max(1, fps),
                    false, false, 0, false, false, 0,
                    ModeString(ReplayRecordMode.FltAndPlane));
                backgroundPath = path;
                log.Information("Background recording started: {Path}", path + Extension);
                return ReplayResult.Ok;
            }).ContinueWith(t => t.Result == ReplayResult.Ok);
        }

        /// <summary>
        /// backgroundPath is cleared before the engine stops, so a second call returns NotLoaded.
        /// With discard, the .iarp, .FLT and .FXML siblings are deleted and failures are only
        /// logged; without it, success means the .iarp file exists.
        /// </summary>
        private Task<bool> StopBackground(bool discard)
        {
            return Run(() =>
            {
                if (background == null || backgroundPath.Length == 0) return ReplayResult.NotLoaded;
                var path = backgroundPath;
                backgroundPath = "";
                background.StopRecordFlightInfo(false);
                if (discard)
                {
                    foreach (var ext in new[] { Extension, ".FLT", ".FXML" })
                    {
                        try { if (File.Exists(path + ext)) File.Delete(path + ext); }
                        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { log.Debug(e, "Delete {Path} failed", path + ext); }
                    }
                    log.Information("Background recording discarded: {Path}", path + Extension);
                    return ReplayResult.Ok;
                }
                log.Information("Background recording saved: {Path}", path + Extension);
                return File.Exists(path + Extension) ? ReplayResult.Ok : ReplayResult.Failed;
            }).ContinueWith(t => t.Result == ReplayResult.Ok);
        }

        public Task<ReplayResult> StartRecord(string path = null)
        {
            return RunConnected(() => StartRecordCore(path));
        }

        /// <summary>
        /// Already recording returns Ok without restarting; instant replay returns Busy. Playback
        /// is paused and ghost mode ended before the engine starts, and index returns to 0. The
        /// .wav capture uses the same directory and name as the recording.
        /// </summary>
        private ReplayResult StartRecordCore(string path)
        {
            if (recording) return ReplayResult.Ok;
            if (instantReplay) return ReplayResult.Busy;
            if (playing) PauseCore();
            StopGhostIfOn();
            stepMode = false;
            ApplyCustomLVars();
            if (!ResolveRecordPath(path, out var dir, out var name)) return ReplayResult.Failed;

            main.StartRecordFlightInfo(
                dir,
                name,
                SampleEvent(Options.SampleRate),
                RecordFps(),
                Options.TriggerEnabled,
                Options.TriggerAbove,
                Options.TriggerAltitude,
                Options.TriggerOppositeEnabled,
                Options.TriggerOppositeAbove,
                Options.TriggerOppositeAltitude,
                ModeString(Options.RecordMode));

            // recording is set only after the engine and menu calls succeed; an exception from
            // either leaves it false.
            main.InitInGameMenuStartRecord();
            recording = true;
            index = 0;
            StartAudioRecording(dir + name);
            log.Information("Replay recording started: {Path}", dir + name + Extension);
            return ReplayResult.Ok;
        }

        public Task<ReplayResult> StopRecord() => Run(StopRecordCore);

        /// <summary>
        /// Stops main and every extra engine (extras exist after a multi-object recording), then
        /// audio. With AutoLoadAfterRecord the new file is loaded through LoadCore directly,
        /// skipping PrepareLoad and DropExtra.
        /// </summary>
        private ReplayResult StopRecordCore()
        {
            if (!recording) return ReplayResult.Ok;
            stepMode = true;
            recording = false;
            if (main != null)
            {
                main.StopRecordFlightInfo(Options.AutoExportKml);
                foreach (var engine in extra) engine?.StopRecordFlightInfo(Options.AutoExportKml);
                StopAudioRecording();
                main.InitInGameMenuStopRecord();
                log.Information("Replay recording stopped: {Path}", main.FlightRecordedFilePath + main.FlightRecordedFileName + Extension);
                if (Options.AutoLoadAfterRecord && !string.IsNullOrEmpty(main.FlightRecordedFileName))
                    LoadCore(main.FlightRecordedFilePath, main.FlightRecordedFileName);
            }
            return ReplayResult.Ok;
        }

        /// <summary>
        /// An explicit path gives its full directory and its name without extension; otherwise the
        /// name is FileNamePrefix plus the local time as yyyyMMdd_HHmmss. dir always ends with a
        /// separator on success. A path ending in a separator yields an empty name and returns
        /// false.
        /// </summary>
        private bool ResolveRecordPath(string path, out string dir, out string name)
        {
            if (!string.IsNullOrWhiteSpace(path))
            {
                dir = Path.GetDirectoryName(Path.GetFullPath(path));
                name = Path.GetFileNameWithoutExtension(path);
            }
            else
            {
                dir = !string.IsNullOrWhiteSpace(Options.RecordDirectory) && Directory.Exists(Options.RecordDirectory)
                    ? Options.RecordDirectory
                    : DefaultDirectory;
                name = Options.FileNamePrefix + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
            }
            try { Directory.CreateDirectory(dir); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                log.Warning(e, "Replay directory unavailable: {Dir}", dir);
                return false;
            }
            if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString())) dir += Path.DirectorySeparatorChar;
            return name.Length > 0;
        }

        /// <summary>
        /// Passes -1 to the engine when FrameRateAuto is on, otherwise the configured rate.
        /// </summary>
        private int RecordFps()
        {
            if (!Options.FrameRateAuto) return Options.FrameRate;
            return -1;
        }

        /// <summary>
        /// Maps the option to the engine event: PerSecond1 to ONESEC, PerSecond2 to SIXHERTZ,
        /// PerSecond4 to FOURSECS, and any other value to FRAME.
        /// </summary>
        private static SimEnvConnEngine.SimEnvConnEngine.SYSTEMEVENTS SampleEvent(ReplaySampleRate rate)
        {
            switch (rate)
            {
                case ReplaySampleRate.PerSecond1: return SimEnvConnEngine.SimEnvConnEngine.SYSTEMEVENTS.ONESEC;
                case ReplaySampleRate.PerSecond2: return SimEnvConnEngine.SimEnvConnEngine.SYSTEMEVENTS.SIXHERTZ;
                case ReplaySampleRate.PerSecond4: return SimEnvConnEngine.SimEnvConnEngine.SYSTEMEVENTS.FOURSECS;
                default: return SimEnvConnEngine.SimEnvConnEngine.SYSTEMEVENTS.FRAME;
            }
        }

        /// <summary>
        /// The engine takes the mode as the enum's numeric value in invariant text, so a mode with
        /// value 2 becomes "2".
        /// </summary>
        private static string ModeString(ReplayRecordMode mode) => ((int)mode).ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// A radius of 0 is replaced by 50; results arrive later through ReceiveAIObjectsList and
        /// OnObjects.
        /// </summary>
        public Task<ReplayResult> ScanObjects(uint radiusMeters) =>
            RunConnected(() =>
            {
                main.StartRequestAIObjects(radiusMeters == 0 ? 50u : radiusMeters, "ALL", 0u);
                return ReplayResult.Ok;
            });

        /// <summary>
        /// Objects that are null or have no description are dropped; the list is handed to the
        /// store on the UI thread.
        /// </summary>
        private void OnObjects(List<SimEnvAIObject> list)
        {
            var objects = (list ?? new List<SimEnvAIObject>()).Where(o => o != null && !string.IsNullOrEmpty(o.Description)).Select(o => new ReplayObject
            {
                Id = o.ID,
                Name = o.Name ?? "",
                Description = o.Description ?? "",
                IsUser = o.IsUserObject
            }).ToList();
            UiThread.Post(() => store.Objects = objects);
        }

        /// <summary>
        /// Like StartRecordCore but with one engine per selected object; an empty selection returns
        /// NotLoaded, and no audio capture is started.
        /// </summary>
        public Task<ReplayResult> StartRecordObjects(IReadOnlyList<ReplayObject> selected, string directory = null) =>
            RunConnected(() =>
            {
                if (recording) return ReplayResult.Ok;
                if (instantReplay) return ReplayResult.Busy;
                if (selected == null || selected.Count == 0) return ReplayResult.NotLoaded;
                if (playing) PauseCore();
                stepMode = false;
                ApplyCustomLVars();
                // The directory is passed as a dummy file inside it so ResolveRecordPath keeps the
                // directory; the derived name is discarded.
                if (!ResolveRecordPath(directory == null ? null : Path.Combine(directory, "x" + Extension), out var dir, out _))
                    return ReplayResult.Failed;
                var stamp = DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
                var service = SampleEvent(Options.SampleRate);
                var mode = ModeString(Options.RecordMode);
                var list = selected.ToList();
                var user = list.FirstOrDefault(o => o.IsUser);
                DropExtra();
                void Start(FSConnEngine e, string name)
                {
                    e.StartRecordFlightInfo(dir, Safe(name), service, RecordFps(),
                        Options.TriggerEnabled, Options.TriggerAbove, Options.TriggerAltitude,
                        Options.TriggerOppositeEnabled, Options.TriggerOppositeAbove, Options.TriggerOppositeAltitude, mode);
                }
                // Main records the user plane when one is selected, else the first object with its
                // ID. Selecting user A with B and C gives stamp_A_USERPLANE, stamp_B_1 and
                // stamp_C_2; selecting B and C only gives stamp_B_0 and stamp_C_1.
                if (user != null)
                {
                    Start(main, stamp + "_" + user.Name + "_USERPLANE");
                    list.Remove(user);
                }
                else
                {
                    main.ID = list[0].Id;
                    Start(main, stamp + "_" + list[0].Name + "_0");
                    list.RemoveAt(0);
                }
                for (var i = 0; i < list.Count; i++)
                {
                    // Each extra engine is hooked like main, but Hook forwards an event only while
                    // that engine is main.
                    var e = new FSConnEngine("", new List<string>(), Options.CustomV1, 9911u);
                    Hook(e);
                    extra.Add(e);
                    e.ID = list[i].Id;
                    Start(e, stamp + "_" + list[i].Name + "_" + (i + 1).ToString(CultureInfo.InvariantCulture));
                }
                ApplyCustomLVars();
                main.InitInGameMenuStartRecord();
                recording = true;
                index = 0;
                log.Information("Replay multi-object recording started: {Count} object(s)", selected.Count);
                return ReplayResult.Ok;
            });

        /// <summary>
        /// Replaces each invalid file-name character with an underscore, since object names become
        /// file names.
        /// </summary>
        private static string Safe(string name)
        {
            foreach (var c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
            return name;
        }

        /// <summary>
        /// Busy while recording; the file must exist and end in .iarp (any case). Existing extra
        /// engines and highlights state are dropped before the single file is loaded.
        /// </summary>
        public Task<ReplayResult> Load(string path) =>
            RunConnected(() =>
            {
                if (recording) return ReplayResult.Busy;
                if (!IsReplayFile(path)) return ReplayResult.NotLoaded;
                PrepareLoad();
                DropExtra();
                highlights = false;
                return LoadCore(Path.GetDirectoryName(Path.GetFullPath(path)) + Path.DirectorySeparatorChar, Path.GetFileNameWithoutExtension(path));
            });

        /// <summary>
        /// Leaves any AI, fly-by or instant replay control before a load; TakeControlCore returns
        /// at once when main is null.
        /// </summary>
        private void PrepareLoad()
        {
            TakeControlCore();
            if (instantReplay) ToggleInstantReplay(false);
        }

        /// <summary>
        /// Turns AI playback off, pauses, mutes flight-loaded handling, loads through main and
        /// stores the sample and frame rate. ResetAfterLoad then snapshots the frames, and the
        /// result is NotLoaded when the load produced no frames. Audio is opened from the same base
        /// path.
        /// </summary>
        private ReplayResult LoadCore(string dir, string name)
        {
            main.PlayAI = false;
            playAsAi = false;
            if (playing) PauseCore();
            StopGhostIfOn();
            MuteFlightLoaded();
            SimEnvConnEngine.SimEnvConnEngine.SYSTEMEVENTS rate = default;
            int fps = 0;
            main.LoadRecordFlightInfo(dir, name, out rate, out fps, true, Options.FrameRateAuto, LoadWithoutFlt());
            loadedSample = rate.ToString();
            loadedFps = fps;
            ResetAfterLoad();
            OpenAudio(dir + name);
            loadedFile = dir + name;
            // Copied to a local so the UI-thread action publishes this value, not whatever the
            // field holds when it runs.
            var loaded = loadedFile;
            UiThread.Post(() => store.LoadedFile = loaded);
            log.Information("Replay loaded: {Path} ({Frames} frame(s), {Sample} / {Fps})", dir + name + Extension, frames?.Count ?? 0, loadedSample, loadedFps);
            return frames == null || frames.Count == 0 ? ReplayResult.NotLoaded : ReplayResult.Ok;
        }

        /// <summary>
        /// Plane-only recordings are always loaded without a .FLT, whatever LoadWithoutFlt says.
        /// </summary>
        private bool LoadWithoutFlt() => Options.LoadWithoutFlt || Options.RecordMode == ReplayRecordMode.PlaneOnly;

        /// <summary>
        /// Resets index, position and the audio offset, clears cut and speed state, and snapshots
        /// the freshly loaded frames.
        /// </summary>
        private void ResetAfterLoad()
        {
            StopPlaybackCore(true);
            stepMode = true;
            positioned = false;
            cutStart = cutEnd = false;
            speed = ReplaySpeed.Pause;
            Snapshot();
            index = 0;
        }

        /// <summary>
        /// Every path must be a valid replay file, and one path falls back to LoadSingle. The first
        /// file goes into main and sets the sample rate, frame rate, audio and LoadedFile; each
        /// later file gets its own extra engine, always loaded without a .FLT.
        /// </summary>
        public Task<ReplayResult> LoadMany(IReadOnlyList<string> paths) =>
            RunConnected(() =>
            {
                if (recording) return ReplayResult.Busy;
                if (paths == null || paths.Count == 0 || paths.Any(p => !IsReplayFile(p))) return ReplayResult.NotLoaded;
                if (paths.Count == 1) return LoadSingle(paths[0]);
                PrepareLoad();
                highlights = false;
                DropExtra();
                var dir = Dir(paths[0]);
                main.PlayAI = false;
                if (playing) PauseCore();
                MuteFlightLoaded();
                SimEnvConnEngine.SimEnvConnEngine.SYSTEMEVENTS rate = default;
                int fps = 0;
                main.LoadRecordFlightInfo(dir, Path.GetFileNameWithoutExtension(paths[0]), out rate, out fps, true, Options.FrameRateAuto, LoadWithoutFlt());
                if (!Options.FrameRateAuto) main.ID = 0;
                SimEnvConnEngine.SimEnvConnEngine.SYSTEMEVENTS r = default;
                int f = 0;
                for (var i = 1; i < paths.Count; i++)
                {
                    // Each extra engine gets its own tag, 9900 plus its position in paths.
                    var e = new FSConnEngine("", new List<string>(), Options.CustomV1, true, (FSConnEngine.CreateSnapTag)(9900 + i));
                    Hook(e);
                    extra.Add(e);
                    e.LoadRecordFlightInfo(Dir(paths[i]), Path.GetFileNameWithoutExtension(paths[i]), out r, out f, true, Options.FrameRateAuto, true);
                }
                ApplyCustomLVars();
                loadedSample = rate.ToString();
                loadedFps = fps;
                ResetAfterLoad();
                OpenAudio(dir + Path.GetFileNameWithoutExtension(paths[0]));
                loadedFile = dir + Path.GetFileNameWithoutExtension(paths[0]);
                var loaded = loadedFile;
                UiThread.Post(() => store.LoadedFile = loaded);
                return frames == null || frames.Count == 0 ? ReplayResult.NotLoaded : ReplayResult.Ok;
            });

        private ReplayResult LoadSingle(string path)
        {
            PrepareLoad();
            DropExtra();
            highlights = false;
            return LoadCore(Dir(path), Path.GetFileNameWithoutExtension(path));
        }

        /// <summary>
        /// True only for an existing file whose extension is .iarp in any letter case.
        /// </summary>
        private static bool IsReplayFile(string path) => !string.IsNullOrEmpty(path) && File.Exists(path) && string.Equals(Path.GetExtension(path), Extension, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Full directory of path with a trailing separator, the form the engine's load calls take.
        /// </summary>
        private static string Dir(string path) => Path.GetDirectoryName(Path.GetFullPath(path)) + Path.DirectorySeparatorChar;

        private void MuteFlightLoaded()
        {
            muteFlightLoadedUntil = DateTime.UtcNow + FlightLoadedMute;
        }

        /// <summary>
        /// Uses the instant replay data while that mode is active, otherwise the recorded data;
        /// frames becomes null when main or its source is null.
        /// </summary>
        private void Snapshot()
        {
            var src = main?.IsInstantReplayModeActive == true ? main.InstantReplayRecordedFlightInfo : main?.RecordedFlightInfo;
            frames = src == null ? null : new ArrayList(src.ToArray());
        }

        /// <summary>
        /// Busy while recording; outside instant replay and AI playback, main must hold recorded
        /// frames. Each playing engine is set up, then audio resumes from the stored offset.
        /// </summary>
        public Task<ReplayResult> Play() => RunConnected(() =>
        {
            if (recording) return ReplayResult.Busy;
            if (!instantReplay && !playAsAi && (main.RecordedFlightInfo == null || main.RecordedFlightInfo.Count == 0)) return ReplayResult.NotLoaded;
            StopGhostIfOn();
            stepMode = false;
            foreach (var engine in Playback().ToList()) Setup(engine);
            playing = true;
            ResumeAudio();
            return ReplayResult.Ok;
        });

        /// <summary>
        /// In instant replay the engine's instant data replaces its recorded data, mode "0" is used
        /// and the frame rate comes from the engine; otherwise the configured mode and loadedFps
        /// are used. A positioned replay starts at index.
        /// </summary>
        private void Setup(FSConnEngine e)
        {
            int fps;
            if (!e.IsInstantReplayModeActive)
            {
                e.RecordMode = ModeString(Options.RecordMode);
                fps = loadedFps;
            }
            else
            {
                e.RecordedFlightInfo = e.InstantReplayRecordedFlightInfo;
                e.RecordMode = "0";
                fps = (int)e.InitFPSRecord;
            }
            e.IsFrameAutoMode = Options.FrameRateAuto;
            if (positioned) e.PlayRecordFlightInfo(loadedSample, index, fps);
            else e.PlayRecordFlightInfo(loadedSample, fps);
            e.InitInGameMenuStartPlay();
        }

        public Task<ReplayResult> Pause() => RunConnected(() =>
        {
            PauseCore();
            return ReplayResult.Ok;
        });

        /// <summary>
        /// stepMode is set first so frame events arriving during the pause are ignored; the audio
        /// position is stored for the next resume.
        /// </summary>
        private void PauseCore()
        {
            stepMode = true;
            foreach (var engine in Playback().ToList())
            {
                engine.PausePlayRecordFlightInfo();
                engine.InitInGameMenuPausePlay();
            }
            playing = false;
            PauseAudio();
        }

        /// <summary>
        /// After fly-by is off and playback is stopped, a replay that was not playing is restored
        /// to the saved flight situation unless ContinueLive is set; the mute keeps that restore
        /// from toggling auto-recording.
        /// </summary>
        public Task<ReplayResult> Stop() => RunConnected(() =>
        {
            FlyByOffCore();
            Thread.Sleep(1000); //OFF FlyBy needs an amount of time before starting the Replay in Pause (and not Play if FlyBy was On), bad working design, but working...
            var wasPlaying = playing;
            StopClick();
            if (!wasPlaying && !Options.ContinueLive)
            {
                MuteFlightLoaded();
                main.LoadFlightSituationForFutureRestore();
            }
            return ReplayResult.Ok;
        });

        /// <summary>Stop the recording, then go back to frame 0 in pause
        /// (or, with continue-live, keep the current position).</summary>
        private void StopClick()
        {
            if (recording) StopRecordCore();
            if (playing) PauseCore();
            StopPlaybackCore(!Options.ContinueLive);
        }

        /// <summary>
        /// With resetIndex the next play starts from the beginning, audio included; without it the
        /// current position is kept.
        /// </summary>
        private void StopPlaybackCore(bool resetIndex)
        {
            if (resetIndex)
            {
                index = 0;
                positioned = false;
                audioSeekSeconds = 0;
            }
            foreach (var engine in Playback().ToList()) engine.StopPlayRecordFlightInfo();
            playing = false;
        }

        /// <summary>
        /// A DateLogRow of DateTime.MinValue is treated as the end of playback and pauses; any
        /// other frame updates index and frameKey for the UI.
        /// </summary>
        private void OnPlayFrame(SimEnvInfoPlayFrameEventArgs a)
        {
            if (stepMode) return; // seek steps fire events too
            if (a.DateLogRow == DateTime.MinValue)
            {
                PauseCore();
                Publish();
                return;
            }
            index = (int)a.Index;
            frameKey = a.DateLogRow;
            positioned = true;
            Publish();
        }

        public Task<ReplayResult> Seek(int target) => RunConnected(() => SeekCore(target));

        /// <summary>
        /// Refreshes frames from the active source: the first seek in instant replay freezes sim
        /// physics, pauses the sim and marks the buffer in use; a recorded replay is re-snapshotted
        /// when its count changed. Out-of-range targets return NotLoaded. Engines are stepped only
        /// in stepMode; during playback only index and frameKey move.
        /// </summary>
        private ReplayResult SeekCore(int target)
        {
            if (main.IsInstantReplayModeActive)
            {
                if (main.InstantReplayRecordedFlightInfo == null) frames = null;
                else
                {
                    main.IsInstantReplayModeInUse = true;
                    if (frames == null)
                    {
                        main.controlSimPhysics(true);
                        main.SetOperation("PAUSE_ON", "1", "double");
                        frames = new ArrayList(main.InstantReplayRecordedFlightInfo.ToArray());
                    }
                }
            }
            else if (main.RecordedFlightInfo != null)
            {
                if (frames == null || frames.Count != main.RecordedFlightInfo.Count)
                    frames = new ArrayList(main.RecordedFlightInfo.ToArray());
            }
            else frames = null;
            if (frames == null || target < 0 || target >= frames.Count) return ReplayResult.NotLoaded;

            var entry = (DictionaryEntry)frames[target];
            index = target;
            positioned = true;
            var key = (DateTime)entry.Key;
            frameKey = key;
            StopGhostIfOn();
            // SeekAudio ignores the call while playing, so the audio offset follows seeks made in
            // pause.
            SeekAudio(key);
            if (stepMode)
            {
                if (!main.IsInstantReplayModeActive)
                {
                    main.PlayRecordFlightInfoOneStep(key);
                    foreach (var e in extra)
                        if (e != null && e.IsConnectedToSimEngine && e.RecordedFlightInfo != null)
                            e.PlayRecordFlightInfoOneStep(key);
                }
                else
                {
                    main.PlayInstantReplayFlightInfoOneStep(key);
                }
            }
            return ReplayResult.Ok;
        }

        /// <summary>
        /// GoStart and GoEnd pass functions of the last index: 0 and the last index itself.
        /// </summary>
        public Task<ReplayResult> GoStart() => RunConnected(() => Jump(_ => 0));

        public Task<ReplayResult> GoEnd() => RunConnected(() => Jump(max => max));

        /// <summary>
        /// A step outside 0..max keeps the current index: at index 5 with delta -10, n is -5 and
        /// the index stays 5.
        /// </summary>
        public Task<ReplayResult> Step(int delta) => RunConnected(() => Jump(max =>
        {
            var n = index + delta;
            return n >= 0 && n <= max ? n : index;
        }));

        /// <summary>
        /// Pauses every engine, switches to step mode and re-snapshots, then clamps the chosen
        /// target: GoEnd over 100 frames seeks to 99.
        /// </summary>
        private ReplayResult Jump(Func<int, int> target)
        {
            foreach (var engine in Playback().ToList()) engine.PausePlayRecordFlightInfo();
            if (playing) PauseAudio();
            playing = false;
            stepMode = true;
            Snapshot();
            if (frames == null || frames.Count == 0) return ReplayResult.NotLoaded;
            return SeekCore(Math.Max(0, Math.Min(frames.Count - 1, target(frames.Count - 1))));
        }

        /// <summary>
        /// Not allowed in instant replay. SpeedPlay holds 1 for normal, 2 or 4 for fast and -2 or
        /// -4 for slow: going from DoubleSpeed to HalfSpeed first resets SpeedPlay to 1, then
        /// BeginSlowMotion(2) sets -2. Choosing Pause only undoes the previous mode.
        /// </summary>
        public Task<ReplayResult> SetSpeed(ReplaySpeed target) => RunConnected(() =>
        {
            if (main.IsInstantReplayModeActive) return ReplayResult.Busy;
            if (main.RecordFlightInfoClass == null) return ReplayResult.NotLoaded;
            if (target == speed) return ReplayResult.Ok;

            // Leaving a slow mode first restores the pre-interpolated stream on every engine.
            if (speed == ReplaySpeed.HalfSpeed || speed == ReplaySpeed.QuarterSpeed) EndSlowMotion();
            else if (speed != ReplaySpeed.Pause) SetSpeedPlay(1);

            switch (target)
            {
                case ReplaySpeed.HalfSpeed: BeginSlowMotion(2); break;
                case ReplaySpeed.QuarterSpeed: BeginSlowMotion(4); break;
                case ReplaySpeed.DoubleSpeed: SetSpeedPlay(2); break;
                case ReplaySpeed.QuadSpeed: SetSpeedPlay(4); break;
            }
            speed = target;
            return ReplayResult.Ok;
        });

        /// <summary>
        /// Regenerates each engine's stream at FrameValue times the factor, using the AI variant
        /// when the engine plays AI, then remaps index to the same timestamp and restarts playback
        /// if it was running.
        /// </summary>
        private void BeginSlowMotion(int factor)
        {
            var wasPlaying = playing;
            if (wasPlaying) PauseCore();
            var key = CurrentKey();
            foreach (var engine in new[] { main }.Concat(extra))
            {
                if (engine == null || !engine.IsConnectedToSimEngine || engine.RecordFlightInfoClass == null) continue;
                var frameValue = engine.RecordFlightInfoClass.FrameValue * factor;
                if (!engine.PlayAI) engine.IFR(frameValue, false);
                else engine.IFRSlowMotion(frameValue, false);
            }
            Thread.Sleep(100); // IFR regenerates the stream asynchronously
            if (key != DateTime.MinValue) Remap(key);
            SetSpeedPlay(-factor);
            if (wasPlaying) RestartPlay();
        }

        /// <summary>
        /// Restores the pre-interpolated stream on every connected engine, then remaps index by
        /// timestamp and restarts playback if it was running.
        /// </summary>
        private void EndSlowMotion()
        {
            var wasPlaying = playing;
            if (wasPlaying) PauseCore();
            var key = CurrentKey();
            foreach (var engine in new[] { main }.Concat(extra))
            {
                if (engine == null || !engine.IsConnectedToSimEngine) continue;
                engine.ResumePreInterpolated();
            }
            if (key != DateTime.MinValue) Remap(key);
            SetSpeedPlay(1);
            if (wasPlaying) RestartPlay();
        }

        private void SetSpeedPlay(int value)
        {
            foreach (var engine in new[] { main }.Concat(extra))
                if (engine != null && engine.IsConnectedToSimEngine) engine.SpeedPlay = value;
        }

        /// <summary>
        /// Same engine setup as Play, without the audio resume.
        /// </summary>
        private void RestartPlay()
        {
            stepMode = false;
            foreach (var engine in Playback().ToList()) Setup(engine);
            playing = true;
        }

        /// <summary>
        /// Reads main's recorded data directly, not frames, and clamps index: index 500 over 300
        /// entries gives the key of entry 299. DateTime.MinValue means no data.
        /// </summary>
        private DateTime CurrentKey()
        {
            var src = main?.RecordedFlightInfo;
            if (src == null || src.Count == 0) return DateTime.MinValue;
            var list = new ArrayList(src.ToArray());
            return (DateTime)((DictionaryEntry)list[Math.Max(0, Math.Min(list.Count - 1, index))]).Key;
        }

        // After IFR the logged downsampled stream changes: index 60 is not the same frame any more.
        private void Remap(DateTime key)
        {
            // Finds the frame whose key is nearest to key by linear scan, stopping at an exact
            // match; with keys at 0.0, 0.5 and 1.0 s, a key at 0.6 s maps to index 1. An empty
            // snapshot resets index to 0.
            Snapshot();
            if (frames == null || frames.Count == 0) { index = 0; return; }
            var best = 0;
            var bestD = long.MaxValue;
            for (var i = 0; i < frames.Count; i++)
            {
                var d = Math.Abs(((DateTime)((DictionaryEntry)frames[i]).Key).Ticks - key.Ticks);
                if (d < bestD) { bestD = d; best = i; if (d == 0) break; }
            }
            index = best;
        }

        public Task<ReplayResult> TakeControl() => RunConnected(() =>
        {
            TakeControlCore();
            return ReplayResult.Ok;
        });

        /// <summary>
        /// Leaves fly-by, pauses, releases the instant replay buffer so the next seek
        /// re-initialises it, and hands control back through AITakeControl.
        /// </summary>
        private void TakeControlCore()
        {
            if (main == null) return;
            FlyByOffCore();
            if (playing) PauseCore();
            if (main.IsInstantReplayModeActive)
            {
                main.IsInstantReplayModeInUse = false;
                frames = null;
            }
            main.AITakeControl();
        }

        // Highlights & Cut are exclusive.
        public Task<ReplayResult> CutPoint() => RunConnected(() =>
        {
            if (main.IsInstantReplayModeActive || highlights || frames == null) return ReplayResult.Busy;
            var key = Second(frameKey);
            if (cutStart && !cutEnd)
            {
                main.CutReplayEndDateTime = key;
                main.CutReplayEndIndex = index;
                main.CutReplay();
                cutEnd = true;
                Snapshot();
                index = 0;
                SetSpeedPlay(1);
                speed = ReplaySpeed.Pause;
            }
            else
            {
                main.CutReplayStartDateTime = key;
                main.CutReplayEndIndex = -1;
                main.CutReplayStartIndex = index;
                cutStart = true;
                cutEnd = false;
            }
            return ReplayResult.Ok;
        });

        /// <summary>
        /// Undoes the cut on the engine, clears both markers and re-snapshots the restored frames
        /// from index 0 at normal speed.
        /// </summary>
        public Task<ReplayResult> CutUndo() => RunConnected(() =>
        {
            main.CutReplayUndo();
            main.CutReplayStartIndex = -1;
            main.CutReplayEndIndex = -1;
            cutStart = cutEnd = false;
            Snapshot();
            index = 0;
            SetSpeedPlay(1);
            speed = ReplaySpeed.Pause;
            return ReplayResult.Ok;
        });

        /// <summary>
        /// Only a completed cut, with both points set, can be saved.
        /// </summary>
        public Task<ReplayResult> CutSave() => RunConnected(() =>
        {
            if (!cutEnd) return ReplayResult.Busy;
            main.CutReplaySave();
            return ReplayResult.Ok;
        });


        // NOTE: seconds precision here, the sim keys its attached events per second.
        private static DateTime Second(DateTime t) => new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second, 0, t.Kind);

        /// <summary>
        /// Busy during AI playback or with no frames; the text is attached at the current frame's
        /// second, and null arguments are passed as empty strings.
        /// </summary>
        public Task<ReplayResult> AttachDynamicText(string text, string camera, double altitudeOffset, string landingGears) =>
            RunConnected(() =>
            {
                if (main.PlayAI || frames == null) return ReplayResult.Busy;
                return main.SaveReplayWithDynamicTextAttached(Second(frameKey), text ?? "", camera ?? "", altitudeOffset, landingGears ?? "")
                    ? ReplayResult.Ok
                    : ReplayResult.Failed;
            });

        public Task<ReplayResult> DeleteDynamicText() => RunConnected(() =>
            main.DeleteReplayWithDynamicTextAttached(Second(frameKey)) ? ReplayResult.Ok : ReplayResult.NotLoaded);

        /// <summary>
        /// On: loads the engine's highlights as name_highlights.iarp, so flight becomes
        /// flight_highlights, and remembers the original path; a missing file returns NotLoaded.
        /// Off: reloads the remembered original.
        /// </summary>
        public Task<ReplayResult> SetHighlights(bool on) => RunConnected(() =>
        {
            if (on == highlights) return ReplayResult.Ok;
            if (on)
            {
                PrepareLoad();
                if (!main.HasLoadedData) return ReplayResult.NotLoaded;
                var dir = main.FlightRecordedFilePath;
                var name = main.FlightRecordedFileName;
                main.LoadHighlights();
                if (!File.Exists(dir + name + "_highlights" + Extension)) return ReplayResult.NotLoaded;
                highlightsOriginal = dir + name;
                highlights = true;
                return LoadCore(dir, name + "_highlights");
            }
            // highlights is cleared before the original is checked, so the flag goes off even when
            // no original is remembered.
            highlights = false;
            if (string.IsNullOrEmpty(highlightsOriginal)) return ReplayResult.NotLoaded;
            var original = highlightsOriginal;
            highlightsOriginal = "";
            return LoadCore(Path.GetDirectoryName(original) + Path.DirectorySeparatorChar, Path.GetFileName(original));
        });

        /// <summary>
        /// A repeated request is Ok; turning the mode on while recording is Busy.
        /// </summary>
        public Task<ReplayResult> SetInstantReplay(bool on) => RunConnected(() =>
        {
            if (on == instantReplay) return ReplayResult.Ok;
            if (on && recording) return ReplayResult.Busy;
            ToggleInstantReplay(on);
            return ReplayResult.Ok;
        });

        /// <summary>
        /// Ghost mode ends and control returns to the user first; the saved buffer is cleared, so
        /// only OnConnected reuses data kept by a disconnect.
        /// </summary>
        private void ToggleInstantReplay(bool on)
        {
            StopGhostIfOn();
            main.AITakeControl();
            instantReplay = on;
            instantReplayBuffer = null;
            speed = ReplaySpeed.Pause;
            if (on) InitInstantReplay();
            else StopInstantReplay();
            main.SetOperation("PAUSE_OFF", "1", "double"); //it's a patch, PAUSE UNPAUSE the Connect.
        }

        /// <summary>
        /// Physics control is turned off and any saved buffer restored before the instant replay
        /// recorder starts. The handler is removed before it is added so repeated initialisation
        /// never subscribes it twice.
        /// </summary>
        private void InitInstantReplay()
        {
            main.controlSimPhysics(false);
            if (instantReplayBuffer != null) main.instantReplayRecordFlightInfoClass = instantReplayBuffer;
            main.PlayAI = false;
            main.InitRecordFlightInfoInstantReplay();
            main.InstantReplayRecordedFrameInfo -= OnInstantReplayFrame;
            main.InstantReplayRecordedFrameInfo += OnInstantReplayFrame;
            if (recording) StopRecordCore();
            if (playing) PauseCore();
            stepMode = true;
            frames = null;
            log.Information("Instant replay on");
        }

        /// <summary>
        /// Disables the instant replay recorder and its frame handler, stops any recording or
        /// playback, and returns to frame 0 in step mode with no snapshot.
        /// </summary>
        private void StopInstantReplay()
        {
            main.controlSimPhysics(false);
            main.PlayAI = false;
            main.DisableRecordFlightInfoInstantReplay();
            main.InstantReplayRecordedFrameInfo -= OnInstantReplayFrame;
            main.stopInstantReplayRecordingFlightInfoFromSimulator();
            if (recording) StopRecordCore();
            if (playing) PauseCore();
            main.SetOperation("PAUSE_OFF", "1", "double"); //it's a patch, PAUSE UNPAUSE the Connect.
            stepMode = true;
            frames = null;
            index = 0;
            log.Information("Instant replay off");
        }

        /// <summary>
        /// Raised on an engine thread and forwarded to the queue. While the user is not scrubbing
        /// (IsInstantReplayModeInUse false) the index follows the newest frame, e.g. 120 buffered
        /// frames give index 119.
        /// </summary>
        private void OnInstantReplayFrame(object sender, InstantReplayRecordedFrameInfo info)
        {
            Post(() =>
            {
                if (!instantReplay || main == null || main.IsInstantReplayModeInUse) return;
                var count = main.InstantReplayRecordedFlightInfo?.Count ?? 0;
                index = Math.Max(0, count - 1);
                Publish();
            });
        }

        /// <summary>
        /// Auto-record only, and ignored during the mute window after a load. A message containing
        /// mainmenu stops recording; otherwise the event toggles it, starting only when no replay
        /// is playing and instant replay is off. Publish is called directly because this runs from
        /// Hook, not through Run.
        /// </summary>
        private void OnFlightLoaded(SimEnvEventArgs a)
        {
            if (!Options.AutoRecord || main == null) return;
            if (DateTime.UtcNow < muteFlightLoadedUntil) return;
            var message = (a?.Message ?? "").ToLowerInvariant();
            if (message.Contains("mainmenu")) StopRecordCore();
            else if (!recording)
            {
                if (!(main.RecordFlightInfoClass?.IsPlaying == true) && !instantReplay) StartRecordCore(null);
            }
            else StopRecordCore();
            Publish();
        }

        // ---------------- state / progress ----------------

        private void Publish()
        {
            var connectedNow = connected && main != null && main.IsConnectedToSimEngine;
            var loaded = loadedFile;
            int count = 0;
            var info = ReplayFrameInfo.Empty;
            try
            {
                if (main != null)
                {
                    var src = main.IsInstantReplayModeActive ? main.InstantReplayRecordedFlightInfo : main.RecordedFlightInfo;
                    count = src?.Count ?? 0;
                    if (frames != null && index >= 0 && index < frames.Count)
                    {
                        var entry = (DictionaryEntry)frames[index];
                        var s = (RecordFlightInfo.RecordFlightInfoStruct)entry.Value;
                        var time = (DateTime)entry.Key;
                        info = new ReplayFrameInfo
                        {
                            Time = time,
                            AltitudeFeet = s.altitude,
                            Pitch = s.pitch,
                            Bank = s.bank,
                            Heading = s.heading,
                            VerticalSpeed = s.verticalspeed,
                            IndicatedAirspeed = s.airspeedind,
                            DynamicText = DynamicTextAt(Second(time))
                        };
                    }
                }
            }
            catch (Exception e)
            {
                log.Debug(e, "Replay publish failed");
            }
            var s2 = (connected: connectedNow, recording, playing, count, index, info, speed, instant: instantReplay, highlights, cutStart, cutEnd, recovery: recovery?.IsRecoverySystemActivated == true);
            progress = new ReplayProgress(s2.connected, s2.playing, s2.index, s2.count, loaded, loadedFps);
            PublishPhase2();
            UiThread.Post(() =>
            {
                store.Connected = s2.connected;
                store.Recording = s2.recording;
                store.Playing = s2.playing;
                store.FrameCount = s2.count;
                store.FrameIndex = s2.index;
                store.Frame = s2.info;
                store.Speed = s2.speed;
                store.InstantReplay = s2.instant;
                store.Highlights = s2.highlights;
                store.CutStartSet = s2.cutStart;
                store.CutEndSet = s2.cutEnd;
                store.RecoveryActive = s2.recovery;
            });
        }

        /// <summary>
        /// Publishes the camera and AI flags separately; also called from Publish, so every queued
        /// operation refreshes them.
        /// </summary>
        private void PublishPhase2()
        {
            var s = (flyBy, cameraCycle, director, ghost, pathMarkers, playAsAi);
            UiThread.Post(() =>
            {
                store.FlyBy = s.flyBy;
                store.CameraCycle = s.cameraCycle;
                store.Director = s.director;
                store.Ghost = s.ghost;
                store.PathMarkers = s.pathMarkers;
                store.PlayAsAi = s.playAsAi;
            });
        }

        /// <summary>
        /// Empty in instant replay or without events. An entry keyed with the given second or with
        /// DateTime.MaxValue matches, and the first non-empty DYNAMICTEXT value in enumeration
        /// order wins.
        /// </summary>
        private string DynamicTextAt(DateTime key)
        {
            var events = main?.IsInstantReplayModeActive == true ? null : main?.OptionalFrameAttachedEvents;
            if (events == null) return "";
            foreach (var e in events)
            {
                if (e.Key == key || e.Key == DateTime.MaxValue)
                    if (e.Value.Key == "DYNAMICTEXT" && e.Value.Value != null && e.Value.Value.Length > 0)
                        return e.Value.Value;
            }
            return "";
        }

        // Engine events land on EH threads: forward them to our queue.
        private void Hook(FSConnEngine e)
        {
            e.Connected += (s, a) => { if (s == main) Post(OnConnected); };
            e.Disconnected += (s, a) => { if (s == main) Post(OnDisconnected); };
            e.InfoPlayFrame += (s, a) => { if (s == main) Post(() => OnPlayFrame(a)); };
            e.RecvFLIGHTLOADEDEvent += (s, a) => { if (s == main) Post(() => OnFlightLoaded(a)); };
            e.ReceiveAIObjectsList += (s, a) => { if (s == main) Post(() => OnObjects(a)); };
        }

        // ---------------- Cameras / AI (phase 2) ----------------

        private bool flyBy;
        private bool cameraCycle;
        private bool director;
        private bool ghost;
        private bool pathMarkers;
        private bool playAsAi;
        /// <summary>
        /// Slot in extra that ChangeView swaps with main next.
        /// </summary>
        private int viewIndex;

        private void ResetCameraAndAiState()
        {
            flyBy = cameraCycle = director = ghost = pathMarkers = playAsAi = false;
            viewIndex = 0;
        }

        /// <summary>
        /// Turning fly-by on needs an active subscription; turning it off does not.
        /// </summary>
        public Task<ReplayResult> SetFlyBy(bool on) => RunConnected(() =>
        {
            if (on && !SubscriptionStatus.IsActive()) return ReplayResult.SubscriptionRequired;
            if (on) FlyByOnCore();
            else FlyByOffCore();
            return ReplayResult.Ok;
        });

        // Idempotent: FBCOn teleports the camera next to the plane, so re-applying (every Play
        // during a flyby) must not restart the camera.
        private void FlyByOnCore()
        {
            // Distance, maximum distance and angle are applied from Options just before FBCOn.
            if (main.FBCMode) return;
            main.ReplayFlyByDistance = Options.FlyByDistance;
            main.ReplayFlyByMaxDistance = Options.FlyByMaxDistance;
            main.ReplayFlyByAngle = Options.FlyByAngle;
            main.FBCOn();
            flyBy = true;
        }

        /// <summary>
        /// Does nothing unless main exists, is in fly-by mode and is still connected.
        /// </summary>
        private void FlyByOffCore()
        {
            if (main == null || !main.FBCMode) return;
            if (!main.IsConnectedToSimEngine) return; // SendSimEnvName needs a live SimConnect handle
            var id = main.ID; //FBCOn Off put ID to 0!
            main.FBCOff();
            main.ID = id;
            flyBy = false;
        }

        // ~0.045 FOV per keystroke, clamped.
        public Task<ReplayResult> FlyByZoom(int direction) => RunConnected(() =>
        {
            if (!SubscriptionStatus.IsActive()) return ReplayResult.SubscriptionRequired;
            if (!main.FBCMode) return ReplayResult.Busy;
            // Positive directions zoom in by lowering the FOV, others zoom out; the result is kept
            // between 0.05 and 2.
            var fov = main.FlyByFOV + (direction > 0 ? -0.045 : 0.045);
            main.FlyByFOV = Math.Max(0.05, Math.Min(2, fov));
            return ReplayResult.Ok;
        });

        /// <summary>
        /// Fixed mode anchors the camera on the chosen object with preset distances and a 90 degree
        /// angle; otherwise the object becomes the fly-by target, and when fly-by is already on
        /// only the target changes.
        /// </summary>
        public Task<ReplayResult> FlyByTarget(uint objectId, bool fixedCamera) => RunConnected(() =>
        {
            if (!SubscriptionStatus.IsActive()) return ReplayResult.SubscriptionRequired;
            if (fixedCamera)
            {
                // Clearing the actual-plane struct before each anchoring call: different planes
                // keep the same ReferenceLatitude otherwise.
                var plane = main.ActualPlaneRecordFlightInfoStructFBCRealP;
                plane.latitude = -1;
                main.ActualPlaneRecordFlightInfoStructFBCRealP = plane;
                main.IDAIObjectsForFlyBy = objectId;
                main.ReplayFlyByDistance = 0.05;
                main.ReplayFlyByMaxDistance = 0.3;
                main.ReplayFlyByAngle = 90;
                main.FBCFixedMode = true;
            }
            else
            {
                main.IDAIObjectsForFlyBy = objectId;
                FlyByOnCore();
            }
            return ReplayResult.Ok;
        });

        /// <summary>
        /// Turning off stops the engine's cycle only if one is running. Turning on restarts any
        /// running cycle with the options' timer, mode and camera order.
        /// </summary>
        public Task<ReplayResult> SetCameraCycle(bool on) => RunConnected(() =>
        {
            if (!on)
            {
                if (cameraCycle) main.StopCameraCycle();
                cameraCycle = false;
                return ReplayResult.Ok;
            }
            var mode = (RecordFlightInfo.CAMERACYCLE)Options.CameraCycleMode;
            var names = (Options.CameraCycleOrder ?? new List<string>()).Where(t => !string.IsNullOrWhiteSpace(t)).ToList();
            // CUSTOM mode needs at least one non-blank camera name. The other modes accept an
            // empty list.
            if (mode == RecordFlightInfo.CAMERACYCLE.CUSTOM && names.Count == 0) return ReplayResult.NotLoaded;
            // C++ prepends every change: reversed, so the first camera of the list wins.
            names.Reverse();
            if (cameraCycle) main.StopCameraCycle();
            main.StartCameraCycle(Options.CameraCycleTimer, mode, names);
            cameraCycle = true;
            return ReplayResult.Ok;
        });

        /// <summary>
        /// Starting passes the configured cinematic order and distance, stopping passes an empty
        /// list; the distance is formatted invariantly.
        /// </summary>
        public Task<ReplayResult> SetDirector(bool on) => RunConnected(() =>
        {
            if (on == director) return ReplayResult.Ok;
            var distance = Options.CinematicDistance.ToString(CultureInfo.InvariantCulture);
            main.StartStopDirector(on ? (Options.CinematicOrder ?? new List<string>()).ToList() : new List<string>(), distance);
            director = on;
            return ReplayResult.Ok;
        });

        /// <summary>"AircraftTitle - LiveryName", index 0 empty.</summary>
        public IReadOnlyList<string> Liveries
        {
            // Read on the caller's thread while locked on the engine's collection; duplicates are
            // removed, and the empty first entry means no livery, which PlayAsAi skips for index
            // 0.
            get
            {
                var list = new List<string> { "" };
                try
                {
                    var liveries = main?.TitleAndLiveries;
                    if (liveries != null)
                        lock (liveries)
                            list.AddRange(liveries.ToList().Select(t => t.AircraftTitle + " - " + t.LiveryName).Distinct());
                }
                catch (Exception e) { log.Debug(e, "Livery list unavailable"); }
                return list;
            }
        }

        /// <summary>
        /// Each entry must be an existing replay file. The AI list is cleared, then each file is
        /// loaded as AI; an in-range LiveryIndex sets title and livery on the newest AI info,
        /// splitting at the first " - " so "T - L - X" gives "T" and "L - X". Sample and frame rate
        /// come from the last file.
        /// </summary>
        public Task<ReplayResult> PlayAsAi(IReadOnlyList<ReplayAiEntry> entries) => RunConnected(() =>
        {
            if (recording) return ReplayResult.Busy;
            if (entries == null || entries.Count == 0 || entries.Any(e => !IsReplayFile(e.Path))) return ReplayResult.NotLoaded;
            PrepareLoad();
            StopGhostIfOn();
            var liveries = Liveries;
            var infos = main.RecordFlightInfoClassesForAI;
            infos.Clear();
            SimEnvConnEngine.SimEnvConnEngine.SYSTEMEVENTS rate = default;
            int fps = 0;
            foreach (var entry in entries)
            {
                main.PlayAI = true;
                MuteFlightLoaded();
                main.LoadRecordFlightInfoPlayAsAI("ASXGSA", Dir(entry.Path), Path.GetFileNameWithoutExtension(entry.Path), out rate, out fps, true,
                    Options.FrameRateAuto, true, entry.Distance, entry.Altitude, entry.Angle, 0);
                loadedSample = rate.ToString();
                loadedFps = fps;
                if (entry.LiveryIndex > 0 && entry.LiveryIndex < liveries.Count && infos.Count > 0)
                {
                    var parts = liveries[entry.LiveryIndex].Split(new[] { " - " }, 2, StringSplitOptions.None);
                    infos[infos.Count - 1].AITitle = parts[0];
                    infos[infos.Count - 1].AILivery = parts.Length > 1 ? parts[1] : "";
                }
            }
            // Loading stops at frame 0 in step mode with no snapshot; Play accepts this state
            // through playAsAi.
            main.StopPlayRecordFlightInfo();
            stepMode = true;
            playing = false;
            playAsAi = true;
            positioned = false;
            index = 0;
            frames = null;
            loadedFile = Dir(entries[0].Path) + Path.GetFileNameWithoutExtension(entries[0].Path);
            var loaded = loadedFile;
            UiThread.Post(() => store.LoadedFile = loaded);
            log.Information("Playing {Count} recording(s) as AI", entries.Count);
            return ReplayResult.Ok;
        });

        /// <summary>
        /// Ghost mode cannot start while recording, playing or in instant replay, and takes control
        /// from any replay first.
        /// </summary>
        public Task<ReplayResult> SetGhost(bool on) => RunConnected(() =>
        {
            if (on == ghost) return ReplayResult.Ok;
            if (on)
            {
                if (recording || playing || instantReplay) return ReplayResult.Busy;
                TakeControlCore();
                main.StartGhostMode(Options.GhostDistance, Options.GhostAltitude, Options.GhostAngle);
                ghost = true;
            }
            else StopGhostIfOn();
            return ReplayResult.Ok;
        });


        /// <summary>
        /// The flag is cleared even when the engine is gone, so a dropped connection does not leave
        /// ghost mode reported as on.
        /// </summary>
        private void StopGhostIfOn()
        {
            if (!ghost) return;
            ghost = false;
            if (main != null && main.IsConnectedToSimEngine) main.StopGhostMode();
        }

        /// <summary>
        /// Busy unless playing. In AI playback the engine changes view itself; otherwise main
        /// trades places with extra[viewIndex]: with main M and extras [A, B], M takes A's ID, A
        /// gets ID 0 and becomes main, and the next call swaps with B. The modulo first keeps
        /// viewIndex valid if extra shrank.
        /// </summary>
        public Task<ReplayResult> ChangeView() => RunConnected(() =>
        {
            if (!playing) return ReplayResult.Busy;
            if (main.PlayAI)
            {
                main.AIChangeView();
                return ReplayResult.Ok;
            }
            if (extra.Count == 0) return ReplayResult.NotLoaded;
            viewIndex %= extra.Count;
            // The engine owning the current id becomes the background, which takes a new one.
            var next = extra[viewIndex];
            var id = next.ID;
            next.ID = 0;
            main.ID = id;
            extra[viewIndex] = main;
            main = next;
            viewIndex = (viewIndex + 1) % extra.Count;
            Snapshot();
            return ReplayResult.Ok;
        });

        /// <summary>
        /// Turning markers on needs loaded data and applies title, spacing and maximum from Options
        /// before the rebuild; turning off deletes the marker objects.
        /// </summary>
        public Task<ReplayResult> SetPathMarkers(bool on) => RunConnected(() =>
        {
            if (on == pathMarkers) return ReplayResult.Ok;
            if (on)
            {
                if (!main.HasLoadedData) return ReplayResult.NotLoaded;
                main.IsPathMarkerEnabled = true;
                main.PathMarkerSimObjectTitle = Options.PathMarkerTitle ?? "";
                main.PathMarkerSpacingFt = Options.PathMarkerSpacingFt;
                main.MaxPathMarkers = Options.PathMarkerMax;
                main.EnablePathMarkersAndRebuild();
            }
            else main.DisablePathMarkersAndDeleteObjects();
            pathMarkers = on;
            return ReplayResult.Ok;
        });

        /// <summary>
        /// Success means the engine wrote name.KML into the target directory, which is created
        /// first.
        /// </summary>
        public Task<ReplayResult> ExportKml(string kmlPath) => RunConnected(() =>
        {
            if (!main.HasLoadedData) return ReplayResult.NotLoaded;
            var path = Path.GetFullPath(kmlPath);
            var dir = Path.GetDirectoryName(path) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            main.ExportDataToKML(dir, Path.GetFileNameWithoutExtension(path));
            return File.Exists(dir + Path.GetFileNameWithoutExtension(path) + ".KML") ? ReplayResult.Ok : ReplayResult.Failed;
        });

        /// <summary>
        /// Converts the file into a replay next to it and reports success when the .iarp exists;
        /// the result is not loaded here.
        /// </summary>
        public Task<ReplayResult> ImportKml(string kmlPath) => RunConnected(() =>
        {
            if (recording) return ReplayResult.Busy;
            if (!File.Exists(kmlPath)) return ReplayResult.NotLoaded;
            PrepareLoad();
            var path = Path.GetFullPath(kmlPath);
            var dir = Path.GetDirectoryName(path) + Path.DirectorySeparatorChar;
            try { main.CreateRecordFlightInfoFromExternalSource(dir, Path.GetFileName(path), SimEnvConnEngine.SimEnvConnEngine.SYSTEMEVENTS.FRAME, 1, 60); }
            catch (Exception e)
            {
                log.Warning(e, "KML import failed: {Path}", path);
                return ReplayResult.Failed;
            }
            return File.Exists(dir + Path.GetFileNameWithoutExtension(path) + Extension) ? ReplayResult.Ok : ReplayResult.Failed;
        });

        /// <summary>
        /// Queued like Run but without a Publish; a failure yields ReplayTelemetry.Empty instead of
        /// a faulted task.
        /// </summary>
        public Task<ReplayTelemetry> GetTelemetry()
        {
            var tcs = new TaskCompletionSource<ReplayTelemetry>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try { tcs.SetResult(BuildTelemetry()); }
                catch (Exception e)
                {
                    log.Warning(e, "Telemetry build failed");
                    tcs.SetResult(ReplayTelemetry.Empty);
                }
            });
            return tcs.Task;
        }

        /// <summary>
        /// Empty without loaded data. The link is disposed after the arrays are copied; missing
        /// smoothed samples fall back to the raw ones, and G is the magnitude of the three body
        /// accelerations divided by 32.174.
        /// </summary>
        private ReplayTelemetry BuildTelemetry()
        {
            if (main == null || !main.HasLoadedData) return ReplayTelemetry.Empty;
            using (var link = new ReplayEngineTelemetry.TelemetryLink(main))
            {
                link.BuildFromLoadedReplay(true);
                var raw = link.Raw ?? new ReplayEngineTelemetry.TelemetrySample[0];
                var smooth = link.Smooth ?? raw;
                return new ReplayTelemetry
                {
                    T = raw.Select(x => x.T).ToArray(),
                    AltitudeFt = raw.Select(x => x.AltFt).ToArray(),
                    AltitudeSmoothFt = smooth.Select(x => x.AltFt).ToArray(),
                    GroundAltitudeFt = raw.Select(x => x.GAlt).ToArray(),
                    TasKt = raw.Select(x => x.IasKt).ToArray(),
                    GroundSpeedKt = raw.Select(x => x.GVel).ToArray(),
                    VsFpm = raw.Select(x => x.VsFpm).ToArray(),
                    Pitch = raw.Select(x => x.PitchDeg).ToArray(),
                    Bank = raw.Select(x => x.BankDeg).ToArray(),
                    Heading = raw.Select(x => x.HdgDeg).ToArray(),
                    G = raw.Select(x => Math.Sqrt(x.AccelerationBodyX * x.AccelerationBodyX + x.AccelerationBodyY * x.AccelerationBodyY + x.AccelerationBodyZ * x.AccelerationBodyZ) / 32.174).ToArray(),
                    Engines = new[] { raw.Select(x => x.Eng1).ToArray(), raw.Select(x => x.Eng2).ToArray(), raw.Select(x => x.Eng3).ToArray(), raw.Select(x => x.Eng4).ToArray() },
                    Latitude = raw.Select(x => x.Latitude).ToArray(),
                    Longitude = raw.Select(x => x.Longitude).ToArray(),
                    Events = (link.Events ?? new ReplayEngineTelemetry.TelemetryEvent[0]).Select(x => new ReplayTelemetryEvent { T = x.T, Label = x.Tag ?? "" }).ToList(),
                    DurationSeconds = link.MaxTimeSeconds
                };
            }
        }

        /// <summary>Exact device name match first, then a substring match.</summary>
        private static int FindDevice(string name, int count, Func<int, string> nameOf)
        {
            if (string.IsNullOrWhiteSpace(name)) return -1;
            for (var i = 0; i < count; i++)
                if (string.Equals(nameOf(i), name, StringComparison.OrdinalIgnoreCase)) return i;
            for (var i = 0; i < count; i++)
                if (nameOf(i).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0) return i;
            return -1;
        }

        /// <summary>
        /// Any enumeration failure yields an empty list.
        /// </summary>
        public IReadOnlyList<string> AudioDevices(bool input)
        {
            try { return input ? AudioInputDevices() : AudioOutputDevices(); }
            catch (Exception e)
            {
                log.Debug(e, "Audio device enumeration failed");
                return new string[0];
            }
        }

        public static IReadOnlyList<string> AudioInputDevices() =>
            Enumerable.Range(0, WaveInEvent.DeviceCount).Select(i => WaveInEvent.GetCapabilities(i).ProductName).ToList();

        public static IReadOnlyList<string> AudioOutputDevices() =>
            Enumerable.Range(0, OutputDeviceCount).Select(OutputDeviceName).ToList();

        /// <summary>
        /// Output devices are counted and named through the waveOut interop calls.
        /// </summary>
        private static int OutputDeviceCount => NAudio.Wave.WaveInterop.waveOutGetNumDevs();

        private static string OutputDeviceName(int index)
        {
            NAudio.Wave.WaveInterop.waveOutGetDevCaps(new IntPtr(index), out var caps, System.Runtime.InteropServices.Marshal.SizeOf(typeof(WaveOutCapabilities)));
            return caps.ProductName ?? "";
        }

        // The recording's audio goes to <dir><name>.wav next to the .iarp.
        private void StartAudioRecording(string pathWithoutExtension)
        {
            if (!Options.AudioRecordEnabled) return;
            StopAudioRecording();
            try
            {
                var deviceIndex = FindDevice(Options.AudioInputDevice, WaveInEvent.DeviceCount, i => WaveInEvent.GetCapabilities(i).ProductName);
                var channels = deviceIndex >= 0 ? Math.Max(1, Math.Min(2, WaveInEvent.GetCapabilities(deviceIndex).Channels)) : 2;
                var wave = new WaveInEvent { DeviceNumber = Math.Max(0, deviceIndex), WaveFormat = new WaveFormat(44100, 16, channels) };
                var writer = audioWriter = new WaveFileWriter(pathWithoutExtension + ".wav", wave.WaveFormat);
                wave.DataAvailable += (s, a) => writer.Write(a.Buffer, 0, a.BytesRecorded);
                var input = audioIn = wave;
                wave.RecordingStopped += (s, a) => { writer.Dispose(); input.Dispose(); };
                wave.StartRecording();
                log.Information("Audio recording started: {Path}", pathWithoutExtension + ".wav");
            }
            catch (Exception e)
            {
                log.Warning(e, "Audio recording failed to start");
                audioIn = null;
                audioWriter = null;
            }
        }

        /// <summary>
        /// Requests the stop and clears the fields at once; disposal happens later in the
        /// RecordingStopped handler.
        /// </summary>
        private void StopAudioRecording()
        {
            if (audioIn == null) return;
            try { audioIn.StopRecording(); }
            catch (Exception e) { log.Debug(e, "Audio stop failed"); }
            audioIn = null;
            audioWriter = null;
        }

        /// <summary>
        /// Audio plays only when enabled and the .wav exists, and HasAudio is published either way.
        /// Any open error is logged and closes the partly opened objects.
        /// </summary>
        private void OpenAudio(string pathWithoutExtension)
        {
            CloseAudio();
            var path = pathWithoutExtension + ".wav";
            var has = Options.AudioPlayEnabled && File.Exists(path);
            UiThread.Post(() => store.HasAudio = has);
            if (!has) return;
            try
            {
                // FindDevice returns -1 for a blank or unmatched name, and that value is used as
                // DeviceNumber.
                var device = FindDevice(Options.AudioOutputDevice, OutputDeviceCount, OutputDeviceName);
                audioReader = new WaveFileReader(path);
                audioOut = new WaveOutEvent { DeviceNumber = device };
                audioOut.Init(audioReader);
                audioSeekSeconds = 0;
            }
            catch (Exception e)
            {
                log.Warning(e, "Audio playback unavailable: {Path}", path);
                CloseAudio();
            }
        }

        /// <summary>
        /// Stop errors are ignored so disposal and clearing of the fields still happen.
        /// </summary>
        private void CloseAudio()
        {
            try { audioOut?.Stop(); }
            catch (Exception) { }
            audioOut?.Dispose();
            audioReader?.Dispose();
            audioOut = null;
            audioReader = null;
        }

        /// <summary>
        /// The stored offset is clamped into the file's length before playing, so a seek past the
        /// audio starts at its end.
        /// </summary>
        private void ResumeAudio()
        {
            if (audioOut == null || audioReader == null) return;
            try
            {
                audioReader.CurrentTime = TimeSpan.FromSeconds(Math.Max(0, Math.Min(audioSeekSeconds, audioReader.TotalTime.TotalSeconds)));
                audioOut.Play();
            }
            catch (Exception e) { log.Debug(e, "Audio resume failed"); }
        }

        /// <summary>
        /// Stores where the audio stopped so the next resume continues from there.
        /// </summary>
        private void PauseAudio()
        {
            try { audioOut?.Pause(); }
            catch (Exception) { }
            if (audioReader != null) audioSeekSeconds = audioReader.CurrentTime.TotalSeconds;
        }

        // After a seek the next play resumes 1:1 with the flight from the stored offset.
        private void SeekAudio(DateTime key)
        {
            if (audioReader == null || playing || frames == null || frames.Count == 0) return;
            var first = (DateTime)((DictionaryEntry)frames[0]).Key;
            audioSeekSeconds = Math.Max(0, (key - first).TotalSeconds);
        }

        /// <summary>
        /// Seconds into the .wav at which the next ResumeAudio starts.
        /// </summary>
        private double audioSeekSeconds;

        private NAudio.Wave.WaveInEvent audioIn;
        private NAudio.Wave.WaveFileWriter audioWriter;
        private NAudio.Wave.WaveOutEvent audioOut;
        private NAudio.Wave.WaveFileReader audioReader;
    }
}
