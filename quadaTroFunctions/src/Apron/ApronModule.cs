using System.ComponentModel;
using License = quadaTro.Core.Auth.License;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Core.Apron;
using quadaTro.Core.Atc;
using quadaTro.Core.Auth;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Engine.Sim;
using quadaTro.Functions.Apron.Engine;
using quadaTro.Functions.Apron.Jetways;
using quadaTro.Functions.Apron.Packs;
using quadaTro.Functions.Apron.Profiles;
using Serilog;

namespace quadaTro.Functions.Apron;

/// <summary>
/// The apron: while it is on (and subscribed), the simulator connected and the user aircraft on
/// the ground at an airport ATC has loaded, it keeps that airport's stand map and, once the
/// aircraft stands still on a stand, brings the jetway, the service vehicles, people and objects
/// its settings and profiles ask for; they go again when the aircraft moves off. It also places an
/// aircraft profile's vehicles for the live preview, detects the simulator's vehicle models and
/// follows the jetway pack.
/// </summary>
public sealed class ApronModule : ISimModule, ISimApronObjects, ISimClientSink
{
    private static readonly ILogger log = Log.ForContext<ApronModule>();

    /// <summary>Offsets from the client's IdBase.</summary>
    private const uint OwnId = 1, JetwayEventId = 2, DetectId = 3, CreateIds = 1000;
    /// <summary>The groups of placed objects: the served stand's, and the live preview's.</summary>
    private const string StandGroup = "stand", LiveGroup = "live";
    /// <summary>How far from an ATC airport's reference point the aircraft counts as there.</summary>
    private const double AirportRadius = 8000;
    private const string JetwayPack = "quadatro-jetways";
    private const double MetersPerFoot = 0.3048;

    /// <summary>Service point group → the global switch of that service.</summary>
    private static readonly Dictionary<string, string> GroupSetting = new(StringComparer.Ordinal)
    {
        ["gpu"] = nameof(UserSettings.ApronSvGpu), ["stairs"] = nameof(UserSettings.ApronSvStairs),
        ["fuel"] = nameof(UserSettings.ApronSvFuel), ["catering"] = nameof(UserSettings.ApronSvCatering),
        ["lavatory"] = nameof(UserSettings.ApronSvLavatory), ["water"] = nameof(UserSettings.ApronSvWater),
        ["baggage"] = nameof(UserSettings.ApronSvBaggage),
    };

    private readonly SettingsStore store;
    private readonly ContentPacksService? packs;
    private readonly SimClient client;
    private readonly object gate = new();
    private readonly SimObjects objects;
    private readonly List<string> detected = [];
    private OwnAircraft? own;
    private Session? session;
    private bool detecting;
    private ApronBridgeStyle? styleAtConnect;

    private string? liveType;
    private double liveSpan;
    private List<ApronServicePointInfo> livePoints = [];
    private ApronLiveState live = ApronLiveState.Off;

    public ApronModule(SimClientHub hub, SettingsStore store, ContentPacksService? packs = null)
    {
        this.store = store;
        this.packs = packs;
        Profiles = new ApronProfiles(null, this);
        client = hub.Open("Apron", this);
        objects = new SimObjects(client, client.IdBase + CreateIds);
        store.Current.PropertyChanged += OnSettingChanged;
        store.Reloaded += (_, _) => { store.Current.PropertyChanged += OnSettingChanged; Evaluate(); };
        License.Changed += _ => Evaluate();
        AtcAirports.Changed += _ => Evaluate();
        if (packs != null) packs.Changed += (_, _) => UpdateHelpers();
        if (client.Connected) Connected();
        UpdateHelpers();
    }

    /// <summary>The profiles, with this module's live preview behind them.</summary>
    public ApronProfiles Profiles { get; }

    public IEnumerable<uint> OwnObjectIds()
    {
        lock (gate) return objects.All.Where(s => s.ObjectId != 0).Select(s => s.ObjectId).ToList();
    }

    /// <summary>Forgets the detected vehicle models; they are detected again when the apron next starts at an airport.</summary>
    public void RedetectModels()
    {
        DetectedVehicles.Forget();
        ApronStatus.Touch();
    }

    /// <summary>Retracts and attaches the jetway of the stand the aircraft stands on.</summary>
    public void RedoJetways()
    {
        lock (gate)
        {
            if (session?.Served is not { } stand || !JetwayWanted(stand)) return;
            if (session.JetwayAttached) ToggleJetway();
            ToggleJetway();
            session.JetwayAttached = true;
        }
    }

    // ---- the simulator ----------------------------------------------------------------------

    void ISimClientSink.OnConnected(SIMCONNECT_RECV_OPEN open)
    {
        // A hub already open calls this from Open, before the client is known; the constructor then does it.
        if (client != null) Connected();
    }

    private void Connected()
    {
        var ownDef = (Id)(client.IdBase + OwnId);
        client.Post(s =>
        {
            s.AddToDataDefinition(ownDef, "ATC MODEL", null!, SIMCONNECT_DATATYPE.STRING256, 0, SimConnect.SIMCONNECT_UNUSED);
            foreach (var (datum, unit) in new[] { ("PLANE LATITUDE", "degrees"), ("PLANE LONGITUDE", "degrees"), ("PLANE HEADING DEGREES TRUE", "degrees"),
                         ("SIM ON GROUND", "Bool"), ("GROUND VELOCITY", "knots"), ("WING SPAN", "feet") })
                s.AddToDataDefinition(ownDef, datum, unit, SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
            s.RegisterDataDefineStruct<OwnData>(ownDef);
            s.RequestDataOnSimObject(ownDef, ownDef, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SECOND,
                SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
            s.MapClientEventToSimEvent((Id)(client.IdBase + JetwayEventId), "TOGGLE_JETWAY");
        });
        lock (gate) styleAtConnect = store.Current.ApronBridgeStyle;
        UpdateHelpers();
        Evaluate();
    }

    void ISimClientSink.OnDisconnected()
    {
        lock (gate)
        {
            // The simulator takes a client's objects away with the connection.
            objects.Forget();
            own = null;
            styleAtConnect = null;
            detecting = false;
            if (session != null) session.Served = null;
        }
        if (liveType != null) SetLive(new ApronLiveState { Stage = ApronLiveStage.Stopped });
        lock (gate) liveType = null;
        UpdateHelpers();
        Evaluate();
    }

    void ISimClientSink.OnMessage(SIMCONNECT_RECV data)
    {
        switch (data)
        {
            case SIMCONNECT_RECV_SIMOBJECT_DATA d when d.dwRequestID == client.IdBase + OwnId && d.dwData is [OwnData o, ..]:
                lock (gate) own = new OwnAircraft(TypeOf(o.AtcModel), o.Latitude, o.Longitude, o.Heading, o.OnGround != 0, o.GroundSpeed, o.WingSpan * MetersPerFoot);
                Evaluate();
                break;
            case SIMCONNECT_RECV_ASSIGNED_OBJECT_ID a:
                Assigned(a.dwRequestID, a.dwObjectID);
                break;
            case SIMCONNECT_RECV_ENUMERATE_SIMOBJECT_AND_LIVERY_LIST l when l.dwRequestID == client.IdBase + DetectId:
                Detected(l);
                break;
        }
    }

    private void OnSettingChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName?.StartsWith("Apron", StringComparison.Ordinal) != true) return;
        if (e.PropertyName == nameof(UserSettings.ApronBridgeStyle)) UpdateHelpers();
        Evaluate();
    }

    // ---- the apron session --------------------------------------------------------------------

    /// <summary>Works out the state from the settings, the connection, the aircraft and ATC's airports, and acts on it.</summary>
    private void Evaluate()
    {
        lock (gate)
        {
            var s = store.Current;
            ApronSnapshot next;
            if (!s.ApronEnabled || !SubscriptionStatus.IsActive()) { End(); next = new ApronSnapshot { State = ApronState.Off }; }
            else if (!client.Connected || own is null || !own.OnGround && !s.ApronKeepRunningAirborne)
            {
                End();
                next = new ApronSnapshot { State = ApronState.Waiting };
            }
            else if (AtcAirports.Nearest(own.Latitude, own.Longitude, AirportRadius) is not { } airport)
            {
                End();
                next = new ApronSnapshot { State = ApronState.NeedsAtc };
            }
            else if (airport.Parking.Count == 0)
            {
                End();
                next = new ApronSnapshot { State = ApronState.AtcWaiting, AirportIcao = airport.Icao };
            }
            else next = Run(airport);
            ApronStatus.Set(next);
            if (liveType != null && live.Stage == ApronLiveStage.WaitingSim && own != null) PlaceLive();
        }
    }

    private ApronSnapshot Run(AtcAirport airport)
    {
        if (session?.Icao != airport.Icao)
        {
            End();
            ApronStatus.Set(new ApronSnapshot { State = ApronState.Loading, AirportIcao = airport.Icao });
            try { session = Load(airport); }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException or ArgumentException)
            {
                log.Warning(e, "Apron: loading {Icao} failed", airport.Icao);
                session = null;
                return new ApronSnapshot { State = ApronState.Failed, AirportIcao = airport.Icao };
            }
        }
        var map = session!.Map;
        var (x, z) = ApronGeo.Offset(map.Latitude, map.Longitude, own!.Latitude, own.Longitude);
        var stand = map.Stands.Where(st => Dist(st, x, z) <= Math.Max(st.Radius, 10))
            .OrderBy(st => Dist(st, x, z)).FirstOrDefault();
        if (own.OnGround && own.GroundSpeed < 1 && stand != null)
        {
            if (session.Served?.Key != stand.Key) { Release(); Serve(stand); }
        }
        else if (session.Served != null && (own.GroundSpeed > 3 || stand?.Key != session.Served.Key)) Release();

        var roads = airport.Paths.Where(p => p.Kind == AtcPathKind.Road).ToList();
        var used = roads.Count > 0 ? roads : airport.Paths.Where(p => p.Kind == AtcPathKind.Taxiway).ToList();
        return new ApronSnapshot
        {
            State = ApronState.Started, AirportIcao = airport.Icao, UsesTaxiways = roads.Count == 0,
            Stands = map.Stands.Count,
            RoadNodes = used.SelectMany(p => new[] { (p.Latitude1, p.Longitude1), (p.Latitude2, p.Longitude2) }).Distinct().Count(),
            Aircraft = AtcMap.Current.Traffic.Count(a => a.OnGround && ApronGeo.Meters(a.Latitude, a.Longitude, airport.Latitude, airport.Longitude) <= 6000),
        };
    }

    private static double Dist(ApronMapStand s, double x, double z) => Math.Sqrt((s.X - x) * (s.X - x) + (s.Z - z) * (s.Z - z));

    /// <summary>Makes and saves the stand map of the airport, counts the own type as seen, and detects the vehicle models if they are not known.</summary>
    private Session Load(AtcAirport airport)
    {
        var map = new ApronStandMap
        {
            Icao = airport.Icao, Latitude = airport.Latitude, Longitude = airport.Longitude, LastVisit = DateTime.UtcNow,
            Stands = airport.Parking.Select(p =>
            {
                var (x, z) = ApronGeo.Offset(airport.Latitude, airport.Longitude, p.Latitude, p.Longitude);
                return new ApronMapStand
                {
                    Key = p.Name, Index = p.Index, TypeName = TypeName(p.Type), Jetway = p.Jetway,
                    X = (float)x, Z = (float)z, Radius = (float)p.RadiusMeters, Heading = (float)p.Heading,
                };
            }).ToList(),
            Lines = airport.Paths.Select(p =>
            {
                var (x1, z1) = ApronGeo.Offset(airport.Latitude, airport.Longitude, p.Latitude1, p.Longitude1);
                var (x2, z2) = ApronGeo.Offset(airport.Latitude, airport.Longitude, p.Latitude2, p.Longitude2);
                return new ApronMapLine { Kind = (int)p.Kind, X1 = x1, Z1 = z1, X2 = x2, Z2 = z2, Width = (float)p.WidthMeters };
            }).ToList(),
        };
        Profiles.SaveMap(map);
        if (own!.Type.Length > 0) Profiles.NoteSeen(own.Type, own.SpanMeters);
        if (!detecting && DetectedVehicles.Load() is null)
        {
            detecting = true;
            detected.Clear();
            client.Post(s => s.EnumerateSimObjectsAndLiveries((Id)(client.IdBase + DetectId), SIMCONNECT_SIMOBJECT_TYPE.GROUND));
        }
        return new Session(airport.Icao, map);
    }

    /// <summary>"GATE_MEDIUM" → "Gate medium".</summary>
    private static string TypeName(string type)
    {
        var words = type.Replace('_', ' ').Trim().ToLowerInvariant();
        return words.Length == 0 ? "" : char.ToUpperInvariant(words[0]) + words.Substring(1);
    }

    private void End()
    {
        Release();
        session = null;
    }

    /// <summary>Attaches the jetway and brings the service vehicles to the stand.</summary>
    private void Serve(ApronMapStand stand)
    {
        var airport = Profiles.GetAirport(session!.Icao);
        session.Served = stand;
        session.Airport = airport;
        var standProfile = airport?.Stands.TryGetValue(stand.Key, out var sp) == true ? sp : null;
        var defaults = airport?.Default;
        if (JetwayWanted(stand))
        {
            ToggleJetway();
            session.JetwayAttached = true;
        }
        Bring(standProfile, defaults);
    }

    /// <summary>
    /// Brings a vehicle to each service point the settings and profiles leave on, as many as the
    /// aircraft may have, then the people and objects around it, the parked aircraft's vehicles
    /// nearby and the ops cars on the roads, within the vehicle limit.
    /// </summary>
    private void Bring(ApronStandProfile? standProfile, ApronStandProfile? defaults)
    {
        var aircraft = Profiles.GetAircraft(own!.Type);
        var models = DetectedVehicles.Load();
        var span = own.SpanMeters > 5 ? own.SpanMeters : 35.8;
        int max = Setting<int>(nameof(UserSettings.ApronMaxVehicles)), total = max > 0 ? max : int.MaxValue;
        int room = Math.Min(Setting<int>(nameof(UserSettings.ApronVehiclesPerAircraft)), total);
        var points = ApronServiceLayout.Points(span, aircraft);
        var vehicles = new List<ApronServicePointInfo>();
        foreach (var point in points)
        {
            if (room <= 0) break;
            if (ApronServiceLayout.VehicleOf[point.ServiceId] is not { } service) continue;
            if (point.ServiceId == "stairs" && session!.JetwayAttached) continue;
            var group = ApronServiceLayout.GroupOf[point.ServiceId];
            if (GroupSetting.TryGetValue(group, out var key) && !Setting<bool>(key)) continue;
            if ((Switched(standProfile, group) ?? Switched(defaults, group) ?? true) == false) continue;
            var model = Pick(aircraft?.Vehicles, service) ?? Pick(standProfile?.Vehicles, service)
                        ?? Pick(defaults?.Vehicles, service) ?? models?.For(service).FirstOrDefault();
            if (model is null) continue;
            Create(model, point, live: false);
            vehicles.Add(point);
            room--;
        }
        foreach (var (kind, point) in Around(span, points, standProfile, defaults, aircraft))
        {
            var vehicle = kind is "busBoard" or "pushback";
            if (vehicle && room <= 0) continue;
            var choices = kind == "passenger" ? Passengers(models) : [.. models?.For(kind) ?? []];
            var model = vehicle ? Pick(standProfile?.Vehicles, kind) ?? Pick(defaults?.Vehicles, kind) ?? choices.FirstOrDefault()
                : choices.Count > 0 ? choices[objects.All.Count % choices.Count] : null;
            if (model is null) continue;
            Create(model, point, live: false);
            if (vehicle) { vehicles.Add(point); room--; }
        }
        total -= objects.Of(StandGroup).Count(IsVehicle);
        if (Setting<bool>(nameof(UserSettings.ApronGroundStaff)))
        {
            var crew = Setting<int>(nameof(UserSettings.ApronMaxGroundCrew)) - objects.Of(StandGroup).Count(s => Kind(s) == "marshaller");
            foreach (var v in vehicles.Take(Math.Max(0, crew)))
                if (models?.For("groundStaff") is [var staff, ..])
                    Create(staff, new ApronServicePointInfo { ServiceId = "groundStaff", F = v.F + 2, R = v.R, Heading = 0 }, live: false);
        }
        total = BringTraffic(models, total);
        BringOpsCars(models, total);
    }

    private static bool IsVehicle(SimObjects.Placed s) => Kind(s) is not ("passenger" or "crew" or "groundStaff" or "marshaller" or "cone" or "barrier");

    /// <summary>The service point or kind of person or object a placed object stands for.</summary>
    private static string Kind(SimObjects.Placed s) => (string)s.Tag!;

    /// <summary>The passenger models the passenger-model setting allows: the simulator's own, GSX's, or both.</summary>
    private List<string> Passengers(DetectedVehicles? models)
    {
        var choice = Setting<ApronPassengerModels>(nameof(UserSettings.ApronPassengerModels));
        return [.. (models?.For("passenger") ?? []).Where(t => choice == ApronPassengerModels.Mixed
            || t.IndexOf("gsx", StringComparison.OrdinalIgnoreCase) >= 0 == (choice == ApronPassengerModels.Gsx))];
    }

    /// <summary>
    /// The people and objects of the served stand, as a model kind and a point in the aircraft's
    /// frame: passengers (the passengers per flight, on auto six, twelve for a wide body, up to the
    /// walking limit) in the jetway or, without one, at the stairs with barriers along their walk
    /// and a bus on a remote stand; the crew at the front door; a marshaller and the pushback tug
    /// ahead of the nose; cones at the nose, wingtips and tail.
    /// </summary>
    private List<(string Kind, ApronServicePointInfo Point)> Around(double span, List<ApronServicePointInfo> points,
        ApronStandProfile? standProfile, ApronStandProfile? defaults, ApronAircraftProfile? aircraft)
    {
        var list = new List<(string, ApronServicePointInfo)>();
        void Add(string kind, double f, double r, double heading) =>
            list.Add((kind, new ApronServicePointInfo { ServiceId = kind, F = f, R = r, Heading = heading }));
        var frame = ApronServiceLayout.Frame(span);
        var bridge = session!.JetwayAttached;
        var door = points.FirstOrDefault(p => p.ServiceId == (bridge ? "jetway" : "stairs"))
                   ?? points.FirstOrDefault(p => p.ServiceId is "stairs" or "stairsRear")
                   ?? ApronServiceLayout.Points(span, null).First(p => p.ServiceId == "jetway");
        int wanted = Setting<int>(nameof(UserSettings.ApronPassengersPerFlight));
        int pax = Math.Min(wanted > 0 ? wanted : span > 45 ? 12 : 6, Setting<int>(nameof(UserSettings.ApronMaxPassengersWalking)));
        if (!Setting<bool>(bridge ? nameof(UserSettings.ApronPassengersInJetway) : nameof(UserSettings.ApronPassengersAtStairs))) pax = 0;
        for (var i = 0; i < pax; i++) Add("passenger", door.F + (i % 2) * 0.8, door.R - 2 - i / 2 * 1.2, 90);
        if (!bridge && pax > 0 && Setting<bool>(nameof(UserSettings.ApronBarriers)))
            for (var i = 0; i < 2; i++) Add("barrier", door.F - 1.5 + i * 3.8, door.R - 2 - pax / 4 * 1.2, 90);
        var busChoice = Choice(standProfile?.Bus) ?? Choice(defaults?.Bus) ?? "auto";
        var remote = store.Current.ApronRemoteStands switch
        {
            ApronRemoteStands.All => true, ApronRemoteStands.None => false, _ => !session.Served!.Jetway,
        };
        if (!bridge && busChoice != "off" && (busChoice == "on" || remote) && Setting<bool>(nameof(UserSettings.ApronSvBus))
            && (Switched(standProfile, "bus") ?? Switched(defaults, "bus") ?? true)
            && !(aircraft?.Services.TryGetValue("bus", out var busOn) == true && !busOn))
            Add("busBoard", door.F, door.R - frame.Half - 14, 90);
        if (Setting<bool>(nameof(UserSettings.ApronCrew)))
            for (var i = 0; i < 2; i++) Add("crew", door.F - 1 - i, door.R - 1, 90);
        if (Setting<bool>(nameof(UserSettings.ApronMarshallers)) && Setting<int>(nameof(UserSettings.ApronMaxGroundCrew)) > 0)
            Add("marshaller", frame.Nose + 20, 0, 180);
        if (Setting<bool>(nameof(UserSettings.ApronPushbackTug))) Add("pushback", frame.Nose + 3, 0, 180);
        if (Setting<bool>(nameof(UserSettings.ApronCones)))
        {
            Add("cone", frame.Nose + 1, 0, 0);
            Add("cone", 0, -span / 2 - 1, 0);
            Add("cone", 0, span / 2 + 1, 0);
            Add("cone", frame.Tail - 1, 0, 0);
        }
        return list;
    }

    private static string? Choice(string? value) => value is null or "auto" ? null : value;

    /// <summary>
    /// The ATC traffic parked within the service radius gets its vehicles too, the nearest first and
    /// as many aircraft as the limit allows with the user's; beyond the spawn distance nothing is
    /// placed. Returns the vehicles still allowed.
    /// </summary>
    private int BringTraffic(DetectedVehicles? models, int total)
    {
        int most = Setting<int>(nameof(UserSettings.ApronMaxAircraft)), per = Setting<int>(nameof(UserSettings.ApronVehiclesPerAircraft));
        double reach = Math.Min(Setting<int>(nameof(UserSettings.ApronServiceRadius)), Setting<int>(nameof(UserSettings.ApronSpawnDistance)));
        var parked = AtcMap.Current.Traffic.Where(a => a.OnGround && a.ParkingIndex >= 0)
            .Select(a => (a, d: ApronGeo.Meters(own!.Latitude, own.Longitude, a.Latitude, a.Longitude)))
            .Where(x => x.d > 5 && x.d <= reach).OrderBy(x => x.d).Select(x => x.a)
            .Take(most > 0 ? most - 1 : int.MaxValue);
        foreach (var a in parked)
        {
            var room = per;
            foreach (var point in ApronServiceLayout.Points(a.LengthMeters > 5 ? a.LengthMeters : 35.8, null))
            {
                if (room <= 0 || total <= 0) break;
                if (ApronServiceLayout.VehicleOf[point.ServiceId] is not { } service || models?.For(service) is not [var model, ..]) continue;
                if (GroupSetting.TryGetValue(ApronServiceLayout.GroupOf[point.ServiceId], out var key) && !Setting<bool>(key)) continue;
                Create(model, point, live: false, a.Latitude, a.Longitude, a.Heading);
                room--;
                total--;
            }
        }
        return total;
    }

    /// <summary>
    /// Ops cars at the middle of the airport's roads (its taxiways when it has none) within the cars
    /// radius, the nearest first: the patrol count of them, or one per 500 m of those roads on auto.
    /// </summary>
    private void BringOpsCars(DetectedVehicles? models, int total)
    {
        if (!Setting<bool>(nameof(UserSettings.ApronOpsCars)) || models?.For("opsCar") is not [var model, ..]
            || AtcAirports.Get(session!.Icao) is not { } airport) return;
        var radius = Setting<int>(nameof(UserSettings.ApronCarsRadius));
        var roads = airport.Paths.Where(p => p.Kind == AtcPathKind.Road).ToList();
        var near = (roads.Count > 0 ? roads : airport.Paths.Where(p => p.Kind == AtcPathKind.Taxiway))
            .Select(p => (p, mid: ((p.Latitude1 + p.Latitude2) / 2, (p.Longitude1 + p.Longitude2) / 2)))
            .Select(x => (x.p, x.mid, d: ApronGeo.Meters(own!.Latitude, own.Longitude, x.mid.Item1, x.mid.Item2)))
            .Where(x => x.d <= radius).OrderBy(x => x.d).ToList();
        var count = Setting<bool>(nameof(UserSettings.ApronPatrolAuto))
            ? (int)Math.Ceiling(near.Sum(x => ApronGeo.Meters(x.p.Latitude1, x.p.Longitude1, x.p.Latitude2, x.p.Longitude2)) / 500)
            : Setting<int>(nameof(UserSettings.ApronPatrolCount));
        foreach (var (p, mid, _) in near.Take(Math.Min(count, total)))
        {
            var (east, north) = ApronGeo.Offset(p.Latitude1, p.Longitude1, p.Latitude2, p.Longitude2);
            Create(model, new ApronServicePointInfo { ServiceId = "opsCar", Heading = 0 }, live: false, mid.Item1, mid.Item2,
                Math.Atan2(east, north) * 180 / Math.PI);
        }
    }

    private static bool? Switched(ApronStandProfile? p, string group) => p != null && p.Services.TryGetValue(group, out var on) ? on : null;

    private static string? Pick(Dictionary<string, string>? chosen, string service) =>
        chosen != null && chosen.TryGetValue(service, out var m) && m.Length > 0 ? m : null;

    /// <summary>The jetway comes when jetways are on, the apron operates them, the stand has one and its profile does not say off.</summary>
    private bool JetwayWanted(ApronMapStand stand)
    {
        var airport = session?.Airport;
        var choice = airport?.Stands.TryGetValue(stand.Key, out var sp) == true ? sp.Jetway : airport?.Default.Jetway;
        return stand.Jetway && choice != "off" && Setting<bool>(nameof(UserSettings.ApronJetways))
               && store.Current.ApronJetwayOwner == ApronJetwayOwner.Apron;
    }

    private void ToggleJetway() =>
        client.Post(s => s.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, (Id)(client.IdBase + JetwayEventId), 0,
            (Id)SimConnect.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY));

    /// <summary>Takes the stand's vehicles away and retracts its jetway.</summary>
    private void Release()
    {
        objects.Remove(StandGroup);
        if (session is { JetwayAttached: true }) ToggleJetway();
        if (session != null)
        {
            session.JetwayAttached = false;
            session.Served = null;
        }
    }

    /// <summary>
    /// A setting as it applies here: the airport profile's override while overrides are on,
    /// otherwise the user's setting.
    /// </summary>
    private T Setting<T>(string name)
    {
        var s = store.Current;
        var value = (T)typeof(UserSettings).GetProperty(name)!.GetValue(s)!;
        if (!s.ApronAirportProfileSettings || session?.Airport is not { } airport
            || !airport.Overrides.TryGetValue(name, out var text)) return value;
        try { return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture); }
        catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException) { return value; }
    }

    // ---- objects ------------------------------------------------------------------------------

    private void Create(string model, ApronServicePointInfo point, bool live) =>
        Create(model, point, live, own!.Latitude, own.Longitude, own.Heading);

    /// <summary>Places a model at a point in the frame of something standing at the position with the heading.</summary>
    private void Create(string model, ApronServicePointInfo point, bool live, double latitude, double longitude, double heading)
    {
        var h = heading * Math.PI / 180;
        double east = point.F * Math.Sin(h) + point.R * Math.Cos(h), north = point.F * Math.Cos(h) - point.R * Math.Sin(h);
        var (lat, lon) = ApronGeo.Move(latitude, longitude, east, north);
        objects.Add(live ? LiveGroup : StandGroup, model, null, new SIMCONNECT_DATA_INITPOSITION
        {
            Latitude = lat, Longitude = lon, Heading = (heading + (point.Heading ?? 0) + 360) % 360, OnGround = 1,
        }, point.ServiceId);
    }

    private void Assigned(uint request, uint objectId)
    {
        bool liveDone = false;
        lock (gate)
        {
            // One released before the simulator made it goes at once.
            if (!objects.Assigned(request, objectId)) return;
            if (liveType != null && objects.Of(LiveGroup).Any(x => x.Request == request && x.ObjectId == objectId))
            {
                var placed = objects.Of(LiveGroup).Count(x => x.ObjectId != 0);
                live = new ApronLiveState
                {
                    Stage = placed >= live.Services ? ApronLiveStage.Ready : ApronLiveStage.CreatingVehicles,
                    Placed = placed, Services = live.Services,
                };
                liveDone = true;
            }
        }
        if (liveDone) Profiles.RaiseLive();
    }

    private void Detected(SIMCONNECT_RECV_ENUMERATE_SIMOBJECT_AND_LIVERY_LIST list)
    {
        lock (gate)
        {
            detected.AddRange(list.rgData.OfType<SIMCONNECT_ENUMERATE_SIMOBJECT_LIVERY>().Select(l => l.AircraftTitle ?? "").Where(t => t.Length > 0));
            if (list.dwEntryNumber + 1 < list.dwOutOf) return;
            detecting = false;
            try { DetectedVehicles.From(detected, DateTime.UtcNow).Save(); }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException) { log.Warning(e, "Apron: saving the detected models failed"); }
            // An aircraft already on its stand gets the vehicles it waited for.
            if (session?.Served is { } stand && !objects.Of(StandGroup).Any())
                Bring(session.Airport?.Stands.TryGetValue(stand.Key, out var sp) == true ? sp : null, session.Airport?.Default);
        }
        ApronStatus.Touch();
    }

    // ---- live preview -------------------------------------------------------------------------

    internal ApronLiveState Live
    {
        get { lock (gate) return live; }
    }

    internal bool LiveStart(string type, ApronAircraftProfile? profile)
    {
        lock (gate)
        {
            if (!client.Connected) return false;
            StopLive();
            liveType = type;
            LiveProfile = profile;
            live = new ApronLiveState { Stage = ApronLiveStage.WaitingSim };
            if (own != null) PlaceLive();
        }
        Profiles.RaiseLive();
        return true;
    }

    private ApronAircraftProfile? LiveProfile { get; set; }

    /// <summary>Puts a vehicle on each of the type's service points around the user aircraft.</summary>
    private void PlaceLive()
    {
        liveSpan = own!.Type == liveType && own.SpanMeters > 5 ? own.SpanMeters
            : Profiles.AircraftDefaults(liveType!).SeenSpan ?? 35.8;
        livePoints = ApronServiceLayout.Points(liveSpan, LiveProfile);
        var models = DetectedVehicles.Load();
        if (models is not { Ok.Count: > 0 })
        {
            live = new ApronLiveState { Stage = ApronLiveStage.NoModel, Message = "No vehicle models are detected yet." };
            return;
        }
        var wanted = livePoints.Select(p => (p, model: ApronServiceLayout.VehicleOf[p.ServiceId] is { } service
            ? Pick(LiveProfile?.Vehicles, service) ?? models.For(service).FirstOrDefault() : null))
            .Where(x => x.model != null).ToList();
        live = new ApronLiveState { Stage = wanted.Count == 0 ? ApronLiveStage.Ready : ApronLiveStage.CreatingVehicles, Services = wanted.Count };
        foreach (var (p, model) in wanted) Create(model!, p, live: true);
    }

    internal void LiveStop()
    {
        lock (gate)
        {
            if (liveType == null) return;
            StopLive();
        }
        Profiles.RaiseLive();
    }

    private void StopLive()
    {
        objects.Remove(LiveGroup);
        liveType = null;
        livePoints = [];
        live = new ApronLiveState { Stage = ApronLiveStage.Stopped };
    }

    private void SetLive(ApronLiveState state)
    {
        lock (gate) live = state;
        Profiles.RaiseLive();
    }

    internal IReadOnlyList<ApronServicePointInfo>? LivePoints(string type)
    {
        lock (gate) return liveType == type && own != null ? livePoints : null;
    }

    internal ApronAircraftFrame? LiveFrame(string type)
    {
        lock (gate) return liveType == type && own != null ? ApronServiceLayout.Frame(liveSpan) : null;
    }

    // ---- the jetway pack ----------------------------------------------------------------------

    /// <summary>The jetway helper and the own bridges follow the jetway pack, the connection and the style it was loaded with.</summary>
    private void UpdateHelpers()
    {
        var pack = packs?.Status(JetwayPack);
        bool installed = pack?.State == ContentPackState.Ready, restart = pack?.RestartNeeded == true;
        ApronBridgeStyle? loaded;
        lock (gate) loaded = styleAtConnect;
        JetwayHelperStatus.Set(!installed ? JetwayHelperState.NotInstalled : restart ? JetwayHelperState.NotRunning : JetwayHelperState.Running);
        OwnBridgeStatus.Set(!installed ? OwnBridgeState.NotInstalled
            : restart ? OwnBridgeState.RestartRequired
            : loaded != null && loaded != store.Current.ApronBridgeStyle ? OwnBridgeState.StyleRestart
            : OwnBridgeState.Ready);
    }

    /// <summary>The ICAO type code in ATC MODEL ("A320", or "ATCCOM.AC_MODEL A320.0.text").</summary>
    internal static string TypeOf(string? atcModel)
    {
        var m = System.Text.RegularExpressions.Regex.Match((atcModel ?? "").ToUpperInvariant(), @"(?:AC_MODEL[ _]?)?([A-Z0-9]{2,6})(?:\.0\.TEXT)?$");
        return m.Success ? m.Groups[1].Value : "";
    }

    private enum Id : uint { }

    private sealed record OwnAircraft(string Type, double Latitude, double Longitude, double Heading, bool OnGround, double GroundSpeed, double SpanMeters);

    private sealed class Session(string icao, ApronStandMap map)
    {
        public string Icao { get; } = icao;
        public ApronStandMap Map { get; } = map;
        public ApronMapStand? Served { get; set; }
        public ApronAirportProfile? Airport { get; set; }
        public bool JetwayAttached { get; set; }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    private struct OwnData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string AtcModel;
        public double Latitude, Longitude, Heading, OnGround, GroundSpeed, WingSpan;
    }
}
