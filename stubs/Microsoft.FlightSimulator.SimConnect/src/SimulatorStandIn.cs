// Stand-in for the simulator itself, the host program the SimConnect library talks to, which
// cannot run here. It keeps a table of simulation variables per object (zero until something sets
// them), stores what clients write, advances frames (on its own clock or when a test calls Frame),
// and sends each connection the messages it asked for. Values come from a test through this class
// or from a small settings file (see Load); nothing is canned.
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Microsoft.FlightSimulator.SimConnect;

/// <summary>One thing a client wrote to the simulator: set data, an event, an AI object, text…</summary>
public sealed class SimulatorWrite
{
    public long Frame { get; init; }
    public string Client { get; init; } = "";
    /// <summary>SetData, Event, AICreate, AIRemove, AIReleaseControl, CameraSet, Text, FlightLoad, …</summary>
    public string Kind { get; init; } = "";
    public uint ObjectId { get; init; }
    /// <summary>The event name, object title, text type or file name the write names.</summary>
    public string Name { get; init; } = "";
    public object? Data { get; init; }
    /// <summary>For SetData: the variables set, by name.</summary>
    public IReadOnlyDictionary<string, object> Values { get; init; } = new Dictionary<string, object>();
}

public sealed class SimulatorStandIn
{
    /// <summary>The id the simulator gives the user's aircraft (requests may also name it 0).</summary>
    public const uint UserObjectId = 1;

    private static readonly object gate = new();
    private static SimulatorStandIn? current;

    private readonly Dictionary<uint, Dictionary<string, object>> objects = new() { [UserObjectId] = new() };
    private readonly List<SimConnect> connections = new();
    private readonly List<SimulatorWrite> writes = new();
    private uint nextObjectId = 100;
    private string? cameraOwner;
    private Thread? clock;

    /// <summary>The simulator every new connection opens on: loaded from the settings file at first use.</summary>
    public static SimulatorStandIn Current
    {
        get { lock (gate) return current ??= Load(SettingsPath); }
        set { lock (gate) current = value; }
    }

    /// <summary>
    /// The settings file: QUADATRO_SIMCONNECT_STANDIN if set, else simconnect-standin.ini under
    /// ApplicationData/quadaTro. Lines are "key = value": running, autorun, framerate, simspeed,
    /// version, name, var.NAME or var.OBJECT.NAME (a variable),
    /// livery = TITLE | LIVERY, inputevent = NAME | HASH. '#' starts a comment.
    /// </summary>
    public static string SettingsPath =>
        Environment.GetEnvironmentVariable("QUADATRO_SIMCONNECT_STANDIN") is { Length: > 0 } p ? p
        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "quadaTro", "simconnect-standin.ini");

    /// <summary>Starts a fresh simulator with no clock (a test steps it with Frame) and makes it current.</summary>
    public static SimulatorStandIn Reset()
    {
        var sim = new SimulatorStandIn { AutoRun = false };
        SimulatorStandIn? old;
        lock (gate) { old = current; current = sim; }
        old?.Quit();
        return sim;
    }

    /// <summary>A connection opens only while this is true.</summary>
    public bool Running { get; set; } = true;
    /// <summary>When true, frames advance on their own at FrameRate while a client is connected.</summary>
    public bool AutoRun { get; set; } = true;
    public double FrameRate { get; set; } = 30;
    public float SimSpeed { get; set; } = 1;
    public string ApplicationName { get; set; } = "SimConnect stand-in";
    public uint ApplicationVersionMajor { get; set; } = 12;
    public long FrameCount { get; private set; }
    public double SimTime => FrameCount / FrameRate;
    public SIMCONNECT_DATA_CAMERA Camera { get; set; }
    public List<SIMCONNECT_ENUMERATE_SIMOBJECT_LIVERY> Liveries { get; } = new();
    public List<SIMCONNECT_INPUT_EVENT_DESCRIPTOR> InputEvents { get; } = new();
    /// <summary>The newest writes are kept, up to this many.</summary>
    public int MaxWrites { get; set; } = 100000;
    /// <summary>Raised after each write, on the writer's thread.</summary>
    public event Action<SimulatorWrite>? Written;

    public int ConnectionCount { get { lock (gate) return connections.Count; } }

    public IReadOnlyList<SimulatorWrite> Writes { get { lock (gate) return writes.ToList(); } }

    public IReadOnlyList<uint> ObjectIds { get { lock (gate) return objects.Keys.ToList(); } }

    // --- the variable table ------------------------------------------------------------------------

    public void SetVar(string name, object value) => SetVar(UserObjectId, name, value);

    public void SetVar(uint objectId, string name, object value)
    {
        lock (gate) Table(objectId)[Normalize(name)] = value;
    }

    /// <summary>The variable's value, or null when nothing has set it (clients then read zero).</summary>
    public object? GetVar(uint objectId, string name)
    {
        lock (gate) return objects.TryGetValue(Obj(objectId), out var t) && t.TryGetValue(Normalize(name), out var v) ? v : null;
    }

    public double GetDouble(uint objectId, string name) =>
        GetVar(objectId, name) is { } v && !(v is string) ? Convert.ToDouble(v, CultureInfo.InvariantCulture) : 0;

    public double GetDouble(string name) => GetDouble(UserObjectId, name);

    internal static string Normalize(string name) =>
        string.Join(" ", (name ?? "").Trim().ToUpperInvariant().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));

    private static uint Obj(uint id) => id == SimConnect.SIMCONNECT_OBJECT_ID_USER ? UserObjectId : id;

    private Dictionary<string, object> Table(uint id)
    {
        id = Obj(id);
        if (!objects.TryGetValue(id, out var t)) objects[id] = t = new Dictionary<string, object>();
        return t;
    }

    // --- what a test or the settings make the simulator do ------------------------------------------

    /// <summary>Advances the simulation by count frames, sending each connection what falls due.</summary>
    public void Frame(int count = 1)
    {
        for (int n = 0; n < count; n++)
        {
            List<SimConnect> due;
            lock (gate)
            {
                double before = SimTime;
                FrameCount++;
                double after = SimTime;
                foreach (var c in connections)
                {
                    foreach (var s in c.Subscriptions)
                    {
                        if (!s.Value.On) continue;
                        string name = s.Value.Name.ToLowerInvariant();
                        if (name == "frame")
                            c.Enqueue(new SIMCONNECT_RECV_EVENT_FRAME
                            {
                                dwID = (uint)SIMCONNECT_RECV_ID.EVENT_FRAME, uEventID = s.Key, uGroupID = SimConnect.SIMCONNECT_UNUSED,
                                fFrameRate = (float)FrameRate, fSimSpeed = SimSpeed,
                            });
                        else if ((name == "1sec" && Crossed(before, after, 1)) || (name == "4sec" && Crossed(before, after, 4))
                                 || (name == "6hz" && Crossed(before, after, 1.0 / 6)))
                            c.Enqueue(Event(s.Key, 0));
                    }
                    foreach (var r in c.Requests.ToList())
                    {
                        bool period = r.Period == SIMCONNECT_PERIOD.SECOND ? Crossed(before, after, 1) : true;
                        if (period) Due(c, r);
                    }
                }
                due = connections.ToList();
            }
            foreach (var c in due) c.Signal();
        }
    }

    /// <summary>Raises a file-name event (FlightLoaded, FlightSaved, AircraftLoaded) on every subscriber.</summary>
    public void FileEvent(string name, string fileName)
    {
        List<SimConnect> due;
        lock (gate)
        {
            foreach (var c in connections)
                foreach (var s in c.Subscriptions.Where(s => s.Value.On && s.Value.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
                    c.Enqueue(new SIMCONNECT_RECV_EVENT_FILENAME
                    {
                        dwID = (uint)SIMCONNECT_RECV_ID.EVENT_FILENAME, uEventID = s.Key, uGroupID = SimConnect.SIMCONNECT_UNUSED,
                        szFileName = fileName ?? "",
                    });
            due = connections.ToList();
        }
        foreach (var c in due) c.Signal();
    }

    /// <summary>Presses an input (a key such as "SHIFT+R") for every client that mapped it.</summary>
    public void Input(string definition)
    {
        List<SimConnect> due;
        lock (gate)
        {
            string key = Normalize(definition);
            foreach (var c in connections)
                foreach (var m in c.InputMaps.Where(m => m.Input == key && !c.InputGroupsOff.Contains(m.Group)))
                {
                    c.Enqueue(new SIMCONNECT_RECV_EVENT { dwID = (uint)SIMCONNECT_RECV_ID.EVENT, uEventID = m.Down, uGroupID = m.Group, dwData = m.DownValue });
                    if (m.Up != SimConnect.SIMCONNECT_UNUSED)
                        c.Enqueue(new SIMCONNECT_RECV_EVENT { dwID = (uint)SIMCONNECT_RECV_ID.EVENT, uEventID = m.Up, uGroupID = m.Group, dwData = m.UpValue });
                }
            due = connections.ToList();
        }
        foreach (var c in due) c.Signal();
    }

    /// <summary>The simulator closes: every connection gets a quit message and later calls fail.</summary>
    public void Quit()
    {
        List<SimConnect> due;
        lock (gate)
        {
            Running = false;
            due = connections.ToList();
            foreach (var c in due)
            {
                c.Enqueue(new SIMCONNECT_RECV { dwID = (uint)SIMCONNECT_RECV_ID.QUIT });
                c.Closed = true;
            }
            connections.Clear();
        }
        foreach (var c in due) c.Signal();
    }

    // --- what a connection asks of the simulator --------------------------------------------------------

    internal void Open(SimConnect c)
    {
        lock (gate)
        {
            if (!Running) throw new COMException("The simulator is not running", unchecked((int)0x80004005));
            connections.Add(c);
            c.Enqueue(new SIMCONNECT_RECV_OPEN
            {
                dwID = (uint)SIMCONNECT_RECV_ID.OPEN, szApplicationName = ApplicationName,
                dwApplicationVersionMajor = ApplicationVersionMajor,
            });
            if (AutoRun && (clock == null || !clock.IsAlive))
            {
                clock = new Thread(Tick) { IsBackground = true, Name = "SimConnect stand-in clock" };
                clock.Start();
            }
        }
        c.Signal();
    }

    internal void Close(SimConnect c)
    {
        lock (gate)
        {
            connections.Remove(c);
            c.Closed = true;
        }
    }

    /// <summary>Runs one call of a connection under the simulator's lock, then wakes whoever waits.</summary>
    internal void Call(SimConnect c, Action call)
    {
        lock (gate)
        {
            if (c.Closed) throw new COMException("SimConnect connection is closed", unchecked((int)0x80004005));
            c.LastPacket++;
            call();
        }
        c.Signal();
    }

    internal void Post(SimConnect c, SIMCONNECT_RECV message) => c.Enqueue(message);

    internal void Exception(SimConnect c, uint code) =>
        c.Enqueue(new SIMCONNECT_RECV_EXCEPTION { dwID = (uint)SIMCONNECT_RECV_ID.EXCEPTION, dwException = code, dwSendID = c.LastPacket });

    internal void Answer(SimConnect c, SimConnect.Request r)
    {
        if (Data(c, r.DefineId, r.ObjectId) is { } d) c.Enqueue(Reply(new SIMCONNECT_RECV_SIMOBJECT_DATA { dwID = (uint)SIMCONNECT_RECV_ID.SIMOBJECT_DATA }, r.RequestId, r.DefineId, Obj(r.ObjectId), d));
        else Exception(c, SimConnect.ExceptionUnrecognizedId);
    }

    internal void AnswerByType(SimConnect c, uint request, uint define, uint radius, SIMCONNECT_SIMOBJECT_TYPE type)
    {
        var ids = type == SIMCONNECT_SIMOBJECT_TYPE.USER || radius == 0 ? new List<uint> { UserObjectId } : objects.Keys.OrderBy(k => k).ToList();
        uint n = 0;
        foreach (var id in ids)
        {
            var m = Reply(new SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE { dwID = (uint)SIMCONNECT_RECV_ID.SIMOBJECT_DATA_BYTYPE }, request, define, id, Data(c, define, id)!);
            m.dwentrynumber = ++n;
            m.dwoutof = (uint)ids.Count;
            c.Enqueue(m);
        }
    }

    internal void Store(SimConnect c, uint objectId, Dictionary<string, object> values)
    {
        if (!objects.ContainsKey(Obj(objectId))) { Exception(c, SimConnect.ExceptionUnrecognizedId); return; }
        var table = Table(objectId);
        foreach (var v in values) table[v.Key] = v.Value;
        Log(c, "SetData", Obj(objectId), "", null, values);
    }

    /// <summary>
    /// A client event goes to the simulator (logged) and, as in the real one, to every client that
    /// mapped the same event name and put it in a notification group.
    /// </summary>
    internal void Transmit(SimConnect sender, uint objectId, string name, uint data)
    {
        Log(sender, "Event", Obj(objectId), name, data);
        foreach (var c in connections)
            foreach (var e in c.EventNames.Where(e => e.Value.Equals(name, StringComparison.OrdinalIgnoreCase)))
                if (c.EventGroups.TryGetValue(e.Key, out var group))
                    c.Enqueue(new SIMCONNECT_RECV_EVENT { dwID = (uint)SIMCONNECT_RECV_ID.EVENT, uEventID = e.Key, uGroupID = group, dwData = data });
    }

    internal void Create(SimConnect c, string title, string tail, SIMCONNECT_DATA_INITPOSITION p, uint request)
    {
        uint id = nextObjectId++;
        objects[id] = new Dictionary<string, object>
        {
            ["TITLE"] = title ?? "", ["ATC ID"] = tail ?? "",
            ["PLANE LATITUDE"] = p.Latitude, ["PLANE LONGITUDE"] = p.Longitude, ["PLANE ALTITUDE"] = p.Altitude,
            ["PLANE PITCH DEGREES"] = p.Pitch, ["PLANE BANK DEGREES"] = p.Bank, ["PLANE HEADING DEGREES TRUE"] = p.Heading,
            ["SIM ON GROUND"] = (double)p.OnGround, ["AIRSPEED INDICATED"] = (double)p.Airspeed,
        };
        Log(c, "AICreate", id, title ?? "", p);
        c.Enqueue(new SIMCONNECT_RECV_ASSIGNED_OBJECT_ID { dwID = (uint)SIMCONNECT_RECV_ID.ASSIGNED_OBJECT_ID, dwRequestID = request, dwObjectID = id });
    }

    internal void Remove(SimConnect c, uint objectId)
    {
        if (Obj(objectId) == UserObjectId || !objects.Remove(objectId)) { Exception(c, SimConnect.ExceptionUnrecognizedId); return; }
        foreach (var k in connections) k.Requests.RemoveAll(r => r.ObjectId == objectId);
        Log(c, "AIRemove", objectId, "", null);
    }

    internal void SetCameraOwner(SimConnect c, string? owner)
    {
        cameraOwner = owner;
        Log(c, owner == null ? "CameraRelease" : "CameraAcquire", UserObjectId, owner ?? "", null);
        foreach (var k in connections.Where(k => k.CameraStatusSubscribed)) k.Enqueue(CameraStatus());
    }

    internal SIMCONNECT_RECV_CAMERA_STATUS CameraStatus() => new()
    {
        dwID = (uint)SIMCONNECT_RECV_ID.CAMERA_STATUS, bGameControlled = cameraOwner == null ? 1 : 0, acquiredState = cameraOwner == null ? 0 : 1,
    };

    internal void Log(SimConnect c, string kind, uint objectId, string name, object? data, Dictionary<string, object>? values = null)
    {
        var w = new SimulatorWrite
        {
            Frame = FrameCount, Client = c.Name, Kind = kind, ObjectId = objectId, Name = name ?? "", Data = data,
            Values = values ?? new Dictionary<string, object>(),
        };
        writes.Add(w);
        if (writes.Count > MaxWrites) writes.RemoveRange(0, writes.Count - MaxWrites);
        Written?.Invoke(w);
    }

    // --- inside -----------------------------------------------------------------------------------------

    private static bool Crossed(double before, double after, double every) => Math.Floor(after / every) > Math.Floor(before / every);

    private static SIMCONNECT_RECV_EVENT Event(uint id, uint data) =>
        new() { dwID = (uint)SIMCONNECT_RECV_ID.EVENT, uEventID = id, uGroupID = SimConnect.SIMCONNECT_UNUSED, dwData = data };

    /// <summary>One period of a standing request: send when origin, interval, limit and CHANGED allow.</summary>
    private void Due(SimConnect c, SimConnect.Request r)
    {
        r.Periods++;
        if (r.Periods <= r.Origin || (r.Periods - r.Origin - 1) % (r.Interval + 1) != 0) return;
        if (!objects.ContainsKey(Obj(r.ObjectId))) return;
        var values = Values(c, r.DefineId, r.ObjectId);
        if (values == null) return;
        if ((r.Flags & SIMCONNECT_DATA_REQUEST_FLAG.CHANGED) != 0 && r.Last != null && r.Last.SequenceEqual(values)) return;
        r.Last = values;
        c.Enqueue(Reply(new SIMCONNECT_RECV_SIMOBJECT_DATA { dwID = (uint)SIMCONNECT_RECV_ID.SIMOBJECT_DATA }, r.RequestId, r.DefineId, Obj(r.ObjectId), Shape(c, r.DefineId, values)));
        if (r.Limit > 0 && ++r.Sent >= r.Limit) c.Requests.Remove(r);
    }

    private static T Reply<T>(T m, uint request, uint define, uint objectId, object[] data) where T : SIMCONNECT_RECV_SIMOBJECT_DATA
    {
        m.dwRequestID = request;
        m.dwDefineID = define;
        m.dwObjectID = objectId;
        m.dwDefineCount = (uint)data.Length;
        m.dwData = data;
        return m;
    }

    private object[]? Data(SimConnect c, uint define, uint objectId) =>
        Values(c, define, objectId) is { } v ? Shape(c, define, v) : null;

    private object[]? Values(SimConnect c, uint define, uint objectId)
    {
        if (!c.Definitions.TryGetValue(define, out var data)) return null;
        objects.TryGetValue(Obj(objectId), out var table);
        return data.Select(d => SimConnect.Convert(table != null && table.TryGetValue(d.Name, out var v) ? v : null, d.Type)).ToArray();
    }

    /// <summary>The registered struct when there is one (as dwData[0]), else the values themselves.</summary>
    private static object[] Shape(SimConnect c, uint define, object[] values) =>
        c.Structs.TryGetValue(define, out var t) ? new[] { SimConnect.Pack(t, values) } : values;

    private void Tick()
    {
        while (true)
        {
            Thread.Sleep(TimeSpan.FromSeconds(1 / Math.Max(1, FrameRate)));
            lock (gate) if (!AutoRun || connections.Count == 0 || current != this) { clock = null; return; }
            Frame();
        }
    }

    /// <summary>Reads a settings file (see SettingsPath); a missing file gives a running simulator with an empty table.</summary>
    public static SimulatorStandIn Load(string path)
    {
        var sim = new SimulatorStandIn();
        if (!File.Exists(path)) return sim;
        var inv = CultureInfo.InvariantCulture;
        foreach (var raw in File.ReadAllLines(path))
        {
            var line = raw.Split('#')[0];
            int eq = line.IndexOf('=');
            if (eq < 0) continue;
            string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
            string lower = key.ToLowerInvariant();
            var parts = value.Split('|').Select(s => s.Trim()).ToArray();
            if (lower == "running") sim.Running = bool.Parse(value);
            else if (lower == "autorun") sim.AutoRun = bool.Parse(value);
            else if (lower == "framerate") sim.FrameRate = double.Parse(value, inv);
            else if (lower == "simspeed") sim.SimSpeed = float.Parse(value, inv);
            else if (lower == "version") sim.ApplicationVersionMajor = uint.Parse(value, inv);
            else if (lower == "name") sim.ApplicationName = value;
            else if (lower == "livery") sim.Liveries.Add(new SIMCONNECT_ENUMERATE_SIMOBJECT_LIVERY { AircraftTitle = parts[0], LiveryName = parts.ElementAtOrDefault(1) ?? "" });
            else if (lower == "inputevent") sim.InputEvents.Add(new SIMCONNECT_INPUT_EVENT_DESCRIPTOR { Name = parts[0], Hash = ulong.Parse(parts[1], inv) });
            else if (lower.StartsWith("var."))
            {
                string name = key.Substring(4);
                uint obj = UserObjectId;
                int dot = name.IndexOf('.');
                if (dot > 0 && uint.TryParse(name.Substring(0, dot), out var o)) { obj = o; name = name.Substring(dot + 1); }
                sim.SetVar(obj, name, double.TryParse(value, NumberStyles.Float, inv, out var d) ? d : value);
            }
        }
        return sim;
    }
}
