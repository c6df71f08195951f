using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Engine.Sim;
using Serilog;

namespace quadaTro.Core.Sim;

/// <summary>
/// The simulator connection. From <see cref="Start"/> to <see cref="Stop"/> it runs the
/// <see cref="SimClientHub"/> on its own thread, opening the connection again whenever no
/// simulator answers or the simulator quits, and feeds the flight and aircraft stores from what
/// the simulator sends.
/// </summary>
public sealed class SimHost : ISimHost, ISimClientSink
{
    private static readonly ILogger log = Log.ForContext<SimHost>();

    /// <summary>Offsets from the client's IdBase: the identity and sighting definitions, scan requests, then one id per variable.</summary>
    private const uint IdentityId = 1, SightingId = 2, ScanIds = 1000, VarIds = 100000;
    /// <summary>
    /// Also bounds how long the loop takes to notice that Stop cleared running, and how often
    /// variables are requested and the stores fed.
    /// </summary>
    private static readonly TimeSpan PumpWait = TimeSpan.FromMilliseconds(100);
    /// <summary>The stores take the simulator's values at most this often.</summary>
    private static readonly TimeSpan FeedInterval = TimeSpan.FromMilliseconds(250);

    /// <summary>How long to wait before opening again when no simulator answered.</summary>
    private static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds(2);

    private readonly FlightRuntimeStore runtime;
    private readonly AircraftStore aircraft;
    private readonly SimClientHub hub;
    private readonly SimClient client;
    private readonly object gate = new();
    private readonly Dictionary<string, SimVar> vars = new(StringComparer.Ordinal);
    private readonly List<SimVar> byId = [];
    private readonly ConcurrentDictionary<uint, Scan> scans = new();
    private readonly ManualResetEventSlim stopping = new();
    private Thread? thread;
    private volatile bool running;
    private volatile SimConnectionState state;
    /// <summary>Counts the connections, so each variable is asked for once on each.</summary>
    private int connection;
    /// <summary>
    /// Only its value modulo 1000 is used, so scan ids repeat after 1000 scans.
    /// </summary>
    private int nextScan;
    private bool dirty;
    private DateTime fedAt;
    private int feedQueued;

    public SimHost(SimClientHub hub, FlightRuntimeStore runtime, AircraftStore aircraft, IEnumerable<ISimModule>? modules = null)
    {
        Modules = modules?.ToList() ?? [];
        this.hub = hub;
        this.runtime = runtime;
        this.aircraft = aircraft;
        client = hub.Open("Host", this);
    }

    public bool Running => running;
    public SimConnectionState State => state;
    public event EventHandler? StateChanged;
    public string SimName { get; private set; } = "";
    public string AircraftTitle { get; private set; } = "";
    public string AtcModel { get; private set; } = "";
    public IEnumerable<object> Modules { get; }
    /// <summary>The aircraft's make, as the simulator names it.</summary>
    internal string AtcType { get; private set; } = "";

    public void Start()
    {
        Thread t;
        lock (gate)
        {
            if (running) return;
            running = true;
            stopping.Reset();
            state = SimConnectionState.Connecting;
            // The thread starts only after Connecting is announced, so listeners never see
            // Connected before Connecting.
            thread = t = new Thread(Run) { IsBackground = true, Name = "SimConnect" };
        }
        StateChanged?.Invoke(this, EventArgs.Empty);
        t.Start();
    }

    public void Stop()
    {
        Thread? t;
        lock (gate)
        {
            if (!running) return;
            running = false;
            stopping.Set();
            t = thread;
            thread = null;
        }
        // Joined outside the lock because the thread takes gate in OnDisconnected, RequestVars and
        // OnMessage.
        t?.Join();
        // Set after Join so a state the thread wrote while closing cannot overwrite Disconnected.
        state = SimConnectionState.Disconnected;
        StateChanged?.Invoke(this, EventArgs.Empty);
    }

    public ISimVar Var(string name)
    {
        lock (gate)
        {
            if (!vars.TryGetValue(name, out var v))
            {
                // The position in byId is part of the id, and OnMessage maps a reply back through
                // it: the third variable gets IdBase + 100002. Variables are never removed, so ids
                // stay valid across connections.
                vars[name] = v = new SimVar(name, client.IdBase + VarIds + (uint)byId.Count);
                byId.Add(v);
            }
            return v;
        }
    }

    public async Task<IReadOnlyList<SimObjectSighting>> ScanObjectsAsync(SimObjectKind kind, uint radiusMeters, TimeSpan timeout)
    {
        // With no connection nothing is posted and the list is empty at once.
        if (!client.Connected) return [];
        var type = kind switch
        {
            SimObjectKind.Aircraft => SIMCONNECT_SIMOBJECT_TYPE.AIRCRAFT,
            _ => throw new ArgumentOutOfRangeException(nameof(kind)),
        };
        // Keeps the request id among the 1000 scan ids below VarIds.
        var id = client.IdBase + ScanIds + (uint)(Interlocked.Increment(ref nextScan) % 1000);
        var scan = new Scan();
        // Registered before the request is posted, so the first reply finds it.
        scans[id] = scan;
        client.Post(s => s.RequestDataOnSimObjectType((Id)id, (Id)(client.IdBase + SightingId), radiusMeters, type));
        // Ends on the last entry, a disconnect or the timeout; on timeout whatever arrived so far
        // is returned.
        await Task.WhenAny(scan.Done.Task, Task.Delay(timeout)).ConfigureAwait(false);
        // After removal, late replies for this id no longer match in OnMessage.
        scans.TryRemove(id, out _);
        // Copied under the lock because a reply already being handled may still add to the list.
        lock (scan.Found) return [.. scan.Found];
    }

    private void Run()
    {
        while (running)
        {
            try
            {
                // When no simulator answers, this throws a COMException, which is logged and
                // followed by a retry after RetryDelay.
                hub.Connect("quadaTro");
                // Pump returning false ends the connection, and the outer loop opens it again.
                while (running && hub.Pump(PumpWait))
                {
                    RequestVars();
                    if (dirty && DateTime.UtcNow - fedAt >= FeedInterval) Feed();
                }
            }
            catch (COMException e)
            {
                log.Debug("SimConnect: {Message}", e.Message);
            }
            // Closed on every path, including after an exception, before the next attempt.
            hub.Close();
            // Stop sets the event, so this returns at once instead of waiting out the delay.
            if (running) stopping.Wait(RetryDelay);
        }
    }

    void ISimClientSink.OnConnected(SIMCONNECT_RECV_OPEN open)
    {
        log.Information("SimConnect: connected to {Sim}", open.szApplicationName);
        SimName = open.szApplicationName ?? "";
        // A new connection number makes every variable's Connection stale, so RequestVars asks for
        // all of them again.
        Interlocked.Increment(ref connection);
        var identity = (Id)(client.IdBase + IdentityId);
        var sighting = (Id)(client.IdBase + SightingId);
        client.Post(s =>
        {
            // The three strings must stay in the order of the Identity struct's fields, which they
            // are marshalled into.
            foreach (var datum in new[] { "TITLE", "ATC MODEL", "ATC TYPE" })
                s.AddToDataDefinition(identity, datum, null!, SIMCONNECT_DATATYPE.STRING256, 0, SimConnect.SIMCONNECT_UNUSED);
            s.RegisterDataDefineStruct<Identity>(identity);
            // Checked once a second, but sent only when one of the strings changed.
            s.RequestDataOnSimObject(identity, identity, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SECOND,
                SIMCONNECT_DATA_REQUEST_FLAG.CHANGED, 0, 0, 0);
            foreach (var datum in new[] { "TITLE", "ATC MODEL", "ATC ID" })
                s.AddToDataDefinition(sighting, datum, null!, SIMCONNECT_DATATYPE.STRING256, 0, SimConnect.SIMCONNECT_UNUSED);
            // These doubles must follow the three strings in the order of Sighting's fields; SIM
            // ON GROUND arrives as a double, with nonzero meaning on ground.
            foreach (var (datum, unit) in new[] { ("PLANE LATITUDE", "degrees"), ("PLANE LONGITUDE", "degrees"), ("PLANE ALTITUDE", "feet"),
                ("PLANE HEADING DEGREES TRUE", "degrees"), ("GROUND VELOCITY", "knots"), ("SIM ON GROUND", "Bool") })
                s.AddToDataDefinition(sighting, datum, unit, SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
            s.RegisterDataDefineStruct<Sighting>(sighting);
        });
        // RequestVars does nothing until this is set, so variable requests follow the definitions
        // posted above.
        state = SimConnectionState.Connected;
        StateChanged?.Invoke(this, EventArgs.Empty);
        // Fed at once so the stores show the new simulator name without waiting for data.
        Feed();
    }

    void ISimClientSink.OnDisconnected()
    {
        log.Information("SimConnect: disconnected");
        // Only HasValue is cleared, so the stores show nothing until the new connection sends
        // values again.
        lock (gate) foreach (var v in byId) v.Clear();
        SimName = AircraftTitle = AtcModel = AtcType = "";
        // Pending scans finish with what they found so far.
        foreach (var scan in scans.Values) scan.Done.TrySetResult(true);
        // While still running, the loop will reopen, so the state is Connecting rather than
        // Disconnected.
        state = running ? SimConnectionState.Connecting : SimConnectionState.Disconnected;
        StateChanged?.Invoke(this, EventArgs.Empty);
        Feed();
    }

    void ISimClientSink.OnMessage(SIMCONNECT_RECV data)
    {
        switch (data)
        {
            // One message per object: dwoutof 0 means none in range and ends the scan empty; the
            // entry whose number reaches dwoutof ends it.
            case SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE d when scans.TryGetValue(d.dwRequestID, out var scan):
                if (d.dwoutof > 0 && d.dwData is [Sighting t, ..])
                {
                    lock (scan.Found)
                    {
                        scan.Found.Add(new SimObjectSighting
                        {
                            ObjectId = d.dwObjectID, Title = t.Title ?? "", AtcModel = t.AtcModel ?? "", AtcId = t.AtcId ?? "",
                            Latitude = t.Latitude, Longitude = t.Longitude, AltitudeFeet = t.Altitude, Heading = t.Heading,
                            GroundSpeed = t.GroundSpeed, OnGround = t.OnGround != 0,
                        });
                    }
                }
                if (d.dwentrynumber >= d.dwoutof) scan.Done.TrySetResult(true);
                break;
            case SIMCONNECT_RECV_SIMOBJECT_DATA d when d.dwRequestID == client.IdBase + IdentityId && d.dwData is [Identity i, ..]:
                AircraftTitle = i.Title ?? "";
                AtcModel = i.AtcModel ?? "";
                AtcType = i.AtcType ?? "";
                dirty = true;
                break;
            case SIMCONNECT_RECV_SIMOBJECT_DATA d when d.dwData is [Value value, ..]:
                // Unsigned arithmetic: a request id below the variable range wraps to a huge
                // index, which fails the bounds check.
                var index = d.dwRequestID - client.IdBase - VarIds;
                lock (gate)
                {
                    // Locked because Var may be adding to byId from another thread.
                    if (index < byId.Count) byId[(int)index].Set(value.V);
                }
                dirty = true;
                break;
            case SIMCONNECT_RECV_EXCEPTION e:
                log.Debug("SimConnect: exception {Exception} for packet {Packet}, parameter {Index}", e.dwException, e.dwSendID, e.dwIndex);
                break;
        }
    }

    /// <summary>Asks for the variables not yet asked for on this connection: one definition and one request each.</summary>
    private void RequestVars()
    {
        if (state != SimConnectionState.Connected) return;
        List<SimVar> fresh;
        lock (gate)
        {
            // Marked under the lock so each variable is posted once per connection; one added
            // after this is picked up on the next pump.
            fresh = byId.Where(v => v.Connection != connection).ToList();
            foreach (var v in fresh) v.Connection = connection;
        }
        foreach (var v in fresh)
        {
            // One id serves as both the definition id and the request id.
            var id = (Id)v.Id;
            client.Post(s =>
            {
                // Unit is null for a name without "|".
                s.AddToDataDefinition(id, v.Datum, v.Unit!, SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                s.RegisterDataDefineStruct<Value>(id);
                // Checked every frame, but sent only when the value changed.
                s.RequestDataOnSimObject(id, id, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SIM_FRAME,
                    SIMCONNECT_DATA_REQUEST_FLAG.CHANGED, 0, 0, 0);
            });
        }
    }

    /// <summary>Hands the values to the stores on the UI thread; one hand-over waits there at most.</summary>
    private void Feed()
    {
        dirty = false;
        fedAt = DateTime.UtcNow;
        // If a hand-over is already waiting, it will read the latest values when it runs, so none
        // is queued.
        if (Interlocked.Exchange(ref feedQueued, 1) == 1) return;
        UiThread.Post(() =>
        {
            // Cleared before feeding, so a change during the feed queues a new hand-over.
            Volatile.Write(ref feedQueued, 0);
            runtime.Feed(this);
            aircraft.Feed(this);
        });
    }

    /// <summary>SimConnect takes its ids as enum values.</summary>
    private enum Id : uint { }

    private sealed class SimVar : ISimVar
    {
        public SimVar(string name, uint id)
        {
            Id = id;
            // "S:PLANE ALTITUDE|feet" gives Datum "PLANE ALTITUDE" and Unit "feet".
            var bar = name.IndexOf('|');
            Datum = bar < 0 ? name : name.Substring(0, bar);
            Unit = bar < 0 ? null : name.Substring(bar + 1);
            // "S:" marks a simulation variable, which SimConnect names bare; other prefixes ("L:") it takes as they are.
            if (Datum.StartsWith("S:", StringComparison.Ordinal)) Datum = Datum.Substring(2);
        }

        public uint Id { get; }
        public string Datum { get; }
        public string? Unit { get; }
        public int Connection { get; set; }
        private volatile bool has;
        private double value;
        public bool HasValue => has;
        public double Value => value;

        public void Set(double v)
        {
            // Written before the volatile flag, so a reader that sees HasValue true also sees this
            // value.
            value = v;
            has = true;
        }

        public void Clear() => has = false;
    }

    private sealed class Scan
    {
        public readonly List<SimObjectSighting> Found = [];
        /// <summary>
        /// Continuations run asynchronously, so the awaiting scan never resumes on the SimConnect
        /// thread inside OnMessage.
        /// </summary>
        public readonly TaskCompletionSource<bool> Done = new(TaskCreationOptions.RunContinuationsAsynchronously);
    }

    private struct Value
    {
        /// <summary>
        /// Matches a definition holding a single FLOAT64.
        /// </summary>
        public double V;
    }

    /// <summary>
    /// Pack = 1 with 256-character fields matches the STRING256 entries, in definition order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    private struct Identity
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string Title;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string AtcModel;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string AtcType;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    private struct Sighting
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string Title;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string AtcModel;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string AtcId;
        public double Latitude, Longitude, Altitude, Heading, GroundSpeed, OnGround;
    }
}
